/*
 * Borderless, topmost splash form that starts with a designer-set background, optionally swaps it
 * for an image file, then loads version settings from an XML file into the shared
 * GlobalZaoJia.gSet.Version. Callers drive it through ISplashForm, which routes status text to a
 * label and background changes to a file path.
 */
using System;
using System.Windows.Forms;

using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using System.IO;

namespace BeldeDor.Win.ZaoJia {
    /// <summary>
    /// Summary for FrmSplash.
    /// </summary>
    public class FrmSplash : System.Windows.Forms.Form, ISplashForm {
        private System.ComponentModel.IContainer components = null;
        private Label lblStatusInfo;

        public FrmSplash(string Bakcgroup) {
            //
            // Required for Windows Form Designer support
            //
            components = null;
            InitializeComponent();
            // A null or empty path keeps the designer background, but a missing file makes
            // Image.FromFile throw.
            if (!string.IsNullOrEmpty(Bakcgroup)) {
                this.BackgroundImage = System.Drawing.Image.FromFile(Bakcgroup);
            }
            string apppath = Path.Combine(DirHelper.DataDir, Hlp.基础配置_版本配置);
            var xmlhelp = new XmlHelper(apppath, false);
            // This writes shared global state, so later readers of gSet.Version depend on this
            // constructor having run.
            GlobalZaoJia.gSet.Version = xmlhelp.ElementsToProp<XtSet_Version>(xmlhelp.XElement(Hlp.版本));

            // This runs after the file image, so any IntSoft other than 1 overrides a
            // caller-supplied background.
            if (GlobalZaoJia.gSet.Version.IntSoft != 1)
                this.BackgroundImage = Win.ZaoJia.Properties.Resources.Sanliu;
        }

        #region ISplashForm Members

        void ISplashForm.SetStatusInfo(string NewStatusInfo) {
            lblStatusInfo.Text = NewStatusInfo;
        }

        void ISplashForm.SetProgressInfo(int intProgress) {
        }

        void ISplashForm.SetBackgroup(string RuanJian) {
            this.BackgroundImage = System.Drawing.Image.FromFile(RuanJian);
        }

        #endregion

        private void FormSplash_Load(object sender, System.EventArgs e) {
            this.Text = Hlp.ZaoJiaSoftware;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            lblStatusInfo = new Label();
            SuspendLayout();
            // 
            // lblStatusInfo
            // 
            lblStatusInfo.AutoSize = true;
            lblStatusInfo.BackColor = System.Drawing.Color.Transparent;
            lblStatusInfo.ForeColor = System.Drawing.Color.White;
            lblStatusInfo.Location = new System.Drawing.Point(35, 295);
            lblStatusInfo.Name = "lblStatusInfo";
            lblStatusInfo.Size = new System.Drawing.Size(0, 14);
            lblStatusInfo.TabIndex = 1;
            // 
            // FrmSplash
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackgroundImage = Win.ZaoJia.Properties.Resources.Desktop;
            ClientSize = new System.Drawing.Size(684, 382);
            Controls.Add(this.lblStatusInfo);
            Font = new System.Drawing.Font("宋体", 10.5F);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "FrmSplash";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "FrmSplash";
            TopMost = true;
            Load += new System.EventHandler(FormSplash_Load);
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
