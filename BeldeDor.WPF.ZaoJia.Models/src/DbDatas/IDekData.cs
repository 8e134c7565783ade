/*
 * Declares the data operations callers run against a library chosen by a DekID string, or against
 * a list specification chosen by strQdGf. Most methods return a list of entity rows. Callers get
 * an implementation from IFactory.CreatDbEntity, so they depend only on this contract. Several
 * lookups come as overload pairs that differ only in taking a string code or an int id.
 */
using System;
using System.Collections.Generic;
using BeldeDor.Common.Entity;

namespace BeldeDor.WPF.ZaoJia.Models.DbDatas
{
    public interface IDekData
    {
        /// <summary>
        /// Settable delegate that receives a list of ZaoJia_De_RcjMx. Because Action is a multicast
        /// delegate, += adds a handler and = replaces all handlers.
        /// </summary>
        Action<List<ZaoJia_De_RcjMx>> AfterRcjMx { get; set; }
        Action<List<object>> demo { get; set; }

        /// <summary>
        /// 根据定额编号获取定额价格
        /// </summary>
        List<ZaoJia_De_Dwgj> DwgjFromDebh(string DekID, string Debh, bool isFind = false);
        List<ZaoJia_De_Dxjx> FindDxjx(string DekID, string jxbh);
        List<ZaoJia_De_Dwgj> GetAllDwgj(string DekID);
        List<ZaoJia_De_Bz> GetBz(string DekID, string strBzbh);
        List<ZaoJia_De_Bzf> GetBzf(string DekID, string strBzbh);
        List<ZaoJia_De_RcjTree> GetDeRcjTreePB(string DekID);
        List<ZaoJia_De_RcjTree> GetDeRcjTreeCL(string DekID);
        List<ZaoJia_De_RcjTree> GetDeRcjTreeJX(string DekID);
        List<ZaoJia_De_Detree> GetDeTree(string DekID);
        /// <summary>
        /// rcjId is 1 when a caller omits it. GetRcjDezc below has the same default.
        /// </summary>
        List<ZaoJia_GC_Dezc> GetDezc(string DekID, string strDeBh, decimal Dexs, int rcjId = 1);
        List<ZaoJia_De_Dwgj> GetDwgjs(string DekID, string Zjh);
        List<ConversionRatio> GetHhl(string DekID, string strDeBh);
        List<ZaoJia_De_AzFyjs> GetLstAzfy(string DekID, string fymc);
        List<QuotaMain> GetLstAzQTZC(string DekID, string Debh);
        List<ZaoJia_GC_Mbgj> GetMbGj(string DekID, string Debh_hnt, int Lx, bool bolDebh = false);
        List<ZaoJia_GC_Mbgj> GetMbGjbyLx(string DekID, int Lx);
        /// <summary>
        /// M9-1001&M9-1002获取河床自然地面水深过山函均可获取
        /// </summary>
        List<ZaoJia_De_RcjMx> GetMyCl_MemoryClMc(string Bh, string DekID = "");
        List<ZaoJia_De_RcjMx> GetTSCl(string StrDekID, string StrScBh);
        #region 清单相关
        List<ZaoJia_Qd_Qdxm> GetQdArea(string strQdGf, int Iscs, string qdbh);
        /// <summary>
        /// Overload taking an int qdid. A string argument binds to the overload above, and an int
        /// argument binds here.
        /// </summary>
        List<ZaoJia_Qd_Qdxm> GetQdArea(string strQdGf, int Iscs, int qdid);
        /// <summary>
        /// 根据范查查询清单
        /// </summary>
        /// <returns>主项和子项</returns>
        List<ZaoJia_GC_Zhys> GetQdByZmFancha(string Qdgf, string DekID, string strDebh);
        /// <summary>
        /// [20201202]根据范查查询措施清单
        /// </summary>
        /// <returns>主项和子项</returns>
        List<ZaoJia_GC_Zhys> GetCsQdByZmFancha(string Qdgf, string DekID, string strDebh, string strQdQZ);
        /// <summary>
        /// T must be a reference type with a public parameterless constructor, so an implementation
        /// can build each row with new T(). The other generic methods below have the same
        /// constraint.
        /// </summary>
        List<T> GetQdGznr<T>(string strQdGf, string StrQdbm, int Iscs, bool Isbz = false)
        where T : class, new();
        List<T> GetQdGznr<T>(string strQdGf, int intQdid, int Iscs, bool Isbz = false)
   where T : class, new();
        List<QdSm> GetQdsm(string strQdgf, string Bm);
        List<T> GetQdTree<T>(string strQdGf, int IsCs)
                where T : class, new();
        List<T> GetAllQdTree<T>(string strQdGf)
            where T : class, new();
        List<T> GetQdXmtz<T>(string strQdGf, string StrQdbm, int Iscs, bool Isbz = false)
            where T : class, new();
        List<T> GetQdXmtz<T>(string strQdGf, int intQdid, int Iscs, bool Isbz = false)
            where T : class, new();
        #region 清单章数操作
        /// <summary>
        /// Any implementation must assign both out lists before it returns normally, so callers can
        /// read them without initialising them first.
        /// </summary>
        void GetQdzy(string DekID, string Qdbh, out List<ZaoJia_Qd_Qdzy> lstZy, out List<ZaoJia_De_Dwgj> lstZyDwgj);
        #endregion
        #endregion



