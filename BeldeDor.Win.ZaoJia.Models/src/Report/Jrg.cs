/*
 * Inherits ReportBase<T> unchanged, so Data, GcInfo and Hj start empty.
 */
using C1.Win.C1FlexGrid; 
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
namespace BeldeDor.Win.ZaoJia.Models.Report
{
	public class Jrg<T>:ReportBase<T>
	{
		public Jrg()
		{
		} 
	}
}
