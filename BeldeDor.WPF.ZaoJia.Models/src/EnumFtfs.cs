namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// No member is 0, so an uninitialised value matches no sharing method.
    /// </summary>
    public enum EnumFtfs
    {
        /// <summary>
        /// 按清单金额比重分摊
        /// </summary>
        按清单金额比重分摊 = 1,
        /// <summary>
        /// 按集中混凝土水泥用量分摊
        /// </summary>
        按集中混凝土水泥用量分摊 = 2,
        /// <summary>
        /// 按沥青混合料用量分摊
        /// </summary>
        按沥青混合料用量分摊 = 3,
        /// <summary>
        /// 手动分摊
        /// </summary>
        手动分摊 = 4,
        // The names the callers use besides: the same value where the meaning is the same, else a value of its own.
        按清单含税金额价格比重分摊 = 5,
        人工分摊 = 手动分摊,
    }
}
