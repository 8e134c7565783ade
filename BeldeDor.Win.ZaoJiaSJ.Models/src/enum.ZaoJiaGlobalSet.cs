/*
 * Declares ICalculate, whose Cal members take a GcGuid plus either nothing, one ZaoJia_GC_Zhys, a
 * list of them, or a list of int Ysid values, and return either a bool or a List<int>. Also
 * declares explicitly numbered enums for project settings and edit state, and IKey with a 64-bit
 * unsigned key.
 */
using System.Collections.Generic;
using BeldeDor.Win.ZaoJiaSJ.Models.DbDatas;
using BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public interface ICalculate
    {
        XmProject_Data pData { get; set; }
        bool g_BolAddTSInfo { get; set; }

        /// <summary>
        /// Every parameter after GcGuid is optional, so CalAll(guid) passes null for FrmPgr and
        /// true for both flags.
        /// </summary>
        bool CalAll(string GcGuid, object FrmPgr = null, bool bolShowTiShi = true, bool bolUpdateProManager = true);
        List<int> CalCsRate(string GcGuid, ZaoJia_GC_Zhys Cs);
        List<int> CalCsRate(string GcGuid, List<int> ListYsid);
        bool CalCsRate(string GcGuid, bool bolcalGcfy = true);
        List<int> CalDingE(string GcGuid, ZaoJia_GC_Zhys DingE);
        List<int> CalDingE(string GcGuid, List<int> ListYsid);
        List<int> CalDingE(string GcGuid, List<ZaoJia_GC_Zhys> ListZhys);
        bool CalDingE(string GcGuid);
        bool CalDingEValue(string GcGuid, ZaoJia_GC_Zhys DingE);
        bool CalDingEValue(string GcGuid, List<int> ListYsid);
        bool CalDingEValue(string GcGuid, List<ZaoJia_GC_Zhys> ListZhys);
        bool CalDingEValue(string GcGuid);
        bool CalDwhz(string GcGuid, bool SumData2Tree = true);
        List<int> CalFenBu(string GcGuid);
        List<int> CalFenBu(string GcGuid, ZaoJia_GC_Zhys Fb);        
        bool CalFenBuValue(string GcGuid, ZaoJia_GC_Zhys Fb);
        bool CalGcxxSwitch(string GcGuid);
        List<int> CalQingDan(string GcGuid, ZaoJia_GC_Zhys Qd);
        List<int> CalQingDan(string GcGuid, List<ZaoJia_GC_Zhys> ListQd);
        bool CalQingDanValue(string GcGuid, ZaoJia_GC_Zhys Qd);
        bool CalQingDanValue(string GcGuid, List<ZaoJia_GC_Zhys> ListQd);
        bool CalQtxmSwitch(string GcGuid, int SelIndex = 0);
        /// <summary>
        /// A call CalRCJSl(list) that omits Desl binds to the one-parameter list overload below,
        /// because C# prefers a candidate that needs no omitted optional arguments.
        /// </summary>
        bool CalRCJSl(string GcGuid, int IntYsid, decimal Desl = 0);
        bool CalRCJSl(List<ZaoJia_GC_Dezc> ListDezc, decimal Desl = 0);
        bool CalRCJSl(ZaoJia_GC_Dezc rcj, decimal Desl = 0);
        bool CalRCJSl(List<ZaoJia_GC_Dezc> ListDezc);
        /// <summary>
        /// ListQfid may be omitted, and then it arrives as null.
        /// </summary>
        bool CalTabSwitch(int PreviousTab, string GcGuid, List<int> ListQfid = null);
        void CheckFbfxZhhj(string GcGuid, bool NeedCheck);
        void SetProjectData(XmProject_Data xm);
        void UpdateDWGCZJ();
        bool CalGcljss(string GcGuid, ZaoJia_GC_Zhys zhysitem);
        List<int> GetRcjRelateYsid(ZaoJia_Property dwgc);
        bool CalRCJDezc(string GcGuid, List<ZaoJia_GC_Dezc> ListDezc);
        void JisuanZhysTempData(ZaoJia_Property dwgc);
        List<int> CalDingEValueList(string GcGuid, List<int> list);
        List<int> CalQingDanValueList(string GcGuid,  ZaoJia_GC_Zhys Qd);
        List<int> CalFenBuValueList(string GcGuid,ZaoJia_GC_Zhys Fb);
        void JiSuanRgTZF(ZaoJia_Property dwgc, List<ZaoJia_GC_RcjHz> ListCsdercj, int intLx = 1, bool IsCalDesl = false);
        void JiSuanCLTZF(ZaoJia_Property dwgc, List<ZaoJia_GC_RcjHz> ListCsdercj, bool IsSlTz = false, int intLx = 1);
        void JiSuanJGCLTJF(ZaoJia_Property dwgc);
        void JiSuanZDJCLTZF(ZaoJia_Property dwgc, List<ZaoJia_GC_RcjHz> ListCsdercj);
        void GetCsqdRcj(ZaoJia_Property dwgc, List<ZaoJia_GC_RcjHz> ListCsdercj);
    }

    /// <summary>
    /// Values run from 0 to 4, so default(EnumCzzt) is 招标.
    /// </summary>
    public enum EnumCzzt
    {
        招标 = 0, 投标 = 1, 招标控制 = 2, 结算 = 3, 审核 = 4
    }

    /// <summary>
    /// No member is 0, so zero or default(EnumJJFF) names no member; the same holds for EnumJSFF
    /// and EnumZYLB.
    /// </summary>
    public enum EnumJJFF
    {
        定额计价法 = 1, 清单计价法 = 2
    }

    public enum EnumJSFF
    {
        增值税一般计税 = 1, 增值税简易计税 = 2
    }

    public enum EnumJqfs
    {
        无 = 0, 按13清单规范 = 1, 协商定价 = 2, 自定义公式 = 3
    }

    public enum EnumZYLB
    {
        土建 = 1, 装饰 = 2, 安装 = 3, 市政 = 4, 园林 = 5, 轨道 = 6, 修缮土建 = 7, 修缮安装 = 8, 修缮加固 =9,
        /// <summary>
        /// Values run from 1 to 13 without gaps.
        /// </summary>
        掘开式 = 10, 坑地道 = 11, 管廊土建 = 12, 管廊安装 = 13
    }

    public enum EnumJglx
    {
        /// <summary>
        /// Values run from 0 to 11, so default(EnumJglx) is 砖混结构.
        /// </summary>
        砖混结构 = 0, 框架结构 = 1, 排架结构 = 2, 构筑物工程 = 3, 零星工程 = 4, 框架剪力墙 = 5, 筒体机构 = 6, 
        桁架结构 = 7, 网架结构 = 8, 拱式结构 = 9, 悬索结构 = 10, 薄壁空间结构 = 11
    }

    public enum EnumEditFlag
    {
        /// <summary>
        /// The enum is not declared as [Flags], yet 量价改 = 3 equals 量改 | 价改 (1 | 2).
        /// </summary>
        未修改 = 0, 量改 = 1, 价改 = 2, 量价改 = 3, 新增 = 4
    }

    public enum EnumTzfs
    {
        造价信息差额调整法 = 0, 价格指数差额调整法 = 1
    }

    /// <summary>
    /// Null is an ordinary member with the value 3, not a C# null; Fylb follows the same pattern.
    /// </summary>
    public enum isOK
    {
        OK = 0, 未指定清单项 = 1, 未指定措施项 = 2, Null = 3
    }

    public enum Fylb
    {
        子目费用 = 0, 清单费用 = 1, 措施费用 = 2, Null = 3
    }

    public interface IKey
    {
        /// <summary>
        /// A ulong holds 0 to 18446744073709551615 and cannot be negative.
        /// </summary>
        ulong Key { get; set; }

    }
}
