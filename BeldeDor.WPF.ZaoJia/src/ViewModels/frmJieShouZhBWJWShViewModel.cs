/*
 * Loads a bid or tender document chosen by the user and lists its projects and sub-items in the
 * receive-document window's grid. The constructor wires the window's buttons and loads the format
 * filters once; SelZbFile then uses those filters to build the open dialog and to map the file
 * extension to a format level. Each level has its own schema lookup and XML layout. Rows are built
 * through CreateItem, added to the bound DwgcList, numbered by NumberItems, and the first row is
 * relabelled with the document name. exportMode and useFallback are set during the format step and
 * read again during parsing, so both steps must run in that order within one call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.IO;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Common;
using System.Xml;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Views;
using Microsoft.Win32;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouZhBWJWShViewModel : ModelBase
    {
        /// <summary>
        /// Window whose grid and buttons this view model drives; the constructor subscribes to its
        /// button clicks, so it must be non-null when constructed.
        /// </summary>
        public ReceiveDocumentWindow OwnerWindow;
        /// <summary>
        /// Backing store for DwgcList, the rows shown in the grid; rebuilt on every file selection.
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> dwgcList;
        private OpenFileDialog openDialog;
        private SaveFileDialog saveDialog;

        /// <summary>
        /// Folder of the last selected file, recorded in SelZbFile after the dialog returns a name.
        /// </summary>
        private String directory = String.Empty;
        /// <summary>
        /// Format table from GcFuctionHelper; SelZbFile uses it both to build the dialog filter and
        /// to look up the Level for the chosen extension.
        /// </summary>
        List<ZtbFilter> filters = null;

        /// <summary>
        /// Format level of the current file (1 to 5); it picks both the schema lookup and the XML
        /// layout parsed afterwards, and any other level makes SelZbFile return without loading.
        /// </summary>
        private int exportMode = 1;//招投标文件格式
        /// <summary>
        /// Cleared at the start of the format 3/4 branch and set in its catch, so only the file
        /// that falls back is parsed with the older layout.
        /// </summary>
        private bool useFallback = false;//是否是旧版本的投标文件

        public frmJieShouZhBWJWShViewModel(ReceiveDocumentWindow _frmjszbwj)
        {
            // The dialogs are created once and reused, so SelZbFile resets FileName before each
            // use.
            openDialog = new OpenFileDialog();
            saveDialog = new SaveFileDialog();
            OwnerWindow = _frmjszbwj;
            // Lets the user select rectangular cell ranges in the grid.
            OwnerWindow.ZbGrid.SetFgDefault(SelectionMode.CellRange);
            OwnerWindow.btnSelZb.Click += (s, e) => SelZbFile();
            OwnerWindow.btnDel.Click += (s, e) => DelDwgc();
            OwnerWindow.btnJieShou.Click += (s, e) => BtnJieShouZB();
            OwnerWindow.btnClose.Click += (s, e) => BtnClose();
            // Assigned through the property so the bound grid is notified of the new collection.
            DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();

            // Loaded once here; every later file selection reuses this table.
            filters = GcFuctionHelper.GetZtbFilters();
        }


        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get
            {
                return dwgcList;
            }

            set
            {
                // Same reference means no change, so no notification is raised.
                if (dwgcList == value)
                {
                    return;
                }

                dwgcList = value;


                OnPropertyChanged("DwgcList");
            }
        }





        /// <summary>
        /// 选择招投标文件，从招投标文件中获取得所有的单位工程
        /// </summary>
        public void SelZbFile()
        {

            String strFilePath = "";
            String strTempFilePath = "";
            String strExtension = "";

            String strDwgcmc = "";
            String strDwgcbh = "";
            String strYngcmc = "";
            String strYngcbh = "";
            // Cleared so that a cancelled dialog leaves an empty name and the method returns
            // below.
            openDialog.FileName = "";
            // Extension patterns for level 1, appended to both base filter strings to form two
            // description/pattern pairs.
            String strNjwjKz = GcFuctionHelper.GetOpenDialogFilter(filters, 1);

            openDialog.Filter = BeldeDor.WPF.ZaoJia.Views.frmMain.NjwjOpenFilter +
                                     strNjwjKz + "|"
                                     + BeldeDor.WPF.ZaoJia.Views.frmMain.NjwjAllOpenFilter +
                                     strNjwjKz;
            // Preselects the second description/pattern pair of the combined filter string.
            openDialog.FilterIndex = 2;
            openDialog.Multiselect = false;
            openDialog.RestoreDirectory = true;
            openDialog.ShowDialog();

            if (openDialog.FileName == "")
                return;
            directory = Path.GetDirectoryName(openDialog.FileName);
            // The list is cleared before parsing, so any early return below leaves the grid empty
            // rather than showing the previous file.
            DwgcList.Clear();


            //得到项目基本信息
            strFilePath = openDialog.FileName;
            // Starts equal to the chosen file; only the format 3/4 branch may replace it with an
            // extracted XML path, which is then validated, loaded and stored on each row as
            // FileTempPath.
            strTempFilePath = strFilePath;
            strExtension = Path.GetExtension(strFilePath).ToLower();

            // FirstOrDefault returns null when no filter's ZbFilter matches the extension, so reading
            // Level then throws; only extensions offered by the dialog filter are expected to
            // reach here.
            exportMode = filters.FirstOrDefault(m => strExtension.Equals(m.ZbFilter, StringComparison.OrdinalIgnoreCase)).Level;

            String strXSDPath = String.Empty;
            // Each level resolves its own schema file; an empty result means the file is rejected
            // below.
            if (exportMode == 1)
            {
                strXSDPath = ClsZhaoTouBiaoXML.GetXsdFilePath(strFilePath, strTempFilePath);
            }
            else if (exportMode == 2)
            {
                strXSDPath = BidXmlConverter.GetXsdFilePath(strFilePath, strTempFilePath);
            }
            else if (exportMode == 3 || exportMode == 4)
            {



                // Reset per selection so a fallback from an earlier file does not carry over.
                useFallback = false;
                try
                {
                    bool blCheck = true;

                    strXSDPath = ClsHFZhaoTouBiaoXML.GetXsdFilePath(strFilePath, strTempFilePath);
                    // Extracts the XML from the packaged file; strTempFilePath is only reassigned
                    // if this call returns, so after an exception it still equals the original
                    // file path.
                    strTempFilePath = GcFuctionHelper.GetZipXmlFile(strFilePath, ref blCheck);

                    if (!File.Exists(strTempFilePath))
                    {
                        // No extracted XML means nothing can be parsed, and the method ends
                        // silently with an empty list.
                        return;
                    }
                }
                catch (Exception)
                {
                    // Any exception from the schema lookup or the extraction switches this file to
                    // the older layout, which is read from the original file path.
                    useFallback = true;
                    strXSDPath = ClsCZZhaoTouBiaoXML.GetXsdFilePath(strFilePath, strTempFilePath);
                    ClsCZZhaoTouBiaoXML ug = new ClsCZZhaoTouBiaoXML(false, true);
                    ug.GetZtblist();
                }
            }
            else if (exportMode == 5)
            {
                strXSDPath = ClsBBZhaoTouBiaoXML.GetXsdFilePath(strFilePath, strTempFilePath);
            }
            else
            {
                return;
            }
            // An empty schema path means the format was not recognised; the user is warned and
            // nothing is loaded.
            if (strXSDPath == "")
            {
                MessageBox.Show("解析失败！" + strFilePath + "格式不正确！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            //格式验证
            string strErrMsg = string.Empty;

            // A schema validation failure does not stop loading by itself: answering Yes continues
            // with the file as it is, and only No aborts.
            if (!HardwareInfo.JiaoYanXML(strTempFilePath, strXSDPath, ref strErrMsg))
            {

                if (MessageBox.Show("解析文件出错" + strErrMsg + " \n是否继续读取文件往荆楚进度管理系统导入？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
            }
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities referenced by the
            // file.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(strTempFilePath);



            XmlNode xnSql = null;
            XmlNode xChild = null;
            XmlNode yngcNode = null;


            // Level 1 layout: a ProjectInfo child of Bill_Catalogue gives a dwgc row, and each
            // Bill_Catalogue_Object inside a Bill_Catalogue_Project gives a ynbd row, in document
            // order.
            if (exportMode == 1)
            {
                xnSql = xmlDoc.SelectSingleNode("TopBidDocument/BidDocumentBasicPart/Bill_Catalogue");
                // The loops run 1-based and read Item(i - 1), so every child from index 0 to Count
                // - 1 is visited.
                for (int i = 1; i <= xnSql.ChildNodes.Count; i++)
                {
                    xChild = xnSql.ChildNodes.Item(i - 1);


                    //项目部分
                    if (xChild.Name == "ProjectInfo")
                    {
                        strDwgcmc = xChild.Attributes["Name"].Value;
                        strDwgcbh = xChild.Attributes["Code"].Value;

                        ZaoJia_Property_Xz _Xz = CreateItem(strDwgcbh, strDwgcmc, strFilePath, strTempFilePath, (int)ZaoJia_Property.LbItems.dwgc);
                        DwgcList.Add(_Xz);


                    }


                    //取单位工程部分
                    if (xChild.Name == "Bill_Catalogue_Project")
                    {
                        for (int j = 1; j <= xChild.ChildNodes.Count; j++)
                        {
                            yngcNode = xChild.ChildNodes.Item(j - 1);

                            if (yngcNode.Name == "Bill_Catalogue_Object")
                            {
                                strYngcmc = yngcNode.Attributes["Name"].Value;
                                strYngcbh = yngcNode.Attributes["Code"].Value;
                                ZaoJia_Property_Xz _Xz = CreateItem(strYngcbh, strYngcmc, strFilePath, strTempFilePath, (int)ZaoJia_Property.LbItems.ynbd);
                                DwgcList.Add(_Xz);
                            }

                        }

                    }
                }
            }
            else if (exportMode == 2)
            {

                //单位工程
                xnSql = xmlDoc.SelectSingleNode("Resources/BiddingDocument");

                // Document code and name; only the name is used later, to relabel the first grid
                // row.
                strDwgcbh = xnSql.Attributes.GetNamedItem("ShortName").Value;
                strDwgcmc = xnSql.Attributes.GetNamedItem("Name").Value;


                // Level 2 layout: each Project child gives a dwgc row followed by one ynbd row for
                // every one of its children, with no check on the child element name.
                for (int i = 1; i <= xnSql.ChildNodes.Count; i++)
                {
                    xChild = xnSql.ChildNodes.Item(i - 1);
                    if (xChild.Name == "Project")
                    {
                        ZaoJia_Property_Xz _Xz = CreateItem(xChild.Attributes.GetNamedItem("ShortName").Value, xChild.Attributes.GetNamedItem("Name").Value, strFilePath, strTempFilePath, (int)ZaoJia_Property.LbItems.dwgc);
                        // Clears Summary on the dwgc row, while the SummaryDisplay set by
                        // CreateItem is kept.
                        _Xz.Summary = "";
                        DwgcList.Add(_Xz);

                        for (int j = 1; j <= xChild.ChildNodes.Count; j++)
                        {
                            yngcNode = xChild.ChildNodes.Item(j - 1);
                            ZaoJia_Property_Xz __Xz = CreateItem(yngcNode.Attributes.GetNamedItem("ShortName").Value, yngcNode.Attributes.GetNamedItem("Name").Value, strFilePath, strTempFilePath, (int)ZaoJia_Property.LbItems.ynbd);
                            //是否符合招标文件的特殊要求
                            XmlNodeList xnl = xmlDoc.SelectNodes("Resources/*[@Code='x-JcReq']");
                            if (xnl.Count > 0)
                            {
                                foreach (XmlNode hbjcXmlNode in xnl)
                                {
                                    // Assumes each matched node carries a Value attribute.
                                    string strReqValue = hbjcXmlNode.Attributes.GetNamedItem("Value").Value;
                                    // When a Value contains "1" and the user answers Yes, the row
                                    // is marked with Summary "1" and the loop stops; any other
                                    // outcome sets Summary to "" and the loop moves to the next
                                    // node.
                                    if (strReqValue.Contains("1"))
                                    {
                                        if (MessageBox.Show("招标文件的 投标要求适应湖北地区的具体要求，是否继续往荆楚进度管理系统导入？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                        {
                                            __Xz.Summary = "1";
                                            __Xz.SummaryDisplay = "行业推荐";
                                            break;
                                        }
                                    }
                                    __Xz.Summary = "";
                                }

                            }

                            DwgcList.Add(__Xz);
                        }
                    }

                }
            }
            else if (exportMode == 3 || exportMode == 4)
            {
                // The newer 3/4 layout matches level 2 except that the dwgc row's Summary is not
                // cleared.
                if (!useFallback)
                {
                    //单位工程
                    xnSql = xmlDoc.SelectSingleNode("Resources/BiddingDocument");

                    strDwgcbh = xnSql.Attributes.GetNamedItem("ShortName").Value;
                    strDwgcmc = xnSql.Attributes.GetNamedItem("Name").Value;
                    for (int i = 1; i <= xnSql.ChildNodes.Count; i++)
                    {
                        xChild = xnSql.ChildNodes.Item(i - 1);

                        if (xChild.Name == "Project")
                        {
                            ZaoJia_Property_Xz _Xz = CreateItem(xChild.Attributes.GetNamedItem("ShortName").Value, xChild.Attributes.GetNamedItem("Name").Value, strFilePath, strTempFilePath, (int)ZaoJia_Property.LbItems.dwgc);
                            DwgcList.Add(_Xz);
                            for (int j = 1; j <= xChild.ChildNodes.Count; j++)
                            {
                                yngcNode = xChild.ChildNodes.Item(j - 1);
                                ZaoJia_Property_Xz __Xz = CreateItem(yngcNode.Attributes.GetNamedItem("ShortName").Value, yngcNode.Attributes.GetNamedItem("Name").Value, strFilePath, strTempFilePath, (int)ZaoJia_Property.LbItems.ynbd);
                                //是否符合招标文件的特殊要求
                                XmlNodeList xnl = xmlDoc.SelectNodes("Resources/*[@Code='x-JcReq']");
                                if (xnl.Count > 0)
                                {
                                    foreach (XmlNode hbjcXmlNode in xnl)
                                    {
                                        string strReqValue = hbjcXmlNode.Attributes.GetNamedItem("Value").Value;
                                        if (strReqValue.Contains("1"))
                                        {
                                            if (MessageBox.Show("招标文件的 投标要求适应湖北地区的具体要求，是否继续往荆楚进度管理系统导入？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                            {
                                                __Xz.Summary = "1";
                                                __Xz.SummaryDisplay = "行业推荐";
                                                break;
                                            }
                                        }
                                        __Xz.Summary = "";
                                    }
                                }

                                DwgcList.Add(__Xz);
                            }

                        }
                    }
                }
                else
                {

                    //单位工程
                    xnSql = xmlDoc.SelectSingleNode("Resources/tender_project");

                    // The older layout takes the document name from ShortName and reads no
                    // document code.
                    strDwgcmc = xnSql.Attributes.GetNamedItem("ShortName").Value;
                    for (int i = 1; i <= xnSql.ChildNodes.Count; i++)
                    {
                        xChild = xnSql.ChildNodes.Item(i - 1);

                        // Each bidding_file becomes a ynbd row directly, so this layout produces
                        // no dwgc rows.
                        if (xChild.Name == "bidding_file")
                        {
                            ZaoJia_Property_Xz _Xz = CreateItem(xChild.Attributes.GetNamedItem("ShortName").Value, xChild.Attributes.GetNamedItem("Name").Value, strFilePath, strTempFilePath, (int)ZaoJia_Property.LbItems.ynbd);

                            //是否符合招标文件的特殊要求

                            XmlNode hbjcXmlNode = xmlDoc.SelectSingleNode("Resources/bidding_project");
                            // The requirement flag here is an attribute of bidding_project rather
                            // than a separate element, and it is checked once per bidding_file.
                            if (hbjcXmlNode.Attributes.GetNamedItem("x-JcReq").Value.Contains("1"))
                            {
                                if (MessageBox.Show("招标文件的 投标要求适应湖北地区的具体要求，是否继续往荆楚进度管理系统导入？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                {
                                    // On No the row keeps its default Summary, since nothing
                                    // resets it in this branch.
                                    _Xz.Summary = "1";
                                    _Xz.SummaryDisplay = "行业推荐";
                                }
                            }

                            DwgcList.Add(_Xz);
                        }
                    }
                }

            }
            else if (exportMode == 5)
            {
                //单位工程
                xnSql = xmlDoc.SelectSingleNode("Resources/standard_bidding_document");

                // Level 5 reads Code rather than ShortName for the rows below.
                strDwgcbh = xnSql.Attributes.GetNamedItem("ShortName").Value;
                strDwgcmc = xnSql.Attributes.GetNamedItem("Name").Value;

                String DwgcModeOne = "";
                String JjyjOne = "";

                // Same path as xnSql above, so the list holds at least that node; the prompt
                // result is worked out once here and applied to every ynbd row.
                XmlNodeList xnl = xmlDoc.SelectNodes("Resources/standard_bidding_document");
                if (xnl.Count > 0)
                {
                    foreach (XmlNode hbjcXmlNode in xnl)
                    {
                        string strReqValue = hbjcXmlNode.Attributes.GetNamedItem("Value").Value;
                        if (strReqValue.Contains("1"))
                        {
                            if (MessageBox.Show("招标文件的 投标要求适应湖北地区的具体要求，是否继续往荆楚进度管理系统导入？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                DwgcModeOne = "1";
                                JjyjOne = "行业推荐";
                                break;
                            }
                        }
                        // Set on every iteration that does not break, so with at least one node
                        // every ynbd row shows 行业推荐, and Summary is "1" only if the user accepted.
                        JjyjOne = "行业推荐";
                    }

                }


                for (int i = 1; i <= xnSql.ChildNodes.Count; i++)
                {
                    xChild = xnSql.ChildNodes.Item(i - 1);

                    if (xChild.Name == "Project")
                    {
                        ZaoJia_Property_Xz _Xz = CreateItem(xChild.Attributes.GetNamedItem("Code").Value, xChild.Attributes.GetNamedItem("Name").Value, strFilePath, strTempFilePath, (int)ZaoJia_Property.LbItems.dwgc);
                        DwgcList.Add(_Xz);
                        for (int j = 1; j <= xChild.ChildNodes.Count; j++)
                        {
                            yngcNode = xChild.ChildNodes.Item(j - 1);

                            ZaoJia_Property_Xz __Xz = CreateItem(yngcNode.Attributes.GetNamedItem("Code").Value, yngcNode.Attributes.GetNamedItem("Name").Value, strFilePath, strTempFilePath, (int)ZaoJia_Property.LbItems.ynbd);
                            __Xz.Summary = DwgcModeOne;
                            __Xz.SummaryDisplay = JjyjOne;


                            DwgcList.Add(__Xz);
                        }
                    }

                }
            }


            //重新编号
            NumberItems();



            //第一行显示工程名称
            if (DwgcList.Any())
            {
                // CreateItem gave each row its own name as ProjectName; the first row is
                // overwritten with the document name read for the chosen level.
                DwgcList[0].ProjectName = strDwgcmc;
            }

            //设置高度
            OwnerWindow.ZbGrid.AutoSizeRows(OwnerWindow.ZbGrid.Rows, 5);


        }

        /// <summary>
        /// Gives rows a running serial number starting at 1; rows whose Lb is dxgc are left blank
        /// and do not use up a number. Example: dwgc, dxgc, ynbd gives "1", "", "2".
        /// </summary>
        private void NumberItems()
        {
            int xh = 1;
            foreach (ZaoJia_Property_Xz xzItem in DwgcList)
            {
                if (xzItem.ZaoJiaProperty.Lb == (int)ZaoJia_Property.LbItems.dxgc)
                {
                    xzItem.SerialNo = "";
                }
                else
                {
                    xzItem.SerialNo = (xh++).ToString();
                }

            }
        }

        /// <summary>
        /// Left-pads a one- or two-character string with zeros to three characters, e.g. "7" gives
        /// "007" and "42" gives "042"; strings of any other length, including empty, are returned
        /// unchanged.
        /// </summary>
        private String PadToThree(String strSz)
        {
            String strNameSkbh = string.Empty;

            strNameSkbh = strSz;
            if (strSz.Length == 1)
            {
                strNameSkbh = "00" + strSz;
            }
            if (strSz.Length == 2)
            {
                strNameSkbh = "0" + strSz;
            }
            if (strSz.Length == 3)
            {
                strNameSkbh = strSz;
            }

            return strNameSkbh;
        }





        /// <summary>
        /// 转换格式
        /// </summary>
        /// <param name="strDwgcbh"></param>
        /// <param name="strDwgcmc"></param>
        /// <param name="strFilePath"></param>
        /// <param name="strTempFilePath"></param>
        /// <param name="Lb"></param>
        /// <returns></returns>
        private ZaoJia_Property_Xz CreateItem(String strDwgcbh, String strDwgcmc, String strFilePath, String strTempFilePath, int Lb)
        {
            ZaoJia_Property_Xz _Xz = new ZaoJia_Property_Xz();
            // A new GUID per call, so two rows with the same code and name still get distinct
            // identifiers.
            _Xz.StrGcGuid = Guid.NewGuid().ToString();

            _Xz.UnitProjectCode = strDwgcbh;
            _Xz.UnitProjectName = strDwgcmc;
            // ProjectName starts as the item's own name; SelZbFile replaces it on the first row
            // only.
            _Xz.ProjectName = strDwgcmc;
            _Xz.FilePath = strFilePath;
            // Both paths are stored because for packaged formats the XML that was read is not the
            // file the user picked.
            _Xz.FileTempPath = strTempFilePath;

            ZaoJia_Property zaojiaproperty = new ZaoJia_Property();
            // Lb records whether the row is a dwgc or a ynbd entry; NumberItems reads it back when
            // numbering.
            zaojiaproperty.Lb = Lb;

            _Xz.ZaoJiaProperty = zaojiaproperty;

            // Only dwgc rows get a default display text; ynbd rows get theirs from the requirement
            // checks in SelZbFile.
            if (Lb == (int)ZaoJia_Property.LbItems.dwgc)
            {
                _Xz.SummaryDisplay = "行业推荐";
            }

            return _Xz;
        }


    }
}
