namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Maps a machine-shift name to the region used for its fees and to the fee rule key.
    /// </summary>
    public partial class DqList
    {
        /// <summary>
        /// 机械台班名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 机械台班对应取费地区
        /// </summary>
        public string Markup { get; set; }

        /// <summary>
        /// 取费标准
        /// </summary>
        public string Qdgf { get; set; }

    }
}
