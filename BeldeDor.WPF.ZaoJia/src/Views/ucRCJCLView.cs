/*
 * Code-behind for a user control that keeps the parent view passed to it, builds its own view
 * model from itself and binds it as the data context. Each check box click handler reads the
 * sender's new checked state. It forwards that state and the sender to a method on the parent's
 * shared rcjhz view model. The lock handler also sets gDicIsCal on the parent's Dwgc_property
 * data.
 */
using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Controls;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;

namespace BeldeDor.WPF.ZaoJia.Views
{
	public partial class ucRCJCLView : UserControl
	{
		public ucGongChengView gongchengView;

		public ucRCJCLViewModel vm;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ucRCJCLView(ucGongChengView _gongchengView)
		{
			InitializeComponent();
			gongchengView = _gongchengView;
			// gongchengView is assigned first, so it is already set when the view model
			// constructor receives this.
			vm = new ucRCJCLViewModel(this);
			base.DataContext = vm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ZgjCheckBox_Click(object sender, RoutedEventArgs e)
		{
			// IsChecked.Value assumes a two-state check box; an indeterminate (null) state would
			// throw InvalidOperationException.
			bool value = (sender as System.Windows.Controls.CheckBox).IsChecked.Value;
			// Flag 1 selects the Zgj case; the Jgcl handler calls the same method with 2.
			gongchengView.vm.rcjhz.vm.SetZgjOrJgcl(value, sender, 1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void JgclCheckBox_Click(object sender, RoutedEventArgs e)
		{
			bool value = (sender as System.Windows.Controls.CheckBox).IsChecked.Value;
			gongchengView.vm.rcjhz.vm.SetZgjOrJgcl(value, sender, 2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClYsjCheckBox_Click(object sender, RoutedEventArgs e)
		{
			bool value = (sender as System.Windows.Controls.CheckBox).IsChecked.Value;
			gongchengView.vm.rcjhz.vm.SetClYsj(value, sender);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LockCheckBox_Click(object sender, RoutedEventArgs e)
		{
			bool isChecked = (sender as System.Windows.Controls.CheckBox).IsChecked.Value;
			gongchengView.vm.rcjhz.vm.SetLockRcj(sender, isChecked);
			// Set after the lock call whichever state was chosen, so gDicIsCal becomes true on
			// both lock and unlock.
			gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
		}
	}
}
