/*
 * Runs a dialog that pairs the units of a tender XML file (DwgcList, left grid) with units taken
 * from the current project, other project files or earlier bid XML files (TbDwgcList, right grid),
 * then writes a combined bid file. The constructor wires the view's events, picks the file
 * extension in SexFilter, fills TbDwgcList from the project and reloads the tender file whose
 * paths sit in static fields of frmShengChengXCTBWJWSh. Rows are matched by UnitProjectCode, and
 * JsTbgc rolls unit costs up into the group rows. BtnCreatTB runs CheckForm, CheckGc and
 * Createdata in that order, appends one element per unit plus a combinedKey element, checks the
 * result against an XSD and replaces the saved file with a zip of it. Both collections, SexFilter
 * and the static paths are shared by every handler.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using Caliburn.Micro;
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
using System.Xml;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using Stimulsoft.Report;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Reads and writes the view's controls directly through m_frmshengchenghftbw, and also exposes
    /// the two collections the grids bind to; each setter raises PropertyChanged only when a
    /// different instance is assigned.
    /// </summary>
    public class frmShengChengHFTBWJWShViewModel : ModelBase
    {
        #region 变量定义
        /// <summary>
        /// The view itself; besides its controls it supplies XmProject, whose first gGcList entry
        /// holds the project-level values, and m_bolKzj, which switches filters, captions and the
        /// Qtbz attribute.
        /// </summary>
        frmShengChengHFTBWJWSh m_frmshengchenghftbw;
        /// <summary>
        /// Tender rows in file order: one Lb 2 row per UnitProject element, followed by the Lb 3
        /// rows of its children. JsTbgc and BtnCreatTB both rely on every group row coming before
        /// its units.
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> _DwgcList;
        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get { return _DwgcList; }
            set
            {
                if (_DwgcList != value)
                {
                    _DwgcList = value;
                    OnPropertyChanged("DwgcList");
                }
            }
        }
        /// <summary>
        /// Units that will be written out. Rows made by S_Fgwjs carry a project entry in
        /// ZaoJiaProperty, while rows made by GetDwgNode2 have FileType "xml" and get their element
        /// copied from the source file.
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> _TbDwgcList;
        public ObservableCollection<ZaoJia_Property_Xz> TbDwgcList
        {
            get { return _TbDwgcList; }
            set
            {
                if (_TbDwgcList != value)
                {
                    _TbDwgcList = value;
                    OnPropertyChanged("TbDwgcList");
                }
            }
        }
        /// <summary>
        /// Kept for the life of the view model and reused by SelZbFile, which blanks FileName
        /// before each show so that an empty name afterwards means the dialog was cancelled.
        /// </summary>
        private OpenFileDialog openFileDialog = new OpenFileDialog();
        private SaveFileDialog saveFileDialog = new SaveFileDialog();
        private string sourcewjm_path = string.Empty;
        /// <summary>
        /// Region keyword; it is matched against ZtbFilter.Keyword in getFilterSection and goes
        /// into the window name and the save dialog filter.
        /// </summary>
        private string m_strDiQu = string.Empty;
        /// <summary>
        /// The extension of generated files, set once in getFilterSection: KzjFilter when m_bolKzj
        /// is true, TbFilter otherwise. SelFile also uses it to tell a bid XML file apart from a
        /// project file.
        /// </summary>
        private string SexFilter = string.Empty;
        /// <summary>
        /// Filled once in the constructor; getFilterSection and SelZbFile both search it.
        /// </summary>
        private List<ZtbFilter> m_ZtbFilters = null;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_frmscwstb"></param>
        /// <param name="_strDiQu"></param>
        public frmShengChengHFTBWJWShViewModel(frmShengChengHFTBWJWSh _frmscwstb, string _strDiQu)
        {

            // The steps below run in a fixed order: m_ZtbFilters must be loaded before
            // getFilterSection reads it, and both collections must exist before S_tbGc and OpenZb
            // clear and fill them.
            this.m_frmshengchenghftbw = _frmscwstb;
            this.m_strDiQu = _strDiQu;
            //1.3.0.4 2020年3月22日 首次载入加入函数
            this.m_frmshengchenghftbw.Loaded += new RoutedEventHandler(OnfrmLoad);
            // Blocks editing of right-grid rows that came from a bid XML file, whose data is
            // copied verbatim when the file is generated.
            this.m_frmshengchenghftbw.dgTb.BeginningEdit += new EventHandler<CellEditEventArgs>(dgTb_BeginningEdit);
            this.m_frmshengchenghftbw.btnSelZb.Click += (s, e) => SelZbFile();
            this.m_frmshengchenghftbw.btnSelFile.Click += (s, e) => SelFile();
            this.m_frmshengchenghftbw.menudeletezb.Click += (s, e) => DelzbDwgc();
            this.m_frmshengchenghftbw.menudeletetb.Click += (s, e) => DeltbDwgc();
            this.m_frmshengchenghftbw.dgZb.MouseDoubleClick += (s, e) => ZbDbClick();
            this.m_frmshengchenghftbw.btnCreat.Click += (s, e) => BtnCreatTB();
            this.m_frmshengchenghftbw.btnClose.Click += (s, e) => BtnClose();
            //1.3.0.4 2020年3月22日 取得招投标文件筛选条件
            m_ZtbFilters = GcFuctionHelper.GetZtbFilters();
            //1.3.0.4 2020年3月22日 屏蔽文字设置
            m_frmshengchenghftbw.txtCreat.Text = "生成" + SE2.Wcm2();
            m_frmshengchenghftbw.GroupBoxtb.Header = SE2.Wcm2();
            //1.3.0.4 2020年3月22日 设置软件名称
            m_frmshengchenghftbw.ApplicationName = SE2.Wcm2() + m_strDiQu + "工程造价管理";
            //行列设置
            m_frmshengchenghftbw.dgZb.SetFgDefaultShowNum(SelectionMode.RowRange);
            m_frmshengchenghftbw.dgTb.SetFgDefaultShowNum(SelectionMode.RowRange);
            //设置显示tooltip
            m_frmshengchenghftbw.dgZb.CellFactory = new ZtbToolTipCellFactory();
            m_frmshengchenghftbw.dgTb.CellFactory = new ZtbToolTipCellFactory();
            // New instances go through the setters, so the grids receive PropertyChanged and bind
            // to these lists.
            DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            TbDwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            //1.3.0.4 2020年3月22日 取得筛选条件
            getFilterSection();
            //1.3.0.4 2020年3月22日 将工程载入到tb表格中
            S_tbGc();
            //1.3.0.4 2020年3月22日 使用刚创建的招标文件
            OpenZb(frmShengChengXCTBWJWSh.m_strZbTempPath, frmShengChengXCTBWJWSh.m_strZbPath, true);

        }
        #region 函数
        /// <summary>
        /// 1.3.0.4 2020年3月22日 筛选条件
        /// </summary>
        /// <returns></returns>
        private string getFilterSection()
        {
            // Takes the first filter whose Keyword equals the region string exactly, so the chosen
            // extension depends on m_strDiQu matching a configured keyword.
            var filter = m_ZtbFilters.FirstOrDefault(a => a.Keyword == m_strDiQu);
            // The kzj mode and the normal mode use different extensions from the same filter
            // entry; the result is kept in SexFilter, and the returned string is always empty.
            if (m_frmshengchenghftbw.m_bolKzj)
                SexFilter = filter.KzjFilter;
            else
                SexFilter = filter.TbFilter;
            return "";
        }
        /// <summary>
        /// 指定项目终止编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dgTb_BeginningEdit(object sender, CellEditEventArgs e)
        {
            // Cancels an edit when the row has no ZaoJia_Property_Xz behind it or when its
            // FileType is "xml" in any letter case; rows built from project entries stay editable.
            C1FlexGrid _flex = sender as C1FlexGrid;
            // Edit events for out-of-range cells are passed through unchanged.
            if (e.Row >= _flex.Rows.Count || e.Row < 0 || e.Column >= _flex.Columns.Count || e.Column < 0)
            {
                return;
            }
            ZaoJia_Property_Xz tClass = _flex.Rows[e.Row].DataItem as ZaoJia_Property_Xz;
            if (tClass == null)
            {
                e.Cancel = true;
                return;
            }
            if (tClass.FileType.ToLower() == "xml")
                e.Cancel = true;
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日 工程载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnfrmLoad(object sender, RoutedEventArgs e)
        {
            // Runs once the window has loaded, so the modal dialog that InitForm may open has a
            // shown owner window.
            m_frmshengchenghftbw.dgZb.AutoSizeRows();
            m_frmshengchenghftbw.dgTb.AutoSizeRows();
            InitForm();
        }
        #region 工程 项目信息赋值
        /// <summary>
        /// 1.3.0.4 2020年3月22日 刷新项目信息
        /// </summary>
        private void InitForm()
        {
            //工程编号
            m_frmshengchenghftbw.txtxmbh.Text = m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("24", "Fgbh");
            //工程名称
            m_frmshengchenghftbw.txtxmmc.Text = m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("24", "Fgmc");
            // Maps each required field key to the section key that GetValue reads it from on the
            // active project's first entry; the keys are passed as they stand.
            Dictionary<string, string> listps = new Dictionary<string, string>();
            listps.Add("Lxdh", "28");
            listps.Add("Datesj", "28");
            listps.Add("Postcode", "28");
            listps.Add("Corporation", "28");
            listps.Add("Address", "28");
            listps.Add("Sgdw", "28");
            listps.Add("Xggldw", "24");
            listps.Add("Sjdw", "24");
            listps.Add("Envcy", "29");
            listps.Add("Envsh", "29");
            listps.Add("Zw", "29");
            listps.Add("Zyzgbh", "29");
            // Keeps only the pairs whose current value is null or empty. For example, if only Lxdh
            // and Zw are blank, the update dialog receives just those two entries.
            Dictionary<string, string> kyxgstrlist = (from ps in listps where string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(ps.Value, ps.Key)) select ps).ToDictionary(ps => ps.Key, ps => ps.Value);
            // The dialog is modal, so the second check below sees whatever the user filled in.
            if (kyxgstrlist.Any())
            {
                var s = new frmXmxxUpdate(GlobalZaoJia.gActiveXm, kyxgstrlist);
                s.Owner = this.m_frmshengchenghftbw;
                s.ShowDialog();
            }


            // Re-reads the fields that were missing; any still empty lead to a warning, but
            // loading goes on. Continuing the example, if the user fills Lxdh but not Zw, the
            // warning is shown because of Zw.
            Dictionary<string, string> notkyxgstrlist = (from ps in kyxgstrlist where string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(ps.Value, ps.Key)) select ps).ToDictionary(ps => ps.Key, ps => ps.Value);
            if (notkyxgstrlist.Any())
            {
                System.Windows.MessageBox.Show("项目信息内以下信息还不完善，如标书或报表与此内容有关，无法打印" +
                    "或汇出汇入，请返回项目信息界面完善", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        #endregion
        /// <summary>
        /// 1.3.0.4 2020年3月22日  用项目编码查询工程 
        /// </summary>
        /// <param name="tempPath"></param>
        /// <param name="filePath"></param>
        /// <param name="checkXm"></param>
        private void OpenZb(string tempPath, string filePath, bool checkXm)
        {
            // An empty temp path means no tender file is remembered, and the current rows are left
            // as they are.
            if (tempPath == "") return;
            // Cleared before loading, so a failed project check below leaves the left grid empty.
            DwgcList.Clear();
            XmlDocument _doc = new XmlDocument();
            // With no resolver, loading does not fetch any external DTD or entity referenced by
            // the file.
            _doc.XmlResolver = null;
            _doc.Load(tempPath);
            XmlNode _root = null;
            XmlNode _node = null;
            XmlNode _childNode = null;
            _root = _doc.SelectSingleNode("ZBFile");
            // Only the constructor passes true: a remembered tender file is reloaded only when its
            // Xmmc and Xmbh attributes equal the project's Fgmc and Fgbh values, so a file made
            // for another project is ignored.
            if (checkXm)
            {
                if (_root.Attributes.GetNamedItem("Xmmc").Value != m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("24", "Fgmc")
                        || _root.Attributes.GetNamedItem("Xmbh").Value !=
                        m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("24", "Fgbh"))
                {
                    return;
                }
            }
            //改名
            m_frmshengchenghftbw.txtxmmc.Text = _root.Attributes.GetNamedItem("Xmmc").Value;
            m_frmshengchenghftbw.txtxmbh.Text = _root.Attributes.GetNamedItem("Xmbh").Value;
            // Only root children named UnitProject are used. Each adds a group row (lb 2) followed
            // by one unit row (lb 3) per child node, so two UnitProject elements with two units
            // each give six rows: G1, U1, U2, G2, U3, U4.
            for (int i = 1; i <= _root.ChildNodes.Count; i++)
            {
                _node = _root.ChildNodes.Item(i - 1);
                if (_node.Name == "UnitProject")
                {
                    var _psDwgc = getDwgNode(_node.Attributes.GetNamedItem("Bldwbh").Value, _node.Attributes.GetNamedItem("Bldwmc").Value, filePath, tempPath, 2);

                    DwgcList.Add(_psDwgc);
                    for (int i2 = 1; i2 <= _node.ChildNodes.Count; i2++)
                    {
                        _childNode = _node.ChildNodes.Item(i2 - 1);
                        // Every child node of a UnitProject is read as a unit and must carry Gcbh
                        // and Gcmc attributes.
                        var _ps2 = getDwgNode(_childNode.Attributes.GetNamedItem("Gcbh").Value, _childNode.Attributes.GetNamedItem("Gcmc").Value, filePath, tempPath, 3);

                        DwgcList.Add(_ps2);
                    }
                }
            }
            m_frmshengchenghftbw.dgZb.AutoSizeRows();
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日  按用户所编辑的情况加载工程
        /// </summary>
        private void S_tbGc()
        {
            // Rebuilds the right grid from the open project. Entries with Lb 1 are skipped here,
            // and S_Fgwjs takes only Lb 3, so in effect only Lb 3 entries become rows.
            TbDwgcList.Clear();
            #region 1.2.3.2 2015年10月21日
            foreach (ZaoJia_Property _gc in m_frmshengchenghftbw.XmProject.gGcList.Where(a => a.Lb != 1))
            {
                S_Fgwjs(_gc, m_frmshengchenghftbw.XmProject);
            }
            #endregion
            #region 序号重新定义
            // Renumbers the rows and, through JsTbgc, refreshes the group totals and the overall
            // total.
            Sxh();
            #endregion
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日   将默认工程信息添加为招标文件项
        /// </summary>
        /// <param name="gc"></param>
        /// <param name="xmProject"></param>
        private void S_Fgwjs(ZaoJia_Property gc, XmProject_Data xmProject)
        {
            // Entries with any other Lb are ignored without a message.
            if (gc.Lb == 3)
            {
                //验证单位工程是否重复
                if (TbDwgcList.Any(a => a.FilePath == xmProject.m_path && a.ZaoJiaProperty.GcGuid == gc.GcGuid))
                {
                    System.Windows.MessageBox.Show("已经存在同名的单位工程：" + gc.Mc + "，请不要重复导入", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                ZaoJia_Property_Xz dwgc = new ZaoJia_Property_Xz();
                // Each row gets a fresh GUID, so the same unit loaded twice from different paths
                // yields two distinct rows.
                dwgc.StrGcGuid = Guid.NewGuid().ToString();
                // Name and code come from section "23"; when Xmmc is empty the unit's Gcmc is used
                // as the display name.
                dwgc.UnitProjectName = gc.GetValue("23", "Xmmc");
                dwgc.UnitProjectCode = gc.GetValue("23", "Fgbh");
                //名称为空时取工程名称
                if (dwgc.UnitProjectName.Equals(""))
                {
                    dwgc.UnitProjectName = gc.GetValue("23", "Gcmc");
                }
                dwgc.ProjectName = gc.GetValue("23", "Gcmc");
                // FileType is not set here, which is what sets these rows apart from the "xml"
                // rows in the edit, double-click and generation checks.
                dwgc.FilePath = xmProject.m_path;
                dwgc.ZaoJiaProperty = gc;
                TbDwgcList.Add(dwgc);
            }
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日  选择电子招标文件
        /// </summary>
        public void SelZbFile()
        {
            openFileDialog.FileName = "";
            string lxext = string.Empty;
            // Finds the filter entry whose bid or kzj extension equals SexFilter, ignoring case,
            // and uses its ZbFilter as the tender extension; when none matches, lxext stays empty.
            var item = m_ZtbFilters.FirstOrDefault(a => a.TbFilter.ToLower() == SexFilter.ToLower() || a.KzjFilter.ToLower() == SexFilter.ToLower());
            if (item != null)
            {
                lxext = item.ZbFilter;
            }
            openFileDialog.Filter = SE2.Wcm3() + lxext + SE2.Wcm4() + lxext;
            // FilterIndex is 1-based, so 2 preselects the second description/pattern pair of the
            // filter string.
            openFileDialog.FilterIndex = 2;
            // Several files may be picked, but only FileName, the first of them, is processed
            // below.
            openFileDialog.Multiselect = true;//该值确定是否可以选择多个文件
            openFileDialog.RestoreDirectory = true;
            openFileDialog.ShowDialog();
            if (openFileDialog.FileName == "") return;
            sourcewjm_path = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
            // The left grid is cleared before the file is checked, so if the checks below stop the
            // load, it stays empty.
            DwgcList.Clear();
                string strpath = string.Empty;
                string strpath2 = string.Empty;
                strpath = openFileDialog.FileName;
                // strpath2 keeps the path the user picked; strpath is then replaced by the XML
                // path that GetZipXmlFile returns, and that XML is what gets parsed.
                strpath2 = strpath;
                string strExt = Path.GetExtension(openFileDialog.FileName);
                //转xml格式
                bool isDel = true;
                strpath = GcFuctionHelper.GetZipXmlFile(strpath, ref isDel);
            if (!File.Exists(strpath))
            {
                return;
            }
            // An empty result means no schema was found for this file, and loading stops.
            string strXsdPath = ClsHFZhaoTouBiaoXML.GetXsdFilePath(strpath2, strpath);
            if (strXsdPath == "")
            {
                System.Windows.MessageBox.Show("加载文件:" + strpath2 + "缺少必要的解析文件", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            string strErr = string.Empty;
            // A schema failure is reported together with the returned error text, and the user may
            // still choose to load the file.
            if (!HardwareInfo.JiaoYanXML(strpath, strXsdPath, ref strErr))
            {
                if (System.Windows.MessageBox.Show("对比招标文件" + strErr + "校验不通过，是否继续导入？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
            }
            // Loaded without the project check, so a tender file from another project is accepted
            // here and its name and code replace the text boxes.
            OpenZb(strpath, strpath2,false);
            // Remembered in static fields so that the next time this dialog opens, the constructor
            // reloads the same tender file.
            frmShengChengXCTBWJWSh.m_strZbPath = strpath2;
            frmShengChengXCTBWJWSh.m_strZbTempPath = strpath;
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日 重新编制序号 
        /// </summary>
        private void ZbSxh()
        {
            // Numbers unit rows 1..n in list order and blanks group rows, so G1, U1, U2, G2, U3
            // becomes "", 1, 2, "", 3. It is called after rows are deleted from the left grid.
            int i = 1;
            foreach (ZaoJia_Property_Xz xc in DwgcList)
            {
                if (xc.ZaoJiaProperty.Lb == 2)
                {
                    xc.SerialNo = "";
                    continue;
                }
                xc.SerialNo = (i++).ToString();
            }
            m_frmshengchenghftbw.dgZb.AutoSizeRows();
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日 重新编制序号 
        /// </summary>
        private void Sxh()
        {
            // The same numbering as ZbSxh, applied to the right grid, followed by a refresh of the
            // totals, because every change to TbDwgcList goes through here.
            int i = 1;
            foreach (ZaoJia_Property_Xz xc in TbDwgcList)
            {
                if (xc.ZaoJiaProperty.Lb == 2)
                {
                    xc.SerialNo = "";
                    continue;
                }
                xc.SerialNo = (i++).ToString();
            }
            JsTbgc();
            m_frmshengchenghftbw.dgTb.AutoSizeRows();
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日 定义单位工程编号
        /// </summary>
        /// <param name="xh"></param>
        /// <returns></returns>
        private string FormatDwgcbh(string xh)
        {
            // Pads a number to three characters: "7" becomes "07" and "12" becomes "012", while
            // any other length is returned unchanged.
            string _tg = string.Empty;
            _tg = xh;
            if (xh.Length == 1)
            {
                _tg = "0" + xh;
            }
            if (xh.Length == 2)
            {
                _tg = "0" + xh;
            }
            if (xh.Length == 3)
            {
                _tg = xh;
            }
            return _tg;
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日 投标文件修改
        /// </summary>
        public void SelFile()
        {
            // A fresh dialog with single selection; its filter offers the project and unit
            // extensions along with the bid extension SexFilter.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.FileName = "";
            openFileDialog1.Filter = SE2.Wcm5() + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt
                + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt
                + SE2.Wcm4() + SexFilter + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt
                + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + SE2.Wcm4() + SexFilter;
            openFileDialog1.FilterIndex = 2;
            openFileDialog1.Multiselect = false;//该值确定是否可以选择多个文件
            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.ShowDialog();
            if (openFileDialog1.FileName == "") return;
            sourcewjm_path = System.IO.Path.GetDirectoryName(openFileDialog1.FileName);
            string strExt = Path.GetExtension(openFileDialog1.FileName);
            // A file with the bid extension (case ignored) is parsed as bid XML. Its units are
            // appended as "xml" rows with costs read by GetDwgNode2; no group rows are added and
            // duplicates are not checked.
            if (strExt != null && strExt.ToLower() == SexFilter.ToLower())
            {
                string strPath = openFileDialog1.FileName;
                XmlDocument _doc = new XmlDocument();
                _doc.XmlResolver = null;
                _doc.Load(strPath);
                XmlNode _root = null;
                XmlNode _node = null;
                XmlNode _childNode = null;
                _root = _doc.SelectSingleNode("ZBFile");
                for (int i = 1; i <= _root.ChildNodes.Count; i++)
                {
                    _node = _root.ChildNodes.Item(i - 1);
                    if (_node.Name == "UnitProject")
                    {
                        for (int i2 = 1; i2 <= _node.ChildNodes.Count; i2++)
                        {
                            _childNode = _node.ChildNodes.Item(i2 - 1);

                            var _ps2 = GetDwgNode2(_childNode.Attributes.GetNamedItem("Gcbh").Value,
                            _childNode.Attributes.GetNamedItem("Gcmc").Value, strPath, strPath, 3, _childNode);

                            TbDwgcList.Add(_ps2);
                        }
                    }
                }
                // Returns right after renumbering, so the project-file path below is never used
                // for bid XML files.
                Sxh();
                return;
            }
            XmProject_Data xmProject = null;
            // Reuses a project already open in GlobalZaoJia.LstXm with the same path, so that
            // entries are shared with the open editor instead of being loaded a second time.
            var tempXm = GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == openFileDialog1.FileName);
            if (tempXm != null)
                xmProject = tempXm;
            else
            {
                //1.3.0.4 2020年3月22日 检验与项目信息
                if (!GcOpenSave.DeserializeXmProject(openFileDialog1.FileName, ref xmProject, false, true, false))
                {
                    System.Windows.MessageBox.Show("文件格式错误！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
            #region 1.2.3.2 2015年10月21日
            // The chosen file must pass CheckFileSameInfo against the current project; if it does
            // not, nothing is added.
            if (!GcFuctionHelper.CheckFileSameInfo(m_frmshengchenghftbw.XmProject, xmProject))
            {
                return;
            }
            #endregion
            #region 1.2.3.2 添加工程处理
            // A project file contributes all non-Lb-1 entries and a single-unit file contributes
            // only Lb 3 entries; S_Fgwjs keeps only Lb 3 either way and skips duplicates.
            if (xmProject.IsXm)
            {
                foreach (ZaoJia_Property dwgc in xmProject.gGcList.Where(h => h.Lb != 1))
                {
                    S_Fgwjs(dwgc, xmProject);
                }
            }
            else
            {
                foreach (ZaoJia_Property gc in xmProject.gGcList.Where(h => h.Lb == 3))
                {
                    S_Fgwjs(gc, xmProject);
                }
            }
            #endregion
            Sxh();
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日 获取单位工程节点
        /// </summary>
        /// <param name="bh"></param>
        /// <param name="mc"></param>
        /// <param name="filePath"></param>
        /// <param name="tempPath"></param>
        /// <param name="lb"></param>
        /// <returns></returns>
        ZaoJia_Property_Xz getDwgNode(string bh, string mc, string filePath, string tempPath, int lb)
        {
            // Builds a tender row with a new GUID and a blank ZaoJia_Property that holds only Lb,
            // so cost fields keep their defaults until JsTbgc fills group rows.
            ZaoJia_Property_Xz dwgc = new ZaoJia_Property_Xz();
            dwgc.StrGcGuid = Guid.NewGuid().ToString();
            dwgc.UnitProjectCode = bh;
            // When the file gives no code, a code is formatted from the row's SerialNo and used
            // only if no existing left-grid row already has it; otherwise the code stays empty.
            if (dwgc.UnitProjectCode == "")
            {
                if (DwgcList.All(xc => xc.UnitProjectCode != FormatDwgcbh(dwgc.SerialNo)))
                {
                    dwgc.UnitProjectCode = FormatDwgcbh(dwgc.SerialNo);
                }
            }
            dwgc.UnitProjectName = mc;
            dwgc.ProjectName = mc;
            dwgc.FilePath = filePath;
            dwgc.FileTempPath = tempPath;
            // Marked as "xml" so that the edit handler and ZbDbClick treat the row as read-only
            // data from a file.
            dwgc.FileType = "xml";
            ZaoJia_Property _pszb = new ZaoJia_Property();
            _pszb.Lb = lb;
            dwgc.ZaoJiaProperty = _pszb;
            return dwgc;
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日 取当前单位工程
        /// </summary>
        /// <param name="bh"></param>
        /// <param name="mc"></param>
        /// <param name="filePath"></param>
        /// <param name="tempPath"></param>
        /// <param name="lb"></param>
        /// <returns></returns>
        ZaoJia_Property_Xz GetDwgNode2(string bh, string mc, string filePath, string tempPath, int lb, XmlNode _childNode)
        {
            // Builds a right-grid row from a bid XML unit element, reading costs from its direct
            // children; any missing child leaves its figure at 0.
            ZaoJia_Property_Xz dwgc = new ZaoJia_Property_Xz();
            dwgc.StrGcGuid = Guid.NewGuid().ToString();
            dwgc.UnitProjectCode = bh;
            dwgc.UnitProjectName = mc;
            dwgc.ProjectName = mc;
            dwgc.FilePath = filePath;
            dwgc.FileTempPath = tempPath;
            dwgc.FileType = "xml";
            ZaoJia_Property _pszb = new ZaoJia_Property();
            _pszb.Lb = lb;
            dwgc.ZaoJiaProperty = _pszb;
            dwgc.ZaoJiaProperty.Zzj = 0;
            dwgc.ZaoJiaProperty.GfHj = 0;
            dwgc.ZaoJiaProperty.Aqwm = 0;
            dwgc.ZaoJiaProperty.Zgj = 0;
            decimal _t1 = 0;
            // Getj supplies the total (Fy) and the part Xrf, which is added into Zgj below.
            XmlNode _tempNode = _childNode.SelectSingleNode("Getj");
            if (_tempNode != null)
            {
                dwgc.ZaoJiaProperty.Zzj = _tempNode.Attributes.GetNamedItem("Fy").Value.StringToDecimal();
                _t1 = _tempNode.Attributes.GetNamedItem("Xrf").Value.StringToDecimal();
            }
            _tempNode = _childNode.SelectSingleNode("Prvz");
            if (_tempNode != null)
            {
                dwgc.ZaoJiaProperty.GfHj = _tempNode.Attributes.GetNamedItem("Fy").Value.StringToDecimal();
            }
            _tempNode = _childNode.SelectSingleNode("Zovz");
            if (_tempNode != null)
            {
                // Zgj is Getj's Xrf plus Zovz's Fy, for example Xrf "100" and Fy "20" give 120;
                // without a Zovz element, Zgj is just 100.
                dwgc.ZaoJiaProperty.Zgj = _t1 + _tempNode.Attributes.GetNamedItem("Fy").Value.StringToDecimal();
            }
            else
            {
                dwgc.ZaoJiaProperty.Zgj = _t1;
            }
            _tempNode = _childNode.SelectSingleNode("GfSafeCost");
            if (_tempNode != null)
            {
                dwgc.ZaoJiaProperty.Aqwm = _tempNode.Attributes.GetNamedItem("Fy").Value.StringToDecimal();
            }
            return dwgc;
        }
        #endregion

        #region
        #region 生成投标文件
        /// <summary>
        /// 1.3.0.4 2020年3月22日 生成投标文件
        /// </summary>
        public void BtnCreatTB()
        {
            // At least one unit row (Lb 3) must be in the right grid.
            if (TbDwgcList.All(h => h.ZaoJiaProperty.Lb != 3))
            {
                System.Windows.MessageBox.Show("请选择要导入的单位工程", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // Export is refused unless at least one entry in DeList is registered.
            if (GlobalZaoJia.gSet.DeData.DeList.All(h => !h.IsRegistered))
            {
                System.Windows.MessageBox.Show("未注册不能导出！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // CheckForm may delete empty group rows from the left grid and loads unit data to
            // check it; CheckGc then writes names and codes back into the project entries before
            // anything is generated.
            if (!CheckForm()) return;
            if (!CheckGc()) return;
            if (System.Windows.MessageBox.Show((m_frmshengchenghftbw.m_bolKzj ? "即将生成“" + SE2.Wcm2() + "文件”是否继续？" :
                "即将生成“" + SE2.Wcm() + "文件”是否继续？"), "提示", MessageBoxButton.YesNo, MessageBoxImage.Question)
                == MessageBoxResult.No)
            {
                return;
            }
            // The button is disabled and the wait cursor shown; the cancel branch below and the
            // finally block both undo this.
            m_frmshengchenghftbw.btnCreat.IsEnabled = false;
            m_frmshengchenghftbw.Cursor = Cursors.Wait;
            // Totals are recomputed so the group rows hold current sums before the file is built.
            JsTbgc();
            SaveFileDialog folder = new SaveFileDialog();
            string strPath = "";
            if (m_frmshengchenghftbw.m_bolKzj)
            {
                // The default file name is the project name with its file extension removed,
                // followed by a bracketed suffix that depends on the mode.
                folder.FileName = m_frmshengchenghftbw.XmProject.m_name.Replace(Path.GetExtension(m_frmshengchenghftbw.XmProject.m_path), "")
                                 + "[" + SE2.Wcm2() + "备份]";
                folder.Filter = m_strDiQu + "工程造价管理文件(*" + SexFilter + SE2.Wcm4() + SexFilter;
            }
            else
            {
                folder.FileName = m_frmshengchenghftbw.XmProject.m_name.Replace(Path.GetExtension(m_frmshengchenghftbw.XmProject.m_path), "")
                                 + "[" + SE2.Wcm() + "文件]";
                folder.Filter = m_strDiQu + "工程造价投标文件(*" + SexFilter + SE2.Wcm4() + SexFilter;
            }
            folder.DefaultExt = SexFilter;
            folder.FilterIndex = 1;
            folder.RestoreDirectory = true;
            if (folder.ShowDialog() == true && folder.FileName != "")
                strPath = folder.FileName;
            else
            {
                m_frmshengchenghftbw.btnCreat.IsEnabled = true;
                m_frmshengchenghftbw.Cursor = Cursors.Arrow;
                return;
            }
            try
            {
                XmlDocument _doc = new XmlDocument();
                // Createdata adds the XML declaration and the ZBFile root with project attributes;
                // on failure it has already shown its own message.
                if (!Createdata(ref _doc))
                {
                    _doc = null;
                    return;
                }
                string strMacAddress = string.Empty;
                HardwareInfo clsa = new HardwareInfo();
                // The MAC address is read through WMI first, then from a command-line query if WMI
                // returns nothing; it ends up in the macAddress attribute.
                strMacAddress = clsa.GetMacAddressByWMI();
                if (strMacAddress == "")
                    strMacAddress = clsa.GetMacAddressByDos();
                string strCreatDate = string.Empty;
                // The value read from the hardware lock is cleaned by MoveAwayZeroText and written
                // as registerEnd.
                strCreatDate = Beldedor.Lock.LockCheck.ReadSuoHaoFromDog(1901, 40);
                strCreatDate = Beldedor.Lock.LockCheck.MoveAwayZeroText(strCreatDate);
                ClsHFZhaoTouBiaoXML hfZhaotouXML = new ClsHFZhaoTouBiaoXML(m_frmshengchenghftbw.m_bolKzj, false);
                hfZhaotouXML.m_strFileExt = SexFilter;
                XmlElement _root = null;
                XmlElement _root1 = null;
                XmlElement _root2 = null;
                _root1 = _doc.SelectSingleNode("ZBFile") as XmlElement;
                // Walks the tender rows in order. Each group row creates a new UnitProject element
                // under ZBFile and makes it the current parent, and the unit rows that follow are
                // written into that parent, so a group row must precede its units as OpenZb
                // produces them.
                foreach (ZaoJia_Property_Xz item in DwgcList)
                {
                    if (item.ZaoJiaProperty.Lb == 2)
                    {
                        _root = _doc.CreateElement("UnitProject");
                        _root1.AppendChild(_root);
                        _root.SetAttribute("Bldwbh", item.UnitProjectCode);
                        _root.SetAttribute("Bldwmc", item.UnitProjectName);
                        _root.SetAttribute("xmlns", "http://tempuri.org/ZBFile.xsd");
                    }
                    else
                    {
                        hfZhaotouXML.UnitProjectCode = item.UnitProjectCode;
                        hfZhaotouXML.StrDWGCMC = item.UnitProjectName;
                        // The unit is found in the right grid by code alone among Lb 3 rows; the
                        // first match wins, and a tender unit with no match is skipped without a
                        // message.
                        var dwgc = TbDwgcList.FirstOrDefault(a => a.UnitProjectCode == item.UnitProjectCode && a.ZaoJiaProperty.Lb == 3);
                        if (dwgc == null) continue;
                        // Units read from a bid file have no cost data, so their element is copied
                        // from that file.
                        if (dwgc.FileType.ToLower() == "xml")
                        {
                            XmlDocument _tb = new XmlDocument();
                            _tb.XmlResolver = null;
                            _tb.Load(dwgc.FileTempPath);
                            foreach (XmlNode _tbNode in _tb.SelectNodes("ZBFile/UnitProject/*"))
                            {
                                if (_tbNode.Attributes.GetNamedItem("Gcbh").Value == dwgc.UnitProjectCode
                                    && _tbNode.Attributes.GetNamedItem("Gcmc").Value == dwgc.UnitProjectName)
                                {
                                    _root.AppendChild(_doc.ImportNode(_tbNode, true));
                                    break;
                                }
                            }
                            continue;
                        }
                        //1.3.0.4 2020年3月22日 未打开取后台数据
                        if (dwgc.ZaoJiaProperty.dwgc_data == null)
                        {
                            if (!GcOpenSave.DeserializeDWGC(dwgc.ZaoJiaProperty, false, false, true))
                            {
                                ExpMessageBox.Show(m_frmshengchenghftbw, "工程打开失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                                return;
                            }
                        }
                        // CreateTB writes the unit's element under the current UnitProject; a
                        // false result stops generation without saving.
                        if (!hfZhaotouXML.CreateTB(ref _doc, ref _root, dwgc.ZaoJiaProperty))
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
                // The combinedKey element is appended after all UnitProject elements, as the last
                // child of ZBFile.
                _root2 = _doc.CreateElement("combinedKey");
                _root1.AppendChild(_root2);
                #region 数据加密
                //项目名称密码
                string xmmc = m_frmshengchenghftbw.txtxmmc.Text.Trim();
                XceedZipCompressClass cmc = new XceedZipCompressClass();
                //zzj
                var strmm = m_frmshengchenghftbw.XmProject.gGcList[0].Zzj.ToString();
                // The key is MD5Encrypt of the trimmed project name box, the first project entry's
                // Zzj as text and a fixed third argument, stored uppercased.
                string jmmc = cmc.MD5Encrypt(xmmc, strmm, "YOUR_SALT_HERE");
                _root2.SetAttribute("ver", "22.0128.4");
                _root2.SetAttribute("combinedKey", jmmc.ToUpper());
                _root2.SetAttribute("macAddress", strMacAddress);
                _root2.SetAttribute("registerEnd", strCreatDate);
                #endregion

                // Memory is released before the document is saved as plain XML to the chosen path.
                GcFuctionHelper.ReleaseMemory(false);
                _doc.Save(strPath);
                // The schema is looked up for the saved file itself. If it is missing or
                // validation fails, the plain XML stays at strPath and no zip is made.
                string strXsdPath = ClsHFZhaoTouBiaoXML.GetXsdFilePath(strPath, strPath);
                if (strXsdPath == "")
                {
                    System.Windows.MessageBox.Show("加载文件:" + strPath + "缺少必要的解析文件", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                string strErr = string.Empty;
                if (!HardwareInfo.JiaoYanXML(strPath, strXsdPath, ref strErr))
                {
                    if (m_frmshengchenghftbw.m_bolKzj)
                    {
                        System.Windows.MessageBox.Show("对比招标文件" + strErr + "校验不通过，制作" + SE2.Wcm2() + "文件不成功", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("对比招标文件" + strErr + "校验不通过，制作" + SE2.Wcm() + "文件不成功", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    return;
                }
                // The saved XML is copied into a fresh GUID-named folder under RootDir under the
                // name from GetGetZipFileName, zipped to a GUID-named archive, and the archive is
                // copied over strPath, so the file the user chose finally holds a zip.
                string strLsPath = DirHelper.RootDir + @"\" + Guid.NewGuid().ToString();
                if (!System.IO.Directory.Exists(strLsPath))
                {
                    System.IO.Directory.CreateDirectory(strLsPath);
                }
                string strLsFPath = DirHelper.RootDir + @"\" + Guid.NewGuid().ToString() + ".zip";
                File.Copy(strPath, strLsPath + @"\" + GcFuctionHelper.GetGetZipFileName(), true);
                cmc.ZipToubiaoXML(strLsPath, strLsFPath);
                File.Copy(strLsFPath, strPath, true);
                if (m_frmshengchenghftbw.m_bolKzj)
                {
                    System.Windows.MessageBox.Show("制作" + SE2.Wcm2() + "文件成功！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    System.Windows.MessageBox.Show("制作" + SE2.Wcm() + "文件成功\r\n可以将生成" + SE2.Wcm() +
                        "文件拷贝给软件开发的技术支持或代码率认证检测机构\r\n并使用《河北省2012工程量清单计价系统》辅助工具 创建投标文件校验\r\n如" +
                        "校验失败请使用辅助工具 修复投标单位信息内容\r\n如校验通过即可进行电子评标", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                bool isDel = true;
                // The first tender row's FilePath is the path the user originally picked. Both it
                // and the new file are turned back into XML so the comparison window can open
                // them; if either cannot be produced, the window is not shown.
                string strPath1 = GcFuctionHelper.GetZipXmlFile(DwgcList[0].FilePath, ref isDel);
                if (!File.Exists(strPath1))
                {
                    return;
                }
                string strPath11 = GcFuctionHelper.GetZipXmlFile(strPath, ref isDel);
                if (!File.Exists(strPath11))
                {
                    return;
                }
                frmCheckZTBFileView frmZTB = new frmCheckZTBFileView(strPath1, strPath11);
                frmZTB.Owner = m_frmshengchenghftbw;
                frmZTB.ShowDialog();
                // Opens Explorer with the generated file selected.
                RWIniHelper.ShellExecute((IntPtr)0, "open", "explorer.exe", "/select,\"" + strPath + "\"", "", RWIniHelper.ShowCommands.SW_NORMAL);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("保存失败！" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                m_frmshengchenghftbw.btnCreat.IsEnabled = true;
                m_frmshengchenghftbw.Cursor = Cursors.Arrow;
            }
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日 投标文件数据生成
        /// </summary>
        /// <param name="_doc"></param>
        /// <returns></returns>
        private bool Createdata(ref XmlDocument _doc)
        {
            try
            {
                //1.3.0.4 2020年3月22日 总造价
                decimal zzj = 0;
                decimal zgj = 0;
                foreach (ZaoJia_Property_Xz xc in TbDwgcList)
                {
                    if (xc.ZaoJiaProperty.Lb == 3)
                    {
                        zzj += xc.ZaoJiaProperty.Zzj;
                        zgj += xc.ZaoJiaProperty.Zgj;
                    }
                }
                //添加声明
                var c = _doc.CreateXmlDeclaration("1.0", "UTF-8", null);

                _doc.AppendChild(c);
                XmlDocument _ps = new XmlDocument();
                _ps.XmlResolver = null;
                // Loading the first tender row's temp file happens inside the try, so a missing
                // file ends in the catch, which shows the message and returns false.
                _ps.Load(DwgcList[0].FileTempPath);
                XmlNode _ps2= _ps.SelectSingleNode("ZBFile");
                var root = _doc.CreateElement("ZBFile");
                _doc.AppendChild(root);
                // Xmbh and Xmmc come from the text boxes, which CheckGc has just written back into
                // the project.
                root.SetAttribute("Xmbh", m_frmshengchenghftbw.m_bolKzj ? m_frmshengchenghftbw.txtxmbh.Text : m_frmshengchenghftbw.txtxmbh.Text);
                root.SetAttribute("Xmmc", m_frmshengchenghftbw.m_bolKzj ? m_frmshengchenghftbw.txtxmmc.Text : m_frmshengchenghftbw.txtxmmc.Text);
                root.SetAttribute("Xmbb",m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("24", "Xmbb"));
                root.SetAttribute("Xggldw", m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("24", "Xggldw"));
                root.SetAttribute("Sjdw", m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("24", "Sjdw"));
                //造价类别
                root.SetAttribute("Qtbz", m_frmshengchenghftbw.m_bolKzj ? "kz" : "tb");
                DateTime dtNow = System.DateTime.Now;
                //当前时间
                var dtString = dtNow.ToString("yyyy年M月d日");
                //1.3.0.4 2020年3月22日 工程信息
                root.SetAttribute("lxdh", m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("28", "Lxdh"));
                root.SetAttribute("Datesj", m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("28", "Datesj"));
                root.SetAttribute("Zzrq", dtString);
                root.SetAttribute("Postcode", m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("28", "Postcode"));
                root.SetAttribute("Corporation", m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("28", "Corporation"));
                root.SetAttribute("Zzrqdx", dtString);
                root.SetAttribute("Address", m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("28", "Address"));
                root.SetAttribute("Sgdw", m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("28", "Sgdw"));
                root.SetAttribute("Zbrq", dtString);
                root.SetAttribute("Envcy", m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("29", "Envcy"));
                // The general format of a decimal keeps its scale, so 1234.50 is written as
                // "1234.50"; string.Format uses the current culture's decimal separator.
                root.SetAttribute("Zzj", string.Format("{0:G}", zzj));
                root.SetAttribute("Envsh", m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("29", "Envsh"));
                root.SetAttribute("Zw", m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("29", "Zw"));
                root.SetAttribute("BBDate","2.5");
                root.SetAttribute("Zyzgbh", m_frmshengchenghftbw.XmProject.gGcList[0].GetValue("29", "Zyzgbh"));
                return true;
            }
            catch (Exception ex)
            {
                // Errors are reported here and turned into false, so BtnCreatTB only has to check
                // the return value.
                System.Windows.MessageBox.Show(ex.Message, "投标文件生成", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日 验证信息
        /// </summary>
        /// <returns></returns>
        private bool CheckForm()
        {
            #region 1.2.5.8 修改检测表单逻辑
            // Name and code must be non-blank after trimming; the box that fails gets focus.
            if (m_frmshengchenghftbw.txtxmmc.Text.Trim() == "")
            {
                System.Windows.MessageBox.Show("项目信息中未录入项目名称请返回项目信息录入", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                m_frmshengchenghftbw.txtxmmc.Focus();
                return false;
            }
            if (m_frmshengchenghftbw.txtxmbh.Text.Trim() == "")
            {
                System.Windows.MessageBox.Show("项目信息中未录入项目编号请返回项目信息录入", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                m_frmshengchenghftbw.txtxmbh.Focus();
                return false;
            }
            // The first group row with no children triggers removal of every such row at once, and
            // then the loop ends; the user is told, but generation goes on.
            foreach (Row ps in m_frmshengchenghftbw.dgZb.Rows)
            {
                ZaoJia_Property_Xz pszb = ps.DataItem as ZaoJia_Property_Xz;
                GroupRow group = ps as GroupRow;
                if (!group.HasChildren && pszb.ZaoJiaProperty.Lb == 2)
                {
                    System.Windows.MessageBox.Show("发现无子项的单位工程行,将删除此行", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    var delpszb = m_frmshengchenghftbw.dgZb.Rows.Where(h => !(h as GroupRow).HasChildren
                        && (h.DataItem as ZaoJia_Property_Xz).ZaoJiaProperty.Lb == 2)
                        .Select(h => h.DataItem as ZaoJia_Property_Xz).ToList();
                    foreach (var item in delpszb)
                    {
                        DwgcList.Remove(item);
                    }
                    // Assigning a new collection raises PropertyChanged, so the grid rebinds to
                    // the list without the removed rows.
                    DwgcList = DwgcList.ToObservableCollection();
                    break;
                }
            }
            if (DwgcList.Count == 0)
            {
                if (m_frmshengchenghftbw.m_bolKzj)
                {
                    System.Windows.MessageBox.Show("操作错误没有选中要生成到" + SE2.Wcm2() + "文件中的工程行，操作失败请检查。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    System.Windows.MessageBox.Show("操作错误没选选中要生成到" + SE2.Wcm() + "文件中的工程行，操作失败请检查。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            if (TbDwgcList.Count == 0)
            {
                if (m_frmshengchenghftbw.m_bolKzj)
                {
                    System.Windows.MessageBox.Show("请在软件生成的" + SE2.Wcm2() + "文件中选择工程！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    System.Windows.MessageBox.Show("请在软件生成的" + SE2.Wcm2() + "文件中选择工程！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            // Only the number of unit rows is compared: a tender file with 5 units and a right
            // grid with 4 stops here, even though the codes themselves are matched later during
            // generation.
            if (DwgcList.Count(a => a.ZaoJiaProperty.Lb == 3) != TbDwgcList.Count(a => a.ZaoJiaProperty.Lb == 3))
            {
                System.Windows.MessageBox.Show("请确定招标文件工程列表与" + SE2.Wcm2() + "文件工程列表是否一致，操作失败请检查", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            #endregion
            // Only project-based unit rows are checked; "xml" rows carry no loaded data.
            foreach (var xc in TbDwgcList.Where(h => h.ZaoJiaProperty.Lb == 3 && h.FileType.ToLower() != "xml"))
            {
                var fileextension = Path.GetExtension(xc.FilePath);
                if (fileextension != null)
                {
                    #region 1.3.0.4 20202年3月22日  如果工程未打开 则取后台数据
                    // Unit data is loaded on demand; a unit that cannot be loaded fails the check.
                    if (xc.ZaoJiaProperty.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(xc.ZaoJiaProperty, false, false, true))
                        {
                            ExpMessageBox.Show(m_frmshengchenghftbw, "工程打开失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning, true, MessageBoxResult.None);
                            return false;
                        }
                    }
                    #endregion
                    // Looks for the cost entries with Xmlb "1" to "6" in turn; each missing one
                    // produces its own warning, but none of them makes the check fail.
                    var zhys = xc.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Xmlb == "1");
                    if (zhys == null)
                    {
                        System.Windows.MessageBox.Show("操作错误，未查询到某单位工程的建筑工程总费用数据", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    zhys = xc.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Xmlb == "2");
                    if (zhys == null)
                    {
                        System.Windows.MessageBox.Show("操作错误，未查询到某单位工程的装饰装修工程总费用数据", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    zhys = xc.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Xmlb == "3");
                    if (zhys == null)
                    {
                        System.Windows.MessageBox.Show("操作错误，未查询到某单位工程的安装工程总费用数据", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    zhys = xc.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Xmlb == "4");
                    if (zhys == null)
                    {
                        System.Windows.MessageBox.Show("操作错误，未查询到某单位工程的市政管网工程总费用数据", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    zhys = xc.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Xmlb == "5");
                    if (zhys == null)
                    {
                        System.Windows.MessageBox.Show("操作错误，未查询到某单位工程的绿化工程总费用数据", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    zhys = xc.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Xmlb == "6");
                    if (zhys == null)
                    {
                        System.Windows.MessageBox.Show("操作错误，未查询到某单位工程的其他工程总费用数据", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    // Data loaded only for this check is disposed again unless the unit is open in
                    // the editor, so memory use does not grow with the number of units.
                    if (!xc.ZaoJiaProperty.IsDwgcOpen && xc.ZaoJiaProperty.dwgc_data != null)
                    {
                        xc.ZaoJiaProperty.dwgc_data.Dispose();
                        xc.ZaoJiaProperty.dwgc_data = null;
                    }
                }
            }
            GcFuctionHelper.ReleaseMemory(false);
            return true;
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日 验证工程
        /// </summary>
        /// <returns></returns>
        private bool CheckGc()
        {
            // Writes the edited name and code back into the project's first entry and each row's
            // code and name into its entry; group rows use section "63" and unit rows section
            // "23". It always returns true.
            m_frmshengchenghftbw.XmProject.gGcList[0].SetValue("24", "Fgmc", m_frmshengchenghftbw.txtxmmc.Text);
            m_frmshengchenghftbw.XmProject.gGcList[0].SetValue("24", "Fgbh", m_frmshengchenghftbw.txtxmbh.Text);
            foreach (ZaoJia_Property_Xz xc in TbDwgcList)
            {
                if (xc.ZaoJiaProperty.Lb == 2)
                {
                    xc.ZaoJiaProperty.SetValue("63", "Bldwbh", xc.UnitProjectCode);
                    xc.ZaoJiaProperty.SetValue("63", "Bldwmc", xc.UnitProjectName);
                }
                else
                {
                    xc.ZaoJiaProperty.SetValue("23", "Fgbh", xc.UnitProjectCode);
                    xc.ZaoJiaProperty.SetValue("23", "Xmmc", xc.UnitProjectName);
                }
            }
            return true;
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日 依据工程情况修改单位工程情况
        /// </summary>
        private void JsTbgc()
        {
            #region 1.2.5.8s
            // Walks the tender rows from the end. Matching unit costs are added up until a group
            // row is reached; that group receives the four sums rounded to 2 places, and the sums
            // are reset. For G1, U1 (200), U2 (300), the walk sees U2, then U1, and G1 gets Zzj
            // 500.
            decimal fgbsfl = 0;
            decimal fgbcount = 0;
            decimal fgbofLl = 0;
            decimal fgbOfHj = 0;
            int i = DwgcList.Count;
            while (i > 0)
            {
                ZaoJia_Property_Xz xc = DwgcList[i - 1];
                // The sums map to the group's fields as follows: fgbsfl goes to Zzj, fgbcount to
                // Zgj, fgbofLl to Aqwm and fgbOfHj to GfHj.
                if (xc.ZaoJiaProperty.Lb == 2)
                {
                    xc.ZaoJiaProperty.Zzj = fgbsfl.Round(2);
                    xc.ZaoJiaProperty.Zgj = fgbcount.Round(2);
                    xc.ZaoJiaProperty.Aqwm = fgbofLl.Round(2);
                    xc.ZaoJiaProperty.GfHj = fgbOfHj.Round(2);
                    fgbsfl = 0;
                    fgbcount = 0;
                    fgbofLl = 0;
                    fgbOfHj = 0;
                    i--;
                    continue;
                }
                var sj = TbDwgcList.FirstOrDefault(h => h.UnitProjectCode == xc.UnitProjectCode && h.ZaoJiaProperty.Lb == 3);
                // A tender unit with no matching right-grid row adds nothing to its group.
                if (sj == null) { i--; continue; }
                fgbsfl += sj.ZaoJiaProperty.Zzj;
                fgbcount += sj.ZaoJiaProperty.Zgj;
                fgbofLl += sj.ZaoJiaProperty.Aqwm;
                fgbOfHj += sj.ZaoJiaProperty.GfHj;
                i--;

            }
            // The overall total is the unrounded sum of Zzj over the right grid's unit rows,
            // whether or not they match a tender unit.
            decimal totalsf = 0;

            foreach (ZaoJia_Property_Xz xc in TbDwgcList)
            {
                if (xc.ZaoJiaProperty.Lb == 3)
                {
                    totalsf += xc.ZaoJiaProperty.Zzj;
                }
            }
            m_frmshengchenghftbw.txtzzj.Text = "总造价：" + totalsf;
            #endregion
        }
        #endregion
        #region 操作
        /// <summary>
        /// 1.3.0.4 2020年3月22日 关闭
        /// </summary>
        public void BtnClose()
        {
            m_frmshengchenghftbw.Close();
        }
        /// <summary>
        /// 1.3.0.4 2020年3月22日 招标文件双击
        /// </summary>
        public void ZbDbClick()
        {

            // Both grids must have a selected row. The left row supplies the name, and the right
            // row receives it.
            if (m_frmshengchenghftbw.dgZb.Selection.Row < 0) return;
            if (m_frmshengchenghftbw.dgTb.Selection.Row < 0) return;
            var zbitem = m_frmshengchenghftbw.dgZb.Rows[m_frmshengchenghftbw.dgZb.Selection.Row].DataItem as ZaoJia_Property_Xz;
            var tbitem = m_frmshengchenghftbw.dgTb.Rows[m_frmshengchenghftbw.dgTb.Selection.Row].DataItem as ZaoJia_Property_Xz;
            // Group rows in the left grid carry no unit name to copy.
            if (zbitem.ZaoJiaProperty.Lb == 2) return;
            var fileextension = Path.GetExtension(tbitem.FilePath);
            if (tbitem.FileType == "xml")
            {
                System.Windows.MessageBox.Show("操作错误，导入的投标文件工程行不能修改", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                // A name mismatch is reported, but the left grid's name is copied onto the right
                // row anyway; "xml" rows are never changed.
                if (tbitem.UnitProjectName != zbitem.UnitProjectName)
                {
                    System.Windows.MessageBox.Show("操作错误，工程行标名与当前选择的标底文件的工程标名不同", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                tbitem.UnitProjectName = zbitem.UnitProjectName;
            }
        }
        /// <summary>
        /// 删除 电子招标文件
        /// </summary>
        public void DelzbDwgc()
        {
            if (m_frmshengchenghftbw.dgZb.Selection.Row < 0) return;
            if (System.Windows.MessageBox.Show("删除选择的项确定要继续吗？",
                         "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            // Every selected row is removed, not only the current one, and the remaining unit rows
            // are renumbered.
            var seleteditem = m_frmshengchenghftbw.dgZb.SelectedItems.Cast<ZaoJia_Property_Xz>().Select(item => item).ToList();
            foreach (var item in seleteditem)
            {
                DwgcList.Remove(item);
            }
            ZbSxh();
            // The selection is read after removal, and after the collection is replaced the same
            // row and column are selected again in the rebound grid.
            int row = m_frmshengchenghftbw.dgZb.Selection.Row;
            int col = m_frmshengchenghftbw.dgZb.Selection.Column;
            DwgcList = DwgcList.ToObservableCollection();
            m_frmshengchenghftbw.dgZb.Select(row, col);
            m_frmshengchenghftbw.dgZb.AutoSizeRows(m_frmshengchenghftbw.dgZb.Rows, 5);
        }
        #endregion
        /// <summary>
        /// 删除 投标文件工程
        /// </summary>
        public void DeltbDwgc()
        {
            if (m_frmshengchenghftbw.dgTb.Selection.Row < 0) return;
            if (System.Windows.MessageBox.Show("删除选择的项确定要继续吗？",
                         "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            // Every selected row is removed; Sxh then renumbers the rest and recomputes the
            // totals, so group sums and the overall total no longer include the removed units.
            var seleteditem = m_frmshengchenghftbw.dgTb.SelectedItems.Cast<ZaoJia_Property_Xz>().Select(item => item).ToList();
            foreach (var item in seleteditem)
            {
                TbDwgcList.Remove(item);
            }
            Sxh();
            m_frmshengchenghftbw.dgTb.AutoSizeRows(m_frmshengchenghftbw.dgTb.Rows, 5);
        }
        #endregion
    }
}
