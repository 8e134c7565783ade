/*
 * Builds a bid XML file, or in m_view.m_bolKzj mode a "总表" file, from the current project and a
 * chosen tender XML file. The left grid (dgZb, DwgcList) lists DWGC entries read from the tender
 * file, and the right grid (dgTb, TbDwgcList) lists Lb 3 entries from project files or from other
 * bid XML files. Both lists are filled at construction, and the project's missing header fields
 * are prompted for once the dialog loads. Before writing, BtnCreatTB validates the two lists
 * against each other, writes edited codes and names back into the project and recomputes totals.
 * It then has CreateTBwj build the header, appends one element per right-side entry, saves the
 * file, re-checks it against its XSD and opens a viewer. The two lists are matched by
 * UnitProjectCode, and sometimes also by UnitProjectName, so keeping those values consistent is
 * what makes generation succeed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Common;
using Beldedor.Lock;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using StringLookup = StringTable.StringLookup;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// View model for frmShengChengTBWJWSh; it subscribes to the view's events in its constructor
    /// and reads and writes the view's controls directly instead of through bindings, so every
    /// method relies on m_view having been set there.
    /// </summary>
    public class frmShengChengTBWJWShViewModel : Models.ModelBase
    {
        #region Field

        /// <summary>
        /// The dialog passed to the constructor; also supplies XmProject, m_bolKzj and the static
        /// tender paths used throughout.
        /// </summary>
        frmShengChengTBWJWSh m_view = null;
        /// <summary>
        /// 单位工程列表,清单
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> _DwgcList = null;
        /// <summary>
        /// 单位工程列表，投标
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> _TbDwgcList = null;

        /// <summary>
        /// 文件选择对话框
        /// </summary>
        private OpenFileDialog _openFileDialog1 = new OpenFileDialog();

        private SaveFileDialog _saveExcelDialog = new SaveFileDialog();
        /// <summary>
        /// Directory of the last file chosen in either SelZbFile or SelFile.
        /// </summary>
        string strZbDir = string.Empty;

        /// <summary>
        /// Extension of bid files for the current mode, chosen by Init from the matching ZtbFilter;
        /// SelFile uses it to tell bid XML files from project files, and BtnCreatTB uses it as the
        /// save dialog's default extension. It stays empty when Init finds no matching filter
        /// entry.
        /// </summary>
        private string strzbFilter = string.Empty;
        private string strExtName = string.Empty;
        /// <summary>
        /// Loaded once in the constructor; Init and SelZbFile both search it, so it must be filled
        /// before either runs.
        /// </summary>
        List<ZtbFilter> ztbFilters = null;
        /// <summary>
        /// Starts as the keyword Init searches ztbFilters with, and is then set to the keyword of
        /// the entry found.
        /// </summary>
        string strMD5 = string.Empty;
        #endregion

        #region Construct

        /// <summary>
        /// Wires every control event to its handler, applies mode-specific labels, then fills both
        /// lists: first the right list from the current project, then the left list from the tender
        /// file remembered in the view's static paths. The collections must be created before Init,
        /// GetTbDwgcs and GetDwgcs run, because those methods call Clear and Add on them.
        /// </summary>
        public frmShengChengTBWJWShViewModel(frmShengChengTBWJWSh _frmscwstb)
        {
            m_view = _frmscwstb;
            m_view.Loaded += new RoutedEventHandler(frmScwj_tb_Loaded);
            m_view.dgTb.BeginningEdit += new EventHandler<CellEditEventArgs>(dgTb_BeginningEdit);
            m_view.btnSelZb.Click += (s, e) => SelZbFile();
            m_view.btnSelFile.Click += (s, e) => SelFile();
            m_view.menudeletezb.Click += (s, e) => DeleteSelectedUnits();
            m_view.menudeletetb.Click += (s, e) => DeleteSelectedTenderItems();
            m_view.dgZb.MouseDoubleClick += (s, e) => ZbDbClick();
            m_view.btnCreat.Click += (s, e) => BtnCreatTB();
            m_view.btnClose.Click += (s, e) => BtnClose();

            // Must run before Init, which reads this list.
            ztbFilters = GcFuctionHelper.GetZtbFilters();

            // In m_bolKzj mode the captions switch to the total-table wording; chkNodezc is
            // collapsed in both modes, so that checkbox never shows from this dialog.
            if (m_view.m_bolKzj)
            {
                m_view.Lblzb.Text = "总表";
                m_view.txtCreat.Text = "创建总表";
                m_view.GroupBoxtb.Header = "总表";
                m_view.chkNodezc.Visibility = System.Windows.Visibility.Collapsed;
                m_view.ApplicationName = "XMZBCreator";
            }
            else
            {
                m_view.txtCreat.Text = "创建投标文件";
                m_view.GroupBoxtb.Header = "投标工程文件列表";
                m_view.chkNodezc.Visibility = System.Windows.Visibility.Collapsed;
                m_view.ApplicationName = "TBWJCreator";
            }
            // Both grids use row-range selection, which DeleteSelectedUnits and
            // DeleteSelectedTenderItems rely on when they read SelectedItems.
            m_view.dgZb.SetFgDefaultShowNum(SelectionMode.RowRange);
            m_view.dgTb.SetFgDefaultShowNum(SelectionMode.RowRange);
            // Both grids share the same tooltip cell factory, so long codes and names show the
            // same way on either side.
            m_view.dgZb.CellFactory = new ZtbToolTipCellFactory();
            m_view.dgTb.CellFactory = new ZtbToolTipCellFactory();
            // Assigned through the properties so bindings are notified before the lists are first
            // filled.
            DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            TbDwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            Init();
            GetTbDwgcs();

            // The static paths are shared by every instance of the dialog, so reopening it reloads
            // the last chosen tender file. Passing true makes GetDwgcs load it only if its GCMC
            // still matches the project's name.
            GetDwgcs(frmShengChengTBWJWSh.m_strZbTempPath, frmShengChengTBWJWSh.m_strZbPath, true);
            
        }

        #endregion

        /// <summary>
        /// Sets ApplicationName for the mode and picks strzbFilter. It looks up the ZtbFilter whose
        /// Keyword equals the looked-up keyword, then takes KzjFilter in m_bolKzj mode and TbFilter
        /// otherwise. If no entry matches, strzbFilter and strMD5 keep their earlier values.
        /// </summary>
        void Init()
        {
            #region 初始化变量

            m_view.ApplicationName = m_view.m_bolKzj ? "XMZBCreator" : "TBWJCreator";
            strMD5 = StringLookup.GetString(100830);
            // FirstOrDefault returns the first entry with that keyword, so later duplicates in
            // ztbFilters are ignored.
            ZtbFilter temp = ztbFilters.FirstOrDefault(r => r.Keyword == strMD5);
            if (temp != null)
            {
                if (m_view.m_bolKzj)
                {
                    strzbFilter = temp.KzjFilter;
                    strMD5 = temp.Keyword;
                }
                else
                {
                    strzbFilter = temp.TbFilter;
                    strMD5 = temp.Keyword;
                }
            }

            #endregion
        }

        /// <summary>
        /// Cancels editing on any tender grid row that has no data item, or whose item came from
        /// a .tbwj file. This keeps codes and names read from a bid file unchanged.
        /// </summary>
        void dgTb_BeginningEdit(object sender, CellEditEventArgs e)
        {
            // Only the tender grid is wired to this handler, so sender is always dgTb.
            C1FlexGrid grid = sender as C1FlexGrid;
            // Out-of-range rows and columns are left to the grid's default handling.
            if (e.Row < grid.Rows.Count)
            {
                if (e.Row >= 0)
                {
                    if (e.Column < grid.Columns.Count && !(e.Column < 0))
                    {
                        ZaoJia_Property_Xz item = grid.Rows[e.Row].DataItem as ZaoJia_Property_Xz;
                        if (item == null)
                        {
                            e.Cancel = true;
                            return;
                        }

                        // The comparison is case-insensitive, so ".TBWJ" is blocked as well; only
                        // CreateZyWj and CreateTbZyWj set this file type.
                        if (item.FileType.ToLower() == ".tbwj")
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once the dialog has loaded: it sizes both grids' rows to their content, then checks
        /// the project header fields, which may open a modal editor owned by this dialog.
        /// </summary>
        void frmScwj_tb_Loaded(object sender, RoutedEventArgs e)
        {
            BeldeDor.WPF.ZaoJia.Common.Extensions.FlexGridExtension.AutoSizeRows(m_view.dgZb);
            BeldeDor.WPF.ZaoJia.Common.Extensions.FlexGridExtension.AutoSizeRows(m_view.dgTb);
            LoadProject();
        }

        /// <summary>
        /// Raises OnPropertyChanged only when a different collection instance is assigned.
        /// CheckCreateTbParam and DeleteSelectedUnits assign a new copy so bindings are told about
        /// it, while Add, Remove and Clear rely on the collection's own change events.
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> DwgcList { get { return _DwgcList; } set { if (_DwgcList != value) { _DwgcList = value; OnPropertyChanged("DwgcList"); } } }
        public ObservableCollection<ZaoJia_Property_Xz> TbDwgcList { get { return _TbDwgcList; } set { if (_TbDwgcList != value) { _TbDwgcList = value; OnPropertyChanged("TbDwgcList"); } } }

        /// <summary>
        /// Copies the project number and name into the text boxes. It then builds a map from field
        /// key to group name for the header fields the output file needs; the keys differ by mode,
        /// and one key is added in both modes. Fields still empty in GlobalZaoJia.gActiveXm are
        /// shown in frmXmxxUpdate for the user to fill in. Any that remain empty after the dialog
        /// closes only produce a warning and do not block the dialog.
        /// </summary>
        void LoadProject()
        {
            // Reads group 13006, keys BH and SJMC, of the first project entry; UpTbFile writes the
            // same group and keys back, so edits to these boxes round-trip.
            m_view.txtxmbh.Text = m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(13006), "BH");
            m_view.txtxmmc.Text = m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(13006), "SJMC");

            // Key is the field name and value is its group; Dictionary.Add throws on a repeated
            // key, so each lookup id may appear only once per branch plus the shared one below.
            Dictionary<string, string> keys = new Dictionary<string, string>();
            if (m_view.m_bolKzj)
            {
                keys.Add(StringLookup.GetString(64480), StringLookup.GetString(31476));
                keys.Add(StringLookup.GetString(64504), StringLookup.GetString(31476));
                keys.Add(StringLookup.GetString(82080), StringLookup.GetString(31476));
                keys.Add(StringLookup.GetString(82334), StringLookup.GetString(31476));
                keys.Add(StringLookup.GetString(64528), StringLookup.GetString(31476));
                keys.Add(StringLookup.GetString(64552), StringLookup.GetString(31476));
                keys.Add(StringLookup.GetString(82280), StringLookup.GetString(31476));
                keys.Add(StringLookup.GetString(82384), StringLookup.GetString(31476));
                keys.Add(StringLookup.GetString(64576), StringLookup.GetString(31476));
                keys.Add(StringLookup.GetString(81472), StringLookup.GetString(31476));
                keys.Add(StringLookup.GetString(64596), StringLookup.GetString(31476));
                keys.Add(StringLookup.GetString(81520), StringLookup.GetString(31476));

                keys.Add(StringLookup.GetString(82420), StringLookup.GetString(31528));
            }
            else
            {
                keys.Add(StringLookup.GetString(64638), StringLookup.GetString(31504));
                keys.Add(StringLookup.GetString(64662), StringLookup.GetString(31504));
                keys.Add(StringLookup.GetString(81388), StringLookup.GetString(31504));
                keys.Add(StringLookup.GetString(81424), StringLookup.GetString(31504));
                keys.Add(StringLookup.GetString(64576), StringLookup.GetString(31504));
                keys.Add(StringLookup.GetString(81472), StringLookup.GetString(31504));
                keys.Add(StringLookup.GetString(64596), StringLookup.GetString(31504));
                keys.Add(StringLookup.GetString(81520), StringLookup.GetString(31504));
                keys.Add(StringLookup.GetString(81568), StringLookup.GetString(31504));
                keys.Add(StringLookup.GetString(81588), StringLookup.GetString(31504));

                keys.Add(StringLookup.GetString(49228), StringLookup.GetString(13006));
                keys.Add(StringLookup.GetString(81652), StringLookup.GetString(31528));
                keys.Add(StringLookup.GetString(82242), StringLookup.GetString(31528));
                keys.Add(StringLookup.GetString(100838), StringLookup.GetString(31528));
            }
            keys.Add(StringLookup.GetString(81636), StringLookup.GetString(31528));
            // Keeps only fields whose current value is null or empty; if all are filled, no editor
            // is shown.
            keys = keys.Where(r => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(r.Value, r.Key))).ToDictionary(r => r.Key, r => r.Value);
            if (keys.Any())
            {
                frmXmxxUpdate frm = new frmXmxxUpdate(GlobalZaoJia.gActiveXm, keys);
                frm.Owner = m_view;
                frm.ShowDialog();
            }

            // Filters again after the editor closes, because the user may close it without filling
            // everything.
            keys = keys.Where(r => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(r.Value, r.Key))).ToDictionary(r => r.Key, r => r.Value);
            if (keys.Any())
            {
                MessageBox.Show("当前项目数据需要保存后,招标书才能正确组建数据!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Loads a tender XML file into DwgcList. path is the file that is parsed and becomes each
        /// item's FileTempPath, while sourcePath becomes its FilePath. When jychk is true the file
        /// is used only if its ZBS_INFO GCMC equals the project's SJMC.
        /// </summary>
        void GetDwgcs(string path, string sourcePath, bool jychk = false)
        {
            // Only the empty string returns early, and it does so before Clear, so an empty stored
            // path leaves the current list untouched.
            if (path == "")
            {
                return;
            }

            // Cleared before the name check below, so a GCMC mismatch leaves the left grid empty
            // and the text boxes unchanged.
            DwgcList.Clear();

            #region 获取单位工程

            XmlDocument xml = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            xml.XmlResolver = null;
            xml.Load(path);

            XmlNode xmlNodeGCInfo = null;  //工程基本信息
            XmlNode xmlNodeTZGC = null;  //特征工程
            XmlNode xmlEleSimpleElement = null;//叶子节点

            //添加工程基本信息
            xmlNodeGCInfo = xml.SelectSingleNode("EXPECT_GC_DJ/ZBS_INFO");
            // Exact, case-sensitive comparison against the project's SJMC in group 13006.
            if (jychk)
            {
                if (xmlNodeGCInfo.Attributes.GetNamedItem("GCMC").Value != m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(13006), "SJMC"))
                { return; }
            }
            m_view.txtxmmc.Text = xmlNodeGCInfo.Attributes.GetNamedItem("GCMC").Value;
            m_view.txtxmbh.Text = xmlNodeGCInfo.Attributes.GetNamedItem("GCBH").Value;

            //添加单位工程
            xmlNodeGCInfo = xml.SelectSingleNode("EXPECT_GC_DJ/GC_INFO");
            // Walks the children of GC_INFO with 1-based counters and Item(i - 1), so every child
            // is visited once; only DWGC_INFO children, and within them only DWGC children,
            // produce rows, so comments and other nodes are skipped.
            for (int i = 1; i <= xmlNodeGCInfo.ChildNodes.Count; i++)
            {
                xmlNodeTZGC = xmlNodeGCInfo.ChildNodes.Item(i - 1);
                if (xmlNodeTZGC.Name == "DWGC_INFO")
                {
                    for (int j = 1; j <= xmlNodeTZGC.ChildNodes.Count; j++)
                    {
                        xmlEleSimpleElement = xmlNodeTZGC.ChildNodes.Item(j - 1);
                        if (xmlEleSimpleElement.Name == "DWGC")
                        {
                            ZaoJia_Property_Xz dwgc1 = CreateZyWj(xmlEleSimpleElement.Attributes.GetNamedItem("DWGCNAME").Value,
                                xmlEleSimpleElement.Attributes.GetNamedItem("DWGCMC").Value, sourcePath, path, 3);

                            // Replaces the random GUID from CreateZyWj with the file's own GcGuid;
                            // BtnCreatTB copies this value into StrGUID for the matching
                            // right-side entry.
                            dwgc1.StrGcGuid = xmlEleSimpleElement.Attributes.GetNamedItem("GcGuid").Value;

                            DwgcList.Add(dwgc1);
                        }
                    }
                }
            }
            #endregion
            m_view.dgZb.AutoSizeRows();
        }

        /// <summary>
        /// 单位工程招投标文件列表
        /// </summary>
        void GetTbDwgcs()
        {
            TbDwgcList.Clear();

            // Lb 1 entries are skipped here, and GetXMTreeChildren adds only Lb 3 entries, so only
            // those reach the list.
            foreach (ZaoJia_Property item in m_view.XmProject.gGcList.Where(r => r.Lb != 1))
            {
                GetXMTreeChildren(item, m_view.XmProject);
            }

            int xh = 0;
            foreach (var item in TbDwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 3)
                {
                    xh += 1;
                    if (string.IsNullOrEmpty(item.UnitProjectCode))
                    {
                        item.UnitProjectCode = xh.ToString();
                    }
                }
            }

            CreateTbZyTree();
        }

        /// <summary>
        /// Adds one right-side entry for an Lb 3 project entry and ignores any other Lb. An entry
        /// whose file path and GcGuid are already in the list is reported and skipped, so the same
        /// unit cannot be added twice from the same file. FileType is not set here, so these
        /// entries stay editable in dgTb_BeginningEdit.
        /// </summary>
        void GetXMTreeChildren(ZaoJia_Property zaoJia_Property, XmProject_Data xmProject)
        {
            if (zaoJia_Property.Lb == 3)
            {
                if (TbDwgcList.Any(r => r.FilePath == xmProject.m_path && r.ZaoJiaProperty.GcGuid == zaoJia_Property.GcGuid))
                {
                    MessageBox.Show("当前文件:" + zaoJia_Property.Mc + "已被加载!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                ZaoJia_Property_Xz dwgc_xz = new ZaoJia_Property_Xz();
                // Code and name come from group 23758; UpTbFile writes edits back to the same
                // group and keys.
                dwgc_xz.UnitProjectCode = zaoJia_Property.GetValue(StringLookup.GetString(23758), "BH");
                dwgc_xz.UnitProjectName = zaoJia_Property.GetValue(StringLookup.GetString(23758), "SJMC");
                // When SJMC is empty the name falls back to Mc, which is also always used as
                // ProjectName.
                if (dwgc_xz.UnitProjectName == "")
                {
                    dwgc_xz.UnitProjectName = zaoJia_Property.GetValue(StringLookup.GetString(23758), "Mc");
                }
                dwgc_xz.ProjectName = zaoJia_Property.GetValue(StringLookup.GetString(23758), "Mc");
                dwgc_xz.FilePath = xmProject.m_path;
                dwgc_xz.ZaoJiaProperty = zaoJia_Property;
                TbDwgcList.Add(dwgc_xz);
            }
        }

        /// <summary>
        /// Lets the user pick a tender file for the left grid. The filter's extension is the
        /// ZbFilter of the entry whose TbFilter or KzjFilter equals strzbFilter, ignoring case. The
        /// file is converted to its XML form, its XSD is found and it is validated. The user may
        /// continue after a validation failure but not when no XSD is found.
        /// </summary>
        public void SelZbFile()
        {
            _openFileDialog1.FileName = "";
            string filter = string.Empty;
            ZtbFilter temp = ztbFilters.FirstOrDefault(r => r.TbFilter.ToLower() == strzbFilter.ToLower() || r.KzjFilter.ToLower() == strzbFilter.ToLower());
            if (temp != null)
            {
                filter = temp.ZbFilter;
            }
            // FilterIndex 2 below selects the second description/pattern pair in this filter
            // string.
            _openFileDialog1.Filter = StringLookup.GetString(96936) + filter + StringLookup.GetString(96954) + filter ?? "";
            _openFileDialog1.FilterIndex = 2;
            // Several files can be selected, but only FileName, which is the first selection, is
            // processed.
            _openFileDialog1.Multiselect = true;
            _openFileDialog1.RestoreDirectory = true;

            _openFileDialog1.ShowDialog();
            // An empty FileName after the dialog closes means it was cancelled.
            if (_openFileDialog1.FileName == "") return;
            strZbDir = System.IO.Path.GetDirectoryName(_openFileDialog1.FileName);

            // Cleared before the XSD and validation checks, so stopping at either of them leaves
            // the left grid empty.
            DwgcList.Clear();

            #region 添加文件 只支持1个文件名

            string path = string.Empty;
            string xmlBjPath = string.Empty;
            path = _openFileDialog1.FileName;
            xmlBjPath = path;
            string strext = System.IO.Path.GetExtension(_openFileDialog1.FileName);
            // The second argument 1 is passed as-is to ClsZhaoTouBiaoXML.ChuLiZtbXmlFilePath; its
            // result is the path that is validated, parsed and stored.
            xmlBjPath = ClsZhaoTouBiaoXML.ChuLiZtbXmlFilePath(_openFileDialog1.FileName, 1);
            string xmlXsd = ClsZhaoTouBiaoXML.GetXsdFilePath(path, xmlBjPath);
            if (xmlXsd == "")
            {
                MessageBox.Show("获取文件:" + path + "模式出错，请检查文件版本!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            string msg = string.Empty;
            if (!HardwareInfo.JiaoYanXML(xmlBjPath, xmlXsd, ref msg))
            {
                if (MessageBox.Show("文件:" + msg + " 可能无法正确读取信息文件,是否继续?", "社保公路造价软件", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                { return; }
            }
            // No name check here (jychk false), unlike the reload done by the constructor.
            GetDwgcs(xmlBjPath, path, false);

            // Both static paths get the converted XML path so the next dialog instance reloads
            // this file in its constructor.
            frmShengChengTBWJWSh.m_strZbPath = xmlBjPath;
            frmShengChengTBWJWSh.m_strZbTempPath = xmlBjPath;

            #endregion
        }

        /// <summary>
        /// Numbers left-grid rows in list order: Lb 2 rows get a blank serial and use no number,
        /// and all others count up from 1. For example, Lb values [3, 2, 3] give "1", "" and "2".
        /// </summary>
        void CreateZyTree()
        {
            int xh = 1;
            foreach (var item in DwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    item.SerialNo = "";
                }
                else
                {
                    item.SerialNo = xh.ToString();
                    xh++;
                }
            }

            m_view.dgZb.AutoSizeRows();
        }

        /// <summary>
        /// Same numbering as CreateZyTree but for the right list, followed by CalcTBWj so group
        /// subtotals and the total label follow every change to TbDwgcList.
        /// </summary>
        void CreateTbZyTree()
        {
            int xh = 1;
            foreach (var item in TbDwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    item.SerialNo = "";
                }
                else
                {
                    item.SerialNo = xh.ToString();
                    xh++;
                }
            }

            CalcTBWj();

            m_view.dgTb.AutoSizeRows();
        }

        /// <summary>
        /// Left-pads a code of one or two characters with zeros to three characters; "7" becomes
        /// "007" and "42" becomes "042". Codes of zero or three or more characters are returned
        /// unchanged.
        /// </summary>
        string FormatGCBH(string str)
        {
            string returnstr = string.Empty;
            returnstr = str;
            if (str.Length == 1)
            {
                returnstr = "00" + str;
            }
            if (str.Length == 2)
            {
                returnstr = "0" + str;
            }
            if (str.Length == 3)
            {
                returnstr = str;
            }

            return returnstr;
        }

        /// <summary>
        /// Adds entries to the right list from one chosen file without clearing what is already
        /// there. A file whose extension matches strzbFilter is read as bid XML; any other file is
        /// treated as a project. That project is taken from GlobalZaoJia.LstXm when it is already
        /// open, otherwise it is deserialized.
        /// </summary>
        public void SelFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.FileName = "";
            // The filter offers project and unit file extensions from GlobalZaoJia.gSet together
            // with the bid extension strzbFilter.
            openFileDialog.Filter = StringLookup.GetString(96964) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + StringLookup.GetString(96984) + strzbFilter + StringLookup.GetString(23454) +
                GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + StringLookup.GetString(96984) + strzbFilter ?? "";
            openFileDialog.FilterIndex = 2;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;

            openFileDialog.ShowDialog();
            if (openFileDialog.FileName == "") return;
            strZbDir = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
            String extName = System.IO.Path.GetExtension(openFileDialog.FileName);
            // Path.GetExtension returns an empty string, not null, for a name with no extension,
            // so such files go to the project branch.
            if (extName != null && extName.ToLower() == strzbFilter.ToLower())
            {
                string xmlPath = openFileDialog.FileName;
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(xmlPath);

                XmlNode xmlNodeDWGC = null;  //单位工程
                XmlNode xmlNodeTZGC = null;  //特征工程
                XmlNode xmlChildNode = null; //单位下一级

                //添加单位工程
                xmlNodeDWGC = xml.SelectSingleNode("EXPECT_GC_DJ/GC_INFO");
                // Unlike GetDwgcs, every child of a DWGC_INFO node becomes a row here without a
                // name check, and costs are read through CreateTbZyWj.
                for (int i = 1; i <= xmlNodeDWGC.ChildNodes.Count; i++)
                {
                    xmlChildNode = xmlNodeDWGC.ChildNodes.Item(i - 1);
                    if (xmlChildNode.Name == "DWGC_INFO")
                    {
                        for (int j = 1; j <= xmlChildNode.ChildNodes.Count; j++)
                        {
                            xmlNodeTZGC = xmlChildNode.ChildNodes.Item(j - 1);
                            // Both FilePath and FileTempPath are this XML file; BtnCreatTB reloads
                            // FileTempPath to copy the matching element into the output.
                            ZaoJia_Property_Xz dwgc1 = CreateTbZyWj(xmlNodeTZGC.Attributes.GetNamedItem("DWGCNAME").Value,
                                xmlNodeTZGC.Attributes.GetNamedItem("DWGCMC").Value, xmlPath, xmlPath, 3, xmlNodeTZGC);
                            TbDwgcList.Add(dwgc1);
                        }
                    }
                }
            }
            else
            {
                XmProject_Data selectXm = null;

                // An already open project is matched by exact path, so its in-memory state is used
                // instead of reading the file again.
                XmProject_Data tempXm = GlobalZaoJia.LstXm.FirstOrDefault(r => r.m_path == openFileDialog.FileName);
                if (tempXm != null)
                { selectXm = tempXm; }
                else
                {
                    if (!GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref selectXm, false, true, false))
                    {
                        MessageBox.Show("打开并解析工程信息失败!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }

                // A project that fails GcFuctionHelper.CheckFileSameInfo against the current
                // project adds nothing.
                if (!GcFuctionHelper.CheckFileSameInfo(m_view.XmProject, selectXm))
                { return; }

                // A project file (IsXm) contributes all entries except Lb 1, which
                // GetXMTreeChildren then narrows to Lb 3; any other file contributes its Lb 3
                // entries directly.
                if (selectXm.IsXm)
                {
                    foreach (var item in selectXm.gGcList.Where(r => r.Lb != 1))
                    {
                        GetXMTreeChildren(item, selectXm);
                    }
                }
                else
                {
                    foreach (var item in selectXm.gGcList.Where(r => r.Lb == 3))
                    {
                        GetXMTreeChildren(item, selectXm);
                    }
                }
            }
            // Runs after both branches so new entries get serial numbers and the totals are
            // recomputed.
            CreateTbZyTree();
        }

        /// <summary>
        /// Builds a left-grid row from a tender DWGC node with a new GUID, later replaced by
        /// GetDwgcs. The row holds a fresh ZaoJia_Property whose only set value is Lb, and its
        /// FileType is ".tbwj".
        /// </summary>
        ZaoJia_Property_Xz CreateZyWj(string name, string mingcheng, string filepath, string xmlpath, int leibie)
        {
            ZaoJia_Property_Xz dwgc = new ZaoJia_Property_Xz();
            dwgc.StrGcGuid = Guid.NewGuid().ToString();
            dwgc.UnitProjectCode = name;
            if (dwgc.UnitProjectCode == "")
            {
                // When DWGCNAME is empty it tries FormatGCBH of this new object's SerialNo, which
                // CreateZyTree has not yet assigned. The code is used only if no existing row
                // already has it, otherwise the code stays empty.
                if (DwgcList.All(r => r.UnitProjectCode != FormatGCBH(dwgc.SerialNo)))
                {
                    dwgc.UnitProjectCode = FormatGCBH(dwgc.SerialNo);
                }
            }
            dwgc.UnitProjectName = mingcheng;
            dwgc.ProjectName = mingcheng;
            dwgc.FilePath = filepath;
            dwgc.FileTempPath = xmlpath;
            dwgc.FileType = ".tbwj";
            ZaoJia_Property zy = new ZaoJia_Property();
            zy.Lb = leibie;
            dwgc.ZaoJiaProperty = zy;
            return dwgc;
        }

        /// <summary>
        /// Builds a right-grid row from a DWGC node of a bid XML file, reading its money values
        /// from child elements. Each missing child leaves its value at 0. Zzj comes from
        /// DXDBJJ_INFO ZZJ, GfHj from FDWGC ZZJ and Aqwm from DJDDLJI ZZJ.
        /// </summary>
        ZaoJia_Property_Xz CreateTbZyWj(string name, string mingcheng, string filepath, string xmlpath, int leibie, XmlNode dwgc2)
        {
            ZaoJia_Property_Xz dwgc = new ZaoJia_Property_Xz();
            dwgc.StrGcGuid = Guid.NewGuid().ToString();
            dwgc.UnitProjectCode = name;
            dwgc.UnitProjectName = mingcheng;
            dwgc.ProjectName = mingcheng;
            dwgc.FilePath = filepath;
            dwgc.FileTempPath = xmlpath;
            dwgc.FileType = ".tbwj";
            ZaoJia_Property zy = new ZaoJia_Property();
            zy.Lb = leibie;
            dwgc.ZaoJiaProperty = zy;
            dwgc.ZaoJiaProperty.Zzj = 0;
            dwgc.ZaoJiaProperty.GfHj = 0;
            dwgc.ZaoJiaProperty.Aqwm = 0;
            dwgc.ZaoJiaProperty.Zgj = 0;
            // Holds DXDBJJ_INFO's GFHJ so Zgj can be built from it. For example, GFHJ "100" and
            // GCLXZJBFY_HZ ZZJ "20" give Zgj 120; without the GCLXZJBFY_HZ node Zgj is 100.
            decimal Gclxzjbfy = 0;
            // SelectSingleNode with a bare name matches only a direct child element of this DWGC
            // node.
            XmlNode xmlTemp = dwgc2.SelectSingleNode("DXDBJJ_INFO");
            if (xmlTemp != null)
            {
                dwgc.ZaoJiaProperty.Zzj = xmlTemp.Attributes.GetNamedItem("ZZJ").Value.StringToDecimal();
                Gclxzjbfy = xmlTemp.Attributes.GetNamedItem("GFHJ").Value.StringToDecimal();
            }
            xmlTemp = dwgc2.SelectSingleNode("FDWGC");
            if (xmlTemp != null)
            {
                dwgc.ZaoJiaProperty.GfHj = xmlTemp.Attributes.GetNamedItem("ZZJ").Value.StringToDecimal();
            }
            xmlTemp = dwgc2.SelectSingleNode("GCLXZJBFY_HZ");
            if (xmlTemp != null)
            {
                dwgc.ZaoJiaProperty.Zgj = Gclxzjbfy + xmlTemp.Attributes.GetNamedItem("ZZJ").Value.StringToDecimal();
            }
            else
            {
                dwgc.ZaoJiaProperty.Zgj = Gclxzjbfy;
            }
            xmlTemp = dwgc2.SelectSingleNode("DJDDLJI");
            if (xmlTemp != null)
            {
                dwgc.ZaoJiaProperty.Aqwm = xmlTemp.Attributes.GetNamedItem("ZZJ").Value.StringToDecimal();
            }

            return dwgc;
        }

        /// <summary>
        /// Creates the output file in this order: cheap checks, CheckCreateTbParam, UpTbFile, a
        /// confirmation, CalcTBWj, the save dialog, CreateTBwj for the header, one element per Lb 3
        /// right-side entry, a summary list, saving, XSD validation, then the viewer and an
        /// external program. UpTbFile runs before the confirmation, so codes and names are written
        /// back to the project even if the user then answers No.
        /// </summary>
        public void BtnCreatTB()
        {
            #region 检查是否符合生成投标文件要求

            // All returns true on an empty list, so an empty right list also stops here.
            if (TbDwgcList.All(r => r.ZaoJiaProperty.Lb != 3))
            {
                MessageBox.Show("当前未选择任何工程，请先在“招标文件列表”中点击“选择”按钮选取需要添加的投标文件,然后才能生成标书!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Stops when no DeList entry is registered, which includes an empty DeList.
            if (GlobalZaoJia.gSet.DeData.DeList.All(r => !r.IsRegistered))
            {
                MessageBox.Show("未注册用户无法执行本次操作", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (!CheckCreateTbParam())
            { return; }
            if (!UpTbFile())
            { return; }
            if (MessageBox.Show(m_view.m_bolKzj ? "是否创建总表编标文件?" : "是否创建投标文件?", "社保公路造价软件", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            { return; }
            #endregion

            // Recomputes subtotals from the current TbDwgcList values before any of them are
            // written.
            CalcTBWj();
            SaveFileDialog saveDialog = new SaveFileDialog();
            string path = "";
            if (m_view.m_bolKzj)
            {
                // The default name is the project name with every occurrence of the project file's
                // extension removed, plus a mode suffix; for example "abc.ext" becomes "abc_总表".
                saveDialog.FileName = m_view.XmProject.m_name.Replace(System.IO.Path.GetExtension(m_view.XmProject.m_path), "") + "_总表";
                saveDialog.Filter = StringLookup.GetString(100850) + strzbFilter + StringLookup.GetString(96954) + strzbFilter ?? "";
            }
            else
            {
                saveDialog.FileName = m_view.XmProject.m_name.Replace(System.IO.Path.GetExtension(m_view.XmProject.m_path), "") + "_投标文件";
                saveDialog.Filter = StringLookup.GetString(100886) + strzbFilter + StringLookup.GetString(96954) + strzbFilter ?? "";
            }
            saveDialog.DefaultExt = strzbFilter;
            saveDialog.FilterIndex = 1;
            saveDialog.RestoreDirectory = true;

            // ShowDialog returns a nullable bool; only an explicit true with a non-empty name
            // continues.
            bool? bl = saveDialog.ShowDialog();
            if (bl.HasValue && bl.Value && saveDialog.FileName != "")
            {
                path = saveDialog.FileName;
            }
            else
            { return; }

            try
            {
                #region 创建投标文件

                // The button and cursor are restored in finally, which also runs for each return
                // inside this try.
                m_view.btnCreat.IsEnabled = false;
                m_view.Cursor = Cursors.Wait;

                XmlDocument xml = new XmlDocument();
                // CreateTBwj fills the empty document with the declaration, ZBS_INFO and GC_INFO
                // plus one header element; it shows its own message when it fails.
                if (!CreateTBwj(ref xml))
                {
                    xml = null;
                    return;
                }

                ClsZhaoTouBiaoXML clsCreateDocument = new ClsZhaoTouBiaoXML(m_view.m_bolKzj, false);
                XmlElement xmlNodeGCInfo = null;//使用中的工程章节
                XmlElement xmlNodeDWGC = null;  //单位工程
                XmlElement xmlNodeTZGC = null;  //工程节点
                XmlElement xmlEleSimpleElement = null;//叶子节点

                // GC_INFO was created by CreateTBwj; every unit element goes under a new DWGC_INFO
                // inside it.
                xmlNodeTZGC = xml.SelectSingleNode("EXPECT_GC_DJ/GC_INFO") as XmlElement;
                // 创建根数据
                xmlNodeGCInfo = xml.CreateElement("DWGC_INFO");
                xmlNodeTZGC.AppendChild(xmlNodeGCInfo);
                int xmindex = 0;
                // Each Lb 3 entry sets its code, name and Zzj on the shared clsCreateDocument
                // before its element is written.
                foreach (ZaoJia_Property_Xz item in TbDwgcList.Where(r => r.ZaoJiaProperty.Lb == 3))
                {
                    xmindex++;

                    string strext = System.IO.Path.GetExtension(item.FilePath);
                    clsCreateDocument.ProjectCode2 = item.UnitProjectCode;
                    clsCreateDocument.StrDWGCMC = item.UnitProjectName;
                    clsCreateDocument.decDWGCHJ = item.ZaoJiaProperty.Zzj;

                    // The left row is matched on both code and name; StrGUID is assigned only when
                    // such a row exists.
                    ZaoJia_Property_Xz itemtemp = DwgcList.FirstOrDefault(r => r.UnitProjectCode == item.UnitProjectCode && r.UnitProjectName == item.UnitProjectName);
                    if (itemtemp != null)
                    {
                        clsCreateDocument.StrGUID = itemtemp.StrGcGuid;
                    }
                    // Units read from a bid file have no cost data, so their element is copied
                    // from that file.
                    if (item.FileType.ToLower() == ".tbwj")
                    {
                        // Reopens the bid file and copies the first DWGC_INFO child with the same
                        // DWGCNAME and DWGCMC. ImportNode is required because a node from another
                        // document cannot be appended directly. Nothing is appended if no child
                        // matches.
                        XmlDocument xmlTb = new XmlDocument();
                        xmlTb.XmlResolver = null;
                        xmlTb.Load(item.FileTempPath);
                        foreach (XmlNode xmlNodeTb in xmlTb.SelectNodes("EXPECT_GC_DJ/GC_INFO/DWGC_INFO/*"))
                        {
                            if (xmlNodeTb.Attributes.GetNamedItem("DWGCNAME").Value == item.UnitProjectCode
                                && xmlNodeTb.Attributes.GetNamedItem("DWGCMC").Value == item.UnitProjectName)
                            {
                                xmlNodeGCInfo.AppendChild(xml.ImportNode(xmlNodeTb, true));
                                break;
                            }
                        }
                        // The copied element stands in for CreateTB, so these entries skip the
                        // data loading below.
                        continue;
                    }
                    // Unit data is loaded only when it is not already in memory; on failure
                    // nothing is saved and finally restores the UI.
                    if (item.ZaoJiaProperty.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(item.ZaoJiaProperty, false, false, true))
                        {
                            ExpMessageBox.Show(m_view, "加载单位工程数据发生错误,请重新选择文件!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                            return;
                        }
                    }
                    // CreateTB appends this unit's element under xmlNodeGCInfo; when it returns
                    // false the method stops without saving or a message from here.
                    if (!clsCreateDocument.CreateTB(ref xml, ref xmlNodeGCInfo, item.ZaoJiaProperty)) return;

                    // Data loaded only for this export is disposed unless the unit is open
                    // elsewhere (IsDwgcOpen), keeping memory down across many units.
                    if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                    {
                        item.ZaoJiaProperty.dwgc_data.Dispose();
                        item.ZaoJiaProperty.dwgc_data = null;
                    }
                }
                // 创建工程节点
                xmlNodeDWGC = xml.CreateElement("GC_INFO");
                xmlNodeGCInfo.AppendChild(xmlNodeDWGC);
                int xm = 1;
                foreach (ZaoJia_Property_Xz item in TbDwgcList.Where(r => r.ZaoJiaProperty.Lb == 3))
                {
                    xmlEleSimpleElement = xml.CreateElement("DWGC");
                    xmlNodeDWGC.AppendChild(xmlEleSimpleElement);
                    xmlEleSimpleElement.SetAttribute("DWGCNAME", item.UnitProjectCode);
                    xmlEleSimpleElement.SetAttribute("DWGCMC", item.UnitProjectName);
                    // decimal.ToString uses the current culture's number format.
                    xmlEleSimpleElement.SetAttribute("ZZJ", item.ZaoJiaProperty.Zzj.ToString());
                    xmlEleSimpleElement.SetAttribute("GcGuid", "");
                    xm++;
                }

                #region 释放内存

                GcFuctionHelper.ReleaseMemory(false);
                #endregion

                #region 保存文件

                // XmlDocument.Save with a path uses the encoding named in the declaration, which
                // CreateTBwj sets to GB2312.
                xml.Save(path);

                #endregion

                #region 检查保存的文件是否有效
                // The saved file is checked against its XSD; on failure only a warning is shown
                // and the file stays on disk.
                string xmlBjPath = path;
                string xmlXsd = ClsZhaoTouBiaoXML.GetXsdFilePath(xmlBjPath, xmlBjPath);
                if (xmlXsd == "")
                {
                    MessageBox.Show("获取文件:" + path + "模式出错，请检查文件版本!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                string msg1 = string.Empty;
                if (!HardwareInfo.JiaoYanXML(xmlBjPath, xmlXsd, ref msg1))
                {
                    if (m_view.m_bolKzj)
                    { MessageBox.Show("文件:" + msg1 + StringLookup.GetString(97514), "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Warning); }
                    else
                    { MessageBox.Show("文件:" + msg1 + StringLookup.GetString(97576), "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Warning); }
                    return;
                }
                #endregion

                if (m_view.m_bolKzj)
                {
                    MessageBox.Show("创建总表文件成功!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("创建投标文件成功!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                // DwgcList has at least one row here because CheckCreateTbParam returns false when
                // it is empty.
                frmCheckZTBFileView view = new frmCheckZTBFileView(DwgcList[0].FilePath, path);
                view.Owner = m_view;
                view.ShowDialog();

                // Starts the program named by the looked-up string with " m" and the quoted output
                // path as arguments.
                RWIniHelper.ShellExecute(IntPtr.Zero, "open", StringLookup.GetString(97774), " m \"" + path + "\"", "", RWIniHelper.ShowCommands.SW_SHOWNORMAL);
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from building, saving or checking ends up here and is shown with
                // its message.
                MessageBox.Show("文件:" + ex.Message + "\n资料未保存，请重新生成!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            finally
            {
                m_view.btnCreat.IsEnabled = true;
                m_view.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// 创建招投标文件，检查
        /// </summary>
        /// <returns></returns>
        bool CreateTBwj(ref XmlDocument xml)
        {
            decimal JE = 0;
            decimal ZZJ = 0;
            decimal ZGJ = 0;
            try
            {
                #region 计算项目中工程参数
                foreach (ZaoJia_Property_Xz item in TbDwgcList)
                {
                    if (item.ZaoJiaProperty.Lb == 3)
                    {
                        ZZJ += item.ZaoJiaProperty.Zzj;
                        ZGJ += item.ZaoJiaProperty.Zgj;
                    }
                }

                string msg = string.Empty; //用于记录信息
                HardwareInfo clsqt = new HardwareInfo();
                // The MAC address read through WMI is used when it is non-empty; otherwise the
                // DOS-based read supplies it.
                msg = clsqt.GetMacAddressByWMI();
                if (msg == "") { msg = clsqt.GetMacAddressByDos(); }
                string info = string.Empty;
                // The lock value is read with the arguments given, then passed through
                // LockCheck.MoveAwayZeroText; it is written into the bid branch below.
                info = LockCheck.ReadSuoHaoFromDog(1901, 40);
                info = LockCheck.MoveAwayZeroText(info);


                #endregion

                #region 创建XML文件

                XmlDeclaration xmldecl;

                // The GB2312 encoding named here also controls how Save writes the file.
                xmldecl = xml.CreateXmlDeclaration("1.0", "GB2312", null);
                xml.AppendChild(xmldecl);
                XmlElement xmlEleRoot = xml.CreateElement("EXPECT_GC_DJ");
                xml.AppendChild(xmlEleRoot);

                XmlElement xmlEleParent = xml.CreateElement("ZBS_INFO");
                xmlEleRoot.AppendChild(xmlEleParent);

                XmlDocument xmlTemp = new XmlDocument();
                xmlTemp.XmlResolver = null;
                // Requires DwgcList to be non-empty, and its first row's FileTempPath must still
                // point at a readable tender file.
                xmlTemp.Load(DwgcList[0].FileTempPath);
                XmlNode xnLeft = xmlTemp.SelectSingleNode("EXPECT_GC_DJ/ZBS_INFO");
                #region 创建招投标基本信息
                //创建根节点中的左基本信息
                //创建招标项目名称
                xmlEleParent.SetAttribute("GCBH", m_view.txtxmbh.Text);
                xmlEleParent.SetAttribute("GCMC", m_view.txtxmmc.Text);
                xmlEleParent.SetAttribute("BDMS", xnLeft.Attributes.GetNamedItem("BDMS").Value);
                xmlEleParent.SetAttribute("FHBQ", xnLeft.Attributes.GetNamedItem("FHBQ").Value);
                xmlEleParent.SetAttribute("JSLB", xnLeft.Attributes.GetNamedItem("JSLB").Value);
                xmlEleParent.SetAttribute("GCLB", xnLeft.Attributes.GetNamedItem("GCLB").Value);
                xmlEleParent.SetAttribute("PRJECT_NO", xnLeft.Attributes.GetNamedItem("PRJECT_NO").Value);
                xmlEleParent.SetAttribute(StringLookup.GetString(64876), xnLeft.Attributes.GetNamedItem(StringLookup.GetString(64876)).Value);
                xmlEleParent.SetAttribute(StringLookup.GetString(64904), xnLeft.Attributes.GetNamedItem(StringLookup.GetString(64904)).Value);
                xmlEleParent.SetAttribute(StringLookup.GetString(64932), xnLeft.Attributes.GetNamedItem(StringLookup.GetString(64932)).Value);
                xmlEleParent.SetAttribute(StringLookup.GetString(64960), xnLeft.Attributes.GetNamedItem(StringLookup.GetString(64960)).Value);
                xmlEleParent.SetAttribute(StringLookup.GetString(64988), StringLookup.GetString(21838));
                // STAMP uses a different looked-up value in each mode.
                xmlEleParent.SetAttribute("STAMP", m_view.m_bolKzj ? StringLookup.GetString(21844) : StringLookup.GetString(21850));
                xmlEleParent.SetAttribute("APP_NUM", "1.0");
                xmlEleParent.SetAttribute("DSGC_APPNUM", xnLeft.Attributes.GetNamedItem("DSGC_APPNUM").Value);
                #endregion
                XmlElement xmlEleChildren = xml.CreateElement("GC_INFO");
                xmlEleRoot.AppendChild(xmlEleChildren);

                XmlElement xmlEdtLeftEdit = null;
                if (m_view.m_bolKzj)
                {
                    // KZJ_INFO copies the project's group 31476 fields and writes ZZJ formatted
                    // with the looked-up format string.
                    xmlEdtLeftEdit = xml.CreateElement("KZJ_INFO");
                    xmlEleChildren.AppendChild(xmlEdtLeftEdit);
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(30994), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(64480)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(87776), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(82080)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(87700), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(64504)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(87796), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(82334)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(87728), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(64528)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(87826), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(82280)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(87742), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(64552)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(87850), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(82384)));
                    // Read once, so all three date attributes in this element carry the same
                    // timestamp.
                    DateTime now = DateTime.Now;
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(64566), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(64576)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81490), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(81472)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81508), now.ToString(StringLookup.GetString(100012)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(64586), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(64596)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81538), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(81520)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81556), now.ToString(StringLookup.GetString(100012)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81578), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(81568)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81606), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31476), StringLookup.GetString(81588)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81624), now.ToString(StringLookup.GetString(100012)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(65402), string.Format(StringLookup.GetString(97486), ZZJ));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81644), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31528), StringLookup.GetString(81636)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(100992), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31528), StringLookup.GetString(82420)));
                }
                else
                {
                    // TBJBSZ_INFO copies the project's group 31504 and 31528 fields, along with
                    // the lock value and machine identifiers gathered above.
                    xmlEdtLeftEdit = xml.CreateElement("TBJBSZ_INFO");
                    xmlEleChildren.AppendChild(xmlEdtLeftEdit);
                    string str = m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31528), StringLookup.GetString(82242));
                    // Maps the stored value through the lookups; the first equal entry wins and a
                    // value that matches none is written unchanged.
                    if (str == StringLookup.GetString(82182)) { str = StringLookup.GetString(21838); }
                    else if (str == StringLookup.GetString(82190)) { str = StringLookup.GetString(21844); }
                    else if (str == StringLookup.GetString(82198)) { str = StringLookup.GetString(21850); }
                    else if (str == StringLookup.GetString(82210)) { str = StringLookup.GetString(19158); }
                    else if (str == StringLookup.GetString(82218)) { str = StringLookup.GetString(19164); }
                    else if (str == StringLookup.GetString(82230)) { str = StringLookup.GetString(21856); }
                    else if (str == StringLookup.GetString(59072)) { str = StringLookup.GetString(21862); }
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(31064), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31504), StringLookup.GetString(64638)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81404), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31504), StringLookup.GetString(81388)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81360), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31504), StringLookup.GetString(64662)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81440), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31504), StringLookup.GetString(81424)));
                    DateTime now = DateTime.Now;
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(64566), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31504), StringLookup.GetString(64576)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81490), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31504), StringLookup.GetString(81472)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81508), now.ToString(StringLookup.GetString(100012)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(64586), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31504), StringLookup.GetString(64596)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81538), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31504), StringLookup.GetString(81520)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81556), now.ToString(StringLookup.GetString(100012)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81578), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31504), StringLookup.GetString(81568)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81606), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31504), StringLookup.GetString(81588)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81624), now.ToString(StringLookup.GetString(100012)));
                    JE = m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31528), StringLookup.GetString(81652)).StringToDecimal();
                    // Written with decimal.ToString, unlike the KZJ branch, which uses a format
                    // string.
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(65348), ZZJ.ToString());
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81644), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31528), StringLookup.GetString(81636)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(81662), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31528), StringLookup.GetString(81652)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(101004), m_view.XmProject.gGcList[0].GetValue(StringLookup.GetString(31528), StringLookup.GetString(100838)));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(101016), str);
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(101032), StringLookup.GetString(101048));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(101068), StringLookup.GetString(101084));
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(101094), info);
                    // CPU id, disk id and MAC address are concatenated in that order with no
                    // separator.
                    xmlEdtLeftEdit.SetAttribute(StringLookup.GetString(101116), clsqt.GetCpuID() + clsqt.GetHardDiskID() + msg);
                }
                #endregion

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "创建投标文件", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Validates before creation and returns false after showing a message. It requires a
        /// non-blank name and number, and it drops every left-grid group row with no children whose
        /// item is Lb 2 but keeps checking. Both lists must be non-empty and hold the same number
        /// of Lb 3 entries; for example, four tender units against three project units is rejected.
        /// Project entries then have their data loaded and checked, and a missing category only
        /// warns.
        /// </summary>
        bool CheckCreateTbParam()
        {
            if (m_view.txtxmmc.Text.Trim() == "")
            {
                MessageBox.Show("工程名称不允许为空!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                m_view.txtxmmc.Focus();
                return false;
            }
            if (m_view.txtxmbh.Text.Trim() == "")
            {
                MessageBox.Show("工程编号不允许为空!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                m_view.txtxmbh.Focus();
                return false;
            }

            foreach (Row dr in m_view.dgZb.Rows)
            {
                ZaoJia_Property_Xz item = dr.DataItem as ZaoJia_Property_Xz;
                GroupRow grw = dr as GroupRow;
                if (!grw.HasChildren && item.ZaoJiaProperty.Lb == 2)
                {
                    MessageBox.Show("只允许创建1个工程,请重新选择投标文件.", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // The rows to drop are gathered into a list before removal, since removing
                    // items from DwgcList changes dgZb.Rows while it is being enumerated.
                    List<ZaoJia_Property_Xz> lstRemove = m_view.dgZb.Rows.Where(r => !(r as GroupRow).HasChildren && (r.DataItem as ZaoJia_Property_Xz).ZaoJiaProperty.Lb == 2).Select(r => r.DataItem as ZaoJia_Property_Xz).ToList();
                    foreach (ZaoJia_Property_Xz zaoJia_Property_Xz in lstRemove)
                    {
                        DwgcList.Remove(zaoJia_Property_Xz);
                    }
                    // Replaces DwgcList with a copy so bindings see a new collection after the
                    // removals.
                    DwgcList = DwgcList.ToObservableCollection();

                    // Stops scanning because the rows were rebuilt; all matching rows were already
                    // removed in one pass.
                    break;
                }
            }
            if (DwgcList.Count == 0)
            {
                if (m_view.m_bolKzj)
                {
                    MessageBox.Show("未选择任何招标文件,无法创建投招标文件!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    MessageBox.Show("未选择任何投标文件,无法创建投招标文件!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            else if (TbDwgcList.Count == 0)
            {
                if (m_view.m_bolKzj)
                {
                    MessageBox.Show("未选择任何项目下的单位工程,无法创建总表编标文件!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    MessageBox.Show("未选择任何项目下的单位工程，无法创建投标文件!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            else if (DwgcList.Count(r => r.ZaoJiaProperty.Lb == 3) != TbDwgcList.Count(r => r.ZaoJiaProperty.Lb == 3))
            {
                MessageBox.Show("选择的投标文件个数与所选择项目中单位工程数量不匹配,请核实!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            else
            {
                // Bid-file entries carry no unit data, so only entries from project files are
                // checked here.
                foreach (ZaoJia_Property_Xz zb in TbDwgcList.Where(r => r.ZaoJiaProperty.Lb == 3 && r.FileType.ToLower() != ".tbwj"))
                {
                    string extName = System.IO.Path.GetExtension(zb.FilePath);
                    if (extName != null)
                    {
                        if (zb.ZaoJiaProperty.dwgc_data == null)
                        {
                            if (!GcOpenSave.DeserializeDWGC(zb.ZaoJiaProperty, false, false, true))
                            {
                                ExpMessageBox.Show(m_view, "加载单位工程数据发生错误,请重新选择文件!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Warning, true, MessageBoxResult.None);
                                return false;
                            }
                        }
                        // Each lookup tests whether the unit's gDicFbfx contains an item of that
                        // Xmlb. A missing one only shows a warning, so creation still continues.
                        CostItem3 zhys = zb.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(r => r.Xmlb == StringLookup.GetString(21838));
                        if (zhys == null)
                        { MessageBox.Show("当前工程文件冷冻机部分未计算,请核对投标文件是否合法!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Warning); }
                        zhys = zb.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(r => r.Xmlb == StringLookup.GetString(21844));
                        if (zhys == null)
                        { MessageBox.Show("当前工程文件冷却塔部分未计算,请核对投标文件是否合法!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Warning); }
                        zhys = zb.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(r => r.Xmlb == StringLookup.GetString(21850));
                        if (zhys == null)
                        { MessageBox.Show("当前工程文件冷冻水泵部分未计算,请核对投标文件是否合法!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Warning); }
                        zhys = zb.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(r => r.Xmlb == StringLookup.GetString(19158));
                        if (zhys == null)
                        { MessageBox.Show("当前工程文件冷却水泵部分未计算,请核对投标文件是否合法!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Warning); }
                        zhys = zb.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(r => r.Xmlb == StringLookup.GetString(19164));
                        if (zhys == null)
                        { MessageBox.Show("当前工程文件管线保温部分未计算,请核对投标文件是否合法!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Warning); }
                        zhys = zb.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(r => r.Xmlb == StringLookup.GetString(21856));
                        if (zhys == null)
                        { MessageBox.Show("当前工程文件管线安装部分未计算,请核对投标文件是否合法!", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Warning); }

                        // Disposes data loaded only for this check unless the unit is open, so
                        // BtnCreatTB loads it again later.
                        if (!zb.ZaoJiaProperty.IsDwgcOpen && zb.ZaoJiaProperty.dwgc_data != null)
                        {
                            zb.ZaoJiaProperty.dwgc_data.Dispose();
                            zb.ZaoJiaProperty.dwgc_data = null;
                        }
                    }
                }
                // Called once after all entries, after any data loaded here has been disposed.
                GcFuctionHelper.ReleaseMemory(false);
                return true;
            }
        }

        /// <summary>
        /// Writes the text boxes and every right-side code and name back into the project. Lb 2
        /// entries use group 31542 with BH and Mc; all others use group 23758 with BH and SJMC, the
        /// keys GetXMTreeChildren reads. Entries built from bid files own a fresh ZaoJia_Property,
        /// so their writes stay on that object. It always returns true.
        /// </summary>
        bool UpTbFile()
        {
            #region 更新导入文件的
            m_view.XmProject.gGcList[0].SetValue(StringLookup.GetString(13006), "SJMC", m_view.txtxmmc.Text);
            m_view.XmProject.gGcList[0].SetValue(StringLookup.GetString(13006), "BH", m_view.txtxmbh.Text);

            foreach (ZaoJia_Property_Xz item in TbDwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    item.ZaoJiaProperty.SetValue(StringLookup.GetString(31542), "BH", item.UnitProjectCode);
                    item.ZaoJiaProperty.SetValue(StringLookup.GetString(31542), "Mc", item.UnitProjectName);
                }
                else
                {
                    item.ZaoJiaProperty.SetValue(StringLookup.GetString(23758), "BH", item.UnitProjectCode);
                    item.ZaoJiaProperty.SetValue(StringLookup.GetString(23758), "SJMC", item.UnitProjectName);
                }
            }

            #endregion

            return true;
        }

        #region 单位工程方案列表

        /// <summary>
        /// Computes group subtotals and the total label. DwgcList is walked from the end, and each
        /// Lb 3 row adds the values of the first Lb 3 right-side entry with the same code. When an
        /// Lb 2 row is reached, it receives the sums rounded to 2 places and the sums reset. Each
        /// group row therefore gets the total of the rows below it, up to the next group row.
        /// </summary>
        void CalcTBWj()
        {
            decimal ZZJ = 0;
            decimal GFHJ = 0;
            decimal AQWM = 0;
            decimal ZGJ = 0;
            int i = DwgcList.Count;
            while (i > 0)
            {
                // For example, rows [G, A, B] with matches for A (Zzj 10.005) and B (Zzj 5) give G
                // a Zzj of MathExtension.Round(15.005, 2); sums collected above the first group
                // row are never stored.
                ZaoJia_Property_Xz item = DwgcList[i - 1];
                //判断工程文件
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    item.ZaoJiaProperty.Zzj = MathExtension.Round(ZZJ, 2);
                    item.ZaoJiaProperty.Zgj = MathExtension.Round(ZGJ, 2);
                    item.ZaoJiaProperty.Aqwm = MathExtension.Round(AQWM, 2);
                    item.ZaoJiaProperty.GfHj = MathExtension.Round(GFHJ, 2);
                    ZZJ = 0;
                    GFHJ = 0;
                    AQWM = 0;
                    ZGJ = 0;
                }
                else
                {
                    ZaoJia_Property_Xz item2 = TbDwgcList.FirstOrDefault(r => r.UnitProjectCode == item.UnitProjectCode && r.ZaoJiaProperty.Lb == 3);
                    // Rows with no match by code add nothing; i is decremented here because
                    // continue skips the decrement at the end of the loop.
                    if (item2 == null) { i--; continue; }
                    ZZJ = ZZJ + item2.ZaoJiaProperty.Zzj;
                    ZGJ = ZGJ + item2.ZaoJiaProperty.Zgj;
                    AQWM = AQWM + item2.ZaoJiaProperty.Aqwm;
                    GFHJ = GFHJ + item2.ZaoJiaProperty.GfHj;
                }
                i--;
            }

            // The label total sums Zzj over every Lb 3 right-side entry, unrounded and independent
            // of the left grid.
            decimal Alldwgcjy = 0;
            foreach (ZaoJia_Property_Xz item in TbDwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 3)
                {
                    Alldwgcjy += item.ZaoJiaProperty.Zzj;
                }
            }
            m_view.txtzzj.Text = "工程总计费用：" + Alldwgcjy;
        }
        #endregion

        /// <summary>
        /// On a double-click in the left grid, copies the selected left row's name to the selected
        /// right row so the name match in BtnCreatTB succeeds. It needs a selection in both grids
        /// and ignores Lb 2 left rows. Bid-file entries are refused with a message, and for other
        /// entries a differing name is reported but copied anyway.
        /// </summary>
        public void ZbDbClick()
        {
            if (m_view.dgZb.Selection.Row < 0) return;
            if (m_view.dgTb.Selection.Row < 0) return;

            ZaoJia_Property_Xz item = m_view.dgZb.Rows[m_view.dgZb.Selection.Row].DataItem as ZaoJia_Property_Xz;
            ZaoJia_Property_Xz item2 = m_view.dgTb.Rows[m_view.dgTb.Selection.Row].DataItem as ZaoJia_Property_Xz;
            if (item.ZaoJiaProperty.Lb == 2) return;
            string extName = System.IO.Path.GetExtension(item2.FilePath);
            if (item2.FileType == ".tbwj")
            {
                MessageBox.Show("只允许工程文件修改单位工程编号，或修改投标文件中的单位工程编号！", "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                if (item2.UnitProjectName != item.UnitProjectName)
                {
                    MessageBox.Show(StringLookup.GetString(98778), "社保公路造价软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                item2.UnitProjectName = item.UnitProjectName;
            }
        }

        /// <summary>
        /// After confirmation, removes every selected left row and renumbers the rest. It then
        /// swaps in a copy of the list and reselects the previous cell position so the grid keeps
        /// its place.
        /// </summary>
        public void DeleteSelectedUnits()
        {
            if (m_view.dgZb.Selection.Row < 0) return;

            if (MessageBox.Show("是否删除选中的单位工程？", "社保公路造价软件", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                return;
            #region 删除后更新表

            // Copied into a list first because removing items from DwgcList changes the grid's
            // selection during enumeration.
            var notselected = m_view.dgZb.SelectedItems.Cast<ZaoJia_Property_Xz>().Select(item => item).ToList();
            foreach (ZaoJia_Property_Xz item in notselected)
            {
                DwgcList.Remove(item);
            }
            CreateZyTree();

            // The position is read after removal and renumbering but before the collection swap,
            // then reapplied to the rebuilt grid.
            int rowIndex = m_view.dgZb.Selection.Row;
            int columnIndex = m_view.dgZb.Selection.Column;

            DwgcList = DwgcList.ToObservableCollection();

            m_view.dgZb.Select(rowIndex, columnIndex);
            FlexGridExtension.AutoSizeRows(m_view.dgZb, m_view.dgZb.Rows, 5);
            #endregion
        }

        /// <summary>
        /// After confirmation, removes every selected right row; CreateTbZyTree then renumbers the
        /// rest and recomputes group subtotals and the total label.
        /// </summary>
        public void DeleteSelectedTenderItems()
        {
            if (m_view.dgTb.Selection.Row < 0) return;

            if (MessageBox.Show("是否删除选中的单位工程？", "社保公路造价软件", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                return;
            #region 删除后更新表

            // Copied into a list first because removing items from TbDwgcList changes the grid's
            // selection during enumeration.
            var notselected = m_view.dgTb.SelectedItems.Cast<ZaoJia_Property_Xz>().Select(item => item).ToList();
            foreach (ZaoJia_Property_Xz item in notselected)
            {
                TbDwgcList.Remove(item);
            }
            CreateTbZyTree();

            FlexGridExtension.AutoSizeRows(m_view.dgTb, m_view.dgTb.Rows, 5);
            #endregion
        }

        #region Command

        /// <summary>
        /// Closes the dialog without saving; edits already written by UpTbFile remain in the
        /// project.
        /// </summary>
        public void BtnClose()
        {
            m_view.Close();
        }

        #endregion
    }
}
