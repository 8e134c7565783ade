using System.Collections.Generic;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.Report
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.Report
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
#else
namespace BeldeDor.WPF.ZaoJia.Models.Report
#endif
{
	/// <summary>
	/// Common container for a report. It holds the rows, project info and subtotals. All three
	/// lists start empty, but the setters accept null.
	/// </summary>
	public class ReportBase<T>
	{
		public List<T> Data
		{
			get { return _data; }
			set { _data = value; }
		}
		private List<T> _data = new List<T>();

		public List<RptGcInfo> GcInfo
		{
			get { return _gcInfo; }
			set { _gcInfo = value; }
		}
		private List<RptGcInfo> _gcInfo = new List<RptGcInfo>();

		/// <summary>
		/// Subtotal rows, kept apart from Data so row counts exclude them.
		/// </summary>
		public List<ReportSubtotal> Hj
		{
			get { return _hj; }
			set { _hj = value; }
		}
		private List<ReportSubtotal> _hj = new List<ReportSubtotal>();
	}
}
