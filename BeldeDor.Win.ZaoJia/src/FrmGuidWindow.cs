/*
 * A start window that lists recent documents from the application settings and offers new, open,
 * settings and return actions that hand off to the owning FrmMain. The grid is rebuilt from
 * StartupProgram.AppSettings.RecentDocuments by ShowRecentFile in the constructor and after each
 * removal or clear, and every row action reads the path column of the selected row. A choice to
 * open something is reported through the public m_strFilePath, which keeps its value after Close.
 * The new, settings and return actions instead close the form and then call FrmMain directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJia.Properties;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using Launcher;

namespace BeldeDor.Win.ZaoJia
{
    public class FrmGuidWindow : C1RibbonForm
    {
        /// <summary>
        /// Rebuilt on each ShowRecentFile call; it only holds the entries whose file existed when
        /// the grid was last filled.
        /// </summary>
        private List<RecentFile> recentFiles = null;
        /// <summary>
        /// Main window that receives the new, settings, clear and launch requests; it is set once
        /// in the constructor.
        /// </summary>
        private FrmMain _frmmain = null;
        /// <summary>
        /// Empty means nothing was chosen, "OPEN" means the open command was picked, and anything
        /// else is the path of a file that existed when it was picked.
        /// </summary>
        public string m_strFilePath = string.Empty;
        /// <summary>
        /// Grid setup runs after InitializeComponent, because the grid and menu item only exist
        /// once it has run; the list is filled last.
        /// </summary>
        public FrmGuidWindow(FrmMain _frmmain)
        {
            InitializeComponent();

            this._frmmain = _frmmain;

            OperateView.SetFormIco(this);
            OperateView.SetFormControlsStyle(this);

            this.flxList.SetGridDefault(SelectionModeEnum.Row);
            flxList.Styles.Normal.WordWrap = false;
            // This context-menu item is wired here, not in the designer, and removes the selected
            // entry from the recent list.
            M_C_ShanChu.Click+=new EventHandler(btnMDFs_Click);
            ShowRecentFile();
        }

        /// <summary>
        /// Same outcome as a double-click on a row: the selected path becomes the result if the
        /// file still exists.
        /// </summary>
        private void btn_JPPT_Click(object sender, EventArgs e)
        {
            // Row 0 is the header. A value below 1 means no data row is selected.
            if (flxList.Row < 1)
                return;
            OpenFormFile();
        }

        /// <summary>
        /// Closes the form without changing m_strFilePath.
        /// </summary>
        private void btnClose_MouseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs from the grid's context-menu item, as wired in the constructor, and then refreshes
        /// the grid so the removed entry disappears.
        /// </summary>
        private void btnMDFs_Click(object sender, EventArgs e)
        {
            if (flxList.Row<1)
                return;
            // The path is read from the grid, so only entries shown in the grid (files that
            // existed at the last refresh) can be targeted.
            string strPath = flxList.Rows[flxList.Row][(int)GridColumnsType.Path].ToString();
            // Stored entries have the form "path|…". Only entries with at least two '|' parts are
            // matched, so a bare path is never removed here.
            foreach (string str in StartupProgram.AppSettings.RecentDocuments)
            {
                List<string> items = str.Split('|').ToList();
                if (items.Count > 1)
                {
                    if (items[0] == strPath)
                    {
                        // Stop right after removing: changing the collection and then continuing
                        // the foreach would throw. Only the first entry with a matching path is
                        // removed.
                        StartupProgram.AppSettings.RecentDocuments.Remove(str);
                        break;
                    }
                }
            }
            ShowRecentFile();
        }

        private void btnmenuClear_ButtonClick(object sender, EventArgs e)
        {
            // The clear itself is done by FrmMain; the grid is then rebuilt from whatever remains
            // in the settings.
            _frmmain.rbtnClear_AppItem_Click();
            ShowRecentFile();
        }

        /// <summary>
        /// Wired to the new-project button. The form is closed before FrmMain starts the new item,
        /// and m_strFilePath is left unchanged.
        /// </summary>
        private void ctlBigButton1_ButtonClick(object sender, EventArgs e)
        {
            this.Close();
            _frmmain.NewDw();
        }

        private void ctlBigButton2_ButtonClick(object sender, EventArgs e)
        {
            this.Close();
            _frmmain.NewXm();
        }

        /// <summary>
        /// The "OPEN" marker tells whoever reads m_strFilePath to show an open dialog instead of
        /// loading a recorded path.
        /// </summary>
        private void btnmenuOpen_ButtonClick(object sender, EventArgs e)
        {
            m_strFilePath = "OPEN";
            this.Close();
        }

        /// <summary>
        /// Closes the form, then asks FrmMain to show the settings view with argument 0.
        /// </summary>
        private void rbtnProgSet_AppItem_Click(object sender, EventArgs e)
        {
            this.Close();
            _frmmain.ShowSysSet(0);
        }

        /// <summary>
        /// Wired to the return-to-home button: it closes this form and launches a separate
        /// executable in DirHelper.GongYongDir.
        /// </summary>
        private void menubtnExit_Click(object sender, EventArgs e)
        {
            this.Close();
            _frmmain.OpenExe(DirHelper.GongYongDir + "\\造价MxU客户端.exe");
        }

        private void flxList_DoubleClick(object sender, EventArgs e)
        {
            if (flxList.Row < 1)
                return;
            OpenFormFile();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grbMYLink;
        private System.Windows.Forms.GroupBox grp_相关链接;
        private C1.Win.C1Input.C1Button btnMDFs;
        private C1.Win.C1Input.C1Button menubtnExit;
        private C1.Win.C1Input.C1Button btnmenuOpen;
        private C1.Win.C1Input.C1Button menubtnProgSet;
        private C1.Win.C1Input.C1Button btnmenuNew;
        private C1.Win.C1Input.C1Button btn_TOTO;
        private C1.Win.C1FlexGrid.C1FlexGrid flxList;
        private C1.Win.C1Input.C1Button btn_SendBug;
        private C1.Win.C1Input.C1Button btn_JPPT;
        private ToolTip toolTip1;
        private ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem M_C_ShanChu;

        /// <summary>
        /// Shared by the list button and the double-click. Callers check flxList.Row &gt;= 1 first,
        /// so the row index used here is a data row.
        /// </summary>
        private void OpenFormFile()
        {
            // Closing the form does not free this object, so the fields set below stay readable
            // after Close. If the file is missing, m_strFilePath keeps its earlier value.
            this.Close();
            try
            {
                flxList.Enabled = false;
                // The grid is disabled only while the path is read; finally re-enables it even if
                // reading the cell throws.
                string filepath = flxList.Rows[flxList.Row][(int)GridColumnsType.Path].ToString();
                if (File.Exists(filepath))
                {
                    m_strFilePath = filepath;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                flxList.Enabled = true;

            }
        }

        /// <summary>
        /// Wired to the locate-file button through M_C_ShanChu_Click.
        /// </summary>
        private void ShowFileDir()
        {
            if (flxList.Row < 1)
                return;

            string strPath = flxList.Rows[flxList.Row][(int)GridColumnsType.Path].ToString();
            if (File.Exists(strPath))
            {
                // "/select," opens the folder that holds the file with the file highlighted. Files
                // that do not exist are skipped.
                RWIniHelper.ShellExecute(IntPtr.Zero, "open", "explorer.exe", "/select," + strPath, "", RWIniHelper.ShowCommands.SW_SHOWNORMAL);
            }
        }

        /// <summary>
        /// 显示最近文档列表
        /// </summary>
        private void ShowRecentFile()
        {
            // A new list is made on each call, so entries from an earlier fill never carry over.
            recentFiles = new List<RecentFile>();
            // Replace a missing collection with an empty one so the loops here and in
            // btnMDFs_Click can run.
            if (StartupProgram.AppSettings.RecentDocuments == null)
            {
                StartupProgram.AppSettings.RecentDocuments = new System.Collections.Specialized.StringCollection();
            }
            foreach (string str in StartupProgram.AppSettings.RecentDocuments)
            {
                // An entry needs at least two '|' parts, and its first part is the path. Entries
                // whose file no longer exists are hidden from the grid but stay in the settings.
                List<string> items = str.Split('|').ToList();
                if (items.Count > 1)
                {
                    if (File.Exists(items[0]) )
                    {
                        RecentFile rf = new RecentFile();
                        rf.Name = Path.GetFileName(items[0]);
                        rf.Location = items[0];
                        recentFiles.Add(rf);
                    }
                }
            }

            // Row 0 is the header, so data rows run from 1 to Count. An empty list leaves only the
            // header.
            flxList.Rows.Count = recentFiles.Count + 1;
            // Example: three existing files give Rows.Count 4, and rows 1, 2 and 3 are filled in
            // list order.
            int i = 1;
            foreach (RecentFile item in recentFiles)
            {
                GcFuctionHelper.XianshiOneRow<RecentFile>(flxList, flxList.Rows[i++], item);
            }
        }

        /// <summary>
        /// Sets one tooltip for the whole grid; it changes to the path of each data row the mouse
        /// enters.
        /// </summary>
        private void flxList_MouseEnterCell(object sender, RowColEventArgs e)
        {
            C1FlexGrid gv = sender as C1FlexGrid;
            int rowNum = gv.MouseRow;
            // MouseRow is -1 outside the rows and 0 on the header, so only data rows get the
            // full-path tooltip.
            if (rowNum > 0 && rowNum < gv.Rows.Count)
            {
                string str = gv.Rows[rowNum][(int)GridColumnsType.Path].ToString();
                toolTip1.SetToolTip(gv, str);
            }
        }

        private void FrmGuidWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the context menu and tooltip, so they are freed together with the
            // form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGuidWindow));
            this.grbMYLink = new System.Windows.Forms.GroupBox();
            this.menubtnExit = new C1.Win.C1Input.C1Button();
            this.btnmenuOpen = new C1.Win.C1Input.C1Button();
            this.menubtnProgSet = new C1.Win.C1Input.C1Button();
            this.btnmenuNew = new C1.Win.C1Input.C1Button();
            this.grp_相关链接 = new System.Windows.Forms.GroupBox();
            this.flxList = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.M_C_ShanChu = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMDFs = new C1.Win.C1Input.C1Button();
            this.btn_TOTO = new C1.Win.C1Input.C1Button();
            this.btn_SendBug = new C1.Win.C1Input.C1Button();
            this.btn_JPPT = new C1.Win.C1Input.C1Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grbMYLink.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.menubtnExit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnmenuOpen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.menubtnProgSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnmenuNew)).BeginInit();
            this.grp_相关链接.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flxList)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnMDFs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_TOTO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_SendBug)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_JPPT)).BeginInit();
            this.SuspendLayout();
            // 
            // grbMYLink
            // 
            this.grbMYLink.Controls.Add(this.menubtnExit);
            this.grbMYLink.Controls.Add(this.btnmenuOpen);
            this.grbMYLink.Controls.Add(this.menubtnProgSet);
            this.grbMYLink.Controls.Add(this.btnmenuNew);
            this.grbMYLink.Location = new System.Drawing.Point(5, 6);
            this.grbMYLink.Name = "grbMYLink";
            this.grbMYLink.Size = new System.Drawing.Size(622, 115);
            this.grbMYLink.TabIndex = 2;
            this.grbMYLink.TabStop = false;
            this.grbMYLink.Text = "操　　作";
            // 
            // menubtnExit
            // 
            this.menubtnExit.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.任务管理器;
            this.menubtnExit.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.menubtnExit.Location = new System.Drawing.Point(484, 20);
            this.menubtnExit.Name = "menubtnExit";
            this.menubtnExit.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.menubtnExit.Size = new System.Drawing.Size(108, 82);
            this.menubtnExit.TabIndex = 10;
            this.menubtnExit.Text = "返回主页";
            this.menubtnExit.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.menubtnExit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.menubtnExit.UseVisualStyleBackColor = true;
            this.menubtnExit.Click += new System.EventHandler(this.menubtnExit_Click);
            // 
            // btnmenuOpen
            // 
            this.btnmenuOpen.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.打开;
            this.btnmenuOpen.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnmenuOpen.Location = new System.Drawing.Point(173, 20);
            this.btnmenuOpen.Name = "btnmenuOpen";
            this.btnmenuOpen.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.btnmenuOpen.Size = new System.Drawing.Size(108, 82);
            this.btnmenuOpen.TabIndex = 8;
            this.btnmenuOpen.Text = "打　　开";
            this.btnmenuOpen.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnmenuOpen.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnmenuOpen.UseVisualStyleBackColor = true;
            this.btnmenuOpen.Click += new System.EventHandler(this.btnmenuOpen_ButtonClick);
            // 
            // menubtnProgSet
            // 
            this.menubtnProgSet.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.参数设置;
            this.menubtnProgSet.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.menubtnProgSet.Location = new System.Drawing.Point(330, 20);
            this.menubtnProgSet.Name = "menubtnProgSet";
            this.menubtnProgSet.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.menubtnProgSet.Size = new System.Drawing.Size(108, 82);
            this.menubtnProgSet.TabIndex = 9;
            this.menubtnProgSet.Text = "参数设置";
            this.menubtnProgSet.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.menubtnProgSet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.menubtnProgSet.UseVisualStyleBackColor = true;
            this.menubtnProgSet.Click += new System.EventHandler(this.rbtnProgSet_AppItem_Click);
            // 
            // btnmenuNew
            // 
            this.btnmenuNew.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.新建工程;
            this.btnmenuNew.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnmenuNew.Location = new System.Drawing.Point(23, 20);
            this.btnmenuNew.Name = "btnmenuNew";
            this.btnmenuNew.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.btnmenuNew.Size = new System.Drawing.Size(108, 82);
            this.btnmenuNew.TabIndex = 6;
            this.btnmenuNew.Text = "新工程";
            this.btnmenuNew.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnmenuNew.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnmenuNew.UseVisualStyleBackColor = true;
            this.btnmenuNew.Click += new System.EventHandler(this.ctlBigButton1_ButtonClick);
            // 
            // grp_相关链接
            // 
            this.grp_相关链接.Controls.Add(this.flxList);
            this.grp_相关链接.Location = new System.Drawing.Point(5, 133);
            this.grp_相关链接.Name = "grp_相关链接";
            this.grp_相关链接.Size = new System.Drawing.Size(622, 291);
            this.grp_相关链接.TabIndex = 11;
            this.grp_相关链接.TabStop = false;
            this.grp_相关链接.Text = "最近打开文档";
            // 
            // flxList
            // 
            this.flxList.ColumnInfo = resources.GetString("flxList.ColumnInfo");
            this.flxList.ContextMenuStrip = this.contextMenuStrip1;
            this.flxList.Location = new System.Drawing.Point(6, 19);
            this.flxList.Name = "flxList";
            this.flxList.Rows.Count = 1;
            this.flxList.Rows.DefaultSize = 20;
            this.flxList.Size = new System.Drawing.Size(610, 266);
            this.flxList.StyleInfo = resources.GetString("flxList.StyleInfo");
            this.flxList.TabIndex = 12;
            this.flxList.MouseEnterCell += new C1.Win.C1FlexGrid.RowColEventHandler(this.flxList_MouseEnterCell);
            this.flxList.DoubleClick += new System.EventHandler(this.flxList_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.BackColor = System.Drawing.SystemColors.Window;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_C_ShanChu});
            this.contextMenuStrip1.Name = "toolStripMenuA";
            this.contextMenuStrip1.Size = new System.Drawing.Size(185, 26);
            // 
            // M_C_ShanChu
            // 
            this.M_C_ShanChu.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.删除;
            this.M_C_ShanChu.Name = "M_C_ShanChu";
            this.M_C_ShanChu.Size = new System.Drawing.Size(184, 22);
            this.M_C_ShanChu.Text = "清除编辑记录";
            // 
            // btnMDFs
            // 
            this.btnMDFs.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.定位MDF;
            this.btnMDFs.Location = new System.Drawing.Point(8, 430);
            this.btnMDFs.Name = "btnMDFs";
            this.btnMDFs.Size = new System.Drawing.Size(80, 30);
            this.btnMDFs.TabIndex = 13;
            this.btnMDFs.Text = "定位文件";
            this.btnMDFs.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnMDFs.UseVisualStyleBackColor = true;
            this.btnMDFs.Click += new System.EventHandler(this.M_C_ShanChu_Click);
            // 
            // btn_TOTO
            // 
            this.btn_TOTO.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.Toto;
            this.btn_TOTO.Location = new System.Drawing.Point(94, 430);
            this.btn_TOTO.Name = "btn_TOTO";
            this.btn_TOTO.Size = new System.Drawing.Size(80, 30);
            this.btn_TOTO.TabIndex = 14;
            this.btn_TOTO.Text = "清除记录";
            this.btn_TOTO.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_TOTO.UseVisualStyleBackColor = true;
            this.btn_TOTO.Click += new System.EventHandler(this.btnmenuClear_ButtonClick);
            // 
            // btn_SendBug
            // 
            this.btn_SendBug.Font = new System.Drawing.Font("宋体", 9F);
            this.btn_SendBug.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.Mail_32Xh;
            this.btn_SendBug.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_SendBug.Location = new System.Drawing.Point(544, 430);
            this.btn_SendBug.Name = "btn_SendBug";
            this.btn_SendBug.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.btn_SendBug.Size = new System.Drawing.Size(80, 30);
            this.btn_SendBug.TabIndex = 15;
            this.btn_SendBug.Text = "联系我们";
            this.btn_SendBug.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_SendBug.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_SendBug.UseVisualStyleBackColor = true;
            this.btn_SendBug.Click += new System.EventHandler(this.btnClose_MouseClick);
            // 
            // btn_JPPT
            // 
            this.btn_JPPT.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.btn_JPPT.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.市场学院32X32;
            this.btn_JPPT.Location = new System.Drawing.Point(455, 430);
            this.btn_JPPT.Name = "btn_JPPT";
            this.btn_JPPT.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.btn_JPPT.Size = new System.Drawing.Size(83, 30);
            this.btn_JPPT.TabIndex = 0;
            this.btn_JPPT.Text = "精品课程";
            this.btn_JPPT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_JPPT.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_JPPT.UseVisualStyleBackColor = true;
            this.btn_JPPT.Click += new System.EventHandler(this.btn_JPPT_Click);
            // 
            // FrmGuidWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(632, 467);
            this.Controls.Add(this.btn_SendBug);
            this.Controls.Add(this.btn_JPPT);
            this.Controls.Add(this.btn_TOTO);
            this.Controls.Add(this.btnMDFs);
            this.Controls.Add(this.grp_相关链接);
            this.Controls.Add(this.grbMYLink);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmGuidWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "操　　作";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmGuidWindow_FormClosing);
            this.grbMYLink.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.menubtnExit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnmenuOpen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.menubtnProgSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnmenuNew)).EndInit();
            this.grp_相关链接.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.flxList)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnMDFs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_TOTO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_SendBug)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_JPPT)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Despite the name, this is the locate-file button's handler: it opens Explorer at the
        /// selected file rather than removing anything.
        /// </summary>
        private void M_C_ShanChu_Click(object sender, EventArgs e)
        {
            ShowFileDir();
        }
    }
}
