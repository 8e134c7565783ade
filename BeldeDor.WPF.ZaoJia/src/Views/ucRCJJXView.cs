/*
 * Code-behind for a user control that binds a view model built from itself and sends check box
 * clicks to the parent's shared rcjhz view model. The Ysj handler lets a click stand only for an
 * RcjRecord row whose IsChaiFen is true; otherwise it undoes the click. The lock handler works as
 * in the other views.
 */
using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;

namespace BeldeDor.WPF.ZaoJia.Views
{
	public partial class ucRCJJXView : UserControl
	{
		public ucGongChengView gongchengView;

		public ucRCJJXViewModel vm;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ucRCJJXView(ucGongChengView _gongchengView)
		{
			InitializeComponent();
			gongchengView = _gongchengView;
			vm = new ucRCJJXViewModel(this);
			base.DataContext = vm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void JxYsjCheckBox_Click(object sender, RoutedEventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;
			bool value = checkBox.IsChecked.Value;
			RcjRecord rcjRecord = checkBox.DataContext as RcjRecord;
			if (rcjRecord != null)
			{
				if (rcjRecord.IsChaiFen)
				{
					gongchengView.vm.rcjhz.vm.SetJxYsj(rcjRecord, value);
				}
				else
				{
					// When IsChaiFen is false the box is forced to unchecked rather than toggled
					// back, and SetJxYsj is not called.
					checkBox.IsChecked = false;
				}
			}
			else
			{
				// With no RcjRecord data context the click is reverted: unchecked to checked gives
				// value true, so the box is set back to false.
				checkBox.IsChecked = !value;
			}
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
