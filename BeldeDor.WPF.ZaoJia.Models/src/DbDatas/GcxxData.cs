/*
 * Reads and writes Bh, Mc and ShuZhi rows in the Gcxx table of a SQLite file over one DBHelper
 * connection, which the constructor opens and the finalizer closes. Every other method builds SQL
 * text, with quotes doubled by SqlText, and runs it on that shared helper. Failures are logged,
 * and the constructor and the bulk save also show a message box.
 */
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows;
namespace BeldeDor.WPF.ZaoJia.Models.DbDatas
{
    /// <summary>
    /// 工程信息数据库操作类
    /// </summary>
    public class GcxxData
    {
        /// <summary>
        /// Shared by all methods; it stays null when the file is missing or construction fails, so
        /// later calls end in their catch blocks.
        /// </summary>
        DBHelper dbhelperGcxx;
        public GcxxData(string FilePath = "")
        {
            try
            {
                // An empty FilePath falls back to RootDir/Data/公用/Gcxx.db; any other value is used
                // as given.
                string LocalGcxxDBFile = FilePath == "" ? Path.Combine(DirHelper.RootDir, Path.Combine("Data", Path.Combine("公用", "Gcxx.db"))) : FilePath;
                if (!File.Exists(LocalGcxxDBFile))
                {
                    MessageBox.Show("工程信息文件不存在", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                string connStr = "Data Source=" + LocalGcxxDBFile;
                dbhelperGcxx = new DBHelper(connStr, DBHelper.ProviderType.SQLite);
                dbhelperGcxx.OpenConn();

            }
            catch (Exception x)
            {
                MessageBox.Show("获取工程信息库数据出错", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                GlobalZaoJia.WriteLog("获取工程信息库数据出错，原因：" + x.Message);
            }
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        static string SqlText(string value)
        {
            // Doubling single quotes keeps a value inside its SQL literal, so O'Neil becomes
            // O''Neil; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }
        /// <summary>
        /// 添加所有工程信息到数据库中
        /// </summary>
        /// <param name="GcxxMcList"></param>
        public void AddAllGcxx(ObservableCollection<XtSet_Gcxx> GcxxMcList)
        {
            SQLiteTransaction transaction = null;
            try
            {
                // All inserts share one transaction, so the batch is either committed together or
                // rolled back by the catch.
                transaction = dbhelperGcxx.connection_sqlite.BeginTransaction();
                foreach (XtSet_Gcxx gcxx in GcxxMcList)
                {
                    // Rows with a blank ShuZhi are never saved; they only trigger the notice after
                    // the commit.
                    if (gcxx.ShuZhi.Trim() == "")
                    {
                        continue;
                    }
                    string strQuery = "Select count(Bh) as count from Gcxx where Bh = '" + SqlText(gcxx.Bh) + "' and Mc = '" + SqlText(gcxx.Mc) + "' and ShuZhi = '" + SqlText(gcxx.ShuZhi) + "'";
                    // The count is compared as text, so any value other than "0" means an
                    // identical row exists and the item is skipped.
                    if (dbhelperGcxx.ExecuteDataTable(strQuery).Rows[0]["count"].ToString() != "0")//说明已经存在
                    {
                        continue;
                    }
                    // Positional VALUES assume the table's columns are Bh, Mc and ShuZhi, in that
                    // order.
                    strQuery = "insert into Gcxx values('" + SqlText(gcxx.Bh) + "','" + SqlText(gcxx.Mc) + "','" + SqlText(gcxx.ShuZhi) + "')";
                    dbhelperGcxx.Execute_Trans_SQLite(strQuery, transaction);
                }
                transaction.Commit();
                if (GcxxMcList.Any(h => h.ShuZhi.Trim() == ""))
                {
                    MessageBox.Show("单位信息为空的不保存", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception x)
            {
                // The transaction is null if BeginTransaction itself failed, so a rollback is only
                // attempted once a transaction exists.
                if (transaction != null) transaction.Rollback();
                MessageBox.Show("保存工程信息出错", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                GlobalZaoJia.WriteLog("AddAllGcxx，原因：" + x.Message);
            }
        }
        /// <summary>
        /// 往工程信息数据库中插入名称，每次插入一条记录
        /// </summary>
        /// <param name="Mc"></param>
        public void AddGcxx(string Bh, string Mc, string ShuZhi)
        {
            try
            {
                string strQuery = "Select count(Bh) as count from Gcxx where Bh = '" + SqlText(Bh) + "' and Mc = '" + SqlText(Mc) + "' and ShuZhi = '" + SqlText(ShuZhi) + "'";
                // This is the same duplicate test as the bulk save, but each insert runs on its
                // own without a transaction, and errors are only logged.
                if (dbhelperGcxx.ExecuteDataTable(strQuery).Rows[0]["count"].ToString() == "0")
                {
                    strQuery = "insert into Gcxx values('" + SqlText(Bh) + "','" + SqlText(Mc) + "','" + SqlText(ShuZhi) + "')";
                    dbhelperGcxx.ExecuteNonQuery(strQuery);
                }
            }
            catch (Exception x)
            {
                GlobalZaoJia.WriteLog("AddGcxx，原因：" + x.Message);
            }
        }
        public void DeleteAllGcxx()
        {
            try
            {
                string strQuery = "delete from Gcxx";
                // Removes every row; the ExecuteDataTable result is ignored.
                dbhelperGcxx.ExecuteDataTable(strQuery);
            }
            catch (Exception x)
            {
                GlobalZaoJia.WriteLog("DeleteAllGcxx，原因：" + x.Message);
            }
        }
        /// <summary>
        /// 在工程信息数据库中删除制定主键名称
        /// </summary>
        /// <param name="Bh"></param>
        public void DeleteGcxx(string Bh)
        {
            try
            {
                // Deletes all rows with this Bh, whatever their Mc and ShuZhi.
                string strQuery = "delete from Gcxx where Bh = '" + SqlText(Bh) + "'";
                dbhelperGcxx.ExecuteDataTable(strQuery);
            }
            catch (Exception x)
            {
                GlobalZaoJia.WriteLog("DeleteGcxx，原因：" + x.Message);
            }
        }
        /// <summary>
        /// Closes the connection when the object is collected, not at any set point, so the file
        /// stays open until then.
        /// </summary>
        ~GcxxData()
        {
            if (null != dbhelperGcxx)
            {
                dbhelperGcxx.CloseConn();
            }
        }
        /// <summary>
        /// 返回所有工程信息库中的名称工程代码等节点
        /// </summary>
        /// <returns>工程名称</returns>
        public List<XtSet_Gcxx> GetGcxx()
        {
            try
            {
                List<XtSet_Gcxx> listGcxx = new List<XtSet_Gcxx>();
                DataTable table = dbhelperGcxx.ExecuteDataTable("select Bh,Mc,ShuZhi from Gcxx order by Mc");
                if (table.Rows.Count > 0)
                {
                    foreach (DataRow dr in table.Rows)
                    {
                        // Direct string casts mean a NULL column throws, and the catch then
                        // returns an empty list instead of the partial one.
                        XtSet_Gcxx xtsetgx = new XtSet_Gcxx { Bh = (string)dr["Bh"], Mc = (string)dr["Mc"], ShuZhi = (string)dr["ShuZhi"] };
                        listGcxx.Add(xtsetgx);
                    }
                }
                return listGcxx;
            }
            catch (Exception x)
            {
                GlobalZaoJia.WriteLog("GetGcxx，原因：" + x.Message);
                return new List<XtSet_Gcxx>();
            }

        }
    }
}
