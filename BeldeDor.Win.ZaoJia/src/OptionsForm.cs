/*
 * Shows a settings panel of four checkboxes and applies each change as soon as a box is clicked.
 * The constructor builds the controls, hooks one shared click handler onto every C1CheckBox under
 * panel1, hides the 64-bit option on a 32-bit OS, and sets the DPI box from
 * OperateView.m_IsNormalSetDPI. On Load, the form applies the common control style and copies the
 * supplied UserDefBasic values into the boxes. Clicks are routed by control Name: two boxes update
 * the UserDefBasic object the caller passed in, one sets StartupProgram.RelaunchPending, and one
 * writes Config.ini.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using System.IO;
using C1.Win.C1Ribbon;
using Launcher;

namespace BeldeDor.Win.ZaoJia
{
    public class OptionsForm : C1RibbonForm
    {

           /// /// 点击复选框事件

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbResize_Click(object sender, EventArgs e)
        {
            // Only C1CheckBox controls are wired to this handler by AddEvent.
            C1CheckBox c = sender as C1CheckBox;
            // The switch keys on the Name strings set in InitializeComponent, so a checkbox whose
            // Name is not listed does nothing when clicked.
            switch (c.Name)
            {
                #region
                // The shared settings object is updated the moment the box is clicked, because the
                // form has no OK or Cancel step to confirm or undo the change.
                case "tjsclc":   m_basic.IsSaveOnExit = tjsclc.Checked;  break;

                case "zdtj":    m_basic.IsAutoBombbox  = zdtj.Checked;   break;
                // Matches the control's Name property ("g64qd") set in InitializeComponent, not
                // the field name x64qd, so renaming either breaks this case.
                case "g64qd"://设置电脑系统是否是64位

                    // Reset first so that switching back to the running mode clears a pending
                    // relaunch.
                    StartupProgram.RelaunchPending = false;


                    // A relaunch is flagged only when the chosen bitness differs from this
                    // process's, e.g. a 64-bit process with the box unchecked.
                    if ((Environment.Is64BitProcess && !x64qd.Checked) || (!Environment.Is64BitProcess && x64qd.Checked))
                    {
                        StartupProgram.RelaunchPending = true;
                    }


                    // The message follows the checkbox state even when no relaunch was flagged,
                    // for example when a 64-bit process has the box re-checked.
                    if (x64qd.Checked)
                    {
                        MessageBox.Show("设置成功,以64位系统启动..", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    { 
                        MessageBox.Show("设置成功,以32位系统启动..", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk); 
                    }
                    break;
                // The notice appears before the ini write, so it is shown even if the write then
                // fails.
                case "isAutoZRFDPI":
                    MessageBox.Show("设置成功.设置程序界面是否被电脑分辨率自动放大显示,如果电脑分辨率大于1568X1024时,界面会自动放大显示,点击'是(Y)'开启自动放大显示;点击'否(N)',程序正常显示. 请重启软件生效!..", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Stores the inverse of the checkbox state, so the ini value is
                    // "normal DPI" (auto-scaling off). It takes
                    // effect only after a restart.
                    RWIniHelper.WriteValue("Config", "IsNormalSetDPI", (!isAutoZRFDPI.Checked).ToString(), System.IO.Path.Combine(DirHelper.RootDir, "Config.ini"));
                    break;

                #endregion
            }


        }
        /// <summary>
        /// 设置窗体控件样式
        /// </summary>
        private void SettingCtlsStyle()
        {
            //设置窗体控件样式
            OperateView.SetFormControlsStyle(this);
        }


        /// /// 显示程序状态

        /// <param name="m_basic"></param>
        public void XianShiCZStatus(UserDefBasic m_basic)
        {
            #region

            // Only three boxes are set here; the constructor already set isAutoZRFDPI, and this
            // method leaves it alone.
            tjsclc.Checked = m_basic.IsSaveOnExit;
            zdtj.Checked = m_basic.IsAutoBombbox;
            // Shows the bitness of the running process, not a saved preference.
            x64qd.Checked = Environment.Is64BitProcess;
            #endregion
        }
        /// <summary>
        /// 给CheckBox控件添加单击事件
        /// </summary>
        /// <param name="b"></param>
        private void AddEvent(Control b)
        {
            // Checks direct children first, then descends, so controls at any depth under the
            // given parent are wired.
            foreach (Control c in b.Controls)
            {
                if (c is C1.Win.C1Input.C1CheckBox)
                {
                    // Recursion reaches checkboxes nested in groupBox1 inside panel1.
                    c.Click += cbResize_Click;
                }
                if (c.Controls.Count > 0)
                    AddEvent(c);
            }
        }
        private FrmMain m_frmMain;

        private readonly UserDefBasic m_basic;

       

        /// /// 构造函数

        public OptionsForm(FrmMain frmMain, UserDefBasic basic)
        {
            InitializeComponent();
            m_frmMain = frmMain;

            m_basic = basic;

            // Must follow InitializeComponent, which creates the controls being wired.
            AddEvent(this.panel1);

            if (Environment.Is64BitOperatingSystem == false)
            {
                // A 64-bit start is impossible on a 32-bit OS, so the option is hidden.
                x64qd.Visible = false;
            }

            // Stays unchecked on Windows versions before major version 6.
            isAutoZRFDPI.Checked = false;
            if (Environment.OSVersion.Version.Major >= 6) //win7 win8 win8.1
            {
                if (OperateView.m_IsNormalSetDPI == false)
                {
                    isAutoZRFDPI.Checked = true;
                }
            }
        }

        /// /// 窗体加载

        private void FrmSystemConfig_Load(object sender, EventArgs e)
        {
            // Styles the controls before loading their values, so neither step overwrites the
            // other's work.
            SettingCtlsStyle();
            this.XianShiCZStatus(m_basic);
        }

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// All four checkboxes sit in groupBox1 inside panel1, which is why AddEvent(panel1)
        /// reaches each of them.
        /// </summary>
        private C1CheckBox tjsclc;
        private C1CheckBox zdtj;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private C1CheckBox x64qd;
        private C1CheckBox isAutoZRFDPI;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds components, in which case only the
            // base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.tjsclc = new C1.Win.C1Input.C1CheckBox();
            this.zdtj = new C1.Win.C1Input.C1CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.isAutoZRFDPI = new C1.Win.C1Input.C1CheckBox();
            this.x64qd = new C1.Win.C1Input.C1CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.tjsclc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zdtj)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.isAutoZRFDPI)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.x64qd)).BeginInit();
            this.SuspendLayout();
            // 
            // tjsclc
            // 
            this.tjsclc.BackColor = System.Drawing.Color.Transparent;
            this.tjsclc.BorderColor = System.Drawing.Color.Transparent;
            this.tjsclc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tjsclc.ForeColor = System.Drawing.Color.Black;
            this.tjsclc.Location = new System.Drawing.Point(18, 20);
            this.tjsclc.Name = "tjsclc";
            this.tjsclc.Padding = new System.Windows.Forms.Padding(1);
            this.tjsclc.Size = new System.Drawing.Size(184, 18);
            this.tjsclc.TabIndex = 0;
            this.tjsclc.Text = "退出程序时保存";
            this.tjsclc.UseVisualStyleBackColor = true;
            this.tjsclc.Value = null;
            // 
            // zdtj
            // 
            this.zdtj.BackColor = System.Drawing.Color.Transparent;
            this.zdtj.BorderColor = System.Drawing.Color.Transparent;
            this.zdtj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.zdtj.ForeColor = System.Drawing.Color.Black;
            this.zdtj.Location = new System.Drawing.Point(18, 44);
            this.zdtj.Name = "zdtj";
            this.zdtj.Padding = new System.Windows.Forms.Padding(1);
            this.zdtj.Size = new System.Drawing.Size(110, 20);
            this.zdtj.TabIndex = 0;
            this.zdtj.Text = "自动弹框";
            this.zdtj.UseVisualStyleBackColor = true;
            this.zdtj.Value = null;
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(10, 0, 10, 10);
            this.panel1.Size = new System.Drawing.Size(448, 500);
            this.panel1.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.isAutoZRFDPI);
            this.groupBox1.Controls.Add(this.x64qd);
            this.groupBox1.Controls.Add(this.zdtj);
            this.groupBox1.Controls.Add(this.tjsclc);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(428, 130);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "常规";
            // 
            // isAutoZRFDPI
            // 
            this.isAutoZRFDPI.BackColor = System.Drawing.Color.Transparent;
            this.isAutoZRFDPI.BorderColor = System.Drawing.Color.Transparent;
            this.isAutoZRFDPI.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.isAutoZRFDPI.ForeColor = System.Drawing.Color.Black;
            this.isAutoZRFDPI.Location = new System.Drawing.Point(18, 70);
            this.isAutoZRFDPI.Name = "isAutoZRFDPI";
            this.isAutoZRFDPI.Padding = new System.Windows.Forms.Padding(1);
            this.isAutoZRFDPI.Size = new System.Drawing.Size(158, 18);
            this.isAutoZRFDPI.TabIndex = 3;
            this.isAutoZRFDPI.Text = "界面随分辨率自动放大";
            this.isAutoZRFDPI.UseVisualStyleBackColor = true;
            this.isAutoZRFDPI.Value = null;
            // 
            // x64qd
            // 
            this.x64qd.BackColor = System.Drawing.Color.Transparent;
            this.x64qd.BorderColor = System.Drawing.Color.Transparent;
            this.x64qd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.x64qd.ForeColor = System.Drawing.Color.Black;
            this.x64qd.Location = new System.Drawing.Point(18, 94);
            this.x64qd.Name = "g64qd";
            this.x64qd.Padding = new System.Windows.Forms.Padding(1);
            this.x64qd.Size = new System.Drawing.Size(158, 18);
            this.x64qd.TabIndex = 2;
            this.x64qd.Text = "以64位系统启动";
            this.x64qd.UseVisualStyleBackColor = true;
            this.x64qd.Value = null;
            // 
            // OptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 500);
            this.Controls.Add(this.panel1);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "OptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "OptionsForm";
            this.Load += new System.EventHandler(this.FrmSystemConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tjsclc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zdtj)).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.isAutoZRFDPI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.x64qd)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
