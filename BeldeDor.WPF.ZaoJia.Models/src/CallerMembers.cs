using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

// Members the WPF program (BeldeDor.WPF.ZaoJia) reads on the model classes under its own names, where the models held none of that
// name: plain values, or, where the model holds the value under another spelling (Bh/bh, Mc/Name, ...), a property
// that reads and writes that one. Built in both builds of BeldeDor.WPF.ZaoJia.Models; each class is declared partial in its file.
namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Holds only the loss quantity ClssjfGcl, which is 0 until set.
    /// </summary>
    public class PbjzInfo
    {
        public decimal ClssjfGcl { get; set; }
    }

    public partial class ZaoJia_GC_Dezc
    {
        public string Df { get; set; }
        public bool IsGfzc { get; set; }
        /// <summary>
        /// Id and ID are one value; writing either changes both.
        /// </summary>
        public int Id { get { return ID; } set { ID = value; } }
        // Text and lists that the calculation and the bid writers call into read empty while unset (ParentSl, a
        // divisor, reads 1), also on lines that binary deserialization brings back without running initializers.
        private string rcjGlhGc;
        public string RcjGlhGc { get { return rcjGlhGc ?? ""; } set { rcjGlhGc = value; } }
        public bool IsZhicai { get; set; }
        public int XMMXLB { get; set; }
        public decimal Cbffl { get; set; }
        public string LbFlag { get; set; }
        /// <summary>
        /// RcjBh, Code and Bh are one value; writing any of them changes all three.
        /// </summary>
        public string RcjBh { get { return Bh; } set { Bh = value; } }
        public string RcjGlhGcHz { get; set; }
        public int EDbj { get; set; }
        public bool IsLsj { get; set; }
        /// <summary>The line's depth under the lines it is split from (PbParent): 0 for a line of its own.</summary>
        public int Lvx { get { return PbParent == null ? 0 : PbParent.Lvx + 1; } }
        public string Lx { get; set; }
        public int PbZt { get; set; }
        public string Zt { get; set; }
        /// <summary>
        /// Name and Mc are one value.
        /// </summary>
        public string Name { get { return Mc; } set { Mc = value; } }
        public string CalcJSFS { get; set; }
        public decimal GLJ { get; set; }
        public bool IsDczc { get; set; }
        public string Nmxh { get; set; }
        public int ParentYsidJx { get; set; }
        public string FjID { get; set; }
        public bool FromRcjSjsl { get; set; }
        public bool IsFromChaiFenFenBuFenXianXiangMu { get; set; }
        public bool IsFromDaPiao { get; set; }
        public decimal Lzj { get; set; }
        /// <summary>
        /// Parent and PbParent are one field, so setting Parent also changes Lvx.
        /// </summary>
        public ZaoJia_GC_Dezc Parent { get { return PbParent; } set { PbParent = value; } }
        public string Item { get; set; }
        public int Tsc { get; set; }
        public bool 评标 { get; set; }
        public bool blLbsd { get; set; }
        /// <summary>The name of the line's kind (主材, 设备, ...) as the rate books' RcjLbMx list gives it.</summary>
        public string Cllx => GlobalZaoJia.gSet.DeData.RcjMxList.Where(h => h.RcjLb == RcjLb && h.RcjLbMx == RcjLbMx).Select(h => h.RcjLbMxMc).FirstOrDefault();
        public string Code { get { return Bh; } set { Bh = value; } }
        public string Dm { get; set; }
        public string FwType { get; set; }
        public bool IsUserFw { get; set; }
        private string jsjc;
        public string Jsjc { get { return jsjc ?? ""; } set { jsjc = value; } }
        public int Lb { get; set; }
        public string Mcgg { get; set; }
        public int PId { get; set; }
        /// <summary>The line's category (RcjLb 1, 2, 3) as the unit window's labour/material/machine panel groups it.</summary>
        public string RcjLbString => RcjLb == 1 ? "人 工 费" : RcjLb == 2 ? "材 料 费" : RcjLb == 3 ? "机 械 费" : "";
        public bool SpRongLiang { get; set; }
        public decimal Tbjbf { get; set; }
        public string Wdh { get; set; }
        public int XHz { get; set; }
        public string XmSort { get; set; }
        public string Bgsbl { get; set; }
        public int ChaiMitaZa { get; set; }
        public string DeBh { get; set; }
        public string Dezbh { get; set; }
        /// <summary>
        /// Dj and Xxj are one value.
        /// </summary>
        public decimal Dj { get { return Xxj; } set { Xxj = value; } }
        public string dwgcbh { get; set; }
        private string _dwnrbh;
        /// <summary>
        /// Empty while unset, by the same rule as RcjGlhGc.
        /// </summary>
        public string dwnrbh { get { return _dwnrbh ?? ""; } set { _dwnrbh = value; } }
        public int FID { get; set; }
        public string Gcdwid { get; set; }
        public string Gljz { get; set; }
        public int InMc { get; set; }
        public bool IsFyj { get; set; }
        public bool IsGl { get; set; }
        public bool IsJxf { get; set; }
        public bool IsMenChuang { get; set; }
        public bool IsSpec { get; set; }
        public bool IsZhf { get; set; }
        public string Jrf { get; set; }
        public string Jrsl { get; set; }
        public string JsgszhzDef { get; set; }
        public string Mchglid { get; set; }
        public string ParentBH { get; set; }
        public int ParentYsid { get; set; }
        public string PDSort { get; set; }
        public ulong RcyKey { get; set; }
        public string Sjf { get; set; }
        public decimal Tbzcf { get; set; }
        public string ZcXzwlxFlag { get; set; }
        public string Zhmc { get; set; }
        public bool 商务标 { get; set; }
        public bool 技术标 { get; set; }
        public string BdzyBh { get; set; }
        public string ByFatherSysid { get; set; }
        public string Cc { get; set; }
        private List<string> _clZhyFhxs;
        /// <summary>
        /// The first read creates and keeps a list, so items added to the returned list stay.
        /// Assigning null makes the next read create a new empty one.
        /// </summary>
        public List<string> clZhyFhxs { get { return _clZhyFhxs ?? (_clZhyFhxs = new List<string>()); } set { _clZhyFhxs = value; } }
        private string cskz2;
        /// <summary>
        /// Cskz2 and Cskz3 read "" while unset or after null is assigned.
        /// </summary>
        public string Cskz2 { get { return cskz2 ?? ""; } set { cskz2 = value; } }
        private string cskz3;
        public string Cskz3 { get { return cskz3 ?? ""; } set { cskz3 = value; } }
        public int cskzcsid100 { get; set; }
        public int cskzcsid11 { get; set; }
        public int cskzcsid22 { get; set; }
        public int cskzcsid33 { get; set; }
        public int cskzcsid44 { get; set; }
        public int cskzcsid55 { get; set; }
        public int cskzcsid66 { get; set; }
        public int cskzcsid77 { get; set; }
        public int cskzcsid88 { get; set; }
        public int cskzcsid99 { get; set; }
        public string CSXMBH { get; set; }
        public int csxmID1 { get; set; }
        public int csxmID100 { get; set; }
        public int csxmID11 { get; set; }
        public int csxmID2 { get; set; }
        public int csxmID22 { get; set; }
        public int csxmID3 { get; set; }
        public int csxmID33 { get; set; }
        public int csxmID44 { get; set; }
        public int csxmID55 { get; set; }
        public int csxmID66 { get; set; }
        public int csxmID77 { get; set; }
        public int csxmID88 { get; set; }
        public int csxmID99 { get; set; }
        public object DePe { get; set; }
        public string Dezclb { get; set; }
        public string Dezno { get; set; }
        public string DxId { get; set; }
        public string Fbfxdm { get; set; }
        public int fbfxID { get; set; }
        public int Flags { get; set; }
        public string Frcmc { get; set; }
        public int Fwcj { get; set; }
        public string Gclx { get; set; }
        public string Gczdm { get; set; }
        /// <summary>
        /// Ggxh reads and writes GgXh, which reads and writes Gg, so all three are one value.
        /// </summary>
        public string Ggxh { get { return GgXh; } set { GgXh = value; } }
        public string GgXh { get { return Gg; } set { Gg = value; } }
        public int ID_YSQD { get; set; }
        public string intType { get; set; }
        public int IsDe { get; set; }
        public bool IsHaveChaiFen { get; set; }
        public bool Isqddj { get; set; }
        public bool IsShouZiPipei { get; set; }
        public bool IsSpXiangMu { get; set; }
        public bool IsUserDY { get; set; }
        public int Isxm { get; set; }
        public bool IsYt { get; set; }
        public bool IsZgYt { get; set; }
        public string Jgsm { get; set; }
        public string JSqMc { get; set; }
        public string Level { get; set; }
        /// <summary>
        /// Set by the initializer only. Unlike clZhyFhxs, a null assigned here reads back as null.
        /// </summary>
        public List<ZaoJia_GC_Dezc> ListAll { get; set; } = new List<ZaoJia_GC_Dezc>();
        public decimal Lz { get; set; }
        public int Ml { get; set; }
        private decimal? parentSl;
        /// <summary>
        /// Reads 1 only while never set. Once set, even to 0, the stored value is read: never set
        /// gives 1, set to 0 gives 0.
        /// </summary>
        public decimal ParentSl { get { return parentSl ?? 1; } set { parentSl = value; } }
        public string Pbm { get; set; }
        public decimal Pbyt { get; set; }
        public string PID { get; set; }
        public int Prgc { get; set; }
        public string RcClSysID { get; set; }
        public string Rcdm { get; set; }
        public string Rcdm1 { get; set; }
        public int RcjZE { get; set; }
        public int SDType { get; set; }
        public int Slbdbhs { get; set; }
        public string strBigType { get; set; }
        public string strSmallType { get; set; }
        public decimal Tbjqf { get; set; }
        public decimal Tbjzc { get; set; }
        public string Type { get; set; }
        public string Xh { get; set; }
        public string Xmmc { get; set; }
        /// <summary>
        /// ysid, YsID and Ysid are one value.
        /// </summary>
        public int ysid { get { return Ysid; } set { Ysid = value; } }
        public int Yspid { get; set; }
        public int Zcxsh { get; set; }
        public decimal Zgxxj { get; set; }
        public decimal Zhsjfy { get; set; }
        public string Zhys_PID { get; set; }
        public decimal Zhysfy { get; set; }
        public string Zybj { get; set; }
        public bool 含量批量材料 { get; set; }
        public decimal hj { get; set; }
        public int rcj_lb { get; set; }
        public int rcj_lb_mx { get; set; }
        public decimal EDbsl { get; set; }
        public decimal Sjgcl { get; set; }
        /// <summary>The mix basis of the line; the bid writer groups its lines by its loss quantity.</summary>
        public PbjzInfo Pbjz { get; set; } = new PbjzInfo();
        public decimal Gczl { get; set; }
        public decimal Jdj { get; set; }
        public decimal SjElfge { get; set; }
        public string Remark1 { get; set; }
        public decimal 其它费用 { get; set; }
        public decimal 单价 { get; set; }
        public decimal 系数 { get; set; }
        public decimal Rcf { get; set; }
        public int Dez_Need { get; set; }
        public string Dez_Code { get; set; }
        public int Ysid_Parent { get; set; }
        public string SysID { get; set; }
        public string Fwjsj { get; set; }
        public string Fwjsm { get; set; }
        public decimal 利润 { get; set; }
        public decimal 数量 { get; set; }
        public decimal SlYs { get; set; }
        public string Pid { get; set; }
        public string Sjlx { get; set; }
        public int YsID { get { return Ysid; } set { Ysid = value; } }
        public bool IsSave { get; set; }
        public decimal 税率 { get; set; }
        public decimal Rgfy { get; set; }
        public decimal Clfy { get; set; }
        public decimal Jxfy { get; set; }
        public decimal Hj { get; set; }
        public decimal Jrhj { get; set; }
    }
    public partial class ZaoJia_GC_RcjHz
    {
        /// <summary>
        /// Id and ID are one value.
        /// </summary>
        public int Id { get { return ID; } set { ID = value; } }
        public string Dm { get; set; }
        public string Lx { get; set; }
        public int Rltj { get; set; }
        public string Zt { get; set; }
        public string JsBz { get; set; }
        public string Gcdwid { get; set; }
        public string Gljz { get; set; }
        public string Mchglid { get; set; }
        public string Gclb { get; set; }
        /// <summary>
        /// Dj and Xxj are one value.
        /// </summary>
        public decimal Dj { get { return Xxj; } set { Xxj = value; } }
        public int FlagHz1 { get; set; }
        public string Guid { get; set; }
        public string JsgszhzDef { get; set; }
        public string PDSort { get; set; }
        public string Item { get; set; }
        public string Rcjbh { get; set; }
        public bool Isqddj { get; set; }
        // Empty while unset, also on rows that binary deserialization brings back without running initializers.
        private string rcjGlhGc;
        public string RcjGlhGc { get { return rcjGlhGc ?? ""; } set { rcjGlhGc = value; } }
        private string _类别;
        public string 类别 { get { return _类别 ?? ""; } set { _类别 = value; } }
        public string Bgsbl { get; set; }
        /// <summary>
        /// Bm, Code, bh and SeBh are four names for Bh; writing any one of them changes them all.
        /// </summary>
        public string Bm { get { return Bh; } set { Bh = value; } }
        public string BWBH { get; set; }
        public string dwid { get; set; }
        public string FwType { get; set; }
        public bool IsSubHj { get; set; }
        public string Jrf { get; set; }
        public string Jrsl { get; set; }
        public string Name { get { return Mc; } set { Mc = value; } }
        public string Sjf { get; set; }
        public string xxmid { get; set; }
        public int Ysid { get; set; }
        public string ZjModel { get; set; }
        public bool blLbsd { get; set; }
        public string Code { get { return Bh; } set { Bh = value; } }
        public decimal Hjbx { get; set; }
        public decimal Hjje { get; set; }
        public string Hsl { get; set; }
        public bool IsUserFw { get; set; }
        public string Tzdm { get; set; }
        public string Wdh { get; set; }
        public string Xhl { get; set; }
        public string XmSort { get; set; }
        public string bh { get { return Bh; } set { Bh = value; } }
        public int Cllb { get; set; }
        public decimal dej { get { return Dej; } set { Dej = value; } }
        public string dw { get { return Dw; } set { Dw = value; } }
        public string Fbfxdm { get; set; }
        public int FlagHz { get; set; }
        public string Frcmc { get; set; }
        public string Gczdm { get; set; }
        public string GetgclcXmjgbb { get; set; }
        public string GetGclrcjbbforGclcsortQdcl { get; set; }
        public string GetGclrcjbbforsortQdcl { get; set; }
        /// <summary>
        /// GgXh reads and writes Gg, and Ggxh below goes through GgXh, so all three are one value.
        /// </summary>
        public string GgXh { get { return Gg; } set { Gg = value; } }
        public string IElement { get; set; }
        public bool IsZhh { get; set; }
        public string mc { get { return Mc; } set { Mc = value; } }
        public string Rcdm { get; set; }
        public string RcjGlhGcHz { get; set; }
        /// <summary>
        /// A string view of RcjLb: "2" stores 2, null stores 0, and non-numeric text throws.
        /// </summary>
        public string RCJLB { get { return RcjLb.ToString(); } set { RcjLb = Convert.ToInt32(value); } }
        public string SeBh { get { return Bh; } set { Bh = value; } }
        public string SysID { get; set; }
        public string UnitId { get; set; }
        public string WElement { get; set; }
        public decimal BjYs { get; set; }
        public decimal BzjgHz { get; set; }
        public string C2 { get; set; }
        public string ClDM { get; set; }
        public string ClName { get; set; }
        public string ConvertDm { get; set; }
        public string DePrice { get; set; }
        public int DeZCID { get; set; }
        public int Flg { get; set; }
        public decimal GcHj { get; set; }
        public string Gclx { get; set; }
        public string Gglb { get; set; }
        public string Ggxh { get { return GgXh; } set { GgXh = value; } }
        public string Gjdm { get; set; }
        public string Gjdm_Dyxs { get; set; }
        public string Gjdm_Yh { get; set; }
        public int GouCheng { get; set; }
        public int HzysId { get; set; }
        public int Sysszj { get; set; }
        public string Ialb { get; set; }
        public string intType { get; set; }
        public bool IsGl { get; set; }
        public bool IsLockZgJg { get; set; }
        public bool IsShouZiPipei { get; set; }
        public bool IsYongGong { get; set; }
        public string Jgsm { get; set; }
        /// <summary>
        /// Lb, RCJLB and RcjLb are one value.
        /// </summary>
        public int Lb { get { return RcjLb; } set { RcjLb = value; } }
        /// <summary>
        /// Lock_qf and IsLock are one value.
        /// </summary>
        public bool Lock_qf { get { return IsLock; } set { IsLock = value; } }
        public string Mjmc { get; set; }
        /// <summary>
        /// Unlike RCJLB, rcj_lb and rcj_lb_mx are fields of their own and do not follow RcjLb or
        /// RcjLbMx.
        /// </summary>
        public string rcj_lb { get; set; }
        public string rcj_lb_mx { get; set; }
        public string Rclx { get; set; }
        public string strBigType { get; set; }
        public string strSmallType { get; set; }
        public string Type { get; set; }
        public string Tzbz { get; set; }
        public string WldmGc { get; set; }
        public string WldmGcHz { get; set; }
        public string xh { get; set; }
        public string XxDePrice { get; set; }
        public string Xxylx { get; set; }
        /// <summary>
        /// ysid and Ysid are one value.
        /// </summary>
        public int ysid { get { return Ysid; } set { Ysid = value; } }
        public decimal ZgHj { get; set; }
        // The summary row itself, as StrcutRcjHz.RcjHz is the row that a StrcutRcjHz wraps.
        public ZaoJia_GC_RcjHz RcjHz { get { return this; } }
        /// <summary>
        /// 合计市场价 is XHj. 合计 and Hj below are separate fields and are not computed from it.
        /// </summary>
        public decimal 合计市场价 { get { return XHj; } set { XHj = value; } }
        public decimal Rcf { get; set; }
        public int JxCl { get; set; }
        public string FzInput { get; set; }
        public int RgCl { get; set; }
        public string Clx { get; set; }
        public string DfTag { get; set; }
        public int MmXs { get; set; }
        public int CzYl1 { get; set; }
        public decimal 合计 { get; set; }
        public decimal Hj { get; set; }
        public decimal Jrhj { get; set; }
        public bool Sfzg { get; set; }
        public bool Sfjg { get; set; }
        public string Zlb { get; set; }
    }
    public partial class ZaoJia_GC_Zhys
    {
        /// <summary>
        /// Id, ID, id and ysid all read and write Ysid. Ysid_Parent and ParentYsid are separate
        /// fields.
        /// </summary>
        public int Id { get { return Ysid; } set { Ysid = value; } }
        public int ID { get { return Ysid; } set { Ysid = value; } }
        public string Flag { get; set; }
        public decimal sjgcl_Qd { get; set; }
        public string DeBh { get; set; }
        public string Jjgc { get; set; }
        public int Flg { get; set; }
        /// <summary>
        /// ZimuType and Zmlb are one value.
        /// </summary>
        public string ZimuType { get { return Zmlb; } set { Zmlb = value; } }
        public int Zhlb { get; set; }
        public string Zhclgf { get; set; }
        // The text the calculation calls into reads empty while unset, also on rows that binary deserialization
        // brings back without running initializers.
        private string fbfxId;
        public string FbfxId { get { return fbfxId ?? ""; } set { fbfxId = value; } }
        public string Version { get; set; }
        /// <summary>
        /// Goes through FbfxId, so it also reads "" while unset.
        /// </summary>
        public string Fbfxid { get { return FbfxId; } set { FbfxId = value; } }
        private string gylcsxId;
        public string GylcsxId { get { return gylcsxId ?? ""; } set { gylcsxId = value; } }
        public string Hang { get; set; }
        public bool IsBlank { get; set; }
        public int IsFbFx { get; set; }
        public int IsZty { get; set; }
        public int JzYs { get; set; }
        public int Level { get; set; }
        public string Zylx { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// ClID and CLID are one value.
        /// </summary>
        public string ClID { get { return CLID; } set { CLID = value; } }
        public string CLID { get; set; }
        public string FBGCLX { get; set; }
        public int Ffid { get; set; }
        public decimal Fy2 { get; set; }
        public string gc_bh { get; set; }
        public bool IsFb { get; set; }
        public bool IsHuizong { get; set; }
        public bool Isxm { get; set; }
        public int JhzjLx { get; set; }
        public string Order { get; set; }
        public int ParentYsid { get; set; }
        /// <summary>
        /// Pid and PID are separate fields despite the same letters.
        /// </summary>
        public string Pid { get; set; }
        public string PID { get; set; }
        public char Sblb { get; set; }
        public int Sbsl { get; set; }
        public string String1 { get; set; }
        public string Xlh { get; set; }
        public string Zhxh { get; set; }
        public int ZhyId { get; set; }
        public string Zhysid { get; set; }
        public int AddSlByZxcs { get; set; }
        public int Bdelete { get; set; }
        public int Bh_IntType { get; set; }
        public int Bit { get; set; }
        public int Break { get; set; }
        public int Cch_Ysid { get; set; }
        private string codecjfx;
        public string Codecjfx { get { return codecjfx ?? ""; } set { codecjfx = value; } }
        public int Cxh { get; set; }
        public string DataType { get; set; }
        public string Dezbh { get; set; }
        private string _dwmeidm;
        public string dwmeidm { get { return _dwmeidm ?? ""; } set { _dwmeidm = value; } }
        public string DxId { get; set; }
        public string Fbcxh { get; set; }
        public string Fbfid { get; set; }
        public string Fbfx { get; set; }
        public string FbfxBh { get; set; }
        public string FlCMID { get; set; }
        public string Flid { get; set; }
        /// <summary>
        /// Gcl and Sjgcl are one value.
        /// </summary>
        public decimal Gcl { get { return Sjgcl; } set { Sjgcl = value; } }
        public string Gclpx { get; set; }
        /// <summary>The line's sub-lines by Ysid.</summary>
        public Dictionary<int, ZaoJia_GC_Zhys> gOllZys => Children.GroupBy(c => c.Ysid).ToDictionary(g => g.Key, g => g.First());
        public int id { get { return Id; } set { Id = value; } }
        public bool IsCalAddMaterials { get; set; }
        public bool IsCb { get; set; }
        public bool IsComp { get; set; }
        public bool IsCsf { get; set; }
        public bool IsDelYgf { get; set; }
        public bool IsDlf { get; set; }
        /// <summary>
        /// A bool view of IsFbFx. Any non-zero value reads true, and writing stores 1 or 0, so an
        /// IsFbFx of 2 read and written back becomes 1. IsFb is a separate field.
        /// </summary>
        public bool IsFbfx { get { return IsFbFx != 0; } set { IsFbFx = value ? 1 : 0; } }
        public bool IsHj { get; set; }
        public bool IsIncludeYgf { get; set; }
        /// <summary>
        /// IsSelected and IsSel are one value.
        /// </summary>
        public bool IsSelected { get { return IsSel; } set { IsSel = value; } }
        public bool IsUseLowestPrice { get; set; }
        public bool IsUseLowestTaxPrice { get; set; }
        public bool IsUseZjPriority { get; set; }
        public bool IsYss { get; set; }
        public bool IsZjzdf { get; set; }
        public int JjCsxm { get; set; }
        public decimal? Jrclf { get; set; }
        public decimal? Jrf { get; set; }
        public decimal? Jrjxjsf { get; set; }
        public decimal? Jrrgf { get; set; }
        public decimal? Jrrgjsf { get; set; }
        /// <summary>
        /// MingCheng and Mc are one value; Dwmc below is Dw.
        /// </summary>
        public string MingCheng { get { return Mc; } set { Mc = value; } }
        public string Rcs { get; set; }
        public decimal? Rz { get; set; }
        public decimal? Sb { get; set; }
        public bool Sfdf { get; set; }
        public decimal Sl { get; set; }
        public string Sxh { get; set; }
        public string TagData { get; set; }
        public decimal? Tscl { get; set; }
        public decimal? Tszc { get; set; }
        public int Tx { get; set; }
        public string XmLxCode { get; set; }
        public string XssFbfxxh { get; set; }
        /// <summary>The fee category of the line, by which the fee programs pick it.</summary>
        public int Xuhao { get { return Qfid; } set { Qfid = value; } }
        public int ysid { get { return Ysid; } set { Ysid = value; } }
        public int Ysid_Parent { get; set; }
        public string Zhys { get; set; }
        public int Zjzdf { get; set; }
        public decimal Hsf { get; set; }
        public string Xssx { get; set; }
        public string Xssxs { get; set; }
        public string Dwmc { get { return Dw; } set { Dw = value; } }
        public string Ppxh { get; set; }
    }
    public partial class ZaoJia_GC_Jjcx
    {
        public string Dm { get; set; }
        public string Cxid { get; set; }
        /// <summary>
        /// Code is Bh, and Name below is Mc.
        /// </summary>
        public string Code { get { return Bh; } set { Bh = value; } }
        public string Param { get; set; }
        public string String1 { get; set; }
        public string Gclb { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Xmmc and Fym are both FyMc.
        /// </summary>
        public string Xmmc { get { return FyMc; } set { FyMc = value; } }
        public string Fym { get { return FyMc; } set { FyMc = value; } }
        public bool IsUpdateFl { get; set; }
        public string Paixu { get; set; }
        public string Fbfid { get; set; }
        public string FbfxBh { get; set; }
        public string Fl_sf { get; set; }
        public string Flbh { get; set; }
        public string Flid { get; set; }
        /// <summary>
        /// Fybh and FyBh are one value despite the differing case.
        /// </summary>
        public string Fybh { get { return FyBh; } set { FyBh = value; } }
        public string Guid { get; set; }
        public bool IsSelected { get; set; }
        // The fee line belongs to the program and the lines of its fee category (Qfid).
        public List<int> Listjjcxindex => new List<int> { Qfid };
        public string Mingxi { get; set; }
        public string Name { get { return Mc; } set { Mc = value; } }
        public string Pid { get; set; }
        /// <summary>
        /// xuhao and Qfid are one value.
        /// </summary>
        public int xuhao { get { return Qfid; } set { Qfid = value; } }
        public decimal TzSumRoundx { get; set; }
    }
    public partial class ZaoJia_Property
    {
        /// <summary>
        /// Guid and s_GcGuid are both GcGuid.
        /// </summary>
        public string Guid { get { return GcGuid; } set { GcGuid = value; } }
        /// <summary>The entry's data kind (the program's ZjDataType): a unit project (Lb 3) is 1, GC; the others 0.</summary>
        public int gc_dwg_type => Lb == 3 ? 1 : 0;
        public string Ysid { get; set; }
        public decimal Bl { get; set; }
        /// <summary>
        /// GcName, gXmMingCheng and Mc are one value; only GcName can be assigned.
        /// </summary>
        public string GcName { get { return Mc; } set { Mc = value; } }
        /// <summary>The group that holds the calculation entries (JSFF, FBFX_JSLB), the one TaxMethod reads: DWGC for a unit, else XMGK.</summary>
        public string GcqdName => Lb == 3 ? "DWGC" : "XMGK";
        public bool IsDelete { get; set; }
        /// <summary>The entry's kind as the reports name it: a unit project (Lb 3) is 单位工程; the others are empty.</summary>
        public string Lx => Lb == 3 ? "单位工程" : "";
        public System.Guid ParentId { get; set; }
        public string Rgzdj { get; set; }
        public string s_GcGuid { get { return GcGuid; } set { GcGuid = value; } }
        public string tabguid { get; set; }
        public string compareSscbhy { get; set; }
        public string CpGuid { get; set; }
        public string Dwgcbh { get; set; }
        public string Dwgclx { get; set; }
        public string Gcdjb { get; set; }
        public int GcLx { get; set; }
        public string gcxx { get; set; }
        public string GguGuid { get; set; }
        public string Id { get; set; }
        public string SeqGuid { get; set; }
        public int xmtype { get; set; }
        public string Zmc { get; set; }
        // The status bar's values: the name, the total, the tax method (JSFF) and the VAT rate adjustment (YGZSLTZ).
        public string gXmMingCheng => Mc;
        public decimal m_gcZongJia => Zzj;
        public string gActiveJsff => TaxMethod;
        /// <summary>
        /// A null VatRateSetting reads "", while gActiveJsff passes a null TaxMethod through as
        /// null.
        /// </summary>
        public string gActiveGc => VatRateSetting ?? "";
        /// <summary>The project tree row's visibility, which the level buttons set through IsExpand (IsVisible raises it).</summary>
        public bool RowFlag => IsVisible;
    }
    public partial class ZaoJia_GC_JjcxList
    {
        public string Dm { get; set; }
        public int Id { get; set; }
        public string Tgdm { get; set; }
        /// <summary>The fee category (Qfid) whose lines and fee lines the program covers.</summary>
        public List<int> Listjjcxindex => new List<int> { Qfid };
        public string _Jbxzlb { get; set; }
        public string _Jjcx { get; set; }
        public string Dfid { get; set; }
        public string Fid { get; set; }
        public decimal Fl { get; set; }
        public string Guid { get; set; }
        public int JjffID { get; set; }
        public string JjlxId { get; set; }
        public string Qflb { get; set; }
        public string Nr { get; set; }
        public string _Jbxzbh { get; set; }
    }
    public partial class ZaoJia_De_Dwgj
    {
        public int QfID { get; set; }
        public int ZMLX { get; set; }
        public bool IsExpand { get; set; }
        public int Cch { get; set; }
        /// <summary>
        /// Bh and Debh are one value, as are Zyh and Zjh, and Name and Demc.
        /// </summary>
        public string Bh { get { return Debh; } set { Debh = value; } }
        /// <summary>
        /// Parent and Children are not linked. Adding a child does not set its Parent, and setting
        /// Parent does not add to Children.
        /// </summary>
        public ZaoJia_De_Dwgj Parent { get; set; }
        public string Thsl { get; set; }
        /// <summary>
        /// Has no setter, so the list is filled but never replaced.
        /// </summary>
        public List<ZaoJia_De_Dwgj> Children { get; } = new List<ZaoJia_De_Dwgj>();
        public string Zyh { get { return Zjh; } set { Zjh = value; } }
        public string DeID { get; set; } = "";
        public string Dwgjbh { get; set; }
        public string Name { get { return Demc; } set { Demc = value; } }
        public decimal Qtffl { get; set; }
    }
    public partial class ZaoJia_GC_Mbgj
    {
        public decimal Gcl { get; set; }
        public decimal Xs { get; set; }
        /// <summary>
        /// Ysid_Gl and Ysid_gl are one value despite the differing case.
        /// </summary>
        public int Ysid_Gl { get { return Ysid_gl; } set { Ysid_gl = value; } }
        public string DyQd { get; set; }
        public int Xh { get; set; }
        public string Ysfxid { get; set; }
        public int Ysid_Gcl { get; set; }
        public int Zhlb { get; set; }
        public List<ZaoJia_GC_Zhys> ZhysOrExpGl { get; set; } = new List<ZaoJia_GC_Zhys>();
        public string Ej1zysid { get; set; }
        public string Yjzysid { get; set; }
        public string Ysid_hang { get; set; }
        public string ZhysMapSfid { get; set; }
        public int Fkid { get; set; }
        public int Fkid0 { get; set; }
        public int Fzhdid { get; set; }
    }
    public partial class ZaoJia_GC_Zgjclb
    {
        public bool IsSb { get; set; }
        public decimal TbDj { get; set; }
        public decimal Dej { get; set; }
        public string Id { get; set; }
        public bool ifUsed { get; set; }
        public bool IsJg { get; set; }
        // The codes of the summary rows (LstDm) and of the quota lines (LstDe) that the entry covers: empty while
        // unset, also on rows that binary deserialization brings back without running initializers.
        private List<string> lstDm;
        public List<string> LstDm { get { return lstDm ?? (lstDm = new List<string>()); } set { lstDm = value; } }
        /// <summary>
        /// bh, dj, dw, mc and sl are the lower-case names of Bh, Dj, Dw, Mc and Sl. Dej is a
        /// separate field.
        /// </summary>
        public string bh { get { return Bh; } set { Bh = value; } }
        public decimal dj { get { return Dj; } set { Dj = value; } }
        public string dw { get { return Dw; } set { Dw = value; } }
        private List<string> lstDe;
        public List<string> LstDe { get { return lstDe ?? (lstDe = new List<string>()); } set { lstDe = value; } }
        public string mc { get { return Mc; } set { Mc = value; } }
        public string RcjSysID { get; set; }
        public decimal sl { get { return Sl; } set { Sl = value; } }
    }
    public partial class ZaoJia_GC_QdRcj
    {
        public bool IsJg { get; set; }
        public string Bgsbl { get; set; }
        public int Id { get; set; }
        public bool Isxz { get; set; }
        public bool IsZcj { get; set; }
        public string Jrf { get; set; }
        public string Jrsl { get; set; }
        public string Sjf { get; set; }
        // Empty while unset, also on rows that binary deserialization brings back without running initializers.
        private string xxm;
        public string Xxm { get { return xxm ?? ""; } set { xxm = value; } }
        public decimal DeGclSl { get; set; }
        public string Fbfxdm { get; set; }
        public int FlagFz { get; set; }
        public int FlagHz { get; set; }
        /// <summary>
        /// GgXh is Gg, and Name below is Mc.
        /// </summary>
        public string GgXh { get { return Gg; } set { Gg = value; } }
        public bool IsClf { get; set; }
        public bool IsRgf { get; set; }
        public bool IsZb { get; set; }
        public int Lb { get; set; }
        public string Mcgg { get; set; }
        public string Name { get { return Mc; } set { Mc = value; } }
        public string ParentRcj { get; set; }
        public string RcjBh { get; set; }
        public string RcjDm { get; set; }
        public int SDType { get; set; }
        public string Xh { get; set; }
        public decimal Jrhj { get; set; }
        public decimal Hj { get; set; }
        public string Tzbz { get; set; }
    }
    public partial class ZaoJia_GC_FtMb
    {
        public decimal FtBl { get; set; }
        public decimal YsJe { get; set; }
        public decimal Bchj { get; set; }
        public decimal FtJe { get; set; }
        public decimal Yssl { get; set; }
        public decimal Zj { get; set; }
        public decimal Zhje { get; set; }
        public string Bh { get; set; }
        public string Mc { get; set; }
        public decimal Zhdj { get; set; }
        /// <summary>
        /// Ftje and FtJe are one value.
        /// </summary>
        public decimal Ftje { get { return FtJe; } set { FtJe = value; } }
        public string FtXh { get; set; }
    }
    public partial class StrcutRcjHz
    {
        /// <summary>
        /// Every member that goes through RcjHz edits the wrapped row itself. Each throws
        /// NullReferenceException while RcjHz is null.
        /// </summary>
        public string Mc { get { return RcjHz.Mc; } set { RcjHz.Mc = value; } }
        public decimal Sl { get { return RcjHz.Sl; } set { RcjHz.Sl = value; } }
        // The price that the summary compares, the market price of the wrapped row.
        public decimal Dj { get { return RcjHz.Xxj; } set { RcjHz.Xxj = value; } }
        public int BasePrice { get; set; }
        public string Bh { get { return RcjHz.Bh; } set { RcjHz.Bh = value; } }
        public bool c3 { get; set; }
        public string DfTag { get; set; }
        public bool IsBhs { get; set; }
        // The code the row shows, which the copy that the merge dialog edits starts with as its SeBh.
        public string SeBh { get { return NewBh; } set { NewBh = value; } }
        /// <summary>
        /// Dj, Xxj and xxj are three names for RcjHz.Xxj.
        /// </summary>
        public decimal Xxj { get { return RcjHz.Xxj; } set { RcjHz.Xxj = value; } }
        /// <summary>The market price under the name the price grids' edit handlers compare.</summary>
        public decimal xxj { get { return RcjHz.Xxj; } set { RcjHz.Xxj = value; } }
        public string Dw { get { return RcjHz.Dw; } set { RcjHz.Dw = value; } }
        public decimal Dej { get { return RcjHz.Dej; } set { RcjHz.Dej = value; } }
        public int LbMx { get { return RcjHz.RcjLbMx; } set { RcjHz.RcjLbMx = value; } }
        public bool IsChaiFen { get { return RcjHz.IsChaiFen; } set { RcjHz.IsChaiFen = value; } }
        /// <summary>
        /// Hsdj, Csdj and Sjfl are the same values as QyHsdj, Fxzj and QySjdj below.
        /// </summary>
        public decimal Hsdj { get { return RcjHz.Hsdj; } set { RcjHz.Hsdj = value; } }
        public decimal Csdj { get { return RcjHz.Csdj; } set { RcjHz.Csdj = value; } }
        public decimal Sjfl { get { return RcjHz.Sjfl; } set { RcjHz.Sjfl = value; } }
        public decimal Cbffl { get { return RcjHz.Cbffl; } set { RcjHz.Cbffl = value; } }
        // The price columns of the same-material dialog (frmSameCl): the price without tax, with tax, and the tax rate.
        public decimal Fxzj { get { return RcjHz.Csdj; } set { RcjHz.Csdj = value; } }
        public decimal QyHsdj { get { return RcjHz.Hsdj; } set { RcjHz.Hsdj = value; } }
        public decimal QySjdj { get { return RcjHz.Sjfl; } set { RcjHz.Sjfl = value; } }
    }
    public partial class DeList
    {
        public string BaoWen { get; set; }
        public string Debh { get; set; } = "";
        /// <summary>
        /// Demc is DekMc. Dm, ID and Id all end at DekId, with Id going through ID.
        /// </summary>
        public string Demc { get { return DekMc; } set { DekMc = value; } }
        public int Did { get; set; }
        public string Dm { get { return DekId; } set { DekId = value; } }
        public string Dwdm { get; set; }
        public string Fh { get; set; }
        public string FilePath { get { return DeFilePath; } set { DeFilePath = value; } }
        public string Gljd { get; set; }
        public string Id { get { return ID; } set { ID = value; } }
        public string ID { get { return DekId; } set { DekId = value; } }
        public string InputCodes { get; set; } = "";
        public string Jb { get; set; }
        public string XmGuid { get; set; }
        public int zhi { get; set; }
        public string Ztmczwgs { get; set; }
    }
    public partial class ZaoJia_GC_JrgFl
    {
        /// <summary>
        /// Name and Mc are one value.
        /// </summary>
        public string Name { get { return Mc; } set { Mc = value; } }
    }
    public partial class Data_Jjcx
    {
        public bool gBoolJjcxfl { get; set; }
    }
    public partial class Dwgc_Data
    {
        public string dwgc_guid { get; set; }
    }
    public partial class PipelineDetail
    {
        public string YqLx { get; set; }
        public int Sl1 { get; set; }
        public int Sl2 { get; set; }
        public string YqBh1 { get; set; }
        public string YqBh2 { get; set; }
    }
    public partial class LaborPriceInfo
    {
        /// <summary>
        /// Rg1 and LaborRate1 are one value.
        /// </summary>
        public decimal Rg1 { get { return LaborRate1; } set { LaborRate1 = value; } }
        /// <summary>
        /// Mc and the four names below all read and write Name, so setting Guid renames the row.
        /// </summary>
        public string Mc { get { return Name; } set { Name = value; } }
        // The labour-price combos list a row by its name (Dj, Rgmc, RGJJG) and find the chosen row again by it
        // (Dj, Rgmc, Guid); the adjustment window lists the RgjjKzList rows whose Mc is that name.
        public string Dj { get { return Name; } set { Name = value; } }
        public string Rgmc { get { return Name; } set { Name = value; } }
        public string Guid { get { return Name; } set { Name = value; } }
        public string RGJJG { get { return Name; } set { Name = value; } }
    }
    public partial class ZaoJia_GC_Clysj
    {
        public string BWBH { get; set; }
        public string dwid { get; set; }
        public int ID { get; set; }
        public string xxmid { get; set; }
        public bool SfZcje { get; set; }
        public bool SfZffycl { get; set; }
        public bool SfZffyjs { get; set; }
        public bool SfZfsbf { get; set; }
    }
    public partial class ZaoJia_GC_Jpclb
    {
        public string DeBh { get; set; }
        public string Bm { get; set; }
        public string Clxh { get; set; }
        public string Jsdwid { get; set; }
        public string Rcjglz { get; set; }
        public string ZgcBh { get; set; }
        public int JgCl { get; set; }
        public int ZclJFh { get; set; }
    }
    public partial class JjcxFl
    {
        // A rate row's fee category (Qfid) and class (Qfsm), by which the rate table groups it (Cspz, its fee, is Fybh).
        public int Sszhh { get { return Qfid; } set { Qfid = value; } }
        public int Cslx { get; set; }
        public string Dw { get; set; }
        public string Dwmc { get; set; }
        public string Flid { get; set; }
        public string FyDm { get; set; }
        public string Sm { get; set; }
        public string Zhh { get { return Qfsm; } set { Qfsm = value; } }
        public string FyName { get; set; }
        public string XsName { get; set; }
    }
    public partial class Jsff
    {
        public string Gcmc { get; set; }
        public string Bz { get; set; }
        public string FyDm { get; set; }
    }
    public partial class ZaoJia_GC_Ftmx
    {
        public bool IsYzx { get; set; }
        public string Ft_Type { get; set; }
        public int Mb { get; set; }
        /// <summary>
        /// ListFtmb and Items are both ListFtMb; ListFtY is ListFty.
        /// </summary>
        public ObservableCollection<ZaoJia_GC_FtMb> ListFtmb { get { return ListFtMb; } set { ListFtMb = value; } }
        public ObservableCollection<ZaoJia_GC_FtY> ListFtY { get { return ListFty; } set { ListFty = value; } }
        public ObservableCollection<ZaoJia_GC_FtMb> Items { get { return ListFtMb; } set { ListFtMb = value; } }
    }
    public partial class ZaoJia_GC_Jxysj
    {
        public string BWBH { get; set; }
        public string dwid { get; set; }
        public int ID { get; set; }
        public string xxmid { get; set; }
        /// <summary>
        /// RcjJxysj and Bh are one value.
        /// </summary>
        public string RcjJxysj { get { return Bh; } set { Bh = value; } }
        public string ZyJxysj { get; set; }
    }
    public partial class ZaoJia_GC_Jgclb
    {
        public decimal Dej { get; set; }
        // The codes of the summary rows (LstDm) and of the quota lines (LstDe) that the entry covers: empty while
        // unset, also on rows that binary deserialization brings back without running initializers.
        private List<string> lstDm;
        public List<string> LstDm { get { return lstDm ?? (lstDm = new List<string>()); } set { lstDm = value; } }
        public string bh { get { return Bh; } set { Bh = value; } }
        public decimal dj { get { return Dj; } set { Dj = value; } }
        public string dw { get { return Dw; } set { Dw = value; } }
        private List<string> lstDe;
        public List<string> LstDe { get { return lstDe ?? (lstDe = new List<string>()); } set { lstDe = value; } }
        public string mc { get { return Mc; } set { Mc = value; } }
        public decimal sl { get { return Sl; } set { Sl = value; } }
    }
    public partial class LaborPriceAdjustmentInfo
    {
        /// <summary>
        /// Rgf is LaborFee; Mc, dj and Rgmc all read and write Name.
        /// </summary>
        public decimal Rgf { get { return LaborFee; } set { LaborFee = value; } }
        public string Mc { get { return Name; } set { Name = value; } }
        // The name of the labour-price row that the entry belongs to, as the combos list it.
        public string dj { get { return Name; } set { Name = value; } }
        public string Rgmc { get { return Name; } set { Name = value; } }
        public string Zzguid { get; set; }
    }
    public partial class MubanList
    {
        /// <summary>
        /// Name and Mc are one value.
        /// </summary>
        public string Name { get { return Mc; } set { Mc = value; } }
        public string Dm { get; set; }
        public string Id { get; set; }
        public string List { get; set; } = "";
        public string No { get; set; }
        public string OemCode { get; set; }
        public string StrDwgclx { get; set; }
    }
    public partial class ZaoJia_GC_FtY
    {
        public decimal Je { get; set; }
        public string Bh { get; set; }
        public string Mc { get; set; }
    }
    public partial class ZaoJia_GC_Gcljss
    {
        // Empty while unset, also on lines that binary deserialization brings back without running the constructor.
        private string jstj;
        public string Jstj { get { return jstj ?? ""; } set { jstj = value; } }
        public string Frui { get; set; }
        public decimal Jgcl { get; set; }
        /// <summary>The same-quantity count (Xtsl) under the name the quantity sheet's column and edit handlers use.</summary>
        public decimal Cysl { get { return Xtsl; } set { Xtsl = value; } }
    }
    public partial class ZtbList
    {
        public string Data { get; set; }
        public string Catalog { get; set; }
        public string ID { get; set; }
        public string File { get; set; }
        public string FeeList { get; set; }
    }
    public partial class PipelineMessage
    {
        public string BaoWenLx { get; set; }
        public string BaoWenDylm { get; set; }
    }
    public partial class ProjectFeeLine
    {
        /// <summary>
        /// Js, Fl and Je are the stored BaseAmount, FeeRate and FeeAmount. Je is not worked out
        /// from Js and Fl here.
        /// </summary>
        public decimal Js { get { return BaseAmount; } set { BaseAmount = value; } }
        public decimal Fl { get { return FeeRate; } set { FeeRate = value; } }
        public decimal Je { get { return FeeAmount; } set { FeeAmount = value; } }
    }
    public partial class ZaoJia_GC_QfflList
    {
        public string Fvz { get; set; }
        public string Khxishu { get; set; }
        public string Bm { get; set; }
        public int Xid { get; set; }
    }
    public partial class SoftInfo_BasicInfo
    {
        public string NameTrail { get; set; }
        public string NameTrail1 { get; set; }
        public string NameTrail2 { get; set; }
    }
    public partial class XmProject_Data
    {
        public string Code { get; set; }
        public string FileName { get; set; }
        public string gActiveDwgcGuid { get; set; }
        public string GgudefGuid { get; set; }
        public string XmFile { get; set; }
        public string Xmmc { get; set; }
    }
    public partial class ConversionRatio
    {
        public string Bl { get; set; }
        public string BlClBh { get; set; }
    }
    public partial class CostMaterial
    {
        /// <summary>
        /// _Jjcx and Qfid are one value.
        /// </summary>
        public int _Jjcx { get { return Qfid; } set { Qfid = value; } }
        public string DekID { get; set; }
    }
    public partial class Data_Gchz
    {
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public List<ProjectFeeLine> JsxmxxhfList { get; set; }
        public decimal SumDwgcInfomationZZC { get; set; }
    }
    public partial class ZaoJia_De_RcjMx
    {
        public string CaiLiaoDec { get; set; }
        public string Lbh { get; set; }
        public decimal Mz { get; set; }
        public string Pdm { get; set; }
    }
    public partial class _Property
    {
        public bool CanEdit { get; set; }
        /// <summary>"Show" for an entry whose own flag IsShow is set, else "Hide".</summary>
        public string StrIsVisable => IsShow ? "Show" : "Hide";
    }
    // The rate-book readers select a resource line's columns under these names.
    public partial class PriceEntry
    {
        /// <summary>
        /// Each name reads and writes the field it returns, with nothing converted. The names
        /// ending in 2 and 3 go to the fields with the same ending.
        /// </summary>
        public decimal Dj { get { return UnitPrice; } set { UnitPrice = value; } }
        public string Dw { get { return Unit; } set { Unit = value; } }
        public string Mc { get { return Name; } set { Name = value; } }
        public string Bh { get { return ItemCode; } set { ItemCode = value; } }
        public decimal Sl { get { return Quantity; } set { Quantity = value; } }
        public int RcjLb { get { return ToolCategory; } set { ToolCategory = value; } }
        public int RcjLbMx { get { return ToolCategoryDetail; } set { ToolCategoryDetail = value; } }
        public int PbLb { get { return ProvisionalCategory; } set { ProvisionalCategory = value; } }
        public int ClkID { get { return ProcessId; } set { ProcessId = value; } }
        public decimal Hsdj { get { return PriceWithTax; } set { PriceWithTax = value; } }
        public decimal Sjfl { get { return ActualRate; } set { ActualRate = value; } }
        public decimal Csdj { get { return TrialPrice; } set { TrialPrice = value; } }
        public decimal Hsdj2 { get { return PriceWithTax2; } set { PriceWithTax2 = value; } }
        public decimal Sjfl2 { get { return ActualRate2; } set { ActualRate2 = value; } }
        public decimal Csdj2 { get { return TrialPrice2; } set { TrialPrice2 = value; } }
        public decimal Hsdj3 { get { return PriceWithTax3; } set { PriceWithTax3 = value; } }
        public decimal Sjfl3 { get { return ActualRate3; } set { ActualRate3 = value; } }
        public decimal Csdj3 { get { return TrialPrice3; } set { TrialPrice3 = value; } }
    }
    public partial class SoftInfo_Precision
    {
        public int PreZGCsdj { get; set; }
        public int PreZGHsdj { get; set; }
        public int PreZGXxj { get; set; }
    }
    public partial class ZaoJia_GC_QdGznr
    {
        /// <summary>
        /// QdYsid, ysid and Ysid are one value; the same holds on ZaoJia_GC_Qdtz.
        /// </summary>
        public int QdYsid { get { return Ysid; } set { Ysid = value; } }
        public int ysid { get { return Ysid; } set { Ysid = value; } }
    }
    public partial class ZaoJia_GC_Qdtz
    {
        public int QdYsid { get { return Ysid; } set { Ysid = value; } }
        public int ysid { get { return Ysid; } set { Ysid = value; } }
    }
    public partial class ZaoJia_Qd_Qdxm
    {
        public string Code { get; set; }
    }
    public partial class ColSet
    {
        /// <summary>
        /// Field and Key are one value.
        /// </summary>
        public string Field { get { return Key; } set { Key = value; } }
        /// <summary>The column's name as Settings reads it from UserDef.xml (the save writes every property).</summary>
        public string Mc { get { return Name; } set { Name = value; } }
    }
    public partial class Data_Zhys
    {
        /// <summary>The lines of the three budget lists by Ysid.</summary>
        public Dictionary<int, ZaoJia_GC_Zhys> gDicZhys => gDicFbfx.Concat(gDicZjCsxm).Concat(gDicDjCsxm).GroupBy(z => z.Ysid).ToDictionary(g => g.Key, g => g.First());
    }
    public partial class DjYjdq
    {
        public string JjCxId { get; set; }
    }
    public partial class JjcxMx
    {
        /// <summary>
        /// Cspz and Fybh are one value.
        /// </summary>
        public string Cspz { get { return Fybh; } set { Fybh = value; } }
    }
    public partial class XtSet_Gcxx
    {
        public string PropertyName { get; set; }
    }
    public partial class XtSet_SoftInfo
    {
        public string Ini { get; set; }
    }
    public partial class ZaoJia_GC_Cetzb
    {
        public string Id { get; set; }
    }
    public partial class Chechuanshui
    {
        /// <summary>
        /// CCSMC and Mc are one value.
        /// </summary>
        public string CCSMC { get { return Mc; } set { Mc = value; } }
    }
    public partial class CostAuxiliary
    {
        public string DekID { get; set; }
    }
    public partial class DicRcjLbMx
    {
        public bool BolValid { get; set; }
        public string ShowIndex { get; set; }
    }
    public partial class DqList
    {
        public bool NotShow { get; set; }
    }
    public partial class FeeTemplate
    {
        public int Qfid { get; set; }
        /// <summary>参数 of the row, read from its "cs" attribute (held as City).</summary>
        public string Cs { get { return City; } set { City = value; } }
        /// <summary>标注 of the row, read from its "Flbz" attribute (held as ClassificationNote).</summary>
        public string Bz { get { return ClassificationNote; } set { ClassificationNote = value; } }
        // The rate columns under their attribute names, the names that a GdzyZhlcDy entry's Mc and Dw give.
        public string rgtf { get { return LaborTransportFee; } }
        public string jxtf { get { return MachineryTransportFee; } }
        public string qcyt { get { return VehicleUsageFee; } }
        public string rgsf { get { return LaborSalvageFee; } }
        public string jxsf { get { return MachinerySalvageFee; } }
        public string gjlm { get { return SteelMaterialFee; } }
        public string qtlm { get { return OtherMaterialFee; } }
        public string gzw1 { get { return WorkItem1; } }
        public string gzw2 { get { return WorkItem2; } }
        public string gzw31 { get { return WorkItem31; } }
        public string gzw32 { get { return WorkItem32; } }
        public string gzw33 { get { return WorkItem33; } }
        public string jsfzdq { get { return TaxCalcRegion; } }
        public string sd { get { return Depth; } }
        public string gqsb { get { return EquipmentFee; } }
        public string gcjgjg { get { return EngineeringStructureFee; } }
        public string gcjgjg1 { get { return EngineeringStructureFeeLevel1; } }
        public string bqf { get { return ProtectionFee; } }
        public string bqf1 { get { return ProtectionFeeLevel1; } }
        public string gzw11 { get { return WorkItem11; } }
    }
    public partial class Jjcx
    {
        /// <summary>
        /// ZjjcxId and Qfid are one value.
        /// </summary>
        public int ZjjcxId { get { return Qfid; } set { Qfid = value; } }
    }
    public partial class JjcxFydm
    {
        public string Dwmc { get; set; }
    }
    public partial class PricingBasisList
    {
        /// <summary>
        /// Name and Mc are one value.
        /// </summary>
        public string Name { get { return Mc; } set { Mc = value; } }
    }
    public partial class UserDef_CyDwList
    {
        /// <summary>
        /// Dw1 and Mc both read and write Name.
        /// </summary>
        public string Dw1 { get { return Name; } set { Name = value; } }
        public string Mc { get { return Name; } set { Name = value; } }
    }
    public partial class UserDef_DwWsList
    {
        /// <summary>The unit whose decimal places the entry sets, as Name.</summary>
        public string dwgz { get { return Name; } set { Name = value; } }
        /// <summary>
        /// Mc is Name too, the same value as dwgz.
        /// </summary>
        public string Mc { get { return Name; } set { Name = value; } }
    }
    public partial class ReportTip
    {
        /// <summary>
        /// Mc and Name are one value.
        /// </summary>
        public string Mc { get { return Name; } set { Name = value; } }
    }
    public partial class ZaoJia_De_BaoWenMx
    {
        public string BaoWenSm { get; set; }
    }
    public partial class ZaoJia_De_Bz
    {
        public string BzMc { get; set; }
    }
    public partial class ZaoJia_De_Detree
    {
        /// <summary>
        /// Zyh and Zjh are one value.
        /// </summary>
        public string Zyh { get { return Zjh; } set { Zjh = value; } }
    }
    public partial class FlbzList
    {
        /// <summary>
        /// Markup and Fy are one value.
        /// </summary>
        public string Markup { get { return Fy; } set { Fy = value; } }
    }
    public partial class PricingFeeCategory
    {
        /// <summary>
        /// Qf and Mc are one value.
        /// </summary>
        public string Qf { get { return Mc; } set { Mc = value; } }
    }
}
namespace BeldeDor.WPF.ZaoJia.Models.Report
{
    public partial class SummaryRow
    {
        public decimal Dwje1 { get; set; }
        public decimal Dwje2 { get; set; }
        public decimal Dwje3 { get; set; }
        public decimal Dwje4 { get; set; }
        public decimal Dwje5 { get; set; }
        public decimal Dwje6 { get; set; }
        public decimal Dwje7 { get; set; }
        public decimal Dwje8 { get; set; }
        /// <summary>
        /// Stored as set; it is not computed from Dwje1 to Dwje8.
        /// </summary>
        public decimal Hj { get; set; }
        public string Mc { get; set; }
        public string Xc { get; set; }
        public string Zc { get; set; }
    }
    public partial class RptHj
    {
        public decimal Jxfhj { get; set; }
        public decimal Clfhj { get; set; }
        /// <summary>
        /// Stored as set; it is not computed from the other totals.
        /// </summary>
        public decimal Hjhj { get; set; }
        public decimal Jjfhj { get; set; }
        public decimal Lrhj { get; set; }
        public decimal Qtgcfhj { get; set; }
        public decimal Rgfhj { get; set; }
        public decimal Sjhj { get; set; }
        public decimal Zjfhj { get; set; }
        public decimal Zjgcfhj { get; set; }
    }
}
