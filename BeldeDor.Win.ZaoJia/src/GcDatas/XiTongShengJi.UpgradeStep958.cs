/*
 * Brings the local data set up to system upgrade step 958, returning an empty string on success or
 * an error text on failure. SQLite data files are patched first: fixed statement batches run on
 * quota files, UpgradeDatabase is called on named files, and two copy-attach passes move selected
 * geshi rows from a temporary copy of a bundled database into a target quota file, then prune them
 * using the GLGF lists in meterdefine. XML configuration files are then merged from a second
 * document, and new template entries are also added to the shared in-memory MbList. Settings are
 * reloaded and the version number is saved last. All steps share one try block, so the first
 * exception ends the rest and becomes the returned message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using System.IO;
using System.Xml;
using System.Data;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public partial class XiTongShengJi
    {
        /// <summary>
        /// Returns "" only when every step below has run. The early returns pass on
        /// UpgradeDatabase's own message, and the catch builds a message from the exception text.
        /// SysUpdateVersion is set near the end, so any failure leaves the stored version as it
        /// was.
        /// </summary>
        private string UpgradeDatabases()
        {
            try
            {
                // Only entries with DeOk set are patched, and ToList takes a snapshot so the loop
                // walks a fixed list.
                List<DeList> fjs = GlobalZaoJia.gSet.DeData.DeList.Where(p => p.DeOk).ToList();
                foreach (DeList fj in fjs)
                {
                    List<string> updateSql = new List<string>();
                    // A new helper is made for each file with an empty connection string, which is
                    // filled in only once the file is known to exist.
                    DBHelper connDe = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (fj != null)
                    {
                        // The file name is the lookup prefix joined directly to DeFilePath, so
                        // DeFilePath must carry the rest of the relative name. A missing file is
                        // skipped quietly and is not treated as an error.
                        string fjfp = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + fj.DeFilePath);
                        if (!File.Exists(fjfp))
                            continue;
                        connDe.ConnectionString = StringTable.StringLookup.GetString(68520) + fjfp;
                        connDe.OpenConn();

                        // These sixteen statements are the same for every enabled file and are
                        // handed to Execute_Trans_SQLite together in one call.
                        updateSql.Add(StringTable.StringLookup.GetString(125482));
                        updateSql.Add(StringTable.StringLookup.GetString(125662));
                        updateSql.Add(StringTable.StringLookup.GetString(125846));
                        updateSql.Add(StringTable.StringLookup.GetString(126110));
                        updateSql.Add(StringTable.StringLookup.GetString(126292));
                        updateSql.Add(StringTable.StringLookup.GetString(126474));
                        updateSql.Add(StringTable.StringLookup.GetString(126874));
                        updateSql.Add(StringTable.StringLookup.GetString(127050));
                        updateSql.Add(StringTable.StringLookup.GetString(127274));
                        updateSql.Add(StringTable.StringLookup.GetString(127454));
                        updateSql.Add(StringTable.StringLookup.GetString(127632));
                        updateSql.Add(StringTable.StringLookup.GetString(127826));
                        updateSql.Add(StringTable.StringLookup.GetString(128034));
                        updateSql.Add(StringTable.StringLookup.GetString(128236));
                        updateSql.Add(StringTable.StringLookup.GetString(128448));
                        updateSql.Add(StringTable.StringLookup.GetString(128682));
                        connDe.Execute_Trans_SQLite(updateSql);
                        // Closed right after the batch, so the next file gets its own connection.
                        connDe.CloseConn();
                    }
                }
                List<string> ss=new List<string>();
                // The .def file takes three fixed edits: gclb rows named 五金 get that value as
                // gclx, rows named 五金店 are deleted, and every jjxs row gets JGS1 and JHF1 set to
                // 10.
                string defp = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + ".def");
                ss.Clear();
                ss.Add("UPDATE gclb SET gclx = '五金'  WHERE gclb = '五金';");
                ss.Add("DELETE FROM gclb WHERE gclb = '五金店';");
                ss.Add("UPDATE jjxs SET JGS1=10,JHF1=10;");
                // UpgradeDatabase reports success with an empty string. Any other text stops the
                // whole upgrade here and is handed back unchanged, so later files and the version
                // record are not touched.
                string reStr = UpgradeDatabase(defp, ss, StringTable.StringLookup.GetString(79444), StringTable.StringLookup.GetString(129314), false, false,false,false);
                if (reStr != "")
                {
                    return reStr;
                }

                // ss1 stays empty, so only the file path, the lookup texts and the flags are given
                // to UpgradeDatabase.
                List<string> ss1 = new List<string>();
                string jjpp = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + "jjt2004.mbf");
                reStr = UpgradeDatabase(jjpp, ss1, StringTable.StringLookup.GetString(129362), StringTable.StringLookup.GetString(129314), false, false, false, false);
                if (reStr != "")
                {
                    return reStr;
                }

                DBHelper db = new DBHelper("", DBHelper.ProviderType.SQLite);
                string pzfp = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + StringTable.StringLookup.GetString(129372));
                string temPath;
                List<string> fxgjDel;
                DBHelper connfp;
                DeList fsMark;
                int pots;
                string conns, insertSql;
                DataTable dt;
                string fxgst;
                List<string> zjfjgfs;
                int zxz;
                // When the source file is absent, this whole block is skipped without error.
                if (File.Exists(pzfp))
                {
                    //复制文件
                    temPath = DirHelper.RootDir +@"\temp\"+ Guid.NewGuid().ToString() + "0902.mbf";
                    // The source is copied under a GUID name into RootDir\temp, which must already
                    // exist, and pzfp is pointed at the copy. The main database opened next is
                    // therefore the copy, and this block does not open the bundled file itself.
                    File.Copy(pzfp, temPath, true);
                    pzfp = temPath;

                    db.ConnectionString = StringTable.StringLookup.GetString(68520) + pzfp;
                    db.OpenConn();

                    fxgjDel = new List<string>();
                    connfp = new DBHelper("", DBHelper.ProviderType.SQLite);

                    // The target is the first DeList entry whose DeMark is exactly "fs", whatever
                    // its DeOk value. With no such entry, no rows are copied or deleted.
                    fsMark = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(p => p.DeMark.Equals("fs"));
                    if (fsMark != null)
                    {
                        // pzfp is reused for the target path, so from here on the temporary copy
                        // is reachable only through db.
                        pzfp = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + fsMark.DeFilePath);
                        connfp.ConnectionString = StringTable.StringLookup.GetString(68520) + pzfp;
                        connfp.OpenConn();

                        fxgjDel.Clear();
                        // ATTACH needs a bare file path, so the text after the first '=' of the
                        // connection string is taken and trimmed; for "key=path" this gives
                        // "path". Any quote in the path is doubled by EscapeSqlText so the literal
                        // stays closed.
                        pots = connfp.ConnectionString.IndexOf("=");

                        conns = "ATTACH '" + EscapeSqlText(connfp.ConnectionString.Substring(pots + 1, connfp.ConnectionString.Length - pots - 1).Trim()) + "' AS defile;";
                        // From here on, within db's connection, main is the temporary copy and
                        // defile is the target file.
                        db.ExecuteNonQuery(conns);
                        // Rows are copied with SELECT *, so geshi and geshixs need the same column
                        // count in both files. Existing target rows are not removed first, so a
                        // unique-key clash would make the insert fail.
                        insertSql = "INSERT INTO defile.geshi SELECT * FROM main.geshi WHERE (GSQZ = '5555' and GSLB='附加工法') or (GSQZ = '811' and GSLB='原壁安装' and GSTYPE='基价类型');";
                        fxgjDel.Add(insertSql);
                        insertSql = "INSERT INTO defile.geshixs SELECT * FROM main.geshixs WHERE GSQZ = '5555' or GSQZ = '811' ;";
                        fxgjDel.Add(insertSql);
                        // Both inserts go in one call and finish before the deletes below act on
                        // defile.geshixs.
                        db.Execute_Trans_SQLite(fxgjDel);

                        // The same list is emptied and reused to collect the delete statements.
                        fxgjDel.Clear();


                        // The query reads main, the temporary copy. It keeps categories starting
                        // with 五 except 五金单体定制, plus 电加热取暖; that second LIKE has no wildcard, so
                        // it matches only that exact text.
                        dt = db.ExecuteDataTable("SELECT MDMark,GLGF FROM meterdefine WHERE (gclb like '五%' and gclb <> '五金单体定制') or gclb like '电加热取暖'");
                        if (dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // GLGF holds ';'-separated entries. Empty pieces, such as the one
                                // after a trailing ';', are skipped.
                                fxgst = dr["GLGF"].ToString();
                                if (!string.IsNullOrEmpty(fxgst))
                                {
                                    foreach (string item in fxgst.Split(';'))
                                    {
                                        if (!string.IsNullOrEmpty(item))
                                        {
                                            // An entry containing "--" is treated as a range. It
                                            // is split on '@', the FilterCache predicate picks the
                                            // parts to keep, and deletes are produced only when
                                            // exactly three parts remain; otherwise the entry
                                            // yields nothing.
                                            if (item.Contains("--"))
                                            {
                                                zjfjgfs = item.Split('@').Where(FilterCache.Instance.HasTextValue3).ToList();
                                                if (zjfjgfs.Count == 3)
                                                {
                                                    // Parts 1 and 2 are the inclusive bounds, read with
                                                    // StringToInt, and the upper bound is read again on
                                                    // every pass. With kept parts P, 2 and 4 the loop
                                                    // queues deletes for P@2, P@3 and P@4. If the lower
                                                    // bound is above the upper one, none are queued.
                                                    zxz = zjfjgfs[1].StringToInt();
                                                    while (zxz <= zjfjgfs[2].StringToInt())
                                                    {
                                                        // Each statement is built from fixed lookup
                                                        // fragments around MDMark (used twice) and the key.
                                                        // Every value taken from the data goes through
                                                        // EscapeSqlText; the loop number needs no escaping.
                                                        fxgjDel.Add("DELETE FROM defile.geshixs WHERE ((GSQZ = '" + EscapeSqlText(dr["MDMark"]) + StringTable.StringLookup.GetString(115658) + EscapeSqlText(dr["MDMark"]) + StringTable.StringLookup.GetString(115702) + EscapeSqlText(zjfjgfs[0]) + "@" + zxz.ToString() + StringTable.StringLookup.GetString(67798));
                                                        zxz++;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A plain entry is used whole as the key, with no @
                                                // suffix.
                                                fxgjDel.Add("DELETE FROM defile.geshixs WHERE ((GSQZ = '" + EscapeSqlText(dr["MDMark"]) + StringTable.StringLookup.GetString(115658) + EscapeSqlText(dr["MDMark"]) + StringTable.StringLookup.GetString(115702) + EscapeSqlText(item) + StringTable.StringLookup.GetString(67798));
                                            }
                                        }
                                    }

                                }
                            }
                        }
                        // All collected deletes are sent in one call. If no meterdefine row
                        // matched, an empty list is passed.
                        db.Execute_Trans_SQLite(fxgjDel);

                        // VACUUM without a schema name rebuilds only main, which here is the
                        // temporary copy.
                        db.ExecuteNonQuery("VACUUM");

                        // db is closed before connfp, and the temporary copy is left in the temp
                        // folder.
                        db.CloseConn();
                        connfp.CloseConn();
                    }
                }

                // An exact DeMark of "zp0902" together with DeOk selects the files that take the
                // five statements below, sent as one batch per file just like the first loop.
                List<DeList> deList = GlobalZaoJia.gSet.DeData.DeList.Where(p => p.DeOk && p.DeMark == "zp0902").ToList();
                foreach (DeList dl in deList)
                {
                    List<string> updateSql = new List<string>();
                    // As in the first loop, the helper gets its connection string only after the
                    // file check passes.
                    DBHelper connDe = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (dl != null)
                    {
                        string zbbp = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + dl.DeFilePath);
                        if (!File.Exists(zbbp))
                            continue;
                        connDe.ConnectionString = StringTable.StringLookup.GetString(68520) + zbbp;
                        connDe.OpenConn();
                        updateSql.Add(StringTable.StringLookup.GetString(129882));
                        updateSql.Add(StringTable.StringLookup.GetString(130018));
                        updateSql.Add(StringTable.StringLookup.GetString(130126));
                        updateSql.Add(StringTable.StringLookup.GetString(130262));
                        updateSql.Add(StringTable.StringLookup.GetString(130370));
                        connDe.Execute_Trans_SQLite(updateSql);
                        connDe.CloseConn();
                    }
                }

                // This block runs the same copy, attach, copy-rows and prune sequence as the block
                // above, for a second source file. The target is chosen by MatchesZybjRule22,
                // range parts are kept by HasTextValue4, and an extra batch runs at the end.
                DBHelper zpdb = new DBHelper("", DBHelper.ProviderType.SQLite);
                string zpfp = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + StringTable.StringLookup.GetString(130474));
                string zpTemPath;
                List<string> zpDel;
                DBHelper zpconn;
                DeList zpMark;
                int zpPots;
                string zpConns, zpInsertSql;
                DataTable zpdt;
                string zpgst;
                List<string> zpParts;
                int zpIndex;
                if (File.Exists(zpfp))
                {
                    //复制文件
                    zpTemPath = DirHelper.RootDir + @"\temp\" + Guid.NewGuid().ToString() + "0902.mbf";
                    // Each copy gets its own GUID name, so this copy does not overwrite the first
                    // one.
                    File.Copy(zpfp, zpTemPath, true);
                    zpfp = zpTemPath;

                    zpdb.ConnectionString = StringTable.StringLookup.GetString(68520) + zpfp;
                    zpdb.OpenConn();

                    zpDel = new List<string>();
                    zpconn = new DBHelper("", DBHelper.ProviderType.SQLite);

                    // The target is the first DeList entry the predicate accepts. Without one, no
                    // rows are copied or deleted.
                    zpMark = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(FilterCache.Instance.MatchesZybjRule22);
                    if (zpMark != null)
                    {
                        zpfp = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + zpMark.DeFilePath);
                        zpconn.ConnectionString = StringTable.StringLookup.GetString(68520) + zpfp;
                        zpconn.OpenConn();

                        zpDel.Clear();
                        zpPots = zpconn.ConnectionString.IndexOf("=");

                        // The path is taken from the connection string in the same way as for
                        // connfp.
                        zpConns = "ATTACH '" + EscapeSqlText(zpconn.ConnectionString.Substring(zpPots + 1, zpconn.ConnectionString.Length - zpPots - 1).Trim()) + "' AS defile;";
                        zpdb.ExecuteNonQuery(zpConns);
                        zpInsertSql = "INSERT INTO defile.geshi SELECT * FROM main.geshi WHERE (GSQZ = '5555' and GSLB='附加工法') or (GSQZ = '811' and GSLB='原壁安装' and GSTYPE='基价类型');";
                        zpDel.Add(zpInsertSql);
                        zpInsertSql = "INSERT INTO defile.geshixs SELECT * FROM main.geshixs WHERE GSQZ = '5555' or GSQZ = '811' ;";
                        zpDel.Add(zpInsertSql);
                        zpdb.Execute_Trans_SQLite(zpDel);

                        zpDel.Clear();

                        // This query reads this block's own copy, so the delete list is built from
                        // that file's GLGF values.
                        zpdt = zpdb.ExecuteDataTable("SELECT MDMark,GLGF FROM meterdefine WHERE (gclb like '五%' and gclb <> '五金单体定制') or gclb like '电加热取暖'");
                        if (zpdt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in zpdt.Rows)
                            {
                                zpgst = dr["GLGF"].ToString();
                                if (!string.IsNullOrEmpty(zpgst))
                                {
                                    foreach (string item in zpgst.Split(';'))
                                    {
                                        if (!string.IsNullOrEmpty(item))
                                        {
                                            if (item.Contains("--"))
                                            {
                                                zpParts = item.Split('@').Where(FilterCache.Instance.HasTextValue4).ToList();
                                                if (zpParts.Count == 3)
                                                {
                                                    zpIndex = zpParts[1].StringToInt();
                                                    // The bounds are inclusive as before: parts Q, 1 and
                                                    // 1 give a single delete for Q@1.
                                                    while (zpIndex <= zpParts[2].StringToInt())
                                                    {
                                                        zpDel.Add("DELETE FROM defile.geshixs WHERE ((GSQZ = '" + EscapeSqlText(dr["MDMark"]) + StringTable.StringLookup.GetString(115658) + EscapeSqlText(dr["MDMark"]) + StringTable.StringLookup.GetString(115702) + EscapeSqlText(zpParts[0]) + "@" + zpIndex.ToString() + StringTable.StringLookup.GetString(67798));
                                                        zpIndex++;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                zpDel.Add("DELETE FROM defile.geshixs WHERE ((GSQZ = '" + EscapeSqlText(dr["MDMark"]) + StringTable.StringLookup.GetString(115658) + EscapeSqlText(dr["MDMark"]) + StringTable.StringLookup.GetString(115702) + EscapeSqlText(item) + StringTable.StringLookup.GetString(67798));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The deletes name defile, so they run through zpdb, where the target file
                        // is attached.
                        zpdb.Execute_Trans_SQLite(zpDel);
                        zpDel.Clear();
                        // These fixed statements are sent in a separate call after the range
                        // deletes.
                        zpDel.Add(StringTable.StringLookup.GetString(130528));
                        zpDel.Add(StringTable.StringLookup.GetString(130620));
                        zpDel.Add(StringTable.StringLookup.GetString(130844));
                        zpDel.Add(StringTable.StringLookup.GetString(131062));
                        zpDel.Add(StringTable.StringLookup.GetString(131154));
                        zpDel.Add(StringTable.StringLookup.GetString(131378));
                        zpDel.Add(StringTable.StringLookup.GetString(131596));
                        zpDel.Add(StringTable.StringLookup.GetString(131688));
                        zpDel.Add(StringTable.StringLookup.GetString(131912));
                        zpDel.Add(StringTable.StringLookup.GetString(132130));
                        zpDel.Add(StringTable.StringLookup.GetString(132222));
                        zpDel.Add(StringTable.StringLookup.GetString(132448));
                        zpDel.Add(StringTable.StringLookup.GetString(132668));
                        zpDel.Add(StringTable.StringLookup.GetString(132760));
                        zpDel.Add(StringTable.StringLookup.GetString(132984));
                        zpDel.Add(StringTable.StringLookup.GetString(133202));
                        zpDel.Add(StringTable.StringLookup.GetString(133294));
                        zpDel.Add(StringTable.StringLookup.GetString(133518));
                        // These eighteen statements run on zpconn, the target file's own
                        // connection, which has nothing attached; any table they name is therefore
                        // looked up in the target file.
                        zpconn.Execute_Trans_SQLite(zpDel);

                        // VACUUM runs after both batches and acts on zpdb's main, the temporary
                        // copy.
                        zpdb.ExecuteNonQuery("VACUUM");

                        zpdb.CloseConn();
                        zpconn.CloseConn();
                    }
                }


                List<string> ss2 = new List<string>();
                string zp1902 = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + "zp1902.mbf");
                // Unlike the two earlier UpgradeDatabase calls, the seventh argument is true here
                // and in the next call.
                reStr = UpgradeDatabase(zp1902, ss2, StringTable.StringLookup.GetString(129362), StringTable.StringLookup.GetString(129314), false, false, true, false);
                if (reStr != "")
                {
                    return reStr;
                }

                List<string> ss3 = new List<string>();
                string zp1902c = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + "zp1902_C.mbf");
                ss3.Clear();
                // Three fixed statements for the _C file. The same rule applies: any message stops
                // the upgrade.
                ss3.Add(StringTable.StringLookup.GetString(133816));
                ss3.Add(StringTable.StringLookup.GetString(133986));
                ss3.Add(StringTable.StringLookup.GetString(134154));
                reStr = UpgradeDatabase(zp1902c, ss3, StringTable.StringLookup.GetString(134322), StringTable.StringLookup.GetString(129314), false, false, true, false);
                if (reStr != "")
                {
                    return reStr;
                }

                // zaojia.de is the XML file being edited. deNewDoc is only read, as the source of
                // nodes merged into several files below, and is kept until the last merge.
                XmlHelper deDoc = new XmlHelper(Path.Combine(DirHelper.DataDir, "zaojia.de"), false);
                XmlHelper deNewDoc = new XmlHelper(Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(134334)), false);
                // Both parent nodes are expected to exist. A null here makes the later SelectNodes
                // or OwnerDocument call throw, which ends the upgrade through the catch.
                XmlElement cfdEle = deDoc.GetNode("config/fang_an_ding_er") as XmlElement;
                XmlElement dfaddEle = (deNewDoc.GetNode(StringTable.StringLookup.GetString(134518)) as XmlElement);
                XmlNodeList fades = dfaddEle.SelectNodes("fa");
                XmlElement dftagEle = deDoc.GetNode("btc_fang_an_datas") as XmlElement;
                // Each fa node is first imported into deDoc, since a node from another XmlDocument
                // cannot be inserted directly. Its place depends on the mzb prefix: 01 goes before
                // the first existing fa starting with 02, 02 before the first starting with 03,
                // and 03 before btc_fang_an_datas. Any other prefix, or a missing anchor, appends
                // the node at the end.
                foreach (XmlNode item in fades)
                {
                    // Reset for each node so an anchor found for the previous node is never
                    // reused.
                    dftagEle = null;
                    XmlNode fa = cfdEle.OwnerDocument.ImportNode(item, true);
                    // One value cannot start with two of these prefixes, so at most one anchor
                    // lookup applies. A node without an mzb attribute throws here.
                    if (fa.Attributes["mzb"].Value.StartsWith("01"))
                    {
                        dftagEle = deDoc.GetNode("config/fang_an_ding_er/fa[starts-with(@mzb,'02')]") as XmlElement;
                    }
                    if (fa.Attributes["mzb"].Value.StartsWith("02"))
                    {
                        dftagEle = deDoc.GetNode("config/fang_an_ding_er/fa[starts-with(@mzb,'03')]") as XmlElement;
                    }
                    if (fa.Attributes["mzb"].Value.StartsWith("03"))
                    {
                        dftagEle = deDoc.GetNode("btc_fang_an_datas") as XmlElement;
                    }

                    if (dftagEle != null)
                    {
                        // InsertBefore needs the anchor to be a direct child of cfdEle. Several 01
                        // nodes placed before the same 02 anchor keep their source order: source
                        // 01a, 01b end up as 01a, 01b, 02x.
                        cfdEle.InsertBefore(fa, dftagEle);
                    }
                    else
                    {
                        cfdEle.AppendChild(fa);
                    }
                }

                // The same prefix-to-anchor rule applies to gong_neng_ding_er, with a lookup path
                // as the 03 anchor.
                XmlElement gndEle = deDoc.GetNode("config/gong_neng_ding_er") as XmlElement;//功能定额
                XmlElement gndaddEle = (deNewDoc.GetNode(StringTable.StringLookup.GetString(135262)) as XmlElement);
                XmlNodeList gndes = gndaddEle.SelectNodes("fa");
                dftagEle = deDoc.GetNode(StringTable.StringLookup.GetString(135298)) as XmlElement;
                foreach (XmlNode item in gndes)
                {
                    dftagEle = null;
                    XmlNode fa = gndEle.OwnerDocument.ImportNode(item, true);
                    if (fa.Attributes["mzb"].Value.StartsWith("01"))
                    {
                        dftagEle = deDoc.GetNode("config/gong_neng_ding_er/fa[starts-with(@mzb,'02')]") as XmlElement;
                    }
                    if (fa.Attributes["mzb"].Value.StartsWith("02"))
                    {
                        dftagEle = deDoc.GetNode("config/gong_neng_ding_er/fa[starts-with(@mzb,'03')]") as XmlElement;
                    }
                    if (fa.Attributes["mzb"].Value.StartsWith("03"))
                    {
                        dftagEle = deDoc.GetNode(StringTable.StringLookup.GetString(135298)) as XmlElement;
                    }
                    if (dftagEle != null)
                    {
                        gndEle.InsertBefore(fa, dftagEle);
                    }
                    else
                    {
                        gndEle.AppendChild(fa);
                    }

                }

                XmlElement btcgndEle = deDoc.GetNode("config/btc_gong_neng_ding_er") as XmlElement;
                XmlElement btcgndaddEle = (deNewDoc.GetNode(StringTable.StringLookup.GetString(86476)) as XmlElement);
                XmlNodeList btcgndes = btcgndaddEle.SelectNodes(StringTable.StringLookup.GetString(86504));
                // btc nodes are simply appended, in source order, with no anchor.
                foreach (XmlNode item in btcgndes)
                {
                    XmlNode fa = btcgndEle.OwnerDocument.ImportNode(item, true);
                    btcgndEle.AppendChild(fa);
                }

                // After the append, every node the lookup path selects under btcgndEle, old or
                // new, gets textPath set to 5, replacing any earlier value.
                XmlNodeList fapds = btcgndEle.SelectNodes(StringTable.StringLookup.GetString(135862));
                if (fapds != null)
                {
                    foreach (XmlElement item in fapds)
                    {
                        item.SetAttribute("textPath", "5");
                    }
                }

                XmlElement btcfagndEle = deDoc.GetNode("config/btc_fang_an_datas") as XmlElement;
                XmlElement btcfagndaddEle = (deNewDoc.GetNode(StringTable.StringLookup.GetString(86520)) as XmlElement);
                XmlNodeList btcfagndes = btcfagndaddEle.SelectNodes(StringTable.StringLookup.GetString(86504));
                // Same plain append for btc_fang_an_datas, followed by the same textPath reset.
                foreach (XmlNode item in btcfagndes)
                {
                    XmlNode fa = btcfagndEle.OwnerDocument.ImportNode(item, true);
                    btcfagndEle.AppendChild(fa);
                }

                XmlNodeList btcfagndesPd = btcfagndEle.SelectNodes(StringTable.StringLookup.GetString(135862));
                if (btcfagndesPd != null)
                {
                    foreach (XmlElement item in btcfagndesPd)
                    {
                        item.SetAttribute("textPath", "5");
                    }
                }

                XmlElement qcEle = deDoc.GetNode(StringTable.StringLookup.GetString(136048)) as XmlElement;
                XmlElement qcAddEle = (deNewDoc.GetNode(StringTable.StringLookup.GetString(136086)) as XmlElement);
                // The qc nodes are appended, then matched again in the next query together with
                // the nodes already present.
                XmlNodeList qces = qcAddEle.SelectNodes(StringTable.StringLookup.GetString(136114));
                foreach (XmlNode item in qces)
                {
                    XmlNode fa = qcEle.OwnerDocument.ImportNode(item, true);
                    qcEle.AppendChild(fa);
                }

                XmlNodeList btcfagndesQc = qcEle.SelectNodes(StringTable.StringLookup.GetString(136114));
                // Each node's textPath is mapped to one attribute: two values share one setting,
                // one value has its own, two more share a third, and other values leave the node
                // unchanged. A node without textPath throws on the Value access.
                foreach (XmlElement item in btcfagndesQc)
                {
                    if (item.Attributes["textPath"].Value == StringTable.StringLookup.GetString(136130) || item.Attributes["textPath"].Value == StringTable.StringLookup.GetString(136178))
                    {
                        item.SetAttribute(StringTable.StringLookup.GetString(136220), StringTable.StringLookup.GetString(136244));
                    }
                    if (item.Attributes["textPath"].Value == StringTable.StringLookup.GetString(136278))
                    {
                        item.SetAttribute(StringTable.StringLookup.GetString(136220), StringTable.StringLookup.GetString(136314));
                    }
                    if (item.Attributes["textPath"].Value == StringTable.StringLookup.GetString(136340) || item.Attributes["textPath"].Value == StringTable.StringLookup.GetString(136376))
                    {
                        item.SetAttribute(StringTable.StringLookup.GetString(136220), StringTable.StringLookup.GetString(136412));
                    }

                }
                // zaojia.de is saved once, after all of its sections are merged. From here deDoc
                // is reused for other files.
                deDoc.save(false);
                deDoc = null;

                deDoc = new XmlHelper(Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(97778)), false);
                XmlElement gcxEle = (deDoc.GetNode("gg_tzxx") as XmlElement);
                XmlElement gcxaddEle = (deNewDoc.GetNode("gg_tzxx") as XmlElement);
                XmlNodeList gcxes = gcxaddEle.SelectNodes("tzx");
                XmlNode zbbh;
                // tzx nodes follow the same prefix-to-anchor rule, with lookup paths as anchors.
                // This file is saved on its own before the next one is opened.
                foreach (XmlNode item in gcxes)
                {
                    dftagEle = null;
                    zbbh = gcxEle.OwnerDocument.ImportNode(item, true);
                    if (zbbh.Attributes["mzb"].Value.StartsWith("01"))
                    {
                        dftagEle = deDoc.GetNode(StringTable.StringLookup.GetString(136486)) as XmlElement;
                    }
                    if (zbbh.Attributes["mzb"].Value.StartsWith("02"))
                    {
                        dftagEle = deDoc.GetNode(StringTable.StringLookup.GetString(136550)) as XmlElement;
                    }
                    if (zbbh.Attributes["mzb"].Value.StartsWith("03"))
                    {
                        dftagEle = deDoc.GetNode(StringTable.StringLookup.GetString(136614)) as XmlElement;
                    }
                    if (dftagEle != null)
                    {
                        gcxEle.InsertBefore(zbbh, dftagEle);
                    }
                    else
                    {
                        gcxEle.AppendChild(zbbh);
                    }
                }

                deDoc.save(false);
                deDoc = null;

                deDoc = new XmlHelper(Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(136678)), false);
                MubanList mbt;
                XmlElement xe;
                XmlNode mbNode;
                XmlElement mbtEle = deDoc.GetNode(StringTable.StringLookup.GetString(136716)) as XmlElement;
                XmlElement mbtAddEle = deNewDoc.GetNode(StringTable.StringLookup.GetString(136784)) as XmlElement;
                XmlNodeList mbtes = mbtAddEle.SelectNodes(StringTable.StringLookup.GetString(136848));
                // Each imported template node is appended to the file and also added to the shared
                // MbList as a MubanList with Jjff 12 (14 in the next loop). The attributes mc,
                // file, mark, dqMark and zyMark fill Mc, File, DekId, DiquMark and ZyMark.
                // GetAttribute returns an empty string for an absent attribute, so a missing one
                // becomes an empty field, not an error.
                foreach (XmlNode item in mbtes)
                {
                    mbNode = mbtEle.OwnerDocument.ImportNode(item, true);
                    mbtEle.AppendChild(mbNode);
                    xe = mbNode as XmlElement;

                    mbt = new MubanList();
                    mbt.Jjff = "12";
                    mbt.Mc = xe.GetAttribute("mc").ToString();
                    mbt.File = xe.GetAttribute("file").ToString();
                    mbt.DekId = xe.GetAttribute("mark").ToString();
                    mbt.DiquMark = xe.GetAttribute("dqMark").ToString();
                    mbt.ZyMark = xe.GetAttribute("zyMark").ToString();

                    GlobalZaoJia.gSet.DeData.MbList.Add(mbt);
                }

                mbtEle = deDoc.GetNode(StringTable.StringLookup.GetString(136926)) as XmlElement;
                mbtAddEle = deNewDoc.GetNode(StringTable.StringLookup.GetString(136994)) as XmlElement;
                mbtes = mbtAddEle.SelectNodes(StringTable.StringLookup.GetString(136848));
                foreach (XmlNode item in mbtes)
                {
                    mbNode = mbtEle.OwnerDocument.ImportNode(item, true);
                    mbtEle.AppendChild(mbNode);
                    xe = mbNode as XmlElement;

                    mbt = new MubanList();
                    mbt.Jjff = "14";
                    mbt.Mc = xe.GetAttribute("mc").ToString();
                    mbt.File = xe.GetAttribute("file").ToString();
                    mbt.DekId = xe.GetAttribute("mark").ToString();
                    mbt.DiquMark = xe.GetAttribute("dqMark").ToString();
                    mbt.ZyMark = xe.GetAttribute("zyMark").ToString();

                    GlobalZaoJia.gSet.DeData.MbList.Add(mbt);
                }

                deDoc.save(false);
                deDoc = null;
                // deNewDoc is released only after its last use above.
                deNewDoc = null;


                // Both settings reloads run only after all three XML files have been saved.
                Settings.getInstance().GetDEDataFLInfo();

                Settings.getInstance().GetJJCXDataInfo();

                DBHelper sdgldb = new DBHelper("", DBHelper.ProviderType.SQLite);
                // The same lookup prefix used for quota file names is joined with ".de" here. A
                // missing file skips these statements without error.
                string sdglpp = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + ".de");
                if (File.Exists(sdglpp))
                {
                    List<string> sdglsql = new List<string>();
                    sdgldb.ConnectionString = StringTable.StringLookup.GetString(68520) + sdglpp;
                    sdgldb.OpenConn();
                    string semstr = StringTable.StringLookup.GetString(137078);
                    sdglsql.Add(semstr);
                    string mbbh = StringTable.StringLookup.GetString(137174);
                    // The second and third statements are each a prefix, a numbering value and a
                    // shared suffix joined together; all four go in one batch.
                    semstr = StringTable.StringLookup.GetString(137384) + mbbh + StringTable.StringLookup.GetString(91842);
                    sdglsql.Add(semstr);
                    mbbh = StringTable.StringLookup.GetString(137610);
                    semstr = StringTable.StringLookup.GetString(137660) + mbbh + StringTable.StringLookup.GetString(91842);
                    sdglsql.Add(semstr);
                    sdglsql.Add(StringTable.StringLookup.GetString(137880));
                    sdgldb.Execute_Trans_SQLite(sdglsql);
                    sdgldb.CloseConn();
                }

                BeldeDor.Win.ZaoJia.Common.Helpers.XmlHelper deDocConfigUserJCT = new BeldeDor.Win.ZaoJia.Common.Helpers.XmlHelper(Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(23682)), false);
                XmlElement userXmlJCT;
                userXmlJCT = deDocConfigUserJCT.GetNode("config/user") as XmlElement;
                // MeunShouShuoming is added only when the user node exists, the element is not
                // there yet and the anchor node is found, so running this again adds no second
                // copy.
                if (userXmlJCT != null)
                {
                    XmlElement cfgMeunShouShuoming = deDocConfigUserJCT.GetNode("config/user/MeunShouShuoming") as XmlElement;
                    if (cfgMeunShouShuoming == null)
                    {
                        XmlElement cfgMenu = deDocConfigUserJCT.GetNode(StringTable.StringLookup.GetString(138184)) as XmlElement;
                        if (cfgMenu != null)
                        {
                            XmlElement cfgMeunNode = deDocConfigUserJCT.doc.CreateElement("MeunShouShuoming");
                            cfgMeunNode.SetAttribute("is_qtxsxx", "false");
                            cfgMeunNode.SetAttribute(StringTable.StringLookup.GetString(138326), "false");
                            cfgMeunNode.SetAttribute(StringTable.StringLookup.GetString(138340), StringTable.StringLookup.GetString(12950));
                            cfgMeunNode.SetAttribute(StringTable.StringLookup.GetString(24858), StringTable.StringLookup.GetString(138350));
                            cfgMeunNode.SetAttribute(StringTable.StringLookup.GetString(8502), "false");
                            // The new element goes just before the anchor, which must be a child
                            // of userXmlJCT for InsertBefore to succeed.
                            userXmlJCT.InsertBefore(cfgMeunNode, cfgMenu);
                        }
                    }
                }
                // The same guarded insertion is repeated for a second node path given by lookup
                // strings, with the same attribute set.
                userXmlJCT = deDocConfigUserJCT.GetNode(StringTable.StringLookup.GetString(138364)) as XmlElement;
                if (userXmlJCT != null)
                {
                    XmlElement cfgMeunShouShuoming = deDocConfigUserJCT.GetNode(StringTable.StringLookup.GetString(138402)) as XmlElement;
                    if (cfgMeunShouShuoming == null)
                    {
                        XmlElement cfgMenu = deDocConfigUserJCT.GetNode(StringTable.StringLookup.GetString(138490)) as XmlElement;
                        if (cfgMenu != null)
                        {
                            XmlElement cfgMeunNode = deDocConfigUserJCT.doc.CreateElement("MeunShouShuoming");
                            cfgMeunNode.SetAttribute("is_qtxsxx", "false");
                            cfgMeunNode.SetAttribute(StringTable.StringLookup.GetString(138326), "false");
                            cfgMeunNode.SetAttribute(StringTable.StringLookup.GetString(138340), StringTable.StringLookup.GetString(12950));
                            cfgMeunNode.SetAttribute(StringTable.StringLookup.GetString(24858), StringTable.StringLookup.GetString(138350));
                            cfgMeunNode.SetAttribute(StringTable.StringLookup.GetString(8502), "false");
                            userXmlJCT.InsertBefore(cfgMeunNode, cfgMenu);
                        }
                    }
                }
                // The file is saved even when neither insertion took place.
                deDocConfigUserJCT.save(false);
                deDocConfigUserJCT = null;

                // Runs after the config save above, with an empty argument.
                Settings.getInstance().GetConfigUserDef("");

                // The version is written only here, after every earlier step has succeeded. An
                // early return or an exception leaves it unchanged.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 958;
                Settings.getInstance().SaveVersionInfo();


                return "";
            }
            catch (Exception ex)
            {
                #region log
                // The exception text is wrapped in a fixed Chinese message asking the user to
                // contact technical support, and the caller receives it as the non-empty result.
                string strEx = "升级失败－" + ex.Message + "，请联系技术支持！";
                #endregion
                return strEx;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal: a'b becomes
        /// a''b. Convert.ToString gives an empty string for null and for DBNull, so those values
        /// become an empty literal.
        /// </summary>
        private static string EscapeSqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
