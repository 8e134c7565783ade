using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.ControlCommon;
using BeldeDor.Win.ZaoJia.Common.BeldeDorEvent;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor_Win_ZaoJia;

namespace BeldeDor.Win.CostEstimating.Models
{
    /// <summary>
    /// Plain row with no checks. FyID defaults to 0 and both strings to null.
    /// </summary>
    public class ZaoJia_De_AzFydy
    {
        public string Debh { get; set; }
        public string DekID { get; set; }
        public int FyID { get; set; }
    }
}
