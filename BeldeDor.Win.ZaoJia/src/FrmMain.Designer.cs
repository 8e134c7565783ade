using C1.Win.C1Ribbon;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJiaDb.Common;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace BeldeDor.Win.ZaoJia
{
	public partial class FrmMain : C1RibbonForm
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<string> GetListStr()
		{
			List<string> values = new List<string>();
			values.Add(GetTextCheckValue(this.chbtn1));
			values.Add(GetTextCheckValue(this.BackupCheck));
			values.Add(GetTextCheckValue(this.SpellCheck));
			values.Add(GetTextCheckValue(this.ShowStatusCheck));
			values.Add(GetTextCheckValue(this.ConfirmExitCheck));
			values.Add(GetTextCheckValue(this.CompactModeCheck));
			values.Add(GetTextCheckValue(this.DebugCheck));
			values.Add(GetTagCheckValue(this.ThemeLightCheck));
			values.Add(GetTagCheckValue(this.ThemeDarkCheck));
			values.Add(GetTagCheckValue(this.ThemeBlueCheck));
			values.Add(GetTagCheckValue(this.ThemeGreenCheck));
			values.Add(GetTagCheckValue(this.ThemeGrayCheck));
			values.Add(GetTagCheckValue(this.ThemeClassicCheck));
			return values;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetTextCheckValue(RibbonCheckBox checkBox)
		{
			return OperateView.IsGetCheckBoxValue(checkBox.Checked.ToString(), ((RibbonButton)checkBox).Text);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetTagCheckValue(RibbonCheckBox checkBox)
		{
			return checkBox.Checked.ToString() + ((RibbonItem)checkBox).Tag;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				IContainer container = this.Components;
				if (container != null)
				{
					container.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
