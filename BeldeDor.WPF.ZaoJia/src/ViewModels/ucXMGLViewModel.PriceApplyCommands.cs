/*
 * Price-related commands for the 人材机 summary grids, sharing the view model's lists ListRg, ListCl,
 * ListJx and ListJxCl, and RcjTreeSel.RcjLb, which picks the active list or grid as 1 to 4.
 * ApplyClick can warn about rows that share Mc and Sl but differ in Dj, then pushes all rows into
 * editingProperty through DePartBySelXm and reloads them. GetQTGCClick opens another project file
 * and copies matching prices into unlocked rows of the active list. SeeDeClick and ShowDyde share
 * the chaKanForm field to show which ListXmDeRcj entries point at the selected row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.WPF.FlexGrid;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Views.ProjectViews;
using BeldeDor.WPF.ZaoJia.OperateViews;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucXMGLViewModel : ModelBase, IDisposable
    {
        #region 获取选中的所有人材机

        /// <summary>
        /// 获取当前框中选中的人材机
        /// </summary>
        private List<StrcutRcjHz> GetSelectedVisibleItems(C1FlexGrid g)
        {
            List<StrcutRcjHz> ButtItem = new List<StrcutRcjHz>();
            foreach (Row r in g.Rows)
            {
                if (r.Visible && r.Selected)
                {
                    ButtItem.Add(r.DataItem as StrcutRcjHz);
                }
            }

            return ButtItem;
        }

        #endregion

        #region 应用定额

        /// <summary>
        /// Applies the edited prices of all four lists back to editingProperty. The view stays
        /// disabled with a wait cursor while that runs, and any exception re-enables it and reports
        /// ex.Message.
        /// </summary>
        public void ApplyClick(object obj)
        {
            isApplying = true;
            try
            {
                // Union drops duplicates by the element type's equality. With all four lists
                // empty, the method returns before any UI state changes.
                IEnumerable<StrcutRcjHz> ListCheckRcj = ListRg.Union(ListCl).Union(ListJx).Union(ListJxCl);
                if (!ListCheckRcj.Any()) return;

                ZaoJia_Property xmTemptS1 = null;
                // Lb sets how deep the first item sits. With 1 it is the first child's first
                // child, with 2 the first child, with 3 the project itself. Any other value leaves
                // xmTemptS1 null and the method returns.
                switch (SelectedProject.Lb)
                {
                    case 1:
                        xmTemptS1 = SelectedProject.Items.FirstOrDefault().Items.FirstOrDefault();
                        break;
                    case 2:
                        xmTemptS1 = SelectedProject.Items.FirstOrDefault();
                        break;
                    case 3:
                        xmTemptS1 = SelectedProject;
                        break;
                }
                if (xmTemptS1 == null) return;

                ZaoJia_Property dqProperty;
                if (projectView.chkCheckDifferJg.IsChecked == true)
                {
                    // IndexOf(".") > 0 keeps only ListJxCl rows whose Mc holds a dot after its
                    // first character. A name with no dot gives -1 and is left out, and so is one
                    // starting with a dot, which gives 0.
                    IEnumerable<StrcutRcjHz> ListCheckJxCl = ListCl.Union(ListJxCl.Where(r => r.Mc.IndexOf(".") > 0));
                    foreach (StrcutRcjHz rcj in ListCheckJxCl)
                    {
                        // Only the first row found with a same-Mc, same-Sl, different-Dj partner
                        // triggers the warning and dialog, because the loop breaks after one pass
                        // through this block.
                        if (ListCheckJxCl.Any(
                            other => (other.Mc == rcj.Mc && other.Sl == rcj.Sl && other.Dj != rcj.Dj)))
                        {
                            MessageBox.Show("您选择的拆分人材机[" + rcj.RcjHz.Mc + "]分别在人材机列表中有对应的记录，并且价格不同，请确认价格是否正确。", "提示", 
                                MessageBoxButton.OK, MessageBoxImage.Information);
                            // Self-join on Mc keeps pairs with equal Sl and different Dj. Example:
                            // two rows named A with equal Sl and Dj 10 and 12 form the pairs
                            // (10,12) and (12,10). The self pairs drop out because their Dj match,
                            // and the left sides give both rows, which Distinct keeps once each.
                            List<StrcutRcjHz> ListDifferRcj = ListCheckJxCl.Join(ListCheckJxCl,
                                left => left.Mc, right => right.Mc,
                                (sameRcj, otherRcj) => new { SameRcj = sameRcj, Rcj = otherRcj })
                                .Where(pair => pair.SameRcj.Sl == pair.Rcj.Sl && pair.SameRcj.Dj != pair.Rcj.Dj)
                                .Select(pair => pair.SameRcj).ToList();

                            frmSameCl frmsamecl = new frmSameCl(projectView.Xmpage.xmProject_Data, xmTemptS1,
                                1, ListDifferRcj.Distinct().ToList(), null);
                            frmsamecl.Owner = projectView.Xmpage.mainWindowView;
                            frmsamecl.ShowDialog();
                            break;
                        }
                    }
                }

                projectView.IsEnabled = false;
                projectView.Cursor = Cursors.Wait;
                // DePartBySelXm receives the full union, not just the visible selection.
                // LoadRcjData then rebuilds the lists from the updated data. Apply is disabled and
                // cell editing turned off until a later action enables them again.
                dqProperty = editingProperty;
                DePartBySelXm(editingProperty,ListCheckRcj);
                SetApplyEnabled(false);
                LoadRcjData();

                allowCellEdit = false;
                projectView.IsEnabled = true;
                projectView.Cursor = Cursors.Arrow;

                MessageBox.Show("应用定额完成！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                projectView.IsEnabled = true;
                projectView.Cursor = Cursors.Arrow;
                MessageBox.Show("应用定额发生错误：" + ex.Message + ",无法完成操作！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        #endregion

        #region 获取其他工程文件

        /// <summary>
        /// Reads the price fields of another project file into the active list only. Cancelling the
        /// dialog, failing to open the file, or CheckFileSameInfo returning false all end the
        /// method with nothing changed.
        /// </summary>
        public void GetQTGCClick(object obj)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.FileName = "";
                openFileDialog.Filter = "属性文件(*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + 
                    ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + 
                    ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "";
                openFileDialog.FilterIndex = 2;
                openFileDialog.RestoreDirectory = true;
                openFileDialog.ShowDialog();

                // An empty FileName after ShowDialog means the user closed the dialog without
                // choosing a file.
                if (openFileDialog.FileName == "") return;
                XmProject_Data key = null;
                ZaoJia_Property xm = null;
                
                // A file already loaded in GlobalZaoJia.LstXm is reused by exact path match
                // instead of being deserialized a second time.
                XmProject_Data open= GlobalZaoJia.LstXm.FirstOrDefault((p) => p.FileName == openFileDialog.FileName);
                if (open != null)
                    key = open;
                else
                {
                    if (!GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref key, false, true,false))
                    {
                        MessageBox.Show("无法打开工程文件，不能完成获取其他工程操作！", "提示", 
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                if (!GcFuctionHelper.CheckFileSameInfo(projectView.Xmpage.xmProject_Data, key))
                {
                    return;
                }

                List<RcjRecord> listRcjHz = new List<RcjRecord>();

                // For a file where IsXm is true, Yes gathers records from the whole file through
                // CollectGcRcjHz. No lets the user pick one entry, matched by SeqGuid. An empty
                // guid or no match ends the method.
                if (key.IsXm)
                {
                    MessageBoxResult result =MessageBox.Show("该工程文件为项目，是否从建设项目中获取人材机?\r\n" +
                        "是：从建设项目获取人材机\r\n"+"否：从单位工程获取人材机","提示",MessageBoxButton.YesNo,MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        listRcjHz = CollectGcRcjHz(key);
                    }
                    else
                    {
                        frmXuanZeXMDWGC frmxzdwgc = new frmXuanZeXMDWGC(key, 1);
                        frmxzdwgc.Owner = projectView.Xmpage.mainWindowView;
                        frmxzdwgc.ShowDialog();

                        if (string.IsNullOrEmpty(frmxzdwgc.strGcGuid)) return;
                        xm = key.gGcList.FirstOrDefault(gg => gg.SeqGuid == frmxzdwgc.strGcGuid);
                        if (xm == null) return;
                        // dwgc_data is loaded lazily. A null value is filled by DeserializeDWGC
                        // before gGchz is read, and a failed load ends the method silently.
                        if (xm.dwgc_data == null)
                        {
                            if (!GcOpenSave.DeserializeDWGC(xm,false, false, true))
                            {
                                return;
                            }
                        }
                        listRcjHz = xm.dwgc_data.gGchz.gDicRcjHz;
                    }
                }
                else
                {
                    // When IsXm is false, the records always come from the gGcList entry at index
                    // 2.
                    xm = key.gGcList[2];
                    if (xm.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(xm, false, false, true))
                        {
                            return;
                        }

                    }
                    listRcjHz = xm.dwgc_data.gGchz.gDicRcjHz;
                }

                // ClearAllXxj runs only when the source has records, so an empty source leaves
                // current prices alone. SetApplyEnabled(true) still runs below either way.
                if (listRcjHz.Any())
                {
                    ClearAllXxj();

                    // Only the list shown by RcjTreeSel.RcjLb is updated. Each unlocked row takes
                    // Xxj, Hsdj, Csdj and Sjfl from the first record with equal Mc and Sl, and
                    // rows without a match keep their values.
                    switch (RcjTreeSel.RcjLb)
                    {
                        case 1:
                            foreach (StrcutRcjHz item in ListRg)
                            {
                                if (item.RcjHz.IsLock)
                                {
                                    continue;
                                }

                                RcjRecord sameRcjhzs = listRcjHz.FirstOrDefault(r => r.Mc == item.Mc && r.Sl == item.Sl);
                                if (sameRcjhzs != null)
                                {
                                    item.RcjHz.Xxj = sameRcjhzs.Xxj;
                                    item.RcjHz.Hsdj = sameRcjhzs.Hsdj;
                                    item.RcjHz.Csdj = sameRcjhzs.Csdj;
                                    item.RcjHz.Sjfl = sameRcjhzs.Sjfl;
                                }
                            }

                            break;
                        case 2:
                            foreach (StrcutRcjHz item in ListCl)
                            {
                                if (item.RcjHz.IsLock)
                                {
                                    continue;
                                }

                                RcjRecord sameRcjhzs = listRcjHz.FirstOrDefault(r => r.Mc == item.Mc && r.Sl == item.Sl);
                                if (sameRcjhzs != null)
                                {
                                    item.RcjHz.Xxj = sameRcjhzs.Xxj;
                                    item.RcjHz.Hsdj = sameRcjhzs.Hsdj;
                                    item.RcjHz.Csdj = sameRcjhzs.Csdj;
                                    item.RcjHz.Sjfl = sameRcjhzs.Sjfl;
                                }

                                // Only the ListCl branch recolours the matching dg_cl row after
                                // copying, and it does so for every unlocked row whether or not a
                                // match was found.
                                OperateView.SetOneRowColor(item, this.projectView.dg_cl.Rows.FirstOrDefault((row) => (row.DataItem as StrcutRcjHz)==item));
                            }
                            break;
                        case 3:
                            foreach (StrcutRcjHz item in ListJx)
                            {
                                if (item.RcjHz.IsLock)
                                {
                                    continue;
                                }
                                // In the ListJx branch, rows flagged IsChaiFen are skipped as well
                                // as locked ones.
                                if (item.RcjHz.IsChaiFen)
                                {
                                    continue;
                                }
                                RcjRecord sameRcjhzs = listRcjHz.FirstOrDefault(r => r.Mc == item.Mc && r.Sl == item.Sl);
                                if (sameRcjhzs != null)
                                {
                                    item.RcjHz.Xxj = sameRcjhzs.Xxj;
                                    item.RcjHz.Hsdj = sameRcjhzs.Hsdj;
                                    item.RcjHz.Csdj = sameRcjhzs.Csdj;
                                    item.RcjHz.Sjfl = sameRcjhzs.Sjfl;
                                }
                            }
                            break;
                        case 4:
                            foreach (StrcutRcjHz item in ListJxCl)
                            {
                                if (item.RcjHz.IsLock)
                                {
                                    continue;
                                }

                                RcjRecord sameRcjhzs = listRcjHz.FirstOrDefault(r => r.Mc == item.Mc && r.Sl == item.Sl);
                                if (sameRcjhzs != null)
                                {
                                    item.RcjHz.Xxj = sameRcjhzs.Xxj;
                                    item.RcjHz.Hsdj = sameRcjhzs.Hsdj;
                                    item.RcjHz.Csdj = sameRcjhzs.Csdj;
                                    item.RcjHz.Sjfl = sameRcjhzs.Sjfl;
                                }
                            }
                            break;
                    }
                }

                SetApplyEnabled(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("获取其他工程发生错误：" + ex.Message + ",无法完成操作！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        #endregion

        #region 取价管外价

        /// <summary>
        /// Opens frmGetClxxj modally with mode 2 and a new List built from ListCl. That list holds
        /// the same row objects, so edits the dialog makes to them show in the grid.
        /// </summary>
        public void OpenClInfoClick(object obj)
        {
            frmGetClxxj frmgetClj = new frmGetClxxj(null, 2, ListCl.ToList(),
                null, projectView.Xmpage.xmProject_Data);
            frmgetClj.Owner = projectView.Xmpage.mainWindowView;
            frmgetClj.ShowDialog();
        }

        #endregion

        #region 查看三定人与机械

        /// <summary>
        /// Picks the grid for RcjTreeSel.RcjLb and returns when it has no selected row. An RcjLb
        /// outside 1 to 4 leaves dgShow null, and the resulting exception is swallowed by the empty
        /// catch.
        /// </summary>
        public void SeeDeClick(object obj)
        {
            try
            {
                C1FlexGrid dgShow = null;
                switch (RcjTreeSel.RcjLb)
                {
                    case 1:
                        dgShow = projectView.dg_rg;
                        break;
                    case 2:
                        dgShow = projectView.dg_cl;
                        break;
                    case 3:
                        dgShow = projectView.dg_jx;
                        break;
                    case 4:
                        dgShow = projectView.dg_jxcl;
                        break;
                }
                if (dgShow.Selection.Row < 0) return;
                StrcutRcjHz rcjHz = dgShow.SelectedItem as StrcutRcjHz;
                // An empty ListXmDeRcj makes the method call DePartBySelXm with just
                // SelectedProject before the form is built, since ShowDyde filters that list.
                if (ListXmDeRcj.Count == 0)
                {
                    DePartBySelXm(SelectedProject);
                }

                // A form whose m_IsShow is set blocks opening a second one, so only one lookup
                // window is active through chaKanForm.
                if (chaKanForm != null && chaKanForm.m_IsShow)
                {
                    return;
                }
                chaKanForm = new frmXmChaKanRCJFB(2);
                chaKanForm.m_xmpro = GetCurrentProject();
                chaKanForm.Owner = projectView.Xmpage.mainWindowView;
                ShowDyde();
                chaKanForm.ShowDialog();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Refreshes an open lookup form for the current selection, filling it only when chaKanForm
        /// exists and its m_IsShow flag is set. It returns early when GetActiveGrid gives null or
        /// no row is selected.
        /// </summary>
        public void ShowDyde()
        {
            if (chaKanForm != null && chaKanForm.m_IsShow)
            {
                C1FlexGrid dgShow = GetActiveGrid();
                if (dgShow == null) return;
                if (dgShow.Selection.Row < 0) return;

                StrcutRcjHz currentCl = dgShow.SelectedItem as StrcutRcjHz;

                // Keeps the ListXmDeRcj entries whose rcjhz equals the selected row under ==. The
                // form then gets that subset and the row's RcjHz.Mc as its title before
                // XianshiData redraws it.
                ObservableCollection<GcItem> xmde = new ObservableCollection<GcItem>(
                    ListXmDeRcj.Where((d) => d.rcjhz == currentCl));

                chaKanForm.ListXmtree = xmde;
                chaKanForm.ProjectName = currentCl.RcjHz.Mc;
                chaKanForm.XianshiData();
            }
        }

        #endregion
    }
}
