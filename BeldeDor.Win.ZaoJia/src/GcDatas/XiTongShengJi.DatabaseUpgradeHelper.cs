/*
 * Copies a cost database file, attaches the matching guide library database to the copy, and turns
 * the copy's DitmAdd, Ditm, DicGd, DicGz and Diradd2 rows into a list of SQL statements that runs
 * on the copy's connection. New ids for the generated rows continue from the highest ids already
 * in the library's DeTxlx, DicGd, Dicwz and DicGz tables. Four local counters hold these ids, and
 * each loop increments its counter before use. After that batch the library is detached, and the
 * caller's own statements run against the library connection. The flags choose which extra row
 * sets and closing statements are added, and ToSqlText escapes every row value spliced into the
 * SQL.
 */
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using StringLookup = StringTable.StringLookup;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public partial class XiTongShengJi
    {
        /// <summary>
        /// 系统升级——造价文件数据库转概算投资文件
        /// </summary>
        /// <param name="dbFile">造价数据库路径</param>
        /// <param name="listsqlIn">内存表插入命令</param>
        /// <param name="zybj">造价指引表ZYBJ</param>
        /// <param name="version">造价文件版本号</param>
        /// <param name="includeAdditions">标志</param>
        /// <param name="includeCustom">标志</param>
        /// <param name="isModuleFile">是否模块文件</param>
        /// <param name="isMainInsert">是否主插入</param>
        /// <returns>错误信息，成功时为空字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string UpgradeDatabase(string dbFile, List<string> listsqlIn,
            string zybj, string version, bool includeAdditions = false, bool includeCustom = false, bool isModuleFile = false, bool isMainInsert = false)
        {
            // The parameter is copied into a local, which the FirstOrDefault lambda in the library
            // lookup captures.
            string strZybj = zybj;
            try
            {
                // This connection is for the working copy of the cost database. It gets a
                // connection string only after the file is copied, and later the library is
                // attached to it as schema Zb.
                DBHelper dBHelper = new DBHelper(providerType: DBHelper.ProviderType.SQLite);
                string filepath = dbFile;
                // A missing file is not treated as an error. The method returns the empty string,
                // the same value it returns on success, so a caller cannot tell the two apart from
                // the result.
                if (!File.Exists(filepath))
                {
                    return "";
                }
                // All later reads and writes go to this GUID-named copy under DirHelper.RootDir.
                // The file at dbFile itself is only read, by File.Copy.
                string filepathcopy = DirHelper.RootDir + "造价数据库备份" + Guid.NewGuid().ToString() + ".spb";
                File.Copy(filepath, filepathcopy, true);
                filepath = filepathcopy;
                // filepath now points at the copy, so this connection opens the copy and not
                // dbFile.
                dBHelper.ConnectionString = "Data Source=" + filepath;
                dBHelper.OpenConn();
                List<string> listsql = new List<string>();
                DBHelper dBHelperZB = new DBHelper(providerType: DBHelper.ProviderType.SQLite);
                // The guide library is chosen by matching Zybj against zybj. When no entry
                // matches, the whole block is skipped and nothing runs on either database. The
                // method still returns the empty string in that case.
                DeList deList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(x => x.Zybj == strZybj);
                if (deList != null)
                {
                    // The library file sits in the 指引库 folder under DirHelper.DataDir. filepath is
                    // reused here, so from this point on it names the library and not the copy.
                    filepath = Path.Combine(DirHelper.DataDir, "指引库\\" + deList.DeFilePath);
                    dBHelperZB.ConnectionString = "Data Source=" + filepath;
                    // The library connection stays open until the caller's statements have run at
                    // the very end.
                    dBHelperZB.OpenConn();
                    //DeTxlx
                    int zbTxlx = 0;
                    // The four queries seed the id counters from the library, not from the cost
                    // database. Generated rows therefore get ids past those already present in the
                    // library tables they are numbered against.
                    DataTable dtabTxlx = dBHelperZB.ExecuteDataTable("Select * from DeTxlx order by DeTxlx desc");
                    if (dtabTxlx.Rows.Count > 0)
                    {
                        // The query sorts descending, so Rows[0] holds the highest value. Each
                        // counter is incremented before use, so the first new id is that value
                        // plus one. An empty table leaves the counter at 0, and the first id is
                        // then 1.
                        zbTxlx = dtabTxlx.Rows[0]["DeTxlx"].ToString().StringToInt();
                    }
                    //Dicgd
                    int zbwdgd = 0;
                    // zbwdgd is seeded from the library's DicGd only, even though it also numbers
                    // the DitmAdd and DicGz rows taken from the copy below.
                    dtabTxlx = dBHelperZB.ExecuteDataTable("Select DeGdId from DicGd order by DeGdId desc");
                    if (dtabTxlx.Rows.Count > 0)
                    {
                        // The column read here is named by a StringLookup entry, not by the name
                        // written in the SELECT. The same entry is used for the Dicwz and DicGz
                        // reads that follow.
                        zbwdgd = dtabTxlx.Rows[0][StringLookup.GetString(68748)].ToString().StringToInt();
                    }
                    //Dicwz
                    int zbwz = 0;
                    dtabTxlx = dBHelperZB.ExecuteDataTable("Select Dewzwzid from Dicwz order by Dewzwzid desc");
                    if (dtabTxlx.Rows.Count > 0)
                    {
                        zbwz = dtabTxlx.Rows[0][StringLookup.GetString(68748)].ToString().StringToInt();
                    }
                    //DicGz
                    int zbGz = 0;
                    // zbGz is seeded from DicGz and advanced only by the Diradd2 groups. It is a
                    // separate sequence from zbwdgd, which numbers the copy's DicGz rows.
                    dtabTxlx = dBHelperZB.ExecuteDataTable("Select id from DicGz order by id desc");
                    if (dtabTxlx.Rows.Count > 0)
                    {
                        zbGz = dtabTxlx.Rows[0][StringLookup.GetString(68748)].ToString().StringToInt();
                    }
                    string strsql = "";
                    listsql.Clear();
                    string connStr = dBHelperZB.ConnectionString;
                    // The library path is everything after the first '=' in its connection string,
                    // trimmed. For "Data Source=C:\x\lib.db" that gives "C:\x\lib.db". Only the
                    // first '=' splits the string, so a later '=' in the path stays part of it.
                    int indexx = connStr.IndexOf("=");
                    // ToSqlText doubles any single quote in the path so that it stays inside the
                    // quoted ATTACH literal. Once attached, the copy's connection can reach the
                    // library's tables through the schema name Zb until the DETACH after the
                    // batch.
                    string newstr = "ATTACH DATABASE '" + ToSqlText(dBHelperZB.ConnectionString.Substring(indexx + 1, dBHelperZB.ConnectionString.Length - indexx - 1).Trim()) + "' AS Zb;#";
                    dBHelper.ExecuteNonQuery(newstr);
                    DataTable dryDataTable = null;
                    // With includeAdditions set, DitmAdd and Ditm rows are handled first, so they
                    // take the lowest new zbwdgd and zbwz ids.
                    if (includeAdditions)
                    {
                        dryDataTable = dBHelper.ExecuteDataTable("select * from DitmAdd");
                        if (dryDataTable.Rows.Count > 0)
                        {
                            foreach (DataRow dryRowsadd in dryDataTable.Rows)
                            {
                                // zbwdgd is one sequence shared by the DitmAdd, DicGd, DicGz and
                                // custom DitmAdd loops, so ids do not repeat across those row sets
                                // within one call. Example: if the library's top value is 10, with
                                // two DitmAdd rows and three DicGd rows, DitmAdd gets 11 and 12
                                // and DicGd gets 13 to 15.
                                zbwdgd += 1;
                                strsql = StringLookup.GetString(69224) + ToSqlText(dryRowsadd[StringLookup.GetString(69408)]) +
                                    StringLookup.GetString(69420) + ToSqlText(dryRowsadd[StringLookup.GetString(69430)]) +
                                    StringLookup.GetString(69420) + ToSqlText(dryRowsadd[StringLookup.GetString(63194)]) +
                                    StringLookup.GetString(69442) + ToSqlText(dryRowsadd[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(69450) + zbwdgd +
                                    StringLookup.GetString(37774) + ToSqlText(dryRowsadd[StringLookup.GetString(69464)]) +
                                    StringLookup.GetString(37774) + ToSqlText(dryRowsadd[StringLookup.GetString(69476)]) +
                                    StringLookup.GetString(37774) + ToSqlText(dryRowsadd[StringLookup.GetString(69488)]) +
                                    StringLookup.GetString(12076);
                                listsql.Add(strsql);
                                // A second statement per row reuses the id just assigned, together
                                // with four of the row's values.
                                strsql = StringLookup.GetString(69500) + zbwdgd +
                                    StringLookup.GetString(69566) + ToSqlText(dryRowsadd[StringLookup.GetString(69408)]) +
                                    StringLookup.GetString(69598) + ToSqlText(dryRowsadd[StringLookup.GetString(69430)]) +
                                    StringLookup.GetString(69626) + ToSqlText(dryRowsadd[StringLookup.GetString(63194)]) +
                                    StringLookup.GetString(69650) + ToSqlText(dryRowsadd[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(69672);
                                listsql.Add(strsql);
                            }
                        }
                        //Ditm
                        dryDataTable = dBHelper.ExecuteDataTable("select * from Ditm");
                        if (dryDataTable.Rows.Count > 0)
                        {
                            foreach (DataRow dryRows in dryDataTable.Rows)
                            {
                                // zbwz counts only Ditm rows. It starts from the highest Dewzwzid
                                // in the library's Dicwz.
                                zbwz += 1;
                                strsql = StringLookup.GetString(69798) + zbwz +
                                    StringLookup.GetString(69862) + ToSqlText(dryRows[StringLookup.GetString(69894)]) +
                                    StringLookup.GetString(69906) + ToSqlText(dryRows[StringLookup.GetString(69934)]) +
                                    StringLookup.GetString(69626) + ToSqlText(dryRows[StringLookup.GetString(63194)]) +
                                    StringLookup.GetString(69946) + ToSqlText(dryRows[StringLookup.GetString(69972)]) +
                                    StringLookup.GetString(69672);
                                listsql.Add(strsql);
                                // As with DitmAdd, each Ditm row gives two statements that share
                                // the same zbwz value.
                                strsql = StringLookup.GetString(69984) + zbwz +
                                    StringLookup.GetString(69566) + ToSqlText(dryRows[StringLookup.GetString(69894)]) +
                                    StringLookup.GetString(70046);
                                listsql.Add(strsql);
                            }
                        }
                    }
                    // DicGd rows are handled whenever a library entry was found, whatever the
                    // flags are. Each row gets the next zbwdgd and adds four statements to the
                    // list.
                    dryDataTable = dBHelper.ExecuteDataTable("Select * from DicGd");
                    if (dryDataTable.Rows.Count > 0)
                    {
                        foreach (DataRow dryRows in dryDataTable.Rows)
                        {
                            zbwdgd += 1;
                            strsql = StringLookup.GetString(69224) + ToSqlText(dryRows[StringLookup.GetString(70308)]) +
                                StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(70322)]) +
                                StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(63194)]) +
                                StringLookup.GetString(69442) + ToSqlText(dryRows[StringLookup.GetString(70334)]) +
                                StringLookup.GetString(70346) + zbwdgd +
                                StringLookup.GetString(37774) + ToSqlText(dryRows[StringLookup.GetString(70334)]) +
                                StringLookup.GetString(37774) + ToSqlText(dryRows[StringLookup.GetString(70334)]) +
                                StringLookup.GetString(70360);
                            listsql.Add(strsql);
                            // These statements are fixed texts from StringLookup with only the new
                            // id appended. The id is an int, so it is concatenated without
                            // escaping.
                            listsql.Add(StringLookup.GetString(70370) + zbwdgd);
                            listsql.Add(StringLookup.GetString(70514) + zbwdgd);
                            strsql = StringLookup.GetString(70658) + zbwdgd +
                                StringLookup.GetString(70720) + ToSqlText(dryRows[StringLookup.GetString(70308)]) +
                                StringLookup.GetString(70754) + ToSqlText(dryRows[StringLookup.GetString(70322)]) +
                                StringLookup.GetString(69626) + ToSqlText(dryRows[StringLookup.GetString(63194)]) +
                                StringLookup.GetString(70782) + ToSqlText(dryRows[StringLookup.GetString(70334)]) +
                                StringLookup.GetString(69672);
                            listsql.Add(strsql);
                        }
                    }
                    // DicRgf rows with Rxh 999 are handled only when version parses to 9.15 or
                    // more. Example: "9.2" passes and "9.1" does not.
                    if (version.StringToDecimal() >= 9.15M)
                    {
                        dryDataTable = dBHelper.ExecuteDataTable("Select * from DicRgf where Rxh=999");
                        if (dryDataTable.Rows.Count > 0)
                        {
                            foreach (DataRow dryRows in dryDataTable.Rows)
                            {
                                // Unlike the row statements built elsewhere, this one runs at once
                                // on the copy instead of being queued in listsql. It is therefore
                                // applied before the batch and outside it.
                                dBHelper.ExecuteNonQuery(StringLookup.GetString(71050)
                                    + ToSqlText(dryRows["Rmc"]));
                            }
                        }
                    }
                    // Each DicGz row of the copy takes the next zbwdgd and gives fifteen
                    // statements: one insert chosen by isModuleFile, thirteen fixed texts with the
                    // id appended, and one closing statement.
                    dryDataTable = dBHelper.ExecuteDataTable("Select * from DicGz");
                    if (dryDataTable.Rows.Count > 0)
                    {
                        foreach (DataRow dryRows in dryDataTable.Rows)
                        {
                            zbwdgd += 1;
                            // Module files use a different template for the first statement only.
                            // The remaining per-row statements are the same for both kinds of
                            // file.
                            if (isModuleFile)
                            {
                                strsql = StringLookup.GetString(69224) + ToSqlText(dryRows[StringLookup.GetString(69408)]) +
                                    StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(69430)]) +
                                    StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(63194)]) +
                                    StringLookup.GetString(71332) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(71352) + zbwdgd +
                                    StringLookup.GetString(71448) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(71466) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(71554);
                                listsql.Add(strsql);
                            }
                            else
                            {
                                strsql = StringLookup.GetString(69224) + ToSqlText(dryRows[StringLookup.GetString(69408)]) +
                                    StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(69430)]) +
                                    StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(63194)]) +
                                    StringLookup.GetString(69442) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(69450) + zbwdgd +
                                    StringLookup.GetString(37774) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(71448) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(71566);
                                listsql.Add(strsql);
                            }
                            // The same thirteen statements, in the same order, are built again for
                            // custom DitmAdd rows further down. Keep both lists in step when
                            // editing either one.
                            listsql.Add(StringLookup.GetString(70370) + zbwdgd);
                            listsql.Add(StringLookup.GetString(71660) + zbwdgd);
                            listsql.Add(StringLookup.GetString(71788) + zbwdgd);
                            listsql.Add(StringLookup.GetString(71916) + zbwdgd);
                            listsql.Add(StringLookup.GetString(72196) + zbwdgd);
                            listsql.Add(StringLookup.GetString(72536) + zbwdgd);
                            listsql.Add(StringLookup.GetString(70514) + zbwdgd);
                            listsql.Add(StringLookup.GetString(72790) + zbwdgd);
                            listsql.Add(StringLookup.GetString(72918) + zbwdgd);
                            listsql.Add(StringLookup.GetString(73044) + zbwdgd);
                            listsql.Add(StringLookup.GetString(73324) + zbwdgd);
                            listsql.Add(StringLookup.GetString(73664) + zbwdgd);
                            listsql.Add(StringLookup.GetString(73918) + zbwdgd);
                            strsql = StringLookup.GetString(74118) + zbwdgd +
                                StringLookup.GetString(69566) + ToSqlText(dryRows[StringLookup.GetString(69408)]) +
                                StringLookup.GetString(69598) + ToSqlText(dryRows[StringLookup.GetString(69430)]) +
                                StringLookup.GetString(69626) + ToSqlText(dryRows[StringLookup.GetString(63194)]) +
                                StringLookup.GetString(69650) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                StringLookup.GetString(69672);
                            listsql.Add(strsql);
                        }
                    }
                    // The subquery finds each dd2jjbh that has at least one row with a non-empty
                    // gztag. The outer GROUP BY then returns one row per such dd2jjbh, and SQLite
                    // takes the other columns from one row of each group. Each group gets its own
                    // zbGz id.
                    dryDataTable = dBHelper.ExecuteDataTable("select * from Diradd2 where dd2jjbh in (select dd2jjbh from diradd2 " +
                        "where gztag<>'' group by dd2jjbh) " +
                        "group by dd2jjbh");
                    if (dryDataTable.Rows.Count > 0)
                    {
                        foreach (DataRow dryRows in dryDataTable.Rows)
                        {
                            zbGz += 1;
                            // For module files, the copy's Dicjjbh table is checked for an id
                            // equal to dd2jjbh. If it is found, the same template as for
                            // non-module files is used. If it is not found, a second template is
                            // used.
                            if (isModuleFile)
                            {
                                DataTable daynewtable = dBHelper.ExecuteDataTable("select * from Dicjjbh " +
                                    "where id= " + ToSqlText(dryRows["dd2jjbh"]) + "");
                                if (daynewtable.Rows.Count > 0)
                                {
                                    strsql = StringLookup.GetString(74606) + ToSqlText(dryRows["dd2jjbh"]) +
                                        StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(74754)]) +
                                        StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(74766)]) +
                                        StringLookup.GetString(69442) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                        StringLookup.GetString(37774) + zbGz +
                                        StringLookup.GetString(37774) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                        StringLookup.GetString(71448) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                        StringLookup.GetString(74778);
                                    listsql.Add(strsql);
                                }
                                else
                                {
                                    strsql = StringLookup.GetString(74606) + ToSqlText(dryRows["dd2jjbh"]) +
                                        StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(74754)]) +
                                        StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(74766)]) +
                                        StringLookup.GetString(71332) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                        StringLookup.GetString(74806) + zbGz +
                                        StringLookup.GetString(71448) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                        StringLookup.GetString(74806) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                        StringLookup.GetString(74828);
                                    listsql.Add(strsql);
                                }
                            }
                            else
                            {
                                strsql = StringLookup.GetString(74606) + ToSqlText(dryRows["dd2jjbh"]) +
                                    StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(74754)]) +
                                    StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(74766)]) +
                                    StringLookup.GetString(69442) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(37774) + zbGz +
                                    StringLookup.GetString(37774) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(71448) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(74778);
                                listsql.Add(strsql);
                            }
                            // Two statements are always added per group. Two more are added unless
                            // the library's DekMc contains 数字. Example: a DekMc containing that
                            // text gives only the first two.
                            listsql.Add(StringLookup.GetString(74840) + zbGz);
                            listsql.Add(StringLookup.GetString(74980) + zbGz);
                            if (!deList.DekMc.Contains("数字"))
                            {
                                listsql.Add(StringLookup.GetString(75132) + zbGz);
                                listsql.Add(StringLookup.GetString(75254) + zbGz);
                            }
                            // The closing statement for each group carries zbGz together with
                            // dd2jjbh and three more of the row's values.
                            strsql = StringLookup.GetString(75450) + zbGz +
                                StringLookup.GetString(75512) + ToSqlText(dryRows["dd2jjbh"]) +
                                StringLookup.GetString(75544) + ToSqlText(dryRows[StringLookup.GetString(74754)]) +
                                StringLookup.GetString(75572) + ToSqlText(dryRows[StringLookup.GetString(74766)]) +
                                StringLookup.GetString(69650) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                StringLookup.GetString(69672);
                            listsql.Add(strsql);
                        }
                    }
                    // includeCustom handles DitmAdd rows whose JX is 自定义工程. When both flags are
                    // set, these rows have already gone through the includeAdditions loop, and
                    // here they get a second, separate zbwdgd id.
                    if (includeCustom)
                    {
                        dryDataTable = dBHelper.ExecuteDataTable("Select * from DitmAdd where JX='自定义工程'");
                        if (dryDataTable.Rows.Count > 0)
                        {
                            foreach (DataRow dryRows in dryDataTable.Rows)
                            {
                                zbwdgd += 1;
                                strsql = StringLookup.GetString(69224) + ToSqlText(dryRows[StringLookup.GetString(69408)]) +
                                    StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(69430)]) +
                                    StringLookup.GetString(69420) + ToSqlText(dryRows[StringLookup.GetString(63194)]) +
                                    StringLookup.GetString(69442) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(37774) + ToSqlText(dryRows[StringLookup.GetString(75866)]) +
                                    StringLookup.GetString(75884) + zbwdgd +
                                    StringLookup.GetString(37774) + ToSqlText(dryRows[StringLookup.GetString(69464)]) +
                                    StringLookup.GetString(37774) + ToSqlText(dryRows[StringLookup.GetString(69476)]) +
                                    StringLookup.GetString(37774) + ToSqlText(dryRows[StringLookup.GetString(69488)]) +
                                    StringLookup.GetString(12076);
                                listsql.Add(strsql);
                                listsql.Add(StringLookup.GetString(70370) + zbwdgd);
                                listsql.Add(StringLookup.GetString(71660) + zbwdgd);
                                listsql.Add(StringLookup.GetString(71788) + zbwdgd);
                                listsql.Add(StringLookup.GetString(71916) + zbwdgd);
                                listsql.Add(StringLookup.GetString(72196) + zbwdgd);
                                listsql.Add(StringLookup.GetString(72536) + zbwdgd);
                                listsql.Add(StringLookup.GetString(70514) + zbwdgd);
                                listsql.Add(StringLookup.GetString(72790) + zbwdgd);
                                listsql.Add(StringLookup.GetString(72918) + zbwdgd);
                                listsql.Add(StringLookup.GetString(73044) + zbwdgd);
                                listsql.Add(StringLookup.GetString(73324) + zbwdgd);
                                listsql.Add(StringLookup.GetString(73664) + zbwdgd);
                                listsql.Add(StringLookup.GetString(73918) + zbwdgd);
                                strsql = StringLookup.GetString(75894) + zbwdgd +
                                    StringLookup.GetString(69566) + ToSqlText(dryRows[StringLookup.GetString(69408)]) +
                                    StringLookup.GetString(69598) + ToSqlText(dryRows[StringLookup.GetString(69430)]) +
                                    StringLookup.GetString(69626) + ToSqlText(dryRows[StringLookup.GetString(63194)]) +
                                    StringLookup.GetString(69650) + ToSqlText(dryRows[StringLookup.GetString(53752)]) +
                                    StringLookup.GetString(69672);
                                listsql.Add(strsql);
                            }
                        }
                        strsql = "select * from Diradd2 where gztag='' and dd2jjbh>0 group by gzjc";
                        listsql.Add(strsql);
                    }
                    // Only rows with dd2jjbh 0 and gzId from 964 to 968 inclusive are picked up
                    // here. Each gets its own zbTxlx id, counting up from the library's highest
                    // DeTxlx.
                    dryDataTable = dBHelper.ExecuteDataTable("select * from Diradd2 where dd2jjbh=0 " +
                        "and gzId>=964 and gzId<=968");
                    if (dryDataTable.Rows.Count > 0)
                    {
                        foreach (DataRow dryRows in dryDataTable.Rows)
                        {
                            zbTxlx += 1;
                            // Each row gives a single statement that combines the new zbTxlx id
                            // with one row value.
                            strsql = StringLookup.GetString(76260) + zbTxlx +
                                StringLookup.GetString(76322) + ToSqlText(dryRows[StringLookup.GetString(76354)]) +
                                StringLookup.GetString(76366);
                            listsql.Add(strsql);
                        }
                    }
                    // isMainInsert adds one fixed statement ahead of the six that every call
                    // appends, and includeAdditions adds two more after them. The list therefore
                    // ends with six to nine fixed statements, which run after all the row
                    // statements.
                    if (isMainInsert)
                    {
                        strsql = StringLookup.GetString(76406);
                        listsql.Add(strsql);
                    }
                    strsql = StringLookup.GetString(76590);
                    listsql.Add(strsql);
                    strsql = StringLookup.GetString(76766);
                    listsql.Add(strsql);
                    strsql = StringLookup.GetString(76986);
                    listsql.Add(strsql);
                    strsql = StringLookup.GetString(77370);
                    listsql.Add(strsql);
                    strsql = StringLookup.GetString(77586);
                    listsql.Add(strsql);
                    strsql = StringLookup.GetString(77806);
                    listsql.Add(strsql);
                    if (includeAdditions)
                    {
                        strsql = StringLookup.GetString(78354);
                        listsql.Add(strsql);
                        strsql = StringLookup.GetString(78642);
                        listsql.Add(strsql);
                    }
                    // The whole list runs in one Execute_Trans_SQLite call on the copy's
                    // connection while Zb is still attached. The DETACH has to come after this
                    // call, and the copy's connection is closed before the library connection is
                    // used.
                    dBHelper.Execute_Trans_SQLite(listsql);
                    dBHelper.ExecuteNonQuery("DETACH DATABASE Zb");
                    dBHelper.CloseConn();
                    // listsql is cleared and refilled with the caller's statements, so the same
                    // list object is reused. AddRange copies the items, so listsqlIn itself is
                    // left unchanged. These statements run on the library only after the copy's
                    // batch has finished and the library has been detached.
                    listsql.Clear();
                    listsql.AddRange(listsqlIn);
                    dBHelperZB.Execute_Trans_SQLite(listsql);
                    dBHelperZB.CloseConn();
                }
            }
            catch (Exception ex)
            {
                // Any exception from copying, opening, querying or running the batches ends up
                // here. It is returned as text naming the version and the exception message, and
                // nothing is thrown to the caller.
                return "文件升级错误  错误数据库为：" + version + "原因：" + ex.Message + "";
            }
            // This line is reached after success, and also when no library entry matched zybj.
            return "";
        }

        /// <summary>
        /// Returns text ready to splice into a single-quoted SQL literal. null gives an empty
        /// string, and any other value gives its ToString with each ' doubled. Example: a'b becomes
        /// a''b. A DBNull value also gives an empty string, through its ToString. No surrounding
        /// quotes are added; the ATTACH statement above writes its own.
        /// </summary>
        private static string ToSqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
    }
}
