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
   /// <summary>
   /// No explicit numbers are given, so None is 0 and reordering the members changes their values.
   /// </summary>
   public enum HuanSuan
    {
        /// <summary>
        /// 换算是空
        /// </summary>
        None,
        /// <summary>
        /// 换算人材机
        /// </summary>
        Rcj,
        /// <summary>
        /// 换算并修改编制单元
        /// </summary>
        BzHs,
        /// <summary>
        /// 换算指定章
        /// </summary>
        HsZhys,
        // The names the callers use besides: the same value where the meaning is the same, else a value of its own.
        Yes = 4,
        All = 5,
        Cur = 6,
        DataToWork = 7,
        DiChuFHCLHuanSuan = 8,
        EQD = 9,
        ExeEvent = 10,
        HmAndJS = 11,
        NumberChange = 12,
        QianDuan = 13,
        WuRi = 14,
        Yuanshihuansuan = 15,
        jisuan = 16,
        不保存 = 17,
        全部项目 = 18,
        计算命令 = 19,
        No = None,
        NONE = None,
        Null = None,
        NoNeed = None,
        NoHuanSuan = None,
        不换算 = None,
        非换算 = None,
        否 = None,
        无 = None,
        False = None,
        HuanSuan_0 = None,
        Default = None,
    }
}
