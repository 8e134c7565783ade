/*
 * Backs a grid-based editing view. The constructor stores the view and subscribes handlers to its
 * grid events, its load and unload events, and paired toolbar and context-menu buttons, so each
 * user action reaches a method of this class. It fills the drop-down lists offered by the grid
 * columns, some from global settings and some fixed, and the property setters raise change
 * notifications when a list or flag is replaced. The dialog handlers pass the view and the project
 * view model, taken from the view's data context, to new windows owned by the main window.
 */
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Controls;
    using System.Windows.Documents;

    using ActiproSoftware.Text.Tagging.Implementation;
    using ActiproSoftware.Windows;
	using ActiproSoftware.Windows.Controls.Docking.Serialization;

    using C1.WPF.FlexGrid;
    using C1.WPF.FlexGrid.Cells;

    using BeldeDor.WPF.ZaoJia.Common.DllAPI;
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using BeldeDor.WPF.ZaoJia.Common.Helpers;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
    using BeldeDor.WPF.ZaoJia.Views;
    using BeldeDor.WPF.ZaoJia.Views.Func;
    using BeldeDor.WPF.ZaoJia.Views.Fzxs;
    using BeldeDor.WPF.ZaoJia.Views.Qdxm;

    using Action = System.Action;
    using Clipboard = System.Windows.Clipboard;
    using DataFormats = System.Windows.DataFormats;
    using Keyboard = System.Windows.Input.Keyboard;
    using KeyboardDevice = System.Windows.Input.KeyboardDevice;
    using MessageBox = System.Windows.MessageBox;
    using Window = System.Windows.Window;
    using CostItem3 = CostItem3;


    /// <summary>
    /// The UC Fen Bu Fx view model.
    /// </summary>
    public partial class ucFenBuFxViewModel : ModelBase,IDisposable
    {
        /// <summary>
        /// The distribution view.
        /// </summary>
        public ucFenBuFxView DistributionView;
        // The names the sub-views and dialogs use for the same view and current row.
        public ucFenBuFxView fbfxview => DistributionView;
        /// <summary>
        /// Forwards both ways to SelectedItem and has no backing field of its own, so code that
        /// reads or writes SelZhys sees exactly the grid's current row.
        /// </summary>
        public CostItem3 SelZhys { get => SelectedItem; set => SelectedItem = value; }

        /// <summary>
        /// The project view model.
        /// </summary>
        private ucGongChengViewModel gongChengViewModel;

        /// <summary>
        /// The initialized flag.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// The bol xian shi pb.
        /// </summary>
        public bool BolXianShiPb;

        /// <summary>
        /// The bol_ need call edit.
        /// </summary>
        public bool Bol_NeedCallEdit;

        /// <summary>
        /// The drop down open flag.
        /// </summary>
        private bool dropDownOpen;

		/// <summary>
		/// The current zhys.
		/// </summary>
        private CostItem3 currentZhys;

        /// <summary>
        /// The cmd.
        /// </summary>
        public UndoRedoData cmd;

        /// <summary>
        /// The cmd rcj hz.
        /// </summary>
        public UndoRedoRcjHz cmdRcjHz;

        /// <summary>
        /// The zhys function service.
        /// </summary>
        private ZhysFunctions ZhysFunctionService;

        /// <summary>
        /// The blank text.
        /// </summary>
        private string blankText;

        /// <summary>
        /// The filter text.
        /// </summary>
        private string filterText;

        /// <summary>
        /// The edit warning shown flag.
        /// </summary>
        private bool editWarningShown;

        /// <summary>
        /// The dwgj list.
        /// </summary>
        private List<DwgjRecord> dwgjList;

        /// <summary>
        /// The zhys list.
        /// </summary>
        private List<CostItem3> zhysList;

        /// <summary>
        /// The zhys collection.
        /// </summary>
        private ObservableCollection<CostItem3> zhysCollection;

        /// <summary>
        /// The previous selected item.
        /// </summary>
        private CostItem3 previousSelItem;

        /// <summary>
        /// The is need call edit.
        /// </summary>
        public bool IsNeedCallEdit;

        /// <summary>
        /// The str has show.
        /// </summary>
        public string StrHasShow;

        /// <summary>
        /// The selected dek zhys.
        /// </summary>
        private DwgjRecord selectedDekZhys;

        /// <summary>
        /// The distribution font.
        /// </summary>
        private UserDef_FontStyle distributionFont;

        /// <summary>
        /// The djzc grid.
        /// </summary>
        private DjzcFlexGrid djzcGrid;

        /// <summary>
        /// The m_ has find pb.
        /// </summary>
        public bool m_HasFindPb;

        /// <summary>
        /// The m_ is old fl style.
        /// </summary>
        public bool m_IsOldFlStyle;

        /// <summary>
        /// The demc items.
        /// </summary>
        private ObservableCollection<string> demcItems;

        /// <summary>
        /// The current file name.
        /// </summary>
        private string currentFileName;

        /// <summary>
        /// The qfid list.
        /// </summary>
        private List<string> qfidList;

        /// <summary>
        /// The last tab index.
        /// </summary>
        private int lastTabIndex;

        /// <summary>
        /// Gets or sets the list gzlx.
        /// </summary>
        public List<string> ListGzlx
        {
            // These accessors are auto-implemented. NoInlining only stops the JIT from inlining
            // them, so each get and set stays a real method call with no added logic.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Gets or sets the list xmlb.
        /// </summary>
        public List<string> ListXmlb
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Gets or sets the list bz.
        /// </summary>
        public List<string> ListBz
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Gets or sets the list dw.
        /// </summary>
        public List<string> ListDw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

		/// <summary>
		/// The list jsgs.
		/// </summary>
	    public List<string> listJsgs
	    {
		    [MethodImpl(MethodImplOptions.NoInlining)]
		    get;

		    [MethodImpl(MethodImplOptions.NoInlining)]
		    set;
	    }

        /// <summary>
        /// Gets or sets the dwgj list.
        /// </summary>
        public List<DwgjRecord> DwgjList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.dwgjList;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The check compares references, so assigning the same list instance again raises
                // nothing. A new instance notifies even if its contents are equal, and adding or
                // removing items inside the current list never notifies through this setter.
                if (this.dwgjList == value)
                {
                    return;
                }

                this.dwgjList = value;
                this.OnPropertyChanged("LstDwgj");
            }
        }

        /// <summary>
        /// Gets or sets the lst ding e.
        /// </summary>
        public List<CostItem3> LstDingE
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.zhysList;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Same reference rule as above: only swapping in a different list object raises
                // the LstDingE notification, and edits made inside the list go unannounced.
                if (this.zhysList == value)
                {
                    return;
                }

                this.zhysList = value;
                this.OnPropertyChanged("LstDingE");
            }
        }

        /// <summary>
        /// Gets or sets the list zhys.
        /// </summary>
        public ObservableCollection<CostItem3> ListZhys
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.zhysCollection;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The collection is observable, so item adds and removes notify bindings on their
                // own. This setter only matters when the whole collection object is replaced.
                if (this.zhysCollection == value)
                {
                    return;
                }

                this.zhysCollection = value;
                this.OnPropertyChanged("ListZhys");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether bol_ bh drop down.
        /// </summary>
        public bool Bol_BhDropDown
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.dropDownOpen;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Returning early when the value is unchanged keeps bindings from receiving a
                // notification on every redundant assignment, for example setting false while
                // already false.
                if (this.dropDownOpen == value)
                {
                    return;
                }

                this.dropDownOpen = value;

                this.OnPropertyChanged("Bol_BhDropDown");
            }
        }


		/// <summary>
		/// Initializes a new instance of the <see cref="ucFenBuFxViewModel"/> class.
		/// </summary>
		/// <param name="_fbfxview">
		/// The _fbfxview.
		/// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public ucFenBuFxViewModel(ucFenBuFxView _fbfxview)
        {
           
            // The fields are set one by one before any event is wired, so every handler sees
            // initialized values even if the view raises an event during construction.
            this.isInitialized = false;
            this.BolXianShiPb = false;

            this.blankText = string.Empty;
            this.filterText = string.Empty;
            this.editWarningShown = false;

           

            this.StrHasShow = string.Empty;
            // The grid object is created once per view model, not on demand, so any code that uses
            // djzcGrid never finds it null.
            this.djzcGrid = new DjzcFlexGrid();

            this.m_HasFindPb = true;
            this.m_IsOldFlStyle = true;
            this.currentFileName = string.Empty;
            // Starts at -1, outside any valid zero-based index, so the first real tab index always
            // differs from it.
            this.lastTabIndex = -1;
            this.DistributionView = _fbfxview;
            // The view must be non-null here; every following line dereferences it, and a null
            // view throws before any handler is attached.
            this.DistributionView.Loaded += this.OnViewLoaded;

            // Two SelectionChanged handlers are attached, and delegates run in subscription order.
            // This lambda updates SelectedItem first, so OnSelectedItemChanged already sees the
            // new row. The "as" cast yields null when no row is selected or the row is not a
            // CostItem3.
            this.DistributionView.dg_zhys.SelectionChanged += (s, e) => this.SelectedItem = this.DistributionView.dg_zhys.SelectedItem as CostItem3;
            this.DistributionView.dg_zhys.SelectionChanged += this.OnSelectedItemChanged;
            this.DistributionView.dg_zhys.CellEditEnded += this.dg_zhys_CellEditEnded;

            // Edit lifecycle: BeginningEdit fires before a cell enters edit mode, CellEditEnding
            // fires before the new value is committed, and CellEditEnded fires after the value is
            // committed.
            this.DistributionView.dg_zhys.BeginningEdit += this.OnCellEditEnding;
            this.DistributionView.dg_zhys.CellEditEnding += this.ValidateCellEdit;
            // PreviewKeyDown tunnels, so OnGridKeyDown sees each key before the grid's own key
            // handling, including the Enter action set below.
            this.DistributionView.dg_zhys.PreviewKeyDown += this.OnGridKeyDown;
            this.DistributionView.dg_zhys.MouseRightButtonDown += this.OnGridRightMouseDown;
            this.DistributionView.dg_zhys.PreviewMouseRightButtonUp += this.OnGridPreviewRightButtonUp;
            this.DistributionView.dg_zhys.ResizedColumn += this.OnGridCellEdited;
            this.DistributionView.dg_zhys.DraggedColumn += this.OnGridLayoutChanged;
            // RowRange selection lets the user pick a contiguous block of whole rows rather than
            // single cells.
            this.DistributionView.dg_zhys.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            this.DistributionView.Unloaded += this.OnViewUnloaded;
            // The dock layout is saved when dockSite2 unloads, not when the whole view unloads,
            // because OnViewUnloaded does nothing.
            this.DistributionView.dockSite2.Unloaded += this.SaveDockLayout;
            this.DistributionView.OutCopy.Click += this.OpenWgcfuzhiWindow;
            this.DistributionView.btnQDCZ.Click += this.OpenQdczWindow;
            this.DistributionView.btnMenuQdcz.Click += this.OpenQdczWindow;
            // Each toolbar button and its matching menu item call the same method with the same
            // argument, so both entry points behave the same. The integer passed (1, 3 or 4)
            // selects which action RunMenuAction performs.
            this.DistributionView.AddOneDe.Click += (s, e) => this.RunMenuAction(1);
            this.DistributionView.MitemAddOneDe.Click += (s, e) => this.RunMenuAction(1);
            this.DistributionView.AddOneDeEmpty.Click += (s, e) => this.AddOneEmpty();
            this.DistributionView.MitemAddOneDeEmpty.Click += (s, e) => this.AddOneEmpty();
            this.DistributionView.AddOneRcj.Click += (s, e) => this.RunMenuAction(3);
            this.DistributionView.MitemAddOneRcj.Click += (s, e) => this.RunMenuAction(3);
            this.DistributionView.AddOneSb.Click += (s, e) => this.RunMenuAction(4);
            this.DistributionView.MitemAddOneSb.Click += (s, e) => this.RunMenuAction(4);
            this.DistributionView.CutTop.Click += (s, e) => this.CutYss();
            this.DistributionView.Cut.Click += (s, e) => this.CutYss();
            this.DistributionView.CopyTop.Click += (s, e) => this.CopyYss();
            this.DistributionView.Copy.Click += (s, e) => this.CopyYss();
            this.DistributionView.PasteTop.Click += (s, e) => this.PasteCopiedItems();
            this.DistributionView.Paste.Click += (s, e) => this.PasteCopiedItems();
            this.DistributionView.ChkZdhh.Click += (s, e) => this.ToggleAutoRowHeight();
            // Levels 1 to 5 and the values 10 and 11 pass straight through to SetFenBuLevel, again
            // once per menu item and once per button.
            this.DistributionView.menuShewei1.Click += (s, e) => this.SetFenBuLevel(1);
            this.DistributionView.ButShewei1.Click += (s, e) => this.SetFenBuLevel(1);
            this.DistributionView.menuShewei2.Click += (s, e) => this.SetFenBuLevel(2);
            this.DistributionView.ButShewei2.Click += (s, e) => this.SetFenBuLevel(2);
            this.DistributionView.menuShewei3.Click += (s, e) => this.SetFenBuLevel(3);
            this.DistributionView.ButShewei3.Click += (s, e) => this.SetFenBuLevel(3);
            this.DistributionView.menuShewei4.Click += (s, e) => this.SetFenBuLevel(4);
            this.DistributionView.ButShewei4.Click += (s, e) => this.SetFenBuLevel(4);
            this.DistributionView.menuShewei5.Click += (s, e) => this.SetFenBuLevel(5);
            this.DistributionView.ButShewei5.Click += (s, e) => this.SetFenBuLevel(5);
            this.DistributionView.menuAddLevel.Click += (s, e) => this.SetFenBuLevel(10);
            this.DistributionView.BtnAddLevel.Click += (s, e) => this.SetFenBuLevel(10);
            this.DistributionView.menuNoAddLevel.Click += (s, e) => this.SetFenBuLevel(11);
            this.DistributionView.BtnNoAddLevel.Click += (s, e) => this.SetFenBuLevel(11);
            this.DistributionView.Delete.Click += (s, e) => this.DeleteYss();
            this.DistributionView.DeleteEmpty.Click += (s, e) => this.DeleteEmpty();
            this.DistributionView.ZmGlQdGcl.Click += (s, e) => this.ShowBatchApplyDialog();
            this.DistributionView.HuiFuDel.Click += (s, e) => this.RestoreDeletedItems();
            this.DistributionView.SearchDe.Click += (s, e) => this.ViewStandard();
            this.DistributionView.ChangeFl.Click += (s, e) => this.EditRates();
            this.DistributionView.DeSearchQd.Click += (s, e) => this.ZiMuFanChaQingDan();
            this.DistributionView.ZmFcQd.Click += (s, e) => this.ZiMuFanChaQingDan();
            this.DistributionView.HszmHy.Click += (s, e) => this.DingEHuiFu();
            // The boolean chooses the scope: the "All" items pass true and the "Sel" items pass
            // false, for both locking and unlocking.
            this.DistributionView.LockAllQd.Click += (s, e) => this.QingDanSuoDing(true);
            this.DistributionView.LockSelQd.Click += (s, e) => this.QingDanSuoDing(false);
            this.DistributionView.UnLockAllQd.Click += (s, e) => this.QingDanJieSuo(true);
            this.DistributionView.UnLockSelQd.Click += (s, e) => this.QingDanJieSuo(false);
            this.DistributionView.SySpt.Click += (s, e) => this.ShowProductTreatmentDialog();
            // The sender is forwarded so the handler can tell which menu item was clicked.
            this.DistributionView.mnu_jisuanyqbw.Click += (s, e) => this.YssMenuClick(s);
            this.DistributionView.CkMbGjGlZm.Click += (s, e) => this.munMBGJDYZM_Click();
            this.DistributionView.DelSelJss.Click += (s, e) => this.ShanChuJSS();
            this.DistributionView.DqDeMcGl.Click += (s, e) => this.MnuDEMCGL_Click();
            this.DistributionView.PlThDeZm.Click += (s, e) => this.PiLiangTiHuanZM();
            this.DistributionView.SetRed.Click += (s, e) => this.SetZmColor(1);
            this.DistributionView.SetGreen.Click += (s, e) => this.SetZmColor(2);
            this.DistributionView.SetOther.Click += (s, e) => this.SetZmColor(0);
            this.DistributionView.ClearColor.Click += (s, e) => this.ClearZmColor();
            this.DistributionView.SumSelGcl.Click += (s, e) => this.SumGCL();
            // Only columns can be dragged, not rows; a completed column drag raises DraggedColumn,
            // which is handled above.
            this.DistributionView.dg_zhys.AllowDragging = AllowDragging.Columns;

            this.DistributionView.dg_zhys.CellFactory = new ZhysCellFactory("Raj", 1);
            this.gongChengViewModel = (ucGongChengViewModel)this.DistributionView.gongchengView.DataContext;

            // The lists start empty rather than null, so bindings and loops over them work before
            // any data is loaded.
            this.LstDingE = new List<CostItem3>();
            this.DwgjList = new List<DwgjRecord>();

			this.ListQfid = new List<string>();
            this.ListDemc = new ObservableCollection<string>();

            // IsMatchingWorkType filters the global work-type records and only their Mc names are
            // kept. ToList takes a snapshot, so later changes to the global list do not appear
            // here.
            this.ListGzlx = GlobalZaoJia.gSet.DeData.LstGzlx.Where(this.IsMatchingWorkType).Select(s => s.Mc).ToList();

            // The empty first entry gives the drop-down a blank choice.
            this.ListBz = new List<string> { string.Empty, @"未知", @"外业新增", @"内业新增", @"直改细化", @"图纸细化", @"设计变更", @"方案替换", @"甲方指定", @"施工方案", @"甲方捆绑", @"工程遗漏", @"定额遗漏", @"污水选" };

            // The empty string comes last in this list, so a blank choice is still offered at the
            // bottom.
            this.ListXmlb = new List<string> { @"建安费", @"拆除工程", @"措施项目", @"专有估价", @"赔补", @"签证", @"其它", @"分布分项", string.Empty };

            // Unit names come from the user-defined list as a snapshot taken at construction time.
            this.ListDw = GlobalZaoJia.gSet.UserDef.lstCydw.Select(w => w.Dw1).ToList();

            this.listJsgs = new List<string> { @"系数", @"工程量", @"金额" }; //计算公式,下拉内容
            this.IsNeedCallEdit = false;
            // Pressing Enter starts editing the current cell instead of moving to another row.
            this.DistributionView.dg_zhys.KeyActionEnter = KeyAction.Edit;
            // This must run after gongChengViewModel is assigned, because it reads Dwgc_property
            // from it. Moving it earlier would throw a NullReferenceException.
            this.ZhysFunctionService = new ZhysFunctions(this.gongChengViewModel.Dwgc_property);
        }

        /// <summary>
        /// Opens the qdcz window.
        /// </summary>
        /// <param name="sender">
        /// </param>
        /// <param name="e">
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenQdczWindow(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // Show is non-modal, so the user can keep working in the grid. Setting Owner keeps the
            // window above the main window and lets it minimize with it.
            var frmQdcz = new frmQDCZView(this.DistributionView, this.gongChengViewModel);
            frmQdcz.Owner = this.gongChengViewModel.main;
            frmQdcz.Show();
        }

        /// <summary>
        /// The btn jsgs click.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BtnJsgsClick()
        {
            // ShowDialog is modal: this method blocks until the window closes.
            var frm = new frmQfblb(this.DistributionView, this.gongChengViewModel);
            frm.Owner = this.gongChengViewModel.main;
            frm.ShowDialog();
        }

        /// <summary>
        /// Opens the wgcfuzhi window.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenWgcfuzhiWindow(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // m_HasSelXm is a static field on the dialog class, so a chosen source persists across
            // openings, and the user is only asked for one while it is null.
            if (frmWgcfuzhiView.m_HasSelXm == null)
            {
                // The previous dwgc selection is cleared whenever a new source is chosen, so it
                // cannot belong to an older source.
                frmWgcfuzhiView.m_HasSelDwgc = null;
                // The open project is used when it is an Xm project with more than three entries
                // in gGcList. For example, four entries reuse it; three entries fall through to
                // the file prompt.
                if (this.gongChengViewModel.xmProject_Data.IsXm && this.gongChengViewModel.xmProject_Data.gGcList.Count > 3)
                {
                    frmWgcfuzhiView.m_HasSelXm = this.gongChengViewModel.xmProject_Data;
                }
                else
                {
                    var openFileDialog = new Microsoft.Win32.OpenFileDialog();
                    openFileDialog.FileName = string.Empty;

                    // A single filter entry lists both the Gc and the Xm file extensions from
                    // global settings, so either kind of file can be picked.
                    openFileDialog.Filter = @"Beldedor文件(*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*."+ GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                    openFileDialog.FilterIndex = 2;
                    openFileDialog.RestoreDirectory = true;
                    openFileDialog.Multiselect = false; //不能多选 
                    // The dialog's return value is ignored. Because FileName was set to empty
                    // before showing it, an empty name after it closes means the user cancelled.
                    openFileDialog.ShowDialog();
                    if (openFileDialog.FileName == string.Empty)
                    {
                        // On cancel, m_HasSelXm stays null and no window opens, so the next click
                        // prompts again.
                        return;
                    }

                    // Only the path is recorded on the new project object; the file itself is not
                    // read here.
                    var getdwgc = new XmProject_Data(true);
                    getdwgc.m_path = openFileDialog.FileName;
                    frmWgcfuzhiView.m_HasSelXm = getdwgc;
                }
            }

            // The window is built after the source is settled, so it always finds m_HasSelXm set
            // when it starts.
            var frmQd = new frmWgcfuzhiView(this);
            frmQd.Owner = this.gongChengViewModel.main;
            frmQd.Show();
        }

        /// <summary>
        /// Saves the dock layout.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveDockLayout(object sender, System.Windows.RoutedEventArgs e)
        {
			// 保存一下布局
            App.layoutSerializer.SaveToFile(DirHelper.GongYongDir + ("wb2.BeldeDor"), this.DistributionView.dockSite2);
        }

        /// <summary>
        /// Handles the view unloaded event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnViewUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Handles the view loaded event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnViewLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The mode is read from the first entry of gGcList, so an empty list throws here.
            var dwjlType = this.DistributionView.gongchengView.vm.xmProject_Data.gGcList[0].GetValue("Qdxmmode", "txt");
            // Only "XL" hides the three columns; any other value leaves their visibility
            // unchanged. Nothing here shows them again, and Loaded can fire more than once.
            if (dwjlType == @"XL")
            {
                this.DistributionView.dg_zhys.Columns["DwJl"].Visible = false;
                this.DistributionView.dg_zhys.Columns["JsGzl"].Visible = false;
                this.DistributionView.dg_zhys.Columns["XmLb"].Visible = false;
            }
		}

        /// <summary>
        /// Handles the grid preview right button up event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnGridPreviewRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The handler is attached to the grid itself, so sender is normally the grid; the null
            // check guards any other sender.
            var grid = sender as C1FlexGrid;
            if (grid != null)
            {
                // FromVisual returns the window source hosting the context menu, or null when the
                // menu has no presentation source, for example when it has never been shown.
                var source = System.Windows.PresentationSource.FromVisual(grid.ContextMenu) as System.Windows.Interop.HwndSource;
                if (source != null)
                {
                    // SendMessage is synchronous: the message reaches the menu's window handle
                    // before this handler returns, with both message parameters zero.
                    DllAPIHelp.SendMessage(source.Handle, 0x0010, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }
    }
}
