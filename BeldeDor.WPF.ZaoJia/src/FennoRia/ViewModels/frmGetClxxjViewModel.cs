/*
 * Runs a price-lookup window that assigns guide prices to project materials. The constructor hooks
 * grid and text-box events on the window and builds ListCl, the materials to price. It then loads
 * provinces, cities and years from the remote API. The province, year and period combo boxes feed
 * each other through ReadAreaAreYears and ReadPriceDatas. Downloading a period, or opening a local
 * .xj file, fills ClXxjMxList_All (the unfiltered master) and ClXxjMxList (the shown, possibly
 * filtered list). Double-click or auto-match then sets ClXxj and IsSel on materials, and the OK
 * button passes selected rows to SaveXxj.
 */
using Caliburn.Micro;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;
using Beldedor.CLPrice.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ActiproSoftware.Windows.Extensions;
using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.CellFactories;
using Microsoft.Win32;


namespace FennoRia.ViewModels
{
    /// <summary>
    /// frmGetClxxjWindow类对应的VM
    /// </summary>
    public class frmGetClxxjViewModel:ModelBase
    {
        /// <summary>
        /// 0含税价，1除税价
        /// </summary>
        private string m_intJsff = string.Empty;
        /// <summary>
        /// The window this view model serves; every handler reads or writes its controls through
        /// this reference, so it must be set before any other member runs.
        /// </summary>
        private BeldeDor.WPF.ZaoJia.Views.frmGetClxxj m_priceInfoView;//窗体类
        /// <summary>
        /// 年份列表
        /// </summary>
        public List<string> ListYear = new List<string>();
        /// <summary>
        /// 地市列表
        /// </summary>
        public List<Beldedor.CLPrice.Model.CL_AreaCodeModel> ListArea = new List<Beldedor.CLPrice.Model.CL_AreaCodeModel>();
        /// <summary>
        /// 地区年度或季度集合
        /// </summary>
        public List<CL_PricePeriodModel> ListYearOrQs = new List<CL_PricePeriodModel>();
        /// <summary>
        /// 材料结合
        /// </summary>
        private ObservableCollection<StrcutRcjHz> _ListCl;
        /// <summary>
        /// 材料结合
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListCl
        {
            get { return _ListCl; }
            set
            {
                // Assigning the same instance again raises no change notification.
                if (_ListCl != value)
                {
                    _ListCl = value;
                    OnPropertyChanged("ListCl");
                }
            }
        }
        /// <summary>
        /// 指导价信息列表
        /// </summary>
        private ObservableCollection<CL_PriceModel> _guidePriceInfoTreeModelList;
        /// <summary>
        /// 指导价信息列表
        /// </summary>
        public ObservableCollection<CL_PriceModel> GuidePriceInfoTreeModelList
        {
            get { return _guidePriceInfoTreeModelList; }
            set
            {
                {
                    // Unlike ListCl, this setter raises the notification on every assignment, even
                    // for the same instance.
                    _guidePriceInfoTreeModelList = value;
                    OnPropertyChanged("GuidePriceInfoTreeModelList");
                }
            }
        }

        /// <summary>
        /// 指导价明细列表
        /// </summary>
        private ObservableCollection<CL_PriceModel> _guidePriceInfoModelList;
        /// <summary>
        /// 指导价明细列表
        /// </summary>
        public ObservableCollection<CL_PriceModel> ClXxjMxList
        {
            get { return _guidePriceInfoModelList; }
            set
            {
                {
                    // Search and download replace this collection rather than edit it, so the
                    // notification is how anything bound to ClXxjMxList sees the new instance.
                    _guidePriceInfoModelList = value;
                    OnPropertyChanged("ClXxjMxList");
                }
            }
        }
        /// <summary>
        /// 指导价明细列表
        /// </summary>
        private List<CL_PriceModel> _ClXxjMxList_All;
        /// <summary>
        /// 指导价明细列表
        /// </summary>
        public List<CL_PriceModel> ClXxjMxList_All
        {
            // Master copy of every downloaded or file-loaded price row; searches filter from it
            // into ClXxjMxList, and auto-match reads it. Its setter raises no notification.
            get { return _ClXxjMxList_All; }
            set
            {
                _ClXxjMxList_All = value;
            }
        }
        /// <summary>
        /// Setup order matters: events are hooked, collections created, grids formatted, ListCl
        /// filled, then ReadPriceLibrary fills the area and year combos that WindowLoaded later
        /// reads.
        /// </summary>
        public frmGetClxxjViewModel(BeldeDor.WPF.ZaoJia.Views.frmGetClxxj _priceInfoView)
        {
            m_priceInfoView = _priceInfoView;
            // When the window has loaded, ReadPriceDatas(0) fills the period list for the province
            // and year chosen during construction.
            this.m_priceInfoView.Loaded += WindowLoaded;
            this.m_priceInfoView.fgFLTree.SelectionChanged += FlTreeSelectionChanged;
            this.m_priceInfoView.fgGCCL.SelectionChanged += FgClSelectionChanged;
            this.m_priceInfoView.fgGCCL.DoubleClick += FgClDoubleClick;
            // Enter in either search box runs the same search as the search button.
            m_priceInfoView.txtCLBM.PreviewKeyDown += Qe_PreviewKeyDown;
            m_priceInfoView.txtCLMC.PreviewKeyDown += Qe_PreviewKeyDown;
            // The collections are created before any handler can fire, because Clear, Count and
            // AddRange are later called on them without null checks.
            GuidePriceInfoTreeModelList = new ObservableCollection<CL_PriceModel>();
            ClXxjMxList = new ObservableCollection<CL_PriceModel>();
            ClXxjMxList_All = new List<CL_PriceModel>();
            m_priceInfoView.fgFLTree.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            m_priceInfoView.fgCL.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);//设置结果部分
            // fgCL shows row numbers through ShowNumCellFactory; fgGCCL uses ClXxjCellFactory for
            // the material grid.
            m_priceInfoView.fgCL.CellFactory = new ShowNumCellFactory();
          
