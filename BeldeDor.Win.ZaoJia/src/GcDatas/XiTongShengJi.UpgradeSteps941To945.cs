/*
 * Upgrade steps that take the stored system update version from 941 to 945, each step patching
 * application data and then recording its own version number. One step runs SQL replacements
 * through UpgradeDatabase against a JSON-named data file. Others graft nodes from a second XML
 * file into dictsObj.xml, or open each SQLite database in the shared DeList that passes a
 * FilterCache predicate and run a statement batch through Execute_Trans_SQLite. Every step returns
 * an empty string on success or an error message built from the caught exception.
 * GlobalZaoJia.gSet.Version is changed and saved through the Settings singleton only after all of
 * that step's work has finished, so a failed step leaves the previous version stored.
 */
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public partial class XiTongShengJi
    {
        //快捷部位图片路径json数据修改（已于3.26修改过）
        private String RunUpgradeStep941()
        {
            // Any exception inside the step is turned into the returned message, so the caller
            // gets a string rather than an exception and the version is not bumped.
            try
            {
                List<String> lst = new List<String>();
                // The target passed to UpgradeDatabase is DataDir\ZaoJiaZiDingYi.json.
                String fileName = Path.Combine(DirHelper.DataDir, String.Format("{0}.json", "ZaoJiaZiDingYi"));

                lst.Clear();
                // replace() rewrites only the matching substring inside img and leaves other rows
                // untouched. Because the search text includes the leading slash,
                // '.../ShuangJieShang/8.png' becomes '.../ShuangJieShang/1.png', but
                // '.../ShuangJieShang/18.png' does not match.
                lst.Add("UPDATE dictsplantoimg SET img=replace(img,'pic/caiwu/wuguan/ShuangJieShang/8.png','pic/caiwu/wuguan/ShuangJieShang/1.png')");
                lst.Add("UPDATE dictsplantoimg SET img=replace(img,'pic/caiwu/wuguan/ShuangZhiWan/8.png','pic/caiwu/wuguan/ShuangZhiWan/3.png')");
                lst.Add("UPDATE dictsplantoimg SET img=replace(img,'pic/caiwu/wuguan/ShuangJieShang/13.png','pic/caiwu/wuguan/ShuangJieShang/6.png')");

                // A non-empty return from UpgradeDatabase is treated as failure and handed back
                // unchanged, which skips the version bump below.
                String reInfo = UpgradeDatabase(fileName, lst, "SQLite", "", false, false, false, false);
                if (reInfo != "")
                {
                    return reInfo;
                }

                // The version is assigned in memory first and then persisted by SaveVersionInfo,
                // so the two lines must stay in this order.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 941;
                Settings.getInstance().SaveVersionInfo();
                return "";
            }
            catch (Exception ex)
            {
                // Every step builds its failure message the same way, appending the exception
                // message to a fixed prefix.
                return "升级时出错，错误信息如下：" + ex.Message + "。";
            }
        }

        //高空作业数据修改（已于5.28修改过）
        private String MergeXmlAndUpdateDatabases()
        {
            try
            {
                //XML
                String fileName = Path.Combine(DirHelper.DataDir, String.Format("{0}.xml", "dictsObj"));
                // dictsObj.xml is the document that gets modified and saved.
                XmlHelper xmlHelper = new XmlHelper(fileName, false);

                // dictsObj1.xml is only read as the source of the nodes to copy; it is never
                // saved.
                String newFile = Path.Combine(DirHelper.DataDir, String.Format("{0}.xml", "dictsObj1"));
                XmlHelper newXmlHelper = new XmlHelper(newFile, false);

                XmlElement xmlE = (xmlHelper.GetNode("/Root") as XmlElement);

                XmlNode newNode = newXmlHelper.GetNode("/Root/dictaorowsinfo");
                // ImportNode with deep = true copies the whole subtree into the target's owner
                // document. A node from another XmlDocument cannot be appended directly, because
                // AppendChild rejects it.
                XmlNode newNode1 = xmlE.OwnerDocument.ImportNode(newNode, true);
                xmlE.AppendChild(newNode1);

                newNode = newXmlHelper.GetNode("/Root/dictaogjzycontxt");
                newNode1 = xmlE.OwnerDocument.ImportNode(newNode, true);
                xmlE.AppendChild(newNode1);


                // The next two imported nodes go under dictsmodelgl rather than directly under
                // Root.
                xmlE = (xmlHelper.GetNode("/Root/dictsmodelgl") as XmlElement);

                newNode = newXmlHelper.GetNode("/Root/dictaogjzyconttxtvbls");
                newNode1 = xmlE.OwnerDocument.ImportNode(newNode, true);
                xmlE.AppendChild(newNode1);

                newNode = newXmlHelper.GetNode("/Root/dictaogjzyopenvbls");
                newNode1 = xmlE.OwnerDocument.ImportNode(newNode, true);
                xmlE.AppendChild(newNode1);

                // Saving happens once, after all four nodes are appended. An exception earlier in
                // the step leaves dictsObj.xml unchanged on disk.
                xmlHelper.save(false);
                xmlHelper = null;

                //定额库
                foreach (DeList deList in GlobalZaoJia.gSet.DeData.DeList.Where(FilterCache.Instance.MatchesZybjGroupAOrB))
                {
                    List<String> lst = new List<String>();
                    DBHelper sqlLiteHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (deList != null)
                    {
                        // The database path is DataDir\DeDatas\ plus DeFilePath. A missing file is
                        // skipped silently before any connection is opened, so there is nothing to
                        // close.
                        String deFile = Path.Combine(DirHelper.DataDir, "DeDatas\\" + deList.DeFilePath);
                        if (!File.Exists(deFile))
                        {
                            continue;
                        }

                        sqlLiteHelper.ConnectionString = "Data Source=" + deFile;
                        sqlLiteHelper.OpenConn();

                        // The Zybj value decides which statement the database receives: one
                        // literal statement, or one taken from the string table.
                        if (deList.Zybj == StringTable.StringLookup.GetString(79444))
                        {
                            // This collapses the doubled text to a single copy. The string
                            // '完～绝缘防护|一、防止人体坠落外露部分接触带电体【绝缘类用品】一、防止人体坠落外露部分接触带电体【绝缘类用品】' becomes
                            // '完～绝缘防护|一、防止人体坠落外露部分接触带电体', and the rest of the column value is
                            // kept.
                            lst.Add("UPDATE u_dictsmodelgl SET aogjzyconttxtvbls=replace(aogjzyconttxtvbls," +
                                "'完～绝缘防护|一、防止人体坠落外露部分接触带电体【绝缘类用品】一、防止人体坠落外露部分接触带电体【绝缘类用品】'," +
                                "'完～绝缘防护|一、防止人体坠落外露部分接触带电体')");
                        }
                        else
                        {
                            lst.Add(StringTable.StringLookup.GetString(80588));
                        }

                        // The whole list runs through Execute_Trans_SQLite as one batch, and the
                        // connection is closed afterwards before moving to the next DeList.
                        sqlLiteHelper.Execute_Trans_SQLite(lst);
                        sqlLiteHelper.CloseConn();
                    }
                }


                // The version becomes 942 only after the XML merge and every database update have
                // completed.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 942;
                Settings.getInstance().SaveVersionInfo();
                return "";

            }
            catch (Exception ex)
            {
                return "升级时出错，错误信息如下：" + ex.Message + "。";
            }
        }

        private String UpdateDeListDatabases()
        {
            try
            {
                // Databases matching group A receive fifteen fixed statements plus two that are
                // assembled below.
                foreach (DeList deList in GlobalZaoJia.gSet.DeData.DeList.Where(FilterCache.Instance.MatchesZybjGroupA))
                {
                    List<String> lst = new List<String>();
                    DBHelper sqlLiteHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (deList != null)
                    {
                        String deFile = Path.Combine(DirHelper.DataDir, "DeDatas\\" + deList.DeFilePath);
                        if (!File.Exists(deFile))
                        {
                            continue;
                        }

                        sqlLiteHelper.ConnectionString = "Data Source=" + deFile;
                        sqlLiteHelper.OpenConn();

                        lst.Add(StringTable.StringLookup.GetString(80756));
                        lst.Add(StringTable.StringLookup.GetString(81098));
                        lst.Add(StringTable.StringLookup.GetString(81376));
                        lst.Add(StringTable.StringLookup.GetString(81662));
                        lst.Add(StringTable.StringLookup.GetString(81948));
                        lst.Add(StringTable.StringLookup.GetString(82214));
                        lst.Add(StringTable.StringLookup.GetString(82480));
                        lst.Add(StringTable.StringLookup.GetString(82662));
                        lst.Add(StringTable.StringLookup.GetString(82844));
                        lst.Add(StringTable.StringLookup.GetString(83026));
                        lst.Add(StringTable.StringLookup.GetString(83208));
                        lst.Add(StringTable.StringLookup.GetString(83398));
                        lst.Add(StringTable.StringLookup.GetString(83588));
                        lst.Add(StringTable.StringLookup.GetString(83888));
                        lst.Add(StringTable.StringLookup.GetString(84188));

                        // The column text starts from one table string, and each pass appends
                        // prefix + number + suffix. The loop runs 18 times (49 to 66), so for i =
                        // 49 it appends the prefix, then "49", then the suffix.
                        String columns = StringTable.StringLookup.GetString(84488);
                        for (int i = 49; i <= 66; i++)
                        {
                            columns = columns + StringTable.StringLookup.GetString(84518) + i.ToString() + StringTable.StringLookup.GetString(67798);
                        }
                        // The assembled columns are wrapped between a leading and a trailing table
                        // string to form the sixteenth statement.
                        lst.Add(StringTable.StringLookup.GetString(84532) + columns + StringTable.StringLookup.GetString(12076));

                        // This is the same 49-to-66 expansion with a different starting string and
                        // wrapper, giving the seventeenth statement.
                        columns = StringTable.StringLookup.GetString(84762);
                        for (int i = 49; i <= 66; i++)
                        {
                            columns = columns + StringTable.StringLookup.GetString(84518) + i.ToString() + StringTable.StringLookup.GetString(67798);
                        }
                        lst.Add(StringTable.StringLookup.GetString(84848) + columns + StringTable.StringLookup.GetString(12076));

                        // All seventeen statements for this database run together in one batch.
                        sqlLiteHelper.Execute_Trans_SQLite(lst);
                        sqlLiteHelper.CloseConn();
                    }
                }

                // Databases matching group C are handled in a separate pass and receive a single
                // statement.
                foreach (DeList deList in GlobalZaoJia.gSet.DeData.DeList.Where(FilterCache.Instance.MatchesZybjGroupC))
                {
                    List<String> lst = new List<String>();
                    DBHelper sqlLiteHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (deList != null)
                    {
                        String deFile = Path.Combine(DirHelper.DataDir, "DeDatas\\" + deList.DeFilePath);
                        if (!File.Exists(deFile))
                        {
                            continue;
                        }

                        sqlLiteHelper.ConnectionString = "Data Source=" + deFile;
                        sqlLiteHelper.OpenConn();

                        lst.Add(StringTable.StringLookup.GetString(85078));

                        sqlLiteHelper.Execute_Trans_SQLite(lst);
                        sqlLiteHelper.CloseConn();
                    }
                }

                // Version 943 is stored only after both passes finish.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 943;
                Settings.getInstance().SaveVersionInfo();
                return "";
            }
            catch (Exception ex)
            {
                return "升级时出错，错误信息如下：" + ex.Message + "。";
            }
        }

        private String ApplyDeListSchemaChanges()
        {
            try
            {
                // 定额
                foreach (DeList deList in GlobalZaoJia.gSet.DeData.DeList.Where(FilterCache.Instance.MatchesZybjRule01))
                {
                    List<String> lst = new List<String>();
                    DBHelper sqlLiteHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (deList != null)
                    {
                        String deFile = Path.Combine(DirHelper.DataDir, "DeDatas\\" + deList.DeFilePath);
                        if (!File.Exists(deFile))
                        {
                            continue;
                        }

                        sqlLiteHelper.ConnectionString = "Data Source=" + deFile;
                        sqlLiteHelper.OpenConn();

                        // In remark2, each occurrence of '社会保障房' is rewritten to '建筑与装饰技术'. The
                        // next statement does the same in remark3, and rows without that text are
                        // left alone.
                        lst.Add("UPDATE u_dictsgcdefalseclassset SET remark2=replace(remark2,'社会保障房','建筑与装饰技术')");

                        lst.Add("UPDATE u_dictsgcdefalseclassset SET remark3=replace(remark3,'社会保障房','建筑与装饰技术')");

                        sqlLiteHelper.Execute_Trans_SQLite(lst);
                        sqlLiteHelper.CloseConn();
                    }
                }

                foreach (DeList deList in GlobalZaoJia.gSet.DeData.DeList.Where(FilterCache.Instance.MatchesZybjRule02))
                {
                    List<String> lst = new List<String>();
                    DBHelper sqlLiteHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (deList != null)
                    {
                        String deFile = Path.Combine(DirHelper.DataDir, "DeDatas\\" + deList.DeFilePath);
                        if (!File.Exists(deFile))
                        {
                            continue;
                        }

                        sqlLiteHelper.ConnectionString = "Data Source=" + deFile;
                        sqlLiteHelper.OpenConn();

                        lst.Add(StringTable.StringLookup.GetString(85560));

                        lst.Add(StringTable.StringLookup.GetString(85682));

                        sqlLiteHelper.Execute_Trans_SQLite(lst);
                        sqlLiteHelper.CloseConn();
                    }
                }

                // Version 944 is stored after both filtered passes complete.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 944;
                Settings.getInstance().SaveVersionInfo();
                return "";

            }
            catch (Exception ex)
            {
                return "升级时出错，错误信息如下：" + ex.Message + "。";
            }
        }

        private String MergeXmlConfigFiles()
        {
            try
            {
                //XML
                String fileName = Path.Combine(DirHelper.DataDir, String.Format("{0}.xml", "dictsObj"));
                XmlHelper xmlHelper = new XmlHelper(fileName, false);

                // The source XML file name comes from the string table. Like the other source
                // file, it is only read.
                String newFile = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(85936));
                XmlHelper newXmlHelper = new XmlHelper(newFile, false);

                XmlElement xmlE = (xmlHelper.GetNode("/Root/dictsficlass") as XmlElement);
                // Matching nodes are gathered first and removed in a second loop, because removing
                // children while enumerating the live ChildNodes list would disturb the
                // enumeration and could skip nodes.
                List<XmlNode> lnNode = new List<XmlNode>();

                //获取节点
                foreach (XmlNode xl in xmlE.ChildNodes)
                {
                    // Only element children are examined, since only elements carry the mark and
                    // row_flag attributes read next.
                    if (xl.NodeType == XmlNodeType.Element)
                    {
                        // Every element child must have both mark and row_flag; if either is
                        // absent, reading Value throws and the step fails through the catch. An
                        // element is removed only if its mark is one of the three listed values
                        // and its row_flag is "1".
                        if (((xl.Attributes["mark"].Value == "q0.007" ||
                            xl.Attributes["mark"].Value == "q0.011" ||
                            xl.Attributes["mark"].Value == "q0.020") &&
                            xl.Attributes["row_flag"].Value == "1"))
                        {
                            lnNode.Add(xl);
                        }
                    }
                }

                //删除节点
                foreach (XmlNode xl in lnNode)
                {
                    xmlE.RemoveChild(xl);
                }

                //修改节点
                foreach (XmlNode xn in xmlE.ChildNodes)
                {
                    // These four checks are independent ifs that each read the current mark. An
                    // element rewritten by an earlier check is therefore compared against the
                    // later values using its new mark.
                    if (xn.NodeType == XmlNodeType.Element)
                    {
                        XmlElement xle = (XmlElement)xn;

                        if (xle.Attributes["mark"].Value == StringTable.StringLookup.GetString(86232) && xle.Attributes["row_flag"].Value == "1")
                        {
                            // Each matching case sets mark to the same looked-up value and remark4
                            // to a value specific to that case. SetAttribute overwrites any
                            // existing value.
                            xle.SetAttribute("mark", StringTable.StringLookup.GetString(86256));
                            xle.SetAttribute("remark4", StringTable.StringLookup.GetString(86268));
                        }

                        if (xle.Attributes["mark"].Value == StringTable.StringLookup.GetString(86280) && xle.Attributes["row_flag"].Value == "1")
                        {
                            xle.SetAttribute("mark", StringTable.StringLookup.GetString(86256));
                            xle.SetAttribute("remark4", StringTable.StringLookup.GetString(86300));
                        }

                        if (xle.Attributes["mark"].Value == StringTable.StringLookup.GetString(86308) && xle.Attributes["row_flag"].Value == "1")
                        {
                            xle.SetAttribute("mark", StringTable.StringLookup.GetString(86256));
                            xle.SetAttribute("remark4", StringTable.StringLookup.GetString(86328));
                        }

                        if (xle.Attributes["mark"].Value == StringTable.StringLookup.GetString(86336) && xle.Attributes["row_flag"].Value == "1")
                        {
                            xle.SetAttribute("mark", StringTable.StringLookup.GetString(86256));
                            xle.SetAttribute("remark4", StringTable.StringLookup.GetString(86356));
                        }
                    }
                }

                //追加节点
                xmlE = (xmlHelper.GetNode(StringTable.StringLookup.GetString(86364)) as XmlElement);
                // The source element and the relative XPath that selects its children both come
                // from the string table. The selected nodes are appended in document order at the
                // end of the target element.
                XmlElement newXmlE = (newXmlHelper.GetNode(StringTable.StringLookup.GetString(86476)) as XmlElement);
                XmlNodeList newNodes = newXmlE.SelectNodes(StringTable.StringLookup.GetString(86504));
                foreach (XmlNode newNode in newNodes)
                {
                    XmlNode newNode1 = xmlE.OwnerDocument.ImportNode(newNode, true);
                    xmlE.AppendChild(newNode1);
                }

                // This second batch is appended to dictsficlass after the removal and rewrite
                // loops, so the new nodes are not subject to those edits.
                xmlE = (xmlHelper.GetNode("/Root/dictsficlass") as XmlElement);
                newXmlE = (newXmlHelper.GetNode(StringTable.StringLookup.GetString(86520)) as XmlElement);
                newNodes = newXmlE.SelectNodes(StringTable.StringLookup.GetString(86504));
                foreach (XmlNode newNode in newNodes)
                {
                    XmlNode newNode1 = xmlE.OwnerDocument.ImportNode(newNode, true);
                    xmlE.AppendChild(newNode1);
                }

                // The file is saved once, after removals, edits and both appends.
                xmlHelper.save(false);
                xmlHelper = null;

                // GetDEDataFLInfo runs only after the merged XML has been written, so anything it
                // reads from dictsObj.xml includes these changes.
                Settings.getInstance().GetDEDataFLInfo();

                GlobalZaoJia.gSet.Version.SysUpdateVersion = 945;
                Settings.getInstance().SaveVersionInfo();
                return "";

            }
            catch (Exception ex)
            {
                return "升级时出错，错误信息如下：" + ex.Message + "。";
            }
        }
    }
}
