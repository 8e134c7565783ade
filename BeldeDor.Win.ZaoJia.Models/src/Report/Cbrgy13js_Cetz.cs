/*
 * Empty constructor over ReportBase<T>; rows, project info and subtotals start empty.
 */
namespace BeldeDor.Win.ZaoJia.Models.Report
{
	public class Cbrgy13js_Cetz<T> : ReportBase<T>
	{
		public Cbrgy13js_Cetz()
		{
		}
	}
}
