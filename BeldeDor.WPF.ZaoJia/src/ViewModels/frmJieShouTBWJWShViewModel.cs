/*
 * Lets the user pick a tender or bid file, checks it against a schema, and reads its project tree
 * into DwgcList, which the grid in View shows. The constructor wires the view's buttons and loads
 * the extension filters. SelTbFile matches the file's extension to a filter, and that filter's
 * Level becomes bidType. bidType chooses both the schema lookup helper and the parsing branch.
 * Each branch turns XML nodes into rows through CreateProperty, using Lb 2 for parent rows and Lb
 * 3 for child rows. RenumberItems then numbers only the non-Lb-2 rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Models;
using System.IO;
using BeldeDor.WPF.ZaoJia.Common;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using Microsoft.Win32;
using System.Linq;
using Caliburn.Micro;
using C1.WPF.Excel;
using System.Data.SQLite;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows.Controls;

using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using System.Xml.XPath;
using Stimulsoft.Base;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System.Security.Cryptography;
using Stimulsoft.Report;
using Stimulsoft.Report.Export;
using Beldedor.Lock;
using C1.WPF.FlexGrid.Summaries;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouTBWJWShViewModel : ModelBase
    {
        /// <summary>
        /// The view whose grid dgZb and buttons are used directly by the constructor and SelTbFile;
        /// the constructor's argument must therefore not be null.
        /// </summary>
        public frmJieShouTBWJWSh View;

        /// <summary>
        /// Backing field for DwgcList; it is assigned only through the property setter.
        /// </summary>
        ObservableCollection<ZaoJia_Property_Xz> unitProjects;
        OpenFileDialog openFileDialog = null;
        SaveFileDialog saveDialog = null;
        string directoryPath = string.Empty;

        /// <summary>
        /// Extension filters from GcFuctionHelper.GetZtbFilters. SelTbFile uses them both to build
        /// the dialog filter and to choose bidType.
        /// </summary>
        List<ZtbFilter> filters = null;

        /// <summary>
        /// Parsing mode taken from the matched filter's Level. When no filter matches, it is 0, no
        /// schema branch runs, strXsdPath stays empty, and the type-mismatch message is shown.
        /// </summary>
        int bidType = 1;

        /// <summary>
        /// Set to true only when the level 3/4 schema lookup or zip extraction throws. The level
        /// 3/4 parse then reads /ZBDocument/ZBSection instead of the project list node.
        /// </summary>
        bool useAlternateImport = false;//判断是否是长沙的招投标文件

        /// <summary>
        /// Child node name that marks parent rows in the bidType 5 branch.
        /// </summary>
        private const string SingleProjectNodeName = "SingleProject";

        /// <summary>
        /// Resets the fields, sets cell-range selection on the grid, and attaches the three button
        /// handlers. DwgcList is created before the filters are loaded, so the grid has an empty
        /// collection from the start.
        /// </summary>
        public frmJieShouTBWJWShViewModel(frmJieShouTBWJWSh _frmjstbwj)
        {
            openFileDialog = new OpenFileDialog();
            saveDialog = new SaveFileDialog();
            directoryPath = string.Empty;
            filters = null;
            bidType = 1;
            useAlternateImport = false;

            View = _frmjstbwj;

            this.View.dgZb.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            this.View.btnSelTb.Click += (s, e) => SelTbFile();
            this.View.btnJieShou.Click += (s, e) => BtnJieShouTB();
            this.View.btnClose.Click += (s, e) => BtnClose();
            // Assigned through the setter, so a change notification for DwgcList is raised.
            this.DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            filters = GcFuctionHelper.GetZtbFilters();
        }

        /// <summary>
        /// DwgcList
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get
            {
                return unitProjects;
            }

            set
            {
                // Notifies only when a different collection instance is set; Clear and Add on the
                // same instance are reported by ObservableCollection itself.
                if (unitProjects != value)
                {
                    unitProjects = value;
                    this.OnPropertyChanged("DwgcList");
                }
            }
        }

        /// <summary>
        /// Runs from btnSelTb. It asks for a file, resolves its schema, validates it, and rebuilds
        /// DwgcList from its nodes. Errors are shown in a message box and then rethrown to the
        /// click handler.
        /// </summary>
        public void SelTbFile()
        {
            try
            {

                openFileDialog.FileName = "";//默认文件名
                
                string strFilter = GcFuctionHelper.GetOpenDialogFilter(filters, 2);
                // Appends the helper-built filter entries for level 2 after the built-in XML
                // entries.
                openFileDialog.Filter = "预算文件(*.xml)|*.xml|XML Files(*.XML)|*.XML|所有文件 (*.*) | *.*" + strFilter ?? "";
                // FilterIndex is 1-based, so the second entry, the upper-case XML filter, is
                // preselected.
                openFileDialog.FilterIndex = 2;//默认选中第几项
                openFileDialog.Multiselect = false;
                openFileDialog.RestoreDirectory = true;
                // The dialog result is ignored. A cancel is detected instead by the FileName that
                // was reset to "" above.
                openFileDialog.ShowDialog();

                // Returning here, before the cursor changes and the list is cleared, keeps the
                // previous rows when the dialog is cancelled.
                if (openFileDialog.FileName == "") //检测文件是否存在
                    return;

                directoryPath = Path.GetDirectoryName(openFileDialog.FileName);//保存文件路径

                // The finally block puts the cursor back on every exit, including the early
                // returns below.
                View.Cursor = Cursors.Wait;

                // Cleared before parsing, so an exception part way through leaves only the rows
                // added so far.
                DwgcList.Clear();
                string gcguid = string.Empty, gcguidxsd = string.Empty, dwgcbh = string.Empty, dwgcmc = string.Empty, dwgcbhxsd = string.Empty, dwgcmcxsd = string.Empty;
                string strFileSelPath = string.Empty;
                string strTempFilePath = string.Empty;
                string strXsdPath = string.Empty;

                strFileSelPath = openFileDialog.FileName;
                // The temp path starts as the selected file. Only the level 3/4 branch replaces it
                // with an extracted XML, and validation and loading use this path.
                strTempFilePath = strFileSelPath;

                // The extension is lower-cased before comparison, so "A.XML" is looked up as
                // ".xml". Only a TbFilter stored in lower case with its dot can match.
                ZtbFilter ztbFilter = filters.FirstOrDefault(x => x.TbFilter == Path.GetExtension(strFileSelPath).ToLower());
                bidType = ztbFilter == null ? 0 : ztbFilter.Level;


                if (bidType == 1)
                    strXsdPath = ClsZhaoTouBiaoXML.GetXsdFilePath(strFileSelPath, strTempFilePath);

                else if (bidType == 2)
                    strXsdPath = BidXmlConverter.GetXsdFilePath(strFileSelPath, strTempFilePath);

                else if (bidType == 3 || bidType == 4)
                {
                    // Reset on each selection so a previous file's fallback choice does not carry
                    // over.
                    useAlternateImport = false;
                    try
                    {
                        bool bStatus = true;
                        strXsdPath = ClsHFZhaoTouBiaoXML.GetXsdFilePath(strFileSelPath, strTempFilePath);
                        // If GetZipXmlFile yields no existing file, the method returns silently
                        // and the list stays empty.
                        strTempFilePath = GcFuctionHelper.GetZipXmlFile(strFileSelPath, ref bStatus);

                        if (!File.Exists(strTempFilePath))
                            return;
                    }
                    catch (Exception)
                    {
                        // Any exception above lands here. If the zip extraction threw,
                        // strTempFilePath still holds the selected file, and that file is what
                        // gets validated and loaded.
                        useAlternateImport = true;
                        strXsdPath = ClsCZZhaoTouBiaoXML.GetXsdFilePath(strFileSelPath, strTempFilePath);
                        ClsCZZhaoTouBiaoXML cls = new ClsCZZhaoTouBiaoXML(false, true);
                        cls.GetZtblist();
                    }

                }
                else if (bidType == 5)
                    strXsdPath = ClsBBZhaoTouBiaoXML.GetXsdFilePath(strFileSelPath, strTempFilePath);

                // An empty schema path covers both an unknown extension (bidType 0) and a helper
                // that found no matching schema.
                if (strXsdPath == "")
                {
                    MessageBox.Show("文件："+ strFileSelPath+"格式类型不匹配",
                        ConstantStr.AppTishi,
                MessageBoxButton.OK, MessageBoxImage.Exclamation
                );
                    return;
                }

                string strJy = string.Empty;
                // A failed validation asks whether to continue, with strJy as the reason. Level 4
                // files skip this question and continue even when validation fails.
                if (!HardwareInfo.JiaoYanXML(strTempFilePath, strXsdPath, ref strJy)&& !(bidType == 4))
                    if (MessageBox.Show(strJy+" 是否继续？", ConstantStr.AppTishi,
                  MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        return;

                // Loads the validated path, which is the extracted XML for level 3/4 files unless
                // the fallback was taken.
                XmlDocument doc = new XmlDocument();
                doc.Load(strTempFilePath);

                XmlNode behavior;
                XmlNode node;
                XmlNode node2;

                behavior = null;
                node = null;
                node2 = null;
                // Level 1 reads the children of the Cats node. Each Cat child becomes an Lb 2 row.
                // A child named 装饰装修工程 contributes its own Cat children as Lb 3 rows, read from
                // their ID and Code attributes. After the loop, gcguid holds the last Cat guid
                // read.
                if (bidType == 1)
                {
                    //获取父节点下面的子节点
                    behavior = doc.SelectSingleNode(ConstantStr.Enum_XmlListNode_Cats);

                    //遍历子节点
                    for (int i = 1; i <= behavior.ChildNodes.Count; i++)
                    {
                        // The loop counts from 1, so i - 1 is the zero-based child index.
                        node = behavior.ChildNodes.Item(i - 1);

                        if (node.Name == ConstantStr.Enum_XmlListNode_Cat)
                        {
                            //子节点包含属性
                            gcguid = node.Attributes[ConstantStr.Enum_XmlListNode_Guid].Value;
                            dwgcbh = node.Attributes[ConstantStr.Enum_XmlListNode_Code].Value;

                            ZaoJia_Property_Xz gj = CreateProperty(dwgcbh, gcguid, strFileSelPath, strTempFilePath, 2);

                            DwgcList.Add(gj);
                        }

                        if (node.Name == "装饰装修工程")
                        {
                            for (int j = 1; j <= node.ChildNodes.Count; j++)
                            {
                                node2 = node.ChildNodes.Item(j - 1);
                                if (node2.Name == ConstantStr.Enum_XmlListNode_Cat)
                                {
                                    gcguidxsd = node2.Attributes["ID"].Value;
                                    dwgcbhxsd = node2.Attributes["Code"].Value;


                                    ZaoJia_Property_Xz gj = CreateProperty(dwgcbhxsd, gcguidxsd, strFileSelPath, strTempFilePath, 3);
                                    DwgcList.Add(gj);
                                }
                            }

                        }

                    }
                }
                else if (bidType == 2)
                {

                    // Level 2 reads the root project list. Its ID is kept in gcguid and is later
                    // written as ProjectName on the first row.
                    behavior = doc.SelectSingleNode(ConstantStr.Enum_XmlListNode_ProjectList_New);
                    dwgcbh = behavior.Attributes.GetNamedItem("Code").Value;
                    gcguid = behavior.Attributes.GetNamedItem("ID").Value;

                    for (int i = 1; i <= behavior.ChildNodes.Count; i++)
                    {
                        node = behavior.ChildNodes.Item(i - 1);

                        if (node.Name == ConstantStr.Enum_XmlListNode_Pro)
                        {
                            ZaoJia_Property_Xz gj = CreateProperty(node.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_ProCode).Value,
                                node.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_ProGuid).Value,
                                strFileSelPath, strTempFilePath, 2);

                            // A parent row's Summary is cleared, so only child rows can be marked
                            // for encryption.
                            gj.Summary = "";
                            DwgcList.Add(gj);

                            for (int j = 1; j <= node.ChildNodes.Count; j++)
                            {
                                node2 = node.ChildNodes.Item(j - 1);

                                // Every child of a Pro node becomes an Lb 3 row, whatever its
                                // name. A child without these attributes makes GetNamedItem return
                                // null, and the outer catch reports the error.
                                ZaoJia_Property_Xz gj2 = CreateProperty(node2.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_Eghecode).Value,
                               node2.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_EghGuid).Value,
                              strFileSelPath, strTempFilePath, 3);


                                // The RQD nodes are selected from the whole document again for
                                // each child row, so the encryption question can be asked once per
                                // child.
                                XmlNodeList nodel = doc.SelectNodes(ConstantStr.Enum_XmlListNode_RQD);


                                if (nodel.Count > 0)
                                {
                                    foreach (XmlNode nodeh in nodel)
                                    {

                                        string strA4 = nodeh.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_Xsdurl).Value;

                                        // On Yes, the row is marked 暗标工程 / 加密 and the scan stops.
                                        // On No, or for a non-matching entry, Summary is set to ""
                                        // and SummaryDisplay keeps the 项目文件 set by CreateProperty.
                                        if (strA4.Contains("签章页_清单编制"))
                                            {
                                            if (MessageBox.Show("包含单位工程公章，是否加密？", ConstantStr.AppTishi,
                              MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                            {
                                                gj2.Summary = "暗标工程";
                                                gj2.SummaryDisplay = "加密";
                                                break;
                                            }
                                        }

                                        gj2.Summary = "";
                                        
                                    }

                                    
                                }

                             


                                DwgcList.Add(gj2);
                            }

                        }

                    }

                }
                else if (bidType == 3
                    || bidType == 4)
                {

                    // The normal level 3/4 layout matches level 2, with Pro parents and their
                    // children, but has no seal check.
                    if (useAlternateImport == false)
                    {
                        behavior = doc.SelectSingleNode(ConstantStr.Enum_XmlListNode_ProjectList_New);
                        dwgcbh = behavior.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_Code).Value;
                        gcguid = behavior.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_Guid).Value;

                        for (int i = 1; i <= behavior.ChildNodes.Count; i++)
                        {
                            node = behavior.ChildNodes.Item(i - 1);

                            if (node.Name == ConstantStr.Enum_XmlListNode_Pro)
                            {
                                ZaoJia_Property_Xz gj = CreateProperty(node.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_ProCode).Value,
                                    node.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_ProGuid).Value,
                                    strFileSelPath, strTempFilePath, 2);

                                DwgcList.Add(gj);

                                for (int j = 1; j <= node.ChildNodes.Count; j++)
                                {
                                    node2 = node.ChildNodes.Item(j - 1);

                                    ZaoJia_Property_Xz gj2 = CreateProperty(node2.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_Eghecode).Value,
                                        node2.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_EghGuid).Value,
                                        strFileSelPath, strTempFilePath, 3);

                                    DwgcList.Add(gj2);
                                }
                            }

                        }
                    }
                    else
                    {
                        //招标
                        behavior = doc.SelectSingleNode("/ZBDocument/ZBSection");
                        // In the fallback layout the section Name becomes gcguid. Each ZBProject
                        // child then becomes an Lb 3 row, so every row receives a serial number.
                        gcguid = behavior.Attributes.GetNamedItem("Name").Value;

                        for (int i = 1; i <= behavior.ChildNodes.Count; i++)
                        {
                            node = behavior.ChildNodes.Item(i - 1);

                            if (node.Name == "ZBProject")
                            {
                                // The Name attribute fills the code column and Signature fills the
                                // name column, because of how CreateProperty uses its arguments.
                                ZaoJia_Property_Xz gj = CreateProperty((node.Attributes.GetNamedItem("Name").Value),
                                   (node.Attributes.GetNamedItem("Signature").Value),
                                   strFileSelPath, strTempFilePath, 3);


                                // The root SignFlag is read for each ZBProject, so a seal prompts
                                // one question per project row.
                                XmlNode nodelSeal = doc.SelectSingleNode("/ZBDocument");
                                if (nodelSeal.Attributes.GetNamedItem("SignFlag").Value .Contains(@"公章"))
                                {
                                    if (MessageBox.Show("包含单位工程公章，是否加密？", ConstantStr.AppTishi,
                                  MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                    {
                                        gj.Summary = "暗标工程";
                                        gj.SummaryDisplay = "加密";
                                    }
                                }

                                DwgcList.Add(gj);
                            }

                        }

                    }

                }
                else if (bidType == 5)
                {

                    // Level 5 reads the Project node. Its Name attribute goes to gcguid and later
                    // becomes the first row's ProjectName.
                    behavior = doc.SelectSingleNode(ConstantStr.Enum_XmlListNode_Project);
                    dwgcbh = behavior.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_Node).Value;
                    gcguid = behavior.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_Name).Value;
                    string strxsdHzxsd = "";
                    string strxsdHzxsdshowr = "";
                     // All Project nodes are scanned once, before any rows are built, so one
                     // answer applies to every row. Trace: if the first node's path contains the
                     // seal page and the user says Yes, the values are 暗标工程 / 加密. Each node that
                     // ends without Yes sets 项目文件. With no Project nodes both stay "", and that
                     // blanks the 项目文件 that CreateProperty gives Lb 3 rows.
                     XmlNodeList nodelist = doc.SelectNodes(ConstantStr.Enum_XmlListNode_Project);
                    if (nodelist.Count > 0)
                    {
                        foreach (XmlNode no in nodelist)
                        {
                            string strAll = no.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_XsdPath).Value;

                            if (strAll.Contains(@"签章页_清单编制"))
                            {
                                if (MessageBox.Show("包含单位工程公章，是否加密？", ConstantStr.AppTishi,
                                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                {
                                    strxsdHzxsd = "暗标工程";
                                    strxsdHzxsdshowr = "加密";

                                    break;
                                }
                            }

                            strxsdHzxsdshowr = "项目文件";
                        }
                    }

                    for (int i = 1; i <= behavior.ChildNodes.Count; i++)
                    {
                        node = behavior.ChildNodes.Item(i - 1);

                        // SingleProject children become Lb 2 rows, and each of their children
                        // becomes an Lb 3 row. Both levels read the Node and Name attributes.
                        if (node.Name == SingleProjectNodeName)
                        {
                            ZaoJia_Property_Xz gj = CreateProperty(node.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_Node).Value,
                                node.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_Name).Value,
                                strFileSelPath, strTempFilePath, 2);

                            gj.Summary = strxsdHzxsd;
                            gj.SummaryDisplay = strxsdHzxsdshowr;
                            DwgcList.Add(gj);

                            for (int j = 1; j <= node.ChildNodes.Count; j++)
                            {
                                node2 = node.ChildNodes.Item(j - 1);

                                ZaoJia_Property_Xz gj2 = CreateProperty(node2.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_Node).Value,
                              node2.Attributes.GetNamedItem(ConstantStr.Enum_XmlListNode_Name).Value,
                              strFileSelPath, strTempFilePath, 3);

                                gj2.Summary = strxsdHzxsd;
                                gj2.SummaryDisplay = strxsdHzxsdshowr;

                                DwgcList.Add(gj2);
                            }
                        }

                    }
                }

                RenumberItems();

                if (DwgcList.Any())
                {
                    // Overwrites the first row's ProjectName with the root-level value captured by
                    // the chosen branch.
                    DwgcList[0].ProjectName = gcguid;
                }

                // Resizes the grid rows after the collection is filled, so heights fit the new
                // content.
                View.dgZb.AutoSizeRows(View.dgZb.Rows, 5);

            }
            catch (Exception ex)
            {
                MessageBox.Show("文件加载错误，请检测文件是否正确" + ex.Message + "。 请告知公司人员，并提醒文件制作人员！", ConstantStr.AppTishi,
                MessageBoxButton.OK, MessageBoxImage.Asterisk);

                // Rethrows after the message, so the exception still reaches the click handler.
                // The finally block still restores the cursor.
                throw;
            }
            finally
            {

                View.Cursor = null;
            }
        }



        /// <summary>
        /// Gives Lb 2 rows a blank SerialNo and numbers all other rows consecutively from 1.
        /// Example: rows Lb 2, 3, 3, 2, 3 get "", 1, 2, "", 3.
        /// </summary>
        private void RenumberItems()
        {
            int i = 1;
            foreach (ZaoJia_Property_Xz item in DwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    item.SerialNo = "";
                }
                else
                {
                    item.SerialNo = (i++).ToString();
                }
            }


        }

        /// <summary>
        /// Left-pads a one- or two-character code with zeros to three characters, so "7" becomes
        /// "007" and "42" becomes "042". Empty strings and codes of three or more characters are
        /// returned unchanged, and a null argument throws at Length.
        /// </summary>
        private string PadCode(string _zs)
        {
            string str = string.Empty;

            str = _zs;

            if (_zs.Length == 1)
                str = "00" + _zs;
            if (_zs.Length == 2)
                str = "0" + _zs;

            if (_zs.Length == 3)
                str = _zs;
            return str;
        }
        /// <summary>
        /// 写单项工程
        /// </summary>
        private ZaoJia_Property_Xz CreateProperty(string dwgcbh, string gcguid, string strFileSelPath, string strTempFilePath, int lb)
        {
            // A fresh Guid is made on every call, so loading the same file twice gives rows with
            // different StrGcGuid values.
            ZaoJia_Property_Xz gj = new ZaoJia_Property_Xz();
            gj.StrGcGuid = Guid.NewGuid().ToString();

            gj.UnitProjectCode = dwgcbh;
            // The second argument fills both UnitProjectName and ProjectName. RenumberItems and
            // SelTbFile then adjust SerialNo and the first row's ProjectName.
            gj.UnitProjectName = gcguid;

            gj.ProjectName = gcguid;

            gj.FilePath = strFileSelPath;
            gj.FileTempPath = strTempFilePath;

            gj.Specialty = "22";

            ZaoJia_Property z = new ZaoJia_Property();
            // Lb is stored on a new ZaoJia_Property. RenumberItems reads it to decide which rows
            // are numbered.
            z.Lb = lb;
            gj.ZaoJiaProperty = z;

            // Only Lb 3 rows get a default SummaryDisplay. Callers may later overwrite it with 加密
            // or with an empty value.
            if (lb == 3)
            {
                gj.SummaryDisplay = "项目文件";
            }

            return gj;
        }
    }
}
