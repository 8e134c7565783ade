/*
 * Code-behind for a user control that keeps its parent view and binds a view model built from
 * itself. The one handler sends the lock check box state to the parent's shared rcjhz view model.
 * It then sets gDicIsCal to true.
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
	public partial class ucRCJJXCLView : UserControl
	{
		public ucGongChengView gongchengView;

		public ucRCJJXCLViewModel vm;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ucRCJJXCLView(ucGongChengView _gongchengView)
		{
			InitializeComponent();
			gongchengView = _gongchengView;
			vm = new ucRCJJXCLViewModel(this);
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
