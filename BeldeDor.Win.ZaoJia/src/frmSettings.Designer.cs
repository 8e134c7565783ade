using BeldeDor.Win.ZaoJia.Properties;

namespace BeldeDor.Win.ZaoJia
{
    partial class frmSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBarMenu = new C1.Win.C1Command.C1ToolBar();
            this.commandHolder = new C1.Win.C1Command.C1CommandHolder();
            this.BtnCYCD_Info = new C1.Win.C1Command.C1Command();
            this.BtnJmSet_Info = new C1.Win.C1Command.C1Command();
            this.BtnSJSZ_Info = new C1.Win.C1Command.C1Command();
            this.BtnDefaultInfo = new C1.Win.C1Command.C1Command();
            this.linkDefaultInfo = new C1.Win.C1Command.C1CommandLink();
            this.linkCYCD_Info = new C1.Win.C1Command.C1CommandLink();
            this.groupBoxContent = new System.Windows.Forms.GroupBox();
            this.btnRestore = new C1.Win.C1Input.C1Button();
            this.btnCancel = new C1.Win.C1Input.C1Button();
            this.btnOk = new C1.Win.C1Input.C1Button();
            this.linkJmSet_Info = new C1.Win.C1Command.C1CommandLink();
            ((System.ComponentModel.ISupportInitialize)(this.commandHolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRestore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOk)).BeginInit();
            this.SuspendLayout();
            // 
            // toolBarMenu
            // 
            this.toolBarMenu.AccessibleName = StringTable.StringLookup.GetString(25964);
            this.toolBarMenu.AutoSize = false;
            this.toolBarMenu.ButtonLookEnforceHorz = true;
            this.toolBarMenu.ButtonLookEnforceVert = true;
            this.toolBarMenu.ButtonLookHorz = C1.Win.C1Command.ButtonLookFlags.Text;
            this.toolBarMenu.ButtonLookVert = C1.Win.C1Command.ButtonLookFlags.Text;
            this.toolBarMenu.CommandHolder = this.commandHolder;
            this.toolBarMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.linkDefaultInfo,
            this.linkCYCD_Info,
            this.linkJmSet_Info});
            this.toolBarMenu.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolBarMenu.Font = new System.Drawing.Font(StringTable.StringLookup.GetString(10920), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.toolBarMenu.ForeHiColor = System.Drawing.SystemColors.HighlightText;
            this.toolBarMenu.Horizontal = false;
            this.toolBarMenu.Location = new System.Drawing.Point(0, 0);
            this.toolBarMenu.MinButtonSize = 30;
            this.toolBarMenu.Movable = false;
            this.toolBarMenu.Name = "toolBarMenu";
            this.toolBarMenu.Size = new System.Drawing.Size(118, 511);
            this.toolBarMenu.Text = StringTable.StringLookup.GetString(26018);
            this.toolBarMenu.VisualStyle = C1.Win.C1Command.VisualStyle.Custom;
            // 
            // commandHolder
            // 
            this.commandHolder.Commands.Add(this.BtnCYCD_Info);
            this.commandHolder.Commands.Add(this.BtnJmSet_Info);
            this.commandHolder.Commands.Add(this.BtnSJSZ_Info);
            this.commandHolder.Commands.Add(this.BtnDefaultInfo);
            this.commandHolder.Owner = this;
            // 
            // BtnCYCD_Info
            // 
            this.BtnCYCD_Info.Name = "BtnCYCD_Info";
            this.BtnCYCD_Info.ShortcutText = "";
            this.BtnCYCD_Info.Text = "备份日志";
            this.BtnCYCD_Info.Click += new C1.Win.C1Command.ClickEventHandler(this.BtnCYCD_Info_Click);
            // 
            // BtnJmSet_Info
            // 
            this.BtnJmSet_Info.Name = "BtnJmSet_Info";
            this.BtnJmSet_Info.ShortcutText = "";
            this.BtnJmSet_Info.Text = "静盟设置";
            this.BtnJmSet_Info.Click += new C1.Win.C1Command.ClickEventHandler(this.BtnBCSZ_Rst_Click);
            // 
            // BtnSJSZ_Info
            // 
            this.BtnSJSZ_Info.Name = "BtnSJSZ_Info";
            this.BtnSJSZ_Info.ShortcutText = "";
            this.BtnSJSZ_Info.Text = StringTable.StringLookup.GetString(26096);
            this.BtnSJSZ_Info.Click += new C1.Win.C1Command.ClickEventHandler(this.BtnSJSZ_Info_Click);
            // 
            // BtnDefaultInfo
            // 
            this.BtnDefaultInfo.Name = "BtnDefaultInfo";
            this.BtnDefaultInfo.ShortcutText = "";
            this.BtnDefaultInfo.Text = "窗口设置";
            this.BtnDefaultInfo.Click += new C1.Win.C1Command.ClickEventHandler(this.BtnDefaultInfo_Click);
            // 
            // linkDefaultInfo
            // 
            this.linkDefaultInfo.Command = this.BtnDefaultInfo;
            this.linkDefaultInfo.Text = "窗口设置";
            // 
            // linkCYCD_Info
            // 
            this.linkCYCD_Info.Command = this.BtnCYCD_Info;
            this.linkCYCD_Info.SortOrder = 1;
            this.linkCYCD_Info.Text = "备份日志";
            // 
            // groupBoxContent
            // 
            this.groupBoxContent.Location = new System.Drawing.Point(124, 3);
            this.groupBoxContent.Name = "groupBoxContent";
            this.groupBoxContent.Size = new System.Drawing.Size(604, 467);
            this.groupBoxContent.TabIndex = 0;
            this.groupBoxContent.TabStop = false;
            this.groupBoxContent.Text = "窗口设置";
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(124, 476);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(70, 30);
            this.btnRestore.TabIndex = 11;
            this.btnRestore.Text = StringTable.StringLookup.GetString(26168);
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Image = Resources.Cancel;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(657, 476);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.btnCancel.Size = new System.Drawing.Size(70, 30);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = StringTable.StringLookup.GetString(21850);
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Image = Resources.Ok;
            this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOk.Location = new System.Drawing.Point(573, 476);
            this.btnOk.Name = "btnOk";
            this.btnOk.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.btnOk.Size = new System.Drawing.Size(70, 30);
            this.btnOk.TabIndex = 12;
            this.btnOk.Text = StringTable.StringLookup.GetString(20888);
            this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // linkJmSet_Info
            // 
            this.linkJmSet_Info.Command = this.BtnJmSet_Info;
            this.linkJmSet_Info.SortOrder = 2;
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(734, 511);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.groupBoxContent);
            this.Controls.Add(this.toolBarMenu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringTable.StringLookup.GetString(26202);
            this.Load += new System.EventHandler(this.frmSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.commandHolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRestore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOk)).EndInit();
            this.ResumeLayout(false);
        }

        private C1.Win.C1Command.C1ToolBar toolBarMenu;
        private C1.Win.C1Command.C1CommandHolder commandHolder;
        private C1.Win.C1Command.C1Command BtnCYCD_Info;
        private C1.Win.C1Command.C1Command BtnJmSet_Info;
        private C1.Win.C1Command.C1Command BtnSJSZ_Info;
        private C1.Win.C1Command.C1Command BtnDefaultInfo;
        private C1.Win.C1Input.C1Button btnCancel;
        private C1.Win.C1Input.C1Button btnOk;
        private C1.Win.C1Input.C1Button btnRestore;
        private System.Windows.Forms.GroupBox groupBoxContent;
        private C1.Win.C1Command.C1CommandLink linkDefaultInfo;
        private C1.Win.C1Command.C1CommandLink linkCYCD_Info;
        private C1.Win.C1Command.C1CommandLink linkJmSet_Info;
    }
}
