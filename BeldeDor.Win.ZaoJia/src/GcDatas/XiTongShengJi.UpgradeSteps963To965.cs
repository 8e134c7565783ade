/*
 * Upgrades the program's SQLite data files step by step, with one private method per target
 * version (963, 964, 965) in the partial XiTongShengJi class. Each method builds lists of
 * statements fetched from StringTable by numeric key, opens a DBHelper connection per file, hands
 * the list to Execute_Trans_SQLite and closes the connection; two batches in 963 go through
 * UpgradeDatabase instead. Per-file passes walk GlobalZaoJia.gSet.DeData.DeList and touch only
 * entries with a non-empty DeFilePath whose file exists. Only after all of a method's steps finish
 * does it write its number into gSet.Version.SysUpdateVersion and call
 * Settings.getInstance().SaveVersionInfo(). Success returns an empty string; a caught exception or
 * a non-empty UpgradeDatabase result comes back as a message instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public partial class XiTongShengJi
    {
        /// <summary>
        /// Upgrades to 963 in stages: one 42-statement batch on the main database file, three
        /// successive passes over every existing DeList file, then two UpgradeDatabase calls. A
        /// non-empty result from either call returns at once, so SysUpdateVersion is not raised
        /// even though the earlier stages have already run.
        /// </summary>
        private string UpgradeTo963()
        {
            try
            {
                string querysql = string.Empty;

                List<string> listSql = new List<string>();

                DBHelper dbs = new DBHelper("", DBHelper.ProviderType.SqlLite);
                // The 68548 table string is concatenated onto the file name before Path.Combine
                // adds DataDir, so no separator is placed between the two; the DeList file paths
                // below are built the same way, while the UpgradeDatabase paths use the 78880
                // prefix instead.
                string strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + StringTable.StringLookup.GetString(91116));

                // DBHelper is created with an empty connection string; every connection in this
                // file gets its real one here, the 68520 prefix followed by the full path, before
                // OpenConn is called.
                dbs.ConnectionString = StringTable.StringLookup.GetString(68520) + strPath;
                dbs.OpenConn();

                listSql.Clear();

                // Fetched once and spliced into eight of the statements below, each time between a
                // statement-specific leading string and the shared 147892 trailing string.
                string columnSql = StringTable.StringLookup.GetString(147432);

                // The first twelve entries repeat one pattern four times: a standalone statement,
                // then two spliced ones. For example 147522 is added as is, then 147612 +
                // columnSql + 147892, then 147900 + columnSql + 147892.
                querysql = StringTable.StringLookup.GetString(147522);
                listSql.Add(querysql);

                querysql = StringTable.StringLookup.GetString(147612) + columnSql + StringTable.StringLookup.GetString(147892);
                listSql.Add(querysql);

                querysql = StringTable.StringLookup.GetString(147900) + columnSql + StringTable.StringLookup.GetString(147892);
                listSql.Add(querysql);

                querysql = StringTable.StringLookup.GetString(148182);
                listSql.Add(querysql);

                querysql = StringTable.StringLookup.GetString(148276) + columnSql + StringTable.StringLookup.GetString(147892);
                listSql.Add(querysql);

                querysql = StringTable.StringLookup.GetString(148560) + columnSql + StringTable.StringLookup.GetString(147892);
                listSql.Add(querysql);

                querysql = StringTable.StringLookup.GetString(148846);
                listSql.Add(querysql);

                querysql = StringTable.StringLookup.GetString(148940) + columnSql + StringTable.StringLookup.GetString(147892);
                listSql.Add(querysql);

                querysql = StringTable.StringLookup.GetString(149224) + columnSql + StringTable.StringLookup.GetString(147892);
                listSql.Add(querysql);

                querysql = StringTable.StringLookup.GetString(149510);
                listSql.Add(querysql);

                querysql = StringTable.StringLookup.GetString(149604) + columnSql + StringTable.StringLookup.GetString(147892);
                listSql.Add(querysql);

                querysql = StringTable.StringLookup.GetString(149884) + columnSql + StringTable.StringLookup.GetString(147892);
                listSql.Add(querysql);

                // Twenty-eight more statements are added as they stand, and two more after them,
                // giving 12 + 28 + 2 = 42 in all; list order is the order in which they are handed
                // over for execution.
                listSql.Add(StringTable.StringLookup.GetString(150170));
                listSql.Add(StringTable.StringLookup.GetString(150382));
                listSql.Add(StringTable.StringLookup.GetString(150590));
                listSql.Add(StringTable.StringLookup.GetString(150802));
                listSql.Add(StringTable.StringLookup.GetString(151010));
                listSql.Add(StringTable.StringLookup.GetString(151222));
                listSql.Add(StringTable.StringLookup.GetString(151430));
                listSql.Add(StringTable.StringLookup.GetString(151638));
                listSql.Add(StringTable.StringLookup.GetString(151842));
                listSql.Add(StringTable.StringLookup.GetString(152052));
                listSql.Add(StringTable.StringLookup.GetString(152266));
                listSql.Add(StringTable.StringLookup.GetString(152472));
                listSql.Add(StringTable.StringLookup.GetString(152682));
                listSql.Add(StringTable.StringLookup.GetString(152896));
                listSql.Add(StringTable.StringLookup.GetString(153102));
                listSql.Add(StringTable.StringLookup.GetString(153312));
                listSql.Add(StringTable.StringLookup.GetString(153526));
                listSql.Add(StringTable.StringLookup.GetString(153732));
                listSql.Add(StringTable.StringLookup.GetString(153938));
                listSql.Add(StringTable.StringLookup.GetString(154148));
                listSql.Add(StringTable.StringLookup.GetString(154350));
                listSql.Add(StringTable.StringLookup.GetString(154558));
                listSql.Add(StringTable.StringLookup.GetString(154766));
                listSql.Add(StringTable.StringLookup.GetString(154974));
                listSql.Add(StringTable.StringLookup.GetString(155182));
                listSql.Add(StringTable.StringLookup.GetString(155390));
                listSql.Add(StringTable.StringLookup.GetString(155598));
                listSql.Add(StringTable.StringLookup.GetString(155806));

                querysql = StringTable.StringLookup.GetString(156014);
                listSql.Add(querysql);

                querysql = StringTable.StringLookup.GetString(156526);
                listSql.Add(querysql);

                // The whole list goes over in one call, and the main connection is closed before
                // the per-file passes open their own.
                dbs.Execute_Trans_SQLite(listSql);

                dbs.CloseConn();

                // First of three per-file passes. Each pass makes a new list and DBHelper for
                // every entry, and one pass finishes over all files before the next starts, so
                // every existing file gets the 9-statement batch, then the 3-statement one, then
                // the 12-statement one.
                foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList.Where(p => !string.IsNullOrEmpty(p.DeFilePath)))
                {
                    listSql = new List<string>();
                    DBHelper dbd = new DBHelper("", DBHelper.ProviderType.SqlLite);

                    if (item != null)
                    {
                        strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + item.DeFilePath);
                    }
                    else
                    {
                        continue;
                    }
                    // An entry whose file is not on disk is skipped without error, so it is left
                    // out of every pass and nothing in the returned string reports it.
                    if (!File.Exists(strPath))
                    {
                        continue;
                    }
                    dbd.ConnectionString = StringTable.StringLookup.GetString(68520) + strPath;
                    dbd.OpenConn();

                    listSql.Add(StringTable.StringLookup.GetString(157046));
                    listSql.Add(StringTable.StringLookup.GetString(157294));
                    listSql.Add(StringTable.StringLookup.GetString(157518));
                    listSql.Add(StringTable.StringLookup.GetString(157698));
                    listSql.Add(StringTable.StringLookup.GetString(157876));
                    listSql.Add(StringTable.StringLookup.GetString(158058));
                    listSql.Add(StringTable.StringLookup.GetString(158270));
                    listSql.Add(StringTable.StringLookup.GetString(158480));
                    listSql.Add(StringTable.StringLookup.GetString(158690));

                    dbd.Execute_Trans_SQLite(listSql);

                    dbd.CloseConn();
                }

                // Second pass, with the same path building and skip rules and a 3-statement batch.
                foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList.Where(p => !string.IsNullOrEmpty(p.DeFilePath)))
                {
                    listSql = new List<string>();
                    DBHelper dbd = new DBHelper("", DBHelper.ProviderType.SqlLite);

                    if (item != null)
                    {
                        strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + item.DeFilePath);
                    }
                    else
                    {
                        continue;
                    }
                    if (!File.Exists(strPath))
                    {
                        continue;
                    }
                    dbd.ConnectionString = StringTable.StringLookup.GetString(68520) + strPath;
                    dbd.OpenConn();

                    listSql.Add(StringTable.StringLookup.GetString(158900));
                    listSql.Add(StringTable.StringLookup.GetString(159144));
                    listSql.Add(StringTable.StringLookup.GetString(159348));

                    dbd.Execute_Trans_SQLite(listSql);

                    dbd.CloseConn();
                }

                // Third pass, with a 12-statement batch; strPath is overwritten for each entry, so
                // after these loops it no longer holds the main database path.
                foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList.Where(p => !string.IsNullOrEmpty(p.DeFilePath)))
                {
                    listSql = new List<string>();
                    DBHelper dbd = new DBHelper("", DBHelper.ProviderType.SqlLite);

                    if (item != null)
                    {
                        strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + item.DeFilePath);
                    }
                    else
                    {
                        continue;
                    }
                    if (!File.Exists(strPath))
                    {
                        continue;
                    }
                    dbd.ConnectionString = StringTable.StringLookup.GetString(68520) + strPath;
                    dbd.OpenConn();

                    listSql.Add(StringTable.StringLookup.GetString(159528));
                    listSql.Add(StringTable.StringLookup.GetString(159770));
                    listSql.Add(StringTable.StringLookup.GetString(160040));
                    listSql.Add(StringTable.StringLookup.GetString(160266));
                    listSql.Add(StringTable.StringLookup.GetString(160478));
                    listSql.Add(StringTable.StringLookup.GetString(160692));
                    listSql.Add(StringTable.StringLookup.GetString(160906));
                    listSql.Add(StringTable.StringLookup.GetString(161148));
                    listSql.Add(StringTable.StringLookup.GetString(161474));
                    listSql.Add(StringTable.StringLookup.GetString(161700));
                    listSql.Add(StringTable.StringLookup.GetString(161912));
                    listSql.Add(StringTable.StringLookup.GetString(162126));

                    dbd.Execute_Trans_SQLite(listSql);

                    dbd.CloseConn();
                }

                List<string> listSql1 = new List<string>();
                // A separate database under the 78880 prefix, upgraded through UpgradeDatabase
                // rather than a DBHelper opened in this method.
                string strPath1 = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + StringTable.StringLookup.GetString(162340));

                listSql1.Clear();
                listSql1.Add(StringTable.StringLookup.GetString(162386));
                listSql1.Add(StringTable.StringLookup.GetString(162490));
                listSql1.Add(StringTable.StringLookup.GetString(162664));
                listSql1.Add(StringTable.StringLookup.GetString(162828));
                listSql1.Add(StringTable.StringLookup.GetString(162990));
                listSql1.Add(StringTable.StringLookup.GetString(163148));
                listSql1.Add(StringTable.StringLookup.GetString(163320));
                listSql1.Add(StringTable.StringLookup.GetString(163480));
                listSql1.Add(StringTable.StringLookup.GetString(163646));
                listSql1.Add(StringTable.StringLookup.GetString(163810));
                listSql1.Add(StringTable.StringLookup.GetString(163982));
                listSql1.Add(StringTable.StringLookup.GetString(164154));
                listSql1.Add(StringTable.StringLookup.GetString(164316));
                listSql1.Add(StringTable.StringLookup.GetString(164476));
                listSql1.Add(StringTable.StringLookup.GetString(164640));
                listSql1.Add(StringTable.StringLookup.GetString(164806));
                listSql1.Add(StringTable.StringLookup.GetString(164972));
                listSql1.Add(StringTable.StringLookup.GetString(165142));
                listSql1.Add(StringTable.StringLookup.GetString(165304));

                // UpgradeDatabase receives the path, the 19-statement list, two further table
                // strings and four false flags; an empty-string result is read as success, the
                // same convention these methods use for their own results.
                string result1 = UpgradeDatabase(strPath1, listSql1, StringTable.StringLookup.GetString(79444), StringTable.StringLookup.GetString(165470), false, false, false, false);
                // A non-empty result is returned unchanged, which skips the second database and
                // the version update.
                if (result1 != "")
                {
                    return result1;
                }

                List<string> listSql2 = new List<string>();
                // Second UpgradeDatabase target, with a 4-statement list and the same extra
                // arguments as the first call.
                string strPath2 = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + StringTable.StringLookup.GetString(165480));

                listSql2.Clear();
                listSql2.Add(StringTable.StringLookup.GetString(165530));
                listSql2.Add(StringTable.StringLookup.GetString(165634));
                listSql2.Add(StringTable.StringLookup.GetString(165830));
                listSql2.Add(StringTable.StringLookup.GetString(166020));

                string result2 = UpgradeDatabase(strPath2, listSql2, StringTable.StringLookup.GetString(79444), StringTable.StringLookup.GetString(165470), false, false, false, false);
                if (result2 != "")
                {
                    return result2;
                }

                // Reached only after every stage above succeeded. The in-memory number is set
                // first and SaveVersionInfo is called after it, so a failure anywhere earlier
                // leaves this method without touching either.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 963;

                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception ex)
            {
                // Any exception thrown above ends the method here, with ex.Message placed between
                // a leading string specific to this method and the 68496 trailing string shared by
                // all three methods; stages that ran before the exception are not undone here.
                string aa = StringTable.StringLookup.GetString(166204) + ex.Message + StringTable.StringLookup.GetString(68496);

                return aa;
            }
        }

        /// <summary>
        /// Upgrades to 964 with a single two-statement batch on the same main database file used by
        /// 963; there are no per-file or UpgradeDatabase stages.
        /// </summary>
        private string UpgradeTo964()
        {
            try
            {
                string querysql = string.Empty;

                List<string> listSql = new List<string>();

                DBHelper dbs = new DBHelper("", DBHelper.ProviderType.SqlLite);
                string strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + StringTable.StringLookup.GetString(91116));

                dbs.ConnectionString = StringTable.StringLookup.GetString(68520) + strPath;
                dbs.OpenConn();

                listSql.Clear();

                listSql.Add(StringTable.StringLookup.GetString(166234));
                listSql.Add(StringTable.StringLookup.GetString(166420));

                dbs.Execute_Trans_SQLite(listSql);

                dbs.CloseConn();

                // As in 963, the version is recorded only once the batch call has returned without
                // throwing.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 964;

                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception ex)
            {
                string aa = StringTable.StringLookup.GetString(166758) + ex.Message + StringTable.StringLookup.GetString(68496);

                return aa;
            }
        }

        /// <summary>
        /// Upgrades to 965 by running a 7-statement batch on each existing DeList file; the main
        /// database file is not opened.
        /// </summary>
        private string UpgradeTo965()
        {
            try
            {
                // Uses the same filter and skip rules as the 963 passes. With an empty DeList, or
                // no file on disk, no statements run, yet the version still advances to 965.
                foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList.Where(p => !string.IsNullOrEmpty(p.DeFilePath)))
                {
                    List<string> listSql = new List<string>();
                    DBHelper dbd = new DBHelper("", DBHelper.ProviderType.SqlLite);
                    string strPath;
                    if (item != null)
                    {
                        strPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + item.DeFilePath);
                    }
                    else
                    {
                        continue;
                    }
                    if (!File.Exists(strPath))
                    {
                        continue;
                    }
                    dbd.ConnectionString = StringTable.StringLookup.GetString(68520) + strPath;
                    dbd.OpenConn();

                    listSql.Add(StringTable.StringLookup.GetString(166788));
                    listSql.Add(StringTable.StringLookup.GetString(166900));
                    listSql.Add(StringTable.StringLookup.GetString(167012));
                    listSql.Add(StringTable.StringLookup.GetString(167434));
                    listSql.Add(StringTable.StringLookup.GetString(167824));
                    listSql.Add(StringTable.StringLookup.GetString(168214));
                    listSql.Add(StringTable.StringLookup.GetString(168604));

                    // Each file gets its own connection, opened and closed around its batch; if
                    // one file throws, files earlier in the list have already run their batch and
                    // later ones are not reached.
                    dbd.Execute_Trans_SQLite(listSql);

                    dbd.CloseConn();
                }

                GlobalZaoJia.gSet.Version.SysUpdateVersion = 965;

                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception ex)
            {
                // Same message shape as the other two methods, with this method's own leading
                // string and the shared trailing one.
                string aa = StringTable.StringLookup.GetString(168914) + ex.Message + StringTable.StringLookup.GetString(68496);

                return aa;
            }
        }
    }
}
