using System.Data.SQLite;
using BeldeDor.Win.ZaoJia.Common;
namespace BeldeDor.Win.Estimate.Models
{
    namespace Report
    {
        /// <summary>
        /// Adds nothing to ReportBase and relies on the implicit parameterless constructor.
        /// </summary>
        public class Gfsj<T> : ReportBase<T>
        {
        }
    }
}
