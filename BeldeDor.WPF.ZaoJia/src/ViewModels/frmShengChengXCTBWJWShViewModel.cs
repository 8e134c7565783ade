/*
 * Builds a bid or control-price XML file by pairing units from a tender file with priced units
 * from project files or earlier bid files. The constructor wires the buttons, picks the target
 * extension for the region and mode, fills the priced list from the open project and reloads the
 * tender path kept in the window's static fields; Loaded then asks for missing project info.
 * ReinitZj rolls priced totals into tender header rows by matching UnitProjectCode. BtnCreatTB
 * runs CheckParams and ReinitXmParams, writes the header through CreatProject, adds one DWGC per
 * tender header with units written by BidXmlConverter, adds machine and lock details, then saves
 * and validates the file against its schema.
 */
using ActiproSoftware.Windows.Controls.Docking;
using C1.WPF;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using SysCh = System.Windows.Controls;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 生成投标文件
    /// </summary>
    public class frmShengChengXCTBWJWShViewModel : ModelBase
    {
        //生成投标文件界面
        frmShengChengXCTBWJWSh frmScwstb;

        /// <summary>
        /// Rows read from the tender file: category-2 rows are project headers, each followed by
        /// its category-3 unit rows.
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> _dwgcList;

        /// <summary>
        /// 单位工程列表
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get { return _dwgcList; }
            set
            {
                // The change notice is raised only when a different collection instance is
                // assigned; CheckParams and DelzbDwgc assign a fresh copy from
                // ToObservableCollection to get it, while Clear, Add and Remove rely on the
                // collection's own notices.
                if (_dwgcList != value)
                {
                    _dwgcList = value;
                    OnPropertyChanged("DwgcList");
                }
            }
        }

        /// <summary>
        /// Priced unit rows to bid with; they are paired with tender rows by UnitProjectCode.
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> _tbDwgcList;

        /// <summary>
        /// 投标单位工程列表
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> TbDwgcList
        {
            get { return _tbDwgcList; }
            set
            {
                // Same rule as DwgcList: only a new instance raises the property change, and
                // DeltbDwgc and the loaders change this list in place.
                if (_tbDwgcList != value)
                {
                    _tbDwgcList = value;
                    OnPropertyChanged("TbDwgcList");
                }
            }
        }

        /// <summary>
        /// One dialog instance is reused by every SelZbFile call, so its FileName is cleared there
        /// before each use.
        /// </summary>
        OpenFileDialog m_ofdGc;

        SaveFileDialog m_sfdTb;

        /// <summary>
        /// 最近选择文件所属文件夹
        /// </summary>
        private string m_strSelFolderPath;

        /// <summary>
        /// 地区
        /// </summary>
        private string m_strDiQu;

        /// <summary>
        /// 目标扩展名
        /// </summary>
        private string m_strDqwjExt;

        /// <summary>
        /// 过滤器列表
        /// </summary>
        private List<ZtbFilter> m_lstZtbFilters;

        /// <summary>
        /// 文件过滤器名称组
        /// </summary>
        private string m_strZbWjGlNames;

        #region 外部接口

        /// <summary>
        /// 重载构造函数
        /// </summary>
        public frmShengChengXCTBWJWShViewModel(frmShengChengXCTBWJWSh _frmscwstb, string _strDiQu)
        {
            // Every field is reset first; m_strDiQu takes the argument just below, and
            // m_lstZtbFilters is filled only after the event handlers are attached.
            m_ofdGc = new OpenFileDialog();
            m_sfdTb = new SaveFileDialog();
            m_strSelFolderPath = string.Empty;
            m_strDiQu = string.Empty;
            m_strDqwjExt = string.Empty;
            m_lstZtbFilters = null;
            m_strZbWjGlNames = string.Empty;

            // The window is kept for the life of this view model, and every handler reads and
            // writes its controls and its XmProject directly.
            frmScwstb = _frmscwstb;
            m_strDiQu = _strDiQu;
            #region events_register

            // Loaded runs after the constructor, so the header-info dialog in ReInitView opens
            // only once the window is shown.
            frmScwstb.Loaded += new RoutedEventHandler(frmScwstb_Loaded);
            // Only the priced-unit grid gets an edit check; the tender grid has no BeginningEdit
            // handler here.
            frmScwstb.dgTb.BeginningEdit += new EventHandler<CellEditEventArgs>(flexData_BeginningEdit);
            // Each handler ignores the sender and event arguments and just calls the matching
            // method.
            frmScwstb.btnSelZb.Click += (s, e) => SelZbFile();
            frmScwstb.btnSelFile.Click += (s, e) => SelFile();
            frmScwstb.menudeletezb.Click += (s, e) => DelzbDwgc();
            frmScwstb.menudeletetb.Click += (s, e) => DeltbDwgc();
            // Double-clicking a tender row copies its unit name onto the row selected in the
            // priced grid (see ZbDbClick).
            frmScwstb.dgZb.MouseDoubleClick += (s, e) => ZbDbClick();
            frmScwstb.btnCreat.Click += (s, e) => BtnCreatTB();
            frmScwstb.btnClose.Click += (s, e) => BtnClose();
            #endregion

            // Filters must be loaded before ReDefineFileNameFilter, which looks up the entry for
            // this region.
            m_lstZtbFilters = GcFuctionHelper.GetZtbFilters();
            // m_bolKzj selects control-price mode; besides these labels it decides the extension,
            // the header element and fields written, the save-dialog name and the final message.
            if (frmScwstb.m_bolKzj)
            {
                frmScwstb.Lblzb.Text = "招标文件";
                frmScwstb.txtCreat.Text = "生成控制价";
                frmScwstb.GroupBoxtb.Header = "控制价单位工程";
                frmScwstb.ApplicationName = "生成" + m_strDiQu + "控制价文件";
            }
            else
            {
                frmScwstb.txtCreat.Text = "生成投标文件";
                frmScwstb.GroupBoxtb.Header = "投标单位工程";
                frmScwstb.ApplicationName = "生成" + m_strDiQu + "投标文件";
            }
            // Both grids select whole row ranges, which DelzbDwgc and DeltbDwgc read through
            // SelectedItems to delete several rows at once.
            frmScwstb.dgZb.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            frmScwstb.dgTb.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            frmScwstb.dgZb.CellFactory = new ZtbToolTipCellFactory();
            frmScwstb.dgTb.CellFactory = new ZtbToolTipCellFactory();
            // The collections must exist before LoadDwGc and LoadZaoJiaGc run, because both clear
            // them before filling.
            DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            TbDwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            //初始化投标扩展名过滤器
            ReDefineFileNameFilter();
            //加载当前项目的单位工程
            LoadDwGc();
            //初始化加载已有的招标文件
            LoadZaoJiaGc(frmShengChengXCTBWJWSh.m_strZbTempPath, frmShengChengXCTBWJWSh.m_strZbPath, true);
        }

        /// <summary>
        /// 重置投标扩展名过滤器
        /// </summary>
        private string ReDefineFileNameFilter()
        {
            // Picks the region's entry by keyword; control-price mode takes its control-price
            // extension, otherwise its bid extension.
            var filter = m_lstZtbFilters.FirstOrDefault(p => p.Keyword == m_strDiQu);
            //初始化文件过滤器
            if (frmScwstb.m_bolKzj)
            {
                // The stored value is used as a bare extension: SelFile compares it with
                // Path.GetExtension, the save dialog builds its pattern as "*" plus the value, and
                // BtnCreatTB and CreatProject test it for format names.
                m_strDqwjExt = filter.KzjFilter;
            }
            else
            {
                m_strDqwjExt = filter.TbFilter;
            }
            return "";
        }



        /// <summary>
        /// 表格单元格开始编辑时触发
        /// </summary>
        private void flexData_BeginningEdit(object sender, CellEditEventArgs e)
        {
            // Attached only to dgTb, so the sender is that grid and its rows carry TbDwgcList
            // items.
            var gcGrid = sender as C1FlexGrid;
            // An index outside the grid returns without setting Cancel, so the edit is left to
            // proceed.
            if (e.Row >= gcGrid.Rows.Count || e.Row < 0)
            {
                //行号无效
                return;
            }
            if (e.Column >= gcGrid.Columns.Count || e.Column < 0)
            {
                //列号无效
                return;
            }
            // Editing is allowed only for rows built by FillDwgcData from a project; rows whose
            // FileType is "name" came from a bid XML and stay read-only, as do rows with no
            // ZaoJia_Property_Xz behind them.
            var gcProp = gcGrid.Rows[e.Row].DataItem as ZaoJia_Property_Xz;
            if (gcProp == null)
            {
                //不是单位工程
                e.Cancel = true;
                return;
            }
            else if (gcProp.FileType.ToLower() == "name")
            {
                //控制价表
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// 窗体初始化
        /// </summary>
        private void frmScwstb_Loaded(object sender, RoutedEventArgs e)
        {
            // Row heights are fitted once the grids are laid out, then the project-info check runs
            // over the shown window.
            frmScwstb.dgZb.AutoSizeRows();
            frmScwstb.dgTb.AutoSizeRows();
            ReInitView();
        }

        #endregion
        #region 功能函数

        #region 公共功能函数

        /// <summary>
        /// 界面初始化
        /// </summary>
        private void ReInitView()
        {
            //基本信息
            frmScwstb.txtxmbh.Text = frmScwstb.XmProject.gGcList[0].GetValue("XmInfo", "Xm-No");
            // Entry 0 of gGcList is read as the project-level record throughout this class; both
            // boxes start from its XmInfo values and may be overwritten by LoadZaoJiaGc or by the
            // user.
            frmScwstb.txtxmmc.Text = frmScwstb.XmProject.gGcList[0].GetValue("XmInfo", "Xm-Name");
            // Keys are attribute names and values the attribute group each is read from; both
            // modes need Cbdwmc and Zlmc, control-price mode adds eight keys from the project-info
            // group, and bid mode five from the gsk_gc_fbfx_zl group.
            Dictionary<string, string> infoDic = new Dictionary<string, string>();
            infoDic.Add("Cbdwmc", AttributeType.gsk_gc_xmxx);
            infoDic.Add("Zlmc", AttributeType.gsk_gc_xmxx);
            if (frmScwstb.m_bolKzj)
            {
                infoDic.Add("Czy", AttributeType.gsk_gc_xmxx);
                infoDic.Add("Czsj", AttributeType.gsk_gc_xmxx);
                infoDic.Add("Bzy", AttributeType.gsk_gc_xmxx);
                infoDic.Add("Bzsj", AttributeType.gsk_gc_xmxx);
                infoDic.Add("Shy", AttributeType.gsk_gc_xmxx);
                infoDic.Add("Shsj", AttributeType.gsk_gc_xmxx);
                infoDic.Add("Gzdw", AttributeType.gsk_gc_xmxx);
                infoDic.Add("Rstz", AttributeType.gsk_gc_xmxx);
            }
            else
            {
                infoDic.Add("Pzy", AttributeType.gsk_gc_fbfx_zl);
                infoDic.Add("Pzsj", AttributeType.gsk_gc_fbfx_zl);
                infoDic.Add("Cbdlx", AttributeType.gsk_gc_fbfx_zl);
                infoDic.Add("Lxrdh", AttributeType.gsk_gc_fbfx_zl);
                infoDic.Add("Gzdw", AttributeType.gsk_gc_fbfx_zl);
            }
            // Keeps only the fields still empty in the active project, so the dialog asks just for
            // what is missing.
            infoDic = infoDic.Where(p => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(p.Value, p.Key))).
                ToDictionary(p => p.Key, p => p.Value);
            if (infoDic.Any())
            {
                // The dialog edits the active project in place, which is why the second filter
                // below can see what the user filled in.
                frmXmxxUpdate frmUpdate = new frmXmxxUpdate(GlobalZaoJia.gActiveXm, infoDic);
                frmUpdate.Owner = frmScwstb;
                frmUpdate.ShowDialog();
            }
            // Filtered again after the dialog, so the warning lists only fields the user left
            // empty.
            infoDic = infoDic.Where(p => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(p.Value, p.Key))).
               ToDictionary(p => p.Key, p => p.Value);
            if (infoDic.Any())
            {
                // Only a warning: the window stays open and BtnCreatTB does not repeat this check.
                MessageBox.Show("项目下缺少必填信息\n请返回首页重新创建项目。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }




        /// <summary>
        /// 加载已有的招标文件
        /// </summary>
        private void LoadZaoJiaGc(string strZtbTempPath, string strZtbPath, bool bolCheck)
        {
            // An empty path means no tender file was chosen yet; the list is left as it is.
            if (strZtbTempPath == "")
            {
                return;
            }
            //清空集合
            DwgcList.Clear();
            XmlDocument xdoc = new XmlDocument();
            // The temp path is what gets parsed; the other path is only stored on each row as
            // FilePath.
            xdoc.Load(strZtbTempPath);
            XmlNode xn1 = null;
            XmlNode xn2 = null;
            XmlNode xn3 = null;
            // The same XPath finds the TBXM root that CreatProject builds, so tender and generated
            // files share the root layout; its name1 and no1 attributes hold the project name and
            // number.
            xn1 = xdoc.SelectSingleNode(ExpStaticValue.GWZC);
            // With the check on, a file for another project is ignored, but the list has already
            // been cleared and stays empty.
            if (bolCheck)
            {
                // Both the name and the number must equal the project's XmInfo values; either one
                // differing counts as another project's file.
                if (xn1.Attributes.GetNamedItem("name1").Value != frmScwstb.XmProject.gGcList[0].GetValue("XmInfo", "Xm-Name") ||
                                    xn1.Attributes.GetNamedItem("no1").Value != frmScwstb.XmProject.gGcList[0].GetValue("XmInfo", "Xm-No"))
                {
                    return;
                }
            }
            // The window's name and number are replaced by the file's, so CreatProject later
            // writes the tender's values unless the user edits the boxes.
            frmScwstb.txtxmmc.Text = xn1.Attributes.GetNamedItem("name1").Value;
            frmScwstb.txtxmbh.Text = xn1.Attributes.GetNamedItem("no1").Value;
            // Only DWGC children are read; each adds a header row (category 2) followed by one row
            // per child unit (category 3), in file order, which ReinitZj relies on.
            for (int i = 1; i <= xn1.ChildNodes.Count; i++)
            {
                xn2 = xn1.ChildNodes.Item(i - 1);//单位工程
                if (xn2.Name == "DWGC")
                {
                    // Header row: the DWGC element's uppercase NO and NAME attributes become its
                    // code and name; ztbPath goes to FilePath and the temp path to FileTempPath,
                    // which CreatProject reloads from the first row.
                    var gcDwgc = FillProjectData(xn2.Attributes.GetNamedItem("NO").Value,
                        xn2.Attributes.GetNamedItem("NAME").Value, strZtbPath, strZtbTempPath, 2);
                    DwgcList.Add(gcDwgc);
                    for (int j = 1; j <= xn2.ChildNodes.Count; j++)
                    {
                        xn3 = xn2.ChildNodes.Item(j - 1);//单项工程
                        // Child units are read from lowercase no and name attributes, unlike their
                        // parent DWGC element's uppercase ones.
                        var gcDxgc = FillProjectData(xn3.Attributes.GetNamedItem("no").Value,
                       xn3.Attributes.GetNamedItem("name").Value, strZtbPath, strZtbTempPath, 3);
                        DwgcList.Add(gcDxgc);
                    }
                }
            }
            frmScwstb.dgZb.AutoSizeRows();
        }

        /// <summary>
        /// 加载已有的单位工程
        /// </summary>
        private void LoadDwGc()
        {
            //清空集合
            TbDwgcList.Clear();

            //循环获取
            foreach (var item in frmScwstb.XmProject.gGcList.Where(p => p.Lb != 1))
            {
                //获取工程信息
                FillDwgcData(item, frmScwstb.XmProject);
            }

            //重置序号
            ReinitTbDwgcIndex();
        }

        /// <summary>
        /// 加载单位工程
        /// </summary>
        private void FillDwgcData(ZaoJia_Property item, XmProject_Data xmProjectData)
        {
            // Only entries with Lb 3 produce a row; any other category, including the Lb 2 entries
            // LoadDwGc and project files pass in, returns without adding anything.
            ZaoJia_Property_Xz dwgc = null;

            //检测是否已经加载过该文件
            if (item.Lb == 3)
            {
                // A unit counts as a duplicate when both the source file path and its GcGuid match
                // an entry already listed.
                if (TbDwgcList.Any(p => p.FilePath == xmProjectData.m_path && p.ZaoJiaProperty.GcGuid == item.GcGuid))
                {
                    // Returning here skips only this entry; the calling loops in LoadDwGc and
                    // SelFile go on with the rest.
                    MessageBox.Show("无法重复导入工程文件：" + item.Mc + "\n请选择其他文件。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                dwgc = new ZaoJia_Property_Xz();
                // A fresh GUID identifies the row itself, separate from the source entry's GcGuid
                // that the duplicate check compares.
                dwgc.StrGcGuid = Guid.NewGuid().ToString();
                dwgc.UnitProjectName = item.GetValue(ExpDwgcProperty.gsk_dwgc_gcfy, "dwgc_dwgcmc");
                // The unit code is what ReinitZj and BtnCreatTB match against tender rows, so a
                // priced unit whose code differs from every tender code adds to no header and is
                // not written.
                dwgc.UnitProjectCode = item.GetValue(ExpDwgcProperty.gsk_dwgc_gcfy, "dwgc_dwgcbh");
                // Falls back to the project name when the unit name is empty.
                if (dwgc.UnitProjectName == "")
                {
                    dwgc.UnitProjectName = item.GetValue(ExpDwgcProperty.gsk_dwgc_gcfy, "dwgc_gcmc");
                }
                dwgc.ProjectName = item.GetValue(ExpDwgcProperty.gsk_dwgc_gcfy, "dwgc_gcmc");
                // FilePath records the project file the entry came from; the duplicate check
                // compares it and CheckParams uses it to decide whether to load unit data.
                dwgc.FilePath = xmProjectData.m_path;
                // The row holds the live project entry, so ReinitXmParams writes edited names and
                // codes straight back into it; FileType is not set here, unlike the rows
                // FillProjectData and FindProjectData build with "name".
                dwgc.ZaoJiaProperty = item;
                TbDwgcList.Add(dwgc);
            }
        }

        #endregion

        #region 招标文件函数

        /// <summary>
        /// 选择招标文件
        /// </summary>
        public void SelZbFile()
        {
            // Clearing FileName first lets the empty check after ShowDialog detect a cancel, since
            // the reused dialog would otherwise keep the previous name.
            m_ofdGc.FileName = "";
            string strZbWjGlName = string.Empty;
            // The tender pattern comes from the first filter entry whose bid or control-price
            // extension equals the current target extension, compared case-insensitively; with no
            // match the pattern stays empty.
            var filter = m_lstZtbFilters.FirstOrDefault(p => p.TbFilter.ToLower() == m_strDqwjExt.ToLower() || p.KzjFilter.ToLower() == m_strDqwjExt.ToLower());
            if (filter != null)
            {
                strZbWjGlName = filter.ZbFilter;
            }
            // FilterIndex 2 selects the second pair, "all files", as the default.
            m_ofdGc.Filter = $"招标文件({strZbWjGlName})|{strZbWjGlName}|所有文件(*.*)|*.*" ?? "";
            m_ofdGc.FilterIndex = 2;
            //可选多个文件
            m_ofdGc.Multiselect = true;

            m_ofdGc.RestoreDirectory = true;
            // The dialog's return value is not read; a cancel is seen only through the still-empty
            // FileName.
            m_ofdGc.ShowDialog();
            if (m_ofdGc.FileName == "") return;

            // Only the first selected name is used, even though several may be picked.
            m_strSelFolderPath = Path.GetDirectoryName(m_ofdGc.FileName);
            // The tender list is cleared before the checks, so a file rejected below leaves it
            // empty while the window's static paths keep their old values.
            DwgcList.Clear();
            string strZbWjPath = string.Empty;
            string strZbWjTempPath = string.Empty;
            string strZbWjTempPath1 = string.Empty;

            strZbWjPath = m_ofdGc.FileName;
            // The temp path is the chosen file itself, so both arguments passed on below are the
            // same path.
            strZbWjTempPath = strZbWjPath;
            var fileExt = Path.GetExtension(m_ofdGc.FileName);
            // An empty result means no schema file was found for this file, and loading stops with
            // a warning.
            var strZbWjXsdPath = BidXmlConverter.GetXsdFilePath(strZbWjPath, strZbWjTempPath);

            //判断文件格式
            if (strZbWjXsdPath == "")
            {
                MessageBox.Show("文件" + strZbWjPath + "的XSD文件丢失，无法打开！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            string strCwxx = string.Empty;
            // A failed schema check does not stop loading unless the user answers No.
            if (!HardwareInfo.JiaoYanXML(strZbWjTempPath, strZbWjXsdPath, ref strCwxx))
            {
                if (MessageBox.Show("\n" + strCwxx + "\n是否继续查找该目录下其他可继承文件？",
                    "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) { return; }//如果没有正确的XSD文件则继续操作
            }
            // Loaded without the project match check, since the user picked this file directly.
            LoadZaoJiaGc(strZbWjTempPath, strZbWjPath, false);
            //赋值程序临时生成文件位置
            frmShengChengXCTBWJWSh.m_strZbPath = strZbWjPath;
            // The window's static fields keep these paths, so the constructor of a later window of
            // this kind reloads the same tender with the project check on.
            frmShengChengXCTBWJWSh.m_strZbTempPath = strZbWjTempPath;
        }

        /// <summary>
        /// 单位工程列表重排序
        /// </summary>
        private void ReinitDwgcIndex()
        {
            // Headers get no number; units are numbered 1, 2, 3... across all headers.
            int i = 1;
            foreach (ZaoJia_Property_Xz item in DwgcList)
            {
                // For header, unit, unit, header, unit the numbers come out as "", "1", "2", "",
                // "3".
                if (item.ZaoJiaProperty.Lb == 2)//工程
                {
                    item.SerialNo = "";
                }
                else
                {
                    item.SerialNo = i++.ToString();
                }
            }
            frmScwstb.dgZb.AutoSizeRows();
        }

        #endregion

        #region 投标文件函数

        /// <summary>
        /// 单位工程列表重排序
        /// </summary>
        private void ReinitTbDwgcIndex()
        {
            // Same numbering as ReinitDwgcIndex, applied to the priced list; it also refreshes the
            // totals, since adding or removing priced rows changes what ReinitZj pairs.
            int i = 1;
            foreach (ZaoJia_Property_Xz item in TbDwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)//工程
                {
                    item.SerialNo = "";
                }
                else
                {
                    item.SerialNo = i++.ToString();
                }
            }
            //重置总价
            ReinitZj();
            frmScwstb.dgTb.AutoSizeRows();
        }

        /// <summary>
        /// 初始化单位工程编号
        /// </summary>
        private string FormatDwgcNo(string value)
        {
            // An empty value has length 0 and passes through unchanged, as does any value longer
            // than three characters.
            var strNum = string.Empty;
            strNum = value;
            // Pads a code to three digits: "7" becomes "007", "12" becomes "012"; three or more
            // characters are kept as given.
            if (value.Length == 1)
            {
                strNum = "00" + value;
            }
            if (value.Length == 2)
            {
                strNum = "0" + value;
            }
            if (value.Length == 3)
            {
                strNum = value;
            }
            return strNum;
        }

        #endregion

        /// <summary>
        /// 界面过滤器修改查找文件
        /// </summary>
        public void SelFile()
        {
            // A new single-selection dialog each time; its filter lists the configured unit and
            // project extensions together with the target bid extension.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.FileName = "";
            openFileDialog.Filter = "所有工程文件(*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ";" + m_strDqwjExt + ")|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ";" + m_strDqwjExt ?? "";
            openFileDialog.FilterIndex = 2;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.ShowDialog();
            if (openFileDialog.FileName == "") return;
            m_strSelFolderPath = System.IO.Path.GetDirectoryName(openFileDialog.FileName);

            // The extension decides the branch below; GetExtension returns an empty string for a
            // name without one, which then goes to the project-file branch.
            string strFileExt = System.IO.Path.GetExtension(openFileDialog.FileName);

            // A file with the target extension is read as an existing bid or control-price XML;
            // anything else is opened as a project or unit file.
            if (strFileExt != null && strFileExt.ToLower() == m_strDqwjExt.ToLower())
            {
                //读取XML文件
                string strGCFilePath = openFileDialog.FileName;

                XmlDocument xdoc = new XmlDocument();
                // Unlike LoadZaoJiaGc, this branch does not compare the file's project name and
                // number with the current project.
                xdoc.Load(strGCFilePath);
                XmlNode xn1 = null;
                XmlNode xn2 = null;
                XmlNode xn3 = null;

                // DWGC headers from the file are not added; only their child units go into the
                // priced list, as Lb 3 rows.
                xn1 = xdoc.SelectSingleNode(ExpStaticValue.GWZC);
                for (int i = 1; i <= xn1.ChildNodes.Count; i++)
                {
                    xn2 = xn1.ChildNodes.Item(i - 1);//单位工程
                    if (xn2.Name == "DWGC")
                    {
                        for (int j = 1; j <= xn2.ChildNodes.Count; j++)
                        {
                            xn3 = xn2.ChildNodes.Item(j - 1);//单项工程
                            // Units read from such a file take their totals from the file's nodes
                            // rather than from a loaded project.
                            var gcDate = FindProjectData(xn3.Attributes.GetNamedItem("no").Value,
                           xn3.Attributes.GetNamedItem("name").Value, strGCFilePath, strGCFilePath,
                           3, xn3);
                            // No duplicate check is made on this branch, so reading the same bid
                            // file twice adds its units a second time.
                            TbDwgcList.Add(gcDate);
                        }
                    }
                }
            }
            else
            {
                XmProject_Data xmProjectData = null;
                //首先判断路径是否存在
                var sameImport = GlobalZaoJia.LstXm.FirstOrDefault(p => p.m_path == openFileDialog.FileName);
                if (sameImport != null) xmProjectData = sameImport;
                else
                {
                    // The flag arguments are passed as given; a false result reports a type or
                    // format error and nothing is added.
                    if (!GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref xmProjectData, false, true, false))
                    {
                        MessageBox.Show("文件类型错误或者格式有错误！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }
                // Stops when the other file does not share this project's identifying info.
                if (!GcFuctionHelper.CheckFileSameInfo(frmScwstb.XmProject, xmProjectData))
                {
                    return;
                }
                // A project file brings every non-project entry; a single unit file brings only
                // its units.
                if (xmProjectData.IsXm)
                {
                    // FillDwgcData still drops every entry that is not Lb 3, so both branches add
                    // unit rows only; they differ in which entries they offer it.
                    foreach (var item in xmProjectData.gGcList.Where(p => p.Lb != 1))
                    {
                        FillDwgcData(item, xmProjectData);
                    }
                }
                else
                {
                    foreach (var item in xmProjectData.gGcList.Where(p => p.Lb == 3))
                    {
                        FillDwgcData(item, xmProjectData);
                    }
                }
            }
            // Renumbers and recomputes totals after either branch, even when nothing new was
            // added.
            ReinitTbDwgcIndex();
        }

        /// <summary>
        /// 添加单位工程
        /// </summary>
        private ZaoJia_Property_Xz FillProjectData(string dwgcbh, string dwgcmc, string ztbPath, string ztbTempPath,
            int dwgcType)
        {
            ZaoJia_Property_Xz dwgc = new ZaoJia_Property_Xz();
            dwgc.StrGcGuid = Guid.NewGuid().ToString();
            // Codes come from the file's attributes; ReinitZj and BtnCreatTB match each tender
            // code against the first priced unit row carrying the same code.
            dwgc.UnitProjectCode = dwgcbh;
            // Without a code, uses the padded serial number, but only when no tender row already
            // has that code.
            if (dwgc.UnitProjectCode == "")
            {
                if (DwgcList.All(p => p.UnitProjectCode != FormatDwgcNo((dwgc.SerialNo))))
                {
                    dwgc.UnitProjectCode = FormatDwgcNo((dwgc.SerialNo));
                }
            }
            //默认是单位工程名称
            dwgc.UnitProjectName = dwgcmc;
            // Both names start as the file's name; later edits go to the tender row only through
            // the grid, since ZbDbClick changes the priced row instead.
            dwgc.ProjectName = dwgcmc;
            dwgc.FilePath = ztbPath;
            dwgc.FileTempPath = ztbTempPath;
            // Marks the row as file-sourced, which blocks cell editing and the name copy in
            // ZbDbClick.
            dwgc.FileType = "name";
            // The bare ZaoJia_Property only carries the category here and no unit data; its totals
            // are later filled by ReinitZj for header rows.
            ZaoJia_Property tempProperty = new ZaoJia_Property();
            // Lb 2 marks a header row and Lb 3 a unit row; the numbering, totals, checks and XML
            // writing all branch on this value.
            tempProperty.Lb = dwgcType;
            dwgc.ZaoJiaProperty = tempProperty;
            return dwgc;
        }

        /// <summary>
        /// 获取单位工程信息
        /// </summary>
        private ZaoJia_Property_Xz FindProjectData(string dwgcbh, string dwgcmc, string ztbPath, string ztbTempPath,
            int dwgcType, XmlNode dxgc)
        {
            // Builds a priced row from a unit node of an existing bid file; apart from reading
            // totals from the node it matches FillProjectData, without the code fallback.
            ZaoJia_Property_Xz dwgc = new ZaoJia_Property_Xz();
            dwgc.StrGcGuid = Guid.NewGuid().ToString();
            dwgc.UnitProjectCode = dwgcbh;
            dwgc.UnitProjectName = dwgcmc;
            dwgc.ProjectName = dwgcmc;
            dwgc.FilePath = ztbPath;
            dwgc.FileTempPath = ztbTempPath;
            dwgc.FileType = "name";
            ZaoJia_Property tempProperty = new ZaoJia_Property();
            tempProperty.Lb = dwgcType;
            dwgc.ZaoJiaProperty = tempProperty;
            // Totals default to 0 so a missing node leaves that figure at zero.
            dwgc.ZaoJiaProperty.Zzj = 0;
            dwgc.ZaoJiaProperty.GfHj = 0;
            dwgc.ZaoJiaProperty.Aqwm = 0;
            dwgc.ZaoJiaProperty.Zgj = 0;
            decimal decQtxmfHj = 0;
            // Each figure is the HJZ attribute of its child node, converted with StringToDecimal.
            var nodexmf = dxgc.SelectSingleNode("SAVETZGF");
            if (nodexmf != null)
            {
                // SAVETZGF supplies two values: its HJZ becomes Zzj, which CreatProject sums into
                // the file's total, and its XJ feeds Zgj below.
                dwgc.ZaoJiaProperty.Zzj = nodexmf.Attributes.GetNamedItem("HJZ").Value.StringToDecimal();
                decQtxmfHj = nodexmf.Attributes.GetNamedItem("XJ").Value.StringToDecimal();
            }
            nodexmf = dxgc.SelectSingleNode("FBFXGF");
            if (nodexmf != null)
            {
                dwgc.ZaoJiaProperty.GfHj = nodexmf.Attributes.GetNamedItem("HJZ").Value.StringToDecimal();
            }
            nodexmf = dxgc.SelectSingleNode("FBFXSJYJFL");
            if (nodexmf != null)
            {
                // Zgj adds the XJ of SAVETZGF to the HJZ of FBFXSJYJFL: XJ 300.00 and HJZ 50.00
                // give 350.00; without that second node it is just 300.00.
                dwgc.ZaoJiaProperty.Zgj = decQtxmfHj + nodexmf.Attributes.GetNamedItem("HJZ").Value.StringToDecimal();
            }
            else
            {
                dwgc.ZaoJiaProperty.Zgj = decQtxmfHj;
            }
            #region 安全文明措施费
            nodexmf = dxgc.SelectSingleNode("FBFXQTSBJF");
            if (nodexmf != null)
            {
                dwgc.ZaoJiaProperty.Aqwm = nodexmf.Attributes.GetNamedItem("HJZ").Value.StringToDecimal();
            }
            #endregion
            return dwgc;
        }

        #region 功能函数

        /// <summary>
        /// 生成投标文件
        /// </summary>
        public void BtnCreatTB()
        {
            // At least one priced unit row is needed before any further checks.
            if (TbDwgcList.All(p => p.ZaoJiaProperty.Lb != 3))
            {
                // All returns true on an empty list too, so an empty priced list also stops here.
                MessageBox.Show("请选择单位工程，再生成投标文件！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            //如果是空的则提示
            if (GlobalZaoJia.gSet.DeData.DeList.All(p => !p.IsRegistered))
            {
                // Needs at least one entry in DeList with IsRegistered set; an empty DeList passes
                // All and stops here as well.
                MessageBox.Show("请注册冒險江湖造价软件,\n再生成投标文件！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // CheckParams runs first, so a failing check leaves the project untouched by
            // ReinitXmParams; it may also remove tender headers and load and free unit data.
            if (!CheckParams())
            {
                //检查参数
                return;
            }
            // Writes the edited names and codes back into the project before the file is built.
            if (!ReinitXmParams())
            {
                return;
            }

            if (MessageBox.Show("是否确定生成报价书?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            // The outer try has no catch; it only restores the button and cursor, while errors
            // during writing are caught by the inner try.
            try
            {
                frmScwstb.btnCreat.IsEnabled = false;
                frmScwstb.Cursor = Cursors.Wait;
                //总价
                ReinitZj();
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                string TBSelect = "";
                if (frmScwstb.m_bolKzj)
                {
                    // Default name is the project name without its extension plus a suffix for the
                    // mode.
                    saveFileDialog1.FileName = frmScwstb.XmProject.m_name.Replace(Path.GetExtension(frmScwstb.XmProject.m_path), "") + "_投标控制价";
                    saveFileDialog1.Filter =
                    $"{m_strDiQu}控制价文件|*{m_strDqwjExt}|所有文件(*.*)|*.*" ?? "";
                }
                else
                {
                    saveFileDialog1.FileName = frmScwstb.XmProject.m_name.Replace(Path.GetExtension(frmScwstb.XmProject.m_path), "") + "_投标";
                    saveFileDialog1.Filter =
                    $"{m_strDiQu}投标文件|*{m_strDqwjExt}|所有文件(*.*)|*.*" ?? "";
                }
                // DefaultExt adds the target extension when the user types a name without one.
                saveFileDialog1.DefaultExt = m_strDqwjExt;
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.RestoreDirectory = true;
                // A cancel returns from inside the try, so finally still re-enables the button.
                if (saveFileDialog1.ShowDialog() == true && saveFileDialog1.FileName != "")
                {
                    TBSelect = saveFileDialog1.FileName;
                }
                else { return; }//如果没有选择文件，中断后续过程
                try
                {
                    XmlDocument xmlDocZb = new XmlDocument();
                    // The header must be built first: it adds the root element that safeNode is
                    // read from below.
                    if (!CreatProject(ref xmlDocZb))
                    {
                        xmlDocZb = null;
                        return;
                    }
                    //设置签名
                    string mac = "";
                    // The MAC address and the lock number read below are written into
                    // SAVETBADDINFO and, for formats other than .xchd, are part of the TBBH input.
                    HardwareInfo qiTa = new HardwareInfo();
                    mac = qiTa.GetMacAddressByWMI();
                    // Falls back to a second way of reading the MAC address when the first returns
                    // an empty string.
                    if (mac == "") { mac = qiTa.GetMacAddressByDos(); }
                    string suohao = "";
                    //读加密锁数据
                    suohao = Beldedor.Lock.LockCheck.ReadSuoHaoFromDog(1901, 40);
                    suohao = Beldedor.Lock.LockCheck.MoveAwayZeroText(suohao);
                    // The converter takes the mode and the target extension; CreateTB writes each
                    // unit's data into the current DWGC element.
                    BidXmlConverter xcf = new BidXmlConverter(frmScwstb.m_bolKzj, false);
                    xcf.m_strFileExt = m_strDqwjExt;
                    //各个单位工程写入文件中
                    XmlElement element = null;
                    XmlElement safeNode = null;
                    XmlElement bh_AddInfo = null;

                    //获取安全Node，这个是基础Node不允许删除
                    safeNode = xmlDocZb.SelectSingleNode(ExpStaticValue.GWZC) as XmlElement;
                    // Walks tender rows in order; each header adds a DWGC element and the units
                    // after it are written into that latest element.
                    foreach (var item in DwgcList)
                    {
                        if (item.ZaoJiaProperty.Lb == 2)//工程
                        {
                            //保存单位信息
                            element = xmlDocZb.CreateElement("DWGC");
                            safeNode.AppendChild(element);
                            // The DWGC element takes the tender header's code and name, so the
                            // output keeps the tender file's grouping and labels.
                            element.SetAttribute("NO", item.UnitProjectCode);
                            element.SetAttribute("NAME", item.UnitProjectName);
                        }
                        else
                        {
                            //写单项工程信息
                            xcf.UnitProjectCode = item.UnitProjectCode;
                            xcf.UnitProjectName = item.UnitProjectName;
                            // A tender unit without a priced row of the same code is skipped and
                            // left out of the file.
                            var oldProp = TbDwgcList.FirstOrDefault(p => p.UnitProjectCode == item.UnitProjectCode &&
                            p.ZaoJiaProperty.Lb == 3);
                            if (oldProp == null)
                            {
                                continue;
                            }
                            //如果还没有加载，那么就加载文件
                            if (oldProp.ZaoJiaProperty.dwgc_data == null)
                            {
                                // Unit data of the priced row is loaded on demand; a failure shows
                                // a message and ends generation before anything is saved.
                                if (!GcOpenSave.DeserializeDWGC(oldProp.ZaoJiaProperty, false, false, true))
                                {
                                    ExpMessageBox.Show(frmScwstb, "无法解析获取该节点数据，请检查节点数据！",
                                        "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                                    return;
                                }
                            }
                            // element is the DWGC created for the nearest header row above; a
                            // false result ends generation without saving.
                            if (!xcf.CreateTB(ref xmlDocZb, ref element, oldProp.ZaoJiaProperty))
                            {
                                return;
                            }
                            //如果不是内存单位工程，那么就释放内存
                            if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                            {
                                item.ZaoJiaProperty.dwgc_data.Dispose();
                                item.ZaoJiaProperty.dwgc_data = null;
                            }
                        }
                    }

                    //保存其他信息
                    bh_AddInfo = xmlDocZb.CreateElement("SAVETBADDINFO");
                    safeNode.AppendChild(bh_AddInfo);
                    string strProName;
                    strProName = frmScwstb.txtxmmc.Text.Trim();
                    string head = string.Empty;
                    // The region label is used only in the TBBH input for formats other than
                    // .xchd; a region not listed leaves it empty.
                    if (m_strDiQu == "地区一")
                    {
                        head = frmScwstb.m_bolKzj ? "控制价" : "投标";
                    }
                    else if (m_strDiQu == "地区二")
                    {
                        head = "创造价";
                    }
                    else if (m_strDiQu == "地区三")
                    {
                        head = frmScwstb.m_bolKzj ? "控制价数据" : "投标数据";
                    }
                    else if (m_strDiQu == "地区四")
                    {
                        head = frmScwstb.m_bolKzj ? "控制价背景" : "投标背景";
                    }
                    else if (m_strDiQu == "地区五")
                    {
                        head = "招标控制价";
                    }
                    else if (m_strDiQu == "地区六")
                    {
                        head = "最高限价";
                    }
                    string strTbbh = "";
                    // For ".xchd" formats the number is built from the total written in the
                    // header; other formats build it from the region label, project name, MAC and
                    // lock number.
                    if (m_strDqwjExt.ToLower().Contains(".xchd"))
                    {
                        XmlNode tempNode = null;
                        string strZj = string.Empty;
                        // ".xchdtb" reads the bid total TBJ from the written header, other .xchd
                        // extensions read the control total KZJ; if the node is not found the
                        // total stays empty.
                        if (m_strDqwjExt.ToLower() == ".xchdtb")
                        {
                            tempNode = xmlDocZb.SelectSingleNode(ExpStaticValue.DWGCTemplateProperty);
                            if (tempNode != null)
                            {
                                strZj = tempNode.Attributes.GetNamedItem("TBJ").Value;
                            }
                        }
                        else
                        {
                            tempNode = xmlDocZb.SelectSingleNode(ExpStaticValue.ZTBTemplateProperty);
                            if (tempNode != null)
                            {
                                strZj = tempNode.Attributes.GetNamedItem("KZJ").Value;
                            }
                        }
                        strTbbh = BeldeDor.WPF.ZaoJia.GcDatas.GcFuctionHelper.GetSoftNum2020(m_strDqwjExt, strZj);
                    }
                    else
                    {
                        strTbbh = head + strProName + mac + suohao;
                        strTbbh = BeldeDor.WPF.ZaoJia.GcDatas.GcFuctionHelper.GetSoftNum(strTbbh);
                    }

                    // BBH is fixed at "1.0"; the other attributes record the number computed above
                    // and details of this machine and lock.
                    bh_AddInfo.SetAttribute("BBH", "1.0");
                    bh_AddInfo.SetAttribute("TBBH", strTbbh);
                    bh_AddInfo.SetAttribute("FJNO", mac);
                    bh_AddInfo.SetAttribute("LAYHLOCK", suohao);
                    bh_AddInfo.SetAttribute("NAME", qiTa.GetLocalName());
                    bh_AddInfo.SetAttribute("HardDiskID", qiTa.GetHardDiskID());
                    bh_AddInfo.SetAttribute("CpuID", qiTa.GetCpuID());
                    //释放内存
                    GcFuctionHelper.ReleaseMemory(false);
                    // The file is saved before schema validation, so a file that fails validation
                    // is still on disk.
                    xmlDocZb.Save(TBSelect);
                    // The schema is located from the saved file as in SelZbFile, and JiaoYanXML
                    // validates the file on disk, putting the error text in strCwxx.
                    string strZbWjXsdPath = BidXmlConverter.GetXsdFilePath(TBSelect, TBSelect);
                    if (strZbWjXsdPath == "")
                    {
                        MessageBox.Show("文件" + TBSelect + "的XSD文件丢失，无法打开！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    string strCwxx = string.Empty;
                    if (!HardwareInfo.JiaoYanXML(TBSelect, strZbWjXsdPath, ref strCwxx))
                    {
                        MessageBox.Show("文件" + strCwxx + "解析文件不匹配，无法继续下一步操作，请先检查该工程文件！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    if (frmScwstb.m_bolKzj)
                    {
                        MessageBox.Show("生成控制价成功！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show("生成投标文件成功！\n请选择解压缩文件，进行投标检查和开标！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    //投标检查
                    frmCheckZTBFileView frmView = new frmCheckZTBFileView(DwgcList[0].FilePath, TBSelect);
                    frmView.Owner = frmScwstb;
                    frmView.ShowDialog();
                    //打开文件夹
                    RWIniHelper.ShellExecute(IntPtr.Zero, "Open", "explorer.exe", "/select," + TBSelect, "", RWIniHelper.ShowCommands.SW_SHOW);
                }
                catch (Exception ex)
                {
                    // Any exception from building, saving or validating is reported here as a
                    // message and generation stops.
                    MessageBox.Show("\n" + ex.Message + "\n", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            finally
            {
                // Runs on every exit, including the early returns inside the try, so the button is
                // always enabled again.
                frmScwstb.btnCreat.IsEnabled = true;
                frmScwstb.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// 创建投标文件头信息
        /// </summary>
        private bool CreatProject(ref XmlDocument xmlDocZb)
        {
            try
            {
                // Sum of Zzj over the priced unit rows; it is written with two decimals, e.g.
                // 1234.5 becomes "1234.50".
                decimal suiBianJile = 0;
                //循环读取单位工程，提取有用信息
                foreach (var item in TbDwgcList)
                {
                    if (item.ZaoJiaProperty.Lb == 3)
                    {
                        // Only unit rows count; each one's Zzj came from FillDwgcData's project
                        // entry or from FindProjectData's SAVETZGF node.
                        suiBianJile += item.ZaoJiaProperty.Zzj;
                    }
                }

                //创建文件头
                XmlDeclaration xmldecl = xmlDocZb.CreateXmlDeclaration("1.0", "GB2312", null);
                // The declaration names GB2312, and XmlDocument.Save with a file path writes in
                // the encoding the declaration names.
                xmlDocZb.AppendChild(xmldecl);
                XmlDocument xmldocDwgcTemp = new XmlDocument();
                // Software type, name, version and similar attributes are copied from the tender
                // file's root node.
                xmldocDwgcTemp.Load(DwgcList[0].FileTempPath);
                // Every tender row carries the same FileTempPath, so row 0 stands for the file;
                // CheckParams has already stopped on an empty tender list.
                XmlNode xndock1 = xmldocDwgcTemp.SelectSingleNode(ExpStaticValue.GWZC);
                //根节点
                XmlNode XN1 = xmlDocZb.CreateElement("TBXM");
                // TBXM becomes the document element; BtnCreatTB later finds it with
                // ExpStaticValue.GWZC and adds DWGC and SAVETBADDINFO under it.
                xmlDocZb.AppendChild(XN1);
                //项目基本信息
                ((XmlElement)XN1).SetAttribute("no1", frmScwstb.m_bolKzj ? frmScwstb.txtxmbh.Text : frmScwstb.txtxmbh.Text);
                ((XmlElement)XN1).SetAttribute("name1", frmScwstb.m_bolKzj ? frmScwstb.txtxmmc.Text : frmScwstb.txtxmmc.Text);
                ((XmlElement)XN1).SetAttribute("softtype", xndock1.Attributes.GetNamedItem("softtype").Value);
                ((XmlElement)XN1).SetAttribute("softname", xndock1.Attributes.GetNamedItem("softname").Value);
                ((XmlElement)XN1).SetAttribute("ver", xndock1.Attributes.GetNamedItem("ver").Value);
                ((XmlElement)XN1).SetAttribute("LX", xndock1.Attributes.GetNamedItem("LX").Value);
                ((XmlElement)XN1).SetAttribute("TZMC", frmScwstb.m_bolKzj ? "K" : "B");
                ((XmlElement)XN1).SetAttribute("lx1", xndock1.Attributes.GetNamedItem("lx1").Value);
                ((XmlElement)XN1).SetAttribute("Gzdw", xndock1.Attributes.GetNamedItem("Gzdw").Value);
                string strExt = m_strDqwjExt.ToLower();
                // These extensions count as the newer format, which forces Gzdw to "1" and adds
                // extra header fields.
                bool bolNewFormat = strExt.Contains(".xchd") || strExt.Contains(".xchtbczj") || strExt.Contains(".xchtbjsj") ||
                    strExt.Contains(".xchtbbj") || strExt.Contains(".xchkzj") || strExt.Contains(".xchzgxj") || strExt.Contains(".xchdtz");
                #region 头信息保存
                // Control-price mode writes SAVEHEADZL with KZJ and bid mode SAVEHEADTB with TBJ,
                // both holding the summed Zzj; BtnCreatTB reads these back for .xchd numbering.
                if (frmScwstb.m_bolKzj)
                {
                    XmlElement XN2 = xmlDocZb.CreateElement("SAVEHEADZL");
                    XN1.AppendChild(XN2);
                    XN2.SetAttribute("CBDWMC", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_xmxx, "Cbdwmc"));
                    XN2.SetAttribute("CZY", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_xmxx, "Czy"));
                    XN2.SetAttribute("BZY", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_xmxx, "Bzy"));
                    XN2.SetAttribute("BZSJ", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_xmxx, "Bzsj"));
                    // One timestamp is used for both SCSJ and BZRQ, formatted as year-month-day
                    // hours:minutes:seconds.
                    DateTime dtNow = DateTime.Now;
                    XN2.SetAttribute("GZDW", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_xmxx, "Gzdw"));
                    XN2.SetAttribute("SCSJ", dtNow.ToString("yyyy-MM-dd HH:mm:ss"));
                    XN2.SetAttribute("RSTZ", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_xmxx, "Rstz"));
                    XN2.SetAttribute("BZRQ", dtNow.ToString("yyyy-MM-dd HH:mm:ss"));
                    XN2.SetAttribute("KZJ", string.Format("{0:F2}", suiBianJile));
                    if (bolNewFormat)
                    {
                        ((XmlElement)XN1).SetAttribute("Gzdw", "1");
                        XN2.SetAttribute("ZLMC", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_xmxx, "Zlmc"));
                        XN2.SetAttribute("SHY", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_xmxx, "Shy"));
                        XN2.SetAttribute("CZSJ", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_xmxx, "Czsj"));
                        XN2.SetAttribute("SHSJ", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_xmxx, "Shsj"));
                    }
                }
                else
                {
                    XmlElement XN2 = xmlDocZb.CreateElement("SAVEHEADTB");
                    XN1.AppendChild(XN2);
                    XN2.SetAttribute("CBDWMC", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_xmxx, "Cbdwmc"));
                    // Bid mode reads PZY, PZSJ and GZDW from the gsk_gc_fbfx_zl group, the same
                    // group ReInitView asks the user to fill in this mode.
                    XN2.SetAttribute("PZY", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_fbfx_zl, "Pzy"));
                    XN2.SetAttribute("PZSJ", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_fbfx_zl, "Pzsj"));
                    DateTime dtNow = DateTime.Now;
                    XN2.SetAttribute("GZDW", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_fbfx_zl, "Gzdw"));
                    XN2.SetAttribute("SCSJ", dtNow.ToString("yyyy-MM-dd HH:mm:ss"));
                    XN2.SetAttribute("TBJ", string.Format("{0:F2}", suiBianJile));
                    if (bolNewFormat)
                    {
                        ((XmlElement)XN1).SetAttribute("Gzdw", "1");
                        XN2.SetAttribute("ZLMC", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_xmxx, "Zlmc"));
                        XN2.SetAttribute("CBDLX", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_fbfx_zl, "Cbdlx"));
                        XN2.SetAttribute("LXRDH", frmScwstb.XmProject.gGcList[0].GetValue(AttributeType.gsk_gc_fbfx_zl, "Lxrdh"));
                    }
                }
                #endregion
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing attribute on the tender root, shows the message
                // and returns false, which BtnCreatTB treats as a stop.
                MessageBox.Show(ex.Message, "错误", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }


        /// <summary>
        /// 检查基本信息参数
        /// </summary>
        private bool CheckParams()
        {
            #region 判断保存基本信息参数不可为空
            //基本信息
            if (frmScwstb.txtxmmc.Text.Trim() == "")
            {
                // Both boxes are checked trimmed; the first empty one takes focus and stops
                // generation.
                MessageBox.Show("\n输入名称不能为空\n", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                frmScwstb.txtxmmc.Focus();
                return false;
            }
            if (frmScwstb.txtxmbh.Text.Trim() == "")
            {
                MessageBox.Show("\n输入编号不能为空\n", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                frmScwstb.txtxmbh.Focus();
                return false;
            }
            #endregion
            #region 单位工程与单项工程不能有弃用项
            // A header row with no child rows means all its units were dropped; such headers are
            // taken out of the tender list.
            foreach (C1.WPF.FlexGrid.Row myRow in frmScwstb.dgZb.Rows)
            {
                // Rows are walked in the tender grid rather than in DwgcList, because the grid's
                // group rows report whether a header still has children.
                ZaoJia_Property_Xz gcDataItem = myRow.DataItem as ZaoJia_Property_Xz;
                GroupRow gr = myRow as GroupRow;
                if (!gr.HasChildren && gcDataItem.ZaoJiaProperty.Lb == 2)
                {
                    MessageBox.Show("\n请取消单位工程的【弃用】项\n", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    //不符合条件的删除
                    foreach (ZaoJia_Property_Xz item in frmScwstb.dgZb.Rows.Where(p => !(p as GroupRow).HasChildren &&
                        (p.DataItem as ZaoJia_Property_Xz).ZaoJiaProperty.Lb == 2).Select(p => p.DataItem as ZaoJia_Property_Xz).ToList())
                    {
                        // Every childless header is removed in one pass, not just the row that
                        // triggered the message.
                        DwgcList.Remove(item);
                    }
                    // Reassigning the collection raises a change notice so the grid rebinds to the
                    // reduced list.
                    DwgcList = DwgcList.ToObservableCollection();
                    // Stops after the first hit, since all such headers were removed at once.
                    break;
                }

            }
            // Counted after the removals; an empty tender list leaves nothing to write.
            if (DwgcList.Count == 0)
            {
                if (frmScwstb.m_bolKzj)
                {
                    MessageBox.Show("\n项目下的单位工程全部被弃用，无法计算项目控制价。\n请修改弃用状态，并重新生成最高限价！\n", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("\n项目下的单位工程全部被弃用，无法计算项目投标价。\n请修改弃用状态，并重新生成投标文件！\n", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                return false;
            }
            if (TbDwgcList.Count == 0)
            {
                if (frmScwstb.m_bolKzj)
                {
                    MessageBox.Show("\n项目下的单位工程全部为弃用，无法生成控制价文件。\n请删除弃用的单位工程，重新选择有效单位工程后，重新生成控制价文件！\n", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    MessageBox.Show("\n项目下的单位工程全部为弃用，无法生成投标文件。\n请删除弃用的单位工程，重新选择有效单位工程后，重新生成投标文件！\n", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            else if (DwgcList.Count(p => p.ZaoJiaProperty.Lb == 3) != TbDwgcList.Count(p => p.ZaoJiaProperty.Lb == 3))
            {
                // The numbers of unit rows must match, e.g. three tender units against two priced
                // units stop here; whether the codes pair up is not checked.
                MessageBox.Show("\n控制价单位工程与投标单位工程数量不一致。\n请重新选择！\n", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // Only rows loaded from project files are checked; rows read from bid files have no
            // unit data to check.
            foreach (var item in TbDwgcList.Where(p => p.ZaoJiaProperty.Lb == 3 && p.FileType.ToLower() != "name"))
            {
                // Path.GetExtension returns null only for a null path, so rows without a FilePath
                // are skipped.
                if (Path.GetExtension(item.FilePath) != null)
                {
                    if (item.ZaoJiaProperty.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(item.ZaoJiaProperty, false, false, true))
                        {
                            ExpMessageBox.Show(frmScwstb, "无法解析获取该节点数据，请检查节点数据！",
                                "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation, true, MessageBoxResult.None);
                            return false;
                        }
                    }
                    // Each required summary item is looked up by its Xmlb type; six types are
                    // checked this way, and a missing one only shows a message.
                    var Glf = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(p => p.Xmlb == AttributeType.ksk_print_zhys_glf);
                    // A missing summary item only warns; generation still goes on.
                    if (Glf == null)
                    {
                        MessageBox.Show("汇总表缺少【管理费】项，\n请先修改工程为可竞价文件后，重新选择", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    Glf = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(p => p.Xmlb == AttributeType.ksk_print_zhys_fr);
                    if (Glf == null)
                    {
                        MessageBox.Show("汇总表缺少【法人】项，\n请先修改工程为可竞价文件后，重新选择", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    Glf = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(p => p.Xmlb == AttributeType.ksk_print_zhys_gcwtr);
                    if (Glf == null)
                    {
                        MessageBox.Show("汇总表缺少【工程委托人】项，\n请先修改工程为可竞价文件后，重新选择", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    Glf = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(p => p.Xmlb == AttributeType.ksk_print_zhys_bdwdlr);
                    if (Glf == null)
                    {
                        MessageBox.Show("汇总表缺少【本单位代理人】项，\n请先修改工程为可竞价文件后，重新选择", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    Glf = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(p => p.Xmlb == AttributeType.ksk_print_zhys_bdwgcfzr);
                    if (Glf == null)
                    {
                        MessageBox.Show("汇总表缺少【本单位工程负责人】项，\n请先修改工程为可竞价文件后，重新选择", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    Glf = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(p => p.Xmlb == AttributeType.ksk_print_zhys_bzr);
                    if (Glf == null)
                    {
                        MessageBox.Show("汇总表缺少【编制人】项，\n请先修改工程为可竞价文件后，重新选择", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    // Unit data loaded for the check is released unless IsDwgcOpen is set;
                    // BtnCreatTB loads it again when writing.
                    if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                    {
                        item.ZaoJiaProperty.dwgc_data.Dispose();
                        item.ZaoJiaProperty.dwgc_data = null;
                    }
                }
            }
            #endregion
            // Releases memory freed by disposing the unit data above.
            GcFuctionHelper.ReleaseMemory(false);
            return true;
        }

        /// <summary>
        /// 重置项目信息
        /// </summary>
        private bool ReinitXmParams()
        {
            // The text box values replace the project's name and number; CreatProject also reads
            // the boxes directly for the root attributes.
            frmScwstb.XmProject.gGcList[0].SetValue("XmInfo", "Xm-Name", frmScwstb.txtxmmc.Text);
            frmScwstb.XmProject.gGcList[0].SetValue("XmInfo", "Xm-No", frmScwstb.txtxmbh.Text);
            // Header rows write to the table group under their own keys, unit rows to the
            // gsk_dwgc_gcfy keys FillDwgcData read from, so edited names and codes go back where
            // they came from.
            foreach (var item in TbDwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)//单位工程
                {
                    item.ZaoJiaProperty.SetValue("单位工程表", "编号", item.UnitProjectCode);
                    item.ZaoJiaProperty.SetValue("单位工程表", "名称", item.UnitProjectName);
                }
                else //单项工程
                {
                    item.ZaoJiaProperty.SetValue(AttributeType.gsk_dwgc_gcfy, "dwgc_dwgcbh", item.UnitProjectCode);
                    item.ZaoJiaProperty.SetValue(AttributeType.gsk_dwgc_gcfy, "dwgc_dwgcmc", item.UnitProjectName);
                }
            }
            // Always true; BtnCreatTB still checks the result.
            return true;
        }

        /// <summary>
        /// 重置总价
        /// </summary>
        private void ReinitZj()
        {
            decimal decTotalQdFeiHj = 0M;
            decimal decTotalZcFeiHj = 0M;
            decimal decTotalAqwmFHj = 0M;
            decimal decTotalGfFeiHj = 0M;
            // Only header rows of DwgcList receive sums; the priced rows are read but never
            // changed.
            var count = DwgcList.Count;
            // Walks backwards so each header row is reached after its units: for a header then
            // units of 100 and 50, it adds 50, then 100, and gives the header 150.
            for (int i = count; i > 0; i--)
            {
                var item = DwgcList[i - 1];
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    // Sums are rounded to two decimals only when stored on the header; the running
                    // totals stay unrounded.
                    item.ZaoJiaProperty.Zzj = MathExtension.Round(decTotalQdFeiHj, 2);
                    item.ZaoJiaProperty.Zgj = MathExtension.Round(decTotalZcFeiHj, 2);
                    item.ZaoJiaProperty.Aqwm = MathExtension.Round(decTotalAqwmFHj, 2);
                    item.ZaoJiaProperty.GfHj = MathExtension.Round(decTotalGfFeiHj, 2);
                    // Resets so the next header up receives only its own units.
                    decTotalQdFeiHj = 0M;
                    decTotalZcFeiHj = 0M;
                    decTotalAqwmFHj = 0M;
                    decTotalGfFeiHj = 0M;
                }
                else
                {
                    // Pairs with the first priced unit row of the same code, so two tender units
                    // sharing a code both add that one row.
                    var tempItem = TbDwgcList.FirstOrDefault(p => p.UnitProjectCode == item.UnitProjectCode
                    && p.ZaoJiaProperty.Lb == 3);
                    // A tender unit without a matching priced row adds nothing to its header.
                    if (tempItem == null)
                    {
                        continue;
                    }
                    decTotalQdFeiHj += tempItem.ZaoJiaProperty.Zzj;
                    decTotalZcFeiHj += tempItem.ZaoJiaProperty.Zgj;
                    decTotalAqwmFHj += tempItem.ZaoJiaProperty.Aqwm;
                    decTotalGfFeiHj += tempItem.ZaoJiaProperty.GfHj;
                }
            }
            // The displayed total sums all priced units, whether or not they matched a tender row.
            decimal totalValue = 0;
            foreach (var item in TbDwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 3)
                {
                    totalValue += item.ZaoJiaProperty.Zzj;
                }
            }
            // The sum is shown unrounded, in the decimal's default text form.
            frmScwstb.txtzzj.Text = "造价合计：" + totalValue;
        }

        #endregion

        #endregion

        #region 界面功能函数

        /// <summary>
        /// 关闭
        /// </summary>
        public void BtnClose()
        {
            // Closing the window only; nothing is saved or released here.
            frmScwstb.Close();
        }

        #region 招标模块

        /// <summary>
        /// 招标左双击
        /// </summary>
        public void ZbDbClick()
        {
            if (frmScwstb.dgZb.Selection.Row < 0) return;//选择行不能为空
            if (frmScwstb.dgTb.Selection.Row < 0) return;//选择行不能为空

            // Row indexes come from the selection, and both grids need a selection to pair the
            // rows.
            ZaoJia_Property_Xz gcObject = ((Collection<C1.WPF.FlexGrid.Row>)frmScwstb.dgZb.Rows)[frmScwstb.dgZb.Selection.Row].DataItem as ZaoJia_Property_Xz;
            // Both items are taken from the grids' current rows; the tender row decides whether
            // the copy is allowed.
            ZaoJia_Property_Xz tbGc = ((Collection<C1.WPF.FlexGrid.Row>)frmScwstb.dgTb.Rows)[frmScwstb.dgTb.Selection.Row].DataItem as ZaoJia_Property_Xz;

            if (gcObject.ZaoJiaProperty.Lb == 2)
            { return; }//是单项工程才可以进行编辑，工程不能进行编辑

            // Priced rows read from a bid file keep their own names; only rows loaded from a
            // project take the tender name.
            if (tbGc.FileType == "name")
            {
                MessageBox.Show(string.Format("该单位工程从工程文件获取！"), "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            if (tbGc.UnitProjectName != gcObject.UnitProjectName)
            {
                MessageBox.Show(string.Format("不同的另存文件，单位工程名称以当前工程文件为准！"), "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            // The tender name always wins; the message only tells the user when it differs.
            tbGc.UnitProjectName = gcObject.UnitProjectName;
        }

        /// <summary>
        /// 删除单位工程
        /// </summary>
        public void DelzbDwgc()
        {
            if (frmScwstb.dgZb.Selection.Row < 0) return;
            if (MessageBox.Show("确定删除选中数据?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            // SelectedItems holds every row in the selected range, and each one is cast to
            // ZaoJia_Property_Xz before removal.
            List<ZaoJia_Property_Xz> objList = ((IEnumerable)frmScwstb.dgZb.SelectedItems).Cast<ZaoJia_Property_Xz>().Select(item => item).ToList();
            foreach (var item in objList)
            {
                // Removing a header does not remove its units; the remaining units are renumbered
                // below with the rest.
                DwgcList.Remove(item);
            }
            //重置索引
            ReinitDwgcIndex();
            // Selection is saved before the collection is replaced, then restored after the grid
            // rebinds.
            int row = frmScwstb.dgZb.Selection.Row;
            int col = frmScwstb.dgZb.Selection.Column;
            DwgcList = DwgcList.ToObservableCollection();
            frmScwstb.dgZb.Select(row, col);
            frmScwstb.dgZb.AutoSizeRows(frmScwstb.dgZb.Rows, 5);
        }

        #endregion

        #region 投标模块

        /// <summary>
        /// 删除单位工程
        /// </summary>
        public void DeltbDwgc()
        {
            if (frmScwstb.dgTb.Selection.Row < 0) return;
            if (MessageBox.Show("确定删除选中数据?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            // Takes every selected priced row, as in DelzbDwgc.
            List<ZaoJia_Property_Xz> objList = ((IEnumerable)frmScwstb.dgTb.SelectedItems).Cast<ZaoJia_Property_Xz>().Select(item => item).ToList();
            foreach (var item in objList)
            {
                // Removing a priced row unpairs any tender unit with its code, which then adds
                // nothing to its header and is skipped when writing.
                TbDwgcList.Remove(item);
            }
            //重置索引
            ReinitTbDwgcIndex();
            // Row heights are refitted after the list and its totals change.
            frmScwstb.dgTb.AutoSizeRows(frmScwstb.dgTb.Rows, 5);
        }

        #endregion

        #endregion

    }
}