            m_priceInfoView.fgGCCL.CellFactory = new ClXxjCellFactory();
            m_priceInfoView.fgGCCL.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            this.m_priceInfoView.fgFLTree.HeadersVisibility = C1.WPF.FlexGrid.HeadersVisibility.None;

            ListCl = new ObservableCollection<StrcutRcjHz>();
            // The tax method comes from the first project in gGcList, defaulting to "1".
            // fgCL_DbClick and MatchXxj compare it with the bhs enum value to decide whether to
            // use untaxed or taxed prices.
            m_intJsff = m_priceInfoView.m_xmpro.gGcList[0].GetValue("计税方式", "1");
            if (m_priceInfoView.m_intLx == 1)
            {
                m_priceInfoView.fgGCCL.Columns["clxxj"].Header = m_intJsff == ((int)EnumJSFF.bhs).GetHashCode().ToString() ? "定额含税基价" : "定额不含税基价";
                // For type 1, candidate materials are summary entries with RcjLb 2, nonzero Sl,
                // and neither IsZg nor IsJg, sorted by RcjhzListSort. Each is wrapped unselected
                // with ClXxj 0, so nothing counts as chosen until a price is assigned.
                foreach (var v in BeldeDor.WPF.ZaoJia.GcDatas.GcDataInitial.RcjhzListSort(m_priceInfoView.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.Where(fz => fz.RcjLb == 2 && fz.Sl != 0 && fz.IsZg == false && fz.IsJg == false).ToList(), 2))
                {
                    StrcutRcjHz rcj = new StrcutRcjHz();
                    rcj.RcjHz = v;
                    rcj.IsSel = false;
                    rcj.ClXxj = 0m;
                    ListCl.Add(rcj);
                }
            }
            else if (m_priceInfoView.m_intLx == 2)
            {
                m_priceInfoView.fgGCCL.Columns["clxxj"].Header = m_intJsff == ((int)EnumJSFF.bhs).GetHashCode().ToString() ? "定额含税基价" : "定额不含税基价";
                // For type 2, the materials come from the window's own ListCl; a null list leaves
                // ListCl empty.
                if (m_priceInfoView.ListCl != null)
                {
                    foreach (var v in m_priceInfoView.ListCl.Select(fz => fz))
                    {
                        StrcutRcjHz rcj = new StrcutRcjHz();
                        rcj.RcjHz = v.RcjHz;
                        rcj.IsSel = false;
                        rcj.ClXxj = 0m;
                        ListCl.Add(rcj);
                    }
                }
            }



            ReadPriceLibrary();
            // Raises txtTs one level above fgCL so the empty-result hint from ShowTs is drawn over
            // the grid.
            Canvas.SetZIndex(m_priceInfoView.txtTs, Canvas.GetZIndex(m_priceInfoView.fgCL) + 1);
        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        private void WindowLoaded(object a, RoutedEventArgs b)
        {
            ReadPriceDatas(0);
        }
        /// <summary>
        /// 左边树点击
        /// </summary>
        private void FlTreeSelectionChanged(object a, CellRangeEventArgs b)
        {
            // Passing false makes DataTo_ClxxjMx locate the tree row's name in the full list
            // instead of filtering by the text boxes.
            DataTo_ClxxjMx(false);
        }

        /// <summary>
        /// 显示双击
        /// </summary>
        private void FgClDoubleClick(object a, MouseButtonEventArgs b)
        {

        }
        /// <summary>
        /// 材料选择变化
        /// </summary>
        private void FgClSelectionChanged(object a, CellRangeEventArgs b)
        {
            var fg = a as C1FlexGrid;
            // Does nothing without a selected row, or when ChkSx is unchecked, so picking a
            // material only triggers a search while that box is ticked.
            if (fg.Selection.Row < 0) return;
            if (m_priceInfoView.ChkSx.IsChecked == false)
            {
                return;
            }

            StrcutRcjHz model = fg.Rows[fg.Selection.Row].DataItem as StrcutRcjHz;

            m_priceInfoView.txtCLBM.Text = "";
            // The code filter is cleared and the name filter takes the text before the first space
            // of the material name. For example, "A B" searches for "A".
            m_priceInfoView.txtCLMC.Text = model.RcjHz.Mc.Split(' ')[0];
            btnSelect_Click();
        }

