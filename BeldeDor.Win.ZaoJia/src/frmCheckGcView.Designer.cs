namespace BeldeDor.Win.ZaoJia
{
    partial class frmCheckGcView
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCheckGcView));
            this.gvzb = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.btnClose = new C1.Win.C1Input.C1Button();
            this.btnExport = new C1.Win.C1Input.C1Button();
            this.panelTop = new System.Windows.Forms.Panel();
            this.cbbGc = new System.Windows.Forms.ComboBox();
            this.lblGc = new System.Windows.Forms.Label();
            this.panelMain = new System.Windows.Forms.Panel();
            this.tabMain = new C1.Win.C1Command.C1DockingTab();
            this.tabPageZb = new C1.Win.C1Command.C1DockingTabPage();
            this.tabPageQd = new C1.Win.C1Command.C1DockingTabPage();
            this.qdgv = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.cbdw = new System.Windows.Forms.CheckBox();
            this.cbGgxh = new System.Windows.Forms.CheckBox();
            this.cbQdgznr = new System.Windows.Forms.CheckBox();
            this.cbName = new System.Windows.Forms.CheckBox();
            this.cbFbfx2 = new System.Windows.Forms.CheckBox();
            this.lblFilter = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gvzb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExport)).BeginInit();
            this.panelTop.SuspendLayout();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tabPageZb.SuspendLayout();
            this.tabPageQd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.qdgv)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // gvzb
            // 
            this.gvzb.ColumnInfo = resources.GetString("gvzb.ColumnInfo");
            this.gvzb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gvzb.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gvzb.Location = new System.Drawing.Point(5, 5);
            this.gvzb.Margin = new System.Windows.Forms.Padding(0);
            this.gvzb.Name = "gvzb";
            this.gvzb.Rows.DefaultSize = 20;
            this.gvzb.Size = new System.Drawing.Size(997, 489);
            this.gvzb.StyleInfo = resources.GetString("gvzb.StyleInfo");
            this.gvzb.TabIndex = 1;
            this.gvzb.Tree.Column = 1;
            this.gvzb.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Symbols;
            this.gvzb.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.gvzb_OwnerDrawCell);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(907, 13);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(85, 30);
            this.btnClose.TabIndex = 111;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(816, 13);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(85, 30);
            this.btnExport.TabIndex = 112;
            this.btnExport.Text = "导出";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExportClick_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.cbbGc);
            this.panelTop.Controls.Add(this.lblGc);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1009, 42);
            this.panelTop.TabIndex = 108;
            // 
            // cbbGc
            // 
            this.cbbGc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbGc.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbbGc.FormattingEnabled = true;
            this.cbbGc.Location = new System.Drawing.Point(87, 11);
            this.cbbGc.Margin = new System.Windows.Forms.Padding(2);
            this.cbbGc.Name = "cbbGc";
            this.cbbGc.Size = new System.Drawing.Size(468, 20);
            this.cbbGc.TabIndex = 20;
            this.cbbGc.SelectedIndexChanged += new System.EventHandler(this.cbbGc_SelectedIndexChanged);
            // 
            // lblGc
            // 
            this.lblGc.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblGc.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblGc.Location = new System.Drawing.Point(12, 12);
            this.lblGc.Name = "lblGc";
            this.lblGc.Size = new System.Drawing.Size(70, 16);
            this.lblGc.TabIndex = 1;
            this.lblGc.Text = "选择工程：";
            this.lblGc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.tabMain);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 42);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1009, 526);
            this.panelMain.TabIndex = 109;
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabPageZb);
            this.tabMain.Controls.Add(this.tabPageQd);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.Padding = new System.Drawing.Point(8, 4);
            this.tabMain.Size = new System.Drawing.Size(1009, 526);
            this.tabMain.TabAreaSpacing = 1;
            this.tabMain.TabIndex = 22;
            this.tabMain.TabsSpacing = 3;
            this.tabMain.TabStyle = C1.Win.C1Command.TabStyleEnum.Office2010;
            this.tabMain.VisualStyle = C1.Win.C1Command.VisualStyle.Office2010Blue;
            this.tabMain.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // tabPageZb
            // 
            this.tabPageZb.Controls.Add(this.gvzb);
            this.tabPageZb.Location = new System.Drawing.Point(1, 26);
            this.tabPageZb.Name = "tabPageZb";
            this.tabPageZb.Padding = new System.Windows.Forms.Padding(5);
            this.tabPageZb.Size = new System.Drawing.Size(1007, 499);
            this.tabPageZb.TabIndex = 0;
            this.tabPageZb.Text = "差异汇总";
            // 
            // tabPageQd
            // 
            this.tabPageQd.Controls.Add(this.qdgv);
            this.tabPageQd.Location = new System.Drawing.Point(1, 26);
            this.tabPageQd.Name = "tabPageQd";
            this.tabPageQd.Padding = new System.Windows.Forms.Padding(5);
            this.tabPageQd.Size = new System.Drawing.Size(1007, 499);
            this.tabPageQd.TabIndex = 1;
            this.tabPageQd.Text = "差异清单";
            // 
            // qdgv
            // 
            this.qdgv.ColumnInfo = resources.GetString("qdgv.ColumnInfo");
            this.qdgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.qdgv.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.qdgv.Location = new System.Drawing.Point(5, 5);
            this.qdgv.Name = "qdgv";
            this.qdgv.Rows.DefaultSize = 20;
            this.qdgv.Size = new System.Drawing.Size(997, 489);
            this.qdgv.StyleInfo = resources.GetString("qdgv.StyleInfo");
            this.qdgv.TabIndex = 8;
            this.qdgv.Tree.Column = 1;
            this.qdgv.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Symbols;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.lblFilter);
            this.panelBottom.Controls.Add(this.btnClose);
            this.panelBottom.Controls.Add(this.cbdw);
            this.panelBottom.Controls.Add(this.btnExport);
            this.panelBottom.Controls.Add(this.cbGgxh);
            this.panelBottom.Controls.Add(this.cbQdgznr);
            this.panelBottom.Controls.Add(this.cbName);
            this.panelBottom.Controls.Add(this.cbFbfx2);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 568);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(1009, 55);
            this.panelBottom.TabIndex = 109;
            // 
            // cbdw
            // 
            this.cbdw.AutoSize = true;
            this.cbdw.Checked = true;
            this.cbdw.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbdw.Location = new System.Drawing.Point(411, 20);
            this.cbdw.Name = "cbdw";
            this.cbdw.Size = new System.Drawing.Size(48, 16);
            this.cbdw.TabIndex = 24;
            this.cbdw.Text = "单位";
            this.cbdw.UseVisualStyleBackColor = true;
            // 
            // cbGgxh
            // 
            this.cbGgxh.AutoSize = true;
            this.cbGgxh.Checked = true;
            this.cbGgxh.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGgxh.Location = new System.Drawing.Point(327, 20);
            this.cbGgxh.Name = "cbGgxh";
            this.cbGgxh.Size = new System.Drawing.Size(72, 16);
            this.cbGgxh.TabIndex = 23;
            this.cbGgxh.Text = "工作内容";
            this.cbGgxh.UseVisualStyleBackColor = true;
            // 
            // cbQdgznr
            // 
            this.cbQdgznr.AutoSize = true;
            this.cbQdgznr.Checked = true;
            this.cbQdgznr.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbQdgznr.Location = new System.Drawing.Point(243, 20);
            this.cbQdgznr.Name = "cbQdgznr";
            this.cbQdgznr.Size = new System.Drawing.Size(48, 16);
            this.cbQdgznr.TabIndex = 22;
            this.cbQdgznr.Text = "特征";
            this.cbQdgznr.UseVisualStyleBackColor = true;
            // 
            // cbName
            // 
            this.cbName.AutoSize = true;
            this.cbName.Checked = true;
            this.cbName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbName.Location = new System.Drawing.Point(159, 20);
            this.cbName.Name = "cbName";
            this.cbName.Size = new System.Drawing.Size(48, 16);
            this.cbName.TabIndex = 21;
            this.cbName.Text = "名称";
            this.cbName.UseVisualStyleBackColor = true;
            // 
            // cbFbfx2
            // 
            this.cbFbfx2.AutoSize = true;
            this.cbFbfx2.Checked = true;
            this.cbFbfx2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFbfx2.Location = new System.Drawing.Point(76, 20);
            this.cbFbfx2.Name = "cbFbfx2";
            this.cbFbfx2.Size = new System.Drawing.Size(66, 16);
            this.cbFbfx2.TabIndex = 20;
            this.cbFbfx2.Text = "前9位编码";
            this.cbFbfx2.UseVisualStyleBackColor = true;
            // 
            // lblFilter
            // 
            this.lblFilter.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFilter.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblFilter.Location = new System.Drawing.Point(12, 20);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(58, 16);
            this.lblFilter.TabIndex = 113;
            this.lblFilter.Text = "比较条件：";
            this.lblFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmCheckGcView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1009, 623);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.Name = "frmCheckGcView";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "差异取费费率";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmCheckGcView_FormClosed);
            this.Load += new System.EventHandler(this.frmCheckGcView_Load);
            this.Resize += new System.EventHandler(this.frmCheckGcView_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.gvzb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExport)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.tabPageZb.ResumeLayout(false);
            this.tabPageQd.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.qdgv)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);

        }

        private C1.Win.C1FlexGrid.C1FlexGrid gvzb;
        private C1.Win.C1Input.C1Button btnClose;
        private C1.Win.C1Input.C1Button btnExport;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.ComboBox cbbGc;
        private System.Windows.Forms.Label lblGc;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.CheckBox cbFbfx2;
        private System.Windows.Forms.CheckBox cbdw;
        private System.Windows.Forms.CheckBox cbGgxh;
        private System.Windows.Forms.CheckBox cbQdgznr;
        private System.Windows.Forms.CheckBox cbName;
        private C1.Win.C1Command.C1DockingTab tabMain;
        private C1.Win.C1Command.C1DockingTabPage tabPageZb;
        private C1.Win.C1Command.C1DockingTabPage tabPageQd;
        private C1.Win.C1FlexGrid.C1FlexGrid qdgv;
        private System.Windows.Forms.Label lblFilter;
    }
}
