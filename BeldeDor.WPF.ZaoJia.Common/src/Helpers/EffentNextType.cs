namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    /// How an edit in one list row reaches the rows after it; None affects only the edited row.
    /// </summary>
    public enum EffentNextType
    {
       /// <summary>
        /// 代表 自己
       /// </summary>
        None,
        /// <summary>
        /// 当有下一行的时候
        /// </summary>
        WhenHaveContine,
        /// <summary>
        /// 下标不存在
        /// </summary>
        WhenNoHaveContine,
        /// <summary>
        /// 有多少真实的数据行
        /// </summary>
        ExcuteEffectRows,
        /// <summary>
        /// 发出一个邀请事件，有这一可以这么做，形参为 当前行
        /// </summary>
        SolicitationEvent,
    }
 
}
