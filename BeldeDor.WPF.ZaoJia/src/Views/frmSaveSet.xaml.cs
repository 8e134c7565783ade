/*
 * Lets the user save a packaged backup of local data to a .wjzz archive, or restore selected parts
 * from one. When saving, a temporary folder is filled with the settings file, the project-info
 * database, a nested zip of the Reports folder, an XML export of marked quota data, and a
 * config.ini holding the current title and version. That folder is then zipped and copied to the
 * chosen path. Extracting reverses this: it unzips the package and refuses it unless the title
 * matches and the packaged version is not newer. It then imports only the parts whose checkboxes
 * are ticked.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmSaveSet: RibbonWindow,IDisposable
    {

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public frmSaveSet()
        {
            // The button fields exist only after InitializeComponent has loaded the XAML, so the
            // handlers must be attached after it.
            InitializeComponent();
            btnSave.Click += new RoutedEventHandler(btnSave_Click);
            btnTiqu.Click += new RoutedEventHandler(btnTiqu_Click);
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
        }
        #endregion

        #region btnCancel_Click
        /// <summary>
        /// btnCancel_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender,  RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region btnTiqu_Click
        /// <summary>
        /// btnTiqu_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTiqu_Click(object sender,  RoutedEventArgs e)
        {
            ExtractDataPackage();
        }
        #endregion

        #region btnSave_Click
        /// <summary>
        /// btnSave_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveDataPackage();
        }
        #endregion

        #region 保存数据
        /// <summary>
        /// 保存数据至压缩包文件
        /// </summary>
        private void SaveDataPackage()
        {
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.FileName = "数据包";
            sfd.Filter = "压缩包(*.wjzz)|*.wjzz;";
            sfd.RestoreDirectory = true;
            // Cancelling the dialog or ending up with an empty name leaves without creating any
            // temporary files.
            if (sfd.ShowDialog() != true || sfd.FileName == "")
            { 
                return; 
            }
            string filepath = sfd.FileName;
            try
            {
                // A fresh GUID folder under Tmp keeps each save's staging files apart from other
                // runs.
                string basedir_tmp = DirHelper.RootDir + @"Tmp\" + Guid.NewGuid().ToString();
                Directory.CreateDirectory(basedir_tmp);
                //更新备注
                DllAPIHelp.WritePrivateProfileString("SysSet", "UserPath", GlobalZaoJia.gSet.Version.Title, basedir_tmp + @"\config.ini");
                DllAPIHelp.WritePrivateProfileString("SysSet", "Version", GlobalZaoJia.gSet.Version.Version, basedir_tmp + @"\config.ini");
                // The settings file is stored as UserDef.config; extraction passes that name to
                // GetConfigUserDef.
                File.Copy(DirHelper.DataDir + @"Config\UserDef.xml", basedir_tmp + @"\UserDef.config", true);
                // The project-info database is stored under the name 版本号.ini, and extraction opens
                // that name with GcxxData.
                File.Copy(DirHelper.GongYongDir + "Gcxx.db", basedir_tmp + "\\版本号.ini", true);
                //保存定额数据
                SavePersonalCustomReports(basedir_tmp + @"\DeData.xml");
                Helper32 helper32 = new Helper32();
                SharpZipHelper shareHelper = new SharpZipHelper();
                string szipFileName = DirHelper.RootDir + @"Tmp\" + Guid.NewGuid().ToString() + ".wjszip";
                // The whole Reports folder goes into its own archive first, because only the
                // top-level files of the staging folder are added to the outer zip below.
                shareHelper.ZipFolder(szipFileName, DirHelper.DataDir + @"Reports");
                File.Copy(szipFileName, basedir_tmp + @"\U_szip.whz", true);
                // 压缩多个文件             
                List<string> Filelist = new List<string>();
                // Directory.GetFiles without a search option returns top-level files only, so the
                // staging folder must stay flat.
                foreach (var item in Directory.GetFiles(basedir_tmp))
                {
                    Filelist.Add(item);
                }
                string zipFileName = DirHelper.RootDir + @"Tmp\" + Guid.NewGuid().ToString() + ".wjszip";
                // A failed zip returns without any message and without touching the chosen target
                // file.
                if (!helper32.ZipFileXceed_List(zipFileName, Filelist))
                {
                    return;
                }
                // The finished archive overwrites any existing file at the chosen path.
                File.Copy(zipFileName, filepath, true);
                MessageBox.Show("压缩完毕！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show("压缩文件时出错：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        /// <summary>
        /// 将定额数据转换成xml
        /// </summary>
        private bool SavePersonalCustomReports(string _path)
        {
            // Builds root/gts and root/rcjs, and tags every child with its DekID so ImportCustomDe
            // can regroup the rows per quota list. Any exception shows its message and returns
            // false before anything is written.
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(declaration);
                //创建根元素
                XmlElement rootEle = doc.CreateElement("root");
                //倒入根元素
                doc.AppendChild(rootEle);
                //标准和标准指标根节点
                XmlElement gtNode = doc.CreateElement("gts");
                rootEle.AppendChild(gtNode);
                //标准和标准人材机根节点
                XmlElement rcjNode = doc.CreateElement("rcjs");
                rootEle.AppendChild(rcjNode);
                foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList)
                {
                    // Only lists with Isxz set are exported. For example, two marked lists with 3
                    // and 0 unit-price rows yield three gt elements.
                    if (!item.Isxz)//非价格表不备份
                    {
                        continue;
                    }
                    //标准和工程指标节点                
                    List<DwgjRecord> listdwgj = DbEntrance.getInstance().GetDataFromSql<DwgjRecord>(item.DekId, @"SELECT * FROM zaojia_de_dwgj WHERE DEKID = ?DEKID ORDER BY SORTNO ASC ").ToList();
                    // Rows come back in SORTNO order, so the file keeps that order and the import
                    // replays it.
                    if (listdwgj.Any())
                    {
                        foreach (var itemdwgj in listdwgj)
                        {
                            XmlElement gtEle = doc.CreateElement("gt");
                            gtNode.AppendChild(gtEle);
                            gtEle.SetAttribute("DekID", item.DekId);
                            gtEle.SetAttribute("DeID", itemdwgj.DeID.ToString());
                            gtEle.SetAttribute("Debh", itemdwgj.Debh);
                            gtEle.SetAttribute("Gznr", itemdwgj.Gznr);
                        }
                    }
                    //标准和工程人材机节点                
                    List<DeRcjDetail> listrcj = DbEntrance.getInstance().GetDataFromSql<DeRcjDetail>(item.DekId, @"SELECT * FROM zaojia_de_rcjmx WHERE DEKID = ?DEKID ORDER BY SORTNO ASC").ToList();
                    // Each material row keeps code, name, unit and price; the import maps them
                    // back to Debh, Demc, Dw and DeDj.
                    if (listrcj.Any())
                    {
                        foreach (var itemrcj in listrcj)
                        {
                            XmlElement rcEle = doc.CreateElement("rc");
                            rcjNode.AppendChild(rcEle);
                            rcEle.SetAttribute("DekID", item.DekId);
                            rcEle.SetAttribute("Bm", itemrcj.Bm);
                            rcEle.SetAttribute("Mc", itemrcj.Mc);
                            rcEle.SetAttribute("Dw", itemrcj.Dw);
                            rcEle.SetAttribute("Dj", itemrcj.Dj.ToString());
                        }
                    }
                }
                // The document is written only after every list has been queried, so a failed
                // query leaves no partial file.
                doc.Save(_path);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        #endregion

        #region 提取数据
        /// <summary>
        /// 解压
        /// </summary>
        private void ExtractDataPackage()
        {              
            var ofd = new Microsoft.Win32.OpenFileDialog();
            // FileName starts empty and the ShowDialog result is ignored, so an empty FileName is
            // what detects a cancelled dialog.
            ofd.FileName = "";
            ofd.Filter = "压缩包(*.wjzz)|*.wjzz;";
            ofd.Multiselect = false;
            ofd.RestoreDirectory = true;
            ofd.ShowDialog();
            if (ofd.FileName == "")
                return;
            string tmppath = DirHelper.RootDir + @"Tmp\" + Guid.NewGuid().ToString();
            Helper32 helper32 = new Helper32();
            // Each extraction unpacks into its own GUID folder under Tmp.
            helper32.UnZipFile(ofd.FileName, "", "", tmppath, false);
            // An archive without config.ini is not treated as a package, and the method returns
            // without a message.
            if (!File.Exists(tmppath + @"\config.ini"))
                return;
            if (File.Exists(tmppath + @"\U_szip.whz"))
            {
                SharpZipHelper shareHelper = new SharpZipHelper();
                // The nested report archive is unpacked into the same temporary folder, where
                // ImportCustomReports looks for a reports subfolder.
                shareHelper.UnZipFolder(tmppath + @"\U_szip.whz", tmppath);
            }
            #region 版本信息
            string sValue = string.Empty;
            // The 255-character buffer is reused for both INI reads, and each read's result is
            // copied into sValue right away.
            StringBuilder sResult = new StringBuilder(255);
            string s_UserPath = string.Empty;//备份时单位名称
            string s_Version = string.Empty;//备份时系统版本
            //比较标题是否相同
            DllAPIHelp.GetPrivateProfileString("SysSet", "UserPath", "", sResult, 255, tmppath + @"\config.ini");
            sValue = sResult.ToString();
            if (!string.IsNullOrEmpty(sValue))
            {
                s_UserPath = sValue;
            }
            DllAPIHelp.GetPrivateProfileString("SysSet", "Version", "", sResult, 255, tmppath + @"\config.ini");
            sValue = sResult.ToString();
            if (!string.IsNullOrEmpty(sValue))
            {
                s_Version = sValue;
            }
            // The title must match exactly. A missing UserPath key leaves s_UserPath empty, which
            // matches only an empty current title.
            if (s_UserPath != GlobalZaoJia.gSet.Version.Title)
            {
                //不允许复制数据不通用
                MessageBox.Show("单位:" + s_UserPath + " 数据包无法通用！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            else if (string.CompareOrdinal(s_Version.Replace(".", ""), GlobalZaoJia.gSet.Version.Version.Replace(".", "")) > 0)//数据备份版本大于当前版本不可覆盖
            {
                MessageBox.Show("数据备份版本大于当前版本，不可覆盖！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            #endregion
            //配置文件复制
            if (chkSysSet.IsChecked == true)
            {
                // The packaged settings are loaded into the Settings instance first and then
                // saved, so the loaded values are what gets persisted.
                GetConfigUserDef(tmppath + @"\UserDef.config");
                SaveConfigUserDef();
            }
            //工程信息
            if (this.chkGcxx.IsChecked == true)
            {
                // Records are read from the packaged database copy and passed to a second GcxxData
                // instance through AddAllGcxx.
                GcxxData data = new GcxxData(tmppath + "\\版本号.ini");
                List<XtSet_Gcxx> gs = data.GetGcxx();
                GcxxData d = new GcxxData("");
                d.AddAllGcxx(gs.ToObservableCollection());
            }
            //定额文件导入
            if (chkDeclmc.IsChecked == true)
            {
                ImportCustomDe(tmppath + @"\DeData.xml");
            }
            //自定义报表
            if (chkZdybb.IsChecked == true)
            {
                ImportCustomReports(tmppath + @"\reports");
            }
            MessageBox.Show("解压完毕！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
        /// <summary>
        /// 导入自编定额文件
        /// </summary>
        /// <param name="path"></param>
        private void ImportCustomDe(string path)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the imported file are not
            // fetched.
            doc.XmlResolver = null;
            doc.Load(path);
            XmlNode root = null;
            string DekID = string.Empty;//标准指标ID
            string Debh = string.Empty;//指标编号
            string Korln = string.Empty;//工程量
            //标准和标准指标
            List<DwgjRecord> dew = new List<DwgjRecord>();//计算后
            root = doc.SelectSingleNode("root/gts");
            if (root != null)
            {
                // Each gt child is visited in document order. Every gt must carry DekID, Gznr and
                // Debh, because a missing attribute makes .Value throw.
                for (int i = 1; i <= root.ChildNodes.Count; i++)
                {
                    XmlNode node = root.ChildNodes.Item(i - 1);
                    string _DekID = node.Attributes.GetNamedItem("DekID").Value;
                    // The stored name combines the content with the code in 【】. For example, Gznr
                    // "挖土" and Debh "A1" become "挖土【A1】".
                    dew.Add(new DwgjRecord
                    {
                        DekID = _DekID,
                        Demc = node.Attributes.GetNamedItem("Gznr").Value + "【" + node.Attributes.GetNamedItem("Debh").Value + "】",
                    });
                }
                // Non-empty DekIDs are deduplicated, so each quota list gets one
                // SetSqlExecute_Trans call carrying all of its names in file order. Rows with an
                // empty DekID are dropped.
                foreach (var item in dew.Where(h => !string.IsNullOrEmpty(h.DekID)).Select(h => h.DekID).Distinct())
                {
                    //插入慢目
                    DbEntrance.getInstance().SetSqlExecute_Trans(item, dew.Where(h => h.DekID == item).Select(h => h.Demc).ToList());
                }
            }
            //标准和标准人材机
            dew.Clear();
            root = doc.SelectSingleNode("root/rcjs");
            if (root != null)
            {
                // Each rc element must carry DekID, Bm, Mc, Dw and Dj, and the Dj text is
                // converted to a decimal by StringToDecimal.
                for (int i = 1; i <= root.ChildNodes.Count; i++)
                {
                    XmlNode node = root.ChildNodes.Item(i - 1);
                    string _DekID = node.Attributes.GetNamedItem("DekID").Value;
                    dew.Add(new DwgjRecord
                    {
                        DekID = _DekID,
                        Debh = node.Attributes.GetNamedItem("Bm").Value,
                        Demc = node.Attributes.GetNamedItem("Mc").Value,
                        Dw = node.Attributes.GetNamedItem("Dw").Value,
                        DeDj = node.Attributes.GetNamedItem("Dj").Value.StringToDecimal(),
                    });
                }
                // Material rows are grouped by non-empty DekID as above, but are inserted one row
                // at a time with InsertMyCl_MemoryClMc.
                foreach (var item in dew.Where(h => !string.IsNullOrEmpty(h.DekID)).Select(h => h.DekID).Distinct())
                {
                    //插入慢目
                    foreach (var h in dew.Where(h => h.DekID == item))
                    {
                        DbEntrance.getInstance().InsertMyCl_MemoryClMc(h.Debh, h.Demc, "", h.Dw, h.DeDj, item, "");
                    }
                }
            }
        }
        /// <summary>
        /// 导入自定义报表
        /// </summary>
        private void ImportCustomReports(string path)
        {
            // A package without the reports folder leaves the local report list unchanged.
            if (!Directory.Exists(path))
            {
                return;
            }
            // The local Reports.xml is the document being merged into, and the packaged copy is
            // only read.
            string local_xml = Path.Combine(DirHelper.DataDir, @"Reports\Reports.xml");
            string tmp_xml = Path.Combine(path, "Reports.xml");
            XmlHelper xmlHelper = new XmlHelper(local_xml, false);
            XmlHelper xmlHelper_tmp = new XmlHelper(tmp_xml, false);
            //获取我的报表
            XmlElement tmp_node_custom = xmlHelper_tmp.GetNode("Reports/Tabs") as XmlElement;
            XmlElement local_node_custom = xmlHelper.GetNode("Reports/Tabs") as XmlElement;
            foreach (XmlNode node in tmp_node_custom.ChildNodes)
            {
                if (node.Name != "Tab")
                {
                    continue;
                }
                XmlElement tabNode = node as XmlElement;
                // Only tabs whose Category is exactly "自定义报表" are merged.
                if (tabNode.GetAttribute("Category") != "自定义报表")//只处理自定义报表
                    continue;
                foreach (XmlNode namenode in tabNode.SelectNodes("Files/File"))
                {
                    // A report is added only when the local file already has a tab with the same
                    // Header and no File with the same Name. New tabs are never created and
                    // existing reports are never replaced.
                    XmlElement local_tabNode = xmlHelper.GetNode("Reports/Tabs/Tab[@Header='" + tabNode.GetAttribute("Header") + "']") as XmlElement;
                    XmlElement local_nameNode = xmlHelper.GetNode("Reports/Tabs/Tab[@Header='" + tabNode.GetAttribute("Header") + "']/Files/File[@Name='" + namenode.Attributes["Name"].Value + "']") as XmlElement;
                    if (local_nameNode == null && local_tabNode != null)
                    {
                        if (local_node_custom != null && namenode != null)
                        {
                            string sourcePath = Path.Combine(path, namenode.Attributes["Name"].Value);
                            string reportsDir = Path.GetFullPath(DirHelper.DataDir + @"Reports" + @"\");
                            string destpath = Path.GetFullPath(DirHelper.DataDir + @"Reports" + @"\" + namenode.Attributes["Name"].Value);
                            // The destination path is fully resolved and must lie strictly inside
                            // the Reports folder. For example, a Name of "..\x.rpt" resolves
                            // outside it and is skipped, and an empty Name resolves to the folder
                            // itself and is also skipped.
                            if (!destpath.StartsWith(reportsDir, StringComparison.OrdinalIgnoreCase) || destpath.Length == reportsDir.Length)
                            {
                                continue;
                            }
                            // The report file is copied before its entry is added, and an existing
                            // file of the same name is overwritten.
                            File.Copy(sourcePath, destpath, true);
                            // ImportNode is needed because the node belongs to the packaged
                            // document. The copy goes under the tab's Files element, or under the
                            // tab itself when Files is missing.
                            XmlNode node1 = local_tabNode.OwnerDocument.ImportNode(namenode, true);
                            (local_tabNode.SelectSingleNode("Files") ?? local_tabNode).AppendChild(node1);
                        }

                    }
                }
            }
            // The local file is saved once after all tabs have been processed, so earlier
            // additions are lost if an exception occurs partway through.
            xmlHelper.save(false);
            xmlHelper = null;
        }
        #endregion

        #region 配置文件
        /// <summary>
        /// 获取配置文件
        /// </summary>
        public void GetConfigUserDef(string FilePath = "")
        {
            // The call is passed on to the Settings singleton, and ExtractDataPackage supplies the
            // packaged UserDef.config path here.
            Settings.getInstance().GetConfigUserDef(FilePath);
        }
        /// <summary>
        /// 保存配置文件
        /// </summary>
        public bool SaveConfigUserDef()
        {
            // This returns whatever Settings reports for the save and is called right after
            // GetConfigUserDef during a restore.
            return Settings.getInstance().SaveConfigUserDef();
        }
        #endregion
        public void Dispose()
        {
        }
    }
}
