/*
 * Edits three backup settings held in the passed-in save object: the interval, the number of
 * automatic backups and the storage folder. On load, the shared control styling is applied and the
 * object's values are copied into the text boxes. Each box's Leave handler checks the typed text
 * and either writes it to the object or puts back the last accepted value after a message. The
 * browse button writes the chosen folder to both the box and the object.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJia.OperateViews;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 数据备份的窗体类
    /// 备份:1.时间间隔 2.自动备份数量 3.用户设置的备份存放路径
    /// 操作:设置时间间隔,获取自动备份数量,选择文件夹的存储路径
    /// 注意:备份时间和数量参数修改保存,输入格式的限制
    /// </summary>
    public partial class BackupSettingsForm : C1RibbonForm
    {
        private FrmMain mfrm;
        private UserDefBasic basic;
        /// <summary>
        /// Settings object that the Leave handlers and the browse button update directly as the
        /// user edits.
        /// </summary>
        private UserDef_Save save;
        public BackupSettingsForm(FrmMain frmMain,UserDefBasic basic,UserDef_Save save)
        {
            InitializeComponent();
            mfrm = frmMain;
            this.basic = basic;
            this.save = save;
        }
        private void BackupSettingsForm_Load(object sender, EventArgs e)
        {
            SetFormStyle();
            XianShiBCSZStatue(basic, save);
        }
        private void txtBackTime_Leave(object sender, EventArgs e)
        {
            int backTime;
            // The pattern allows digits only, so signs, spaces and empty text are rejected;
            // TryParse then rejects digit strings too large for int, such as "99999999999". Zero
            // passes both checks.
            if (Regex.IsMatch(txtBackTime.Text, @"^\d+$") == false || int.TryParse(txtBackTime.Text, out backTime) == false)
            {
                MessageBox.Show("请检查输入的数字格式是否正确", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Putting back the last accepted value keeps the box and the settings object in
                // step.
                txtBackTime.Text = save.BackupTime.ToString();
            }
            else
            {
                save.BackupTime = int.Parse(txtBackTime.Text);
            }
        }
        private void txtBackNum_Leave(object sender, EventArgs e)
        {
            int backNum;
            if (Regex.IsMatch(txtBackNum.Text, @"^\d+$") == false || int.TryParse(txtBackNum.Text, out backNum) == false)
            {
                MessageBox.Show("请检查输入的数字格式是否正确", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtBackNum.Text = save.BackupNum.ToString();
            }
            else
            {
                save.BackupNum = int.Parse(txtBackNum.Text);
            }
        }
        private void txtSavePath_Leave(object sender, EventArgs e)
        {
            // Empty or whitespace-only text is accepted and stored untrimmed, since an empty path
            // means the default path; any other text must name an existing folder.
            if (txtSavePath.Text.Trim() != String.Empty &&
                System.IO.Directory.Exists(txtSavePath.Text) == false)
            {
                MessageBox.Show("请检查保存的文件名称目录是否存在", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtSavePath.Text = save.SavePath;
            }
            else
            {
                save.SavePath = txtSavePath.Text;
            }
        }
        // 用户选择数据备份存放路径
        private void btnSavePath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fd = new FolderBrowserDialog();
            fd.Description = "请选择备份文件夹.";
            if (fd.ShowDialog() == DialogResult.OK)
            {
                txtSavePath.Text = fd.SelectedPath;
                // Stored trimmed, unlike the Leave handler, which stores the raw text.
                save.SavePath = txtSavePath.Text.Trim();
            }
            fd.Dispose();
            fd = null;
        }
        /// <summary>
        /// 显示备份参数的设置
        /// </summary>
        /// <param name="basic">备份基础信息类</param>
        /// <param name="save">保存的数据</param>
        public void XianShiBCSZStatue(UserDefBasic basic, UserDef_Save save)
        {
            // Overwrites whatever is in the boxes, so it can be called again to refresh them from
            // the settings object.
            txtBackTime.Text = save.BackupTime.ToString();
            txtBackNum.Text = save.BackupNum.ToString();
            txtSavePath.Text = save.SavePath;
        }
        /// <summary>
        /// 操作窗体控件样式
        /// </summary>
        private void SetFormStyle()
        {
            OperateView.SetFormControlsStyle(this);
        }
    }
}
