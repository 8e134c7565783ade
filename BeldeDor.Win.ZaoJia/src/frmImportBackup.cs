/*
 * Lists the backups stored in the Bak folder under the data directory, grouped by project name
 * with the newest first, and lets the user copy one to a path chosen in a save dialog. Loading the
 * form fills the project list. Selecting a project fills its date list. The Restore button, a
 * double click on a date, or browsing to another location all end in SaveBackupAs, and the form
 * closes only when it returns true. All of them split file names with the BackupName pattern:
 * group 1 is the project, group 2 the time stamp and group 3 the project extension.
 */
namespace BeldeDor.Win.ZaoJia
{
    using BeldeDor.Win.ZaoJia.Properties;
    using BeldeDor.Win.ZaoJia.Common.Extensions;
    using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
    using BeldeDor.Win.ZaoJiaDb.Models;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using FileInfo = System.IO.FileInfo;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Plain holder pairing a location with a name.
    /// </summary>
    public class RecentFile
    {
        public string Location { get; set; }

        public string Name { get; set; }
    }

    public class frmImportBackup : C1.Win.C1Ribbon.C1RibbonForm
    {
        private FrmMain mainForm;
        /// <summary>
        /// A backup of the backup timer (FrmMain.OnBackupTimerTick) in DataDir\Bak:
        /// &lt;project name&gt;.&lt;yyyy-MM-dd-HH-mm-ss&gt;.&lt;project extension&gt;.bak.
        /// </summary>
        private static readonly Regex BackupName = new Regex(@"^(.+)\.(\d{4}(?:-\d\d){5})\.(.*)\.bak$");
        /// <summary>
        /// Public so it can be read after the form closes. It is empty until SaveBackupAs copies a
        /// file, and then holds the destination path.
        /// </summary>
        public string m_strFilePath;
        private IContainer components;
        private GroupBox grpFiles;
        private ListBox lstFiles;
        private GroupBox grpDates;
        private ListBox lstDates;
        private C1.Win.C1Input.C1Button btnOtherLocation;
        private C1.Win.C1Input.C1Button btnRestore;
        private C1.Win.C1Input.C1Button btnCancel;
        private Panel pnlBottom;
        private Panel pnlMain;

        /// <summary>
        /// m_strFilePath starts empty so that a run without a successful restore leaves it empty.
        /// The icon and style calls come after InitializeComponent because they need the controls
        /// to exist.
        /// </summary>
        public frmImportBackup(FrmMain frmMain)
        {
            this.m_strFilePath = string.Empty;
            this.components = null;
            this.InitializeComponent();
            OperateViews.OperateView.SetFormIco(this);
            OperateViews.OperateView.SetFormControlsStyle(this);
            this.mainForm = frmMain;
        }

        private void frmImportBackup_Load(object sender, EventArgs e)
        {
            // Backup file names carry the project name before their time stamp. Every stored backup
            // is read from the Bak folder under the data directory.
            DirectoryInfo info = Directory.CreateDirectory(DirHelper.DataDir + "Bak");
            // Only names that match the pattern are kept, so other files in Bak never appear.
            // Because group 1 is greedy and must be followed by a stamp and an extension, a name
            // like A.B.<stamp>.x.bak gives the project A.B, with its dots kept.
            var source = from h in info.GetFiles()
                where BackupName.IsMatch(h.Name)
                select h;
            // Newest first, so Distinct, which keeps first occurrences, lists projects by their
            // latest backup.
            var list = (from h in source
                orderby h.CreationTime descending
                select h.Name).ToList<string>();
            // Group 1 of each name is the project it belongs to.
            var list2 = (from item in list select BackupName.Match(item).Groups[1].Value).ToList<string>();
            this.lstFiles.DataSource = (from h in list2 select h).Distinct<string>().ToList<string>();
            if (this.lstFiles.Items.Count > 0)
            {
                // Selecting the first project fills the date list through SelectedIndexChanged.
                this.lstFiles.SelectedIndex = 0;
            }
        }

        private void lstDates_DoubleClick(object sender, EventArgs e)
        {
            this.RestoreSelected();
        }

        private void lstFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            DirectoryInfo info = new DirectoryInfo(DirHelper.DataDir + "Bak");
            // The file-system wildcard gives every file whose name starts with the selected
            // project and a dot, and the query below orders them newest first.
            FileInfo[] fileInfos = info.GetFiles(this.lstFiles.SelectedItem.ToString() + ".*.bak");
            var list = (from h in fileInfos
                orderby h.CreationTime descending
                select h.Name).ToList<string>();
            // Each shown date is the backup's time stamp.
            var list2 = (from item in list select BackupName.Match(item).Groups[2].Value).ToList<string>();
            this.lstDates.DataSource = list2;
            if (this.lstDates.Items.Count > 0)
            {
                // Preselecting the newest date lets Restore work without a further click.
                this.lstDates.SelectedIndex = 0;
            }
        }

