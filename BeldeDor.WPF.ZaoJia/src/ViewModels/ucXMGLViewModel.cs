/*
 * Builds the view model behind a project's item-management view. The constructor takes the view,
 * attaches its own handlers to the view's grids, tab control and left tree, and gives the grids
 * their default selection modes and cell factories. It then builds a fixed
 * labour/material/machinery category tree, creates the empty summary lists and wires up the
 * commands. The fields hold the state that these handlers share. SetApplyEnabled keeps the apply
 * button and its hint text in step with one flag. The material grid's edit-ending handler turns an
 * arithmetic expression typed into certain columns into a number before the edit finishes.
 */
using ActiproSoftware.Windows.Input;
using C1.WPF;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows;
using Border = System.Windows.Controls.Border;
using TextBox = System.Windows.Controls.TextBox;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 工程里边的项目，除了奥运项目，都是使用这个
    /// </summary>
    public partial class ucXMGLViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// 引用
        /// </summary>
        private Views.ucXMGLView projectView;

        private bool isBusy;

        private ObservableCollection<C1.WPF.C1TabItem> tabItems;

        private ObservableCollection<ZaoJia_Property> properties;

        private Stopwatch stopwatch = new Stopwatch();

        private string pendingText;

        //工程属性
        private GcxxData dbData;

        private ActiproSoftware.Windows.Controls.PropertyGrid.PropertyGrid propertyGrid = null;

        private string currentText = String.Empty;

        private ZaoJia_Property lastSelectedProperty;

        private ZaoJia_Property currentProperty;

        private ObservableCollection<gHsz> hszItems;

        private gHsz selectedHsz;

        private List<ZaoJia_Property> propertyList;

        private bool alertShown = false;

        private bool isExpanded = false;

        private bool isApplying = false;

        // The stores behind the command properties and the material tree of ucXMGLViewModel.CommandsAndTreeSelection.cs and
        // ucXMGLViewModel.ListsAndProjectLoading.cs.
        private System.Windows.Input.ICommand applyCommand;
        private System.Windows.Input.ICommand cmdGetQtgc;
        private System.Windows.Input.ICommand cmdQjgwj;
        private System.Windows.Input.ICommand cmdSeeDe;
        private System.Windows.Input.ICommand cmdXfjg;
        private System.Windows.Input.ICommand cmdQuRgzdj;
        private ObservableCollection<RcjLeibie> _rcjTree;

        private bool isDirty = false;

        /// <summary>
        /// Backing flag for the apply button state: GetApplyEnabled returns it, and SetApplyEnabled
        /// changes it and mirrors it onto the view.
        /// </summary>
        private bool isApplyEnabled;

        public ObservableCollection<Views.ProjectViews.GcItem> _ListXmDeRcj;

        private ObservableCollection<Views.Dropdowns.ZaoJia_PropertyXz> listXmtreeNew;

        private ZaoJia_Property selectedTreeProperty;

        private Decimal calcResult = 0m;

        private string cellEditText;

        private ObservableCollection<ZaoJia_Property> xmTreeItems;

        private ObservableCollection<Views.Xmxx.UnitInfo> dwxxItems;

        private RcjLeibie rcjTreeSel;

        private System.Windows.Visibility rgPanelVisibility;
        private System.Windows.Visibility clPanelVisibility;
        private System.Windows.Visibility jxPanelVisibility;
        private System.Windows.Visibility jxClPanelVisibility;
        private System.Windows.Visibility rcjTsVisibility;
        private System.Windows.Visibility detailPanelVisibility;
        private System.Windows.Visibility hszPanelVisibility;

        private ObservableCollection<StrcutRcjHz> rgItems;

        private ObservableCollection<StrcutRcjHz> clItems;

        private ObservableCollection<StrcutRcjHz> jxItems;

        private ObservableCollection<StrcutRcjHz> jxClItems;

        private StrcutRcjHz selectedRg;

        private StrcutRcjHz selectedCl;

        private StrcutRcjHz selectedJx;

        private StrcutRcjHz selectedJxCl;

        private ObservableCollection<StrcutRcjHz> rcjDetailItems;

        private bool allowCellEdit;

        private bool isCalcPending = false;

        private ZaoJia_Property editingProperty = null;

        private frmXmChaKanRCJFB chaKanForm = null;

        /// <summary>
        /// 应用按钮是否可用
        /// </summary>
        private bool GetApplyEnabled()
        {
            return isApplyEnabled;
        }

        /// <summary>
        /// 设置应用按钮是否可用，并显示或隐藏提示
        /// </summary>
        private void SetApplyEnabled(bool value)
        {
            // The flag is stored only when it changes, but the view is updated on every call, so
            // calling with the current value still brings the button and hint back in line with
            // the flag.
            if (isApplyEnabled != value)
            {
                isApplyEnabled = value;
            }
            if ((null != projectView))
            {
                // The button and the hint txtRcjTs move together: enabling apply shows the hint,
                // and disabling it collapses the hint so it takes no layout space.
                if (isApplyEnabled)
                {
                    projectView.CmdApply.IsEnabled = true;
                    projectView.txtRcjTs.Visibility = Visibility.Visible;
                }
                else
                {
                    projectView.CmdApply.IsEnabled = false;
                    projectView.txtRcjTs.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 未计价材料
        /// </summary>
        public ObservableCollection<Views.ProjectViews.GcItem> ListXmDeRcj
        {
            get { return _ListXmDeRcj; }
            set
            {
                if (_ListXmDeRcj != value)
                {
                    _ListXmDeRcj = value;
                }
            }
        }

        /// <summary>
        /// Order matters here: the view reference and collections are set before any handler can
        /// fire, and the category tree is built by index, so its nodes must be added in the exact
        /// sequence below.
        /// </summary>
        public ucXMGLViewModel(Views.ucXMGLView _ucxmgl)
        {
            projectView = _ucxmgl;
            ListXmtree_new = new ObservableCollection<Views.Dropdowns.ZaoJia_PropertyXz>();
            AllTabItems = new ObservableCollection<C1TabItem>();
            AllTabItems.Clear();
            ListXmDeRcj = new ObservableCollection<Views.ProjectViews.GcItem>();
            dbData = new GcxxData("");

            // The project tree grid's double-click, right-click and edit events each go to their
            // own handler. The four summary grids share one selection handler but each has its own
            // begin-edit and end-edit handler.
            projectView.fgXMTree.DoubleClick += OnFlexGridMouseDown;
            // The picked row becomes SelectedProject before the handler below reads it.
            projectView.fgXMTree.SelectionChanged += (s, e) => SelectedProject = projectView.fgXMTree.SelectedItem as ZaoJia_Property;
            projectView.fgXMTree.SelectionChanged += fgXMTree_SelectionChanging;
            projectView.fgXMTree.MouseRightButtonDown += OnTreeMouseRightDown;
            projectView.fgXMTree.BeginningEdit += BeginCellEdit;
            projectView.fgXMTree.CellEditEnding += ApplyCellValue;
            projectView.tabControl.SelectionChanged += OnTabSelectionChanged;
            projectView.LeftTree.SelectionChanged += LeftTree_SelectionChanged;
            projectView.dg_rg.SelectionChanged += OnRowSelectionChanged;
            projectView.dg_cl.SelectionChanged += OnRowSelectionChanged;
            projectView.dg_jx.SelectionChanged += OnRowSelectionChanged;
            projectView.dg_jxcl.SelectionChanged += OnRowSelectionChanged;
            projectView.dg_rg.BeginningEdit += PrepareRcjCellEdit;
            projectView.dg_cl.BeginningEdit += CheckCellEdit;
            projectView.dg_jx.BeginningEdit += PrepareCellEdit;
            projectView.dg_jxcl.BeginningEdit += StartCellEdit;
            projectView.dg_rg.CellEditEnded += ValidateCellEdit;
            projectView.dg_cl.CellEditEnded += Sjfl_prcp_CellEditEnding;
            projectView.dg_jx.CellEditEnded += CommitLimitedCellEdit;
            // The material grid has both an ending and an ended handler. OnClCellEditEnding runs
            // while the editor is still open, so it can rewrite the typed text before the value is
            // stored.
            projectView.dg_cl.CellEditEnding += OnClCellEditEnding;
            projectView.dg_jxcl.CellEditEnded += CommitCellEdit;

            // LeftTree, fgDwxx, fgZjxx and fgDetailMx select cell ranges; the project tree, fgHSZ
            // and the four summary grids select whole rows.
            projectView.LeftTree.SetFgDefault(SelectionMode.CellRange);
            projectView.fgXMTree.SetFgDefault(SelectionMode.RowRange);
            projectView.fgHSZ.SetFgDefaultShowNum(SelectionMode.RowRange);
            projectView.fgDwxx.SetFgDefaultShowNum(SelectionMode.CellRange);
            projectView.fgZjxx.SetFgDefaultShowNum(SelectionMode.CellRange);
            projectView.dg_rg.SetFgDefaultShowNum(SelectionMode.RowRange);
            projectView.dg_cl.SetFgDefaultShowNum(SelectionMode.RowRange);
            projectView.dg_jx.SetFgDefaultShowNum(SelectionMode.RowRange);
            projectView.dg_jxcl.SetFgDefaultShowNum(SelectionMode.RowRange);
            projectView.fgDetailMx.SetFgDefaultShowNum(SelectionMode.CellRange);

            // The project tree gets a tooltip cell factory and fgZjxx gets ShowNumHjCellFactory;
            // the remaining grids below share the plain ShowNumCellFactory.
            projectView.fgXMTree.CellFactory = new Views.Xmxx.XmTreeToolTipCellFactory();
            projectView.fgHSZ.CellFactory = new Views.Fzxs.ShowNumCellFactory();
            projectView.fgDwxx.CellFactory = new Views.Fzxs.ShowNumCellFactory();
            projectView.fgZjxx.CellFactory = new Views.Fzxs.ShowNumHjCellFactory();
            projectView.dg_rg.CellFactory = new Views.Fzxs.ShowNumCellFactory();
            projectView.dg_cl.CellFactory = new Views.Fzxs.ShowNumCellFactory();
            projectView.dg_jx.CellFactory = new Views.Fzxs.ShowNumCellFactory();
            projectView.dg_jxcl.CellFactory = new Views.Fzxs.ShowNumCellFactory();
            projectView.fgDetailMx.CellFactory = new Views.Fzxs.ShowNumCellFactory();
            // Sorting is switched on explicitly for the material grid alone.
            projectView.dg_cl.AllowSorting = true;
            projectView.btnGcDataInfo.Click += OpenDataInfoDialog;

            // LoadHszGc runs before ListHsz is assigned from the application-wide RecycleBin.
            LoadHszGc();
            ListHsz = GlobalZaoJia.g_AppVar.RecycleBin;

            // When DocHSZTree reports hosted windows, DockHsz is closed at startup.
            if (projectView.DocHSZTree.HasWindows)
            {
                projectView.DockHsz.Close();
            }

            ListXmtree = new ObservableCollection<ZaoJia_Property>();

            // The seven categories go into one flat list and are linked afterwards. Parent is
            // taken by index, so the order is fixed: 料具类 must sit at index 1 before 成品类, 半成品类 and
            // 材料类 name it as parent, and 机械类 must sit at index 5 before 未计价材料表 does. Level-2 nodes
            // keep their parent's RcjLb, except 未计价材料表, which carries 4 under 机械类's 3.
            ObservableCollection<RcjLeibie> _rcjl = new ObservableCollection<RcjLeibie>();
            RcjLeibie j1 = new RcjLeibie()
            {
                Leibie = "人工类",
                Lever = 1,
                RcjLb = 1,
                Parent = null,
                Children = new List<RcjLeibie>()
            };
            _rcjl.Add(j1);
            RcjLeibie j2 = new RcjLeibie()
            {
                Leibie = "料具类",
                Lever = 1,
                RcjLb = 2,
                Parent = null,
                Children = new List<RcjLeibie>()
            };
            _rcjl.Add(j2);
            RcjLeibie j5 = new RcjLeibie()
            {
                Leibie = "成品类",
                Lever = 2,
                RcjLb = 2,
                Parent = _rcjl[1],
                Children = new List<RcjLeibie>()
            };
            _rcjl.Add(j5);
            RcjLeibie j6 = new RcjLeibie()
            {
                Leibie = "半成品类",
                Lever = 2,
                RcjLb = 2,
                Parent = _rcjl[1],
                Children = new List<RcjLeibie>()
            };
            _rcjl.Add(j6);
            RcjLeibie j7 = new RcjLeibie()
            {
                Leibie = "材料类",
                Lever = 2,
                RcjLb = 2,
                Parent = _rcjl[1],
                Children = new List<RcjLeibie>()
            };
            _rcjl.Add(j7);
            RcjLeibie j3 = new RcjLeibie()
            {
                Leibie = "机械类",
                Lever = 1,
                RcjLb = 3,
                Parent = null,
                Children = new List<RcjLeibie>()
            };
            _rcjl.Add(j3);
            RcjLeibie j4 = new RcjLeibie()
            {
                Leibie = "未计价材料表",
                Lever = 2,
                RcjLb = 4,
                Parent = _rcjl[5],
                Children = new List<RcjLeibie>()
            };
            _rcjl.Add(j4);
            // Children are filled only after all seven nodes exist: index 1 gets indexes 2, 3 and
            // 4, and index 5 gets index 6, while 人工类 at index 0 has no children. All seven nodes,
            // children included, stay in the flat list handed to RcjTree.
            _rcjl[1].Children.Add(_rcjl[2]);
            _rcjl[1].Children.Add(_rcjl[3]);

            _rcjl[1].Children.Add(_rcjl[4]);

            _rcjl[5].Children.Add(_rcjl[6]);
            RcjTree = _rcjl;
            // The first node, 人工类, is the initial selection.
            RcjTreeSel = RcjTree[0];

            ListRg = new ObservableCollection<StrcutRcjHz>();
            ListCl = new ObservableCollection<StrcutRcjHz>();
            ListJx = new ObservableCollection<StrcutRcjHz>();
            ListJxCl = new ObservableCollection<StrcutRcjHz>();
            ListRcjDetail = new ObservableCollection<StrcutRcjHz>();

            // All six commands share IsCommand as their can-execute check.
            CmdApply = new DelegateCommand<object>(ApplyClick, IsCommand);
            CmdGetQTGC = new DelegateCommand<object>(GetQTGCClick, IsCommand);
            CmdQJGWJ = new DelegateCommand<object>(OpenClInfoClick, IsCommand);
            CmdSeeDe = new DelegateCommand<object>(SeeDeClick, IsCommand);
            CmdXFJG = new DelegateCommand<object>(ModifyPriceClick, IsCommand);
            CmdQuRgzdj = new DelegateCommand<object>(QuRgzdjClick, IsCommand);

            // LoadRgzdjItems runs last, after the summary lists and commands exist.
            LoadRgzdjItems();
        }

        /// <summary>
        /// 材料表编辑结束时，按表达式计算输入的数值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClCellEditEnding(object sender, CellEditEventArgs e)
        {
            var cdg = sender as C1FlexGrid;
            // Row and column are checked against the grid bounds before any indexing, so an event
            // with a negative or out-of-range index ends here without changes.
            if (e.Row >= cdg.Rows.Count || e.Row < 0)
            {
                return;
            }

            if (e.Column >= cdg.Columns.Count || e.Column < 0)
            {
                return;
            }

            // The column is identified by its bound property name rather than its position, so
            // reordering the columns does not change which ones calculate.
            var str1 = cdg.Columns[e.Column].BoundPropertyName;
            //当编辑列为XMPZ_2,ZJBL_1,GCLS_1时运行【根据表达式】计算
            switch (str1)
            {
                case "XMPZ_2":
                    break;

                case "ZJBL_1":
                    break;

                case "GCLS_1":
                    break;

                default:
                    return;
            }

            {
                // The active editor is expected to be a Border wrapping a TextBox; if either cast
                // fails, the typed text is left unchanged.
                var vb1 = cdg.ActiveEditor as Border;
                if ((vb1 != null))
                {
                    var vb2 = vb1.Child as TextBox;
                    if (vb2 != null)
                    {
                        // The pattern accepts a plain unsigned number such as 12, 3.5 or .5, which
                        // is kept as typed. Anything else, for example 2*3, -4 or 1.2.3, fails the
                        // match and is sent to the calculator.
                        Regex r = new Regex("^((\\d+)*(\\.)*\\d+)$");
                        if (!r.IsMatch(vb2.Text))
                        {
                            var v3 = vb2.Text;
                            // Full-width punctuation from a Chinese input method is mapped to
                            // ASCII first, so 3。5 becomes 3.5 and （1+2） becomes (1+2) before
                            // evaluation.
                            v3 = v3.Replace("。", ".");
                            v3 = v3.Replace("（", "(");
                            v3 = v3.Replace("）", ")");
                            Common.CalExpression.Calcengine cc = new Common.CalExpression.Calcengine();
                            // The decimal result replaces the editor text while the edit is still
                            // ending, so the cell receives the computed number instead of the
                            // expression.
                            decimal v2 = cc.Evaluate(v3);
                            vb2.Text = v2.ToString();
                        }
                    }
                }
            }
        }
    }
}
