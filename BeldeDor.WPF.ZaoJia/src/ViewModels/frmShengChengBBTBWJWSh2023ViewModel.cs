/*
 * Drives a WPF window that builds a bid or control-price XML file from a tender XML file and the
 * unit projects of one or more projects. The tender file fills DwgcList with group rows (LB_FB),
 * each followed by its unit rows (LB_DW), shown in TreeGrid. The bid side fills TbDwgcList, shown
 * in TableGrid, from the window's project, another project file or an XML bid file. Rows on the
 * two sides are paired by UnitProjectCode, both for the totals in RecalcTotal and when BtnCreatTB
 * writes each unit. BtnCreatTB runs ValidateProjectInfo and SaveProjectInfo, builds the document,
 * saves it and checks it against a schema, with IsKzjMode on the view switching extensions,
 * required fields and written elements.
 */
using ActiproSoftware.Windows.Controls.Docking;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// ViewModel 招标文件 --> 生成报表投标文件
    /// </summary>
    public class frmShengChengBBTBWJWSh2023ViewModel : ModelBase
    {
        /// <summary>
        /// The window this view model drives; every handler reads and writes its controls and its
        /// XmProject directly.
        /// </summary>
        private frmShengChengBBTBWJWSh2023 m_frmView;
        /// <summary>
        /// Backing field for DwgcList: the tender-side rows, with each group row followed by its
        /// unit rows in the order read from the tender XML.
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> m_dwgcList;
        /// <summary>
        /// Backing field for TbDwgcList: the bid-side rows, matched to DwgcList rows by
        /// UnitProjectCode.
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> m_tbDwgcList;
        /// <summary>
        /// Reused across SelZbFile calls, so its settings carry over from one pick to the next.
        /// </summary>
        private OpenFileDialog m_openFileDialog;
        private SaveFileDialog m_saveFileDialog;
        private string m_strLastDir;
        private string m_strDiQu;
        /// <summary>
        /// Extension of the bid or control-price file chosen by LoadFileFilter; SelFile compares
        /// picked extensions to it, and SelZbFile uses it to find the tender filter.
        /// </summary>
        private string m_strFileExt;
        /// <summary>
        /// Filter definitions from GcFuctionHelper; they must be loaded before LoadFileFilter
        /// searches them.
        /// </summary>
        private List<ZtbFilter> m_lstZtbFilter;
        private string m_strTemp;
        private bool m_bolFirst;

        #region CreatFile
        /// <summary>
        /// 构造方法
        /// </summary>
        public frmShengChengBBTBWJWSh2023ViewModel(frmShengChengBBTBWJWSh2023 _frmscwstb, string _strDiQu)
        {
            this.m_openFileDialog = new OpenFileDialog();
            this.m_saveFileDialog = new SaveFileDialog();
            this.m_strLastDir = string.Empty;
            this.m_strDiQu = string.Empty;
            this.m_strFileExt = string.Empty;
            this.m_lstZtbFilter = null;
            this.m_strTemp = string.Empty;
            this.m_bolFirst = true;

            this.m_frmView = _frmscwstb;

            // The region text selects the ZtbFilter entry in LoadFileFilter and prefixes the save
            // filter in BtnCreatTB.
            this.m_strDiQu = _strDiQu;

            // CheckProjectInfo runs on Loaded rather than in the constructor, so its dialog's
            // Owner is a window that is already shown.
            this.m_frmView.Loaded += this.View_Loaded;

            // BeginningEdit keeps rows tagged as tender-file rows read-only in the bid grid.
            this.m_frmView.TableGrid.BeginningEdit += this.TableGrid_BeginningEdit;
            // Each button and menu item routes to one public method; a double-click on TreeGrid
            // copies a tender unit name to the selected bid row.
            this.m_frmView.btnSelZb.Click += (s, e) => SelZbFile();
            this.m_frmView.btnSelFile.Click += (s, e) => SelFile();
            this.m_frmView.menudeletezb.Click += (s, e) => DelzbDwgc();
            this.m_frmView.menudeletetb.Click += (s, e) => DeltbDwgc();
            this.m_frmView.TreeGrid.MouseDoubleClick += (s, e) => ZbDbClick();
            this.m_frmView.btnCreat.Click += (s, e) => BtnCreatTB();
            this.m_frmView.btnClose.Click += (s, e) => BtnClose();

            // Loaded before LoadFileFilter, which searches this list.
            this.m_lstZtbFilter = GcFuctionHelper.GetZtbFilters();

            this.m_frmView.txtCreat.Text = "生成报价文件";
            this.m_frmView.GroupBoxtb.Header = "报价文件";
            this.m_frmView.ApplicationName = "生成《" + this.m_strDiQu + "》";

            GcPanelHelper.Listen(this.m_frmView, "frmShengChengBBTBWJWSh2023");
            // Both grids select row ranges, which lets DelzbDwgc and DeltbDwgc delete several
            // selected rows at once.
            this.m_frmView.TreeGrid.SetFgDefaultShowNum(SelectionMode.RowRange);
            this.m_frmView.TableGrid.SetFgDefaultShowNum(SelectionMode.RowRange);

            this.m_frmView.TreeGrid.CellFactory = new ZtbToolTipCellFactory();
            this.m_frmView.TableGrid.CellFactory = new ZtbToolTipCellFactory();

            // Both collections must exist before LoadTbDwgcList and LoadZbFile, which clear and
            // then fill them.
            this.DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();

            this.TbDwgcList = new ObservableCollection<ZaoJia_Property_Xz>();

            this.LoadFileFilter();

            this.LoadTbDwgcList();

            // Reloads the tender file chosen in an earlier use of this window, whose paths
            // SelZbFile keeps in static fields of the view. Passing true makes LoadZbFile skip the
            // file when its project name or code differ from the current project, and an empty
            // temp path loads nothing.
            this.LoadZbFile(frmShengChengBBTBWJWSh2023.m_strZbTempPath, frmShengChengBBTBWJWSh2023.m_strZbPath, true);
        }
        /// <summary>
        /// 加载清单文件定义
        /// </summary>
        private void LoadFileFilter()
        {
            // Takes the entry whose Keyword equals the region passed to the constructor;
            // control-price mode then uses its KzjFilter, bid mode its TbFilter.
            ZtbFilter ztbFilter = this.m_lstZtbFilter.FirstOrDefault(f => f.Keyword == this.m_strDiQu);
            if (this.m_frmView.IsKzjMode)
            {
                this.m_strFileExt = ztbFilter.KzjFilter;
            }
            else
            {
                this.m_strFileExt = ztbFilter.TbFilter;
            }
        }
        #endregion

        #region UI Command

        /// <summary>
        /// 单元测开始编辑事件
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void TableGrid_BeginningEdit(object s, CellEditEventArgs e)
        {
            C1FlexGrid grid = s as C1FlexGrid;
            // Only rows holding a ZaoJia_Property_Xz are editable.
            if (e.Row < grid.Rows.Count && e.Row >= 0)
            {
                if (e.Column < grid.Columns.Count && e.Column >= 0)
                {
                    // Rows not bound to a ZaoJia_Property_Xz, such as group rows, give null here
                    // and are not editable.
                    ZaoJia_Property_Xz rowItem = grid.Rows[e.Row].DataItem as ZaoJia_Property_Xz;
                    if (rowItem == null)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // CreateZbItem and CreateTbItem both set ZbFileType, so tender rows and rows
                    // read from an XML bid file stay read-only, while rows taken from projects can
                    // be edited.
                    if (rowItem.FileType.ToLower() == FlexGridStrConst.ZbFileType)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// 窗口加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Rows are sized once the grids have their items and layout.
            this.m_frmView.TreeGrid.AutoSizeRows();
            this.m_frmView.TableGrid.AutoSizeRows();
            this.CheckProjectInfo();
        }

        /// <summary>
        /// Raises PropertyChanged only when a different collection is assigned. Item adds and
        /// removals notify through the ObservableCollection itself, and callers assign a fresh copy
        /// to force the grid to rebind.
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get
            {
                return this.m_dwgcList;
            }
            set
            {
                if (m_dwgcList != value)
                {
                    this.m_dwgcList = value;
                    this.OnPropertyChanged("DwgcList");
                }
            }
        }

        /// <summary>
        /// Same pattern as DwgcList, for the bid-side rows.
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> TbDwgcList
        {
            get
            {
                return this.m_tbDwgcList;
            }
            set
            {
                if (m_tbDwgcList != value)
                {
                    this.m_tbDwgcList = value;
                    this.OnPropertyChanged("TbDwgcList");
                }
            }
        }

        /// <summary>
        /// 检查项目信息缺项
        /// </summary>
        private void CheckProjectInfo()
        {
            // Fills the name and code boxes from the project sheet of the first entry in gGcList,
            // which this class treats as the project-level entry throughout.
            this.m_frmView.ProjectCodeBox.Text = this.m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_XMBH);
            this.m_frmView.ProjectNameBox.Text = this.m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_XMMC);
            // Maps each required field key to the sheet it is read from; because the map is keyed
            // by field, a field can be checked on one sheet only.
            Dictionary<string, string> missingKeys = new Dictionary<string, string>();
            // The two modes require different field sets, read from the Gc, project and Rgxmkzj
            // sheets.
            if (this.m_frmView.IsKzjMode)
            {
                missingKeys.Add(XmJiaBenXX.m_GCBH, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_GCMC, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_AQWMJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_ZMJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_LWFWCBJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_BDCBJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_YSSBCBJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_GFJEHJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_ZGJTZF, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_ZNWYCBJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_JSWL_DLCBJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_YLWY_GWJCBJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_YLWY_W, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_QT, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_XMGK, SheetConstString.Rgxmkzj);
                missingKeys.Add(XmJiaBenXX.m_BZGS, SheetConstString.Rgxmkzj);
            }
            else
            {
                missingKeys.Add(XmJiaBenXX.m_ZZJFY, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_ZZJFYDX, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_GCBH, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_GCMC, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_GFJEHJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_ZGJTZF, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_BDCBJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_JSWL_DLCBJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_YSSBCBJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_YLWY_GWJCBJ, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_YLWY_W, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_QT, SheetConstString.Gc);
                missingKeys.Add(XmJiaBenXX.m_TBRQ, SheetConstString.m_XMXX);
                missingKeys.Add(XmJiaBenXX.m_TZXXBZ, SheetConstString.m_XMXX);
                missingKeys.Add(XmJiaBenXX.m_XMGK, SheetConstString.Rgxmkzj);
                missingKeys.Add(XmJiaBenXX.m_LR, SheetConstString.Rgxmkzj);
                missingKeys.Add(XmJiaBenXX.m_FBFX, SheetConstString.Rgxmkzj);
            }
            // Keeps only the entries whose value is empty on the active project. Example: if only
            // the overview key is blank, the map shrinks to that one entry and the update dialog
            // is opened for it alone.
            missingKeys = missingKeys.Where(kv => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(kv.Value, kv.Key))).ToDictionary(kv => kv.Key, kv => kv.Value);
            if (missingKeys.Any())
            {
                // ShowDialog blocks until the update dialog closes, so the second filter below
                // sees whatever the dialog stored.
                frmXmxxUpdate xmxxUpdate = new frmXmxxUpdate(GlobalZaoJia.gActiveXm, missingKeys);
                xmxxUpdate.Owner = this.m_frmView;
                xmxxUpdate.ShowDialog();
            }
            // Rechecks after the dialog; fields that are still empty only trigger an informational
            // message and do not stop the window.
            missingKeys = missingKeys.Where(kv => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(kv.Value, kv.Key))).ToDictionary(kv => kv.Key, kv => kv.Value);
            if (missingKeys.Any()) { MessageBox.Show("部分商务标单项缺项（单位工程编码/单位工程名称/单位工程造价等），不影响操作！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk); }
        }

        /// <summary>
        /// Reads a tender XML file into DwgcList. Each root child named m_File becomes a group row
        /// and each of its children a unit row, both built by CreateZbItem, with strFilePath stored
        /// as FilePath and strTempPath as FileTempPath.
        /// </summary>
        private void LoadZbFile(string strTempPath, string strFilePath, bool bolCheckProject)
        {
            // An empty path means no tender file has been chosen yet, and the list is left as it
            // is.
            if (strTempPath == "")
                return;
            // Cleared before the project check, so a file that fails the check leaves the tree
            // empty.
            DwgcList.Clear();
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(strTempPath);

            XmlNode rootNode = null;
            XmlNode fileNode = null;
            XmlNode childNode = null;

            rootNode = xmlDoc.SelectSingleNode(SheetConstString.m_CreatZBWJ);

            if (bolCheckProject)
            {
                // When bolCheckProject is true, the file is used only if both its root name and
                // code attributes equal the project's; on a mismatch the method returns without a
                // message.
                if (rootNode.Attributes.GetNamedItem(XmJiaBenXX.m_XMMC).Value != m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_XMMC)
                || rootNode.Attributes.GetNamedItem(XmJiaBenXX.m_XMBH).Value != m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_XMBH))
                {
                    return;
                }
            }
            // In SelZbFile's call, which skips the project check, these values can differ from the
            // project's and replace what the boxes showed.
            this.m_frmView.ProjectNameBox.Text = rootNode.Attributes.GetNamedItem(XmJiaBenXX.m_XMMC).Value;
            this.m_frmView.ProjectCodeBox.Text = rootNode.Attributes.GetNamedItem(XmJiaBenXX.m_XMBH).Value;

            this.m_frmView.txtSheng.Text = rootNode.Attributes.GetNamedItem(XmJiaBenXX.m_XMSHENG).Value;
            this.m_frmView.txtShi.Text = rootNode.Attributes.GetNamedItem(XmJiaBenXX.m_XMSHI).Value;
            // The district attribute is optional and becomes an empty string when absent; the
            // other attributes read here must exist on the root.
            this.m_frmView.txtQuxian.Text = rootNode.Attributes.GetNamedItem(XmJiaBenXX.m_XMQUXIAN) == null ? "" : rootNode.Attributes.GetNamedItem(XmJiaBenXX.m_XMQUXIAN).Value;
            this.m_frmView.ProjectOverviewBox.Text = rootNode.Attributes.GetNamedItem(SheetConstString.m_XMXX).Value;

            // The loops count from 1 and read Item(i - 1), so each child index from 0 to Count-1
            // is visited once. Root children with any other name are skipped.
            for (int i = 1; i <= rootNode.ChildNodes.Count; i++)
            {
                fileNode = rootNode.ChildNodes.Item(i - 1);
                if (fileNode.Name == SheetConstString.m_File)
                {
                    // Group row: code from m_GCBH, name from m_GCMC.
                    ZaoJia_Property_Xz item = CreateZbItem(fileNode.Attributes.GetNamedItem(SheetConstString.m_GCBH).Value,
                fileNode.Attributes.GetNamedItem(SheetConstString.m_GCMC).Value,
                strFilePath,
                strTempPath,
                GCProperty.LB_FB);

                    DwgcList.Add(item);

                    // Each child of a file node becomes a unit row placed directly after its group
                    // row; RecalcTotal and BtnCreatTB depend on this order.
                    for (int j = 1; j <= fileNode.ChildNodes.Count; j++)
                    {
                        childNode = fileNode.ChildNodes.Item(j - 1);
                        // Unit rows take their name from the UnitNameAttr attribute rather than
                        // m_GCMC.
                        ZaoJia_Property_Xz itemFb = CreateZbItem(childNode.Attributes.GetNamedItem(SheetConstString.m_GCBH).Value,
                            childNode.Attributes.GetNamedItem(GcFlexGridStrConst.UnitNameAttr).Value,
                strFilePath,
                strTempPath,
                GCProperty.LB_DW);

                        DwgcList.Add(itemFb);
                    }
                }
            }
            m_frmView.TreeGrid.AutoSizeRows();
        }

        /// <summary>
        /// Fills the bid side from the window's own project. The LB_XM filter drops project
        /// entries, and AddTbDwgc keeps only LB_DW entries from the rest.
        /// </summary>
        private void LoadTbDwgcList()
        {
            TbDwgcList.Clear();

            foreach (var property in m_frmView.XmProject.gGcList.Where(x => x.Lb != GCProperty.LB_XM))
            {
                AddTbDwgc(property, m_frmView.XmProject);
            }
            // RenumberTb also recalculates the totals, so the total label is current once the list
            // is filled.
            RenumberTb();
        }

        /// <summary>
        /// Adds one unit entry of a project to TbDwgcList; entries with any Lb other than LB_DW are
        /// ignored.
        /// </summary>
        private void AddTbDwgc(ZaoJia_Property p, XmProject_Data pXmProject)
        {
            if (p.Lb == GCProperty.LB_DW)
            {
                // A unit is a duplicate when a row with the same project path and the same GcGuid
                // is already listed; it is then reported and not added.
                if (TbDwgcList.Any(x => x.FilePath == pXmProject.m_path && x.ZaoJiaProperty.GcGuid == p.GcGuid))
                {
                    MessageBox.Show("单位工程\"" + p.Mc + "\"已插入在商务标生成表格中，不能重复插入，请查看【商务标文件-》单位统计表】！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    // The row gets its own new GUID; its link to the source unit is the
                    // ZaoJiaProperty reference set below.
                    ZaoJia_Property_Xz item = new ZaoJia_Property_Xz();
                    item.StrGcGuid = Guid.NewGuid().ToString();
                    item.UnitProjectName = p.GetValue(SheetConstString.m_Xmbgb, XmJiaBenXX.m_DWGCMC);
                    item.UnitProjectCode = p.GetValue(SheetConstString.m_Xmbgb, XmJiaBenXX.m_DWGCBH);
                    // Falls back to the m_GCMC value when the unit name field is empty.
                    if (item.UnitProjectName == "")
                    {
                        item.UnitProjectName = p.GetValue(SheetConstString.m_Xmbgb, XmJiaBenXX.m_GCMC);
                    }
                    item.ProjectName = p.GetValue(SheetConstString.m_Xmbgb, XmJiaBenXX.m_GCMC);
                    item.FilePath = pXmProject.m_path;
                    item.ZaoJiaProperty = p;
                    TbDwgcList.Add(item);
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 选择招标文件
        /// </summary>
        public void SelZbFile()
        {
            // Cleared so that an empty FileName after the dialog means nothing was picked.
            m_openFileDialog.FileName = "";
            var strZbFilter = string.Empty;
            // Finds the filter entry that owns the current bid or control-price extension and
            // takes its tender extension; with no match, the tender part of the filter stays
            // empty.
            ZtbFilter ztbFilter = this.m_lstZtbFilter.FirstOrDefault(f => f.TbFilter.ToLower() == this.m_strFileExt.ToLower() || f.KzjFilter.ToLower() == this.m_strFileExt.ToLower());
            if (ztbFilter != null)
            {
                strZbFilter = ztbFilter.ZbFilter;
            }
            m_openFileDialog.Filter = "招标文件(*" + strZbFilter + "xml" + FlexGridStrConst.FilterSeparator + strZbFilter + "xml" + "|*" + strZbFilter + "xml" ?? "";
            // Multiselect is on, but only FileName, the first selected file, is used below.
            m_openFileDialog.FilterIndex = 2;
            m_openFileDialog.Multiselect = true;
            m_openFileDialog.RestoreDirectory = true;
            m_openFileDialog.ShowDialog();

            if (m_openFileDialog.FileName == "")
                return;
            this.m_strLastDir = System.IO.Path.GetDirectoryName(m_openFileDialog.FileName);

            // Cleared before validation, so a missing schema or a declined validation error leaves
            // the tree empty.
            DwgcList.Clear();

            string strUnused = string.Empty;
            string strFilePath = string.Empty;
            string strTempPath = string.Empty;
            strFilePath = m_openFileDialog.FileName;
            // The file is read in place, so the same path serves as both file and temp path.
            strTempPath = strFilePath;

            string extension = System.IO.Path.GetExtension(m_openFileDialog.FileName);
            // The schema path is derived from the file; an empty result stops the load with a
            // message.
            string xsdPath = ClsBBZhaoTouBiaoXML.GetXsdFilePath(strFilePath, strTempPath);
            if (xsdPath == "")
            {
                MessageBox.Show("没有检查到" + strFilePath + "文件！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            string error = string.Empty;
            // A schema validation failure is shown with its error text, and the user may still
            // choose to continue.
            if (!HardwareInfo.JiaoYanXML(strTempPath, xsdPath, ref error))
            {
                if (MessageBox.Show("发生如下错误：" + error + "，您确定要继续生成吗？", "商务标文件(2020国标安装)", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
            }

            // No project check is made here, so a tender for another project can be loaded, and
            // its name and code replace those in the boxes.
            LoadZbFile(strTempPath, strFilePath, false);

            // Stored in static fields of the view, so the next window opened reloads this file in
            // its constructor.
            frmShengChengBBTBWJWSh2023.m_strZbPath = strFilePath;
            frmShengChengBBTBWJWSh2023.m_strZbTempPath = strTempPath;
        }

        /// <summary>
        /// 序号的重排
        /// </summary>
        private void RenumberZb()
        {
            // Numbers unit rows 1, 2, 3 across the whole list and blanks group rows. Example:
            // group, unit, unit, group, unit gives '', 1, 2, '', 3.
            int index = 1;
            foreach (var item in DwgcList)
            {
                if (item.ZaoJiaProperty.Lb == GCProperty.LB_FB)
                {
                    item.SerialNo = "";
                }
                else
                {
                    item.SerialNo = (index++).ToString();
                }
            }
            this.m_frmView.TreeGrid.AutoSizeRows();
        }

        /// <summary>
        /// 序号的重排（投标文件）
        /// </summary>
        private void RenumberTb()
        {
            // Same numbering as RenumberZb, applied to the bid side.
            int index = 1;
            foreach (var item in TbDwgcList)
            {
                if (item.ZaoJiaProperty.Lb == GCProperty.LB_FB)
                {
                    item.SerialNo = "";
                }
                else
                {
                    item.SerialNo = (index++).ToString();
                }
            }
            // Totals are recomputed here, so every add or delete on the bid side also updates the
            // total label.
            this.RecalcTotal();
            this.m_frmView.TableGrid.AutoSizeRows();
        }

        /// <summary>
        /// 转化编码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private string FormatCode(string code)
        {
            string result = string.Empty;
            result = code;
            if (code.Length == 1)
            {
                result = FlexGridStrConst.CodePrefixTwo + code;
            }
            if (code.Length == 2)
            {
                result = FlexGridStrConst.CodePrefixOne + code;
            }
            if (code.Length == 3)
            {
                result = code;
            }
            return result;
        }

        /// <summary>
        /// 选择清单投标文件
        /// </summary>
        public void SelFile()
        {
            // A fresh dialog on each call, unlike SelZbFile's shared one, and limited to a single
            // file.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.FileName = "";
            // The filter covers the unit and project file extensions plus the bid extension chosen
            // by LoadFileFilter.
            openFileDialog.Filter = "商务标文件(*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + FlexGridStrConst.FilterSeparator + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + FlexGridStrConst.FilterWildcard + m_strFileExt + FlexGridStrConst.FilterPatternStart + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + FlexGridStrConst.FilterSeparator + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + FlexGridStrConst.FilterWildcard + m_strFileExt ?? "";
            openFileDialog.FilterIndex = 2;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.ShowDialog();
            if (openFileDialog.FileName == "")
                return;

            this.m_strLastDir = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
            string extension = System.IO.Path.GetExtension(openFileDialog.FileName);
            // A file with the bid extension is parsed as an XML bid file; any other file is opened
            // as a project.
            if (extension?.ToLower() == m_strFileExt.ToLower())
            {
                string strFilePath = openFileDialog.FileName;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(strFilePath);

                XmlNode rootNode = null;
                XmlNode fileNode = null;
                XmlNode childNode = null;

                // Expects the same root element name that CreateTbBasicInfo writes.
                rootNode = xmlDoc.SelectSingleNode(SheetConstString.m_CreatTBFile);

                for (int i = 1; i <= rootNode.ChildNodes.Count; i++)
                {
                    fileNode = rootNode.ChildNodes.Item(i - 1);
                    if (fileNode.Name == SheetConstString.m_File)
                    {
                        // Only the unit children of each file node become rows. The file nodes add
                        // no group row, and no duplicate check is made in this branch.
                        for (int j = 1; j <= fileNode.ChildNodes.Count; j++)
                        {
                            childNode = fileNode.ChildNodes.Item(j - 1);
                            // Code and name come from m_DWGCBM and m_DWGCMC, and CreateTbItem
                            // reads the amounts from the node's child elements.
                            ZaoJia_Property_Xz item = CreateTbItem(childNode.Attributes.GetNamedItem(SheetConstString.m_DWGCBM).Value,
                            childNode.Attributes.GetNamedItem(SheetConstString.m_DWGCMC).Value,
                            strFilePath,
                            strFilePath,
                            GCProperty.LB_DW,
                            childNode);

                            TbDwgcList.Add(item);
                        }
                    }
                }
            }
            else
            {
                XmProject_Data project = null;
                // An already open project with the same path is reused instead of loading the file
                // again.
                XmProject_Data xmProject_Data = GlobalZaoJia.LstXm.FirstOrDefault(x => x.m_path == openFileDialog.FileName);
                if (xmProject_Data != null)
                    project = xmProject_Data;

                else
                {
                    // Otherwise the file is deserialized into a new project object; on failure a
                    // message is shown and nothing is added.
                    bool success = GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref project, false, true, false);
                    if (!success)
                    {
                        MessageBox.Show("单项加载不正确！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }

                // CheckFileSameInfo must accept the picked project against the window's project,
                // or nothing is added.
                if (!GcFuctionHelper.CheckFileSameInfo(this.m_frmView.XmProject, project))
                {
                    return;
                }

                // Project files contribute all non-project entries, other files only unit entries;
                // in both cases AddTbDwgc keeps LB_DW entries only.
                if (project.IsXm)
                {
                    foreach (var property in project.gGcList.Where(x => x.Lb != GCProperty.LB_XM))
                    {
                        AddTbDwgc(property, project);
                    }
                }
                else
                {
                    foreach (var property in project.gGcList.Where(x => x.Lb == GCProperty.LB_DW))
                    {
                        AddTbDwgc(property, project);
                    }
                }
            }

            // Runs after either branch, renumbering the rows and recalculating the totals.
            RenumberTb();
        }

        /// <summary>
        /// 添加文件item
        /// </summary>
        private ZaoJia_Property_Xz CreateZbItem(string strBh, string strMc, string strFilePath, string strTempPath, int lb)
        {
            // Builds a display row with a new GUID and a fresh ZaoJia_Property holding only Lb, so
            // the row carries no unit data of its own.
            ZaoJia_Property_Xz item = new ZaoJia_Property_Xz();
            item.StrGcGuid = Guid.NewGuid().ToString();
            item.UnitProjectCode = strBh;

            item.UnitProjectName = strMc;
            item.ProjectName = strMc;
            item.FilePath = strFilePath;
            item.FileTempPath = strTempPath;

            // ZbFileType makes TableGrid_BeginningEdit cancel edits on this row.
            item.FileType = FlexGridStrConst.ZbFileType;
            ZaoJia_Property p = new ZaoJia_Property();
            p.Lb = lb;
            item.ZaoJiaProperty = p;

            return item;
        }

        /// <summary>
        /// 添加文件item
        /// </summary>
        private ZaoJia_Property_Xz CreateTbItem(string strBh, string strMc, string strFilePath, string strTempPath, int lb, XmlNode node)
        {
            // Works like CreateZbItem but also reads amounts from the node's child elements.
            // FileType is also ZbFileType, so ValidateProjectInfo skips loading such rows and
            // ZbDbClick rejects them.
            ZaoJia_Property_Xz item = new ZaoJia_Property_Xz();
            item.StrGcGuid = Guid.NewGuid().ToString();
            item.UnitProjectCode = strBh;
            item.UnitProjectName = strMc;
            item.ProjectName = strMc;
            item.FilePath = strFilePath;
            item.FileTempPath = strTempPath;

            item.FileType = FlexGridStrConst.ZbFileType;
            ZaoJia_Property p = new ZaoJia_Property();
            p.Lb = lb;
            item.ZaoJiaProperty = p;

            // All four amounts start at zero, so a missing child element leaves zero for that
            // amount.
            item.ZaoJiaProperty.Zzj = decimal.Zero;
            item.ZaoJiaProperty.GfHj = decimal.Zero;
            item.ZaoJiaProperty.Aqwm = decimal.Zero;
            item.ZaoJiaProperty.Zgj = decimal.Zero;

            // gczj stays zero when qd_data is absent.
            decimal gczj = new decimal();

            XmlNode dataNode = node.SelectSingleNode("qd_data");
            if (dataNode != null)
            {
                // Zzj takes the qd_data amount attribute, and gczj takes its m_GCZJ attribute.
                item.ZaoJiaProperty.Zzj = dataNode.Attributes.GetNamedItem(FlexGridStrConst.AmountAttr).Value.StringToDecimal();
                gczj = dataNode.Attributes.GetNamedItem(XmJiaBenXX.m_GCZJ).Value.StringToDecimal();
            }
            dataNode = node.SelectSingleNode("CSGCFXPC_DATA");
            if (dataNode != null)
            {
                item.ZaoJiaProperty.GfHj = dataNode.Attributes.GetNamedItem(FlexGridStrConst.AmountAttr).Value.StringToDecimal();
            }

            // Zgj is gczj plus this element's amount when the element exists. Example: gczj 100
            // and an amount of 15 give 115; with no element, Zgj is 100.
            dataNode = node.SelectSingleNode("ojjineed_DATA");

            if (dataNode != null)
            {
                item.ZaoJiaProperty.Zgj = gczj + dataNode.Attributes.GetNamedItem(FlexGridStrConst.AmountAttr).Value.StringToDecimal();
            }
            else
            {
                item.ZaoJiaProperty.Zgj = gczj;
            }
            // Aqwm comes from the KHAQWMJF_DATA amount and stays zero when that element is absent.
            dataNode = node.SelectSingleNode("KHAQWMJF_DATA");
            if (dataNode != null)
            {
                item.ZaoJiaProperty.Aqwm = dataNode.Attributes.GetNamedItem(FlexGridStrConst.AmountAttr).Value.StringToDecimal();
            }

            return item;
        }

        /// <summary>
        /// 清单投标文件生成
        /// </summary>
        public void BtnCreatTB()
        {
            // The checks run in order and each can stop generation: at least one unit row on the
            // bid side, at least one registered DeList entry, field validation, saving names, then
            // the confirmation.
            if (TbDwgcList.All(x => x.ZaoJiaProperty.Lb != GCProperty.LB_DW))
            {
                MessageBox.Show("没有选中单位工程！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // Stops only when every entry in DeList is unregistered; a single registered entry is
            // enough to continue.
            var notRegistered = GlobalZaoJia.gSet.DeData.DeList.All(de => !de.IsRegistered);
            if (notRegistered)
            {
                MessageBox.Show("没有经过工路小灵通预算软件认证，无法在工路小灵通预算软件操作！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (!ValidateProjectInfo())
            {
                return;
            }
            // SaveProjectInfo writes the box values and bid row names back into the project before
            // any of them are read for output.
            if (!SaveProjectInfo())
            {
                return;
            }
            if (MessageBox.Show(m_frmView.IsKzjMode ? "您确定现在要生成开标文件吗？" : "您确定现在要生成清单投标文件吗？", "商务标文件(2020国标安装)", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            // The button and wait cursor are restored when the save dialog is cancelled, and in
            // the finally block on every return after it.
            this.m_frmView.btnCreat.IsEnabled = false;
            this.m_frmView.Cursor = System.Windows.Input.Cursors.Wait;
            // Refreshes the group sums on DwgcList before amounts are summed and written.
            this.RecalcTotal();

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            string strFilePath = "";
            if (m_frmView.IsKzjMode)
            {
                // The suggested name is the project name with the project file's extension
                // removed, followed by a mode-specific suffix kept on the view.
                saveFileDialog.FileName = m_frmView.XmProject.m_name.Replace(System.IO.Path.GetExtension(m_frmView.XmProject.m_path), "") + " " + frmShengChengBBTBWJWSh2023.m_strXMMCKZJ;
                saveFileDialog.Filter = m_strDiQu + "(*" + m_strFileExt + FlexGridStrConst.FilterSeparator + m_strFileExt + "|*" + m_strFileExt ?? "";
            }
            else
            {
                saveFileDialog.FileName = m_frmView.XmProject.m_name.Replace(System.IO.Path.GetExtension(m_frmView.XmProject.m_path), "") + " " + frmShengChengBBTBWJWSh2023.m_strXMMC;
                saveFileDialog.Filter = m_strDiQu + "(*" + m_strFileExt + FlexGridStrConst.FilterSeparator + m_strFileExt + "|*" + m_strFileExt ?? "";
            }
            saveFileDialog.DefaultExt = m_strFileExt;
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;
            bool? dialogResult = saveFileDialog.ShowDialog();
            // Only a true dialog result with a non-empty name continues.
            if (dialogResult.HasValue && dialogResult.Value && saveFileDialog.FileName != "")
            {
                strFilePath = saveFileDialog.FileName;
            }
            else
            {
                this.m_frmView.btnCreat.IsEnabled = true;
                this.m_frmView.Cursor = System.Windows.Input.Cursors.Arrow;
                return;
            }

            try
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                // CreateTbBasicInfo adds the declaration and root element; if it fails, the return
                // still passes through finally.
                if (!this.CreateTbBasicInfo(ref xmlDoc))
                {
                    xmlDoc = null;
                    return;
                }

                // totalzj sums Zzj over the bid unit rows. Example: units with 100.5 and 200 give
                // 300.5.
                decimal totalzj = new decimal();
                decimal zj = new decimal();
                foreach (var item in TbDwgcList)
                {
                    if (item.ZaoJiaProperty.Lb == GCProperty.LB_DW)
                    {
                        totalzj = totalzj + item.ZaoJiaProperty.Zzj;
                        zj = zj + item.ZaoJiaProperty.Zgj;
                    }
                }
                // The helper receives the mode and the bid extension before it writes anything.
                ClsBBZhaoTouBiaoXML ztbXml = new ClsBBZhaoTouBiaoXML(m_frmView.IsKzjMode, false);
                ztbXml.m_strFileExt = m_strFileExt;

                System.Xml.XmlElement dwgc_data = null;
                // XmlBasic is the root element created by CreateTbBasicInfo, and every later
                // element is appended to it.
                System.Xml.XmlNode XmlBasic = xmlDoc.SelectSingleNode(SheetConstString.m_CreatTBFile);
                // The description part is built from the tender rows, and the verification part
                // from the name box and two project fields.
                ztbXml.ShuoMingXX(xmlDoc, XmlBasic, DwgcList);
                ztbXml.WriteVerificationXml(xmlDoc, XmlBasic,
                    m_frmView.ProjectNameBox.Text.Trim(),
                    m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_XMGK),
                    m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_ZZJFY));

                // Control-price mode writes one m_Xmbgb element with project values copied as
                // stored, three copies of today's date, the bid total in Jine, and an overview
                // replaced by the literal 无 when empty.
                if (m_frmView.IsKzjMode)
                {
                    XmlElement dwgc_data_kzj = xmlDoc.CreateElement(SheetConstString.m_Xmbgb);
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_GCBH, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_GCBH));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_GCMC, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_GCMC));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_ZMJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_ZMJ));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_GFJEHJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_GFJEHJ));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_AQWMJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_AQWMJ));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_ZGJTZF, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_ZGJTZF));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_LWFWCBJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_LWFWCBJ));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_ZNWYCBJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_ZNWYCBJ));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_BDCBJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_BDCBJ));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_JSWL_DLCBJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_JSWL_DLCBJ));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_YSSBCBJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_YSSBCBJ));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_YLWY_GWJCBJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_YLWY_GWJCBJ));
                    DateTime nowdate = DateTime.Now;
                    dwgc_data_kzj.SetAttribute(SheetConstString.m_Date1, nowdate.ToString("yyyy年MM月dd号"));
                    dwgc_data_kzj.SetAttribute(SheetConstString.m_Date2, nowdate.ToString("yyyy年MM月dd号"));
                    dwgc_data_kzj.SetAttribute(SheetConstString.m_Date3, nowdate.ToString("yyyy年MM月dd号"));
                    // {0:F} gives fixed-point text with the culture's default number of decimals,
                    // which is two in common cultures. Example: 300.5 becomes 300.50.
                    dwgc_data_kzj.SetAttribute(SheetConstString.m_Jine, string.Format("{0:F}", totalzj));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_XMGK, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_XMGK) == "" ? "无" : m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_XMGK));
                    dwgc_data_kzj.SetAttribute(XmJiaBenXX.m_BZGS, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_BZGS));

                    XmlBasic.AppendChild(dwgc_data_kzj);
                }
                else
                {
                    // Bid mode writes one Gc element with project values, dates, the bid total and
                    // the category label of the sub-item field.
                    XmlElement dwgc_data_tb = xmlDoc.CreateElement(SheetConstString.Gc);
                    string fbfxStr = m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Rgxmkzj, XmJiaBenXX.m_FBFX);
                    // The stored category is number text: 1, 2 or 3 with one or two decimals is
                    // replaced by the matching label kept on the view, and any other text is
                    // written unchanged.
                    switch (fbfxStr)
                    {
                        case "1.0":
                        case "1.00":
                            fbfxStr = frmShengChengBBTBWJWSh2023.m_strYiLei;
                            break;
                        case "2.0":
                        case "2.00":
                            fbfxStr = frmShengChengBBTBWJWSh2023.m_strErLei;
                            break;
                        case "3.0":
                        case "3.00":
                            fbfxStr = frmShengChengBBTBWJWSh2023.m_strSanLei;
                            break;
                        default:
                            break;
                    }
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_GCBH, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_GCBH));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_GCMC, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_GCMC));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_ZZJFY, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_ZZJFY));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_ZZJFYDX, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_ZZJFYDX));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_GFJEHJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_GFJEHJ));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_ZGJTZF, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_ZGJTZF));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_AQWMJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_AQWMJ));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_XMGK, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_XMGK) == "" ? "无" : m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_XMGK));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_LWFWCBJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_LWFWCBJ));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_ZNWYCBJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_ZNWYCBJ));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_BDCBJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_BDCBJ));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_JSWL_DLCBJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_JSWL));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_YSSBCBJ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_YSSB));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_YLWY_GCZY, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Gc, XmJiaBenXX.m_QT));
                    dwgc_data_tb.SetAttribute(SheetConstString.m_Date1, DateTime.Now.ToString("yyyy年MM月dd号"));
                    dwgc_data_tb.SetAttribute(SheetConstString.m_Date2, DateTime.Now.ToString("yyyy年MM月dd号"));
                    dwgc_data_tb.SetAttribute(SheetConstString.m_Date3, DateTime.Now.ToString("yyyy年MM月dd号"));
                    // The profit value is parsed to a decimal and written below as Jine.
                    decimal lrValue = m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Rgxmkzj, XmJiaBenXX.m_LR).StringToDecimal();
                    // The FBFX attribute carries the bid total computed above, not the stored
                    // field value.
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_FBFX, totalzj.ToString());
                    // This XMGK value is read from the Rgxmkzj sheet and replaces the Gc-sheet
                    // value set earlier in this element, because SetAttribute overwrites an
                    // existing attribute.
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_XMGK, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Rgxmkzj, XmJiaBenXX.m_XMGK) == "" ? "无" : m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.Rgxmkzj, XmJiaBenXX.m_XMGK));
                    dwgc_data_tb.SetAttribute(SheetConstString.m_Jine, string.Format("{0:F}", lrValue));
                    dwgc_data_tb.SetAttribute(XmJiaBenXX.m_FBFXLB, fbfxStr);
                    XmlBasic.AppendChild(dwgc_data_tb);
                }
                // Walks the tender rows in list order. A group row opens a new File element, and
                // each unit row after it is written with that element, so every unit row needs a
                // group row before it.
                foreach (ZaoJia_Property_Xz item in this.DwgcList)
                {
                    if (item.ZaoJiaProperty.Lb == GCProperty.LB_FB)
                    {
                        dwgc_data = xmlDoc.CreateElement(SheetConstString.m_File);
                        dwgc_data.SetAttribute(SheetConstString.m_GCBH, item.UnitProjectCode);
                        dwgc_data.SetAttribute(SheetConstString.m_GCMC, item.UnitProjectName);
                        XmlBasic.AppendChild(dwgc_data);
                    }
                    else
                    {
                        ztbXml.UnitProjectCode = item.UnitProjectCode;
                        ztbXml.StrDWGCMC = item.UnitProjectName;

                        // The bid row is matched by code; a tender unit with no matching bid row
                        // is skipped and writes nothing.
                        var tbItem = this.TbDwgcList.FirstOrDefault(x => x.UnitProjectCode == item.UnitProjectCode && x.ZaoJiaProperty.Lb == GCProperty.LB_DW);

                        if (tbItem == null)
                        {
                            continue;
                        }

                        // Unit data is loaded on demand when the bid row's property has none yet;
                        // a load failure stops generation before anything is saved.
                        if (tbItem.ZaoJiaProperty.dwgc_data == null)
                        {
                            if (!GcOpenSave.DeserializeDWGC(tbItem.ZaoJiaProperty, false, false))
                            {
                                ExpMessageBox.Show(m_frmView, "加载工程失败！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                return;
                            }
                        }

                        // CreateTB receives the document, the current File element and the bid
                        // unit's property; a false result stops without saving.
                        if (!ztbXml.CreateTB(ref xmlDoc, ref dwgc_data, tbItem.ZaoJiaProperty))
                        {
                            return;
                        }

                        if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                        {
                            item.ZaoJiaProperty.dwgc_data.Dispose();
                            item.ZaoJiaProperty.dwgc_data = null;
                        }
                    }
                }

                //工程释放
                GcFuctionHelper.ReleaseMemory();

                // The file is written before schema validation, so an invalid file remains on disk
                // after the error message.
                xmlDoc.Save(strFilePath);

                string error = string.Empty;
                // Validation uses the schema found for the output path; if no schema is found,
                // generation ends with a message.
                string xsdPath = ClsBBZhaoTouBiaoXML.GetXsdFilePath(strFilePath, strFilePath);
                if (xsdPath == "")
                {
                    MessageBox.Show("没有检查到" + strFilePath + "文件！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                if (!HardwareInfo.JiaoYanXML(strFilePath, xsdPath, ref error))
                {
                    if (m_frmView.IsKzjMode)
                    {
                        MessageBox.Show("您要生成的开标文件格式有误，" + error, "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show("您要生成的清单投标文件格式有误，" + error, "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    return;
                }

                if (m_frmView.IsKzjMode)
                {
                    MessageBox.Show("生成开标文件成功！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("生成清单投标文件成功！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }

                // Opens a check window for the first tender row's file and the new file, then
                // shows the new file in Explorer.
                frmCheckZTBFileView checkView = new frmCheckZTBFileView(this.DwgcList[0].FilePath, strFilePath);
                checkView.Owner = m_frmView;
                checkView.ShowDialog();

                // The /select argument makes Explorer open the folder with the file highlighted.
                RWIniHelper.ShellExecute(new IntPtr(), "open", "explorer.exe", "/select,\"" + strFilePath + "\"", "", RWIniHelper.ShowCommands.SW_SHOWMAXIMIZED);
            }
            catch (Exception ex)
            {
                // Any exception is shown as a message, and finally still restores the button and
                // the cursor.
                MessageBox.Show("发生如下错误：" + ex.Message + "！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            finally
            {
                this.m_frmView.btnCreat.IsEnabled = true;
                this.m_frmView.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        /// <summary>
        /// 生成投标文件基本信息
        /// </summary>
        /// <param name="xs"></param>
        private bool CreateTbBasicInfo(ref System.Xml.XmlDocument xs)
        {
            // Adds the XML declaration and root element to the passed document and fills the
            // root's attributes from the boxes and the project. If anything throws, it shows a
            // message and returns false.
            try
            {
                System.Xml.XmlElement root;

                string strStart = string.Empty;
                string strEnd = string.Empty;
                string strRank = string.Empty;
                string strType = string.Empty;
                System.Xml.XmlDeclaration xmldecl;
                // Declares version 1.0 with utf-8 encoding; the declaration must be the document's
                // first node.
                xmldecl = xs.CreateXmlDeclaration("1.0", "utf-8", null);
                xs.AppendChild(xmldecl);
                root = xs.CreateElement(SheetConstString.m_CreatTBFile);
                xs.AppendChild(root);
                root.SetAttribute(XmJiaBenXX.m_XMBH, m_frmView.IsKzjMode ? m_frmView.ProjectCodeBox.Text : m_frmView.ProjectCodeBox.Text);
                root.SetAttribute(XmJiaBenXX.m_XMMC, m_frmView.IsKzjMode ? m_frmView.ProjectNameBox.Text : m_frmView.ProjectNameBox.Text);
                root.SetAttribute(XmJiaBenXX.m_TZXXBZ, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_TZXXBZ));
                root.SetAttribute(XmJiaBenXX.m_XMBBH, "2023");
                {
                    // The bid date field holds a start and an end separated by '~'. Example: 'A~B'
                    // gives start A and end B, while text with no '~' or with more than one leaves
                    // both empty.
                    string tbrq = m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_TBRQ);
                    string[] tbrqParts = tbrq.Split(new char[] { '~' });
                    if (tbrqParts.Length == 2)
                    {
                        strStart = tbrqParts[0];
                        strEnd = tbrqParts[1];
                    }
                }
                root.SetAttribute(XmJiaBenXX.m_TBRQSTARTL, strStart);
                root.SetAttribute(XmJiaBenXX.m_TBRQMACHINE, strEnd);
                root.SetAttribute(XmJiaBenXX.m_XMSHENG, m_frmView.txtSheng.Text);
                root.SetAttribute(XmJiaBenXX.m_XMSHI, m_frmView.txtShi.Text);
                root.SetAttribute(XmJiaBenXX.m_XMQUXIAN, m_frmView.txtQuxian.Text);
                root.SetAttribute(XmJiaBenXX.m_GCLEIXING, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_GCLEIXING));
                root.SetAttribute(SheetConstString.m_XMXX, m_frmView.ProjectOverviewBox.Text);
                // Construction kind and rank come from the first unit entry of the project; with
                // no unit entry, both attributes are written empty.
                ZaoJia_Property dwProperty = m_frmView.XmProject.gGcList.FirstOrDefault(x => x.Lb == GCProperty.LB_DW);
                if (dwProperty != null)
                {
                    string jszr = dwProperty.GetValue(SheetConstString.m_Xmbgb, XmJiaBenXX.m_JSZR);
                    // 新建 maps to LevelOne and 改扩建 to LevelThree; anything else, including empty
                    // text, maps to LevelTwo.
                    switch (jszr)
                    {
                        case "新建":
                            strType = FlexGridStrConst.LevelOne;
                            break;
                        case "改扩建":
                            strType = FlexGridStrConst.LevelThree;
                            break;
                        default:
                            strType = FlexGridStrConst.LevelTwo;
                            break;
                    }
                    string gcfl = dwProperty.GetValue(SheetConstString.m_Xmbgb, XmJiaBenXX.m_GCPTRGCFL);
                    // Rank labels not listed here leave strRank empty.
                    switch (gcfl)
                    {
                        case "一级":
                            strRank = FlexGridStrConst.LevelOne;
                            break;
                        case "二级":
                            strRank = FlexGridStrConst.LevelTwo;
                            break;
                        case FlexGridStrConst.RankLabelThreeA:
                        case FlexGridStrConst.RankLabelThreeB:
                        case "三级":
                            strRank = FlexGridStrConst.LevelThree;
                            break;
                        case FlexGridStrConst.RankLabelFour:
                            strRank = FlexGridStrConst.LevelFour;
                            break;
                        case FlexGridStrConst.RankLabelFive:
                            strRank = FlexGridStrConst.LevelFive;
                            break;
                    }
                }
                root.SetAttribute(XmJiaBenXX.m_JSZR, strType);
                root.SetAttribute(SheetConstString.m_Rank, strRank);
                // The days value passes through StringToDecimal and back to a string, so the
                // written text is the parsed number.
                root.SetAttribute(XmJiaBenXX.m_XMDAYS, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_XMDAYS).StringToDecimal().ToString());
                root.SetAttribute(XmJiaBenXX.m_XMSTARTDATE, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_XMSTARTDATE));
                root.SetAttribute(XmJiaBenXX.m_XMOVERDATE, m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_XMOVERDATE));
                root.SetAttribute(XmJiaBenXX.m_ZJGLZZLB, XmJiaBenXX.m_ZJGLZZLB);
                // The file type is LevelThree in control-price mode and LevelTwo in bid mode.
                root.SetAttribute(XmJiaBenXX.m_WJLX, m_frmView.IsKzjMode ? FlexGridStrConst.LevelThree : FlexGridStrConst.LevelTwo);
                // Defaults to LevelOne; only a stored value equal to m_ZLGLFZRDJLJ changes it to
                // LevelTwo.
                root.SetAttribute(XmJiaBenXX.m_ZLGLFZR, FlexGridStrConst.LevelOne);
                if (m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_ZLGLFZR) == XmJiaBenXX.m_ZLGLFZRLJ) { root.SetAttribute(XmJiaBenXX.m_ZLGLFZR, FlexGridStrConst.LevelOne); }
                if (m_frmView.XmProject.gGcList[0].GetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_ZLGLFZR) == XmJiaBenXX.m_ZLGLFZRDJLJ) { root.SetAttribute(XmJiaBenXX.m_ZLGLFZR, FlexGridStrConst.LevelTwo); }
                return true;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, FlexGridStrConst.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// 投标文件验证工程信息
        /// </summary>
        /// <returns></returns>
        private bool ValidateProjectInfo()
        {
            #region 投标文件验证工程信息
            // A blank name blocks generation and moves focus to the box; a blank code only asks
            // for confirmation.
            if (m_frmView.ProjectNameBox.Text.Trim() == "")
            {
                MessageBox.Show("请完善工程名称（项目名称）！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                m_frmView.ProjectNameBox.Focus();
                return false;
            }

            if (m_frmView.ProjectCodeBox.Text.Trim() == "")
            {
                if (MessageBox.Show("工程编号（项目编号）为空不影响重要指标计算，建议您完善信息后重新进行操作！您确定继续操作吗？%是%否", "商务标文件(2020国标安装)", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return false;
                }
            }
            // A tree group row with no children is a tender group without units. After one
            // message, every such row is removed in a single pass, and validation then continues
            // with the reduced list.
            foreach (C1.WPF.FlexGrid.Row datarow in m_frmView.TreeGrid.Rows)
            {
                ZaoJia_Property_Xz fbitem = datarow.DataItem as ZaoJia_Property_Xz;
                C1.WPF.FlexGrid.GroupRow groupRow = datarow as C1.WPF.FlexGrid.GroupRow;
                if (!groupRow.HasChildren && fbitem.ZaoJiaProperty.Lb == GCProperty.LB_FB)
                {
                    MessageBox.Show("存在单位工程没有子工程，此情况下无法执行操作！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    var emptyItems = m_frmView.TreeGrid.Rows.Where(r => !(r as C1.WPF.FlexGrid.GroupRow).HasChildren && (r.DataItem as ZaoJia_Property_Xz).ZaoJiaProperty.Lb == GCProperty.LB_FB).Select(r => r.DataItem as ZaoJia_Property_Xz).ToList();
                    foreach (var emptyItem in emptyItems)
                    {
                        DwgcList.Remove(emptyItem);
                    }

                    // Assigning a fresh copy raises PropertyChanged, so the grid rebinds to the
                    // reduced list.
                    DwgcList = DwgcList.ToObservableCollection();
                    break;
                }
            }

            // Either list being empty blocks generation; the tender list is checked first.
            if (DwgcList.Count == 0)
            {
                if (m_frmView.IsKzjMode)
                {
                    MessageBox.Show("没有选中单位工程，请添加单位工程在进行此操作！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    MessageBox.Show("没有选中单位工程，请添加单位工程在进行此操作！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            else if (TbDwgcList.Count == 0)
            {
                if (m_frmView.IsKzjMode)
                {
                    MessageBox.Show("没有选中单项或单位工程，请添加单项或单位工程在进行此操作！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    MessageBox.Show("没有选中单项或单位工程，请添加单项或单位工程在进行此操作！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }

            // Both sides must hold the same number of unit rows. Example: three tender units and
            // two bid units block generation.
            if (DwgcList.Count(x => x.ZaoJiaProperty.Lb == GCProperty.LB_DW) != TbDwgcList.Count(x => x.ZaoJiaProperty.Lb == GCProperty.LB_DW))
            {
                MessageBox.Show("请设置单项工程的根目录（目前不支持单个单项工程导入形式制作投标文件！！）", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // Only bid unit rows that were not read from an XML bid file are loaded and inspected
            // here.
            foreach (var item in TbDwgcList.Where(x => x.ZaoJiaProperty.Lb == GCProperty.LB_DW && x.FileType.ToLower() != FlexGridStrConst.ZbFileType))
            {
                string extension = System.IO.Path.GetExtension(item.FilePath);
                // GetExtension returns null only for a null path, so rows without a file path are
                // skipped.
                if (extension != null)
                {
                    if (item.ZaoJiaProperty.dwgc_data == null)
                    {
                        // Unit data is loaded when it is not already present, and a load failure
                        // blocks generation.
                        if (!GcOpenSave.DeserializeDWGC(item.ZaoJiaProperty, false, false, true))
                        {
                            ExpMessageBox.Show(m_frmView, "加载工程失败！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Exclamation, true, MessageBoxResult.None);
                            return false;
                        }
                    }

                    // Looks for the six summary levels LevelOne to LevelSix in the unit's cost
                    // list. A missing level only shows its own warning and does not block.
                    CostItem3 costItem = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Xmlb == FlexGridStrConst.LevelOne);
                    if (costItem == null)
                    {
                        MessageBox.Show("单项工程内所有单位工程中缺项“单位工程费用”或可能存在问题文件！请核实单位工程！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }

                    costItem = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Xmlb == FlexGridStrConst.LevelTwo);
                    if (costItem == null)
                    {
                        MessageBox.Show("单项工程内所有单位工程中缺项“单位除税工程造价”或可能存在问题文件！请核实单位工程！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }

                    costItem = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Xmlb == FlexGridStrConst.LevelThree);
                    if (costItem == null)
                    {
                        MessageBox.Show("单项工程内所有单位工程中缺项“单位人材机”或可能存在问题文件！请核实单位工程！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }

                    costItem = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Xmlb == FlexGridStrConst.LevelFour);
                    if (costItem == null)
                    {
                        MessageBox.Show("单项工程内所有单位工程中缺项“单位措施项目费”或可能存在问题文件！请核实单位工程！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }

                    costItem = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Xmlb == FlexGridStrConst.LevelFive);
                    if (costItem == null)
                    {
                        MessageBox.Show("单项工程内所有单位工程中缺项“单位其它活项目费”或可能存在问题文件！请核实单位工程！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }

                    costItem = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Xmlb == FlexGridStrConst.LevelSix);
                    if (costItem == null)
                    {
                        MessageBox.Show("单项工程内所有单位工程中缺项“单位规费”或可能存在问题文件！请核实单位工程！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }

                    // Data of units whose IsDwgcOpen flag is false is disposed again, so
                    // BtnCreatTB loads it anew when it writes those units.
                    if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                    {
                        item.ZaoJiaProperty.dwgc_data.Dispose();
                        item.ZaoJiaProperty.dwgc_data = null;
                    }
                }
            }

            //工程释放
            GcFuctionHelper.ReleaseMemory(false);

            #endregion

            return true;
        }

        /// <summary>
        /// 保存清单到投标文件项目
        /// </summary>
        /// <returns></returns>
        private bool SaveProjectInfo()
        {
            //保存标段头信息
            m_frmView.XmProject.gGcList[0].SetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_XMMC, m_frmView.ProjectNameBox.Text);
            // Together with the name saved just above, later reads of the project sheet return the
            // edited box values.
            m_frmView.XmProject.gGcList[0].SetValue(SheetConstString.m_XMXX, XmJiaBenXX.m_XMBH, m_frmView.ProjectCodeBox.Text);

            //保存单项工程单位工程编码名称
            foreach (var item in TbDwgcList)
            {
                // Group rows store code and name under the Xmbgb sheet with the DWGCBM key. Unit
                // rows use m_Xmbgb with DWGCBH, the same keys AddTbDwgc reads.
                if (item.ZaoJiaProperty.Lb == GCProperty.LB_FB)
                {
                    item.ZaoJiaProperty.SetValue(SheetConstString.Xmbgb, XmJiaBenXX.m_DWGCBM, item.UnitProjectCode);
                    item.ZaoJiaProperty.SetValue(SheetConstString.Xmbgb, XmJiaBenXX.m_DWGCMC, item.UnitProjectName);
                }
                else
                {
                    item.ZaoJiaProperty.SetValue(SheetConstString.m_Xmbgb, XmJiaBenXX.m_DWGCBH, item.UnitProjectCode);
                    item.ZaoJiaProperty.SetValue(SheetConstString.m_Xmbgb, XmJiaBenXX.m_DWGCMC, item.UnitProjectName);
                }
            }

            // This method has no failing path; the bool return lets BtnCreatTB treat it like the
            // other checks.
            return true;
        }

        /// <summary>
        /// 重算总金额
        /// </summary>
        private void RecalcTotal()
        {
            // Four running sums are reset at each group row, and totalzj is computed separately
            // afterwards.
            decimal zj_zj = new decimal();
            decimal zj_zgj = new decimal();
            decimal zj_aqwmf = new decimal();
            decimal zj_fbfxhj = new decimal();
            decimal totalzj = new decimal();
            // Walks DwgcList backward, so each group row, which precedes its units, receives the
            // sums of the unit rows after it. Example: group A, unit a1 (Zzj 10), unit a2 (20),
            // group B, unit b1 (5) gives B = 5 and A = 30.
            for (int i = this.DwgcList.Count; i > 0; i--)
            {
                ZaoJia_Property_Xz item = this.DwgcList[i - 1];
                if (item.ZaoJiaProperty.Lb == GCProperty.LB_FB)
                {
                    // Sums are rounded to two decimals when stored on the group row, then reset
                    // for the group before it.
                    item.ZaoJiaProperty.Zzj = zj_zj.Round(2);
                    item.ZaoJiaProperty.Zgj = zj_zgj.Round(2);
                    item.ZaoJiaProperty.Aqwm = zj_aqwmf.Round(2);
                    item.ZaoJiaProperty.GfHj = zj_fbfxhj.Round(2);
                    zj_zj = new decimal();
                    zj_zgj = new decimal();
                    zj_aqwmf = new decimal();
                    zj_fbfxhj = new decimal();
                }
                else
                {
                    // A tender unit takes its amounts from the bid row with the same code; units
                    // without a match add nothing.
                    var tbItem = this.TbDwgcList.FirstOrDefault(x => x.UnitProjectCode == item.UnitProjectCode && x.ZaoJiaProperty.Lb == GCProperty.LB_DW);
                    if (tbItem == null)
                        continue;
                    zj_zj += tbItem.ZaoJiaProperty.Zzj;
                    zj_zgj += tbItem.ZaoJiaProperty.Zgj;
                    zj_aqwmf += tbItem.ZaoJiaProperty.Aqwm;
                    zj_fbfxhj += tbItem.ZaoJiaProperty.GfHj;
                }
            }

            // The label total sums Zzj over the bid unit rows directly and does not depend on the
            // group sums above.
            foreach (var tbItem in this.TbDwgcList)
            {
                if (tbItem.ZaoJiaProperty.Lb == GCProperty.LB_DW)
                {
                    totalzj += tbItem.ZaoJiaProperty.Zzj;
                }
            }
            m_frmView.TotalLabel.Text = "总造价：" + totalzj;
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void BtnClose()
        {
            this.m_frmView.Close();
        }
        #endregion

        #region 招标文件单位工程列表操作
        /// <summary>
        /// Copies the unit name of the selected tender row to the selected bid row; both grids must
        /// have a selected row.
        /// </summary>
        public void ZbDbClick()
        {
            if (this.m_frmView.TreeGrid.Selection.Row < 0)
                return;
            if (m_frmView.TableGrid.Selection.Row < 0)
                return;
            ZaoJia_Property_Xz itemZb = this.m_frmView.TreeGrid.Rows[this.m_frmView.TreeGrid.Selection.Row].DataItem as ZaoJia_Property_Xz;
            ZaoJia_Property_Xz itemTb = this.m_frmView.TableGrid.Rows[this.m_frmView.TableGrid.Selection.Row].DataItem as ZaoJia_Property_Xz;
            // Group rows in the tree are ignored.
            if (itemZb.ZaoJiaProperty.Lb == GCProperty.LB_FB)
                return;

            string extension = System.IO.Path.GetExtension(itemTb.FilePath);
            // Bid rows read from an XML bid file carry ZbFileType and are rejected with a message.
            if (itemTb.FileType == FlexGridStrConst.ZbFileType)
            {
                MessageBox.Show("请先选择投标文件！", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            else
            {
                if (itemTb.UnitProjectName != itemZb.UnitProjectName)
                {
                    MessageBox.Show("必须选择标段文件的单位工程", "商务标文件(2020国标安装)", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                itemTb.UnitProjectName = itemZb.UnitProjectName;
            }
        }

        /// <summary>
        /// Deletes every selected tender row after one confirmation, then renumbers the rest.
        /// </summary>
        public void DelzbDwgc()
        {
            if (this.m_frmView.TreeGrid.Selection.Row < 0)
                return;

            if (MessageBox.Show("您确定要删除该项吗？", "商务标文件(2020国标安装)", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            // The selected items are copied to a list first, so the removals below do not change
            // the sequence being read.
            List<ZaoJia_Property_Xz> rrpms = this.m_frmView.TreeGrid.SelectedItems.Cast<ZaoJia_Property_Xz>().Select(item => item).ToList();
            foreach (ZaoJia_Property_Xz item in rrpms)
            {
                this.DwgcList.Remove(item);
            }
            this.RenumberZb();
            // The selection is read after removal and applied again after the collection is
            // replaced, because assigning a new collection rebinds the grid.
            int selRow = this.m_frmView.TreeGrid.Selection.Row;
            int selColumn = this.m_frmView.TreeGrid.Selection.Column;
            this.DwgcList = this.DwgcList.ToObservableCollection();
            this.m_frmView.TreeGrid.Select(selRow, selColumn);
            this.m_frmView.TreeGrid.AutoSizeRows(this.m_frmView.TreeGrid.Rows, 5);
        }

        /// <summary>
        /// Same as DelzbDwgc for the bid side; RenumberTb also updates the total label, and the
        /// collection is not replaced.
        /// </summary>
        public void DeltbDwgc()
        {
            if (this.m_frmView.TableGrid.Selection.Row < 0)
                return;
            if (MessageBox.Show("您确定要删除该项吗？", "商务标文件(2020国标安装)", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            List<ZaoJia_Property_Xz> rrpms = this.m_frmView.TableGrid.SelectedItems.Cast<ZaoJia_Property_Xz>().Select(item => item).ToList();
            foreach (ZaoJia_Property_Xz item in rrpms)
            {
                this.TbDwgcList.Remove(item);
            }

            this.RenumberTb();
            this.m_frmView.TableGrid.AutoSizeRows(this.m_frmView.TableGrid.Rows, 5);
        }
        #endregion
    }
}
