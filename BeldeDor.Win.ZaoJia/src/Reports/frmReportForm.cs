using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJia.Reports
{
    /// <summary>
    /// 报表窗口: the window a ReportData builder is bound to (ReportData's constructor keeps it).
    /// </summary>
    public class frmReportForm : Form
    {
    }
}
