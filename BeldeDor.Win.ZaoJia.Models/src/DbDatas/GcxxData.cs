using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Collections.ObjectModel;
#if WPF
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#else
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#endif

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.DbDatas
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.DbDatas
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.DbDatas
#else
namespace BeldeDor.WPF.ZaoJia.Models.DbDatas
#endif
{
    /// <summary>
    /// 工程信息库操作
    /// </summary>
    public class GcxxData
    {
        /// <summary>
        /// 数据库帮助类
        /// </summary>
        private DBHelper dbhelperGcxx;

        /// <summary>
        /// 初始化
        /// </summary>
        public GcxxData() : this("")
        {
        }

        /// <summary>
        /// 初始化 on the given database file; an empty name means the shipped Data\公用\Gcxx.db.
        /// </summary>
        public GcxxData(string filename)
        {
            // If the file is missing or opening fails, dbhelperGcxx stays null and every later
            // call on this instance throws.
            try
            {
                if (string.IsNullOrEmpty(filename))
                    filename = Path.Combine(BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.RootDir, "Data\\公用\\Gcxx.db");
                if (!File.Exists(filename))
                {
                    MessageBox.Show("工程信息文件不存在", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    dbhelperGcxx = new DBHelper("Data Source=" + filename, DBHelper.ProviderType.SQLite);
                    dbhelperGcxx.OpenConn();
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show("获取工程信息库数据出错", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalZaoJia.WriteLog("获取工程信息库数据出错，原因：" + ee.Message);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string Quote(string value)
        {
            // Doubling single quotes keeps a value such as O'Neil inside the SQL literal; null
            // becomes an empty literal.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 保存工程信息到库里
        /// </summary>
        /// <param name="GcxxMcList"></param>
        public void AddAllGcxx(ObservableCollection<XtSet_Gcxx> GcxxMcList)
        {
            // One transaction covers the whole list, so any failure rolls back every insert made
            // in this call.
            System.Data.SQLite.SQLiteTransaction tran = null;
            string sSql = "";
            try
            {
                tran = dbhelperGcxx.connection_sqlite.BeginTransaction();
                foreach (XtSet_Gcxx xx in GcxxMcList)
                {
                    // Rows with a blank value are skipped; a null ShuZhi throws here and rolls the
                    // whole batch back.
                    if (xx.ShuZhi.Trim() == "")
                    { continue; }

                    // A row counts as a duplicate only when code, name and value all match;
                    // differing in any one inserts a new row.
                    sSql = "Select count(Bh) as count from Gcxx where Bh = '" + Quote(xx.Bh) + "' and Mc = '" + Quote(xx.Mc) + "' and ShuZhi = '" + Quote(xx.ShuZhi) + "'";
                    //工程名称和单位名称数值都是一样的话 跳过去 
                    if (this.dbhelperGcxx.ExecuteDataTable(sSql).Rows[0]["count"].ToString() != "0") { continue; }
                    // The insert lists no columns, so it relies on the table having exactly Bh,
                    // Mc, ShuZhi in that order.
                    sSql = "insert into Gcxx values('" + Quote(xx.Bh) + "','" + Quote(xx.Mc) + "','" + Quote(xx.ShuZhi) + "')";
                    dbhelperGcxx.Execute_Trans_SQLite(sSql, tran); 
                }

                tran.Commit();
                 // The notice about skipped blank rows is shown only after a successful commit.
                 if(GcxxMcList.Any(h =>h.ShuZhi.Trim() == ""))
                    MessageBox.Show("单位信息为空的不保存","提示",MessageBoxButtons.OK,MessageBoxIcon.Information); 
            }
            catch(Exception ee) {
                if (tran != null) tran.Rollback();
                MessageBox.Show("保存工程信息出错", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalZaoJia.WriteLog("AddAllGcxx，原因：" + ee.Message);
            }
        }

        /// <summary>
        /// 保存工程信息到库里
        /// </summary>
        /// <param name="Bh"></param>
        /// <param name="Mc"></param>
        /// <param name="ShuZhi"></param>
        public void AddGcxx(string Bh,string Mc, string ShuZhi)
        {
            try
            {
                // Same three-field duplicate check as the bulk save, but without a transaction.
                string sSql = "Select count(Bh) as count from Gcxx where Bh = '" + Quote(Bh) + "' and Mc = '" + Quote(Mc) + "' and ShuZhi = '" + Quote(ShuZhi) + "'";
                //工程名称和单位名称数值都是一样的话 跳过去
                if (this.dbhelperGcxx.ExecuteDataTable(sSql).Rows[0]["count"].ToString() == "0")
                {

                    sSql = "insert into Gcxx values('" + Quote(Bh) + "','" + Quote(Mc) + "','" + Quote(ShuZhi) + "')";
                    dbhelperGcxx.ExecuteNonQuery(sSql);
                   
                }
            }
            catch (Exception ee)
            {
                GlobalZaoJia.WriteLog("AddGcxx，原因：" + ee.Message);
            }
        }

        /// <summary>
        /// 清空工程信息库表中的数据
        /// </summary>
        public void DeleteAllGcxx()
        {
            try
            {
                // The delete runs through a query helper; its returned table is ignored.
                dbhelperGcxx.ExecuteDataTable("delete from Gcxx");
            }
            catch (Exception ee)
            {
                GlobalZaoJia.WriteLog("DeleteAllGcxx，原因：" + ee.Message);
            }
        }

        public void DeleteGcxx(string Bh)
        {
            try
            {
                // Removes every row sharing this code, whatever its name or value.
                string sSql = "delete from Gcxx where Bh = '" + Quote(Bh) + "'";
                dbhelperGcxx.ExecuteDataTable(sSql);
            }
            catch (Exception ee)
            {
                GlobalZaoJia.WriteLog("DeleteGcxx，原因：" + ee.Message);
            }
        }

        /// <summary>
        /// 释放数据链接
        /// </summary>
        ~GcxxData()
        {
            // Runs on the finalizer thread at an unpredictable time; the connection stays open
            // until then.
            if (this.dbhelperGcxx != null)
            {
                this.dbhelperGcxx.CloseConn();
            }
        }

        /// <summary>
        /// 获取工程信息库里面保存的数据
        /// </summary>
        /// <returns></returns>
        public List<XtSet_Gcxx> GetGcxx()
        {
            try
            {
                List<XtSet_Gcxx> GcxxGz = new List<XtSet_Gcxx>();
                // Sorted by name so the list order is stable for display.
                DataTable dt = dbhelperGcxx.ExecuteDataTable("select Bh,Mc,ShuZhi from Gcxx order by Mc");
                if (dt.Rows.Count > 0)
                {
                    XtSet_Gcxx xx;
                    foreach (DataRow dr in dt.Rows)
                    {
                        xx = new XtSet_Gcxx();
                        // A direct cast throws on a database null, which drops the whole result to
                        // an empty list.
                        xx.Bh = (string)dr["Bh"];
                        xx.Mc = (string)dr["Mc"];
                        xx.ShuZhi = (string)dr["ShuZhi"];
                        GcxxGz.Add(xx);
                    }
                }
                return GcxxGz;

            }
            catch (Exception ee)
            {
                GlobalZaoJia.WriteLog("GetGcxx，原因：" + ee.Message);
                // On any error an empty list is returned, so callers cannot tell failure from an
                // empty table.
                return new List<XtSet_Gcxx>();
            }
        }
    }
}
