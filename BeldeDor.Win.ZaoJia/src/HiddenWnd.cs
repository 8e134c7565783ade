using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Launcher;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 隐藏的消息窗口: the WinForms form of the program's hidden message window, which
    /// Application.Run keeps while main windows open and close (CloseSoft closes it with the last
    /// one). A second start finds it by its title in this process and sends it its file argument
    /// (WM_COPYDATA); plugging in or pulling out a device (WM_DEVICECHANGE) checks the dongle again.
    /// </summary>
    public class HiddenWnd : Form
    {
        private const int WM_COPYDATA = 0x004A;
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        public HiddenWnd()
        {
            // The title StartupProgram.FindTargetWindow looks for. The window has no border and
            // no size, and lies off the screen, so nothing of it is seen.
            Text = "TARGET_WINDOW_PLACEHOLDER";
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Size = new System.Drawing.Size(0, 0);
            Location = new System.Drawing.Point(-32000, -32000);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_COPYDATA:
                    COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
                    OpenFromSecondStart(cds.lpData);
                    break;
                case WM_DEVICECHANGE:
                    int intEvent = m.WParam.ToInt32();
                    if (intEvent == DBT_DEVICEARRIVAL || intEvent == DBT_DEVICEREMOVECOMPLETE)
                    {
                        StartupProgram.RefreshLockState(false, false);
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// A second start hands its file here: the first main window opens it (a window that
        /// already holds a project opens it in a new one), or is only brought forward.
        /// </summary>
        private static void OpenFromSecondStart(string strFile)
        {
            FrmMain frmMain = Application.OpenForms.OfType<FrmMain>().FirstOrDefault();
            if (frmMain == null)
            {
                return;
            }
            frmMain.Activate();
            if (!string.IsNullOrEmpty(strFile))
            {
                frmMain.OpenFile(strFile);
            }
        }
    }
}
