/*
 * Brings local SQLite data files up to system-upgrade levels 953 and 954 by running batches of
 * schema and data statements against them. Each step walks the DeList entries of
 * GlobalZaoJia.gSet.DeData, filtered by DeDbName or by MatchesZybjRule15, and opens the file named
 * "de_" plus DeFilePath under DirHelper.DataDir. It queues statements in a list and hands the
 * whole list to Execute_Trans_SQLite in one call per file. Two further files go through
 * UpgradeDatabase, and a non-empty reply from it ends the step early. Both methods return an empty
 * string on success or a message on failure, and they record the new SysUpdateVersion only after
 * every batch has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    /// <summary>
    /// 系统升级
    /// </summary>
    public partial class XiTongShengJi
    {


        /// <summary>
        /// Adds the 计算类型, 计算比例 and 其中类型 columns to several price and resource tables, plus 统计 and
        /// 排序 columns to fee tables. It returns "" when every batch has run, or the first non-empty
        /// UpgradeDatabase message, or an error text if anything throws.
        /// </summary>
        private string UpgradeToVersion953()
        {
            // Any exception from a helper or file call is turned into a returned message, so the
            // caller never sees it thrown and the version is not advanced.
            try
            {

                // Only entries whose DeDbName is 标准库 or 市场价 get the new jia columns here. Their wu
                // table is handled by the next loop.
                foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList.Where(c => c.DeDbName == "标准库" || c.DeDbName == "市场价"))
                {
                    List<string> sqls = new List<string>();
                    // A fresh helper per entry keeps each file's connection separate. Its
                    // connection string is set only once the file is known to exist.
                    DBHelper dbHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (item == null)
                    {
                        continue;
                    }
                    // For example, a DeFilePath of "x.db" resolves to DirHelper.DataDir plus
                    // "de_x.db".
                    string fullPath = Path.Combine(DirHelper.DataDir, $"de_{item.DeFilePath}");
                    // A listed library whose file is absent is skipped silently rather than
                    // treated as an error.
                    if (!File.Exists(fullPath))
                    {
                        continue;
                    }
                    else
                    {
                        dbHelper.ConnectionString = $"Data Source={fullPath}";
                        dbHelper.OpenConn();
                    }
                    // The defaults mean existing rows read 'Number' and 100 in the new columns,
                    // while 其中类型 starts empty. These statements assume the columns are not present
                    // yet.
                    sqls.Add("alter table jia add column 计算类型 varchar(10) default 'Number'");
                    sqls.Add("alter table jia add column 计算比例 double default 100");
                    sqls.Add("alter table jia add column 其中类型 varchar(50)");
                    // All three ALTER statements for this file are passed together, so they are
                    // handled as one batch.
                    dbHelper.Execute_Trans_SQLite(sqls);

                    // The connection is closed before the next entry opens its own file.
                    dbHelper.CloseConn();
                }

                // This filter is wider than the first loop's, adding 人材机_1. The 标准库 and 市场价 files
                // therefore receive both the jia and wu columns.
                foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList.Where(c => c.DeDbName == "标准库" || c.DeDbName == "市场价" || c.DeDbName == "人材机_1"))
                {
                    List<string> sqls = new List<string>();
                    DBHelper dbHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (item == null)
                    {
                        continue;
                    }
                    string fullPath = Path.Combine(DirHelper.DataDir, $"de_{item.DeFilePath}");
                    if (!File.Exists(fullPath))
                    {
                        continue;
                    }
                    else
                    {
                        dbHelper.ConnectionString = $"Data Source={fullPath}";
                        dbHelper.OpenConn();
                    }
                    sqls.Add("alter table wu add column 计算类型 varchar(10) default 'Number'");
                    sqls.Add("alter table wu add column 计算比例 double default 100");
                    sqls.Add("alter table wu add column 其中类型 varchar(50)");
                    dbHelper.Execute_Trans_SQLite(sqls);

                    dbHelper.CloseConn();
                }

                // The first configuration file is built from a looked-up base name plus "_1.db".
                // Its kou table gets the same three columns, followed by four looked-up
                // statements.
                List<string> 配置1Sqls = new List<string>();
                string 配置1Path = Path.Combine(DirHelper.DataDir, $"{StringTable.StringLookup.GetString(78880)}_1.db");
                // Clear on a just-created list has no effect. The list is only filled by the Add
                // calls after it.
                配置1Sqls.Clear();
                配置1Sqls.Add("alter table kou add column 计算类型 varchar(10) default 'Number'");
                配置1Sqls.Add("alter table kou add column 计算比例 double default 100");
                配置1Sqls.Add("alter table kou add column 其中类型 varchar(50)");
                配置1Sqls.Add(StringTable.StringLookup.GetString(101620));
                配置1Sqls.Add(StringTable.StringLookup.GetString(101794));
                配置1Sqls.Add(StringTable.StringLookup.GetString(101970));
                配置1Sqls.Add(StringTable.StringLookup.GetString(102144));
                // UpgradeDatabase returns "" on success. Any other text is returned at once, which
                // skips the remaining steps and leaves SysUpdateVersion unchanged.
                string Msg = UpgradeDatabase(配置1Path, 配置1Sqls, StringTable.StringLookup.GetString(79444), StringTable.StringLookup.GetString(102314), false, true, false, false);
                if (Msg != "")
                {
                    return Msg;
                }

                // The same base name with "_2.db" selects the second configuration file. Its cai,
                // ji, shu and qita tables each get the three columns before seven looked-up
                // statements run.
                配置1Sqls = new List<string>();
                配置1Path = Path.Combine(DirHelper.DataDir, $"{StringTable.StringLookup.GetString(78880)}_2.db");
                配置1Sqls.Clear();
                配置1Sqls.Add("alter table cai add column 计算类型 varchar(10) default 'Number'");
                配置1Sqls.Add("alter table cai add column 计算比例 double default 100");
                配置1Sqls.Add("alter table cai add column 其中类型 varchar(50)");
                配置1Sqls.Add("alter table ji add column 计算类型 varchar(10) default 'Number'");
                配置1Sqls.Add("alter table ji add column 计算比例 double default 100");
                配置1Sqls.Add("alter table ji add column 其中类型 varchar(50)");
                配置1Sqls.Add("alter table shu add column 计算类型 varchar(10) default 'Number'");
                配置1Sqls.Add("alter table shu add column 计算比例 double default 100");
                配置1Sqls.Add("alter table shu add column 其中类型 varchar(50)");
                配置1Sqls.Add("alter table qita add column 计算类型 varchar(10) default 'Number'");
                配置1Sqls.Add("alter table qita add column 计算比例 double default 100");
                配置1Sqls.Add("alter table qita add column 其中类型 varchar(50)");
                配置1Sqls.Add(StringTable.StringLookup.GetString(104356));
                配置1Sqls.Add(StringTable.StringLookup.GetString(104516));
                配置1Sqls.Add(StringTable.StringLookup.GetString(104680));
                配置1Sqls.Add(StringTable.StringLookup.GetString(104846));
                配置1Sqls.Add(StringTable.StringLookup.GetString(105012));
                配置1Sqls.Add(StringTable.StringLookup.GetString(105182));
                配置1Sqls.Add(StringTable.StringLookup.GetString(105344));
                // This call differs from the first in its title argument and its sixth flag, which
                // is false here and true above.
                Msg = UpgradeDatabase(配置1Path, 配置1Sqls, StringTable.StringLookup.GetString(105510), StringTable.StringLookup.GetString(102314), false, false, false, false);
                if (Msg != "")
                {
                    return Msg;
                }


                // The file name for this last step comes from the string table rather than from a
                // DeList entry, and it gets the same "de_" prefix.
                string housuquPath = StringTable.StringLookup.GetString(91116);
                List<string> sqls1 = new List<string>();
                DBHelper dbHelper1 = new DBHelper("", DBHelper.ProviderType.SQLite);
                string fullPath1 = Path.Combine(DirHelper.DataDir, $"de_{housuquPath}");
                dbHelper1.ConnectionString = $"Data Source={fullPath1}";
                dbHelper1.OpenConn();
                sqls1.Clear();
                string sql = "";
                // Each statement is staged in sql and then appended. The list order is the order
                // in which the statements are passed to Execute_Trans_SQLite.
                sql = "alter table feiyongzu add column 统计 varchar(10) default '是'";
                sqls1.Add(sql);
                // The new 排序 column defaults to 0, so existing feiyongzu rows start with equal
                // values.
                sql = "alter table feiyongzu add column 排序 INTEGER default 0";
                sqls1.Add(sql);
                sql = "alter table fee add column 统计 varchar(10) default '是'";
                sqls1.Add(sql);
                sqls1.Add(StringTable.StringLookup.GetString(106160));
                sqls1.Add(StringTable.StringLookup.GetString(106360));
                sqls1.Add(StringTable.StringLookup.GetString(106560));
                sql = StringTable.StringLookup.GetString(106800);
                sqls1.Add(sql);
                sql = StringTable.StringLookup.GetString(107100);
                sqls1.Add(sql);
                dbHelper1.Execute_Trans_SQLite(sqls1);
                dbHelper1.CloseConn();

                // The version is raised only here, after all earlier steps returned without a
                // message or exception. A failed run therefore leaves the stored version at its
                // previous value.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 953;
                // SaveVersionInfo persists the updated version held in GlobalZaoJia.gSet.
                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception ee)
            {
                // The message names upgrade 953 and ends with a newline.
                return "系统升级953发生错误！" + ee.Message + Environment.NewLine;
            }
        }


        /// <summary>
        /// This step runs data changes on 标准库, 人材机_1 to 人材机_4 and the entries accepted by
        /// MatchesZybjRule15. Its update of wu uses the 计算类型, 计算比例 and 其中类型 columns that 953 adds
        /// to that table. The return convention matches UpgradeToVersion953.
        /// </summary>
        private string UpgradeToVersion954()
        {
            try
            {

                foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList.Where(c => c.DeDbName == "标准库"))
                {
                    List<string> sqls = new List<string>();
                    DBHelper dbHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (item == null)
                    {
                        continue;
                    }
                    string fullPath = Path.Combine(DirHelper.DataDir, $"de_{item.DeFilePath}");
                    if (!File.Exists(fullPath))
                    {
                        continue;
                    }
                    else
                    {
                        dbHelper.ConnectionString = $"Data Source={fullPath}";
                        dbHelper.OpenConn();
                    }

                    // ids starts from a looked-up prefix and gains one piece per number.
                    string ids = StringTable.StringLookup.GetString(107438);
                    // The loop runs ten times, for numbers 46 to 55. On the first pass the
                    // appended piece is the string at 107456, then "46", then the string at 67798.
                    for (int no = 46; no <= 55; no++)
                    {
                        ids = ids + StringTable.StringLookup.GetString(107456) + no.ToString() + StringTable.StringLookup.GetString(67798);
                    }
                    // The built ids text is wrapped between two looked-up pieces, and the string
                    // at 12076 is used as the closing piece in the other wrapped statements of
                    // this file too.
                    sqls.Add(StringTable.StringLookup.GetString(107470) + ids + StringTable.StringLookup.GetString(12076));
                    sqls.Add(StringTable.StringLookup.GetString(107670));
                    sqls.Add(StringTable.StringLookup.GetString(107904));
                    sqls.Add(StringTable.StringLookup.GetString(108086));
                    sqls.Add(StringTable.StringLookup.GetString(108268));
                    sqls.Add(StringTable.StringLookup.GetString(108568));
                    sqls.Add(StringTable.StringLookup.GetString(108698));

                    dbHelper.Execute_Trans_SQLite(sqls);

                    dbHelper.CloseConn();
                }

                // Only the four 人材机 libraries get the wu clean-up below.
                foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList.Where(c => c.DeDbName == "人材机_1" || c.DeDbName == "人材机_2" || c.DeDbName == "人材机_3" || c.DeDbName == "人材机_4"))
                {
                    List<string> sqls = new List<string>();
                    DBHelper dbHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (item == null)
                    {
                        continue;
                    }
                    string fullPath = Path.Combine(DirHelper.DataDir, $"de_{item.DeFilePath}");
                    if (!File.Exists(fullPath))
                    {
                        continue;
                    }
                    else
                    {
                        dbHelper.ConnectionString = $"Data Source={fullPath}";
                        dbHelper.OpenConn();
                    }

                    // These four updates give older rows the same values that new rows receive
                    // from the column defaults. For example, a row with 计算类型 '' becomes 'Number',
                    // a null 计算比例 becomes 100, and a 数量 of 0 becomes 1.
                    sqls.Add($"update wu set 其中类型=Null where 其中类型=''");
                    sqls.Add($"update wu set 计算类型='Number' where 计算类型 is Null or 计算类型=''");
                    sqls.Add($"update wu set 计算比例=100 where 计算比例 is Null");
                    sqls.Add($"update wu set 数量=1 where 数量=0");
                    sqls.Add(StringTable.StringLookup.GetString(109794));
                    sqls.Add(StringTable.StringLookup.GetString(110030));
                    sqls.Add(StringTable.StringLookup.GetString(110290));
                    sqls.Add(StringTable.StringLookup.GetString(110480));
                    sqls.Add(StringTable.StringLookup.GetString(110664));
                    sqls.Add(StringTable.StringLookup.GetString(110850));
                    sqls.Add(StringTable.StringLookup.GetString(111040));
                    sqls.Add(StringTable.StringLookup.GetString(111224));
                    sqls.Add(StringTable.StringLookup.GetString(111410));
                    sqls.Add(StringTable.StringLookup.GetString(111600));
                    sqls.Add(StringTable.StringLookup.GetString(111784));
                    sqls.Add(StringTable.StringLookup.GetString(111970));
                    sqls.Add(StringTable.StringLookup.GetString(112162));
                    sqls.Add(StringTable.StringLookup.GetString(112348));
                    sqls.Add(StringTable.StringLookup.GetString(112536));
                    sqls.Add(StringTable.StringLookup.GetString(112726));
                    sqls.Add(StringTable.StringLookup.GetString(112910));
                    sqls.Add(StringTable.StringLookup.GetString(113096));
                    sqls.Add(StringTable.StringLookup.GetString(113286));
                    sqls.Add(StringTable.StringLookup.GetString(113470));
                    sqls.Add(StringTable.StringLookup.GetString(113656));
                    // This statement is put together from three looked-up parts and then wrapped
                    // in the same way as the ids statement in the 标准库 loop.
                    string sql = StringTable.StringLookup.GetString(113992);
                    sql += StringTable.StringLookup.GetString(114276);
                    sql += StringTable.StringLookup.GetString(114600);
                    sqls.Add(StringTable.StringLookup.GetString(114860) + sql + StringTable.StringLookup.GetString(12076));
                    dbHelper.Execute_Trans_SQLite(sqls);

                    dbHelper.CloseConn();
                }

                // Which entries match is decided entirely by MatchesZybjRule15.
                foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList.Where(MatchesZybjRule15))
                {
                    List<string> sqls = new List<string>();
                    DBHelper dbHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (item == null)
                    {
                        continue;
                    }
                    string fullPath = Path.Combine(DirHelper.DataDir, $"de_{item.DeFilePath}");
                    if (!File.Exists(fullPath))
                    {
                        continue;
                    }
                    else
                    {
                        dbHelper.ConnectionString = $"Data Source={fullPath}";
                        dbHelper.OpenConn();
                    }

                    // The same pattern builds ids for numbers 518 to 561, which is 44 iterations,
                    // using a different prefix and separator from the 标准库 loop.
                    string ids = StringTable.StringLookup.GetString(98672);
                    for (int no = 518; no <= 561; no++)
                    {
                        ids = ids + StringTable.StringLookup.GetString(98690) + no.ToString() + StringTable.StringLookup.GetString(67798);
                    }
                    // The same ids text is passed to two statements with different leading parts,
                    // and both are sent in one Execute_Trans_SQLite call.
                    sqls.Add(StringTable.StringLookup.GetString(115118) + ids + StringTable.StringLookup.GetString(12076));
                    sqls.Add(StringTable.StringLookup.GetString(115262) + ids + StringTable.StringLookup.GetString(12076));
                    dbHelper.Execute_Trans_SQLite(sqls);

                    dbHelper.CloseConn();
                }

                // As in 953, the version advances to 954 only after every loop has finished
                // without throwing.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 954;
                Settings.getInstance().SaveVersionInfo();
                return "";
            }
            catch (Exception ee)
            {
                // The message names upgrade 954, so a caller can tell which step failed.
                return "系统升级954发生错误！" + ee.Message + Environment.NewLine;
            }
        }
    }
}
