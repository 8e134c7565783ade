/*
 * Describes one report row or node: a project name, a font, its column values and column
 * definitions, and a list of child ReportSetInfo items, which allows nesting. The constructor
 * creates all three lists, so they are never null after construction.
 */
using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Reports;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ReportSetInfo
    {
        public ReportSetInfo()
        {
            ListCols = new List<ReportColInfo>();
            ListColNames = new List<ReportSysColInfo>();
            ListReportSetInfo_Gl=new List<ReportSetInfo>();
        }
        /// <summary>
        /// MyMergeManager reads this name to decide whether a bound row's cells may merge.
        /// </summary>
        public string ProName { get; set; }   
        /// <summary>
        /// No default is set, so this stays null until assigned.
        /// </summary>
        public MyFontStyle MyFont { get; set; }

        public List<ReportColInfo> ListCols { get; set; }
        public List<ReportSysColInfo> ListColNames { get; set; }

        public List<ReportSetInfo> ListReportSetInfo_Gl { get; set; }      
        
    }

}
