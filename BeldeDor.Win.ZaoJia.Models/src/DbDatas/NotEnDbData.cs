#if WPF
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#endif
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Data.SQLite;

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
    /// 非Ent系统接口新建数据工作类
    /// </summary>
    public class NotEnDbData : IDekData
    {
        /// <summary>
        /// 定额库接口声明
        /// </summary>
        private DBHelper dbhelper_DEK;

        /// <summary>
        /// 清单库接口声明
        /// </summary>
        private DBHelper dbhelper_QDK;

        /// <summary>
        /// 构件库接口声明
        /// </summary>
        private DBHelper dbhelper_GJK;

        /// <summary>
        /// 打开了的定额库标识
        /// </summary>
        private string m_StrDekID;

        /// <summary>
        /// 打开了的清单库名称
        /// </summary>
        private string m_StrQdgf;

        #region 定义定额打开数据列表

        #region 定额库连接参数

        /// <summary>
        /// 打开了的构件库标识
        /// </summary>
        private string m_StrGjk;

        /// <summary>
        /// 定额单位构价
        /// </summary>
        private List<ZaoJia_De_Dwgj> list_De_Dwgj;

        /// <summary>
        /// 人材机明细表
        /// </summary>
        private List<ZaoJia_De_RcjMx> list_De_RcjMx;

        /// <summary>
        /// 人材机树形结构
        /// </summary>
        private List<ZaoJia_De_Detree> list_De_Detree;

        /// <summary>
        /// 所有已打开过的定额库集合
        /// </summary>
        private Dictionary<string, DekInfo> DicDekInfo;

        #endregion

        #endregion
        /// <summary>
        /// 获取人材机明细后的回调
        /// </summary>
        Action<List<ZaoJia_De_RcjMx>> dx;

        Action<List<object>> dy;

        /// <summary>
        /// 获取人材机明细后的回调
        /// </summary>
        public Action<List<ZaoJia_De_RcjMx>> AfterRcjMx
        {
            get { return dx; }
            set { dx = value; }
        }

        public Action<List<object>> demo
        {
            get { return dy; }
            set { dy = value; }
        }

        /// <summary>
        /// 打开非ent定额
        /// </summary>
        public NotEnDbData()
        {
            m_StrDekID = string.Empty;
            m_StrQdgf = string.Empty;
            m_StrGjk = string.Empty;
            try
            {
                dbhelper_DEK = new DBHelper("", DBHelper.ProviderType.SQLite);
                dbhelper_QDK = new DBHelper("", DBHelper.ProviderType.SQLite);
                dbhelper_GJK = new DBHelper("", DBHelper.ProviderType.SQLite);
                this.DicDekInfo = new Dictionary<string, DekInfo>();
            }
            catch (Exception ex)
            {
                MessageBox.Show("由于“" + ex + "”原因，导致打开定额库出错", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalZaoJia.WriteLog("NotEnDbData出错，原因：" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// 转义拼入Sql语句的文本
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Doubles single quotes so a value spliced between quotes stays one SQL literal, for
            // example O'Brien becomes O''Brien. A null value passes through as null, and
            // concatenation then turns it into empty text between the quotes.
            return value == null ? null : value.Replace("'", "''");
        }

        #region interface IdekData
        /// <summary>
        /// 获取单位工价
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Debh"></param>
        /// <returns></returns>
        public List<ZaoJia_De_Dwgj> DwgjFromDebh(string DekID, string Debh, bool isFind = false)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    //是否查找zmlx,查找用到的地方是：工程计算明细/查找
                    if (isFind)
                    {
                        //在list_De_Dwgj里查找是否有该Debh,有则按其章节号取单位工价
                        var findh = list_De_Dwgj.FirstOrDefault(h => h.Debh.ToUpper() == Debh.ToUpper());
                        if (findh != null)
                        {
                            return GetDwgjs(DekID, findh.Zjh);
                        }
                        else
                        {
                            return new List<ZaoJia_De_Dwgj>();
                        }
                    }
                    else
                    {
                        // Only the argument is uppercased. The column is compared as stored, so a
                        // lower-case code in the file will not match.
                        string strSql = "SELECT  '" + SqlText(DekID) + "' as DekID,Debh,Gclmc as Demc,Gclsjdj as DeDj,Dw,ysdelbh as Zjh,BzBh,IsChaoGao,ZMLX,Glde,Zhxs,[work] as Gznr,Thmc FROM jd_danweigj where Debh = '" + SqlText(Debh.ToUpper()) + "'";
                        return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_Dwgj>();
                    }
                }
                else
                {
                    return new List<ZaoJia_De_Dwgj>();
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("DwgjFromDebh，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_Dwgj>();
            }

        }
        /// <summary>
        /// 定额库里查找部分大型机械
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="jxbh"></param>
        /// <returns></returns>
        public List<ZaoJia_De_Dxjx> FindDxjx(string DekID, string jxbh)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = "select '" + SqlText(DekID) + "' as DekID,Jxbh,DyJx,Jxmc,Dw,Tbdj from JD_DaXingJX where Dyjx like '%" + SqlText(jxbh) + "%'";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_Dxjx>();
                }
                else
                {
                    return new List<ZaoJia_De_Dxjx>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("FindDxjx，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_Dxjx>();
            }

        }
        /// <summary>
        /// 获取所有单位工价
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<ZaoJia_De_Dwgj> GetAllDwgj(string DekID)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    // Returns a copy, so callers can change the list without touching the cache.
                    return new List<ZaoJia_De_Dwgj>(list_De_Dwgj);
                }
                else
                {
                    return new List<ZaoJia_De_Dwgj>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("DwgjFromDeid，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_Dwgj>();
            }

        }
        /// <summary>
        /// 获取定额所在章节号
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="debh"></param>
        /// <returns></returns>
        public string GetDeZyhFromDek(string DekID, string debh)
        {
            var findh = string.Empty;
            try
            {
                if (ConnectDEK(DekID))
                {
                    //在list_De_Dwgj里查找是否有该Debh,有则取其章节号
                    var tmp = list_De_Dwgj.FirstOrDefault(h => h.DekID == DekID && String.Equals(h.Debh, debh, StringComparison.CurrentCultureIgnoreCase));
                    if (tmp != null)
                    {
                        findh = tmp.Zjh;
                    }

                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("DwgjFromDeid，原因：" + ex.Message.ToString());

            }
            return findh;
        }
        /// <summary>
        /// 获取备注
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strBzbh">以分号分隔的备注编号</param>
        /// <returns></returns>
        public List<ZaoJia_De_Bz> GetBz(string DekID, string strBzbh)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    // Only the empty string returns early. A null code list produces IN('').
                    if (strBzbh == "")
                    {
                        return new List<ZaoJia_De_Bz>();
                    }
                    // The value is escaped before the separators are replaced, so the quotes added
                    // here are not doubled. For example "B1;B2" becomes 'B1','B2' for the IN list.
                    var strBzbhIn = "'" + SqlText(strBzbh).Replace(";", "','") + "'";
                    var strSql = "select '" + SqlText(DekID) + "' as DekID,bzbh as BzBh,sm as BzSm,ThMc from jd_beizhuzk where bzbh in(" + strBzbhIn + ")";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_Bz>();
                }
                else
                {
                    return new List<ZaoJia_De_Bz>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetBz，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_Bz>();
            }
        }
        /// <summary>
        /// 获取备注附表
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strBzbh"></param>
        /// <returns></returns>
        public List<ZaoJia_De_Bzf> GetBzf(string DekID, string strBzbh)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = "select '" + SqlText(DekID) + "' as DekID, Bzbh,Bh,Dw,Mc,Lb,Sl,XBh,Flag from JD_BeiZhuFK where bzbh='" + SqlText(strBzbh) + "'";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_Bzf>();
                }
                else
                {
                    return new List<ZaoJia_De_Bzf>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetBzf，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_Bzf>();
            }
        }
        /// <summary>
        /// 获取配比分类树
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjTree> GetDeRcjTreePB(string DekID)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = "select pblbh as FlBh,flmc as Mc,Fbcch  from jd_peibiflb order by xh";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_RcjTree>();
                }
                else
                {
                    return new List<ZaoJia_De_RcjTree>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeRcjTreePB，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_RcjTree>();
            }
        }
        /// <summary>
        /// 获取材料分类树
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjTree> GetDeRcjTreeCL(string DekID)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = "select cllbh as FlBh,flmc as Mc,Fbcch  from jd_cailiaoflb order by xh";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_RcjTree>();
                }
                else
                {
                    return new List<ZaoJia_De_RcjTree>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeRcjTreeCL，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_RcjTree>();
            }
        }
        /// <summary>
        /// 获取机械分类树
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjTree> GetDeRcjTreeJX(string DekID)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = "select jxlbh as FlBh,flmc as Mc,Fbcch  from jd_jixieflb order by xh";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_RcjTree>();
                }
                else
                {
                    return new List<ZaoJia_De_RcjTree>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeRcjTreeJX，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_RcjTree>();
            }
        }
        /// <summary>
        /// 获取定额树
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<ZaoJia_De_Detree> GetDeTree(string DekID)
        {
            try
            {
                // Locks the connect-and-copy step so the cached tree is not switched to another
                // library halfway through the copy.
                lock (this)
                {
                    if (ConnectDEK(DekID))
                    {
                        // Returns a copy of the cached tree.
                        return new List<ZaoJia_De_Detree>(list_De_Detree);
                    }
                    return new List<ZaoJia_De_Detree>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeTree，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_Detree>();
            }
        }
        /// <summary>
        /// 根据章节号获取单位工价
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Zjh"></param>
        /// <returns></returns>
        public List<ZaoJia_De_Dwgj> GetDwgjs(string DekID, string Zjh)
        {
            try
            {
                if (ConnectDEK(DekID))
                {

                    // A null or empty chapter returns a copy of every cached unit cost.
                    if (string.IsNullOrEmpty(Zjh))
                    {
                        return list_De_Dwgj.ToList();
                    }
                    //根据Zjh从list_De_Dwgj里查出所有单位工价
                    return list_De_Dwgj.Where(h => h.Zjh == Zjh).ToList();
                }
                else
                {
                    return new List<ZaoJia_De_Dwgj>();
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDwgjs，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_Dwgj>();
            }

        }
        /// <summary>
        /// 获取换算关系
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strDebh"></param>
        /// <returns></returns>
        public List<ConversionRatio> GetHhl(string DekID, string strDebh)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = "select Debh,Bl,BlClBh from JD_HanHuiJS where UPPER(Debh) ='" + SqlText(strDebh.ToUpper()) + "'";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ConversionRatio>();
                }
                else
                {
                    return new List<ConversionRatio>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetHhl，原因：" + ex.Message.ToString());
                return new List<ConversionRatio>();
            }

        }
        /// <summary>
        /// 获取安装费用集锦
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="fymc"></param>
        /// <returns></returns>
        public List<ZaoJia_De_AzFyjs> GetLstAzfy(string DekID, string fymc)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = "select  '" + SqlText(DekID) + "' as DekID,id as Fyid,费用名称 as FyMc,ZhangJie,fch as Zjh,zmfw1 as fw1,zmfw2 as fw2,Jsjs,Jsxs,Rgxs,Clxs,Jxxs,ShuoMing from jd_AnZhuangFy where FyMc ='" + SqlText(fymc) + "'";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_AzFyjs>();
                }
                else
                {
                    return new List<ZaoJia_De_AzFyjs>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("FindDxjx，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_AzFyjs>();
            }

        }
        /// <summary>
        /// 获取安装项目其他主材表
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="debh"></param>
        /// <returns></returns>
        public List<PriceEntry> GetLstAzQTZC(string DekID, string Debh)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = "select  '" + SqlText(DekID) + "' as DekID,clmc as Mc,dw as Dw,shxs as Dj from JD_QiTaZCB where UPPER(Debh)  ='" + SqlText(Debh.ToUpper()) + "' and isdew=1";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<PriceEntry>();
                }
                else
                {
                    return new List<PriceEntry>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("FindAzQTZC，原因：" + ex.Message.ToString());
                return new List<PriceEntry>();
            }

        }
        /// <summary>
        /// 获取模板工料机表
        /// </summary>
        /// <param name="Debh"></param>
        /// <returns></returns>
        public List<ZaoJia_GC_Mbgj> GetMbGj(string DekID, string Debh_hnt, int Lx, bool bolDebh = false)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = string.Empty;
                    if (bolDebh)
                    {
                        strSql = "select '" + SqlText(DekID) + "' as DekID, Debh,Demc,Dw,dj,sl,Debh_hnt,mbgjlx as Lx,Bz,IsSys,IsChoose from jd_mobangjb where  UPPER(Debh) ='" + SqlText(Debh_hnt.ToUpper()) + "' order by Sjxh";
                    }
                    else
                    {
                        strSql = "select '" + SqlText(DekID) + "' as DekID, Debh,Demc,Dw,dj,sl,Debh_hnt,mbgjlx as Lx,Bz,IsSys,IsChoose from jd_mobangjb where  UPPER(Debh_hnt) ='" + SqlText(Debh_hnt.ToUpper()) + "' and Lx=" + Lx + " order by Sjxh";
                    }

                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_GC_Mbgj>();
                }
                else
                {
                    return new List<ZaoJia_GC_Mbgj>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetMbGj，原因：" + ex.Message.ToString());
                return new List<ZaoJia_GC_Mbgj>();
            }

        }
        /// <summary>
        /// 获取模板工料机表
        /// </summary>
        /// <param name="Debh"></param>
        /// <returns></returns>
        public List<ZaoJia_GC_Mbgj> GetMbGjbyLx(string DekID, int Lx)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = string.Empty;
                    strSql = "select '" + SqlText(DekID) + "' as DekID, Debh,Demc,Dw,dj,sl,Debh_hnt,mbgjlx as Lx,Bz,IsSys,IsChoose from jd_mobangjb where  Lx=" + Lx + " order by Sjxh";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_GC_Mbgj>();
                }
                else
                {
                    return new List<ZaoJia_GC_Mbgj>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetMbGj，原因：" + ex.Message.ToString());
                return new List<ZaoJia_GC_Mbgj>();
            }

        }
        /// <summary>
        /// 获取甲料替换表
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Bm"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> GetMyCl_MemoryClMc(string Bh, string DekID = "")
        {
            try
            {
                var strSql = "";
                if (ConnectDEK(DekID))
                {
                    // The text "所有材料" is a keyword that returns the whole replacement table
                    // ordered by code. Any other value is treated as a single material code.
                    if (Bh == "所有材料")
                    {
                        strSql = "select clbh as Bm,clmc as Mc,Dw,Dj from JD_DiaoHuanCLK order by clbh";
                    }
                    else
                    {
                        strSql = "select clbh as Bm,clmc as Mc,Dw,Dj from JD_DiaoHuanCLK where clbh='" + SqlText(Bh) + "'";
                    }
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_RcjMx>();
                }
                else
                {
                    return new List<ZaoJia_De_RcjMx>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetMyCl_MemoryClMc，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_RcjMx>();
            }
        }
        /// <summary>
        /// 新增甲料替换材料，已存在时返回该材料
        /// </summary>
        /// <returns></returns>
        public ZaoJia_De_RcjMx InsertMyCl_MemoryClMc(string MyClBm, string MyClMc, string MyClGg, string MyClDw, decimal MyClDj, string DekID = "", string DeID = "")
        {
            try
            {
                ZaoJia_De_RcjMx myCl = null;
                if (ConnectDEK(DekID))
                {
                    var strSql = "select count(*) from JD_DiaoHuanCLK where clbh='" + SqlText(MyClBm) + "' and clmc='" + SqlText(MyClMc) + "'";
                    // Inserts the material when no row has this code and name, and returns null in
                    // that case. When the material already exists, its stored code, name and price
                    // are returned instead.
                    if (dbhelper_DEK.ExecuteToInt(strSql) == 0)
                    {
                        if (ConnectDEK(DekID))
                        {
                            strSql = "insert into JD_DiaoHuanCLK (clbh,clmc,dw,dj) values('" + SqlText(MyClBm) + "','" + SqlText(MyClMc) + "','" + SqlText(MyClDw) + "'," + MyClDj + ")";
                        }
                        dbhelper_DEK.ExecuteNonQuery(strSql);
                        return null;
                    }
                    strSql = "select clbh as Bm,clmc as Mc,Dj from JD_DiaoHuanCLK where clbh='" + SqlText(MyClBm) + "' and clmc='" + SqlText(MyClMc) + "'";
                    myCl = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_RcjMx>().FirstOrDefault();
                }
                else
                {
                    return null;
                }
                return myCl;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("InsertMyCl_MemoryClMc，原因：" + ex.Message.ToString());
                return null;
            }
        }
        /// <summary>
        /// 修改定额名称
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Debh"></param>
        /// <param name="Demcxz"></param>
        public void UpdateMyDeMc(string DekID, string Debh, string Demcxz)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    // Stores the edited name in mcxz and leaves the standard name untouched.
                    // SelectDemc reads it back.
                    var strSql = "update jd_danweigj set mcxz='" + SqlText(Demcxz) + "' where Debh='" + SqlText(Debh.ToUpper()) + "'";
                    dbhelper_DEK.ExecuteNonQuery(strSql);
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("UpdateMyDeMc，原因：" + ex.Message.ToString());
            }
        }

        #region 清单部分

        /// <summary>
        /// 获取清单分部
        /// </summary>
        /// <param name="strQdGf"></param>
        /// <param name="Iscs"></param>
        /// <param name="qdbh"></param>
        /// <returns></returns>
        public List<ZaoJia_Qd_Qdxm> GetQdArea(string strQdGf, int Iscs, string qdbh)
        {
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    var strSql = string.Empty;
                    // A value of 0 or 1 filters on the cs column. Any other value ignores cs and
                    // returns every item with that code.
                    if (Iscs == 0 || Iscs == 1)
                    {
                        strSql = "SELECT Qdbh,Xmmc,Dw,Fbcch,'" + SqlText(strQdGf) + "' as QdGf,qdjsgz as Jsgz FROM jd_qingdanxm Where  cs = " + Iscs + " and qdbh = '" + SqlText(qdbh) + "' order by xh";
                    }
                    else
                    {
                        strSql = "SELECT Qdbh,Xmmc,Dw,Fbcch,'" + SqlText(strQdGf) + "' as QdGf,qdjsgz as Jsgz FROM jd_qingdanxm Where qdbh = '" + SqlText(qdbh) + "' order by xh";
                    }
                    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_Qd_Qdxm>();
                }
                else
                {
                    return new List<ZaoJia_Qd_Qdxm>();
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdArea，原因：" + ex.Message.ToString());
                return new List<ZaoJia_Qd_Qdxm>();
            }

        }
        /// <summary>
        /// 获取指定Zm范围的清单
        /// </summary>
        /// <param name="Qdgf"></param>
        /// <param name="DekID"></param>
        /// <param name="strDebh"></param>
        /// <returns></returns>
        public List<ZaoJia_GC_Zhys> GetCsQdByZmFancha(string Qdgf, string DekID, string strDebh, string strQdQZ)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    //根据定额匹查出清单编码
                    string strSqlQdbh = "select distinct qdbh from JD_QingDanGL where debh='" + SqlText(strDebh) + "' and substr(qdbh,1,6)='" + SqlText(strQdQZ) + "'";
                    DataTable dtQdbh = dbhelper_DEK.ExecuteDataTable(strSqlQdbh);
                    if (dtQdbh.Rows.Count != 0)
                    {
                        var strQdbh = "";
                        foreach (DataRow h in dtQdbh.Rows)
                        {
                            // Builds a chain of OR conditions, one for each distinct bill code
                            // found.
                            strQdbh = strQdbh + " or qdbh='" + SqlText(Convert.ToString(h["qdbh"])) + "'";
                        }

                        //根据清单编码查出清单
                        if (ConnectQDK(Qdgf))
                        {
                            if (strQdbh != "")
                            {
                                // Drops the leading " or" (three characters), so " or qdbh='A' or
                                // qdbh='B'" becomes " qdbh='A' or qdbh='B'".
                                strQdbh = strQdbh.Right(strQdbh.Length - 3);
                                string strSql = string.Empty;
                                strSql = "SELECT Qdbh as Bh,Xmmc as Mc,Dw,'' as Qdtz,'' as QdGznr FROM jd_qingdanxm Where " + strQdbh + "  order by xh";
                                return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_GC_Zhys>();
                            }
                            else
                            {
                                return new List<ZaoJia_GC_Zhys>();
                            }
                        }
                        else
                        {
                            return new List<ZaoJia_GC_Zhys>();
                        }
                    }
                    else
                    {
                        return new List<ZaoJia_GC_Zhys>();
                    }
                }
                else
                {
                    return new List<ZaoJia_GC_Zhys>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdByZmFancha，原因：" + ex.Message.ToString());
                return new List<ZaoJia_GC_Zhys>();
            }
        }
        /// <summary>
        /// 获取清单
        /// </summary>
        /// <param name="Qdgf"></param>
        /// <param name="DekID"></param>
        /// <param name="strDebh"></param>
        /// <returns></returns>
        public List<ZaoJia_GC_Zhys> GetQdByZmFancha(string Qdgf, string DekID, string strDebh)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    //根据定额匹查出清单编码
                    string strSqlQdbh = "select distinct qdbh from JD_QingDanGL where UPPER(Debh)='" + SqlText(strDebh.ToUpper()) + "'";
                    DataTable dtQdbh = dbhelper_DEK.ExecuteDataTable(strSqlQdbh);
                    if (dtQdbh.Rows.Count != 0)
                    {
                        var strQdbh = "";
                        foreach (DataRow h in dtQdbh.Rows)
                        {
                            strQdbh = strQdbh + " or qdbh='" + SqlText(Convert.ToString(h["qdbh"])) + "'";
                        }

                        //根据清单编码查出清单
                        if (ConnectQDK(Qdgf))
                        {
                            if (strQdbh != "")
                            {
                                strQdbh = strQdbh.Right(strQdbh.Length - 3);
                                string strSql = string.Empty;
                                strSql = "SELECT Qdbh as Bh,Xmmc as Mc,Dw,'' as Qdtz,'' as QdGznr FROM jd_qingdanxm Where " + strQdbh + "  order by xh";
                                return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_GC_Zhys>();
                            }
                            else
                            {
                                return new List<ZaoJia_GC_Zhys>();
                            }
                        }
                        else
                        {
                            return new List<ZaoJia_GC_Zhys>();
                        }
                    }
                    else
                    {
                        return new List<ZaoJia_GC_Zhys>();
                    }
                }
                else
                {
                    return new List<ZaoJia_GC_Zhys>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdByZmFancha，原因：" + ex.Message.ToString());
                return new List<ZaoJia_GC_Zhys>();
            }
        }
        /// <summary>
        /// 获取工作内容
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strQdGf"></param>
        /// <param name="StrQdbm"></param>
        /// <param name="Iscs"></param>
        /// <param name="Isbz"></param>
        /// <returns></returns>
        public List<T> GetQdGznr<T>(string strQdGf, string StrQdbm, int Iscs, bool Isbz = false) where T : class, new()
        {
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    var strSql = "";
                    if (Isbz)
                    {
                        strSql = "SELECT Gznr FROM JD_QingDanGznr_bz Where Qdbm='" + SqlText(StrQdbm) + "'";
                    }
                    else
                    {
                        strSql = "SELECT Gznr FROM JD_QingDanGznr Where Qdbm='" + SqlText(StrQdbm) + "'";
                    }
                    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<T>();
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdGznr，原因：" + ex.Message.ToString());
                return new List<T>();
            }
        }
        /// <summary>
        /// 获取清单说明
        /// </summary>
        /// <param name="strQdgf">清单编号</param>
        /// <param name="Bm">清单编码</param>
        /// <returns></returns>
        public List<QdSm> GetQdsm(string strQdgf, string Bm)
        {
            try
            {

                if (ConnectQDK(strQdgf))
                {
                    var strSql = "SELECT '" + SqlText(Bm) + "' as Bm , fz as Sm FROM JD_QingDanXM Where Qdbh='" + SqlText(Bm) + "'";
                    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<QdSm>();
                }
                else
                {
                    return new List<QdSm>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdsm，原因：" + ex.Message.ToString());
                return new List<QdSm>();
            }
        }
        /// <summary>
        /// 获取工程树
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strQdGf"></param>
        /// <param name="IsCs"></param>
        /// <param name="IsCs">是否是措施、 0分部 1措施  2 全部</param>
        /// <returns></returns>
        public List<T> GetQdTree<T>(string strQdGf, int IsCs) where T : class, new()
        {
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    var strSql = string.Empty;
                    // A value of 2 returns non-measure items (cs = 0) above level 5. Any other
                    // value filters cs by the value given.
                    if (IsCs == 2)
                    {
                        strSql = "SELECT 0 as QdID,Qdbh,Xmmc,Dw,Fbcch,'' as QdGf,qdjsgz as Jsgz,cs as Iscs,0 as QfID FROM jd_qingdanxm Where cs = 0 and fbcch<5 Order By xh asc";
                        return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<T>();
                    }
                    else
                    {
                        strSql = "SELECT 0 as QdID,Qdbh,Xmmc,Dw,Fbcch,'' as QdGf,qdjsgz as Jsgz,cs as Iscs,0 as QfID FROM jd_qingdanxm Where cs = " + IsCs + " Order By xh asc";
                        return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<T>();
                    }
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdTree，原因：" + ex.Message.ToString());
                return new List<T>();
            }
        }
        /// <summary>
        /// 获取工程明细树
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strQdGf"></param>
        /// <param name="IsCs"></param>
        /// <returns></returns>
        public List<T> GetQdTreeDetail<T>(string strQdGf, string strQdbh) where T : class, new()
        {
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    // Returns only level-5 items whose code starts with strQdbh.
                    var strSql = "SELECT 0 as QdID,Qdbh,Xmmc,Dw,Fbcch,'' as QdGf,qdjsgz as Jsgz,cs as Iscs,0 as QfID FROM jd_qingdanxm Where qdbh like'" + SqlText(strQdbh) + "%' and fbcch=5  Order By xh asc";
                    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<T>();
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdTree，原因：" + ex.Message.ToString());
                return new List<T>();
            }
        }
        /// <summary>
        /// 获取工程树(所有)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strQdGf"></param>
        /// <param name="IsCs"></param>
        /// <returns></returns>
        public List<T> GetAllQdTree<T>(string strQdGf) where T : class, new()
        {
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    var strSql = "SELECT 0 as QdID,Qdbh,Xmmc,Dw,Fbcch,'' as QdGf,qdjsgz as Jsgz,cs as Iscs,0 as QfID FROM jd_qingdanxm Order By qdbh";
                    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<T>();
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdTree，原因：" + ex.Message.ToString());
                return new List<T>();
            }
        }
        /// <summary>
        /// 获取清单的项目特征
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strQdGf"></param>
        /// <param name="StrQdbm"></param>
        /// <param name="Iscs"></param>
        /// <param name="Isbz"></param>
        /// <returns></returns>
        public List<T> GetQdXmtz<T>(string strQdGf, string StrQdbm, int Iscs, bool Isbz = false) where T : class, new()
        {
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    var strSql = string.Empty;
                    if (Isbz)
                    {
                        strSql = "SELECT Qdtz as Xmtz,IsShow,IsHuan FROM JD_QingDanTz_bz Where Qdbm='" + SqlText(StrQdbm) + "'";
                    }
                    else
                    {
                        strSql = "SELECT Qdtz as Xmtz,IsShow,IsHuan FROM JD_QingDanTz Where Qdbm='" + SqlText(StrQdbm) + "'";
                    }
                    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<T>();
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdXmtz，原因：" + ex.Message.ToString());
                return new List<T>();
            }
        }
        /// <summary>
        /// 获取清单特征 by the bill's QdID
        /// </summary>
        public List<T> GetQdXmtz<T>(string strQdGf, int intQdid, int Iscs, bool Isbz = false) where T : class, new()
        {
            try
            {
                if (!ConnectQDK(strQdGf)) return new List<T>();
                var strSql = "SELECT Qdtz as Xmtz,IsShow,IsHuan FROM " + (Isbz ? "JD_QingDanTz_bz" : "JD_QingDanTz") + " Where QdID=@QdID";
                return dbhelper_QDK.ExecuteDataTable(strSql, new SQLiteParameter("@QdID", intQdid)).DatabTableToList<T>();
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdXmtz，原因：" + ex.Message.ToString());
                return new List<T>();
            }
        }
        /// <summary>
        /// 获取清单工作内容 by the bill's QdID within its bill standard
        /// </summary>
        public List<T> GetQdGznr<T>(string strQdGf, int intQdid, int Iscs, bool Isbz = false) where T : class, new()
        {
            try
            {
                if (!ConnectQDK(strQdGf)) return new List<T>();
                var strSql = "SELECT Gznr FROM " + (Isbz ? "JD_QingDanGznr_bz" : "JD_QingDanGznr") + " Where QdID=@QdID and qdgf=@qdgf";
                return dbhelper_QDK.ExecuteDataTable(strSql, new SQLiteParameter("@QdID", intQdid), new SQLiteParameter("@qdgf", strQdGf)).DatabTableToList<T>();
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetQdGznr，原因：" + ex.Message.ToString());
                return new List<T>();
            }
        }
        /// <summary>
        /// 获取清单工作内容
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Qdbh"></param>
        /// <returns></returns>
        public void GetQdzy(string DekID, string Qdbh, out List<ZaoJia_Qd_Qdzy> lstZy, out List<ZaoJia_De_Dwgj> lstZyDwgj)
        {
            try
            {
                // Both out lists are assigned before any early return or exception, as C#
                // requires.
                lstZy = new List<ZaoJia_Qd_Qdzy>();
                lstZyDwgj = new List<ZaoJia_De_Dwgj>();
                if (ConnectDEK(DekID))
                {
                    // A bill code shorter than nine characters returns both lists empty.
                    if (Qdbh.Length < 9)
                    {
                        return;
                    }
                    if (Qdbh.Length == 9)
                    {
                        //do nothing
                    }
                    else
                    {
                        // Longer codes are cut to their first nine characters, so "010101001001"
                        // is looked up as "010101001".
                        Qdbh = Qdbh.Left(9);
                    }
                    var strSql = "select distinct [work] as Gznr from jd_qingdangl where qdbh='" + SqlText(Qdbh) + "' order by xh ";
                    lstZy = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_Qd_Qdzy>();
                    strSql = "select '" + SqlText(DekID) + "' as DekID,Debh ,Gclmc as Demc,Dw,gcljj as DeDj,work as Gznr from jd_qingdangl where qdbh='" + SqlText(Qdbh) + "' order by xh ";
                    lstZyDwgj = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_Dwgj>();
                }
            }
            catch (Exception ex)
            {
                lstZy = new List<ZaoJia_Qd_Qdzy>();
                lstZyDwgj = new List<ZaoJia_De_Dwgj>();
                GlobalZaoJia.WriteLog("GetQdzy，原因：" + ex.Message.ToString());
            }

        }
        /// <summary>
        /// 获取项目特征描述
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strQdGf"></param>
        /// <param name="strBm"></param>
        /// <param name="strxmtz">为空时取该清单的所有特征描述</param>
        /// <returns></returns>
        public List<T> GetXmtzms<T>(string strQdGf, string strBm, string strxmtz) where T : class, new()
        {
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    var strSql = string.Empty;
                    // An empty feature returns every description of the bill item, with its id and
                    // feature. Otherwise only the description text for that feature is returned.
                    if (strxmtz == "")
                    {
                        strSql = "SELECT '" + SqlText(strQdGf) + "' as QdGf,id as Tzmsid,xmtz as Xmtz,xmms as XmtzMs,b1 FROM JD_QingDanXMMS Where Qdbh='" + SqlText(strBm) + "' order by id";
                    }
                    else
                    {
                        strSql = "SELECT '" + SqlText(strQdGf) + "' as QdGf,xmms as XmtzMs FROM JD_QingDanXMMS Where Qdbh='" + SqlText(strBm) + "' and xmtz='" + SqlText(strxmtz) + "' order by id";
                    }
                    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<T>();
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetXmtzms，原因：" + ex.Message.ToString());
                return new List<T>();
            }
        }
        /// <summary>
        /// 获取指定的一条项目特征描述
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public List<T> GetOneXmtzms<T>(string strQdGf, string strBm, string strxmtz, string strxmtzms) where T : class, new()
        {
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    var strSql = "SELECT '" + SqlText(strQdGf) + "' as QdGf,xmms as XmtzMs FROM JD_QingDanXMMS Where Qdbh='" + SqlText(strBm) + "' and xmtz='" + SqlText(strxmtz) + "' and xmms='" + SqlText(strxmtzms) + "' order by id";
                    return dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<T>();
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetOneXmtzms，原因：" + ex.Message.ToString());
                return new List<T>();
            }
        }
        #endregion

        #region 获取定额明细,借用统一返回结构用作

        /// <summary>
        /// 获取定额明细
        /// </summary>
        /// <param name="strDeBh"></param>
        /// <returns></returns>
        public List<ZaoJia_GC_Dezc> GetDezc(string DekID, string strDeBh, decimal Dexs, int rcjId = 1)
        {
            // Builds the full resource breakdown for one quota entry. Its own resources come
            // first, each followed by its mix or machine components and their sub-components, then
            // the attached quotas with their breakdowns. Returns an empty list on any failure.
            try
            {
                List<ZaoJia_GC_Dezc> listDezc = new List<ZaoJia_GC_Dezc>();
                List<PriceEntry> dezcFt = null;
                // IDs are assigned in strict order of output, starting at rcjId. Each child's
                // RcjID_pb holds its parent's RcjID, and top-level rows use -1. For example, with
                // rcjId = 1, a mix gets 1 and its two components get 2 and 3.
                var rcjID = rcjId;
                // dezcFt comes back holding the attached base-quota rows that GetDezcFromDebh
                // separates out. It is null if the library cannot be opened.
                List<ZaoJia_GC_Dezc> Dezc = GetDezcFromDebh(DekID, strDeBh, ref dezcFt);

                List<ZaoJia_GC_Dezc> DezcFt = GetDezcFromFtzm(DekID, strDeBh, dezcFt);

                foreach (ZaoJia_GC_Dezc gc in Dezc)
                {
                    gc.RcjID = rcjID;
                    gc.RcjID_pb = -1;
                    rcjID++;
                    // A factor of 1 keeps the standard quantity unchanged. Otherwise quantities
                    // are scaled and rounded to PreZCSl. For example, factor 2 and standard 0.35
                    // gives 0.70.
                    if (Dexs != 1)
                    {
                        // Both the ASCII and the full-width percent sign count as percentage
                        // units.
                        if ((gc.Dw == "%") || (gc.Dw == "％"))
                        {
                            // A percentage row keeps its standard quantity as soon as any row,
                            // here or in the attached quotas, has a non-percentage unit. It is
                            // scaled only when every row is a percentage.
                            if (Dezc.Union(DezcFt).Any(h => (h.Dw != "%") && (h.Dw != "％")))
                            {
                                gc.Sl = gc.Desl;
                            }
                            else
                            {
                                // Material rows with a non-zero detail category are scaled only
                                // when the IsZcXf setting is on. Without it they keep the standard
                                // quantity.
                                if ((gc.RcjLb == (int)RCJLB.Clf) && (gc.RcjLbMx != 0))
                                {
                                    if (GlobalZaoJia.gSet.UserDef.Basic.IsZcXf)
                                    {
                                        gc.Sl = (Dexs * gc.Desl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                    }
                                    else
                                    {
                                        gc.Sl = gc.Desl;
                                    }
                                }
                                else
                                {
                                    gc.Sl = (Dexs * gc.Desl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                }
                            }
                        }
                        else
                        {
                            if ((gc.RcjLb == (int)RCJLB.Clf) && (gc.RcjLbMx != 0))
                            {
                                if (GlobalZaoJia.gSet.UserDef.Basic.IsZcXf)
                                {
                                    gc.Sl = (Dexs * gc.Desl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                }
                                else
                                {
                                    gc.Sl = gc.Desl;
                                }
                            }
                            else
                            {
                                gc.Sl = (Dexs * gc.Desl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                            }
                        }
                    }
                    else
                    {
                        gc.Sl = gc.Desl;
                    }
                    listDezc.Add(gc);
                    // Only rows marked for splitting are broken down further. Unmarked rows stay
                    // as single lines.
                    if (!gc.IsChaiFen)
                    {
                        continue;
                    }
                    // Machinery is broken down from the machine-composition table and everything
                    // else from the mix table.
                    List<ZaoJia_GC_Dezc> rcj = GetDezcFromPbOrJx(DekID, gc.Bh, (gc.RcjLb == (int)RCJLB.Jxj) ? PbOrJx.Jx : PbOrJx.Pb);

                    if (rcj.Count == 0)
                    {
                        // The split flag is cleared when no components exist, so the row is
                        // treated as a plain resource from then on.
                        gc.IsChaiFen = false;
                    }
                    foreach (ZaoJia_GC_Dezc mx in rcj)
                    {
                        mx.RcjID = rcjID;
                        mx.RcjID_pb = gc.RcjID;
                        mx.IsFu = true;
                        // Inside a machine, a machinery component gets detail category 12 when its
                        // unit is 元 and 11 otherwise.
                        if (gc.RcjLb == (int)RCJLB.Jxj)
                        {
                            switch (mx.RcjLb)
                            {
                                case (int)RCJLB.Jxj:
                                    {
                                        if (mx.Dw == "元")
                                        {
                                            mx.RcjLbMx = 12;
                                        }
                                        else
                                        {
                                            mx.RcjLbMx = 11;
                                        }
                                    }
                                    break;
                            }
                        }
                        // The component's own category is captured before the next line overwrites
                        // it. The sub-level lookup must use the component's category, not the
                        // parent's.
                        var isjx = (mx.RcjLb == (int)RCJLB.Jxj) ? PbOrJx.Jx : PbOrJx.Pb;
                        // Components take the parent's category, so they are grouped with it when
                        // the list is sorted by category.
                        mx.RcjLb = gc.RcjLb;
                        rcjID++;
                        listDezc.Add(mx);
                        if (!mx.IsChaiFen)
                        {
                            continue;
                        }
                        List<ZaoJia_GC_Dezc> rcjfz = GetDezcFromPbOrJx(DekID, mx.Bh, isjx);

                        if (rcjfz.Count == 0)
                        {
                            mx.IsChaiFen = false;
                        }
                        // The breakdown goes two levels deep at most. Sub-components are flagged
                        // as split and as mix parts but are not broken down further.
                        foreach (ZaoJia_GC_Dezc mxfz in rcjfz)
                        {
                            mxfz.RcjID = rcjID;
                            mxfz.RcjID_pb = mx.RcjID;
                            mxfz.IsChaiFen = true;
                            mxfz.IsFu = true;
                            mxfz.IsPbfz = true;
                            if (mx.RcjLb == (int)RCJLB.Jxj)
                            {
                                switch (mxfz.RcjLb)
                                {
                                    case (int)RCJLB.Jxj:
                                        {
                                            if (mxfz.Dw == "元")
                                            {
                                                mxfz.RcjLbMx = 12;
                                            }
                                            else
                                            {
                                                mxfz.RcjLbMx = 11;
                                            }
                                        }
                                        break;
                                }
                            }
                            mxfz.RcjLb = mx.RcjLb;
                            rcjID++;
                        }
                        listDezc.AddRange(rcjfz);
                    }
                }
                foreach (ZaoJia_GC_Dezc gc in DezcFt)
                {
                    gc.RcjID = rcjID;
                    gc.RcjID_pb = -1;
                    // Attached quota rows are scaled by the factor without the percentage and
                    // main-material rules applied above.
                    if (Dexs != 1)
                    {
                        gc.Sl = (Dexs * gc.Desl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                    }
                    rcjID++;
                    listDezc.Add(gc);
                    // rcjID - 1 is the ID just given to this attached row, so its breakdown hangs
                    // under it.
                    listDezc.AddRange(GetDezcFtzc(DekID, gc.Bh, Dexs, ref rcjID, (rcjID - 1), FanShi.ByBh));
                }

                return listDezc;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDezc，原因：" + ex.Message.ToString());
                return new List<ZaoJia_GC_Dezc>();
            }
        }
        /// <summary>
        /// 获取附录附注
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strDebh"></param>
        /// <param name="Dexs"></param>
        /// <param name="rcjID"></param>
        /// <param name="RcjId_Pb"></param>
        /// <param name="fanshi"></param>
        /// <returns></returns>
        public List<ZaoJia_GC_Dezc> GetDezcFtzc(string DekID, string strDebh, decimal Dexs, ref int rcjID, int RcjId_Pb, FanShi fanshi)
        {
            // Returns an attached quota's resources, their one-level components and, recursively,
            // the resources of its own attached quotas. Every row is flagged as subordinate and
            // keeps its standard quantity. The Dexs argument is not used in this body.
            try
            {
                List<ZaoJia_GC_Dezc> listDezc = new List<ZaoJia_GC_Dezc>();
                List<ZaoJia_GC_Dezc> Dezc = new List<ZaoJia_GC_Dezc>();
                List<PriceEntry> dezcFt = null;
                Dezc = GetDezcFromDebh(DekID, strDebh, ref dezcFt);
                var rcjid_pb = RcjId_Pb;
                foreach (ZaoJia_GC_Dezc gc in Dezc)
                {
                    gc.RcjID = rcjID;
                    gc.RcjID_pb = rcjid_pb;
                    gc.IsFu = true;
                    gc.Sl = gc.Desl;
                    rcjID++;
                    listDezc.Add(gc);
                    if (!gc.IsChaiFen)
                        continue;
                    List<ZaoJia_GC_Dezc> rcj = GetDezcFromPbOrJx(DekID, gc.Bh, (gc.RcjLb == (int)RCJLB.Jxj) ? PbOrJx.Jx : PbOrJx.Pb);
                    if (rcj.Count == 0)
                    {
                        gc.IsChaiFen = false;
                    }
                    foreach (ZaoJia_GC_Dezc mx in rcj)
                    {
                        mx.RcjID = rcjID;
                        mx.RcjID_pb = gc.RcjID;
                        mx.IsPbfz = true;
                        mx.IsFu = true;
                        if (gc.RcjLb == (int)RCJLB.Jxj)
                        {
                            switch (mx.RcjLb)
                            {
                                case (int)RCJLB.Jxj:
                                    {
                                        if (mx.Dw == "元")
                                        {
                                            mx.RcjLbMx = 12;
                                        }
                                        else
                                        {
                                            mx.RcjLbMx = 11;
                                        }
                                    }
                                    break;
                            }
                        }
                        mx.RcjLb = gc.RcjLb;
                        rcjID++;
                    }
                    listDezc.AddRange(rcj);
                }
                var listFt = new List<ZaoJia_GC_Dezc>();
                listFt = GetDezcFromFtzm(DekID, strDebh, dezcFt);
                foreach (ZaoJia_GC_Dezc o in listFt)
                {
                    // Nested attached quotas are fetched with factor 1 under the same parent ID.
                    // Their non-mix rows are then multiplied by this attached quota's quantity,
                    // for example 0.2 × 3 = 0.6, and the result also replaces the standard
                    // quantity.
                    List<ZaoJia_GC_Dezc> ListFtZcmx = GetDezcFtzc(DekID, o.Bh, 1, ref rcjID, rcjid_pb, FanShi.ByBh);

                    ListFtZcmx.Where(h => h.IsFu == true && h.IsPbfz == false).ForEach(h =>
                    {
                        h.Sl = h.Sl * o.Sl;
                        h.Desl = h.Sl;
                    });
                    listDezc.AddRange(ListFtZcmx);
                }
                // OrderBy is stable, so rows stay in insertion order within each category.
                return listDezc.OrderBy(c => c.RcjLb).ToList();
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDezcFtzc，原因：" + ex.Message.ToString());
                return new List<ZaoJia_GC_Dezc>();
            }
        }
        /// <summary>
        /// 获取人材机及其拆分明细
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Bm"></param>
        /// <param name="RcjID"></param>
        /// <returns></returns>
        public List<ZaoJia_GC_Dezc> GetRcjDezc(string DekID, string Bm, int RcjID = 1)
        {
            try
            {
                // The counter is increased before the first row, so the top row gets RcjID + 1.
                // Its components follow the same two-level rules as GetDezc.
                var rcjID = RcjID;
                List<ZaoJia_GC_Dezc> listDezc = new List<ZaoJia_GC_Dezc>();
                if (ConnectDEK(DekID))
                {
                    // Returns an empty list when the code is not found in the library.
                    ZaoJia_De_RcjMx rcjMx = GetRcjZm(DekID, Bm).FirstOrDefault();
                    if (rcjMx == null)
                    {
                        return listDezc;
                    }
                    rcjID++;
                    ZaoJia_GC_Dezc gc = new ZaoJia_GC_Dezc
                    {
                        RcjID = rcjID,
                        Bh = rcjMx.Bm,
                        Mc = rcjMx.Mc,
                        Dw = rcjMx.Dw,
                        Dej = rcjMx.Dj,
                        Xxj = rcjMx.Dj,
                        Hsdj = rcjMx.Hsdj,
                        Sjfl = rcjMx.Sjfl,
                        Csdj = rcjMx.Csdj,
                        Hsdj2 = rcjMx.Hsdj2,
                        Sjfl2 = rcjMx.Sjfl2,
                        Csdj2 = rcjMx.Csdj2,
                        Hsdj3 = rcjMx.Hsdj3,
                        Sjfl3 = rcjMx.Sjfl3,
                        Csdj3 = rcjMx.Csdj3,
                        Sl = 0,
                        PbLb = rcjMx.PbLb,
                        RcjLbMx = rcjMx.RcjLbMx,
                        RcjLb = rcjMx.RcjLb,
                        IsChaiFen = true
                    };
                    listDezc.Add(gc);
                    rcjID++;
                    List<ZaoJia_GC_Dezc> rcj = GetDezcFromPbOrJx(DekID, gc.Bh, (gc.RcjLb == (int)RCJLB.Jxj) ? PbOrJx.Jx : PbOrJx.Pb);
                    if (rcj.Count == 0)
                    {
                        gc.IsChaiFen = false;
                    }
                    foreach (ZaoJia_GC_Dezc mx in rcj)
                    {
                        mx.RcjID = rcjID;
                        mx.RcjID_pb = gc.RcjID;
                        mx.IsFu = true;
                        if (gc.RcjLb == (int)RCJLB.Jxj && mx.RcjLb == (int)RCJLB.Jxj)
                        {
                            mx.RcjLbMx = mx.Dw == "元" ? 12 : 11;
                        }
                        var isjx = (mx.RcjLb == (int)RCJLB.Jxj) ? PbOrJx.Jx : PbOrJx.Pb;
                        mx.RcjLb = gc.RcjLb;
                        rcjID++;
                        listDezc.Add(mx);
                        if (!mx.IsChaiFen)
                        {
                            continue;
                        }
                        List<ZaoJia_GC_Dezc> rcjfz = GetDezcFromPbOrJx(DekID, mx.Bh, isjx);
                        if (rcjfz.Count == 0)
                        {
                            mx.IsChaiFen = false;
                        }
                        foreach (ZaoJia_GC_Dezc mxfz in rcjfz)
                        {
                            mxfz.RcjID = rcjID;
                            mxfz.RcjID_pb = mx.RcjID;
                            mxfz.IsChaiFen = true;
                            mxfz.IsFu = true;
                            mxfz.IsPbfz = true;
                            if (mx.RcjLb == (int)RCJLB.Jxj && mxfz.RcjLb == (int)RCJLB.Jxj)
                            {
                                mxfz.RcjLbMx = mxfz.Dw == "元" ? 12 : 11;
                            }
                            mxfz.RcjLb = mx.RcjLb;
                            rcjID++;
                        }
                        listDezc.AddRange(rcjfz);
                    }
                }
                return listDezc;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetRcjDezc，原因：" + ex.Message.ToString());
                return new List<ZaoJia_GC_Dezc>();
            }
        }
        /// <summary>
        /// 根据编码获取人材机
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Bm"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> GetRcjZm(string DekID, string Bm)
        {
            try
            {
                if (!ConnectDEK(DekID))
                {
                    return new List<ZaoJia_De_RcjMx>();
                }
                // The code is first checked against the cached resource list, ignoring case. Only
                // if it is present are the three tables queried, and those queries match the code
                // exactly.
                if (list_De_RcjMx.Any(o => o.Bm.Equals(Bm, StringComparison.CurrentCultureIgnoreCase)))
                {
                    return GetRcjFromRgClJx(DekID, Bm);
                }
                return new List<ZaoJia_De_RcjMx>();
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetRcjZm，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_RcjMx>();
            }
        }
        #endregion

        #region 获取定额文件的信息永久储存在内存中

        /// <summary>
        /// 连接清单库
        /// </summary>
        /// <param name="StrQdgf"></param>
        /// <returns></returns>
        private bool ConnectQDK(string StrQdgf)
        {
            try
            {
                // The name is compared exactly. Opening another bill library reassigns the
                // connection string on the same helper, so only one bill library is open at a
                // time.
                if (m_StrQdgf == StrQdgf)
                {
                    return true;
                }
                // Any bill-library name other than the two handled below opens the default file.
                var strFile = "Dek\\13Qdk.db";
                if (StrQdgf == "01szbcqd")
                {
                    strFile = "Dek\\Qdk_Sz.db";
                }
                else if (StrQdgf == "01yzbcqd")
                {
                    strFile = "Dek\\Qdk_Yz.db";
                }
                var strPath = Path.Combine(DirHelper.DataDir, strFile);
                if (!File.Exists(strPath))
                {
                    MessageBox.Show("清单库文件不存在", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                dbhelper_QDK.ConnectionString = "Data Source=" + strPath + ";Version=3;New=True;Password=";
                dbhelper_QDK.OpenConn();
                m_StrQdgf = StrQdgf;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("打开清单库出错", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalZaoJia.WriteLog("打开清单库出错，原因：" + ex.Message.ToString());
                return false;
            }
        }
        /// <summary>
        /// 连接构件库
        /// </summary>
        /// <returns></returns>
        private bool ConnectGJK()
        {
            try
            {
                // The component library is a single fixed file. Once it has been opened, m_StrGjk
                // is non-empty and the helper is reused.
                if (m_StrGjk != "")
                {
                    return true;
                }
                var strPath = Path.Combine(DirHelper.DataDir, "Dek\\Gjk.db");
                if (!File.Exists(strPath))
                {
                    MessageBox.Show("构件库文件不存在", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // The component library is opened with the same connection-string form as the bill
                // library.
                dbhelper_GJK.ConnectionString = "Data Source=" + strPath + ";Version=3;New=True;Password=";
                dbhelper_GJK.OpenConn();
                m_StrGjk = "GJK";
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("打开构件库出错", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalZaoJia.WriteLog("打开构件库出错，原因：" + ex.Message.ToString());
                return false;
            }
        }
        /// <summary>
        /// 连接定额库，已打开过的定额库从缓存中取
        /// </summary>
        /// <param name="StrDekID"></param>
        /// <returns></returns>
        private bool ConnectDEK(string StrDekID)
        {
            // Makes DekID the current quota library and loads its cache on first use. Every DEK
            // query in this class goes through here, so dbhelper_DEK and the three list fields
            // always belong to whichever library was opened last. Returns false and shows a
            // message when the ID is not in DeList or the file is missing.
            try
            {
                // The ID is compared exactly here and by DicDekInfo's default comparer, but the
                // DeList lookup ignores case. Two IDs that differ only in case therefore get
                // separate cache entries and separate connections.
                if (m_StrDekID == StrDekID)
                {
                    return true;
                }
                var deList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(o => o.DekId.Equals(StrDekID, StringComparison.OrdinalIgnoreCase));
                if (deList == null)
                {
                    MessageBox.Show("根据定额库标识未找到对应定额库", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                var strPath = Path.Combine(DirHelper.DataDir, "Dek\\" + deList.DeFilePath);
                if (!File.Exists(strPath))
                {
                    MessageBox.Show("定额库文件不存在", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                DekInfo dekInfo;
                // A library opened before reuses its connection and the same list instances stored
                // in the cache. The tables are not read again, so changes written to the file
                // after the first open do not reach these lists.
                if (DicDekInfo.TryGetValue(StrDekID, out dekInfo))
                {
                    dbhelper_DEK = dekInfo.dbhelper_DEK;
                    m_StrDekID = StrDekID;
                    list_De_Dwgj = dekInfo.list_De_Dwgj;
                    list_De_Detree = dekInfo.list_De_Detree;
                    list_De_RcjMx = dekInfo.list_De_RcjMx;
                }
                else
                {
                    dbhelper_DEK = new DBHelper("", DBHelper.ProviderType.SQLite);
                    // Unlike the bill and component libraries, the quota library connection string
                    // sets only the data source.
                    dbhelper_DEK.ConnectionString = "Data Source=" + strPath;
                    dbhelper_DEK.OpenConn();
                    // The new ID is recorded before the three loads below. The cache entry is
                    // added only after all three loads have returned.
                    m_StrDekID = StrDekID;
                    // Unit costs, the quota tree and the resource list are read once per library
                    // and kept for the life of this object.
                    try
                    {
                        list_De_Dwgj = GetDeDwgj(StrDekID);
                        list_De_Detree = Getlist_De_Detree(StrDekID);
                        list_De_RcjMx = GetDeRcjMx(StrDekID);
                    }
                    catch
                    {
                        dbhelper_DEK.connection_sqlite.Close();
                        throw;
                    }
                    DicDekInfo.Add(StrDekID, new DekInfo
                    {
                        dbhelper_DEK = dbhelper_DEK,
                        list_De_Dwgj = list_De_Dwgj,
                        list_De_Detree = list_De_Detree,
                        list_De_RcjMx = list_De_RcjMx
                    });
                }
                return true;
            }
            catch (Exception ex)
            {
                // The lists may be those cached for another library, so they are replaced, not
                // cleared, and no library counts as current.
                m_StrDekID = string.Empty;
                if (list_De_Dwgj != null) list_De_Dwgj = new List<ZaoJia_De_Dwgj>();
                if (list_De_Detree != null) list_De_Detree = new List<ZaoJia_De_Detree>();
                if (list_De_RcjMx != null) list_De_RcjMx = new List<ZaoJia_De_RcjMx>();
                MessageBox.Show("打开定额库出错", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalZaoJia.WriteLog("打开定额库出错，原因：" + ex.Message.ToString());
                return false;
            }
        }

        #region 初始化定额库里的表信息，永久保存在内存中

        /// <summary>
        /// 读取定额库里的所有材料、配比、机械
        /// </summary>
        /// <param name="StrDekID"></param>
        /// <returns></returns>
        private List<ZaoJia_De_RcjMx> GetDeRcjMx(string StrDekID)
        {
            if (string.IsNullOrEmpty(StrDekID))
            {
                return new List<ZaoJia_De_RcjMx>();
            }
            var strSql = "select clbh as Bm,clmc as Mc,jldw as Dw,ysjg as Dj,RcjLb as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,cllbh as FlBh  from jd_cailiaok";
            DataTable dtRcj = dbhelper_DEK.ExecuteDataTable(strSql);
            strSql = "select pbbh as Bm,pbmc as Mc,Dw as Dw,pbdj as Dj,2 as RcjLb,0 as RcjLbMx,1 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,pblbh as FlBh  from jd_Peibi";
            DataTable dtPart = dbhelper_DEK.ExecuteDataTable(strSql);
            // The same merge rule applies as when the resource cache is built: materials, then
            // mixes (category 2, PbLb 1), then machinery (category 3).
            if (dtRcj.Rows.Count > 0)
            {
                if (dtPart.Rows.Count > 0)
                {
                    dtRcj.Merge(dtPart);
                }
            }
            else
            {
                dtRcj = dtPart;
            }
            strSql = "select jxbh as Bm,jxmc as Mc,Dw as Dw,tbdj as Dj,3 as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,jxlbh as FlBh  from jd_jixiek";
            dtPart = dbhelper_DEK.ExecuteDataTable(strSql);
            if (dtRcj.Rows.Count > 0)
            {
                if (dtPart.Rows.Count > 0)
                {
                    dtRcj.Merge(dtPart);
                }
            }
            else
            {
                dtRcj = dtPart;
            }
            return dtRcj.DatabTableToList<ZaoJia_De_RcjMx>();
        }
        /// <summary>
        /// 读取定额库里的所有单位工价
        /// </summary>
        /// <param name="StrDekID"></param>
        /// <returns></returns>
        private List<ZaoJia_De_Dwgj> GetDeDwgj(string StrDekID)
        {
            // The order by id fixes the order of the cached unit costs, which is the order
            // GetDwgjs and GetAllDwgj return.
            var strSql = string.Format("SELECT '{0}' as DekID,Debh,Gclmc as Demc,Gclsjdj as DeDj,Dw,ysdelbh as Zjh,IsChaoGao,ZMLX,[work] as Gznr FROM jd_danweigj order by id", SqlText(StrDekID));
            return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_Dwgj>();
        }
        /// <summary>
        /// 读取定额库里的定额树
        /// </summary>
        /// <param name="StrDekID"></param>
        /// <returns></returns>
        private List<ZaoJia_De_Detree> Getlist_De_Detree(string StrDekID)
        {
            var strSql = "SELECT '" + SqlText(StrDekID) + "' as DekID,Sjxh,Zjh,Zjbt as ZjMc,debh as Debh,Fbcch FROM jd_dingeshu order by Sjxh";
            return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_Detree>();
        }

        #endregion

        /// <summary>
        /// 读取定额的人工、材料(配比、材料、基础定额)、机械构价
        /// </summary>
        /// <param name="strDebh"></param>
        /// <returns></returns>
        private List<PriceEntry> GetDezcFromDebh_GuJia(string strDebh)
        {
            if (string.IsNullOrEmpty(strDebh))
            {
                return new List<PriceEntry>();
            }
            // The code is uppercased and compared to aa.debh exactly, so codes stored in lower
            // case are not found.
            var debh = SqlText(strDebh.ToUpper());
            var lstDezc = new List<PriceEntry>();
            //人工
            var strSql = "select aa.debh as DeBh,bb.clbh as Bh,bb.clmc as Mc,bb.jldw as Dw,bb.YSJG as Dj,aa.rgr as Sl,1 as RcjLb,0 as RcjLbMx,0 as PbLb,aa.IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_gujiarg aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid where aa.debh='" + debh + "'";
            lstDezc.AddRange(dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<PriceEntry>());
            var lstCl = new List<PriceEntry>();
            //配比
            strSql = "select aa.id as ClkID, aa.debh as DeBh,bb.pbbh as Bh,bb.pbmc as Mc,bb.dw as Dw,bb.pbdj as Dj,aa.sl as Sl,2 as RcjLb,0 as RcjLbMx,chaifenstyle as PbLb,IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_gujiacl aa inner join jd_peibi bb on aa.rcjid=bb.rcjid  where aa.debh='" + debh + "' and aa.chaifenstyle=1";
            // Mixes are rows with chaifenstyle 1, plain materials rows with 0, and base quotas
            // rows with 3. All three are read as category 2.
            lstCl.AddRange(dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<PriceEntry>());
            //材料
            strSql = "select aa.id as ClkID, aa.debh as DeBh,bb.clbh as Bh,bb.clmc as Mc,bb.jldw as Dw,bb.YSJG as Dj,aa.sl as Sl,2 as RcjLb,aa.RcjLbMx as RcjLbMx,chaifenstyle as PbLb,IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_gujiacl aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid  where aa.debh='" + debh + "' and aa.chaifenstyle=0";
            lstCl.AddRange(dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<PriceEntry>());
            //基础定额
            strSql = "select aa.id as ClkID, aa.debh as DeBh,bb.debh as Bh,bb.GCLMC as Mc,bb.dw as Dw,bb.GCLJJ as Dj,aa.sl as Sl,2 as RcjLb,0 as RcjLbMx,chaifenstyle as PbLb,IsChaiFen from jd_gujiacl aa inner join jd_danweigj bb on aa.rcjid=bb.deid  where aa.debh='" + debh + "' and aa.chaifenstyle=3";
            var lstJcde = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<PriceEntry>();
            if (lstJcde.Any())
            {
                foreach (PriceEntry jcde in lstJcde)
                {
                    // The base-quota query selects no tax or rate columns, so these three rate
                    // fields are set to fixed values here.
                    jcde.ActualRate = 17;
                    jcde.ActualRate2 = 16;
                    jcde.ActualRate3 = 13;
                }
                lstCl.AddRange(lstJcde);
            }
            // Materials are ordered by detail category descending, then by ProcessId, and placed
            // between labour and machinery.
            lstDezc.AddRange(lstCl.OrderByDescending(h => h.ToolCategoryDetail).ThenBy(h => h.ProcessId));
            //机械
            strSql = "select aa.debh as DeBh,bb.jxbh as Bh,bb.jxmc as Mc,bb.Dw,bb.tbdj as Dj,aa.sl as Sl,3 as RcjLb,0 as RcjLbMx,0 as PbLb,aa.IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3  from jd_gujiajx aa inner join jd_jixiek bb on aa.rcjid=bb.rcjid where aa.debh='" + debh + "' ";
            lstDezc.AddRange(dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<PriceEntry>());
            return lstDezc;
        }
        /// <summary>
        /// 读取配比或机械的组成
        /// </summary>
        /// <param name="strrcjbm"></param>
        /// <param name="pbOrJx"></param>
        /// <returns></returns>
        private List<PriceEntry> GetDezcFromDek_PbOrJx(string strrcjbm, PbOrJx pbOrJx)
        {
            if (string.IsNullOrEmpty(strrcjbm))
            {
                return new List<PriceEntry>();
            }
            var strSql = string.Empty;
            if (pbOrJx == PbOrJx.Pb)
            {
                strSql = "select bb.clbh as Bh,bb.clmc as Mc,bb.jldw as Dw,bb.YSJG as Dj,aa.Sl,2 as RcjLb,0 as RcjLbMx,0 as PbLb,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_peibif aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid  where aa.pbbh='" + SqlText(strrcjbm) + "'";
            }
            else
            {
                // Only the component rows whose material has category 3 are returned, ordered by
                // code.
                strSql = "select bb.clbh as Bh,bb.clmc as Mc,bb.jldw as Dw,bb.YSJG as Dj,aa.Sl,3 as RcjLb,aa.RcjLbMx as RcjLbMx,0 as PbLb,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from JD_JiXieF aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid  where bb.rcjlb=3 and aa.jxbh='" + SqlText(strrcjbm) + "' order by bb.clbh";
            }
            return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<PriceEntry>();
        }
        /// <summary>
        /// 从配比、机械、材料中查找指定编码的人材机
        /// </summary>
        /// <param name="strdekId"></param>
        /// <param name="strRcjbh"></param>
        /// <returns></returns>
        private List<ZaoJia_De_RcjMx> GetRcjFromRgClJx(string strdekId, string strRcjbh)
        {
            if (string.IsNullOrEmpty(strdekId) || string.IsNullOrEmpty(strRcjbh))
            {
                return new List<ZaoJia_De_RcjMx>();
            }
            // The inner join keeps only mixes that have at least one component row. Grouping
            // collapses the duplicate rows the join produces.
            var strSql = "select aa.pbbh as Bm,aa.pbmc as Mc,aa.Dw as Dw,aa.pbdj as Dj,aa.bh as DjBh,2 as RcjLb,0 as RcjLbMx,1 as PbLb,aa.Hsdj,aa.Sjfl,aa.Csdj,aa.Hsdj2,aa.Sjfl2,aa.Csdj2,aa.Hsdj3,aa.Sjfl3,aa.Csdj3,aa.pblbh as FlBh from jd_peibi aa inner join jd_peibif bb on aa.pbbh=bb.pbbh where aa.pbbh='" + SqlText(strRcjbh) + "' group by aa.pbbh,aa.pbmc ,aa.Dw,aa.pbdj,aa.bh,aa.Hsdj,aa.Sjfl,aa.Csdj";
            DataTable dtRcj = dbhelper_DEK.ExecuteDataTable(strSql);
            strSql = "select jxbh as Bm,jxmc as Mc,Dw as Dw,tbdj as Dj,3 as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,jxlbh as FlBh  from jd_jixiek where jxbh='" + SqlText(strRcjbh) + "'";
            DataTable dtPart = dbhelper_DEK.ExecuteDataTable(strSql);
            // Merge is used only when both tables have rows. When the first table is empty it is
            // replaced by the second, so the column set then comes from whichever query returned
            // rows.
            if (dtRcj.Rows.Count > 0)
            {
                if (dtPart.Rows.Count > 0)
                {
                    dtRcj.Merge(dtPart);
                }
            }
            else
            {
                dtRcj = dtPart;
            }
            strSql = "select clbh as Bm,clmc as Mc,jldw as Dw,ysjg as Dj,RcjLb as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,cllbh as FlBh  from jd_cailiaok where clbh='" + SqlText(strRcjbh) + "'";
            dtPart = dbhelper_DEK.ExecuteDataTable(strSql);
            if (dtRcj.Rows.Count > 0)
            {
                if (dtPart.Rows.Count > 0)
                {
                    dtRcj.Merge(dtPart);
                }
            }
            else
            {
                dtRcj = dtPart;
            }
            var lstRcj = dtRcj.DatabTableToList<ZaoJia_De_RcjMx>();
            // The callback sees every lookup made through GetRcjFromRgClJx, including those made
            // through GetRcjZm.
            if (AfterRcjMx != null)
            {
                AfterRcjMx(lstRcj);
            }
            return lstRcj;
        }
        /// <summary>
        /// 获取定额明细，附属定额(基础定额)通过ListDezc返回
        /// </summary>
        /// <param name="StrDekID"></param>
        /// <param name="DeBh"></param>
        /// <param name="ListDezc"></param>
        /// <returns></returns>
        private List<ZaoJia_GC_Dezc> GetDezcFromDebh(string StrDekID, string DeBh, ref List<PriceEntry> ListDezc)
        {
            try
            {
                if (ConnectDEK(StrDekID))
                {
                    List<ZaoJia_GC_Dezc> listDezc = new List<ZaoJia_GC_Dezc>();
                    List<PriceEntry> lstGuJia = GetDezcFromDebh_GuJia(DeBh);
                    // Rows with ProvisionalCategory 3 are moved out to the ref list for the
                    // caller. The rest become this entry's own breakdown, sorted by category.
                    List<PriceEntry> lstDezc = lstGuJia.Where(h => h.ProvisionalCategory != 3).ToList();
                    // Except keeps the instances from lstGuJia, so the ref list holds the same
                    // objects that were queried.
                    ListDezc = lstGuJia.Except(lstDezc).ToList();
                    foreach (PriceEntry dezc in lstDezc)
                    {
                        listDezc.Add(new ZaoJia_GC_Dezc
                        {
                            Bh = dezc.ItemCode,
                            Desl = dezc.Quantity,
                            Bzqsl = dezc.Quantity,
                            Sl = dezc.Quantity,
                            IsChaiFen = dezc.IsChaiFen,
                            Sjxh = dezc.SerialNo,
                            Mc = dezc.Name,
                            Gg = "",
                            Dw = dezc.Unit,
                            Dej = dezc.UnitPrice,
                            Xxj = dezc.UnitPrice,
                            RcjLb = dezc.ToolCategory,
                            RcjLbMx = dezc.ToolCategoryDetail,
                            IsPb = dezc.IsProvisional,
                            PbLb = dezc.ProvisionalCategory,
                            Hsdj = dezc.PriceWithTax,
                            Sjfl = dezc.ActualRate,
                            Csdj = dezc.TrialPrice,
                            Hsdj2 = dezc.PriceWithTax2,
                            Sjfl2 = dezc.ActualRate2,
                            Csdj2 = dezc.TrialPrice2,
                            Hsdj3 = dezc.PriceWithTax3,
                            Sjfl3 = dezc.ActualRate3,
                            Csdj3 = dezc.TrialPrice3
                        });
                    }
                    return listDezc.OrderBy(h => h.RcjLb).ToList();
                }
                return new List<ZaoJia_GC_Dezc>();
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDezcFromDebh，原因：" + ex.Message.ToString());
                return new List<ZaoJia_GC_Dezc>();
            }
        }
        /// <summary>
        /// 将附属定额转换为定额明细
        /// </summary>
        /// <param name="strDekID"></param>
        /// <param name="strDeBh"></param>
        /// <param name="lstDezcFt"></param>
        /// <returns></returns>
        private List<ZaoJia_GC_Dezc> GetDezcFromFtzm(string strDekID, string strDeBh, List<PriceEntry> lstDezcFt)
        {
            try
            {
                List<ZaoJia_GC_Dezc> listDezc = new List<ZaoJia_GC_Dezc>();
                // A null list, as when the library could not be opened, gives an empty result.
                if (lstDezcFt != null)
                {
                    foreach (PriceEntry dezc in lstDezcFt)
                    {
                        listDezc.Add(new ZaoJia_GC_Dezc
                        {
                            Bh = dezc.ItemCode,
                            Desl = dezc.Quantity,
                            Bzqsl = dezc.Quantity,
                            Sl = dezc.Quantity,
                            IsChaiFen = dezc.IsChaiFen,
                            Sjxh = dezc.SerialNo,
                            Mc = dezc.Name,
                            Gg = "",
                            Dw = dezc.Unit,
                            Dej = dezc.UnitPrice,
                            Xxj = dezc.UnitPrice,
                            RcjLb = dezc.ToolCategory,
                            RcjLbMx = dezc.ToolCategoryDetail,
                            IsPb = dezc.IsProvisional,
                            PbLb = dezc.ProvisionalCategory,
                            ScBj = dezc.ProductionFlag,
                            FlBh = dezc.CategoryCode,
                            Hsdj = dezc.PriceWithTax,
                            Sjfl = dezc.ActualRate,
                            Csdj = dezc.TrialPrice,
                            Hsdj2 = dezc.PriceWithTax2,
                            Sjfl2 = dezc.ActualRate2,
                            Csdj2 = dezc.TrialPrice2,
                            Hsdj3 = dezc.PriceWithTax3,
                            Sjfl3 = dezc.ActualRate3,
                            Csdj3 = dezc.TrialPrice3
                        });
                    }
                }
                return listDezc;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeRcj_Ft，原因：" + ex.Message.ToString());
                return new List<ZaoJia_GC_Dezc>();
            }
        }
        /// <summary>
        /// 获取配比或机械的组成明细
        /// </summary>
        /// <param name="StrDekID"></param>
        /// <param name="strrcjbh"></param>
        /// <param name="enumpbjx"></param>
        /// <returns></returns>
        private List<ZaoJia_GC_Dezc> GetDezcFromPbOrJx(string StrDekID, string strrcjbh, PbOrJx enumpbjx)
        {
            try
            {
                List<ZaoJia_GC_Dezc> listDezc = new List<ZaoJia_GC_Dezc>();
                if (ConnectDEK(StrDekID))
                {
                    foreach (PriceEntry dezc in GetDezcFromDek_PbOrJx(strrcjbh, enumpbjx))
                    {
                        ZaoJia_GC_Dezc gc = new ZaoJia_GC_Dezc
                        {
                            Bh = dezc.ItemCode,
                            Desl = dezc.Quantity,
                            Bzqsl = dezc.Quantity,
                            Sl = dezc.Quantity,
                            IsChaiFen = dezc.IsChaiFen,
                            Sjxh = dezc.SerialNo,
                            Mc = dezc.Name,
                            Gg = "",
                            Dw = dezc.Unit,
                            Dej = dezc.UnitPrice,
                            Xxj = dezc.UnitPrice,
                            RcjLb = dezc.ToolCategory,
                            RcjLbMx = dezc.ToolCategoryDetail,
                            IsPb = dezc.IsProvisional,
                            PbLb = dezc.ProvisionalCategory,
                            Hsdj = dezc.PriceWithTax,
                            Sjfl = dezc.ActualRate,
                            Csdj = dezc.TrialPrice,
                            Hsdj2 = dezc.PriceWithTax2,
                            Sjfl2 = dezc.ActualRate2,
                            Csdj2 = dezc.TrialPrice2,
                            Hsdj3 = dezc.PriceWithTax3,
                            Sjfl3 = dezc.ActualRate3,
                            Csdj3 = dezc.TrialPrice3
                        };
                        // Machinery with a non-zero detail category has "(机械用)" added to its name
                        // to tell it apart from the same item used directly.
                        if (gc.RcjLb == (int)RCJLB.Jxj && gc.RcjLbMx != 0)
                        {
                            gc.Mc += "(机械用)";
                        }
                        listDezc.Add(gc);
                    }
                }
                return listDezc;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDezcFromPbOrJx，原因：" + ex.Message.ToString());
                return new List<ZaoJia_GC_Dezc>();
            }
        }
        #endregion

        /// <summary>
        /// 获取指定市场编号的特殊材料
        /// </summary>
        /// <param name="StrDekID"></param>
        /// <param name="StrScBh"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> GetTSCl(string StrDekID, string StrScBh)
        {
            var lstCl = new List<ZaoJia_De_RcjMx>();
            try
            {
                if (ConnectDEK(StrDekID))
                {
                    if (string.IsNullOrEmpty(StrDekID))
                    {
                        return lstCl;
                    }
                    // Only materials in weight or volume units from this list are returned. The
                    // list repeats kg in several spellings because the comparison is exact.
                    var strSql = "select clbh as Bm,clmc as Mc,jldw as Dw,ysjg as Dj,2 as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,cllbh as FlBh  from jd_cailiaok where scbh='" + SqlText(StrScBh) + "' and dw in('t','吨','T','m3','kg','Kg','KG','kG','公斤')";
                    lstCl = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_RcjMx>();
                }
                return lstCl;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetTSCl，原因：" + ex.Message.ToString());
                return lstCl;
            }
        }
        /// <summary>
        /// 获取配比分类
        /// </summary>
        /// <returns></returns>
        public List<QuotaCategory> PbLbShow()
        {
            try
            {
                // Runs against whichever quota library was opened last, because it does not call
                // ConnectDEK.
                var strSql = "select pblbh as Lb,flmc as Mc,fbcch as Cch from jd_peibiflb order by xh";
                return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<QuotaCategory>();
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("PbLbShow，原因：" + ex.Message.ToString());
                return new List<QuotaCategory>();
            }
        }
        /// <summary>
        /// 获取配比明细
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Pbbh">为空时取所有配比</param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> PbMx(string DekID, string Pbbh = "")
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = string.Empty;
                    if (string.IsNullOrEmpty(Pbbh))
                    {
                        // With no code given, all mixes are ordered by the numeric value of the
                        // code, so "10" comes after "9".
                        strSql = "select '" + SqlText(DekID) + "' as DekID, pbbh as Bm,pbmc as Mc,Dw as Dw,pbgg as Gg,pbdj as Dj,2 as RcjLb,0 as RcjLbMx,1 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,pblbh as FlBh from jd_Peibi order by CAST(pbbh as int)";
                    }
                    else
                    {
                        strSql = "select '" + SqlText(DekID) + "' as DekID, pbbh as Bm,pbmc as Mc,Dw as Dw,pbgg as Gg,pbdj as Dj,2 as RcjLb,0 as RcjLbMx,1 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,pblbh as FlBh from jd_Peibi where pbbh='" + SqlText(Pbbh) + "' order by id";
                    }
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_RcjMx>();
                }
                else
                {
                    return new List<ZaoJia_De_RcjMx>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("PbMx，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_RcjMx>();
            }
        }
        /// <summary>
        /// 获取材料明细
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> ClMx(string DekID)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = "select '" + SqlText(DekID) + "' as DekID,Rcjid as RcjID, clbh as Bm,clmc as Mc,jldw as Dw,ysjg as Dj,RcjLb as RcjLb,RcjLbMx as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,cllbh as FlBh from jd_cailiaok order by id";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_RcjMx>();
                }
                else
                {
                    return new List<ZaoJia_De_RcjMx>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("PbMx，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_RcjMx>();
            }
        }
        /// <summary>
        /// 获取机械明细
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> JxMx(string DekID)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = "select '" + SqlText(DekID) + "' as DekID,Rcjid as RcjID, jxbh as Bm,jxmc as Mc,Dw as Dw,tbdj as Dj,3 as RcjLb,0 as RcjLbMx,0 as PbLb,Hsdj,Sjfl,Csdj,Hsdj2,Sjfl2,Csdj2,Hsdj3,Sjfl3,Csdj3,jxlbh as FlBh from jd_jixiek order by id";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_RcjMx>();
                }
                else
                {
                    return new List<ZaoJia_De_RcjMx>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("PbMx，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_RcjMx>();
            }
        }

        public string SelectDemc(string DekID, string strDebh)
        {
            var demc = string.Empty;
            try
            {
                if (ConnectDEK(DekID))
                {
                    var strSql = "select mcxz as Demc from JD_DanweiGj where debh='" + SqlText(strDebh.ToUpper()) + "'";
                    // Returns the edited name of the first matching row. Returns "" when there is
                    // no match, the value is empty, or the query fails.
                    var list = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_Dwgj>().Select(dwgj => dwgj.Demc).ToList();
                    if (list.Any())
                    {
                        demc = list.FirstOrDefault();
                        if (string.IsNullOrEmpty(demc)) demc = "";
                    }
                }
            }
            catch (Exception e)
            {
                GlobalZaoJia.WriteLog("SelectDemc，原因：" + e.Message.ToString());
                demc = "";
            }

            return demc;
        }

        #endregion
        /// <summary>
        /// 获取清单库指定编码的工程量
        /// </summary>
        /// <param name="qdbh"></param>
        /// <returns></returns>
        public ZaoJia_GC_Zhys GetQdFromQdk(string QdGf, string StrQdbm, int IsCs)
        {
            try
            {
                if (ConnectQDK(QdGf))
                {
                    var strSql = "SELECT 0 as QdID,Qdbh as Bh,Xmmc as Mc,Xmmc as Zhmc,Dw as Dw,qdjsgz as QdJsgz,gznr as QdGznr,xmtz as Qdtz  FROM jd_qingdanxm Where cs = " + IsCs + " Order By xh asc";

                    List<ZaoJia_GC_Zhys> zys = dbhelper_QDK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_GC_Zhys>();

                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("DelQdtz，原因：" + ex.Message.ToString());
            }

            return null;
        }
        /// <summary>
        /// 设置 换算关系 替换表信息
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="debh"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> GetDePb(string DekID, string debh)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    // The first query returns the mixes used directly by the quota. The second
                    // returns mixes whose code equals a material code used by the quota.
                    var strSql = "select '" + SqlText(DekID) + "' as DekID, bb.pbbh as Bm,bb.pbmc as Mc,bb.dw as Dw from JD_GuJiaCL aa inner join JD_PeiBi bb on aa.rcjid=bb.rcjid where aa.debh='" + SqlText(debh.ToUpper()) + "' and aa.chaifenstyle=1";
                    var dt_De_RcjMx = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_RcjMx>();
                    strSql = " select '" + SqlText(DekID) + "' as DekID, dd.pbbh as Bm,cc.clmc as Mc,cc.jldw as Dw from (select bb.clbh,bb.clmc,bb.jldw from JD_GuJiaCL aa inner join JD_cailiaok bb on aa.rcjid=bb.rcjid where aa.debh='" + SqlText(debh.ToUpper()) + "' ) cc inner join jd_peibi dd on cc.clbh=dd.pbbh";
                    dt_De_RcjMx.AddRange(dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_RcjMx>());
                    return dt_De_RcjMx;
                }
                else
                {
                    return new List<ZaoJia_De_RcjMx>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDePb，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_RcjMx>();
            }
        }
#if WPF
        /// <summary>
        /// 查询配比材料；isRemovehnt 为真时去掉编码含 HNT 或 SJ 的配比
        /// </summary>
        public List<ZaoJia_De_RcjMx> GetDePb(string DekID, string debh, bool isRemovehnt)
        {
            List<ZaoJia_De_RcjMx> list = GetDePb(DekID, debh);
            if (isRemovehnt)
            {
                list = list.Where(h => !(h.Bm ?? "").ToUpper().Contains("HNT") && !(h.Bm ?? "").ToUpper().Contains("SJ")).ToList();
            }
            return list;
        }
        /// <summary>
        /// 查询sql来获取数据
        /// </summary>
        public List<T> GetDataFromSql<T>(string DekID, string strSql) where T : class, new()
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<T>();
                }
                return new List<T>();
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDataFromSql，原因：" + ex.Message.ToString());
                return new List<T>();
            }
        }
#endif
        /// <summary>
        /// 获取全部主材
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="debh"></param>
        /// <returns></returns>
        public List<ZaoJia_GC_Dezc> GetDeZhuCai(string DekID, string debh)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    // Returns only materials whose detail category is 1 or 2.
                    var strSql = "select  bb.clbh as Bh,bb.clmc as Mc,bb.jldw as Dw,bb.YSJG as Dej,aa.sl as Sl,2 as RcjLb,aa.RcjLbMx as RcjLbMx,chaifenstyle as PbLb,IsChaiFen as IsChaiFen,bb.Hsdj,bb.Sjfl,bb.Csdj,bb.Hsdj2,bb.Sjfl2,bb.Csdj2,bb.Hsdj3,bb.Sjfl3,bb.Csdj3 from jd_gujiacl aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid  where aa.debh='" + SqlText(debh.ToUpper()) + "' and aa.rcjlbmx in (1,2) ";
                    return dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_GC_Dezc>();
                }
                else
                {
                    return new List<ZaoJia_GC_Dezc>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeZhuCai，原因：" + ex.Message.ToString());
                return new List<ZaoJia_GC_Dezc>();
            }
        }
        /// <summary>
        /// 获取安装章章范围费用定额
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Debh"></param>
        /// <returns></returns>
        public List<ZaoJia_De_AzZzFy> GetAzZzFy(string DekID, string strZjh, int intZmh)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var lstyq = new List<ZaoJia_De_AzZzFy>();
                    // Both bounds are inclusive: a row matches when zmsx ≤ intZmh ≤ zmxx.
                    var strSql = "select '" + SqlText(DekID) + "' as DekID,fch as Zjh,Zmsx,Zmxx,Rgxs1,Rgxs2,Clxs1,Clxs2,Jxxs1,Jxxs2 from JD_ZhiZuoAZB  where fch='" + SqlText(strZjh) + "' and zmsx<=" + intZmh + " and zmxx>=" + intZmh;
                    lstyq = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_AzZzFy>();
                    return lstyq;
                }
                else
                {
                    return new List<ZaoJia_De_AzZzFy>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDeZc，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_AzZzFy>();
            }
        }
        /// <summary>
        /// 获取所有预情标准
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<PipelineMessage> GetAllAzYouQiBw(string DekID)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var lstyq = new List<PipelineMessage>();
                    var strSql = "select '" + SqlText(DekID) + "' as DekID,BaoWenLx,NeedYouQi,GuanDaoDe,GuanDaoMc,Dw,ChuXiuDe,FirYouQiDe,SecYouQiDe,GongChengZj,GuanDaoWj from JD_YouQiBaoWen ";
                    lstyq = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<PipelineMessage>();
                    return lstyq;
                }
                else
                {
                    return new List<PipelineMessage>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetAllAzYouQiBw，原因：" + ex.Message.ToString());
                return new List<PipelineMessage>();
            }
        }
        /// <summary>
        /// 获取所有预情明细
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<PipelineDetail> GetAllAzYouQiMx(string DekID)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var lstyq = new List<PipelineDetail>();
                    var strSql = "select '" + SqlText(DekID) + "' as DekID,YongChu,YqLx,YqBh1,YqBh2,Demc,Sl1,Sl2 from JD_YouQiMXB ";
                    lstyq = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<PipelineDetail>();
                    return lstyq;
                }
                else
                {
                    return new List<PipelineDetail>();
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetAllAzYouQiMx，原因：" + ex.Message.ToString());
                return new List<PipelineDetail>();
            }
        }
        /// <summary>
        /// 获取所有包温明细
        /// </summary>
        /// <param name="DekID"></param>
        /// <returns></returns>
        public List<ZaoJia_De_BaoWenMx> GetAllAzBaoWenMx(string DekID)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var lstyq = new List<ZaoJia_De_BaoWenMx>();
                    var strSql = "select '" + SqlText(DekID) + "' as DekID,ZhiJing,BaoWenLx,Debh,Demc,Dw,HouDu1,HouDu2,Sl from JD_BaoWenMXB order by baowenlx ";
                    lstyq = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_BaoWenMx>();
                    return lstyq;
                }
                else
                {
                    return new List<ZaoJia_De_BaoWenMx>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetAllAzBaoWenMx，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_BaoWenMx>();
            }
        }
        /// <summary>
        /// 执行Sql语句（无返回体）
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public bool SetSqlUpdate(string DekID, string strSql)
        {
            try
            {
                // Empty SQL counts as success. True is also returned when the library cannot be
                // opened; only an exception gives false.
                if (string.IsNullOrEmpty(strSql)) return true;
                if (ConnectDEK(DekID))
                {
                    var mySql = strSql;
                    // The statement is run exactly as passed, with no escaping.
                    dbhelper_DEK.ExecuteNonQuery(mySql);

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
        /// 执行Sql语句（无返回体）
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public void SetQdSqlExcute(string strQdGf, string strSql, params SQLiteParameter[] parameters)
        {
            try
            {
                if (string.IsNullOrEmpty(strSql)) return;
                if (ConnectQDK(strQdGf))
                {
                    var mySql = strSql;
                    dbhelper_QDK.ExecuteNonQuery(mySql, parameters);

                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("SetQdSqlExcute，原因：" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// 执行Sql语句(带过程的)
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public void SetQdSqlListExcute(string strQdGf, List<string> ListSql)
        {
            try
            {
                if (ConnectQDK(strQdGf))
                {
                    // The whole list is committed together on the bill library's connection.
                    // A failure rolls the batch back and is logged.
                    using (SQLiteTransaction sQLiteTransaction = dbhelper_QDK.connection_sqlite.BeginTransaction())
                    {
                        dbhelper_QDK.Execute_Trans_SQLite(ListSql, sQLiteTransaction);
                        sQLiteTransaction.Commit();
                    }
                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("SetQdSqlExcute，原因：" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// 批量设置Sql语句
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="debh"></param>
        /// <returns></returns>
        public bool SetSqlExecute_Trans(string DekID, List<string> ListSql)
        {
            try
            {
                // An empty batch counts as success and opens no library.
                if (ListSql.Count == 0)
                {
                    return true;
                }
                if (ConnectDEK(DekID))
                {
                    // All statements run in one transaction. Any failure rolls back the whole
                    // batch and returns false.
                    SQLiteTransaction sQLiteTransaction = dbhelper_DEK.connection_sqlite.BeginTransaction();
                    try
                    {
                        dbhelper_DEK.Execute_Trans_SQLite(ListSql, sQLiteTransaction);
                        sQLiteTransaction.Commit();
                    }
                    catch (Exception e)
                    {
                        GlobalZaoJia.WriteLog("sQLiteTransaction.Rollback，原因：" + e.Message);
                        sQLiteTransaction.Rollback();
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
                GlobalZaoJia.WriteLog("SetSqlUpdate，原因：" + ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// 从配比库获取配比
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="Qdbh"></param>
        /// <returns></returns>
        public List<ZaoJia_De_RcjMx> GetPbFromPbk(string DekID, string strRcjbh)
        {
            var lstrtn = new List<ZaoJia_De_RcjMx>();
            if (string.IsNullOrEmpty(DekID) || string.IsNullOrEmpty(strRcjbh)) return lstrtn;
            try
            {
                if (ConnectDEK(DekID))
                {
                    string strSql = "select  aa.pbbh as Bm,aa.pbmc as Mc,aa.Dw as Dw,aa.pbdj as Dj,aa.bh as DjBh,2 as RcjLb,0 as RcjLbMx,1 as PbLb,aa.Hsdj,aa.Sjfl,aa.Csdj,aa.Hsdj2,aa.Sjfl2,aa.Csdj2,aa.Hsdj3,aa.Sjfl3,aa.Csdj3  from jd_peibi aa where aa.pbbh='" + SqlText(strRcjbh) + "'";
                    DataTable dt_mx = dbhelper_DEK.ExecuteDataTable(strSql);
                    lstrtn = dt_mx.DatabTableToList<ZaoJia_De_RcjMx>();
                    return lstrtn;
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetPbFromPbk，原因：" + ex.Message.ToString());
            }
            return lstrtn;
        }

        /// <summary>
        /// 获取与关键字有关的所有构件
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strGjz"></param>
        /// <returns></returns>
        public List<ZaoJia_De_Dwgj> GetDwgjFromRcj(string DekID, string strGjz)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    // An empty keyword returns nothing rather than every quota.
                    if (string.IsNullOrEmpty(strGjz))
                    {
                        return new List<ZaoJia_De_Dwgj>();
                    }
                    //所有材料
                    string strSql = string.Format("SELECT '{0}' as DekID,Debh,Gclmc as Demc,Gclsjdj as DeDj,Dw,ysdelbh as Zjh,IsChaoGao,ZMLX FROM jd_danweigj where debh in  ( select distinct(aa.debh) as debh from jd_gujiacl aa inner join jd_cailiaok bb on aa.rcjid=bb.rcjid where bb.clmc like'%{1}%' and aa.chaifenstyle=0 ) order by id", SqlText(DekID), SqlText(strGjz));
                    var dt_de_dwgj = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_Dwgj>();
                    //配比
                    strSql = string.Format("SELECT '{0}' as DekID,Debh,Gclmc as Demc,Gclsjdj as DeDj,Dw,ysdelbh as Zjh,IsChaoGao,ZMLX FROM jd_danweigj where debh in  ( select distinct(aa.debh) as debh from jd_gujiacl aa inner join jd_peibi bb on aa.rcjid=bb.rcjid where bb.pbmc like'%{1}%' and aa.chaifenstyle=1) order by id", SqlText(DekID), SqlText(strGjz));
                    dt_de_dwgj.AddRange(dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_Dwgj>());
                    //基础定额
                    strSql = string.Format("SELECT '{0}' as DekID,Debh,Gclmc as Demc,Gclsjdj as DeDj,Dw,ysdelbh as Zjh,IsChaoGao,ZMLX FROM jd_danweigj where debh in  ( select distinct(aa.debh) as debh from jd_gujiacl aa inner join jd_danweigj bb on aa.rcjid=bb.deid where bb.Gclmc like'%{1}%' and aa.chaifenstyle=3 ) order by id", SqlText(DekID), SqlText(strGjz));
                    dt_de_dwgj.AddRange(dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_De_Dwgj>());

                    return dt_de_dwgj;
                }
                else
                {
                    return new List<ZaoJia_De_Dwgj>();
                }

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetDwgjs，原因：" + ex.Message.ToString());
                return new List<ZaoJia_De_Dwgj>();
            }
        }

        /// <summary>
        /// 获取工程使用的txgs树(非ent版)
        /// </summary>
        /// <returns></returns>
        public List<ZaoJia_Qd_Qdxm> GetTxgsTree()
        {
            try
            {
                if (ConnectGJK())
                {
                    var strSql = string.Empty;
                    strSql = "select ID as QdID,partname as Xmmc,level_num as fbcch from part_defines order by order_num";
                    return dbhelper_GJK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_Qd_Qdxm>();
                }
                else
                {
                    return new List<ZaoJia_Qd_Qdxm>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetTxgsTree，原因：" + ex.Message.ToString());
                return new List<ZaoJia_Qd_Qdxm>();
            }
        }
        /// <summary>
        /// 获取Txgspara_defines数据
        /// </summary>
        /// <param name="part_name"></param>
        /// <returns></returns>
        public List<ZaoJia_Qd_Qdxm> GetTxgspara_defines(string part_name)
        {
            try
            {
                if (ConnectGJK())
                {
                    var strSql = string.Empty;

                    strSql = "select Name as Qdbh,explain as Xmmc,value as Dw from part_para_defines where part_name='" + SqlText(part_name) + "' order by order_num";

                    return dbhelper_GJK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_Qd_Qdxm>();
                }
                else
                {
                    return new List<ZaoJia_Qd_Qdxm>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetTxgspara_defines，原因：" + ex.Message.ToString());
                return new List<ZaoJia_Qd_Qdxm>();
            }

        }
        /// <summary>
        /// 获取Txgspara_formula_defines数据
        /// </summary>
        /// <param name="part_name"></param>
        /// <returns></returns>
        public List<ZaoJia_GC_Zhys> GetTxgspara_formula_defines(string part_name)
        {
            try
            {
                if (ConnectGJK())
                {
                    var strSql = string.Empty;
                    strSql = "select Name as Zhmc,formula as Jsjc,generated_formula as Mc,result as Yssl,explain as Bz from part_formula_defines where part_name='" + SqlText(part_name) + "' order by order_num";
                    return dbhelper_GJK.ExecuteDataTable(strSql).DatabTableToList<ZaoJia_GC_Zhys>();
                }
                else
                {
                    return new List<ZaoJia_GC_Zhys>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetTxgspara_formula_defines，原因：" + ex.Message.ToString());
                return new List<ZaoJia_GC_Zhys>();
            }

        }
        /// <summary>
        /// 获取构件定义数据
        /// </summary>
        /// <param name="strID"></param>
        /// <returns></returns>
        public DataTable GetTxgs_Tx(string strID)
        {
            try
            {
                DataTable dt = null;
                if (ConnectGJK())
                {
                    long id;
                    // Only a numeric ID is spliced into the SQL. Any other text returns null
                    // without a query.
                    if (!long.TryParse(strID, out id))
                    {
                        return null;
                    }
                    var strSql = string.Empty;
                    strSql = "select * from part_defines where ID=" + id;
                    dt = dbhelper_GJK.ExecuteDataTable(strSql);
                    return dt;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetTxgs_Tx，原因：" + ex.Message.ToString());
                return null;
            }
        }
        /// <summary>
        /// 获取预情投放
        /// </summary>
        /// <param name="DekID"></param>
        /// <param name="strDebh"></param>
        /// <returns></returns>
        public List<PipelineDetail> GetYouQiTF(string DekID, string strDebh)
        {
            try
            {
                if (ConnectDEK(DekID))
                {
                    var lstyq = new List<PipelineDetail>();
                    var strSql = "SELECT  '" + SqlText(DekID) + "' as DekID,DEBH as YqBh1, GangCalSL as Sl1 FROM JD_YouQiTF WHERE DEBH='" + SqlText(strDebh) + "'";
                    lstyq = dbhelper_DEK.ExecuteDataTable(strSql).DatabTableToList<PipelineDetail>();
                    return lstyq;
                }
                else
                {
                    return new List<PipelineDetail>();
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("GetYouQiTF，原因：" + ex.Message.ToString());
                return new List<PipelineDetail>();
            }
        }

    }
}
