/*
 * A WinForms dialog that shows, read-only apart from a check column, the settings tree of each
 * project held by an XmProject_Data_Compare. The combo box lists one label per project, and
 * choosing one swaps m_xmpro. AddGcListData then rebuilds gcList by wrapping every entry of that
 * project's gGcList with IsSelected false, and FlexGridRows repaints the grid from gcList. Check
 * edits change IsSelected on gcList and cascade by the Lb level (1 is top, 2 is middle, 3 is
 * leaf), and the grid is then redrawn from gcList. Each rebuild or project switch discards earlier
 * selections.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb.Models;
using System.Collections.ObjectModel;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common;

namespace BeldeDor.Win.ZaoJia
{
    public class frmSeeXmInfo : C1.Win.C1Ribbon.C1RibbonForm
    {
        /// <summary>
        /// 本空间的项目对象
        /// </summary>
        private XmProject_Data m_xmpro;
  
        /// <summary>
        /// 当前工程设置类型列表
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> gcList;
     
        /// <summary>
        /// 当前工程GUID
        /// </summary>
        public string strGcGuid = string.Empty;
        public bool Confirmed = false;
        public bool m_IsImportDx = false;
        /// <summary>
        /// Holds every project that can be viewed. ListXmpro needs at least one element, and each
        /// project's gGcList needs at least one entry, because both are read at index 0.
        /// </summary>
        private XmProject_Data_Compare _m_XmproCompare;

        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1FlexGrid.C1FlexGrid grdGcList;
        private C1.Win.C1Input.C1Button btnOk;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.ComboBox cmbFileName;
        private System.Windows.Forms.Label lblFileName;

        public frmSeeXmInfo(XmProject_Data_Compare _m_XmproCompare)
        {
            InitializeComponent();

            this._m_XmproCompare = _m_XmproCompare;
            // The first project is shown until the user picks another one in the combo box.
            this.m_xmpro = _m_XmproCompare.ListXmpro[0];

            OperateViews.OperateView.SetFormIco(this);
            OperateViews.OperateView.SetFormControlsStyle(this);

            ClsQiTa.SetGridDefault(grdGcList, C1.Win.C1FlexGrid.SelectionModeEnum.Row);
            // Columns are looked up by key strings from the language table, so those keys must
            // match the column names in the grid's ColumnInfo resource.
            grdGcList.Cols[Language.LangMsg.frmSeeXmInfo_str0].MinWidth = 200;
            grdGcList.Cols[Language.LangMsg.frmSeeXmInfo_str0].StarWidth = Language.LangMsg.frmSeeXmInfo_str1;
            grdGcList.Cols[Language.LangMsg.frmSeeXmInfo_str0].AllowEditing = false;
            grdGcList.Cols[Language.LangMsg.frmSeeXmInfo_str2].AllowEditing = false;
        }
        private void frmSeeXmInfo_Load(object sender, EventArgs e)
        {
            foreach (var item in _m_XmproCompare.ListXmpro)
            {
                // The label is built from xmlx and the name of the first gGcList entry. The
                // selection handler rebuilds the same string to find the project, so both places
                // must build it the same way.
                cmbFileName.Items.Add(Language.LangMsg.frmSeeXmInfo_str3 + item.xmlx + Language.LangMsg.frmSeeXmInfo_str4 + item.gGcList[0].Mc);
            }
            // This raises SelectedIndexChanged. Because m_xmpro is still ListXmpro[0], the handler
            // sees a matching label and does nothing, so the explicit AddGcListData call below
            // does the first fill.
            cmbFileName.SelectedIndex = 0;

            AddGcListData();
        }
        /// <summary>
        /// 添加工程类型
        /// </summary>
        private void AddGcListData()
        {
            gcList = new ObservableCollection<ZaoJia_Property_Xz>();

            ZaoJia_GetJsonList();

            FlexGridRows();
        }

        private void cmbFileName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_xmpro == null) return;
            string strFileName = cmbFileName.Text;

            // Picking the project already shown does nothing, which keeps its current check state.
            if (strFileName == Language.LangMsg.frmSeeXmInfo_str3 + m_xmpro.xmlx + Language.LangMsg.frmSeeXmInfo_str4 + m_xmpro.gGcList[0].Mc)
            {

            }
            else
            {
                foreach (var item in _m_XmproCompare.ListXmpro)
                {
                    // Matching is by label text, so if two projects have the same label, the first
                    // one in ListXmpro is chosen.
                    if (strFileName == Language.LangMsg.frmSeeXmInfo_str3 + item.xmlx + Language.LangMsg.frmSeeXmInfo_str4 + item.gGcList[0].Mc)
                    {
                        m_xmpro = item;
                        break;
                    }
                }
                AddGcListData();
            }
        }

        /// <summary>
        /// 增加工程设置类型数据
        /// </summary>
        private void ZaoJia_GetJsonList()
        {
            foreach (var item in m_xmpro.gGcList)
            {
                ZaoJia_Property_Xz m_Gc = new ZaoJia_Property_Xz();
                m_Gc.IsSelected = false;
                m_Gc.ZaoJiaProperty = item;
                gcList.Add(m_Gc);
            }
        }
        /// <summary>
        /// 增加工程设置类型列表
        /// </summary>
        private void FlexGridRows()
        {
            // Cutting the grid back to the header row first drops every old row and its style,
            // image and node settings before the new count is applied.
            grdGcList.Rows.Count = 1;
            int iCnt = gcList.Count;
            grdGcList.Rows.Count = iCnt + 1;
            // Grid row i shows gcList[i - 1], because row 0 is the header.
            for (int i = 1; i <= iCnt; i++)
            {
                grdGcList.SetData(i, Language.LangMsg.frmSeeXmInfo_str5, gcList[i - 1].IsSelected);
                grdGcList.SetData(i, Language.LangMsg.frmSeeXmInfo_str0, gcList[i - 1].ZaoJiaProperty.Mc);
                grdGcList.SetData(i, Language.LangMsg.frmSeeXmInfo_str2, gcList[i - 1].ZaoJiaProperty.Zzj);
                if (gcList[i - 1].ZaoJiaProperty.Lb == 3)
                {
                    grdGcList.SetCellImage(i, grdGcList.Cols[Language.LangMsg.frmSeeXmInfo_str0].Index, Properties.Resources.jianzao20);
                    grdGcList.Rows[i].StyleNew.BackColor = GlobalZaoJia.gSet.UserDef.Colors.ColorDw;
                }
                else if (gcList[i - 1].ZaoJiaProperty.Lb == 2)
                {
                    grdGcList.SetCellImage(i, grdGcList.Cols[Language.LangMsg.frmSeeXmInfo_str0].Index, Properties.Resources.anzhuang20);
                    grdGcList.Rows[i].StyleNew.BackColor = GlobalZaoJia.gSet.UserDef.Colors.ColorDx;
                }
                else
                {
                    grdGcList.SetCellImage(i, grdGcList.Cols[Language.LangMsg.frmSeeXmInfo_str0].Index, Properties.Resources.anzhuang20);
                    grdGcList.Rows[i].StyleNew.BackColor = GlobalZaoJia.gSet.UserDef.Colors.ColorXm;
                }
                grdGcList.Rows[i].IsNode = true;
                // Tree depth is Lb minus one: Lb 1 gives level 0, Lb 2 gives level 1 and Lb 3
                // gives level 2, all drawn in tree column 2.
                grdGcList.Rows[i].Node.Level = int.Parse(gcList[i - 1].ZaoJiaProperty.Lb.ToString()) - 1;
            }
            // Row heights are fitted to the text in column 2 for rows 1 to iCnt, with 5 pixels of
            // extra space.
            grdGcList.AutoSizeRows(1, 2, iCnt, 2, C1.Win.C1FlexGrid.AutoSizeFlags.IgnoreHidden, 5);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Clears strGcGuid before closing; Confirmed is not set here.
            strGcGuid = "";
            this.Close();
        }

        private void grdGcList_DoubleClick(object sender, EventArgs e)
        {
            var flexGrid = sender as C1.Win.C1FlexGrid.C1FlexGrid;
            // Row is below 1 for the header, or when no row is current, so the toggle only reaches
            // data rows. FlexGridRows marks each of these as a node.
            if (flexGrid.Row < 1) return;
            flexGrid.Rows[flexGrid.Row].Node.Collapsed = !flexGrid.Rows[flexGrid.Row].Node.Collapsed;
        }

        /// <summary>
        /// 当选项发生变化时发生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdGcList_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Despite its name, strOld holds the value after the edit, and that value is turned
            // into a bool for every cascade below.
            string strOld = grdGcList.GetData(e.Row, e.Col).ToString();
            if (e.Row < grdGcList.Rows.Count && e.Row > 0)
            {
                if (e.Col < grdGcList.Cols.Count && e.Col > 0)
                {
                    // The item is taken from the grid's current row, not from e.Row.
                    var item = gcList[grdGcList.Row - 1];

                    if (item == null) return;

                    // 点击的是底层
                    if (item.ZaoJiaProperty.Lb == 3)
                    {
                        // A leaf only changes itself. It returns without redrawing, since the grid
                        // already shows the edited value.
                        item.IsSelected = strOld.StringToBool();
                        return;
                    }
                    else if (item.ZaoJiaProperty.Lb == 1)
                    {
                        // A top-level edit sets every item in gcList, all levels included, to the
                        // same value.
                        foreach (var item1 in gcList)
                        {
                            item1.IsSelected = strOld.StringToBool();
                        }
                    }

                    if (item.ZaoJiaProperty.Lb == 2)
                    {
                        item.IsSelected = strOld.StringToBool();
                     
                        foreach (var item1 in item.ZaoJiaProperty.Items)
                        {
                            // Children are found by comparing each wrapper's ZaoJiaProperty with
                            // the entries in Items. An entry that has no wrapper in gcList is
                            // skipped.
                            var item2 = gcList.FirstOrDefault(h => h.ZaoJiaProperty == item1);
                            if (item2 != null)
                            {
                                item2.IsSelected = strOld.StringToBool(); ;
                            }
                        }
                    }
                }
            }
            // Redrawing from gcList makes the cascaded check states show in the grid.
            this.FlexGridRows();
        }

        private void grdGcList_AfterResizeColumn(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Widening or narrowing a column changes how the text wraps, so the heights of rows 1
            // to the last row are fitted again.
            this.grdGcList.AutoSizeRows(1, 2, this.grdGcList.Rows.Count - 1, 2, C1.Win.C1FlexGrid.AutoSizeFlags.IgnoreHidden, 5);
        }
        private void grdGcList_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            if (e.Row == 0) return;
            C1.Win.C1FlexGrid.C1FlexGrid _g = sender as C1.Win.C1FlexGrid.C1FlexGrid;
            // Column 0 is kept holding the row's own number. It is written only when it is empty
            // or differs, so cells that are already correct are not rewritten on every paint.
            if (_g.Rows[e.Row][0] == null || _g.Rows[e.Row][0].ToString().StringToInt() != e.Row)
            {
                _g.Rows[e.Row][0] = e.Row;
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSeeXmInfo));
            this.grdGcList = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.btnOk = new C1.Win.C1Input.C1Button();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.cmbFileName = new System.Windows.Forms.ComboBox();
            this.lblFileName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grdGcList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOk)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdGcList
            // 
            this.grdGcList.ColumnInfo = resources.GetString("grdGcList.ColumnInfo");
            this.grdGcList.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grdGcList.Location = new System.Drawing.Point(0, 48);
            this.grdGcList.Name = "grdGcList";
            this.grdGcList.Rows.DefaultSize = 20;
            this.grdGcList.Size = new System.Drawing.Size(493, 567);
            this.grdGcList.StyleInfo = resources.GetString("grdGcList.StyleInfo");
            this.grdGcList.TabIndex = 1;
            this.grdGcList.Tree.Column = 2;
            this.grdGcList.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.grdGcList_AfterResizeColumn);
            this.grdGcList.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.grdGcList_AfterEdit);
            this.grdGcList.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.grdGcList_OwnerDrawCell);
            this.grdGcList.DoubleClick += new System.EventHandler(this.grdGcList_DoubleClick);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(408, 630);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(85, 30);
            this.btnOk.TabIndex = 97;
            this.btnOk.Text = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.cmbFileName);
            this.pnlTop.Controls.Add(this.lblFileName);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(502, 42);
            this.pnlTop.TabIndex = 109;
            // 
            // cmbFileName
            // 
            this.cmbFileName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFileName.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.cmbFileName.FormattingEnabled = true;
            this.cmbFileName.Location = new System.Drawing.Point(87, 11);
            this.cmbFileName.Margin = new System.Windows.Forms.Padding(2);
            this.cmbFileName.Name = "cmbFileName";
            this.cmbFileName.Size = new System.Drawing.Size(404, 20);
            this.cmbFileName.TabIndex = 20;
            this.cmbFileName.SelectedIndexChanged += new System.EventHandler(this.cmbFileName_SelectedIndexChanged);
            // 
            // lblFileName
            // 
            this.lblFileName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFileName.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.lblFileName.Location = new System.Drawing.Point(12, 12);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(70, 16);
            this.lblFileName.TabIndex = 1;
            this.lblFileName.Text = "lblFileName";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmSeeXmInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(502, 666);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.grdGcList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSeeXmInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmSeeXmInfo";
            this.Load += new System.EventHandler(this.frmSeeXmInfo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdGcList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOk)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
