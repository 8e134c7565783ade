namespace BeldeDor.WPF.Estimation.Models.UndoRedos
{
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum Operate
    {
        /// <summary>
        /// Del is -1, so default(Operate) is Add.
        /// </summary>
        Del = -1,
        Add = 0,
        Change = 1,
        ChangeAll = 2,
        Move = 3
    }
}
