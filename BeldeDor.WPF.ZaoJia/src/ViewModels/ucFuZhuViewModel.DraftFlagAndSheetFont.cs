/*
 * Handles the IsCaogao checkbox on a quantity row, lets the user pick the JssFont through a
 * WinForms font dialog and saves it, commits any pending edit in the active grid, and provides
 * helpers for the extension entries in gDicMbGjExt. When the checkbox is clicked in view kind 1,
 * the flag change is wrapped in an undo record, the distribution view is recalculated, and the
 * record is stored in the undo/redo list. The helpers compare an item's Ysid with the item
 * selected in the division analysis view, remove entries from gDicMbGjExt, or test whether an
 * item's PbParent is the current SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Newtonsoft.Json;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using Stimulsoft.Report;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFuZhuViewModel : ModelBase, System.IDisposable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IsCaogao_Click(object sender)
        {
            // Assumes the checkbox sits directly inside a Grid whose DataContext is a
            // ProjectQuantityItem.
            ProjectQuantityItem zaoJia_GC_Gcljss = ((sender as CheckBox).Parent as Grid).DataContext as ProjectQuantityItem;

            // Reading IsChecked.Value requires a checked or unchecked box, not the indeterminate
            // (null) state.
            zaoJia_GC_Gcljss.IsCaogao = (sender as CheckBox).IsChecked.Value;

            this.SelectedCostItem = zaoJia_GC_Gcljss;

           
            if (this.SelectedCostItem != null)
            {
                // Only view kind 1 records an undo entry and recalculates; in other views the
                // click only sets the flag and the selection.
                if (AuxiliaryView.viewKind == 1)
                {
                    // The flag is inverted around the construction of the UndoRedoData, so the
                    // record is created while the item holds its value from before the click; for
                    // example, checking the box sets true, the record is built with false, and
                    // then true is restored.
                    this.SelectedCostItem.IsCaogao = !this.SelectedCostItem.IsCaogao;
                    DistributionViewModel.cmd = new UndoRedoData(DistributionViewModel.SelectedItem, Operate.Change, false, NeedCal.None);
                    this.SelectedCostItem.IsCaogao = !this.SelectedCostItem.IsCaogao;
                    // Order matters: recalculate first, then SaveNewState, then insert the command
                    // into the undo/redo list.
                    this.DistributionViewModel.JiSuanDQH_GCL(true);
                    this.DistributionViewModel.cmd.SaveNewState();
                    this.ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "到GCL", "", HuanSuan.Default);
                }
            }   
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetJssFont()
        {
            System.Windows.Forms.FontDialog dlg = new System.Windows.Forms.FontDialog();
            dlg.ShowColor = false;
            dlg.ShowEffects = false;
            // Seeds the dialog with the current JssFont converted by GetFont.
            dlg.Font = GetFont(this.JssFont);

          
            // On cancel, JssFont stays unchanged and nothing is saved.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The values are copied onto the existing JssFont object, so the setter and its
                // JssFont change notification are not raised here.
                this.JssFont.Name = dlg.Font.Name;
                this.JssFont.Size = dlg.Font.Size;
                this.JssFont.Bold = dlg.Font.Bold;
                this.JssFont.Underline = dlg.Font.Underline;
                this.JssFont.Italic = dlg.Font.Italic;
                this.JssFont.Strikeout = dlg.Font.Strikeout;

                // Persists the user font settings through the Settings singleton.
                Settings.getInstance().SaveConfigUserDefFont();
              }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Drawing.Font GetFont(UserDef_FontStyle curretFontStyle)
        {
            // Starts from Regular and ORs in each set flag; Bold plus Italic gives Bold | Italic.
            System.Drawing.FontStyle f = System.Drawing.FontStyle.Regular;

            if (curretFontStyle.Bold) f = f | System.Drawing.FontStyle.Bold;
            if (curretFontStyle.Italic) f = f | System.Drawing.FontStyle.Italic;
            if (curretFontStyle.Underline) f = f | System.Drawing.FontStyle.Underline;
            if (curretFontStyle.Strikeout) f = f | System.Drawing.FontStyle.Strikeout;

            System.Drawing.Font font = new System.Drawing.Font(curretFontStyle.Name, curretFontStyle.Size, f);
            return font;
        }

        /// <summary>
        /// Backed by alternateFont; assigning a new object raises a JssFont property change.
        /// </summary>
        public UserDef_FontStyle JssFont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.alternateFont;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.alternateFont = value;
                base.OnPropertyChanged("JssFont");
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GridFinishEditing(object sender)
        {
            // Does nothing when no flex grid is active.
            if (BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.ActiveFlexGrid != null)
            {
                BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsSelectedZhysMatch(ZaoJia_GC_MbgjSl h)
		{
			// Requires an item to be selected in the division analysis view; the result is true
			// when the Ysid values are equal.
			int ysid = h.Ysid;
			CostItem3 selZhys = this.ConstructionViewModel.DivisionAnalysisView.vm.SelectedItem;

            return ysid == selZhys.Ysid;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveMbGjExtFromZhys(ZaoJia_GC_MbgjSl o)
		{
			// Removes the given entry from gDicMbGjExt on the current unit's data.
			this.ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Remove(o);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsSelectedZhysMatchAlt(ZaoJia_GC_MbgjSl h)
		{
			int ysid = h.Ysid;
			CostItem3 selZhys = this.ConstructionViewModel.DivisionAnalysisView.vm.SelectedItem;
            
            return ysid == selZhys.Ysid;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveMbGjExtOrphan(ZaoJia_GC_MbgjSl o)
		{
			this.ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Remove(o);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsSelectedZhysMatchThird(ZaoJia_GC_MbgjSl h)
		{
			int ysid = h.Ysid;
			CostItem3 selZhys = this.ConstructionViewModel.DivisionAnalysisView.vm.SelectedItem;

            return ysid == selZhys.Ysid;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveMbGjExtStale(ZaoJia_GC_MbgjSl o)
		{
			this.ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Remove(o);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsSelectedZhysMatchFourth(ZaoJia_GC_MbgjSl h)
		{
			int ysid = h.Ysid;
			CostItem3 selZhys = this.ConstructionViewModel.DivisionAnalysisView.vm.SelectedItem;

            return ysid == selZhys.Ysid;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveMbGjExtDuplicate(ZaoJia_GC_MbgjSl o)
		{
			this.ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Remove(o);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsChildOfSelDjzc(CostItem h) => h.PbParent == this.SelectedItem;
    }
}
