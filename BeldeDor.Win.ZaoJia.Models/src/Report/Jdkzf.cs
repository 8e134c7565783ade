/*
 * Empty constructor over ReportBase<T>; rows, project info and subtotals start empty.
 */
namespace BeldeDor.Win.ZaoJia.Models.Report
{
	public class Jdkzf<T> : ReportBase<T>
	{
		public Jdkzf()
		{
		}
	}
}
