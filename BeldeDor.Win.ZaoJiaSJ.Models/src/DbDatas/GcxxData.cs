/*
 * Keeps one open SQLite connection to a project-info database under the application root, and
 * reads, adds and deletes rows of three text columns: Bh, Mc and ShuZhi. The connection is opened
 * once by the constructor. If that fails, later calls throw into their own catch blocks, which log
 * the error, and reads return an empty list. Single and bulk adds skip any row whose three values
 * already exist, and the bulk add wraps its inserts in one transaction.
 */
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJiaSJ.Models.DbDatas
{
    public class GcxxData
    {
        private DBHelper dbhelperGcxx = null;
        public GcxxData()
        {
            try
            {
                // The path is relative to DirHelper.RootDir, and the file must already exist
                // because nothing here creates it.
                string strPath = Path.Combine(DirHelper.RootDir, @"Data\公用\Gcxx.db");
                if(File.Exists(strPath) == false)
                {
                    MessageBox.Show("工程信息文件不存在", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Leaves dbhelperGcxx null, so every later call throws into its own catch.
                    return;
                }
                string strgcxxConstr = "Data Source=" + strPath;
                dbhelperGcxx = new DBHelper(strgcxxConstr, DBHelper.ProviderType.SQLite);
                // The connection stays open for the object's whole lifetime and is closed only by
                // the finalizer.
                dbhelperGcxx.OpenConn();
            }
            catch(Exception ex)
            {
                MessageBox.Show("获取工程信息库数据出错", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalZaoJia.WriteLog("获取工程信息库数据出错，原因：" + ex.Message);
            }
        }

        /// <summary>
        /// Doubles each single quote, so O'Neil becomes O''Neil and stays inside its quoted SQL
        /// literal. Null passes through, and string concatenation turns it into an empty literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public void DeleteAllGcxx()
        {
            try
            {
                // Has no filter, so every row is removed.
                string strSql = "delete from Gcxx";
                dbhelperGcxx.ExecuteDataTable(strSql);
            }
            catch(Exception ex)
            {
                GlobalZaoJia.WriteLog("DeleteAllGcxx，原因：" + ex.Message);
            }
        }
        
        public void AddGcxx(string Bh,string Mc,string ShuZhi)
        {
            try
            {
                // The duplicate test matches all three columns, so a row that differs only in
                // ShuZhi is still inserted. The count is compared as text against "0".
                string strSql = "Select count(Bh) as count from Gcxx where Bh = '" + EscapeSql(Bh) + "' and Mc = '" + EscapeSql(Mc) + "' and ShuZhi = '" + EscapeSql(ShuZhi) + "'";
                if(dbhelperGcxx.ExecuteDataTable(strSql).Rows[0]["count"].ToString() != "0")
                { return; }
                // The insert names no columns, so it relies on the table's column order being Bh,
                // Mc, ShuZhi.
                strSql = "insert into Gcxx values('" + EscapeSql(Bh) + "','" + EscapeSql(Mc) + "','" + EscapeSql(ShuZhi) + "')";
                dbhelperGcxx.ExecuteNonQuery(strSql);
            }
            catch(Exception ex)
            {
                GlobalZaoJia.WriteLog("AddGcxx，原因：" + ex.Message);
            }
        }
        public void DeleteGcxx(string Bh)
        {
            try
            {
                // Removes every row that shares this Bh, whatever its Mc or ShuZhi.
                string strSql = "delete from Gcxx where Bh = '" + EscapeSql(Bh) + "'";
                dbhelperGcxx.ExecuteDataTable(strSql);
            }
            catch(Exception ex)
            {
                GlobalZaoJia.WriteLog("DeleteGcxx，原因：" + ex.Message);
            }
        }
        
        public List<XtSet_Gcxx> GetGcxx()
        {
            try
            {
                List<XtSet_Gcxx> ListXtSet_Gcxx = new List<XtSet_Gcxx>();
                // The string casts below throw on a DBNull value, which sends the call to the
                // catch block and returns an empty list.
                string strSql = "select Bh,Mc,ShuZhi from Gcxx order by Mc";
                DataTable dt = dbhelperGcxx.ExecuteDataTable(strSql);
                if(dt.Rows.Count > 0)
                {
                    foreach(DataRow row in dt.Rows)
                    {
                        XtSet_Gcxx m_XtSet_Gcxx = new XtSet_Gcxx
                        {
                            Bh = (string)row["Bh"],
                            Mc = (string)row["Mc"],
                            ShuZhi = (string)row["ShuZhi"]
                        };
                        ListXtSet_Gcxx.Add(m_XtSet_Gcxx);
                    }
                }
                return ListXtSet_Gcxx;
            }
            catch(Exception ex)
            {
                GlobalZaoJia.WriteLog("GetGcxx，原因：" + ex.Message);
                // Callers cannot tell a failed read from an empty table.
                return new List<XtSet_Gcxx>();
            }
        }


        public void AddAllGcxx(ObservableCollection<XtSet_Gcxx> GcxxMcList)
        {
            SQLiteTransaction tran = null;
            try
            {
                // Uses the helper's raw SQLite connection. Any exception before Commit rolls back
                // every insert made by this call.
                tran = dbhelperGcxx.connection_sqlite.BeginTransaction();
                foreach(XtSet_Gcxx _Gcxxvvv in  GcxxMcList)
                {
                    // Rows with a blank or whitespace-only ShuZhi are skipped, and the user is
                    // told after the commit. A null ShuZhi throws here and rolls back the whole
                    // batch.
                    if(_Gcxxvvv.ShuZhi.Trim() == "")
                    {
                        continue;
                    }
                    string strSql = "Select count(Bh) as count from Gcxx where Bh = '" + EscapeSql(_Gcxxvvv.Bh) + "' and Mc = '" + EscapeSql(_Gcxxvvv.Mc) + "' and ShuZhi = '" + EscapeSql(_Gcxxvvv.ShuZhi) + "'";
                    if(dbhelperGcxx.ExecuteDataTable(strSql).Rows[0]["count"].ToString() != "0")
                    { continue; }
                    strSql = "insert into Gcxx values('" + EscapeSql(_Gcxxvvv.Bh) + "','" + EscapeSql(_Gcxxvvv.Mc) + "','" + EscapeSql(_Gcxxvvv.ShuZhi) + "')";
                    dbhelperGcxx.Execute_Trans_SQLite(strSql, tran);
                }
                tran.Commit();
                if(GcxxMcList.Any(h => h.ShuZhi.Trim() == ""))
                {
                    MessageBox.Show("单位信息为空的不保存", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch(Exception ex)
            {
                if(tran != null)
                {
                    tran.Rollback();
                }
                MessageBox.Show("保存工程信息出错", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalZaoJia.WriteLog("AddAllGcxx，原因：" + ex.Message);
            }
        }

        /// <summary>
        /// Runs only on garbage collection, so the time the connection closes is not deterministic.
        /// </summary>
        ~GcxxData()
        {
            if(dbhelperGcxx != null)
            {
                dbhelperGcxx.CloseConn();
            }
        }
    }
}
