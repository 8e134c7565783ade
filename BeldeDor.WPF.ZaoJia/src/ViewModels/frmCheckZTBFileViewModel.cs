/*
 * Compares a tender file with a bid file in a WPF window. Once the window has loaded, the tender
 * XML is parsed into a list of tree entries and received as firstProject. The bid file is imported
 * next, and then a comparison routine runs, chosen by the level of the tender file's extension.
 * ReloadData and ImportXmlFile2 look up that level the same way, so both pick the same branch for
 * one file. ImportXmlFile2 may also set useAlternateFormat, which ReloadData reads afterward.
 * Per-unit checks then pair units by Dwgcbh before BuildInfoList runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using C1.WPF.FlexGrid;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using BeldeDor.WPF.ZaoJia.Common.Converters;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZTBFileViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// The view this model drives directly: the constructor subscribes to its events and
        /// configures its three grids, and ReloadData reads its m_strZbfile and m_strTbfile paths.
        /// </summary>
        public Views.frmCheckZTBFileView frmcheck;
        ObservableCollection<CheckTree> checkTreeItems;
        public ObservableCollection<CheckTree> ListCheckTree
        {
            get { return checkTreeItems; }
            set
            {
                checkTreeItems = value;
                OnPropertyChanged("ListCheckTree");
            }
        }

        CheckTree selectedTreeItem = null;
        public CheckTree SelTreeItem
        {
            get { return selectedTreeItem; }
            set { selectedTreeItem = value; OnPropertyChanged("SelTreeItem"); }
        }

        ObservableCollection<InspectionItem2> jcxmItems;
        public ObservableCollection<InspectionItem2> ListJcxm
        {
            get { return jcxmItems; }
            set
            {
                jcxmItems = value;
                OnPropertyChanged("ListJcxm");
            }
        }
        InspectionItem2 selectedJcxm = null;
        public InspectionItem2 SelectedJcxm
        {
            get { return selectedJcxm; }
            set { selectedJcxm = value; OnPropertyChanged("SelJcxm"); }
        }

        /// <summary>
        /// The setter raises no property change, so replacing this list does not refresh bindings,
        /// unlike the ObservableCollection properties around it.
        /// </summary>
        List<InspectionItem2> allJcxmList;
        public List<InspectionItem2> ListAllJcxm
        {
            get { return allJcxmList; }
            set { allJcxmList = value; }
        }
        ObservableCollection<InspectionItem2> ztbInfoItems;
        public ObservableCollection<InspectionItem2> ListZtbInfo
        {
            get { return ztbInfoItems; }
            set { ztbInfoItems = value; OnPropertyChanged("ListZtbInfo"); }
        }

        List<InspectionItem2> allZtbInfoList;
        public List<InspectionItem2> ListAllZtbInfo
        {
            get { return allZtbInfoList; }
            set { allZtbInfoList = value; }
        }
        //文件数据
        public List<CostItem3> listqdall;
        public List<RcjRecord> listRcjhzall;
        /// <summary>
        /// Set to true only by ImportXmlFile2, when a level 3 or 4 tender file has no
        /// Global_Item_GCZR root. ReloadData then runs CompareFileHeaders instead of CompareFiles.
        /// Only the constructor sets it back to false.
        /// </summary>
        private bool useAlternateFormat = false;
        /// <summary>
        /// Holds the project received from the tender file. ReloadData matches each currentProject
        /// unit against it by Dwgcbh.
        /// </summary>
        private XmProject_Data firstProject = null;
        private XmProject_Data currentProject = null;
        /// <summary>
        /// Filled at the start of each ReloadData, before either import, because ImportXmlFile2
        /// needs it to find the file's level.
        /// </summary>
        List<ZtbFilter> ztbFilters = null;

        ListCollectionView jcxmView;
        public ListCollectionView ListJcxmView
        {
            get
            {
                return jcxmView;
            }

            set
            {
                // Assigning the same view again raises no change notification.
                if (jcxmView != value)
                {
                    jcxmView = value;
                    OnPropertyChanged("ListJcxmView");
                }
            }
        }
        /// <summary>
        /// Starts Hidden, so the result area stays out of sight until something sets it.
        /// </summary>
        Visibility resultVisibility = Visibility.Hidden;

        public Visibility ResultVisibility
        {
            get { return resultVisibility; }
            // Raises a change for "ResultVisibility", so bindings to
            // ResultVisibility are notified by this setter.
            set { resultVisibility = value; OnPropertyChanged("ResultVisibility"); }
        }
        decimal ExpectedTotal = 0;
        /// <summary>
        /// Only wires events and prepares grids and empty lists. File data is read later, in
        /// OnLoaded, once the view's controls exist.
        /// </summary>
        public frmCheckZTBFileViewModel(Views.frmCheckZTBFileView _frmcheck)
        {
            useAlternateFormat = false;
            firstProject = null;
            currentProject = null;
            ztbFilters = null;
            ExpectedTotal = 0;
            this.frmcheck = _frmcheck;
            BuildCheckTree();
            ListAllJcxm = new List<InspectionItem2>();
            ListJcxm = new ObservableCollection<InspectionItem2>();

            ListAllZtbInfo = new List<InspectionItem2>();
            ListZtbInfo = new ObservableCollection<InspectionItem2>();

            listqdall = new List<CostItem3>();
            listRcjhzall = new List<RcjRecord>();

            // 关闭窗体
            this.frmcheck.Closed += OnClosed;

            this.frmcheck.Loaded += OnLoaded;

            this.frmcheck.fgJcxm.SelectionChanged += OnGridSelectionChanged;
            // SelTreeItem is assigned before TreeSelectedItemChanged runs, so that handler sees
            // the new item. The cast gives null when the selected row is not a CheckTree.
            this.frmcheck.fgTree.SelectionChanged += (s, e) => { SelTreeItem = frmcheck.fgTree.SelectedItem as CheckTree; TreeSelectedItemChanged(); };


            this.frmcheck.Unloaded += GcFuctionHelper.Window_Unloaded;

            // All three grids get cell-range selection. Only fgJcxm and fgZtbInfo also show all
            // headers and use ShowNumCellFactory, and only fgJcxm gets a group-header converter.
            frmcheck.fgTree.SetFgDefault(SelectionMode.CellRange);
            frmcheck.fgJcxm.SetFgDefault(SelectionMode.CellRange);
            frmcheck.fgZtbInfo.SetFgDefault(SelectionMode.CellRange);

            frmcheck.fgJcxm.HeadersVisibility = HeadersVisibility.All;
            frmcheck.fgJcxm.CellFactory = new ShowNumCellFactory();
            frmcheck.fgJcxm.GroupHeaderConverter = new GroupHeaderConverter();

            frmcheck.fgZtbInfo.HeadersVisibility = HeadersVisibility.All;
            frmcheck.fgZtbInfo.CellFactory = new ShowNumCellFactory();
        }

        private void OnGridSelectionChanged(object sender, CellRangeEventArgs e)
        {
            // Re-fits the height of the row the selection moved to, passing 10 as the extra space,
            // so the full content of the current row shows.
            frmcheck.fgJcxm.AutoSizeRow(e.Row, 10d);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ReloadData();
        }

        private void OnClosed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds everything from the two file paths on the view: it clears old data, imports the
        /// tender file and then the bid file, runs the comparison for the file's level, checks each
        /// unit and builds the info list. The order matters because each step reads state left by
        /// the earlier ones.
        /// </summary>
        private void ReloadData()
        {
            //第一次窗体获取数据并显示错误信息
            ListAllJcxm.Clear();
            ListJcxm.Clear();

            listqdall.Clear();
            listRcjhzall.Clear();

            firstProject = null;
            currentProject = null;

            // Must come before ImportXmlFile2, which looks up the tender file's extension in this
            // list.
            ztbFilters = GcFuctionHelper.GetZtbFilters();

            string strzbfile = frmcheck.m_strZbfile;
            // Parses the tender file first, so firstProject and useAlternateFormat are set before
            // the comparison below reads them.
            ImportXmlFile2(strzbfile);

            string strtbfile = frmcheck.m_strTbfile;
            ImportXmlFile(strtbfile);
            // Closes the waiting splash once both imports have finished and before the comparisons
            // run.
            WaitingDlg.ExitSplasher();
            // The extension keeps its dot and is lowercased, for example "C:\a\b.XML" becomes
            // ".xml". ZbFilter values must therefore be stored in that form to match.
            var strExten = Path.GetExtension(strzbfile).ToLower();
            // Uses the same lookup as ImportXmlFile2. An extension that matches no filter leaves
            // nothing to read Level from.
            var ztbtype = ztbFilters.FirstOrDefault(s => s.ZbFilter == strExten).Level;
            if (ztbtype == 1)
            {
                CompareCheckFiles();
            }
            else if (ztbtype == 3 || ztbtype == 4)
            {
                if (useAlternateFormat)
                {
                    CompareFileHeaders();
                }
                else
                {
                    CompareFiles();
                }
            }
            else if (ztbtype == 5)
            {
                CompareXmlFiles2();
            }
            else if (ztbtype == 2)
            {
                CompareXmlFiles();
            }
            // currentProject is set to null at the top of this method, so it must be assigned by
            // the import calls above before this loop reads it. Only units whose xmtype is 2 are
            // checked.
            foreach (var item in currentProject.gGcList.Where(s => s.xmtype == 2).ToList())
            {
                // gc is null when the tender project has no unit with the same Dwgcbh, and
                // CheckGcData receives that null.
                var gc = firstProject.gGcList.FirstOrDefault(s => s.Dwgcbh == item.Dwgcbh);
                CheckGcData(gc, item);
            }

            BuildInfoList();
        }

        //解析招标文件
        private void ImportXmlFile2(String filePath)
        {
            // Parses the tender file into a flat list of tree entries, each a single-item entry
            // (Lb 2) or a unit-project entry (Lb 3), kept in document order. The list is then
            // passed to the receiving method that matches the file's format, which returns
            // firstProject.
            List<ZaoJia_Property_Xz> listgc = new List<ZaoJia_Property_Xz>();
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the file are not fetched
            // while it loads.
            doc.XmlResolver = null;
            doc.Load(filePath);
            XmlNode root = null;
            XmlNode ChildNode = null;
            XmlNode ChildNode2 = null;
            //单项工程编号
            string dbdwgcbh = string.Empty;
            //单项工程名称
            string dbdwgcmc = string.Empty;
            var strExten = Path.GetExtension(filePath).ToLower();
            var ztbtype = ztbFilters.FirstOrDefault(s => s.ZbFilter == strExten).Level;
            if (ztbtype == 1)
            {
                root = doc.SelectSingleNode("WASDocument");
                // Index i runs from 1 to Count and reads Item(i - 1), so every child node is
                // visited once, in order.
                for (int i = 1; i <= root.ChildNodes.Count; i++)
                {
                    ChildNode = root.ChildNodes.Item(i - 1);
                    if (ChildNode.Name == "Global_Item")
                    {
                        // A Global_Item node must carry both BidSection and Name attributes. A
                        // missing one leaves Attributes[...] null, and .Value then throws.
                        dbdwgcbh = ChildNode.Attributes["BidSection"].Value;
                        dbdwgcmc = ChildNode.Attributes["Name"].Value;
                        var gcinfo = newProp(dbdwgcmc, dbdwgcbh, filePath, filePath, 2);
                        listgc.Add(gcinfo);
                    }
                    // Only Unit_Projects children of Item_ListCategory become unit-project
                    // entries. Other child names are skipped.
                    if (ChildNode.Name == "Item_ListCategory")
                    {
                        for (int j = 1; j <= ChildNode.ChildNodes.Count; j++)
                        {
                            ChildNode2 = ChildNode.ChildNodes.Item(j - 1);
                            if (ChildNode2.Name == "Unit_Projects")
                            {
                                var dbbh = ChildNode2.Attributes["ID"].Value;
                                var dbmc = ChildNode2.Attributes["Name"].Value;
                                var gcinfo = newProp(dbmc, dbbh, filePath, filePath, 3);
                                listgc.Add(gcinfo);
                            }
                        }
                    }
                }

                // Each import gets a fresh GUID file name under Entitys with the configured
                // project extension, so repeated reloads never write to the same temporary file.
                string te = DirHelper.RootDir + "Entitys\\" + Guid.NewGuid().ToString() + "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                firstProject = frmJieShouZhBWJWShViewModel.JieShouZbFile(te, listgc, "单项工程", false);
            }
            else if (ztbtype == 3 || ztbtype == 4)
            {
                root = doc.SelectSingleNode("Global_Item_GCZR");

                // A missing Global_Item_GCZR root switches this level 3/4 file to the
                // document/engineTree layout. The flag also steers the comparison in ReloadData.
                if (root == null)
                {
                    useAlternateFormat = true;
                }
                if (useAlternateFormat)
                {
                    // In this layout only engOptionRefs children become entries, all as unit
                    // projects (Lb 3), and no single-item entry is added.
                    root = doc.SelectSingleNode("document/engineTree");
                    dbdwgcbh = root.Attributes.GetNamedItem("id").Value;
                    for (int i = 1; i <= root.ChildNodes.Count; i++)
                    {
                        ChildNode = root.ChildNodes.Item(i - 1);
                        if (ChildNode.Name == "engOptionRefs")
                        {
                            var gcinfo = newProp(ChildNode.Attributes.GetNamedItem("id").Value,
                                ChildNode.Attributes.GetNamedItem("name").Value, filePath, filePath, 3);
                            listgc.Add(gcinfo);
                        }
                    }

                    string te = DirHelper.RootDir + "Entitys\\" + Guid.NewGuid().ToString() + "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                    firstProject = frmJieShouZhBWJWShViewModel.JieShouWJZbFile(te, listgc, "单项工程", false);
                }
                else
                {
                    root = doc.SelectSingleNode("Global_Item_GCZR");
                    dbdwgcmc = root.Attributes.GetNamedItem("name").Value;
                    dbdwgcbh = root.Attributes.GetNamedItem("code").Value;
                    // Each children node adds a single-item entry, followed right away by its own
                    // units, so the flat list keeps each parent ahead of its units.
                    for (int i = 1; i <= root.ChildNodes.Count; i++)
                    {
                        ChildNode = root.ChildNodes.Item(i - 1);
                        if (ChildNode.Name == "children")
                        {
                            var gcinfo = newProp(ChildNode.Attributes.GetNamedItem("code").Value,
                                ChildNode.Attributes.GetNamedItem("name").Value, filePath, filePath, 2);
                            listgc.Add(gcinfo);
                            // Every child of a children node is taken as a unit without checking
                            // its name, so each must carry code and name attributes, or
                            // GetNamedItem returns null and .Value throws.
                            for (int j = 1; j <= ChildNode.ChildNodes.Count; j++)
                            {
                                ChildNode2 = ChildNode.ChildNodes.Item(j - 1);
                                var gcinfo2 = newProp(ChildNode2.Attributes.GetNamedItem("code").Value,
                                ChildNode2.Attributes.GetNamedItem("name").Value, filePath, filePath, 3);
                                listgc.Add(gcinfo2);
                            }
                        }
                    }
                    string te = DirHelper.RootDir + "Entitys\\" + Guid.NewGuid().ToString() + "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                    firstProject = frmJieShouZhBWJWShViewModel.JieShouHFZbFile(te, listgc, "单项工程", false);
                }
            }
            else if (ztbtype == 5)
            {
                // Same parent-then-units walk as the Global_Item_GCZR layout, but rooted at
                // engineTree and received by JieShouBB_Zb2023File.
                root = doc.SelectSingleNode("engineTree");
                dbdwgcmc = root.Attributes.GetNamedItem("name").Value;
                dbdwgcbh = root.Attributes.GetNamedItem("code").Value;
                for (int i = 1; i <= root.ChildNodes.Count; i++)
                {
                    ChildNode = root.ChildNodes.Item(i - 1);
                    if (ChildNode.Name == "children")
                    {
                        var gcinfo = newProp(ChildNode.Attributes.GetNamedItem("code").Value,
                            ChildNode.Attributes.GetNamedItem("name").Value, filePath, filePath, 2);
                        listgc.Add(gcinfo);
                        for (int j = 1; j <= ChildNode.ChildNodes.Count; j++)
                        {
                            ChildNode2 = ChildNode.ChildNodes.Item(j - 1);
                            var gcinfo2 = newProp(ChildNode2.Attributes.GetNamedItem("code").Value,
                            ChildNode2.Attributes.GetNamedItem("name").Value, filePath, filePath, 3);
                            listgc.Add(gcinfo2);
                        }
                    }
                }
                // Same temporary-path pattern as the other branches. Only the receiving method
                // differs for each format.
                string te = DirHelper.RootDir + "Entitys\\" + Guid.NewGuid().ToString() + "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                firstProject = frmJieShouZhBWJWShViewModel.JieShouBB_Zb2023File(te, listgc, "单项工程", false);
            }
            else if (ztbtype == 2)
            {
                // Level 2 repeats the Global_Item_GCZR walk used for levels 3 and 4 and hands the
                // list to JieShouXCZbFile instead.
                root = doc.SelectSingleNode("Global_Item_GCZR");
                dbdwgcmc = root.Attributes.GetNamedItem("name").Value;
                dbdwgcbh = root.Attributes.GetNamedItem("code").Value;
                for (int i = 1; i <= root.ChildNodes.Count; i++)
                {
                    ChildNode = root.ChildNodes.Item(i - 1);
                    if (ChildNode.Name == "children")
                    {
                        var gcinfo = newProp(ChildNode.Attributes.GetNamedItem("code").Value,
                            ChildNode.Attributes.GetNamedItem("name").Value, filePath, filePath, 2);
                        listgc.Add(gcinfo);
                        for (int j = 1; j <= ChildNode.ChildNodes.Count; j++)
                        {
                            ChildNode2 = ChildNode.ChildNodes.Item(j - 1);
                            var gcinfo2 = newProp(ChildNode2.Attributes.GetNamedItem("code").Value,
                            ChildNode2.Attributes.GetNamedItem("name").Value, filePath, filePath, 3);
                            listgc.Add(gcinfo2);
                        }
                    }
                }
                string te = DirHelper.RootDir + "Entitys\\" + Guid.NewGuid().ToString() + "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                firstProject = frmJieShouZhBWJWShViewModel.JieShouXCZbFile(te, listgc, "单项工程", false);
            }
        }

        /// <summary>
        /// Builds one tree entry for the import. filePath and tempFilePath both receive the same
        /// source path in every call shown. lb becomes Lb: 2 for single-item nodes and 3 for unit projects.
        /// </summary>
        private ZaoJia_Property_Xz newProp(string code, string name, string filePath, string tempFilePath, int lb)
        {
            ZaoJia_Property_Xz tempgc = new ZaoJia_Property_Xz();
            // A fresh GUID for every entry keeps entries distinct even when two share the same
            // code and name.
            tempgc.StrGcGuid = System.Guid.NewGuid().ToString();
            tempgc.UnitProjectCode = code;
            tempgc.UnitProjectName = name;
            tempgc.ProjectName = name;
            tempgc.FilePath = filePath;
            tempgc.FileTempPath = tempFilePath;
            // The level goes into a new ZaoJia_Property attached to the entry, not onto the entry
            // itself.
            var gcsx = new ZaoJia_Property();
            gcsx.Lb = lb;
            tempgc.ZaoJiaProperty = gcsx;
            return tempgc;
        }
    }
}
