using System;
using System.Collections.Generic;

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
    /// ByID is 0 and ByBh is 1, so an unset FanShi reads as ByID.
    /// </summary>
    public enum FanShi
    {
        ByID, ByBh
    }

    public  interface IDekData
    {
        /// <summary>
        /// Settable delegate properties; they hold null until something assigns them.
        /// </summary>
        Action<List<ZaoJia_De_RcjMx>> AfterRcjMx { get; set; }
        Action<List<object>> demo { get; set; }
        List<ZaoJia_De_Dwgj> GetAllDwgj(string DekID);
        List<ZaoJia_De_Dwgj> DwgjFromDebh(string DekID, string Debh, bool isFind = false);
        List<ZaoJia_De_Dxjx> FindDxjx(string DekID, string jxbh);
        List<ZaoJia_De_Bz> GetBz(string DekID, string strBzbh);
        List<ZaoJia_De_Bzf> GetBzf(string DekID, string strBzbh);
        List<ZaoJia_De_RcjTree> GetDeRcjTreePB(string DekID);
        List<ZaoJia_De_RcjTree> GetDeRcjTreeCL(string DekID);
        List<ZaoJia_De_RcjTree> GetDeRcjTreeJX(string DekID);
        List<ZaoJia_De_Detree> GetDeTree(string DekID);
        /// <summary>
        /// rcjId defaults to 1; that default is fixed into each compiled call, so changing it
        /// requires recompiling callers.
        /// </summary>
        List<ZaoJia_GC_Dezc> GetDezc(string DekID, string strDeBh, decimal Dexs, int rcjId = 1);
        List<ZaoJia_De_Dwgj> GetDwgjs(string DekID, string Zjh);
        List<ConversionRatio> GetHhl(string DekID, string strDeBh);
        List<ZaoJia_De_AzFyjs> GetLstAzfy(string DekID, string fymc);
        List<PriceEntry> GetLstAzQTZC(string DekID, string Debh);
        List<ZaoJia_GC_Mbgj> GetMbGj(string DekID, string Debh_hnt, int Lx, bool bolDebh = false);
        List<ZaoJia_GC_Mbgj> GetMbGjbyLx(string DekID, int Lx);
        List<ZaoJia_De_RcjMx> GetMyCl_MemoryClMc(string Bh, string DekID = "");
        List<ZaoJia_De_RcjMx> GetTSCl(string StrDekID, string StrScBh);
        List<ZaoJia_Qd_Qdxm> GetQdArea(string strQdGf, int Iscs, string qdbh);
        List<ZaoJia_GC_Zhys> GetQdByZmFancha(string Qdgf, string DekID, string strDebh);
        List<ZaoJia_GC_Zhys> GetCsQdByZmFancha(string Qdgf, string DekID, string strDebh ,string strQdQZ);
        /// <summary>
        /// The class, new() constraint limits T to reference types with a public parameterless
        /// constructor, which lets the implementation create result rows itself.
        /// </summary>
        List<T> GetQdGznr<T>(string strQdGf, string StrQdbm, int Iscs, bool Isbz = false) where T : class,new();
        List<QdSm> GetQdsm(string strQdgf, string Bm);
        List<T> GetQdTree<T>(string strQdGf, int IsCs) where T : class,new();
        List<T> GetQdTreeDetail<T>(string strQdGf, string strQdbh) where T : class,new();
        List<T> GetAllQdTree<T>(string strQdGf) where T : class, new();
        List<T> GetQdXmtz<T>(string strQdGf, string StrQdbm, int Iscs, bool Isbz = false) where T : class,new();
#if WPF
        // The WPF program reads a bill's features and work content by its QdID.
        List<T> GetQdXmtz<T>(string strQdGf, int intQdid, int Iscs, bool Isbz = false) where T : class, new();
        List<T> GetQdGznr<T>(string strQdGf, int intQdid, int Iscs, bool Isbz = false) where T : class, new();
#endif
        /// <summary>
        /// Both results come back through out parameters, which C# requires the implementation to
        /// assign before any normal return.
        /// </summary>
        void GetQdzy(string DekID, string Qdbh, out List<ZaoJia_Qd_Qdzy> lstZy, out List<ZaoJia_De_Dwgj> lstZyDwgj);
        List<ZaoJia_GC_Dezc> GetRcjDezc(string DekID, string Bm, int RcjID = 1);
        List<ZaoJia_De_RcjMx> GetRcjZm(string DekID, string Bm);
        List<T> GetXmtzms<T>(string strQdGf, string Bm, string strxmtz) where T : class,new();
        List<T> GetOneXmtzms<T>(string strQdGf, string Bm, string strxmtz, string strxmtzms) where T : class,new();
        ZaoJia_De_RcjMx InsertMyCl_MemoryClMc(string MyClBm, string MyClMc, string MyClGg, string MyClDw, decimal MyClDj, string DekID = "", string DeID = "");
        void UpdateMyDeMc(string DekID, string Debh, string Demcxz);
        List<QuotaCategory> PbLbShow();
        List<ZaoJia_De_RcjMx> PbMx(string DekID, string Pbbh = "");
        List<ZaoJia_De_RcjMx> ClMx(string DekID);
        List<ZaoJia_De_RcjMx> JxMx(string DekID);
        string SelectDemc(string DekID, string strDebh);
        string GetDeZyhFromDek(string DekID, string debh);
        List<ZaoJia_De_RcjMx> GetDePb(string DekID, string debh);
#if WPF
        /// <summary>isRemovehnt：去掉编码含 HNT 或 SJ 的配比</summary>
        List<ZaoJia_De_RcjMx> GetDePb(string DekID, string debh, bool isRemovehnt);
        /// <summary>按 sql 查询定额库，结果逐行映射为 T</summary>
        List<T> GetDataFromSql<T>(string DekID, string strSql) where T : class, new();
#endif
        List<ZaoJia_GC_Dezc> GetDeZhuCai(string DekID, string debh);
        List<ZaoJia_De_AzZzFy> GetAzZzFy(string DekID, string strZjh, int intZmh);
        List<PipelineMessage> GetAllAzYouQiBw(string DekID);
        List<PipelineDetail> GetAllAzYouQiMx(string DekID);
        List<ZaoJia_De_BaoWenMx> GetAllAzBaoWenMx(string DekID);
        bool SetSqlUpdate(string DekID, string strSql);
        void SetQdSqlExcute(string strQdGf, string strSql, params System.Data.SQLite.SQLiteParameter[] parameters);
        void SetQdSqlListExcute(string strQdGf, List<string> ListSql);
        List<ZaoJia_De_RcjMx> GetPbFromPbk(string DekID, string strRcjbh);
        List<ZaoJia_De_Dwgj> GetDwgjFromRcj(string DekID, string strGjz);
        List<ZaoJia_Qd_Qdxm> GetTxgsTree();
        List<ZaoJia_Qd_Qdxm> GetTxgspara_defines(string part_name);
        List<ZaoJia_GC_Zhys> GetTxgspara_formula_defines(string part_name);
        /// <summary>
        /// Unlike the other lookups this returns an untyped System.Data.DataTable, so callers read
        /// columns by name or index.
        /// </summary>
        System.Data.DataTable GetTxgs_Tx(string strID);
        List<PipelineDetail> GetYouQiTF(string DekID, string strDebh);
        bool SetSqlExecute_Trans(string DekID, List<string> ListSql);
    }


    public interface IFactory
    {
        IDekData CreatDbEntity();
    }

    /// <summary>
    /// Pb is 0 and Jx is 1; default(PbOrJx) is Pb.
    /// </summary>
    public enum PbOrJx
    {
        Pb, Jx
    }
}
