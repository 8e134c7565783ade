/*
 * Backs a WPF dialog that pairs the unit projects listed in a tender XML file (left grid,
 * DwgcList) with unit projects taken from project files or bid XML files (right grid, TbDwgcList),
 * then writes a new bid XML file from the matched pairs. The constructor wires the window's
 * buttons, menus and grid events to the methods below, picks the region's file extension, fills
 * the right list from the window's project and reloads the last tender file kept in static fields
 * of the window class. Adding, deleting or renaming rows renumbers the lists and refreshes the
 * totals. BtnCreatTB runs shuju_verify and verify, builds the document through GenerateProjectNode
 * and ClsCZZhaoTouBiaoXML, saves it and checks it against an XSD. When the file is built, rows are
 * paired by UnitProjectName; when totals are summed, they are paired by UnitProjectCode.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using Microsoft.Win32;
using BeldeDor.WPF.ZaoJia.Views;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.IO;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcZtb;
using C1.WPF.FlexGrid;
using Beldedor.Lock;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmShengChengWJTBWJViewModel : ModelBase
    {
        /// <summary>
        /// The window whose controls this view model reads and writes directly; every grid, text
        /// box and button used below is reached through it.
        /// </summary>
        private frmShengChengWJTBWJ _shengcheng;
        private ObservableCollection<ZaoJia_Property_Xz> _dwgclist;
        private ObservableCollection<ZaoJia_Property_Xz> _tbdwgclist;
        /// <summary>
        /// Reused by SelZbFile on each call, which is why that method resets FileName before
        /// showing it.
        /// </summary>
        private OpenFileDialog ofd;
        private SaveFileDialog sfd;
        private string _strZbRootPath;
        private string DiQu;
        /// <summary>
        /// The bid-file extension for the region, set by SetFilter. SelZbFile, SelFile and
        /// BtnCreatTB all build their filters or checks from it, so it must be set before any of
        /// them runs.
        /// </summary>
        private string _strFileExt;
        /// <summary>
        /// Loaded once in the constructor. SetFilter looks entries up by Keyword, and SelZbFile
        /// looks them up by TbFilter or KzjFilter.
        /// </summary>
        private List<ZtbFilter> lstZtbFilter;
        private string tbFilter;

        /// <summary>
        /// The order of steps matters here. DiQu is assigned before SetFilter looks up the entry
        /// with that Keyword, lstZtbFilter is loaded before SetFilter reads it, and both
        /// collections are created before InitTbFile and ReadZbFile clear and fill them.
        /// </summary>
        public frmShengChengWJTBWJViewModel(frmShengChengWJTBWJ _frmscwstb,string _strDiQu)
        {
            ofd = new OpenFileDialog();
            sfd = new SaveFileDialog();

            this._strZbRootPath = string.Empty;
            this.DiQu = string.Empty;
            this._strFileExt = string.Empty;
            this.lstZtbFilter = null;
            this.tbFilter = string.Empty;

            this._shengcheng = _frmscwstb;
            this.DiQu = _strDiQu;
            // Loaded defers SetProjectInfo until the window exists, because that method can open a
            // dialog owned by this window.
            this._shengcheng.Loaded += new RoutedEventHandler(window_Loaded);
            this._shengcheng.dgTb.BeginningEdit += new EventHandler<CellEditEventArgs>(dgTb_BeginningEdit);
            this._shengcheng.btnSelZb.Click += (s, e) => SelZbFile();
            this._shengcheng.btnSelFile.Click += (s, e) => SelFile();
            this._shengcheng.menudeletezb.Click += (s, e) => DelzbDwgc();
            this._shengcheng.menudeletetb.Click += (s, e) => DeltbDwgc();
            this._shengcheng.dgZb.MouseDoubleClick += (s, e) => ZbDbClick();
            this._shengcheng.btnCreat.Click += (s, e) => BtnCreatTB();
            this._shengcheng.btnClose.Click += (s, e) => BtnClose();
            this.lstZtbFilter = BeldeDor.WPF.ZaoJia.GcDatas.GcFuctionHelper.GetZtbFilters();
            // m_bolKzj selects between two sets of captions here. The same flag later chooses the
            // filter in SetFilter, the required fields in SetProjectInfo, and the save name and
            // messages in BtnCreatTB.
            if (this._shengcheng.m_bolKzj)
            {
                this._shengcheng.Lblzb.Text = StringTable.StringLookup.GetString(100590);
                this._shengcheng.txtCreat.Text = StringTable.StringLookup.GetString(100654);
                this._shengcheng.GroupBoxtb.Header = StringTable.StringLookup.GetString(100672);
                this._shengcheng.ApplicationName = StringTable.StringLookup.GetString(96780) + this.DiQu + StringTable.StringLookup.GetString(101134);
            }
            else
            {
                this._shengcheng.txtCreat.Text = StringTable.StringLookup.GetString(96724);
                this._shengcheng.GroupBoxtb.Header = StringTable.StringLookup.GetString(96740);
                this._shengcheng.ApplicationName = StringTable.StringLookup.GetString(96780) + this.DiQu + StringTable.StringLookup.GetString(96788);
            }

            // Both grids use row-range selection, so DelzbDwgc and DeltbDwgc can remove several
            // selected rows in one call.
            this._shengcheng.dgZb.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            this._shengcheng.dgTb.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            this._shengcheng.dgZb.CellFactory = new ZtbToolTipCellFactory();
            this._shengcheng.dgTb.CellFactory = new ZtbToolTipCellFactory();

            // Both lists must exist before InitTbFile and ReadZbFile, which call Clear and Add on
            // them.
            this.DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            this.TbDwgcList = new ObservableCollection<ZaoJia_Property_Xz>();

            // 设置筛选条件
            this.SetFilter();

            this.InitTbFile();

            // Restores the tender file that SelZbFile stored in the window's static paths. Passing
            // true makes ReadZbFile load it only when its project name equals the current
            // project's name.
            this.ReadZbFile(frmShengChengWJTBWJ.m_strZbTempPath, frmShengChengWJTBWJ.m_strZbPath, true);
        }

        /// <summary>
        /// Takes the entry whose Keyword equals DiQu and uses its KzjFilter in one mode or its
        /// TbFilter otherwise as _strFileExt.
        /// </summary>
        private string SetFilter()
        {
            ZtbFilter item = this.lstZtbFilter.FirstOrDefault(a => a.Keyword == this.DiQu);
            if (this._shengcheng.m_bolKzj)
            {
                this._strFileExt = item.KzjFilter;
            }
            else
            {
                this._strFileExt = item.TbFilter;
            }

            return "";
        }

        /// <summary>
        /// Blocks editing of right-grid rows whose FileType is the marker value that creatDwgcXml
        /// and tbZtbDwgc assign, so rows read from XML keep the code and name from their file. Rows
        /// taken from project files stay editable, and verify later writes their edited code and
        /// name back into the project. Cells outside the grid, and rows whose DataItem is not a
        /// ZaoJia_Property_Xz, are also left unedited.
        /// </summary>
        private void dgTb_BeginningEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid dgTb = sender as C1FlexGrid;
            // Out-of-range cells are never edited.
            if (e.Row >= dgTb.Rows.Count || e.Row < 0) return;
            if (e.Column >= dgTb.Columns.Count || e.Column < 0) return;

            ZaoJia_Property_Xz tb = dgTb.Rows[e.Row].DataItem as ZaoJia_Property_Xz;
            if (tb == null)
            {
                e.Cancel = true;
                return;
            }
            if (tb.FileType.ToLower() == StringTable.StringLookup.GetString(96808))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs after the window has loaded: row sizes can be fitted to the bound rows, and
        /// SetProjectInfo can open its dialog with this window as Owner.
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            this._shengcheng.dgZb.AutoSizeRows();
            this._shengcheng.dgTb.AutoSizeRows();
            this.SetProjectInfo();
        }

        /// <summary>
        /// 待上传的单位工程列表
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get
            {
                return this._dwgclist;
            }
            set
            {
                if (this._dwgclist != value)
                {
                    this._dwgclist = value;
                    base.OnPropertyChanged("DwgcList");
                }
            }
        }

        /// <summary>
        /// 投标文件内单位工程列表
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> TbDwgcList
        {
            get
            {
                return this._tbdwgclist;
            }
            set
            {
                if (this._tbdwgclist != value)
                {
                    this._tbdwgclist = value;
                    base.OnPropertyChanged("TbDwgcList");
                }
            }
        }

        /// <summary>
        /// 设置项目的通用属性
        /// </summary>
        private void SetProjectInfo()
        {
            // 读取工程项目信息
            this._shengcheng.txtxmbh.Text = this._shengcheng.XmProject.gGcList[0].GetValue("info2704", "info986");    //工程项目编号
            this._shengcheng.txtxmmc.Text = this._shengcheng.XmProject.gGcList[0].GetValue("info2704", "info974");    //工程项目名称

            // Each key is a field name and each value is the group it is read from with
            // GetValue(group, field). The two branches list the fields required in each mode. The
            // keys must be distinct, because Dictionary.Add throws on a duplicate key.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add(StringTable.StringLookup.GetString(64480), StringTable.StringLookup.GetString(31476));
            dictionary.Add(StringTable.StringLookup.GetString(82080), StringTable.StringLookup.GetString(31476));
            if (this._shengcheng.m_bolKzj)
            {
                dictionary.Add(StringTable.StringLookup.GetString(64504), StringTable.StringLookup.GetString(31476));
                dictionary.Add(StringTable.StringLookup.GetString(82334), StringTable.StringLookup.GetString(31476));
                dictionary.Add(StringTable.StringLookup.GetString(64528), StringTable.StringLookup.GetString(31476));
                dictionary.Add(StringTable.StringLookup.GetString(64552), StringTable.StringLookup.GetString(31476));
                dictionary.Add(StringTable.StringLookup.GetString(82280), StringTable.StringLookup.GetString(31476));
                dictionary.Add(StringTable.StringLookup.GetString(82384), StringTable.StringLookup.GetString(31476));
                dictionary.Add(StringTable.StringLookup.GetString(64576), StringTable.StringLookup.GetString(31476));
                dictionary.Add(StringTable.StringLookup.GetString(64596), StringTable.StringLookup.GetString(31476));
            }
            else
            {
                dictionary.Add(StringTable.StringLookup.GetString(64638), StringTable.StringLookup.GetString(31504));
                dictionary.Add(StringTable.StringLookup.GetString(64662), StringTable.StringLookup.GetString(31504));
                dictionary.Add(StringTable.StringLookup.GetString(81388), StringTable.StringLookup.GetString(31504));
                dictionary.Add(StringTable.StringLookup.GetString(81424), StringTable.StringLookup.GetString(31504));
                dictionary.Add(StringTable.StringLookup.GetString(64576), StringTable.StringLookup.GetString(31504));
            }

            // Keeps only fields that are still empty in the first entry of GlobalZaoJia.gActiveXm.
            // For example, if five fields are listed and three are already filled, the dialog is
            // given the remaining two.
            dictionary = dictionary.Where(h => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(h.Value, h.Key))).ToDictionary(h => h.Key, h => h.Value);
            if (dictionary.Any())
            {
                // frmXmxxUpdate receives only the missing fields, and ShowDialog blocks until the
                // user closes it.
                frmXmxxUpdate frmXmxx = new frmXmxxUpdate(GlobalZaoJia.gActiveXm, dictionary);

                frmXmxx.Owner = this._shengcheng;
                frmXmxx.ShowDialog();
            }

            // The same filter runs again after the dialog, so fields the user left empty are
            // detected. The message only informs the user; the window stays open and usable.
            dictionary = dictionary.Where(h => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(h.Value, h.Key))).ToDictionary(h => h.Key, h => h.Value);
            if (dictionary.Any())
            {
                MessageBox.Show("工程项目信息不完整\n请手动更改项目信息后再使用网上审批功能", "审批中心", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        public void SelZbFile()
        {
            this.ofd.FileName = "";         
            string fileExt = string.Empty;

            // Maps the current bid extension to the matching tender extension: the entry whose
            // TbFilter or KzjFilter equals _strFileExt, ignoring case, supplies ZbFilter. If no
            // entry matches, fileExt stays empty and the filter carries no extension.
            var item = this.lstZtbFilter.FirstOrDefault(a => a.TbFilter.ToLower() == this._strFileExt.ToLower() || a.KzjFilter.ToLower() == this._strFileExt.ToLower());
            if(item != null)
            {
                fileExt = item.ZbFilter;
            }
                        
            ofd.Filter = string.Concat(StringTable.StringLookup.GetString(96936), fileExt, StringTable.StringLookup.GetString(96954), fileExt) ?? "";
            // FilterIndex is 1-based, so 2 preselects the second description/pattern pair of the
            // filter string.
            ofd.FilterIndex = 2;
            ofd.Multiselect = true;
            ofd.RestoreDirectory = true;
            ofd.ShowDialog();
            // FileName was reset to "" above, so an empty name here means the dialog was cancelled
            // rather than an earlier choice being reused.
            if (ofd.FileName == "")
            {
                return;
            }
            this._strZbRootPath = Path.GetDirectoryName(ofd.FileName);
            // The left list is emptied before the XSD checks, so backing out at either check
            // leaves it empty.
            this.DwgcList.Clear();
            string fileXmlPath = string.Empty;
            string zbFileXml = string.Empty;
            string fileType = string.Empty;
            fileXmlPath = ofd.FileName;
            // The chosen file serves as both the path and the temp path, so the same value reaches
            // GetXsdFilePath, ReadZbFile and the two static fields.
            zbFileXml = fileXmlPath;
            fileType = Path.GetExtension(ofd.FileName);
            string xsdFilePath = ClsCZZhaoTouBiaoXML.GetXsdFilePath(fileXmlPath, zbFileXml);
            if (xsdFilePath == "")
            {
                MessageBox.Show("从文件\"" + fileXmlPath + "\"提取XSD文件名失败", "审批中心", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            string errorString = string.Empty;
            // A schema failure is not final: answering Yes loads the file anyway, and answering No
            // aborts with the left list already cleared.
            if (!HardwareInfo.JiaoYanXML(zbFileXml, xsdFilePath, ref errorString))
            {
                if (MessageBox.Show(string.Concat(StringTable.StringLookup.GetString(13214), errorString, StringTable.StringLookup.GetString(69984)), "审批中心", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }               
            }
            this.ReadZbFile(zbFileXml, fileXmlPath, false);
            // These statics belong to the window class, so the constructor of the next dialog
            // instance reloads this file.
            frmShengChengWJTBWJ.m_strZbPath = fileXmlPath;
            frmShengChengWJTBWJ.m_strZbTempPath = zbFileXml;
        }

        /// <summary>
        /// Rebuilds DwgcList from the tender XML at zbFileXml. Each child element named 单位工程信息
        /// becomes a row with Lb 3 through creatDwgcXml, with zbFilePath as its FilePath. An empty
        /// zbFileXml, such as on first use before any file was chosen, leaves the list untouched.
        /// </summary>
        private void ReadZbFile(string zbFileXml, string zbFilePath, bool m_bol)
        {
            // 如果当前招标文件为空
            if (zbFileXml == "") return;

            this.DwgcList.Clear();

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(zbFileXml);
            XmlNode xmlNode = null;
            XmlNode xmlNode2 = null;
            xmlNode = xmlDocument.SelectSingleNode(StringTable.StringLookup.GetString(63924));

            // On restore from the constructor, a file whose 工程名称 differs from the current
            // project's name is skipped. In that case DwgcList stays cleared and txtxmmc keeps the
            // project's own name.
            if (m_bol)
            {
                if (xmlNode.Attributes.GetNamedItem("工程名称").Value != this._shengcheng.XmProject.gGcList[0].GetValue("info2704", "info974"))
                {
                    return;
                }
            }

            // Overwrites the project-name box with the name from the file. shuju_verify later
            // requires this box to be non-empty, and GenerateProjectNode writes its trimmed text
            // into the new file.
            this._shengcheng.txtxmmc.Text = xmlNode.Attributes.GetNamedItem("工程名称").Value;
            // The index is 1-based and the item is read with i - 1. Children with any other name,
            // including text or comment nodes, are skipped.
            for (int i = 1; i <= xmlNode.ChildNodes.Count; i++)
            {
                xmlNode2 = xmlNode.ChildNodes.Item(i - 1);
                if (xmlNode2.Name == "单位工程信息")
                {
                    ZaoJia_Property_Xz zaoJia_Property_Xz = this.creatDwgcXml(xmlNode2.Attributes.GetNamedItem("子工程编号").Value, xmlNode2.Attributes.GetNamedItem("子工程名称").Value, zbFilePath, zbFileXml, 3);
                    this.DwgcList.Add(zaoJia_Property_Xz);
                }
            }
            this._shengcheng.dgZb.AutoSizeRows();
        }

        /// <summary>
        /// Rebuilds the right list from the window's project. Lb 1 entries are filtered out here,
        /// and SetTBwjByzaoJiaProperty then admits only Lb 3, so only unit projects become rows
        /// before serial numbers and totals are refreshed.
        /// </summary>
        private void InitTbFile()
        {
            this.TbDwgcList.Clear();

            foreach (ZaoJia_Property property in this._shengcheng.XmProject.gGcList.Where(h => h.Lb != 1))
            {
                SetTBwjByzaoJiaProperty(property, this._shengcheng.XmProject);
            }

            this.SetTbDwgcXh();
        }

        /// <summary>
        /// 根据zaoJiaProperty的信息，添加tblist
        /// </summary>
        /// <param name="zaoJiaProperty"></param>
        /// <param name="xmProjectData"></param>
        private void SetTBwjByzaoJiaProperty(ZaoJia_Property zaoJiaProperty, XmProject_Data xmProjectData)
        {
            // Only Lb 3 entries become rows, so callers can pass wider selections and still add
            // only unit projects.
            if (zaoJiaProperty.Lb != 3) return;

            // A duplicate means the same source path and the same GcGuid. The same unit read from
            // a different file path is accepted.
            if (this.TbDwgcList.Any(h => h.FilePath == xmProjectData.m_path && h.ZaoJiaProperty.GcGuid == zaoJiaProperty.GcGuid))
            {
                MessageBox.Show("项目文件\n" + zaoJiaProperty.Mc + "\n已经被添加过了，不可重复添加，操作失败。", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            ZaoJia_Property_Xz dwgc = new ZaoJia_Property_Xz();
            // Each row gets a fresh GUID of its own, separate from the unit's GcGuid.
            dwgc.StrGcGuid = Guid.NewGuid().ToString();
            dwgc.UnitProjectCode = zaoJiaProperty.GetValue("info23758", "info69886");       //  编号
            dwgc.UnitProjectName = zaoJiaProperty.GetValue("info23758", "info96920");
            // When info96920 is empty, the name falls back to info23770, the same field used for
            // ProjectName.
            if (dwgc.UnitProjectName == "")
            {
                dwgc.UnitProjectName = zaoJiaProperty.GetValue("info23758", "info23770");
            }
            dwgc.ProjectName = zaoJiaProperty.GetValue("info23758", "info23770");             //  工程名称
            dwgc.FilePath = xmProjectData.m_path;
            // verify writes the edited code and name back through this property, and BtnCreatTB
            // and shuju_verify load its dwgc_data from it.
            dwgc.ZaoJiaProperty = zaoJiaProperty;

            this.TbDwgcList.Add(dwgc);
        }

        /// <summary>
        /// Gives left rows consecutive serial numbers and leaves rows with Lb 2 blank. The counter
        /// is not reset at those rows: for [P(Lb 2), A, B, Q(Lb 2), C] the serials are "", "1",
        /// "2", "", "3".
        /// </summary>
        private void InitDwgclist()
        {
            int num = 1;
            foreach (ZaoJia_Property_Xz xz in this.DwgcList)
            {
                // 如果是项目文件的话设为空
                if (xz.ZaoJiaProperty.Lb == 2)
                {
                    xz.SerialNo = "";
                }
                else
                {
                    xz.SerialNo = (num++).ToString();
                }
            }
            this._shengcheng.dgZb.AutoSizeRows();
        }

        /// <summary>
        /// Numbers the right list the same way InitDwgclist numbers the left one, then calls
        /// GetDataSum. Every add or delete on the right therefore also refreshes the per-project
        /// sums and the provisional-price label.
        /// </summary>
        private void SetTbDwgcXh()
        {
            int num = 1;
            foreach (ZaoJia_Property_Xz xz in this.TbDwgcList)
            {
                // 如果是项目文件的话设为空
                if (xz.ZaoJiaProperty.Lb == 2)
                {
                    xz.SerialNo = "";
                }
                else
                {
                    xz.SerialNo = (num++).ToString();
                }
            }

            this.GetDataSum();
            this._shengcheng.dgTb.AutoSizeRows();
        }

        /// <summary>
        /// Pads a serial number by length. Lengths 1 and 2 get different string-table prefixes,
        /// while length 3 and any other length, including an empty string, are returned unchanged.
        /// For example, "7" becomes the first prefix followed by "7", "12" becomes the second
        /// prefix followed by "12", and "123" stays "123".
        /// </summary>
        private string PadDwgcbh(string xh)
        {
            string result = string.Empty;
            result = xh;
            if (xh.Length == 1)
            {
                result = StringTable.StringLookup.GetString(70776) + xh;
            }
            if (xh.Length == 2)
            {
                result = StringTable.StringLookup.GetString(15304) + xh;
            }
            if (xh.Length == 3)
            {
                result = xh;
            }
            return result;
        }

        public void SelFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.FileName = "";
            // The filter is built from string-table fragments around three extensions: unit files,
            // project files and _strFileExt. FilterIndex 2 preselects its second pair.
            openFileDialog.Filter = StringTable.StringLookup.GetString(96964) + BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt +
                                    StringTable.StringLookup.GetString(23444) + BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt +
                                    StringTable.StringLookup.GetString(96984) + this._strFileExt +
                                    StringTable.StringLookup.GetString(23454) + BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt +
                                    StringTable.StringLookup.GetString(23444) + BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt +
                                    StringTable.StringLookup.GetString(96984) + this._strFileExt ?? "";

            openFileDialog.FilterIndex = 2;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.ShowDialog();
            if (openFileDialog.FileName == "")
            {
                return;
            }
            this._strZbRootPath = Path.GetDirectoryName(openFileDialog.FileName);
            string fileType = Path.GetExtension(openFileDialog.FileName);
            // Files with the bid extension are parsed as XML. Any other file, including one with
            // no extension (GetExtension then returns ""), is opened as a project or unit file.
            if (fileType != null && fileType.ToLower() == this._strFileExt.ToLower())
            {
                string fileName = openFileDialog.FileName;
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(fileName);
                XmlNode xmlNode = null;
                XmlNode xmlNode2 = null;
                // Walks from the root at a string-table path to its children with a string-table
                // name, and turns every grandchild into a row through tbZtbDwgc using its DWGCBH
                // and DWGCMC attributes.
                XmlNode xmlNode4 = xmlDocument.SelectSingleNode(StringTable.StringLookup.GetString(63898));

                for (int index = 1; index <= xmlNode4.ChildNodes.Count; ++index)
                {
                    xmlNode = xmlNode4.ChildNodes.Item(index - 1);
                    if (xmlNode.Name == StringTable.StringLookup.GetString(64012))
                    {
                        for (int j = 1; j <= xmlNode.ChildNodes.Count; j++)
                        {
                            xmlNode2 = xmlNode.ChildNodes.Item(j - 1);

                            ZaoJia_Property_Xz zaoJia_Property_Xz = this.tbZtbDwgc(xmlNode2.Attributes.GetNamedItem("DWGCBH").Value, xmlNode2.Attributes.GetNamedItem("DWGCMC").Value, fileName, fileName, 3, xmlNode2);

                            this.TbDwgcList.Add(zaoJia_Property_Xz);
                        }
                    }
                }

            }
            else
            {
                XmProject_Data xmProject = null;
                // A project already open in the application is reused by path rather than being
                // deserialized a second time. Otherwise the file is loaded from disk, and if
                // loading fails the method returns with a message.
                XmProject_Data xMProject = GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == openFileDialog.FileName);
                if (xMProject != null)
                    xmProject = xMProject;
                else
                {
                    if (!GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref xmProject, false, true, false))
                    {
                        MessageBox.Show("打开选中的工程文件失败。", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }                

                // When CheckFileSameInfo rejects the file against the window's project, nothing is
                // added and the lists are not renumbered.
                if (!GcFuctionHelper.CheckFileSameInfo(this._shengcheng.XmProject, xmProject))
                {
                    return;
                }

                // A project file passes every entry except Lb 1, and a unit file passes only Lb 3
                // entries. In either case SetTBwjByzaoJiaProperty keeps only Lb 3 and skips units
                // already listed from the same path.
                if (xmProject.IsXm)
                {
                    foreach (ZaoJia_Property item in xmProject.gGcList.Where(h => h.Lb != 1))
                    {
                        this.SetTBwjByzaoJiaProperty(item, xmProject);
                    }
                }
                else
                {
                    foreach (ZaoJia_Property item in xmProject.gGcList.Where(h => h.Lb == 3))
                    {
                        this.SetTBwjByzaoJiaProperty(item, xmProject);
                    }            
                }
            }
            // Runs after either branch, so serial numbers and totals include the new rows. The
            // early returns above skip it.
            this.SetTbDwgcXh();
        }

        /// <summary>
        /// Builds a left-list row from a unit's code and name. The row gets a new ZaoJia_Property
        /// with Lb set to intlb and the FileType marker that dgTb_BeginningEdit, ZbDbClick and
        /// shuju_verify use to tell XML-sourced rows apart.
        /// </summary>
        private ZaoJia_Property_Xz creatDwgcXml(string strDWGCBH, string strDWGCMC, string FilePath, string FileTempPath, int intlb)
        {
            ZaoJia_Property_Xz zaoJia_Property_Xz = new ZaoJia_Property_Xz();
            zaoJia_Property_Xz.StrGcGuid = Guid.NewGuid().ToString();
            zaoJia_Property_Xz.UnitProjectCode = strDWGCBH;
            // An empty code is replaced by the padded SerialNo only when no row already in
            // DwgcList carries that code. Otherwise the code stays empty, so codes are not
            // duplicated this way.
            if (zaoJia_Property_Xz.UnitProjectCode == "")
            {
                if (this.DwgcList.All(h => h.UnitProjectCode != PadDwgcbh(zaoJia_Property_Xz.SerialNo)))
                {
                    zaoJia_Property_Xz.UnitProjectCode = PadDwgcbh(zaoJia_Property_Xz.SerialNo);
                }
            }
            zaoJia_Property_Xz.UnitProjectName = strDWGCMC;
            zaoJia_Property_Xz.ProjectName = strDWGCMC;
            zaoJia_Property_Xz.FilePath = FilePath;
            zaoJia_Property_Xz.FileTempPath = FileTempPath;
            zaoJia_Property_Xz.FileType = StringTable.StringLookup.GetString(96808);
            ZaoJia_Property zaoJiaProperty = new ZaoJia_Property();
            zaoJiaProperty.Lb = intlb;
            zaoJia_Property_Xz.ZaoJiaProperty = zaoJiaProperty;
            return zaoJia_Property_Xz;
        }

        /// <summary>
        /// Builds a right-list row from a unit element of a bid XML file. Its amounts are read from
        /// the unit's child elements gGF, gCaGJ, gMaRen and gAqwmfenfei, and any child that is
        /// missing leaves its amount at zero.
        /// </summary>
        private ZaoJia_Property_Xz tbZtbDwgc(string strDWGCBH, string strDWGCMC, string FilePath, string FileTempPath, int intlb, System.Xml.XmlNode anode)
        {
            ZaoJia_Property_Xz zaoJia_Property_Xz = new ZaoJia_Property_Xz();
            zaoJia_Property_Xz.StrGcGuid = Guid.NewGuid().ToString();
            zaoJia_Property_Xz.UnitProjectCode = strDWGCBH;
            zaoJia_Property_Xz.UnitProjectName = strDWGCMC;
            zaoJia_Property_Xz.ProjectName = strDWGCMC;
            zaoJia_Property_Xz.FilePath = FilePath;
            zaoJia_Property_Xz.FileTempPath = FileTempPath;
            zaoJia_Property_Xz.FileType = StringTable.StringLookup.GetString(96808);
            ZaoJia_Property zaoJiaProperty = new ZaoJia_Property();
            zaoJiaProperty.Lb = intlb;

            zaoJia_Property_Xz.ZaoJiaProperty = zaoJiaProperty;

            // All four amounts start at zero so that a missing child element still yields a
            // defined value for GetDataSum.
            zaoJia_Property_Xz.ZaoJiaProperty.Zzj = 0;
            zaoJia_Property_Xz.ZaoJiaProperty.GfHj = 0;
            zaoJia_Property_Xz.ZaoJiaProperty.Aqwm = 0;
            zaoJia_Property_Xz.ZaoJiaProperty.Zgj = 0;

            decimal sum_gf;
            sum_gf = 0;
            // gGF supplies Zzj through a string-table attribute name, and its agF2 attribute is
            // kept in sum_gf for Zgj.
            XmlNode xmlNode5 = anode.SelectSingleNode("gGF");
            if (xmlNode5 != null)
            {
                zaoJia_Property_Xz.ZaoJiaProperty.Zzj = MathExtension.StringToDecimal(xmlNode5.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65666)).Value);
                sum_gf = MathExtension.StringToDecimal(xmlNode5.Attributes.GetNamedItem("agF2").Value);
            }

            xmlNode5 = anode.SelectSingleNode("gCaGJ");
            if (xmlNode5 != null)
            {
                zaoJia_Property_Xz.ZaoJiaProperty.GfHj = MathExtension.StringToDecimal(xmlNode5.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65666)).Value);
            }

            xmlNode5 = anode.SelectSingleNode("gMaRen");
            if (xmlNode5 != null)
            {
                // Zgj is agF2 plus gMaRen's value. For example, agF2 "100" with gMaRen "20" gives
                // 120; without gMaRen it is 100, and without gGF it is only the gMaRen value.
                zaoJia_Property_Xz.ZaoJiaProperty.Zgj = sum_gf + MathExtension.StringToDecimal(xmlNode5.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65666)).Value);
            }
            else
            {
                zaoJia_Property_Xz.ZaoJiaProperty.Zgj = sum_gf;
            }


            xmlNode5 = anode.SelectSingleNode("gAqwmfenfei");
            if (xmlNode5 != null)
            {
                zaoJia_Property_Xz.ZaoJiaProperty.Aqwm = MathExtension.StringToDecimal(xmlNode5.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65666)).Value);
            }

            return zaoJia_Property_Xz;
        }

        /// <summary>
        /// Runs the checks, asks for a target path, builds the bid XML unit by unit, saves it,
        /// validates it against its XSD, shows the result window and opens Explorer at the file.
        /// Each failure shows a message and stops the method.
        /// </summary>
        public void BtnCreatTB()
        {
            // At least one right row with Lb 3 is required. CostBasis below reads the first such
            // row with First, which would throw on an empty match.
            if (this.TbDwgcList.All(h => h.ZaoJiaProperty.Lb != 3))
            {
                MessageBox.Show("请先创建一个甲供(电子招标书)，再生成投标书。", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }            
            // At least one entry in DeList must be registered before generation can continue.
            if (BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.DeData.DeList.All(h => h.IsRegistered == false))
            {
                MessageBox.Show("清单定额库没有加载，生成不了投标书，请重新加载清单定额库。", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // shuju_verify may remove rows and can stop generation. verify copies the text boxes
            // and right-grid edits into the project before any XML is built from it.
            if (!this.shuju_verify())
            {
                return;
            }
            if (!this.verify())
            {
                return;
            }

            // The button is disabled and the wait cursor is shown from here on. The finally block
            // restores both for every exit inside try; the cancel path below lies outside try, so
            // it restores them by hand.
            this._shengcheng.btnCreat.IsEnabled = false;
            this._shengcheng.Cursor = System.Windows.Input.Cursors.Wait;

            // Recomputes totals so rows with Lb 2 carry current sums before the document is built.
            GetDataSum();

            SaveFileDialog sfd = new SaveFileDialog();
            string sfilepath = string.Empty ;
            if (this._shengcheng.m_bolKzj)
            {
                // The default name is m_name with the text of m_path's extension removed, plus a
                // suffix that differs by mode.
                sfd.FileName = this._shengcheng.XmProject.m_name.Replace(System.IO.Path.GetExtension(this._shengcheng.XmProject.m_path), "") + "(工程投标文件-草)";
                sfd.Filter = this.DiQu + "造控招投标文件(*" + this._strFileExt + ")|*" + this._strFileExt ?? "";
            }
            else
            {
                sfd.FileName = this._shengcheng.XmProject.m_name.Replace(System.IO.Path.GetExtension(this._shengcheng.XmProject.m_path), "") + "(工程投标文件)";
                sfd.Filter = this.DiQu + "招投标文件(*" + this._strFileExt + ")|*" + this._strFileExt ?? "";
            }
            sfd.DefaultExt = this._strFileExt;
            sfd.FilterIndex = 1;
            sfd.RestoreDirectory = true;
            bool? flag = sfd.ShowDialog();
            // ShowDialog returns bool?, so only an explicit true with a non-empty name continues.
            if (flag == true && sfd.FileName != "")
            {
                sfilepath = sfd.FileName;
            }
            else
            {
                this._shengcheng.btnCreat.IsEnabled = true;
                this._shengcheng.Cursor = System.Windows.Input.Cursors.Arrow;
                return;
            }

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                ClsCZZhaoTouBiaoXML zaoJiaZtb = new ClsCZZhaoTouBiaoXML(this._shengcheng.m_bolKzj,false);
                // Fills the static ZtbList that CostBasis and the node builders below receive.
                zaoJiaZtb.GetZtblist();
                // The root element must exist first, because nProject is selected by the same
                // string-table path that GenerateProjectNode used to create it.
                if (!this.GenerateProjectNode(ref xmlDocument))
                {
                    xmlDocument = null;
                    return;
                }

                // The MAC address is read through WMI, with the DOS method as fallback when the
                // result is empty. Together with the dongle number and the extension, it is stored
                // on zaoJiaZtb before any node is built.
                string MAC = string.Empty;
                HardwareInfo cs = new HardwareInfo();
                MAC = cs.GetMacAddressByWMI();
                if (MAC == "")
                {
                    MAC = cs.GetMacAddressByDos();
                }

                string suohao = string.Empty;

                suohao = LockCheck.ReadSuoHaoFromDog(1901, 40);
                // 删除末尾的空字符
                suohao = LockCheck.MoveAwayZeroText(suohao);

                zaoJiaZtb.m_strFileExt = this._strFileExt;
                zaoJiaZtb.m_StrMacAddress = MAC;
                zaoJiaZtb.m_StrDogNum = suohao;
               
                // These three GUIDs are created once per file and passed to the nodes of every
                // unit in the matching section, so all units in a section share them.
                string sGUO_QF = Guid.NewGuid().ToString();
                string sGUO_QDQHZ = Guid.NewGuid().ToString();
                string sGUO_XMHZ = Guid.NewGuid().ToString();

                XmlNode nProject = xmlDocument.SelectSingleNode(StringTable.StringLookup.GetString(65752));
                zaoJiaZtb.SystemInfo(xmlDocument, nProject);
                zaoJiaZtb.CostBasis(xmlDocument, nProject, this.TbDwgcList.First(h => h.ZaoJiaProperty.Lb == 3).ZaoJiaProperty.GetValue("info23758", "info61370"), ClsCZZhaoTouBiaoXML.ZtbList);
                foreach (ZaoJia_Property_Xz zaoJiaProperty_Xz in this.DwgcList)
                {
                    // 如果当前节点是工程文件，继续
                    if (zaoJiaProperty_Xz.ZaoJiaProperty.Lb == 2) continue;

                    zaoJiaZtb.StrDWGCBH = zaoJiaProperty_Xz.UnitProjectCode;
                    zaoJiaZtb.StrDWGCMC = zaoJiaProperty_Xz.UnitProjectName;

                    // Pairs left and right rows by UnitProjectName; ZbDbClick is how the user
                    // aligns these names. A left row with no match is skipped without a message.
                    ZaoJia_Property_Xz zaoJia_Property_Xz2 = this.TbDwgcList.FirstOrDefault(h=> h.UnitProjectName == zaoJiaProperty_Xz.UnitProjectName && h.ZaoJiaProperty.Lb == 3);
                    if (zaoJia_Property_Xz2 == null ) continue;

                    // Loads the unit's data if it is not in memory. A failure aborts the whole
                    // generation before anything is saved.
                    if (zaoJia_Property_Xz2.ZaoJiaProperty.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(zaoJia_Property_Xz2.ZaoJiaProperty, false, false, true))
                        {
                            ExpMessageBox.Show(this._shengcheng, StringTable.StringLookup.GetString(92238), "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                            return;
                        }
                    }                    

                    XmlNode singleInfo;
                    // If a node already matches this string-table path, the new node is inserted
                    // before the first match; otherwise it is appended. The two sections below
                    // follow the same rule with their own paths.
                    if (nProject.SelectSingleNode(StringTable.StringLookup.GetString(99070)) == null)
                    {
                        nProject.AppendChild(zaoJiaZtb.BuildXmlNode(sGUO_QF, ref xmlDocument, zaoJia_Property_Xz2.ZaoJiaProperty, ClsCZZhaoTouBiaoXML.ZtbList));
                    }
                    else
                    {
                        singleInfo = zaoJiaZtb.BuildXmlNode(sGUO_QF, ref xmlDocument, zaoJia_Property_Xz2.ZaoJiaProperty, ClsCZZhaoTouBiaoXML.ZtbList);
                        nProject.InsertBefore(singleInfo, nProject.SelectSingleNode(StringTable.StringLookup.GetString(99070)));
                    }
                    // For each unit, the calls run in this order: BuildXmlNode, then
                    // UpdateClIDRcjhzAndDezc, then BuildBidNode, BuildItemNode and
                    // InsertTenderSection.
                    zaoJiaZtb.UpdateClIDRcjhzAndDezc(zaoJia_Property_Xz2.ZaoJiaProperty);
                    if (nProject.SelectSingleNode(StringTable.StringLookup.GetString(63966)) == null)
                    {
                        nProject.AppendChild(zaoJiaZtb.BuildBidNode(sGUO_QDQHZ, ref xmlDocument, zaoJia_Property_Xz2.ZaoJiaProperty, ClsCZZhaoTouBiaoXML.ZtbList));
                    }
                    else
                    {
                        nProject.InsertBefore(zaoJiaZtb.BuildBidNode(sGUO_QDQHZ, ref xmlDocument, zaoJia_Property_Xz2.ZaoJiaProperty, ClsCZZhaoTouBiaoXML.ZtbList), nProject.SelectSingleNode(StringTable.StringLookup.GetString(63966)));
                    }

                    if (nProject.SelectSingleNode(StringTable.StringLookup.GetString(99084)) == null)
                    {
                        nProject.AppendChild(zaoJiaZtb.BuildItemNode(sGUO_XMHZ, ref xmlDocument, nProject, 1, zaoJia_Property_Xz2.ZaoJiaProperty));
                    }
                    else
                        nProject.InsertBefore(zaoJiaZtb.BuildItemNode(sGUO_XMHZ, ref xmlDocument, nProject, 1, zaoJia_Property_Xz2.ZaoJiaProperty), nProject.SelectSingleNode(StringTable.StringLookup.GetString(99084)));

                    // A false result ends generation without saving; finally re-enables the
                    // button.
                    if (!zaoJiaZtb.InsertTenderSection(ref xmlDocument, nProject, zaoJia_Property_Xz2.ZaoJiaProperty))
                    {
                        return;
                    }
                    
                    if (!zaoJiaProperty_Xz.ZaoJiaProperty.IsDwgcOpen && zaoJiaProperty_Xz.ZaoJiaProperty.dwgc_data != null)
                    {
                        zaoJiaProperty_Xz.ZaoJiaProperty.dwgc_data.Dispose();
                        zaoJiaProperty_Xz.ZaoJiaProperty.dwgc_data = null;
                    }
                }
                GcFuctionHelper.ReleaseMemory(false);
                // The file is saved before validation, so a file that fails the schema stays on
                // disk while the failure message is shown.
                xmlDocument.Save(sfilepath);                
                // The XSD path is taken from the saved file itself, the same way SelZbFile takes
                // it for a tender file.
                string xsdFilePath = ClsCZZhaoTouBiaoXML.GetXsdFilePath(sfilepath, sfilepath);
                if (xsdFilePath == "")
                {
                    MessageBox.Show("从文件\"" + sfilepath + "\"提取XSD文件名失败", "审批中心", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                string errorString = string.Empty;
                if (!HardwareInfo.JiaoYanXML(sfilepath, xsdFilePath, ref errorString))
                {
                    if (this._shengcheng.m_bolKzj)
                    {
                        MessageBox.Show(string.Concat(StringTable.StringLookup.GetString(13214), errorString, StringTable.StringLookup.GetString(97514)), "审批中心", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show(string.Concat(StringTable.StringLookup.GetString(13214), errorString, StringTable.StringLookup.GetString(97576)), "审批中心", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    return;
                }

                if (this._shengcheng.m_bolKzj)
                {
                    MessageBox.Show("工程文件已经生成，请点击新开窗口的招标书目录中的：投标文件入口，进行投标文件导入", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("工程文件已经生成，请进入下一步操作“投标书制作”", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                
                // The check window receives the first left row's FilePath, which is the tender
                // file, together with the new file. Explorer is then launched with a string-table
                // argument prefix followed by the saved path.
                frmCheckZTBFileView frm = new frmCheckZTBFileView(this.DwgcList[0].FilePath, sfilepath);
                frm.Owner = this._shengcheng;
                frm.ShowDialog();
                RWIniHelper.ShellExecute(IntPtr.Zero, "open", "explorer.exe", StringTable.StringLookup.GetString(97802) + sfilepath, "", RWIniHelper.ShowCommands.SW_SHOWNORMAL);
            }
            catch (Exception ex)
            {
                // Any exception from building, saving or checking ends here with its message.
                // Whether the file was already written depends on the step that threw.
                MessageBox.Show(string.Concat(StringTable.StringLookup.GetString(13214), ex.Message, StringTable.StringLookup.GetString(97822)), "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                this._shengcheng.btnCreat.IsEnabled = true;
                this._shengcheng.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        /// <summary>
        /// Adds the XML declaration and the root element with its attributes to XD. On an exception
        /// it shows a message and returns false, and BtnCreatTB then stops.
        /// </summary>
        private bool GenerateProjectNode(ref XmlDocument XD)
        {
            try
            {
                XmlDeclaration newChild = XD.CreateXmlDeclaration(StringTable.StringLookup.GetString(25422), StringTable.StringLookup.GetString(25432), null);

                XD.AppendChild(newChild);
                XmlElement xmlElement = XD.CreateElement(StringTable.StringLookup.GetString(65752));

                XD.AppendChild(xmlElement);
                // A fresh GUID on every generation, so two files built from the same project carry
                // different identifiers.
                xmlElement.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                xmlElement.SetAttribute(StringTable.StringLookup.GetString(63946), this._shengcheng.txtxmmc.Text.Trim());

                xmlElement.SetAttribute(StringTable.StringLookup.GetString(65772), StringTable.StringLookup.GetString(99966));//项目版本号
                // Reads the same field that verify has just written from txtxmbh; the attribute
                // after it reads the project name that verify wrote from txtxmmc.
                xmlElement.SetAttribute(StringTable.StringLookup.GetString(65740), this._shengcheng.XmProject.gGcList[0].GetValue("info2704", "info986"));    // 标段编号
                // These two values come from group 31476, the group SetProjectInfo asks the user
                // to fill in when m_bolKzj is set.
                xmlElement.SetAttribute(StringTable.StringLookup.GetString(81764), this._shengcheng.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64480)));    // 招标类型
                xmlElement.SetAttribute(StringTable.StringLookup.GetString(99978), this._shengcheng.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64528)));    // 同类工程
                xmlElement.SetAttribute(StringTable.StringLookup.GetString(82440), StringTable.StringLookup.GetString(82808));
                // Stamps the generation time, formatted with a string-table pattern.
                xmlElement.SetAttribute(StringTable.StringLookup.GetString(99994), DateTime.Now.ToString(StringTable.StringLookup.GetString(100012)));
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, StringTable.StringLookup.GetString(25926), MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }

        /// <summary>
        /// 文件创建前数据校验
        /// </summary>
        /// <returns></returns>
        private bool shuju_verify()
        {
            // 该项目未填写项目名称
            if (this._shengcheng.txtxmmc.Text.Trim() == "")
            {
                MessageBox.Show("请录入标段名称", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this._shengcheng.txtxmmc.Focus();
                return false;
            }

            // 该项目未填写项目编号
            if(this._shengcheng.txtxmbh.Text.Trim() == "")
            {
                MessageBox.Show("请录入标段编号", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this._shengcheng.txtxmbh.Focus();
                return false;
            }

            // Scans the left grid. At the first row with Lb 2 and no children, it shows one
            // message, removes every such row from DwgcList and assigns a new collection so the
            // grid rebinds, then stops scanning. Validation then continues with the reduced list.
            foreach(C1.WPF.FlexGrid.Row row in this._shengcheng.dgZb.Rows)
            {
                ZaoJia_Property_Xz d = row.DataItem as ZaoJia_Property_Xz;
                GroupRow groupRow = row as GroupRow;
                if (!groupRow.HasChildren && d.ZaoJiaProperty.Lb==2)
                {                  
                    MessageBox.Show(StringTable.StringLookup.GetString(97960), "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    List<ZaoJia_Property_Xz> removeRows = this._shengcheng.dgZb.Rows.Where(h=>(h as GroupRow).HasChildren == false && (h.DataItem as ZaoJia_Property_Xz).ZaoJiaProperty.Lb==2).Select(h=> h.DataItem as ZaoJia_Property_Xz).ToList();
                    foreach (var _row in removeRows)
                    {
                        DwgcList.Remove(_row);
                    }

                    DwgcList = DwgcList.ToObservableCollection<ZaoJia_Property_Xz>();                    
                    break;
                }
            }
            
            // After the removals above the left list may be empty, and an empty list stops
            // generation with a message suited to the mode.
            if (DwgcList.Count == 0)
            {
                if (this._shengcheng.m_bolKzj)
                {
                    MessageBox.Show("无法创建文档。\n请先在招标文件列表中添加一个有效的单位工程。\n(取消选中非工程的项目文件)", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    MessageBox.Show("请先从已经录入好的工程预算文件中追加单位工程到招标文件当中，再创建投标书。\n(取消选中非工程的项目文件)", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;

                }                
            }

            // The right list must also hold at least one row.
            if (TbDwgcList.Count == 0)
            {
                if (this._shengcheng.m_bolKzj)
                {
                    MessageBox.Show("无法创建文档。\n请先往右边空白栏中拖拽添加或者按当前添加的招标文件，要求要匹配左边单位工程相对应的名称信息。", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    MessageBox.Show("无法创建文档。\n请先往右边空白栏中拖拽添加工程预算文件或甲供文件，要求要匹配左边单位工程相对应的名称信息，工程预算文件成功添加后将自动关联以往的其它工程文件。", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }

            // 这里的DwgcList个数和tbdwgclist个数验证的是匹配关系
            if(DwgcList.Count(a=>a.ZaoJiaProperty.Lb==3) != TbDwgcList.Count(a=>a.ZaoJiaProperty.Lb==3))
            {
                // Only counts are compared, not names. For example, three Lb 3 rows on the left
                // and two on the right fail here, while equal counts with different names pass and
                // are paired by name later.
                MessageBox.Show("无法创建文档。\n由于左右单位工程文件数量不匹配。", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // Only right rows from project files are checked, since rows read from XML carry the
            // marker FileType and have no unit data to load.
            foreach (ZaoJia_Property_Xz zaoJia_Property_Xz in this.TbDwgcList.Where(a=>a.ZaoJiaProperty.Lb == 3 && a.FileType.ToLower() != StringTable.StringLookup.GetString(96808)))
            {
                string extension = Path.GetExtension(zaoJia_Property_Xz.FilePath);
                if (extension != null)
                {
                    // Loads the unit's data if needed. A failure here stops generation.
                    if (zaoJia_Property_Xz.ZaoJiaProperty.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(zaoJia_Property_Xz.ZaoJiaProperty, false, false, true))
                        {
                            ExpMessageBox.Show(this._shengcheng, StringTable.StringLookup.GetString(92238), "审批中心", MessageBoxButton.OK, MessageBoxImage.Exclamation, true, MessageBoxResult.None);
                            return false;
                        }
                    }

                    // Six categories are looked up in turn. Each missing one shows its own
                    // warning, but none of them makes the check fail.
                    CostItem3 zaoJia_Gc_Zhys = zaoJia_Property_Xz.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "建筑工程");
                    if (zaoJia_Gc_Zhys == null)
                    {
                        MessageBox.Show("技术标中工程预结算文件缺少建筑类专业。", "审批中心", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    zaoJia_Gc_Zhys = zaoJia_Property_Xz.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "市政工程");
                    if (zaoJia_Gc_Zhys == null)
                    {
                        MessageBox.Show("技术标中工程预结算文件缺少市政类专业。", "审批中心", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    zaoJia_Gc_Zhys = zaoJia_Property_Xz.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "园林工程");
                    if (zaoJia_Gc_Zhys == null)
                    {
                        MessageBox.Show("技术标中工程预结算文件缺少园林类专业。", "审批中心", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }

                    zaoJia_Gc_Zhys = zaoJia_Property_Xz.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "机电工程");
                    if (zaoJia_Gc_Zhys == null)
                    {
                        MessageBox.Show("技术标中工程预结算文件缺少机电类专业。", "审批中心", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }

                    zaoJia_Gc_Zhys = zaoJia_Property_Xz.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "通用安装工程");
                    if (zaoJia_Gc_Zhys == null)
                    {
                        MessageBox.Show("技术标中工程预结算文件缺少通用安装类专业。", "审批中心", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }

                    zaoJia_Gc_Zhys = zaoJia_Property_Xz.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == StringTable.StringLookup.GetString(21856));
                    if (zaoJia_Gc_Zhys == null)
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(98604), "审批中心", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }

                    // Data loaded only for this check is released again unless the unit is open in
                    // the editor, so BtnCreatTB loads it again when it builds the file.
                    if (!zaoJia_Property_Xz.ZaoJiaProperty.IsDwgcOpen && zaoJia_Property_Xz.ZaoJiaProperty.dwgc_data != null)
                    {
                        zaoJia_Property_Xz.ZaoJiaProperty.dwgc_data.Dispose();
                        zaoJia_Property_Xz.ZaoJiaProperty.dwgc_data = null;
                    }
                }
            }

            GcFuctionHelper.ReleaseMemory(false);

            return true;
        }

        /// <summary>
        /// Copies the name and number boxes into the project's first entry, then writes each right
        /// row's code and name back into its property. Rows with Lb 2 use group info31542 and all
        /// other rows use info23758, the group SetTBwjByzaoJiaProperty read these values from. It
        /// has no branch that returns false.
        /// </summary>
        private bool verify()
        {
            // 设置工程项目信息
            this._shengcheng.XmProject.gGcList[0].SetValue("info2704", "info974", this._shengcheng.txtxmmc.Text);
            this._shengcheng.XmProject.gGcList[0].SetValue("info2704", "info986", this._shengcheng.txtxmbh.Text);

            foreach (ZaoJia_Property_Xz z in this.TbDwgcList)
            {
                if (z.ZaoJiaProperty.Lb == 2)
                {                 
                    z.ZaoJiaProperty.SetValue("info31542", "info81328", z.UnitProjectCode);
                    z.ZaoJiaProperty.SetValue("info31542", "info81344", z.UnitProjectName);
                }
                else
                {
                    z.ZaoJiaProperty.SetValue("info23758", "info69886", z.UnitProjectCode);
                    z.ZaoJiaProperty.SetValue("info23758", "info96920", z.UnitProjectName);
                }                
            }

            return true;
        }

        /// <summary>
        /// 信息统计：甲供单因方式，暂估价，工程费用
        /// </summary>
        private void GetDataSum()
        {
            // Running totals of Zzj, Zgj, Aqwm and GfHj for the unit rows met since the last row
            // with Lb 2.
            decimal sumfangshi1 = 0;
            decimal sum_gf = 0;
            decimal sumfangshi2 = 0;
            decimal sumfangshi3 = 0;

            // Walks DwgcList from the end, so each row with Lb 2 receives the sums of the rows
            // below it up to the next such row. For [P, A, B] with matched Zzj 10.004 and 5, P
            // gets Zzj 15.00. Rows above the first Lb 2 row are summed but never written.
            for (int j = DwgcList.Count; j > 0; j--)
            {
                var item = DwgcList[j - 1];
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    // Each sum is rounded to two places when written, and the accumulators are
                    // reset so the next group starts from zero.
                    item.ZaoJiaProperty.Zzj = MathExtension.Round(sumfangshi1, 2);
                    item.ZaoJiaProperty.Zgj = MathExtension.Round(sum_gf, 2);
                    item.ZaoJiaProperty.Aqwm = MathExtension.Round(sumfangshi2, 2);
                    item.ZaoJiaProperty.GfHj = MathExtension.Round(sumfangshi3, 2);
                    sumfangshi1 = 0;
                    sum_gf = 0;
                    sumfangshi2 = 0;
                    sumfangshi3 = 0;
                }
                else
                {
                    // Pairing here uses UnitProjectCode, not the name used in BtnCreatTB. Left
                    // rows with no matching right row add nothing to the sums.
                    var zaoJia_Property_Xz = this.TbDwgcList.FirstOrDefault(h => h.UnitProjectCode == item.UnitProjectCode && h.ZaoJiaProperty.Lb == 3);
                    if (zaoJia_Property_Xz == null) continue;

                    sumfangshi1 += zaoJia_Property_Xz.ZaoJiaProperty.Zzj;
                    sum_gf += zaoJia_Property_Xz.ZaoJiaProperty.Zgj;
                    sumfangshi2 += zaoJia_Property_Xz.ZaoJiaProperty.Aqwm;
                    sumfangshi3 += zaoJia_Property_Xz.ZaoJiaProperty.GfHj;
                }
            }

            // The label shows the unrounded sum of Zzj over every right row with Lb 3, whether or
            // not it matches a left row.
            decimal provisionalTotal = 0;

            foreach (ZaoJia_Property_Xz zaoJia_Property_Xz2 in this.TbDwgcList)
            {
                if (zaoJia_Property_Xz2.ZaoJiaProperty.Lb == 3)
                {
                    provisionalTotal += zaoJia_Property_Xz2.ZaoJiaProperty.Zzj;
                }
            }
            this._shengcheng.txtzzj.Text = "暂估价合计：" + provisionalTotal;
        }

        public void BtnClose()
        {
            this._shengcheng.Close();
        }

        public void ZbDbClick()
        {
            // A double-click does nothing unless both grids have a selected row.
            if (this._shengcheng.dgZb.Selection.Row < 0) return;
            if (this._shengcheng.dgTb.Selection.Row < 0) return;

            ZaoJia_Property_Xz zaoJia_Property_Xz = this._shengcheng.dgZb.Rows[this._shengcheng.dgZb.Selection.Row].DataItem as ZaoJia_Property_Xz;
            ZaoJia_Property_Xz zaoJia_Property_Xz2 = this._shengcheng.dgTb.Rows[this._shengcheng.dgTb.Selection.Row].DataItem as ZaoJia_Property_Xz;

            // Rows with Lb 2 on the left cannot be paired.
            if (zaoJia_Property_Xz.ZaoJiaProperty.Lb == 2)  //跳过工程文件
                return;

            string extension = Path.GetExtension(zaoJia_Property_Xz2.FilePath);
            // Right rows read from XML are not renamed; only rows from project files can be
            // aligned.
            if (zaoJia_Property_Xz2.FileType == StringTable.StringLookup.GetString(96808))
            {
                MessageBox.Show("不是招投标文件，无匹配关系", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                // The warning is informational: the left name is copied to the right row in either
                // case. This is how the user pairs rows for the name match in BtnCreatTB.
                if (zaoJia_Property_Xz2.UnitProjectName != zaoJia_Property_Xz.UnitProjectName)
                {
                    MessageBox.Show("左边单位工程名称与右边单位工程名称不匹配，请确认后再操作", "审批中心", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                zaoJia_Property_Xz2.UnitProjectName = zaoJia_Property_Xz.UnitProjectName;
            }
        }

        /// <summary>
        /// 删除左边的单位工程项目
        /// </summary>
        public void DelzbDwgc()
        {
            // Deletes every selected left row after confirmation.
            if (this._shengcheng.dgZb.Selection.Row < 0) return;

            if (MessageBox.Show(StringTable.StringLookup.GetString(98978), "审批中心", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            // Takes a snapshot of the selection so the loop can remove items without enumerating
            // the live selection.
            List<ZaoJia_Property_Xz> list = this._shengcheng.dgZb.SelectedItems.Cast<ZaoJia_Property_Xz>().Select(item => item).ToList();
            foreach (ZaoJia_Property_Xz item in list)
            {
                this.DwgcList.Remove(item);
            }

            // Renumbers the remaining left rows.
            this.InitDwgclist();

            // The selected cell position is captured before the collection is replaced and applied
            // again afterwards. The same index then points at whichever row moved into it.
            int r = this._shengcheng.dgZb.Selection.Row;
            int c = this._shengcheng.dgZb.Selection.Column;

            // A new instance fails the setter's equality check, so PropertyChanged is raised for
            // DwgcList and the grid rebinds.
            this.DwgcList = this.DwgcList.ToObservableCollection<ZaoJia_Property_Xz>();

            this._shengcheng.dgZb.Select(r, c);

            this._shengcheng.dgZb.AutoSizeRows(this._shengcheng.dgZb.Rows, 5);
        }

        /// <summary>
        /// 删除右边的单位工程项目
        /// </summary>
        public void DeltbDwgc()
        {
            // Deletes every selected right row after confirmation. SetTbDwgcXh then renumbers the
            // list and refreshes the totals without replacing the collection.
            if (this._shengcheng.dgTb.Selection.Row < 0) return;

            if (MessageBox.Show(StringTable.StringLookup.GetString(98978), "审批中心", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            List<ZaoJia_Property_Xz> list = this._shengcheng.dgTb.SelectedItems.Cast<ZaoJia_Property_Xz>().Select(item => item).ToList();
            foreach (ZaoJia_Property_Xz item in list)
            {
                this.TbDwgcList.Remove(item);
            }

            this.SetTbDwgcXh();

            this._shengcheng.dgTb.AutoSizeRows(this._shengcheng.dgTb.Rows, 5);
        }
    }
}