        private void btnOtherLocation_Click(object sender, EventArgs e)
        {
            // The dialog opens in the Bak folder and shows only .bak files, but any folder can be
            // browsed.
            OpenFileDialog dialog = new OpenFileDialog {
                InitialDirectory = DirHelper.DataDir + "Bak",
                FileName = "",
                Filter = "备份文件(*.bak)|*.bak",
                Multiselect = false,
                RestoreDirectory = true
            };
            dialog.ShowDialog();
            // FileName starts empty and stays empty on cancel, so only a chosen file gets past
            // this check.
            if (!(dialog.FileName == ""))
            {
                string fileName = dialog.FileName;
                string str2 = Path.GetFileName(fileName);
                dialog.Dispose();
                dialog = null;
                // The suggested project name is the text before the time stamp, else the whole name.
                Match match = BackupName.Match(str2);
                string left = match.Success ? match.Groups[1].Value : str2;
                // The project extension before ".bak" tells the type of the backup.
                string str4 = match.Groups[3].Value;
                // When the name does not match, group 3 is an empty string and SaveBackupAs
                // compares it like any other extension.
                if (this.SaveBackupAs(fileName, left, str4))
                {
                    // A cancelled save or a rejected type keeps this form open so the user can
                    // choose again.
                    base.Close();
                }
            }
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            this.RestoreSelected();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void RestoreSelected()
        {
            // Both a project and a date must be selected. The dialog closes only after a copy has
            // been saved.
            if (this.lstFiles.SelectedIndex >= 0 && this.lstDates.SelectedIndex >= 0)
            {
                DirectoryInfo info = new DirectoryInfo(DirHelper.DataDir + "Bak");
                // The project and the stamp are rebuilt into <project>.<stamp>.*.bak so that only
                // the extension is left open. The first file found is used.
                FileInfo[] fileInfos = info.GetFiles(this.lstFiles.SelectedItem.ToString() + "." + this.lstDates.SelectedItem.ToString() + ".*.bak");
                if (!fileInfos.Any<FileInfo>())
                {
                    // Reached when the file listed earlier no longer matches anything in Bak.
                    MessageBox.Show("对不起，没有找到此备份文件！", Resources.SFTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                string fullName = fileInfos.First<FileInfo>().FullName;
                // The extension taken from the file name decides whether SaveBackupAs accepts it.
                string str2 = BackupName.Match(Path.GetFileName(fullName)).Groups[3].Value;
                // Returning here keeps the form open after a cancelled save or a wrong type.
                if (!this.SaveBackupAs(fullName, this.lstFiles.SelectedItem.ToString(), str2))
                {
                    return;
                }
            }
            else
            {
                MessageBox.Show("请选择需要恢复的备份文件！", Resources.SFTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Reached only after a successful copy.
            base.Close();
        }

        /// <summary>
        /// Returns true only after the backup has been copied. m_strFilePath then holds the saved
        /// path and otherwise stays empty.
        /// </summary>
        private bool SaveBackupAs(string sourcePath, string defaultName, string fileType)
        {
            SaveFileDialog dialog = new SaveFileDialog {
                FileName = defaultName
            };
            string str = fileType;
            // Only a backup of a project file (GcFileExt) is accepted. Any other type is rejected
            // before the save dialog opens.
            if (str == GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt)
            {
                // The save dialog's filter then offers only the project extension.
                dialog.Filter = "清单成本文件(*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
            }
            else
            {
                MessageBox.Show("对不起，文件类型错误（必需是正规文件），请重新选择！", Resources.SFTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            dialog.RestoreDirectory = true;
            // A cancel or an empty name returns false and copies nothing.
            if ((dialog.ShowDialog() != DialogResult.OK) || (dialog.FileName == ""))
            {
                return false;
            }
            // Overwrites an existing file. The save dialog's prompt is the only confirmation.
            File.Copy(sourcePath, dialog.FileName, true);
            // Set after File.Copy, so if the copy throws, the field keeps its earlier value.
            this.m_strFilePath = dialog.FileName;
            dialog.Dispose();
            dialog = null;
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // components is null unless the designer created it, so it is checked before
            // disposing.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The dates group docks to the right and the files group fills the rest
        /// of the main panel above a bottom panel of buttons. The code also wires the list, button
        /// and Load handlers. Layout is suspended until every control is set, then resumed once.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpFiles = new GroupBox();
            this.lstFiles = new ListBox();
            this.grpDates = new GroupBox();
            this.lstDates = new ListBox();
            this.btnOtherLocation = new C1.Win.C1Input.C1Button();
            this.btnRestore = new C1.Win.C1Input.C1Button();
            this.btnCancel = new C1.Win.C1Input.C1Button();
            this.pnlBottom = new Panel();
            this.pnlMain = new Panel();
            this.grpFiles.SuspendLayout();
            this.grpDates.SuspendLayout();
            ((ISupportInitialize) this.btnOtherLocation).BeginInit();
            ((ISupportInitialize) this.btnRestore).BeginInit();
            ((ISupportInitialize) this.btnCancel).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.pnlMain.SuspendLayout();
            base.SuspendLayout();
            this.grpFiles.Controls.Add(this.lstFiles);
            this.grpFiles.Dock = DockStyle.Fill;
            this.grpFiles.Location = new Point(0, 0);
            this.grpFiles.Name = "grpFiles";
            this.grpFiles.Padding = new Padding(5);
            this.grpFiles.Size = new Size(0x189, 0x193);
            this.grpFiles.TabIndex = 0;
            this.grpFiles.TabStop = false;
            this.grpFiles.Text = "请选择需要恢复的成本文件";
            this.lstFiles.Dock = DockStyle.Fill;
            this.lstFiles.FormattingEnabled = true;
            this.lstFiles.ItemHeight = 12;
            this.lstFiles.Location = new Point(5, 0x13);
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Size = new Size(0x17f, 0x17b);
            this.lstFiles.TabIndex = 0;
            this.lstFiles.SelectedIndexChanged += new EventHandler(this.lstFiles_SelectedIndexChanged);
            this.grpDates.Controls.Add(this.lstDates);
            this.grpDates.Dock = DockStyle.Right;
            this.grpDates.Location = new Point(0x189, 0);
            this.grpDates.Name = "grpDates";
            this.grpDates.Padding = new Padding(5);
            this.grpDates.Size = new Size(0x108, 0x193);
            this.grpDates.TabIndex = 0;
            this.grpDates.TabStop = false;
            this.grpDates.Text = "备份日期";
            this.lstDates.Dock = DockStyle.Fill;
            this.lstDates.FormattingEnabled = true;
            this.lstDates.ItemHeight = 12;
            this.lstDates.Location = new Point(5, 0x13);
            this.lstDates.Name = "lstDates";
            this.lstDates.Size = new Size(0xfe, 0x17b);
            this.lstDates.TabIndex = 0;
            this.lstDates.DoubleClick += new EventHandler(this.lstDates_DoubleClick);
            this.btnOtherLocation.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.btnOtherLocation.Image = Resources.find;
            this.btnOtherLocation.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnOtherLocation.Location = new Point(3, 10);
            this.btnOtherLocation.Name = "btnOtherLocation";
            this.btnOtherLocation.Padding = new Padding(8, 0, 0, 0);
            this.btnOtherLocation.Size = new Size(130, 30);
            this.btnOtherLocation.TabIndex = 1;
            this.btnOtherLocation.Text = "其他位置恢复...";
            this.btnOtherLocation.UseVisualStyleBackColor = true;
            this.btnOtherLocation.Click += new EventHandler(this.btnOtherLocation_Click);
            this.btnRestore.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.btnRestore.Image = Resources.rm;
            this.btnRestore.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnRestore.Location = new Point(0x1f3, 10);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Padding = new Padding(8, 0, 0, 0);
            this.btnRestore.Size = new Size(0x4c, 30);
            this.btnRestore.TabIndex = 1;
            this.btnRestore.Text = "恢复";
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new EventHandler(this.btnRestore_Click);
            this.btnCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.btnCancel.Image = Resources.cancel;
            this.btnCancel.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new Point(0x242, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Padding = new Padding(8, 0, 0, 0);
            this.btnCancel.Size = new Size(0x4c, 30);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.pnlBottom.Controls.Add(this.btnOtherLocation);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnRestore);
            this.pnlBottom.Dock = DockStyle.Bottom;
            this.pnlBottom.Location = new Point(0, 0x193);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new Size(0x291, 0x2f);
            this.pnlBottom.TabIndex = 2;
            this.pnlMain.Controls.Add(this.grpFiles);
            this.pnlMain.Controls.Add(this.grpDates);
            this.pnlMain.Dock = DockStyle.Fill;
            this.pnlMain.Location = new Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new Size(0x291, 0x193);
            this.pnlMain.TabIndex = 3;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x291, 450);
            base.Controls.Add(this.pnlMain);
            base.Controls.Add(this.pnlBottom);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Name = "frmImportBackup";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "选择备份文件进行恢复";
            base.Load += new EventHandler(this.frmImportBackup_Load);
            this.grpFiles.ResumeLayout(false);
            this.grpDates.ResumeLayout(false);
            ((ISupportInitialize) this.btnOtherLocation).EndInit();
            ((ISupportInitialize) this.btnRestore).EndInit();
            ((ISupportInitialize) this.btnCancel).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
