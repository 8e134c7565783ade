/*
 * Upgrade steps 949 to 952 migrate the program's XML data files, the shared qZaoJia.fdb SQLite
 * database and each new project's SQLite database. Each step runs inside its own try block and
 * returns an empty string on success or a message on failure. A step sets
 * GlobalZaoJia.gSet.Version.SysUpdateVersion and calls Settings.SaveVersionInfo only as its last
 * action. A failing step therefore leaves the recorded version where it was, but any file or
 * database it already changed stays changed. Project databases are found through the DeList
 * entries whose DeCreateType is 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using System.IO;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public partial class XiTongShengJi
    {
        /// <summary>
        /// 6.8.7(949版本)
        /// </summary>
        /// <returns></returns>
        private string MergeXmlSettings()
        {
            // Any exception from the steps below lands in the catch block. Once the earlier save
            // has run, the changes made before the failure remain on disk, while the version
            // number is not advanced.
            try
            {
                string sPath = Path.Combine(DirHelper.DataDir, "dataver.xml");
                // dataver.xml receives the data and de.xml supplies it. If either GetNode call
                // finds nothing, the "as" cast yields null and the next member access throws,
                // which ends the step in the catch block.
                XmlHelper xmlHelper = new XmlHelper(sPath, false);
                string deFilePath = Path.Combine(DirHelper.DataDir, "de.xml");
                XmlHelper deXmlHelper = new XmlHelper(deFilePath, false);

                #region 的费率
                XmlElement node = xmlHelper.GetNode("/datas/dearfldatalist") as XmlElement;
                XmlElement nodenew = deXmlHelper.GetNode("/ZaoJiaXmlDatas/zjData") as XmlElement;

                XmlNodeList nodeList = nodenew.SelectNodes("ZjRsBhDatas");
                foreach (XmlNode xmlNode in nodeList)
                {
                    // A node belonging to another XmlDocument cannot be appended directly.
                    // ImportNode with deep set to true copies the element and its whole subtree
                    // into dataver.xml's document first. This region appends every ZjRsBhDatas
                    // element with no duplicate check.
                    XmlNode newNode = node.OwnerDocument.ImportNode(xmlNode, true);
                    node.AppendChild(newNode);
                }
                #endregion

                #region 道路区分地方取费
                node = xmlHelper.GetNode("/datas/dearfldatalist") as XmlElement;
                nodenew = deXmlHelper.GetNode("/ZaoJiaXmlDatas/zjData") as XmlElement;

                nodeList = nodenew.SelectNodes("ZjRsBhDatas");
                foreach (XmlNode xmlNode in nodeList)
                {
                    XmlNode newNode = node.OwnerDocument.ImportNode(xmlNode, true);
                    // An element is skipped when the target already holds one with the same
                    // OuterXml. This is a text comparison, so a different attribute order or
                    // different whitespace counts as a different element and gets appended.
                    if (node.SelectNodes("ZjRsBhDatas").Cast<XmlNode>().Any(n => n.OuterXml == newNode.OuterXml)) continue;
                    node.AppendChild(newNode);
                }
                #endregion

                #region 计费规则
                node = xmlHelper.GetNode("/datas/dearfldatalist") as XmlElement;
                nodeList = node.SelectNodes("ZjRsBhDatas");
                foreach (XmlElement xmlEle in nodeList)
                {
                    if (xmlEle.GetAttribute("CLMC") == "琛屼紞" && xmlEle.GetAttribute("RF10") == "20")
                    { 
                        // fl0 is recomputed only for entries with this CLMC and with RF10 equal to
                        // "20", and only when fl3 contains '*'.
                        string jfnr = xmlEle.GetAttribute("fl3");
                        if (jfnr.Contains("*"))
                        { 
                            // Division binds tighter than addition, so only the second '~' part is
                            // halved. If the parts convert to 10 and 4, fl0 becomes 10 + 4/2 = 12.
                            // An fl3 with '*' but no '~' gives a one-element Split, and the [1]
                            // index throws, aborting the step before the save.
                            xmlEle.SetAttribute("fl0", ((jfnr.Split('~')[0]).StringToDecimal() + (jfnr.Split('~')[1]).StringToDecimal()/2).ToString());                       
                        }
                    }

                    // This rename matches only entries whose RF10 is "新增". The renamed entries
                    // keep that RF10, so the "20" rule above does not apply to them.
                    if (xmlEle.GetAttribute("CLMC") == "闃插尪鍔" && xmlEle.GetAttribute("RF10") == "新增")
                    { 
                    xmlEle.SetAttribute("CLMC", "琛屼紞");
                    }
                }

                node = xmlHelper.GetNode("/datas/dearfldatalist") as XmlElement;
                nodeList = node.SelectNodes("ZjRsBhDatas");
                foreach (XmlElement xmlEle in nodeList)
                {
                    if (xmlEle.GetAttribute("CLMC") == "琛屼紞" && xmlEle.GetAttribute("RF10") == "20")
                    {
                        string jfnr = xmlEle.GetAttribute("fl3");
                        if (jfnr.Contains("*"))
                        {
                            xmlEle.SetAttribute("fl0", ((jfnr.Split('~')[0]).StringToDecimal() + (jfnr.Split('~')[1]).StringToDecimal() / 2).ToString());
                        }
                    }

                    if (xmlEle.GetAttribute("CLMC") == "闃插尪鍔" && xmlEle.GetAttribute("RF10") == "新增")
                    {
                        xmlEle.SetAttribute("CLMC", "琛屼紞");
                    }
                }


                // The merged XML is written first. The Settings call that follows runs only after
                // a successful save.
                xmlHelper.save(false);
                xmlHelper = null;
                Settings.getInstance().GetDEDataFLInfo();

                #endregion

                GlobalZaoJia.gSet.Version.SysUpdateVersion = 949;
                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception e)
            {
                // Failure is reported as a returned string, not a thrown exception. A non-empty
                // result is what marks this step as failed for the caller.
                string s = "系统升级至949出错:" + e.Message + "无需理会尝试进入下一步升级！";

                return s;
            }
        }

        /// <summary>
        /// 6.8.8(950版本)
        /// </summary>
        /// <returns></returns>
        private string UpgradeDatabasesTo950()
        {
            // The steps run in this order: add and fill ZaoJiaStr01 in each project database,
            // alter the shared database, stamp CX04.xml, recompute values in each project, and
            // then drop the ZaoJiaName tables in each project.
            try 
            {
                // 遍历所有的新建工程
                foreach (DeList deUserListNode in GlobalZaoJia.gSet.DeData.DeList.Where(M => M.DeCreateType == 0))
                {
                    // 新建工程 1.Excel 2.Office 备份工程 0.新建工程    3.我那是(我们导入的)定额统一同意修正
                    List<string> sqlList = new List<string>();
                    // A fresh helper is created for each project. Its connection string is set
                    // only after the file is found, and a missing database file is skipped with
                    // continue.
                    DBHelper dBHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (null != deUserListNode)
                    {
                        // 遍历指定目录下的新建工程
                        string dbPath = Path.Combine(DirHelper.DataDir, "usr\\" + deUserListNode.DeFilePath);
                        if (false == File.Exists(dbPath))
                        {
                            continue;
                        }
                        dBHelper.ConnectionString = "Data Source=" + dbPath;
                        dBHelper.OpenConn();
                        // 把临时的ZaoJiaStr01添加到 ZaoJiaData
                        sqlList.Add(@"ALTER TABLE ZaoJiaData ADD COLUMN ZaoJiaStr01 varchar(50)");
                        // 计算每个临时01
                        sqlList.Add(@"Update ZaoJiaData set ZaoJiaStr01 = ZaoJiaGS01");
                        // The ALTER and the UPDATE are passed together, and the UPDATE needs the
                        // new column. A database that already has ZaoJiaStr01 makes the ALTER
                        // fail, which ends the whole step in the catch block.
                        dBHelper.Execute_Trans_SQLite(sqlList);
                        dBHelper.CloseConn();
                    }
                }

                string sql = string.Empty;
                List<string> sqlz = new List<string>();
                DBHelper dBHelperz = new DBHelper("", DBHelper.ProviderType.SQLite);
                // This is the shared database in the usr folder, not a per-project one. All of its
                // schema changes and the fee-name update go to it in one list.
                string sqlzPath = Path.Combine(DirHelper.DataDir, "usr\\" + "qZaoJia.fdb");
                dBHelperz.ConnectionString = "Data Source=" + sqlzPath;
                dBHelperz.OpenConn();
                sqlz.Clear();
                sql = "ALTER TABLE De ADD COLUMN DeColor smallint";
                sqlz.Add(sql);
                sql = "CREATE TABLE ZjProject ( Code varchar(10), Name varchar(50), DeFileName varchar(50), Project01 varchar(20), Project02 varchar(20), Project03 varchar(20), Project04 varchar(20), Project05 varchar(20), BeiZhu01 varchar(50), BeiZhu02 varchar(50), BeiZhu03 varchar(500), pId int )";
                sqlz.Add(sql);
                sqlz.Add("CREATE TABLE ZaoJiaName_001 ( CLMC varchar(50), YSJMC varchar(50), bCustom int, iCreateType int, iShowOrder int, iBelongTo int)");
                sqlz.Add("CREATE TABLE ZaoJiaName_002 ( CLMC varchar(50), YSJMC varchar(50), bCustom int, iCreateType int, iShowOrder int, iBelongTo int)");
                sqlz.Add("CREATE TABLE ZaoJiaName_003 ( CLMC varchar(50), YSJMC varchar(50), bCustom int, iCreateType int, iShowOrder int, iBelongTo int)");
                sqlz.Add("CREATE TABLE ZaoJiaName_004 ( CLMC varchar(50), YSJMC varchar(50), bCustom int, iCreateType int, iShowOrder int, iBelongTo int)");
                sqlz.Add("CREATE TABLE ZaoJiaName_005 ( CLMC varchar(50), YSJMC varchar(50), bCustom int, iCreateType int, iShowOrder int, iBelongTo int)");
                sql = "Update fee set flname = '工程竞优礼金'where flname = '工程奖优礼金' ";
                sqlz.Add(sql);
                dBHelperz.Execute_Trans_SQLite(sqlz);
                dBHelperz.CloseConn();


                string xjpath = Path.Combine(DirHelper.DataDir, "CX04.xml");
                XmlHelper xmlHelper = new XmlHelper(xjpath, false);
                // When zjData is missing, the attribute is not set, yet the file is still saved
                // and the step goes on.
                XmlElement node = xmlHelper.GetNode("/ZaoJiaXmlDatas/zjData") as XmlElement;
                if (node != null)
                {
                    node.SetAttribute("rf10", "20151116");
                }

                node = xmlHelper.GetNode("/ZaoJiaXmlDatas/zjData") as XmlElement;
                if (node != null)
                {
                    node.SetAttribute("rf10", "20151116");
                }

                node = xmlHelper.GetNode("/ZaoJiaXmlDatas/zjData") as XmlElement;
                if (node != null)
                {
                    node.SetAttribute("rf10", "20151116");
                }

                node = xmlHelper.GetNode("/ZaoJiaXmlDatas/zjData") as XmlElement;
                if (node != null)
                {
                    node.SetAttribute("rf10", "20151116");
                }

                xmlHelper.save(false);
                xmlHelper = null;
                Settings.getInstance().GetJJCXDataInfo();

                // 遍历所有的新建工程
                foreach (DeList deUserListNode in GlobalZaoJia.gSet.DeData.DeList.Where(M => M.DeCreateType == 0))
                {
                    // 新建工程 1.Excel 2.Office 备份工程 0.新建工程    3.我那是(我们导入的)定额统一同意修正
                    List<string> sqlList = new List<string>();
                    DBHelper dBHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (null != deUserListNode)
                    {
                        // 遍历指定目录下的新建工程
                        string dbPath = Path.Combine(DirHelper.DataDir, "usr\\" + deUserListNode.DeFilePath);
                        if (false == File.Exists(dbPath))
                        {
                            continue;
                        }
                        dBHelper.ConnectionString = "Data Source=" + dbPath;
                        dBHelper.OpenConn();
                        // Rows using the 'func' calculation method are switched to 'struct'.
                        sqlList.Add(@"update fee set flcalcmeth = 'struct' where flcalcmeth = 'func' ");
                        // The nested REPLACE calls apply from the innermost outward, starting with
                        // '131'. For example, a val of "131+141" becomes "523+551". Rows whose
                        // calcmeth is 'fix' are left untouched.
                        sqlList.Add(@"update fee set val=REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(val,'131',523),'141',551),'142',555),'151',547),'152',560),'161',552),'162',557),'181',519),'182',527) where calcmeth<>'fix'");
                        // 换一种方式更新
                        string sqlLocal = @"1";
                        // This loop runs for i from 518 to 561, which adds 44 factors of the form
                        // POWER(FEEIi/100+1, ZaoJiaIColumnS). With FEEI518 = 5 and ZaoJiaIColumnS
                        // = 2, that factor is 1.05^2 = 1.1025.
                        for (int i = 518; i <= 561; i++)
                        {
                            sqlLocal = sqlLocal + @"*POWER(FEEI" + i.ToString() + @"/100+1,ZaoJiaIColumnS)";
                        }

                        // The product of all 44 factors overwrites ZaoJiaStr01, the column added
                        // at the start of this step. That earlier loop must therefore have run on
                        // the same project databases.
                        sqlList.Add(@"update ZaoJiaData set ZaoJiaStr01=(" + sqlLocal + @")");
                        dBHelper.Execute_Trans_SQLite(sqlList);
                        dBHelper.CloseConn();
                    }
                }

                // 遍历所有的新建工程
                foreach (DeList deUserListNode in GlobalZaoJia.gSet.DeData.DeList.Where(M => M.DeCreateType == 0))
                {
                    // 新建工程 1.Excel 2.Office 备份工程 0.新建工程    3.我那是(我们导入的)定额统一同意修正
                    List<string> sqlList = new List<string>();
                    DBHelper dBHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (null != deUserListNode)
                    {
                        // 遍历指定目录下的新建工程
                        string dbPath = Path.Combine(DirHelper.DataDir, "usr\\" + deUserListNode.DeFilePath);
                        if (false == File.Exists(dbPath))
                        {
                            continue;
                        }
                        dBHelper.ConnectionString = "Data Source=" + dbPath;
                        dBHelper.OpenConn();
                        // All five DROP statements sit in a single string that forms one list
                        // entry.
                        sqlList.Add(@"drop table ZaoJiaName_001; drop table ZaoJiaName_002;drop table ZaoJiaName_003;drop table ZaoJiaName_004;drop table ZaoJiaName_005; ");
                        dBHelper.Execute_Trans_SQLite(sqlList);
                        dBHelper.CloseConn();
                    }
                }

                GlobalZaoJia.gSet.Version.SysUpdateVersion = 950;
                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception e)
            {
                string s = "系统升级至950出错:" + e.Message + "无需理会尝试进入下一步升级！";

                return s;
            }
        }

        /// <summary>
        /// 6.8.8(951版本)
        /// system_data_ver
        /// </summary>
        /// <returns></returns>
        private string UpgradeDatabasesTo951()
        {
            try
            {
                // 遍历所有的新建工程
                foreach (DeList deUserListNode in GlobalZaoJia.gSet.DeData.DeList.Where(M => M.DeCreateType == 0))
                {
                    // 新建工程 1.Excel 2.Office 备份工程 0.新建工程    3.我那是(我们导入的)定额统一同意修正
                    List<string> sqlList = new List<string>();
                    DBHelper dBHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (null != deUserListNode)
                    {
                        // 遍历指定目录下的新建工程
                        string dbPath = Path.Combine(DirHelper.DataDir, "usr\\" + deUserListNode.DeFilePath);
                        if (false == File.Exists(dbPath))
                        {
                            continue;
                        }
                        dBHelper.ConnectionString = "Data Source=" + dbPath;
                        dBHelper.OpenConn();
                        // The UPDATE has no WHERE clause, so every row of version_data gets this
                        // value.
                        sqlList.Add(@"update version_data set system_data_ver = 20151114 ");
                        dBHelper.Execute_Trans_SQLite(sqlList);
                        dBHelper.CloseConn();
                    }
                }

                GlobalZaoJia.gSet.Version.SysUpdateVersion = 951;
                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception e)
            {
                string s = "系统升级至951出错:" + e.Message + "无需理会尝试进入下一步升级！";

                return s;
            }
        }

        /// <summary>
        /// 6.8.8(952版本)
        /// </summary>
        /// <returns></returns>
        private string UpgradeXmlTo952()
        {
            try
            {
                string xjpath = Path.Combine(DirHelper.DataDir, "dataver.xml");
                XmlHelper xmlHelper = new XmlHelper(xjpath, false);
                // When the system node is missing, dataver.xml is saved unchanged and the version
                // still advances to 952.
                XmlElement node = xmlHelper.GetNode("/datas/system") as XmlElement;
                if (node != null)
                {
                    node.SetAttribute("dataver", "20160409");
                }
                xmlHelper.save(false);
                xmlHelper = null;
                // The version info is read only after the stamped file has been saved.
                Settings.getInstance().GetVersionInfo();

                GlobalZaoJia.gSet.Version.SysUpdateVersion = 952;
                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception e)
            {
                // This uses the same pattern as the earlier steps: the message goes back to the
                // caller and SysUpdateVersion stays unchanged.
                string s = "系统升级至952出错:" + e.Message + "无需理会尝试进入下一步升级！";

                return s;
            }
        }
    }
}
