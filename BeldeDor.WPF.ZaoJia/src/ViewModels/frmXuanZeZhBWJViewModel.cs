/*
 * Loads a tender XML file into a two-level list for a selection grid and lets the user pick a
 * section row to link the current cost file to. The constructor stores both file paths in static
 * fields of the window and calls XianshiZbFile to parse the already-converted temp file. SelZbFile
 * lets the user choose another XML file, which is converted by ClsZhaoTouBiaoXML, checked against
 * a schema and parsed the same way. Each DwgcNode becomes a category-2 row, followed by its
 * children as category-3 rows, and AddSerialNum then numbers them. On load the row matching the
 * existing link is selected, and BtnOk passes the chosen row's Dwgcbh back through the window.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System.Xml;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using C1.WPF.FlexGrid;
using Microsoft.Win32;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmXuanZeZhBWJViewModel : ModelBase
    {

        /// <summary>
        /// 变量声明
        /// </summary>
        public frmXuanZeZhBWJ frmxzzbwj;

        /// <summary>
        /// 引用窗体
        /// </summary>
        /// <param name="_frmxzzbwj"></param>
        public frmXuanZeZhBWJViewModel(frmXuanZeZhBWJ _frmxzzbwj, string _StrXMLFile, string _strTmFile)
        {
            frmxzzbwj = _frmxzzbwj;
            // The handler runs after this constructor finishes, so DwgcList has already been
            // filled by XianshiZbFile when it looks for the row to select.
            frmxzzbwj.Loaded += FrmxzzbwjOnLoaded;

            // 设置FlexGrid公共样式
            frmxzzbwj.dgZb.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);

            // Must exist before XianshiZbFile runs, because that method adds to it directly.
            DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();

            // These are static fields of the window. XianshiZbFile reads m_ZbTempPath, and
            // SelZbFile later overwrites both.
            frmXuanZeZhBWJ.m_ZbPath = _StrXMLFile;
            frmXuanZeZhBWJ.m_ZbTempPath = _strTmFile;

            // 显示招标文件
            XianshiZbFile();
            
        }

        /// <summary>
        /// 窗体加载完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmxzzbwjOnLoaded(object sender, RoutedEventArgs e)
        {
            // Returns the first row whose Dwgcbh equals the value read from dwgc. A unit row comes
            // before its own section rows, so a unit with the same code is matched ahead of its
            // children.
            ZaoJia_Property_Xz tp = DwgcList.FirstOrDefault(x => x.Dwgcbh ==
                frmxzzbwj.dwgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(69886)));
            if (tp != null)
            {
                // The item's index in DwgcList is used as the grid row index, and column 1 of that
                // row is selected.
                frmxzzbwj.dgZb.Select(DwgcList.IndexOf(tp), 1);
            }

            // The label joins two values read from dwgc with "-".
            frmxzzbwj.txtDwgcXx.Text = "当前造价文件与招标文件中单位工程关联信息：" +
                                       frmxzzbwj.dwgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(69886)) + "-" +
                                       frmxzzbwj.dwgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(96920));


        }

        // DwgcList
        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get
            {
                return _dwgcList;
            }
            // Change notification is raised only when a new collection is assigned. Add and Clear
            // on the existing collection notify through ObservableCollection itself.
            set
            {
                if (_dwgcList != value)
                {
                    _dwgcList = value;
                    OnPropertyChanged("DwgcList");
                }
            }
        }
        private ObservableCollection<ZaoJia_Property_Xz> _dwgcList;


        // 读取文件相关
        # region 读取文件相关
        /// <summary>
        /// 显示招标文件
        /// </summary>
        public void XianshiZbFile()
        {
            string strGcmc = string.Empty,
                   strDwgcbh = string.Empty,
                   strDwgcmc = string.Empty;

            // 读取招标文件XML，显示在 界面 表格内。
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched
            // while loading.
            xmlDoc.XmlResolver = null;
            // Loads the converted temp file, not the original path kept in m_ZbPath.
            xmlDoc.Load(frmXuanZeZhBWJ.m_ZbTempPath);

            XmlNode xmlFileNode = null,
                    xmlDwgcNode = null,
                    xmlDwgcNodeMx = null;

            bool bPanDuan;

            // XML配置文件
            // FileNode.
            xmlFileNode = xmlDoc.SelectSingleNode("FileNode");
            // SelectSingleNode("FileNode") from the document finds the root element only if it has
            // this name. Its Gcmc attribute is used as the project name.
            strGcmc = xmlFileNode.Attributes.GetNamedItem("Gcmc").Value;

            // The 1-based counter with Item(n - 1) visits every child in document order. Only
            // elements named DwgcNode produce rows, and other children are skipped.
            for (int nodecount = 1; nodecount <= xmlFileNode.ChildNodes.Count; nodecount++)
            {
                xmlDwgcNode = xmlFileNode.ChildNodes.Item(nodecount - 1);
                if (xmlDwgcNode.Name == "DwgcNode")
                {
                    // Unit rows get category 2 and an empty specialty mark.
                    ZaoJia_Property_Xz zb_xz1 = GetSetZaoJiaProperty(
                        xmlDwgcNode.Attributes.GetNamedItem("Dwgcbh").Value,
                        xmlDwgcNode.Attributes.GetNamedItem("Dwgcmc").Value,
                        "",
                        frmXuanZeZhBWJ.m_ZbPath,frmXuanZeZhBWJ.m_ZbTempPath,2
                        );

                    // 添加 单位工程 数据
                    DwgcList.Add(zb_xz1);

                    // Every child of a DwgcNode is read as a section row without checking its
                    // name. Each one is read for the Tzbcbh, Tzbcmc and Tzbck attributes.
                    for (int nodecountmx = 1; nodecountmx <= xmlDwgcNode.ChildNodes.Count; nodecountmx++)
                    {
                        //添加明细 
                        xmlDwgcNodeMx = xmlDwgcNode.ChildNodes.Item(nodecountmx - 1);

                        ZaoJia_Property_Xz zb_xz2 = GetSetZaoJiaProperty(
                            xmlDwgcNodeMx.Attributes.GetNamedItem("Tzbcbh").Value,
                            xmlDwgcNodeMx.Attributes.GetNamedItem("Tzbcmc").Value,
                            xmlDwgcNodeMx.Attributes.GetNamedItem("Tzbck").Value,
                            frmXuanZeZhBWJ.m_ZbPath,frmXuanZeZhBWJ.m_ZbTempPath,3
                            );

                        // 添加 单位工程下标段 数据
                        DwgcList.Add(zb_xz2);
                    }
                }
            }

            // 生成序号
            AddSerialNum();

            // Overrides the first row's Gcmc, which was a copy of its own name, with the project
            // name. This is skipped when the file gave no rows.
            if (DwgcList.Any())
            {
                DwgcList[0].Gcmc = strGcmc;
            }
            // Resizes the grid rows to fit their content, passing an extra argument of 5.
            frmxzzbwj.dgZb.AutoSizeRows(frmxzzbwj.dgZb.Rows,5);
            
        }

        /// <summary>
        /// 生成序号
        /// </summary>
        private void AddSerialNum()
        {
            // Numbering runs across units. For example, rows [unit A, a1, a2, unit B, b1] get Xh
            // "", "1", "2", "", "3".
            int xh = 1;

            foreach (ZaoJia_Property_Xz localTemp in DwgcList)
            {
                // Only category-2 rows are left blank, and every other category gets the next
                // number.
                if (localTemp.ZaoJiaProperty.Lb == 2)
                {
                    localTemp.Xh = "";
                }
                else
                {
                    localTemp.Xh = (xh++).ToString();
                }
            }
        }

        /// <summary>
        /// 读取导出文件后 截取对应的 0,00,000
        /// </summary>
        /// <param name="strstx"> 编号 </param>
        /// <returns></returns>
        private string GetstrcbbhChuLi(string strstx)
        {
            // Pads a code to three digits. For example, "7" becomes "007" and "42" becomes "042".
            // Strings of length 0 or of 3 or more come back unchanged.
            string str = string.Empty;
            str = strstx;

            if (strstx.Length == 1)
            {
                str = "00" + strstx;
            }
            if (strstx.Length == 2)
            {
                str = "0" + strstx;
            }
            if (strstx.Length == 3)
            {
                str = strstx;
            }
            return str;
        }

        /// <summary>
        /// 初始化 默认 招标参数
        /// </summary>
        /// <param name="_dwgcbh">编号</param>
        /// <param name="_dwgcmc">名称</param>
        /// <param name="_strZyMark">专业参考 编号</param>
        /// <param name="_strFilePath">XML文件位置</param>
        /// <param name="_strFileTmpPath">转换后文件位置</param>
        /// <param name="_iLb">类别</param>
        /// <returns></returns>
        private ZaoJia_Property_Xz GetSetZaoJiaProperty(string _dwgcbh, string _dwgcmc, string _strZyMark,
                                           string _strFilePath,string _strFileTmpPath, int _iLb)
        {

            ZaoJia_Property_Xz icpsObj = new ZaoJia_Property_Xz();

            // A fresh GUID is made on every call, so reloading a file gives all rows new ids.
            icpsObj.StrGcGuid = Guid.NewGuid().ToString();
            icpsObj.Dwgcbh = _dwgcbh;
            icpsObj.Dwgcmc = _dwgcmc;
            // Gcmc starts as the row's own name. XianshiZbFile and SelZbFile replace it on the
            // first row only.
            icpsObj.Gcmc = _dwgcmc;

            icpsObj.FilePath = _strFilePath;
            icpsObj.FileTempPath = _strFileTmpPath;

            // Category-2 rows keep this default label. Category-3 rows replace it with the name
            // looked up from Tzbck converted to an int.
            icpsObj.Zy = "共用专业";

            if (_iLb == 3)
            {
                icpsObj.ZyMark = _strZyMark;
                var strZy= GcDataInitial.GetZYLBById(_strZyMark.StringToInt());
                icpsObj.Zy = strZy;
            }

            // The category is stored on the nested ZaoJia_Property, where AddSerialNum and BtnOk
            // read it.
            var cp = new ZaoJia_Property();
            cp.Lb = _iLb;
            icpsObj.ZaoJiaProperty = cp;

            return icpsObj;
        }

        #endregion


        #region 命令

        /// <summary>
        /// 窗口关闭命令
        /// </summary>
        public void BtnClose()
        {
            frmxzzbwj.Close();
        }

        /// <summary>
        /// 选择招标文件命令
        /// </summary>
        public void SelZbFile()
        {
            var openDialog = new OpenFileDialog();
            openDialog.FileName = "";
            openDialog.Filter = "导出招标文件xml文件(*.xml)|*.xml";
            openDialog.FilterIndex = 2;
            openDialog.Multiselect = false; //不允许多选
            openDialog.RestoreDirectory = true;
            openDialog.ShowDialog();

            // FileName stays "" when the dialog is cancelled, so the list and paths are left as
            // they were.
            if (openDialog.FileName == "") { return; }

            // The list is cleared before conversion and validation. If any later step returns
            // early, the grid is left empty.
            DwgcList.Clear();

            string strGcmc=string.Empty, strDwgcbh=string.Empty, strDwgcmc=string.Empty;

            string FilePath = openDialog.FileName,
                   strCOgXmlFilePath = string.Empty;

            // m_ZbPath points at the new file from here on, even if a later step returns.
            frmXuanZeZhBWJ.m_ZbPath = openDialog.FileName;

            // 处理文件
            strCOgXmlFilePath = ClsZhaoTouBiaoXML.ChuLiZtbXmlFilePath(openDialog.FileName, 1);
            // An empty string from the conversion signals failure. Otherwise the result is the
            // path of the converted XML that is parsed below.
            if (strCOgXmlFilePath == "")
            {
                MessageBox.Show("处理招标文件错误。", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // 获取shcema文件位置
            string strXsdFile = ClsZhaoTouBiaoXML.GetXsdFilePath(FilePath, strCOgXmlFilePath);
            // The schema is chosen from both the original path and the converted path.
            if (strXsdFile == "")
            {
                MessageBox.Show("找不到与“" + FilePath + "”适应的shcema文件。", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // 校验文件获取error 错误编号
            string strErrString = string.Empty;
            // JiaoYanXML reports details through strErrString. On failure the user can still
            // choose Yes and continue with the file that did not pass.
            if (!HardwareInfo.JiaoYanXML(strCOgXmlFilePath, strXsdFile, ref strErrString))
            {
                if (MessageBox.Show("xml文件校验不通过，是否继续，具体错误详情：" + strErrString + "。",
                                    "温馨提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
            }

            // 读取文件
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(strCOgXmlFilePath);

            XmlNode xmlFileNode = null,
                    xmlDwgcNode = null,
                    xmlDwgcNodeMx = null;

            // XML配置文件
            // FileNode.
            xmlFileNode = xmlDoc.SelectSingleNode("FileNode");
            strGcmc = xmlFileNode.Attributes.GetNamedItem("Gcmc").Value;
            // Same parse as in XianshiZbFile, except that rows record the newly chosen file and
            // its converted path.
            for (int nodecount = 1; nodecount <= xmlFileNode.ChildNodes.Count; nodecount++)
            {
                xmlDwgcNode = xmlFileNode.ChildNodes.Item(nodecount - 1);
                if (xmlDwgcNode.Name == "DwgcNode")
                {
                    ZaoJia_Property_Xz zb_xz1 = GetSetZaoJiaProperty(
                        xmlDwgcNode.Attributes.GetNamedItem("Dwgcbh").Value,
                        xmlDwgcNode.Attributes.GetNamedItem("Dwgcmc").Value,
                        "",
                        FilePath, strCOgXmlFilePath, 2
                        );

                    // 添加 单位工程 数据
                    DwgcList.Add(zb_xz1);

                    for (int nodecountmx =1; nodecountmx <= xmlDwgcNode.ChildNodes.Count; nodecountmx++)
                    {
                        //添加明细 
                        xmlDwgcNodeMx = xmlDwgcNode.ChildNodes.Item(nodecountmx - 1);

                        ZaoJia_Property_Xz zb_xz2 = GetSetZaoJiaProperty(
                            xmlDwgcNodeMx.Attributes.GetNamedItem("Tzbcbh").Value,
                            xmlDwgcNodeMx.Attributes.GetNamedItem("Tzbcmc").Value,
                            xmlDwgcNodeMx.Attributes.GetNamedItem("Tzbck").Value,
                            FilePath, strCOgXmlFilePath, 3
                            );

                        // 添加 单位工程下标段 数据
                        DwgcList.Add(zb_xz2);
                    }
                }
            }

            frmXuanZeZhBWJ.m_ZbPath = FilePath;
            // m_ZbTempPath is switched to the new converted file only after the whole file has
            // been parsed.
            frmXuanZeZhBWJ.m_ZbTempPath = strCOgXmlFilePath;

            // 生成序号
            AddSerialNum();

            if (DwgcList.Any())
            {
                DwgcList[0].Gcmc = strGcmc;
            }
        }
        #endregion

        public void BtnOk()
        {
            // A negative Selection.Row means nothing is selected.
            if (frmxzzbwj.dgZb.Selection.Row < 0)
                return;
            ZaoJia_Property_Xz mtp = frmxzzbwj.dgZb.Rows[frmxzzbwj.dgZb.Selection.Row].DataItem as ZaoJia_Property_Xz;
            // Only section rows (category 3) are accepted. Pressing OK on a unit row does nothing,
            // and the window stays open.
            if (mtp.ZaoJiaProperty.Lb == 3)
            {
                // An empty value means no link exists yet, so any section row may be chosen.
                // Otherwise the chosen row's Dwgcbh must equal the linked value.
                if (frmxzzbwj.dwgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(69886)) != "")
                {
                    if (mtp.Dwgcbh != frmxzzbwj.dwgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(69886)))
                    {
                        MessageBox.Show("该造价文件已经参照其它单位工程招标了，不能再参照招标文件的其它单位工程编号了。",
                                        "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                
                // The choice is handed back in the window's strDwgcbh field. BtnClose closes the
                // window without setting it.
                frmxzzbwj.strDwgcbh = mtp.Dwgcbh;
                frmxzzbwj.Close();
            }
        }
    }
}
