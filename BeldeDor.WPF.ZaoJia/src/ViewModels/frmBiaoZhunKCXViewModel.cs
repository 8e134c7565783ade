/*
 * Drives the standard-library query window: it configures the window's FlexGrids, handles their
 * events, and fills the bound collections from DbEntrance and from the open project's bill list.
 * LoadForm hides tabs according to wv.m_IntQdLX, wv.m_IntYSS and wv.m_ChaXunLX, opens the starting
 * tab through TabChaned, then LoadData locates the row named by wv.m_StrMCFilter. Each tab loads
 * its data when first shown and writes a marker into wv.StrHasShow; removing a marker lets that
 * loader run again. The OK button either hands the selected row to the project's view models or
 * stores its code on the window and closes it.
 */
using ActiproSoftware.Windows.Extensions;
using C1.WPF.FlexGrid;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    #region 百科
    /// <summary>
    /// View model for one StandardQueryWindow. It has no state of its own beyond the lists below
    /// and reads and writes most of its inputs and results through fields of the window
    /// (m_ChaXunLX, m_StrDEKID, m_StrMCFilter, StrHasShow, m_StrReturn).
    /// </summary>
    public class frmBiaoZhunKCXViewModel : ModelBase
    {
        #region 变量
        /// <summary>
        /// Full bill item list in display order, where Fbcch is the nesting level. Every bill
        /// division and detail view, and SearchQD, is derived from this one list.
        /// </summary>
        private ObservableCollection<ZaoJia_Qd_Qdxm> m_LstAllQdFB;  //全部分部
        private ObservableCollection<ZaoJia_Qd_Qdxm> m_LstAllCsQd;   //全部措施
        private ObservableCollection<ZaoJia_Qd_Qdxm> m_LstQdxmFb;   //分部
        private ObservableCollection<ZaoJia_Qd_Qdxm> m_LstQdxmMx;    //明细
        private ObservableCollection<ZaoJia_De_Detree> m_LstDeTree;  //定额分部树
        /// <summary>
        /// Quota rows currently shown in dg_demx. Depending on the path, it is filled from one tree
        /// node, from a name filter over m_LstAllDeDwgj, or from a resource search.
        /// </summary>
        private ObservableCollection<DwgjRecord> m_LstDeDwgj;  //定额明细
        /// <summary>
        /// Every quota row of the current library, loaded with the tree in BindCSQDMxBySearch. It
        /// is the base list for SearchDE and for the name lookup in LoadData.
        /// </summary>
        private ObservableCollection<DwgjRecord> m_LstAllDeDwgj;  //全部定额明细
        private ObservableCollection<ZaoJia_De_RcjTree> m_GetPbfl;       //品谱分类
        private ObservableCollection<DeRcjDetail> m_GetLPb;        //载入品谱
        private ObservableCollection<DeRcjDetail> m_GetAllPb;    //全部品谱
        private ObservableCollection<ZaoJia_De_RcjTree> m_ListClfl;       //材料分类
        private ObservableCollection<DeRcjDetail> m_ListClMx;        //载入材料
        private ObservableCollection<DeRcjDetail> m_ListAllCl;    //全部材料
        private ObservableCollection<ZaoJia_De_RcjTree> m_ListJxfl;       //机械分类
        private ObservableCollection<DeRcjDetail> m_ListJxMx;        //载入机械
        private ObservableCollection<DeRcjDetail> m_ListAllJx;    //全部机械
        /// <summary>
        /// The window this model was built for. Every grid, button and result field is reached
        /// through it, so this model cannot work without it.
        /// </summary>
        private StandardQueryWindow wv;
        /// <summary>
        /// Set by each category loader from the selected library. True switches the category
        /// filters from exact FlBh equality to Bm prefix matching on the semicolon-separated parts
        /// of FlBh.
        /// </summary>
        private bool m_oldFlStyle = false;
        /// <summary>
        /// Set by BtnSerachDown and cleared by BtnSerchUp. A BtnSerchUp call that follows a
        /// button-driven search only resets the flag, so the search is not run a second time.
        /// </summary>
        private bool IsFenFaBtnSerchUp = false;
        #endregion

        #region 定义返回值
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_biaozhunk">标准库查询窗口对象</param>
        public frmBiaoZhunKCXViewModel(StandardQueryWindow _biaozhunk)
        {
            // Stored first because every step below, and every later handler, goes through this
            // reference.
            wv = _biaozhunk;
            // All eleven grids are switched to whole-row selection. The handlers then read
            // Selection.Row as the index of the chosen record.
            wv.dg_qdfb.SetFgDefault(SelectionMode.Row);
            wv.dg_qdmx.SetFgDefault(SelectionMode.Row);
            wv.dg_defb.SetFgDefault(SelectionMode.Row);
            wv.dg_demx.SetFgDefault(SelectionMode.Row);
            wv.dg_csqd.SetFgDefault(SelectionMode.Row);
            wv.dg_clfl.SetFgDefault(SelectionMode.Row);   //材料分类
            wv.dg_clmx.SetFgDefault(SelectionMode.Row); //材料明细
            wv.dg_jxfl.SetFgDefault(SelectionMode.Row);   //机械分类
            wv.dg_jxmx.SetFgDefault(SelectionMode.Row); //机械明细
            wv.dg_pbfl.SetFgDefault(SelectionMode.Row);  //品蒲分类
            wv.dg_pbmx.SetFgDefault(SelectionMode.Row); //品蒲明细

            // The bill division grid reacts in two ways: a selection change refreshes the detail
            // list, and a double-click inserts the division the same way as btnInsertFb_Click.
            wv.dg_qdfb.SelectionChanged += dg_qdfb_SelectionChanged;
            wv.dg_defb.DoubleClick += dg_defb_DoubleClick;
            wv.dg_qdfb.DoubleClick += (s, e) => btnInsertFb_Click();
            // Both search buttons go through BtnSerachDown, which raises IsFenFaBtnSerchUp.
            // Argument 1 runs the general BtnSearch and argument 2 runs the resource-based quota
            // search.
            wv.btnChaXun.Click += (s, e) => BtnSerachDown(1);
            wv.btnDehlCx.Click += (s, e) => BtnSerachDown(2);
            wv.btnok.Click += (s, e) => btnOk_Click();
            wv.dg_defb.SelectionChanged += dg_defb_SelectionChanged;
            wv.dg_pbfl.SelectionChanged += dg_pbfl_SelectionChanged;
            wv.dg_clfl.SelectionChanged += dg_clfl_SelectionChanged;     //材料分类
            wv.dg_jxfl.SelectionChanged += dg_jxfl_SelectionChanged;   //机械分类
            wv.CmbDEK.SelectionChanged += CmbDEK_SelectionChanged;
            wv.TextMC.KeyUp += wv_TextMC_KeyUp;
            // Enter in the search box calls BtnSearch directly, without touching
            // IsFenFaBtnSerchUp.
            wv.TextMC.PreviewKeyDown += (s, args) =>
            {
                if (args.Key == Key.Return)
                {
                    BtnSearch();
                }
            };
            // Only the column headers may merge, and only across the first two columns, so
            // adjacent header cells with the same text combine.
            wv.dg_qdfb.AllowMerging = AllowMerging.ColumnHeaders;
            wv.dg_qdfb.ColumnHeaders.Rows[0].AllowMerging = true;
            wv.dg_qdfb.Columns[0].AllowMerging = true;
            wv.dg_qdfb.Columns[1].AllowMerging = true;

            wv.dg_defb.HeadersVisibility = HeadersVisibility.None;

            wv.dg_demx.SelectionChanged += dg_demx_SelectionChanged;

            // Loaded restores the saved window bounds. On Unloaded, html_iwin_Closed saves them,
            // and it is subscribed before the shared GcFuctionHelper handler.
            wv.Loaded += new RoutedEventHandler(StandardQueryWindow_Loaded);
            wv.Unloaded += new RoutedEventHandler(html_iwin_Closed);
            wv.Unloaded += GcFuctionHelper.Window_Unloaded;

            // The bill lists start as Caliburn BindableCollections. ShowQdFb later replaces
            // QdxmFbItems with the project's own list.
            QdxmFbItems = new BindableCollection<ZaoJia_Qd_Qdxm>();
            QdxmMxItems = new BindableCollection<ZaoJia_Qd_Qdxm>();
            m_LstAllQdFB = new ObservableCollection<ZaoJia_Qd_Qdxm>();
            // Without an open bill view the full bill list stays empty, so the bill tabs show
            // nothing. With one, this is the bill view's LstQdxm collection object itself, not a
            // copy.
            if (wv.ucgc.vm.fbfxqdview != null)
            {
                m_LstAllQdFB = wv.ucgc.vm.fbfxqdview.vm.LstQdxm;
            }
            // Every list property starts as an empty collection. The Count checks and Clear calls
            // in the tab loaders therefore run before any data has been fetched.
            LstDeTree = new BindableCollection<ZaoJia_De_Detree>();
            DeItems = new BindableCollection<DwgjRecord>();
            LstAllDeDwgj = new BindableCollection<DwgjRecord>();
            GetLPb = new ObservableCollection<DeRcjDetail>();
            GetPbfl = new ObservableCollection<ZaoJia_De_RcjTree>();
            GetAllPb = new ObservableCollection<DeRcjDetail>();
            ListClMx = new ObservableCollection<DeRcjDetail>();
            ListClfl = new ObservableCollection<ZaoJia_De_RcjTree>();
            ListAllCl = new ObservableCollection<DeRcjDetail>();
            ListJxMx = new ObservableCollection<DeRcjDetail>();
            ListJxfl = new ObservableCollection<ZaoJia_De_RcjTree>();
            ListAllJx = new ObservableCollection<DeRcjDetail>();
        }

        /// <summary>
        /// 窗口载入时恢复位置和大小
        /// </summary>
        private void StandardQueryWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Bounds are read from the registry area named after the product title. Any failure is
            // only logged through a string-table message, and the window keeps its default
            // placement.
            try
            {
                RegEditHelper reg = new RegEditHelper(GlobalZaoJia.gSet.Version.Title);
                GcFuctionHelper.SetWindowPos(wv,
                    MathExtension.StringToDouble(reg.GetRegistData("WKZX.Left")),
                    MathExtension.StringToDouble(reg.GetRegistData("WKZX.Top")),
                    MathExtension.StringToDouble(reg.GetRegistData("WKZX.Width")),
                    MathExtension.StringToDouble(reg.GetRegistData("WKZX.Height")));
            }
            catch (Exception)
            {
                GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(62056));
            }
        }

        private void dg_demx_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            // A negative row means nothing is selected. Otherwise only the newly selected quota
            // row is resized to fit its content.
            if (e.Row < 0) return;
            FlexGridExtension.AutoSizeRow(wv.dg_demx, e.Row);
        }

        /// <summary>
        /// 切换定额库
        /// </summary>
        private void CmbDEK_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // bolXianShi stays false until the window's Loaded handler has run LoadForm, so the
            // library set while the window is prepared is ignored here and a later switch is acted on.
            if (!wv.bolXianShi) return;
            if (wv.CmbDEK.SelectedItem == null) return;
            // The combo holds library names (DekMc), added in LoadForm, so the library record is
            // found by name.
            DeList dekitem = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekMc == wv.CmbDEK.SelectedItem.ToString());
            if (dekitem != null)
            {
                wv.m_StrDEKID = dekitem.DekId;
                // Removing these four markers makes the quota, material, machine and pb-table
                // loaders run again on their next showing. The bill and measure markers stay,
                // because those lists do not depend on the library.
                wv.StrHasShow = wv.StrHasShow.Replace("定额分部窗体显示", "");
                wv.StrHasShow = wv.StrHasShow.Replace("材料分类窗体显示", "");
                wv.StrHasShow = wv.StrHasShow.Replace("机械分类窗体显示", "");
                wv.StrHasShow = wv.StrHasShow.Replace("品谱表显示", "");
                // Detail lists are emptied so rows from the previous library are not shown before
                // the new ones load.
                DeItems.Clear();
                ListClMx.Clear();
                ListJxMx.Clear();
                GetLPb.Clear();
                // The index passed equals the selected index, so TabChaned does not return early
                // and reloads the visible tab for the new library at once.
                TabChaned(wv.TabBzk.SelectedIndex);
            }
        }

        /// <summary>
        /// 窗体初始化
        /// </summary>
        public void LoadForm()
        {
            // The result fields are reset, so a window closed without a valid pick reports m_BolOK
            // false and an empty return code.
            wv.m_BolOK = false;
            wv.m_StrReturn = "";
            // Only libraries whose Isxz flag is set are offered.
            foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList.Where(h => h.Isxz))
            {
                wv.CmbDEK.Items.Add(item.DekMc);
            }
            // The library id and combo text are settled before any tab loader runs, because the
            // quota and category loaders read them.
            ChaZhaoDuiYingDingE();
            // The query type decides which tabs are hidden. For example, type 3 hides itemStQd,
            // quota, material, machine and pb tabs and locks the library combo, while type 5 hides
            // everything except the quota tab and any tab not named here.
            switch (wv.m_IntQdLX)
            {
                case 1:
                    wv.itemCsQd.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                    wv.itemStQd.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    wv.itemStQd.Visibility = Visibility.Collapsed;
                    wv.itemDe.Visibility = Visibility.Collapsed;
                    wv.itemCl.Visibility = Visibility.Collapsed;
                    wv.itemJx.Visibility = Visibility.Collapsed;
                    wv.itemPhb.Visibility = Visibility.Collapsed;
                    wv.CmbDEK.IsEnabled = false;
                    break;
                case 4:
                    wv.itemCsQd.Visibility = Visibility.Collapsed;
                    wv.itemStQd.Visibility = Visibility.Collapsed;
                    break;
                case 5:
                    wv.itemStQd.Visibility = Visibility.Collapsed;
                    wv.itemCl.Visibility = Visibility.Collapsed;
                    wv.itemJx.Visibility = Visibility.Collapsed;
                    wv.itemPhb.Visibility = Visibility.Collapsed;
                    wv.itemCsQd.Visibility = Visibility.Collapsed;
                    break;
            }
            // The caption "载入" set here is compared literally in btnOk_Click to choose load mode
            // over return mode.
            if (wv.m_IntYSS == 1)
            {
                wv.btnok.Content = "载入";
                if (wv.m_IntQdLX != 3)
                {
                    // The library may be changed in load mode, except for type 3, which keeps the
                    // combo disabled.
                    wv.CmbDEK.IsEnabled = true;
                }
            }
            else
            {
                // In return mode the caption comes from the string table, both bill tabs are
                // hidden and the library is fixed. m_ChaXunLX hides further tabs: 2, 3, 5 and 6
                // hide the machine tab, and 4 hides the quota, material and pb tabs.
                wv.btnok.Content = StringTable.StringLookup.GetString(62156);
                wv.itemCsQd.Visibility = Visibility.Collapsed;
                wv.itemStQd.Visibility = Visibility.Collapsed;
                wv.CmbDEK.IsEnabled = false;
                switch (wv.m_ChaXunLX)
                {
                    case 2:
                    case 3:
                    case 5:
                    case 6:
                        wv.itemJx.Visibility = Visibility.Collapsed;
                        break;
                    case 4:
                        wv.itemDe.Visibility = Visibility.Collapsed;
                        wv.itemCl.Visibility = Visibility.Collapsed;
                        wv.itemPhb.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            // bolXianShi is raised around the initial tab selection, and the window's Loaded
            // handler raises it again once LoadForm has returned.
            wv.bolXianShi = true;
            // m_ChaXunLX is mapped to a tab index, with 6 opening the material tab (3). If that
            // tab is not already selected, TabChaned only changes SelectedIndex and returns.
            switch (wv.m_ChaXunLX)
            {
                case 0:
                    TabChaned(0);
                    break;
                case 1:
                    TabChaned(1);
                    break;
                case 2:
                    TabChaned(2);
                    break;
                case 3:
                case 6:
                    TabChaned(3);
                    break;
                case 4:
                    TabChaned(4);
                    break;
                case 5:
                    TabChaned(5);
                    break;
            }
            wv.bolXianShi = false;
            // Once the starting tab is chosen, LoadData locates the row named by m_StrMCFilter.
            LoadData();
        }

        /// <summary>
        /// 按查询条件载入数据
        /// </summary>
        public void LoadData()
        {
            // Stays -1 when FindRow throws or finds nothing, and the selection steps are then
            // skipped.
            int index = -1;
            switch (wv.m_ChaXunLX)
            {
                case 0:
                    // The bill division is looked up only when the filter matches the string-table
                    // pattern. The search text is StringExtension.Left(filter, 6) followed by a
                    // string-table suffix.
                    if (new Regex(StringTable.StringLookup.GetString(62170)).IsMatch(wv.m_StrMCFilter))
                    {
                        try
                        {
                            index = FlexGridExtension.FindRow(wv.dg_qdfb, StringExtension.Left(wv.m_StrMCFilter, 6) + StringTable.StringLookup.GetString(62178), 0, "Xmmc", false, true);
                        }
                        catch { /* ignored */ }
                        if (index >= 0)
                        {
                            // The match is selected and its group expanded, so its children become
                            // visible.
                            wv.dg_qdfb.Select(index, wv.dg_qdfb.Columns["Xmmc"].Index);
                            FlexGridExtension.GroupRowCollapsed(wv.dg_qdfb, index, false);
                        }
                    }
                    // After the division, DingWeiRecord looks for the same filter in the bill
                    // detail grid.
                    DingWeiRecord();
                    break;
                case 1:
                case 3:
                case 4:
                case 5:
                case 6:
                    DingWeiRecord();
                    break;
                case 2:
                    // Without a library id there is nothing to search, so neither the locate step
                    // nor the not-found message runs.
                    if (string.IsNullOrEmpty(wv.m_StrDEKID)) return;
                    DingWeiRecord();
                    // A filter without the string-table marker is treated as a quota name. All
                    // quotas of the library are filtered by ordinal, case-sensitive substring on
                    // Demc.
                    if (wv.m_StrMCFilter.IndexOf(StringTable.StringLookup.GetString(58728), StringComparison.Ordinal) < 0 && !string.IsNullOrEmpty(wv.m_StrMCFilter))
                    {
                        try
                        {
                            List<DwgjRecord> lstDe = LstAllDeDwgj.Where(h => h.Demc.IndexOf(wv.m_StrMCFilter, StringComparison.Ordinal) >= 0).ToList();
                            // DeItems is replaced only when something matched. With no match,
                            // whatever DingWeiRecord left stays in place.
                            if (lstDe.Any())
                            {
                                DeItems.Clear();
                                DeItems.AddRange(lstDe);
                            }
                        }
                        catch (Exception) { /* ignored */ }
                    }
                    // The message is shown only for a non-empty filter that left no quota rows,
                    // whichever branch produced them.
                    if (!string.IsNullOrEmpty(wv.m_StrMCFilter) && DeItems.Count == 0)
                    {
                        MessageBox.Show(@"未发现指定项目", @"提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    break;
            }
        }

        /// <summary>
        /// 定位记录
        /// </summary>
        public void DingWeiRecord()
        {
            // Shared by the cases: -1 until a row is found, and any exception from FindRow leaves
            // it at -1.
            int index = -1;
            switch (wv.m_ChaXunLX)
            {
                case 0:
                    // Same pattern check as in LoadData, but the detail grid is searched with
                    // StringExtension.Left(filter, 9) and no suffix.
                    if (new Regex(StringTable.StringLookup.GetString(62170)).IsMatch(wv.m_StrMCFilter))
                    {
                        try
                        {
                            index = FlexGridExtension.FindRow(wv.dg_qdmx, StringExtension.Left(wv.m_StrMCFilter, 9), 0, "Xmmc", false, true);
                        }
                        catch { /* ignored */ }
                        if (index >= 0)
                        {
                            wv.dg_qdmx.Select(index, wv.dg_qdmx.Columns["Xmmc"].Index);
                            // Scrolls the selected row into view, because the grid does not do
                            // this on Select.
                            FlexGridExtension.ScrollIntoView(wv.dg_qdmx, wv.dg_qdmx.Selection.Row, wv.dg_qdmx.Selection.Column, false);
                        }
                    }
                    break;
                case 1:
                    try
                    {
                        // The measure grid is searched without the pattern check, using the same
                        // nine-character cut.
                        index = FlexGridExtension.FindRow(wv.dg_csqd, StringExtension.Left(wv.m_StrMCFilter, 9), 0, "Xmmc", false, true);
                    }
                    catch { /* ignored */ }
                    if (index >= 0)
                    {
                        wv.dg_csqd.Select(index, wv.dg_csqd.Columns["Xmmc"].Index);
                        FlexGridExtension.ScrollIntoView(wv.dg_csqd, wv.dg_csqd.Selection.Row, wv.dg_csqd.Selection.Column, false);
                    }
                    break;
                case 2:
                    if (string.IsNullOrEmpty(wv.m_StrDEKID)) return;
                    // Only a filter containing the string-table marker is treated as a quota code
                    // here. Name filters are handled in LoadData instead.
                    if (wv.m_StrMCFilter.IndexOf(StringTable.StringLookup.GetString(58728), StringComparison.Ordinal) >= 0)
                    {
                        // The library's chapter code (Zjh) for the quota code is returned; an
                        // empty result skips the rest.
                        string strZjh = DbEntrance.getInstance().GetDeZyhFromDek(wv.m_StrDEKID, wv.m_StrMCFilter);
                        if (strZjh != "")
                        {
                            ZaoJia_De_Detree tree = LstDeTree.FirstOrDefault(h => h.Zjh == strZjh);
                            if (tree != null)
                            {
                                index = LstDeTree.IndexOf(tree);
                            }
                            if (index >= 0)
                            {
                                // The tree is first collapsed to level 0 and then only the
                                // matching node's group is expanded, so just that branch is open.
                                wv.dg_defb.CollapseGroupsToLevel(0);
                                FlexGridExtension.GroupRowCollapsed(wv.dg_defb, index, false);
                                // The column to select is named by a string-table entry.
                                wv.dg_defb.Select(index, wv.dg_defb.Columns[StringTable.StringLookup.GetString(60326)].Index);
                                // Reset so the quota lookup below does not reuse the tree row
                                // index.
                                index = -1;
                                try
                                {
                                    // DeItems is searched right after the tree selection. The
                                    // match therefore depends on the tree's selection handler
                                    // having filled it for that node.
                                    DwgjRecord de = DeItems.FirstOrDefault(h => h.Debh == wv.m_StrMCFilter);
                                    if (de != null)
                                    {
                                        index = DeItems.IndexOf(de);
                                    }
                                }
                                catch (Exception) { /* ignored */ }
                                if (index >= 0)
                                {
                                    wv.dg_demx.Select(index, wv.dg_demx.Columns["Demc"].Index);
                                }
                            }
                        }
                    }
                    break;
                case 3:
                    try
                    {
                        // Material, machine and pb-table detail grids are searched with the whole
                        // filter in their Mc column.
                        index = FlexGridExtension.FindRow(wv.dg_clmx, wv.m_StrMCFilter, 0, "Mc", false, true);
                    }
                    catch { /* ignored */ }
                    if (index >= 0)
                    {
                        wv.dg_clmx.Select(index, wv.dg_clmx.Columns["Mc"].Index);
                        FlexGridExtension.ScrollIntoView(wv.dg_clmx, wv.dg_clmx.Selection.Row, wv.dg_clmx.Selection.Column, false);
                    }
                    break;
                case 4:
                    try
                    {
                        index = FlexGridExtension.FindRow(wv.dg_jxmx, wv.m_StrMCFilter, 0, "Mc", false, true);
                    }
                    catch { /* ignored */ }
                    if (index >= 0)
                    {
                        wv.dg_jxmx.Select(index, wv.dg_jxmx.Columns["Mc"].Index);
                        FlexGridExtension.ScrollIntoView(wv.dg_jxmx, wv.dg_jxmx.Selection.Row, wv.dg_jxmx.Selection.Column, false);
                    }
                    break;
                case 5:
                    try
                    {
                        index = FlexGridExtension.FindRow(wv.dg_pbmx, wv.m_StrMCFilter, 0, "Mc", false, true);
                    }
                    catch { /* ignored */ }
                    if (index >= 0)
                    {
                        wv.dg_pbmx.Select(index, wv.dg_pbmx.Columns["Mc"].Index);
                        FlexGridExtension.ScrollIntoView(wv.dg_pbmx, wv.dg_pbmx.Selection.Row, wv.dg_pbmx.Selection.Column, false);
                    }
                    break;
            }
        }

        #region 新增变量
        /// <summary>  
        /// 获取 JX明细   
        /// </summary>  
        public ObservableCollection<DeRcjDetail> ListAllJx
        {
            get { return m_ListAllJx; }
            set
            {
                // Reference comparison: assigning the same collection object raises no change.
                // In-place edits rely on the collection's own events instead.
                if (m_ListAllJx != value)
                {
                    m_ListAllJx = value;
                    OnPropertyChanged("ListAllJx");
                }
            }
        }
        /// <summary>  
        /// 获取 JX分类   
        /// </summary>  
        public ObservableCollection<ZaoJia_De_RcjTree> ListJxfl
        {
            get { return m_ListJxfl; }
            set
            {
                if (m_ListJxfl != value)
                {
                    m_ListJxfl = value;
                    OnPropertyChanged("ListJxfl");
                }
            }
        }
        /// <summary>  
        /// 获取 JX明细   
        /// </summary>  
        public ObservableCollection<DeRcjDetail> ListJxMx
        {
            get { return m_ListJxMx; }
            set
            {
                if (m_ListJxMx != value)
                {
                    m_ListJxMx = value;
                    OnPropertyChanged("ListJxMx");
                }
            }
        }
        /// <summary>  
        /// 获取 材料明细   
        /// </summary>  
        public ObservableCollection<DeRcjDetail> ListAllCl
        {
            get { return m_ListAllCl; }
            set
            {
                if (m_ListAllCl != value)
                {
                    m_ListAllCl = value;
                    OnPropertyChanged("ListAllCl");
                }
            }
        }
        /// <summary>  
        /// 获取 材料分类   
        /// </summary>  
        public ObservableCollection<ZaoJia_De_RcjTree> ListClfl
        {
            get { return m_ListClfl; }
            set
            {
                if (m_ListClfl != value)
                {
                    m_ListClfl = value;
                    OnPropertyChanged("ListClfl");
                }
            }
        }
        /// <summary>  
        /// 获取 材料明细   
        /// </summary>  
        public ObservableCollection<DeRcjDetail> ListClMx
        {
            get { return m_ListClMx; }
            set
            {
                if (m_ListClMx != value)
                {
                    m_ListClMx = value;
                    OnPropertyChanged("ListClMx");
                }
            }
        }
        /// <summary>  
        /// 获取 全部品谱   
        /// </summary>  
        public ObservableCollection<DeRcjDetail> GetAllPb
        {
            get { return m_GetAllPb; }
            set
            {
                if (m_GetAllPb != value)
                {
                    m_GetAllPb = value;
                    OnPropertyChanged("GetAllPb");
                }
            }
        }
        /// <summary>  
        /// 获取 品谱分类   
        /// </summary>  
        public ObservableCollection<ZaoJia_De_RcjTree> GetPbfl
        {
            get { return m_GetPbfl; }
            set
            {
                if (m_GetPbfl != value)
                {
                    m_GetPbfl = value;
                    OnPropertyChanged("GetPbfl");
                }
            }
        }
        /// <summary>  
        /// 获取 品谱表明细   
        /// </summary>  
        public ObservableCollection<DeRcjDetail> GetLPb
        {
            get { return m_GetLPb; }
            set
            {
                if (m_GetLPb != value)
                {
                    m_GetLPb = value;
                    OnPropertyChanged("GetLPb");
                }
            }
        }

        /// <summary>  
        /// 获取 定额树状图   
        /// </summary>  
        public ObservableCollection<ZaoJia_De_Detree> LstDeTree
        {
            get { return m_LstDeTree; }
            set
            {
                if (m_LstDeTree != value)
                {
                    m_LstDeTree = value;
                    OnPropertyChanged("LstDeTree");
                }
            }
        }

        /// <summary>  
        /// 获取 定额明细   
        /// </summary>  
        public ObservableCollection<DwgjRecord> DeItems
        {
            get { return m_LstDeDwgj; }
            set
            {
                if (m_LstDeDwgj != value)
                {
                    m_LstDeDwgj = value;
                    OnPropertyChanged("DeItems");
                }
            }
        }

        /// <summary>  
        /// 获取 定额明细  
        /// </summary>  
        public ObservableCollection<DwgjRecord> LstAllDeDwgj
        {
            get { return m_LstAllDeDwgj; }
            set
            {
                if (m_LstAllDeDwgj != value)
                {
                    m_LstAllDeDwgj = value;
                    OnPropertyChanged("LstAllDeDwgj");
                }
            }
        }
        /// <summary>  
        /// 获取  措施清单   
        /// </summary>  
        public ObservableCollection<ZaoJia_Qd_Qdxm> LstAllCsQd
        {
            get { return m_LstAllCsQd; }
            // Unlike the properties above, these three setters raise the change even when the same
            // collection is assigned.
            set { m_LstAllCsQd = value; OnPropertyChanged("LstAllCsQd"); }
        }
        /// <summary> 
        /// 获取 清单分部 
        /// </summary> 
        public ObservableCollection<ZaoJia_Qd_Qdxm> QdxmFbItems
        {
            get { return m_LstQdxmFb; }
            set { m_LstQdxmFb = value; OnPropertyChanged("QdxmFbItems"); }
        }

        /// <summary>  
        /// 获取 清单明细  
        /// </summary>  
        public ObservableCollection<ZaoJia_Qd_Qdxm> QdxmMxItems
        {
            get { return m_LstQdxmMx; }
            set { m_LstQdxmMx = value; OnPropertyChanged("QdxmMxItems"); }
        }
        #endregion
        #endregion

        #region 窗口衔接功能
        /// <summary>  
        /// 清单标准窗体显示   
        /// </summary>  
        public void ShowQdFb()
        {
            // Runs once per window, because the marker is never removed from StrHasShow.
            if (wv.StrHasShow.IndexOf("清单标准窗体显示", StringComparison.Ordinal) >= 0) return;
            wv.StrHasShow = wv.StrHasShow + "清单标准窗体显示";

            // From here on QdxmFbItems and m_LstAllQdFB are the same list. Positions in one are
            // positions in the other, which ShowQdMx and GetPrantFbQuidan rely on.
            QdxmFbItems = m_LstAllQdFB;
            // Starts with the tree collapsed to its first level.
            wv.dg_qdfb.CollapseGroupsToLevel(1);
        }
        /// <summary>  
        /// 清单子表显示   
        /// </summary>  
        public void ShowQdMx()
        {
            if (QdxmFbItems.Count == 0) return;
            // Nothing is selected when the row is negative, and the detail list keeps its old
            // content.
            if (wv.dg_qdfb.Selection.Row < 0) return;
            QdxmMxItems.Clear();
            // The grid row index is used directly as a list index, so this assumes the grid shows
            // QdxmFbItems in list order, one row per item.
            ZaoJia_Qd_Qdxm tmpQd = QdxmFbItems[wv.dg_qdfb.Selection.Row];
            // Every following item nested deeper than the selection is copied, grandchildren
            // included, up to the first item at the same or a higher level. Example: levels
            // [1,2,3,3,2] with index 1 selected gives indexes 2 and 3.
            for (int i = m_LstAllQdFB.IndexOf(tmpQd) + 1; i < m_LstAllQdFB.Count; i++)
            {
                if (m_LstAllQdFB[i].Fbcch <= tmpQd.Fbcch)
                {
                    break;
                }
                QdxmMxItems.Add(m_LstAllQdFB[i]);
            }
        }

        private void dg_qdfb_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            ShowQdMx();
        }

        #region 双击分部树状查询事件
        /// <summary>  
        /// 增加清单到对话框   
        /// </summary>  
        public void btnInsertFb_Click()
        {
            if (wv.dg_qdfb.Selection.Row < 0) return;
            // A plain row is not a GroupRow and gives null here, while the data item is still read
            // from it.
            var row = wv.dg_qdfb.Rows[wv.dg_qdfb.Selection.Row] as GroupRow;
            ZaoJia_Qd_Qdxm item = wv.dg_qdfb.Rows[wv.dg_qdfb.Selection.Row].DataItem as ZaoJia_Qd_Qdxm;

            // Without a bill view there is no checkbox to read, and parent divisions are always
            // included.
            bool chkValue = true;
            if (wv.ucgc.vm.fbfxqdview != null)
            {
                chkValue = wv.ucgc.vm.fbfxqdview.chkInsertSet.IsChecked == true;
            }
            List<ZaoJia_Qd_Qdxm> lstQd = new List<ZaoJia_Qd_Qdxm>();
            // When enabled, the parent chain (root first) comes before the picked item, which is
            // always last in the list.
            if (chkValue) lstQd = GetPrantFbQuidan(item);
            lstQd.Add(item);

            // Rows that are not GroupRows have no children.
            wv.ucgc.vm.fbfx.vm.SelectFBQD_SelAll(lstQd, QdxmFbItems, true, row != null && row.HasChildren, chkValue);
        }
        /// <summary>  
        /// 获取上级分部清单  
        /// </summary>  
        /// <param name="qd"></param>  
        private List<ZaoJia_Qd_Qdxm> GetPrantFbQuidan(ZaoJia_Qd_Qdxm qd)
        {
            // Walks back from qd's position and keeps each item with a lower level than the last
            // one kept, inserting it at the front, so the result runs from the root down. Example:
            // levels [1,2,2,3] with qd at index 3 gives items 0 and 2. A top-level or missing qd
            // gives an empty list.
            List<ZaoJia_Qd_Qdxm> lstRet = new List<ZaoJia_Qd_Qdxm>();
            int iindex = qd.Fbcch;
            for (int i = QdxmFbItems.IndexOf(qd) - 1; i >= 0; i--)
            {
                ZaoJia_Qd_Qdxm t = QdxmFbItems[i];
                if (t.Fbcch < iindex)
                {
                    iindex = t.Fbcch;
                    lstRet.Insert(0, t);
                }
            }
            return lstRet;
        }
        #endregion

        #region 措施清单明细查询
        /// <summary>  
        /// 措施清单显示   
        /// </summary>  
        public void XianShiCsQd()
        {
            // Only records that the measure tab was shown. No data is loaded here.
            if (wv.StrHasShow.IndexOf("措施清单窗体显示", StringComparison.Ordinal) >= 0) return;
            wv.StrHasShow = wv.StrHasShow + "措施清单窗体显示";
        }
        /// <summary>  
        /// 重置搜索数据   
        /// </summary>  
        /// <param name="str"></param>  
        private void BindCSQDMxBySearch(string str)
        {
            // The library id is written back to the window, so later quota lookups use the library
            // loaded here.
            wv.m_StrDEKID = str;
            LstDeTree = new ObservableCollection<ZaoJia_De_Detree>(DbEntrance.getInstance().GetDeTree(str));

            // The tree and the full quota list of one library are loaded together, so tree lookups
            // and name filters in LoadData and SearchDE stay consistent.
            LstAllDeDwgj = new ObservableCollection<DwgjRecord>(DbEntrance.getInstance().GetAllDwgj(wv.m_StrDEKID));

            wv.dg_defb.CollapseGroupsToLevel(1);
        }
        #endregion

        #region 定额分部树状查询
        /// <summary>  
        /// 定额分部显示   
        /// </summary>  
        public void XianShiDeFB()
        {
            if (wv.StrHasShow.IndexOf("定额分部窗体显示", StringComparison.Ordinal) >= 0) return;
            wv.StrHasShow = wv.StrHasShow + "定额分部窗体显示";
            // The tree is reloaded only when the marker is missing: on first showing, or after
            // CmbDEK_SelectionChanged removed it.
            BindCSQDMxBySearch(wv.m_StrDEKID);
        }
        /// <summary>  
        ///  查找定额名称 
        /// </summary>
        public void ChaZhaoDuiYingDingE()
        {
            // With no id given, the library name is taken from the first group of the project's
            // properties, from the entry whose Bm equals a string-table key. That name is then
            // matched against DekMc.
            if (string.IsNullOrEmpty(wv.m_StrDEKID))
            {
                var propertis = wv.ucgc.vm.Dwgc_property.DicProperty.Values;
                _Property item = propertis.ElementAt(0).FirstOrDefault(h => h.Bm == StringTable.StringLookup.GetString(61370));
                if (item != null)
                {
                    string StrDQDE = item.Value;
                    DeList dekitem = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekMc == StrDQDE);
                    if (dekitem != null)
                    {
                        wv.CmbDEK.Text = dekitem.DekMc;
                        wv.m_StrDEKID = dekitem.DekId;
                    }
                }
            }
            else
            {
                // With an id given, the id is only checked against the library list. An unknown id
                // changes neither the combo nor the id.
                DeList dekitem = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekId == wv.m_StrDEKID);
                if (dekitem != null)
                {
                    wv.CmbDEK.Text = dekitem.DekMc;
                    wv.m_StrDEKID = dekitem.DekId;
                }
            }
        }
        /// <summary>  
        ///  根据定额库名称查找定额库ID
        /// </summary>
        /// <param name="StrZyMC"></param>  
        /// <returns></returns>  
        private string CSQD_GetDeID(string StrZyMC)
        {
            // Returns the id of the first library with this name, or "" when none matches. Callers
            // treat "" as no library.
            var defsItem = GlobalZaoJia.gSet.DeData.DeList.Where(h => h.DekMc == StrZyMC);
            if (defsItem.Count() > 0)
            {
                return defsItem.ElementAt(0).DekId;
            }
            return "";
        }
        #region 查询框值改变
        private void dg_defb_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            // A cleared selection keeps the current quota list.
            if (wv.dg_defb.Selection.Row < 0)
                return;

            XianShiDeMx();
            // Rows are resized only while bolXianShi is set.
            if (wv.bolXianShi)
            {
                foreach (Row dr in wv.dg_demx.Rows)
                {
                    wv.dg_demx.AutoSizeRow(dr);
                }
            }
        }
        /// <summary>  
        /// 显示定额明细  
        /// </summary>  
        public void XianShiDeMx()
        {
            int index = wv.dg_defb.Selection.Row;
            if (index < 0) return;
            // Every row in the quota tree is expected to be a GroupRow holding a ZaoJia_De_Detree.
            var g = wv.dg_defb.Rows[index] as GroupRow;
            ZaoJia_De_Detree item = (ZaoJia_De_Detree)g.DataItem;
            // Only leaf nodes list quotas, fetched by library and the node's Zjh. A node with
            // children empties the list.
            if (!g.HasChildren)
            {
                DeItems = new ObservableCollection<DwgjRecord>(DbEntrance.getInstance().GetDwgjs(wv.m_StrDEKID, item.Zjh));
            }
            else
            {
                DeItems.Clear();
            }
        }
        private void dg_defb_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            int index = wv.dg_defb.Selection.Row;
            if (index < 0) return;
            var g = wv.dg_defb.Rows[index] as GroupRow;
            // A double-click toggles the selected node between collapsed and expanded.
            if (g.IsCollapsed)
            {
                g.IsCollapsed = false;
            }
            else
            {
                g.IsCollapsed = true;
            }
        }
        #endregion
        #endregion

        #region 材料分类
        /// <summary> 
        /// 显示材料分类
        /// </summary> 
        public void XianShiClFL()
        {
            // Runs only when the marker is missing: on first showing, after a library change, or
            // after BtnSearch removed it.
            if (wv.StrHasShow.IndexOf("材料分类窗体显示", StringComparison.Ordinal) >= 0) return;
            wv.StrHasShow = wv.StrHasShow + "材料分类窗体显示";
            // The library is taken from the combo's selected item, not from m_StrDEKID.
            string ID = CSQD_GetDeID(wv.CmbDEK.SelectedItem.ToString());
            if (ID == "") return;
            m_oldFlStyle = GcFuctionHelper.IsOldFlStyle(wv.CmbDEK.SelectedItem.ToString());
            // The DekID of the first loaded material stands for the whole list. The tree and list
            // are fetched again only when the list is empty or came from another library.
            if (ListAllCl.Count > 0)
            {
                if (ListAllCl[0].DekID == ID)
                {
                }
                else
                {
                    if (ID != "")
                    {
                        ListClfl.Clear();
                        // A sentinel "all" row with empty FlBh and level 1 is placed first.
                        // dg_clfl_SelectionChanged recognises it by this text.
                        ZaoJia_De_RcjTree dyzt = new ZaoJia_De_RcjTree();
                        dyzt.FlBh = "";
                        dyzt.Mc = "---------全部---------";
                        dyzt.Fbcch = 1;
                        ListClfl.Add(dyzt);
                        ListClfl.AddRange(DbEntrance.getInstance().GetDeRcjTreeCL(ID));
                        // Only materials with RcjLb 1 or 2 are kept from the library's list.
                        ListAllCl = new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance().ClMx(ID).Where(h => h.RcjLb == 1 || h.RcjLb == 2));
                    }
                }
            }
            else
            {
                if (ID != "")
                {
                    ListClfl.Clear();
                    ZaoJia_De_RcjTree dyzt = new ZaoJia_De_RcjTree();
                    dyzt.FlBh = "";
                    dyzt.Mc = "---------全部---------";
                    dyzt.Fbcch = 1;
                    ListClfl.Add(dyzt);
                    ListClfl.AddRange(DbEntrance.getInstance().GetDeRcjTreeCL(ID));
                    ListAllCl = new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance().ClMx(ID).Where(h => h.RcjLb == 1 || h.RcjLb == 2));
                }
            }
            try
            {
                // Selecting the first row, the "all" entry, is meant to make the selection handler
                // fill the detail list. Any exception is ignored.
                wv.dg_clfl.Select(0, wv.dg_clfl.Columns["Mc"].Index);
            }
            catch { /* ignored */ }
        }
        #region 查询框值改变
        private void dg_clfl_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            if (wv.dg_clfl.Selection.Row < 0) return;
            // Emptied first, so a row without a usable FlBh leaves an empty list.
            ListClMx.Clear();
            string strFlbh = "";
            // The "all" row is recognised by its displayed text and shows a new collection holding
            // every material.
            if (wv.dg_clfl.Rows[wv.dg_clfl.Selection.Row][wv.dg_clfl.Columns["Mc"].Index].ToString() == "---------全部---------")
            {
                ListClMx = new ObservableCollection<DeRcjDetail>(ListAllCl);
                return;
            }
            try
            {
                ZaoJia_De_RcjTree tmp = wv.dg_clfl.Rows[wv.dg_clfl.Selection.Row].DataItem as ZaoJia_De_RcjTree;
                if (tmp != null) strFlbh = tmp.FlBh;
            }
            catch { /* ignored */ }
            if (string.IsNullOrEmpty(strFlbh)) return;
            // New-style libraries match FlBh exactly. Old-style ones treat FlBh as
            // semicolon-separated Bm prefixes: "01;02" lists materials whose Bm starts with "01",
            // then those starting with "02".
            if (!m_oldFlStyle)
            {
                this.ListClMx.AddRange(ListAllCl.Where(h => h.FlBh == strFlbh));
            }
            else
            {
                var arry = strFlbh.Split(';');
                for (int i = 0; i < arry.Length; i++)
                {
                    foreach (DeRcjDetail t in ListAllCl.Where(h => h.Bm.IndexOf(arry[i], StringComparison.Ordinal) == 0))
                    {
                        ListClMx.Add(t);
                    }
                }
            }
        }
        /// <summary>  
        /// 设置选择材料行  
        /// </summary>  
        private void SetSelectClRow()
        {
            // The category is named by a string-table entry. If it is missing, the selection stays
            // unchanged.
            var item = ListClfl.FirstOrDefault(h => h.Mc == StringTable.StringLookup.GetString(73276));
            if (item == null) return;
            int index = ListClfl.IndexOf(item);
            wv.dg_clfl.Select(index, 0);
        }
        #endregion 
        #endregion

        #region 机械分类
        /// <summary>  
        /// 显示机械分类   
        /// </summary>  
        public void XianShiJxFL()
        {
            // Same loading rules as XianShiClFL, but without the RcjLb filter on the machine list.
            if (wv.StrHasShow.IndexOf("机械分类窗体显示", StringComparison.Ordinal) >= 0) return;
            wv.StrHasShow = wv.StrHasShow + "机械分类窗体显示";
            string strId = CSQD_GetDeID(wv.CmbDEK.SelectedItem.ToString());
            if (strId == "") return;
            m_oldFlStyle = GcFuctionHelper.IsOldFlStyle(wv.CmbDEK.SelectedItem.ToString());
            if (ListAllJx.Count > 0)
            {
                // The first machine's DekID decides whether the loaded lists already belong to
                // this library.
                if (ListAllJx[0].DekID == strId)
                {
                }
                else
                {
                    if (strId != "")
                    {
                        ListJxfl.Clear();
                        ZaoJia_De_RcjTree dyzt = new ZaoJia_De_RcjTree();
                        dyzt.FlBh = "";
                        // Sentinel "all" row, recognised by its text in dg_jxfl_SelectionChanged.
                        dyzt.Mc = "---------全部---------";
                        dyzt.Fbcch = 1;
                        ListJxfl.Add(dyzt);
                        ListJxfl.AddRange(DbEntrance.getInstance().GetDeRcjTreeJX(strId).ToObservableCollection());
                        ListAllJx = new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance().JxMx(strId));
                    }
                }
            }
            else
            {
                if (strId != "")
                {
                    ListJxfl.Clear();
                    ZaoJia_De_RcjTree dyzt = new ZaoJia_De_RcjTree();
                    dyzt.FlBh = "";
                    dyzt.Mc = "---------全部---------";
                    dyzt.Fbcch = 1;
                    ListJxfl.Add(dyzt);
                    ListJxfl.AddRange(DbEntrance.getInstance().GetDeRcjTreeJX(strId).ToObservableCollection());
                    ListAllJx = new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance().JxMx(strId));
                }
            }
            try
            {
                // Meant to show every machine by selecting the sentinel row. Any exception is
                // ignored.
                wv.dg_jxfl.Select(0, wv.dg_jxfl.Columns["Mc"].Index);
            }
            catch { /* ignored */ }
        }
        #region 查询框值改变
        private void dg_jxfl_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            if (wv.dg_jxfl.Selection.Row < 0) return;
            // Same filtering rules as for materials: the sentinel shows all, and m_oldFlStyle
            // chooses exact FlBh or Bm prefix matching.
            ListJxMx.Clear();
            string strFlbh = "";
            if (wv.dg_jxfl.Rows[wv.dg_jxfl.Selection.Row][wv.dg_jxfl.Columns["Mc"].Index].ToString() == "---------全部---------")
            {
                ListJxMx = new ObservableCollection<DeRcjDetail>(ListAllJx);
                return;
            }
            try
            {
                ZaoJia_De_RcjTree tmp = wv.dg_jxfl.Rows[wv.dg_jxfl.Selection.Row].DataItem as ZaoJia_De_RcjTree;
                if (tmp != null) strFlbh = tmp.FlBh;
            }
            catch { /* ignored */ }
            if (string.IsNullOrEmpty(strFlbh)) return;
            if (!m_oldFlStyle)
            {
                this.ListJxMx.AddRange(ListAllJx.Where(h => h.FlBh == strFlbh));
            }
            else
            {
                var arry = strFlbh.Split(';');
                for (int i = 0; i < arry.Length; i++)
                {
                    foreach (DeRcjDetail t in ListAllJx.Where(h => h.Bm.IndexOf(arry[i], StringComparison.Ordinal) == 0))
                    {
                        ListJxMx.Add(t);
                    }
                }
            }
        }
        #endregion
        #endregion

        #region 品谱分类
        /// <summary>  
        /// 显示品谱分类   
        /// </summary>  
        private void XianShiPbFL()
        {
            // Same loading rules as the material and machine tabs, using the pb-table tree and
            // PbMx with an empty second argument.
            if (wv.StrHasShow.IndexOf("品谱表显示", StringComparison.Ordinal) >= 0) return;
            wv.StrHasShow = wv.StrHasShow + "品谱表显示";
            string strId = CSQD_GetDeID(wv.CmbDEK.SelectedItem.ToString());
            if (strId == "") return;
            m_oldFlStyle = GcFuctionHelper.IsOldFlStyle(wv.CmbDEK.SelectedItem.ToString());
            if (GetAllPb.Count > 0)
            {
                // The first row's DekID decides whether the loaded lists already belong to this
                // library.
                if (GetAllPb[0].DekID == strId)
                {
                }
                else
                {
                    if (strId != "")
                    {
                        GetPbfl.Clear();
                        ZaoJia_De_RcjTree pbfl = new ZaoJia_De_RcjTree();
                        pbfl.FlBh = "";
                        pbfl.Mc = "---------全部---------";
                        pbfl.Fbcch = 1;
                        GetPbfl.Add(pbfl);
                        GetPbfl.AddRange(DbEntrance.getInstance().GetDeRcjTreePB(strId).ToObservableCollection());
                        GetAllPb = new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance().PbMx(strId, ""));
                    }
                }
            }
            else
            {
                if (strId != "")
                {
                    GetPbfl.Clear();
                    ZaoJia_De_RcjTree pbfl = new ZaoJia_De_RcjTree();
                    pbfl.FlBh = "";
                    pbfl.Mc = "---------全部---------";
                    pbfl.Fbcch = 1;
                    GetPbfl.Add(pbfl);
                    GetPbfl.AddRange(DbEntrance.getInstance().GetDeRcjTreePB(strId).ToObservableCollection());
                    GetAllPb = new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance().PbMx(strId, ""));
                }
            }

            try
            {
                // Meant to show every entry by selecting the sentinel row. Any exception is
                // ignored.
                wv.dg_pbfl.Select(0, wv.dg_pbfl.Columns["Mc"].Index);
            }
            catch { /* ignored */ }
        }
        #region 查询框值改变
        private void dg_pbfl_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            if (wv.dg_pbfl.Selection.Row < 0) return;
            // Same filtering rules as for materials and machines, applied to the pb-table lists.
            GetLPb.Clear();
            string strFlbh = "";
            if (wv.dg_pbfl.Rows[wv.dg_pbfl.Selection.Row][wv.dg_pbfl.Columns["Mc"].Index].ToString() == "---------全部---------")
            {
                GetLPb = new ObservableCollection<DeRcjDetail>(GetAllPb);
                return;
            }
            try
            {
                ZaoJia_De_RcjTree tmp = wv.dg_pbfl.Rows[wv.dg_pbfl.Selection.Row].DataItem as ZaoJia_De_RcjTree;
                if (tmp != null) strFlbh = tmp.FlBh;
            }
            catch { /* ignored */ }
            if (string.IsNullOrEmpty(strFlbh)) return;
            if (!m_oldFlStyle)
            {
                this.GetLPb.AddRange(GetAllPb.Where(h => h.FlBh == strFlbh));
            }
            else
            {
                var arry = strFlbh.Split(';');
                for (int i = 0; i < arry.Length; i++)
                {
                    foreach (DeRcjDetail t in GetAllPb.Where(h => h.Bm.IndexOf(arry[i], StringComparison.Ordinal) == 0))
                    {
                        GetLPb.Add(t);
                    }
                }
            }
        }
        #endregion
        #endregion

        #endregion

        #region 设置分布分项值,切换关联表
        /// <summary>  
        /// TAB切换  
        /// </summary>  
        /// <param name="Index"></param>  
        public void TabChaned(int Index)
        {
            // A call with another index only switches the tab and returns. Loading runs only when
            // called with the index that is already selected.
            if (wv.TabBzk.SelectedIndex != Index)
            {
                wv.TabBzk.SelectedIndex = Index;
                return;
            }

            // The resource search button is hidden on every tab except the quota tab (2).
            wv.btnDehlCx.Visibility = Visibility.Collapsed;

            switch (Index)
            {
                case 0:
                    ShowQdFb();
                    wv.m_ChaXunLX = 0;
                    break;
                case 1:
                    XianShiCsQd();
                    wv.m_ChaXunLX = 1;
                    break;
                case 2:
                    XianShiDeFB();
                    wv.m_ChaXunLX = 2;
                    wv.btnDehlCx.Visibility = Visibility.Visible;
                    break;
                case 3:
                    XianShiClFL();
                    // When opened for query type 6, m_ChaXunLX stays 6 instead of becoming 3, and
                    // the category from SetSelectClRow is preselected. btnOk_Click then passes
                    // type 2 for the picked material.
                    if (wv.m_ChaXunLX == 6)
                    {
                        SetSelectClRow();
                        break;
                    }
                    // m_ChaXunLX is set after the loader, so BtnSearch and btnOk_Click follow the
                    // tab now shown.
                    wv.m_ChaXunLX = 3;
                    break;
                case 6:
                    XianShiClFL();
                    wv.m_ChaXunLX = 6;
                    break;
                case 4:
                    XianShiJxFL();
                    wv.m_ChaXunLX = 4;
                    break;
                case 5:
                    XianShiPbFL();
                    wv.m_ChaXunLX = 5;
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 底部按钮事件
        public void BtnSerachDown(int intlx)
        {
            // Raised before the search so a later BtnSerchUp call does not repeat it.
            IsFenFaBtnSerchUp = true;
            if (intlx == 1)
            {
                BtnSearch();
            }
            else
            {
                BtnDehlSearch();
            }
        }
        public void BtnSerchUp()
        {
            // Runs a search only when no button-driven search came before it. The flag is cleared
            // in both branches.
            if (IsFenFaBtnSerchUp)
            {
                IsFenFaBtnSerchUp = false;
            }
            else
            {
                BtnSearch();
                IsFenFaBtnSerchUp = false;
            }
        }
        /// <summary>  
        /// 单击查询按钮   
        /// </summary>  
        public void BtnDehlSearch()
        {
            // An empty box only shows a message. Otherwise the quotas found through DbEntrance for
            // the library and the text replace DeItems.
            if (string.IsNullOrEmpty(wv.TextMC.Text))
            {
                MessageBox.Show(@"请先输入查询明细！", @"提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            DeItems = DbEntrance.getInstance().GetDwgjFromRcj(wv.m_StrDEKID, wv.TextMC.Text).ToObservableCollection();
            if (DeItems.Count == 0)
            {
                MessageBox.Show(@"未发现指定项目", @"提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
        }
        /// <summary>  
        /// 单击查询按钮   
        /// </summary>  
        public void BtnSearch()
        {
            // m_ChaXunLX 1 (measure items) has no search, so the box does nothing on that tab.
            switch (wv.m_ChaXunLX)
            {
                case 0:
                    SearchQD(wv.TextMC.Text);
                    break;
                case 2:
                    SearchDE(wv.TextMC.Text);
                    break;
                case 3:
                case 6:
                    // The marker is removed so the next showing of this tab runs its loader again
                    // instead of stopping at the marker check.
                    wv.StrHasShow = wv.StrHasShow.Replace("材料分类窗体显示", "");
                    XianShiRGCL(wv.TextMC.Text);
                    break;
                case 4:
                    wv.StrHasShow = wv.StrHasShow.Replace("机械分类窗体显示", "");
                    XianShiJX(wv.TextMC.Text);
                    break;
                case 5:
                    wv.StrHasShow = wv.StrHasShow.Replace("品谱表显示", "");
                    XianShiPB(wv.TextMC.Text);
                    break;
            }
        }
        #endregion

        #region 底部按钮查询事件
        /// <summary>  
        /// 清单查询   
        /// </summary>  
        /// <param name="strGjz"></param>  
        public void SearchQD(string strGjz)
        {
            string[] StrGjz = null;
            // Terms are split on single spaces and all must appear. An empty string or a double
            // space gives an empty term, which matches every name.
            StrGjz = strGjz.Split(' ');
            // Top-level items (Fbcch 1) are never search results.
            QdxmMxItems = m_LstAllQdFB.Where(h => h.Fbcch > 1).ToObservableCollection();
            foreach (string result1 in StrGjz)
            {
                // Each term narrows the previous result by ordinal, case-sensitive substring.
                // Example: "混凝土 基础" keeps only names containing both.
                QdxmMxItems = QdxmMxItems.Where(h => h.Xmmc.IndexOf(result1, StringComparison.Ordinal) >= 0).ToObservableCollection();
            }

            // The first hit is selected. An empty search shows everything below the top level
            // without a message.
            if (QdxmMxItems.Count > 0) wv.dg_qdmx.Select(0, wv.dg_qdmx.Columns["Xmmc"].Index);
            if (string.IsNullOrEmpty(strGjz)) return;
            if (QdxmMxItems.Count == 0)
            {
                MessageBox.Show(@"未发现指定项目", @"提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
        }
        /// <summary>  
        /// 定额查询   
        /// </summary>  
        /// <param name="strGjz"></param>  
        public void SearchDE(string strGjz)
        {
            string[] strGjzs = null;
            strGjzs = strGjz.Split(' ');
            // Starts from every quota of the library and narrows it term by term, with the same
            // rules as SearchQD but on Demc.
            DeItems = LstAllDeDwgj;
            foreach (string result1 in strGjzs)
            {
                DeItems = this.DeItems.Where(h => h.Demc.IndexOf(result1, StringComparison.Ordinal) >= 0).ToObservableCollection();
            }
            if (DeItems.Count > 0) wv.dg_demx.Select(0, wv.dg_demx.Columns["Demc"].Index);
            // Rows are resized only while bolXianShi is set.
            if (wv.bolXianShi)
            {
                foreach (Row dr in wv.dg_demx.Rows)
                {
                    wv.dg_demx.AutoSizeRow(dr);
                }
            }
            if (string.IsNullOrEmpty(strGjz)) return;
            if (DeItems.Count == 0)
            {
                MessageBox.Show(@"未发现指定项目", @"提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
        }
        /// <summary>  
        /// 人工材料模糊查询   
        /// </summary>  
        /// <param name="strGjz"></param>  
        public void XianShiRGCL(string strGjz)
        {
            string[] StrGjz = null;
            StrGjz = strGjz.Split(' ');
            // Starts from the full material list loaded by XianShiClFL and filters Mc with the
            // same term rules.
            ListClMx = ListAllCl;
            foreach (string result1 in StrGjz)
            {
                ListClMx = this.ListClMx.Where(h => h.Mc.IndexOf(result1, StringComparison.Ordinal) >= 0).ToObservableCollection();
            }
            if (ListClMx.Count > 0) wv.dg_clmx.Select(0, wv.dg_clmx.Columns["Mc"].Index);
            if (string.IsNullOrEmpty(strGjz)) return;
            if (ListClMx.Count == 0)
            {
                MessageBox.Show(@"未发现指定项目", @"提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
        }
        /// <summary>  
        /// 机械模糊查询   
        /// </summary>  
        /// <param name="strGjz"></param>  
        public void XianShiJX(string strGjz)
        {
            string[] StrGjz = null;
            StrGjz = strGjz.Split(' ');
            // Starts from the full machine list and filters Mc with the same term rules.
            ListJxMx = ListAllJx;
            foreach (string result1 in StrGjz)
            {
                ListJxMx = this.ListJxMx.Where(h => h.Mc.IndexOf(result1, StringComparison.Ordinal) >= 0).ToObservableCollection();
            }
            if (ListJxMx.Count > 0) wv.dg_jxmx.Select(0, wv.dg_jxmx.Columns["Mc"].Index);
            if (string.IsNullOrEmpty(strGjz)) return;
            if (ListJxMx.Count == 0)
            {
                MessageBox.Show(@"未发现指定项目", @"提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
        }
        /// <summary>  
        /// 品谱模糊查询   
        /// </summary>  
        /// <param name="strGjz"></param>  
        public void XianShiPB(string strGjz)
        {
            string[] StrGjz = null;
            StrGjz = strGjz.Split(' ');
            // Starts from the full pb-table list and filters Mc with the same term rules.
            GetLPb = GetAllPb;
            foreach (string result1 in StrGjz)
            {
                GetLPb = this.GetLPb.Where(h => h.Mc.IndexOf(result1, StringComparison.Ordinal) >= 0).ToObservableCollection();
            }
            if (GetLPb.Count > 0) wv.dg_pbmx.Select(0, wv.dg_pbmx.Columns["Mc"].Index);
            if (string.IsNullOrEmpty(strGjz)) return;
            if (GetLPb.Count == 0)
            {
                MessageBox.Show(@"未发现指定项目", @"提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
        }
        #endregion

        #region 关闭
        private void wv_TextMC_KeyUp(object sender, KeyEventArgs e)
        {
        }
        private void html_iwin_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                // A minimized window leaves the stored bounds as they were.
                if (wv.WindowState == WindowState.Minimized)
                {
                    return;
                }
                RegEditHelper reg = new RegEditHelper(GlobalZaoJia.gSet.Version.Title);
                // Invariant culture stores the numbers with a '.' decimal point in every locale.
                // StandardQueryWindow_Loaded reads them back from the same keys.
                reg.WTRegedit("WKZX.Left", wv.Left.ToString(CultureInfo.InvariantCulture));
                reg.WTRegedit("WKZX.Top", wv.Top.ToString(CultureInfo.InvariantCulture));
                reg.WTRegedit("WKZX.Width", wv.Width.ToString(CultureInfo.InvariantCulture));
                reg.WTRegedit("WKZX.Height", wv.Height.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception)
            {
                GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(62022));
            }
        }
        /// <summary>  
        /// 确定/载入按钮   
        /// </summary>  
        public void btnOk_Click()
        {
            if (wv.ucgc == null) return;
            // With a project but no project view model, a message is shown and the window closes.
            if (wv.ucgc.vm == null)
            {
                MessageBox.Show(@"不能从这个工程打开定额库！", @"提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                wv.Close();
                return;
            }
            // Load mode depends on the caption LoadForm set. Only query types 1 and 5 act, and
            // type 1 keeps the window open so several items can be loaded.
            if ((string)wv.btnok.Content == "载入")
            {
                if (wv.m_IntQdLX == 1)
                {
                    switch (wv.m_ChaXunLX)
                    {
                        case 0:
                            if (wv.dg_qdmx.Selection.Row < 0) return;
                            var item = wv.dg_qdmx.Rows[wv.dg_qdmx.Selection.Row].DataItem as ZaoJia_Qd_Qdxm;
                            // The picked detail item's position in the division list gives the
                            // grid row whose children are checked. This relies on grid rows and
                            // list order matching.
                            int index = QdxmFbItems.IndexOf(item);
                            bool haschild = true;
                            // haschild stays true unless a GroupRow is found at a position above
                            // 0.
                            if (index > 0)
                            {
                                var row = wv.dg_qdfb.Rows[index] as GroupRow;
                                if (row != null)
                                {
                                    haschild = row.HasChildren;
                                }
                            }
                            bool chkValue = true;
                            if (wv.ucgc.vm.fbfxqdview != null)
                            {
                                chkValue = wv.ucgc.vm.fbfxqdview.chkInsertSet.IsChecked == true;
                            }
                            List<ZaoJia_Qd_Qdxm> lstQd = new List<ZaoJia_Qd_Qdxm>();
                            if (chkValue) lstQd = GetPrantFbQuidan(item);
                            lstQd.Add(item);
                            wv.ucgc.vm.fbfx.vm.SelectFBQD_SelAll(lstQd, QdxmFbItems, true, haschild, chkValue);
                            break;
                        case 1:
                            break;
                        case 2:
                            if (wv.dg_demx.Selection.Row < 0) return;
                            DwgjRecord dw = wv.dg_demx.Rows[wv.dg_demx.Selection.Row].DataItem as DwgjRecord;
                            if (dw != null) wv.ucgc.vm.fbfx.vm.SelectDingE(dw.Debh, 0, dw.DekID);
                            break;
                        case 3:
                            if (wv.dg_clmx.Selection.Row < 0) return;
                            DeRcjDetail cl = wv.dg_clmx.Rows[wv.dg_clmx.Selection.Row].DataItem as DeRcjDetail;
                            // EQ_ZYCL picks the last argument: 2 for a material in the
                            // string-table-named category, otherwise 1. Type 6 below always passes
                            // 2.
                            if (cl != null) wv.ucgc.vm.fbfx.vm.SelectCL(cl.Bm, wv.m_StrDEKID, cl, EQ_ZYCL(cl) ? 2 : 1);
                            break;
                        case 4:
                            if (wv.dg_jxmx.Selection.Row < 0) return;
                            DeRcjDetail jx = wv.dg_jxmx.Rows[wv.dg_jxmx.Selection.Row].DataItem as DeRcjDetail;
                            if (jx != null) wv.ucgc.vm.fbfx.vm.SelectJX(jx.Bm, wv.m_StrDEKID);
                            break;
                        case 5:
                            if (wv.dg_pbmx.Selection.Row < 0) return;
                            DeRcjDetail pb = wv.dg_pbmx.Rows[wv.dg_pbmx.Selection.Row].DataItem as DeRcjDetail;
                            if (pb != null) wv.ucgc.vm.fbfx.vm.SelectPB(pb.Bm, wv.m_StrDEKID);
                            break;
                        case 6:
                            if (wv.dg_clmx.Selection.Row < 0) return;
                            DeRcjDetail plbjcl = wv.dg_clmx.Rows[wv.dg_clmx.Selection.Row].DataItem as DeRcjDetail;
                            if (plbjcl != null) wv.ucgc.vm.fbfx.vm.SelectCL(plbjcl.Bm, wv.m_StrDEKID, plbjcl, 2);
                            break;
                        default:
                            break;
                    }
                }
                else if (wv.m_IntQdLX == 5)
                {
                    // Type 5 only accepts a quota pick, hands it to the resource summary view
                    // model, and closes.
                    if (wv.m_ChaXunLX == 2)
                    {
                        if (wv.dg_demx.Selection.Row < 0) return;
                        DwgjRecord gj = wv.dg_demx.Rows[wv.dg_demx.Selection.Row].DataItem as DwgjRecord;
                        if (gj != null) wv.ucgc.vm.rcjhz.vm.SelectDingE(gj);
                        wv.Close();
                    }
                }
            }
            else
            {
                // Return mode: m_BolOK is set before the selection checks, and the bill tabs store
                // nothing, leaving m_StrReturn as LoadForm reset it.
                wv.m_BolOK = true;
                wv.m_RcjMxReturn = null;
                switch (wv.m_ChaXunLX)
                {
                    case 0:
                        break;
                    case 1:
                        break;
                    case 2:
                        if (wv.dg_demx.Selection.Row < 0) return;
                        DwgjRecord dw = wv.dg_demx.Rows[wv.dg_demx.Selection.Row].DataItem as DwgjRecord;
                        if (dw != null) wv.m_StrReturn = dw.Debh;
                        break;
                    case 3:
                    case 6:
                        if (wv.dg_clmx.Selection.Row < 0) return;
                        DeRcjDetail cl = wv.dg_clmx.Rows[wv.dg_clmx.Selection.Row].DataItem as DeRcjDetail;
                        if (cl != null)
                        {
                            wv.m_StrReturn = cl.Bm;
                            // Materials also return the whole record through m_RcjMxReturn. The
                            // other types leave it null.
                            wv.m_RcjMxReturn = cl;
                        }
                        break;
                    case 4:
                        if (wv.dg_jxmx.Selection.Row < 0) return;
                        DeRcjDetail jx = wv.dg_jxmx.Rows[wv.dg_jxmx.Selection.Row].DataItem as DeRcjDetail;
                        if (jx != null) wv.m_StrReturn = jx.Bm;
                        break;
                    case 5:
                        if (wv.dg_pbmx.Selection.Row < 0) return;
                        DeRcjDetail pb = wv.dg_pbmx.Rows[wv.dg_pbmx.Selection.Row].DataItem as DeRcjDetail;
                        // pb-table codes get the "pb_" prefix, so Bm "X001" is returned as
                        // "pb_X001" and the caller can tell them from material and machine codes.
                        if (pb != null) wv.m_StrReturn = "pb_" + pb.Bm;
                        break;
                }
                wv.Close();
            }
        }
        /// <summary>  
        /// 判断是否是主材或设备   
        /// </summary>  
        /// <param name="cl"></param>  
        /// <returns></returns>  
        private bool EQ_ZYCL(DeRcjDetail cl)
        {
            // The category is found by a string-table name in the loaded material tree. If it is
            // absent, every material counts as not belonging to it.
            ZaoJia_De_RcjTree item = ListClfl.FirstOrDefault(h => h.Mc == StringTable.StringLookup.GetString(73276));
            if (item != null)
            {
                if (cl.FlBh == item.FlBh)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
    #endregion

}
