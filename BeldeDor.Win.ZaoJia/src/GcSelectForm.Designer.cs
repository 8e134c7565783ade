namespace BeldeDor.Win.ZaoJia
{
    partial class GcSelectForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GcSelectForm));
            this.gridProjects = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.btnClose = new C1.Win.C1Input.C1Button();
            this.btnSelect = new C1.Win.C1Input.C1Button();
            this.btnClearAll = new C1.Win.C1Input.C1Button();
            this.btnCheckSelected = new C1.Win.C1Input.C1Button();
            this.chkImportDx = new C1.Win.C1Input.C1CheckBox();
            this.chkRefreshReport = new C1.Win.C1Input.C1CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridProjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClearAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCheckSelected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImportDx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRefreshReport)).BeginInit();
            this.SuspendLayout();
            // 
            // gridProjects
            // 
            this.gridProjects.ColumnInfo = resources.GetString("gridProjects.ColumnInfo");
            this.gridProjects.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gridProjects.Location = new System.Drawing.Point(5, 5);
            this.gridProjects.Name = "gridProjects";
            this.gridProjects.Rows.DefaultSize = 20;
            this.gridProjects.Size = new System.Drawing.Size(493, 567);
            this.gridProjects.StyleInfo = resources.GetString("gridProjects.StyleInfo");
            this.gridProjects.TabIndex = 1;
            this.gridProjects.Tree.Column = 2;
            this.gridProjects.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridProjects_AfterResizeColumn);
            this.gridProjects.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridProjects_AfterEdit);
            this.gridProjects.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.gridProjects_OwnerDrawCell);
            this.gridProjects.DoubleClick += new System.EventHandler(this.gridProjects_DoubleClick);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(413, 591);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(85, 30);
            this.btnClose.TabIndex = 97;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(323, 591);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(85, 30);
            this.btnSelect.TabIndex = 96;
            this.btnSelect.Text = "确定";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnClearAll
            // 
            this.btnClearAll.Location = new System.Drawing.Point(96, 591);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new System.Drawing.Size(85, 30);
            this.btnClearAll.TabIndex = 99;
            this.btnClearAll.Text = "全部取消";
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Visible = false;
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // btnCheckSelected
            // 
            this.btnCheckSelected.Location = new System.Drawing.Point(5, 591);
            this.btnCheckSelected.Name = "btnCheckSelected";
            this.btnCheckSelected.Size = new System.Drawing.Size(85, 30);
            this.btnCheckSelected.TabIndex = 98;
            this.btnCheckSelected.Text = "选中";
            this.btnCheckSelected.UseVisualStyleBackColor = true;
            this.btnCheckSelected.Visible = false;
            this.btnCheckSelected.Click += new System.EventHandler(this.btnCheckSelected_Click);
            // 
            // chkImportDx
            // 
            this.chkImportDx.BackColor = System.Drawing.Color.Transparent;
            this.chkImportDx.BorderColor = System.Drawing.Color.Transparent;
            this.chkImportDx.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.chkImportDx.ForeColor = System.Drawing.Color.Black;
            this.chkImportDx.Location = new System.Drawing.Point(187, 600);
            this.chkImportDx.Name = "chkImportDx";
            this.chkImportDx.Padding = new System.Windows.Forms.Padding(1);
            this.chkImportDx.Size = new System.Drawing.Size(95, 18);
            this.chkImportDx.TabIndex = 100;
            this.chkImportDx.Text = "导入到单位";
            this.chkImportDx.UseVisualStyleBackColor = true;
            this.chkImportDx.Value = false;
            this.chkImportDx.Visible = false;
            // 
            // chkRefreshReport
            // 
            this.chkRefreshReport.BackColor = System.Drawing.Color.Transparent;
            this.chkRefreshReport.BorderColor = System.Drawing.Color.Transparent;
            this.chkRefreshReport.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.chkRefreshReport.Checked = true;
            this.chkRefreshReport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRefreshReport.ForeColor = System.Drawing.Color.Black;
            this.chkRefreshReport.Location = new System.Drawing.Point(12, 596);
            this.chkRefreshReport.Name = "chkRefreshReport";
            this.chkRefreshReport.Padding = new System.Windows.Forms.Padding(1);
            this.chkRefreshReport.Size = new System.Drawing.Size(95, 18);
            this.chkRefreshReport.TabIndex = 101;
            this.chkRefreshReport.Text = "刷新报表";
            this.chkRefreshReport.UseVisualStyleBackColor = true;
            this.chkRefreshReport.Value = true;
            // 
            // GcSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(502, 626);
            this.Controls.Add(this.chkRefreshReport);
            this.Controls.Add(this.chkImportDx);
            this.Controls.Add(this.btnClearAll);
            this.Controls.Add(this.btnCheckSelected);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.gridProjects);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GcSelectForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择工程";
            this.Load += new System.EventHandler(this.GcSelectForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridProjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClearAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCheckSelected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImportDx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRefreshReport)).EndInit();
            this.ResumeLayout(false);
        }

        private C1.Win.C1FlexGrid.C1FlexGrid gridProjects;
        private C1.Win.C1Input.C1Button btnClose;
        private C1.Win.C1Input.C1Button btnSelect;
        private C1.Win.C1Input.C1Button btnClearAll;
        private C1.Win.C1Input.C1Button btnCheckSelected;
        private C1.Win.C1Input.C1CheckBox chkImportDx;
        public C1.Win.C1Input.C1CheckBox chkRefreshReport;
    }
}
