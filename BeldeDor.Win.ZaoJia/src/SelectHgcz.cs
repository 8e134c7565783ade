/*
 * Shows a tree of project items in a checkbox grid and returns the GUIDs of the checked
 * third-level items. An initHgcz overload fills one grid row per entry of gGcList, sets tree depth
 * from Lb, and records row number, GUID and Lb in hgczinfolist. The Load handler then turns column
 * 2 into the tree. Clicks, double-clicks and the context menu flip the bool in column 1, and
 * level-0 and level-1 rows cascade to other rows. On OK the checked rows are matched back through
 * hgczinfolist, and only Lb 3 entries reach ListGcGuid, which the caller reads after a Yes result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.C1Ribbon;
using BeldeDor.Win.ZaoJia.Common.Extensions;

namespace BeldeDor.Win.ZaoJia
{
    using System.Windows.Forms;

    using BeldeDor.Win.ZaoJia.OperateViews;
    using BeldeDor.Win.ZaoJiaDb.Models;

    public class SelectHgcz : C1RibbonForm
    {
        /// <summary>
        /// Filled only by btnOk_Click with the GUIDs of checked rows whose Category is 3; it is not
        /// cleared there.
        /// </summary>
        public List<string> ListGcGuid;

        /// <summary>
        /// Maps grid rows back to source items: RowId equals the grid row index, starting at 1
        /// because row 0 is the header. Entries are only appended.
        /// </summary>
        private List<RecordInfo> hgczinfolist;

        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1FlexGrid.C1FlexGrid c1FlexGrid1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblTip;
        private System.Windows.Forms.ContextMenuStrip cmsFManag;
        private System.Windows.Forms.ToolStripMenuItem tsmAllSelect;
        private System.Windows.Forms.ToolStripMenuItem tsmCancel;
        private System.Windows.Forms.ToolStripMenuItem ToAllSelect;

        public SelectHgcz()
        {
            this.ListGcGuid = new List<string>();
            this.hgczinfolist = new List<RecordInfo>();
            this.InitializeComponent();
            OperateView.SetFormIco(this);
            OperateView.SetFormControlsStyle(this);
            // ListBox selection mode lets several rows be selected, which the double-click handler
            // and ToAllSelect iterate over.
            c1FlexGrid1.SetGridDefault(C1.Win.C1FlexGrid.SelectionModeEnum.ListBox);

        }

        /// <summary>
        /// Builds one row per item: with 4 items Rows.Count becomes 5 and rows 1 to 4 are filled.
        /// Column 1 starts as false, because every handler casts that cell to bool.
        /// </summary>
        public void initHgcz(XmProject_Data prodata)
        {
            int k = 1;
            this.c1FlexGrid1.Rows.Count = prodata.gGcList.Count + 1;
            foreach (var gcItem in prodata.gGcList)
            {
                         RecordInfo info2=new RecordInfo();
                         this.c1FlexGrid1[k, 0] = k;
                         this.c1FlexGrid1[k, 1] = false;
                         this.c1FlexGrid1[k, 2] = gcItem.Mc;  
                         this.c1FlexGrid1[k, 3] = Math.Round(gcItem.Zzj, 2);
                         this.c1FlexGrid1.Rows[k].IsNode = true;
                         // Lb 1, 2, 3 become tree levels 0, 1, 2; the handlers test these levels
                         // rather than Lb.
                         this.c1FlexGrid1.Rows[k].Node.Level = gcItem.Lb - 1;
                         this.c1FlexGrid1.AutoSizeRow(k);
                        if (gcItem.Lb == 3)
                        {
                            this.c1FlexGrid1.SetCellImage(k, 1, Properties.Resources.f1);
                        }
                        else
                        {
                            this.c1FlexGrid1.SetCellImage(k, 1, Properties.Resources.f2);
                        }
                        // RowId must equal k so btnOk_Click can find this record from the row
                        // index.
                        info2.RowId = k;
                        info2.Guid= gcItem.GcGuid;
                        info2.Category = gcItem.Lb;
                        info2.Code = gcItem.Mc;         
                         this.hgczinfolist.Add(info2);
                         k++;
             }
        }

        /// <summary>
        /// Same filling as the overload above, for the data model in the WPF namespace.
        /// </summary>
        public void initHgcz(BeldeDor.WPF.ZaoJia.Models.XmProject_Data prodata)
        {
            int k = 1;
            this.c1FlexGrid1.Rows.Count = prodata.gGcList.Count + 1;
            foreach (var gcItem in prodata.gGcList)
            {
                RecordInfo info2 = new RecordInfo();
                this.c1FlexGrid1[k, 0] = k;
                this.c1FlexGrid1[k, 1] = false;
                this.c1FlexGrid1[k, 2] = gcItem.Mc;
                this.c1FlexGrid1[k, 3] = Math.Round(gcItem.Zzj, 2);
                this.c1FlexGrid1.Rows[k].IsNode = true;
                this.c1FlexGrid1.Rows[k].Node.Level = gcItem.Lb - 1;
                this.c1FlexGrid1.AutoSizeRow(k);
                if (gcItem.Lb == 3)
                {
                    this.c1FlexGrid1.SetCellImage(k, 1, Properties.Resources.f1);
                }
                else
                {
                    this.c1FlexGrid1.SetCellImage(k, 1, Properties.Resources.f2);
                }
                info2.RowId = k;
                info2.Guid = gcItem.GcGuid;
                info2.Category = gcItem.Lb;
                info2.Code = gcItem.Mc;
                this.hgczinfolist.Add(info2);
                k++;
            }
        }

        /// <summary>
        /// Same filling again for the Win models namespace, except that Code is left unset.
        /// </summary>
        public void initHgcz(BeldeDor.Win.ZaoJia.Models.XmProject_Data prodata)
        {
            int k = 1;
            this.c1FlexGrid1.Rows.Count = prodata.gGcList.Count + 1;
            foreach (BeldeDor.Win.ZaoJia.Models.ZaoJia_Property gcItem in prodata.gGcList)
            {
                RecordInfo info2 = new RecordInfo();
                this.c1FlexGrid1[k, 0] = k;
                this.c1FlexGrid1[k, 1] = false;
                this.c1FlexGrid1[k, 2] = gcItem.Mc;
                this.c1FlexGrid1[k, 3] = Math.Round(gcItem.Zzj, 2);
                this.c1FlexGrid1.Rows[k].IsNode = true;
                this.c1FlexGrid1.Rows[k].Node.Level = gcItem.Lb - 1;
                this.c1FlexGrid1.AutoSizeRow(k);
                if (gcItem.Lb == 3)
                {
                    this.c1FlexGrid1.SetCellImage(k, 1, Properties.Resources.f1);
                }
                else
                {
                    this.c1FlexGrid1.SetCellImage(k, 1, Properties.Resources.f2);
                }
                info2.RowId = k;
                info2.Guid = gcItem.GcGuid;
                info2.Category = gcItem.Lb;
                this.hgczinfolist.Add(info2);
                k++;
            }
        }


        /// <summary>
        /// Tree settings are applied on Load, so the Node.Level values set by initHgcz display as a
        /// tree once the form is shown. With editing turned off, column 1 changes only through
        /// these handlers.
        /// </summary>
        private void SelectHgcz_Load(object sender, EventArgs e)
        {
            this.c1FlexGrid1.Tree.Column = 2;
            this.c1FlexGrid1.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Lines;
            this.c1FlexGrid1.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
            this.c1FlexGrid1.AllowEditing = false;
        }

        /// <summary>
        /// Walks all data rows and keeps only checked ones whose recorded Category is 3. Checked
        /// level-0 or level-1 rows are ignored, so if only those are checked a message box appears
        /// and the form stays open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            for (int i = 1; i < c1FlexGrid1.Rows.Count; i++)
            {
                if (!(bool)c1FlexGrid1.Rows[i][1])
                {
                    continue;
                }
                RecordInfo hgczRowid = this.hgczinfolist.Find(p => p.RowId == i);
                if (hgczRowid.Category == 3)
                {
                    ListGcGuid.Add(hgczRowid.Guid);
                }
            }
            if (ListGcGuid.Count == 0)
            {
                MessageBox.Show("没有选中纯工程量,请重新选择!", "确认选择回车工程", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
                this.DialogResult = System.Windows.Forms.DialogResult.Yes;         
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {          
             this.DialogResult = System.Windows.Forms.DialogResult.No;
        }

        /// <summary>
        /// SetCheckBox first cascades from the current row, then every selected row except the
        /// header has its own box flipped. That flip also finishes the cascade for the current row.
        /// </summary>
        private void c1FlexGrid1_DoubleClick(object sender, EventArgs e)
        {
            SetCheckBox();
            for (int i = 0; i < this.c1FlexGrid1.Rows.Selected.Count; i++)
            {
                if (this.c1FlexGrid1.Rows.Selected[i].Index == 0)
                {
                    continue;
                }
                this.c1FlexGrid1.Rows.Selected[i][1] = !(bool)this.c1FlexGrid1.Rows.Selected[i][1];
            }
        }

        /// <summary>
        /// Only clicks in the checkbox column cascade; the MouseClick handler then flips the
        /// clicked row itself.
        /// </summary>
        private void c1FlexGrid1_Click(object sender, EventArgs e)
        {
            var gd = (C1.Win.C1FlexGrid.C1FlexGrid)sender;
            //第1列
            if (gd.Col == 1)
            {
                SetCheckBox();
            }
        }

        /// <summary>
        /// Cascades based on the current row's value before that row is flipped, so each branch
        /// sets other rows to the opposite of the current value. Level-2 rows have no cascade.
        /// </summary>
        private void SetCheckBox()
        {
            //下钟二级工程复选框
            if (c1FlexGrid1.Rows[c1FlexGrid1.Row].Node.Level == 1)
            {
                ExtendLevel(c1FlexGrid1, c1FlexGrid1.Row);
            }
            //下钟一级工程复选框
            if (c1FlexGrid1.Rows[c1FlexGrid1.Row].Node.Level == 0)
            {
                //根节点<单位>复选框被选中
                if (!(bool)c1FlexGrid1.Rows[c1FlexGrid1.Row][1])
                {
                    for (int i = 1; i < c1FlexGrid1.Rows.Count; i++)
                    {
                        c1FlexGrid1.Rows[i][1] = true;
                    }
                }
                else
                {
                    for (int i = 1; i < c1FlexGrid1.Rows.Count; i++)
                    {
                        c1FlexGrid1.Rows[i][1] = false;
                    }
                }
                // The loop above also set this root row, so flipping it here undoes that. The
                // row's own flip in the MouseClick or double-click handler then brings it level
                // with the rest. Example: root false, all rows set true, root flipped back to
                // false, then the click flips it to true.
                c1FlexGrid1.Rows[c1FlexGrid1.Row][1] = !(bool)c1FlexGrid1.Rows[c1FlexGrid1.Row][1];


            }
        }
        /// <summary>
        /// Gives each direct child of the row the opposite of the row's current box. The child's
        /// row is computed as row + node.Index + 1, which holds only when each child takes exactly
        /// one row directly below the parent, as leaf children do.
        /// </summary>
        private void ExtendLevel(C1.Win.C1FlexGrid.C1FlexGrid grid, int row)
        {
            if (grid.Rows[row].Node.Nodes.Count() == 0 && grid == null)
            {
                return;
            }
            if (!(bool)c1FlexGrid1.Rows[row][1])
            {
                foreach (C1.Win.C1FlexGrid.Node node in grid.Rows[row].Node.Nodes)
                {
                    grid.Rows[row + node.Index + 1][1] = true;
                }
            }
            else
            {
                foreach (C1.Win.C1FlexGrid.Node node in grid.Rows[row].Node.Nodes)
                {
                    grid.Rows[row + node.Index + 1][1] = false;
                }
            }
        }

        /// <summary>
        /// Checks every level-2 row, the only rows btnOk_Click can return. Other rows keep their
        /// state.
        /// </summary>
        private void tsmAllSelect_Click(object sender, EventArgs e)
        {
            for (int i = 1; i < c1FlexGrid1.Rows.Count; i++)
            {
                if (!(c1FlexGrid1.Rows[i].Node.Level == 2))
                {
                    continue;
                }
                c1FlexGrid1.Rows[i][1] = true;
            }
        }

        /// <summary>
        /// Clears every data row, at any level.
        /// </summary>
        private void tsmCancel_Click(object sender, EventArgs e)
        {
            for (int i = 1; i < c1FlexGrid1.Rows.Count; i++)
            {
                c1FlexGrid1.Rows[i][1] = false;
            }
        }

        /// <summary>
        /// A right click opens the context menu at the cursor. A left click in column 1 flips only
        /// the clicked row; any cascade was already done by the Click handler.
        /// </summary>
        private void c1FlexGrid1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                cmsFManag.Show(Control.MousePosition.X, Control.MousePosition.Y);
            }else
            if(c1FlexGrid1.Col==1)
            {
                c1FlexGrid1.Rows[c1FlexGrid1.Row][1] = !(bool)c1FlexGrid1.Rows[c1FlexGrid1.Row][1];
            }
        }

        /// <summary>
        /// Like tsmAllSelect, but limited to the selected rows: only the selected level-2 rows are
        /// checked.
        /// </summary>
        private void ToAllSelect_Click(object sender, EventArgs e)
        {
          for (int i = 0; i < this.c1FlexGrid1.Rows.Selected.Count; i++)
            {
                int row;
                row = c1FlexGrid1.Rows.Selected[i].Index;
                    if (!(c1FlexGrid1.Rows[row].Node.Level == 2))
                    {
                        continue;
                    }
                    c1FlexGrid1.Rows[row][1] = true;
              }
          }

        /// <summary>
        /// Releases the designer container, which owns the context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires the three grid mouse events, the two buttons and the
        /// three menu items to the handlers above. Control names and texts come from StringTable
        /// lookups.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectHgcz));
            this.c1FlexGrid1 = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblTip = new System.Windows.Forms.Label();
            this.cmsFManag = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmAllSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCancel = new System.Windows.Forms.ToolStripMenuItem();
            this.ToAllSelect = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid1)).BeginInit();
            this.cmsFManag.SuspendLayout();
            this.SuspendLayout();
            // 
            // c1FlexGrid1
            // 
            this.c1FlexGrid1.ColumnInfo = resources.GetString(StringTable.StringLookup.GetString(31648));
            this.c1FlexGrid1.Location = new System.Drawing.Point(1, 0);
            this.c1FlexGrid1.Name = StringTable.StringLookup.GetString(31696);
            this.c1FlexGrid1.Rows.DefaultSize = 20;
            this.c1FlexGrid1.Size = new System.Drawing.Size(514, 425);
            this.c1FlexGrid1.TabIndex = 0;
            this.c1FlexGrid1.Click += new System.EventHandler(this.c1FlexGrid1_Click);
            this.c1FlexGrid1.DoubleClick += new System.EventHandler(this.c1FlexGrid1_DoubleClick);
            this.c1FlexGrid1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.c1FlexGrid1_MouseClick);
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOk.Location = new System.Drawing.Point(357, 430);
            this.btnOk.Name = StringTable.StringLookup.GetString(31722);
            this.btnOk.Size = new System.Drawing.Size(70, 33);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = StringTable.StringLookup.GetString(20888);
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.Location = new System.Drawing.Point(433, 430);
            this.btnCancel.Name = StringTable.StringLookup.GetString(31740);
            this.btnCancel.Size = new System.Drawing.Size(70, 33);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = StringTable.StringLookup.GetString(31758);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblTip
            // 
            this.lblTip.AutoSize = true;
            this.lblTip.ForeColor = System.Drawing.Color.Red;
            this.lblTip.Location = new System.Drawing.Point(9, 441);
            this.lblTip.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblTip.Name = StringTable.StringLookup.GetString(17330);
            this.lblTip.Size = new System.Drawing.Size(233, 12);
            this.lblTip.TabIndex = 3;
            this.lblTip.Text = StringTable.StringLookup.GetString(31766);
            // 
            // cmsFManag
            // 
            this.cmsFManag.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmsFManag.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAllSelect,
            this.tsmCancel,
            this.ToAllSelect});
            this.cmsFManag.Name = StringTable.StringLookup.GetString(31810);
            this.cmsFManag.Size = new System.Drawing.Size(149, 70);
            // 
            // tsmAllSelect
            // 
            this.tsmAllSelect.Name = StringTable.StringLookup.GetString(31848);
            this.tsmAllSelect.Size = new System.Drawing.Size(148, 22);
            this.tsmAllSelect.Text = StringTable.StringLookup.GetString(31888);
            this.tsmAllSelect.Click += new System.EventHandler(this.tsmAllSelect_Click);
            // 
            // tsmCancel
            // 
            this.tsmCancel.Name = StringTable.StringLookup.GetString(31904);
            this.tsmCancel.Size = new System.Drawing.Size(148, 22);
            this.tsmCancel.Text = StringTable.StringLookup.GetString(31944);
            this.tsmCancel.Click += new System.EventHandler(this.tsmCancel_Click);
            // 
            // ToAllSelect
            // 
            this.ToAllSelect.Name = StringTable.StringLookup.GetString(31956);
            this.ToAllSelect.Size = new System.Drawing.Size(148, 22);
            this.ToAllSelect.Text = StringTable.StringLookup.GetString(32006);
            this.ToAllSelect.Click += new System.EventHandler(this.ToAllSelect_Click);
            // 
            // SelectHgcz
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.ClientSize = new System.Drawing.Size(517, 467);
            this.Controls.Add(this.lblTip);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.c1FlexGrid1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.StringLookup.GetString(32022))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.StringLookup.GetString(32046);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = StringTable.StringLookup.GetString(31616);
            this.Load += new System.EventHandler(this.SelectHgcz_Load);
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid1)).EndInit();
            this.cmsFManag.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

       }
}
