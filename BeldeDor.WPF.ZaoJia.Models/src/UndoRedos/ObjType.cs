#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.UndoRedos
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.UndoRedos
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos
#else
namespace BeldeDor.WPF.ZaoJia.Models.UndoRedos
#endif
{
    public enum ObjType
    {
        /// <summary>
        /// Error is -1, and default(ObjType) is Zhys, not Error.
        /// </summary>
        Error = -1,
        /// <summary>
        /// 子目
        /// </summary>
        Zhys = 0,
        /// <summary>
        /// 人材机
        /// </summary>
        Rcj = 1,
        /// <summary>
        /// 清单
        /// </summary>
        Qdtz = 2,
        /// <summary>
        /// 工作内容
        /// </summary>
        Gznr = 3,
        /// <summary>
        /// 工程累计设数
        /// </summary>
        Gcljss = 4,
        /// <summary>
        /// 机械进场拆卸
        /// </summary>
        JjcxList = 5,
        /// <summary>
        /// 机械进场拆卸次数
        /// </summary>
        JjcxMx = 6,
        /// <summary>
        /// 其他项目
        /// </summary>
        Qtxm = 7,
        /// <summary>
        /// Values 8 to 14 are numbered explicitly. A new member needs an unused number, and the
        /// highest in use is 21.
        /// </summary>
        Zlje = 8,
        Zygczg = 9,
        Jrg = 10,
        JrgFl = 11,
        Zcbfwf = 12,
        Spxcqz = 13,
        Tsxmzg = 14,
        /// <summary>
        /// 人材机合计
        /// </summary>
        RcjHz = 15,
        Zgjclb = 16,
        Cetz = 17,
        Zstz = 18,
        /// <summary>
        /// 汇总表 只能修改暂定工程和物价波动风险费用
        /// </summary>
        DwHz = 19,
        /// <summary>
        /// Hsxx and Jgclb are the last members, numbered 20 and 21.
        /// </summary>
        Hsxx=20,
        Jgclb=21,
        // The names the callers use besides: the same value where the meaning is the same, else a value of its own.
        CLZSQD = 22,
        DETAIL = 23,
        DETAILS = 24,
        DJZC = 25,
        DWGC_RC = 26,
        Dwgc_data_Zhys_DEZC_Cx_gDicDezc = 27,
        FBFX = 28,
        Flsz = 29,
        JCXFLQD = 30,
        JRGFLQD = 31,
        JXGFJSG = 32,
        JXZSQD = 33,
        Jbrg = 34,
        JpclCailiaofb = 35,
        JrgRt = 36,
        JyltjzRt = 37,
        JyltzdRt = 38,
        Lock = 39,
        LockRt = 40,
        Qtxm_Xchg = 41,
        RGRCJS = 42,
        RenCaiJi = 43,
        SBZSQD = 44,
        Type_RCJ_RcjHz = 45,
        Ygz = 46,
        ZZZ_SelectRow_ucRenCaiJHZ = 47,
        ZaoJia_GC_Rcj = 48,
        fbfx_fx = 49,
        fbfxfz = 50,
        rcj_bjxx = 51,
        单耗组成表 = 52,
        编辑材价类型 = 53,
        HZ = Zhys,
        DEZC = Rcj,
        Dezc = Rcj,
        OBJ_DEZC = Rcj,
        rcj = Rcj,
        RGCB = Qdtz,
        QdTz = Qdtz,
        RGCB_DETAIL = Gznr,
        QdGznr = Gznr,
        GCLJSS = Gcljss,
        JJCX_LIST = JjcxList,
        JJCX_DETAIL = JjcxMx,
        Jjcx = JjcxMx,
        JRG_FL = JrgFl,
        DBHZ = DwHz,
        RCJHZ = RcjHz,
        OBJ_RCJHZ = RcjHz,
        gcRcjHz = RcjHz,
        人材机汇总表 = RcjHz,
        ZGJCL = Zgjclb,
        甲供材料表 = Jgclb,
        Qtxm_Jrg = Jrg,
        Qtxm_Qtxm = Qtxm,
        Qtxm_Spyqz = Spxcqz,
        Qtxm_Tsxmzg = Tsxmzg,
        Qtxm_Zcbfwf = Zcbfwf,
        Qtxm_Zlje = Zlje,
        Qtxm_Zygczg = Zygczg,
    }
}
