/*
 * A plain, notification-free settings record for one report column. It holds the column's source,
 * display name, merge and total settings, conditions, a print script, a note, width and accuracy.
 * The constructor sets every property to an empty string, so none starts null. Width and Accuracy
 * are strings too, so callers must parse them before using them as numbers.
 */
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ReportSysColInfo
    {
        public ReportSysColInfo()
        {
            ShowName = "";
            ColName = "";
            SourceName = "";
            DisName = "";
            RowMergeCols = "";
            TotalColSource = "";
            Conditions = "";
            BeforePrintScript = "";
            Bz = "";
            Accuracy = "";
            Width = "";
        }
        public string ColName { set; get; }        
        public string SourceName { set; get; }
        public string DisName { get; set; }
        public string ShowName { set; get; }
        public string RowMergeCols { set; get; }
        public string TotalColSource { set; get; }
        public string Conditions { set; get; }
        public string BeforePrintScript { set; get; }
        public string Bz { set; get; }
        public string Width { set; get; }
        public string Accuracy { set; get; }
    }
}
