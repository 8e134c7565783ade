/*
 * Links a Debh and a DekID to an integer FyID; plain data with no checks, and the strings stay
 * null until set.
 */
using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class ZaoJia_De_AzFydy
    {
        public string Debh { get; set; }
        public string DekID { get; set; }
        public int FyID { get; set; }
    }
}
