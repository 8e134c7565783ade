/*
 * Empty constructor over ReportBase<T>; rows, project info and subtotals start empty.
 */
namespace BeldeDor.Win.ZaoJia.Models.Report
{
	public class Rcj_Jc<T> : ReportBase<T>
	{
		public Rcj_Jc()
		{
		}
	}
}