        private void Qe_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Return triggers the search; other keys pass through untouched.
            if (e.Key == Key.Return)
            {
                btnSelect_Click();
            }
        }

        //读取指导价
        private void ReadPriceDatas(int num = 0)
        {
            // num 0 refreshes the period list for the selected city and year. Any other value
            // first reloads the cities of the selected province through ReadAreaAreYears, then
            // recurses with num 0.
            if (num == 0)
            {
                //检查菜单
                if (m_priceInfoView.ddlArea.SelectedValue == null
                    || m_priceInfoView.ddlYear.SelectedValue == null)
                    return;

                //判断地市是否有值
                if (ListArea.Any())
                {
                    // The period items are cleared first, so if the city is not found or has no
                    // periods, the combo stays empty rather than showing the previous city's
                    // periods.
                    m_priceInfoView.ddlZDJQ.ItemsSource = null;
                    var areaModel = ListArea.FirstOrDefault(a => a.AreaName == m_priceInfoView.ddlArea.SelectedValue.ToString());
                    if (areaModel != null)
                    {
                        //地市季度集合
                        ListYearOrQs = BeldeDorAPI.Get_CLPrice_PeriodList(m_priceInfoView.ddlYear.SelectedValue.ToString(), areaModel.AreaGuid).OrderBy(h => h.SortSQ).Distinct().ToList();
                        // The API result, ordered by SortSQ, is cached in ListYearOrQs. Only
                        // periods whose YearFlag equals the selected year are offered, and the
                        // first title becomes the combo text.
                        if (ListYearOrQs.Any())
                        {
                            m_priceInfoView.ddlZDJQ.ItemsSource = ListYearOrQs.Where(h => h.YearFlag == m_priceInfoView.ddlYear.SelectedValue.ToString()).OrderBy(h => h.SortSQ).ToList();

                            //读取当前年份的范围
                            List<string> listQ = ListYearOrQs.Where(h => h.YearFlag == m_priceInfoView.ddlYear.SelectedValue.ToString()).OrderBy(h => h.SortSQ).Select(h => h.Title).ToList();
                            if (listQ.Any())
                            {
                                m_priceInfoView.ddlZDJQ.Text = listQ[0];
                            }
                        }
                    }
                }
            }
            else
            {
                if (m_priceInfoView.ddlProvince.SelectedValue == null)
                    return;
                // The province branch calls ReadPriceDatas() again with the default 0, so cities
                // and periods are refreshed together.
                ReadAreaAreYears(m_priceInfoView.ddlProvince.SelectedValue.ToString());
                ReadPriceDatas();
            }
        }
        /// <summary>
        /// 搜索窗体
        /// </summary>
        public void btnSelect_Click()
        {
            DataTo_ClxxjMx(true);
        }
        /// <summary>
        /// 确定下载
        /// </summary>
        public void btnDown_Click()
        {
            // A period must be selected, and its value must be a non-empty string, before anything
            // is cleared or downloaded.
            if (m_priceInfoView.ddlZDJQ.SelectedValue == null)
            {
                MessageBox.Show("请先选择要下载的地市价格!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            string strPeriod = m_priceInfoView.ddlZDJQ.SelectedValue.ToString();
            if (string.IsNullOrEmpty(strPeriod))
            {
                MessageBox.Show("请先选择要下载的地市价格!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            try
            {
                // The wait cursor and splasher are reset in finally, so they are also cleared
                // after an exception; ExitSplasher is also called before the completion message.
                m_priceInfoView.Cursor = Cursors.Wait;
                BeldeDor.WPF.ZaoJia.WaitingDlg.InitSplasher("正在下载...", 10.0, true);
                ClXxjMxList.Clear();

                GuidePriceInfoTreeModelList.Clear();
                // The tree always starts with a fixed "全部定额子目" row with SortSQ 1. After it come
                // the downloaded rows whose recordType is "指导价子目", re-tagged with SortSQ 2.
                GuidePriceInfoTreeModelList.Add(new CL_PriceModel() { CLMC = "全部定额子目", SortSQ = 1 });
                var perioModel = m_priceInfoView.ddlZDJQ.SelectedItem as CL_PricePeriodModel;
                if (perioModel != null)
                {
                    //获取该年份该季度的指导价信息
                    ClXxjMxList = BeldeDorAPI.Get_CLPriceList(perioModel.PeriodGuid).ToObservableCollection();
                    // ClXxjMxList_All is a separate list holding the same row objects as
                    // ClXxjMxList, so the blank-value normalization below shows in both.
                    ClXxjMxList_All = ClXxjMxList.ToList();
                    foreach (var item in ClXxjMxList_All.Where(item => String.IsNullOrEmpty(item.CLBM) || String.IsNullOrEmpty(item.CLMC)
                                                                       || String.IsNullOrEmpty(item.Unit)))
                    {
                        // Null codes, names and units become empty strings, so the Contains and
                        // Trim calls in DataTo_ClxxjMx and MatchXxj do not meet null. MatchXxj
                        // checks GGXH separately.
                        if (string.IsNullOrEmpty(item.CLBM)) item.CLBM = "";
                        if (string.IsNullOrEmpty(item.CLMC)) item.CLMC = "";
                        if (string.IsNullOrEmpty(item.Unit)) item.Unit = "";
                    }

                    var listInfoModels = ClXxjMxList.Where(item =>
                        item.recordType == "指导价子目").ToObservableCollection();
                    foreach (var item in listInfoModels)
                    {
                        item.SortSQ = 2;
                    }

                    GuidePriceInfoTreeModelList.AddRange(listInfoModels);
                }

                //第一行设为选中
                if (GuidePriceInfoTreeModelList.Count > 0)
                {
                    // Selecting the first tree row fires FlTreeSelectionChanged, which runs
                    // DataTo_ClxxjMx(false) on the new data.
                    m_priceInfoView.fgFLTree.Select(0, 0);
                }

                ShowTs(true);
                BeldeDor.WPF.ZaoJia.WaitingDlg.ExitSplasher();

                BeldeDor.WPF.ZaoJia.ExpMessageBox.Show(m_priceInfoView, "下载指导价信息数据完成!", "提示", MessageBoxButton.OK, MessageBoxImage.Information, true);
            }
            catch (Exception ex)
            {
                // Only a fixed label goes to the log; the exception text appears in the message
                // shown to the user.
                GlobalZaoJia.WriteLog("指导价明细下载");
                BeldeDor.WPF.ZaoJia.ExpMessageBox.Show(m_priceInfoView, "读取指导价信息数据出错:" + ex.Message + "详细信息请查看LOG文件!", "提示", MessageBoxButton.OK, MessageBoxImage.Information, true);
            }
            finally
            {
                m_priceInfoView.Cursor = null;
                BeldeDor.WPF.ZaoJia.WaitingDlg.ExitSplasher();
            }
        }
        /// <summary>
        /// 切换下年份变化
        /// </summary>
        public void ddlYear_SelectionChanged()
        {
            ReadPriceDatas();
        }
        /// <summary>
        /// 切换地市变化
        /// </summary>
        public void ddlProvince_SelectionChanged()
        {
            ReadPriceDatas(1);
        }

        /// <summary>
        /// 显示双击行事件
        /// </summary>
        public void fgCL_DbClick()
        {
            // Needs a selected row in both the price grid and the material grid; otherwise nothing
            // changes.
            var selrow = m_priceInfoView.fgCL.Selection.Row;
            if (selrow < 0) return;
            if (m_priceInfoView.fgGCCL.Selection.Row < 0) return;
            CL_PriceModel gpriceItem = m_priceInfoView.fgCL.Rows[selrow].DataItem as CL_PriceModel;
            StrcutRcjHz selItem = m_priceInfoView.fgGCCL.Rows[m_priceInfoView.fgGCCL.Selection.Row].DataItem as StrcutRcjHz;
            // For the bhs method, a nonzero untaxed price is converted to the material's unit.
            // Otherwise a taxed price is converted with HardwareInfo.GetXxj and adjusted by
            // GetRcjXxjAboutYgz. Other methods use the converted taxed price. With no usable
            // price, ClXxj keeps its old value.
            if (m_intJsff == ((int)EnumJSFF.bhs).GetHashCode().ToString())
            {
                if (gpriceItem.UnTaxPrice.HasValue && gpriceItem.UnTaxPrice.Value != 0)
                {
                    selItem.ClXxj = GcFuctionHelper.ConvertPriceToUnit(gpriceItem.Unit, selItem.RcjHz.Dw, gpriceItem.UnTaxPrice.Value);
                }
                else
                {
                    if (gpriceItem.TaxPrice.HasValue)
                        selItem.ClXxj = GcDataArrange.GetRcjXxjAboutYgz(m_priceInfoView.m_xmpro, selItem.RcjHz,
                            HardwareInfo.GetXxj(gpriceItem.Unit, selItem.RcjHz.Dw, gpriceItem.TaxPrice.Value));
                }
            }
            else
            {
                if (gpriceItem.TaxPrice.HasValue)
                    selItem.ClXxj = GcFuctionHelper.ConvertPriceToUnit(gpriceItem.Unit, selItem.RcjHz.Dw, gpriceItem.TaxPrice.Value);
            }

            // The code, guid and selected flag are set even when no price was assigned. SaveXxj
            // still skips a row whose ClXxj is 0.
            selItem.CustomBm = gpriceItem.CLBM;
            selItem.ClGuid = gpriceItem.CLGuid;
            selItem.IsSel = true;


        }

        /// <summary>
        /// 选择Xxj文件
        /// </summary>
        public void SelXxjFile()
        {
            // Only one .xj file can be picked. An empty FileName after the dialog means it was
            // cancelled, and the lists are left as they were.
            OpenFileDialog open = new OpenFileDialog();
            open.FileName = "";
            open.Filter = "指导价文件(*.xj)|*.xj";
            open.FilterIndex = 1;
            //允许选择多个文件
            open.Multiselect = false;
            open.RestoreDirectory = true;
            //打开选择文件的窗口
            open.ShowDialog();
            if (open.FileName == "") return;
            string strFileName = open.FileName;

            //读取文件值
            ReadLocalTmp(strFileName);
        }

        /// <summary>
        /// 读取临时文件并赋值给列表
        /// </summary>
        private void ReadLocalTmp(string strFileName)
        {
            try
            {
                // All three lists are cleared before reading, so a file that fails to load or
                // lacks either part leaves them empty.
                ClXxjMxList.Clear();
                ClXxjMxList_All.Clear();
                GuidePriceInfoTreeModelList.Clear();
                // The file holds a Hashtable with a "cl" list of materials and a "detail" list of
                // prices keyed by CLGuid.
                Hashtable hash = BeldeDor.WPF.ZaoJia.Common.Helpers.SaveOpenManager.LoadObjZipNoEncrypt(strFileName) as Hashtable;
                List<CL_AreaYearBasicCLModel> listCL = new List<CL_AreaYearBasicCLModel>();
                List<CL_PricePeriodDetailModel> listDetail = new List<CL_PricePeriodDetailModel>();
                listCL = (List<CL_AreaYearBasicCLModel>)hash["cl"];
                listDetail = (List<CL_PricePeriodDetailModel>)hash["detail"];
                if (listCL == null || listDetail == null)
                    return;
                foreach (var itemcl in listCL)
                {
                    CL_PriceModel m = new CL_PriceModel();
                    // Each material takes the first detail row with the same CLGuid. Materials
                    // without one are skipped, so the result has at most as many rows as "cl".
                    var gprice = listDetail.FirstOrDefault(h => h.CLGuid == itemcl.CLGuid);
                    if (gprice == null) continue;
                    m.CLMC = itemcl.CLName;
                    m.GGXH = itemcl.GGXH;
                    m.Unit = itemcl.Unit;
                    m.TaxPrice = gprice.GuidePrice;
                    m.UnTaxPrice = gprice.UnTaxPrice;
                    // The same object goes into both lists, so the normalization below applies to
                    // both. CLBM is not read from the file, so codes end up empty unless the model
                    // sets one.
                    ClXxjMxList.Add(m);
                    ClXxjMxList_All.Add(m);
                    if (string.IsNullOrEmpty(m.CLBM)) m.CLBM = "";
                    if (string.IsNullOrEmpty(m.CLMC)) m.CLMC = "";
                    if (string.IsNullOrEmpty(m.GGXH)) m.GGXH = "";
                    if (string.IsNullOrEmpty(m.Unit)) m.Unit = "";
                }
                ShowTs(true);
            }
            catch (Exception e)
            {
                // A failed read is only logged with a fixed label; the user sees no message.
                GlobalZaoJia.WriteLog("打开指导价文件");
            }
        }

        /// <summary>
        /// 搜索显示
        /// </summary>
        private void DataTo_ClxxjMx(bool sel = false)
        {
            if (sel)
            {
                // Keeps rows whose name contains the name box text and whose code contains the
                // code box text. With both boxes empty, every row matches.
                ClXxjMxList = ClXxjMxList_All.Where(h => h.CLMC.Contains(m_priceInfoView.txtCLMC.Text) && h.CLBM.Contains(m_priceInfoView.txtCLBM.Text)).ToObservableCollection();
                ShowTs();
            }
            else
            {
                // Does nothing without a selected tree row.
                if (m_priceInfoView.fgFLTree.Selection.Row < 0) return;
                CL_PriceModel showTreeMode = m_priceInfoView.fgFLTree.Rows[m_priceInfoView.fgFLTree.Selection.Row].DataItem as CL_PriceModel;
                if (showTreeMode != null)
                {
                    // If a search had filtered the shown list, it is first restored to the full
                    // list. The count comparison is what detects the filter.
                    if (ClXxjMxList.Count != ClXxjMxList_All.Count)
                        ClXxjMxList = ClXxjMxList_All.ToObservableCollection();
                    // Finds the first price row whose CLMC equals the tree row's name. If none
                    // matches, only the list restore and hint reset take place.
                    var gpriceItem = ClXxjMxList.FirstOrDefault(h => h.CLMC == showTreeMode.CLMC);
                    //选中
                    if (gpriceItem != null)
                    {
                        // The grid is first selected at index Count, then at the matching row's
                        // index. Both use the current selection column and bring the grid into
                        // view.
                        m_priceInfoView.fgCL.Select(ClXxjMxList.Count, m_priceInfoView.fgCL.Selection.Column);
                        ((FrameworkElement)m_priceInfoView.fgCL).BringIntoView();
                        int iselindex = ClXxjMxList.IndexOf(gpriceItem);
                        m_priceInfoView.fgCL.Select(iselindex, m_priceInfoView.fgCL.Selection.Column);
                        ((FrameworkElement)m_priceInfoView.fgCL).BringIntoView();
                    }

                    ShowTs(true);
                }
            }
        }
        /// <summary>
        /// 保存指导单价
        /// </summary>
        public void BtnOk_Click()
        {
            try
            {
                List<StrcutRcjHz> listMx = new List<StrcutRcjHz>();
                // Only materials flagged IsSel are saved. With none, the user is prompted and the
                // method returns before Close, so the window stays open.
                listMx = ListCl.Where(h => h.IsSel).ToList();
                if (listMx.Count == 0)
                {
                   System.Windows.MessageBox.Show("请先选择相对应的材料!", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return;
                }

                // After a successful save or a caught error, the window closes.
                SaveXxj(listMx, m_priceInfoView.m_intLx, m_priceInfoView.gongchengView, m_priceInfoView.m_xmpro, m_priceInfoView.m_dwgc);
                System.Windows.MessageBox.Show("保存单位工程基价信息完成!", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("保存单位工程基价信息出错:" + ex.Message + "详细信息请查看LOG文件!", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }

            m_priceInfoView.Close();
        }
        /// <summary>
        /// 保存选中材料的信息价: type 1 writes the unit project of gongchengView as one undo step, other types write
        /// dwgc of xmpro.
        /// </summary>
        internal static void SaveXxj(List<StrcutRcjHz> listMx, int intLx, ucGongChengView gongchengView, XmProject_Data xmpro, ZaoJia_Property dwgc)
        {
            // For type 1, one undo record covers all changes. It is built on the listed fields,
            // seeded with the first RcjLb 2 entry with nonzero Sl and the current tree selection.
            if (intLx == 1)
            {
                UndoRedoRcjHz undoRedoRcjHz = new UndoRedoRcjHz();
                List<string> liFieldName = new List<string>();
                liFieldName.Add("init_clxxjbhs");
                liFieldName.Add("init_clxxjbhsye");
                liFieldName.Add("clxxjbhs");
                liFieldName.Add("clxxjbx");
                liFieldName.Add("ts");
                liFieldName.Add("xgjg");
                liFieldName.Add("price_mc");
                undoRedoRcjHz = new UndoRedoRcjHz(ObjType.gcRcjHz, gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(fz => fz.RcjLb == 2 && fz.Sl != 0), false, liFieldName, Operate.Update, gongchengView.vm.rcjhz.vm.RcjTreeSel);
                foreach (var v in listMx)
                {
                    // Rows with ClXxj 0 are skipped even when selected, so an unpriced selection
                    // never overwrites Xxj.
                    if (v.ClXxj != 0)
                    {
                        // The material is added to the undo record before its Xxj changes, so the
                        // record holds the old value; SaveNewState after the loop records the new
                        // ones.
                        undoRedoRcjHz.AddData(ObjType.gcRcjHz, v.RcjHz, false, liFieldName, Operate.Update);
                        v.RcjHz.Xxj = v.ClXxj;
                        GcDataArrange.UpdateRcjXxj(gongchengView.vm.xmProject_Data, gongchengView.vm.Dwgc_property, v.RcjHz);
                        gongchengView.vm.rcjhz.vm.SetRowColor(v.RcjHz);

                    }
                }

                // Marks the unit project for recalculation. The undo record is then saved and
                // inserted under Rcj_XgJg, so the whole batch is undone as one step.
                gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                undoRedoRcjHz.SaveNewState();
                gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedoRcjHz, OptionName.Rcj_XgJg, "");

            }
            else
            {

                // Other types write through the given xmpro and dwgc with no undo record and no
                // row recoloring.
                foreach (var v in listMx)
                {
                    if (v.ClXxj != 0)
                    {
                        v.RcjHz.Xxj = v.ClXxj;
                        GcDataArrange.UpdateRcjXxj(xmpro, dwgc, v.RcjHz);
                    }
                }

            }
        }
        public void BtnClose_Click()
        {
            m_priceInfoView.Close();
        }

        /// <summary>
        /// 自动匹配
        /// </summary>
        public void BtnZDPP()
        {

            // Returns silently when no prices have been downloaded or loaded.
            if (!ClXxjMxList_All.Any())
            {
                return;
            }

            bool bh = m_priceInfoView.chk_bh.IsChecked == true;
            bool mc = m_priceInfoView.chk_mc.IsChecked == true;
            bool dw = m_priceInfoView.chk_dw.IsChecked == true;
            // At least one of code, name or unit must be ticked.
            if (bh == false && mc == false && dw == false)
            {
               System.Windows.MessageBox.Show("请至少选择一个条件进行匹配!", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }

            MatchXxj(ClXxjMxList_All, ListCl, bh, mc, dw, m_intJsff, m_priceInfoView.m_xmpro);
            // Redraws fgGCCL because MatchXxj changed ClXxj and IsSel on the items in place.
            m_priceInfoView.fgGCCL.Invalidate();
            System.Windows.MessageBox.Show("自动匹配指导价完成!", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }

        /// <summary>
        /// 按编码、名称、单位匹配价格: each material that a price row matches takes its price, converted to the
        /// material's unit and, for jsff 不含税 (bhs), its untaxed price where the row gives one, and is selected.
        /// </summary>
        internal static void MatchXxj(List<CL_PriceModel> prices, IEnumerable<StrcutRcjHz> listCl, bool bh, bool mc, bool dw, string jsff, XmProject_Data xmpro)
        {
            // Price rows are processed in list order. A material matched by several rows keeps the
            // price of the last one.
            for (int i = 0; i < prices.Count; i++)
            {
                CL_PriceModel rowtemp = prices[i];
                List<StrcutRcjHz> listTemp = new List<StrcutRcjHz>();
                if (bh)
                {
                    // Matching by code compares trimmed codes. Without it, every material is a
                    // candidate for the name and unit filters.
                    listTemp = listCl.Where(h => h.RcjHz.Bh.Trim() == rowtemp.CLBM.Trim()).ToList();
                }
                else
                {
                    listTemp = listCl.ToList();
                }

                if (mc)
                {
                    // The material name must equal the trimmed CLMC, followed by "-" and GGXH when
                    // GGXH is not empty. For example, CLMC "A" with GGXH "B" matches only "A-B".
                    listTemp = listTemp.Where(h => h.RcjHz.Mc.Trim() == (rowtemp.CLMC.Trim() + (string.IsNullOrEmpty(rowtemp.GGXH)?"": "-" + rowtemp.GGXH.Trim()))).ToList();
                }
                if (dw)
                {
                    // Units must match after trimming.
                    listTemp = listTemp.Where(h => h.RcjHz.Dw.Trim() == rowtemp.Unit.Trim()).ToList();
                }

                foreach (var item in listTemp)
                {
                    // Uses the same rule as fgCL_DbClick, except that the taxed fallback is
                    // converted with ConvertPriceToUnit before GetRcjXxjAboutYgz.
                    if (jsff == ((int)EnumJSFF.bhs).GetHashCode().ToString())
                    {
                        if (rowtemp.UnTaxPrice.HasValue && rowtemp.UnTaxPrice.Value != 0)//要取除税的值
                        {
                            item.ClXxj = GcFuctionHelper.ConvertPriceToUnit(rowtemp.Unit, item.RcjHz.Dw, rowtemp.UnTaxPrice.Value);
                        }
                        else
                        {
                            if (rowtemp.TaxPrice.HasValue)
                                item.ClXxj = GcDataArrange.GetRcjXxjAboutYgz(xmpro, item.RcjHz, GcFuctionHelper.ConvertPriceToUnit(rowtemp.Unit, item.RcjHz.Dw, rowtemp.TaxPrice.Value));
                        }
                    }
                    else
                    {
                        if (rowtemp.TaxPrice.HasValue)
                            item.ClXxj = GcFuctionHelper.ConvertPriceToUnit(rowtemp.Unit, item.RcjHz.Dw, rowtemp.TaxPrice.Value);
                    }

                    // Every matched material is selected, even if no price could be assigned;
                    // SaveXxj still skips a ClXxj of 0.
                    item.IsSel = true;
                }

            }
        }

        /// <summary>
        /// 读取价格库
        /// </summary>
        private void ReadPriceLibrary()
        {
            try
            {
                //读取地址
                BeldeDorAPI.m_strWebAPIUrl = "";
                {
                    // When App._keyNumList is empty, or GetWebData returns an empty string, the
                    // download button is disabled. A message is shown and loading stops, so the
                    // combos stay unfilled.
                    if (!BeldeDor.WPF.ZaoJia.App._keyNumList.Any())
                    {
                        m_priceInfoView.btnDown.IsEnabled = false;
                        MessageBox.Show("您的加密锁不支持检索定额,需要联系握奇更新政策!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    else
                    {
                        //取请求
                        if (BeldeDor.WPF.ZaoJia.App.GetWebData(BeldeDorAPI.m_strWebAPIUrl) == "")
                        {
                            m_priceInfoView.btnDown.IsEnabled = false;
                            MessageBox.Show("您尚未支付广联达维护费,握奇多消息服务平台未提供相应服务!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }



                }


                //从网络读取地市和年份
                ListArea = BeldeDorAPI.Get_CLPrice_AreaList();

                //获取年份
                ListYear = BeldeDorAPI.GetYearList();

                // The year combo defaults to the first year returned.
                m_priceInfoView.ddlYear.ItemsSource = ListYear;
                if (ListYear.Any())
                {
                    m_priceInfoView.ddlYear.Text = ListYear[0];
                }


                // Provinces are the area entries with a two-character AreaCode.
                if (ListArea.Any())
                {
                    //省份列表
                    List<string> listPro = ListArea.Where(h => h.AreaCode.Length == 2).Select(h => h.AreaName).Distinct().ToList();
                    m_priceInfoView.ddlProvince.ItemsSource = listPro;
                    if (listPro.Any())
                    {
                        // The first province is shown by default. It is replaced by the first one
                        // whose name contains DirHelper.Area, if any.
                        m_priceInfoView.ddlProvince.Text = listPro[0];
                        //判断本省id
                        string currentPro = listPro.FirstOrDefault(h => h.Contains(DirHelper.Area));
                        if (currentPro != null)
                        {
                            m_priceInfoView.ddlProvince.Text = currentPro;
                        }

                        ReadAreaAreYears(m_priceInfoView.ddlProvince.Text);

                    }
                }
                else
                {
                    // With no areas, the user is asked what to do. Any answer other than No,
                    // combined with IntSoft 1, opens m_strWebAPIUrl; a failure to start the
                    // browser is only logged.
                    var resultupdate = MessageBox.Show(@"暂时无法连接到升级服务器及广联达综合服务平台，请检查网络设置！
点击是按钮修改当前操作失败对应的URL设置；
点击否按钮直接关闭当前窗口。", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);

                    bool isU = resultupdate != MessageBoxResult.No;
                    if (GlobalZaoJia.gSet.Version.IntSoft == 1 && isU)
                    {
                        try
                        {
                            System.Diagnostics.Process.Start(BeldeDorAPI.m_strWebAPIUrl);
                        }
                        catch (Exception ex)
                        {
                            GlobalZaoJia.WriteLog("启动浏览器出错:" + ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the API calls or UI updates shows the same connection message
                // without logging it.
                MessageBox.Show(@"暂时无法连接到升级服务器及广联达综合服务平台，请检查网络设置！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }

        }

        /// <summary>
        /// 根据省份对应地市和年份
        /// </summary>
        /// <param name="strProvince"></param>
        private void ReadAreaAreYears(string strProvince)
        {
            //根据选择省份匹配 省份名 地市代码前两位
            var firstPro = ListArea.FirstOrDefault(h => h.AreaName == strProvince);

            // If the province name is not in ListArea, the city and period combos are left
            // unchanged.
            if(firstPro!=null)
            {
                m_priceInfoView.ddlProvince.Text = strProvince;
                //如果有地市,则取地市的值,地区代码前两位等于省份代码的
                List<string> listArea = ListArea.Where(h => (h.AreaCode.Length != 2 && h.AreaCode.Left(2) == firstPro.AreaCode)).Select(h=>h.AreaName).Distinct().ToList();
                m_priceInfoView.ddlArea.ItemsSource = listArea;
                if (listArea.Any())
                {
                    m_priceInfoView.ddlArea.Text = listArea[0];
                }
                 
            // The initial periods are read for the first year and the first non-province entry of
            // the whole ListArea, not the city chosen above.
            if (ListArea.Any(h => h.AreaCode.Length != 2))
            {
                //读取一个地市有几个价格
                ListYearOrQs = BeldeDorAPI.Get_CLPrice_PeriodList(ListYear[0], ListArea.Where(h => h.AreaCode.Length != 2).ToList()[0].AreaGuid).OrderBy(h => h.SortSQ).Distinct().ToList();

            }

            if (ListYearOrQs.Any())
            {
                //首次地市价格
                if (ListYear.Any())
                {
                    m_priceInfoView.ddlYear.Text = ListYear[0];
                    // Only periods flagged with the first year are offered, ordered by SortSQ, and
                    // the first title becomes the combo text.
                    List<CL_PricePeriodModel> listPrice = ListYearOrQs.Where(h => h.YearFlag == ListYear[0]).OrderBy(h => h.SortSQ).Distinct().ToList();
                    m_priceInfoView.ddlZDJQ.ItemsSource = listPrice;
                    if (listPrice.Any())
                    {
                        m_priceInfoView.ddlZDJQ.Text = listPrice[0].Title;
                    }
                }
            }
            }
        }

        /// <summary>
        /// 是否显示提示
        /// </summary>
        /// <param name="blnRestore"></param>
        private void ShowTs(bool blnRestore = false)
        {
            // true hides the hint unconditionally. Otherwise the hint is shown only when data
            // exists but fgCL has no visible row.
            if (blnRestore)
            {
                //隐藏提示
                m_priceInfoView.txtTs.Text = "";
                m_priceInfoView.txtTs.Visibility = Visibility.Collapsed;
                return;
            }


            //检测是否有值
            if (ClXxjMxList_All.Count == 0)
                return;
            bool isData = false;
            for (int i = 0; i < m_priceInfoView.fgCL.Rows.Count; i++)
            {
                if (m_priceInfoView.fgCL.Rows[i].Visible)
                {
                    isData = true;
                    break;
                }
            }

            if (!isData)
            {
                //缓缓提示
                m_priceInfoView.txtTs.Text = "没有检索到任何市场价格信息!";
                m_priceInfoView.txtTs.Visibility = Visibility.Visible;
            }
            else
            {
                //写入值
                m_priceInfoView.txtTs.Text = "";
                m_priceInfoView.txtTs.Visibility = Visibility.Collapsed;

            }

        }
        /// <summary>
        /// 切换下隐藏或显示价格明细
        /// </summary>
        public void btnChkSx_Click()
        {
            //判断
            if (m_priceInfoView.ChkSx.IsChecked == true)
            {
                // Checked runs the text-box search; unchecked goes back to tree-based display,
                // which restores the full list if it was filtered.
                DataTo_ClxxjMx(true);
            }
            else
            {
                DataTo_ClxxjMx();
            }
        }
    }
}
