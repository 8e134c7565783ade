using C1.Win.C1Input;

namespace BeldeDor.Win.ZaoJia
{
    partial class BackupSettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pan_Main = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnSavePath = new C1.Win.C1Input.C1Button();
            this.txtSavePath = new C1.Win.C1Input.C1TextBox();
            this.txtBackNum = new C1.Win.C1Input.C1TextBox();
            this.txtBackTime = new C1.Win.C1Input.C1TextBox();
            this.C1Label3 = new C1.Win.C1Input.C1Label();
            this.lab_TimeUtil = new C1.Win.C1Input.C1Label();
            this.lab_HintSZ = new C1.Win.C1Input.C1Label();
            this.lab_SavePath = new C1.Win.C1Input.C1Label();
            this.C1Label2 = new C1.Win.C1Input.C1Label();
            this.C1Label1 = new C1.Win.C1Input.C1Label();
            this.pan_Main.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSavePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSavePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.C1Label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lab_TimeUtil)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lab_HintSZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lab_SavePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.C1Label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.C1Label1)).BeginInit();
            this.SuspendLayout();
            // 
            // pan_Main
            // 
            this.pan_Main.Controls.Add(this.groupBox2);
            this.pan_Main.Dock = System.Windows.Forms.DockStyle.Top;
            this.pan_Main.Location = new System.Drawing.Point(0, 0);
            this.pan_Main.Name = "pan_Main";
            this.pan_Main.Padding = new System.Windows.Forms.Padding(5);
            this.pan_Main.Size = new System.Drawing.Size(533, 151);
            this.pan_Main.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnSavePath);
            this.groupBox2.Controls.Add(this.txtSavePath);
            this.groupBox2.Controls.Add(this.txtBackNum);
            this.groupBox2.Controls.Add(this.txtBackTime);
            this.groupBox2.Controls.Add(this.C1Label3);
            this.groupBox2.Controls.Add(this.lab_TimeUtil);
            this.groupBox2.Controls.Add(this.lab_HintSZ);
            this.groupBox2.Controls.Add(this.lab_SavePath);
            this.groupBox2.Controls.Add(this.C1Label2);
            this.groupBox2.Controls.Add(this.C1Label1);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(5, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(523, 141);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "备份设置";
            // 
            // btnSavePath
            // 
            this.btnSavePath.Location = new System.Drawing.Point(441, 78);
            this.btnSavePath.Name = "btnSavePath";
            this.btnSavePath.Size = new System.Drawing.Size(58, 23);
            this.btnSavePath.TabIndex = 2;
            this.btnSavePath.Text = "浏览";
            this.btnSavePath.UseVisualStyleBackColor = true;
            this.btnSavePath.Click += new System.EventHandler(this.btnSavePath_Click);
            // 
            // txtSavePath
            // 
            this.txtSavePath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSavePath.Location = new System.Drawing.Point(117, 80);
            this.txtSavePath.Name = "txtSavePath";
            this.txtSavePath.Size = new System.Drawing.Size(318, 19);
            this.txtSavePath.TabIndex = 2;
            this.txtSavePath.Tag = null;
            this.txtSavePath.TextDetached = true;
            this.txtSavePath.Leave += new System.EventHandler(this.txtSavePath_Leave);
            // 
            // txtBackNum
            // 
            this.txtBackNum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtBackNum.DataType = typeof(int);
            this.txtBackNum.Location = new System.Drawing.Point(104, 49);
            this.txtBackNum.Name = "txtBackNum";
            this.txtBackNum.Size = new System.Drawing.Size(60, 19);
            this.txtBackNum.TabIndex = 1;
            this.txtBackNum.Tag = null;
            this.txtBackNum.TextDetached = true;
            this.txtBackNum.Leave += new System.EventHandler(this.txtBackNum_Leave);
            // 
            // txtBackTime
            // 
            this.txtBackTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtBackTime.DataType = typeof(int);
            this.txtBackTime.Location = new System.Drawing.Point(117, 18);
            this.txtBackTime.Name = "txtBackTime";
            this.txtBackTime.Size = new System.Drawing.Size(47, 19);
            this.txtBackTime.TabIndex = 0;
            this.txtBackTime.Tag = null;
            this.txtBackTime.TextDetached = true;
            this.txtBackTime.Leave += new System.EventHandler(this.txtBackTime_Leave);
            // 
            // C1Label3
            // 
            this.C1Label3.AutoSize = true;
            this.C1Label3.BackColor = System.Drawing.Color.Transparent;
            this.C1Label3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.C1Label3.ForeColor = System.Drawing.Color.Black;
            this.C1Label3.Location = new System.Drawing.Point(170, 52);
            this.C1Label3.Name = "C1Label3";
            this.C1Label3.Size = new System.Drawing.Size(83, 12);
            this.C1Label3.TabIndex = 0;
            this.C1Label3.Tag = null;
            this.C1Label3.Text = "个备份文件";
            this.C1Label3.TextDetached = true;
            // 
            // lab_TimeUtil
            // 
            this.lab_TimeUtil.AutoSize = true;
            this.lab_TimeUtil.BackColor = System.Drawing.Color.Transparent;
            this.lab_TimeUtil.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lab_TimeUtil.ForeColor = System.Drawing.Color.Black;
            this.lab_TimeUtil.Location = new System.Drawing.Point(170, 20);
            this.lab_TimeUtil.Name = "lab_TimeUtil";
            this.lab_TimeUtil.Size = new System.Drawing.Size(107, 12);
            this.lab_TimeUtil.TabIndex = 0;
            this.lab_TimeUtil.Tag = null;
            this.lab_TimeUtil.Text = "分钟";
            this.lab_TimeUtil.TextDetached = true;
            // 
            // lab_HintSZ
            // 
            this.lab_HintSZ.AutoSize = true;
            this.lab_HintSZ.BackColor = System.Drawing.Color.Transparent;
            this.lab_HintSZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lab_HintSZ.ForeColor = System.Drawing.Color.Red;
            this.lab_HintSZ.Location = new System.Drawing.Point(8, 114);
            this.lab_HintSZ.Name = "lab_HintSZ";
            this.lab_HintSZ.Size = new System.Drawing.Size(281, 12);
            this.lab_HintSZ.TabIndex = 0;
            this.lab_HintSZ.Tag = null;
            this.lab_HintSZ.Text = "提示:备份存放路径为空时使用默认路径";
            this.lab_HintSZ.TextDetached = true;
            this.lab_HintSZ.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // lab_SavePath
            // 
            this.lab_SavePath.AutoSize = true;
            this.lab_SavePath.BackColor = System.Drawing.Color.Transparent;
            this.lab_SavePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lab_SavePath.ForeColor = System.Drawing.Color.Black;
            this.lab_SavePath.Location = new System.Drawing.Point(8, 83);
            this.lab_SavePath.Name = "lab_SavePath";
            this.lab_SavePath.Size = new System.Drawing.Size(113, 12);
            this.lab_SavePath.TabIndex = 0;
            this.lab_SavePath.Tag = null;
            this.lab_SavePath.Text = "备份文件存放路径:";
            this.lab_SavePath.TextDetached = true;
            // 
            // C1Label2
            // 
            this.C1Label2.AutoSize = true;
            this.C1Label2.BackColor = System.Drawing.Color.Transparent;
            this.C1Label2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.C1Label2.ForeColor = System.Drawing.Color.Black;
            this.C1Label2.Location = new System.Drawing.Point(8, 52);
            this.C1Label2.Name = "C1Label2";
            this.C1Label2.Size = new System.Drawing.Size(101, 12);
            this.C1Label2.TabIndex = 0;
            this.C1Label2.Tag = null;
            this.C1Label2.Text = "自动备份数量:";
            this.C1Label2.TextDetached = true;
            // 
            // C1Label1
            // 
            this.C1Label1.AutoSize = true;
            this.C1Label1.BackColor = System.Drawing.Color.Transparent;
            this.C1Label1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.C1Label1.ForeColor = System.Drawing.Color.Black;
            this.C1Label1.Location = new System.Drawing.Point(8, 21);
            this.C1Label1.Name = "C1Label1";
            this.C1Label1.Size = new System.Drawing.Size(113, 12);
            this.C1Label1.TabIndex = 0;
            this.C1Label1.Tag = null;
            this.C1Label1.Text = "自动备份间隔时间:";
            this.C1Label1.TextDetached = true;
            // 
            // BackupSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(533, 396);
            this.Controls.Add(this.pan_Main);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BackupSettingsForm";
            this.Text = "BackupSettingsForm";
            this.Load += new System.EventHandler(this.BackupSettingsForm_Load);
            this.pan_Main.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSavePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSavePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.C1Label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lab_TimeUtil)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lab_HintSZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lab_SavePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.C1Label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.C1Label1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pan_Main;
        private System.Windows.Forms.GroupBox groupBox2;
        private C1.Win.C1Input.C1Label C1Label1;
        private C1.Win.C1Input.C1TextBox txtBackTime;
        private C1.Win.C1Input.C1Label lab_TimeUtil;
        private C1.Win.C1Input.C1TextBox txtSavePath;
        private C1.Win.C1Input.C1TextBox txtBackNum;
        private C1.Win.C1Input.C1Label C1Label3;
        private C1.Win.C1Input.C1Label lab_HintSZ;
        private C1.Win.C1Input.C1Label lab_SavePath;
        private C1.Win.C1Input.C1Label C1Label2;
        private C1.Win.C1Input.C1Button btnSavePath;
    }
}
