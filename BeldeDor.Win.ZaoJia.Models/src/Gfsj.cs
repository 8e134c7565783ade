/*
 * Adds no members; it holds only ReportBase<T>'s Data, GcInfo and Hj.
 */
using System.Data.SQLite;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
namespace BeldeDor.Win.ZaoJia.Models
{
    namespace Report
    {
        public class Gfsj<T> : ReportBase<T>
        {
        }
    }
}
