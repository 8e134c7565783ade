/*
 * Inherits ReportBase<T> unchanged, so Data, GcInfo and Hj start empty.
 */
namespace BeldeDor.Win.ZaoJia.Models.Report
{
	public class Cbrgy13zbkz_Cetz<T> : ReportBase<T>
	{
		public Cbrgy13zbkz_Cetz()
		{
		}
	}
}
