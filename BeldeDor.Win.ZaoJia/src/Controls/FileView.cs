/*
 * Shows one help-manual file as a row with its name, a download button (captioned "刷新") and a view
 * button. The constructor maps the relative path to a local copy under the TEMP_DIR folder of
 * DirHelper.DataDir. Download fetches server address plus relative path into that copy, and view
 * opens the copy with the program associated with its file type. Each file operation first checks
 * with IsInSeeDir that the local path resolves inside TEMP_DIR. RefreshSeeState shows the view
 * button, and colours the name blue, only while the local copy exists.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJia.Properties;
using Launcher;

namespace BeldeDor.Win.ZaoJia.Controls
{
    /// <summary>
    /// 帮助手册查看器
    /// </summary>
    public class FileView : UserControl
    {
        /// <summary>
        /// 共享路径
        /// </summary>
        private string _sharePath;
        /// <summary>
        /// 共享
        /// </summary>
        private string _helpUrl;
        /// <summary>
        /// 窗口类
        /// </summary>
        private frmSeeWebHelp _web;
        /// <summary>
        /// 本地路径
        /// </summary>
        private string _SeeFilePath;

        #region 组件设计器生成的变量
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        /// <summary>
        /// 下载按钮
        /// </summary>
        private C1.Win.C1Input.C1Button btnDownLoad;
        /// <summary>
        /// 查看按钮
        /// </summary>
        private C1.Win.C1Input.C1Button btnSee;
        /// <summary>
        /// 名称
        /// </summary>
        private Label lbName;
        /// <summary>
        /// 初始帮助手册查看器
        /// </summary>
        /// <param name="strPath">文件名称加地址不含服务器地址</param>
        /// <param name="strUrl">服务器地址</param>
        /// <param name="webhelp"></param>
        public FileView(string strPath, string strUrl, frmSeeWebHelp webhelp)
        {
            _sharePath = string.Empty;
            _helpUrl = string.Empty;
            _SeeFilePath = string.Empty;
            components = null;
            InitializeComponent();
            _sharePath = strPath;
            _helpUrl = strUrl;
            _web = webhelp;
            // No separator is added, so strPath must start with one. For example "\docs\a.pdf"
            // gives DataDir + "TEMP_DIR\docs\a.pdf", while "a.pdf" gives "...TEMP_DIRa.pdf", which
            // IsInSeeDir rejects.
            _SeeFilePath = DirHelper.DataDir + "TEMP_DIR" + _sharePath;
            lbName.Text = strPath;
            // Runs after InitializeComponent because it sets btnSee and lbName, which exist only
            // from then on.
            RefreshSeeState();
        }
        /// <summary>
        /// 下载文件
        /// </summary>
        public void DownLoadFile()
        {
            // Stops here if the path resolves outside TEMP_DIR, for example when a "..\" segment
            // climbs out of it.
            if (!IsInSeeDir(_SeeFilePath))
            {
                MessageBox.Show("下载文件失败!文件路径无效!", "工艺系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (File.Exists(_SeeFilePath))
            {
                //提示是否覆盖原文件
                DialogResult result = MessageBox.Show("取消后不再提示覆盖原文件!", 
                    "工艺系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // Answering No keeps the existing local file untouched.
                if (result == DialogResult.No)
                {
                    return;
                }
            }
            // Reads the launcher setting "SearchName". An empty value ends the download before any
            // request is made.
            string searchIndx = StartupProgram.DownloadText("SearchName", null);
            if (searchIndx == "")
            {
                MessageBox.Show("请设置服务器IP地址!", "工艺系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                _web.Cursor = Cursors.WaitCursor;
                // The remote address is the server address joined directly to the relative path,
                // so any separator between them must come from one of the two strings.
                string file = _helpUrl + _sharePath;
                string fileName = _SeeFilePath;
                GcFuctionHelper.DownloadFile(file, fileName);
                // Refreshes the row so the view button appears once the file is on disk.
                RefreshSeeState();
                _web.Cursor = null;
                MessageBox.Show("保存文件成功!", "工艺系统提示", MessageBoxButtons.OK, 
                    MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("下载文件失败!" + ex.Message + "", "工艺系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Resets the wait cursor on failure as well, since the catch block does not reset
                // it.
                _web.Cursor = null;
            }
        }
        /// <summary>
        /// 根据本地文件是否存在刷新查看按钮和名称颜色
        /// </summary>
        private void RefreshSeeState()
        {
            bool exists = IsInSeeDir(_SeeFilePath) && File.Exists(_SeeFilePath);
            btnSee.Visible = exists;
            lbName.ForeColor = exists ? Color.Blue : Color.Black;
        }
        /// <summary>
        /// 判断本地路径是否位于本地临时目录之内
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool IsInSeeDir(string path)
        {
            try
            {
                // Trailing separators are trimmed so that appending exactly one below gives a
                // clean prefix. With a base of "D:\Data\TEMP_DIR" the prefix is
                // "D:\Data\TEMP_DIR\", so a sibling folder such as "TEMP_DIR2" does not match.
                string baseDir = Path.GetFullPath(DirHelper.DataDir + "TEMP_DIR")
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                // GetFullPath resolves relative and ".." segments before the comparison, so the
                // check applies to the real target.
                string fullPath = Path.GetFullPath(path);
                // The comparison ignores case, and the TEMP_DIR folder itself does not count as
                // inside, because the prefix requires a trailing separator.
                return fullPath.StartsWith(baseDir + Path.DirectorySeparatorChar,
                    StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Any path that GetFullPath cannot resolve, for example one with invalid
                // characters, is treated as outside.
                return false;
            }
        }
        /// <summary>
        /// 看文件
        /// </summary>
        public void SeeFile()
        {
            try
            {
                // When the copy is missing or outside TEMP_DIR, nothing happens and no message is
                // shown.
                if(!IsInSeeDir(_SeeFilePath) || File.Exists(_SeeFilePath)==false) return;
                ProcessStartInfo start = new ProcessStartInfo();
                // The local file itself is started, so the operating system opens it with the
                // program registered for its extension.
                start.FileName = _SeeFilePath;
                start.Arguments = string.Empty;
                Process p = Process.Start(start);
            }
            catch (Exception ex)
            {
                // Shows the full exception text, including the stack trace, and not just the
                // message.
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// 下载文件按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDownLoad_Click(object sender, EventArgs e)
        {
            DownLoadFile();
        }
        /// <summary>
        /// 查看文件按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSee_Click(object sender, EventArgs e)
        {
            SeeFile();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)){
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDownLoad = new C1.Win.C1Input.C1Button();
            this.btnSee = new C1.Win.C1Input.C1Button();
            this.lbName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.btnDownLoad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSee)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSee
            // 
            this.btnSee.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnSee.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources._20090408212338879;
            this.btnSee.Location = new System.Drawing.Point(325, 3);
            this.btnSee.Name = "btnSee";
            this.btnSee.Size = new System.Drawing.Size(64, 23);
            this.btnSee.TabIndex = 1;
            this.btnSee.Text = "查看";
            this.btnSee.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSee.UseVisualStyleBackColor = true;
            this.btnSee.Click += new System.EventHandler(this.btnSee_Click);
            // 
            // btnDownLoad
            // 
            this.btnDownLoad.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnDownLoad.Location = new System.Drawing.Point(255, 3);
            this.btnDownLoad.Name = "btnDownLoad";
            this.btnDownLoad.Size = new System.Drawing.Size(64, 23);
            this.btnDownLoad.TabIndex = 2;
            this.btnDownLoad.Text = "刷新";
            this.btnDownLoad.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDownLoad.UseVisualStyleBackColor = true;
            this.btnDownLoad.Click += new System.EventHandler(this.btnDownLoad_Click);
            // 
            // lbName
            // 
            this.lbName.AutoSize = true;
            this.lbName.Location = new System.Drawing.Point(15, 8);
            this.lbName.MaximumSize = new System.Drawing.Size(430, 0);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(41, 12);
            this.lbName.TabIndex = 3;
            this.lbName.Text = "label1";
            // 
            // FileView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.btnDownLoad);
            this.Controls.Add(this.btnSee);
            this.Name = "FileView";
            this.Size = new System.Drawing.Size(392, 33);
            ((System.ComponentModel.ISupportInitialize)(this.btnDownLoad)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSee)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
