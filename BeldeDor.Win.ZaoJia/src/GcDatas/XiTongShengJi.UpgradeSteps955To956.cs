/*
 * Two upgrade steps raise the recorded system update version to 955 and then 956. Each returns an
 * empty string on success, or a message built from the exception text on failure. Both work on
 * SQLite files under the data directory: a gather database is copied to a GUID-named file in the
 * root directory, and a second database is attached to that copy as sourceDB. Statements then run
 * in transactions through DBHelper, and the attachment is detached before both connections close.
 * The version is written and saved only after all of a step's work has finished without an
 * exception.
 */
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;


namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public partial class XiTongShengJi
    {
        //修改系统表结构-修改文件号、名称、地址
        private string UpgradeToVersion955()
        {
            try
            {
                DBHelper dbhelper = new DBHelper("");

                string sGjdbfile = System.IO.Path.Combine(DirHelper.DataDir, "deGather.db");

                if (System.IO.File.Exists(sGjdbfile))
                {
                    // The connection opens a fresh GUID-named copy, so the deGather.db file in the
                    // data directory is only read, never opened here.
                    string outfile = DirHelper.RootDir + "\\" + Guid.NewGuid().ToString() + ".db";

                    System.IO.File.Copy(sGjdbfile, outfile, true);

                    sGjdbfile = outfile;

                    dbhelper.ConnectionString = "data source=" + sGjdbfile;

                    dbhelper.OpenConn();

                    List<string> sqls = new List<string>();

                    DBHelper edbhelper = new DBHelper("");

                    // The match on "grp150.db" is exact and case-sensitive; with no match the
                    // whole database block is skipped, yet the version still advances to 955.
                    DeList exdelist = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(t => t.DeFilePath.Equals("grp150.db"));

                    if (exdelist != null)
                    {
                        //附加SQLite的数据库
                        sGjdbfile = System.IO.Path.Combine(DirHelper.DataDir, "../" + exdelist.DeFilePath);

                        edbhelper.ConnectionString = "data source=" + sGjdbfile;

                        edbhelper.OpenConn();

                        sqls.Clear();

                        int index = edbhelper.ConnectionString.IndexOf("=");

                        // The path is taken from after the first "=" of the connection string,
                        // e.g. "data source=C:\d\grp150.db" gives "C:\d\grp150.db".
                        string attachsql = " ATTACH DATABASE '" + edbhelper.ConnectionString.Substring(index + 1, edbhelper.ConnectionString.Length - index - 1).Trim() + "' AS sourceDB;";

                        // Attaching lets statements on the copy's connection read sourceDB.deaper.
                        dbhelper.ExecuteNonQuery(attachsql);

                        string sql = "UPDATE  deaper SET VRC_id = 'OK99',VRC_con = '干燥地'   WHERE deaper.VRC_id in ('GGKK','SSKK') and deaper.VIL_id in ('JCCC','JCCD','JCCE','JCCF','JCCG','JCCH');";

                        sqls.Add(sql);

                        // Rows go into the TEMP schema, which exists only on this connection, so
                        // they are read back through dbhelper below.
                        sql = "insert into TEMP.deaper(VIL_id,VIL_con,VAL_far,VAL_ccr,VRC_id,VRC_con,VRC_dat,Gather_id)select VIL_id,VIL_con,VAL_far,VAL_ccr,VRC_id,VRC_con,VRC_dat,Gather_id from   sourceDB.deaper  where   VRC_id in ('GGKK','SSKK') and deaper.VIL_id in ('JCCC','JCCD','JCCE','JCCF','JCCG','JCCH');";

                        sqls.Add(sql);

                        // Both statements run in one transaction.
                        dbhelper.Execute_Trans_SQLite(sqls);

                        sqls.Clear();

                        DataTable dt = dbhelper.ExecuteDataTable("select * from TEMP.deaper where VAL_far='2';");

                        if (dt.Rows.Count > 0)
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                // Each row yields an update keyed on VIL_id, with single quotes
                                // doubled so a value like O'K becomes O''K inside the literal.
                                sqls.Add("update  deaper set  VRC_con='" + row["VRC_con"].ToString().Replace("'", "''") + "',VRC_dat='" + row["VRC_con"].ToString().Replace("'", "''") + "' where  VIL_id='" + row["VIL_id"].ToString().Replace("'", "''") + "';");
                            }
                        }

                        sqls.Add(" update deaper set VIL_con='15号芯电缆名称',VAL_far='1' where VIL_id='JCCA';");

                        sqls.Add(" update deaper set VIL_con='15号芯电缆名称',VAL_far='1' where VIL_id='JCEA';");

                        sqls.Add(" update deaper set VIL_con='15号芯电缆名称',VAL_far='1' where VIL_id='JCGA';");

                        sqls.Add(" update deaper set VIL_con='15号芯电缆名称',VAL_far='1' where VIL_id='JCIA';");

                        // These updates run on edbhelper, so they change the grp150 file itself
                        // rather than the copy.
                        edbhelper.Execute_Trans_SQLite(sqls);

                        // The attachment is released before the connection that holds it closes.
                        dbhelper.ExecuteNonQuery(" DETACH DATABASE sourceDB; ");

                        dbhelper.CloseConn();

                        edbhelper.CloseConn();
                    }
                }

                //更新版本升级记录表的版本号
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 955;

                //保存配置信息
                Settings.getInstance().SaveVersionInfo();

                // The caller treats an empty string as success.
                return "";
            }
            catch (Exception ex)
            {

                // Reaching here skips the version assignment and save, so 955 is not recorded.
                string msg = "修改系统表结构-修改文件号、名称、地址。错误信息：" + ex.Message + "。";

                return msg;
            }
        }

        //修改系统表结构-修改项目表增加标准类别、标准编码字段
        private string UpgradeToVersion956()
        {
            try
            {
                // DeType is lower-cased before comparing, so "Item" also matches; a null DeType
                // throws, and the catch below reports it.
                foreach (DeList delist in GlobalZaoJia.gSet.DeData.DeList.Where(t => t.DeType.ToLower().Equals("item")))
                {
                    List<string> sqls = new List<string>();

                    DBHelper edbhelper = new DBHelper("");

                    if (delist == null) continue;

                    string sGjdbfile = System.IO.Path.Combine(DirHelper.DataDir, "../" + delist.DeFilePath);

                    // A missing item database file is skipped without error.
                    if (!System.IO.File.Exists(sGjdbfile)) continue;//项目库文件不存在

                    edbhelper.ConnectionString = "data source=" + sGjdbfile;

                    edbhelper.OpenConn();

                    // Each file gets its own one-statement transaction and its own connection,
                    // which is opened and closed inside the loop.
                    sqls.Add(StringTable.StringLookup.GetString(116978));

                    edbhelper.Execute_Trans_SQLite(sqls);

                    edbhelper.CloseConn();
                }

                List<string> upgradesqls = new List<string>();

                string sSysdbfile = System.IO.Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + StringTable.StringLookup.GetString(117220));

                upgradesqls.Clear();

                upgradesqls.Add(StringTable.StringLookup.GetString(117258));

                upgradesqls.Add(StringTable.StringLookup.GetString(117418));

                upgradesqls.Add(StringTable.StringLookup.GetString(117604));

                upgradesqls.Add(StringTable.StringLookup.GetString(117782));

                upgradesqls.Add(StringTable.StringLookup.GetString(117954));

                upgradesqls.Add(StringTable.StringLookup.GetString(118134));

                upgradesqls.Add(StringTable.StringLookup.GetString(118316));

                upgradesqls.Add(StringTable.StringLookup.GetString(118500));

                upgradesqls.Add(StringTable.StringLookup.GetString(118662));

                // A non-empty result is an error message that is returned at once. The gather, XML
                // and version steps then don't run.
                string result = UpgradeDatabase(sSysdbfile, upgradesqls, StringTable.StringLookup.GetString(79444), StringTable.StringLookup.GetString(118826), false, false, false, false);

                if (result != "") return result;

                DBHelper dbhelper = new DBHelper("");

                string sGatherdbfile = System.IO.Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + StringTable.StringLookup.GetString(118836));

                if (System.IO.File.Exists(sGatherdbfile))
                {
                    // As in the 955 step, only a GUID-named copy of the gather file is opened.
                    string outfile = DirHelper.RootDir + "\\" + Guid.NewGuid().ToString() + ".db";

                    System.IO.File.Copy(sGatherdbfile, outfile, true);

                    sGatherdbfile = outfile;

                    dbhelper.ConnectionString = "data source=" + sGatherdbfile;

                    dbhelper.OpenConn();

                    List<string> sqls = new List<string>();

                    DBHelper edbhelper = new DBHelper("");

                    //附加SQLite的数据库
                    sGatherdbfile = System.IO.Path.Combine(DirHelper.DataDir, "../" + StringTable.StringLookup.GetString(91116));

                    // Unlike the 955 step, the attached file is not checked for existence before
                    // opening.
                    edbhelper.ConnectionString = "data source=" + sGatherdbfile;

                    edbhelper.OpenConn();

                    sqls.Clear();

                    int index = edbhelper.ConnectionString.IndexOf("=");

                    string attachsql = " ATTACH DATABASE '" + edbhelper.ConnectionString.Substring(index + 1, edbhelper.ConnectionString.Length - index - 1).Trim() + "' AS sourceDB;";

                    dbhelper.ExecuteNonQuery(attachsql);

                    string sql = StringTable.StringLookup.GetString(118868);

                    sqls.Add(sql);

                    sql = StringTable.StringLookup.GetString(118968);

                    sqls.Add(sql);

                    sql = StringTable.StringLookup.GetString(119216);

                    sqls.Add(sql);

                    sql = StringTable.StringLookup.GetString(119472);

                    sqls.Add(sql);

                    sql = StringTable.StringLookup.GetString(119736);

                    sqls.Add(sql);

                    sql = StringTable.StringLookup.GetString(119986);

                    sqls.Add(sql);

                    // The six statements run in one transaction on the copy's connection, where
                    // sourceDB is attached.
                    dbhelper.Execute_Trans_SQLite(sqls);

                    dbhelper.ExecuteNonQuery(" DETACH DATABASE sourceDB; ");

                    dbhelper.CloseConn();

                    edbhelper.CloseConn();
                }

                string sXmlfile = System.IO.Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(79494));

                XmlHelper xmlhelper = new XmlHelper(sXmlfile, false);

                string sSourcexmlfile = System.IO.Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(120244));

                XmlHelper sourcexmlhelper = new XmlHelper(sSourcexmlfile, false);

                // The "as" cast yields null if the node is missing or is not an element; the
                // OwnerDocument access then throws, and the catch reports it.
                XmlElement parentnode = xmlhelper.GetNode(StringTable.StringLookup.GetString(89416)) as XmlElement;

                XmlNode sourcenode = sourcexmlhelper.GetNode(StringTable.StringLookup.GetString(120314));

                // The source node belongs to a different XmlDocument, so it is deep-copied into
                // the target document first; appending it directly would throw an
                // ArgumentException.
                XmlNode importnode = parentnode.OwnerDocument.ImportNode(sourcenode, true);

                parentnode.AppendChild(importnode);

                // The target XML file is written back only after the node has been appended.
                xmlhelper.save(false);

                //更新版本升级记录表的版本号
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 956;

                //保存配置信息
                Settings.getInstance().SaveVersionInfo();

                // Success: all three databases and the XML file have been processed, and 956 has
                // been saved.
                return "";
            }
            catch (Exception ex)
            {

                // Failure at any step returns here without recording 956, although statements
                // already committed in earlier transactions stay applied.
                string msg = "修改系统表结构-修改项目表增加标准类别、标准编码字段。错误信息：" + ex.Message + "。";

                return msg;
            }
        }
    }
}
