namespace BeldeDor.WPF.ZaoJia.Models
{
	/// <summary>
	/// Nothing here requires RangeMin to be at most RangeMax.
	/// </summary>
	public class ItemRange
	{
		/// <summary>
		/// 安装费表J ZJBH
		/// </summary>
		public string ItemCode { get; set; }

		/// <summary>
		/// 安装费表J FW1 
		/// </summary>
		public int RangeMin { get; set; }

		/// <summary>
		/// 安装费表J FW2 
		/// </summary>
		public int RangeMax { get; set; }

	}
}
