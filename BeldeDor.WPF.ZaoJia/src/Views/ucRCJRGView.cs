/*
 * Code-behind for a user control that binds a view model built from itself and keeps the parent
 * view it receives. Its lock handler passes the check box state to the parent's shared rcjhz view
 * model. It then sets gDicIsCal to true.
 */
using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;

namespace BeldeDor.WPF.ZaoJia.Views
{
	public partial class ucRCJRGView : UserControl
	{
		public ucGongChengView gongchengView;

		public ucRCJRGViewModel vm;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ucRCJRGView(ucGongChengView _gongchengView)
		{
			InitializeComponent();
			gongchengView = _gongchengView;
			vm = new ucRCJRGViewModel(this);
			base.DataContext = vm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LockCheckBox_Click(object sender, RoutedEventArgs e)
		{
			bool isChecked = (sender as CheckBox).IsChecked.Value;
			gongchengView.vm.rcjhz.vm.SetLockRcj(sender, isChecked);
			gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
		}
	}
}
