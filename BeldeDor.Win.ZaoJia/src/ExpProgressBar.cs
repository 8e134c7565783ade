using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJia.ProgressBar
{
    /// <summary>
    /// 等待进度窗口 that the open and save methods of GcOpenSave and FrmMain.SaveFile accept as
    /// their last argument; every caller passes none (null), so it only needs to be a window.
    /// </summary>
    public class ExpProgressBar : Form
    {
    }
}
