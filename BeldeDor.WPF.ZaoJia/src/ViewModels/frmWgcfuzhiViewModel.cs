/*
 * Drives a WPF dialog that copies cost items from a unit of another project file into the list of
 * the unit open in the host page (UcFbfxVm). The dialog opens or reuses a project, shows its tree
 * in dg_xm, and binds the chosen unit's items to ListSource for fg_wgcZhys. The last chosen
 * project and unit are kept in static members of frmWgcfuzhiView, so reopening the dialog restores
 * them. Ticked rows can be pasted at the host selection (CopyYss, then PasteCopyItems), or current
 * items can be matched to foreign items by code, code prefix or Mc plus Qdtz and their children
 * replaced (CopyChildrenByMatch). Every copy takes new Ysid values from the current unit's
 * counter, relinks Ysid_Gl, records an undo entry and recalculates, and foreign data loaded here
 * is released on switch or unload unless it is open elsewhere.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Docking;
using C1.WPF;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
using Microsoft.Win32;

#endregion

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    ///     外工程复制页面
    /// </summary>
    public class frmWgcfuzhiViewModel : ModelBase
    {
        /// <summary>
        /// Dialog this view model drives; its grids, buttons and check boxes are wired in
        /// InitalEvent and read directly by the handlers.
        /// </summary>
        private frmWgcfuzhiView wgcView;
        /// <summary>
        /// DataContext of the host project view, taken in the constructor; it supplies
        /// xmProject_Data for the version check in GcBeUpdate, the delete helper and the undo list.
        /// </summary>
        private ucGongChengViewModel gongchengVm;
        /// <summary>
        /// Backing field for ListSource; it points at one of the foreign unit's own item lists, so
        /// IsSel, IsVisible and IsExpand flags set in this dialog are written onto that unit's
        /// items.
        /// </summary>
        private ObservableCollection<CostItem3> listSource;
        /// <summary>
        /// Backing field for ListXmtree; once a project loads it holds the project's gGcList
        /// itself.
        /// </summary>
        private ObservableCollection<ZaoJia_Property> listXmtree;
        private XmProject_Data xmProjectData;
        /// <summary>
        /// 当前单位工程
        /// </summary>
        private ZaoJia_Property currentDwgc;

        /// <summary>
        /// 被选中的外工程单位工程
        /// </summary>
        public ZaoJia_Property SelectedDwgc;

        /// <summary>
        /// 数据类型：-1 分部分项，0、1 措施项目
        /// </summary>
        private int dataType;


        /// <summary>
        /// 存储被复制的条目
        /// </summary>
        private List<CostItem3> copyZhysList;


        /// <summary>
        /// 清单特征，用于复制
        /// </summary>
        private List<ListItemEntry> copyQdtzList;



        /// <summary>
        /// 人材机，用于复制
        /// </summary>
        private List<CostItem> copyDezcList;


        /// <summary>
        /// 清单工作内容，用于复制
        /// </summary>
        private List<WorkContentEntry> copyGznrList;

        /// <summary>
        /// 分部分项页面引用
        /// </summary>
        public ucFenBuFxViewModel UcFbfxVm;


        /// <summary>
        /// 分部分项页面引用
        /// </summary>
        public ucFenBuFxView Fbfxview;


        /// <summary>
        /// 计算表达式
        /// </summary>
        private Calcengine calcEngine;



        /// <summary>
        /// 外工程条目数据源
        /// </summary>
        public ObservableCollection<CostItem3> ListSource
        {
            get { return listSource; }
            set
            {
                // Raises the change notification even when the same collection is assigned again,
                // so the grid rebinds every time LoadListCopy sets it.
                listSource = value;
                OnPropertyChanged("ListSource");
            }
        }

        /// <summary>
        /// 工程复制工程项目树列表
        /// </summary>
        public ObservableCollection<ZaoJia_Property> ListXmtree
        {
            get { return listXmtree; }
            set
            {
                // Assigning the collection already held is ignored and raises no notification.
                if (listXmtree != value)
                {
                    listXmtree = value;
                    OnPropertyChanged("ListXmtree");
                }
            }
        }

        #region 初始化

        /// <summary>
        ///     Initializes a new instance of the <see cref="frmWgcfuzhiViewModel" /> class.
        /// </summary>
        /// <param name="_fwfz">The _fwfz.</param>
        /// <param name="_ucFbfxVm">The _uc FBFX vm.</param>
        public frmWgcfuzhiViewModel(frmWgcfuzhiView _fwfz, ucFenBuFxViewModel _ucFbfxVm)
        {
            // Set before InitalData, which reads it through InitalList and LoadListCopy to decide
            // which buffers to create and which list to show.
            dataType = -1;
            calcEngine = new Calcengine();
            wgcView = _fwfz;

            // The project tree is only for picking a unit; picks go through LeftXmTree_DoubleClick
            // or the default chosen in InitalData.
            wgcView.dg_xm.IsReadOnly = true;

            // Handlers are attached here, before the remaining fields are set; they read those
            // fields only when the view raises its events.
            InitalEvent();
            UcFbfxVm = _ucFbfxVm;
            Fbfxview = UcFbfxVm.DistributionView;

            // The unit open in the host page; SeltXmTreeByI refuses to pick it and handXmClick
            // never releases its data.
            currentDwgc = UcFbfxVm.DistributionView.gongchengView.vm.Dwgc_property;
            gongchengVm = (ucGongChengViewModel)Fbfxview.gongchengView.DataContext;


            // The item grid selects whole row ranges, which isSelChecked reads through
            // SelectedItems; the tree grid selects cell ranges.
            wgcView.fg_wgcZhys.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            wgcView.dg_xm.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            wgcView.fg_wgcZhys.AllowDragging = AllowDragging.Columns;
            wgcView.fg_wgcZhys.CellFactory = new ZhysCellFactory(StringTable.StringLookup.GetString(47592), 1);

            // Runs last because it needs currentDwgc and the configured grids: it loads the
            // project and may call SeltXmTreeByI, which compares against currentDwgc and restyles
            // both grids.
            InitalData();
        }

        /// <summary>
        /// Resets both lists and the copy buffers, then loads the project named by the static
        /// frmWgcfuzhiView.m_HasSelXm: a project in GlobalZaoJia.LstXm with the same m_path is
        /// reused, otherwise the file is deserialized into m_HasSelXm. On failure a message is
        /// shown and the tree stays empty. Afterwards a default unit is picked: the unit chosen
        /// last time, matched by GcGuid, or, when none was chosen and the file is not a project,
        /// index 2 of gGcList.
        /// </summary>
        private void InitalData()
        {
            ListXmtree = new ObservableCollection<ZaoJia_Property>();
            ListSource = new ObservableCollection<CostItem3>();
            InitalList();

            // Matching is by m_path only, so a file already open in the main window is shared
            // rather than loaded a second time.
            var ef =
               BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == frmWgcfuzhiView.m_HasSelXm.m_path);

            // With the static reference pointing at the open project, handXmClick(true) later
            // finds it in LstXm and does not dispose it.
            if (ef != null) frmWgcfuzhiView.m_HasSelXm = ef;
            else
            {

                // On failure the method returns before ListXmtree is set, leaving the empty
                // collection created above and no unit selected.
                if (!GcOpenSave.DeserializeXmProject(frmWgcfuzhiView.m_HasSelXm.m_path, ref frmWgcfuzhiView.m_HasSelXm, false, true, false))
                {
                    MessageBox.Show("工程文件获取失败或工程文件不存在请在重新选择工程文件！", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }


            }

            ListXmtree = frmWgcfuzhiView.m_HasSelXm.gGcList;


            // Row heights are fitted to content after rebinding; scrolling repeats this through
            // dg_xm_ScrollPositionChanged.
            wgcView.dg_xm.AutoSizeRows(0, wgcView.dg_xm.Rows.Count - 1, 5.0);


            ZaoJia_Property dfZaoJiaProperty = null;
            // m_HasSelDwgc is static as well, so reopening the dialog on the same project returns
            // to the unit picked last time; the GcGuid match finds it in the tree just loaded.
            if (frmWgcfuzhiView.m_HasSelDwgc != null)
            {
                dfZaoJiaProperty =
                    ListXmtree.FirstOrDefault(h => h.GcGuid == frmWgcfuzhiView.m_HasSelDwgc.GcGuid);
            }
            else
            {

                // For a file that is not a project (IsXm false) index 2 of gGcList is taken as the
                // default unit; SeltXmTreeByI still checks its Lb before using it.
                if (!frmWgcfuzhiView.m_HasSelXm.IsXm)
                {
                    dfZaoJiaProperty = frmWgcfuzhiView.m_HasSelXm.gGcList[2];
                }
            }


            // A null argument returns false without a message, so when no default is found the
            // item grid stays empty.
            SeltXmTreeByI(dfZaoJiaProperty);


        }

        /// <summary>
        /// 选中条目存入最新后，响应的ucontrol页面列表的获取
        /// </summary>
        private void LoadListCopy()
        {


            // Binds the items of SelectedDwgc to ListSource: the unit is stored in the static
            // m_HasSelDwgc, its dwgc_data is deserialized only when null, then the list chosen by
            // dataType is bound, row flags reset and the path label updated. With no unit selected
            // nothing changes.
            if (SelectedDwgc != null)
            {
                frmWgcfuzhiView.m_HasSelDwgc = SelectedDwgc;

                // Units whose data is still loaded, such as one open elsewhere, are used as they
                // are; data loaded here is released later by handXmClick.
                if (SelectedDwgc.dwgc_data == null)
                {

                    // On failure the list and label keep their previous contents and the message
                    // is shown over the main window.
                    if (!GcOpenSave.DeserializeDWGC(SelectedDwgc, false, false, true))
                    {
                        ExpMessageBox.Show(Fbfxview.gongchengView.vm.main, "路径不存在或数据解析已失败，子目录为空！", "",
                            MessageBoxButton.OK,
                            MessageBoxImage.Information, true, MessageBoxResult.None);
                        return;
                    }


                }
            }
            else return;
            // ListSource is the unit's own list, so later IsSel and visibility changes made in
            // this dialog land on those items.
            if (dataType == -1)
            {
                ListSource = SelectedDwgc.dwgc_data.gZhys.gDicFbfx;
            }
            else if (dataType == 0)
            {
                ListSource = SelectedDwgc.dwgc_data.gZhys.gDicZjCsxm;
            }
            else if (dataType == 1)
            {
                ListSource = SelectedDwgc.dwgc_data.gZhys.gDicDjCsxm;
            }

            // Must follow the binding: it clears IsSel on every shown row and highlights the
            // selected unit in the tree.
            LimitWidthAndFontLineBreak();

            if (SelectedDwgc != null)
            {
                wgcView.lblwgcPath.Visibility = Visibility.Visible;
                // The label shows the unit's Mc followed by the path of the loaded project.
                wgcView.lblwgcPath.Content = "当前选中单位工程：" + SelectedDwgc.Mc + "（位置：" + frmWgcfuzhiView.m_HasSelXm.m_path;
            }
            else wgcView.lblwgcPath.Visibility = Visibility.Hidden;
        }






        #endregion

        #region 事件

        /// <summary>
        /// Takes the tree row under the selection; a non-unit row or null is handled by the checks
        /// in SeltXmTreeByI.
        /// </summary>
        public void LeftXmTree_DoubleClick()
        {
            var dfZaoJiaProperty = wgcView.dg_xm.SelectedItem as ZaoJia_Property;

            SeltXmTreeByI(dfZaoJiaProperty);

        }

        /// <summary>
        /// 选中项目树中的单位工程
        /// </summary>
        /// <param name="dfZaoJiaProperty">The df zao jia property.</param>
        /// <returns></returns>
        private bool SeltXmTreeByI(ZaoJia_Property dfZaoJiaProperty)
        {
            // Validates a tree row and, if it can be copied from, switches the dialog to it: Lb
            // must be 3, and the row must differ from the unit already picked and from the current
            // unit. The previous foreign unit is released by handXmClick(false) before
            // SelectedDwgc changes, because that call acts on the old value. Returns true only
            // when the switch happened.
            if (dfZaoJiaProperty == null) return false;
            if (dfZaoJiaProperty.Lb == 3)
            {


                // The IndexOf check limits this message to a SelectedDwgc that belongs to the tree
                // now shown.
                if (SelectedDwgc != null && ListXmtree.IndexOf(SelectedDwgc) >= 0 && dfZaoJiaProperty == SelectedDwgc)
                {
                    MessageBox.Show("选择的单位工程不能为本单位工程，请选择其它单位工程！", "", MessageBoxButton.OK,
                        MessageBoxImage.Information);
                    return false;
                }
                else if (dfZaoJiaProperty == currentDwgc)
                {
                    MessageBox.Show("当前单位工程不能复制自己，请重新选择需要引用的分部分项！", "", MessageBoxButton.OK,
                        MessageBoxImage.Information);
                    return false;
                }
                else
                {
                    // Order matters: handXmClick reads SelectedDwgc, so it must run while the old
                    // unit is still assigned.
                    handXmClick(false);

                    SelectedDwgc = dfZaoJiaProperty;
                    LoadListCopy();

                    return true;
                }
            }
            else
            {
                MessageBox.Show("请选择单位工程条目！", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

        }


        /// <summary>
        ///     处理XM点击操作，释放资源释放（工程打开容置空，工程文件打开，释放资源）
        /// </summary>
        /// <param name="x">The x.</param>
        private void handXmClick(bool x)
        {
            // Releases the foreign unit's data unless it is the current unit or marked IsDwgcOpen;
            // dwgc_data is set to null so LoadListCopy deserializes it again next time. With x
            // true the foreign project is disposed as well, but only when no project with the same
            // m_path is listed in GlobalZaoJia.LstXm, so a project open in the main window keeps
            // its data.
            if (SelectedDwgc != null)
            {
                if (SelectedDwgc == currentDwgc) return;
                if (SelectedDwgc.dwgc_data != null)
                {
                    if (!SelectedDwgc.IsDwgcOpen)
                    {
                        SelectedDwgc.dwgc_data.Dispose();
                        SelectedDwgc.dwgc_data = null;
                    }
                }
            }


            if (x)

            {

                var openedXm =
           BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == frmWgcfuzhiView.m_HasSelXm.m_path);

                if (openedXm == null)
                {
                    frmWgcfuzhiView.m_HasSelXm.Dispose();
                }

            }
        }







        /// <summary>
        /// Wgcfuzhis the is show_ click.
        /// </summary>
        /// <param name="ckbObj">The CKB object.</param>
        public void WgcfuzhiIsShow_Click(CheckBox ckbObj)
        {
            // Takes the single row under the grid selection and pushes its IsSel flag down to all
            // of its descendants through isSelectedAllChild_InverseSet.
            var C1ExpandableRowItem = wgcView.fg_wgcZhys.Rows[wgcView.fg_wgcZhys.Selection.Row].DataItem as CostItem3;
            var dff = new List<CostItem3>();
            dff.Add(C1ExpandableRowItem);
            isSelectedAllChild_InverseSet(dff);
        }

        /// <summary>
        ///     Bs the qx_ click.
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void btnCancel_Click(object a, RoutedEventArgs b)
        {
            wgcView.Close();
        }




        /// <summary>
        /// 选择工程文件
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void btnGetProject_Click(object a, RoutedEventArgs b)
        {
            OpenFileDialog fm = GetProjectAddress();
            // The dialog's FileName starts as an empty string and stays so on cancel, which is how
            // cancel is detected here.
            if (fm.FileName == "") return;
            // The old project is released before m_HasSelXm is replaced, because handXmClick(true)
            // disposes through that static reference.
            handXmClick(true);

            // A new XmProject_Data carrying only the path; InitalData then finds it in LstXm or
            // deserializes the file into it.
            frmWgcfuzhiView.m_HasSelXm = new XmProject_Data(true) { m_path = fm.FileName };
            InitalData();

        }
        /// <summary>
        /// 检测所选工程与当前工程的版本信息是否一致
        /// </summary>
        /// <returns>System.Boolean.</returns>
        private bool GcBeUpdate()
        {
            // Guards every copy: compares the VerInfo and UpgradeTime values read by GetValue from
            // the first gGcList entry of the foreign project and of the current project. Any
            // difference shows a message and returns false, and the caller stops before touching
            // data.
            if (frmWgcfuzhiView.m_HasSelXm.gGcList[0].GetValue("Name", "VerInfo") !=
                                   gongchengVm.xmProject_Data.gGcList[0].GetValue("Name", "VerInfo")
                                   || frmWgcfuzhiView.m_HasSelXm.gGcList[0].GetValue("Name", "UpgradeTime") !=
                                   gongchengVm.xmProject_Data.gGcList[0].GetValue("Name", "UpgradeTime"))
            {
                MessageBox.Show("当前工程已发生部分修改，请退出当前操作，重新选中需要调出价的工程文件！", "", MessageBoxButton.OK,
                    MessageBoxImage.Information);
                return false;
            }

            return true;
        }



        #region

        /// <summary>
        ///     Bs the xz_ click.
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void btnSelected_Click(object a, RoutedEventArgs b)
        {
            // Sets IsSel true on the rows selected in the item grid; the cancel-area button passes
            // false through the same method.
            isSelChecked(true);
        }

        /// <summary>
        /// Bs the qx xz_ click.
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void btnCancelArea_Click(object a, RoutedEventArgs b)
        {
            isSelChecked(false);
        }
        #endregion


        /// <summary>
        ///     Btns the insert yss_ click.
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void btnInsertYss_Click(object a, RoutedEventArgs b)
        {
            // Guard order: an empty list returns silently, then the versions must match, then a
            // target row in the host grid is required when pasting into gDicFbfx, then at least
            // one row must be ticked.
            if (!ListSource.Any()) return;
            if (!GcBeUpdate()) return;


            // Selection.Row below 0 means the host grid has no current row, so there is no
            // insertion point.
            if (dataType == -1 && Fbfxview.dg_zhys.Selection.Row < 0)
            {
                MessageBox.Show("当前未选中目标插入项的行,请选中目标插入项条目行！", "", MessageBoxButton.OK,
                    MessageBoxImage.Information);
                return;
            }

            if (!ListSource.Any(h => h.IsSel))
            {
                MessageBox.Show("当前外国费用中没有选中费用项，请选择！", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }


            // CopyYss fills the copy buffers from the ticked rows and PasteCopyItems inserts them,
            // so the two must run in this order.
            CopyYss();
            PasteCopyItems();
            MessageBox.Show("外国措施费插入成功！", "", MessageBoxButton.OK, MessageBoxImage.Information);
        }


        /// <summary>
        ///     Btns the copy by twelve_ click.
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void btnCopyByTwelve_Click(object a, RoutedEventArgs b)
        {
            // Copies children onto current items whose Bh also occurs in the foreign unit, after
            // the version check and a confirmation. Both sides are first reduced to IsLittleQd
            // items with a Bh found on the other side; mode 1 then pairs each current item with
            // the first foreign item whose Bh agrees over the prefix length from GetCodeOffset(9).
            if (!ListSource.Any()) return;
            if (!GcBeUpdate()) return;

            if (MessageBox.Show("确定需要按外国清单前十二位复制代号项？请谨慎操作！", "", MessageBoxButton.YesNo,
                   MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            // The button is disabled while the copy runs and enabled again after the success
            // message.
            wgcView.btnCopyByTwelve.IsEnabled = false;

            List<CostItem3> qdlist = null;
            List<CostItem3> selwgcqdlist = null;

            // Bh codes of the foreign unit's IsLittleQd items; Contains on this list is an exact
            // string comparison.
            var listWgcFbfxQdbh = SelectedDwgc.dwgc_data.gZhys.gDicFbfx.Where(h => GcDataInitial.IsLittleQd(h, false)).Select(h => h.Bh).ToList();


            var listFbfxQdbh = currentDwgc.dwgc_data.gZhys.gDicFbfx.Where(h => GcDataInitial.IsLittleQd(h, false)).Select(h => h.Bh).ToList();

            if (dataType == -1)
            {
                // Example: current Bh values A and B against foreign B and C give qdlist [B] on
                // the current side and selwgcqdlist [B] on the foreign side; A and C take no part.
                qdlist =
                    currentDwgc.dwgc_data.gZhys.gDicFbfx.Where(
                        h => listWgcFbfxQdbh.Contains(h.Bh) && GcDataInitial.IsLittleQd(h, false)).ToList();

                selwgcqdlist =
       SelectedDwgc.dwgc_data.gZhys.gDicFbfx.Where(
           h => listFbfxQdbh.Contains(h.Bh) && GcDataInitial.IsLittleQd(h, false)).ToList();
            }

            //获取当前单位工程所有为清单或清单项目的
            if (qdlist != null && selwgcqdlist != null)
            {
                // Mode 1 selects the prefix comparison of IsMatchItem and the code-based undo
                // label.
                CopyChildrenByMatch(qdlist, selwgcqdlist, 1);
            }

            MessageBox.Show("外国措施费插入成功！", "", MessageBoxButton.OK, MessageBoxImage.Information);
            wgcView.btnCopyByTwelve.IsEnabled = true;
        }




        /// <summary>
        /// Btns the copy by twelve2_ click.
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void btnCopyByTwelve2_Click(object a, RoutedEventArgs b)
        {
            // Same filtering as btnCopyByTwelve_Click, but mode 0 pairs items by
            // GcFuctionHelper.GetZhysParentBh instead of the prefix rule.
            if (!ListSource.Any()) return;
            if (!GcBeUpdate()) return;

            if (MessageBox.Show("确定需要按外国清单前十二位复制代号项？请谨慎操作！", "", MessageBoxButton.YesNo,
                  MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            wgcView.btnCopyByTwelve.IsEnabled = false;

            List<CostItem3> qdlist = null;
            List<CostItem3> selwgcqdlist = null;

            var listWgcFbfxQdbh = SelectedDwgc.dwgc_data.gZhys.gDicFbfx.Where(h => GcDataInitial.IsLittleQd(h, false)).Select(h => h.Bh).ToList();


            var listFbfxQdbh = currentDwgc.dwgc_data.gZhys.gDicFbfx.Where(h => GcDataInitial.IsLittleQd(h, false)).Select(h => h.Bh).ToList();

            if (dataType == -1)
            {
                qdlist =
                    currentDwgc.dwgc_data.gZhys.gDicFbfx.Where(
                        h => listWgcFbfxQdbh.Contains(h.Bh) && GcDataInitial.IsLittleQd(h, false)).ToList();

                selwgcqdlist =
       SelectedDwgc.dwgc_data.gZhys.gDicFbfx.Where(
           h => listFbfxQdbh.Contains(h.Bh) && GcDataInitial.IsLittleQd(h, false)).ToList();
            }



            //获取当前单位工程所有为清单或清单项目的
            if (qdlist != null && selwgcqdlist != null)
            {
                CopyChildrenByMatch(qdlist, selwgcqdlist, 0);
            }





            MessageBox.Show("外国措施费插入成功！", "", MessageBoxButton.OK, MessageBoxImage.Information);
            wgcView.btnCopyByTwelve.IsEnabled = true;
        }

        /// <summary>
        ///     Btns the copy by qdmctz_ click.
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void btnCopyByQdmctz_Click(object a, RoutedEventArgs b)
        {
            // Pairs the current unit's IsLittleQd items with foreign IsLittleQd items that have
            // equal Mc and Qdtz, then copies children with mode 2.
            if (!ListSource.Any()) return;
            if (!GcBeUpdate()) return;

            if (MessageBox.Show("确定需要按外国清单名称+特征相同复制代号项？请谨慎操作！", "", MessageBoxButton.YesNo,
                 MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }


            wgcView.btnCopyByQdmctz.IsEnabled = false;
            var listSelQd = new List<CostItem3>();
            var listSelWgcQd = new List<CostItem3>();
            // The HashSet keeps each foreign item once even when several current items share its
            // Mc and Qdtz; mode 2 searches the resulting list again for each current item.
            var setHashCopySet = new HashSet<CostItem3>();

            if (dataType == -1)
            {
                // Only the first foreign match counts for each current item, and a current item
                // without a match stays out of listSelQd.
                foreach (
                    var qdbh in currentDwgc.dwgc_data.gZhys.gDicFbfx.Where(h => GcDataInitial.IsLittleQd(h, false)))
                {
                    var found = false;
                    foreach (
                        var wgcqd in
                            SelectedDwgc.dwgc_data.gZhys.gDicFbfx.Where(h => GcDataInitial.IsLittleQd(h, false)))
                    {
                        if (qdbh.Mc == wgcqd.Mc && qdbh.Qdtz == wgcqd.Qdtz)
                        {
                            setHashCopySet.Add(wgcqd);
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        listSelQd.Add(qdbh);
                    }
                }
            }

            listSelWgcQd = setHashCopySet.ToList();
            CopyChildrenByMatch(listSelQd, listSelWgcQd, 2);


            MessageBox.Show("外国措施费插入成功！", "", MessageBoxButton.OK, MessageBoxImage.Information);
            wgcView.btnCopyByQdmctz.IsEnabled = true;



        }


        /// <summary>
        /// Bs the sel_ click.
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void ckbSelByQd_Click(object a, RoutedEventArgs b)
        {
            // Filters the foreign grid by code: when the box is ticked and text is present, each
            // item is hidden unless it is an IsLittleQd item whose Bh has the same Left(9) as the
            // typed text; matches are collapsed and their direct children shown. The first match
            // is then expanded and ticked together with its children, ready for btnInsertYss.
            // Unticking or empty text shows and expands every item, clears all ticks and clears
            // the text.
            if (ListSource.Count == 0) return;

            if (wgcView.ckbSelByQd.IsChecked == true && !string.IsNullOrEmpty(wgcView.txtSelByQd.Text))
            {
                ObservableCollection<CostItem3> tmplist = new ObservableCollection<CostItem3>();
                foreach (var zhys in ListSource)
                {
                    // Every item is hidden first, children included, so only matches and their
                    // children end up visible.
                    zhys.IsVisible = false;

                    if (GcDataInitial.IsLittleQd(zhys, false))
                    {
                        if (zhys.Bh.Left(9) == wgcView.txtSelByQd.Text.Left(9))
                        {
                            zhys.IsVisible = true;
                            zhys.IsExpand = false;
                            tmplist.Add(zhys);

                            foreach (var c in zhys.Children)
                            {
                                c.IsVisible = true;
                                tmplist.Add(c);
                            }

                        }
                    }



                }

                // Example: text whose Left(9) fits items P and Q gives tmplist [P, P's children,
                // Q, Q's children]; only P is expanded and ticked.
                if (tmplist.Any())
                {
                    tmplist[0].IsExpand = true;
                    tmplist[0].IsSel = true;
                    foreach (var c in tmplist[0].Children)
                    {
                        c.IsSel = true;
                    }
                }
                else
                {
                    MessageBox.Show("当前搜索清单在对应的单位工程列表中不存在，请确认！", "", MessageBoxButton.OK, MessageBoxImage.Information);
                }

            }
            else
            {
                foreach (var zhys in ListSource)
                {
                    zhys.IsVisible = true;
                    zhys.IsExpand = true;
                    zhys.IsSel = false;
                }
                wgcView.txtSelByQd.Text = "";
            }

            // Row heights are refitted because visibility and expansion changed.
            foreach (Row t in wgcView.fg_wgcZhys.Rows)
            {
                wgcView.fg_wgcZhys.AutoSizeRow(t);
            }


        }

        /// <summary>
        /// Handles the 1_ key down.
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void txtSelByQd_KeyDown(object a, KeyEventArgs b)
        {
            // Enter runs the filter only when the box is ticked and the text holds 9 to 12
            // characters; otherwise a message is shown and the text is cleared once it is
            // dismissed.
            if (b.Key == Key.Return)
            {
                if (wgcView.ckbSelByQd.IsChecked == true)
                {
                    // Example: 9 or 12 characters pass, 8 or 13 lead to the reset message.
                    if (wgcView.txtSelByQd.Text.Length >= 9 && wgcView.txtSelByQd.Text.Length <= 12)
                    {



                        ckbSelByQd_Click(a, b);


                    }
                    else
                    {
                        if (MessageBox.Show("搜索前九位清单编码位数错误，请重新输入，此次重置。", "", MessageBoxButton.OK,
                            MessageBoxImage.Information) == MessageBoxResult.OK)
                        {
                            wgcView.txtSelByQd.Text = "";

                        }
                    }
                }
                else
                {
                    if (MessageBox.Show("无搜索洗项请将搜索快捷键勾选上，此次重置。", "", MessageBoxButton.OK,
                       MessageBoxImage.Information) == MessageBoxResult.OK)
                    {
                        wgcView.txtSelByQd.Text = "";
                    }
                }

            }
        }


        /// <summary>
        /// Copies the yss.
        /// </summary>
        public void CopyYss()
        {
            // Fills the copy buffers: copyZhysList receives the ticked rows of ListSource except
            // those with Fbcch -1, and for dataType -1 or 1 GetCopyItems adds the foreign entries
            // whose Ysid belongs to those rows. The buffers are cleared first, so each call
            // replaces the previous copy.
            if (wgcView.fg_wgcZhys == null) return;
            var listCopyItems = _CopyItems(); //获取选中的列表
            // Rows with Fbcch -1 are dropped here and are never pasted.
            var selgcWzlist = listCopyItems.Cast<CostItem3>().Where(h => h.Fbcch != -1).ToList(); //获取选中要复制的条目
            if (dataType == -1 || dataType == 1)
            {
                copyDezcList.Clear();
                copyGznrList.Clear();
                copyQdtzList.Clear();
            }
            copyZhysList.Clear(); //加载值后进行数据初始化

            copyZhysList = selgcWzlist.Where(h => h.Fbcch != -1).ToList();


            if (dataType == -1 || dataType == 1)
            {
                GetCopyItems(selgcWzlist);      //获取实例化数据
            }
        }

        /// <summary>
        /// 粘贴复制的条目
        /// </summary>
        private void PasteCopyItems()
        {
            // Inserts what CopyYss buffered. More than 100 entries in CopyDataYss.ListZhysCopy
            // switches InsertCopyItems to showing the waiting window and recalculating the whole
            // unit instead of only the new rows.
            bool isLoading = CopyDataYss.ListZhysCopy.Count > 100;

            var ListYsidOld = new List<int>();
            var ListZhysNew = new List<CostItem3>();

            var sw = new Stopwatch();
            if (dataType == -1 || dataType == 1)
            {
                InsertCopyItems(isLoading, ListYsidOld, ListZhysNew, sw);
            }
        }

        /// <summary>
        /// 将复制的条目插入当前单位工程
        /// </summary>
        /// <param name="isLoading">是否显示等待窗口</param>
        /// <param name="ListYsidOld">The list ysid old.</param>
        /// <param name="ListZhysNew">The list zhys new.</param>
        /// <param name="sw">The stopwatch.</param>
        private void InsertCopyItems(bool isLoading, List<int> ListYsidOld, List<CostItem3> ListZhysNew, Stopwatch sw)
        {
            // Inserts the copy buffers into the current unit at the host selection. Each copied
            // item gets the next Ysid from the unit's counter, and the Qdtz, Gznr and Dezc entries
            // that carried its old Ysid move to the new one; then Ysid_Gl links are remapped,
            // marker expressions recalculated, an undo entry stored and the unit recalculated.
            // ListYsidOld first collects old Ysids and later the Ysids passed to CalDingEValue;
            // ListZhysNew collects the inserted items.
            int c = 0;
            ListZhysNew.Clear();

            var startIndex = 0;
            if (dataType == -1)
            {
                // Insertion point: when the selected host row has Fbcch -1 the copies go below it
                // (TopRow + 1), otherwise at TopRow, pushing the selected row down. Example:
                // TopRow 5 and a row whose Fbcch is not -1 put the first copy at 5 and the next at
                // 6.
                if (UcFbfxVm.SelectedItem.Fbcch == -1)
                {
                    c = Fbfxview.dg_zhys.Selection.TopRow + 1;
                }
                else
                {
                    c = Fbfxview.dg_zhys.Selection.TopRow;
                }
                startIndex = Fbfxview.dg_zhys.Selection.Row;

                // With IsPasteToDown, insertion starts after the selected row: c is TopRow and
                // every insert goes to c + 1, and startIndex moves one down so the reselect at the
                // end is one row lower.
                if (BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.UserDef.Basic.IsPasteToDown)
                {
                    startIndex += 1;
                    c = Fbfxview.dg_zhys.Selection.TopRow;
                }
            }

            sw.Start();
            if (isLoading)
            {
                // The waiting window opens only for large pastes and is closed at the end of this
                // method.
                WaitingDlg.InitSplasher("外国措施费生成中...", 2, true);
            }

            //记录复制
            var copyZhys = EntityHelper.DeepCopyObjectWithSerializable(copyZhysList);
            var copyDezc = EntityHelper.DeepCopyObjectWithSerializable(copyDezcList);
            var copyQdtz = EntityHelper.DeepCopyObjectWithSerializable(copyQdtzList);
            var copyGznr = EntityHelper.DeepCopyObjectWithSerializable(copyGznrList);


            // The inserted items and entries are the objects returned by
            // EntityHelper.DeepCopyObjectWithSerializable, not the buffer lists. ToList gives
            // working lists that hold the same objects as copyDezc, copyQdtz and copyGznr, so Ysid
            // changes made through them show in the collections added to the unit after the loop,
            // while RemoveAll only shrinks the working lists.
            var ListDezc = copyDezc.ToList();           //人材机
            var ListQdtz = copyQdtz.ToList();           //特征
            var ListQdGznr = copyGznr.ToList();         //工作内容


            sw.Stop();
            // Timing output on the console; the stopwatch is resumed, not reset, between sections,
            // so every figure includes the earlier ones.
            Console.WriteLine(@"1" + sw.ElapsedMilliseconds + @"ms");
            sw.Start();
            // showRg becomes false when the column keyed 人工 is missing or hidden in the column
            // settings of the list being pasted into, and each copy's Gcljss is then blanked.
            var showRg = true;


            if (dataType == -1)
            {
                var qdxmColSet = BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.UserDef.QdxmColSet.FirstOrDefault(e => e.Key == "人工");
                if (qdxmColSet == null || !qdxmColSet.Visible)
                {
                    showRg = false;
                }
            }
            else
            {
                var csxmColSet = BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.UserDef.CsxmColSet.FirstOrDefault(e => e.Key == "人工");
                if (csxmColSet == null || !csxmColSet.Visible)
                {
                    showRg = false;
                }
            }







            ListYsidOld.Clear();



            foreach (var copyItem in copyZhys)
            {
                var item = copyItem;

                // Old Ysids are recorded in copyZhys order, so the Ysid_Gl remap below can find a
                // copy's new Ysid by index.
                ListYsidOld.Add(item.Ysid);

                var zynew = -1;
                if (dataType == -1)
                {
                    // The unit's Ysid counter is advanced and its new value used; outside dataType
                    // -1 zynew stays -1.
                    Fbfxview.gongchengView.vm.Dwgc_property.dwgc_data.Ysid = Fbfxview.gongchengView.vm.Dwgc_property.dwgc_data.Ysid + 1;
                    zynew = Fbfxview.gongchengView.vm.Dwgc_property.dwgc_data.Ysid;
                }


                ListZhysNew.Add(item);
                // Entries are matched on the item's old Ysid, so this must happen before item.Ysid
                // is replaced.
                var qdtztemplist = ListQdtz.Where(h => h.Ysid == item.Ysid).ToList();    //获取特征的临时集合
                // Matched entries leave the working list so that a Ysid handed out here cannot
                // pull them in again when a later item's old Ysid equals it. Example: old Ysids 11
                // and 12 renumbered to 12 and 13; without removal, the entries just moved to 12
                // would also match the second item.
                ListQdtz.RemoveAll(h => qdtztemplist.Contains(h));
                foreach (var qdtz in qdtztemplist)
                {
                    qdtz.Ysid = zynew;
                }

                var gznrtemplist = ListQdGznr.Where(h => h.Ysid == item.Ysid).ToList(); //获取工作内容的临时集合
                ListQdGznr.RemoveAll(h => gznrtemplist.Contains(h));
                foreach (var gznr in gznrtemplist)
                {
                    gznr.Ysid = zynew;
                }

                var dezctemplist = ListDezc.Where(h => h.Ysid == item.Ysid).ToList();    //获取人材机的临时集合
                ListDezc.RemoveAll(h => dezctemplist.Contains(h));
                foreach (var dezc in dezctemplist)
                {
                    dezc.Ysid = zynew;
                }

                //更换ysid，更换后开始实例化数据

                item.Ysid = zynew;



                // Quantities and Gcljss are kept only when ckbCopyGcl is ticked, ListGclJss only
                // when ckbCopyGcljss is; d true keeps Ysid_Gl for the remap below.
                ClearCopyColumns(item, wgcView.ckbCopyGcl.IsChecked == true, wgcView.ckbCopyGcljss.IsChecked == true, true);
                if (!showRg) item.Gcljss = "";



                //生成数据
                if (dataType == -1)
                {
                    // Paste-down inserts after c and moves c onto the new item; otherwise the item
                    // goes at c and c moves past it. Both keep the copies in their source order.
                    if (BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.UserDef.Basic.IsPasteToDown)
                    {
                        UcFbfxVm.ListZhys.Insert(c + 1, item);
                        c = UcFbfxVm.ListZhys.IndexOf(item);
                    }
                    else
                    {
                        UcFbfxVm.ListZhys.Insert(c, item);
                        c = UcFbfxVm.ListZhys.IndexOf(item) + 1;
                    }



                    // Fbcch 0 copies have their Qfid reset when the foreign unit is not
                    // IsDuplicateProject of the current one, and SetFL_FromQfid is then applied to
                    // them.
                    if (item.Fbcch == 0)
                    {
                        ResetQfid(Fbfxview.gongchengView.vm.Dwgc_property, item);
                        if (!(item.Qfid > 0)) UcFbfxVm.SetFL_FromQfid(item);
                    }
                }
            }
            sw.Stop();
            Console.WriteLine(@"2" + sw.ElapsedMilliseconds + @"ms");
            sw.Start();
            // The moved Qdtz and Gznr entries are added to the current unit only after every Ysid
            // is assigned; Dezc entries go in through ResetYsidGlAndAdd.
            currentDwgc.dwgc_data.gZhys.gDicQdtz.AddRange(copyQdtz); //特征
            currentDwgc.dwgc_data.gZhys.gDicQdGznr.AddRange(copyGznr); //工作内容

            var gcday = new GcDataOperate();
            gcday.ResetYsidGlAndAdd(currentDwgc, copyDezc);

            sw.Stop();
            Console.WriteLine(@"3" + sw.ElapsedMilliseconds + @"ms");
            if (dataType == -1)
            {


                sw.Start();
                // ChuliDezc receives the Fbcch 0 copies; ChuliParentAndChildrenFbFx then runs over
                // the whole unit.
                GcDataArrange.ChuliDezc(Fbfxview.gongchengView.vm.xmProject_Data,
                    Fbfxview.gongchengView.vm.Dwgc_property,
                    copyZhys.Where(h => h.Fbcch == 0).ToList());
                sw.Stop();
                Console.WriteLine(@"4" + sw.ElapsedMilliseconds + @"ms");


                sw.Start();
                GcDataArrange.ChuliParentAndChildrenFbFx(Fbfxview.gongchengView.vm.Dwgc_property);
                sw.Stop();
                Console.WriteLine(@"5" + sw.ElapsedMilliseconds + @"ms");
            }


            // Relinks Ysid_Gl inside the pasted set. Example: copies with old Ysids [10, 11]
            // renumbered to [501, 502]: a copy with Ysid_Gl 11 now points to 502, and one with
            // Ysid_Gl 7, which was not copied, gets Ysid_Gl 0 and Glxs 0.
            var gscd = copyZhys.Where(h => h.Ysid_Gl != 0 || h.Glxs != decimal.Zero).ToList();
            if (gscd.Any())
            {
                foreach (var glItem in gscd)
                {
                    if (ListYsidOld.IndexOf(glItem.Ysid_Gl) >= 0)
                    {
                        //获得继续复制的原有的ysid和新的ysid关联值
                        glItem.Ysid_Gl = copyZhys[ListYsidOld.IndexOf(glItem.Ysid_Gl)].Ysid;
                    }
                    else
                    {
                        glItem.Ysid_Gl = 0;
                        glItem.Glxs = decimal.Zero;
                    }
                }
            }

            foreach (var sp in copyZhys.Where(h => h.Fbcch == 0).ToList())
            {
                // Fbcch 0 copies whose Gcljss contains lookup string 15754 are recomputed through
                // CalcGcljss, and Yssl is derived back by dividing Cysl by Zhxs.
                if (sp.Gcljss.IndexOf(StringTable.StringLookup.GetString(15754), StringComparison.Ordinal) >= 0)
                {
                    sp.Cysl = CalcGcljss(sp, sp.Gcljss);
                    sp.Yssl = sp.Cysl / sp.Zhxs;
                }
            }


            if (dataType == -1)
            {
                // A fresh UndoRedoData records the inserted items; it is saved and registered only
                // after the recalculation below.
                UcFbfxVm.cmd = new UndoRedoData();
                UcFbfxVm.cmd.AddData(ListZhysNew.ToArray(), Operate.Add_Insert);
            }

            // Small pastes recalculate only what changed: Fbcch 0 items add their Ysid, IsLittleQd
            // items the Ysids returned by CalQingDan, others those returned by CalFenBu, and
            // CalDingEValue then runs on that list. Large pastes call CalDingEValue for the whole
            // unit.
            if (!isLoading)
            {
                sw.Start();
                foreach (var item in ListZhysNew)
                {
                    if (item.Fbcch == 0)//清单
                    {
                        ListYsidOld.Add(item.Ysid);
                    }
                    else
                    {
                        //分部分项
                        if (GcDataInitial.IsLittleQd(item, false))
                        {
                            if (dataType == -1)
                            {
                                ListYsidOld.AddRange(
                                    Fbfxview.gongchengView.vm.xmProject_Data.cal.CalQingDan(
                                        Fbfxview.gongchengView.vm.Dwgc_property.GcGuid, item));
                            }
                        }
                        else
                        {
                            if (dataType == -1)
                            {
                                ListYsidOld.AddRange(
                                  Fbfxview.gongchengView.vm.xmProject_Data.cal.CalFenBu(
                                      Fbfxview.gongchengView.vm.Dwgc_property.GcGuid, item));
                            }
                        }
                    }
                }

                sw.Stop();
                Console.WriteLine(@"5" + sw.ElapsedMilliseconds + @"ms");

                sw.Start();
                if (dataType == -1)
                {
                    Fbfxview.gongchengView.vm.xmProject_Data.cal.CalDingEValue(
                                     Fbfxview.gongchengView.vm.Dwgc_property.GcGuid, ListYsidOld);
                    Fbfxview.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                }

                sw.Stop();
                Console.WriteLine(@"6" + sw.ElapsedMilliseconds + @"ms");
            }
            else
            {
                if (dataType == -1)
                {
                    Fbfxview.gongchengView.vm.xmProject_Data.cal.CalDingEValue(
                                       Fbfxview.gongchengView.vm.Dwgc_property.GcGuid);
                    Fbfxview.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                }
            }


            if (dataType == -1)
            {
                UcFbfxVm.cmd.SaveNewState();
                Fbfxview.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(UcFbfxVm.cmd, "新增外国费用类项", "");
                // Reselects startIndex in the host grid and sorts through SortQd once the undo
                // entry is registered.
                Fbfxview.dg_zhys.Select(startIndex, Fbfxview.dg_zhys.Selection.Column);
                UcFbfxVm.SortQd();
            }

            if (isLoading)
            {
                WaitingDlg.ExitSplasher();
            }
        }

        /// <summary>
        /// 计算工程量计算式
        /// </summary>
        /// <param name="a">The item.</param>
        /// <param name="b">The expression.</param>
        /// <returns>System.Decimal.</returns>
        private decimal CalcGcljss(CostItem3 a, string b)
        {
            // Evaluates a Gcljss expression: lookup string 23836 is first replaced by lookup
            // string 15754; for Fbcch 0 items with a Parent each 15754 is then replaced by the
            // parent's Cysl in invariant culture before calcEngine evaluates the text. Example: a
            // parent Cysl of 12.5 puts 12.5 in place of each marker. Any exception yields zero.
            try
            {
                string strGcljSs = b.Replace(StringTable.StringLookup.GetString(23836), StringTable.StringLookup.GetString(15754));

                if ((strGcljSs.IndexOf(StringTable.StringLookup.GetString(15754), StringComparison.Ordinal) >= 0) &&
    a.Fbcch == 0)

                {

                    if (a.Parent != null)
                    {
                        // The warning fires only when the expression is exactly the marker and
                        // IsSameCgdw reports different Cgdw values for item and parent; the
                        // substitution happens either way.
                        if (b == StringTable.StringLookup.GetString(15754) && !a.Cgdw.IsSameCgdw(a.Parent.Cgdw))
                        {
                            MessageBox.Show("取父取价时，二者父的采购单位不一致时，需要重新核实，请确认！", "", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        strGcljSs = strGcljSs.ReplaceCalcString(StringTable.StringLookup.GetString(15754),
                            a.Parent.Cysl.ToString(CultureInfo.InvariantCulture));
                    }


                }

                return calcEngine.EvaluateComplex(strGcljSs);
            }
            catch (Exception)
            {
                return decimal.Zero;
            }
        }



        /// <summary>
        /// 查找匹配的条目
        /// </summary>
        /// <param name="listSelWgcQd">The list sel WGC qd.</param>
        /// <param name="a">The a.</param>
        /// <param name="b">匹配方式</param>
        /// <returns>The matched item.</returns>
        private CostItem3 FindMatchItem(List<CostItem3> listSelWgcQd, CostItem3 a, int b)
        {
            // Returns the first entry of listSelWgcQd that IsMatchItem accepts for mode b, or
            // null; list order decides between several matches.
            return listSelWgcQd.FirstOrDefault(h => IsMatchItem(h, a, b));

        }

        /// <summary>
        /// 判断两个对象是否相等
        /// </summary>
        /// <param name="a">The a.</param>
        /// <param name="b">The b.</param>
        /// <param name="c">匹配方式</param>
        /// <returns><c>true</c> if XXXX, <c>false</c> otherwise.</returns>
        private bool IsMatchItem(CostItem3 a, CostItem3 b, int c)
        {
            // Compares foreign item a with current item b by mode: 0 equal Bh, 1 equal prefixes of
            // the length GetCodeOffset(9) gives for b's Bh, 2 equal Mc and Qdtz, 3 equal Mc, 4
            // equal Xh; any other mode returns false.
            if (c == 0)
            {
                return a.Bh == b.Bh;
            }
            else if (c == 1)
            {
                //自动计算获取对前九位的相同情况
                var qdbmNum = b.Bh.GetCodeOffset(9);
                // The prefix length comes from b alone; Left with that length is applied to both
                // codes.
                return a.Bh.Left(qdbmNum) == b.Bh.Left(qdbmNum);

            }
            else if (c == 2)
            {
                return a.Mc == b.Mc && a.Qdtz == b.Qdtz;
            }
            else if (c == 3)
            {
                return a.Mc == b.Mc;
            }
            else if (c == 4)
            {
                return a.Xh == b.Xh;
            }
            return false;
        }

        /// <summary>
        /// 按匹配结果复制清单下的子目
        /// </summary>
        /// <param name="listSelQd">The list sel qd.</param>
        /// <param name="listSelWgcQd">The list sel WGC qd.</param>
        /// <param name="a">匹配方式</param>
        private void CopyChildrenByMatch(List<CostItem3> listSelQd, List<CostItem3> listSelWgcQd,
            int a)
        {

            // Replaces children of matched current items with scaled copies of the foreign items'
            // children. The answer here only decides whether gDicRcjHz prices and locks are taken
            // over at the end. The first loop clears children, the second inserts the copies with
            // new Ysids and their Dezc entries, and then links, prices, expressions, the undo
            // entry and a full CalAll follow.
            var isMessage = MessageBox.Show("是否根据当前匹配的数据集向下覆盖更新工料机明细、单独取费、个别工程量、子目系数、其它项目等信息？ 点击“是”覆盖更新 ，点击“否”只更新清单工作内容、特征等信息。",
              "", MessageBoxButton.YesNo,
              MessageBoxImage.Question) == MessageBoxResult.Yes;

            if (dataType == -1)
            {
                // One UndoRedoData collects the deletions and inserts of this whole run.
                UcFbfxVm.cmd = new UndoRedoData();
            }

            // ckbClearQdzj and ckbNoCopyYzj exclude each other through their click handlers.
            var clearChildren = wgcView.ckbClearQdzj.IsChecked == true;
            if (wgcView.ckbNoCopyYzj.IsChecked == true)
            {
                // With ckbNoCopyYzj ticked, only current items whose children are all
                // IsEmptyRowOfYss rows, or that have no children, take part.
                listSelQd = listSelQd.Where(selqd => !selqd.Children.Any(h => !h.IsEmptyRowOfYss())).ToList();

            }



            foreach (var selItem in listSelQd)
            {

                var item = selItem;

                CostItem3 itemqddtl = null;
                // Read again for each item: ticked clears every item's children; unticked clears
                // them only when the foreign match has at least one non-empty child, so an empty
                // foreign match leaves existing children in place.
                clearChildren = wgcView.ckbClearQdzj.IsChecked == true;
                if (!clearChildren)
                {
                    itemqddtl = FindMatchItem(listSelWgcQd, item, a);
                    clearChildren = itemqddtl.Children.Any(h => !h.IsEmptyRowOfYss());
                }

                if (clearChildren)
                {



                    if (dataType == -1)
                    {
                        // Children are recorded as deleted before they leave gDicFbfx, and
                        // ShanChuDYJL receives the same undo command.
                        UcFbfxVm.cmd.AddData(item.Children.ToArray(), Operate.Delete);
                    }

                    foreach (var child in item.Children)
                    {
                        if (dataType == -1)
                        {
                            currentDwgc.dwgc_data.gZhys.gDicFbfx.Remove(child);
                        }
                        else if (dataType == 1)
                        {
                            currentDwgc.dwgc_data.gZhys.gDicDjCsxm.Remove(child);
                        }

                        if (dataType == -1)
                        {
                            if (gongchengVm.gcdataoperrate.ShanChuDYJL(gongchengVm.Dwgc_property, child, UcFbfxVm.cmd))
                            {
                            }
                        }
                    }
                }


                // Collapsed here; the insert loop expands the items that receive copies.
                item.IsExpand = false;
            }
            //复制数据集的实例化对象
            copyDezcList.Clear();
            // copyDezcList is reused to gather the Dezc entries of all inserted children;
            // ListYsidOld and listCopyChildren are refilled for each matched item, while
            // allCopyChildren spans the run.
            var ListYsidOld = new List<int>();
            var listCopyChildren = new List<CostItem3>();
            var allCopyChildren = new List<CostItem3>();

            // Same 人工 column check as in InsertCopyItems; here it decides whether copied children
            // may keep their Gcljss.
            var showRg = true;
            if (dataType == -1)
            {
                var qdxmColSet = BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.UserDef.QdxmColSet.FirstOrDefault(e => e.Key == "人工");
                if (qdxmColSet == null || !qdxmColSet.Visible)
                {
                    showRg = false;
                }
            }
            else
            {
                var csxmColSet = BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.UserDef.CsxmColSet.FirstOrDefault(e => e.Key == "人工");
                if (csxmColSet == null || !csxmColSet.Visible)
                {
                    showRg = false;
                }
            }




            foreach (var selItem in listSelQd)
            {
                var item = selItem;

                CostItem3 itemqddtl = null;
                List<CostItem3> copyChildren = null;
                var rate = 1.0m;
                // Mode 0 pairs by GetZhysParentBh, modes 1 and 2 by the same rules as IsMatchItem;
                // a current item with no pair is skipped.
                if (a == 0)
                {
                    itemqddtl = listSelWgcQd.FirstOrDefault(h => GcFuctionHelper.GetZhysParentBh(h) == GcFuctionHelper.GetZhysParentBh(item));
                    if (itemqddtl != null) copyChildren = EntityHelper.DeepCopyObjectWithSerializable(itemqddtl.Children);
                }
                if (a == 1)
                {
                    itemqddtl = FindMatchItem(listSelWgcQd, item, a);
                    if (itemqddtl != null) copyChildren = EntityHelper.DeepCopyObjectWithSerializable(itemqddtl.Children);
                }


                if (a == 2)
                {
                    itemqddtl = listSelWgcQd.FirstOrDefault(h => h.Mc == item.Mc && h.Qdtz == item.Qdtz);
                    if (itemqddtl != null) copyChildren = EntityHelper.DeepCopyObjectWithSerializable(itemqddtl.Children);
                }

                if (copyChildren != null)
                {
                    // Quantity ratio: 1 when either item IsBzj or the foreign Yssl is zero, else
                    // current Yssl over foreign Yssl. Example: current Yssl 20 and foreign 10 give
                    // 2, so a child Yssl of 3 becomes 6 and its Cysl 6 times Zhxs, each rounded to
                    // the configured precision.
                    if (itemqddtl.IsBzj || item.IsBzj)
                    {
                        rate = 1.0m;
                    }
                    else
                    {
                        rate = itemqddtl.Yssl == decimal.Zero ? decimal.One : item.Yssl / itemqddtl.Yssl;
                    }


                    // Each child is inserted directly after the parent, so the list is reversed
                    // first to end in source order. Example: children A, B, C reversed to C, B, A
                    // give P, C then P, B, C then P, A, B, C.
                    copyChildren.Reverse();
                    allCopyChildren.AddRange(copyChildren);

                    listCopyChildren.Clear();
                    ListYsidOld.Clear();
                    // ListYsidOld and listCopyChildren share the reversed order, which the Ysid_Gl
                    // remap relies on for its index lookup.
                    ListYsidOld.AddRange(copyChildren.Select(h => h.Ysid));
                    listCopyChildren.AddRange(copyChildren);

                    foreach (var yy in copyChildren)
                    {
                        var child = yy;
                        var zynew = -1; //复制给新的ysid值
                        if (dataType == -1)
                        {
                            Fbfxview.gongchengView.vm.Dwgc_property.dwgc_data.Ysid =
                                Fbfxview.gongchengView.vm.Dwgc_property.dwgc_data.Ysid + 1;
                            zynew = Fbfxview.gongchengView.vm.Dwgc_property.dwgc_data.Ysid;
                        }
                        // Dezc entries are looked up in the foreign unit by the child's old Ysid,
                        // so this must precede the Ysid change below.
                        var dezctemplist = SelectedDwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == child.Ysid).ToList();    //获取人材机的临时集合
                        var dezcCopy = EntityHelper.DeepCopyObjectWithSerializable(dezctemplist);
                        foreach (var tw in dezcCopy)
                        {
                            tw.Ysid = zynew;
                        }

                        child.Ysid = zynew;
                        // Quantities are always kept here (b true), ListGclJss only with
                        // ckbCopyGcljss, and Ysid_Gl is kept for the remap.
                        ClearCopyColumns(child, true,
                            wgcView.ckbCopyGcljss.IsChecked == true, true);
                        child.Yssl = (child.Yssl * rate).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                        child.Cysl = (child.Yssl * child.Zhxs).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeCySl);
                        // Gcljss survives only when showRg is true and it contains lookup string
                        // 15754; such expressions are recomputed near the end of this method.
                        if (!showRg || !child.Gcljss.Contains(StringTable.StringLookup.GetString(15754)))
                        {
                            child.Gcljss = "";
                        }


                        //生成数据
                        if (dataType == -1)
                        {
                            // Inserting at IndexOf(item) + 1 every time is what requires the
                            // reversal above.
                            currentDwgc.dwgc_data.gZhys.gDicFbfx.Insert(currentDwgc.dwgc_data.gZhys.gDicFbfx.IndexOf(item) + 1, child);
                        }
                        else if (dataType == 1)
                        {
                            currentDwgc.dwgc_data.gZhys.gDicDjCsxm.Insert(currentDwgc.dwgc_data.gZhys.gDicDjCsxm.IndexOf(item) + 1, child);
                        }


                        if (child.Fbcch == 0)
                        {
                            if (dataType == -1)
                            {

                                ResetQfid(currentDwgc, child);
                                if (!(child.Qfid > 0)) UcFbfxVm.SetFL_FromQfid(child);
                            }

                        }
                        copyDezcList.AddRange(dezcCopy);       //人材机
                        item.IsExpand = true;
                    }

                    // Restored to source order before the children are added to the undo data.
                    copyChildren.Reverse();

                    // Same Ysid_Gl relinking as in InsertCopyItems, limited to the children of one
                    // matched item; links to anything outside that group are cleared.
                    var gscd = listCopyChildren.Where(
                         h => h.Ysid_Gl != 0 || h.Glxs != decimal.Zero).ToList();
                    if (gscd.Any())
                    {
                        foreach (var glItem in gscd)
                        {
                            if (ListYsidOld.IndexOf(glItem.Ysid_Gl) >= 0)
                            {
                                //获得继续复制的原有的ysid和新的ysid关联值
                                glItem.Ysid_Gl = listCopyChildren[ListYsidOld.IndexOf(glItem.Ysid_Gl)].Ysid;
                            }
                            else
                            {
                                glItem.Ysid_Gl = 0;
                                glItem.Glxs = decimal.Zero;
                            }
                        }
                    }

                    if (dataType == -1)
                    {
                        UcFbfxVm.cmd.AddData(copyChildren.ToArray(), Operate.Add_Insert);
                    }

                }


            }

            // Distinct combinations of eleven fields over all collected Dezc entries; entries
            // equal in all of them collapse into one key.
            var dezcKeyList = copyDezcList.GroupBy(s => new
            {
                s.Bh,
                s.Mc,
                s.Dw,
                s.Dej,
                s.RcjLb,
                s.RcjLbMx,
                s.Xxj,
                s.Hsdj,
                s.Csdj,
                s.Sjfl,
                s.IsLock
            }).Select(g => new
            {
                g.Key
            }).ToList();

            var gcday = new GcDataOperate();
            gcday.ResetYsidGlAndAdd(currentDwgc, copyDezcList);


            if (dataType == -1)
            {
                // Parent and child links are rebuilt before ChuliDezc processes the inserted
                // children, and the undo state is saved after both.
                GcDataArrange.ChuliParentAndChildrenFbFx(Fbfxview.gongchengView.vm.Dwgc_property);
                GcDataArrange.ChuliDezc(Fbfxview.gongchengView.vm.xmProject_Data,
                    Fbfxview.gongchengView.vm.Dwgc_property,
                    allCopyChildren);
                UcFbfxVm.cmd.SaveNewState();
            }









            if (isMessage)
            {
                // Rows of gDicRcjHz that agree with a key on Bh, Mc, Dw, Dej, RcjLb and RcjLbMx
                // take over its Xxj, Hsdj, Csdj, Sjfl and IsLock. When two keys differ only in
                // those five fields, the row ends with the values of the pair processed last.
                var rcjPairs = currentDwgc.dwgc_data.gGchz.gDicRcjHz.Join(
                    dezcKeyList,
                    rcjhz => new
                    {
                        rcjhz.Bh,
                        rcjhz.Mc,
                        rcjhz.Dw,
                        rcjhz.Dej,
                        rcjhz.RcjLb,
                        rcjhz.RcjLbMx
                    }, dezcKey => new
                    {
                        dezcKey.Key.Bh,
                        dezcKey.Key.Mc,
                        dezcKey.Key.Dw,
                        dezcKey.Key.Dej,
                        dezcKey.Key.RcjLb,
                        dezcKey.Key.RcjLbMx
                    }, (rcjhz, dezcKey) => new
                    {
                        rcjhz,
                        dezcKey
                    }).ToList();
                foreach (var pair in rcjPairs)
                {
                    pair.rcjhz.Xxj = pair.dezcKey.Key.Xxj;
                    pair.rcjhz.Hsdj = pair.dezcKey.Key.Hsdj;
                    pair.rcjhz.Csdj = pair.dezcKey.Key.Csdj;
                    pair.rcjhz.Sjfl = pair.dezcKey.Key.Sjfl;
                    pair.rcjhz.IsLock = pair.dezcKey.Key.IsLock;
                }

                // gDicRcjLock is rebuilt from the locked rows of gDicRcjHz, passed through
                // EntityHelper.DeepCopyObjectWithSerializable.
                currentDwgc.dwgc_data.gGchz.gDicRcjLock.Clear();
                currentDwgc.dwgc_data.gGchz.gDicRcjLock.AddRange(EntityHelper.DeepCopyObjectWithSerializable(currentDwgc.dwgc_data.gGchz.gDicRcjHz.Where(h => h.IsLock).ToList()));
            }




            // Runs after every insert and the parent processing above; Fbcch 0 children with the
            // marker get Cysl from CalcGcljss and Yssl as Cysl divided by Zhxs.
            foreach (var item in allCopyChildren.Where(h => h.Fbcch == 0).ToList())
            {
                if (item.Gcljss.IndexOf(StringTable.StringLookup.GetString(15754), StringComparison.Ordinal) >= 0)
                {
                    item.Cysl = CalcGcljss(item, item.Gcljss);
                    item.Yssl = item.Cysl / item.Zhxs;
                }
            }

            // Modes 0 and 1 share one undo label, mode 2 has its own.
            if (a == 0)
            {
                if (dataType == -1)
                {
                    gongchengVm.Dwgc_property.ur.InsertInUnDoRedo(UcFbfxVm.cmd, "按清单代码前十二位复制插入", "");
                }
            }
            if (a == 1)
            {
                if (dataType == -1)
                {
                    gongchengVm.Dwgc_property.ur.InsertInUnDoRedo(UcFbfxVm.cmd, "按清单代码前十二位复制插入", "");
                }
            }
            if (a == 2)
            {
                if (dataType == -1)
                {
                    gongchengVm.Dwgc_property.ur.InsertInUnDoRedo(UcFbfxVm.cmd, "添加外国清单项", "");
                }
            }
            if (dataType == -1)
            {
                // A full CalAll closes the run, unlike InsertCopyItems, which recalculates by
                // Ysid.
                Fbfxview.gongchengView.vm.xmProject_Data.cal.CalAll(
                     Fbfxview.gongchengView.vm.Dwgc_property.GcGuid, false, true);
            }
        }



        /// <summary>
        /// 非同一工程复制时重置取费id
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void ResetQfid(ZaoJia_Property a, CostItem3 b)
        {
            // Keeps Qfid only when a.IsDuplicateProject(SelectedDwgc) is true; otherwise sets it
            // to 0, which both callers follow with SetFL_FromQfid.
            if (a.IsDuplicateProject(SelectedDwgc))
            {

            }
            else
                b.Qfid = 0;

        }

        /// <summary>
        /// 清除不需要复制的列
        /// </summary>
        /// <param name="a">The a.</param>
        /// <param name="b">if set to <c>true</c> [b].</param>
        /// <param name="c">if set to <c>true</c> [c].</param>
        /// <param name="d">if set to <c>true</c> [d].</param>
        private void ClearCopyColumns(CostItem3 a, bool b, bool c, bool d = false)
        {
            // Strips fields from a copied item: b false zeroes Cysl and Yssl and blanks Gcljss, c
            // false empties ListGclJss, d false sets Ysid_Gl to 0. Every call in this class passes
            // d true, so Ysid_Gl stays for the later remap.
            if (!b)
            {
                a.Cysl = 0;
                a.Yssl = 0;
                a.Gcljss = "";
            }
            if (!c)
            {
                a.ListGclJss.Clear();
            }

            if (!d) a.Ysid_Gl = 0;
        }


        /// <summary>
        ///     Us the data grid_ loaded.
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void View_Loaded(object a, RoutedEventArgs b)
        {
            // Once the dialog is shown, sizes the tree rows, refreshes row styling and, when the
            // host grid's selected row is an IsLittleQd item, puts its Bh into the search box so
            // Enter can filter by it.
            wgcView.dg_xm.AutoSizeRows(0, wgcView.dg_xm.Rows.Count - 1, 5.0);
            LimitWidthAndFontLineBreak();
            if (dataType == -1)
            {
                var qdcc = Fbfxview.dg_zhys.SelectedItem as CostItem3;
                if (qdcc == null) return;
                if (GcDataInitial.IsLittleQd(qdcc, false))
                {
                    wgcView.txtSelByQd.Text = qdcc.Bh;
                }
            }
        }

        /// <summary>
        /// Gets the project address.
        /// </summary>
        /// <returns>OpenFileDialog.</returns>
        private static OpenFileDialog GetProjectAddress()
        {
            // Shows an open-file dialog starting at the desktop with two filter entries over the
            // same GcFileExt and XmFileExt patterns; FilterIndex is one-based, so 2 selects the
            // second entry. The caller tests FileName, which stays empty on cancel.
            var fm = new OpenFileDialog { InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop), FileName = "" };
            fm.Filter = @"网省格式|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + @";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + @"|新疆格式|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + @";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
            fm.FilterIndex = 2;
            fm.RestoreDirectory = true;


            fm.ShowDialog();
            return fm;
        }

        #endregion

        #region 方法

        /// <summary>
        /// 重置对象数据
        /// </summary>
        private void InitalList()
        {
            // Creates new copy buffers; the three related-entry buffers are created only for
            // dataType -1 or 1, the cases in which CopyYss and InsertCopyItems use them.
            copyZhysList = new List<CostItem3>();


            if (dataType == -1 || dataType == 1)
            {
                copyQdtzList = new List<ListItemEntry>();
                copyDezcList = new List<CostItem>();
                copyGznrList = new List<WorkContentEntry>();
            }
        }


        /// <summary>
        /// 加载事件
        /// </summary>
        private void InitalEvent()
        {
            // Attaches every view handler; Unloaded gets two handlers, View_Unloaded and
            // GcFuctionHelper.Window_Unloaded.
            wgcView.Loaded += View_Loaded;
            wgcView.Unloaded += View_Unloaded;
            wgcView.dg_xm.ScrollPositionChanged += dg_xm_ScrollPositionChanged;

            wgcView.Unloaded +=
                 GcFuctionHelper.Window_Unloaded;
            wgcView.btnCancel.Click += btnCancel_Click;

            wgcView.btnGetProject.Click += btnGetProject_Click;

            wgcView.btnSelected.Click += btnSelected_Click;
            wgcView.btnCancelArea.Click += btnCancelArea_Click;

            wgcView.btnInsertYss.Click += btnInsertYss_Click;
            wgcView.btnCopyByTwelve.Click += btnCopyByTwelve_Click;
            wgcView.btnCopyByTwelve2.Click += btnCopyByTwelve2_Click;
            wgcView.btnCopyByQdmctz.Click += btnCopyByQdmctz_Click;
            wgcView.txtSelByQd.KeyDown += txtSelByQd_KeyDown;
            wgcView.ckbSelByQd.Click += ckbSelByQd_Click;
            wgcView.ckbClearQdzj.Click += ckbClearQdzj_Click;
            wgcView.ckbNoCopyYzj.Click += ckbNoCopyYzj_Click;
        }

        /// <summary>
        /// H3s the yz zj_ checked.
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void ckbClearQdzj_Click(object a, RoutedEventArgs b)
        {
            // Ticking one of ckbClearQdzj and ckbNoCopyYzj unticks the other, since
            // CopyChildrenByMatch treats them as alternatives.
            if (wgcView.ckbClearQdzj.IsChecked == true)
            {
                wgcView.ckbNoCopyYzj.IsChecked = false;
            }
        }

        /// <summary>
        /// Ybs the clglj ks_ checked.
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void ckbNoCopyYzj_Click(object a, RoutedEventArgs b)
        {
            if (wgcView.ckbNoCopyYzj.IsChecked == true)
            {
                wgcView.ckbClearQdzj.IsChecked = false;
            }
        }

        /// <summary>
        /// 页面关闭事件
        /// </summary>
        /// <param name="a">The sender.</param>
        /// <param name="b">The event data.</param>
        private void View_Unloaded(object a, RoutedEventArgs b)
        {
            // On close, shows and expands every item of the current unit's list chosen by
            // dataType, then releases the foreign unit and, unless it is open in LstXm, the
            // foreign project.
            if (dataType == -1)
            {
                foreach (var zhys in gongchengVm.Dwgc_property.dwgc_data.gZhys.gDicFbfx)
                {
                    zhys.IsExpand = true;
                    zhys.IsVisible = true;
                }
            }
            else if (dataType == 0)
            {
                foreach (var zhys in gongchengVm.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm)
                {
                    zhys.IsExpand = true;
                    zhys.IsVisible = true;
                }
            }
            else
            {
                foreach (var zhys in gongchengVm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm)
                {
                    zhys.IsExpand = true;
                    zhys.IsVisible = true;
                }
            }

            handXmClick(true);
        }

        /// <summary>
        /// C1s the flex grid_ scroll position changed.
        /// </summary>
        /// <param name="a">The a.</param>
        /// <param name="b">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void dg_xm_ScrollPositionChanged(object a, EventArgs b)
        {
            // Row heights are refitted on every scroll of the tree grid.
            wgcView.dg_xm.AutoSizeRows(0, wgcView.dg_xm.Rows.Count - 1, 5.0);
        }


        /// <summary>
        /// 文字自动换行处理
        /// 文字加粗处理
        /// </summary>
        private void LimitWidthAndFontLineBreak()
        {

            // Fits each item row's height and clears IsSel on every row, so a newly bound list
            // starts with nothing ticked; in the tree, the row whose GcGuid equals the selected
            // unit's is drawn black-weight italic red and all others normal black.
            foreach (var t in wgcView.fg_wgcZhys.Rows)
            {
                wgcView.fg_wgcZhys.AutoSizeRow(t);



                var data = t.DataItem as CostItem3;
                data.IsSel = false;
            }

            foreach (var t in wgcView.dg_xm.Rows)

            {
                if (SelectedDwgc != null && (t.DataItem as ZaoJia_Property).GcGuid == SelectedDwgc.GcGuid)
                {
                    t.FontWeight = FontWeights.Black;
                    t.FontStyle = FontStyles.Italic;
                    t.Foreground = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    t.FontWeight = FontWeights.Normal;
                    t.FontStyle = FontStyles.Normal;
                    t.Foreground = new SolidColorBrush(Colors.Black);
                }
            }
        }



        /// <summary>
        /// 设置选中状态
        /// </summary>
        /// <param name="a">The a.</param>
        private void isSelChecked(bool a)
        {
            // Applies the flag to every item in the grid's selected row range; their children are
            // left as they are.
            var selectedItems = wgcView.fg_wgcZhys.SelectedItems;
            foreach (var item in selectedItems)
            {
                (item as CostItem3).IsSel = a;
            }
        }

        /// <summary>
        /// Bs the xz gyy jyy_ click.
        /// </summary>
        /// <param name="list">The list.</param>
        private void isSelectedAllChild_InverseSet(List<CostItem3> list)
        {

            // Copies each item's IsSel to its children and then recurses into them, so a flag set
            // on a top row reaches every descendant.
            foreach (var t in list)
            {
                foreach (var t1 in t.Children)
                {
                    t1.IsSel = t.IsSel;
                }

                if (t.Children == null)
                    return;

                isSelectedAllChild_InverseSet(t.Children);
            }
        }


        /// <summary>
        /// 获取选中条目的临时列表
        /// </summary>
        /// <returns>List&lt;CostItem3&gt;.</returns>
        private List<CostItem3> _CopyItems()
        {
            // Returns the ticked items of ListSource in list order; IsVisible is not checked, so
            // hidden ticked rows are included.
            var selectedList = new List<CostItem3>();
            selectedList = ListSource.Where(h => h.IsSel).ToList();
            return selectedList;
        }

        /// <summary>
        /// Ques the gyy_ click.
        /// </summary>
        /// <param name="zhyslist">The zhyslist.</param>
        public void GetCopyItems(List<CostItem3> zhyslist)
        {
            // Adds to the buffers every Qdtz, Gznr and Dezc entry of the foreign unit whose Ysid
            // belongs to one of the given items; the buffers are not cleared here, CopyYss clears
            // them beforehand.
            var ListYsidOld = zhyslist.Select(h => h.Ysid).ToList();
            copyQdtzList
                .AddRange(SelectedDwgc.dwgc_data.gZhys.gDicQdtz.Where(o => ListYsidOld.Contains(o.Ysid))
                    .ToList());
            copyGznrList.AddRange(SelectedDwgc.dwgc_data.gZhys.gDicQdGznr.Where(o => ListYsidOld.Contains(o.Ysid)).ToList());
            copyDezcList.AddRange(SelectedDwgc.dwgc_data.gZhys.gDicDezc.Where(
                   o => ListYsidOld.Contains(o.Ysid)).ToList());
        }







        #endregion



    }
}
