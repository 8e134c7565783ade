/*
 * Handles the resource price tabs of the cost tree view. It imports unit prices from another cost
 * file, writes each row's Dej into Xxj, and shows where resources are used. Each handler reads the
 * header of the tab selected in view.tabrcj to choose one of four lists (ListRg, ListCl, ListJx,
 * ListJxCl) or grids, so the header text must equal one of the four case strings. UpdateBtnClick
 * first runs SaveDataToGc and then overwrites five price fields from matching rows of the chosen
 * file. btnrcjfb_Click fills ListXmDeRcj once from the checked tree nodes and reuses it while it
 * holds items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using Microsoft.Win32;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Common;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.ProjectViews;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.OperateViews;
using System.Collections.ObjectModel;
using C1.WPF;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class CostTreeViewModel : ModelBase
    {
        /// <summary>
        /// Exposes projectItemsCache, which btnrcjfb_Click fills only while it is empty. The setter
        /// raises no change notification, so bound views do not see a replaced collection.
        /// </summary>
        public ObservableCollection<GcItem> ListXmDeRcj
        {
            get { return projectItemsCache; }
            set
            {
                // Assigning the same instance again is a no-op.
                if (projectItemsCache != value)
                {
                    projectItemsCache = value;
                }
            }
        }

        /// <summary>
        /// Imports unit prices from a project or unit-project file the user picks into the rows of
        /// the selected tab. It matches rows by both Rcjbh and Guid and copies five price fields.
        /// Any exception is reported in a message box.
        /// </summary>
        private void UpdateBtnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var openFileDialog = new OpenFileDialog
                {
                    FileName = "",
                    Filter = "打开工程(*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt ?? "",
                    FilterIndex = 2,
                    RestoreDirectory = true
                };
                // The dialog result is ignored; cancelling leaves FileName empty, which the next
                // check treats as cancel.
                openFileDialog.ShowDialog();
                if (openFileDialog.FileName == "")
                    return;
                XmProject_Data xmpro1 = null;
                ZaoJia_Property dwgcinfo = null;
                // A project already open in GlobalZaoJia.LstXm is reused by file path rather than
                // read again from disk.
                var ts = GlobalZaoJia.LstXm.FirstOrDefault((c) => { return c.XmFile == openFileDialog.FileName; });
                if (ts != null)
                    xmpro1 = ts;
                else
                {
                    // On a failed read the user is told and nothing is changed.
                    if (!GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref xmpro1, false))
                    {
                        MessageBox.Show("打开工程文件失败。", "智算工程造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }
                // Stops silently when CheckFileSameInfo rejects the pair of the current project
                // and the chosen one; any message is left to that helper.
                if (!GcFuctionHelper.CheckFileSameInfo(view.xmpro, xmpro1))
                {
                    return;
                }
                // A project file holds several unit projects, so the user picks one; the dialog
                // reports the choice through strGcGuid, and an empty value means no choice.
                if (xmpro1.IsXm)
                {
                    var frmxzdwgc = new frmXuanZeXMDWGC(xmpro1, 1);
                    frmxzdwgc.Owner = view;
                    frmxzdwgc.ShowDialog();
                    if (string.IsNullOrEmpty(frmxzdwgc.strGcGuid)) return;

                    // The chosen Guid is looked up again in gGcList; a missing match ends the
                    // import.
                    dwgcinfo = xmpro1.gGcList.FirstOrDefault((ss) => ss.Guid == frmxzdwgc.strGcGuid);
                    if (dwgcinfo == null) return;
                    // Unit data is loaded lazily; if loading fails, the import stops before any
                    // price is touched.
                    if (dwgcinfo.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(dwgcinfo)) { return; }
                    }
                }
                else
                {
                    // For a non-project file, the entry at index 2 of gGcList is taken without
                    // asking the user.
                    dwgcinfo = xmpro1.gGcList[2];
                    if (dwgcinfo.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(dwgcinfo)) { return; }
                    }
                }

                if (dwgcinfo != null)
                {
                    #region 保存修改单价
                    // Runs the reset step for the current tab before importing. If the user
                    // answers No there, SaveDataToGc returns early, but this method still goes on
                    // to copy prices.
                    SaveDataToGc(false);
                    #endregion
                    // Tab headers are compared as text, so the price list that gets updated
                    // depends on the visible header string.
                    var item = view.tabrcj.SelectedItem as C1TabItem;
                    switch (item.Header.ToString())
                    {
                        case "人工":
                            foreach (var item1 in ListRg)
                            {
                                // A row is updated only when the source summary has an entry with
                                // the same Rcjbh and the same Guid; rows without a match keep
                                // their current prices.
                                var tempRgFb = dwgcinfo.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault((ss) => { return ss.Rcjbh == item1.RcjHz.Rcjbh && ss.Guid == item1.RcjHz.Guid; });
                                if (tempRgFb != null)
                                {
                                    item1.RcjHz.Xxj = tempRgFb.Xxj;
                                    item1.RcjHz.Hsdj = tempRgFb.Hsdj;
                                    item1.RcjHz.Csdj = tempRgFb.Csdj;
                                    item1.RcjHz.Sjfl = tempRgFb.Sjfl;
                                    item1.RcjHz.Cbffl = tempRgFb.Cbffl;
                                }
                            }
                            break;
                        case "材料":
                            foreach (var item1 in ListCl)
                            {
                                var tempRgFb = dwgcinfo.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault((ss) => { return ss.Rcjbh == item1.RcjHz.Rcjbh && ss.Guid == item1.RcjHz.Guid; });
                                if (tempRgFb != null)
                                {
                                    item1.RcjHz.Xxj = tempRgFb.Xxj;
                                    item1.RcjHz.Hsdj = tempRgFb.Hsdj;
                                    item1.RcjHz.Csdj = tempRgFb.Csdj;
                                    item1.RcjHz.Sjfl = tempRgFb.Sjfl;
                                    item1.RcjHz.Cbffl = tempRgFb.Cbffl;
                                }
                                // Only the materials tab recolours its grid row after the copy;
                                // the row is found by reference to its data item.
                                OperateView.SetOneRowColor(item1, view.dg_cl.Rows.FirstOrDefault((ss) => { return ss.DataItem == item1; }));
                            }
                            break;
                        case "机械":
                            foreach (var item1 in ListJx)
                            {
                                var tempRgFb = dwgcinfo.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault((ss) => { return ss.Rcjbh == item1.RcjHz.Rcjbh && ss.Guid == item1.RcjHz.Guid; });
                                if (tempRgFb != null)
                                {
                                    item1.RcjHz.Xxj = tempRgFb.Xxj;
                                    item1.RcjHz.Hsdj = tempRgFb.Hsdj;
                                    item1.RcjHz.Csdj = tempRgFb.Csdj;
                                    item1.RcjHz.Sjfl = tempRgFb.Sjfl;
                                    item1.RcjHz.Cbffl = tempRgFb.Cbffl;
                                }
                            }
                            break;
                        case "机械材料":
                            foreach (var item1 in ListJxCl)
                            {
                                var tempRgFb = dwgcinfo.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault((ss) => { return ss.Rcjbh == item1.RcjHz.Rcjbh && ss.Guid == item1.RcjHz.Guid; });
                                if (tempRgFb != null)
                                {
                                    item1.RcjHz.Xxj = tempRgFb.Xxj;
                                    item1.RcjHz.Hsdj = tempRgFb.Hsdj;
                                    item1.RcjHz.Csdj = tempRgFb.Csdj;
                                    item1.RcjHz.Sjfl = tempRgFb.Sjfl;
                                    item1.RcjHz.Cbffl = tempRgFb.Cbffl;
                                }
                            }
                            break;
                    }
                }
                // hasChanges is set even when no item matched.
                this.hasChanges = true;
            }
            catch (Exception ex)
            {
                // Any failure, including a null tab or summary, ends here as a message box; prices
                // copied before the exception stay changed.
                MessageBox.Show("获取发生异常," + ex.Message + "。", "智算工程造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

        }
        /// <summary>
        /// Opens the material information-price dialog modally in mode 2. It passes a snapshot list
        /// of the material rows and the unit project and project of the first tree node.
        /// </summary>
        public void ShowClxxjDialog()
        {
            // ListCl.ToList() gives the dialog a separate list, so adding or removing rows there
            // does not change ListCl; the row objects themselves are shared.
            var frmxmcljgfx = new frmGetClxxj(null, 2, ListCl.ToList(),
                                   ListXmtree[0].UnitProject, ListXmtree[0].Xmpro);
            frmxmcljgfx.Owner = view;
            frmxmcljgfx.ShowDialog();

        }
        /// <summary>
        /// Writes each row's Dej into Xxj for the current tab and pushes it through
        /// GcDataArrange.UpdateRcjXxj. It always targets ListXmtree[0], so the first tree node must
        /// exist.
        /// </summary>
        private void SaveDataToGc(bool issave = true)
        {
            // A null selected tab throws here; callers such as UpdateBtnClick catch it in their
            // own handler.
            var tabitem = view.tabrcj.SelectedItem as C1TabItem;
            switch (tabitem.Header.ToString())
            {
                case "人工":
                    // No leaves every price untouched and returns before hasChanges is set. Yes
                    // sets Xxj to Dej first, then pushes the new Xxj through UpdateRcjXxj into the
                    // first tree node's project.
                    if (System.Windows.MessageBox.Show("询价、信息价的修改是否仅针对本文档的价格取值，而不会影响造价文件的价格（其他同人材机汇总表、分部分项、组价表等）？", "智算工程造价软件", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) { return; }
                    foreach (var item1 in ListRg)
                    {
                        item1.RcjHz.Xxj = item1.RcjHz.Dej;
                        GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, item1.RcjHz, 0);
                    }
                    break;
                case "材料":
                    // The materials, machinery and machine-material cases repeat the labour case
                    // and differ only in the list they walk.
                    if (System.Windows.MessageBox.Show("询价、信息价的修改是否仅针对本文档的价格取值，而不会影响造价文件的价格（其他同人材机汇总表、分部分项、组价表等）？", "智算工程造价软件", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) { return; }
                    foreach (var item1 in ListCl)
                    {
                        item1.RcjHz.Xxj = item1.RcjHz.Dej;
                        GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, item1.RcjHz, 0);
                    }
                    break;
                case "机械":
                    if (System.Windows.MessageBox.Show("询价、信息价的修改是否仅针对本文档的价格取值，而不会影响造价文件的价格（其他同人材机汇总表、分部分项、组价表等）？", "智算工程造价软件", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) { return; }
                    foreach (var item1 in ListJx)
                    {
                        item1.RcjHz.Xxj = item1.RcjHz.Dej;
                        GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, item1.RcjHz, 0);
                    }
                    break;
                case "机械材料":
                    if (System.Windows.MessageBox.Show("询价、信息价的修改是否仅针对本文档的价格取值，而不会影响造价文件的价格（其他同人材机汇总表、分部分项、组价表等）？", "智算工程造价软件", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) { return; }
                    foreach (var item1 in ListJxCl)
                    {
                        item1.RcjHz.Xxj = item1.RcjHz.Dej;
                        GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, item1.RcjHz, 0);
                    }
                    break;
                // An unknown tab header asks nothing and changes no price, but hasChanges is still
                // set.
                default:
                    break;
            }
            this.hasChanges = true;
        }
        /// <summary>
        /// Shows the usage breakdown of resources across the checked unit projects in a modal
        /// dialog. Any exception is swallowed, so a failure leaves the click without visible
        /// effect.
        /// </summary>
        private void btnrcjfb_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The header selects the grid; an unknown header leaves dg_gr null, and the
                // resulting exception goes to the empty handler.
                var tabItem = view.tabrcj.SelectedItem as C1TabItem;
                C1FlexGrid dg_gr = null;
                switch (tabItem.Header.ToString())
                {
                    case "人工":
                        dg_gr = view.dg_rg;
                        break;
                    case "材料":
                        dg_gr = view.dg_cl;
                        break;
                    case "机械":
                        dg_gr = view.dg_jx;
                        break;
                    case "机械材料":
                        dg_gr = view.dg_jxcl;
                        break;
                    default:
                        break;
                }
                // Nothing happens unless a grid row is selected.
                if (dg_gr.Selection.Row < 0) return;
                var currentCl = dg_gr.SelectedItem as StrcutRcjHz;
                // The list is built only while empty; once filled, later clicks reuse it even if
                // other tree nodes are checked or unchecked since.
                if (ListXmDeRcj.Count == 0)
                {
                    #region 统计组合名称所用的单位工程
                    // Only checked nodes that carry a unit project contribute rows.
                    foreach (var item1 in ListXmtree.Where((item) => { return item.IsChecked && item.UnitProject != null; }))
                    {
                        // If any unit project fails to load, the whole click stops, leaving rows
                        // already added from earlier nodes in the cached list.
                        if (item1.UnitProject.dwgc_data == null)
                        {
                            if (!GcOpenSave.DeserializeDWGC(item1.UnitProject))
                            {
                                return;
                            }
                        }

                        #region
                        // Merges the sub-item, unit-price measure and total-price measure lists
                        // into one parent lookup; Union removes entries equal under CostItem3's
                        // equality.
                        List<CostItem3> gZhysDic = item1.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(
                                                 item1.UnitProject.dwgc_data.gZhys.gDicDjCsxm).Union(
                                                 item1.UnitProject.dwgc_data.gZhys.gDicZjCsxm).ToList();
                        // Each composite entry joins every parent with the same PID, and its
                        // amount is its own Sl times that parent's Yssl. For example, with Sl 2
                        // and Yssl 3 the amount is 6.
                        var gTempResult = item1.UnitProject.dwgc_data.gZhys.gDicDezc.Join(gZhysDic, item => item.PID, item => item.PID, (item, ss) => new
                        {
                            c = item,
                            Zybj = item.Parent.Zybj,//专业代码
                            Zhbj = item.Bh,//组合编码
                            Zhmc = item.Zhmc,
                            Zhyspid = item.Zhys_PID,
                            Cc = item.Cc,
                            sl = item.Sl * ss.Yssl
                        }).ToList();
                        // Join results with the same entry, profession, code, level, name and
                        // parent PID are merged, and their amounts are added. For example, Sl 2
                        // joined to two parents with Yssl 3 and 5 gives 2*3 + 2*5 = 16.
                        var templlhb = gTempResult.GroupBy(item => new
                        {
                            item.c,
                            item.Zybj,
                            Bh = item.Zhbj,
                            Cc = item.c.Cc,
                            item.Zhmc,
                            item.Zhyspid
                        }, (key, group) => new
                        {
                            Key = key,
                            sl = group.Sum(k => k.sl)
                        }
                                                             ).ToList();
                        // Each merged group becomes one GcItem named after its unit project, so
                        // the same composite code in two unit projects yields two rows.
                        foreach (var itemly in templlhb)
                        {
                            GcItem tempdecj = new GcItem();
                            tempdecj.DetailInfo = itemly.Key.c;
                            tempdecj.ProfessionGroup = itemly.Key.Zybj;
                            tempdecj.Code = itemly.Key.Bh;
                            tempdecj.ItemName = item1.UnitProject.Mc;
                            tempdecj.Demc = itemly.Key.Zhmc;
                            tempdecj.Quantity = itemly.sl;
                            // Zero-quantity rows are dropped unless IsNeedSum says the entry must
                            // still be listed.
                            if (tempdecj.Quantity == 0 && GcFuctionHelper.IsNeedSum(tempdecj.DetailInfo) == false) { continue; }
                            // The owning parent is looked up by Zhyspid; when its own parent
                            // qualifies under IsLittleQd, that item's name, sequence, code, unit
                            // and quantity are copied into MainInfo.
                            CostItem3 zhysr = gZhysDic.FirstOrDefault((ss) => { return ss.PID == itemly.Key.Zhyspid; });
                            if (zhysr != null)
                            {

                                if (GcDataInitial.IsLittleQd(zhysr.Parent, false))
                                {
                                    tempdecj.MainInfo.Zhmc = zhysr.Parent.Zhmc;
                                    tempdecj.MainInfo.Xh = zhysr.Parent.Xh;
                                    tempdecj.MainInfo.Bh = zhysr.Parent.Bh;
                                    tempdecj.MainInfo.Dw = zhysr.Parent.Dw;
                                    tempdecj.MainInfo.Yssl = zhysr.Parent.Yssl;
                                }
                            }
                            ListXmDeRcj.Add(tempdecj);
                        }
                        #endregion
                        // Data loaded only for this count is disposed and released unless the unit
                        // project is open in the editor, so later clicks rely on the cached list
                        // instead.
                        if (item1.UnitProject.IsDwgcOpen == false)
                        {
                            if (item1.UnitProject.dwgc_data != null)
                                item1.UnitProject.dwgc_data.Dispose();
                            item1.UnitProject.dwgc_data = null;
                        }
                    }
                    #endregion
                }
                // The same zero/IsNeedSum rule is applied again when building the dialog's
                // collection.
                ObservableCollection<GcItem> tempOc = ListXmDeRcj.Where((ss) => { return ss.Quantity != 0 || GcFuctionHelper.IsNeedSum(ss.DetailInfo); }).ToObservableCollection();
                // The dialog opens modally in mode 1 and receives the filtered copy, not
                // ListXmDeRcj itself.
                frmXmChaKanRCJFB frmxmcljgfx = new frmXmChaKanRCJFB(1);

                frmxmcljgfx.ListXmtree = tempOc;
                frmxmcljgfx.Owner = view;
                frmxmcljgfx.ShowDialog();
            }
            catch (Exception ex)
            {

            }
        }



    }
}
