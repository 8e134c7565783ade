namespace BeldeDor.WPF.ZaoJia.Models
{
	/// <summary>
	///  安装钢材综合费用
	/// </summary>
	public class InstallationRateFactors
	{
		/// <summary>
		/// 自选，题解，材料代号 
		/// '安装费表K EKFBH.XMDH.CLDH
		/// </summary>
		public string ProfessionCode { get; set; }

		/// <summary>
		/// 型材的厚度上限
		/// '安装费表K EKFBH.ZMSX
		/// </summary>
		public int ItemStartIndex { get; set; }

		/// <summary>
		/// 型材的厚度下限
		/// '安装费表K EKFBH.ZMXX
		/// </summary>
		public int ItemEndIndex { get; set; }

		/// <summary>
		/// 安装费表K EKFBH.RGXS 'X[R,X,C,X|R,N,C,N|C,I,C,I|C,X,C,X]
		/// </summary>
		public decimal LaborFactor1 { get; set; }

		/// <summary>
		/// 安装费表K EKFBH.RGXS 'X[R,X,C,X|R,N,C,N|C,I,C,I|C,X,C,X]
		/// </summary>
		public decimal LaborFactor2 { get; set; }

		/// <summary>
		///安装费表K EKFBH.CLXS 'X[R,X,C,X|R,N,C,N|C,I,C,I|C,X,C,X]
		/// </summary>
		public decimal MaterialFactor1 { get; set; }

		/// <summary>
		/// 安装费表K EKFBH.CLXS 'X[R,X,C,X|R,N,C,N|C,I,C,I|C,X,C,X]
		/// </summary>
		public decimal MaterialFactor2 { get; set; }

		/// <summary>
		/// 安装费表K EKFBH.JXXS 'X[R,X,C,X|R,N,C,N|C,I,C,I|C,X,C,X]
		/// </summary>
		public decimal MachineFactor1 { get; set; }

		/// <summary>
		/// 安装费表K EKFBH.JXXS 'X[R,X,C,X|R,N,C,N|C,I,C,I|C,X,C,X]
		/// </summary>
		public decimal MachineFactor2 { get; set; }

		/// <summary>
		/// 自选，安装定额表 的ID
		/// </summary>
		public string TaskId { get; set; }

	}
}
