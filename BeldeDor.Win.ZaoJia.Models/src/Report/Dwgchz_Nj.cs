/*
 * Empty constructor over ReportBase<T>; rows, project info and subtotals start empty.
 */
namespace BeldeDor.Win.ZaoJia.Models.Report
{
	public class Dwgchz_Nj<T> : ReportBase<T>
	{
		public Dwgchz_Nj()
		{
		}
	}
}