        List<ZaoJia_GC_Dezc> GetRcjDezc(string DekID, string Bm, int RcjID = 1);
        List<ZaoJia_De_RcjMx> GetRcjZm(string DekID, string Bm);
        List<T> GetXmtzms<T>(string strQdGf, string Bm, string strxmtz)
            where T : class, new();
        List<T> GetOneXmtzms<T>(string strQdGf, string Bm, string strxmtz, string strxmtzms)
            where T : class, new();

        /// <summary>
        /// Returns one row rather than a list, unlike the other ZaoJia_De_RcjMx lookups.
        /// </summary>
        ZaoJia_De_RcjMx InsertMyCl_MemoryClMc(string MyClBm, string MyClMc, string MyClGg, string MyClDw, decimal MyClDj, string DekID = "", string DeID = "");
        void UpdateMyDeMc(string DekID, string Debh, string Demcxz);
        List<QuotaCategory> PbLbShow();

        List<ZaoJia_De_RcjMx> PbMx(string DekID, string Pbbh = "");
        List<ZaoJia_De_RcjMx> ClMx(string DekID);
        List<ZaoJia_De_RcjMx> JxMx(string DekID);
        string SelectDemc(string DekID, string strDebh);

        string GetDeZyhFromDek(string DekID, string debh);
        List<ZaoJia_De_RcjMx> GetDePb(string DekID, string debh, bool isRemovehnt = true);
        List<QuotaMain> GetDeZhuCai(string DekID, string debh);
        #region 安专定额特有函数查找
        //查找安专定额的总价费用表

        /// <param name="strZjh">章节号</param>
        /// <param name="intZmh">章目号</param>
        List<ZaoJia_De_AzZzFy> GetAzZzFy(string DekID, string strZjh, int intZmh);
        List<PipelineMessage> GetAllAzYouQiBw(string DekID);
        List<PipelineDetail> GetAllAzYouQiMx(string DekID);
        List<ZaoJia_De_BaoWenMx> GetAllAzBaoWenMx(string DekID);
        #endregion
        #region 声明需要执行Update的Sql
        /// <summary>
        /// Takes complete SQL text from the caller and reports the outcome as a bool.
        /// </summary>
        bool SetSqlUpdate(string DekID, string strSql);
        void SetQdSqlExcute(string strQdGf, string strSql);
        #endregion
        /// <summary>
        /// 从配比库中查找配比
        /// </summary>
        List<ZaoJia_De_RcjMx> GetPbFromPbk(string DekID, string strRcjbh);
        List<ZaoJia_De_Dwgj> GetDwgjFromRcj(string DekID, string strGjz);

        /// <summary>
        /// Takes several SQL statements at once as a list, with a single bool result.
        /// </summary>
        bool SetSqlExecute_Trans(string DekID, List<string> ListSql);

        string GetDeZj(string DekID,string strDebh);
        /// <summary>
        /// Runs caller-supplied SQL and returns the result as a List&lt;T&gt;, under the same
        /// class, new() constraint.
        /// </summary>
        List<T> GetDataFromSql<T>(string DekID, string strSql)
            where T : class, new();
        }
}
