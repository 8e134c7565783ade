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
        Jgclb=21
        
    }
}
