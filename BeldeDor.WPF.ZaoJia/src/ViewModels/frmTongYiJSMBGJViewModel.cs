/*
 * Shows the current unit project's cost items with Qdlb 0 as checkable grid rows and runs
 * TongYiJSMB in batch on the checked ones. The constructor hooks the window's load, unload,
 * grid-edit and button events. Loading copies two global flags into check boxes and fills the
 * grid. Auto-fill checks rows whose quota library returns GetMbGj entries, and confirm processes
 * every checked row as one undo step. The two global flags are captured at construction and
 * written back on unload, so check box changes last only while the window is open.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Collections.Generic;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views.Sptcl;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using System.Windows.Controls.Primitives;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmTongYiJSMBGJViewModel : ModelBase, IDisposable
    {
        private Views.ModelSettingWindow frm;
        /// <summary>
        /// Mirrors AutoAdjustCheck and is passed as the last argument of TongYiJSMB for every
        /// processed row.
        /// </summary>
        bool _zdxz;
        /// <summary>
        /// This flag and the next hold IsMoBan and IsGangJin as they were when the view model was
        /// built, so Window_Unloaded can put them back.
        /// </summary>
        bool _jsmb_org;
        bool _jsgj_org;
        public ObservableCollection<DropdownItem> ZhysXzItems
        {
            get
            {
                return _listZhysXz;
            }

            set
            {
                if (_listZhysXz == value)
                    return;
                _listZhysXz = value;
                OnPropertyChanged("ListZhysXz");
            }
        }
        private ObservableCollection<DropdownItem> _listZhysXz;
        public frmTongYiJSMBGJViewModel(Views.ModelSettingWindow _frmtongyijsmbgj)
        {
            _zdxz = false;
            _jsmb_org = false;
            _jsgj_org = false;
            frm = _frmtongyijsmbgj;

            // Created here so the handlers can add to it before the first XianShiYSS call.
            ZhysXzItems = new ObservableCollection<DropdownItem>();

            this.frm.Loaded += new RoutedEventHandler(Window_Loaded);
            this.frm.Unloaded += new RoutedEventHandler(Window_Unloaded);

            this.frm.ItemGrid.BeginningEdit += new EventHandler<CellEditEventArgs>(frm_beditcell);
            this.frm.SelectAllButton.Click += new RoutedEventHandler(btnqctx_Click);
            this.frm.AutoFillButton.Click += new RoutedEventHandler(btnzdtx_Click);
            this.frm.ConfirmButton.Click += new RoutedEventHandler(btnqdjs_Click);
            this.frm.CloseButton.Click += new RoutedEventHandler(btntc_Click);
            Common.Extensions.FlexGridExtension.SetFgDefault(frm.ItemGrid, C1.WPF.FlexGrid.SelectionMode.RowRange);
            frm.ItemGrid.AllowDragging = AllowDragging.Columns;
            frm.ItemGrid.CellFactory = new SptclCellFactory(frm.ItemGrid.CellFactory, 1);

            // Read before Loaded fires, so these are the user's values from before any check box
            // click in this window.
            this._jsmb_org = GlobalZaoJia.gSet.UserDef.Basic.IsMoBan;
            this._jsgj_org = GlobalZaoJia.gSet.UserDef.Basic.IsGangJin;

        }
        /// <summary>
        /// Rebuilds every row from gDicFbfx with all rows unchecked, so earlier checks are lost.
        /// Any exception is swallowed, which can leave the grid partly filled.
        /// </summary>
        public void XianShiYSS()
        {
            try
            {
                if (ZhysXzItems != null)
                    ZhysXzItems.Clear();
                foreach (CostItem3 item in frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(h => h.Qdlb == 0))
                {
                    DropdownItem itemxz = new DropdownItem();
                    itemxz.IsSelected = false;
                    itemxz.Data = item;
                    ZhysXzItems.Add(itemxz);
                }
                // Assigned again on each call; the grid keeps pointing at the same collection
                // instance.
                frm.ItemGrid.ItemsSource = ZhysXzItems;
                if (frm.ItemGrid.Rows.Count > 0)
                {
                    frm.ItemGrid.Select(0, 0);
                }
                frm.ItemGrid.AutoSizeRows();
            }
            catch (Exception)
            {
            }


        }
        private void Window_Loaded(object a, RoutedEventArgs b)
        {
            if (GlobalZaoJia.gSet.UserDef.Basic.IsMoBan)
            {
                frm.ModelCheck.IsChecked = true;
            }
            else
            {
                frm.ModelCheck.IsChecked = false;
            }
            if (GlobalZaoJia.gSet.UserDef.Basic.IsGangJin)
            {
                frm.RuleCheck.IsChecked = true;
            }
            else
            {
                frm.RuleCheck.IsChecked = false;
            }
            // Only sets the flag; an unchecked box leaves the false value from the constructor.
            if (frm.AutoAdjustCheck.IsChecked == true)
            {
                _zdxz = true;
            }
            XianShiYSS();
        }
        /// <summary>
        /// Only items with Fbcch 0 are considered. An item is skipped when it has no quota ID for
        /// its Zybj or that quota file is missing. It is checked when GetMbGj kind 3 or kind 4
        /// returns at least one row. Items are never unchecked here, so earlier manual checks stay.
        /// </summary>
        private void btnzdtx_Click(object a, RoutedEventArgs b)
        {
            string dcbs_str;
            string zy = "";
            if (ZhysXzItems == null)
                return;
            foreach (DropdownItem item in ZhysXzItems)
            {
                if (item.Data.Fbcch == 0)
                {
                    dcbs_str = GcDataArrange.GetDekIDByZybj(item.Data.Zybj);
                    if (dcbs_str == "")
                    {
                        continue;
                    }
                    if (!GcDataArrange.IsDeFileExist(dcbs_str))
                    {
                        continue;
                    }

                    if (dcbs_str != "")
                    {
                        // Bh is cleaned by MingChengChuLi and then cut at its first "##" or "--"
                        // marker before the lookup.
                        zy = Trans00(HardwareInfo.MingChengChuLi(item.Data.Bh));
                        List<ZaoJia_De_Mbgj> de_tyff = DbEntrance.getInstance().GetMbGj(dcbs_str, zy, 3, false);
                        List<ZaoJia_De_Mbgj> de_tyff2 = DbEntrance.getInstance().GetMbGj(dcbs_str, zy, 4, false);
                        // Only the count of the merged lists matters below; the loop just sets the
                        // same two values once per entry.
                        var all_tyff = from m in de_tyff2.Union(de_tyff) orderby m.Debh select m;
                        if (all_tyff != null && all_tyff.Count() > 0)
                        {
                            foreach (var data in all_tyff)
                            {
                                item.IsSelected = true;
                                frm.ConfirmButton.IsEnabled = true;
                            }
                        }
                    }

                }
            }
            // Moves the grid selection to the first checked row and keeps the current column.
            foreach (DropdownItem item in ZhysXzItems)
            {
                if (item.IsSelected)
                {
                    frm.ItemGrid.Select(ZhysXzItems.IndexOf(item), frm.ItemGrid.Selection.Column);
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the text before whichever of "##" or "--" comes first. For "C20--x##y", "--" is
        /// at index 3, before "##", so Left(a, 3) is used. Text with neither marker is returned
        /// unchanged.
        /// </summary>
        private string Trans00(string a)
        {
            string b = "";
            if (a.Contains("##") || a.Contains("--"))
            {
                if (a.Contains("##") && a.Contains("--"))
                {
                    if (a.IndexOf("##") > a.IndexOf("--"))
                    {
                        b = StringExtension.Left(a, a.IndexOf("--"));
                    }
                    else
                    {
                        b = StringExtension.Left(a, a.IndexOf("##"));
                    }
                }
                else if (a.Contains("##"))
                {
                    b = StringExtension.Left(a, a.IndexOf("##"));
                }
                else
                {
                    b = StringExtension.Left(a, a.IndexOf("--"));
                }
            }
            else
            {
                b = a;
            }
            return b;
        }
        /// <summary>
        /// Undoes any check box changes to the global settings made while the window was open.
        /// </summary>
        private void Window_Unloaded(object a, RoutedEventArgs b)
        {
            GlobalZaoJia.gSet.UserDef.Basic.IsMoBan = _jsmb_org;
            GlobalZaoJia.gSet.UserDef.Basic.IsGangJin = _jsgj_org;
        }
        /// <summary>
        /// Writes the global flag at once. An indeterminate (null) state counts as false.
        /// </summary>
        public void ChkMoBan_Click()
        {
            if (frm.ModelCheck.IsChecked == true)
            {
                GlobalZaoJia.gSet.UserDef.Basic.IsMoBan = true;
            }
            else
            {
                GlobalZaoJia.gSet.UserDef.Basic.IsMoBan = false;
            }
        }
        /// <summary>
        /// Unlike the other two check boxes, an indeterminate state leaves _zdxz unchanged.
        /// </summary>
        public void ChkZdxz_Click()
        {
            if (frm.AutoAdjustCheck.IsChecked == true)
            {
                _zdxz = true;
            }
            else if (frm.AutoAdjustCheck.IsChecked == false)
            {
                _zdxz = false;
            }
        }
        public void ChkGangJin_Click()
        {
            if (frm.RuleCheck.IsChecked == true)
            {
                GlobalZaoJia.gSet.UserDef.Basic.IsGangJin = true;
            }
            else
            {
                GlobalZaoJia.gSet.UserDef.Basic.IsGangJin = false;
            }
        }
        /// <summary>
        /// Processes checked rows in grid order and shows a single message at the end. Any
        /// exception stops the loop and shows its text.
        /// </summary>
        private void btnqdjs_Click(object a, RoutedEventArgs b)
        {
            if (ZhysXzItems == null)
                return;
            // A fresh record is created before any row is processed, so all TongYiJSMB changes in
            // this batch fall into one undo entry.
            frm.gongchengView.vm.fbfx.vm.cmd = new UndoRedoData();
            try
            {
                foreach (DropdownItem item in ZhysXzItems)
                {
                    if (item.IsSelected)
                    {
                        frm.ItemGrid.Select(ZhysXzItems.IndexOf(item), frm.ItemGrid.Selection.Column);
                        // The item is found again by Ysid in the live gDicFbfx, so a row whose
                        // item no longer exists is skipped but still unchecked.
                        var qdzhys = frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Ysid == item.Data.Ysid);
                        if (qdzhys != null)
                        {
                            // Selects the matching row in the main dg_zhys grid before the
                            // calculation runs on it.
                            frm.gongchengView.vm.fbfx.vm.fbfxview.dg_zhys.Select(frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(qdzhys), frm.gongchengView.vm.fbfx.vm.fbfxview.dg_zhys.Selection.Column);
                            frm.gongchengView.vm.fbfx.vm.TongYiJSMB(qdzhys.Ysid, qdzhys.Yssl, qdzhys.Bh, false, true, _zdxz);
                        }


                        // Unchecking processed rows keeps a second click from repeating them.
                        // After an exception, the failing row and all rows after it stay checked.
                        item.IsSelected = false;
                    }
                }
                MessageBox.Show("工料计算完成！", "操作提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("在此过程中，出现未知异常，请联系相关技术人员：" + ex.ToString() + "。", "操作提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            // Runs after the try/catch, so changes made before a failure are still saved and
            // recorded as an undo step.
            frm.gongchengView.vm.fbfx.vm.cmd.SaveNewState();
            frm.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(frm.gongchengView.vm.fbfx.vm.cmd, "批量工料计算<FBFX>", "", HuanSuan.否);
        }
        /// <summary>
        /// Clears every check without a null check on the collection.
        /// </summary>
        private void btnqctx_Click(object a, RoutedEventArgs b)
        {
            foreach (DropdownItem item in ZhysXzItems)
            {
                item.IsSelected = false;
            }
        }
        /// <summary>
        /// Cancels editing in every column except the one bound to "IsSel", so only the check
        /// column is editable. Positions outside the grid are left alone.
        /// </summary>
        private void frm_beditcell(object a, CellEditEventArgs b)
        {
            C1FlexGrid fg_info = a as C1FlexGrid;
            if (b.Row < fg_info.Rows.Count && b.Row >= 0)
            {
                if (b.Column < fg_info.Columns.Count && b.Column >= 0)
                {
                    string cell_name = fg_info.Columns[b.Column].BoundPropertyName;
                    if (cell_name != "IsSel")
                    {
                        b.Cancel = true;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        private void btntc_Click(object a, RoutedEventArgs b)
        {
            // Closing the window is the only action here; restoring the global flags happens in
            // the Unloaded handler.
            this.frm.Close();
        }
        /// <summary>
        /// Does nothing; the event subscriptions made in the constructor stay attached.
        /// </summary>
        public void Dispose()
        {
        }

    }

}
