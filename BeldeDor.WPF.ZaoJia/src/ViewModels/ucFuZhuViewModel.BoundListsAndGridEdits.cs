/*
 * Exposes the lists that the auxiliary panels' grids bind to, and handles the events those grids
 * raise. Each list property raises a change notification under its own name when a different
 * instance is assigned. Selecting a row in the category grid rebuilds GetLPb from GetAllPb. When
 * the view's viewKind is 1, edit events from the work-content, feature and quantity grids are
 * forwarded to DistributionViewModel, and the edited row is then resized. The file also renames
 * and checks calculation variables in dg_Jss and routes ribbon menu clicks to handlers by button
 * name, while Dispose releases the lists and detaches a text handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows.Input;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using System.Xaml;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows.Interop;
using ActiproSoftware.Text.Utility;
using ActiproSoftware.Text;
using System.Windows.Threading;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using System.Windows.Controls.Primitives;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFuZhuViewModel : ModelBase, IDisposable
    {
        #region 基数表
        /// <summary>
        /// A change notification is raised only when a different collection instance is assigned;
        /// adding to or removing from the current instance does not pass through this setter.
        /// </summary>
        public ObservableCollection<DeBzItem> GetBz
        {
            get
            {
                return bzItems;
            }
            set
            {
                if (bzItems != value)
                {
                    bzItems = value;
                    OnPropertyChanged("GetBz");
                }
            }
        }
        #endregion

        public ObservableCollection<ZaoJia_De_RcjTree> GetPbfl
        {
            get
            {
                return pbflTreeItems;
            }
            set
            {
                if (pbflTreeItems != value)
                {
                    pbflTreeItems = value;
                    OnPropertyChanged("GetPbfl");
                }
            }
        }
        public RangeObservableCollection<CostItem> GetDezc
        {
            get
            {
                return dezcItems;
            }
            set
            {
                if (dezcItems != value)
                {
                    dezcItems = value;
                    OnPropertyChanged("GetDezc");
                }
            }
        }
        public ObservableCollection<CostItem> GetJjcx
        {
            get
            {
                return dezcList;
            }
            set
            {
                if (dezcList != value)
                {
                    dezcList = value;
                    OnPropertyChanged("GetJjcx");
                }
            }
        }
        public CostItem3 SelQdZhys
        {
            get { return selQdZhys; }
            set
            {
                if (selQdZhys != value)
                {
                    selQdZhys = value;
                    OnPropertyChanged("SelQdZhys");
                }
            }
        }

        public ObservableCollection<DeRcjDetail> GetLPb
        {
            get
            {
                return lPbItems;
            }
            set
            {
                if (lPbItems != value)
                {
                    lPbItems = value;
                    OnPropertyChanged("GetLPb");
                }
            }
        }
        /// <summary>
        /// This setter has no equality check, so every assignment raises a notification, and the
        /// notification is raised under the name SelDjzc.
        /// </summary>
        public CostItem SelectedItem
        {
            get { return dezcItem; }
            set
            {
                dezcItem = value;
                OnPropertyChanged("SelDjzc");
            }
        }

        public ObservableCollection<ZaoJia_Qd_Qdzy> GetXmzyGznr
        {
            get { return qdzyList; }
            set
            {
                if (qdzyList != value)
                {
                    qdzyList = value;
                    OnPropertyChanged("GetXmzyGznr");
                }
            }
        }

        public ObservableCollection<DeRcjDetail> GetAllPb
        {
            get
            {
                return allPbItems;
            }
            set
            {
                if (allPbItems != value)
                {
                    allPbItems = value;
                    OnPropertyChanged("GetAllPb");
                }
            }
        }

        public ObservableCollection<DwgjQdzy> GetAllDwgj
        {
            get
            {
                return allDwgjItems;
            }
            set
            {
                if (allDwgjItems != value)
                {
                    allDwgjItems = value;
                    OnPropertyChanged("GetAllDwgj");
                }
            }
        }

        public ObservableCollection<DwgjQdzy> GetDwgj
        {
            get
            {
                return dwgjItems;
            }
            set
            {
                if (dwgjItems != value)
                {
                    dwgjItems = value;
                    OnPropertyChanged("GetDwgj");
                }
            }
        }

        /// <summary>
        /// A selection row below zero means nothing is selected, so the list is left as it is. The
        /// current GetLPb is cleared in place before it is rebuilt, so views bound to that instance
        /// see it empty even if a new instance replaces it below.
        /// </summary>
        private void OnPbRowSelectionChanged(object sender, CellRangeEventArgs e)
        {
            if (AuxiliaryView.PeihebiView.dg_pbfl.Selection.Row < 0) return;
            GetLPb.Clear();
            if (AuxiliaryView.PeihebiView.dg_pbfl[AuxiliaryView.PeihebiView.dg_pbfl.Selection.Row, "PMc"].ToString() == "全部")
            {
                // The "全部" row swaps in a new collection that holds every item of GetAllPb, and
                // the setter notifies bindings of the new instance.
                GetLPb = new ObservableCollection<DeRcjDetail>(GetAllPb);
            }
            else
            {
                string StrLbh = "";
                // If column 1 of the selected row cannot be read, StrLbh stays empty.
                try
                {
                    StrLbh = AuxiliaryView.PeihebiView.dg_pbfl[AuxiliaryView.PeihebiView.dg_pbfl.Selection.Row, 1].ToString();
                }
                catch (Exception)
                {
                }
                // In the old category style, the key may list several prefixes separated by ';',
                // and IndexOf(...) == 0 means Pdm starts with that prefix. For example, "01;03"
                // adds the items starting with "01" and then those starting with "03". An item
                // that matches more than one prefix is added once per match. An empty key splits
                // to a single "" and matches every item, because IndexOf("") returns 0.
                if (DistributionViewModel != null && DistributionViewModel.m_IsOldFlStyle == true)
                {
                    string[] strlb = StrLbh.Split(';');
                    for (int i = 0; i < strlb.Length; i++)
                    {
                        foreach (DeRcjDetail t in GetAllPb.Where(t => t.Pdm.IndexOf(strlb[i]) == 0))
                        {
                            GetLPb.Add(t);
                        }
                    }
                }
                else
                {
                    // In the newer style, only items whose Lbh equals the whole key are added.
                    GetLPb.AddRange(GetAllPb.Where(t => t.Lbh == StrLbh));
                }
            }
        }

         /// <summary>
         /// Assigning null through each property raises its notification, so bound grids release
         /// their items. Removing AutoSizeZhysRow stops TextQDTZ from calling back into this view
         /// model after disposal.
         /// </summary>
         public void Dispose()
         {
             GetBz = null;
             GetLPb = null;
             GetXmzyGznr = null;
             GetAllDwgj = null;
             GetDwgj = null;
             GetDezc = null;
             GetJjcx = null;
             GetPbfl = null;
             GetAllPb = null;
             ListClmc = null;
             ListCldw = null;
             ListXmtzms = null;
             ListCsqd = null;
             ListQdtz = null;
             ListGznr = null;
             AuxiliaryView.QingdanTzView.TextQDTZ.TextChanged -= AutoSizeZhysRow;
         }

        /// <summary>
        /// Only viewKind 1 has a distribution view model to refresh; other kinds ignore tab
        /// changes.
        /// </summary>
        private void OnTabSelectionChanged(object a, SelectionChangedEventArgs b)
        {
            if (AuxiliaryView.viewKind == 1)
            {
                DistributionViewModel.RefreshActiveTab();
            }
        }
        #region 项目组织--清单工作内容
        /// <summary>
        /// The edit is forwarded before the resize, so any change the distribution handler makes to
        /// the row is measured. The resize runs for every viewKind, so multi-line text fits after
        /// editing. A sender that is not a C1FlexGrid leaves dg null.
        /// </summary>
        public void dg_gznr_CellEditEnded(object sender, CellEditEventArgs e)
        {
            if (AuxiliaryView.viewKind == 1)
            {
                DistributionViewModel.dg_gznr_CellEditEnded(sender, e);
            }
            C1FlexGrid dg = sender as C1FlexGrid;
            dg.AutoSizeRow(dg.Selection.Row);
        }
        public void dg_gznr_BeginningEdit(object sender, CellEditEventArgs e)
        {
            if (AuxiliaryView.viewKind == 1)
            {
                DistributionViewModel.dg_gznr_BeginningEdit(sender, e);
            }

        }
        #endregion

        #region 项目组织--清单特征
        public void dg_qdtz_CellEditEnded(object sender, CellEditEventArgs e)
        {
            if (AuxiliaryView.viewKind == 1)
            {
                DistributionViewModel.dg_qdtz_CellEditEnded(sender, e);
            }
            C1FlexGrid dg = sender as C1FlexGrid;
            dg.AutoSizeRow(dg.Selection.Row);
        }
        public void dg_qdtz_BeginningEdit(object sender, CellEditEventArgs e)
        {
            if (AuxiliaryView.viewKind == 1)
            {
                DistributionViewModel.dg_qdtz_BeginningEdit(sender, e);
            }

        }
        #endregion

        #region 工程量计算表
        /// <summary>
        /// With Enter, cells that have no bound property are left alone. In the Bl column, Enter
        /// ends the edit and moves to the Bl1 column of the next row, unless the current row is the
        /// last one; for example, row 3 moves to row 4. Any other bound column only ends the edit,
        /// without moving the selection. Down is caught but does nothing here.
        /// </summary>
        void OnGridKeyDown(object a, KeyEventArgs b)
        {
            Key key = b.Key;
            C1FlexGrid dg = a as C1FlexGrid;
            switch (key)
            {
                case Key.Enter:
                    {
                        // The row is read before FinishEditing so the move targets the row that
                        // was being edited.
                        int intRow = dg.Selection.Row;
                        switch (dg.Columns[dg.Selection.Column].BoundPropertyName)
                        {
                            case null:
                                {
                                    return;
                                }
                            case "Bl":
                                {
                                    dg.FinishEditing(false);
                                    if (dg.Selection.Row == dg.Rows.Count - 1)
                                    {
                                        return;
                                    }
                                    dg.Select(intRow + 1, dg.Columns["Bl1"].Index, true);
                                    break;
                                }
                            default:
                                {
                                    dg.FinishEditing(false);
                                    break;
                                }
                        }

                        break;
                    }
                case Key.Down:
                    {
                        break;
                    }
            }
        }
        public void dg_Jss_BeginningEdit(object sender, CellEditEventArgs e)
        {
            if (AuxiliaryView.viewKind == 1)
            {
                DistributionViewModel.dg_Jss_BeginningEdit(sender, e);
            }
        }
        public void dg_Jss_CellEditEnded(object sender, CellEditEventArgs e)
        {
            if (AuxiliaryView.viewKind == 1)
            {
                DistributionViewModel.dg_Jss_CellEditEnded(sender, e);
            }
            C1FlexGrid dg = sender as C1FlexGrid;
            dg.AutoSizeRow(dg.Selection.Row);
        }
        /// <summary>
        /// Every row's expression Jss has the old variable name replaced as a whole word. Spaces
        /// around it are absorbed, and the new name is padded with one space on each side. For
        /// example, with L1 renamed to L2, "a+L1*2" becomes "a+ L2 *2", while "L10" is kept because
        /// a word character follows it. The name is inserted into the pattern as it is. Any
        /// exception stops the loop silently, and rows already rewritten stay changed.
        /// </summary>
        public void ReplaceJiSuanBL(string StrOldBLMC, string StrNewBLMC)
        {
            try
            {
                for (int i = 0; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count; i++)
                {

                    ProjectQuantityItem gcljss = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                    gcljss.Jss = DistributionViewModel.RegStrReplaceEx(gcljss.Jss, "[ ]*(?<!\\w)" + StrOldBLMC + "(?!\\w)[ ]*", " " + StrNewBLMC + " ");
                }
            }
            catch (Exception )
            {
                return;
            }

        }
        /// <summary>
        /// Names are compared case-insensitively, so "l1" repeats "L1". The row at LngDQRow is
        /// skipped so the row being edited is not counted against itself. An empty name is never a
        /// repeat, and any exception during the scan is reported as a repeat.
        /// </summary>
        public bool HasRepeatBL(string StrBLMC, int LngDQRow)
        {
            try
            {
                if (StrBLMC == "") return false;
                for (int i = 0; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count; i++)
                {

                    ProjectQuantityItem gcljss = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                    if (gcljss.Bl.ToLower() == StrBLMC.ToLower())
                    {
                        if (i != LngDQRow)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception )
            {
                return true;
            }

        }
        /// <summary>
        /// A repeat here needs the same name, ignoring case, and the same Frui value. The item
        /// itself is not excluded, so if gcljss is already in listgcljss the result is true.
        /// </summary>
        public bool HasRepeatBL(ProjectQuantityItem gcljss, ObservableCollection<ProjectQuantityItem> listgcljss)
        {
            if(listgcljss.Any(t => gcljss.Bl.ToLower() == t.Bl.ToLower() && gcljss.Frui == t.Frui))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Pending edits are ended first, so a click never leaves a cell in edit mode. With more
        /// than one row selected, the multi-row selection is kept. Otherwise the event goes to
        /// MouseRightSelectRow on dg_Jss.
        /// </summary>
        private void OnJssGridMouseDown(object a, MouseButtonEventArgs b)
        {
            (a as C1FlexGrid).FinishEditing();
            if (this.AuxiliaryView.GongchengliangView.dg_Jss.SelectedItems.Count > 1)
            {
            }
            else FlexGridExtension.MouseRightSelectRow(b, this.AuxiliaryView.GongchengliangView.dg_Jss);
        }
        #endregion

        /// <summary>
        /// The button name is upper-cased, so names match without regard to case, and a name with
        /// no case does nothing. Click handlers are called with null sender and arguments, so they
        /// must not rely on them.
        /// </summary>
        public void JssMenuClick(Object sender)
        {
            switch ((sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Name.ToUpper())
            {
                case "BTNXZ2": { this.btnxz2_Click(null, null); return; }
                case "BTNCR2": { this.btncr2_Click(null, null); return; }
                case "BTNSC2": { this.btnsc2_Click(null, null); return; }
                case "BTNJEC": 
                {
                    // Cutting is refused while the lock toggle is checked, and a message is shown
                    // instead. The other commands here are not checked against the lock at this
                    // point.
                    if (this.AuxiliaryView.GongchengliangView.btnLock.IsChecked == true)
                    {
                        MessageBox.Show("底稿已经锁定，不能编辑！", "底稿锁定", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    this.CutItems(); 
                    return; 
                }
                case "BTNCOPY2": { this.CopyItemsToClipboard(); return; }
                case "MENUPASTE": { this.MenuPaste_GCL(); return; }
                case "TSBPASTE": { this.tsbPaste_Click(null, null); return; }
                case "MENUUP_JSS": { this.MoveUp_Jss(); return; }
                case "MENUDOWN_JSS": { this.MoveDown_Jss(); return; }
                case "BTNXZBT": { this.btnxzbt_Click(null, null); return; }
                case "BTNCRBT": { this.btncrbt_Click(null, null); return; }
                case "MENUADDLINE_JSS": { this.CollapseAll(); return; }
                case "MENUINSERTLINE_JSS": { this.ExpandAll(); return; }
                case "MENUCONSUBTOTAL_MIN_JSS": { this.ChaRuXiaoJiGCL(); return; }
                case "MENUBLUE_JSS": { this.SetZmColor(1); return; }
                case "MENURED_JSS": { this.SetZmColor(2); return; }
                case "MENUORANGE_JSS": { this.SetZmColor(3); return; }
                case "MENUNONE_JSS": { this.SetZmColor(0); return; }
                case "MENUCLEAR_JSS": { this.ClearZmColor(); return; }
                case "MENUREPEATCAL_JSS": { this.RepeatCalJss(true); return; }
            }
        }
    }
}
