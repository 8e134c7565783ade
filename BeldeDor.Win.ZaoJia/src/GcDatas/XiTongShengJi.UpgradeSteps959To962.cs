/*
 * Upgrade steps that bring the program's data from system version 959 to 962, each run in sequence
 * by version number. Each step edits the XML data file, the SQLite data files listed in
 * GlobalZaoJia.gSet.DeData.DeList (picked by DeVersion), or both, and only then stores its own
 * number in GlobalZaoJia.gSet.Version.SysUpdateVersion through Settings.SaveVersionInfo. Every
 * step returns an empty string on success. Any exception becomes a returned message instead, so a
 * failed step never records its version. Data files are resolved under DirHelper.DataDir, with
 * per-list databases in its Datas subfolder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using System.IO;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    /// <summary>
    /// 系统升级
    /// </summary>
    public partial class XiTongShengJi
    {
        /// <summary>
        /// 设置普通架子类型
        /// </summary>
        /// <returns></returns>
        private string SetNormalColType()
        {
            // Any exception from the XML or settings calls lands in the catch. That skips the
            // version assignment, so version 959 is written only after the file has been saved.
            try
            {
                string strPath = Path.Combine(DirHelper.DataDir, "ZaoJiaManagerDb.gdb");
                XmlHelper xml = new XmlHelper(strPath, false);
                // If BlockType is missing, no attribute changes, but the file is still saved and
                // the version still moves to 959.
                System.Xml.XmlElement xeBlock = xml.GetNode("/ZaoJiaDB/BlockType") as System.Xml.XmlElement;
                if (xeBlock != null)
                {
                    System.Xml.XmlElement xTime = xml.GetNode("/ZaoJiaDB/BlockType/Time") as System.Xml.XmlElement;
                    if (xTime != null)
                    {
                        // The Time child and the Normal child below get identical Name,
                        // Description and SearchCondtion values. Both block types then show the
                        // same label.
                        xTime.SetAttribute("Name", "普通架子");
                        xTime.SetAttribute("Description", "普通架子");
                        xTime.SetAttribute("SearchCondtion", "普通架子");
                    }
                }
                // BlockType is looked up again and the Normal child is handled on its own. A
                // missing Time node therefore does not stop the Normal node from being updated.
                xeBlock = xml.GetNode("/ZaoJiaDB/BlockType") as System.Xml.XmlElement;
                if (xeBlock != null)
                {
                    System.Xml.XmlElement xNormal = xml.GetNode("/ZaoJiaDB/BlockType/Normal") as System.Xml.XmlElement;
                    if (xNormal != null)
                    {
                        xNormal.SetAttribute("Name", "普通架子");
                        xNormal.SetAttribute("Description", "普通架子");
                        xNormal.SetAttribute("SearchCondtion", "普通架子");
                    }
                }
                // One save writes both attribute edits together, before any settings change.
                xml.save(false);
                xml = null;

                // Called before the version number is changed. An exception here also keeps the
                // version at its old value, even though the XML has already been saved.
                Settings.getInstance().GetConfigUserDef("");
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 959;
                Settings.getInstance().SaveVersionInfo();

                // An empty string means success, the same test UpgradeTo962 applies to
                // UpgradeDatabase results.
                return "";
            }
            catch (Exception ex)
            {
                // The message joins the exception text with a Chinese note saying the upgrade
                // failed and asking for a manual change, on a new line.
                return "升级失败,错误信息:" + ex.Message + "\r\n" + "请手动修改！";
            }
        }
        /// <summary>
        /// For every list database with DeVersion "10000", sets CellMbbanMkjfState to '否' on all
        /// rows of tbZaojiaFzOther, since the statement has no WHERE clause.
        /// </summary>
        private string UpgradeTo960()
        {
            try
            {
                // Null entries are already filtered out here, so the null check inside passes for
                // every item the loop sees.
                foreach (DeList o in GlobalZaoJia.gSet.DeData.DeList.Where(v => v != null && v.DeVersion == "10000"))
                {
                    List<string> sqlLst = new List<string>();
                    DBHelper db = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (o != null)
                    {
                        // DeFilePath is taken relative to the Datas folder, e.g. "x.db" becomes
                        // DataDir\Datas\x.db. A file that does not exist is skipped silently and
                        // does not fail the step.
                        string dbpath = Path.Combine(DirHelper.DataDir, "Datas\\" + o.DeFilePath);
                        if (!File.Exists(dbpath))
                            continue;
                        // A fresh DBHelper is created for each file and gets its connection string
                        // only after the existence check.
                        db.ConnectionString = "Data Source=" + dbpath;
                        db.OpenConn();
                        //开始
                        sqlLst.Add("Update tbZaojiaFzOther set CellMbbanMkjfState='否';");
                        // The statement list is built per file and handed over in a single
                        // Execute_Trans_SQLite call.
                        db.Execute_Trans_SQLite(sqlLst);
                        db.CloseConn();
                    }
                }
                // Set only after every matching file has been processed. If one file throws, the
                // loop stops there, but files handled before it are not reverted by this method.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 960;
                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception ex)
            {
                return "升级失败,错误信息:" + ex.Message + "\r\n" + "请手动修改！";
            }
        }
        /// <summary>
        /// Three phases against "10000" data, each finished before the next starts. First it resets
        /// the Mkjdmzj fee columns, then it runs further statements from the string table on each
        /// database, then it copies an XML node from one data file into another.
        /// </summary>
        private string UpgradeTo961()
        {
            try
            {
                foreach (DeList o in GlobalZaoJia.gSet.DeData.DeList.Where(v => v != null && v.DeVersion == "10000"))
                {
                    List<string> sqlLst = new List<string>();
                    DBHelper db = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (o != null)
                    {
                        string dbpath = Path.Combine(DirHelper.DataDir, "Datas\\" + o.DeFilePath);
                        if (!File.Exists(dbpath))
                            continue;
                        db.ConnectionString = "Data Source=" + dbpath;
                        db.OpenConn();
                        //开始
                        sqlLst.Add("Update tbZaojiaFzOther set CellMbbanMkjdmzjBz0State=0;");
                        sqlLst.Add("Update tbZaojiaFzOther set CellMbbanMkjdmzjBz1State=0;");
                        sqlLst.Add("Update tbZaojiaFzOther set CellMbbanMkjdmzjXsValue0=0;");
                        sqlLst.Add("Update tbZaojiaFzOther set CellMbbanMkjdmzjXsValue1=0;");
                        sqlLst.Add("Update tbZaojiaFzOther set CellMbbanMkjdmzjFee0=0;");
                        string strSql = "Update tbZaojiaFzOther set CellMbbanMkjdmzjFee1=0;";
                        sqlLst.Add(strSql);
                        strSql = "Update tbZaojiaFzOther set CellMbbanMkjdmzjTzfee0=0;";
                        sqlLst.Add(strSql);
                        sqlLst.Add("Update tbZaojiaFzOther set CellMbbanMkjdmzjTzfee1=0;");
                        sqlLst.Add("Update tbZaojiaFzOther set CellMbbanMkjdmzjOther0Text='';");
                        sqlLst.Add("Update tbZaojiaFzOther set CellMbbanMkjdmzjOther1Text='';");
                        // This column takes 22.2 instead of zero. It is also spelled Mkdmzj, not
                        // Mkjdmzj like the columns above.
                        sqlLst.Add("Update tbZaojiaFzOther set CellMbbanMkdmzjScMin=22.2;");
                        db.Execute_Trans_SQLite(sqlLst);
                        db.CloseConn();
                    }
                }
                // The second pass reopens each database, so it runs only after the first pass has
                // updated all of them.
                foreach (DeList o in GlobalZaoJia.gSet.DeData.DeList.Where(v => v != null && v.DeVersion == "10000"))
                {
                    List<string> sqlLst = new List<string>();
                    DBHelper db = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (o != null)
                    {
                        string dbpath = Path.Combine(DirHelper.DataDir, "Datas\\" + o.DeFilePath);
                        if (!File.Exists(dbpath))
                            continue;
                        db.ConnectionString = "Data Source=" + dbpath;
                        db.OpenConn();
                        // Statements run in the order they are added to the list.
                        sqlLst.Add(StringTable.StringLookup.GetString(141686));
                        sqlLst.Add(StringTable.StringLookup.GetString(141828));
                        sqlLst.Add(StringTable.StringLookup.GetString(141944));
                        sqlLst.Add(StringTable.StringLookup.GetString(142162));
                        sqlLst.Add(StringTable.StringLookup.GetString(142298));
                        sqlLst.Add(StringTable.StringLookup.GetString(142516));
                        sqlLst.Add(StringTable.StringLookup.GetString(142652));
                        sqlLst.Add(StringTable.StringLookup.GetString(142838));
                        sqlLst.Add(StringTable.StringLookup.GetString(142974));
                        sqlLst.Add(StringTable.StringLookup.GetString(143192));
                        sqlLst.Add(StringTable.StringLookup.GetString(143328));
                        sqlLst.Add(StringTable.StringLookup.GetString(143454));
                        sqlLst.Add(StringTable.StringLookup.GetString(143594));
                        sqlLst.Add(StringTable.StringLookup.GetString(143708));
                        sqlLst.Add(StringTable.StringLookup.GetString(143848));
                        sqlLst.Add(StringTable.StringLookup.GetString(143962));
                        sqlLst.Add(StringTable.StringLookup.GetString(144102));
                        sqlLst.Add(StringTable.StringLookup.GetString(144216));
                        sqlLst.Add(StringTable.StringLookup.GetString(144356));
                        sqlLst.Add(StringTable.StringLookup.GetString(144470));
                        sqlLst.Add(StringTable.StringLookup.GetString(144606));
                        sqlLst.Add(StringTable.StringLookup.GetString(144746));
                        sqlLst.Add(StringTable.StringLookup.GetString(144860));
                        sqlLst.Add(StringTable.StringLookup.GetString(145000));
                        sqlLst.Add(StringTable.StringLookup.GetString(145114));
                        sqlLst.Add(StringTable.StringLookup.GetString(145252));
                        db.Execute_Trans_SQLite(sqlLst);
                        db.CloseConn();
                    }
                }
                // The target and source documents are both opened through XmlHelper, with paths
                // and node paths looked up in the string table.
                string strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(79494));
                XmlHelper xml = new XmlHelper(strPath, false);
                string strSrcPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(145364));
                XmlHelper xmlSrc = new XmlHelper(strSrcPath, false);
                System.Xml.XmlElement xeParent = xml.GetNode(StringTable.StringLookup.GetString(89416)) as System.Xml.XmlElement;
                System.Xml.XmlNode xnSrc = xmlSrc.GetNode(StringTable.StringLookup.GetString(145434));
                System.Xml.XmlNode xnRef = xml.GetNode(StringTable.StringLookup.GetString(145594));
                // ImportNode makes a deep copy owned by the target document; a node belonging to
                // another XmlDocument cannot be inserted directly. InsertAfter places it right
                // after the reference node, or first among the parent's children when that
                // reference is null.
                System.Xml.XmlNode xnNew = xeParent.OwnerDocument.ImportNode(xnSrc, true);
                // Nothing checks for an existing copy, so running this step again inserts the node
                // a second time.
                xeParent.InsertAfter(xnNew, xnRef);
                // Only the target document is saved; the source file is read but not written.
                xml.save(false);
                xml = null;
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 961;
                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception ex)
            {
                return "升级失败,错误信息:" + ex.Message + "\r\n" + "请手动修改！";
            }
        }
        /// <summary>
        /// Runs two UpgradeDatabase calls on fixed data files, then two passes over list databases
        /// with DeVersion "10003", before recording version 962.
        /// </summary>
        private string UpgradeTo962()
        {
            try
            {
                List<string> sqlLst1 = new List<string>();
                // The file path joins two string-table parts with no separator added between them,
                // then combines the result with DataDir.
                string dbpath1 = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + StringTable.StringLookup.GetString(145770));
                sqlLst1.Clear();
                sqlLst1.Add(StringTable.StringLookup.GetString(145816));
                sqlLst1.Add(StringTable.StringLookup.GetString(145976));
                // A non-empty result from UpgradeDatabase is returned at once. The later work is
                // skipped and the version stays below 962.
                string retMsg1 = UpgradeDatabase(dbpath1, sqlLst1, StringTable.StringLookup.GetString(146144), StringTable.StringLookup.GetString(146154), false, false, false, false);
                if (retMsg1 != "")
                    return retMsg1;

                List<string> sqlLst2 = new List<string>();
                string dbpath2 = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + StringTable.StringLookup.GetString(146164));
                sqlLst2.Clear();
                sqlLst2.Add(StringTable.StringLookup.GetString(146210));
                sqlLst2.Add(StringTable.StringLookup.GetString(146312));
                sqlLst2.Add(StringTable.StringLookup.GetString(146480));
                // Same pattern for the second file. It passes the same fourth argument and false
                // flags as the first call, but a different third argument.
                string retMsg2 = UpgradeDatabase(dbpath2, sqlLst2, StringTable.StringLookup.GetString(79444), StringTable.StringLookup.GetString(146154), false, false, false, false);
                if (retMsg2 != "")
                    return retMsg2;

                // This pass selects DeVersion "10003" rather than the "10000" used by the earlier
                // steps.
                foreach (DeList o in GlobalZaoJia.gSet.DeData.DeList.Where(v => v != null && v.DeVersion == "10003"))
                {
                    List<string> sqlLst = new List<string>();
                    DBHelper db1 = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (o != null)
                    {
                        string dbpath = Path.Combine(DirHelper.DataDir, "Datas\\" + o.DeFilePath);
                        if (!File.Exists(dbpath))
                            continue;
                        db1.ConnectionString = "Data Source=" + dbpath;
                        db1.OpenConn();
                        //开始
                        sqlLst.Add("DELETE FROM tbZaojiaFzMk WHERE CellId>646 and CellThreIndex in ('25','26','27');");
                        db1.Execute_Trans_SQLite(sqlLst);
                        db1.CloseConn();
                    }
                }
                // The string-table statements run in a separate pass, after the deletions have
                // been applied to every matching file.
                foreach (DeList o in GlobalZaoJia.gSet.DeData.DeList.Where(v => v != null && v.DeVersion == "10003"))
                {
                    List<string> sqlLst = new List<string>();
                    DBHelper db = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (o != null)
                    {
                        string dbpath = Path.Combine(DirHelper.DataDir, "Datas\\" + o.DeFilePath);
                        if (!File.Exists(dbpath))
                            continue;
                        db.ConnectionString = "Data Source=" + dbpath;
                        db.OpenConn();
                        sqlLst.Add(StringTable.StringLookup.GetString(146814));
                        sqlLst.Add(StringTable.StringLookup.GetString(146956));
                        sqlLst.Add(StringTable.StringLookup.GetString(147098));
                        sqlLst.Add(StringTable.StringLookup.GetString(147250));
                        db.Execute_Trans_SQLite(sqlLst);
                        db.CloseConn();
                    }
                }
                // Recorded only after both UpgradeDatabase calls returned empty and both passes
                // finished without an exception.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 962;
                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception ex)
            {
                return "升级失败,错误信息:" + ex.Message + "\r\n" + "请手动修改！";
            }
        }
    }
}
