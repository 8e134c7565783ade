using System.Drawing;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 气泡提示: a small borderless note at the bottom right of the screen with a title and a
    /// message (StartupProgram.ShowNotify). It closes itself after a few seconds or on a click.
    /// </summary>
    public class FrmNotify : Form
    {
        private readonly Timer closeTimer = new Timer();

        private FrmNotify(string strTitle, string strMsg)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Text = strTitle;
            ClientSize = new Size(280, 90);
            Label lblMsg = new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(8),
                Text = string.IsNullOrEmpty(strMsg) ? strTitle : strMsg
            };
            lblMsg.Click += (s, e) => Close();
            Controls.Add(lblMsg);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Right - Width, area.Bottom - Height);
            closeTimer.Interval = 5000;
            closeTimer.Tick += (s, e) => Close();
            closeTimer.Start();
        }

        public static void InitialNotify(string strTitle, string strMsg)
        {
            new FrmNotify(strTitle, strMsg).Show();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                closeTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
