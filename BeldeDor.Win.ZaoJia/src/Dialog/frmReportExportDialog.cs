using System;
using System.Drawing;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJia.Dialog
{
    /// <summary>
    /// 导出进度窗口 of an Excel export (Frm2018Document.ShowProcess). It runs its own modal loop on
    /// its own thread, so the exporting thread reaches it through Invoke.
    /// </summary>
    public class frmReportExportDialog : Form
    {
        private readonly Label lblProject = new Label { Location = new Point(12, 12), Size = new Size(360, 20) };
        private readonly Label lblReport = new Label { Location = new Point(12, 36), Size = new Size(360, 20) };
        private readonly System.Windows.Forms.ProgressBar prgExport = new System.Windows.Forms.ProgressBar { Location = new Point(12, 62), Size = new Size(360, 20) };

        public frmReportExportDialog(string strTitle)
        {
            Text = strTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(384, 96);
            Controls.Add(lblProject);
            Controls.Add(lblReport);
            Controls.Add(prgExport);
        }

        public void SetMaxValue(int intMax)
        {
            RunOnUi(() => prgExport.Maximum = Math.Max(intMax, 1));
        }

        /// <summary>
        /// Shows the unit project and report being written and moves the bar one step on.
        /// </summary>
        public void Update(string strProject, string strReport)
        {
            RunOnUi(() =>
            {
                lblProject.Text = strProject;
                lblReport.Text = strReport;
                if (prgExport.Value < prgExport.Maximum)
                {
                    prgExport.Value++;
                }
            });
        }

        public void CloseMe()
        {
            closeRequested = true;
            RunOnUi(Close);
        }

        private volatile bool closeRequested;

        /// <summary>A close asked for before the window was up (a short export) is done once it shows.</summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (closeRequested)
            {
                Close();
            }
        }

        /// <summary>
        /// Until the dialog's thread has created its window nothing can be invoked on it: an update
        /// is then skipped, and a close waits for OnShown.
        /// </summary>
        private void RunOnUi(Action action)
        {
            if (!InvokeRequired)
            {
                action();
            }
            else if (IsHandleCreated && !IsDisposed)
            {
                Invoke(action);
            }
        }
    }
}
