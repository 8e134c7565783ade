/*
 * Applies two upgrade steps to the program's local databases and configuration. Each step returns
 * an empty string on success or a message on failure. Each step walks the DeList entries picked by
 * a FilterCache predicate, opens the SQLite file each one names under the data directory, runs a
 * batch of SQL statements and closes it; entries whose file is absent are skipped. UpgradeTo966
 * also patches two shared databases through UpgradeDatabase and copies XML nodes into
 * XH_NetConfig.xml. Each step stores its version number through Settings only at its end, so an
 * exception leaves the previously recorded version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using System.Text;
using System.IO;
using System.Data.OleDb;
using System.Xml;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
	public partial class XiTongShengJi
	{
        /// <summary>
        /// Order matters: it runs the Rule32 pass, the two UpgradeDatabase calls, the Rule33,
        /// Rule34 and Rule35 passes, the XML merge, and then records 966. Nothing here undoes
        /// batches that already ran when a later step fails.
        /// </summary>
        private string UpgradeTo966()
        {
            try
            {
                // Receives UpgradeDatabase's result; an empty string means that call succeeded.
                string msg = "";

                List<string> StrSql;
                string strPath;

                // Only entries accepted by MatchesZybjRule32 are touched; the predicate is an
                // instance method of the shared FilterCache.Instance.
                foreach (var item in GlobalZaoJia.gSet.DeData.DeList.Where(FilterCache.Instance.MatchesZybjRule32))
                {
                    StrSql = new List<string>();

                    // The connection string passed here is replaced below before OpenConn is
                    // called.
                    DBHelper DBH_Sqlite_Tmp = new DBHelper("", DBHelper.ProviderType.SqlServer);
                    if (item != null)
                    {
                        // DeFilePath is appended to a looked-up prefix and joined to
                        // DirHelper.DataDir. A missing file skips the entry before any connection
                        // is opened.
                        strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + item.DeFilePath);
                        if (!File.Exists(strPath)) { continue; }
                        DBH_Sqlite_Tmp.ConnectionString = string.Format("DataSource={0}", strPath); ;
                        DBH_Sqlite_Tmp.OpenConn();

                        var strSql = StringTable.StringLookup.GetString(168944);

                        // The one statement is a looked-up prefix, a looked-up body and a closing
                        // parenthesis.
                        StrSql.Add(StringTable.StringLookup.GetString(168988) + strSql + " )");

                        // There is no finally, so if this throws, CloseConn is skipped and the
                        // outer catch returns the failure message.
                        DBH_Sqlite_Tmp.Execute_Trans_SQLite(StrSql);
                        DBH_Sqlite_Tmp.CloseConn();
                    }
                }

                // Two shared databases follow, each given a fixed statement list. The calls share
                // the third and fourth arguments and differ only in path, statements and the
                // second flag (false, then true).
                StrSql = new List<string>();

                strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + StringTable.StringLookup.GetString(169144));
                StrSql.Clear();
                StrSql.Add(StringTable.StringLookup.GetString(169190));
                StrSql.Add(StringTable.StringLookup.GetString(169350));
                StrSql.Add(StringTable.StringLookup.GetString(169518));
                msg = UpgradeDatabase(strPath, StrSql, StringTable.StringLookup.GetString(79444), StringTable.StringLookup.GetString(169694), false, false, false, false);
                // A non-empty result ends the step at once: the later passes, the XML merge and
                // the version bump do not run.
                if (msg != "") { return msg; }

                StrSql = new List<string>();

                strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + StringTable.StringLookup.GetString(169704));
                StrSql.Clear();
                StrSql.Add(StringTable.StringLookup.GetString(169750));
                StrSql.Add(StringTable.StringLookup.GetString(169852));
                msg = UpgradeDatabase(strPath, StrSql, StringTable.StringLookup.GetString(79444), StringTable.StringLookup.GetString(169694), false, true, false, false);
                if (msg != "") { return msg; }

                // For each matching file, three statements are built and run together.
                foreach (var item in GlobalZaoJia.gSet.DeData.DeList.Where(FilterCache.Instance.MatchesZybjRule33))
                {
                    StrSql = new List<string>();

                    DBHelper DBH_Sqlite_Tmp = new DBHelper("", DBHelper.ProviderType.SqlServer);
                    if (item != null)
                    {
                        strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + item.DeFilePath);
                        if (!File.Exists(strPath)) { continue; }
                        DBH_Sqlite_Tmp.ConnectionString = string.Format("DataSource={0}", strPath); ;
                        DBH_Sqlite_Tmp.OpenConn();

                        string qq;
                        qq = StringTable.StringLookup.GetString(170022);
                        // The WHERE clause chains LIKE tests on MethList.meth. After the looked-up
                        // first term it adds D93190 through D93247 (58 terms) and D93250 through
                        // D93259 (10 terms), so D93248 and D93249 are not matched. For example, i
                        // = 190 adds " or m.meth like 'D93190%' ".
                        for (int i = 190; i <= 247; i++)
                        {
                            qq += " or m.meth like 'D93" + i.ToString() + "%' ";
                        }
                        for (int i = 250; i <= 259; i++)
                        {
                            qq += " or m.meth like 'D93" + i.ToString() + "%' ";
                        }
                        // MethProf rows whose MethofId is the id of a matching MethList row get
                        // CenLineEnd = '1'.
                        StrSql.Add("UPDATE MethProf SET CenLineEnd = '1' WHERE MethofId in ( select id from MethList m where " + qq + " )");

                        // Six fixed code prefixes select the rows whose PnearFirst is set.
                        qq = @"m.meth like 'R39%' or m.meth like 'R311%' or m.meth like 'R314%' or m.meth like 'R315%' or m.meth like 'R316%' or m.meth like 'R319%'";
                        StrSql.Add("UPDATE MethProf SET PnearFirst = '1' WHERE MethofId in ( select id from MethList m where " + qq + " )");

                        qq = StringTable.StringLookup.GetString(170364);
                        // Each row is an inclusive start-end pair, so a single code such as 543 is
                        // written {543, 543}. This table yields 24 + 1 + 1 + 3 = 29 numbers, and
                        // each is wrapped in the same three looked-up fragments.
                        int[,] ranges = { { 514, 537 }, { 543, 543 }, { 545, 545 }, { 547, 549 } };
                        for (int r = 0; r < ranges.GetLength(0); r++)
                        {
                            for (int i = ranges[r, 0]; i <= ranges[r, 1]; i++)
                            {
                                qq += StringTable.StringLookup.GetString(170402) + i.ToString() + StringTable.StringLookup.GetString(170414) + i.ToString() + StringTable.StringLookup.GetString(170428);
                            }
                        }
                        qq += StringTable.StringLookup.GetString(170438);
                        // The second table yields 3 + 2 + 3 + 3 + 4 + 4 + 2 = 21 numbers.
                        // GetLength(0) is read again, so the loop follows the new array's seven
                        // rows.
                        ranges = new int[,] { { 555, 557 }, { 559, 560 }, { 561, 563 }, { 565, 567 }, { 569, 572 }, { 574, 577 }, { 580, 581 } };
                        for (int r = 0; r < ranges.GetLength(0); r++)
                        {
                            for (int i = ranges[r, 0]; i <= ranges[r, 1]; i++)
                            {
                                qq += StringTable.StringLookup.GetString(170402) + i.ToString() + StringTable.StringLookup.GetString(170414) + i.ToString() + StringTable.StringLookup.GetString(170428);
                            }
                        }
                        // This statement prefix is reused for the first statement of the Rule34
                        // pass.
                        StrSql.Add(StringTable.StringLookup.GetString(170458) + qq + " )");

                        DBH_Sqlite_Tmp.Execute_Trans_SQLite(StrSql);
                        DBH_Sqlite_Tmp.CloseConn();
                    }
                }

                // For each matching file, two statements are built, each closed with ")".
                foreach (var item in GlobalZaoJia.gSet.DeData.DeList.Where(FilterCache.Instance.MatchesZybjRule34))
                {
                    StrSql = new List<string>();
                    DBHelper DBH_Sqlite_Tmp = new DBHelper("", DBHelper.ProviderType.SqlServer);
                    if (item != null)
                    {
                        string strSql;
                        strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + item.DeFilePath);
                        if (!File.Exists(strPath))
                        {
                            continue;
                        }

                        DBH_Sqlite_Tmp.ConnectionString = string.Format("DataSource={0}", strPath);
                        DBH_Sqlite_Tmp.OpenConn();

                        // The clause starts with the bare column name JieBan, then adds nine OR
                        // JieBan LIKE terms for '%S172%' through '%S180%'. The looked-up fragment
                        // completes it.
                        strSql = "JieBan";
                        for (int i = 172; i <= 180; i++)
                        {
                            strSql += " OR JieBan LIKE '%S" + i.ToString() + "%' ";
                        }
                        strSql += StringTable.StringLookup.GetString(170612);

                        StrSql.Add(StringTable.StringLookup.GetString(170458) + strSql + " )");
                        strSql = StringTable.StringLookup.GetString(170778);
                        StrSql.Add(StringTable.StringLookup.GetString(170924) + strSql + " )");

                        DBH_Sqlite_Tmp.Execute_Trans_SQLite(StrSql);
                        DBH_Sqlite_Tmp.CloseConn();
                    }
                }

                // For each matching file, two fixed looked-up statements run as one list.
                foreach (var item in GlobalZaoJia.gSet.DeData.DeList.Where(FilterCache.Instance.MatchesZybjRule35))
                {
                    StrSql = new List<string>();
                    DBHelper DBH_Sqlite_Tmp = new DBHelper("", DBHelper.ProviderType.SqlServer);
                    if (item != null)
                    {
                        strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + item.DeFilePath);
                        if (!File.Exists(strPath))
                        {
                            continue;
                        }

                        DBH_Sqlite_Tmp.ConnectionString = string.Format("DataSource={0}", strPath);
                        DBH_Sqlite_Tmp.OpenConn();

                        StrSql.Add(StringTable.StringLookup.GetString(171044));
                        StrSql.Add(StringTable.StringLookup.GetString(171198));

                        DBH_Sqlite_Tmp.Execute_Trans_SQLite(StrSql);
                        DBH_Sqlite_Tmp.CloseConn();
                    }
                }

                // Two subtrees from a second XML file in the data directory are appended into
                // XH_NetConfig.xml. ImportNode with deep = true copies each node and its
                // descendants into the target document. AppendChild needs this because a node
                // owned by another XmlDocument cannot be appended directly.
                XmlHelper NetConfigXMLHelper = null;
                String NetConfigXMLPath = Path.Combine(DirHelper.DataDir, "XH_NetConfig.xml");
                NetConfigXMLHelper = new XmlHelper(NetConfigXMLPath, false);
                String SourceXMLPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(171354));
                XmlHelper SourceXMLHelper = new XmlHelper(SourceXMLPath, false);
                // The first copy goes under the root PgNode element; the second goes under an
                // element found by a looked-up path.
                XmlElement xn = NetConfigXMLHelper.GetNode("/PgNode") as XmlElement;
                XmlNode xn2 = SourceXMLHelper.GetNode(StringTable.StringLookup.GetString(171424));
                XmlNode xn3 = xn.OwnerDocument.ImportNode(xn2, true);
                xn.AppendChild(xn3);
                xn = NetConfigXMLHelper.GetNode(StringTable.StringLookup.GetString(171582)) as XmlElement;
                xn2 = SourceXMLHelper.GetNode(StringTable.StringLookup.GetString(171662));
                xn3 = xn.OwnerDocument.ImportNode(xn2, true);
                xn.AppendChild(xn3);

                // Only the target file is saved; the source file is only read.
                NetConfigXMLHelper.save(false);
                NetConfigXMLHelper = null;

                // Set only after every pass and the XML merge have finished, so the recorded
                // version reflects a completed step.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 966;
                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception ex)
            {
                // The number 23 tags this step's message; the exception text follows on its own
                // line.
                return "提示\t更新失败！ 23\r\n" + ex.Message + "\r\n";
            }
        }

        /// <summary>
        /// Runs one pass over the entries picked by MatchesZybjRule36 and changes ConfigProtect in
        /// each file's Config table to VARCHAR(255). It then records 967. As in UpgradeTo966,
        /// missing files are skipped and any exception becomes a message, here tagged 73.
        /// </summary>
        private string UpgradeTo967()
        {
            try
            {
                List<string> StrSql;
                string strPath;

                foreach (var item in GlobalZaoJia.gSet.DeData.DeList.Where(FilterCache.Instance.MatchesZybjRule36))
                {
                    StrSql = new List<string>();

                    DBHelper DBH_Sqlite_Tmp = new DBHelper("", DBHelper.ProviderType.SqlServer);
                    if (item != null)
                    {
                        strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + item.DeFilePath);
                        // Skipping happens before OpenConn, so no connection is opened for a
                        // missing file.
                        if (!File.Exists(strPath)) { continue; }
                        DBH_Sqlite_Tmp.ConnectionString = string.Format("DataSource={0}", strPath);
                        DBH_Sqlite_Tmp.OpenConn();

                        StrSql.Add("ALTER TABLE Config ALTER COLUMN ConfigProtect VARCHAR(255)");

                        DBH_Sqlite_Tmp.Execute_Trans_SQLite(StrSql);
                        DBH_Sqlite_Tmp.CloseConn();
                    }
                }

                // Reached only when every selected file's statement ran without throwing.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 967;
                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception ex)
            {
                return "提示\t更新失败！ 73\r\n" + ex.Message + "\r\n";
            }
        }

        /// <summary>
        /// Holds a Zybj value for a filter. MatchesTargetZybj uses ordinal string ==, so a
        /// difference in case is a mismatch, and null matches only null.
        /// </summary>
        private sealed class UpgradeContext
        {
            public string strZybj;

            internal bool MatchesTargetZybj(DeList h)
            {
                return h.Zybj == strZybj;
            }
        }

        [Serializable]
        private sealed partial class FilterCache
        {
            /// <summary>
            /// Shared instance whose methods serve as the Where predicates in the upgrade steps.
            /// </summary>
            public static readonly FilterCache Instance = new FilterCache();
            /// <summary>
            /// Static delegate slots that belong to the class, not to Instance, so any value stored
            /// in one is shared program-wide.
            /// </summary>
            public static Func<DeList, bool> CachedFilter01;
            public static Func<DeList, bool> CachedFilter02;
            public static Func<DeList, bool> CachedFilter03;
            public static Func<DeList, bool> CachedFilter04;
            public static Func<DeList, bool> CachedFilter05;
            public static Func<DeList, bool> CachedFilter06;
            public static Func<DeList, bool> CachedFilter07;
            public static Func<DeList, bool> CachedFilter08;
            public static Func<DeList, bool> CachedFilter09;
            public static Func<DeList, bool> CachedFilter10;
            public static Func<DeList, bool> CachedFilter11;
            public static Func<DeList, bool> CachedFilter12;
            public static Func<DeList, bool> CachedFilter13;
            public static Func<DeList, bool> CachedFilter14;
            public static Func<DeList, bool> CachedFilter15;
            public static Func<DeList, bool> CachedFilter16;
            public static Func<DeList, bool> CachedFilter17;
            public static Func<DeList, bool> CachedFilter18;
            public static Func<DeList, bool> CachedFilter19;
            public static Func<DeList, bool> CachedFilter20;
            public static Func<DeList, bool> CachedFilter21;
            public static Func<string, bool> CachedStringFilter01;
            public static Func<string, bool> CachedStringFilter02;
            public static Func<DeList, bool> CachedFilter22;
            public static Func<DeList, bool> CachedFilter23;
            public static Func<DeList, bool> CachedFilter24;
            public static Func<string, bool> CachedStringFilter03;
            public static Func<DeList, bool> CachedFilter25;
            public static Func<DeList, bool> CachedFilter26;
            public static Func<string, bool> CachedStringFilter04;
            public static Func<DeList, bool> CachedFilter27;
            public static Func<DeList, bool> CachedFilter28;
            public static Func<DeList, bool> CachedFilter29;
            public static Func<DeList, bool> CachedFilter30;
            public static Func<DeList, bool> CachedFilter31;
            public static Func<DeList, bool> CachedFilter32;
            public static Func<DeList, bool> CachedFilter33;
            public static Func<DeList, bool> CachedFilter34;
            public static Func<DeList, bool> CachedFilter35;
            public static Func<DeList, bool> CachedFilterPass1;
            public static Func<DeList, bool> CachedFilterPass2;
            public static Func<DeList, bool> CachedFilterPass3;
            public static Func<DeList, bool> CachedFilterPass4;
            public static Func<DeList, bool> CachedFilterLegacy;

            /// <summary>
            /// True when Zybj equals either of two looked-up strings. The first of these, 79444, is
            /// also the string passed as UpgradeDatabase's third argument in UpgradeTo966.
            /// </summary>
            internal bool MatchesZybjGroupAOrB(DeList h)
            {
                return h.Zybj == StringTable.StringLookup.GetString(79444) || h.Zybj == StringTable.StringLookup.GetString(174080);
            }

            /// <summary>
            /// Matches only the first string of MatchesZybjGroupAOrB.
            /// </summary>
            internal bool MatchesZybjGroupA(DeList h)
            {
                return h.Zybj == StringTable.StringLookup.GetString(79444);
            }

            /// <summary>
            /// Compares with a third looked-up string that neither of the other two predicates
            /// checks.
            /// </summary>
            internal bool MatchesZybjGroupC(DeList h)
            {
                return h.Zybj == StringTable.StringLookup.GetString(174090);
            }
        }
    }
}
