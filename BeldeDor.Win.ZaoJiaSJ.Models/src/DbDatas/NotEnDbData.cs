/*
 * Reads and writes three SQLite stores through separate DBHelper instances: a quota library picked
 * by ID, a bill library picked by a name string, and a component library. Most public methods
 * first call ConnectDEK, ConnectQDK or ConnectGJK, then build a SQL string and map the DataTable
 * to typed lists with DatabTableToList. Opening a quota library also loads three lists into fields
 * and into DicDekInfo, and several lookups read those lists instead of querying. GetDezc,
 * GetDezcFtzc and GetRcjDezc turn one item or resource into a flat, numbered parent and child list
 * through GetDezcFromDebh and GetDezcFromPbOrJx. Public methods log failures and return empty
 * lists, null, an empty string or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Data.Common;
using System.IO;

namespace BeldeDor.Win.ZaoJiaSJ.Models.DbDatas
{
    /// <summary>
    /// Implements IDekData over the three helpers. An instance holds mutable state: the current
    /// library ID, the current list name, the cached lists and the dictionary of opened libraries.
    /// Calls on one instance from several threads share all of it, and only GetDeTree takes a lock.
    /// </summary>
    public class NotEnDbData : IDekData
    {

        /// <summary>
        /// Helper for the quota library that is current. GetConnectDekPath replaces this field with
        /// the helper stored in DicDekInfo or with a new one, so after a successful ConnectDEK it
        /// points at the connection for m_StrDekID.
        /// </summary>
        private DBHelper dbhelper_DEK;
        /// <summary>
        /// One helper serves every bill library. ConnectQDK rewrites its connection string and
        /// reopens it when a different list name is requested, instead of creating a new helper.
        /// </summary>
        private DBHelper dbhelper_QDK;
        /// <summary>
        /// Helper for the component library file. Once ConnectGJK has opened it, it stays in use
        /// for the life of the instance.
        /// </summary>
        private DBHelper dbhelper_GJK;
        /// <summary>
        /// ID of the library that the DEK helper and lists describe. It is empty until a library
        /// opens and is reset to empty when ConnectDEK catches an error, so the fast path in
        /// ConnectDEK does not match a library whose list loading threw.
        /// </summary>
        private string m_StrDekID;
        /// <summary>
        /// Name passed to the last successful ConnectQDK. It decides which .db file the bill helper
        /// points at, and matching it is the only check ConnectQDK makes before reusing the
        /// connection.
        /// </summary>
        private string m_StrQdgf;
        /// <summary>
        /// Marker that ConnectGJK sets to GJK after a successful open. Any non-empty value makes
        /// ConnectGJK return true at once.
        /// </summary>
        private string m_StrGjk;


        /// <summary>
        /// Cached jd_danweigj rows for the current library. The same list instance is stored in the
        /// DicDekInfo entry, so DwgjFromDebh, GetAllDwgj, GetDwgjs and GetDeZyhFromDek read it
        /// without querying.
        /// </summary>
        List<ZaoJia_De_Dwgj> list_De_Dwgj;
        /// <summary>
        /// Cached resource rows built by GetDeRcjMx. GetRcjZm uses it only as an existence check
        /// before querying the database.
        /// </summary>
        List<ZaoJia_De_RcjMx> list_De_RcjMx;
        /// <summary>
        /// Cached jd_dingeshu rows for the current library. GetDeTree returns copies of it.
        /// </summary>
        List<ZaoJia_De_Detree> list_De_Detree;

        /// <summary>
        /// Per-library cache keyed by the exact ID string. Each entry holds the open helper and the
        /// three lists. Entries are added only after all three lists load, and this class never
        /// removes one, so the connection of every library visited stays open and is reused when
        /// the caller switches back.
        /// </summary>
        Dictionary< string, DekInfo> DicDekInfo;

        /// <summary>
        /// Password read from GlobalZaoJia.gPassword at construction. It is added only to the
        /// connection strings of library IDs that begin with 012021.
        /// </summary>
        string m_strPassword;

        /// <summary>
        /// 获取人材机后调用
        /// </summary>
        public Action<List<ZaoJia_De_RcjMx>> AfterRcjMx { get; set; }
        public Action<List<object>> demo { get; set; }

        /// <summary>
        /// 定额数据读写初始化
        /// </summary>
        public NotEnDbData()
        {
            // All three markers start empty, so the first ConnectDEK or ConnectQDK call with a
            // non-empty name goes on to a real open.
            m_StrDekID = string.Empty;
            m_StrQdgf = string.Empty;
            m_StrGjk = string.Empty;

            // Read here once, so a password set on GlobalZaoJia after construction is not seen by
            // this instance.
            m_strPassword = GlobalZaoJia.gPassword;

            try
            {
                // The helpers start with empty connection strings. The Connect methods fill them
                // in before the first query. GetConnectDekPath later replaces the DEK helper with
                // one per library.
                dbhelper_DEK = new DBHelper("", DBHelper.ProviderType.SQLite);
                dbhelper_QDK = new DBHelper("", DBHelper.ProviderType.SQLite);
                dbhelper_GJK = new DBHelper("", DBHelper.ProviderType.SQLite);
          
                DicDekInfo = new Dictionary<string, DekInfo>();
            }
            catch (Exception ex)
            {

                // A construction error is shown in a message box and logged but not rethrown, so
                // the caller still receives an instance.
                MessageBox.Show("由于“" + ex + "”原因，导致打开定额库出错", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalZaoJia.WriteLog("NotEnDbData出错，原因：" + ex.Message);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so the value can sit inside a '...' SQL literal; for
            // example a'b becomes a''b. It leaves % and _ alone, so LIKE patterns built from
            // escaped input still treat them as wildcards. Null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 连接清单库
        /// </summary>
        /// <returns></returns>
        private bool ConnectQDK(string StrQdgf)
        {
            try
            {

                // Fast path: the same name as the last successful open means the helper already
                // points at the right file. The comparison is exact and case-sensitive.
                if (m_StrQdgf == StrQdgf)
                {

                    return true;
                }

                // The two recognised names select their own files. Any other name, an unknown one
                // included, falls back to 13Qdk.db.
                string strpath = @"Dek\13Qdk.db";
                if (StrQdgf == "01szbcqd")
                {
                    strpath = @"Dek\Qdk_Sz.db";
                }
                else if (StrQdgf == "01yzbcqd")
                {
                    strpath = @"Dek\Qdk_Yz.db";
                }
                // Paths are relative to DirHelper.DataDir; the default name resolves to
                // DataDir\Dek\13Qdk.db.
                string StrPath = Path.Combine(DirHelper.DataDir, strpath);//文件定位

                if (!System.IO.File.Exists(StrPath))
                {
                    MessageBox.Show("清单库文件不存在", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Password= has no value for the bill library, unlike quota libraries whose ID
                // begins with 012021.
                string strconn = "Data Source=" + StrPath;
                strconn += ";Version=3;New=True;Password=";
                dbhelper_QDK.ConnectionString = strconn;

                dbhelper_QDK.OpenConn();
                // The name is recorded only after OpenConn returns. A failed open keeps the
                // previous name, and the next call with the same name tries to open again.
                m_StrQdgf = StrQdgf;

                return true;
            }
            catch (Exception ex)
            {
                // The error is shown and logged. The caller sees only false and returns its own
                // empty result.
                MessageBox.Show("打开清单库出错", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalZaoJia.WriteLog("打开清单库出错，原因：" + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// 连接工料库
        /// </summary>
        /// <returns></returns>
        private bool ConnectGJK()
        {
            try
            {

                // Once the marker is set, the component library is treated as open. Unlike the
                // other two libraries, no file is chosen per call.
                if (m_StrGjk != "")
                {

                    return true;
                }

                string strpath = @"Dek\Gjk.db";

                string StrPath = Path.Combine(DirHelper.DataDir, strpath);//文件定位

                if (!System.IO.File.Exists(StrPath))
                {
                    MessageBox.Show("构件库文件不存在", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                string strconn = "Data Source=" + StrPath;
                strconn += ";Version=3;New=True;Password=";
                dbhelper_GJK.ConnectionString = strconn;

                dbhelper_GJK.OpenConn();
                // The marker is set only after a successful open, so a missing file or a failed
                // open is tried again on the next call.
                m_StrGjk = "GJK";

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("打开构件库出错", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalZaoJia.WriteLog("打开构件库出错，原因：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 连接定额库
        /// </summary>
        /// <returns></returns>
        private bool ConnectDEK(string StrDekID)
        {
            try
            {

                // Fast path for the current library. This match is exact and case-sensitive, while
                // the DeList lookup below ignores case. An ID that differs only in case therefore
                // goes on to the lookup and, in GetConnectDekPath, to its own DicDekInfo entry.
                if (m_StrDekID == StrDekID)
                {
                    return true;
                }
                // The ID is resolved to a file through the global DeList settings, comparing
                // without case. Only the first matching entry is used.
                DeList deitem= GlobalZaoJia.gSet.DeData.DeList.Where(o => o.DekId.Equals(StrDekID, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (deitem != null)
                {
                    // DeFilePath is relative to the Dek folder under DirHelper.DataDir.
                    string rpath = Path.Combine(DirHelper.DataDir, @"Dek\" + deitem.DeFilePath);//文件定位
             
                    if (!System.IO.File.Exists(rpath))
                    {
                        MessageBox.Show("定额库文件不存在", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // Either switches to a cached library or opens and loads a new one. Anything
                    // it throws lands in the catch below, which clears m_StrDekID.
                    GetConnectDekPath(StrDekID, rpath);

                    return true;
                }
                else
                {
                    MessageBox.Show("根据定额库标识未找到对应定额库", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            
            }
            catch (Exception ex)
            {
                // If opening fails, the current lists are replaced with empty ones. The previous library's
                // lists therefore cannot serve a later query that ends up in a different library.
                m_StrDekID = string.Empty;
                // The fields are reassigned, not cleared, so the lists held in DicDekInfo entries
                // keep their rows. A list that was never loaded stays null.
                if (list_De_Dwgj != null)
                {
                    list_De_Dwgj = new List<ZaoJia_De_Dwgj>();
                }
                if (list_De_Detree != null)
                {
                    list_De_Detree = new List<ZaoJia_De_Detree>();
                }
                if (list_De_RcjMx != null)
                {
                    list_De_RcjMx = new List<ZaoJia_De_RcjMx>();
                }

                MessageBox.Show("打开定额库出错", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalZaoJia.WriteLog("打开定额库出错，原因：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Makes StrDekID the current library. On a cache hit it restores the helper and the three
        /// lists from DicDekInfo without touching the database. On a miss it opens a new helper on
        /// strPath, loads the lists and stores them. ConnectDEK calls it only after checking that
        /// the file exists.
        /// </summary>
        private void GetConnectDekPath(string StrDekID, string strPath)
        {
            // Keys are compared with ==, an exact ordinal match, the same rule as the fast path in
            // ConnectDEK.
            if (DicDekInfo.Any(h => h.Key == StrDekID))
            {
                var item = DicDekInfo.FirstOrDefault(h => h.Key == StrDekID);
                dbhelper_DEK = item.Value.dbhelper_DEK;
                m_StrDekID = StrDekID;
                list_De_Dwgj = item.Value.list_De_Dwgj;
                list_De_Detree = item.Value.list_De_Detree;
                list_De_RcjMx = item.Value.list_De_RcjMx;
            }
            else
            {
                // A new helper for each library, so the previous library's helper stays open
                // inside its DicDekInfo entry.
                dbhelper_DEK = new DBHelper("", DBHelper.ProviderType.SQLite);
                string strconn = "Data Source=" + strPath;
                // Only IDs with this prefix get the Version, New and Password options plus the
                // stored password. Other files are opened with just the Data Source.
                if (StrDekID.StartsWith("012021"))        
                {
                    strconn += ";Version=3;New=True;Password=";
                    strconn += m_strPassword;
                }
                dbhelper_DEK.ConnectionString = strconn;

                dbhelper_DEK.OpenConn();
                // Set before the lists load because the loaders query dbhelper_DEK directly. If
                // one throws, ConnectDEK's catch resets this to empty, so a later call does not
                // take the fast path to a closed connection.
                m_StrDekID = StrDekID;
                // The three loaders run in this order, and all three must succeed before the
                // library is cached.
                try
                {
                    list_De_Dwgj = GetDeDwgj(StrDekID);
                    list_De_Detree = Getlist_De_Detree(StrDekID);
                    list_De_RcjMx = GetDeRcjMx(StrDekID);
                }
                catch
                {
                    // Closes the new connection so a library whose loading failed does not stay
                    // open, then rethrows for ConnectDEK to report.
                    dbhelper_DEK.connection_sqlite.Close();
                    throw;
                }

                // Reached only after a complete load, so a later cache hit finds all three lists
                // filled.
                DicDekInfo.Add(StrDekID, new DekInfo() { dbhelper_DEK = dbhelper_DEK, list_De_Dwgj = list_De_Dwgj, list_De_Detree = list_De_Detree, list_De_RcjMx = list_De_RcjMx });
            }
        }

        /// <summary>
        /// Returns item rows for one code. With isFind, it finds the code in the cached list,
        /// comparing with ToUpper on both sides, and returns every cached row that shares its
        /// SubItemCode. Without isFind, it queries jd_danweigj for that code alone, with BzBh,
        /// Glde, CompositeRatio and TypeName, which the cached list does not load.
        /// </summary>
        public List<ZaoJia_De_Dwgj> DwgjFromDebh(string DekID, string Debh, bool isFind = false)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_Dwgj>();
                }

                if (isFind)
                {
                    var item = list_De_Dwgj.FirstOrDefault(h => h.Debh.ToUpper() == Debh.ToUpper());
                    if (item != null)
                    {
                        // GetDwgjs reconnects to the same ID through the fast path and filters by
                        // this SubItemCode. A null or empty SubItemCode makes GetDwgjs return the
                        // whole cached list.
                        return GetDwgjs(DekID, item.SubItemCode);

                    }
                    else
                    {
                        return new List<ZaoJia_De_Dwgj>();
                    }

                }
                else
                {
                   
                    // The code is upper-cased and escaped before matching. DekID is written into
                    // the result as a literal column, so each row carries its library ID.
                    string str = @"SELECT  '" + DekID + @"' as DekID,Debh,Gclmc as Demc,Gclsjdj as ItemUnitPrice,Dw as Unit,ysdelbh as SubItemCode,BzBh,IsChaoGao,ZMLX as GroupType,Glde,Zhxs as CompositeRatio,[work] as WorkContent,Thmc as TypeName FROM jd_danweigj where Debh = " + "'" + EscapeSql(Debh.ToUpper()) + "'";
                    return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_Dwgj>();


                }
            }
            catch (Exception ex)
            {
                // Errors are logged and become an empty list. This includes a null Debh argument,
                // or a null Debh in a cached row on the isFind path.
                GlobalZaoJia.WriteLog("DwgjFromDebh，原因：" + ex.Message);
                return new List<ZaoJia_De_Dwgj>();
            }
        }

        /// <summary>
        /// Substring search on the DyJx column. A jxbh of xyz matches any row whose DyJx contains
        /// xyz. An empty jxbh gives '%%', which matches every row with a non-null DyJx.
        /// </summary>
        public List<ZaoJia_De_Dxjx> FindDxjx(string DekID, string jxbh)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_Dxjx>()
                    {

                    };
                }
                string str = "select '" + DekID + "' as DekID,Jxbh as MachineCode,DyJx as DynamicRule,Jxmc as MachineName,Dw as Unit,Tbdj as QuoteUnitPrice from JD_DaXingJX where Dyjx like " +
                                                                             "'%" + EscapeSql(jxbh) + "%'";
                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_Dxjx>();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("FindDxjx，原因：" + ex.Message);
                return new List<ZaoJia_De_Dxjx>();
            }
        }
        /// <summary>
        /// Returns a new List over the cached rows. Callers can add or remove entries without
        /// changing the cache, but the row objects are shared with it.
        /// </summary>
        public List<ZaoJia_De_Dwgj> GetAllDwgj(string DekID)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_Dwgj>();
                }
                return new List<ZaoJia_De_Dwgj>(list_De_Dwgj);
               

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("DwgjFromDeid，原因：" + ex.Message);
                return new List<ZaoJia_De_Dwgj>();
            }
        }

        /// <summary>
        /// 根据定额获取定额的章
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="debh"></param>
        public string GetDeZyhFromDek(string DekID, string debh)
        {
            // Returns the SubItemCode of the first cached row whose DekID matches exactly and
            // whose Debh matches ignoring case under the current culture. The DekID test succeeds
            // because GetDeDwgj writes the library ID into every cached row. The result is an
            // empty string when the library cannot open, no row matches or an error is logged.
            string zyh = string.Empty;
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return zyh;
                }
                var item = list_De_Dwgj.FirstOrDefault(h => h.DekID == DekID && string.Equals(h.Debh,debh, StringComparison.CurrentCultureIgnoreCase));
                if (item != null)
                {
                    zyh = item.SubItemCode;
                }
               

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("DwgjFromDeid，原因：" + ex.Message);
               
            }
            return zyh;
        }

        /// <summary>
        /// 根据定额获取定额的备注费
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strBzbh"></param>
        public List<ZaoJia_De_Bz> GetBz(string DekID, string strBzbh)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_Bz>();
                }

                // This check runs after ConnectDEK, so an empty code still switches the current
                // library. A null code passes the check; EscapeSql returns null, Replace then
                // throws, and the catch returns an empty list.
                if (strBzbh == "")
                {
                    return new List<ZaoJia_De_Bz>();
                }
                // Escaping runs before the separators are turned into ',' so the quotes added here
                // are not doubled. Example: A1;B2 becomes A1','B2, and after the next line
                // 'A1','B2' for the IN list.
                strBzbh = EscapeSql(strBzbh).Replace(";", "','");
                strBzbh = "'" + strBzbh + "'";
                // The library ID is returned in the RecordId column.
                string str = "select '" + DekID + "' as RecordId,bzbh as RemarkCode,sm as RemarkText,ThMc as TypeName from jd_beizhuzk where bzbh in(" + strBzbh + ")";
                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_Bz>();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetBz，原因：" + ex.Message);
                return new List<ZaoJia_De_Bz>();
            }
        }
        /// <summary>
        /// 根据定额获取定额的备注费次
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strBzbh"></param>
        public List<ZaoJia_De_Bzf> GetBzf(string DekID, string strBzbh)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_Bzf>();
                }
                // Returns every detail row of JD_BeiZhuFK for one exact code. GetBz instead
                // returns jd_beizhuzk rows for a semicolon-separated set of codes.
                string str= "select '"+DekID+"' as DekID, Bzbh as StandardCode,Bh as Code,Dw as Unit,Mc as Name,Lb as Category,Sl as Quantity,XBh as SubCode,Flag from JD_BeiZhuFK where bzbh='" + EscapeSql(strBzbh) + "'";

                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_Bzf>();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetBzf，原因：" + ex.Message);
                return new List<ZaoJia_De_Bzf>();
            }
        }

        /// <summary>
        /// 获得定额库的人材树-配比
        /// </summary>
        /// <param name="SelectedDek"></param>
        public List<ZaoJia_De_RcjTree> GetDeRcjTreePB(string DekID)
        {

            // Category rows from jd_peibiflb in xh order. GetDeRcjTreeCL and GetDeRcjTreeJX read
            // the parallel jd_cailiaoflb and jd_jixieflb tables with the same three columns.
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_RcjTree>();
                }

                string str = "select pblbh as CategoryCode,flmc as Name,Fbcch as DivisionIndex  from jd_peibiflb order by xh";
                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_RcjTree>();


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeRcjTreePB，原因：" + ex.Message);
                return new List<ZaoJia_De_RcjTree>();
            }




        }
        /// <summary>
        /// 获得定额库的人材树-材料
        /// </summary>
        /// <param name="SelectedDek"></param>
        public List<ZaoJia_De_RcjTree> GetDeRcjTreeCL(string DekID)
        {

            // Same shape as GetDeRcjTreePB, read from jd_cailiaoflb and keyed by cllbh.
            try
            {



                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_RcjTree>();
                }

                

                string str = "select cllbh as CategoryCode,flmc as Name,Fbcch as DivisionIndex  from jd_cailiaoflb order by xh";
               return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_RcjTree>();


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeRcjTreeCL，原因：" + ex.Message);
                return new List<ZaoJia_De_RcjTree>();
            }




        }
        /// <summary>
        /// 获得定额的节点机械费
        /// </summary>
        /// <param name="SelectedDek"></param>
        public List<ZaoJia_De_RcjTree> GetDeRcjTreeJX(string DekID)
        {

            // Same shape as GetDeRcjTreePB, read from jd_jixieflb and keyed by jxlbh.
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_RcjTree>();
                }

                string str = "select jxlbh as CategoryCode,flmc as Name,Fbcch as DivisionIndex  from jd_jixieflb order by xh";
                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_RcjTree>();



            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeRcjTreeJX，原因：" + ex.Message);
                return new List<ZaoJia_De_RcjTree>();
            }
        }
        /// <summary>
        /// 获取定额库的定额树
        /// </summary>
        /// <param name="SelectedDek"></param>
        public List<ZaoJia_De_Detree> GetDeTree(string DekID)
        {
            try
            {
                // lock(this) makes GetDeTree calls on this instance run one at a time, covering
                // both the connect and the copy. No other method here takes the lock, so they can
                // still switch the current library while GetDeTree runs.
                lock (this)
                {
                    if (ConnectDEK(DekID) == false)
                    {
                        return new List<ZaoJia_De_Detree>();
                    }
                    // Returns a copy, so callers cannot change the cached tree list. The row
                    // objects are shared.
                    return new List<ZaoJia_De_Detree>(list_De_Detree);
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeTree，原因：" + ex.Message);
                return new List<ZaoJia_De_Detree>();
            }
        }
        /// <summary>
        /// 获取定额库的定额组成，包括翻转
        /// </summary>
        /// <param name="DekID">定额库ID</param>
        /// <param name="strDeBh">定额编号</param>
        /// <param name="Dexs">定额页面的换算系数</param>
        /// <returns>人材机的列表</returns>
        public List<ZaoJia_GC_Dezc> GetDezc(string DekID,string strDeBh, decimal Dexs, int rcjId = 1)
        {
            // Builds the full flattened composition of one item. Direct rows come from
            // GetDezcFromDebh, and its PbLb 3 rows come back through ListDezcGJ. GetDezcFromFtzm
            // converts those, and they are appended last, each followed by its own expansion from
            // GetDezcFtzc. Every row gets a sequential RcjID starting at rcjId and an RcjID_pb
            // pointing at its parent, or -1 for top-level rows.
            try
            {
                List<ZaoJia_GC_Dezc> dezclist = new List<ZaoJia_GC_Dezc>();
                List<PriceEntry> ListDezcGJ = null;

                int RcjId_pb = rcjId;

                // ListDezcGJ is filled through ref with the rows GetDezcFromDebh held back, so
                // this call has to come before GetDezcFromFtzm. If the library cannot open, it
                // stays null and GetDezcFromFtzm returns an empty list.
                var lstDezc = GetDezcFromDebh(DekID, strDeBh, ref ListDezcGJ);
                var lstDezcFt = GetDezcFromFtzm(DekID, strDeBh, ListDezcGJ);

                foreach (var di in lstDezc)
                {

                    // Numbering example with rcjId = 1: the first direct row gets 1. If it has two
                    // components without further components, they get 2 and 3 with RcjID_pb = 1,
                    // and the next direct row gets 4. Children are added right after their parent,
                    // so IDs follow list order.
                    di.RcjID = RcjId_pb;
                    di.RcjID_pb = -1;

                    RcjId_pb++;

                    #region
                    // Dexs is applied only when it differs from 1; otherwise Sl equals Desl.
                    // Example: Dexs 1.2 and Desl 5 give Sl = Round(6.0, PreZCSl).
                    if (Dexs != 1)
                    {
                        // && binds before ||. A row is scaled when its own Dw is neither percent
                        // sign (half- or full-width), or when no row in either list has a
                        // non-percent Dw, that is, when every row is a percent row. A percent row
                        // among ordinary rows keeps Desl unscaled.
                        if (di.Dw != "%" && di.Dw != "％" || lstDezc.Union(lstDezcFt).Any(h => h.Dw != "%" && h.Dw != "％") == false)
                        {
                            // Rows with RcjLb 2 and a non-zero RcjLbMx are scaled only when the
                            // IsZcXf user setting is on. Every other row that reaches this point
                            // is scaled.
                            if (di.RcjLb != 2 || di.RcjLbMx == 0)
                            {
                                di.Sl = MathExtension.Round(Dexs * di.Desl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                            }
                            else
                            {
                                if (GlobalZaoJia.gSet.UserDef.Basic.IsZcXf)
                                {
                                    di.Sl = MathExtension.Round(Dexs * di.Desl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                }
                                else
                                {
                                    di.Sl = di.Desl;
                                }

                            }
                        }
                        else
                        {
                            di.Sl = di.Desl;
                        }
                    }
                    else
                    {
                        di.Sl = di.Desl;
                    }
                    #endregion
                    
                
                    dezclist.Add(di);

                    // A row flagged IsChaiFen is expanded into components: a machine row (RcjLb 3)
                    // reads the machine table, any other row reads the mix table. If nothing comes
                    // back, the flag is cleared and the row stays a leaf. Components keep Sl from
                    // the table quantity; Dexs is applied only to direct rows and held-back rows.
                    if (di.IsChaiFen)
                    {
                        var lstDezcpb = GetDezcFromPbOrJx(DekID, di.Bh, ((di.RcjLb == 3) ? PbOrJx.Jx : PbOrJx.Pb));
                        if (lstDezcpb.Count == 0)
                        {
                            di.IsChaiFen = false;
                        }

                        foreach (ZaoJia_GC_Dezc item in lstDezcpb)
                        {
                            item.RcjID = RcjId_pb;
                            item.RcjID_pb = di.RcjID;
                            item.IsFu = true;
                            // Under a machine parent, a component whose own RcjLb is 3 gets
                            // RcjLbMx 12 when its Dw is 元 and 11 otherwise. Other components keep
                            // the RcjLbMx from the query.
                            if (di.RcjLb == 3)
                            {
                                switch (item.RcjLb)
                                {
                                    case 3:
                                        if (item.Dw == "元")
                                        {
                                            item.RcjLbMx = 12;
                                        }
                                        else
                                        {
                                            item.RcjLbMx = 11;
                                        }
                                        break;
                                }

                            }
                            // The table for the next level is chosen from the component's own
                            // RcjLb before the next line overwrites RcjLb with the parent's.
                            // Swapping the two lines would pick the table from the parent's
                            // category.
                            PbOrJx pbjx = ((item.RcjLb == 3) ? PbOrJx.Jx : PbOrJx.Pb);
                            // Components take the parent's RcjLb, so each reports the same
                            // category as the row it belongs to.
                            item.RcjLb = di.RcjLb;
                            RcjId_pb++;
                            dezclist.Add(item);

                            // Second level, same rules as above. Grandchildren are marked
                            // IsChaiFen, IsFu and IsPbfz and added right after their component.
                            // Expansion stops here; grandchildren are not expanded further even
                            // though IsChaiFen is set on them.
                            if (item.IsChaiFen)
                            {
                                var lstDezcpbjx = GetDezcFromPbOrJx(DekID, item.Bh, pbjx);
                                if (lstDezcpbjx.Count == 0)
                                {
                                    item.IsChaiFen = false;
                                }
                                foreach (ZaoJia_GC_Dezc tmpitem in lstDezcpbjx)
                                {
                                    tmpitem.RcjID = RcjId_pb;
                                    tmpitem.RcjID_pb = item.RcjID;
                                    tmpitem.IsChaiFen = true;
                                    tmpitem.IsFu = true;
                                    tmpitem.IsPbfz = true;

                                    if (item.RcjLb == 3)
                                    {
                                        switch (tmpitem.RcjLb)
                                        {

                                            case 3:
                                                if (tmpitem.Dw == "元")
                                                {
                                                    tmpitem.RcjLbMx = 12;
                                                }
                                                else
                                                {
                                                    tmpitem.RcjLbMx = 11;
                                                }
                                                break;
                                        }
                                    }

                                    tmpitem.RcjLb = item.RcjLb;
                                    RcjId_pb++;
                                }
                                dezclist.AddRange(lstDezcpbjx);
                            }
                        }
                    }
                }

                // Held-back PbLb 3 rows come after all direct rows and their components. Each one
                // is scaled by Dexs without the percent and RcjLbMx rules used above.
                foreach (var di in lstDezcFt)
                {
                    di.RcjID = RcjId_pb;
                    di.RcjID_pb = -1;
                    if (Dexs != 1)
                    {
                        di.Sl = MathExtension.Round(Dexs * di.Desl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                    }
                    
                    RcjId_pb++;

                    dezclist.Add(di);
                    // RcjId_pb - 1 is the ID just given to di, so its expansion points back at it.
                    // Through ref, GetDezcFtzc advances the shared counter, so later rows continue
                    // the sequence without gaps or repeats.
                    dezclist.AddRange(GetDezcFtzc(DekID, di.Bh, Dexs, ref RcjId_pb, RcjId_pb-1, FanShi.ByBh));

                }

                return dezclist;
            }
            catch (Exception ex)
            {
                // Any exception discards the partly built list and returns an empty one.
                GlobalZaoJia.WriteLog("GetDezc，原因：" + ex.Message);
                return new List<ZaoJia_GC_Dezc>();
            }
        }

        /// <summary>
        /// Expands the item whose code is strDebh into rows under the parent RcjId_Pb, and advances
        /// rcjID once for each row. Direct rows and one level of components are added. Then each
        /// PbLb 3 row of this item is expanded by a recursive call, and that call's non-component
        /// rows are multiplied by the held-back row's Sl. Recursion continues as long as a level
        /// yields PbLb 3 rows. The result is sorted by RcjLb.
        /// </summary>
        public List<ZaoJia_GC_Dezc> GetDezcFtzc(string DekID, string strDebh, decimal Dexs, ref int rcjID, int RcjId_Pb, FanShi fanshi)
        {
            try
            {
                List<ZaoJia_GC_Dezc> lstRslt = new List<ZaoJia_GC_Dezc>();
                List<ZaoJia_GC_Dezc> lstDezc = new List<ZaoJia_GC_Dezc>();
                List<PriceEntry> ListDezcGujia = null;
                

                lstDezc = GetDezcFromDebh(DekID, strDebh, ref ListDezcGujia);
                int RcjId_pb = RcjId_Pb;
                foreach (var di in lstDezc)
                {
                    // Direct rows are flagged IsFu and take Sl straight from Desl.
                    di.RcjID = rcjID;
                    // Every direct row at this level points at the same parent, the RcjId_Pb
                    // passed in.
                    di.RcjID_pb = RcjId_pb;

                    di.IsFu = true;
                    di.Sl = di.Desl;
                    rcjID++;
                    lstRslt.Add(di);

                    if (di.IsChaiFen)
                    {
                        var lstDezcpb = GetDezcFromPbOrJx(DekID, di.Bh, ((di.RcjLb == 3) ? PbOrJx.Jx : PbOrJx.Pb));
                        if (lstDezcpb.Count == 0)
                        {
                            di.IsChaiFen = false;
                        }

                        foreach (ZaoJia_GC_Dezc item in lstDezcpb)
                        {
                            item.RcjID = rcjID;
                            item.RcjID_pb = di.RcjID;
                            item.IsFu = true;
                            // Components are marked IsPbfz here, which keeps them out of the
                            // multiplication step below.
                            item.IsPbfz = true;
                            if (di.RcjLb == 3)
                            {
                                switch (item.RcjLb)
                                {
                                    case 3:
                                        if (item.Dw == "元")
                                        {
                                            item.RcjLbMx = 12;
                                        }
                                        else
                                        {
                                            item.RcjLbMx = 11;
                                        }
                                        break;
                                }
                            }
                            item.RcjLb = di.RcjLb;
                            rcjID++;
                        }
                        lstRslt.AddRange(lstDezcpb);
                    }
                }

                var lstFtzczm = new List<ZaoJia_GC_Dezc>();
                lstFtzczm = GetDezcFromFtzm(DekID, strDebh, ListDezcGujia);

                foreach (var item in lstFtzczm)
                {
                    // The recursive call hangs its rows under the same parent RcjId_pb, not under
                    // the held-back row, and passes 1 as Dexs. The shared rcjID keeps numbering
                    // continuous across levels.
                    var lstDezcFtzc = GetDezcFtzc(DekID, item.Bh,1, ref rcjID, RcjId_pb, FanShi.ByBh);
                    // Only rows with IsFu true and IsPbfz false are multiplied, and Desl is set to
                    // the new Sl. Example: a nested row with Sl 0.5 under a held-back row with Sl
                    // 2 ends with Sl and Desl 1.0. Components marked IsPbfz keep their table
                    // quantities.
                    lstDezcFtzc.Where(h => h.IsFu == true && h.IsPbfz == false).ForEach(o => { o.Sl = o.Sl * item.Sl; o.Desl = o.Sl; });
                    lstRslt.AddRange(lstDezcFtzc);
                }

                // OrderBy is stable, so rows with the same RcjLb keep the insertion order built
                // above. Components carry their parent's RcjLb, so they stay in the parent's group
                // and after it.
                return lstRslt.OrderBy(c => c.RcjLb).ToList();
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDezcFtzc，原因：" + ex.Message);
                return new List<ZaoJia_GC_Dezc>();
            }
        }

        /// <summary>
        /// 获取定额库的定额表名
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Zjh"></param>
        public List<ZaoJia_De_Dwgj> GetDwgjs(string DekID, string Zjh)
        {
            // Filters the cached list. A null or empty Zjh returns every row; otherwise the result
            // holds rows whose SubItemCode equals Zjh exactly. Both branches return new lists over
            // shared row objects.
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_Dwgj>();
                }

                if (string.IsNullOrEmpty(Zjh))
                {
                    return list_De_Dwgj.ToList();
                }
                else
                {
                     return list_De_Dwgj.Where(h => h.SubItemCode == Zjh).ToList();
               
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDwgjs，原因：" + ex.Message);
                return new List<ZaoJia_De_Dwgj>();
            }
        }

        /// <summary>
        /// 获取定额库的混合料信息
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strDebh"></param>
        public List<ConversionRatio> GetHhl(string DekID, string strDebh)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ConversionRatio>();
                }


                // Both sides are upper-cased, so the Debh match ignores case for ASCII letters.
                string str = "select Debh,Bl as Ratio,BlClBh as RatioMaterialCode from JD_HanHuiJS where UPPER(Debh) ='" + EscapeSql(strDebh.ToUpper()) + "'";

                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ConversionRatio>();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetHhl，原因：" + ex.Message);
                return new List<ConversionRatio>();
            }
        }


        /// <summary>
        /// 获取定额库安装费计算表
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="fymc"></param>
        /// <returns></returns>
        public List<ZaoJia_De_AzFyjs> GetLstAzfy(string DekID, string fymc)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_AzFyjs>();
                }

                string str = string.Empty;

                // Matches the fee name exactly in the column named 费用名称. The library ID is
                // returned in RecordId, and ZhangJie and ShuoMing keep their own column names.
                str = "select  '" + DekID + "' as RecordId,id as Fyid,费用名称 as FeeName,ZhangJie,fch as SubItemCode,zmfw1 as RangeMin,zmfw2 as RangeMax,Jsjs as CalcFormula,Jsxs as CalcRatio,Rgxs as LabourRatio,Clxs as MaterialRatio,Jxxs as MachineRatio,ShuoMing from jd_AnZhuangFy where 费用名称 ='" + EscapeSql(fymc) + "'";
                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_AzFyjs>();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("FindDxjx，原因：" + ex.Message);
                return new List<ZaoJia_De_AzFyjs>();
            }
        }

        /// <summary>
        /// 获取安装的其他主材
        /// </summary>
        /// <returns></returns>
        public List<PriceEntry> GetLstAzQTZC(string DekID, string Debh)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<PriceEntry>();
                }

                string str = string.Empty;

                // Returns only rows with isdew = 1, matched on Debh with both sides upper-cased.
                str = "select  '" + DekID + "' as DekID,clmc as Name,dw as Unit,shxs as UnitPrice from JD_QiTaZCB where UPPER(Debh)  ='" + EscapeSql(Debh.ToUpper()) + "' and isdew=1";
                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<PriceEntry>();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("FindAzQTZC，原因：" + ex.Message);
                return new List<PriceEntry>();
            }
        }
        /// <summary>
        /// 获取定额磨板工具表
        /// </summary>
        /// <param name="DekID">定额库Id</param>
        /// <param name="Debh_hnt">混合土定额编号</param>
        /// <param name="Lx">类型（1.砼，2.其他，3.混合）</param>
        /// <returns></returns>
        public List<ZaoJia_GC_Mbgj> GetMbGj(string DekID, string Debh_hnt, int Lx,bool bolDebh=false)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_GC_Mbgj>();
                }
                string str = string.Empty;
                // With bolDebh, the code is matched against Debh and Lx is ignored. Otherwise it
                // is matched against Debh_hnt, and only rows whose mbgjlx equals Lx are returned.
                // Both branches order by Sjxh.
                if (bolDebh)
                {
                    str = "select '"+DekID+"' as DekID, Debh,Demc,Dw as Unit,dj as UnitPrice,sl as Quantity,Debh_hnt,mbgjlx as ToolType,Bz as Remark,IsSys as IsSystem,IsChoose from jd_mobangjb where  UPPER(Debh) ='" + EscapeSql(Debh_hnt.ToUpper()) + "' order by Sjxh";
                }
                else
                {
                    str = "select '" + DekID + "' as DekID, Debh,Demc,Dw as Unit,dj as UnitPrice,sl as Quantity,Debh_hnt,mbgjlx as ToolType,Bz as Remark,IsSys as IsSystem,IsChoose from jd_mobangjb where  UPPER(Debh_hnt) ='" + EscapeSql(Debh_hnt.ToUpper()) + "' and mbgjlx=" + Lx + " order by Sjxh";
                }

                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_GC_Mbgj>();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetMbGj，原因：" + ex.Message);
                return new List<ZaoJia_GC_Mbgj>();
            }
        }
        /// <summary>
        /// 获取定额磨板工具表
        /// </summary>
        /// <param name="DekID">定额库Id</param>
        /// <param name="Lx">类型（1.砼，2.其他，3.混合）</param>
        /// <returns></returns>
        public List<ZaoJia_GC_Mbgj> GetMbGjbyLx(string DekID, int Lx)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_GC_Mbgj>();
                }
                string str = string.Empty;

                // Returns every row of one mbgjlx type in Sjxh order. Unlike GetMbGj, there is no
                // code filter.
                str = "select '" + DekID + "' as DekID, Debh,Demc,Dw as Unit,dj as UnitPrice,sl as Quantity,Debh_hnt,mbgjlx as ToolType,Bz as Remark,IsSys as IsSystem,IsChoose from jd_mobangjb where  mbgjlx=" + Lx + " order by Sjxh";

                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_GC_Mbgj>();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetMbGj，原因：" + ex.Message);
                return new List<ZaoJia_GC_Mbgj>();
            }
        }
        /// <summary>
        /// 获取调换材料
        /// </summary>
        /// <param name="bh"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> GetMyCl_MemoryClMc(string Bh, string DekID = "")
        {
            try
            {
                string strSql = "";
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_RcjMx>();
                }
                // The literal 所有材料 means the whole JD_DiaoHuanCLK table ordered by clbh. Any other
                // value is an exact clbh match. InsertMyCl_MemoryClMc adds rows to this same
                // table.
                if (Bh == "所有材料")
                {
                    strSql = @"select clbh as Code,clmc as Name,Dw as Unit,Dj as UnitPrice from JD_DiaoHuanCLK order by clbh";
                }
                else
                {
                    strSql = @"select clbh as Code,clmc as Name,Dw as Unit,Dj as UnitPrice from JD_DiaoHuanCLK where clbh='" + EscapeSql(Bh) + "'";
                }
             return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_RcjMx>();


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetMyCl_MemoryClMc，原因：" + ex.Message);
                return new List<ZaoJia_De_RcjMx>();
            }
        }




        /// <summary>
        /// 清单划分
        /// </summary>
        /// <returns></returns>
        public List<ZaoJia_Qd_Qdxm> GetQdArea(string strQdGf,int Iscs,string qdbh)
        {
            try
            {
                if (ConnectQDK(strQdGf) == false)
                {
                    return new List<ZaoJia_Qd_Qdxm>();
                }

                string strSql = String.Empty;



                // Iscs 0 or 1 adds a cs filter. Any other value, such as 2, returns the rows for
                // that qdbh whatever their cs. The list name is echoed in the QdGf column.
                if (Iscs == 0 || Iscs == 1)
                {
                    strSql = @"SELECT Qdbh,Xmmc,Dw,Fbcch,'" + EscapeSql(strQdGf) + @"' as QdGf,qdjsgz as Jsgz
                            FROM jd_qingdanxm Where  cs = "
                             + Iscs + " and qdbh = " + "'" + EscapeSql(qdbh) + "'" + " order by xh";


                }
                else
                {
                    strSql = @"SELECT Qdbh,Xmmc,Dw,Fbcch,'" + EscapeSql(strQdGf) + @"' as QdGf,qdjsgz as Jsgz
                            FROM jd_qingdanxm Where qdbh = " + "'" + EscapeSql(qdbh) + "'" + " order by xh";
                }
              
    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_Qd_Qdxm>();


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdArea，原因：" + ex.Message);
                return new List<ZaoJia_Qd_Qdxm>();
            }


        }

        /// <summary>
        /// 根据范茶查询
        /// </summary>
        /// <param name="Qdgf"></param>
        /// <param name="DekID"></param>
        /// <param name="strDebh"></param>
        /// <returns></returns>
        public List<ZaoJia_GC_Zhys> GetCsQdByZmFancha(string Qdgf, string DekID, string strDebh,string strQdQZ)
        {
            // Two-step lookup across libraries. First, the quota library's JD_QingDanGL gives the
            // distinct qdbh codes linked to strDebh whose first six characters equal strQdQZ. Then
            // the bill library returns those items from jd_qingdanxm in xh order. The quota
            // library is queried first because the codes come from it. Each library stays open on
            // its own helper.
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_GC_Zhys>();
                }

                // substr in SQLite is one-based, so this compares the first six characters. A
                // strQdQZ of any other length matches nothing.
                string sql = "select distinct qdbh from JD_QingDanGL where debh='" + EscapeSql(strDebh) + "' and substr(qdbh,1,6)='"+EscapeSql(strQdQZ)+"'";
                DataTable dt = dbhelper_DEK.ExecuteDataTable(sql);
                if (dt.Rows.Count == 0)
                {
                    return new List<ZaoJia_GC_Zhys>();
                }
                string strwhere = "";
                foreach (DataRow row in dt.Rows)
                {
                    // Builds one ' or qdbh=...' clause per code; codes A and B give " or qdbh='A'
                    // or qdbh='B'".
                    strwhere += " or qdbh='" + EscapeSql(Convert.ToString(row["qdbh"])) + "'";
                }
                if (ConnectQDK(Qdgf) == false)
                {
                    return new List<ZaoJia_GC_Zhys>();
                }
                if (strwhere != "")
                {
                    // Right(Length - 3) drops the first three characters, the leading " or", and
                    // leaves " qdbh='A' or qdbh='B'" for the WHERE clause.
                    strwhere = strwhere.Right(strwhere.Length - 3);
                    sql = string.Empty;
                    sql = @"SELECT Qdbh as Bh,Xmmc as Mc,Dw,'' as Qdtz,'' as QdGznr
                          FROM jd_qingdanxm Where " + strwhere + "  order by xh";
                    // Bill items are returned with empty Qdtz and QdGznr.
                    return dbhelper_QDK.ExecuteDataTable(sql).DatabTableToList<ZaoJia_GC_Zhys>();
                }
                else
                {
                    return new List<ZaoJia_GC_Zhys>();
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdByZmFancha，原因：" + ex.Message);
                return new List<ZaoJia_GC_Zhys>();
            }
        }

        /// <summary>
        /// Same two-step lookup as GetCsQdByZmFancha, without the six-character prefix filter. Here
        /// the Debh match upper-cases both sides, so it ignores ASCII case.
        /// </summary>
        public List<ZaoJia_GC_Zhys> GetQdByZmFancha(string Qdgf, string DekID, string strDebh)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_GC_Zhys>();
                }

                string sql = "select distinct qdbh from JD_QingDanGL where UPPER(Debh)='" + EscapeSql(strDebh.ToUpper()) + "'";
                DataTable dt = dbhelper_DEK.ExecuteDataTable(sql);
                if (dt.Rows.Count == 0)
                {
                    return new List<ZaoJia_GC_Zhys>();
                }
                string strwhere = "";
                foreach (DataRow row in dt.Rows)
                {
                    strwhere += " or qdbh='" + EscapeSql(Convert.ToString(row["qdbh"])) + "'";
                }
                if (ConnectQDK(Qdgf) == false)
                {
                    return new List<ZaoJia_GC_Zhys>();
                }
                if (strwhere != "")
                {
                    strwhere = strwhere.Right(strwhere.Length - 3);
                    sql = string.Empty;
                    sql = @"SELECT Qdbh as Bh,Xmmc as Mc,Dw,'' as Qdtz,'' as QdGznr
                          FROM jd_qingdanxm Where " + strwhere + "  order by xh";
                    return dbhelper_QDK.ExecuteDataTable(sql).DatabTableToList<ZaoJia_GC_Zhys>();
                }
                else
                {
                    return new List<ZaoJia_GC_Zhys>();
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdByZmFancha，原因：" + ex.Message);
                return new List<ZaoJia_GC_Zhys>();
            }
        }
        /// <summary>
        /// 获取清单规则
        /// </summary>
        /// <param name="StrQdbm">清单编码</param>
        /// <param name="lx">1为计算规则，2为规则</param>
        /// <returns></returns>
        public List<T> GetQdGznr<T>(string strQdGf, string StrQdbm, int Iscs, bool Isbz = false) where T : class, new()
        {
            try
            {
                if (ConnectQDK(strQdGf) == false)
                {
                    return new List<T>();
                }
                string sql = "";
                // Isbz selects the _bz table. Both tables are matched on the exact Qdbm, and only
                // the Gznr column is mapped onto T.
                if (Isbz)
                {
                    sql = @"SELECT Gznr FROM JD_QingDanGznr_bz Where Qdbm='" + EscapeSql(StrQdbm) + "'";
                }
                else
                {
                    sql = @"SELECT Gznr FROM JD_QingDanGznr Where Qdbm='" + EscapeSql(StrQdbm) + "'";
                }
                return dbhelper_QDK.ExecuteDataTable(sql).DatabTableToList<T>();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdGznr，原因：" + ex.Message);
                return new List<T>();
            }
        }

        /// <summary>
        /// Bm is echoed back as a column, so each row carries the code it was looked up with; Sm
        /// comes from fz.
        /// </summary>
        public List<QdSm> GetQdsm(string strQdgf, string Bm)
        {
            try
            {
                if (ConnectQDK(strQdgf) == false)
                {
                    return new List<QdSm>();
                }

                string sql = @"SELECT '" + EscapeSql(Bm) + "' as Bm , fz as Sm FROM JD_QingDanXM Where Qdbh='" + EscapeSql(Bm) + "'";
                return dbhelper_QDK.ExecuteDataTable(sql).DatabTableToList<QdSm>();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdsm，原因：" + ex.Message);
                return new List<QdSm>();
            }
        }
        /// <summary>
        /// 获取清单树
        /// </summary>
        /// <param name="IsCs">2代表措施项目以外的非明细节点</param>
        /// <returns></returns>
        public List<T> GetQdTree<T>(string strQdGf, int IsCs) where T : class, new()
        {

            try
            {
                if (ConnectQDK(strQdGf) == false)
                {
                    return new List<T>();
                }

                // IsCs 2 returns rows with cs = 0 and fbcch below 5. Any other value returns every
                // row whose cs equals IsCs. The constant columns fill QdID and QfID with 0 and
                // QdGf with an empty string so T can be mapped from one query shape.
                if (IsCs == 2)
                {
                    string strSql = @"SELECT 0 as QdID,Qdbh,Xmmc,Dw,Fbcch,'' as QdGf,qdjsgz as Jsgz,cs as Iscs,0 as QfID
                            FROM jd_qingdanxm Where cs = 0 and fbcch<5 Order By xh asc";
                    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<T>();
                }
                else
                {
                    string strSql = @"SELECT 0 as QdID,Qdbh,Xmmc,Dw,Fbcch,'' as QdGf,qdjsgz as Jsgz,cs as Iscs,0 as QfID
                            FROM jd_qingdanxm Where cs = " + IsCs + @" Order By xh asc";
                    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<T>();

                }



            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdTree，原因：" + ex.Message);
                return new List<T>();
            }

        }


        /// <summary>
        /// Prefix match on level-5 rows: strQdbh 0101 returns rows with fbcch 5 whose qdbh starts
        /// with 0101. An empty strQdbh matches every level-5 row.
        /// </summary>
        public List<T> GetQdTreeDetail<T>(string strQdGf,string strQdbh) where T : class, new()
        {

            try
            {
                if (ConnectQDK(strQdGf) == false)
                {
                    return new List<T>();
                }

        
                    string strSql = @"SELECT 0 as QdID,Qdbh,Xmmc,Dw,Fbcch,'' as QdGf,qdjsgz as Jsgz,cs as Iscs,0 as QfID
                            FROM jd_qingdanxm Where qdbh like'"+EscapeSql(strQdbh)+@"%' and fbcch=5  Order By xh asc";
                    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<T>();




            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdTree，原因：" + ex.Message);
                return new List<T>();
            }

        }

        /// <summary>
        /// Returns the whole jd_qingdanxm table, sorted by qdbh rather than by xh as in GetQdTree.
        /// </summary>
        public List<T> GetAllQdTree<T>(string strQdGf) where T : class, new()
        {

            try
            {
                if (ConnectQDK(strQdGf) == false)
                {
                    return new List<T>();
                }
                
                    string strSql = @"SELECT 0 as QdID,Qdbh,Xmmc,Dw,Fbcch,'' as QdGf,qdjsgz as Jsgz,cs as Iscs,0 as QfID
                            FROM jd_qingdanxm Order By qdbh";
                    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<T>();

         



            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdTree，原因：" + ex.Message);
                return new List<T>();
            }

        }
        /// <summary>
        /// 查询清单项目特征
        /// </summary>
        /// <param name="StrQdbm"></param>
        /// <returns></returns>
        public List<T> GetQdXmtz<T>(string strQdGf, string StrQdbm, int Iscs, bool Isbz = false) where T : class, new()
        {

            try
            {
                if (ConnectQDK(strQdGf) == false)
                {
                    return new List<T>();
                }
                string sql = string.Empty;
                // Isbz selects the _bz feature table. Each row maps Qdtz as Xmtz with its IsShow
                // and IsHuan flags for the exact Qdbm.
                if (Isbz)
                {
                    sql = @"SELECT Qdtz as Xmtz,IsShow,IsHuan FROM JD_QingDanTz_bz Where Qdbm='" + EscapeSql(StrQdbm) + "'";
                }
                else
                {
                    sql = @"SELECT Qdtz as Xmtz,IsShow,IsHuan FROM JD_QingDanTz Where Qdbm='" + EscapeSql(StrQdbm) + "'";
                }
               

                return dbhelper_QDK.ExecuteDataTable(sql).DatabTableToList<T>();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdXmtz，原因：" + ex.Message);
                return new List<T>();
            }
        }


        /// <summary>
        /// 根据清单编码到定额库查询主要工作内容
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Qdbh"></param>
        /// <param name="lstZy"></param>
        /// <param name="lstZyDwgj"></param>
        public void GetQdzy(string DekID, string Qdbh, out List<ZaoJia_Qd_Qdzy> lstZy, out List<ZaoJia_De_Dwgj> lstZyDwgj)
        {


            try
            {
                // Both out lists are assigned first, so every return path, the early ones
                // included, leaves them as empty lists rather than unassigned.
                lstZy = new List<ZaoJia_Qd_Qdzy>();
                lstZyDwgj = new List<ZaoJia_De_Dwgj>();

                if (ConnectDEK(DekID) == false)
                {

                    return;
                }

                // A code shorter than nine characters returns the empty lists. A longer one is cut
                // to its first nine; for example 010101001001 becomes 010101001.
                if (Qdbh.Length < 9) return;

                if (Qdbh.Length == 9)
                {
                }
                else
                {
                    Qdbh = Qdbh.Left(9);
                }

                // Both queries read jd_qingdangl in the quota library in xh order: first the
                // distinct work texts for the code, then the linked items with price, unit and
                // work text.
                string strsql = "select distinct [work] as Gznr from jd_qingdangl where qdbh='" + EscapeSql(Qdbh) + "' order by xh ";
                lstZy = dbhelper_DEK.ExecuteDataTable(strsql).DatabTableToList<ZaoJia_Qd_Qdzy>();


                strsql = "select '" + DekID + "' as DekID,Debh ,Gclmc as Demc,Dw as Unit,gcljj as ItemUnitPrice,work as WorkContent from jd_qingdangl where qdbh='" + EscapeSql(Qdbh) + "' order by xh ";
                lstZyDwgj = dbhelper_DEK.ExecuteDataTable(strsql).DatabTableToList<ZaoJia_De_Dwgj>();


            }
            catch (Exception ex)
            {

                lstZy = new List<ZaoJia_Qd_Qdzy>();
                lstZyDwgj = new List<ZaoJia_De_Dwgj>();

                GlobalZaoJia.WriteLog("GetQdzy，原因：" + ex.Message);
            }


        }
        /// <summary>
        /// 获取定额人材机定额数据
        /// </summary>
        /// <param name="DekID">定额库Id</param>
        /// <param name="Bm">人材机编码</param>
        /// <param name="RcjID"></param>
        /// <returns></returns>
        public List<ZaoJia_GC_Dezc> GetRcjDezc(string DekID, string Bm, int RcjID = 1)
        {

            try
            {
                // Builds a composition for a single resource code rather than an item. The first
                // row from GetRcjZm becomes a root with Sl 0, followed by up to two levels of
                // components, as in GetDezc. Numbering starts at RcjID + 1: with RcjID 1 the root
                // gets 2 and its first component 3. An unknown code or a library that cannot open
                // gives an empty list.
                int scRcjId = RcjID;

                List<ZaoJia_GC_Dezc> dezclist = new List<ZaoJia_GC_Dezc>();
                if (ConnectDEK(DekID) == false)
                {
                    return dezclist;
                }
                var item = GetRcjZm(DekID, Bm).FirstOrDefault();
                ZaoJia_GC_Dezc itemDezc = new ZaoJia_GC_Dezc();
                if (item != null)
                {
                    scRcjId++;
                    itemDezc.RcjID = scRcjId;
                    itemDezc.Bh = item.Code;
                    itemDezc.Mc = item.Name;
                    itemDezc.Dw = item.Unit;
                    itemDezc.Dej = item.UnitPrice;
                    itemDezc.Xxj = item.UnitPrice;
                    itemDezc.Hsdj = item.Hsdj;
                    itemDezc.Sjfl = item.Sjfl;
                    itemDezc.Csdj = item.Csdj;
                    itemDezc.Hsdj2 = item.Hsdj2;
                    itemDezc.Sjfl2 = item.Sjfl2;
                    itemDezc.Csdj2 = item.Csdj2;
                    itemDezc.Hsdj3 = item.Hsdj3;
                    itemDezc.Sjfl3 = item.Sjfl3;
                    itemDezc.Csdj3 = item.Csdj3;



                    itemDezc.Sl = 0;
                    itemDezc.PbLb = item.PbLb;
                    itemDezc.RcjLbMx = item.RcjLbMx;
                    itemDezc.RcjLb = item.RcjLb;
                    // The root is marked IsChaiFen, and the flag is cleared below if no components
                    // exist.
                    itemDezc.IsChaiFen = true;

                }
                else
                {
                    return dezclist;
                }
                dezclist.Add(itemDezc);


                scRcjId++;
                List<ZaoJia_GC_Dezc> lstDezcpb = GetDezcFromPbOrJx(DekID, itemDezc.Bh, ((itemDezc.RcjLb == 3) ? PbOrJx.Jx : PbOrJx.Pb));
                if (lstDezcpb.Count == 0)
                {
                    itemDezc.IsChaiFen = false;
                }

                foreach (ZaoJia_GC_Dezc tmpitem in lstDezcpb)
                {
                    tmpitem.RcjID = scRcjId;
                    tmpitem.RcjID_pb = itemDezc.RcjID;
                    tmpitem.IsFu = true;

                    if (itemDezc.RcjLb == 3)
                    {
                        switch (tmpitem.RcjLb)
                        {
                            case 3:
                                if (tmpitem.Dw == "元")
                                {
                                    tmpitem.RcjLbMx = 12;
                                }
                                else
                                {
                                    tmpitem.RcjLbMx = 11;
                                }
                                break;
                            default:
                                break;

                        }
                    }
                    // Chosen before the RcjLb overwrite on the next line, so a component is
                    // expanded from its own table, as in GetDezc.
                    PbOrJx pbjx = ((tmpitem.RcjLb == 3) ? PbOrJx.Jx : PbOrJx.Pb);
                    tmpitem.RcjLb = itemDezc.RcjLb;
                    scRcjId++;
                    dezclist.Add(tmpitem);

                    if (tmpitem.IsChaiFen)
                    {
                        var lstDezcpbjx = GetDezcFromPbOrJx(DekID, tmpitem.Bh, pbjx);
                        if (lstDezcpbjx.Count == 0)
                        {
                            tmpitem.IsChaiFen = false;
                        }
                        foreach (ZaoJia_GC_Dezc moreitem in lstDezcpbjx)
                        {
                            moreitem.RcjID = scRcjId;
                            moreitem.RcjID_pb = tmpitem.RcjID;
                            moreitem.IsChaiFen = true;
                            moreitem.IsFu = true;
                            moreitem.IsPbfz = true;


                            if (tmpitem.RcjLb == 3)
                            {
                                switch (moreitem.RcjLb)
                                {

                                    case 3:
                                        if (moreitem.Dw == "元")
                                        {
                                            moreitem.RcjLbMx = 12;
                                        }
                                        else
                                        {
                                            moreitem.RcjLbMx = 11;
                                        }
                                        break;
                                    default:
                                        break;

                                }
                            }

                            moreitem.RcjLb = tmpitem.RcjLb;
                            scRcjId++;

                        }
                        dezclist.AddRange(lstDezcpbjx);

                    }
                }

                return dezclist;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetRcjDezc，原因：" + ex.Message);
                return new List<ZaoJia_GC_Dezc>();
            }
        }

        /// <summary>
        /// 获取人材机总目
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Bm"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> GetRcjZm(string DekID, string Bm)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_RcjMx>();
                }

                string str = string.Empty;

                // The cached list serves as an existence check, comparing codes without case under
                // the current culture. Only codes found there are looked up through
                // GetRcjFromRgClJx, which also calls AfterRcjMx.
                if (list_De_RcjMx.Any(o => o.Code.Equals(Bm, StringComparison.CurrentCultureIgnoreCase)))
                {
                    decimal Dj = 0;
                    decimal Dej = 0;
                    decimal TJDJ = 0;

                    bool IsChaiFen = false;

                    var lststr =  GetRcjFromRgClJx(DekID, Bm); 
                    foreach (var item in lststr)
                    {

                        Dj = item.UnitPrice;
                        IsChaiFen = item.IsChaiFen;

                        item.UnitPrice = Dj;
                        item.IsChaiFen = IsChaiFen;

                    }
                    return lststr;
                }
                else
                {
                    return new List<ZaoJia_De_RcjMx>();
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetRcjZm，原因：" + ex.Message);
                return new List<ZaoJia_De_RcjMx>();
            }
        }

        /// <summary>
        /// 获取清单项目特征描述
        /// </summary>
        /// <returns></returns>
        public List<T> GetXmtzms<T>(string strQdGf, string strBm, string strxmtz) where T : class, new()
        {
            try
            {
                if (ConnectQDK(strQdGf) == false)
                {
                    return new List<T>();
                }
                // An empty feature name returns every feature row for the code with its id and b1.
                // Otherwise only the descriptions under that exact feature are returned. A null
                // feature takes the second branch, and string concatenation turns null into
                // nothing, so it matches xmtz = ''.
                if (strxmtz == "")
                {
                    string sql = @"SELECT '" + EscapeSql(strQdGf) + @"' as QdGf,id as Tzmsid,xmtz as Xmtz,xmms as XmtzMs,b1 FROM JD_QingDanXMMS Where Qdbh='" + EscapeSql(strBm) + "' order by id";
                    return dbhelper_QDK.ExecuteDataTable(sql).DatabTableToList<T>();
                }
                else
                {
                    string sql = @"SELECT '" + EscapeSql(strQdGf) + @"' as QdGf,xmms as XmtzMs FROM JD_QingDanXMMS Where Qdbh='" + EscapeSql(strBm) + "' and xmtz='" + EscapeSql(strxmtz) + "' order by id";
                    return dbhelper_QDK.ExecuteDataTable(sql).DatabTableToList<T>();
                }



            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetXmtzms，原因：" + ex.Message);
                return new List<T>();
            }
        }

        public List<T> GetOneXmtzms<T>(string strQdGf, string strBm, string strxmtz, string strxmtzms) where T : class, new()
        {
            try
            {
                if (ConnectQDK(strQdGf) == false)
                {
                    return new List<T>();
                }

                // Returns the description only if code, feature and description text all match
                // exactly. An empty list means that combination is not in JD_QingDanXMMS.
                string sql = @"SELECT '" + EscapeSql(strQdGf) + @"' as QdGf,xmms as XmtzMs FROM JD_QingDanXMMS Where Qdbh='" + EscapeSql(strBm) + @"' and xmtz='" + EscapeSql(strxmtz) + @"' and xmms='" + EscapeSql(strxmtzms) + "' order by id";
                return dbhelper_QDK.ExecuteDataTable(sql).DatabTableToList<T>();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetOneXmtzms，原因：" + ex.Message);
                return new List<T>();
            }
        }

        /// <summary>
        /// 插入自己定额的材料名称到定额物料中
        /// </summary>
        /// <param name="MyClBm"></param>
        /// <param name="MyClMc"></param>
        /// <param name="MyClGg"></param>
        /// <param name="MyClDw"></param>
        /// <param name="MyClDj"></param>
        /// <returns></returns>
        public ZaoJia_De_RcjMx InsertMyCl_MemoryClMc(string MyClBm, string MyClMc, string MyClGg, string MyClDw, decimal MyClDj, string DekID = "", string DeID = "")
        {
            try
            {
                ZaoJia_De_RcjMx item = null;

                if (ConnectDEK(DekID) == false)
                {
                    return null;

                }

                //先判断有没有，没有就插入

                string str = "select count(*) from JD_DiaoHuanCLK where clbh='" + EscapeSql(MyClBm) + "' and clmc='" + EscapeSql(MyClMc) + "'";
                // When no row has this clbh and clmc, a row with clbh, clmc, dw and dj is inserted
                // and null is returned, even though the row now exists. When one exists, its Code,
                // Name and UnitPrice are returned. A second call with the same values therefore
                // returns the row the first call inserted.
                if (dbhelper_DEK.ExecuteToInt(str) == 0)
                {
                    if (ConnectDEK(DekID))
                    {
                        str = @"insert into JD_DiaoHuanCLK (clbh,clmc,dw,dj) values('" + EscapeSql(MyClBm) + "','" + EscapeSql(MyClMc) + "','" + EscapeSql(MyClDw) + "'," + MyClDj + ")";
                    }
                    dbhelper_DEK.ExecuteNonQuery(str);
                    return null;
                }
                str = "select clbh as Code,clmc as Name,Dj as UnitPrice from JD_DiaoHuanCLK where clbh='" + EscapeSql(MyClBm) + "' and clmc='" + EscapeSql(MyClMc) + "'";
                item = dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_RcjMx>().FirstOrDefault();


                return item;


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("InsertMyCl_MemoryClMc，原因：" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 更新定额的名称
        /// </summary>
        /// <param name="Debh"></param>
        /// <param name="Demcxz"></param>
        public void UpdateMyDeMc(string DekID, string Debh, string Demcxz)
        {

            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return;
                }
                // Writes mcxz for the upper-cased code; SelectDemc reads the same column back. The
                // cached list_De_Dwgj does not load mcxz, so it is unaffected.
                string str = "update jd_danweigj set mcxz='" + EscapeSql(Demcxz) + "' where Debh='" + EscapeSql(Debh.ToUpper()) + "'";
                dbhelper_DEK.ExecuteNonQuery(str);

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("UpdateMyDeMc，原因：" + ex.Message);
            }
        }

        #region 获取自己定额库里面的人工材料机械和配比  每新开一个定额库都需要重新到定额库查询
        /// <summary>
        /// 从定额库获取所有的人材机并组装
        /// </summary>
        private List<ZaoJia_De_RcjMx> GetDeRcjMx(string StrDekID)
        {

            // Builds the combined resource list for a library in three blocks: jd_cailiaok rows
            // with their own RcjLb, jd_Peibi rows as RcjLb 2 with PbLb 1, and jd_jixiek rows as
            // RcjLb 3. When both tables have rows, DataTable.Merge appends the new block, since
            // the column aliases match and there is no primary key. When the accumulated table is
            // empty, the new block replaces it.
            List<ZaoJia_De_RcjMx> lst = new List<ZaoJia_De_RcjMx>();

            // An empty ID gives an empty list. GetConnectDekPath passes the ID it has just opened.
            if (string.IsNullOrEmpty(StrDekID))
            {
                return lst;
            }

            DataTable DtRg = null;

            //材料
            string str = "select clbh as Code,clmc as Name,jldw as Unit,ysjg as UnitPrice,RcjLb as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3  from jd_cailiaok";
            DataTable DtCL = dbhelper_DEK.ExecuteDataTable(str);
            //配比
            str = "select pbbh as Code,pbmc as Name,Dw as Unit,pbdj as UnitPrice,2 as RcjLb,0 as RcjLbMx,1 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3  from jd_Peibi";
            DtRg = dbhelper_DEK.ExecuteDataTable(str);

            if (DtCL.Rows.Count > 0)
            {
                if (DtRg.Rows.Count > 0)
                {
                    DtCL.Merge(dbhelper_DEK.ExecuteDataTable(str));
                }
            }
            else
            {
                DtCL = DtRg;
            }
            //机械
            str = "select jxbh as Code,jxmc as Name,Dw as Unit,tbdj as UnitPrice,3 as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3  from jd_jixiek";
            DtRg = dbhelper_DEK.ExecuteDataTable(str);

            if (DtCL.Rows.Count > 0)
            {
                if (DtRg.Rows.Count > 0)
                {
                    DtCL.Merge(dbhelper_DEK.ExecuteDataTable(str));
                }
            }
            else
            {
                DtCL = DtRg;
            }


            lst = DtCL.DatabTableToList<ZaoJia_De_RcjMx>();

            return lst;
        }
        /// <summary>
        /// Returns materials of one scbh whose unit is one of the listed spellings, with RcjLb
        /// fixed at 2. The empty-ID check runs only after ConnectDEK has succeeded, and failures
        /// give an empty list.
        /// </summary>
        public List<ZaoJia_De_RcjMx> GetTSCl(string StrDekID, string StrScBh)
        {
            List<ZaoJia_De_RcjMx> lst = new List<ZaoJia_De_RcjMx>();
            try
            {


                if (ConnectDEK(StrDekID))
                {
                    if (string.IsNullOrEmpty(StrDekID))
                    {
                        return lst;
                    }

                    string str = "select clbh as Code,clmc as Name,jldw as Unit,ysjg as UnitPrice,2 as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3  from jd_cailiaok where scbh='" + EscapeSql(StrScBh) + "' and jldw in('t','吨','T','m3','kg','Kg','KG','kG','公斤')";

                    DataTable Dt = dbhelper_DEK.ExecuteDataTable(str);
                    lst = Dt.DatabTableToList<ZaoJia_De_RcjMx>();
                    return lst;
                }
                return lst;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetTSCl，原因：" + ex.Message);
                return lst;
            }

        }



        #endregion 

        #region 获取自己定额库里面的人工材料机械和配比  每新开一个定额库都需要重新到定额库查询

        /// <summary>
        /// Loaded once per library into list_De_Dwgj, in id order, with the library ID in every
        /// row. Unlike the single-code query in DwgjFromDebh, it does not read BzBh, Glde,
        /// CompositeRatio or TypeName, so cached rows do not have those filled from the table.
        /// </summary>
        private List<ZaoJia_De_Dwgj> GetDeDwgj(string StrDekID)
        {
            string str = string.Format(@"SELECT '{0}' as DekID,Debh,Gclmc as Demc,Gclsjdj as ItemUnitPrice,Dw as Unit,ysdelbh as SubItemCode,IsChaoGao,ZMLX as GroupType,[work] as WorkContent FROM jd_danweigj order by id", StrDekID);

            return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_Dwgj>();
        }

        /// <summary>
        /// 获取估价值
        /// </summary>
        private List<PriceEntry> GetDezcFromDebh_GuJia(string strDebh)
        {
            // Collects every row that makes up one item code, in a fixed order: labour rows from
            // jd_gujiarg (RcjLb 1), then a material block, then machine rows from jd_gujiajx
            // (RcjLb 3). The material block joins jd_gujiacl with a different table for each
            // chaifenstyle: 1 with jd_peibi, 0 with jd_cailiaok, 3 with jd_danweigj. chaifenstyle
            // is returned as PbLb, which is how GetDezcFromDebh recognises the chaifenstyle 3
            // rows. An empty code gives an empty list.
            if (string.IsNullOrEmpty(strDebh))
            {
                return new List<PriceEntry>();
            }
            List<PriceEntry> lstDezcgj = new List<PriceEntry>();
            //日工
            DataTable Dt = null;
            // Codes are upper-cased before matching aa.debh, here and in the queries below.
            string str = "select aa.debh as ItemCode,bb.clbh as Code,bb.clmc as Name,bb.jldw as Unit,bb.YSJG as UnitPrice,aa.rgr as Quantity,1 as RcjLb,0 as RcjLbMx,0 as PbLb,aa.IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_gujiarg aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid where aa.debh='" + EscapeSql(strDebh.ToUpper()) + "'";

            lstDezcgj.AddRange(dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<PriceEntry>());


            List<PriceEntry> Lst = new List<PriceEntry>();
            //配比
            str = "select aa.id as ClkID, aa.debh as ItemCode,bb.pbbh as Code,bb.pbmc as Name,bb.dw as Unit,bb.pbdj as UnitPrice,aa.sl as Quantity,2 as RcjLb,0 as RcjLbMx,chaifenstyle as PbLb,IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_gujiacl aa inner join jd_peibi bb on aa.rcjid=bb.rcjid  where aa.debh='" + EscapeSql(strDebh.ToUpper()) + "' and aa.chaifenstyle=1";
            Dt = dbhelper_DEK.ExecuteDataTable(str);
            Lst.AddRange(Dt.DatabTableToList<PriceEntry>());

            //材料
            str = "select aa.id as ClkID, aa.debh as ItemCode,bb.clbh as Code,bb.clmc as Name,bb.jldw as Unit,bb.YSJG as UnitPrice,aa.sl as Quantity,2 as RcjLb,aa.RcjLbMx as RcjLbMx,chaifenstyle as PbLb,IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_gujiacl aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid  where aa.debh='" + EscapeSql(strDebh.ToUpper()) + "' and aa.chaifenstyle=0";
            Dt = dbhelper_DEK.ExecuteDataTable(str);
            Lst.AddRange(Dt.DatabTableToList<PriceEntry>());

            //手动配比机械转换
            str = "select aa.id as ClkID, aa.debh as ItemCode,bb.debh as Code,bb.GCLMC as Name,bb.dw as Unit,bb.GCLJJ as UnitPrice,aa.sl as Quantity,2 as RcjLb,0 as RcjLbMx,chaifenstyle as PbLb,IsChaiFen from jd_gujiacl aa inner join jd_danweigj bb on aa.rcjid=bb.deid  where aa.debh='" + EscapeSql(strDebh.ToUpper()) + "' and aa.chaifenstyle=3";
            // chaifenstyle 3 rows refer to another item: Code is that item's debh and UnitPrice
            // its GCLJJ. This query selects no Hsdj, Sjfl or Csdj columns.
            Dt = dbhelper_DEK.ExecuteDataTable(str);
            List<PriceEntry> msdezclist = Dt.DatabTableToList<PriceEntry>();
            if (msdezclist.Any())
            {
                foreach (var item in msdezclist)
                {
                    // These rows get fixed Sjfl, Sjfl2 and Sjfl3 values of 17, 16 and 13. Hsdj and
                    // Csdj are not set from any table.
                    item.Sjfl = 17.0M;
                    item.Sjfl2 = 16.0M;
                    item.Sjfl3 = 13.0M;
                }
                Lst.AddRange(msdezclist);
            }
            // Within the material block, rows with higher RcjLbMx come first, then rows in ClkID
            // order, the jd_gujiacl id. For example, RcjLbMx 2 rows come before RcjLbMx 0 rows.
            // The labour rows before the block and the machine rows after it are not reordered.
            lstDezcgj.AddRange(Lst.OrderByDescending(h=>h.RcjLbMx).ThenBy(h=>h.ClkID));


            //机械
            str = "select aa.debh as ItemCode,bb.jxbh as Code,bb.jxmc as Name,bb.Dw as Unit,bb.tbdj as UnitPrice,aa.sl as Quantity,3 as RcjLb,0 as RcjLbMx,0 as PbLb,aa.IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3  from jd_gujiajx aa inner join jd_jixiek bb on aa.rcjid=bb.rcjid where aa.debh='" + EscapeSql(strDebh.ToUpper()) + "' ";
            Dt = dbhelper_DEK.ExecuteDataTable(str);
            lstDezcgj.AddRange(Dt.DatabTableToList<PriceEntry>());

            return lstDezcgj;
        }

        /// <summary>
        /// Loaded once per library into list_De_Detree, in Sjxh order, with the library ID in every
        /// row.
        /// </summary>
        private List<ZaoJia_De_Detree> Getlist_De_Detree(string StrDekID)
        {
            string str = "SELECT '" + StrDekID + @"' as DekID,Sjxh as SortNo,Zjh as SubItemCode,Zjbt as SubName,debh as Debh,Fbcch as DivisionIndex FROM jd_dingeshu order by Sjxh";
            return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_Detree>();
        }

        /// <summary>
        /// 获取定额的配比或者机械组成
        /// </summary>
        /// <param name="strrcjbm">配比或机械编号</param>
        /// <param name="pbOrJx">配比或机械</param>
        /// <returns></returns>
        private List<PriceEntry> GetDezcFromDek_PbOrJx(string strrcjbm, PbOrJx pbOrJx)
        {
            // Reads the component rows of one mix (jd_peibif) or machine (JD_JiXieF) code, both
            // joined to jd_cailiaok. Mix components return as RcjLb 2 with RcjLbMx 0. Machine
            // components return as RcjLb 3, with the RcjLbMx stored on the link row, only for
            // materials whose rcjlb is 3, in clbh order. An empty code gives an empty list.
            if (string.IsNullOrEmpty(strrcjbm))
            {
                return new List<PriceEntry>();
            }
            string sql = string.Empty;
            if (pbOrJx==PbOrJx.Pb)
            {
                sql = "select bb.clbh as Code,bb.clmc as Name,bb.jldw as Unit,bb.YSJG as UnitPrice,aa.Sl as Quantity,2 as RcjLb,0 as RcjLbMx,0 as PbLb,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_peibif aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid  where aa.pbbh='" + EscapeSql(strrcjbm) + "'";

            }
            else
            {
                sql = "select bb.clbh as Code,bb.clmc as Name,bb.jldw as Unit,bb.YSJG as UnitPrice,aa.Sl as Quantity,3 as RcjLb,aa.RcjLbMx as RcjLbMx,0 as PbLb,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from JD_JiXieF aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid  where bb.rcjlb=3 and aa.jxbh='" + EscapeSql(strrcjbm) + "' order by bb.clbh";
              

            }
            return dbhelper_DEK.ExecuteDataTable(sql).DatabTableToList<PriceEntry>();
        }

        private List<ZaoJia_De_RcjMx> GetRcjFromRgClJx(string strdekId, string strRcjbh)
        {
            // Looks one code up in three tables in turn and concatenates the non-empty results:
            // jd_peibi, then jd_jixiek, then jd_cailiaok. The jd_peibi query returns a mix only if
            // it has at least one jd_peibif row, because of the inner join and group by. When
            // AfterRcjMx is set, it receives the list before it is returned, so changes it makes
            // are what GetRcjZm's callers see.
            List<ZaoJia_De_RcjMx> lst=new List<ZaoJia_De_RcjMx>();
            if (string.IsNullOrEmpty(strdekId) || string.IsNullOrEmpty(strRcjbh))
            {
                return lst;
            }
            DataTable DtRg=null;
            string str = "select aa.pbbh as Code,aa.pbmc as Name,aa.Dw as Unit,aa.pbdj as UnitPrice,aa.bh as UnitPriceCode,2 as RcjLb,0 as RcjLbMx,1 as PbLb,aa.Hsdj,aa.Sjfl,aa.Csdj,aa.Hsdj2,aa.Sjfl2,aa.Csdj2,aa.Hsdj3,aa.Sjfl3,aa.Csdj3 from jd_peibi aa inner join jd_peibif bb on aa.pbbh=bb.pbbh where aa.pbbh='" + EscapeSql(strRcjbh) + "' group by aa.pbbh,aa.pbmc ,aa.Dw,aa.pbdj,aa.bh,aa.Hsdj,aa.Sjfl,aa.Csdj";
            DtRg = dbhelper_DEK.ExecuteDataTable(str);
            str = "select jxbh as Code,jxmc as Name,Dw as Unit,tbdj as UnitPrice,3 as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3  from jd_jixiek where jxbh='" + EscapeSql(strRcjbh) + "'";
            DataTable DtClJx = dbhelper_DEK.ExecuteDataTable(str);
            if (DtRg.Rows.Count > 0)
            {
                if (DtClJx.Rows.Count > 0)
                {
                    DtRg.Merge(dbhelper_DEK.ExecuteDataTable(str));
                }
            }
            else
            {
                DtRg = DtClJx;
            }
            str = "select clbh as Code,clmc as Name,jldw as Unit,ysjg as UnitPrice,RcjLb as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3  from jd_cailiaok where clbh='" + EscapeSql(strRcjbh) + "'";
            DtClJx = dbhelper_DEK.ExecuteDataTable(str);
            if (DtRg.Rows.Count > 0)
            {
                if (DtClJx.Rows.Count > 0)
                {
                    DtRg.Merge(dbhelper_DEK.ExecuteDataTable(str));
                }
            }
            else
            {
                DtRg = DtClJx;
            }

     
            lst = DtRg.DatabTableToList<ZaoJia_De_RcjMx>();
            
            if (AfterRcjMx != null)
            {
                AfterRcjMx(lst);
            }


            return lst;
        }

        #endregion 

        /// <summary>
        /// Runs DETACH DATABASE C on whichever quota library is current. SQLite raises an error if
        /// nothing is attached under that name, and this method does not catch it.
        /// </summary>
        private void DeTach_CLK()
        {
            dbhelper_DEK.ExecuteNonQuery("DETACH DATABASE C");
        }




        /// <summary>
        /// 根据定额编号获得定额组成
        /// </summary>
        /// <param name="DeBh">定额编号</param>
        /// <param name="ListDezc">翻转组成</param>
        private List<ZaoJia_GC_Dezc> GetDezcFromDebh(string StrDekID, string DeBh, ref List<PriceEntry> ListDezc)
        {
            try
            {
                // Splits the item's rows. Rows whose PbLb is not 3 are converted to ZaoJia_GC_Dezc
                // and returned. Rows with PbLb 3 are handed back through ListDezc for
                // GetDezcFromFtzm. When the library cannot open or an error is caught, ListDezc
                // keeps the value it came in with.
                if (ConnectDEK(StrDekID) == false)
                {
                    return new List<ZaoJia_GC_Dezc>();
                }
                decimal Sort = 0;
                List<ZaoJia_GC_Dezc> tmpListDezc = new List<ZaoJia_GC_Dezc>();

                 var listdezcgj = GetDezcFromDebh_GuJia(DeBh);
                 var cldezcgjlist = listdezcgj.Where(zaoJia_De_Dezc => !(zaoJia_De_Dezc.PbLb == 3)).ToList();


                // Except uses PriceEntry's equality, and it also drops duplicates from the
                // held-back list.
                ListDezc = listdezcgj.Except(cldezcgjlist).ToList();

                foreach (PriceEntry item in cldezcgjlist)
                {
                    #region

                    // Quantity seeds Desl, Bzqsl and Sl alike; callers such as GetDezc overwrite
                    // Sl later. Gg is set to an empty string.
                    ZaoJia_GC_Dezc itemTmp = new ZaoJia_GC_Dezc()
                    {
                        Bh = item.Code,
                        Desl = item.Quantity,
                        Bzqsl = item.Quantity,
                        Sl = item.Quantity,
                        IsChaiFen = item.IsChaiFen,
                        Sjxh = item.SortNo,
                        Mc = item.Name,
                        Gg = "",
                        Dw = item.Unit,
                        Dej = item.UnitPrice,
                        Xxj = item.UnitPrice,
                        RcjLb = item.RcjLb,
                        RcjLbMx = item.RcjLbMx,
                        IsPb = item.IsPb,
                        PbLb = item.PbLb,
                        Hsdj = item.Hsdj,
                        Sjfl = item.Sjfl,
                        Csdj = item.Csdj,
                        Hsdj2 = item.Hsdj2,
                        Sjfl2 = item.Sjfl2,
                        Csdj2 = item.Csdj2,
                        Hsdj3 = item.Hsdj3,
                        Sjfl3 = item.Sjfl3,
                        Csdj3 = item.Csdj3
                    };
                    tmpListDezc.Add(itemTmp);

                    #endregion

                }

                // Stable sort by RcjLb, so rows of one category keep the order built by
                // GetDezcFromDebh_GuJia.
                return tmpListDezc.OrderBy(zaoJia_GC_Dezc => zaoJia_GC_Dezc.RcjLb).ToList();
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDezcFromDebh，原因：" + ex.Message);
                return new List<ZaoJia_GC_Dezc>();
            }
        }

        /// <summary>
        /// 获得定额库里面的翻转值
        /// </summary>
        private List<ZaoJia_GC_Dezc> GetDezcFromFtzm(string strDekID, string strDeBh, List<PriceEntry> lstDezcFt)
        {
            try
            {
                // Same conversion as in GetDezcFromDebh, but it also copies ScBj and FlBh. A null
                // input list gives an empty list.
                List<ZaoJia_GC_Dezc> Ltmp = new List<ZaoJia_GC_Dezc>();

                if (lstDezcFt != null)
                {
                    foreach (PriceEntry dc in lstDezcFt)
                    {
                        ZaoJia_GC_Dezc item = new ZaoJia_GC_Dezc()
                        {
                            Bh = dc.Code,
                            Desl = dc.Quantity,
                            Bzqsl = dc.Quantity,
                            Sl =  dc.Quantity,
                            IsChaiFen = dc.IsChaiFen,
                            Sjxh = dc.SortNo,
                            Mc = dc.Name,
                            Gg = "",
                            Dw = dc.Unit,
                            Dej = dc.UnitPrice,
                            Xxj = dc.UnitPrice,
                            RcjLb = dc.RcjLb,
                            RcjLbMx = dc.RcjLbMx,
                            IsPb = dc.IsPb,
                            PbLb = dc.PbLb,
                            ScBj = dc.ScBj,
                            FlBh = dc.FlBh,
                            Hsdj = dc.Hsdj,
                            Sjfl = dc.Sjfl,
                            Csdj = dc.Csdj,
                            Hsdj2 = dc.Hsdj2,
                            Sjfl2 = dc.Sjfl2,
                            Csdj2 = dc.Csdj2,
                            Hsdj3 = dc.Hsdj3,
                            Sjfl3 = dc.Sjfl3,
                            Csdj3 = dc.Csdj3
                        };
                        Ltmp.Add(item);
                    }
                    return Ltmp;
                }
                else
                {
                    return Ltmp;
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeRcj_Ft，原因：" + ex.Message);
                return new List<ZaoJia_GC_Dezc>();
            }
        }

        /// <summary>
        /// 根据配比或者机械编号获取定额组成
        /// </summary>
        /// <param name="strrcjbh">配比或者机械编号</param>
        private List<ZaoJia_GC_Dezc> GetDezcFromPbOrJx(string StrDekID, string strrcjbh, PbOrJx enumpbjx)
        {
            try
            {

                List<ZaoJia_GC_Dezc> Ltmp = new List<ZaoJia_GC_Dezc>();
                // Converts the component rows from GetDezcFromDek_PbOrJx. Returns an empty list
                // when the library cannot open.
                if (ConnectDEK(StrDekID))
                {
                    decimal clf = 0;
                    decimal jxf = 0;
                    decimal clzcf = 0;
                    bool clzynjx = false;

            
                    var lstPeibiZj = GetDezcFromDek_PbOrJx(strrcjbh, enumpbjx);

                    foreach (PriceEntry di in lstPeibiZj)
                    {
                        ZaoJia_GC_Dezc item = new ZaoJia_GC_Dezc()
                        {
                            Bh = di.Code,
                            Desl = di.Quantity,
                            Bzqsl = di.Quantity,
                            Sl = di.Quantity,
                            IsChaiFen = di.IsChaiFen,
                            Sjxh = di.SortNo,
                            Mc = di.Name,
                            Gg = "",
                            Dw = di.Unit,
                            Dej = di.UnitPrice,
                            Xxj = di.UnitPrice,
                            RcjLb = di.RcjLb,
                            RcjLbMx = di.RcjLbMx,
                            IsPb = di.IsPb,
                            PbLb = di.PbLb,
                            Hsdj = di.Hsdj,
                            Sjfl = di.Sjfl,
                            Csdj = di.Csdj,
                            Hsdj2 = di.Hsdj2,
                            Sjfl2 = di.Sjfl2,
                            Csdj2 = di.Csdj2,
                            Hsdj3 = di.Hsdj3,
                            Sjfl3 = di.Sjfl3,
                            Csdj3 = di.Csdj3
                        };

                        //如果明细是子机械，名称加上机械用标识
                        if (item.RcjLb == 3 && item.RcjLbMx!=0)
                        {
                            // A machine component with a non-zero stored RcjLbMx gets (机械用)
                            // appended to its name. This happens here, before callers reassign
                            // RcjLbMx to 11 or 12.
                            item.Mc += "(机械用)";
                        }




                        Ltmp.Add(item);


                    }
                    return Ltmp;
                }
                else
                {
                    return Ltmp;
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDezcFromPbOrJx，原因：" + ex.Message);
                return new List<ZaoJia_GC_Dezc>();
            }
        }

        /// <summary>
        /// 获取配比类型
        /// </summary>
        /// <returns></returns>
        public List<QuotaCategory> PbLbShow()
        {
            try
            {
                // Reads jd_peibiflb through dbhelper_DEK without calling ConnectDEK, so it uses
                // whichever library was opened last. The table is the same one GetDeRcjTreePB
                // reads, with different column names.
                List<QuotaCategory> tmpOl = new List<QuotaCategory>();

            string strPbMc = "select pblbh as Category,flmc as Name,fbcch as LevelIndex from jd_peibiflb order by xh";
            tmpOl = dbhelper_DEK.ExecuteDataTable(strPbMc).DatabTableToList<QuotaCategory>();
                return tmpOl;
                
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("PbLbShow，原因：" + ex.Message);


                return new List<QuotaCategory>();

            }

        }

        /// <summary>
        /// 获取定额库的配比清单
        /// </summary>
        /// <param name="Pbbh">配比的编号</param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> PbMx(string DekID, string Pbbh = "")
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_RcjMx>();
                }
                
                // Without a code, all mixes are returned ordered by pbbh as an integer; SQLite
                // casts codes without leading digits to 0, so they sort first. With a code, the
                // exact matches come back ordered by id.
                if (string.IsNullOrEmpty(Pbbh))
                {
                    string str = "select '" + DekID + "' as DekID, pbbh as Code,pbmc as Name,Dw as Unit,pbgg as Specification,pbdj as UnitPrice,2 as RcjLb,0 as RcjLbMx,1 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3 from jd_Peibi order by CAST(pbbh as int)";
                    return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_RcjMx>();
                }
                else
                {
                    string str = "select '" + DekID + "' as DekID, pbbh as Code,pbmc as Name,Dw as Unit,pbgg as Specification,pbdj as UnitPrice,2 as RcjLb,0 as RcjLbMx,1 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3 from jd_Peibi where pbbh='" + EscapeSql(Pbbh) + "' order by id";
                    return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_RcjMx>();
                }


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("PbMx，原因：" + ex.Message);
                return new List<ZaoJia_De_RcjMx>();
            }

        }


        /// <summary>
        /// 获取定额库的材料清单
        /// </summary>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> ClMx(string DekID)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_RcjMx>();
                }

                // Unlike GetDeRcjMx, RcjLbMx, Rcjid and the category cllbh (as FlBh) are read from
                // the table rather than fixed.
                string str = "select '" + DekID + "' as DekID,Rcjid as RcjId, clbh as Code,clmc as Name,jldw as Unit,ysjg as UnitPrice,RcjLb as RcjLb,RcjLbMx as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,cllbh as FlBh from jd_cailiaok order by id";
                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_RcjMx>();




            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("PbMx，原因：" + ex.Message);
                return new List<ZaoJia_De_RcjMx>();
            }

        }

        /// <summary>
        /// 获取定额库的机械清单
        /// </summary>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> JxMx(string DekID)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_RcjMx>();
                }

                // All machines in id order, with RcjLb fixed at 3 and RcjLbMx and PbLb at 0.
                string str = "select '" + DekID + "' as DekID,Rcjid as RcjId, jxbh as Code,jxmc as Name,Dw as Unit,tbdj as UnitPrice,3 as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3 from jd_jixiek order by id";
                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_RcjMx>();



            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("PbMx，原因：" + ex.Message);
                return new List<ZaoJia_De_RcjMx>();
            }

        }


  

        /// <summary>
        /// 根据定额编号查询定额名称
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strDebh"></param>
        /// <returns></returns>
        public string SelectDemc(string DekID, string strDebh)
        {
            string strDemc = string.Empty;

            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return strDemc;
                }

                // Reads mcxz, the column UpdateMyDeMc writes, through the Demc property of
                // ZaoJia_De_Dwgj. Returns the first value, or an empty string when there is no
                // row, the value is null or an error is logged.
                string strMc = "select mcxz as Demc from JD_DanweiGj where debh='" + EscapeSql(strDebh.ToUpper()) + "'";


                var listdemc = dbhelper_DEK.ExecuteDataTable(strMc).DatabTableToList<ZaoJia_De_Dwgj>().Select(dwgj => dwgj.Demc).ToList();

                if (listdemc.Any())
                {
                    strDemc = listdemc.FirstOrDefault() ?? "" ;
                    if (string.IsNullOrEmpty(strDemc))
                    {
                        strDemc = "";
                    }
                }



            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("SelectDemc，原因：" + ex.Message);
                strDemc = "";
            }

            return strDemc;
        }




        /// <summary>
        /// 更新清单时到清单库更新
        /// </summary>
        /// <param name="StrQdbm"></param>
        /// <returns></returns>
        public ZaoJia_GC_Zhys GetQdFromQdk(string QdGf, string StrQdbm, int IsCs)
        {
            try
            {

                if (ConnectQDK(QdGf) == false)
                {
                    return null;
                }

                string strSql = @"SELECT 0 as QdID,Qdbh as Bh,Xmmc as Mc,Xmmc as Zhmc,Dw as Dw,qdjsgz as QdJsgz,gznr as QdGznr,xmtz as Qdtz
                            FROM jd_qingdanxm Where cs = " + IsCs + @" Order By xh asc";

               var lstQdk= dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_GC_Zhys>();





            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("DelQdtz，原因：" + ex.Message);
            }
            return null;
        }



        /// <summary>
        /// 根据定额库的编号获取定额的配比
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="debh"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> GetDePb(string DekID, string debh)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_RcjMx>();
                }

                // Two groups. First, mixes linked directly to the item (chaifenstyle 1). Second,
                // materials of the item whose clbh also exists as a pbbh in jd_peibi, returned
                // with the mix code but the material's name and unit. The second query has no
                // chaifenstyle filter.
                List<ZaoJia_De_RcjMx> pbl = new List<ZaoJia_De_RcjMx>();

                string sql = "select '" + DekID + "' as DekID, bb.pbbh as Code,bb.pbmc as Name,bb.dw as Unit from JD_GuJiaCL aa inner join JD_PeiBi bb on aa.rcjid=bb.rcjid where aa.debh='" + EscapeSql(debh.ToUpper()) + "' and aa.chaifenstyle=1";

                pbl = dbhelper_DEK.ExecuteDataTable(sql).DatabTableToList<ZaoJia_De_RcjMx>();

             

                sql = " select '" + DekID + "' as DekID, dd.pbbh as Code,cc.clmc as Name,cc.jldw as Unit from (select bb.clbh,bb.clmc,bb.jldw from JD_GuJiaCL aa inner join JD_cailiaok bb on aa.rcjid=bb.rcjid where aa.debh='" + EscapeSql(debh.ToUpper()) + "' ) cc inner join jd_peibi dd on cc.clbh=dd.pbbh";

                pbl.AddRange(dbhelper_DEK.ExecuteDataTable(sql).DatabTableToList<ZaoJia_De_RcjMx>());

                return pbl;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDePb，原因：" + ex.Message);
                return new List<ZaoJia_De_RcjMx>();

            }
        }

        /// <summary>
        /// 根据定额编号获取定额主材
        /// </summary>
        /// <param name="debh"></param>
        /// <returns></returns>
        public List<ZaoJia_GC_Dezc> GetDeZhuCai(string DekID, string debh)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_GC_Dezc>();
                }

                // Material rows whose link RcjLbMx is 1 or 2, mapped straight onto ZaoJia_GC_Dezc.
                // Unlike GetDezc, no RcjID or RcjID_pb is set.
                string sql = "select  bb.clbh as Bh,bb.clmc as Mc,bb.jldw as Dw,bb.YSJG as Dej,aa.sl as Sl,2 as RcjLb,aa.RcjLbMx as RcjLbMx,chaifenstyle as PbLb,IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_gujiacl aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid  where aa.debh='" + EscapeSql(debh.ToUpper()) + "' and aa.rcjlbmx in (1,2) ";

                var Lst = dbhelper_DEK.ExecuteDataTable(sql).DatabTableToList<ZaoJia_GC_Dezc>();

                return Lst;

            }
            catch (Exception ex)
            {

                GlobalZaoJia.WriteLog("GetDeZhuCai，原因：" + ex.Message);
                return new List<ZaoJia_GC_Dezc>();

            }
        }

        public List<ZaoJia_De_AzZzFy> GetAzZzFy(string DekID, string strZjh, int intZmh)
        {
            try
            {

                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_AzZzFy>();
                }
                List<ZaoJia_De_AzZzFy> lst = new List<ZaoJia_De_AzZzFy>();

                // Range match on fch: rows where zmsx <= intZmh <= zmxx. For example, intZmh 50
                // matches a row spanning 1 to 100 but not one spanning 51 to 100.
                string str = "select '" + DekID + "' as DekID,fch as Zjh,Zmsx,Zmxx,Rgxs1,Rgxs2,Clxs1,Clxs2,Jxxs1,Jxxs2 from JD_ZhiZuoAZB " +
                    " where fch='" + EscapeSql(strZjh) + "' and zmsx<=" + intZmh + " and zmxx>=" + intZmh + "";
                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_AzZzFy>();




            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeZc，原因：" + ex.Message);
                return new List<ZaoJia_De_AzZzFy>();
            }
        }
        public List<PipelineMessage> GetAllAzYouQiBw(string DekID)
        {
            try
            {

                if (ConnectDEK(DekID) == false)
                {
                    return new List<PipelineMessage>();
                }
                List<PipelineMessage> lst = new List<PipelineMessage>();

                // Returns every JD_YouQiBaoWen row with the library ID, renaming a few columns and
                // keeping the others as they are.
                string str = "select '" + DekID + "' as DekID,BaoWenLx as PackingType,NeedYouQi,GuanDaoDe,GuanDaoMc,Dw as Unit,ChuXiuDe as ExitPoint,FirYouQiDe as FirstPaintPoint,SecYouQiDe,GongChengZj,GuanDaoWj from JD_YouQiBaoWen ";
                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<PipelineMessage>();


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetAllAzYouQiBw，原因：" + ex.Message);
                return new List<PipelineMessage>();
            }
        }
        public List<PipelineDetail> GetAllAzYouQiMx(string DekID)
        {
            try
            {

                if (ConnectDEK(DekID) == false)
                {
                    return new List<PipelineDetail>();
                }
                List<PipelineDetail> lst = new List<PipelineDetail>();

                // Returns every JD_YouQiMXB row with the library ID, unfiltered.
                string str = "select '" + DekID + "' as DekID,YongChu,YqLx as PaintType,YqBh1 as PaintCode1,YqBh2 as PaintCode2,Demc,Sl1 as Quantity1,Sl2 as Quantity2 from JD_YouQiMXB ";
                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<PipelineDetail>();


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetAllAzYouQiMx，原因：" + ex.Message);
                return new List<PipelineDetail>();
            }
        }
        public List<ZaoJia_De_BaoWenMx> GetAllAzBaoWenMx(string DekID)
        {
            try
            {

                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_BaoWenMx>();
                }
                List<ZaoJia_De_BaoWenMx> lst = new List<ZaoJia_De_BaoWenMx>();

                // Returns every JD_BaoWenMXB row ordered by baowenlx, with the library ID in
                // RecordId.
                string str = "select '" + DekID + "' as RecordId,ZhiJing,BaoWenLx as PackingType,Debh,Demc,Dw as Unit,HouDu1 as ThicknessMin,HouDu2 as ThicknessMax,Sl as Quantity from JD_BaoWenMXB order by baowenlx ";
                return dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_BaoWenMx>();


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetAllAzBaoWenMx，原因：" + ex.Message);
                return new List<ZaoJia_De_BaoWenMx>();
            }
        }

        /// <summary>
        /// Runs caller-supplied SQL unchanged on the quota library. Returns true for empty SQL and
        /// also when the library cannot open, in which case ConnectDEK shows its own message.
        /// Returns false only when execution throws, and that exception is not logged.
        /// </summary>
        public bool SetSqlUpdate(string DekID, string strSql)
        {
            try
            {
                if (string.IsNullOrEmpty(strSql))
                {
                    return true;

                }
                if (ConnectDEK(DekID))
                {

                    string sql = strSql;
                    dbhelper_DEK.ExecuteNonQuery(sql);
                }
                else
                {


                }
                return true;
            }
            catch (Exception )
            {
                return false;
            }

        }

        /// <summary>
        /// The parameters go to the helper together with the SQL text. A failed connection produces
        /// only ConnectQDK's own message, and execution errors are only logged.
        /// </summary>
        public void SetQdSqlExcute(string strQdGf, string strSql, params System.Data.SQLite.SQLiteParameter[] parameters)
        {
            try
            {
                if (string.IsNullOrEmpty(strSql))
                {
                    return ;

                }
                if (ConnectQDK(strQdGf))
                {

                    string sql = strSql;
                    dbhelper_QDK.ExecuteNonQuery(sql, parameters);
                }
                else
                {


                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("SetQdSqlExcute，原因：" + ex.Message);
            }

        }

        public void SetQdSqlListExcute(string strQdGf, List<string> ListSql)
        {
            try
            {
                // The caller gets no result: connection failures and batch errors both end here
                // without a return value.
                if (ConnectQDK(strQdGf))
                {
                    // All statements run in one transaction and are committed together. A failure
                    // rolls the batch back and is logged.
                    using (var Tran = dbhelper_QDK.connection_sqlite.BeginTransaction())
                    {
                        dbhelper_QDK.Execute_Trans_SQLite(ListSql, Tran);
                        Tran.Commit();
                    }
                      
                }
                else
                {


                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("SetQdSqlExcute，原因：" + ex.Message);
            }

        }
       


        /// <summary>
        /// 获取定额库的配比
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strRcjbh"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> GetPbFromPbk(string DekID, string strRcjbh)
        {
            List<ZaoJia_De_RcjMx> lst = new List<ZaoJia_De_RcjMx>();
            // Arguments are checked before connecting, so empty input does not switch the current
            // library. Unlike GetRcjFromRgClJx, a mix is returned even if it has no jd_peibif
            // rows.
            if (string.IsNullOrEmpty(DekID) || string.IsNullOrEmpty(strRcjbh))
            {
                return lst;
            }
            try
            {
                if (ConnectDEK(DekID))
                {
                    //配比
                    string str = "select  aa.pbbh as Code,aa.pbmc as Name,aa.Dw as Unit,aa.pbdj as UnitPrice,aa.bh as UnitPriceCode,2 as RcjLb,0 as RcjLbMx,1 as PbLb,aa.Hsdj,aa.Sjfl,aa.Csdj,aa.Hsdj2,aa.Sjfl2,aa.Csdj2,aa.Hsdj3,aa.Sjfl3,aa.Csdj3  from jd_peibi aa where aa.pbbh='" + EscapeSql(strRcjbh) + "'";
                    DataTable Dt = dbhelper_DEK.ExecuteDataTable(str);

                    lst = Dt.DatabTableToList<ZaoJia_De_RcjMx>();
                    return lst;
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetPbFromPbk，原因：" + ex.Message);
            }
            return lst;
        }

        /// <summary>
        /// 根据人材机名称关键字获取包含它的定额
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strGjz"></param>
        /// <returns></returns>
        public List<ZaoJia_De_Dwgj> GetDwgjFromRcj(string DekID, string strGjz)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<ZaoJia_De_Dwgj>();

                }
                // An empty keyword returns nothing, but only after the library has been connected.
                if (string.IsNullOrEmpty(strGjz))
                {
                    return new List<ZaoJia_De_Dwgj>();
                }


                // Three keyword searches on jd_danweigj by what the item contains: a material name
                // (chaifenstyle 0), a mix name (1) or another item's name (3). Results are
                // concatenated in that order, each block in id order, so an item matching in more
                // than one block appears more than once. % and _ in the keyword act as LIKE
                // wildcards.
                string str = string.Format(@"SELECT '{0}' as DekID,Debh,Gclmc as Demc,Gclsjdj as ItemUnitPrice,Dw as Unit,ysdelbh as SubItemCode,IsChaoGao,ZMLX as GroupType FROM jd_danweigj where debh in  ( select distinct(aa.debh) as debh from jd_gujiacl aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid where bb.clmc like'%{1}%' and aa.chaifenstyle=0 ) order by id", DekID, EscapeSql(strGjz));

                var LstDwgj = dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_Dwgj>();


                str = string.Format(@"SELECT '{0}' as DekID,Debh,Gclmc as Demc,Gclsjdj as ItemUnitPrice,Dw as Unit,ysdelbh as SubItemCode,IsChaoGao,ZMLX as GroupType FROM jd_danweigj where debh in  ( select distinct(aa.debh) as debh from jd_gujiacl aa inner join jd_peibi bb on aa.rcjid=bb.rcjid where bb.pbmc like'%{1}%' and aa.chaifenstyle=1) order by id", DekID, EscapeSql(strGjz));

                LstDwgj.AddRange(dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_Dwgj>());

                str = string.Format(@"SELECT '{0}' as DekID,Debh,Gclmc as Demc,Gclsjdj as ItemUnitPrice,Dw as Unit,ysdelbh as SubItemCode,IsChaoGao,ZMLX as GroupType FROM jd_danweigj where debh in  ( select distinct(aa.debh) as debh from jd_gujiacl aa inner join jd_danweigj bb on aa.rcjid=bb.deid where bb.Gclmc like'%{1}%' and aa.chaifenstyle=3 ) order by id", DekID, EscapeSql(strGjz));

                LstDwgj.AddRange(dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<ZaoJia_De_Dwgj>());

                return LstDwgj;

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDwgjs，原因：" + ex.Message);
                return new List<ZaoJia_De_Dwgj>();
            }
        }


        /// <summary>
        /// 获取构件库的构件树
        /// </summary>
        /// <returns></returns>
        public List<ZaoJia_Qd_Qdxm> GetTxgsTree()
        {
            try
            {
                if (ConnectGJK() == false)
                {
                    return new List<ZaoJia_Qd_Qdxm>();
                }
                string strSql = string.Empty;


                // Component definitions are mapped onto ZaoJia_Qd_Qdxm fields: ID as QdID,
                // partname as Xmmc, level_num as fbcch, in order_num order.
                strSql = "select ID as QdID,partname as Xmmc,level_num as fbcch from part_defines order by order_num";


              return dbhelper_GJK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_Qd_Qdxm>();


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetTxgsTree，原因：" + ex.Message);
                return new List<ZaoJia_Qd_Qdxm>();
            }
        }


        /// <summary>
        /// 根据构件名称，获取图形公式参数
        /// </summary>
        /// <returns></returns>
        public List<ZaoJia_Qd_Qdxm> GetTxgspara_defines(string part_name)
        {
            try
            {
                if (ConnectGJK() == false)
                {
                    return new List<ZaoJia_Qd_Qdxm>();
                }
                string strSql = string.Empty;



                // Parameter rows for one part_name, mapped with Name as Qdbh, explain as Xmmc and
                // value as Dw, in order_num order.
                strSql = "select Name as Qdbh,explain as Xmmc,value as Dw from part_para_defines where part_name='" + EscapeSql(part_name) + "' order by order_num";


                return dbhelper_GJK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_Qd_Qdxm>();


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetTxgspara_defines，原因：" + ex.Message);
                return new List<ZaoJia_Qd_Qdxm>();
            }
        }


        public List<ZaoJia_GC_Zhys> GetTxgspara_formula_defines(string part_name)
        {
            try
            {
                if (ConnectGJK() == false)
                {
                    return new List<ZaoJia_GC_Zhys>();
                }
                string strSql = string.Empty;



                // Formula rows for one part_name, mapped onto ZaoJia_GC_Zhys: Name as Zhmc,
                // formula as Jsjc, generated_formula as Mc, result as Yssl and explain as Bz.
                strSql = "select Name as Zhmc,formula as Jsjc,generated_formula as Mc,result as Yssl,explain as Bz from part_formula_defines where part_name='" + EscapeSql(part_name) + "' order by order_num";

                return dbhelper_GJK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_GC_Zhys>();


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetTxgspara_formula_defines，原因：" + ex.Message);
                return new List<ZaoJia_GC_Zhys>();
            }
        }



        /// <summary>
        /// 根据构件ID，获取构件图形
        /// </summary>
        /// <returns></returns>
        public DataTable GetTxgs_Tx(string strID)
        {
            DataTable dt = null;
            try
            {
                if (ConnectGJK() == false)
                {
                    return null;
                }
                string strSql = string.Empty;

                long id;
                // A non-numeric ID returns null before any query. The parsed number, not the input
                // string, goes into the SQL. The full part_defines row comes back as a raw
                // DataTable.
                if (!long.TryParse(strID, out id))
                {
                    return null;
                }

                strSql = "select * from part_defines where ID=" + id;

                return dbhelper_GJK.ExecuteDataTable(strSql);


            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetTxgs_Tx，原因：" + ex.Message);
                return null;
            }
        }


        /// <summary>
        /// 获取油漆调幅
        /// </summary>
        /// <returns></returns>
        public List<PipelineDetail> GetYouQiTF(string DekID, string strDebh)
        {
            try
            {
                if (ConnectDEK(DekID) == false)
                {
                    return new List<PipelineDetail>();

                }


                // DEBH is compared exactly, without upper-casing, unlike most item lookups in this
                // class.
                string str = "SELECT  '" + DekID + "' as DekID,DEBH as PaintCode1, GangCalSL as Quantity1 FROM JD_YouQiTF WHERE DEBH='" + EscapeSql(strDebh) + "'";

                var lsdwgj = dbhelper_DEK.ExecuteDataTable(str).DatabTableToList<PipelineDetail>();

                return lsdwgj;

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetYouQiTF，原因：" + ex.Message);
                return new List<PipelineDetail>();
            }
        }
        public bool SetSqlExecute_Trans(string DekID, List<string> ListSql)
        {
            try
            {
                // An empty list returns true without connecting. A null list throws inside the try
                // and returns false.
                if (ListSql.Count==0)
                {
                    return true;

                }
                if (ConnectDEK(DekID))
                {

                    // All statements share one transaction. Commit applies them together; if
                    // Execute_Trans_SQLite throws, Rollback undoes the batch, the error is logged
                    // and false is returned.
                    var Tran = dbhelper_DEK.connection_sqlite.BeginTransaction();
                    try
                    {
                        dbhelper_DEK.Execute_Trans_SQLite(ListSql, Tran);
                        Tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        GlobalZaoJia.WriteLog("sQLiteTransaction.Rollback，原因：" + ex.Message);
                        Tran.Rollback();
                        return false; 
                    }
                }
                else
                {

                    
                }
                // Also reached when ConnectDEK fails, so true here does not prove that the
                // statements ran.
                return true;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("SetSqlUpdate，原因：" + ex.Message);
                return false;
            }

        }
    }

 

}
