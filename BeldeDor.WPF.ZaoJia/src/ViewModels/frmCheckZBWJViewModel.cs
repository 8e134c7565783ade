/*
 * Checks an unpacked tender XML file and fills two grids: one row per unit project and bill item,
 * and one row per detected problem. The constructor calls RunValidation. RunValidation runs
 * SelZbFile to load the document and build DwgcList, then ValidateRequiredFields for empty, padded
 * and duplicate codes and names, then CheckMingXi_DWGC on each bill row to check its matching
 * Workbook. The loaded XmlDocument is state shared between SelZbFile and CheckMingXi_DWGC, so
 * loading must come first. Failed bill rows are coloured only after the window's Loaded event,
 * once grid rows exist.
 */
using System;
using System.Linq;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Views;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Windows;
using BeldeDor.WPF.ZaoJia.GcZtb;
using System.Collections;
using BeldeDor.WPF.ZaoJia.GcDatas;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using System.Windows.Media;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZBWJViewModel : ModelBase
    {
        public XmlCheckWindow CheckView;
        private ObservableCollection<ZaoJia_Property_Xz> dwgcItems;
        private string selectedXmlPath;
        /// <summary>
        /// Filled by SelZbFile and read later by CheckMingXi_DWGC, so every content check depends
        /// on SelZbFile having loaded it first.
        /// </summary>
        XmlDocument xmlDocument;
        ArrayList existingCodes;
        ArrayList itemBuffer;
        ArrayList codes;
        public frmCheckZBWJViewModel(XmlCheckWindow _frmcheckzbwj)
        {
            selectedXmlPath = string.Empty;
            xmlDocument = new XmlDocument();
            existingCodes = new ArrayList();
            itemBuffer = new ArrayList();
            codes = new ArrayList();
            this.CheckView = _frmcheckzbwj;

            this.CheckView.ZbGrid.SetFgDefault(SelectionMode.CellRange);
            this.CheckView.dg_cwts.SetFgDefaultShowNum(SelectionMode.CellRange);
            this.CheckView.dg_cwts.CellFactory = new ShowNumCellFactory();
            // The handler is attached before validation runs, but it fires only when the window
            // loads, by which time RunValidation has filled DwgcList and the grid rows.
            this.CheckView.Loaded += HighlightFailedRows;
            // The list must exist before RunValidation, because SelZbFile clears it and then adds
            // to it.
            DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            //加载待检查的文件
            RunValidation();
        }

        /// <summary>
        /// Marks each bill row (Lb 3) whose result is not "是" in red, so rows marked "否" and rows
        /// never checked are both highlighted. It assumes grid row N shows DwgcList item N, and it
        /// only recolours rows that are GroupRow instances.
        /// </summary>
        void HighlightFailedRows(object sender, RoutedEventArgs e)
        {
            if (this.CheckView.ZbGrid.Rows.Count > 0)
            {
 
                foreach (ZaoJia_Property_Xz xz in DwgcList.Where(x => x.ZaoJiaProperty.Lb == 3))
                {
                    if (xz.CheckResult != "是")
                    {
                        var mgr = this.CheckView.ZbGrid.Rows[this.DwgcList.IndexOf(xz)] as GroupRow;
                        if (mgr != null)
                            mgr.Foreground = new SolidColorBrush(Colors.Red);
                    }
                }
                this.CheckView.ZbGrid.AutoSizeRows();
                this.CheckView.dg_cwts.AutoSizeRows();
            }
        }

        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get { return dwgcItems; }
            set
            {
                // Notifies only when a different collection is assigned; SelZbFile clears and
                // refills the same instance, so the grid follows the collection's own change
                // events.
                if (this.dwgcItems != value)
                {
                    this.dwgcItems = value;
                    this.OnPropertyChanged("DwgcList");
                }
            }
        }

        /// <summary>
        /// Builds one list row with a fresh GUID. Unit project rows (Lb 2) keep Specialty "--";
        /// bill rows (Lb 3) also store the specialty code and its name, looked up from the integer
        /// value of that code.
        /// </summary>
        private ZaoJia_Property_Xz CreateProperty(string strGCBH, string strGCMC, string StrZYBH, string strZBWJPath, string strTempZBWJPath,int Lb)
        {
            ZaoJia_Property_Xz zjpz = new ZaoJia_Property_Xz();
            zjpz.StrGcGuid = Guid.NewGuid().ToString();
            zjpz.UnitProjectCode = strGCBH;
            zjpz.UnitProjectName = strGCMC;
            // ProjectName starts as the row's own name; SelZbFile later overwrites it on the first
            // row only.
            zjpz.ProjectName = strGCMC;
            zjpz.FilePath = strZBWJPath;
            zjpz.FileTempPath = strTempZBWJPath;
            zjpz.Specialty = "--";
     
               if (Lb == 3)
        {
            zjpz.ZyMark = StrZYBH;
            String StrZYName = GcDataInitial.GetZYLBById(StrZYBH.StringToInt());
            zjpz.Specialty = StrZYName;
        }
        ZaoJia_Property zj_property = new ZaoJia_Property();
        zj_property.Lb = Lb;
        zjpz.ZaoJiaProperty = zj_property;
   

            return zjpz;
        }

        public void BtnClose()
        {
            CheckView.Close();
        }

        /// <summary>
        /// Rebuilds DwgcList from the file at CheckView.m_strXmlPath. The path is unpacked first,
        /// then checked against an XSD, then parsed; failing to unpack, find the XSD or parse the
        /// XML stops with an empty or partial list.
        /// </summary>
        public void SelZbFile()
        {
            DwgcList.Clear();
            string _Gcmc = string.Empty;//工程名称
            string StrGcglwj_Path = string.Empty;
            string StrZBWj_Path = string.Empty;
            StrGcglwj_Path = CheckView.m_strXmlPath;
            StrZBWj_Path = StrGcglwj_Path;
            StrZBWj_Path = ClsZhaoTouBiaoXML.ChuLiZtbXmlFilePath(StrGcglwj_Path, 1);
            if (StrZBWj_Path == "")
            {
                MessageBox.Show("解包招标文件失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            string pathXsd = ClsZhaoTouBiaoXML.GetXsdFilePath(StrGcglwj_Path, StrZBWj_Path);
            if (pathXsd == "")
            {

                MessageBox.Show("组建【" + StrGcglwj_Path + "】目录下的XSD文件失败！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }
            string StrError = string.Empty;
            // A schema failure does not stop processing: it adds an "XX" placeholder unit row
            // marked "否" plus an error row, and parsing continues.
            if (!HardwareInfo.JiaoYanXML(StrZBWj_Path, pathXsd, ref  StrError))
            {
                ZaoJia_Property_Xz zj_property_xx = CreateProperty("XX", "XX", "", "", "", 2);
                zj_property_xx.CheckResult = "否";
                DwgcList.Add(zj_property_xx);
                AddErrorRow("XX", "XX", "XX", "XXXX", StrError, "");
            }
    
            //载入文件
            try
            {
                xmlDocument.Load(StrZBWj_Path);
            }
            catch (XmlException ex)
            {
                AddErrorRow("XX", "XX", "XX", "XXXX", ex.Message, "");
                // Returning here leaves the document unloaded, so later Workbook lookups in
                // CheckMingXi_DWGC find nothing.
                return;
            }
            XmlNode node = null;
            XmlNode w_node = null;
            XmlNode b_node = null;
     
            //根目录
            node = xmlDocument.SelectSingleNode("//Sheet");
            _Gcmc = node.Attributes.GetNamedItem("ProjectName").Value;
            
            // Walks the Sheet's children in document order, so list order matches file order: each
            // Workbook row is followed by its own bill rows.
            for (int i = 1; i <= node.ChildNodes.Count; i++)
            {
                w_node = node.ChildNodes.Item(i - 1);
                if (w_node.Name == "Workbook") //单位工程
                {
                    ZaoJia_Property_Xz zj_property_dwgc = CreateProperty(w_node.Attributes.GetNamedItem("AnotherId").Value, w_node.Attributes.GetNamedItem("ProjectName").Value, "", StrGcglwj_Path, StrZBWj_Path,2);
                    DwgcList.Add(zj_property_dwgc);
                    for (int j = 1; j <= w_node.ChildNodes.Count; j++)
                    {
                        // Every child of a Workbook becomes a bill row, with no element-name
                        // check, and its code, name and specialty come from BillId, Analysis and
                        // ZYID.
                        b_node = w_node.ChildNodes.Item(j - 1);
                        ZaoJia_Property_Xz zj_property_mxtz = CreateProperty(b_node.Attributes.GetNamedItem("BillId").Value, b_node.Attributes.GetNamedItem("Analysis").Value, b_node.Attributes.GetNamedItem("ZYID").Value, StrGcglwj_Path, StrZBWj_Path,3);
                        DwgcList.Add(zj_property_mxtz);


                    }
                }
            }
            // Numbering runs after all rows exist, because ValidateRequiredFields quotes these
            // serial numbers in its messages.
            AssignSequenceNumbers();
            if (DwgcList.Any())
            {
                // The first row takes the whole Sheet's project name; if the schema check failed,
                // that row is the "XX" placeholder.
                DwgcList[0].ProjectName = _Gcmc;
            }
            CheckView.ZbGrid.AutoSizeRows(CheckView.ZbGrid.Rows, 5);
        }

        /// <summary>
        /// Unit project rows get an empty serial and every other row is numbered from 1 in list
        /// order. For example, rows of Lb 2, 3, 3, 2, 3 get "", "1", "2", "", "3".
        /// </summary>
        private void AssignSequenceNumbers()
        {
            int iXH = 1;
            foreach (var zjpz in DwgcList)
            {
                if (zjpz.ZaoJiaProperty.Lb==2)
                {
                    zjpz.SerialNo = "";
                }
                else {
                    zjpz.SerialNo = (iXH++).ToString(); ;
                }
            }
        }

    

        //处理专业编号
        private string PadToThreeDigits(string StrZYBH)
        {
            string Str_Return = string.Empty;
            Str_Return = StrZYBH;
            if (StrZYBH.Length == 1)
            {
                Str_Return = "00" + StrZYBH;
            }
            if (StrZYBH.Length == 2)
            {
                Str_Return = "0" + StrZYBH;
            }
            if (StrZYBH.Length == 3)
            {
                Str_Return = StrZYBH;
            }
            return Str_Return;

        }
        /// <summary>
        /// A bill row ends as "是" only if CheckMingXi_DWGC passes and ValidateRequiredFields has
        /// not already marked it "否"; every non-bill row is reset to "--" at the end, whatever the
        /// field checks set on it.
        /// </summary>
        private void RunValidation()
        {
            SelZbFile();
            ValidateRequiredFields();

            foreach (ZaoJia_Property_Xz zjpz in DwgcList.Where(X => X.ZaoJiaProperty.Lb == 3))
            {
                // The row's code is passed as the key matched against each Workbook's AnotherId.
                if (CheckMingXi_DWGC(zjpz.UnitProjectCode))
                {
                    if (zjpz.CheckResult != "否")
                    {
                        zjpz.CheckResult = "是";
                    }

                }
                else
                {
                    zjpz.CheckResult = "否";
                }
            }

            foreach (ZaoJia_Property_Xz zj in DwgcList.Where(X => X.ZaoJiaProperty.Lb != 3))
            {
                zj.CheckResult = "--";
            }
        }
        //检查 文件是否好用
        private void ValidateRequiredFields()
        {

            //检查单位工程编码 单位工程名称 项目分项章节编码 项目分项章节名称
            //检查单位工程是否为空
            foreach (ZaoJia_Property_Xz zjpz_dwgc in DwgcList)
            {
                if (zjpz_dwgc.ZaoJiaProperty.Lb == 3)
                {
                    if (zjpz_dwgc.UnitProjectCode.Length == 0)
                    {
                        AddErrorRow(zjpz_dwgc.UnitProjectCode, zjpz_dwgc.UnitProjectName, "第" + zjpz_dwgc.SerialNo + "行", "“单位工程编号”为空", "", "");
                        zjpz_dwgc.CheckResult = "否";
                    }
                    if (zjpz_dwgc.UnitProjectName.Length == 0)
                    {
                        AddErrorRow(zjpz_dwgc.UnitProjectCode, zjpz_dwgc.UnitProjectName, "第" + zjpz_dwgc.SerialNo + "行", "“单位工程名称”为空", "", "");
                        zjpz_dwgc.CheckResult = "否";
                    }
                    if (zjpz_dwgc.UnitProjectCode.Trim() != zjpz_dwgc.UnitProjectCode)
                    {
                        AddErrorRow(zjpz_dwgc.UnitProjectCode, zjpz_dwgc.UnitProjectName, "第" + zjpz_dwgc.SerialNo + "行", "“单位工程编号”使用了空格", "", "");
                        zjpz_dwgc.CheckResult = "否";
                    }
                    if (zjpz_dwgc.UnitProjectName.Trim() != zjpz_dwgc.UnitProjectName)
                    {
                        AddErrorRow(zjpz_dwgc.UnitProjectCode, zjpz_dwgc.UnitProjectName, "第" + zjpz_dwgc.SerialNo + "行", "“单位工程名称”使用了空格", "", "");
                        zjpz_dwgc.CheckResult = "否";
                    }
                }
                else
                {
                    if (zjpz_dwgc.UnitProjectCode.Length == 0)
                    {
                        AddErrorRow(zjpz_dwgc.UnitProjectCode, zjpz_dwgc.UnitProjectName, "", "招标文件中【单位工程编号】为空", "", "");
                        zjpz_dwgc.CheckResult = "否";
                    }
                    if (zjpz_dwgc.UnitProjectName.Length == 0)
                    {
                        AddErrorRow(zjpz_dwgc.UnitProjectCode, zjpz_dwgc.UnitProjectName, "", "招标文件中【单位工程名称】为空", "", "");
                        zjpz_dwgc.CheckResult = "否";
                    }
                    if (zjpz_dwgc.UnitProjectCode.Trim() != zjpz_dwgc.UnitProjectCode)
                    {
                        AddErrorRow(zjpz_dwgc.UnitProjectCode, zjpz_dwgc.UnitProjectName, "", "招标文件中【单位工程编号】使用了空格", "", "");
                        zjpz_dwgc.CheckResult = "否";
                    }
                    if (zjpz_dwgc.UnitProjectName.Trim() != zjpz_dwgc.UnitProjectName)
                    {
                        AddErrorRow(zjpz_dwgc.UnitProjectCode, zjpz_dwgc.UnitProjectName, "", "招标文件中【单位工程名称】使用了空格", "", "");
                        zjpz_dwgc.CheckResult = "否";
                    }
                }
            }

            foreach (ZaoJia_Property_Xz item in DwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    #region 单位工程
                    // FirstOrDefault reports only the first other row with the same code. Each row
                    // of a duplicate pair is visited in turn, so both rows get an error. Row
                    // numbers here are 1-based list positions, not serial numbers.
                    ZaoJia_Property_Xz item1 = DwgcList.FirstOrDefault(a => a != item && a.UnitProjectCode == item.UnitProjectCode);
                    if (item1 != null)
                    {
                        // The message depends on whether the clashing row is another unit project
                        // or a bill row.
                        if (item1.ZaoJiaProperty.Lb == 2)
                        {
                            AddErrorRow(item.UnitProjectCode, item.UnitProjectName, "第" + (DwgcList.IndexOf(item) + 1).ToString() + "行" + "与第" + (DwgcList.IndexOf(item1) + 1).ToString() + "行重复", "单位工程编号】重复", "", "");
                            item.CheckResult = "否";
                        }
                        else
                        {
                            AddErrorRow(item.UnitProjectCode, item.UnitProjectName, "第" + (DwgcList.IndexOf(item) + 1).ToString() + "行" + "与第" + (DwgcList.IndexOf(item1) + 1).ToString() + "行重复", "单位工程名称】与【项目分项编码】重复需改正", "", "");
                            item.CheckResult = "否";
                        }
                    }
                    // A repeated name is reported only when the other row is also a unit project
                    // row; a bill row with the same name is ignored here.
                    item1 = DwgcList.FirstOrDefault(a => a != item && a.UnitProjectName == item.UnitProjectName);
                    if (item1 != null)
                    {
                        if (item1.ZaoJiaProperty.Lb == 2)
                        {
                            AddErrorRow(item.UnitProjectCode, item.UnitProjectName, "第" + (DwgcList.IndexOf(item) + 1).ToString() + "行" + "与第" + (DwgcList.IndexOf(item1) + 1).ToString() + "行重复", "【单位工程名称】重复", "", "");
                            item.CheckResult = "否";
                        }
                    }
                    #endregion




                }
            }



            foreach (ZaoJia_Property_Xz item in DwgcList.Where(x => x.ZaoJiaProperty.Lb == 3))
            {
                // Codes are compared only among bill rows, so a bill code equal to a unit project
                // code is not flagged here.
                ZaoJia_Property_Xz item1 = DwgcList.FirstOrDefault(a => (a != item && a.ZaoJiaProperty.Lb == 3 && a.UnitProjectCode == item.UnitProjectCode));
                if (item1 != null)
                {
                    AddErrorRow(item.UnitProjectCode, item.UnitProjectName, "第" + item.SerialNo + "行" + "与第" + item1.SerialNo + "行重复", "【单位工程编码】重复", "", "");
                    item.CheckResult = "否";
                }
                // Names are compared with every row, including unit project rows, whose serial is
                // empty, so the message can read "与第行重复".
                item1 = DwgcList.FirstOrDefault(a => (a != item && a.UnitProjectName == item.UnitProjectName));
                if (item1 != null)
                {
                    AddErrorRow(item.UnitProjectCode, item.UnitProjectName, "第" + item.SerialNo + "行" + "与第" + item1.SerialNo + "行重复", "单位工程名称】重复", "", "");
                    item.CheckResult = "否";
                }
            }

        }

        //检查单位工程与明细清单是否匹配
        public bool CheckMingXi_DWGC(string StrZYBH)
        {
            XmlNode node = null;
            // The code is matched against each Workbook's AnotherId as a plain string. No match
            // records an error row and skips every content check for this section.
            node = xmlDocument.SelectNodes("//Sheet/Workbook").Cast<XmlNode>().FirstOrDefault(n => n.Attributes != null && n.Attributes["AnotherId"] != null && n.Attributes["AnotherId"].Value == StrZYBH);
            if (node == null)
            {
                AddErrorRow("", "", StrZYBH, "没有编号对应的单位工程项", "", "");
                return false;
            }
            bool CheckResult = true;
            if (!ValidateClassDataType(ref node))
                CheckResult = false;
            if (!CheckSectionClassContent(ref node))
                CheckResult = false;
            if (!ValidateXmlNode(ref node))
                CheckResult = false;
            if (!ValidateNode(ref node))
                CheckResult = false;
            if (!ValidateChildNodes(ref node))
                CheckResult = false;

            // These two totals are filled by ValidateSpecNode and then read by ValidateTotalPrice
            // and ValidateTotalAmount, so ValidateSpecNode must run before both.
            double dblCZ_NEW = 0d; double dblOLD_CZHJ = 0d;

            if (!ValidateSpecNode(ref node, ref dblCZ_NEW, ref dblOLD_CZHJ))
                CheckResult = false;
            if (!ValidateTotalPrice(ref node, dblCZ_NEW))
                CheckResult = false;
            if (!ValidateItemNodes(ref node))
                CheckResult = false;
            if (!ValidateElementNodes(ref node))
                CheckResult = false;
            if (!ValidateQuantityNodes(ref node))
                CheckResult = false;
            if (!ValidateTotalAmount(ref node, dblOLD_CZHJ))
                CheckResult = false;
            if (!ValidateNodeStructure(ref node))
                CheckResult = false;
            if (!ValidateItemList(ref node))
                CheckResult = false;

            return CheckResult;
        }
    }
}
