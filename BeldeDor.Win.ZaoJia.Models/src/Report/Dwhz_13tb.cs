/*
 * Inherits ReportBase<T> unchanged, so Data, GcInfo and Hj start empty.
 */
namespace BeldeDor.Win.ZaoJia.Models.Report
{
	public class Dwhz_13tb<T> : ReportBase<T>
	{
		public Dwhz_13tb()
		{
		}
	}
}
