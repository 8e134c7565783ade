/*
 * Reads and edits SQLite quota libraries and a bill-item library for cost estimating. ConnectDEK
 * and ConnectQDK run before nearly every query and switch the active connection only when the
 * requested ID or code changes. ConnectDEK also keeps, per library, an open helper plus preloaded
 * item, tree and resource lists that many lookups search in memory. Other methods build SQL text
 * with EscapeSql on string values, map results through EntityHelper, and mostly log failures and
 * return empty results. GetDezc and GetDezcFtzc assemble a quota's resource breakdown, numbering
 * rows and linking each to its parent. Because the current library lives in fields, each call
 * changes what later calls see.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.Estimation.Models.BusinessTable;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.Estimation.Models.DbDatas
{
    /// <summary>
    /// One instance holds at most one current quota library (dbhelper_DEK plus the three cached
    /// lists) and one current bill-library code at a time; every public method that takes a DekID
    /// or code first makes that library current, so calls for different libraries interleave by
    /// swapping this shared state rather than by using separate objects.
    /// </summary>
    public class NotEnDbData : IDekData
    {
        /// <summary>
        /// After a successful ConnectDEK this refers to the helper stored in DicDekInfo for
        /// m_StrDekID; it is reassigned, not reconfigured, on each library switch, so the helper of
        /// a previously used library stays open inside its cache entry.
        /// </summary>
        private DBHelper dbhelper_DEK;      //创建定额库数据库对象
        /// <summary>
        /// A single helper for the bill library; ConnectQDK overwrites its connection string and
        /// reopens it whenever the requested code changes, so unlike the quota side nothing is
        /// cached per code.
        /// </summary>
        private DBHelper dbhelper_QDK;      //创建清单库数据库对象
        /// <summary>
        /// ID of the quota library whose helper and lists are currently loaded. Empty means none,
        /// both at construction and after a failed load. ConnectDEK compares it case-sensitively,
        /// so "abc" and "ABC" are opened and cached as separate entries even though the DeList
        /// lookup treats them as the same library.
        /// </summary>
        private string m_StrDekID;
        /// <summary>
        /// Last code that ConnectQDK opened successfully; every code opens the same file, and the
        /// code itself is only used to filter rows by qdgf in the queries.
        /// </summary>
        private string m_StrQdgf;
        /// <summary>
        /// These three lists are loaded once per library and are the same instances held in that
        /// library's DicDekInfo entry, so anything that mutates their contents changes the cache
        /// for every later call; public getters such as GetAllDwgj and GetDeTree hand out copies of
        /// the list, not of its items.
        /// </summary>
        private List<QuotaTreeNode> list_De_Dwgj;
        private List<ResourceDetail> list_De_RcjMx;
        private List<ZaoJia_De_Detree> list_De_Detree;
        /// <summary>
        /// Per-library cache keyed by the exact ID string. An entry is added only after all three
        /// lists have loaded, and nothing in this class removes one, so each library opened stays
        /// connected for the lifetime of this instance.
        /// </summary>
        private Dictionary<string, DekInfo> DicDekInfo;
        /// <summary>
        /// Read once from GlobalZaoJia.gPassword at construction and appended to every connection
        /// string built later; reassigning the global afterwards does not affect this instance.
        /// </summary>
        private string m_strPassword;


        /// <summary>
        /// Called by GetRcjFromRgClJx with the freshly mapped list just before it is returned, so a
        /// handler can adjust those items in place and callers see the adjusted values; null means
        /// no hook runs.
        /// </summary>
        public Action<List<ResourceDetail>> AfterRcjMx { get; set; }
        public Action<List<object>> demo { get; set; }

        #region ZDebug
        /// <summary>
        /// 构造函数
        /// </summary>
        public NotEnDbData()
        {
            // Starting from empty IDs makes the first Connect call with a non-empty ID or code
            // open a database. A call with "" before anything is loaded counts as already
            // connected and returns true with the helper still holding an empty connection string.
            this.m_StrDekID = string.Empty;
            this.m_StrQdgf = string.Empty;
            this.m_strPassword = GlobalZaoJia.gPassword;
            try
            {
                // Both helpers begin without a data source; dbhelper_DEK is replaced per library
                // in ConnectDEK, while dbhelper_QDK is reused and only has its connection string
                // changed.
                this.dbhelper_DEK = new DBHelper("", DBHelper.ProviderType.SQLite);
                this.dbhelper_QDK = new DBHelper("", DBHelper.ProviderType.SQLite);
                this.DicDekInfo = new Dictionary<string, DekInfo>();
            }
            catch (Exception ex)
            {
                // Construction failure is reported and logged but not rethrown, so the object is
                // still created; any field not yet assigned stays null, and later calls fail
                // inside their own catch blocks and return empty results or false.
                System.Windows.MessageBox.Show("由于“" + ex + "”原因，导致打开定额库出错", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                GlobalZaoJia.WriteLog("NotEnDbData出错，原因：" + ex.Message);
            }

        }


        /// <summary>
        /// 链接清单库
        /// </summary>
        /// <param name="StrQdgf"></param>
        /// <returns></returns>
        private bool ConnectQDK(string StrQdgf)
        {
            // Returns true when the code is already current or the file opened, and false after
            // showing a dialog when the file is missing or opening throws. m_StrQdgf is updated
            // only after OpenConn succeeds, so a failed attempt is retried in full on the next
            // call.
            try
            {
                // Skipping the reopen when the code is unchanged is what lets repeated bill
                // queries for one code share a single open connection.
                if (m_StrQdgf != StrQdgf)
                {
                    //使用应用程序数据目录，使数据库变为绝对目录
                    string FileName = "Dek\\13Qdk.db";
                    // The data file is the same for every code, resolved under DirHelper.DataDir;
                    // switching codes therefore reopens the same database and relies on each
                    // query's qdgf filter to separate the content.
                    string TotalFileName = Path.Combine(DirHelper.DataDir, FileName);
                    if (!File.Exists(TotalFileName))
                    {
                        System.Windows.MessageBox.Show("清单库文件不存在", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                    // Connection string is SQLite-style: the absolute file path, Version=3,
                    // New=True and the stored password appended in the following block.
                    string strConKey = "Data Source=" + TotalFileName;
                    strConKey += ";Version=3;New=True;Password=";
                    {
                        strConKey += m_strPassword;
                    }

                    // The connection string must be in place before OpenConn, since opening uses
                    // whatever string the helper holds at that moment.
                    dbhelper_QDK.ConnectionString = strConKey;          //设置清单库文件
                    dbhelper_QDK.OpenConn();

                    this.m_StrQdgf = StrQdgf;

                }
                return true;
            }
            catch (Exception ex)
            {
                // On any exception the current code is left unchanged, the user sees a dialog and
                // false is returned; callers treat false as "no data" and return empty results.
                System.Windows.MessageBox.Show("打开清单库出错", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                GlobalZaoJia.WriteLog("打开清单库出错，原因：" + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// 链接定额库
        /// </summary>
        /// <param name="StrDekID"></param>
        /// <returns></returns>
        private bool ConnectDEK(string StrDekID)
        {
            // Resolves DekID through GlobalZaoJia.gSet.DeData.DeList to a file under the data
            // directory. A cached library is restored from DicDekInfo without touching the
            // database; a new one is opened, its three lists are loaded and the result is cached.
            // Returns false with a dialog when the ID is unknown, the file is missing, or loading
            // fails.
            try
            {

                // Work happens only when the requested ID differs from the current one, so a burst
                // of queries for one library costs a single string comparison each.
                if (m_StrDekID != StrDekID)
                {

                    // This lookup ignores case, but the cache key and m_StrDekID do not, which is
                    // why differently cased IDs for one library become separate cache entries.
                    DeList deList = GlobalZaoJia.gSet.DeData.DeList.Where(o => o.DekId.Equals(StrDekID, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                    if (deList != null)
                    {
                        string datadir = Path.Combine(DirHelper.DataDir, "Dek\\" + deList.DeFilePath);


                        // The file check runs before the cache lookup, so even an already open,
                        // cached library is refused once its file is gone. Returning false here
                        // leaves m_StrDekID and the lists untouched, so the previous library
                        // remains current.
                        if (!File.Exists(datadir))
                        {
                            System.Windows.MessageBox.Show("定额库文件不存在", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }
                        // Cache hit: the helper and all three lists are restored together, keeping
                        // them consistent with m_StrDekID without any database access.
                        if (DicDekInfo.Any(h => h.Key == StrDekID))
                        {
                            KeyValuePair<string, DekInfo> TmpDekInfo = DicDekInfo.Where(h => h.Key == StrDekID).FirstOrDefault();
                            dbhelper_DEK = TmpDekInfo.Value.m_dbhelper_DEK;
                            m_StrDekID = StrDekID;
                            list_De_Dwgj = TmpDekInfo.Value.m_list_De_Dwgj;
                            list_De_Detree = TmpDekInfo.Value.m_list_De_Detree;
                            list_De_RcjMx = TmpDekInfo.Value.m_list_De_RcjMx;

                        }
                        else
                        {
                            //创建定额库数据库对象
                            dbhelper_DEK = new DBHelper("", DBHelper.ProviderType.SQLite);
                            //设置链接字符串
                            string strConKey = "Data Source=" + datadir;
                            strConKey += ";Version=3;New=True;Password=";
                            {
                                strConKey += m_strPassword;
                            }
                            dbhelper_DEK.ConnectionString = strConKey;          //设置定额库文件
                            // m_StrDekID is set right after opening; if any of the following loads
                            // throws, the outer catch clears it again so no half-loaded library
                            // counts as current.
                            dbhelper_DEK.OpenConn();
                            m_StrDekID = StrDekID;
                            try
                            {
                                // GetDeDwgj, Getlist_De_Detree and GetDeRcjMx query dbhelper_DEK
                                // directly without calling ConnectDEK, so they must run only after
                                // the new helper has been assigned and opened.
                                list_De_Dwgj = GetDeDwgj(StrDekID);
                                list_De_Detree = Getlist_De_Detree(StrDekID);
                                list_De_RcjMx = GetDeRcjMx(StrDekID);
                            }
                            catch
                            {
                                // The freshly opened connection is closed before rethrowing
                                // because no cache entry will own it; the outer catch then resets
                                // state, and the next call for this ID repeats the whole
                                // open-and-load sequence.
                                dbhelper_DEK.connection_sqlite.Close();
                                throw;
                            }


                            // Reached only when the key was absent, so Add does not meet a
                            // duplicate; the entry shares the helper and list instances with the
                            // fields just assigned.
                            DicDekInfo.Add(StrDekID, new DekInfo()
                                {
                                    m_dbhelper_DEK = dbhelper_DEK,
                                    m_list_De_Dwgj = list_De_Dwgj,
                                    m_list_De_Detree = list_De_Detree,
                                    m_list_De_RcjMx = list_De_RcjMx
                                });

                        }

                    }
                    else
                    {
                        System.Windows.MessageBox.Show("根据定额库标识未找到对应定额库", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure in resolution, opening or loading ends here: the dialog and log run,
                // the state reset below follows, and false tells the caller to return its empty
                // fallback.
                System.Windows.MessageBox.Show("打开定额库出错", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                GlobalZaoJia.WriteLog("打开定额库出错，原因：" + ex.Message);
                // These lists may be the very instances held in DicDekInfo, so they are replaced,
                // not cleared, and no library counts as current.
                m_StrDekID = string.Empty;
                if (list_De_Dwgj != null) list_De_Dwgj = new List<QuotaTreeNode>();
                if (list_De_Detree != null) list_De_Detree = new List<ZaoJia_De_Detree>();
                if (list_De_RcjMx != null) list_De_RcjMx = new List<ResourceDetail>();
                return false;

            }
        }
        #endregion
        /// <summary>
        /// 查询附件
        /// </summary>
        public List<QuotaTreeNode> DwgjFromDebh(string DekID, string Debh, bool isFind = false)
        {
            // With isFind, the first cached item whose Debh matches ignoring case is used only to
            // find its MainCode, and every item sharing that MainCode is returned through
            // GetDwgjs. Without it, all items with that Debh are returned. For example "a-1"
            // matches a stored "A-1". A null Debh throws inside the lambda and ends in the catch
            // with an empty list.
            try
            {
                if (ConnectDEK(DekID))
                {
                    if (isFind)
                    {
                        QuotaTreeNode firstobj = list_De_Dwgj.FirstOrDefault(h => h.Debh.ToUpper() == Debh.ToUpper());
                        if (firstobj != null)
                        {
                            // GetDwgjs calls ConnectDEK again with the same ID, which is already
                            // current, so it only filters the cached list.
                            return GetDwgjs(DekID, firstobj.MainCode);
                        }
                        else
                        {
                            return new List<QuotaTreeNode>();
                        }

                    }
                    else
                    {
                        return list_De_Dwgj.Where(h => h.Debh.ToUpper() == Debh.ToUpper()).ToList();
                    }


                }
                else
                {
                    return new List<QuotaTreeNode>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("DwgjFromDebh，原因：" + ex.Message);
                return new List<QuotaTreeNode>();
            }
        }

        /// <summary>
        /// 查询附件
        /// </summary>
        public List<QuotaItemSpec> FindDxjx(string DekID, string jxbh)
        {
            // Substring match: the escaped jxbh is wrapped in % on both sides, so "12" matches any
            // DyJx containing "12"; any % or _ inside jxbh also acts as a LIKE wildcard because
            // EscapeSql only doubles quotes.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strsql = "select '" + EscapeSql(DekID) + "' as DekID,Jxbh,DyJx,Jxmc,Dw,Tbdj from JD_DaXingJX where Dyjx like '%" + EscapeSql(jxbh) + "%'";
                    return EntityHelper.DatabTableToList<QuotaItemSpec>(dbhelper_DEK.ExecuteDataTable(strsql));
                }
                else
                {
                    return new List<QuotaItemSpec>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("FindDxjx，原因：" + ex.Message);
                return new List<QuotaItemSpec>();
            }
        }


        /// <summary>
        /// 查询全部的附件
        /// </summary>
        public List<QuotaTreeNode> GetAllDwgj(string DekID)
        {
            // Returns a new list over the cached items, so callers may add or remove entries
            // without changing the cache, though the item objects themselves are shared.
            try
            {
                if (ConnectDEK(DekID))
                {
                    return new List<QuotaTreeNode>(list_De_Dwgj);
                }
                else
                {
                    return new List<QuotaTreeNode>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("DwgjFromDeid，原因：" + ex.Message);
                return new List<QuotaTreeNode>();
            }
        }

        /// <summary>
        /// 定额中的章
        /// </summary>
        /// <param name="debh">定额编号</param>
        /// <returns></returns>
        public string GetDeZyhFromDek(string DekID, string debh)
        {
            // Matches the quota number ignoring case and also requires the node's QuotaKey to
            // equal DekID; the result is that node's MainCode, or an empty string when nothing
            // matches, the library cannot be opened, or an exception is logged.
            string zyh = string.Empty;
            try
            {
                if (ConnectDEK(DekID))
                {
                    QuotaTreeNode dwgj = list_De_Dwgj.FirstOrDefault(h => h.QuotaKey == DekID && string.Equals(h.Debh, debh, StringComparison.CurrentCultureIgnoreCase));
                    if (dwgj != null)
                    {
                        zyh = dwgj.MainCode;
                    }

                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("DwgjFromDeid，原因：" + ex.Message);
            }
            return zyh;
        }

        /// <summary>
        /// 查询备注
        /// </summary>
        public List<ZaoJia_De_Bz> GetBz(string DekID, string strBzbh)
        {
            // strBzbh may hold several note numbers separated by semicolons and becomes a SQL IN
            // list: "B1;B2" turns into 'B1','B2'. An empty string returns an empty list without
            // querying; null makes the escape step throw, which the catch turns into an empty
            // list.
            try
            {
                if (ConnectDEK(DekID))
                {
                    if (strBzbh == "")
                    {
                        return new List<ZaoJia_De_Bz>();
                    }
                    // Escaping must come before inserting the "','" separators; in the other order
                    // the quotes added as separators would be doubled too and the IN list would
                    // break.
                    strBzbh = EscapeSql(strBzbh).Replace(";", "','");
                    strBzbh = "'" + strBzbh + "'";
                    string strsql = "select '" + EscapeSql(DekID) + "' as DekID,bzbh as BzBh,sm as BzSm,ThMc from jd_beizhuzk where bzbh in(" + strBzbh + ")";
                    return EntityHelper.DatabTableToList<ZaoJia_De_Bz>(dbhelper_DEK.ExecuteDataTable(strsql));
                }
                else
                {
                    return new List<ZaoJia_De_Bz>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetBz，原因：" + ex.Message);
                return new List<ZaoJia_De_Bz>();
            }
        }

        /// <summary>
        /// 查询备注附件
        /// </summary>
        public List<ZaoJia_De_Bzf> GetBzf(string DekID, string strBzbh)
        {
            // Exact match on the note number; each row is tagged with the requested DekID through
            // a constant column so results can be traced back to their library.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strsql = "select '" + EscapeSql(DekID) + "' as DekID, Bzbh,Bh,Dw,Mc,Lb,Sl,XBh,Flag from JD_BeiZhuFK where bzbh='" + EscapeSql(strBzbh) + "'";
                    return EntityHelper.DatabTableToList<ZaoJia_De_Bzf>(dbhelper_DEK.ExecuteDataTable(strsql));
                }
                else
                {
                    return new List<ZaoJia_De_Bzf>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetBzf，原因：" + ex.Message);
                return new List<ZaoJia_De_Bzf>();
            }
        }

        /// <summary>
        /// 查询配比类目录
        /// </summary>
        public List<ZaoJia_De_RcjTree> GetDeRcjTreePB(string DekID)
        {
            // The three category lists (mix, material, machine) use the same shape: each table's
            // own category code is aliased to FlBh so one entity type serves all three, and rows
            // come in the table's xh order.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strsql = "select pblbh as FlBh,flmc as Mc,Fbcch  from jd_peibiflb order by xh";
                    return EntityHelper.DatabTableToList<ZaoJia_De_RcjTree>(dbhelper_DEK.ExecuteDataTable(strsql));
                }
                else
                {
                    return new List<ZaoJia_De_RcjTree>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeRcjTreePB，原因：" + ex.Message);
                return new List<ZaoJia_De_RcjTree>();
            }
        }
        /// <summary>
        /// 查询材料类目录
        /// </summary>
        public List<ZaoJia_De_RcjTree> GetDeRcjTreeCL(string DekID)
        {
            // Same shape as GetDeRcjTreePB but read from the material category table.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strsql = "select cllbh as FlBh,flmc as Mc,Fbcch  from jd_cailiaoflb order by xh";
                    return EntityHelper.DatabTableToList<ZaoJia_De_RcjTree>(dbhelper_DEK.ExecuteDataTable(strsql));
                }
                else
                {
                    return new List<ZaoJia_De_RcjTree>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeRcjTreeCL，原因：" + ex.Message);
                return new List<ZaoJia_De_RcjTree>();
            }
        }
        /// <summary>
        /// 查询机械类目录
        /// </summary>
        public List<ZaoJia_De_RcjTree> GetDeRcjTreeJX(string DekID)
        {
            // Same shape again, read from the machine category table.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strsql = "select jxlbh as FlBh,flmc as Mc,Fbcch  from jd_jixieflb order by xh";
                    return EntityHelper.DatabTableToList<ZaoJia_De_RcjTree>(dbhelper_DEK.ExecuteDataTable(strsql));
                }
                else
                {
                    return new List<ZaoJia_De_RcjTree>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeRcjTreeJX，原因：" + ex.Message);
                return new List<ZaoJia_De_RcjTree>();
            }
        }

        /// <summary>
        /// 查询定额树
        /// </summary>
        public List<ZaoJia_De_Detree> GetDeTree(string DekID)
        {
            // Only this method takes the lock on the instance, so it serializes concurrent
            // GetDeTree calls with each other but not with any other method that also switches the
            // shared library state.
            lock (this)
            {
                try
                {
                    if (ConnectDEK(DekID))
                    {
                        // A copy is returned so callers can reorder or filter the tree without
                        // affecting the cached list shared with DicDekInfo.
                        return new List<ZaoJia_De_Detree>(list_De_Detree);
                    }
                    else
                    {
                        return new List<ZaoJia_De_Detree>();
                    }
                }
                catch (Exception ex)
                {
                    GlobalZaoJia.WriteLog("GetDeTree，原因：" + ex.Message);
                    return new List<ZaoJia_De_Detree>();
                }
            }

        }

        /// <summary>
        /// 查询定额库
        /// </summary>
        public List<ResourceItem> GetDezc(string DekID, string strDeBh, decimal Dexs, int rcjId = 1)
        {
            // Builds the full resource list of one quota scaled by Dexs. Direct items come first,
            // each followed depth-first by its mix or machine breakdown up to two levels, then
            // sub-quota rows, each followed by their own contents from GetDezcFtzc. RcjID numbers
            // rows from rcjId upward, and RcjID_pb points to the parent row, or -1 at top level.
            try
            {

                List<ResourceItem> LstDezc = new List<ResourceItem>();
                List<QuotaMain> lstDezc = null;

                int rcjid = rcjId;
                // The ref argument receives the quota's sub-quota rows (MixCategory 3) that
                // GetDezcFromDebh leaves out of its return value; GetDezcFromFtzm then turns them
                // into items.
                List<ResourceItem> dezcfdebh = GetDezcFromDebh(DekID, strDeBh, ref lstDezc);//获取定额中的材料
                List<ResourceItem> dezcftfh = GetDezcFromFtzm(DekID, strDeBh, lstDezc);//获取定额子目中的材料
                // Numbering trace with rcjId 1: item A gets 1; its child B gets 2 with parent 1;
                // B's own breakdown D gets 3 with parent 2; A's next child C gets 4. Every row, at
                // any depth, takes the next number in the order it is added.
                foreach (ResourceItem gc_dezc in dezcfdebh)
                {
                    gc_dezc.RcjID = rcjid;
                    gc_dezc.RcjID_pb = -1;
                    rcjid++;
                    // With Dexs 1 the quantity is simply the quota quantity; otherwise the three
                    // rules below decide whether scaling applies.
                    if (Dexs != 1)
                    {
                        //当是百分比且存在非百分比项时，系数不生效
                        if (((gc_dezc.Dw == "%") || (gc_dezc.Dw == "％")) &&
                            dezcfdebh.Union(dezcftfh).Any(h => ((h.Dw != "%") && (h.Dw != "％"))))
                        {
                            gc_dezc.Sl = gc_dezc.Desl;
                        }
                        else
                        {
                            // Material items with a non-zero subcategory are scaled only when the
                            // user setting IsZcXf is on; otherwise they keep Desl regardless of
                            // Dexs.
                            if (gc_dezc.RcjLb == 2 && gc_dezc.RcjLbMx != 0)               //设备材料
                            {
                                if (GlobalZaoJia.gSet.UserDef.Basic.IsZcXf == false)
                                {
                                    gc_dezc.Sl = gc_dezc.Desl;
                                }
                                else
                                {
                                    gc_dezc.Sl = (Dexs * gc_dezc.Desl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                }
                            }
                            else
                            {
                                // Ordinary case: Dexs 1.5 times Desl 2 gives 3, rounded to PreZCSl
                                // decimal places.
                                gc_dezc.Sl = (Dexs * gc_dezc.Desl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl); ;
                            }
                        }
                    }
                    else
                    {
                        gc_dezc.Sl = gc_dezc.Desl;
                    }
                    LstDezc.Add(gc_dezc);
                    #region 定额拆分
                    // Only items flagged for breakdown are expanded; if the lookup finds nothing,
                    // the flag is cleared so later consumers do not treat the item as expandable.
                    if (!gc_dezc.IsChaiFen) continue;

                    // Machines (category 3) are expanded through the machine breakdown table,
                    // everything else through the mix breakdown table.
                    List<ResourceItem> g1 = GetDezcFromPbOrJx(DekID, gc_dezc.Bh,
                                          gc_dezc.RcjLb == 3 ? PbOrJx.Jx : PbOrJx.Pb);
                    if (g1.Count == 0)
                    {
                        gc_dezc.IsChaiFen = false;
                    }
                    foreach (ResourceItem child in g1)
                    {
                        child.RcjID = rcjid;
                        child.RcjID_pb = gc_dezc.RcjID;
                        child.IsFu = true;

                        // Under a machine parent, machine children get subcategory 12 when their
                        // unit is "元" and 11 otherwise.
                        if (gc_dezc.RcjLb == 3)
                        {
                            switch (child.RcjLb)
                            {
                                case 3:
                                    {
                                        if (child.Dw == "元")
                                        {
                                            child.RcjLbMx = 12;
                                        }
                                        else
                                        {
                                            child.RcjLbMx = 11;
                                        }
                                    }
                                    break;
                            }

                        }

                        // The lookup type for the next level is taken from the child's own
                        // category before the next line overwrites that category with the
                        // parent's, so a machine row inside a mix is still expanded as a machine.
                        PbOrJx strLB = child.RcjLb == 3 ? PbOrJx.Jx : PbOrJx.Pb;
                        // Breakdown rows inherit the top item's category, so they group with their
                        // parent when lists are later ordered by RcjLb.
                        child.RcjLb = gc_dezc.RcjLb;
                        rcjid++;
                        LstDezc.Add(child);

                        if (!child.IsChaiFen) continue;
                        List<ResourceItem> Dezcfrom_pbjx = GetDezcFromPbOrJx(DekID, child.Bh, strLB);
                        if (Dezcfrom_pbjx.Count == 0)
                        {
                            child.IsChaiFen = false;
                        }
                        // Second-level rows are marked as mix-derived (IsPbfz) and
                        // breakdown-capable, and take the category of their immediate parent,
                        // which by now already equals the top item's.
                        foreach (ResourceItem g2 in Dezcfrom_pbjx)
                        {
                            g2.RcjID = rcjid;
                            g2.RcjID_pb = child.RcjID;
                            g2.IsChaiFen = true;
                            g2.IsFu = true;
                            g2.IsPbfz = true;

                            if (child.RcjLb == 3)
                            {
                                switch (g2.RcjLb)
                                {
                                    case 3:
                                        {
                                            if (g2.Dw == "元")
                                            {
                                                g2.RcjLbMx = 12;
                                            }
                                            else
                                            {
                                                g2.RcjLbMx = 11;
                                            }
                                        }
                                        break;
                                }

                            }
                            g2.RcjLb = child.RcjLb;
                            rcjid++;
                        }
                        // Breakdown rows keep their own Desl-based quantities; Dexs is not applied
                        // below the top level in this method.
                        LstDezc.AddRange(Dezcfrom_pbjx);
                    }
                    #endregion
                }

                // Sub-quota rows are scaled by Dexs without the percentage or equipment
                // exceptions; when Dexs is 1 their Sl keeps the quantity set in GetDezcFromFtzm.
                foreach (ResourceItem g in dezcftfh)
                {
                    g.RcjID = rcjid;
                    g.RcjID_pb = -1;
                    if (Dexs != 1)
                    {
                        g.Sl = (Dexs * g.Desl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                    }
                    rcjid++;
                    LstDezc.Add(g);

                    // The contents of the sub-quota are numbered from the shared counter and
                    // attached under g, whose RcjID is rcjid - 1 after the increment above.
                    LstDezc.AddRange(GetDezcFtzc(DekID, g.Bh, Dexs, ref rcjid, rcjid - 1, FanShi.ByBh));
                }
                return LstDezc;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDezc，原因：" + ex.Message);
                return new List<ResourceItem>();
            }
        }


        /// <summary>
        /// 查询定额库
        /// </summary>
        public List<ResourceItem> GetDezcFtzc(string DekID, string strDebh, decimal Dexs, ref int rcjID, int RcjId_Pb, FanShi fanshi)
        {
            // Expands one sub-quota for GetDezc or for itself. rcjID is the shared running
            // counter, advanced for every row added; RcjId_Pb is the parent for all top-level rows
            // at this level. Quantities are the unscaled quota quantities, and the result is
            // ordered by RcjLb.
            try
            {
                List<ResourceItem> Ftzclst = new List<ResourceItem>(); ;
                List<ResourceItem> TmpFtzclst = new List<ResourceItem>();
                List<QuotaMain> lstDezc = null;
                TmpFtzclst = GetDezcFromDebh(DekID, strDebh, ref lstDezc);//获取定额中的材料
                // The local rcjid keeps the parent ID fixed for this level while the ref counter
                // keeps advancing.
                int rcjid = RcjId_Pb;
                foreach (ResourceItem gc_dezc in TmpFtzclst)
                {
                    gc_dezc.RcjID = rcjID;
                    gc_dezc.RcjID_pb = rcjid;
                    gc_dezc.IsFu = true;
                    // Sl starts as the unscaled Desl; any scaling for a nested sub-quota is
                    // applied by the caller afterwards.
                    gc_dezc.Sl = gc_dezc.Desl;
                    rcjID++;
                    Ftzclst.Add(gc_dezc);

                    if (!gc_dezc.IsChaiFen) continue;

                    List<ResourceItem> g1 = GetDezcFromPbOrJx(DekID, gc_dezc.Bh,
                                                  gc_dezc.RcjLb == 3 ? PbOrJx.Jx : PbOrJx.Pb);
                    if (g1.Count == 0)
                    {
                        gc_dezc.IsChaiFen = false;
                    }
                    foreach (ResourceItem child in g1)
                    {
                        child.RcjID = rcjID;
                        child.RcjID_pb = gc_dezc.RcjID;
                        child.IsFu = true;
                        // Unlike GetDezc, first-level breakdown rows here are already marked
                        // IsPbfz, which keeps them out of the nested scaling filter further down.
                        child.IsPbfz = true;


                        if (gc_dezc.RcjLb == 3)
                        {
                            switch (child.RcjLb)
                            {
                                case 3:
                                    {
                                        if (child.Dw == "元")
                                        {
                                            child.RcjLbMx = 12;
                                        }
                                        else
                                        {
                                            child.RcjLbMx = 11;
                                        }
                                    }
                                    break;
                            }

                        }
                        child.RcjLb = gc_dezc.RcjLb;
                        rcjID++;


                    }
                    // Breakdown goes only one level deep here, whereas GetDezc also expands the
                    // children's own breakdowns.
                    Ftzclst.AddRange(g1);


                }

                List<ResourceItem> LstDezc_F = new List<ResourceItem>();
                // Nested sub-quotas are expanded recursively with Dexs 1 and attached to the same
                // parent as this level, so the whole nesting flattens under one parent row.
                LstDezc_F = GetDezcFromFtzm(DekID, strDebh, lstDezc);
                foreach (ResourceItem dezc in LstDezc_F)
                {
                    List<ResourceItem> g1zc = GetDezcFtzc(DekID, dezc.Bh, 1, ref rcjID, rcjid, FanShi.ByBh);
                    // Only direct items of the nested quota (IsFu and not IsPbfz) are multiplied
                    // by its quantity, and Desl is set to match. Example: a nested quantity of 2
                    // turns an item of 0.3 into 0.6 for both Sl and Desl.
                    g1zc.Where(h => h.IsFu && !h.IsPbfz).ForEach(o =>
                    {
                        o.Sl = o.Sl * dezc.Sl;
                        o.Desl = o.Sl;
                    });
                    Ftzclst.AddRange(g1zc);
                }




                // OrderBy is stable, so rows of the same category keep their insertion order and
                // breakdown rows stay after their parent within each category.
                return Ftzclst.OrderBy(c => c.RcjLb).ToList();

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDezcFtzc，原因：" + ex.Message);
                return new List<ResourceItem>();
            }
        }

        /// <summary>
        /// 查询工料机定额数据组
        /// </summary>
        public List<QuotaTreeNode> GetDwgjs(string DekID, string Zjh)
        {
            // An empty or null Zjh returns a copy of the whole cached list; otherwise only items
            // whose MainCode equals Zjh exactly, case included.
            try
            {
                if (ConnectDEK(DekID))
                {
                    if (string.IsNullOrEmpty(Zjh))
                    {
                        return list_De_Dwgj.ToList();
                    }
                    else
                    {
                        return list_De_Dwgj.Where(h => h.MainCode == Zjh).ToList();
                    }

                }
                else
                {
                    return new List<QuotaTreeNode>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDwgjs，原因：" + ex.Message);
                return new List<QuotaTreeNode>();
            }
        }

        /// <summary>
        /// 调取汉和系数表
        /// </summary>
        public List<QuotaMixRatio> GetHhl(string DekID, string strDebh)
        {
            // Looks up mixing ratios for either the exact quota number or a wildcard-style form
            // stored in the table: the part before the last "-" (as cut by Left) followed by "*",
            // so "5-12" also checks "5*". Both comparisons are upper-cased, and the query uses =
            // so "*" is a literal stored character.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string debh_f = strDebh;
                    debh_f = debh_f.Left(strDebh.LastIndexOf("-")) + "*";
                    string strsql = "select Debh,Bl,BlClBh from JD_HanHuiJS where UPPER(Debh) ='" + EscapeSql(strDebh.ToUpper()) + "' or  UPPER(Debh) ='" + EscapeSql(debh_f.ToUpper()) + "'";
                    return EntityHelper.DatabTableToList<QuotaMixRatio>(dbhelper_DEK.ExecuteDataTable(strsql));
                }
                else
                {
                    return new List<QuotaMixRatio>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetHhl，原因：" + ex.Message);
                return new List<QuotaMixRatio>();
            }
        }

        /// <summary>
        /// 查询安装费用
        /// </summary>
        public List<ZaoJia_De_AzFyjs> GetLstAzfy(string DekID, string fymc)
        {
            // Exact match on the fee name; a constant DekID column tags each row with the
            // requested library.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strsql = "select  '" + EscapeSql(DekID) + "' as DekID,id as Fyid,费用名称 as FyMc,ZhangJie,fch as Zjh,zmfw1 as fw1,zmfw2 as fw2,Jsjs,Jsxs,Rgxs,Clxs,Jxxs,ShuoMing from jd_AnZhuangFy where FyMc ='" + EscapeSql(fymc) + "'";
                    return EntityHelper.DatabTableToList<ZaoJia_De_AzFyjs>(dbhelper_DEK.ExecuteDataTable(strsql));
                }
                else
                {
                    return new List<ZaoJia_De_AzFyjs>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("FindDxjx，原因：" + ex.Message);
                return new List<ZaoJia_De_AzFyjs>();
            }
        }

        /// <summary>
        /// 查询安装定额的其他主材
        /// </summary>
        public List<QuotaMain> GetLstAzQTZC(string DekID, string Debh)
        {
            // Returns other main materials of an installation quota, limited to rows with isdew =
            // 1, matching the quota number case-insensitively through UPPER on both sides.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strsql = "select  '" + EscapeSql(DekID) + "' as DekID,clmc as Mc,dw as Dw,shxs as Dj from JD_QiTaZCB where UPPER(Debh)  ='" + EscapeSql(Debh.ToUpper()) + "' and isdew=1";
                    return EntityHelper.DatabTableToList<QuotaMain>(dbhelper_DEK.ExecuteDataTable(strsql));
                }
                else
                {
                    return new List<QuotaMain>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("FindAzQTZC，原因：" + ex.Message);
                return new List<QuotaMain>();
            }
        }

        #region 模板构件查询

        /// <summary>
        /// 查询定额库中定额子目
        /// </summary>
        public List<QuotaTemplateItem> GetMbGj(string DekID, string Debh_hnt, int Lx, bool bolDebh = false)
        {
            // With bolDebh the template rows are found by their own Debh and Lx is ignored;
            // otherwise by Debh_hnt together with Lx. Lx is an int, so concatenating it into the
            // SQL cannot break the quoting. Both results follow Sjxh.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string sql = string.Empty;
                    if (bolDebh == true)
                    {
                        sql = "select '" + EscapeSql(DekID) + "' as DekID, Debh,Demc,Dw,dj,sl,Debh_hnt,mbgjlx as Lx,Bz,IsSys,IsChoose from jd_mobangjb where  UPPER(Debh) ='" + EscapeSql(Debh_hnt.ToUpper()) + "' order by Sjxh";
                    }
                    else
                    {
                        sql = "select '" + EscapeSql(DekID) + "' as DekID, Debh,Demc,Dw,dj,sl,Debh_hnt,mbgjlx as Lx,Bz,IsSys,IsChoose from jd_mobangjb where  UPPER(Debh_hnt) ='" + EscapeSql(Debh_hnt.ToUpper()) + "' and Lx=" + Lx + " order by Sjxh";
                    }
                    return EntityHelper.DatabTableToList<QuotaTemplateItem>(dbhelper_DEK.ExecuteDataTable(sql));
                }
                else
                {
                    return new List<QuotaTemplateItem>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetMbGj，原因：" + ex.Message);
                return new List<QuotaTemplateItem>();
            }
        }

        /// <summary>
        /// 查询定额库中定额子目
        /// </summary>
        public List<QuotaTemplateItem> GetMbGjbyLx(string DekID, int Lx)
        {
            // All template rows of one Lx value in Sjxh order; no text input reaches this SQL
            // apart from the escaped DekID.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string sql = string.Empty;
                    sql = "select '" + EscapeSql(DekID) + "' as DekID, Debh,Demc,Dw,dj,sl,Debh_hnt,mbgjlx as Lx,Bz,IsSys,IsChoose from jd_mobangjb where  Lx=" + Lx + " order by Sjxh";
                    return EntityHelper.DatabTableToList<QuotaTemplateItem>(dbhelper_DEK.ExecuteDataTable(sql));
                }
                else
                {
                    return new List<QuotaTemplateItem>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetMbGj，原因：" + ex.Message);
                return new List<QuotaTemplateItem>();
            }
        }

        #endregion

        #region 查询我的材料库对应定额工程量中的材料集合

        /// <summary>
        /// 查询我的材料库对应定额工程量中的材料集合(然后转成材料机械实体)
        /// </summary>
        /// <param name="Bh"></param>
        /// <returns></returns>
        public List<ResourceDetail> GetMyCl_MemoryClMc(string Bh, string DekID = "")
        {
            // The literal "所有材料" returns the whole replacement-material table ordered by code; any
            // other value is an exact code match. With the default DekID "" ConnectDEK leaves
            // whatever library is current in place.
            string strSql = "";
            try
            {
                if (ConnectDEK(DekID))
                {
                    if (Bh == "所有材料")
                    {
                        strSql = "select clbh as Bm,clmc as Mc,Dw,Dj from JD_DiaoHuanCLK order by clbh";
                    }
                    else
                    {
                        strSql = "select clbh as Bm,clmc as Mc,Dw,Dj from JD_DiaoHuanCLK where clbh='" + EscapeSql(Bh) + "'";
                    }
                    return EntityHelper.DatabTableToList<ResourceDetail>(dbhelper_DEK.ExecuteDataTable(strSql));

                }
                else
                {
                    return new List<ResourceDetail>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetMyCl_MemoryClMc，原因：" + ex.Message);
                return new List<ResourceDetail>();
            }
        }
        #endregion

        #region 查询清单
        /// <summary>
        /// 查询区域清单
        /// </summary>
        public List<ZaoJia_Qd_Qdxm> GetQdArea(string strQdGf, int Iscs, string qdbh)
        {
            // Finds a bill item by code within one bill code, in xh order. The requested code is
            // echoed as the QdGf column, so every row carries it even though the table is also
            // filtered on qdgf.
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    string strSql = string.Empty;
                    if (Iscs == 0 || Iscs == 1)
                    {
                        strSql = "SELECT QdID,Qdbh,Xmmc,Dw,Fbcch,'" + EscapeSql(strQdGf) + "' as QdGf,Csfybj as Code,qdjsgz as Jsgz FROM jd_qingdanxm Where qdbh = '" + EscapeSql(qdbh) + "'  and qdgf='" + EscapeSql(strQdGf) + "' order by xh";
                    }
                    else
                    {
                        strSql = "SELECT QdID,Qdbh,Xmmc,Dw,Fbcch,'" + EscapeSql(strQdGf) + "' as QdGf,Csfybj as Code,qdjsgz as Jsgz FROM jd_qingdanxm Where qdbh = '" + EscapeSql(qdbh) + "' and qdgf='" + EscapeSql(strQdGf) + "' order by xh";
                    }
                    return EntityHelper.DatabTableToList<ZaoJia_Qd_Qdxm>(dbhelper_QDK.ExecuteDataTable(strSql));
                }
                else
                {
                    return new List<ZaoJia_Qd_Qdxm>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdArea，原因：" + ex.Message);
                return new List<ZaoJia_Qd_Qdxm>();
            }
        }

        /// <summary>
        /// 查询区域清单(如果临时措施传入的是0)
        /// </summary>
        public List<ZaoJia_Qd_Qdxm> GetQdArea(string strQdGf, int Iscs, int intqdid)
        {
            // Same lookup by numeric ID instead of code; here QdGf is read from the table rather
            // than echoed.
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    string strSql = string.Empty;
                    if (Iscs == 0 || Iscs == 1)
                    {
                        strSql = "SELECT QdID,Qdbh,Xmmc,Dw,Fbcch,QdGf,Csfybj as Code,qdjsgz as Jsgz FROM jd_qingdanxm Where qdid = " + intqdid + " and qdgf='" + EscapeSql(strQdGf) + "' order by xh";
                    }
                    else
                    {
                        strSql = "SELECT QdID,Qdbh,Xmmc,Dw,Fbcch,QdGf,Csfybj as Code,qdjsgz as Jsgz FROM jd_qingdanxm Where qdid = " + intqdid + " and qdgf='" + EscapeSql(strQdGf) + "'  order by xh";
                    }
                    return EntityHelper.DatabTableToList<ZaoJia_Qd_Qdxm>(dbhelper_QDK.ExecuteDataTable(strSql));
                }
                else
                {
                    return new List<ZaoJia_Qd_Qdxm>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdArea，原因：" + ex.Message);
                return new List<ZaoJia_Qd_Qdxm>();
            }
        }

        /// <summary>
        /// 定额管理
        /// </summary>
        /// <param name="Qdgf"></param>
        /// <param name="DekID"></param>
        /// <param name="strDebh"></param>
        /// <returns></returns>
        public List<CostItem2> GetCsQdByZmFancha(string Qdgf, string DekID, string strDebh, string strQdQZ)
        {
            // Two-step lookup across both databases: the quota library's link table yields the
            // distinct bill codes tied to strDebh whose first six characters equal strQdQZ, then
            // the bill library supplies those items' names and units, in xh order. Returns an
            // empty list when no link rows exist or either database cannot be opened.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strsql = "select distinct qdbh from JD_QingDanGL where debh='" + EscapeSql(strDebh) + "' and substr(qdbh,1,6)='" + EscapeSql(strQdQZ) + "'"; ;
                    DataTable dt = dbhelper_DEK.ExecuteDataTable(strsql);
                    if (dt.Rows.Count != 0)
                    {
                        string strqdbh = "";
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Builds a chain of alternatives such as " or qdbh='A' or qdbh='B'";
                            // each code read back from the database is escaped again before reuse.
                            strqdbh += " or qdbh='" + EscapeSql(Convert.ToString(dr["qdbh"])) + "'";
                        }
                        if (ConnectQDK(Qdgf))
                        {
                            if (strqdbh != "")
                            {
                                // Right keeps all but the first three characters, removing the
                                // leading " or" so the condition starts with " qdbh='A'".
                                strqdbh = strqdbh.Right(strqdbh.Length - 3);
                                strsql = string.Empty;
                                strsql = "SELECT Qdbh as Bh,Xmmc as Mc,Dw,'' as Qdtz,'' as QdGznr FROM jd_qingdanxm Where " + strqdbh + "  and qdgf='" + EscapeSql(Qdgf) + "' order by xh";
                                return EntityHelper.DatabTableToList<CostItem2>(dbhelper_QDK.ExecuteDataTable(strsql));
                            }
                            else
                            {
                                return new List<CostItem2>();
                            }
                        }
                        else
                        {
                            return new List<CostItem2>();
                        }
                    }
                    else
                    {
                        return new List<CostItem2>();
                    }

                }
                else
                {
                    return new List<CostItem2>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdByZmFancha，原因：" + ex.Message);
                return new List<CostItem2>();
            }
        }

        /// <summary>
        /// 定额管理
        /// </summary>
        /// <param name="Qdgf"></param>
        /// <param name="DekID"></param>
        /// <param name="strDebh"></param>
        /// <returns></returns>
        public List<CostItem2> GetQdByZmFancha(string Qdgf, string DekID, string strDebh)
        {
            // Same two-step lookup without the prefix filter, matching the quota number
            // case-insensitively through UPPER.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strsql = "select distinct qdbh from JD_QingDanGL where UPPER(Debh)='" + EscapeSql(strDebh.ToUpper()) + "'"; ;
                    DataTable dt = dbhelper_DEK.ExecuteDataTable(strsql);
                    if (dt.Rows.Count != 0)
                    {
                        string strqdbh = "";
                        foreach (DataRow dr in dt.Rows)
                        {
                            strqdbh += " or qdbh='" + EscapeSql(Convert.ToString(dr["qdbh"])) + "'";
                        }
                        if (ConnectQDK(Qdgf))
                        {
                            if (strqdbh != "")
                            {
                                strqdbh = strqdbh.Right(strqdbh.Length - 3);
                                strsql = string.Empty;
                                strsql = "SELECT Qdbh as Bh,Xmmc as Mc,Dw,'' as Qdtz,'' as QdGznr FROM jd_qingdanxm Where " + strqdbh + "   and qdgf='" + EscapeSql(Qdgf) + "'  order by xh";
                                return EntityHelper.DatabTableToList<CostItem2>(dbhelper_QDK.ExecuteDataTable(strsql));
                            }
                            else
                            {
                                return new List<CostItem2>();
                            }
                        }
                        else
                        {
                            return new List<CostItem2>();
                        }
                    }
                    else
                    {
                        return new List<CostItem2>();
                    }

                }
                else
                {
                    return new List<CostItem2>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdByZmFancha，原因：" + ex.Message);
                return new List<CostItem2>();
            }
        }

        /// <summary>
        /// 查询清单工作内容
        /// </summary>
        public List<T> GetQdGznr<T>(string strQdGf, string StrQdbm, int Iscs, bool Isbz = false) where T : class, new()
        {
            // Reads work-content lines for a bill item by code within one bill code; Isbz selects
            // the _bz variant of the table. T is filled from a single Gznr column, so the type
            // passed needs a matching property for rows to carry data.
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    string strSql = "";
                    if (Iscs == 0 || Iscs == 1)
                    {
                        if (Isbz)
                        {
                            strSql = "SELECT Gznr FROM JD_QingDanGznr_bz Where Qdbm='" + EscapeSql(StrQdbm) + "' and qdgf='" + EscapeSql(strQdGf) + "' ";
                        }
                        else
                        {
                            strSql = "SELECT Gznr FROM JD_QingDanGznr Where Qdbm='" + EscapeSql(StrQdbm) + "' and qdgf='" + EscapeSql(strQdGf) + "' ";

                        }
                    }
                    else
                    {
                        if (Isbz)
                        {
                            strSql = "SELECT Gznr FROM JD_QingDanGznr_bz Where Qdbm='" + EscapeSql(StrQdbm) + "' and qdgf='" + EscapeSql(strQdGf) + "' ";
                        }
                        else
                        {
                            strSql = "SELECT Gznr FROM JD_QingDanGznr Where Qdbm='" + EscapeSql(StrQdbm) + "' and qdgf='" + EscapeSql(strQdGf) + "' ";

                        }

                    }
                    return EntityHelper.DatabTableToList<T>(dbhelper_QDK.ExecuteDataTable(strSql));
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdGznr，原因：" + ex.Message);
                return new List<T>();
            }
        }

        /// <summary>
        /// 查询清单工作内容
        /// </summary>
        public List<T> GetQdGznr<T>(string strQdGf, int intQdid, int Iscs, bool Isbz = false) where T : class, new()
        {
            // Same as the code-based overload but keyed by numeric QdID, which is concatenated as
            // an int.
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    string strSql = "";
                    if (Iscs == 0 || Iscs == 1)
                    {
                        if (Isbz)
                        {
                            strSql = "SELECT Gznr FROM JD_QingDanGznr_bz Where QdID=" + intQdid + " and qdgf='" + EscapeSql(strQdGf) + "' ";
                        }
                        else
                        {
                            strSql = "SELECT Gznr FROM JD_QingDanGznr Where QdID=" + intQdid + " and qdgf='" + EscapeSql(strQdGf) + "' ";
                        }
                    }
                    else
                    {
                        if (Isbz)
                        {
                            strSql = "SELECT Gznr FROM JD_QingDanGznr_bz Where QdID=" + intQdid + " and qdgf='" + EscapeSql(strQdGf) + "' ";
                        }
                        else
                        {
                            strSql = "SELECT Gznr FROM JD_QingDanGznr Where QdID=" + intQdid + " and qdgf='" + EscapeSql(strQdGf) + "' ";
                        }

                    }
                    return EntityHelper.DatabTableToList<T>(dbhelper_QDK.ExecuteDataTable(strSql));
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdGznr，原因：" + ex.Message);
                return new List<T>();
            }
        }
        /// <summary>
        /// 清单说明
        /// </summary>
        public List<QdSm> GetQdsm(string strQdgf, string Bm)
        {
            // The requested code is echoed as Bm and the fz column is returned as Sm, so each
            // result carries its own key.
            try
            {
                if (ConnectQDK(strQdgf))
                {
                    string strsql = "SELECT '" + EscapeSql(Bm) + "' as Bm , fz as Sm FROM JD_QingDanXM Where Qdbh='" + EscapeSql(Bm) + "' and qdgf='" + EscapeSql(strQdgf) + "' ";
                    return EntityHelper.DatabTableToList<QdSm>(dbhelper_QDK.ExecuteDataTable(strsql));
                }
                else
                {
                    return new List<QdSm>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdsm，原因：" + ex.Message);
                return new List<QdSm>();
            }
        }

        /// <summary>
        /// 查询清单树
        /// </summary>
        public List<T> GetQdTree<T>(string strQdGf, int IsCs) where T : class, new()
        {
            // Returns the full item list of one bill code in xh order, with cs mapped to Iscs and
            // a constant 0 for QfID so T can hold both bill and fee rows.
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    string strSql = "SELECT QdID,Qdbh,Xmmc,Dw,Fbcch,QdGf,Csfybj as Code,qdjsgz as Jsgz,cs as Iscs,0 as QfID FROM jd_qingdanxm Where qdgf='" + EscapeSql(strQdGf) + "' Order By xh asc";
                    return EntityHelper.DatabTableToList<T>(dbhelper_QDK.ExecuteDataTable(strSql));
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdTree，原因：" + ex.Message);
                return new List<T>();
            }
        }
        /// <summary>
        /// 查询清单树
        /// </summary>
        public List<T> GetAllQdTree<T>(string strQdGf) where T : class, new()
        {
            // Same full-list query as GetQdTree, returning every item of the given code in xh
            // order.
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    string strSql = "SELECT  QdID,Qdbh,Xmmc,Dw,Fbcch, QdGf,Csfybj as Code,qdjsgz as Jsgz,cs as Iscs,0 as QfID FROM jd_qingdanxm Where qdgf='" + EscapeSql(strQdGf) + "'  Order By xh asc";
                    return EntityHelper.DatabTableToList<T>(dbhelper_QDK.ExecuteDataTable(strSql));
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdTree，原因：" + ex.Message);
                return new List<T>();
            }
        }
        /// <summary>
        /// 查询清单特征
        /// </summary>
        public List<T> GetQdXmtz<T>(string strQdGf, string StrQdbm, int Iscs, bool Isbz = false) where T : class, new()
        {
            // Unlike the work-content queries, these feature queries filter only by Qdbm or QdID
            // and not by qdgf, so strQdGf only selects the connection. Isbz again chooses the _bz
            // table.
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    string strSql = string.Empty;
                    if (Isbz)
                    {
                        strSql = "SELECT Qdtz as Xmtz,IsShow,IsHuan FROM JD_QingDanTz_bz Where Qdbm='" + EscapeSql(StrQdbm) + "'";

                    }
                    else
                    {
                        strSql = "SELECT Qdtz as Xmtz,IsShow,IsHuan FROM JD_QingDanTz Where Qdbm='" + EscapeSql(StrQdbm) + "'";

                    }
                    return EntityHelper.DatabTableToList<T>(dbhelper_QDK.ExecuteDataTable(strSql));
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdXmtz，原因：" + ex.Message);
                return new List<T>();
            }
        }
        /// <summary>
        /// 查询清单特征
        /// </summary>
        public List<T> GetQdXmtz<T>(string strQdGf, int intQdid, int Iscs, bool Isbz = false) where T : class, new()
        {
            // ID-based variant of the feature lookup; the int ID is concatenated directly.
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    string strSql = string.Empty;
                    if (Isbz)
                    {
                        strSql = "SELECT Qdtz as Xmtz,IsShow,IsHuan FROM JD_QingDanTz_bz Where QdID=" + intQdid + "";

                    }
                    else
                    {
                        strSql = "SELECT Qdtz as Xmtz,IsShow,IsHuan FROM JD_QingDanTz Where QdID=" + intQdid + "";
                    }
                    return EntityHelper.DatabTableToList<T>(dbhelper_QDK.ExecuteDataTable(strSql));
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdXmtz，原因：" + ex.Message);
                return new List<T>();
            }
        }

        /// <summary>
        /// 查询主要工作
        /// </summary>
        public void GetQdzy(string DekID, string Qdbh, out List<ZaoJia_Qd_Qdzy> lstZy, out List<QuotaTreeNode> lstZyDwgj)
        {
            // Both out lists are assigned before anything can return or throw, as C# requires, so
            // callers always receive non-null lists even when the library fails to open.
            try
            {
                lstZy = new List<ZaoJia_Qd_Qdzy>();
                lstZyDwgj = new List<QuotaTreeNode>();
                if (ConnectDEK(DekID))
                {
                    // Codes shorter than nine characters produce empty lists; longer ones are cut
                    // to their first nine, so "010101001001" is looked up as "010101001".
                    if (Qdbh.Length < 9) return;
                    if (Qdbh.Length == 9)
                    {
                    }
                    else
                    {
                        Qdbh = Qdbh.Left(9);
                    }
                    // First query yields the distinct work descriptions for the bill code; the
                    // second yields every linked quota with its work text, so the caller can group
                    // quotas under each description.
                    string strsql = "select distinct [work] as Gznr from jd_qingdangl where qdbh='" + EscapeSql(Qdbh) + "'";
                    lstZy = EntityHelper.DatabTableToList<ZaoJia_Qd_Qdzy>(dbhelper_DEK.ExecuteDataTable(strsql));

                    strsql = "select '" + EscapeSql(DekID) + "' as DekID,Debh ,Gclmc as Demc,Dw,gcljj as DeDj,work as Gznr from jd_qingdangl where qdbh='" + EscapeSql(Qdbh) + "'";
                    lstZyDwgj = EntityHelper.DatabTableToList<QuotaTreeNode>(dbhelper_DEK.ExecuteDataTable(strsql));
                }
            }
            catch (Exception ex)
            {
                lstZy = new List<ZaoJia_Qd_Qdzy>();
                lstZyDwgj = new List<QuotaTreeNode>();
                GlobalZaoJia.WriteLog("GetQdzy，原因：" + ex.Message);
            }

        }

        #endregion

        #region 提取人材机定额函数  调取用户自定义人材机时使用

        /// <summary>
        /// Builds a breakdown list for a single resource code rather than a quota: the resource
        /// itself, then up to two levels of mix or machine breakdown. It returns an empty list when
        /// the library cannot be opened or the code is not found.
        /// </summary>
        public List<ResourceItem> GetRcjDezc(string DekID, string Bm, int RcjID = 1)
        {
            try
            {
                int intRcjID = RcjID;
                List<ResourceItem> LstDezc = new List<ResourceItem>();
                if (ConnectDEK(DekID))
                {
                    ResourceDetail dermx_rcj = GetRcjZm(DekID, Bm).FirstOrDefault();
                    ResourceItem gc_dezc = new ResourceItem();
                    if (dermx_rcj != null)
                    {
                        // The counter is advanced before use, so the top row is numbered RcjID +
                        // 1: with the default 1 the resource gets 2 and its first breakdown row
                        // gets 3.
                        intRcjID++;
                        gc_dezc.RcjID = intRcjID;
                        gc_dezc.Bh = dermx_rcj.ResourceCode;
                        gc_dezc.Mc = dermx_rcj.Name;
                        gc_dezc.Dw = dermx_rcj.Unit;
                        gc_dezc.Dej = dermx_rcj.UnitPrice;
                        gc_dezc.Xxj = dermx_rcj.UnitPrice;

                        //基础信息中用户指定的两级合价的三级基准数
                        gc_dezc.Hsdj = dermx_rcj.TaxInclusivePrice;
                        gc_dezc.Sjfl = dermx_rcj.TaxRate;
                        gc_dezc.Cbffl = dermx_rcj.OverheadRate;
                        gc_dezc.Csdj = dermx_rcj.MeasureUnitPrice;
                        gc_dezc.Hsdj2 = dermx_rcj.TaxInclusivePrice2;
                        gc_dezc.Sjfl2 = dermx_rcj.TaxRate2;
                        gc_dezc.Csdj2 = dermx_rcj.MeasureUnitPrice2;
                        gc_dezc.Hsdj3 = dermx_rcj.TaxInclusivePrice3;
                        gc_dezc.Sjfl3 = dermx_rcj.TaxRate3;
                        gc_dezc.Csdj3 = dermx_rcj.MeasureUnitPrice3;

                        // The top row starts with zero quantity; only the breakdown rows carry
                        // their quantities from the breakdown tables.
                        gc_dezc.Sl = decimal.Zero;
                        gc_dezc.PbLb = dermx_rcj.MixCategory;
                        gc_dezc.RcjLbMx = dermx_rcj.ResourceSubCategory;
                        gc_dezc.RcjLb = dermx_rcj.ResourceCategory;
                        gc_dezc.IsChaiFen = true;

                        // Rows with these exact names and categories get a special SpecLB marker,
                        // using the same rule as GetDezcFromDebh.
                        if (gc_dezc.RcjLb == 2 && gc_dezc.Mc == "材料费是人工费")
                        {
                            gc_dezc.SpecLB = 13;         //特殊人材机标示 材料费是人主费
                        }

                        if (gc_dezc.RcjLb == 3 && gc_dezc.Mc == "机械费是人工费")
                        {
                            gc_dezc.SpecLB = 24;
                        }
                    }
                    else
                    {
                        return LstDezc;       //未能查找到材料实体，返回空
                    }
                    LstDezc.Add(gc_dezc);
                    intRcjID++;
                    // Machines are expanded through the machine table and everything else through
                    // the mix table; an empty result clears IsChaiFen on the top row.
                    List<ResourceItem> LstChild = GetDezcFromPbOrJx(DekID, gc_dezc.Bh, gc_dezc.RcjLb == 3 ? PbOrJx.Jx : PbOrJx.Pb);
                    if (LstChild.Count == 0)
                    {
                        gc_dezc.IsChaiFen = false;
                    }
                    foreach (ResourceItem child in LstChild)
                    {
                        child.RcjID = intRcjID;
                        child.RcjID_pb = gc_dezc.RcjID;
                        child.IsFu = true;
                        if (gc_dezc.RcjLb == 3 && child.RcjLb == 3)
                        {
                            if (child.Dw == "元")
                            {
                                child.RcjLbMx = 12;
                            }
                            else
                            {
                                child.RcjLbMx = 11;
                            }
                        }
                        // The child's own category selects the next lookup and is captured before
                        // the child is given the top row's category.
                        PbOrJx strLB = child.RcjLb == 3 ? PbOrJx.Jx : PbOrJx.Pb;
                        child.RcjLb = gc_dezc.RcjLb;
                        intRcjID++;
                        LstDezc.Add(child);

                        if (!child.IsChaiFen) continue;
                        //配比复合
                        List<ResourceItem> Dezcfrom_pbjx = GetDezcFromPbOrJx(DekID, child.Bh, strLB);
                        if (Dezcfrom_pbjx.Count == 0)
                        {
                            child.IsChaiFen = false;
                        }
                        foreach (ResourceItem pbjxchild in Dezcfrom_pbjx)
                        {
                            pbjxchild.RcjID = intRcjID;
                            pbjxchild.RcjID_pb = child.RcjID;
                            pbjxchild.IsChaiFen = true;
                            pbjxchild.IsFu = true;
                            pbjxchild.IsPbfz = true;
                            // Here the grandchild's subcategory is decided by the top row's
                            // category, and the grandchild then takes the child's category, which
                            // already equals the top row's.
                            if (gc_dezc.RcjLb == 3)
                            {
                                switch (pbjxchild.RcjLb)
                                {
                                    case 3:
                                        {
                                            if (pbjxchild.Dw == "元")
                                            {
                                                pbjxchild.RcjLbMx = 12;
                                            }
                                            else
                                            {
                                                pbjxchild.RcjLbMx = 11;
                                            }
                                        }
                                        break;
                                }

                            }
                            pbjxchild.RcjLb = child.RcjLb;
                            intRcjID++;
                        }
                        LstDezc.AddRange(Dezcfrom_pbjx);
                    }
                }
                return LstDezc;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetRcjDezc，原因：" + ex.Message);
                return new List<ResourceItem>();
            }
        }

        /// <summary>
        /// The cached resource catalog of the current library acts as a gate: only codes present
        /// there, compared ignoring case, are fetched in full from the database; unknown codes
        /// return an empty list without a query.
        /// </summary>
        public List<ResourceDetail> GetRcjZm(string DekID, string Bm)
        {
            try
            {
                if (!ConnectDEK(DekID))
                {
                    return new List<ResourceDetail>();
                }
                else
                {
                    // An item with a null ResourceCode makes this comparison throw, which ends in
                    // the catch with an empty list.
                    if (list_De_RcjMx.Any(o => o.ResourceCode.Equals(Bm, StringComparison.CurrentCultureIgnoreCase)))       //查询统一材料机械库
                    {
                        return GetRcjFromRgClJx(DekID, Bm);
                    }

                    return new List<ResourceDetail>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetRcjZm，原因：" + ex.Message);
                return new List<ResourceDetail>();
            }
        }

        /// <summary>
        /// 查询清单项目特征描述
        /// </summary>
        public List<T> GetXmtzms<T>(string strQdGf, string strBm, string strxmtz) where T : class, new()
        {
            // An empty strxmtz returns all features of the bill item with their IDs and
            // descriptions in id order; otherwise only the description rows for that one feature.
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    if (strxmtz == "")
                    {
                        string strsql = "SELECT '" + EscapeSql(strQdGf) + "' as QdGf,id as Tzmsid,xmtz as Xmtz,xmms as XmtzMs,Csfybj as Code,b1 FROM JD_QingDanXMMS Where Qdbh='" + EscapeSql(strBm) + "' order by id";
                        return EntityHelper.DatabTableToList<T>(dbhelper_QDK.ExecuteDataTable(strsql));
                    }
                    else
                    {
                        string strsql = "SELECT '" + EscapeSql(strQdGf) + "' as QdGf,xmms as XmtzMs FROM JD_QingDanXMMS Where Qdbh='" + EscapeSql(strBm) + "' and xmtz='" + EscapeSql(strxmtz) + "' order by id";
                        return EntityHelper.DatabTableToList<T>(dbhelper_QDK.ExecuteDataTable(strsql));
                    }
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetXmtzms，原因：" + ex.Message);
                return new List<T>();
            }
        }

        /// <summary>
        /// Exact match on item code, feature and description; a non-empty result means the
        /// combination already exists.
        /// </summary>
        public List<T> GetOneXmtzms<T>(string strQdGf, string strBm, string strxmtz, string strxmtzms) where T : class, new()
        {
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    string strsql = "SELECT '" + EscapeSql(strQdGf) + "' as QdGf,xmms as XmtzMs FROM JD_QingDanXMMS Where Qdbh='" + EscapeSql(strBm) + "' and xmtz='" + EscapeSql(strxmtz) + "' and xmms='" + EscapeSql(strxmtzms) + "' order by id";
                    return EntityHelper.DatabTableToList<T>(dbhelper_QDK.ExecuteDataTable(strsql));
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetOneXmtzms，原因：" + ex.Message);
                return new List<T>();
            }
        }


        /// <summary>
        /// 往我的材料库中插入一条材料实体
        /// </summary>
        /// <param name="MyClBm"></param>
        /// <param name="MyClMc"></param>
        /// <param name="MyClGg"></param>
        /// <param name="MyClDw"></param>
        /// <param name="MyClDj"></param>
        public ResourceDetail InsertMyCl_MemoryClMc(string MyClBm, string MyClMc, string MyClGg, string MyClDw, decimal MyClDj, string DekID = "", string DeID = "")
        {
            // Return rule: when no row has this code and name, one is inserted and null is
            // returned; when a match exists, that row is returned. Null also comes back when the
            // library cannot be opened or an exception is logged, so callers cannot tell an insert
            // from a failure by the result alone.
            try
            {
                ResourceDetail zaojiarcj = null;
                if (ConnectDEK(DekID))//设置链接字符串
                {
                    string strsql = "select count(*) from JD_DiaoHuanCLK where clbh='" + EscapeSql(MyClBm) + "' and clmc='" + EscapeSql(MyClMc) + "'";
                    // Existence is checked on the code and name together, so the same code with a
                    // different name counts as new and is inserted.
                    if (dbhelper_DEK.ExecuteToInt(strsql) == 0)
                    {
                        // The library is already current at this point, so this check passes
                        // without reconnecting.
                        if (ConnectDEK(DekID))//设置链接字符串
                        {
                            strsql = "insert into JD_DiaoHuanCLK (clbh,clmc,dw,dj) values('" + EscapeSql(MyClBm) + "','" + EscapeSql(MyClMc) + "','" + EscapeSql(MyClDw) + "'," + MyClDj + ")";
                        }
                        dbhelper_DEK.ExecuteNonQuery(strsql);
                        return null;
                    }
                    else
                    {
                        strsql = "select clbh as Bm,clmc as Mc,Dj from JD_DiaoHuanCLK where clbh='" + EscapeSql(MyClBm) + "' and clmc='" + EscapeSql(MyClMc) + "'";
                        zaojiarcj = EntityHelper.DatabTableToList<ResourceDetail>(dbhelper_DEK.ExecuteDataTable(strsql)).FirstOrDefault();
                    }


                }
                else
                {
                    return null;
                }
                return zaojiarcj;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("InsertMyCl_MemoryClMc，原因：" + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// 更新定额库定额名称
        /// </summary>
        /// <param name="Debh"></param>
        public void UpdateMyDeMc(string DekID, string Debh, string Demcxz)
        {
            // Writes the modified name into the database only; the cached item list loaded by
            // ConnectDEK is not refreshed, whereas SelectDemc reads the column back from the
            // database and does see the change.
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strsql = "update jd_danweigj set mcxz='" + EscapeSql(Demcxz) + "' where UPPER(Debh)='" + EscapeSql(Debh.ToUpper()) + "'";
                    dbhelper_DEK.ExecuteNonQuery(strsql);
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("UpdateMyDeMc，原因：" + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// 查询定额库中Rcj_Mx  API
        /// </summary>
        private List<ResourceDetail> GetDeRcjMx(string StrDekID)
        {
            // Builds the library's full resource catalog from three tables: materials keep their
            // own RcjLb, mixes are marked RcjLb 2 with PbLb 1, and machines RcjLb 3. Called only
            // while ConnectDEK loads a library; the result is cached and used by GetRcjZm.
            List<ResourceDetail> lstMx = new List<ResourceDetail>();
            if (string.IsNullOrEmpty(StrDekID))
            {
                return lstMx;
            }
            DataTable dtCl = null;
            string strsql = "select clbh as Bm,clmc as Mc,jldw as Dw,ysjg as Dj,RcjLb as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,Cbffl,Dwzl as Mz  from jd_cailiaok";
            DataTable dtClCl = dbhelper_DEK.ExecuteDataTable(strsql);
            strsql = "select pbbh as Bm,pbmc as Mc,Dw as Dw,pbdj as Dj,2 as RcjLb,0 as RcjLbMx,1 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3  from jd_Peibi";
            dtCl = dbhelper_DEK.ExecuteDataTable(strsql);
            // Merge rule: if the accumulated table is empty it is replaced by the new one;
            // otherwise the new rows are appended when there are any. Example: no materials but
            // five mixes gives a table of just those five mix rows.
            if (dtClCl.Rows.Count > 0)
            {
                if (dtCl.Rows.Count > 0)
                    dtClCl.Merge(dbhelper_DEK.ExecuteDataTable(strsql));
            }
            else
            {
                dtClCl = dtCl;
            }
            strsql = "select jxbh as Bm,jxmc as Mc,Dw as Dw,tbdj as Dj,3 as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3  from jd_jixiek";
            dtCl = dbhelper_DEK.ExecuteDataTable(strsql);
            if (dtClCl.Rows.Count > 0)
            {
                if (dtCl.Rows.Count > 0)
                    dtClCl.Merge(dbhelper_DEK.ExecuteDataTable(strsql));
            }
            else
            {
                dtClCl = dtCl;
            }
            lstMx = EntityHelper.DatabTableToList<ResourceDetail>(dtClCl);
            return lstMx;
        }

        /// <summary>
        /// 查询特殊材料
        /// </summary>
        public List<ResourceDetail> GetTSCl(string StrDekID, string StrScBh)
        {
            // An empty StrDekID returns an empty list even though ConnectDEK has accepted it.
            // Otherwise returns materials of one scbh whose unit is one of the listed weight or
            // volume units, each marked category 2.
            List<ResourceDetail> lstMx = new List<ResourceDetail>();
            try
            {
                if (ConnectDEK(StrDekID))
                {
                    if (string.IsNullOrEmpty(StrDekID))
                    {
                        return lstMx;
                    }
                    DataTable dtCl = null;
                    string strsql = "select clbh as Bm,clmc as Mc,jldw as Dw,ysjg as Dj,2 as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3  from jd_cailiaok where scbh='" + EscapeSql(StrScBh) + "' and (dw='t' or dw='吨'  or dw='T' or dw='m3' or dw='kg'  or dw='Kg'  or dw='KG'  or dw='kG' or dw='公斤')";
                    dtCl = dbhelper_DEK.ExecuteDataTable(strsql);
                    lstMx = EntityHelper.DatabTableToList<ResourceDetail>(dtCl);
                    return lstMx;
                }
                return lstMx;
            }
            catch (Exception ex)
            {

                GlobalZaoJia.WriteLog("GetTSCl，原因：" + ex.Message);
                return lstMx;
            }
        }

        /// <summary>
        /// 查询定额库中Dwgj 工料机类型表  API
        /// </summary>
        /// <param name="StrDekID">定额库ID</param>
        /// <returns></returns>
        private List<QuotaTreeNode> GetDeDwgj(string StrDekID)
        {
            // Loaded once per library by ConnectDEK in table id order; the library ID is embedded
            // as a constant column so every cached node records its source, and ysdelbh is exposed
            // as Zjh.
            string strsql = string.Format("SELECT '{0}' as DekID,Debh,Gclmc as Demc,Gcljj as DeDj,Dw,ysdelbh as Zjh,BzBh,IsChaoGao,ZMLX,Glde,Zhxs,[work] as Gznr,Thmc,Thsl,QfID FROM jd_danweigj order by id", EscapeSql(StrDekID));
            return EntityHelper.DatabTableToList<QuotaTreeNode>(dbhelper_DEK.ExecuteDataTable(strsql));
        }
        /// <summary>
        /// 读取估价用到的定额中的材料  API
        /// </summary>
        /// <param name="strDebh">定额编号</param>
        private List<QuotaMain> GetDezcFromDebh_GuJia(string strDebh)
        {
            // Collects a quota's direct contents with five queries in fixed order: labour
            // (category 1), mixes with chaifenstyle 1, materials with chaifenstyle 0 ordered by
            // RcjlbMx descending, sub-quotas with chaifenstyle 3, and machines (category 3).
            // chaifenstyle is read into PbLb, which GetDezcFromDebh later uses to separate the
            // sub-quota rows.
            if (string.IsNullOrEmpty(strDebh))
            {
                return new List<QuotaMain>();
            }
            List<QuotaMain> lstDezc = new List<QuotaMain>();
            DataTable dt = null;

            string strsql = "select aa.debh as DeBh,bb.clbh as Bh,bb.clmc as Mc,bb.jldw as Dw,bb.YSJG as Dj,aa.rgr as Sl,1 as RcjLb,0 as RcjLbMx,0 as PbLb,aa.IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_gujiarg aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid where UPPER(aa.debh)='" + EscapeSql(strDebh.ToUpper()) + "'";
            lstDezc.AddRange(EntityHelper.DatabTableToList<QuotaMain>(dbhelper_DEK.ExecuteDataTable(strsql)));

            strsql = "select aa.debh as DeBh,bb.pbbh as Bh,bb.pbmc as Mc,bb.dw as Dw,bb.pbdj as Dj,aa.sl as Sl,2 as RcjLb,0 as RcjLbMx,chaifenstyle as PbLb,IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3,aa.Mchbz as Mchbz from jd_gujiacl aa inner join jd_peibi bb on aa.rcjid=bb.rcjid  where UPPER(aa.debh)='" + EscapeSql(strDebh.ToUpper()) + "' and aa.chaifenstyle=1";
            dt = dbhelper_DEK.ExecuteDataTable(strsql);
            lstDezc.AddRange(EntityHelper.DatabTableToList<QuotaMain>(dt));
            strsql = "select aa.debh as DeBh,bb.clbh as Bh,bb.clmc as Mc,bb.jldw as Dw,bb.YSJG as Dj,aa.sl as Sl,2 as RcjLb,aa.RcjLbMx as RcjLbMx,chaifenstyle as PbLb,IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_gujiacl aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid  where UPPER(aa.debh)='" + EscapeSql(strDebh.ToUpper()) + "' and aa.chaifenstyle=0 order by aa.RcjlbMx desc";
            dt = dbhelper_DEK.ExecuteDataTable(strsql);
            lstDezc.AddRange(EntityHelper.DatabTableToList<QuotaMain>(dt));


            strsql = "select aa.debh as DeBh,bb.debh as Bh,bb.GCLMC as Mc,bb.dw as Dw,bb.GCLJJ as Dj,aa.sl as Sl,2 as RcjLb,0 as RcjLbMx,chaifenstyle as PbLb,IsChaiFen from jd_gujiacl aa inner join jd_danweigj bb on aa.rcjid=bb.deid  where UPPER(aa.debh)='" + EscapeSql(strDebh.ToUpper()) + "' and aa.chaifenstyle=3";
            dt = dbhelper_DEK.ExecuteDataTable(strsql);
            List<QuotaMain> temp = EntityHelper.DatabTableToList<QuotaMain>(dt);
            // Rows joined from jd_danweigj carry no tax columns in their query, so fixed rates are
            // written onto each of them before they are added.
            if (temp.Any())
            {
                foreach (QuotaMain dezc in temp)
                {
                    dezc.TaxRate = 17;
                    dezc.OverheadRate = 2;
                    dezc.TaxRate2 = 16;
                }
                lstDezc.AddRange(temp);
            }

            strsql = "select aa.debh as DeBh,bb.jxbh as Bh,bb.jxmc as Mc,bb.Dw,bb.tbdj as Dj,aa.sl as Sl,3 as RcjLb,0 as RcjLbMx,0 as PbLb,aa.IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3  from jd_gujiajx aa inner join jd_jixiek bb on aa.rcjid=bb.rcjid where UPPER(aa.debh)='" + EscapeSql(strDebh.ToUpper()) + "'";
            dt = dbhelper_DEK.ExecuteDataTable(strsql);
            lstDezc.AddRange(EntityHelper.DatabTableToList<QuotaMain>(dt));

            return lstDezc;
        }

        /// <summary>
        /// 查询定额库中定额树  API
        /// </summary>
        private List<ZaoJia_De_Detree> Getlist_De_Detree(string StrDekID)
        {
            // Loaded once per library by ConnectDEK in Sjxh order; Zjbt is exposed as ZjMc, which
            // GetDeZj returns by chapter number.
            string strsql = "SELECT '" + EscapeSql(StrDekID) + "' as DekID,Sjxh,Zjh,Zjbt as ZjMc,debh as Debh,Fbcch FROM jd_dingeshu order by Sjxh";
            return EntityHelper.DatabTableToList<ZaoJia_De_Detree>(dbhelper_DEK.ExecuteDataTable(strsql));
        }

        #region 定额中材料 人材机
        /// <summary>
        /// 定额材料  人材机拆分
        /// </summary>
        /// <param name="strrcjbm"></param>
        /// <param name="pbOrJx"></param>
        /// <returns></returns>
        private List<QuotaMain> GetDezcFromDek_PbOrJx(string strrcjbm, PbOrJx pbOrJx)
        {
            // Returns the breakdown rows of one mix or machine code. Mix rows are all marked
            // category 2 with subcategory 0; machine rows are marked category 3, keep the
            // subcategory stored in the machine breakdown table, are limited to materials of
            // category 3, and are ordered by code. An empty code returns an empty list without
            // querying.
            if (string.IsNullOrEmpty(strrcjbm))
            {
                return new List<QuotaMain>();
            }

            string strsql = string.Empty;
            if (pbOrJx == PbOrJx.Pb)
            {
                strsql = "select bb.clbh as Bh,bb.clmc as Mc,bb.jldw as Dw,bb.YSJG as Dj,aa.Sl,2 as RcjLb,0 as RcjLbMx,0 as PbLb,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_peibif aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid  where aa.pbbh='" + EscapeSql(strrcjbm) + "'";
            }
            else
            {
                strsql = "select bb.clbh as Bh,bb.clmc as Mc,bb.jldw as Dw,bb.YSJG as Dj,aa.Sl,3 as RcjLb,aa.RcjLbMx as RcjLbMx,0 as PbLb,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from JD_JiXieF aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid  where bb.rcjlb=3 and aa.jxbh='" + EscapeSql(strrcjbm) + "' order by bb.clbh";
            }
            return EntityHelper.DatabTableToList<QuotaMain>(dbhelper_DEK.ExecuteDataTable(strsql));
        }




        /// <summary>
        /// 查询人材机中的人材机
        /// </summary>
        /// <param name="strdekId"></param>
        /// <param name="strRcjbh"></param>
        /// <returns></returns>
        private List<ResourceDetail> GetRcjFromRgClJx(string strdekId, string strRcjbh)
        {
            // Looks a single code up in three tables and merges the hits: a mix (only if it has at
            // least one breakdown row, because of the inner join, and once thanks to the group
            // by), then a machine, then a material. It returns an empty list for an empty ID or
            // code, and passes the result through AfterRcjMx before returning.
            List<ResourceDetail> lstrcjmx = new List<ResourceDetail>();
            if (string.IsNullOrEmpty(strdekId) || string.IsNullOrEmpty(strRcjbh))
            {
                return lstrcjmx;
            }
            DataTable ddt = null;
            string strsql = "select aa.pbbh as Bm,aa.pbmc as Mc,aa.Dw as Dw,aa.pbdj as Dj,aa.bh as DjBh,2 as RcjLb,0 as RcjLbMx,1 as PbLb,aa.Hsdj,aa.Sjfl,aa.Csdj,aa.Hsdj2,aa.Sjfl2,aa.Csdj2,aa.Hsdj3,aa.Sjfl3,aa.Csdj3 from jd_peibi aa inner join jd_peibif bb on aa.pbbh=bb.pbbh where aa.pbbh='" + EscapeSql(strRcjbh) + "' group by aa.pbbh,aa.pbmc ,aa.Dw,aa.pbdj,aa.bh,aa.Hsdj,aa.Sjfl,aa.Csdj";
            DataTable dt = dbhelper_DEK.ExecuteDataTable(strsql);

            strsql = "select jxbh as Bm,jxmc as Mc,Dw as Dw,tbdj as Dj,3 as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3  from jd_jixiek where jxbh='" + EscapeSql(strRcjbh) + "'";
            ddt = dbhelper_DEK.ExecuteDataTable(strsql);
            // Same merge rule as GetDeRcjMx: an empty accumulated table is replaced, a non-empty
            // one gets the new rows appended.
            if (dt.Rows.Count > 0)
            {
                if (ddt.Rows.Count > 0)
                    dt.Merge(dbhelper_DEK.ExecuteDataTable(strsql));
            }
            else
            {
                dt = ddt;
            }
            strsql = "select clbh as Bm,clmc as Mc,jldw as Dw,ysjg as Dj,RcjLb as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,Cbffl,Dwzl as Mz  from jd_cailiaok where clbh='" + EscapeSql(strRcjbh) + "'";
            ddt = dbhelper_DEK.ExecuteDataTable(strsql);
            if (dt.Rows.Count > 0)
            {
                if (ddt.Rows.Count > 0)
                    dt.Merge(dbhelper_DEK.ExecuteDataTable(strsql));
            }
            else
            {
                dt = ddt;
            }

            lstrcjmx = EntityHelper.DatabTableToList<ResourceDetail>(dt);

            if (AfterRcjMx != null)
            {
                AfterRcjMx(lstrcjmx);
            }
            return lstrcjmx;
        }

        #endregion


        private void DeTach_CLK()
        {
            dbhelper_DEK.ExecuteNonQuery("DETACH DATABASE C");
        }

        /// <summary>
        /// 通过定额库中的定额编号得到定额中的材料  API
        /// </summary>
        /// <param name="StrDekID">定额库ID</param>
        /// <param name="DeBh">定额编号</param>
        /// <param name="ListDezc">定额中材料集合</param>
        /// <returns></returns>
        private List<ResourceItem> GetDezcFromDebh(string StrDekID, string DeBh, ref List<QuotaMain> ListDezc)
        {
            // Converts the quota's direct contents from GetDezcFromDebh_GuJia into items and
            // splits off the sub-quota rows (MixCategory 3) into ListDezc for the caller. It
            // returns items ordered by category; on failure the list is empty and ListDezc keeps
            // whatever it held before the call.
            try
            {
                if (ConnectDEK(StrDekID))
                {
                    List<ResourceItem> ListGcdezc = new List<ResourceItem>();
                    List<QuotaMain> ListGcdezcA = GetDezcFromDebh_GuJia(DeBh);
                    List<QuotaMain> ListGcdezcB = ListGcdezcA.Where(zaoJia_De_Dezc => zaoJia_De_Dezc.MixCategory != 3).ToList();
                    // Except removes the rows kept in the first filter, leaving exactly the
                    // sub-quota rows.
                    ListDezc = ListGcdezcA.Except(ListGcdezcB).ToList();

                    foreach (QuotaMain gozc in ListGcdezcB)
                    {
                        ResourceItem gozctmp = new ResourceItem();
                        gozctmp.Bh = gozc.Code;
                        gozctmp.Desl = gozc.Quantity;
                        gozctmp.Bzqsl = gozc.Quantity;
                        // Desl, Bzqsl and Sl all start at the same quota quantity; GetDezc later
                        // overwrites Sl according to Dexs.
                        gozctmp.Sl = gozc.Quantity;
                        gozctmp.IsChaiFen = gozc.IsChaiFen;
                        gozctmp.Sjxh = gozc.SortNo;
                        gozctmp.Mc = gozc.Name;
                        gozctmp.Gg = "";
                        gozctmp.Dw = gozc.Unit;
                        gozctmp.Dej = gozc.UnitPrice;
                        gozctmp.Xxj = gozc.UnitPrice;
                        gozctmp.RcjLb = gozc.ResourceCategory;
                        gozctmp.RcjLbMx = gozc.ResourceSubCategory;
                        gozctmp.IsPb = gozc.IsMix;
                        gozctmp.PbLb = gozc.MixCategory;
                        gozctmp.Hsdj = gozc.TaxInclusivePrice;
                        gozctmp.Sjfl = gozc.TaxRate;
                        gozctmp.Cbffl = gozc.OverheadRate;
                        gozctmp.Csdj = gozc.MeasureUnitPrice;
                        gozctmp.Hsdj2 = gozc.TaxInclusivePrice2;
                        gozctmp.Sjfl2 = gozc.TaxRate2;
                        gozctmp.Csdj2 = gozc.MeasureUnitPrice2;
                        gozctmp.Hsdj3 = gozc.TaxInclusivePrice3;
                        gozctmp.Sjfl3 = gozc.TaxRate3;
                        gozctmp.Csdj3 = gozc.MeasureUnitPrice3;


                        if (gozctmp.RcjLb == 2 && gozctmp.Mc == "材料费是人工费")
                        {
                            gozctmp.SpecLB = 13;         //特殊人材机标示 材料费是人主费
                        }

                        if (gozctmp.RcjLb == 3 && gozctmp.Mc == "机械费是人工费")
                        {
                            gozctmp.SpecLB = 24;
                        }
                        // For mix rows (PbLb 1) a non-empty MachineRemark replaces the name, so
                        // the remark read with that row is what the user sees.
                        if (gozctmp.PbLb == 1 && !string.IsNullOrEmpty(gozc.MachineRemark))
                        {
                            gozctmp.Mc = gozc.MachineRemark;
                        }
                        ListGcdezc.Add(gozctmp);
                    }

                    // Stable ordering keeps the query order within each category, for example
                    // materials stay sorted by RcjlbMx descending.
                    return ListGcdezc.OrderBy(zaoJia_GC_Dezc => zaoJia_GC_Dezc.RcjLb).ToList();
                }
                else
                {
                    return new List<ResourceItem>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDezcFromDebh，原因：" + ex.Message);
                return new List<ResourceItem>();
            }

        }
        /// <summary>
        /// 定额子目中的工料机的汇总
        /// </summary>
        /// <param name="strDekID"></param>
        /// <param name="strDeBh"></param>
        /// <param name="lstDezcFt"></param>
        /// <returns></returns>
        private List<ResourceItem> GetDezcFromFtzm(string strDekID, string strDeBh, List<QuotaMain> lstDezcFt)
        {
            // Turns sub-quota rows into items with the same field mapping as GetDezcFromDebh, also
            // copying ScBj and FlBh. A null list yields an empty list; no database access happens
            // here.
            try
            {
                List<ResourceItem> ListFtgood = new List<ResourceItem>();
                if (lstDezcFt != null)
                {
                    foreach (QuotaMain ft in lstDezcFt)
                    {
                        ResourceItem Gcdezc = new ResourceItem();
                        Gcdezc.Bh = ft.Code;
                        Gcdezc.Desl = ft.Quantity;
                        Gcdezc.Bzqsl = ft.Quantity;
                        Gcdezc.Sl = ft.Quantity;
                        Gcdezc.IsChaiFen = ft.IsChaiFen;
                        Gcdezc.Sjxh = ft.SortNo;
                        Gcdezc.Mc = ft.Name;
                        Gcdezc.Gg = "";
                        Gcdezc.Dw = ft.Unit;
                        Gcdezc.Dej = ft.UnitPrice;
                        Gcdezc.Xxj = ft.UnitPrice;
                        Gcdezc.RcjLb = ft.ResourceCategory;
                        Gcdezc.RcjLbMx = ft.ResourceSubCategory;
                        Gcdezc.IsPb = ft.IsMix;
                        Gcdezc.PbLb = ft.MixCategory;
                        Gcdezc.ScBj = ft.ProductionFlag;
                        Gcdezc.FlBh = ft.CategoryCode;

                        Gcdezc.Hsdj = ft.TaxInclusivePrice;
                        Gcdezc.Sjfl = ft.TaxRate;
                        Gcdezc.Cbffl = ft.OverheadRate;
                        Gcdezc.Csdj = ft.MeasureUnitPrice;
                        Gcdezc.Hsdj2 = ft.TaxInclusivePrice2;
                        Gcdezc.Sjfl2 = ft.TaxRate2;
                        Gcdezc.Csdj2 = ft.MeasureUnitPrice2;
                        Gcdezc.Hsdj3 = ft.TaxInclusivePrice3;
                        Gcdezc.Sjfl3 = ft.TaxRate3;
                        Gcdezc.Csdj3 = ft.MeasureUnitPrice3;

                        ListFtgood.Add(Gcdezc);
                    }

                    return ListFtgood;
                }
                else
                {
                    return ListFtgood;
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeRcj_Ft，原因：" + ex.Message);
                return new List<ResourceItem>();
            }
        }
        /// <summary>
        /// 获取定额分析里的配比中的材料价格
        /// </summary>
        private List<ResourceItem> GetDezcFromPbOrJx(string StrDekID, string strrcjbh, PbOrJx enumpbjx)
        {
            // Wraps GetDezcFromDek_PbOrJx, converting each breakdown row into an item with
            // quantities equal to the breakdown quantity. Returns an empty list when the library
            // cannot be opened or an exception is logged.
            try
            {
                List<ResourceItem> lstdezcret = new List<ResourceItem>();
                if (ConnectDEK(StrDekID))
                {
                    foreach (QuotaMain pbmx in GetDezcFromDek_PbOrJx(strrcjbh, enumpbjx))
                    {
                        ResourceItem zjzm = new ResourceItem();


                        zjzm.Bh = pbmx.Code;
                        zjzm.Desl = pbmx.Quantity;
                        zjzm.Bzqsl = pbmx.Quantity;
                        zjzm.Sl = pbmx.Quantity;
                        zjzm.IsChaiFen = pbmx.IsChaiFen;
                        zjzm.Sjxh = pbmx.SortNo;

                        zjzm.Mc = pbmx.Name;

                        zjzm.Gg = "";
                        zjzm.Dw = pbmx.Unit;
                        zjzm.Dej = pbmx.UnitPrice;
                        zjzm.Xxj = pbmx.UnitPrice;
                        zjzm.RcjLb = pbmx.ResourceCategory;
                        zjzm.RcjLbMx = pbmx.ResourceSubCategory;
                        zjzm.IsPb = pbmx.IsMix;
                        zjzm.PbLb = pbmx.MixCategory;
                        zjzm.Hsdj = pbmx.TaxInclusivePrice;
                        zjzm.Sjfl = pbmx.TaxRate;
                        zjzm.Cbffl = pbmx.OverheadRate;
                        zjzm.Csdj = pbmx.MeasureUnitPrice;
                        zjzm.Hsdj2 = pbmx.TaxInclusivePrice2;
                        zjzm.Sjfl2 = pbmx.TaxRate2;
                        zjzm.Csdj2 = pbmx.MeasureUnitPrice2;

                        zjzm.Hsdj3 = pbmx.TaxInclusivePrice3;
                        zjzm.Sjfl3 = pbmx.TaxRate3;
                        zjzm.Csdj3 = pbmx.MeasureUnitPrice3;


                        // Only machine breakdown rows can meet this test, because mix breakdown
                        // rows are queried with subcategory 0; those rows get "(机械用)" appended to
                        // their name.
                        if (zjzm.RcjLb == 3 && zjzm.RcjLbMx != 0)
                        {
                            zjzm.Mc += "(机械用)";
                        }
                        lstdezcret.Add(zjzm);

                    }
                    return lstdezcret;
                }
                else
                {
                    return lstdezcret;
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDezcFromPbOrJx，原因：" + ex.Message);
                return new List<ResourceItem>();
            }
        }


        /// <summary>
        /// 查询定额库中 配比类别
        /// </summary>
        /// <returns></returns>
        public List<QuotaMixCategory> PbLbShow()
        {
            // No ConnectDEK call here: the query runs on whichever library helper is current, so a
            // prior call that opened the intended library must come first.
            try
            {
                List<QuotaMixCategory> lstbzb = new List<QuotaMixCategory>();
                string strsql = "select pblbh as Lb,flmc as Mc,fbcch as Cch from jd_peibiflb order by xh";
                lstbzb = EntityHelper.DatabTableToList<QuotaMixCategory>(dbhelper_DEK.ExecuteDataTable(strsql));
                return lstbzb;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("PbLbShow，原因：" + ex.Message);
                return new List<QuotaMixCategory>();
            }
        }

        /// <summary>
        /// 查询定额库中 配比
        /// </summary>
        /// <returns></returns>
        public List<ResourceDetail> PbMx(string DekID, string Pbbh = "")
        {
            // Lists mixes in id order, leaving out codes starting with hnt, sj or lhsj; SQLite
            // LIKE ignores ASCII case, so upper-case variants are left out as well. A non-empty
            // Pbbh narrows the result to that one code.
            try
            {
                if (ConnectDEK(DekID))
                {
                    List<ResourceDetail> lstbzb = new List<ResourceDetail>();
                    if (string.IsNullOrEmpty(Pbbh))
                    {
                        string strsql = "select '" + EscapeSql(DekID) + "' as DekID, pbbh as Bm,pbmc as Mc,Dw as Dw,pbgg as Gg,pbdj as Dj,2 as RcjLb,0 as RcjLbMx,1 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,bh as Djbh,pblbh as FlBh  from jd_Peibi where  (pbbh  not LIKE'hnt%') and  (pbbh  not LIKE'sj%') and (pbbh  not LIKE'lhsj%')  order by id";
                        lstbzb = EntityHelper.DatabTableToList<ResourceDetail>(dbhelper_DEK.ExecuteDataTable(strsql));
                    }
                    else
                    {
                        string strsql = "select '" + EscapeSql(DekID) + "' as DekID, pbbh as Bm,pbmc as Mc,Dw as Dw,pbgg as Gg,pbdj as Dj,2 as RcjLb,0 as RcjLbMx,1 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,bh as Djbh ,pblbh as FlBh from jd_Peibi where  (pbbh  not LIKE'hnt%') and  (pbbh  not LIKE'sj%') and (pbbh  not LIKE'lhsj%') and  pbbh='" + EscapeSql(Pbbh) + "'  order by id";
                        lstbzb = EntityHelper.DatabTableToList<ResourceDetail>(dbhelper_DEK.ExecuteDataTable(strsql));
                    }
                    return lstbzb;
                }
                else
                {
                    return new List<ResourceDetail>();
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("PbMx，原因：" + ex.Message);
                return new List<ResourceDetail>();
            }
        }

        /// <summary>
        /// 查询定额库中 材料
        /// </summary>
        /// <returns></returns>
        public List<ResourceDetail> ClMx(string DekID)
        {
            // Full material list of the library in id order, with each row's own category and
            // subcategory and cllbh as FlBh.
            try
            {
                if (ConnectDEK(DekID))
                {
                    List<ResourceDetail> lstbzb = new List<ResourceDetail>();
                    string strsql = "select '" + EscapeSql(DekID) + "' as DekID,Rcjid as RcjID, clbh as Bm,clmc as Mc,jldw as Dw,ysjg as Dj,RcjLb as RcjLb,RcjLbMx as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,cllbh as FlBh from jd_cailiaok order by id";
                    lstbzb = EntityHelper.DatabTableToList<ResourceDetail>(dbhelper_DEK.ExecuteDataTable(strsql));
                    return lstbzb;
                }
                else
                {
                    return new List<ResourceDetail>();
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("PbMx，原因：" + ex.Message);
                return new List<ResourceDetail>();
            }
        }

        /// <summary>
        /// 查询定额库中 机械
        /// </summary>
        /// <returns></returns>
        public List<ResourceDetail> JxMx(string DekID)
        {
            // Full machine list in id order, every row marked category 3, with Jxlbh as FlBh.
            try
            {
                if (ConnectDEK(DekID))
                {
                    List<ResourceDetail> lstbzb = new List<ResourceDetail>();
                    string strsql = "select '" + EscapeSql(DekID) + "' as DekID,Rcjid as RcjID, jxbh as Bm,jxmc as Mc,Dw as Dw,tbdj as Dj,3 as RcjLb,0 as RcjLbMx,0 as PbLb,Jxlbh as FlBh,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3 from jd_jixiek order by id";
                    lstbzb = EntityHelper.DatabTableToList<ResourceDetail>(dbhelper_DEK.ExecuteDataTable(strsql));
                    return lstbzb;
                }
                else
                {
                    return new List<ResourceDetail>();
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("PbMx，原因：" + ex.Message);
                return new List<ResourceDetail>();
            }
        }

        /// <summary>
        /// 查询定额名称
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strDebh"></param>
        /// <returns></returns>
        public string SelectDemc(string DekID, string strDebh)
        {
            // Reads the modified name (mcxz) straight from the database, so values written by
            // UpdateMyDeMc are visible immediately; the result is "" when no row, a null value, or
            // an error.
            string strDename = string.Empty;
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strsql = "select mcxz as Demc from JD_DanweiGj where UPPER(debh)='" + EscapeSql(strDebh.ToUpper()) + "'";
                    List<string> ldwgj = EntityHelper.DatabTableToList<QuotaTreeNode>(dbhelper_DEK.ExecuteDataTable(strsql)).Select(dwgj => dwgj.Demc).ToList();
                    if (ldwgj.Any())
                    {
                        strDename = ldwgj.FirstOrDefault();
                        if (string.IsNullOrEmpty(strDename)) strDename = "";
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("SelectDemc，原因：" + ex.Message);
                strDename = "";
            }
            return strDename;
        }




        /// <summary>
        /// 查询清单库中的清单项目
        /// </summary>
        /// <returns></returns>
        public CostItem2 GetQdFromQdk(string QdGf, string StrQdbm, int IsCs)
        {
            try
            {
                if (ConnectQDK(QdGf))
                {
                    List<CostItem2> lstbzb = new List<CostItem2>();
                    string strsql = "SELECT 0 as QdID,Qdbh as Bh,Xmmc as Mc,Xmmc as Zhmc,Dw as Dw,Csfybj as Code,qdjsgz as QdJsgz,gznr as QdGznr,xmtz as Qdtz  FROM jd_qingdanxm Where cs = " + IsCs + " Order By xh asc";
                    lstbzb = EntityHelper.DatabTableToList<CostItem2>(dbhelper_QDK.ExecuteDataTable(strsql));
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("DelQdtz，原因：" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// 查询配比材料
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="debh"></param>
        /// <returns></returns>
        public List<ResourceDetail> GetDePb(string DekID, string debh, bool isRemovehnt = true)
        {
            // Lists mixes used by a quota from two sources: mix rows linked directly (chaifenstyle
            // 1), and material rows whose code also exists as a mix code. With isRemovehnt, codes
            // containing HNT or SJ in any case are left out of both.
            try
            {
                if (ConnectDEK(DekID))
                {
                    if (isRemovehnt)
                    {
                        List<ResourceDetail> list = new List<ResourceDetail>();
                        string strsql = "select '" + EscapeSql(DekID) + "' as DekID, bb.pbbh as Bm,bb.pbmc as Mc,bb.dw as Dw,aa.Mchbz as Hntqd from JD_GuJiaCL aa inner join JD_PeiBi bb on aa.rcjid=bb.rcjid where UPPER(aa.debh)='" + EscapeSql(debh.ToUpper()) + "' and aa.chaifenstyle=1 and not (UPPER(bb.pbbh) like '%HNT%' or UPPER(bb.pbbh) like '%SJ%')";
                        list = EntityHelper.DatabTableToList<ResourceDetail>(dbhelper_DEK.ExecuteDataTable(strsql));
                        foreach (ResourceDetail tmp in list)
                        {
                            // When a row carries a non-empty ConcreteGrade, that text replaces its
                            // Name and the grade is cleared, so the display name comes from the
                            // quota's own link row.
                            if (!string.IsNullOrEmpty(tmp.ConcreteGrade))
                            {
                                tmp.Name = tmp.ConcreteGrade;
                                tmp.ConcreteGrade = "";
                            }
                        }
                        strsql = " select '" + EscapeSql(DekID) + "' as DekID, dd.pbbh as Bm,dd.pbmc as Mc,dd.dw as Dw from (select bb.clbh from JD_GuJiaCL aa inner join JD_cailiaok bb on aa.rcjid=bb.rcjid where UPPER(aa.debh)='" + EscapeSql(debh.ToUpper()) + "' and not (UPPER(bb.clbh) like '%HNT%' or UPPER(bb.clbh) like '%SJ%' )) cc inner join jd_peibi dd on cc.clbh=dd.pbbh";
                        list.AddRange(EntityHelper.DatabTableToList<ResourceDetail>(dbhelper_DEK.ExecuteDataTable(strsql)));
                        return list.ToList();
                    }
                    else
                    {

                        List<ResourceDetail> list = new List<ResourceDetail>();
                        string strsql = "select '" + EscapeSql(DekID) + "' as DekID, bb.pbbh as Bm,bb.pbmc as Mc,bb.dw as Dw,aa.Mchbz as Hntqd from JD_GuJiaCL aa inner join JD_PeiBi bb on aa.rcjid=bb.rcjid where UPPER(aa.debh)='" + EscapeSql(debh.ToUpper()) + "' and aa.chaifenstyle=1";
                        list = EntityHelper.DatabTableToList<ResourceDetail>(dbhelper_DEK.ExecuteDataTable(strsql));
                        foreach (ResourceDetail tmp in list)
                        {
                            if (!string.IsNullOrEmpty(tmp.ConcreteGrade))
                            {
                                tmp.Name = tmp.ConcreteGrade;
                                tmp.ConcreteGrade = "";
                            }
                        }
                        strsql = " select '" + EscapeSql(DekID) + "' as DekID, dd.pbbh as Bm,dd.pbmc as Mc,dd.dw as Dw from (select bb.clbh from JD_GuJiaCL aa inner join JD_cailiaok bb on aa.rcjid=bb.rcjid where UPPER(aa.debh)='" + EscapeSql(debh.ToUpper()) + "') cc inner join jd_peibi dd on cc.clbh=dd.pbbh";
                        list.AddRange(EntityHelper.DatabTableToList<ResourceDetail>(dbhelper_DEK.ExecuteDataTable(strsql)));
                        return list.ToList();
                    }
                }
                else
                {
                    return new List<ResourceDetail>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDePb，原因：" + ex.Message);
                return new List<ResourceDetail>();
            }
        }

        /// <summary>
        /// 查询定额 主材或设备
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="debh"></param>
        /// <returns></returns>
        public List<QuotaMain> GetDeZhuCai(string DekID, string debh)
        {
            // Returns material rows of the quota whose subcategory is 1, 2 or 3, with chaifenstyle
            // read into PbLb; the quota number is matched case-insensitively.
            try
            {
                if (ConnectDEK(DekID))
                {
                    List<QuotaMain> derc = new List<QuotaMain>();
                    string strsql = "select  '" + EscapeSql(DekID) + "' as DekID,aa.debh as DeBh,bb.clbh as Bh,bb.clmc as Mc,bb.jldw as Dw,bb.YSJG as Dj,aa.sl as Sl,2 as RcjLb,aa.RcjLbMx as RcjLbMx,chaifenstyle as PbLb,IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2 from jd_gujiacl aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid  where UPPER(aa.debh)='" + EscapeSql(debh.ToUpper()) + "' and (aa.rcjlbmx=1 or aa.rcjlbmx=2 or aa.rcjlbmx=3) ";
                    derc = EntityHelper.DatabTableToList<QuotaMain>(dbhelper_DEK.ExecuteDataTable(strsql));
                    return derc;
                }
                else
                {
                    return new List<QuotaMain>();
                }
            }
            catch (Exception ex)
            {

                GlobalZaoJia.WriteLog("GetDeZhuCai，原因：" + ex.Message);
                return new List<QuotaMain>();
            }
        }
        /// <summary>
        /// 查询定额库文件的章费用
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strZjh">费用章节号</param>
        /// <returns></returns>
        public List<ZaoJia_De_AzZzFy> GetAzZzFy(string DekID, string strZjh, int intZmh)
        {
            // Selects rows whose range contains intZmh, from zmsx at the low end to zmxx at the
            // high end. For example intZmh 5 matches a row with zmsx 1 and zmxx 10; intZmh is an
            // int and is concatenated directly.
            try
            {
                if (ConnectDEK(DekID))
                {
                    List<ZaoJia_De_AzZzFy> dezc = new List<ZaoJia_De_AzZzFy>();
                    string strsql = "select '" + EscapeSql(DekID) + "' as DekID,fch as Zjh,Zmsx,Zmxx,Rgxs1,Rgxs2,Clxs1,Clxs2,Jxxs1,Jxxs2 from JD_ZhiZuoAZB  where fch='" + EscapeSql(strZjh) + "' and zmsx<="+intZmh+" and zmxx>="+intZmh+"" ?? "";
                    dezc = EntityHelper.DatabTableToList<ZaoJia_De_AzZzFy>(dbhelper_DEK.ExecuteDataTable(strsql));
                    return dezc;
                }
                else
                {
                    return new List<ZaoJia_De_AzZzFy>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeZc，原因：" + ex.Message);
                return new List<ZaoJia_De_AzZzFy>();
            }
        }

        /// <summary>
        /// 查询定额库文件的所有费用
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<PipelineInsulation> GetAllAzYouQiBw(string DekID)
        {
            // Whole pipe painting and insulation table, each row tagged with the requested DekID.
            try
            {
                if (ConnectDEK(DekID))
                {
                    List<PipelineInsulation> dezc = new List<PipelineInsulation>();
                    string strsql = "select '" + EscapeSql(DekID) + "' as DekID,BaoWenLx,NeedYouQi,GuanDaoDe,GuanDaoMc,Dw,ChuXiuDe,FirYouQiDe,SecYouQiDe,GongChengZj,GuanDaoWj from JD_YouQiBaoWen " ?? "";
                    dezc = EntityHelper.DatabTableToList<PipelineInsulation>(dbhelper_DEK.ExecuteDataTable(strsql));
                    return dezc;
                }
                else
                {
                    return new List<PipelineInsulation>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetAllAzYouQiBw，原因：" + ex.Message);
                return new List<PipelineInsulation>();
            }
        }
        /// <summary>
        /// 加载油漆用量表
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<PipelineDetail> GetAllAzYouQiMx(string DekID)
        {
            // Whole paint usage table, tagged with the requested DekID.
            try
            {
                if (ConnectDEK(DekID))
                {
                    List<PipelineDetail> dezc = new List<PipelineDetail>();
                    string strsql = "select '" + EscapeSql(DekID) + "' as DekID,YongChu,YqLx,YqBh1,YqBh2,Demc,Sl1,Sl2 from JD_YouQiMXB " ?? "";
                    dezc = EntityHelper.DatabTableToList<PipelineDetail>(dbhelper_DEK.ExecuteDataTable(strsql));
                    return dezc;
                }
                else
                {
                    return new List<PipelineDetail>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetAllAzYouQiMx，原因：" + ex.Message);
                return new List<PipelineDetail>();
            }
        }
        /// <summary>
        /// 加载安装包温表
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<ZaoJia_De_BaoWenMx> GetAllAzBaoWenMx(string DekID)
        {
            // Whole insulation usage table ordered by insulation type, tagged with the requested
            // DekID.
            try
            {
                if (ConnectDEK(DekID))
                {
                    List<ZaoJia_De_BaoWenMx> dezc = new List<ZaoJia_De_BaoWenMx>();
                    string strsql = "select '" + EscapeSql(DekID) + "' as DekID,ZhiJing,BaoWenLx,Debh,Demc,Dw,HouDu1,HouDu2,Sl from JD_BaoWenMXB order by baowenlx " ?? "";
                    dezc = EntityHelper.DatabTableToList<ZaoJia_De_BaoWenMx>(dbhelper_DEK.ExecuteDataTable(strsql));
                    return dezc;
                }
                else
                {
                    return new List<ZaoJia_De_BaoWenMx>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetAllAzBaoWenMx，原因：" + ex.Message);
                return new List<ZaoJia_De_BaoWenMx>();
            }
        }
        /// <summary>
        /// 修改定额库
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public bool SetSqlUpdate(string DekID, string strSql)
        {
            // Runs caller-supplied SQL on the quota library. An empty statement and a library that
            // cannot be opened both return true; only an exception from executing returns false,
            // and that exception is not logged.
            try
            {
                if (string.IsNullOrEmpty(strSql)) return true;
                if (ConnectDEK(DekID))
                {
                    dbhelper_DEK.ExecuteNonQuery(strSql);
                }
                else
                {

                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// 修改清单库
        /// </summary>
        /// <param name="strSql"></param>
        public void SetQdSqlExcute(string strQdGf, string strSql)
        {
            // Runs caller-supplied SQL on the bill library; there is no result, failures are only
            // logged, and an empty statement does nothing.
            try
            {
                if (string.IsNullOrEmpty(strSql)) return;
                if (ConnectQDK(strQdGf))
                {
                    dbhelper_QDK.ExecuteNonQuery(strSql);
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
        /// 直接在配比库中获取
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strRcjbh"></param>
        /// <returns></returns>
        public List<ResourceDetail> GetPbFromPbk(string DekID, string strRcjbh)
        {
            // Reads the mix itself without joining its breakdown rows, so unlike GetRcjFromRgClJx
            // a mix with no breakdown is still returned. Empty arguments return an empty list
            // before any connection attempt.
            List<ResourceDetail> lstrcjmx = new List<ResourceDetail>();
            if (string.IsNullOrEmpty(DekID) || string.IsNullOrEmpty(strRcjbh))
            {
                return lstrcjmx;
            }
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strsql = "select  aa.pbbh as Bm,aa.pbmc as Mc,aa.Dw as Dw,aa.pbdj as Dj,aa.bh as DjBh,2 as RcjLb,0 as RcjLbMx,1 as PbLb,aa.Hsdj,aa.Sjfl,aa.Csdj,aa.Hsdj2,aa.Sjfl2,aa.Csdj2,aa.Hsdj3,aa.Sjfl3,aa.Csdj3  from jd_peibi aa where aa.pbbh='" + EscapeSql(strRcjbh) + "'";
                    DataTable dt = dbhelper_DEK.ExecuteDataTable(strsql);
                    lstrcjmx = EntityHelper.DatabTableToList<ResourceDetail>(dt);
                    return lstrcjmx;
                }
            }
            catch (Exception ex)
            {

                GlobalZaoJia.WriteLog("GetPbFromPbk，原因：" + ex.Message);
            }
            return lstrcjmx;
        }
        /// <summary>
        /// 查询主要工作关联的附件
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strGjz"></param>
        /// <returns></returns>
        public List<QuotaTreeNode> GetDwgjFromRcj(string DekID, string strGjz)
        {
            // Finds quotas whose breakdown contains a material whose name includes strGjz, in
            // table id order. An empty strGjz returns nothing; % or _ inside it act as LIKE
            // wildcards.
            try
            {
                if (ConnectDEK(DekID))
                {
                    if (string.IsNullOrEmpty(strGjz))
                    {
                        return new List<QuotaTreeNode>();
                    }
                    string strsql = string.Format("SELECT '{0}' as DekID,Debh,Gclmc as Demc,Gclsjdj as DeDj,Dw,ysdelbh as Zjh,IsChaoGao,ZMLX FROM jd_danweigj where debh in  ( select distinct(aa.debh) as debh from jd_gujiacl aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid where bb.clmc like'%{1}%' ) order by id", EscapeSql(DekID), EscapeSql(strGjz));
                    return EntityHelper.DatabTableToList<QuotaTreeNode>(dbhelper_DEK.ExecuteDataTable(strsql));
                }
                else
                {
                    return new List<QuotaTreeNode>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDwgjs，原因：" + ex.Message);
                return new List<QuotaTreeNode>();
            }
        }

        /// <summary>
        /// 批量修改数据
        /// </summary>
        /// <param name="ListSql"></param>
        /// <returns></returns>
        public bool SetSqlExecute_Trans(string DekID, List<string> ListSql)
        {
            // Runs all statements in one SQLite transaction: either every statement commits, or
            // the transaction is rolled back and false is returned. An empty list, or a library
            // that cannot be opened, returns true without running anything.
            try
            {
                if (ListSql.Count == 0) return true;
                if (ConnectDEK(DekID))
                {
                    SQLiteTransaction sqliteTrans = dbhelper_DEK.connection_sqlite.BeginTransaction();
                    try
                    {

                        dbhelper_DEK.Execute_Trans_SQLite(ListSql, sqliteTrans);

                        sqliteTrans.Commit();


                    }
                    catch (Exception ex)
                    {
                        GlobalZaoJia.WriteLog("sQLiteTransaction.Rollback，原因：" + ex.Message);
                        sqliteTrans.Rollback();
                        return false;
                    }

                }
                else
                {

                }
                return true;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("SetSqlUpdate，原因：" + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// 查询定额的章节
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strDebh"></param>
        /// <returns></returns>
        public string GetDeZj(string DekID, string strDebh)
        {
            // Looks the quota up in the cached list by exact, case-sensitive number, then finds
            // the tree row whose Zjh equals its MainCode and returns that row's ZjMc. It returns
            // "" when either lookup misses. There is no catch here, so an exception while
            // searching reaches the caller.
            if (string.IsNullOrEmpty(DekID)) return "";
            string zjmc = string.Empty;
            if (ConnectDEK(DekID))
            {
                var firstde = list_De_Dwgj.FirstOrDefault(h => h.Debh == strDebh);
                if (firstde != null)
                {
                    var de_detree = list_De_Detree.FirstOrDefault(h => h.Zjh == firstde.MainCode);
                    if (de_detree != null)
                    {
                        return de_detree.ZjMc;
                    }
                }
            }
            return zjmc;
        }


        /// <summary>
        /// 查询sql来获取数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strSql">查询定额来源条件</param>
        /// <returns></returns>
        public List<T> GetDataFromSql<T>(string DekID, string strSql) where T : class,new()
        {
            // Runs the given SQL exactly as passed, without any escaping, and maps the rows to T
            // by column name.
            try
            {
                if (ConnectDEK(DekID))
                {
                    return EntityHelper.DatabTableToList<T>(dbhelper_DEK.ExecuteDataTable(strSql));
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDataFromSql，原因：" + ex.Message);
                return new List<T>();
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes so a value can sit inside a quoted SQL literal: "a'b" becomes
            // "a''b". Null is passed through, and string concatenation then treats it as empty, so
            // the condition compares with ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
