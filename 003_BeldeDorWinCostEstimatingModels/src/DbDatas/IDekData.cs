using System;
using System.Collections.Generic;

namespace BeldeDor.Win.CostEstimating.Models.DbDatas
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
        Action<List<RcjDetail>> AfterRcjMx { get; set; }
        Action<List<object>> demo { get; set; }
        List<UnitPriceItem> GetAllDwgj(string DekID);
        List<UnitPriceItem> DwgjFromDebh(string DekID, string Debh, bool isFind = false);
        List<DirectItem> FindDxjx(string DekID, string jxbh);
        List<Remark> GetBz(string DekID, string strBzbh);
        List<StandardFee> GetBzf(string DekID, string strBzbh);
        List<ZaoJia_De_RcjTree> GetDeRcjTreePB(string DekID);
        List<ZaoJia_De_RcjTree> GetDeRcjTreeCL(string DekID);
        List<ZaoJia_De_RcjTree> GetDeRcjTreeJX(string DekID);
        List<ZaoJia_De_Detree> GetDeTree(string DekID);
        /// <summary>
        /// rcjId defaults to 1; that default is fixed into each compiled call, so changing it
        /// requires recompiling callers.
        /// </summary>
        List<CostLineItem> GetDezc(string DekID, string strDeBh, decimal Dexs, int rcjId = 1);
        List<UnitPriceItem> GetDwgjs(string DekID, string Zjh);
        List<MixRatio> GetHhl(string DekID, string strDeBh);
        List<InstallFeeItem> GetLstAzfy(string DekID, string fymc);
        List<DetailMaterial> GetLstAzQTZC(string DekID, string Debh);
        List<TemplateTool> GetMbGj(string DekID, string Debh_hnt, int Lx, bool bolDebh = false);
        List<TemplateTool> GetMbGjbyLx(string DekID, int Lx);
        List<RcjDetail> GetMyCl_MemoryClMc(string Bh, string DekID = "");
        List<RcjDetail> GetTSCl(string StrDekID, string StrScBh);
        List<ZaoJia_Qd_Qdxm> GetQdArea(string strQdGf, int Iscs, string qdbh);
        List<CostSummary> GetQdByZmFancha(string Qdgf, string DekID, string strDebh);
        List<CostSummary> GetCsQdByZmFancha(string Qdgf, string DekID, string strDebh ,string strQdQZ);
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
        /// <summary>
        /// Both results come back through out parameters, which C# requires the implementation to
        /// assign before any normal return.
        /// </summary>
        void GetQdzy(string DekID, string Qdbh, out List<ZaoJia_Qd_Qdzy> lstZy, out List<UnitPriceItem> lstZyDwgj);
        List<CostLineItem> GetRcjDezc(string DekID, string Bm, int RcjID = 1);
        List<RcjDetail> GetRcjZm(string DekID, string Bm);
        List<T> GetXmtzms<T>(string strQdGf, string Bm, string strxmtz) where T : class,new();
        List<T> GetOneXmtzms<T>(string strQdGf, string Bm, string strxmtz, string strxmtzms) where T : class,new();
        RcjDetail InsertMyCl_MemoryClMc(string MyClBm, string MyClMc, string MyClGg, string MyClDw, decimal MyClDj, string DekID = "", string DeID = "");
        void UpdateMyDeMc(string DekID, string Debh, string Demcxz);
        List<PbCategory> PbLbShow();
        List<RcjDetail> PbMx(string DekID, string Pbbh = "");
        List<RcjDetail> ClMx(string DekID);
        List<RcjDetail> JxMx(string DekID);
        string SelectDemc(string DekID, string strDebh);
        string GetDeZyhFromDek(string DekID, string debh);
        List<RcjDetail> GetDePb(string DekID, string debh);
        List<CostLineItem> GetDeZhuCai(string DekID, string debh);
        List<ZaoJia_De_AzZzFy> GetAzZzFy(string DekID, string strZjh, int intZmh);
        List<PaintPacking> GetAllAzYouQiBw(string DekID);
        List<PaintDetail> GetAllAzYouQiMx(string DekID);
        List<PackingDetail> GetAllAzBaoWenMx(string DekID);
        bool SetSqlUpdate(string DekID, string strSql);
        void SetQdSqlExcute(string strQdGf, string strSql);
        void SetQdSqlListExcute(string strQdGf, List<string> ListSql);
        List<RcjDetail> GetPbFromPbk(string DekID, string strRcjbh);
        List<UnitPriceItem> GetDwgjFromRcj(string DekID, string strGjz);
        List<ZaoJia_Qd_Qdxm> GetTxgsTree();
        List<ZaoJia_Qd_Qdxm> GetTxgspara_defines(string part_name);
        List<CostSummary> GetTxgspara_formula_defines(string part_name);
        /// <summary>
        /// Unlike the other lookups this returns an untyped System.Data.DataTable, so callers read
        /// columns by name or index.
        /// </summary>
        System.Data.DataTable GetTxgs_Tx(string strID);
        List<PaintDetail> GetYouQiTF(string DekID, string strDebh);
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
