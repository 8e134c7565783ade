/*
 * Connects the auxiliary panel's sub-views (quantity sheet, resource grid, templates, features,
 * notes, mix ratios) to this view model. The constructor sets each grid's selection mode and cell
 * factory, subscribes named handlers and lambdas to grid events, buttons and menu items, and looks
 * up the two sibling view models through the DataContext of other views. It also creates the empty
 * collections the panels bind to and reads fonts and options from the global settings. The
 * handlers shown here give shortcut keys to the dg_djzc grid and turn an expression typed into its
 * "dj" column into a number before the edit ends.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using BeldeDor.WPF.ZaoJia.Views.GcJss;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using System.Text.RegularExpressions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFuZhuViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// The view passed to the constructor, kept so that every handler can reach the sub-views
        /// and grids through it.
        /// </summary>
        public ucFuZhuView AuxiliaryView;
        /// <summary>
        /// Taken from the DataContext of AuxiliaryView.gongchengView during construction, so that
        /// view's DataContext has to be set before this view model is created.
        /// </summary>
        public ucGongChengViewModel ConstructionViewModel;
        /// <summary>
        /// Stays null if looking it up in the constructor fails, so code that uses it or its alias
        /// fbfxvm has to allow for null.
        /// </summary>
        public ucFenBuFxViewModel DistributionViewModel;
        public bool BolXianShi;
        // The names the quantity and door-window dialogs use for the same view, view model and current line.
        public ucFuZhuView ucfuzhuview => AuxiliaryView;
        public ucFenBuFxViewModel fbfxvm => DistributionViewModel;
        /// <summary>
        /// Reads and writes SelectedItem, so SelDjzc and SelectedItem always refer to the same
        /// line.
        /// </summary>
        public CostItem SelDjzc { get => SelectedItem; set => SelectedItem = value; }

        private ObservableCollection<DeBzItem> bzItems;
        private ObservableCollection<ZaoJia_De_RcjTree> pbflTreeItems;
        private ObservableCollection<DeRcjDetail> lPbItems;
        private ObservableCollection<DeRcjDetail> allPbItems;
        private ObservableCollection<ZaoJia_Qd_Qdzy> qdzyList;
        private ObservableCollection<DwgjQdzy> allDwgjItems;
        private ObservableCollection<DwgjQdzy> dwgjItems;
        private RangeObservableCollection<CostItem> dezcItems;
        private ObservableCollection<CostItem> dezcList;
        private CostItem3 selQdZhys;
        private CostItem dezcItem;
        private string lastValue;
        public String StrValueChange;
        /// <summary>
        /// While true, the resource grid's shortcut keys do nothing and the key is passed on to the
        /// grid; the constructor starts it as false.
        /// </summary>
        public Boolean IsNeedCallEdit;
        private UserDef_FontStyle defaultFont;
        private ObservableCollection<string> clmcList;
        private ObservableCollection<string> clmcNames;
        private CostItem dezcCurrent;
        private ObservableCollection<string> cldwItems;
        private List<DicRcjLbMx> rcjLbMxItems;
        private ListItemEntry qdtzItem;
        private WorkContentEntry gznrItem;
        private ObservableCollection<CostItem3> zhysList;
        private ProjectQuantityItem gcljssItem;
        private ObservableCollection<ListItemEntry> qdtzList;
        private ObservableCollection<WorkContentEntry> gznrList;
        private UserDef_FontStyle alternateFont;

        /// <summary>
        /// Event subscriptions are made once, here, and refer to the grids that exist on the view
        /// at this moment; a grid replaced later would not be wired.
        /// </summary>
        public ucFuZhuViewModel(ucFuZhuView _ucfuzhuview)
        {
            BolXianShi = false;
            IsNeedCallEdit = false;
            AuxiliaryView = _ucfuzhuview;
            AuxiliaryView.BeizhuView.dg_Bzxz.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            AuxiliaryView.PeihebiView.dg_PB.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            AuxiliaryView.PeihebiView.dg_pbfl.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            AuxiliaryView.XiangmuZyView.dg_qdgznrfl.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            AuxiliaryView.XiangmuZyView.dg_dyde.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            AuxiliaryView.QingdanTzView.dg_qdtz.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            AuxiliaryView.QingdanTzView.dg_gznr.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            AuxiliaryView.MobanGjView.dg_gj.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            AuxiliaryView.MobanGjView.dg_mb.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            // The quantity sheet selects whole rows (RowRange), while the other grids select cell
            // ranges, so its commands act on row ranges.
            AuxiliaryView.GongchengliangView.dg_Jss.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            AuxiliaryView.GongliaojiView.dg_djzc.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            AuxiliaryView.JjcxView.dg_djzc.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            // With MoveAcross, Enter moves to the next cell in the same row instead of the row
            // below, which suits entering a row field by field.
            AuxiliaryView.GongchengliangView.dg_Jss.KeyActionEnter = KeyAction.MoveAcross;
            AuxiliaryView.GongchengliangView.dg_Jss.CellFactory = new GcJssCellFactory();
            AuxiliaryView.GongliaojiView.dg_djzc.KeyActionEnter = KeyAction.MoveAcross;
            AuxiliaryView.GongliaojiView.dg_djzc.CellFactory = new DjzcCellFactory();
            AuxiliaryView.JjcxView.dg_djzc.CellFactory = new ShowNumCellFactory();
            AuxiliaryView.PeihebiView.dg_PB.CellFactory = new ShowNumCellFactory();
            AuxiliaryView.BeizhuView.dg_Bzxz.CellFactory = new ShowNumCellFactory();
            AuxiliaryView.XiangmuZyView.dg_dyde.CellFactory = new ShowNumCellFactory();
            AuxiliaryView.QingdanTzView.dg_qdtz.CellFactory = new ShowNumCellFactory();
            AuxiliaryView.QingdanTzView.dg_gznr.CellFactory = new ShowNumCellFactory();
            AuxiliaryView.MobanGjView.dg_gj.CellFactory = new ShowNumCellFactory();
            AuxiliaryView.MobanGjView.dg_mb.CellFactory = new ShowNumCellFactory();
            // The mix-ratio tree grid shows no row or column headers.
            AuxiliaryView.PeihebiView.dg_pbfl.HeadersVisibility = HeadersVisibility.None;
            AuxiliaryView.tabFZ.SelectionChanged += new SelectionChangedEventHandler(OnTabSelectionChanged);
            AuxiliaryView.PeihebiView.dg_pbfl.SelectionChanged += new EventHandler<CellRangeEventArgs>(OnPbRowSelectionChanged);
            AuxiliaryView.XiangmuZyView.dg_qdgznrfl.SelectionChanged += new EventHandler<CellRangeEventArgs>(OnGznrSelectionChanged);
            AuxiliaryView.GongliaojiView.dg_djzc.CellEditEnded += new EventHandler<CellEditEventArgs>(DjzcCellEditEnded);
            AuxiliaryView.GongliaojiView.dg_djzc.CellEditEnding += new EventHandler<CellEditEventArgs>(OnDjzcCellEditEnding);
            AuxiliaryView.GongliaojiView.dg_djzc.BeginningEdit += new EventHandler<CellEditEventArgs>(DjzcBeginningEdit);
            AuxiliaryView.XiangmuZyView.dg_dyde.DoubleClick += new MouseButtonEventHandler(OnDeGridMouseDown);
            AuxiliaryView.QingdanTzView.dg_qdtz.BeginningEdit += dg_qdtz_BeginningEdit;
            AuxiliaryView.QingdanTzView.dg_qdtz.CellEditEnded += dg_qdtz_CellEditEnded;
            AuxiliaryView.QingdanTzView.dg_qdtz.SelectionChanged += dg_qdtz_SelectionChanged;
            AuxiliaryView.QingdanTzView.dg_qdtz.PreviewKeyDown += new KeyEventHandler(OnGridKeyDown);
            AuxiliaryView.QingdanTzView.dg_gznr.BeginningEdit += dg_gznr_BeginningEdit;
            AuxiliaryView.QingdanTzView.dg_gznr.CellEditEnded += dg_gznr_CellEditEnded;
            AuxiliaryView.QingdanTzView.dg_qdtz.KeyActionEnter = KeyAction.MoveAcross;
            AuxiliaryView.GongchengliangView.btnxz2.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.btnxz2_Click);
            AuxiliaryView.GongchengliangView.btnxzbt.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.btnxzbt_Click);
            AuxiliaryView.GongchengliangView.btncr2.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.btncr2_Click);
            AuxiliaryView.GongchengliangView.btncrbt.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.btncrbt_Click);
            AuxiliaryView.GongchengliangView.btnsc2.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.btnsc2_Click);
            AuxiliaryView.GongchengliangView.btncut.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.btncut_Click);
            AuxiliaryView.GongchengliangView.btncopy.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.btncopy_Click);
            AuxiliaryView.GongchengliangView.btnpaste.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.btnpaste_Click);
            AuxiliaryView.GongchengliangView.moveup.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.moveup_Click);
            AuxiliaryView.GongchengliangView.movedown.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.movedown_Click);
            AuxiliaryView.GongchengliangView.btnsum.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.btnsum_Click);
            AuxiliaryView.GongliaojiView.dg_djzc.PreviewKeyDown += new KeyEventHandler(OnDjzcPreviewKeyDown);
            AuxiliaryView.GongchengliangView.btnLock.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.btnLock_Click);
            AuxiliaryView.GongchengliangView.dg_Jss.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(OnJssGridMouseDown);
            AuxiliaryView.GongchengliangView.dg_Jss.BeginningEdit += new EventHandler<CellEditEventArgs>(dg_Jss_BeginningEdit);
            AuxiliaryView.GongchengliangView.dg_Jss.CellEditEnded += new EventHandler<CellEditEventArgs>(dg_Jss_CellEditEnded);
            AuxiliaryView.GongchengliangView.dg_Jss.PreviewKeyDown += dg_Jss_PreviewKeyDown;
            // The handler runs on every selection change; "as" gives null when the selected row is
            // not a ProjectQuantityItem, so SelectedCostItem can become null.
            AuxiliaryView.GongchengliangView.dg_Jss.SelectionChanged += (s, e) => SelectedCostItem = AuxiliaryView.GongchengliangView.dg_Jss.SelectedItem as ProjectQuantityItem;
            // Delegates run in the order they were added, so Grid_SelectionChanged already sees
            // the SelectedCostItem set by the lambda above.
            AuxiliaryView.GongchengliangView.dg_Jss.SelectionChanged += new EventHandler<CellRangeEventArgs>(Grid_SelectionChanged);
            AuxiliaryView.GongchengliangView.tsbpaste.Click += new System.EventHandler<ExecuteRoutedEventArgs>(tsbPaste_Click);
            AuxiliaryView.GongchengliangView.btnmcb.Click += new System.EventHandler<ExecuteRoutedEventArgs>(this.btnmcb_Click);
            // These context-menu items reuse the toolbar handlers and pass null for both sender
            // and arguments, so those handlers have to work without them.
            AuxiliaryView.GongchengliangView.Add.Click += (s, e) => this.btnxz2_Click(null, null);
            AuxiliaryView.GongchengliangView.Insert.Click += (s, e) => this.btncr2_Click(null, null);
            AuxiliaryView.GongchengliangView.Delete.Click += (s, e) => this.btnsc2_Click(null, null);
            AuxiliaryView.GongchengliangView.Cut.Click += (s, e) => this.btncut_Click(null, null);
            AuxiliaryView.GongchengliangView.Copy.Click += (s, e) => this.CopyItemsToClipboard();
            AuxiliaryView.GongchengliangView.Paste.Click += (s, e) => this.MenuPaste_GCL();
            AuxiliaryView.GongchengliangView.MoveUp.Click += (s, e) => this.MoveUp_Jss();
            AuxiliaryView.GongchengliangView.MoveDown.Click += (s, e) => this.MoveDown_Jss();
            AuxiliaryView.GongchengliangView.AddBT.Click += (s, e) => this.btnxzbt_Click(null, null);
            AuxiliaryView.GongchengliangView.InsertBT.Click += (s, e) => this.btncrbt_Click(null, null);
            AuxiliaryView.GongchengliangView.Collapse.Click += (s, e) => this.CollapseAll();
            AuxiliaryView.GongchengliangView.Expand.Click += (s, e) => this.ExpandAll();
            AuxiliaryView.GongchengliangView.InsertXj.Click += (s, e) => this.ChaRuXiaoJiGCL();
            AuxiliaryView.GongchengliangView.RepeatCal.Click += (s, e) => this.RepeatCalJss(true);
            // The colour items follow the order of JssMenuClick: presets 1 to 3, then the picker (0).
            AuxiliaryView.GongchengliangView.SetRed.Click += (s, e) => this.SetZmColor(1);
            AuxiliaryView.GongchengliangView.SetYellow.Click += (s, e) => this.SetZmColor(2);
            AuxiliaryView.GongchengliangView.SetGreen.Click += (s, e) => this.SetZmColor(3);
            AuxiliaryView.GongchengliangView.SetOther.Click += (s, e) => this.SetZmColor(0);
            AuxiliaryView.GongchengliangView.ClearColor.Click += (s, e) => this.ClearZmColor();
            AuxiliaryView.GongchengliangView.btnBracket.Click += (s, e) => this.InsertKuoHao("KH");
            // 注释: the comment brackets that F7 inserts on the large sheet.
            AuxiliaryView.GongchengliangView.btnCalcTotal.Click += (s, e) => this.InsertKuoHao("KHY");
            // Every item in the conversion popup is hooked up here, so adding an item to the popup
            // needs no new code. The popup content has to be an ItemsControl and each item a
            // ControlBase, or the casts throw while the view model is being built.
            foreach (ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase item in ((ItemsControl)AuxiliaryView.GongchengliangView.btnConversion.PopupContent).Items)
            {
                // The clicked item's Tag string is passed to InsertGongShi, so the Tag chooses
                // what is inserted; a Tag that is not a string makes the cast throw when the item
                // is clicked.
                item.Click += (s, e) => this.InsertGongShi((string)((FrameworkElement)s).Tag);
            }
            // 量体放大: opens the enlarged quantity window.
            AuxiliaryView.GongchengliangView.btnDebugToggle.Click += (s, e) => this.btnfdbg_Click();
            AuxiliaryView.GongchengliangView.ChkXtsl.Click += (s, e) => this.chkXtsl_Click();
            // The coefficient-adjust, insert, delete and recalculation buttons below call the same
            // methods as the F-key shortcuts in OnDjzcPreviewKeyDown.
            AuxiliaryView.GongliaojiView.btnxstz.Click += (s, e) => this.ApplyCoefficientAdjust();
            AuxiliaryView.GongliaojiView.btninsert.Click += (s, e) => this.btndjzcinsert_Click();
            AuxiliaryView.GongliaojiView.btninsertsb.Click += (s, e) => this.btndjzcinsertsb_Click(1);
            // btndelete and btnDelete both call btndjzcdelete_Click, which F12 and Delete also
            // call.
            AuxiliaryView.GongliaojiView.btndelete.Click += (s, e) => this.btndjzcdelete_Click();
            AuxiliaryView.GongliaojiView.btngljhs.Click += (s, e) => this.mun_FBHSClick();
            AuxiliaryView.GongliaojiView.btnxjzmhs.Click += (s, e) => this.XiaJZMHS();
            AuxiliaryView.GongliaojiView.btnDelete.Click += (s, e) => this.btndjzcdelete_Click();
            AuxiliaryView.GongliaojiView.btnCopy.Click += (s, e) => this.CopyGLJ();
            AuxiliaryView.GongliaojiView.btnPaste.Click += (s, e) => this.PaistGLJ();
            AuxiliaryView.GongliaojiView.btnXzzgjcl.Click += (s, e) => this.XuanZeZgjcl(1);
            AuxiliaryView.GongliaojiView.btnXzcbrcl.Click += (s, e) => this.XuanZeZgjcl(2);
            AuxiliaryView.GongliaojiView.btnChangeCF.Click += (s, e) => this.btnChangeChaifen();
            AuxiliaryView.GongliaojiView.btncldh.Click += (s, e) => this.CaiLiaoMCTH();
            AuxiliaryView.GongliaojiView.btnClmcgl.Click += (s, e) => this.CaiLiaoMCGL();
            // All four radio buttons share one handler that gets no argument, so FilterRowsByType
            // must work out from the view which filter is selected.
            AuxiliaryView.GongliaojiView.radall.Click += (s, e) => this.FilterRowsByType();
            AuxiliaryView.GongliaojiView.radrg.Click += (s, e) => this.FilterRowsByType();
            AuxiliaryView.GongliaojiView.radcl.Click += (s, e) => this.FilterRowsByType();
            AuxiliaryView.GongliaojiView.radjx.Click += (s, e) => this.FilterRowsByType();
            // Both options call ChkQdqd, which therefore has to read which option is checked.
            AuxiliaryView.MobanGjView.OptCurrentQD.Click += (s, e) => this.ChkQdqd();
            AuxiliaryView.MobanGjView.OptCSXM.Click += (s, e) => this.ChkQdqd();
            AuxiliaryView.MobanGjView.OptMBAll.Click += (s, e) => this.MBShowAll();
            AuxiliaryView.MobanGjView.OptMBMM.Click += (s, e) => this.MBShowMM();
            AuxiliaryView.MobanGjView.OptMBGM.Click += (s, e) => this.MBShowGM();
            AuxiliaryView.MobanGjView.menuDeleteZdyMb.Click += (s, e) => this.DeleteZdyMb();
            // The feature panel's buttons are dispatched by their names.
            AuxiliaryView.QingdanTzView.qdtzfuzhai.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            // AuxiliaryView.intLx is read inside the lambda, so each click uses the value it has
            // at that moment, not the value it had when the handler was added.
            AuxiliaryView.QingdanTzView.qdtzadd.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.qdtzinsert.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.qdtzdelete.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.quziup.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.qdxmdown.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.qdxmfuzhi.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.quzimu.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.jineiback.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.qdtzgoutong.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.hebingnr.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.gznradd.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.gznrinsert.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.gznrdelete.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            AuxiliaryView.QingdanTzView.gznrfuzhi.Click += (s, e) => this.QdtzMenuClick(s, AuxiliaryView.intLx);
            // Double-clicking a row in the notes grid or the mix-ratio grid runs that grid's own
            // handler.
            AuxiliaryView.BeizhuView.dg_Bzxz.DoubleClick += new MouseButtonEventHandler(BeizhuDoubleClick);
            AuxiliaryView.PeihebiView.dg_PB.DoubleClick += new MouseButtonEventHandler(PeihebiDoubleClick);
            AuxiliaryView.GongliaojiView.dg_djzc.SelectionChanged += new EventHandler<CellRangeEventArgs>(OnSelectionChanged);
            AuxiliaryView.GongliaojiView.dg_djzc.MouseRightButtonDown += new MouseButtonEventHandler(OnGridMouseRightButtonUp);
            AuxiliaryView.MobanGjView.dg_gj.DoubleClick += new MouseButtonEventHandler(OnViewMouseDown);
            AuxiliaryView.MobanGjView.dg_mb.DoubleClick += new MouseButtonEventHandler(OnGridMouseDownIgnored);
            AuxiliaryView.MobanGjView.TabMbGj.SelectionChanged += new SelectionChangedEventHandler(TxtCsqd_SelectionChanged);
            // Both text boxes share one handler, so editing either the feature text or the
            // work-content text triggers the same row resize.
            AuxiliaryView.QingdanTzView.TextQDTZ.TextChanged += AutoSizeZhysRow;
            AuxiliaryView.QingdanTzView.TextGZNR.TextChanged += AutoSizeZhysRow;

            // A direct cast that throws if the DataContext is some other type, which stops
            // construction.
            ConstructionViewModel = (ucGongChengViewModel)AuxiliaryView.gongchengView.DataContext;
            try
            {
                // Any failure here, such as a null ConstructionViewModel, a missing view or a
                // DataContext of another type, is caught and ignored, and DistributionViewModel
                // stays null.
                DistributionViewModel = (ucFenBuFxViewModel)ConstructionViewModel.DivisionAnalysisView.DataContext;
            }
            catch (Exception ex)
            {
            }

            // The two fonts are copied from the global user settings once, during construction.
            YssFont = GlobalZaoJia.gSet.UserDef.Fonts.YssFont;
            JssFont = GlobalZaoJia.gSet.UserDef.Fonts.JssFont;


            // The bound collections start empty, not null, so the grids bound to them show no rows
            // until they are filled.
            GetBz = new ObservableCollection<DeBzItem>();
            GetLPb = new ObservableCollection<DeRcjDetail>();
            GetXmzyGznr = new ObservableCollection<ZaoJia_Qd_Qdzy>();
            GetAllDwgj = new ObservableCollection<DwgjQdzy>();
            GetDwgj = new ObservableCollection<DwgjQdzy>();
            GetDezc = new RangeObservableCollection<CostItem>();


            GetJjcx = new ObservableCollection<CostItem>();
            GetPbfl = new ObservableCollection<ZaoJia_De_RcjTree>();
            GetAllPb = new ObservableCollection<DeRcjDetail>();

            ListClmc = new ObservableCollection<string>();
            ListCldw = new ObservableCollection<string>();
            ListXmtzms = new ObservableCollection<string>();

            ListCsqd = new ObservableCollection<CostItem3>();


            // Only valid entries are kept, ordered by ShowIndex. ToList makes a separate list, so
            // items added to RcjMxList later do not show up here.
            ListRcjLbMx = GlobalZaoJia.gSet.DeData.RcjMxList.Where(a => a.BolValid).OrderBy(b => b.ShowIndex).ToList();
            ListQdtz = new ObservableCollection<ListItemEntry>();
            ListGznr = new ObservableCollection<WorkContentEntry>();


            try
            {
                // The checkbox takes its state from the IsShowJssxtsl setting. If reading the
                // setting throws, the exception is swallowed and the checkbox keeps whatever state
                // the view gave it.
                if (GlobalZaoJia.gSet.UserDef.Basic.IsShowJssxtsl)
                {
                    _ucfuzhuview.GongchengliangView.ChkXtsl.IsChecked = true;
                }
                else
                {
                    _ucfuzhuview.GongchengliangView.ChkXtsl.IsChecked = false;
                }
            }
            catch
            {
            }
        }

        #region clogic
        /// <summary>
        /// isedit is a public field declared on the same line as the handler. The handler maps keys
        /// on the resource grid to commands. Ctrl+W, Ctrl+C and Ctrl+V run the name, copy and paste
        /// commands. F4 to F8, F12 and Delete run insert, insert with a mode, the F7 command, lock
        /// and delete. Each command key is marked handled so the grid does not also act on it.
        /// </summary>
        public Boolean isedit; void OnDjzcPreviewKeyDown(object a, KeyEventArgs b)
        {
            var dgdjzc = a as C1FlexGrid;

            // Either Ctrl key counts, and it is checked on the keyboard device instead of through
            // Modifiers.
            if (b.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || b.KeyboardDevice.IsKeyDown(Key.RightCtrl))
            {
                switch (b.Key)
                {
                    case Key.W:
                        // Returning here leaves Handled false, so while a cell edit needs the key
                        // the grid receives Ctrl+W as usual.
                        if (IsNeedCallEdit)
                            return;
                        mun_QdName_Click();
                        b.Handled = true;
                        break;
                    case Key.C:
                        if (IsNeedCallEdit)
                            return;
                        CopyGLJ();
                        b.Handled = true;
                        break;
                    case Key.V:
                        if (IsNeedCallEdit)
                            return;
                        PaistGLJ();
                        b.Handled = true;
                        break;
                }
            }
            // This switch does not look at modifiers, so Ctrl together with an F key or Delete
            // also reaches it after the first switch.
            switch (b.Key)
            {
                case Key.F4:
                    if (!IsNeedCallEdit)
                    {
                        btndjzcinsert_Click();
                        b.Handled = true;
                    }
                    break;
                case Key.F5:
                    if (!IsNeedCallEdit)
                    {
                        // F5 and F6 call the same method with mode 1 and 2; the btninsertsb button
                        // uses mode 1, the same as F5.
                        btndjzcinsertsb_Click(1);
                        b.Handled = true;
                    }
                    break;
                case Key.F6:
                    if (!IsNeedCallEdit)
                    {
                        btndjzcinsertsb_Click(2);
                        b.Handled = true;
                    }
                    break;
                case Key.F7:
                    if (!IsNeedCallEdit)
                    {
                        mun_FBHSClick();
                        b.Handled = true;
                    }
                    break;
                case Key.F8:
                    if (!IsNeedCallEdit)
                    {
                        mun_LockRcjClick();
                        b.Handled = true;
                    }
                    break;
                // F12 and Delete both run the delete command.
                case Key.F12:
                case Key.Delete:
                    if (!IsNeedCallEdit)
                    {
                        btndjzcdelete_Click();
                        b.Handled = true;
                    }
                    break;
                // Enter is never marked handled, so the grid's MoveAcross navigation on Enter
                // still takes place.
                case Key.Return:
                    if (dgdjzc.Rows.Count != 0)
                    {
                        if (dgdjzc.Selection.Row == -1)
                        { return; }
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs before an edit in the resource grid is committed. For the "dj" column it swaps the
        /// typed text for the result of evaluating it as an expression. Row 0 and any row or column
        /// index outside the grid are skipped.
        /// </summary>
        void OnDjzcCellEditEnding(object a, CellEditEventArgs b)
        {
            var flex = a as C1FlexGrid;
            if (b.Row >= flex.Rows.Count || b.Row <= 0)
                return;

            if (b.Column >= flex.Columns.Count || b.Column < 0)
                return;

            var rcj = flex.Rows[b.Row].DataItem as CostItem;

            // The column is recognised by the name of its bound property, so renaming that
            // property changes which case runs.
            var col = flex.Columns[b.Column].BoundPropertyName;

            switch (col)
            {
                case "dj":
                    // Evaluation only happens when the active editor is a Border holding a
                    // TextBox; any other editor leaves the text as typed.
                    if (flex.ActiveEditor is Border bol)
                    {
                        if (bol.Child is TextBox txt)
                        {
                            // Plain numbers such as "0", "15", "2.50", "-3" and "-3.5" match and
                            // are kept unchanged; text like "2*3" does not match and is evaluated.
                            var r = new Regex("^(0|[1-9]\\d*|-[1-9])(\\.\\d+)?$");
                            if (r.IsMatch(txt.Text))
                                return;
                            var strExpre = txt.Text;
                            // Full-width characters are swapped for ASCII ones so the evaluator
                            // can read them: "【" becomes "[", "）" becomes ")" and "。" becomes ".";
                            // for example "2。5*4" becomes "2.5*4".
                            strExpre = strExpre.Replace("【", "[");
                            strExpre = strExpre.Replace("）", ")");
                            strExpre = strExpre.Replace("。", ".");
                            Common.CalExpression.Calcengine ce = new Common.CalExpression.Calcengine();
                            // The evaluator returns a decimal, so "2.5*4" gives 10.0.
                            decimal result = ce.Evaluate(strExpre);
                            // Writing the result back into the editor before the edit ends means
                            // the cell commits the number, not the expression; the decimal is
                            // formatted with the current culture.
                            txt.Text = result.ToString();
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
