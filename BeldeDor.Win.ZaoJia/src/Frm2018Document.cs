/*
 * Shows one comparison project as a set of report views, lets the user switch between them through
 * a checkbox tree, and exports them to Excel. The constructor builds the ten views and subscribes
 * each one to the multicast delegates Sendfilelist and ShowPlane. It then calls initialdata, which
 * builds one fileinfo per project file, and receive, which picks the current unit project and
 * loads it through LoadFormGc, SetFileZaojiaProperty and SendFile. Tree clicks call SetPanel,
 * which keeps at most one view in panelClient; the export paths find the shown view by its Name.
 * Batch export loads each unit project in turn, writes every view to .xls files in a fresh folder
 * under the data directory, merges them with Aspose.Cells, and then combines the per-unit
 * workbooks into the file the user chose. State shared across these steps includes _filelist,
 * m_dwgcCz, m_obj, isloadok, ivisibled, _listexcel_xm and the static progress dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1FlexGrid;
using BeldeDor.Win.ZaoJia.Dialog;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Models.GcDatas;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJia.ProgressBar;
using BeldeDor.Win.ZaoJia.Reports;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using Aspose.Cells;
using C1.Win.C1Ribbon;
namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// A ribbon form that owns ten report views but places at most one of them in panelClient at a
    /// time. Each view is fed through the delegates wired in the constructor.
    /// </summary>
    public class Frm2018Document : C1RibbonForm
    {
        /// <summary>
        /// The project set this window shows. initialdata reads its ListXmpro, and Load and
        /// Activated point its m_dwgcpage back at this form.
        /// </summary>
        public XmProject_Data_Compare xmProject_Data;
        /// <summary>
        /// The owning main window, used for saving and closing, refreshing its unit-project combo
        /// and reading the list of items to hide.
        /// </summary>
        public FrmMain main;

        public string m_strReShowStyle = string.Empty;
        public string m_strReShowFont = string.Empty;
        public bool m_IsQdzjChange = true;

        /// <summary>
        /// 正在关闭时为true
        /// </summary>
        private bool m_IsCloseing = false;

        /// <summary>
        /// When true, FormClosing does nothing at all: there is no prompt, no save and no cleanup,
        /// and the close goes ahead.
        /// </summary>
        public bool m_IsCloseNoTishi = false;

        /// <summary>
        /// The matching mode passed to GcFuctionHelper by CheckDwgcPp and GetDwgcPpData. It starts
        /// at 1, and radGcmc_Click replaces it and then reloads the current unit project so the new
        /// mode takes effect.
        /// </summary>
        public int G_IntGcppLx = 1;

        /// <summary>
        /// Created in the constructor with a fixed Name. SetPanel also sets its Text, and
        /// ckb_dow_cljh_Click checks both the Name and the Text before it exports this view.
        /// </summary>
        private CostGridControl Frmgczj_dr = null;

        /// <summary>
        /// The same control type as Frmgczj_dr, but built with the extra "Xmzj" argument and given
        /// its own Name, so the export code can tell the two apart.
        /// </summary>
        private CostGridControl Frmgczj_zim = null;

        /// <summary>
        /// SelectFfxMx and ckb_dow_cljh_Click compare the shown control's Name with this view's
        /// Name to tell whether it is on screen. Its LoadGrid and SeletFbfx are the only targets of
        /// UpdateDingEbh and SeletFbfxs.
        /// </summary>
        private FbfxView frmFbfxqd = null;

        private CostItemGrid Frmcsxm = null;

        /// <summary>
        /// Built by a field initializer, which runs before the constructor body, so it already
        /// exists when the constructor subscribes it. Its Name comes from the same string-table
        /// entry that ckb_dow_cljh_Click compares against.
        /// </summary>
        private CostComparisonGrid Frmqtxm = new CostComparisonGrid() { Name = StringTable.StringLookup.GetString(2790) };

        /// <summary>
        /// One of three CostSummaryGrid views built with a constructor argument and a Tag.
        /// ckb_dow_cljh_Click compares the shown control's Name with the same encoded text given to
        /// this constructor.
        /// </summary>
        private CostSummaryGrid FrmGccl_dr = new CostSummaryGrid(Encoding.UTF8.GetString(Convert.FromBase64String("5Lq65bel"))) { Tag = "xwyc" };

        /// <summary>
        /// The second CostSummaryGrid view; SetPanel and the export switch find it through the same
        /// encoded text that is passed here.
        /// </summary>
        private CostSummaryGrid FrmGccl_zc = new CostSummaryGrid(Encoding.UTF8.GetString(Convert.FromBase64String("6L2m5Yqg"))) { Tag = "jzyc" };

        /// <summary>
        /// The third CostSummaryGrid view, matched by ckb_dow_cljh_Click on the same encoded text
        /// that is passed to this constructor.
        /// </summary>
        private CostSummaryGrid FrmGccl_jxsb = new CostSummaryGrid(Encoding.UTF8.GetString(Convert.FromBase64String("5py65oaw"))) { Tag = "czyc" };

        private CostSheetControl Frmcszj = null;
        /// <summary>
        /// GetListDwgc and m_strPpInfo_Cz read this view's ListDwgcShowAll, and the batch exports
        /// also wait on its dwgcdbg flag.
        /// </summary>
        private UnitProjectDetailView FrmDwgcdbg = null;

        /// <summary>
        /// 发送文件打开工程事件
        /// </summary>
        public event SendfileList1 Sendfilelist;

        /// <summary>
        /// After the constructor's Delegate.Combine this holds only frmFbfxqd.LoadGrid. ShowAllFbfx
        /// and SelectFfxMx call it with m_IsShowDe.
        /// </summary>
        public UpdateDingEBh UpdateDingEbh;

        /// <summary>
        /// HideXmlx raises this with the list of items to hide, and it reaches the filter method of
        /// each of the ten views.
        /// </summary>
        public ShowPlane ShowPlane;

        /// <summary>
        /// Holds frmFbfxqd.SeletFbfx. It is called with a query string and strIsXm: an empty string
        /// from ChaXunShowAll, or the user's text from SelectFfxMx.
        /// </summary>
        public SeletFbfx SeletFbfxs;
        /// <summary>
        /// Set to the file count at the end of receive. While it is zero, every export path shows a
        /// message and stops.
        /// </summary>
        private int ivisibled = 0;

        /// <summary>
        /// Collects the merged per-unit workbook paths during a batch export. The batch methods
        /// clear it before their loop and combine it into the final file after the loop.
        /// </summary>
        public List<string> _listexcel_xm = new List<string>();

        /// <summary>
        /// Holds one fileinfo per entry in xmProject_Data.ListXmpro, in the same order. initialdata
        /// rebuilds it in place.
        /// </summary>
        private List<fileinfo> _filelist = new List<fileinfo>();

        /// <summary>
        /// 保存Excel临时目录
        /// </summary>
        private string strdatafiles = "";

        /// <summary>
        /// The last list given to HideXmlx. ChaXunShowAll and SelectFfxMx pass it again so that a
        /// query keeps the current hiding.
        /// </summary>
        private List<string> strIsXm = new List<string>();

        /// <summary>
        /// Returns the field itself rather than a copy, so callers such as InitCboDwgc and NewXm
        /// work on the same list this form uses.
        /// </summary>
        public List<fileinfo> filelist
        {
            get
            {
                return this._filelist;
            }
        }

        public bool m_BolStop { get; set; }

        /// <summary>
        /// The order matters. InitializeComponent must run first so that the tree and the panels
        /// exist. The views must exist before they are subscribed. initialdata must build _filelist
        /// before receive loads the first unit project into every view.
        /// </summary>
        public Frm2018Document(FrmMain _main, XmProject_Data_Compare _xmpro)
        {
            this.InitializeComponent();
            main = _main;
            xmProject_Data = _xmpro;
            // The string passed as Name here is the one SetPanel's node name leads to and the one
            // ckb_dow_cljh_Click checks, so the two must stay in step.
            this.FrmDwgcdbg = new UnitProjectDetailView(this) { Name = StringTable.StringLookup.GetString(10238) };
            // The encoded Name given here is the exact value that SelectFfxMx and
            // ckb_dow_cljh_Click compare against.
            this.frmFbfxqd = new FbfxView(this) { Name = Encoding.UTF8.GetString(Convert.FromBase64String("Q3RsV2luZGxnZnFkIC0gMDE=")) };
            this.Frmcsxm = new CostItemGrid(this) { Name = StringTable.StringLookup.GetString(10214) };
            this.Frmcszj = new CostSheetControl(this) { Name = StringTable.StringLookup.GetString(10226) };
            this.Frmgczj_dr = new CostGridControl(this) { Name = Encoding.UTF8.GetString(Convert.FromBase64String("5oiQ5p6c5L6b")) };
            this.Frmgczj_zim = new CostGridControl(this, "Xmzj") { Name = Encoding.UTF8.GetString(Convert.FromBase64String("54us56uL")) };
            OperateView.SetFormIco(this);
            OperateView.SetFormControlsStyle(this);
            // A multicast delegate calls its targets in the order they were added, so every
            // SendFile passes the file list to FrmDwgcdbg first and to Frmcszj last.
            this.Sendfilelist += new SendfileList1(this.FrmDwgcdbg.receicefile);
            this.Sendfilelist += new SendfileList1(this.Frmgczj_dr.receicefile);
            this.Sendfilelist += new SendfileList1(this.Frmgczj_zim.receicefile);
            this.Sendfilelist += new SendfileList1(this.frmFbfxqd.receicefile);
            this.Sendfilelist += new SendfileList1(this.Frmcsxm.receicefile);
            this.Sendfilelist += new SendfileList1(this.Frmqtxm.receicefile);
            this.Sendfilelist += new SendfileList1(this.FrmGccl_dr.receicefile);
            this.Sendfilelist += new SendfileList1(this.FrmGccl_zc.receicefile);
            this.Sendfilelist += new SendfileList1(this.FrmGccl_jxsb.receicefile);
            this.Sendfilelist += new SendfileList1(this.Frmcszj.receicefile);
            // Adds each view's filter method in the same order as Sendfilelist, so one ShowPlane
            // call re-filters all ten views.
            this.ShowPlane += new ShowPlane(this.FrmDwgcdbg.PdXs);
            this.ShowPlane += new ShowPlane(this.Frmgczj_dr.ApplyFilter);
            this.ShowPlane += new ShowPlane(this.Frmgczj_zim.ApplyFilter);
            this.ShowPlane += new ShowPlane(this.frmFbfxqd.ApplyFilter);
            this.ShowPlane += new ShowPlane(this.Frmcsxm.ApplyFilters);
            this.ShowPlane += new ShowPlane(this.Frmqtxm.ApplyFilter);
            this.ShowPlane += new ShowPlane(this.FrmGccl_dr.FilterRows);
            this.ShowPlane += new ShowPlane(this.FrmGccl_zc.FilterRows);
            this.ShowPlane += new ShowPlane(this.FrmGccl_jxsb.FilterRows);
            this.ShowPlane += new ShowPlane(this.Frmcszj.ApplyFilters);
            // Combining with a null delegate gives back the other delegate, so UpdateDingEbh ends
            // up holding just LoadGrid.
            this.UpdateDingEbh = (UpdateDingEBh)Delegate.Combine(this.UpdateDingEbh, new UpdateDingEBh(this.frmFbfxqd.LoadGrid));
            this.SeletFbfxs = (SeletFbfx)Delegate.Combine(this.SeletFbfxs, new SeletFbfx(this.frmFbfxqd.SeletFbfx));
            // Fill docking lets whichever view SetPanel adds to panelClient take up the whole
            // panel.
            this.Frmgczj_dr.Dock = DockStyle.Fill;
            this.Frmgczj_zim.Dock = DockStyle.Fill;
            this.frmFbfxqd.Dock = DockStyle.Fill;
            this.Frmcsxm.Dock = DockStyle.Fill;
            this.FrmGccl_dr.Dock = DockStyle.Fill;
            this.FrmGccl_zc.Dock = DockStyle.Fill;
            this.FrmGccl_jxsb.Dock = DockStyle.Fill;
            this.Frmcszj.Dock = DockStyle.Fill;
            this.Frmqtxm.Dock = DockStyle.Fill;
            this.FrmDwgcdbg.Dock = DockStyle.Fill;
            // This static setting turns off, for the whole process, the WinForms check that raises
            // an error when a control is used from a thread that did not create it.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            // receive is given the same list that initialdata just filled, so the reference it
            // assigns to _filelist does not change here.
            initialdata();
            this.receive(_filelist);
        }

        /// <summary>
        /// 初始化工程基础数据信息
        /// </summary>
        private void initialdata()
        {
            // Clearing first lets RefreshXmInfo call this again without leaving duplicate entries.
            this._filelist.Clear();
            foreach (XmProject_Data item in this.xmProject_Data.ListXmpro)
            {
                fileinfo fileinfo = new fileinfo();
                fileinfo.filename = item.filename;
                fileinfo.filepath = item.filepath;
                // Adds up Zzj over the entries whose Lb is 3, the same filter GetListDwgc uses.
                // For example, two such entries with Zzj of 100 and 250.5 give a gczj of 350.5,
                // make the first of them the default ZaojiaProperty, and put both into
                // ZaojiaProperty_List.
                decimal num = 0m;
                foreach (ZaoJia_Property p in from p in item.gGcList
                                              where p.Lb == 3
                                              select p)
                {
                    // Only the first match becomes the default here. SetFileZaojiaProperty later
                    // replaces it with the entry that matches the selected unit project.
                    if (fileinfo.ZaojiaProperty == null)
                    {
                        fileinfo.ZaojiaProperty = p;
                    }
                    num += p.Zzj;
                    fileinfo.ZaojiaProperty_List.Add(p);
                }
                fileinfo.gczj = num;
                fileinfo.xmcz = item.xmcz;
                fileinfo.xmlx = item.xmlx;
                fileinfo.xmproda = item;
                GcDataArrange.ResetChildAndParent(item.gGcList);
                fileinfo.Csxm_List.Clear();
                fileinfo.Cszj_List.Clear();
                this._filelist.Add(fileinfo);
            }
            // Runs only after the loop because it searches the finished _filelist.
            this.SetHideZbrgcysj();
        }
        /// <summary>
        /// 设置是否隐藏zbr工程预算？
        /// </summary>
        public void SetHideZbrgcysj()
        {
            // Reset on every call, so a refresh that no longer meets the condition does not keep
            // an earlier true.
            this.m_IsHideZbrgcysj = false;
            fileinfo fileinfo = this._filelist.FirstOrDefault((fileinfo x) => x.xmlx == Encoding.UTF8.GetString(Convert.FromBase64String("6aG555uu57uT5p6c")));
            fileinfo fileinfo2 = this._filelist.FirstOrDefault((fileinfo x) => x.xmlx == Encoding.UTF8.GetString(Convert.FromBase64String("5Y2V5L2N5bel56iL57uT5p6c")));
            // Hides only when both file kinds are present, the first entries of their gGcList have
            // the same Zzj, and the files have the same name. For example, both named "a" with Zzj
            // 500 hides; Zzj of 500 and 499 does not. Both gGcList collections must hold at least
            // one entry.
            if (fileinfo != null && fileinfo2 != null && fileinfo.xmproda.gGcList[0].Zzj == fileinfo2.xmproda.gGcList[0].Zzj && fileinfo.filename == fileinfo2.filename)
            {
                this.m_IsHideZbrgcysj = true;
                this.main.HideZbrgcysj();
            }
        }


        /// <summary>
        /// Passed to UpdateDingEbh and to frmFbfxqd.LoadGrid. While it is true, SelectFfxMx refuses
        /// to run and only shows a message.
        /// </summary>
        public bool m_IsShowDe = false;

        /// <summary>
        /// Rebuilds the temporary export folder, prepares the tree, shows its first child node, and
        /// registers this form on the project data.
        /// </summary>
        private void Frm2018Document_Load(object sender, EventArgs e)
        {
            // The temporary export folder lies under the application base directory. It is deleted
            // recursively and recreated on each load, so export files left by an earlier load are
            // removed.
            this.strdatafiles = AppDomain.CurrentDomain.BaseDirectory.ToString() + Encoding.UTF8.GetString(Convert.FromBase64String("ZGF0YQ=="));
            if (Directory.Exists(this.strdatafiles))
            {
                Directory.Delete(this.strdatafiles, true);
            }
            Directory.CreateDirectory(this.strdatafiles);
            this.tvwXmlxl.ItemHeight = 25;
            this.tvwXmlxl.ExpandAll();
            this.tvwXmlxl.ImageList = this.imgBmp;
            // Only the top-level nodes are visited. The single root built in InitializeComponent
            // has the name compared here, so it gets image 1, while its children keep the tree's
            // default image.
            foreach (TreeNode treeNode in this.tvwXmlxl.Nodes)
            {
                if (treeNode.Name == Encoding.UTF8.GetString(Convert.FromBase64String("5py65p6E5ZCE6Zi25q615oql5Ye6")))
                {
                    treeNode.ImageIndex = 1;
                }
                else
                {
                    treeNode.ImageIndex = 0;
                }
            }
            // After ExpandAll, the root's NextVisibleNode is its first child. That child's Name
            // leads SetPanel to FrmDwgcdbg, so that view is shown first.
            if (this.tvwXmlxl.Nodes.Count > 0 && this.tvwXmlxl.Nodes[0].NextVisibleNode != null)
            {
                this.tvwXmlxl.SelectedNode = this.tvwXmlxl.Nodes[0].NextVisibleNode;
                this.SetPanel(this.tvwXmlxl.SelectedNode.Name);
            }
            // Activated repeats this assignment each time the window becomes active.
            this.xmProject_Data.m_dwgcpage = this;
        }
        /// <summary>
        /// 工程分部分项等导航条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwXmlxl_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Uses the node's Name, not its Text. A name that matches no branch of SetPanel, such
            // as the root's, leaves the panel unchanged.
            this.SetPanel(e.Node.Name);
        }

        /// <summary>
        /// Every branch clears panelClient before adding its view, so the panel never holds more
        /// than one control; the export and query methods rely on this. Clear only detaches the
        /// views without disposing them, so each view keeps its state between switches.
        /// </summary>
        private void SetPanel(string selectnode)
        {
            if (selectnode == StringTable.StringLookup.GetString(9150))
            {
                this.panelClient.Controls.Clear();
                this.panelClient.Controls.Add(this.Frmgczj_dr);
                // The Text set here is what ckb_dow_cljh_Click checks before it exports
                // Frmgczj_dr.
                this.panelClient.Controls[0].Text = StringTable.StringLookup.GetString(9150);
            }
            else if (selectnode == Encoding.UTF8.GetString(Convert.FromBase64String("5YiG6YOo5YiG6aG55ZCI6K6h")))
            {
                this.panelClient.Controls.Clear();
                this.panelClient.Controls.Add(this.frmFbfxqd);
            }
            else if (selectnode == StringTable.StringLookup.GetString(9196))
            {
                // This name belongs to the tree's group node, which has two children of its own.
                // Selecting it leaves the panel empty, and an export then reports that there is no
                // file to export.
                this.panelClient.Controls.Clear();
            }
            else if (selectnode == Encoding.UTF8.GetString(Convert.FromBase64String("5LmZ5bqm6LGr5bqm")))
            {
                this.panelClient.Controls.Clear();
                this.panelClient.Controls.Add(this.Frmqtxm);
            }
            else if (selectnode == StringTable.StringLookup.GetString(9232))
            {
                this.panelClient.Controls.Clear();
                this.panelClient.Controls.Add(this.FrmGccl_dr);
            }
            else if (selectnode == Encoding.UTF8.GetString(Convert.FromBase64String("6I2J6K6+6L2m5Yqg")))
            {
                this.panelClient.Controls.Clear();
                this.panelClient.Controls.Add(this.FrmGccl_zc);
            }
            else if (selectnode == StringTable.StringLookup.GetString(9260))
            {
                this.panelClient.Controls.Clear();
                this.panelClient.Controls.Add(this.FrmGccl_jxsb);
            }
            else if (selectnode == StringTable.StringLookup.GetString(9274))
            {
                this.panelClient.Controls.Clear();
                this.panelClient.Controls.Add(this.Frmcsxm);
            }
            else if (selectnode == Encoding.UTF8.GetString(Convert.FromBase64String("5py65p6E57uE5oiQ")))
            {
                this.panelClient.Controls.Clear();
                this.panelClient.Controls.Add(this.Frmcszj);
            }
            else if (selectnode == StringTable.StringLookup.GetString(9318))
            {
                this.panelClient.Controls.Clear();
                this.panelClient.Controls.Add(this.Frmgczj_zim);
                // Sets the Text here too, although the export code checks only the Name for this
                // view.
                this.panelClient.Controls[0].Text = StringTable.StringLookup.GetString(9318);
            }
            else if (selectnode == StringTable.StringLookup.GetString(9336))
            {
                this.panelClient.Controls.Clear();
                this.panelClient.Controls.Add(this.FrmDwgcdbg);
            }
        }

        /// <summary>
        /// Each time this window becomes active, it points the project data back at itself and asks
        /// the main window to refresh its controls and pages. It is skipped when there is no
        /// project data.
        /// </summary>
        private void Frm2018Document_Activated(object sender, EventArgs e)
        {
            if (this.xmProject_Data != null)
            {
                this.xmProject_Data.m_dwgcpage = this;
                this.main.UpdateControlAndStatusPane();
                this.main.RefreshMainPages(true);
            }
        }

        public bool m_IsHideZbrgcysj = false;

        public ZaoJia_Property m_dwgcCz = null;

        /// <summary>
        /// 当前已加载的单位工程
        /// </summary>
        private ZaoJia_Property m_obj = null;

        /// <summary>
        /// m_IsCloseing rejects a second close request that arrives while this handler is still
        /// running, and the finally block releases it. If IsSaveOnExit is off, dialogResult stays
        /// Yes and the project is saved without a prompt. An exception is shown in a message box
        /// but does not cancel the close.
        /// </summary>
        private void Frm2018Document_FormClosing(object sender, FormClosingEventArgs e)
        {

            if (!this.m_IsCloseNoTishi)
            {
                if (this.m_IsCloseing)
                {
                    e.Cancel = true;
                }
                else
                {
                    try
                    {
                        this.m_IsCloseing = true;
                        if (GlobalZaoJia.ActiveFlexGrid != null)
                        {
                            // Commits any cell being edited so that its value is part of what gets
                            // saved.
                            GlobalZaoJia.ActiveFlexGrid.FinishEditing();
                        }
                        DialogResult dialogResult = DialogResult.Yes;
                        if (GlobalZaoJia.gSet.UserDef.Basic.IsSaveOnExit)
                        {
                            dialogResult = MessageBox.Show(this.xmProject_Data.m_name + "没有保存，是否保存文件？", "提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        }
                        // Cancel stops the close before bolSdSave is set; the finally block still
                        // resets both flags.
                        if (dialogResult == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                        this.main.bolSdSave = true;
                        // No keeps the close going but first writes an automatic backup through
                        // the main window.
                        if (dialogResult == DialogResult.No)
                        {
                            this.main.SaveAutoBackup(this.xmProject_Data);
                        }
                        if (dialogResult == DialogResult.Yes)
                        {
                            // A failed save shows a message and cancels the close, so the window
                            // and its data stay open.
                            if (!this.main.SaveFile(this.xmProject_Data.m_path, this.xmProject_Data, false, false, false, false, false, false, null))
                            {
                                MessageBox.Show("保存工程失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                e.Cancel = true;
                                return;
                            }
                        }
                        // Cleanup runs only when the close goes ahead: the project link is
                        // detached, the form is disposed, the main window drops the project, the
                        // document count is decremented, and the global active grid is cleared.
                        if (this.xmProject_Data != null)
                        {
                            this.xmProject_Data.m_dwgcpage = null;
                        }
                        base.Dispose();
                        this.main.CloseMDIChildren(this.xmProject_Data);
                        GlobalZaoJia.g_AppVar.DwgcCount -= 1;
                        GlobalZaoJia.ActiveFlexGrid = null;
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("错误信息  \r\n" + ex.Message + StringTable.StringLookup.GetString(9470), "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    finally
                    {
                        this.main.bolSdSave = false;
                        this.m_IsCloseing = false;
                    }
                }
            }
        }
        /// <summary>
        /// 获取选择文件路径
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string ChooseFolderPath(string filename)
        {
            string result = string.Empty;
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Excel(*.xls)|*.xls";
            saveFileDialog.FileName = filename;
            saveFileDialog.FilterIndex = 2;
            saveFileDialog.RestoreDirectory = false;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                result = saveFileDialog.FileName.ToString();
            }
            else
            {
                result = "";
            }
            return result;
        }
        /// <summary>
        /// 结束表格编辑
        /// </summary>
        /// <param name="PreviousTab"></param>
        public void UnLoadForm(int PreviousTab)
        {
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
        }
        /// <summary>
        /// 加载当前单位工程数据
        /// </summary>
        public void LoadFormGc()
        {
            this.LoadFormGc(this.m_dwgcCz);
        }
        /// <summary>
        /// 加载单位工程数据
        /// </summary>
        private void LoadFormGc(ZaoJia_Property seldwgc)
        {
            try
            {
                if (seldwgc == null)
                {
                    return;
                }
                this.Cursor = Cursors.WaitCursor;
                this.m_obj = seldwgc;
                this.SetFileZaojiaProperty(this._filelist, seldwgc);
                this.SendFile(this._filelist);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("6K+75Y2V5L2N5bel56iL5pWw5o2u5aSx6LSl77yM6K+35qOA5p+l5Yib5bu6")) + ex.Message + Encoding.UTF8.GetString(Convert.FromBase64String("56iH5bqP6YWN5ZCI5pWw5o2u5Y+K5paH5Lu25piv5ZCm5a6M5pW0")), Encoding.UTF8.GetString(Convert.FromBase64String("6K+75Y2V5L2N5bel56iL5aSx6LSl")), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// 发送文件
        /// </summary>
        /// <param name="_filelist" ></param>
        private void SendFile(List<fileinfo> _filelist)
        {
            this.Sendfilelist(_filelist);
            this.ApplyHiddenXmlx();
        }
        /// <summary>
        /// 按主窗体设置隐藏项目
        /// </summary>
        private void ApplyHiddenXmlx()
        {
            List<string> listStr = this.main.GetListStr();
            if (listStr.Any((string x) => x.ToLower().Contains(Encoding.UTF8.GetString(Convert.FromBase64String("5a6J6KOF")))))
            {
                this.HideXmlx(listStr);
            }
        }
        /// <summary>
        /// 工程父节点点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwdwgc_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Action == TreeViewAction.ByMouse)
            {
                // Checking a node checks all its ancestors and all its descendants. Unchecking it
                // clears its descendants, then clears each ancestor up the tree as long as that
                // ancestor has no checked child left. For example, with children A and B under R:
                // unchecking A while B is checked leaves R checked.
                if (e.Node.Checked)
                {
                    this.SetParentCheck(e.Node);
                    this.SetChildCheck(e.Node);
                }
                else
                {
                    this.SetChildCheckSZT(e.Node);
                    this.SetParentCheckSZT(e.Node);
                }
            }
        }

        /// <summary>
        /// 数据是否已经加载
        /// </summary>
        private bool isloadok = false;
        /// <summary>
        /// 接收文件数据
        /// </summary>
        /// <param name="filelist"></param>
        public void receive(List<fileinfo> filelist)
        {
            this.isloadok = false;
            this._filelist = filelist;
            List<ZaoJia_Property> listDwgc = this.GetListDwgc();
            if (listDwgc.Any<ZaoJia_Property>())
            {
                // InitCboDwgc first sets m_dwgcCz to null, so the earlier selection survives only
                // if it was saved in the project value it reads.
                this.InitCboDwgc();
                if (this.m_dwgcCz == null)
                {
                    this.m_dwgcCz = listDwgc[0];
                }
                this.main.InitialDwgcComb(this);
                this.LoadFormGc(this.m_dwgcCz);
            }
            this.ivisibled = filelist.Count;
            this.isloadok = true;
        }
        /// <summary>
        /// 获取显示单位工程
        /// </summary>
        /// <returns></returns>
        public List<ZaoJia_Property> GetListDwgc()
        {
            List<ZaoJia_Property> result;
            if (this.FrmDwgcdbg.ListDwgcShowAll != null && this.FrmDwgcdbg.ListDwgcShowAll.Count > 0)
            {
                result = (from p in this.FrmDwgcdbg.ListDwgcShowAll
                          where p.Lb == 3
                          select p).ToList<ZaoJia_Property>();                
            }
            else
            {
                List<ZaoJia_Property> list = new List<ZaoJia_Property>();
                foreach (fileinfo fileinfo in this._filelist)
                {
                    if (fileinfo.xmcz)
                    {
                        foreach (ZaoJia_Property p in fileinfo.ZaojiaProperty_List)
                        {
                            list.Add(p);
                        }
                    }
                }
                result = list;
            }
            return result;
        }

        /// <summary>
        /// 设置可见工作表的列宽和边框
        /// </summary>
        /// <param name="workbook"></param>
        private Workbook SaveFile(Workbook workbook)
        {
            foreach (Worksheet worksheet in workbook.Worksheets)
            {
                if (worksheet.IsVisible)
                {
                    Worksheet worksheet2 = worksheet;
                    for (int i = 0; i <= worksheet2.Cells.MaxColumn; i++)
                    {
                        if (worksheet2.Cells.Columns[i].Width > 255.0)
                        {
                            worksheet2.Cells.Columns[i].Width = 255.0;
                        }
                        for (int j = 0; j <= worksheet2.Cells.MaxDataRow; j++)
                        {
                            // Changes the style read from the cell and writes it back through a
                            // one-cell range with StyleFlag.All, so the borders are applied
                            // together with the cell's existing formatting.
                            Aspose.Cells.Style style = worksheet2.Cells.Rows[j][i].GetStyle();
                            style.Borders[Aspose.Cells.BorderType.TopBorder].LineStyle = Aspose.Cells.CellBorderType.Thin;
                            style.Borders[Aspose.Cells.BorderType.BottomBorder].LineStyle = Aspose.Cells.CellBorderType.Thin;
                            style.Borders[Aspose.Cells.BorderType.LeftBorder].LineStyle = Aspose.Cells.CellBorderType.Thin;
                            style.Borders[Aspose.Cells.BorderType.RightBorder].LineStyle = Aspose.Cells.CellBorderType.Thin;
                            Aspose.Cells.Range range = worksheet2.Cells.CreateRange(j, i, 1, 1);
                            Aspose.Cells.StyleFlag styleFlag = new Aspose.Cells.StyleFlag();
                            styleFlag.All = true;
                            range.ApplyStyle(style, styleFlag);
                        }
                    }
                }
            }
            return workbook;
        }
        /// <summary>
        /// 存储excel
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="sheetname"></param>
        private void FormatExcelFile(string filename, string sheetname = "")
        {
            Workbook workbook = new Workbook();
            Workbook workbook2 = new Workbook(filename);
            Worksheet worksheet = workbook2.Worksheets[0];
            if (string.IsNullOrEmpty(sheetname))
            {
                worksheet.Name = this.GetSheetName(filename);
            }
            else
            {
                worksheet.Name = sheetname;
            }
            for (int i = 0; i <= worksheet.Cells.MaxColumn; i++)
            {
                if (worksheet.Cells.Columns[i].Width > 255.0)
                {
                    worksheet.Cells.Columns[i].Width = 255.0;
                }
                for (int j = 0; j <= worksheet.Cells.MaxDataRow; j++)
                {
                    Aspose.Cells.Style style = worksheet.Cells.Rows[j][i].GetStyle();
                    style.Borders[Aspose.Cells.BorderType.TopBorder].LineStyle = Aspose.Cells.CellBorderType.Thin;
                    style.Borders[Aspose.Cells.BorderType.BottomBorder].LineStyle = Aspose.Cells.CellBorderType.Thin;
                    style.Borders[Aspose.Cells.BorderType.LeftBorder].LineStyle = Aspose.Cells.CellBorderType.Thin;
                    style.Borders[Aspose.Cells.BorderType.RightBorder].LineStyle = Aspose.Cells.CellBorderType.Thin;
                    Aspose.Cells.Range range = worksheet.Cells.CreateRange(j, i, 1, 1);
                    Aspose.Cells.StyleFlag styleFlag = new Aspose.Cells.StyleFlag();
                    styleFlag.All = true;
                    range.ApplyStyle(style, styleFlag);
                }
            }
            // A new Workbook starts with one default sheet, so after Combine that blank sheet sits
            // at index 0 and the report follows it. Hiding index 0 leaves only the report visible.
            workbook.Combine(workbook2);
            workbook.Worksheets[0].IsVisible = false;
            workbook.Save(filename);
        }
        /// <summary>
        /// 由文件名取工作表名称
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private string GetSheetName(string filename)
        {
            return Path.GetFileNameWithoutExtension(filename).Right(31);
        }
        /// <summary>
        /// 合并并存储数据
        /// </summary>
        /// <param name="listexcel"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private string MergeExcelFiles(List<string> listexcel, string filename, int intisxm)
        {
            Aspose.Cells.Workbook workbook = new Aspose.Cells.Workbook();
            foreach (string filename2 in listexcel)
            {
                if (!string.IsNullOrEmpty(filename2))
                {
                    Aspose.Cells.Workbook workbook2 = new Aspose.Cells.Workbook(filename2);
                    string text = this.GetSheetName(filename2);
                    text = text.Split(new char[]
                    {
                        '_'
                    }).LastOrDefault<string>() + Encoding.UTF8.GetString(Convert.FromBase64String("XzU=")) + (intisxm + 1).ToString();
                    workbook2.Worksheets[0].Name = text;
                    workbook.Combine(workbook2);
                }
            }
            workbook.Worksheets[0].IsVisible = false;
            this.SaveFile(workbook);
            // Leaves only sheet 0 selected, so the saved file does not open with several sheets
            // grouped together.
            workbook.Worksheets[0].IsSelected = true;
            foreach (Aspose.Cells.Worksheet worksheet in ((IEnumerable)workbook.Worksheets).OfType<Aspose.Cells.Worksheet>())
            {
                if (!worksheet.Equals(workbook.Worksheets[0]))
                {
                    worksheet.IsSelected = false;
                }
            }
            // Writes the saved bytes through FileMode.Create, which overwrites any existing file
            // at that path.
            using (System.IO.MemoryStream memoryStream = workbook.SaveToStream())
            {
                byte[] array = memoryStream.ToArray();
                using (System.IO.FileStream fileStream = new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    fileStream.Write(array, 0, array.Length);
                    fileStream.Close();
                }
            }
            return filename;
        }
        /// <summary>
        /// 导出单位工程全部报表
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="ifilecount"></param>
        private void ExportDwgcExcel(string filename, int ifilecount)
        {
            if (this.ivisibled == 0)
            {
                MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5rKh5pyJ5pSv5oyB55qE5LuO6YCJ6aG56YeM6YCJ5Y+W5bel56iL")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            List<string> list = new List<string>();
            // The GUID subfolder keeps separate exports apart even when two units share the same
            // Mc.
            string folder = this.strdatafiles + Encoding.UTF8.GetString(Convert.FromBase64String("XA==")) + Guid.NewGuid().ToString() + Encoding.UTF8.GetString(Convert.FromBase64String("XA=="));
            string text = string.Empty;
            Directory.CreateDirectory(folder);
            string mergedPath = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("Lnhscw=="));
            if (ifilecount == 0)
            {
                text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("6aG555uu57uT5p6c6KGoLnhscw=="));
                this.FrmDwgcdbg.SavetoExcel(text);
                list.Add(text);
            }
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("5Lq65bel6K6h566X6KGoLnhscw=="));
            this.Frmgczj_dr.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("5p2Q5paZ6KGoLnhscw=="));
            // Reloads the grid with the current m_IsShowDe before saving, so the exported sheet
            // reflects that setting.
            this.frmFbfxqd.LoadGrid(this.m_IsShowDe);
            this.frmFbfxqd.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("5Lq65bel6K6h566X5pys")) + ".xls";
            this.Frmcsxm.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("57uE5oiQ55Sf5oiQ6KGoLnhscw=="));
            this.Frmcszj.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("5py65p6E6K6h566X6KGoLnhscw=="));
            this.Frmqtxm.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("6L2m6L655qih5Y2B5a6E6ZSA5rGC5Y2V6KGoLnhscw=="));
            this.FrmGccl_dr.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("6L2m6L655qih5Y2B5abW6KGo55u6Lnhscw=="));
            this.FrmGccl_zc.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("6L2m6L655qih5Y2B5py65p6E6K6h566X6KGoLnhscw=="));
            this.FrmGccl_jxsb.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("57O757uf6K6h566X6KGoLnhscw=="));
            this.Frmgczj_zim.SavetoExcel(text);
            list.Add(text);
            // Passing ifilecount makes the sheet-name suffix differ between units; for example,
            // unit index 0 gives sheets ending in "1" and index 1 gives sheets ending in "2".
            this.MergeExcelFiles(list, mergedPath, ifilecount);
            this._listexcel_xm.Add(mergedPath);
        }
        /// <summary>
        /// 导出单位工程中选中的报表
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="ifilecount"></param>
        private void ExportSelectedDwgcExcel(string filename, int ifilecount)
        {
            if (this.ivisibled == 0)
            {
                MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5rKh5pyJ5pSv5oyB55qE5LuO6YCJ6aG56YeM6YCJ5Y+W5bel56iL")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            List<string> list = new List<string>();
            List<string> list2 = new List<string>();
            List<string> list3 = new List<string>();
            string folder = this.strdatafiles + Encoding.UTF8.GetString(Convert.FromBase64String("XA==")) + Guid.NewGuid().ToString() + Encoding.UTF8.GetString(Convert.FromBase64String("XA=="));
            string text = string.Empty;
            Directory.CreateDirectory(folder);
            string mergedPath = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("Lnhscw=="));
            if (ifilecount == 0)
            {
                text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("6aG555uu57uT5p6c6KGoLnhscw=="));
                this.FrmDwgcdbg.SavetoExcel(text);
                list.Add(text);
            }
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("5Lq65bel6K6h566X6KGoLnhscw=="));
            this.Frmgczj_dr.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("5p2Q5paZ6KGoLnhscw=="));
            this.frmFbfxqd.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("5Lq65bel6K6h566X5pys")) + ".xls";
            this.Frmcsxm.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("57uE5oiQ55Sf5oiQ6KGoLnhscw=="));
            this.Frmcszj.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("5py65p6E6K6h566X6KGoLnhscw=="));
            this.Frmqtxm.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("6L2m6L655qih5Y2B5a6E6ZSA5rGC5Y2V6KGoLnhscw=="));
            this.FrmGccl_dr.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("6L2m6L655qih5Y2B5abW6KGo55u6Lnhscw=="));
            this.FrmGccl_zc.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("6L2m6L655qih5Y2B5py65p6E6K6h566X6KGoLnhscw=="));
            this.FrmGccl_jxsb.SavetoExcel(text);
            list.Add(text);
            text = folder + filename + Encoding.UTF8.GetString(Convert.FromBase64String("57O757uf6K6h566X6KGoLnhscw=="));
            this.Frmgczj_zim.SavetoExcel(text);
            list.Add(text);
            list2.Clear();
            list3.Clear();
            // Collects the Text of every checked node below the tree's TopNode. The merged order
            // follows the tree order of the checked nodes, not the order the files were written.
            this.GetExportXm2(this.tvwXmlxl.TopNode, list2);
            foreach (string xm in list2)
            {
                // Takes the part of the file name after its first '_'. The Contains test is a
                // loose pre-check, and the match that counts requires that part, with "-Excel.xls"
                // removed, to equal the node text. For example, node text "T" matches
                // "U_T-Excel.xls" but not "U_T2-Excel.xls".
                if (list.FirstOrDefault((string x) => System.IO.Path.GetFileName(x).Split(new char[]
                {
                    '_'
                })[1].Contains(xm)) != null)
                {
                    string matchedFile = list.FirstOrDefault((string x) => System.IO.Path.GetFileName(x).Split(new char[]
                    {
                        '_'
                    })[1].Replace("-Excel.xls", "") == xm);
                    if (!string.IsNullOrEmpty(matchedFile))
                    {
                        list3.Add(list.FirstOrDefault((string x) => System.IO.Path.GetFileName(x).Split(new char[]
                        {
                            '_'
                        })[1].Replace("-Excel.xls", "") == xm));
                    }
                }
            }
            if (list3.Count == 0)
            {
                return;
            }
            this.MergeExcelFiles(list3, mergedPath, ifilecount);
            this._listexcel_xm.Add(mergedPath);
        }
        /// <summary>
        /// 合并并存储
        /// </summary>
        /// <param name="listexcel"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private string CombineExcelFiles(List<string> listexcel, string filename)
        {
            Workbook workbook = new Workbook();
            foreach (string filename2 in listexcel)
            {
                Workbook workbook2 = new Workbook(filename2);
                workbook.Combine(workbook2);
            }
            workbook.Worksheets[0].IsVisible = false;
            this.SaveFile(workbook);
            workbook.Worksheets[0].IsSelected = true;
            foreach (Worksheet worksheet in ((IEnumerable)workbook.Worksheets).OfType<Worksheet>())
            {
                if (!worksheet.Equals(workbook.Worksheets[0]))
                {
                    worksheet.IsSelected = false;
                }
            }
            using (MemoryStream memoryStream = workbook.SaveToStream())
            {
                byte[] array = memoryStream.ToArray();
                using (FileStream fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
                {
                    fileStream.Write(array, 0, array.Length);
                    fileStream.Close();
                }
            }
            return filename;
        }

        /// <summary>
        /// Delegates to GcFuctionHelper using the current G_IntGcppLx, so changing the mode changes
        /// which units count as matching.
        /// </summary>
        public bool CheckDwgcPp(ZaoJia_Property dwgc, ZaoJia_Property dwgcCz)
        {
            return GcFuctionHelper.CheckDwgcPp(dwgc, dwgcCz, this.G_IntGcppLx);
        }

        /// <summary>
        /// Returns GcFuctionHelper's matching data for dwgc under the current G_IntGcppLx.
        /// </summary>
        public string GetDwgcPpData(ZaoJia_Property dwgc)
        {
            return GcFuctionHelper.GetDwgcPpData(dwgc, this.G_IntGcppLx);
        }
        /// <summary>
        /// 设置文件特征
        /// </summary>
        /// <param name="_filelist"></param>
        /// <param name="seldwgc"></param>
        public void SetFileZaojiaProperty(List<fileinfo> _filelist, ZaoJia_Property seldwgc)
        {
            if (seldwgc == null)
            {
                return;
            }
            foreach (fileinfo fileinfo in _filelist)
            {
                fileinfo.ZaojiaProperty_List.ForEach(delegate (ZaoJia_Property f)
                {
                    f.IsDwgcOpen = false;
                });
                fileinfo.ZaojiaProperty = fileinfo.ZaojiaProperty_List.FirstOrDefault((ZaoJia_Property p) => this.CheckDwgcPp(p, seldwgc));
                if (fileinfo.ZaojiaProperty != null)
                {
                    fileinfo.ZaojiaProperty.IsDwgcOpen = true;
                    if (fileinfo.ZaojiaProperty.dwgc_data == null)
                    {
                        GcOpenSave.DeserializeDWGC(fileinfo.ZaojiaProperty, true, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// 迭代获取子集
        /// </summary>
        /// <param name="p"></param>
        /// <param name="_listexcelxz"></param>
        private void GetExportXm2(TreeNode p, List<string> _listexcelxz)
        {
            TreeNode parent = p;
            if (parent.Nodes.Count < 1)
            {
                return;
            }
            foreach (TreeNode treeNode in parent.Nodes)
            {
                if (treeNode.Checked)
                {
                    _listexcelxz.Add(treeNode.Text);
                }
                this.GetExportXm2(treeNode, _listexcelxz);
            }
        }

        /// <summary>
        /// 取消子节点选中
        /// </summary>
        /// <param name="p"></param>
        private void SetChildCheckSZT(TreeNode p)
        {
            foreach (TreeNode treeNode in p.Nodes)
            {
                if (treeNode != null)
                {
                    treeNode.Checked = false;
                    this.SetChildCheckSZT(treeNode);
                }
            }
        }
        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="nd"></param>
        private void SetParentCheckSZT(TreeNode nd)
        {
            if (nd.Parent != null && this.CheckChildrenNodes(nd.Parent))
            {
                nd.Parent.Checked = false;
                TreeNode parent = nd.Parent;
                this.SetParentCheckSZT(parent);
            }
        }
        /// <summary>
        /// 父子选中
        /// </summary>
        /// <param name="nd"></param>
        private void SetParentCheck(TreeNode nd)
        {
            TreeNode parent = nd.Parent;
            while (parent != null && !parent.Checked)
            {
                parent.Checked = true;
                parent = parent.Parent;
            }
        }
        /// <summary>
        /// 子节点选中
        /// </summary>
        /// <param name="nd"></param>
        private void SetChildCheck(TreeNode nd)
        {
            foreach (TreeNode treeNode in nd.Nodes)
            {
                if (treeNode != null)
                {
                    treeNode.Checked = true;
                    this.SetChildCheck(treeNode);
                }
            }
        }

        /// <summary>
        /// 检查子集是否被都取消
        /// </summary>
        /// <param name="nd"></param>
        /// <returns></returns>
        private bool CheckChildrenNodes(TreeNode nd)
        {
            foreach (TreeNode treeNode in nd.Nodes)
            {
                if (treeNode != null && treeNode.Checked)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取显示单位名称
        /// </summary>
        public string m_strPpInfo_Cz
        {
            get
            {
                if (this.FrmDwgcdbg != null && this.FrmDwgcdbg.ListDwgcShowAll != null)
                {
                    if (this.FrmDwgcdbg.ListDwgcShowAll.Contains(this.m_obj))
                    {
                        return this.m_obj.GetValue(Encoding.UTF8.GetString(Convert.FromBase64String("XQ==")), Encoding.UTF8.GetString(Convert.FromBase64String("5bel6K0m56iL5bqm")));
                    }
                    ZaoJia_Property zaoJia_Property = this.FrmDwgcdbg.ListDwgcShowAll.FirstOrDefault((ZaoJia_Property b) => GcFuctionHelper.GetParentAndItemName(b) == GcFuctionHelper.GetParentAndItemName(this.m_obj));
                    if (zaoJia_Property != null)
                    {
                        return zaoJia_Property.GetValue(Encoding.UTF8.GetString(Convert.FromBase64String("XQ==")), Encoding.UTF8.GetString(Convert.FromBase64String("5bel6K0m56iL5bqm")));
                    }
                }
                GlobalZaoJia.WriteLog(string.Concat(new string[]
                {
                    Encoding.UTF8.GetString(Convert.FromBase64String("LS3nmoTkuKrkuIDmnaHmlbDmja4tLT0=")),
                    GcFuctionHelper.GetParentAndItemName(this.m_obj)
                }));
                return this.m_obj.GetValue(Encoding.UTF8.GetString(Convert.FromBase64String("XQ==")), Encoding.UTF8.GetString(Convert.FromBase64String("5bel6K0m56iL5bqm")));
            }
        }

        /// <summary>
        /// Reloads the fbfx grid through UpdateDingEbh and then reapplies the main window's item
        /// hiding.
        /// </summary>
        public void ShowAllFbfx()
        {
            this.UpdateDingEbh(this.m_IsShowDe);
            this.ApplyHiddenXmlx();
        }
        /// <summary>
        /// 选定查询结果
        /// </summary>
        public void ChaXunShowAll()
        {
            this.SeletFbfxs("", this.strIsXm);
        }
        /// <summary>
        /// 明细表选定查询结果
        /// </summary>
        /// <param name="seletstr"></param>
        public void SelectFfxMx(string seletstr)
        {
            if (this.m_IsShowDe)
            {
                MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5piO57uG6KGo5LiN6YeH55So5a6a5Yi26KeE5Yiw6KGo")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (this.panelClient.Controls.Count == 1)
            {

                string name = this.panelClient.Controls[0].Name;
                if (!(name == Encoding.UTF8.GetString(Convert.FromBase64String("Q3RsV2luZGxnZnFkIC0gMDE="))))
                {
                    MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5rKh5pyJ6KaB5ZCI6K6h55qE5YiG6YOo5YiG6aG55bel56iL5qC35byP")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                this.UpdateDingEbh(this.m_IsShowDe);
                try
                {
                    this.SeletFbfxs(seletstr, this.strIsXm);
                }
                catch (Exception ex)
                {
                    GlobalZaoJia.WriteLog(Encoding.UTF8.GetString(Convert.FromBase64String("5oyJ5p2h5Lu255SoRXhjZWxlZuaWh+S7tuWHuumUme+8miA=")) + ex.Message);
                    MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5oyJ5p2h5Lu255SoRXhjZWxlZuaWh+S7tuWHuumUme+8miA=")) + ex.Message, Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5rKh5pyJ6KaB5ZCI6K6h55qE5YiG6YOo5YiG6aG55bel56iL5qC35byP")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// 导出excel
        /// </summary>
        /// <param name="intlx"></param>
        public void ExportExcel(int intlx)
        {
            switch (intlx)
            {
                case 1:
                    this.ckb_dow_cljh_Click();
                    return;
                case 2:
                    this.ckb_dow_gqkd_Click();
                    return;
                case 3:
                    this.cktx_plzhsj_Click();
                    return;
                case 4:
                    this.cktx_rzhsj_Click();
                    return;
                default:
                    return;
            }
        }
        /// <summary>
        /// 导出当前显示的报表
        /// </summary>
        private void ckb_dow_cljh_Click()
        {
            if (this.ivisibled == 0 || this.m_dwgcCz == null)
            {
                MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5rKh5pyJ5pSv5oyB55qE5LuO6YCJ6aG56YeM6YCJ5Y+W5bel56iL")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                bool flag = false;
                string text = string.Empty;
                if (this.panelClient.Controls.Count == 1)
                {
                    string name = this.panelClient.Controls[0].Name;
                    if (name == StringTable.StringLookup.GetString(10214))
                    {
                        text = this.ChooseFolderPath(this.m_dwgcCz.Mc + Encoding.UTF8.GetString(Convert.FromBase64String("5Lq65bel6K6h566X5pys")) + ".xls");
                        if (text != "" && this.Frmcsxm.SavetoExcel(text))
                        {
                            this.FormatExcelFile(text, StringTable.StringLookup.GetString(9274));
                            flag = true;
                        }
                    }
                    else if (name == StringTable.StringLookup.GetString(10226))
                    {
                        text = this.ChooseFolderPath(this.m_dwgcCz.Mc + Encoding.UTF8.GetString(Convert.FromBase64String("57uE5oiQ55Sf5oiQ6KGoLnhscw==")));
                        if (text != "" && this.Frmcszj.SavetoExcel(text))
                        {
                            this.FormatExcelFile(text, Encoding.UTF8.GetString(Convert.FromBase64String("5py65p6E57uE5oiQ")));
                            flag = true;
                        }
                    }
                    else if (name == Encoding.UTF8.GetString(Convert.FromBase64String("Q3RsV2luZGxnZnFkIC0gMDE=")))
                    {
                        text = this.ChooseFolderPath(this.m_dwgcCz.Mc + Encoding.UTF8.GetString(Convert.FromBase64String("5p2Q5paZ6KGoLnhscw==")));
                        if (text != "" && this.frmFbfxqd.SavetoExcel(text))
                        {
                            this.FormatExcelFile(text, Encoding.UTF8.GetString(Convert.FromBase64String("5YiG6YOo5YiG6aG55ZCI6K6h")));
                            flag = true;
                        }
                    }
                    else if (name == Encoding.UTF8.GetString(Convert.FromBase64String("5Lq65bel")))
                    {
                        text = this.ChooseFolderPath(this.m_dwgcCz.Mc + Encoding.UTF8.GetString(Convert.FromBase64String("6L2m6L655qih5Y2B5a6E6ZSA5rGC5Y2V6KGoLnhscw==")));
                        if (text != "" && this.FrmGccl_dr.SavetoExcel(text))
                        {
                            this.FormatExcelFile(text, StringTable.StringLookup.GetString(9232));
                            flag = true;
                        }
                    }
                    else if (name == Encoding.UTF8.GetString(Convert.FromBase64String("6L2m5Yqg")))
                    {
                        text = this.ChooseFolderPath(this.m_dwgcCz.Mc + Encoding.UTF8.GetString(Convert.FromBase64String("6L2m6L655qih5Y2B5abW6KGo55u6Lnhscw==")));
                        if (text != "" && this.FrmGccl_zc.SavetoExcel(text))
                        {
                            this.FormatExcelFile(text, Encoding.UTF8.GetString(Convert.FromBase64String("6I2J6K6+6L2m5Yqg")));
                            flag = true;
                        }
                    }
                    else if (name == Encoding.UTF8.GetString(Convert.FromBase64String("5py65oaw")))
                    {
                        text = this.ChooseFolderPath(this.m_dwgcCz.Mc + Encoding.UTF8.GetString(Convert.FromBase64String("6L2m6L655qih5Y2B5py65p6E6K6h566X6KGoLnhscw==")));
                        if (text != "" && this.FrmGccl_jxsb.SavetoExcel(text))
                        {
                            this.FormatExcelFile(text, StringTable.StringLookup.GetString(9260));
                            flag = true;
                        }
                    }
                    else if (name == StringTable.StringLookup.GetString(2790))
                    {
                        text = this.ChooseFolderPath(this.m_dwgcCz.Mc + Encoding.UTF8.GetString(Convert.FromBase64String("5py65p6E6K6h566X6KGoLnhscw==")));
                        if (text != "" && this.Frmqtxm.SavetoExcel(text))
                        {
                            this.FormatExcelFile(text, Encoding.UTF8.GetString(Convert.FromBase64String("5LmZ5bqm6LGr5bqm")));
                            flag = true;
                        }
                    }
                    else if (name == StringTable.StringLookup.GetString(10238))
                    {
                        // Unlike the other branches, this default file name comes from the project
                        // name without extension rather than from the unit's Mc.
                        text = this.ChooseFolderPath(System.IO.Path.GetFileNameWithoutExtension(this.xmProject_Data.m_name) + Encoding.UTF8.GetString(Convert.FromBase64String("6aG555uu57uT5p6c6KGoLnhscw==")));
                        if (text != "" && this.FrmDwgcdbg.SavetoExcel(text))
                        {
                            this.FormatExcelFile(text, Encoding.UTF8.GetString(Convert.FromBase64String("5bel56iL6YeP5riF5Y2V")));
                            flag = true;
                        }
                    }
                    else if (name == Encoding.UTF8.GetString(Convert.FromBase64String("5oiQ5p6c5L6b")))
                    {
                        // If the Text set by SetPanel does not match, nothing is exported and no
                        // message is shown.
                        if (this.panelClient.Controls[0].Text == StringTable.StringLookup.GetString(9150))
                        {
                            text = this.ChooseFolderPath(this.m_dwgcCz.Mc + Encoding.UTF8.GetString(Convert.FromBase64String("5Lq65bel6K6h566X6KGoLnhscw==")));
                            if (text != "" && this.Frmgczj_dr.SavetoExcel(text))
                            {
                                this.FormatExcelFile(text, Encoding.UTF8.GetString(Convert.FromBase64String("5bel6K0m6K6+5aSH6LSu")));
                                flag = true;
                            }
                        }
                    }
                    else if (name == Encoding.UTF8.GetString(Convert.FromBase64String("54us56uL")))
                    {
                        text = this.ChooseFolderPath(this.m_dwgcCz.Mc + Encoding.UTF8.GetString(Convert.FromBase64String("57O757uf6K6h566X6KGoLnhscw==")));
                        if (text != "" && this.Frmgczj_zim.SavetoExcel(text))
                        {
                            this.FormatExcelFile(text, StringTable.StringLookup.GetString(9318));
                            flag = true;
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5pyq5om+5Yiw6ZyA6KaB5a+85Ye655qEZXhjZWzmlofku7Y=")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else
                {
                    MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5pyq5om+5Yiw6ZyA6KaB5a+85Ye655qEZXhjZWzmlofku7Y=")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                if (flag)
                {
                    MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5a+85Ye65a6M5oiQ77yf5omT5byAZXhjZWzmlofku7bmn6XnnIs=")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
        /// <summary>
        /// 导出当前单位工程全部报表
        /// </summary>
        private void ckb_dow_gqkd_Click()
        {
            if (this.ivisibled == 0 || this.m_dwgcCz == null)
            {
                MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5rKh5pyJ5pSv5oyB55qE5LuO6YCJ6aG56YeM6YCJ5Y+W5bel56iL")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                string text = string.Empty;
                string mergedPath = this.ChooseFolderPath(this.m_dwgcCz.Mc + Encoding.UTF8.GetString(Convert.FromBase64String("5oqY5ZCI566A5piT6K6h566XLXh8E4yqgQ==")));
                if (mergedPath == "") return;
                List<string> list = new List<string>();
                string folder = this.strdatafiles + Encoding.UTF8.GetString(Convert.FromBase64String("XA==")) + Guid.NewGuid().ToString() + Encoding.UTF8.GetString(Convert.FromBase64String("XA=="));
                Directory.CreateDirectory(folder);
                text = folder + Encoding.UTF8.GetString(Convert.FromBase64String("6aG555uu57uT5p6cLnhscw=="));
                this.FrmDwgcdbg.SavetoExcel(text);
                list.Add(text);
                text = folder + Encoding.UTF8.GetString(Convert.FromBase64String("5Lq65bel6K6h566X6KGoLnhscw=="));
                this.Frmgczj_dr.SavetoExcel(text);
                list.Add(text);
                text = folder + Encoding.UTF8.GetString(Convert.FromBase64String("5p2Q5paZ6KGoLnhscw=="));
                this.frmFbfxqd.SavetoExcel(text);
                list.Add(text);
                text = folder + Encoding.UTF8.GetString(Convert.FromBase64String("5Lq65bel6K6h566X5pys")) + ".xls";
                this.Frmcsxm.SavetoExcel(text);
                list.Add(text);
                text = folder + Encoding.UTF8.GetString(Convert.FromBase64String("57uE5oiQ55Sf5oiQ6KGoLnhscw=="));
                this.Frmcszj.SavetoExcel(text);
                list.Add(text);
                text = folder + StringTable.StringLookup.GetString(10536);
                this.FrmGccl_dr.SavetoExcel(text);
                list.Add(text);
                text = folder + StringTable.StringLookup.GetString(10558);
                this.FrmGccl_zc.SavetoExcel(text);
                list.Add(text);
                text = folder + Encoding.UTF8.GetString(Convert.FromBase64String("6L2m54Ot5rK56JmZ6LS55bel5YWILnhscw=="));
                this.FrmGccl_jxsb.SavetoExcel(text);
                list.Add(text);
                text = folder + StringTable.StringLookup.GetString(10602);
                this.Frmqtxm.SavetoExcel(text);
                list.Add(text);
                text = folder + StringTable.StringLookup.GetString(10628);
                this.Frmgczj_zim.SavetoExcel(text);
                list.Add(text);
                this.MergeExcelFiles(list, mergedPath, 1);
                MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5a+85Ye65a6M5oiQ77yf")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// 批量导出全部单位工程报表
        /// </summary>
        private void cktx_plzhsj_Click()
        {
            if (MessageBox.Show(StringTable.StringLookup.GetString(10680), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }
            try
            {
                this._listexcel_xm.Clear();
                if (!this._filelist.Any<fileinfo>() || !this.isloadok) return;

                string filename = this.ChooseFolderPath(Path.GetFileNameWithoutExtension(this.xmProject_Data.m_name) + Encoding.UTF8.GetString(Convert.FromBase64String("5Y+M6KeS6Ze06KeG5Zu+54m55oCnLXh8E4yqgQ==")));
                if (filename == "")
                {
                    return;
                }
                List<ZaoJia_Property> listDwgc = this.GetListDwgc();
                if (listDwgc.Count == 0) return;
                base.Enabled = false;
                // Starts the progress window on its own thread; meanwhile this method keeps
                // working and disables the form.
                ShowProcess(listDwgc.Count, listDwgc[0].Mc, Encoding.UTF8.GetString(Convert.FromBase64String("5q2j5Zyo5raI6ZmkLi4u")));
                for (int i = 0; i < listDwgc.Count; i++)
                {
                    // Clears the loaded flags of every view, and FrmDwgcdbg's dwgcdbg, before
                    // loading the next unit. Export then happens only if all of them are true
                    // again once LoadFormGc returns.
                    this.Frmcsxm.IsLoaded = false;
                    this.Frmcszj.IsLoaded = false;
                    this.frmFbfxqd.IsLoaded = false;
                    this.FrmGccl_dr.IsLoaded = false;
                    this.FrmGccl_jxsb.IsLoaded = false;
                    this.FrmGccl_zc.IsLoaded = false;
                    this.Frmgczj_dr.IsLoaded = false;
                    this.Frmqtxm.IsLoaded = false;
                    this.Frmgczj_zim.IsLoaded = false;
                    this.FrmDwgcdbg.dwgcdbg = false;
                    this.LoadFormGc(listDwgc[i]);
                    // The body clears frmFbfxqd.IsLoaded, which the condition requires, so it runs
                    // at most once per unit. A unit whose views do not all report loaded is
                    // skipped.
                    while (this.frmFbfxqd.IsLoaded && this.Frmcszj.IsLoaded && this.Frmcsxm.IsLoaded && this.FrmGccl_dr.IsLoaded && this.FrmGccl_jxsb.IsLoaded && this.FrmGccl_zc.IsLoaded && this.Frmgczj_dr.IsLoaded && this.Frmqtxm.IsLoaded && this.Frmgczj_zim.IsLoaded && this.FrmDwgcdbg.dwgcdbg)
                    {
                        this.ExportDwgcExcel(listDwgc[i].Mc, i);
                        this.frmFbfxqd.IsLoaded = false;
                    }
                    // The dialog is assigned on the progress thread and may still be null this
                    // early, so it is checked before each update.
                    if (frmReportExportDialog != null)
                    {
                        frmReportExportDialog.Update(listDwgc[i].Mc, Encoding.UTF8.GetString(Convert.FromBase64String("5q2j5Zyo5raI6ZmkLi4u")));
                    }
                }
                // If no unit was exported, it returns without combining, without reloading the
                // current unit and without a message; finally still closes the progress window.
                if (!this._listexcel_xm.Any<string>()) return;
                this.CombineExcelFiles(this._listexcel_xm, filename);
                // Restores the views to the stored current unit after the loop has left them on
                // the last one exported.
                this.LoadFormGc();
                this.CloseProgress();
                base.Enabled = true;
                MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5a+85Ye65a6M5oiQ77yfKOazqOaEj++8muazqOaEj+aJk+WNsOacuuOAgeWPkemAgeakjeeJueWbvueahOaXtumXtOi+g+mVvyk=")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5a+85Ye655Ye6ZSZ5LqG77yaICA=")) + ex.Message, Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                base.Enabled = true;
                this.CloseProgress();
            }
        }
        /// <summary>
        /// 批量导出选中的报表
        /// </summary>
        private void cktx_rzhsj_Click()
        {
            List<string> list = new List<string>();
            this.GetExportXm2(this.tvwXmlxl.TopNode, list);
            if (list.Count == 0)
            {
                MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5pyq6YCJ5oup5oyH5a6a6Zy46KaB5YWz6IGU55qE6aG555uu77yB")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("57uT566X6KGo5Y+M5rG/6KGo6aG555uu5YiG6K6h57uT5p6c6KGo6ZyA6KaB6L65546p6L655Yid5aeL5YyW6K6h566X5Y+W6KGo5pON5L2c6aG555uu5LmF77yM56Gu6K6k5ri16K6h566X6K+35YWI5qOA5p+l5bel56iL6aG555uu5piv5ZCm6YO95bey5pON5L2c5a6M5q+V77yM5piv5ZCm5Y+s5byA57uT566X6K+35YWI5b296YeN5paw5pON5L2c5LiA5qyh6Lez5oi577yM5ZCm5YiZ5YaZ5L+d5a2Y5Lya5peg6K+v")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }
            try
            {
                if (!this._filelist.Any<fileinfo>() || !this.isloadok) return;
                // Here the list is cleared only after the files and isloadok pass the guard.
                this._listexcel_xm.Clear();
                string filename = this.ChooseFolderPath(Path.GetFileNameWithoutExtension(this.xmProject_Data.m_name) + Encoding.UTF8.GetString(Convert.FromBase64String("5Y+M6KeS6Ze06KeG5Zu+54m55oCnLXh8E4yqgQ==")));
                if (filename == "")
                {
                    return;
                }
                List<ZaoJia_Property> listDwgc = this.GetListDwgc();
                if (listDwgc.Count == 0) return;
                base.Enabled = false;
                ShowProcess(listDwgc.Count, listDwgc[0].Mc, Encoding.UTF8.GetString(Convert.FromBase64String("5q2j5Zyo5raI6ZmkLi4u")));
                for (int i = 0; i < listDwgc.Count; i++)
                {
                    this.Frmcsxm.IsLoaded = false;
                    this.Frmcszj.IsLoaded = false;
                    this.frmFbfxqd.IsLoaded = false;
                    this.FrmGccl_dr.IsLoaded = false;
                    this.FrmGccl_jxsb.IsLoaded = false;
                    this.FrmGccl_zc.IsLoaded = false;
                    this.Frmgczj_dr.IsLoaded = false;
                    this.Frmgczj_zim.IsLoaded = false;
                    this.Frmqtxm.IsLoaded = false;
                    this.Frmgczj_zim.IsLoaded = false;
                    this.FrmDwgcdbg.dwgcdbg = false;
                    this.LoadFormGc(listDwgc[i]);
                    while (this.frmFbfxqd.IsLoaded && this.Frmcszj.IsLoaded && this.Frmcsxm.IsLoaded && this.FrmGccl_dr.IsLoaded && this.FrmGccl_jxsb.IsLoaded && this.FrmGccl_zc.IsLoaded && this.Frmgczj_dr.IsLoaded && this.Frmqtxm.IsLoaded && this.Frmgczj_zim.IsLoaded && this.FrmDwgcdbg.dwgcdbg)
                    {
                        this.ExportSelectedDwgcExcel(listDwgc[i].Mc, i);
                        this.frmFbfxqd.IsLoaded = false;
                    }
                    if (frmReportExportDialog != null)
                    {
                        frmReportExportDialog.Update(listDwgc[i].Mc, Encoding.UTF8.GetString(Convert.FromBase64String("5q2j5Zyo5raI6ZmkLi4u")));
                    }
                }
                if (!this._listexcel_xm.Any<string>()) return;
                this.CombineExcelFiles(this._listexcel_xm, filename);
                this.LoadFormGc();
                this.CloseProgress();
                base.Enabled = true;
                MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5a+85Ye65a6M5oiQ77yfKOazqOaEj++8muazqOaEj+aJk+WNsOacuuOAgeWPkemAgeakjeeJueWbvueahOaXtumXtOi+g+mVvyk=")), Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, Encoding.UTF8.GetString(Convert.FromBase64String("5a+85Ye655Ye6ZSZ5LqG77yaICA=")) + ex.Message, Encoding.UTF8.GetString(Convert.FromBase64String("5o+Q56S6")), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                base.Enabled = true;
                this.CloseProgress();
            }
        }
        /// <summary>
        /// 导出进度窗口
        /// </summary>
        private static frmReportExportDialog frmReportExportDialog = null;

        /// <summary>
        /// Creates the dialog on a new STA thread, which WinForms needs, and calls ShowDialog
        /// there, so the dialog runs its own message loop while the calling thread is busy
        /// exporting. The using block disposes the dialog when ShowDialog returns.
        /// </summary>
        public static void ShowProcess(int intCount, string currentproject, string currentreport)
        {
            Thread thread = new Thread(delegate ()
            {
                using (frmReportExportDialog = new frmReportExportDialog(""))
                {
                    frmReportExportDialog.TopMost = true;
                    frmReportExportDialog.SetMaxValue(intCount);
                    frmReportExportDialog.Update(currentproject, currentreport);
                    frmReportExportDialog.ShowDialog();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Priority = ThreadPriority.Highest;
            thread.Start();
        }

        /// <summary>
        /// 关闭导出进度窗口
        /// </summary>
        private void CloseProgress()
        {
            if (frmReportExportDialog != null)
            {
                frmReportExportDialog.CloseMe();
                frmReportExportDialog = null;
            }
        }
        /// <summary>
        /// 编辑项目文件
        /// </summary>
        public void butUp_Click()
        {
            NewXm newXm = new NewXm(this._filelist, this.xmProject_Data, false);
            newXm.Owner = this;
            newXm.ShowDialog();
            if (newXm.isConfirmed)
            {
                this.RefreshXmInfo();
            }
        }
        /// <summary>
        /// 刷新工程
        /// </summary>
        public void RefreshXmInfo()
        {
            this.Cursor = Cursors.WaitCursor;
            this.initialdata();
            this.receive(this._filelist);
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// 重新选择匹配属性
        /// </summary>
        /// <param name="intlx"></param>
        public void radGcmc_Click(int intlx)
        {
            this.G_IntGcppLx = intlx;
            this.LoadFormGc(this.m_dwgcCz);
        }
        /// <summary>
        /// 隐藏项目
        /// </summary>
        /// <param name="_IsXs"></param>
        public void HideXmlx(List<string> _IsXs)
        {
            this.strIsXm = _IsXs;
            this.ShowPlane(this.strIsXm);
        }
        /// <summary>
        /// 转换单位工程
        /// </summary>
        /// <param name="dwgcsel"></param>
        public void QieHuanCzDwgc(ZaoJia_Property dwgcsel)
        {
            if (!this._filelist.Any<fileinfo>() || !this.isloadok) return;
            this.m_dwgcCz = dwgcsel;
            this.xmProject_Data.SetValue(Encoding.UTF8.GetString(Convert.FromBase64String("XQ==")), Encoding.UTF8.GetString(Convert.FromBase64String("5q2j5Zyo57qm5p2f5Y2V5L2NR2Nzcg==")), dwgcsel.Xmlx + Encoding.UTF8.GetString(Convert.FromBase64String("XHw=")) + GcFuctionHelper.GetParentAndItemName(dwgcsel));
            this.main.InitialDwgcComb(this);
            this.LoadFormGc(this.m_dwgcCz);
        }
        /// <summary>
        /// 初始化单位工程
        /// </summary>
        private void InitCboDwgc()
        {
            this.m_dwgcCz = null;
            string text = this.xmProject_Data.GetValue(Encoding.UTF8.GetString(Convert.FromBase64String("XQ==")), Encoding.UTF8.GetString(Convert.FromBase64String("5q2j5Zyo57qm5p2f5Y2V5L2NR2Nzcg==")));
            if (!string.IsNullOrEmpty(text))
            {
                List<string> splitdwgc = text.Split(new string[]
                {
                    Encoding.UTF8.GetString(Convert.FromBase64String("XHw="))
                }, StringSplitOptions.None).ToList<string>();
                if (splitdwgc.Count == 3)
                {
                    fileinfo fileinfo = this.filelist.FirstOrDefault((fileinfo h) => h.xmlx == splitdwgc[0]);
                    if (fileinfo != null)
                    {
                        // Joins the second and third parts with the same separator again, so the
                        // lookup succeeds only when GetParentAndItemName contains that separator
                        // exactly once and Xmlx contains none.
                        ZaoJia_Property zaoJia_Property = fileinfo.xmproda.gGcList.FirstOrDefault((ZaoJia_Property h) => h.Lb == 3 && GcFuctionHelper.GetParentAndItemName(h) == splitdwgc[1] + Encoding.UTF8.GetString(Convert.FromBase64String("XHw=")) + splitdwgc[2]);
                        if (zaoJia_Property != null)
                        {
                            this.m_dwgcCz = zaoJia_Property;
                        }
                    }
                }
            }
        }

        private frmDingZhiCK m_frmDingZhiCK = null;

        /// <summary>
        /// 打开定制查看界面
        /// </summary>
        public void ShuaXuanFbfx()
        {
            if (this.m_frmDingZhiCK == null || !this.m_frmDingZhiCK.m_IsShow)
            {
                this.m_frmDingZhiCK = new frmDingZhiCK(this);
                this.m_frmDingZhiCK.Owner = this;
                this.m_frmDingZhiCK.Show();
            }
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ImageList imgBmp;
        private System.Windows.Forms.TreeView tvwXmlxl;
        private System.Windows.Forms.Panel panelClient;
        private System.Windows.Forms.Panel panelDock;
        private C1.Win.C1Command.C1CommandDock c1CommandDock1;
        private C1.Win.C1Command.C1DockingTab c1DockingTab1;
        private C1.Win.C1Command.C1DockingTabPage c1DockingTabPage2;

        /// <summary>
        /// Disposes the designer container and then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tree with one root and nine children, one of which has two children of its
        /// own. The node Names are what SetPanel matches and the Texts are what GetExportXm2
        /// collects. CheckBoxes is enabled for the AfterCheck handler, and the form's Load,
        /// Activated and FormClosing events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode(StringTable.StringLookup.GetString(10876));
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode(StringTable.StringLookup.GetString(9150));
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode(Encoding.UTF8.GetString(Convert.FromBase64String("5YiG6YOo5YiG6aG55ZCI6K6h")));
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode(StringTable.StringLookup.GetString(9274));
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode(Encoding.UTF8.GetString(Convert.FromBase64String("5py65p6E57uE5oiQ")));
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode(StringTable.StringLookup.GetString(9196), new System.Windows.Forms.TreeNode[] { treeNode4, treeNode5 });
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode(Encoding.UTF8.GetString(Convert.FromBase64String("5LmZ5bqm6LGr5bqm")));
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode(StringTable.StringLookup.GetString(9232));
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode(Encoding.UTF8.GetString(Convert.FromBase64String("6I2J6K6+6L2m5Yqg")));
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode(StringTable.StringLookup.GetString(9260));
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode(StringTable.StringLookup.GetString(9318));
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode(Encoding.UTF8.GetString(Convert.FromBase64String("5q2j5Zyo5raI6ZmkLi4u")), 1, 1, new System.Windows.Forms.TreeNode[] { treeNode1, treeNode2, treeNode3, treeNode6, treeNode7, treeNode8, treeNode9, treeNode10, treeNode11 });
            this.imgBmp = new System.Windows.Forms.ImageList(this.components);
            this.tvwXmlxl = new System.Windows.Forms.TreeView();
            this.panelClient = new System.Windows.Forms.Panel();
            this.panelDock = new System.Windows.Forms.Panel();
            this.c1CommandDock1 = new C1.Win.C1Command.C1CommandDock();
            this.c1DockingTab1 = new C1.Win.C1Command.C1DockingTab();
            this.c1DockingTabPage2 = new C1.Win.C1Command.C1DockingTabPage();
            this.panelDock.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDock1)).BeginInit();
            this.c1CommandDock1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1DockingTab1)).BeginInit();
            this.c1DockingTab1.SuspendLayout();
            this.c1DockingTabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgBmp
            // 
            this.imgBmp.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgBmp.ImageSize = new System.Drawing.Size(16, 16);
            this.imgBmp.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tvwXmlxl
            // 
            this.tvwXmlxl.CheckBoxes = true;
            this.tvwXmlxl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwXmlxl.HideSelection = false;
            this.tvwXmlxl.ImageIndex = 0;
            this.tvwXmlxl.ImageList = this.imgBmp;
            this.tvwXmlxl.Location = new System.Drawing.Point(0, 24);
            this.tvwXmlxl.Margin = new System.Windows.Forms.Padding(8);
            this.tvwXmlxl.Name = StringTable.StringLookup.GetString(10898);
            treeNode1.Name = StringTable.StringLookup.GetString(9336);
            treeNode1.Text = Encoding.UTF8.GetString(Convert.FromBase64String("5bel56iL6YeP5riF5Y2V"));
            treeNode2.Name = StringTable.StringLookup.GetString(9150);
            treeNode2.Text = Encoding.UTF8.GetString(Convert.FromBase64String("5bel6K0m6K6+5aSH6LSu"));
            treeNode3.Name = Encoding.UTF8.GetString(Convert.FromBase64String("5YiG6YOo5YiG6aG55ZCI6K6h"));
            treeNode3.Text = Encoding.UTF8.GetString(Convert.FromBase64String("5YiG6YOo5YiG6aG55ZCI6K6h"));
            treeNode4.Name = StringTable.StringLookup.GetString(9274);
            treeNode4.Text = StringTable.StringLookup.GetString(9274);
            treeNode5.Name = Encoding.UTF8.GetString(Convert.FromBase64String("5py65p6E57uE5oiQ"));
            treeNode5.Text = Encoding.UTF8.GetString(Convert.FromBase64String("5py65p6E57uE5oiQ"));
            treeNode6.Name = StringTable.StringLookup.GetString(9196);
            treeNode6.Text = StringTable.StringLookup.GetString(9196);
            treeNode7.Name = Encoding.UTF8.GetString(Convert.FromBase64String("5LmZ5bqm6LGr5bqm"));
            treeNode7.Text = Encoding.UTF8.GetString(Convert.FromBase64String("5LmZ5bqm6LGr5bqm"));
            treeNode8.Name = StringTable.StringLookup.GetString(9232);
            treeNode8.Text = StringTable.StringLookup.GetString(9232);
            treeNode9.Name = Encoding.UTF8.GetString(Convert.FromBase64String("6I2J6K6+6L2m5Yqg"));
            treeNode9.Text = Encoding.UTF8.GetString(Convert.FromBase64String("6I2J6K6+6L2m5Yqg"));
            treeNode10.Name = StringTable.StringLookup.GetString(9260);
            treeNode10.Text = StringTable.StringLookup.GetString(9260);
            treeNode11.Name = StringTable.StringLookup.GetString(9318);
            treeNode11.Text = StringTable.StringLookup.GetString(9318);
            treeNode12.BackColor = System.Drawing.Color.White;
            treeNode12.ImageIndex = 1;
            treeNode12.Name = Encoding.UTF8.GetString(Convert.FromBase64String("5py65p6E5ZCE6Zi25q615oql5Ye6"));
            treeNode12.SelectedImageIndex = 1;
            treeNode12.Text = Encoding.UTF8.GetString(Convert.FromBase64String("5q2j5Zyo5raI6ZmkLi4u"));
            this.tvwXmlxl.Nodes.AddRange(new System.Windows.Forms.TreeNode[] { treeNode12 });
            this.tvwXmlxl.SelectedImageIndex = 0;
            this.tvwXmlxl.Size = new System.Drawing.Size(283, 751);
            this.tvwXmlxl.TabIndex = 2;
            this.tvwXmlxl.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvwdwgc_AfterCheck);
            this.tvwXmlxl.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvwXmlxl_NodeMouseClick);
            // 
            // panelClient
            // 
            this.panelClient.BackColor = System.Drawing.Color.White;
            this.panelClient.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelClient.Font = new System.Drawing.Font(StringTable.StringLookup.GetString(10920), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.panelClient.Location = new System.Drawing.Point(288, 2);
            this.panelClient.Name = StringTable.StringLookup.GetString(10928);
            this.panelClient.Size = new System.Drawing.Size(910, 776);
            this.panelClient.TabIndex = 4;
            this.panelClient.TabStop = true;
            // 
            // panelDock
            // 
            this.panelDock.Controls.Add(this.panelClient);
            this.panelDock.Controls.Add(this.c1CommandDock1);
            this.panelDock.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDock.Location = new System.Drawing.Point(0, 0);
            this.panelDock.Margin = new System.Windows.Forms.Padding(200);
            this.panelDock.Name = StringTable.StringLookup.GetString(10944);
            this.panelDock.Padding = new System.Windows.Forms.Padding(2);
            this.panelDock.Size = new System.Drawing.Size(1200, 780);
            this.panelDock.TabIndex = 5;
            // 
            // c1CommandDock1
            // 
            this.c1CommandDock1.Controls.Add(this.c1DockingTab1);
            this.c1CommandDock1.Dock = System.Windows.Forms.DockStyle.Left;
            this.c1CommandDock1.Id = 6;
            this.c1CommandDock1.Location = new System.Drawing.Point(2, 2);
            this.c1CommandDock1.Name = StringTable.StringLookup.GetString(10960);
            this.c1CommandDock1.Size = new System.Drawing.Size(286, 776);
            // 
            // c1DockingTab1
            // 
            this.c1DockingTab1.AcceptsCtrlTab = false;
            this.c1DockingTab1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.c1DockingTab1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.c1DockingTab1.CanAutoHide = true;
            this.c1DockingTab1.CanMoveTabs = true;
            this.c1DockingTab1.Controls.Add(this.c1DockingTabPage2);
            this.c1DockingTab1.Location = new System.Drawing.Point(0, 0);
            this.c1DockingTab1.Name = StringTable.StringLookup.GetString(10992);
            this.c1DockingTab1.ShowCaption = true;
            this.c1DockingTab1.ShowSingleTab = false;
            this.c1DockingTab1.Size = new System.Drawing.Size(286, 776);
            this.c1DockingTab1.TabIndex = 0;
            this.c1DockingTab1.TabSizeMode = (C1.Win.C1Command.TabSizeModeEnum)2;
            this.c1DockingTab1.TabsSpacing = 5;
            this.c1DockingTab1.TabStyle = C1.Win.C1Command.TabStyleEnum.Office2010;
            this.c1DockingTab1.VisualStyle = C1.Win.C1Command.VisualStyle.Office2010Blue;
            this.c1DockingTab1.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // c1DockingTabPage2
            // 
            this.c1DockingTabPage2.CaptionVisible = true;
            this.c1DockingTabPage2.Controls.Add(this.tvwXmlxl);
            this.c1DockingTabPage2.Location = new System.Drawing.Point(0, 0);
            this.c1DockingTabPage2.Name = StringTable.StringLookup.GetString(11022);
            this.c1DockingTabPage2.Size = new System.Drawing.Size(283, 775);
            this.c1DockingTabPage2.TabIndex = 2;
            this.c1DockingTabPage2.Text = StringTable.StringLookup.GetString(11060);
            // 
            // Frm2018Document
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 780);
            this.Controls.Add(this.panelDock);
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = StringTable.StringLookup.GetString(11068);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Activated += new System.EventHandler(this.Frm2018Document_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm2018Document_FormClosing);
            this.Load += new System.EventHandler(this.Frm2018Document_Load);
            this.panelDock.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDock1)).EndInit();
            this.c1CommandDock1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1DockingTab1)).EndInit();
            this.c1DockingTab1.ResumeLayout(false);
            this.c1DockingTabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
