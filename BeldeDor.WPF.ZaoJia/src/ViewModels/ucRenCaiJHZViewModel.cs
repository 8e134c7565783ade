/*
 * A view model for a 人材机 summary view. The constructor sets up the view's grids and combo boxes
 * from global data, creates empty working collections, builds a category tree, and subscribes its
 * handlers to view events. Most of these handlers write a project setting or respond to a grid
 * edit, and then recalculate prices. Machine rows are recalculated through CalJxysj, either every
 * row or only the selected one, and the selected material is recalculated through CalClYsj.
 * Handlers share state through the current-selection properties and the gongChengViewModel's
 * Dwgc_property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucRenCaiJHZViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// The view passed to the constructor. Handlers write project settings through
        /// view.vm.gongChengViewModel rather than through the gongChengViewModel field.
        /// </summary>
        private ucRenCaiJHZView view;
        public C1FlexGrid FlexGridCurrent;
        private UndoRedoRcjHz undoRedo;
        /// <summary>
        /// Taken from the DataContext of view.gongchengView. The `as` cast yields null for any
        /// other type, and the constructor then dereferences it when filling ListQfid, so that
        /// DataContext must be a ucGongChengViewModel before construction.
        /// </summary>
        private ucGongChengViewModel gongChengViewModel;
        public bool bolUpdateZgJgcl;
        public bool bolUpdateLockRcj;
        /// <summary>
        /// Hidden from debugger variable windows; SelectMode exposes it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _selectMode;
        private ObservableCollection<RcjRecord>  rcjItems;

        private RcjLeibie rcjLeibieCurrent;
        private ZaoJia_GC_Clysj clysjCurrent;
        private ZaoJia_GC_ClYzf clYzfCurrent;
        private ZaoJia_GC_ClZcde clZcdeCurrent;
        private ZaoJia_GC_ClZbysde clZbysdeCurrent;
        private ZaoJia_GC_Jxysj jxysjCurrent;
        private RenGongZdjXX _renGongZdjXx;
        private frmChaKanRCJFB chaKanForm;
        // The stores behind the summary lists of ucRenCaiJHZViewModel.SummaryListsAndLoading.cs.
        private List<string> changeYsfsList;
        private List<string> qfidList;
        private ObservableCollection<RcjLeibie> rcjLeibieCache;
        private ObservableCollection<ZaoJia_GC_ClYzf> clYzf;
        private ObservableCollection<ZaoJia_GC_ClZcde> clZcde;
        private ObservableCollection<ZaoJia_GC_ClZbysde> clZbysde;
        private ObservableCollection<ZaoJia_GC_DeRcjXs> clDercjxs;
        private ObservableCollection<ZaoJia_GC_Clysj> clysjList;
        private ObservableCollection<ZaoJia_GC_Jxysj> jxysjList;

        /// <summary>
        /// Raises a change notification only when a different collection instance is assigned;
        /// changes inside the collection do not pass through this setter.
        /// </summary>
        public ObservableCollection<RcjRecord> ListRcj
        {
            get { return rcjItems; }
            set
            {
                if (rcjItems != value)
                {
                    rcjItems = value;
                    OnPropertyChanged("ListRcj");
                }
            }
        }

        /// <summary>
        /// Backing fields for the four visibility properties below, each of which notifies only
        /// when the value actually changes.
        /// </summary>
        private Visibility visibilityRg;
        private Visibility visibilityCl;
        private Visibility visibilityJx;
        private Visibility visibilityJxycl;

        public Visibility RgVisibility
        {
            get { return visibilityRg; }
            set
            {
                if (visibilityRg != value)
                {
                    visibilityRg = value;
                    OnPropertyChanged("RgVisibility");
                }
            }

        }

        public Visibility ClVisibility
        {
            get { return visibilityCl; }
            set
            {
                if (visibilityCl != value)
                {
                    visibilityCl = value;
                    OnPropertyChanged("ClVisibility");
                }
            }

        }
        public Visibility JxVisibility
        {
            get { return visibilityJx; }
            set
            {
                if (visibilityJx != value)
                {
                    visibilityJx = value;
                    OnPropertyChanged("JxVisibility");
                }
            }
        }

        public Visibility JxyclVisibility
        {
            get { return visibilityJxycl; }
            set
            {
                if (visibilityJxycl != value)
                {
                    visibilityJxycl = value;
                    OnPropertyChanged("JxyclVisibility");
                }
            }
        }
        /// <summary>
        /// Unlike the other properties here, the setter raises no PropertyChanged, so bindings do
        /// not refresh when SelectMode is set in code.
        /// </summary>
        public bool SelectMode
        {
            get { return _selectMode; }
            set { _selectMode = value; }
        }
        private UserDef_FontStyle fontStyle;

        /// <summary>
        /// Notifies on every assignment, even when the same font object is set again.
        /// </summary>
        public UserDef_FontStyle YssFont
        {
            get { return fontStyle; }
            set
            {
                fontStyle = value;
                OnPropertyChanged("YssFont");
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ucRenCaiJHZViewModel(ucRenCaiJHZView _ucrcjhzview)
        {
            bolUpdateZgJgcl = false;
            bolUpdateLockRcj = false;      
            chaKanForm = null;
            view = _ucrcjhzview;
            gongChengViewModel = (view.gongchengView.DataContext as ucGongChengViewModel);
            // Five grids get cell-range selection through SetFgDefaultShowNum, while dg_jxjs below
            // uses SetFgDefault with whole-row selection. Each grid gets its own
            // ShowNumCellFactory instance.
            view.dg_ysjs.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            view.dg_ysjs.CellFactory = new ShowNumCellFactory();
            view.YJYunfei.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            view.YJYunfei.CellFactory = new ShowNumCellFactory();
            view.zcde.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            view.zcde.CellFactory = new ShowNumCellFactory();
            view.zbys.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            view.zbys.CellFactory = new ShowNumCellFactory();
            view.glj.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            view.glj.CellFactory = new ShowNumCellFactory();
            view.dg_jxjs.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            view.dg_jxjs.CellFactory = new ShowNumCellFactory();
            // Both the labour and machine-labour defaults use 中等人工单价, which is also one of the
            // five ComboRgzdj entries added below.
            _renGongZdjXx = new RenGongZdjXX {CurrentRgXx = "中等人工单价",CurrentJxrgXx = "中等人工单价"};
            // Clearing first means only the items added here appear in these combo boxes.
            view.ComboRgzdj.Items.Clear();
            view.ComboRgzdj.IsEditable = false;
            view.ComboRgzdj.Items.Add("甲等人工单价");
            view.ComboRgzdj.Items.Add("乙等人工单价");
            view.ComboRgzdj.Items.Add("丙等人工单价");
            view.ComboRgzdj.Items.Add("丁等人工单价");
            view.ComboRgzdj.Items.Add("中等人工单价");
            view.ccsmc.Items.Clear();
            view.qrgjg.Items.Clear();
            #region 初始化
            // ccsmc lists the CCSMC names from the global CcsList, and qrgjg below lists the RGJJG
            // values from RgjjList, in list order.
            foreach (var item in
               GlobalZaoJia.gSet.DeData.CcsList.Select(name => name.CCSMC).ToList())
            {
                view.ccsmc.Items.Add(item);
            }
            foreach (var item in
                GlobalZaoJia.gSet.DeData.RgjjList.Select(name => name.RGJJG).ToList())
            {
                view.qrgjg.Items.Add(item);
            }
            view.qrgjg.IsEditable = false;
            view.ccsmc.IsEditable = false;
            // The initial selections are made before SelectionChanged is subscribed, so the
            // constructor does not write 超还渣石方运距加价 or trigger a machine recalculation.
            view.qrgjg.SelectedIndex = 0;
            view.ccsmc.SelectedIndex = 0;
            view.ccsmc.SelectionChanged += new SelectionChangedEventHandler(OnCcsmcSelectionChanged);
            view.YJYunfei.SelectedItemChanged += new EventHandler(OnYjYunfeiSelectedItemChanged);
            view.YJYunfei.CellEditEnded += new EventHandler<CellEditEventArgs>(OnYjYunfeiCellEditEnded);
            view.dg_ysjs.CellEditEnded += new EventHandler<CellEditEventArgs>(OnDgYsjsCellEditEnded);
            view.zcde.CellEditEnded += new EventHandler<CellEditEventArgs>(OnZcdeCellEditEnded);
            view.zbys.CellEditEnded += new EventHandler<CellEditEventArgs>(OnZbysCellEditEnded);
            view.glj.CellEditEnded += new EventHandler<CellEditEventArgs>(OnGljCellEditEnded);
            view.Tab_De.SelectionChanged += new SelectionChangedEventHandler(OnTabDeSelectionChanged);
            view.Tab_Cl.SelectionChanged += new SelectionChangedEventHandler(OnTabClSelectionChanged);
            view.dg_jxjs.CellEditEnded += new EventHandler<CellEditEventArgs>(OnDgJxjsCellEditEnded);
            view.bbfbox.TextChanged += new TextChangedEventHandler(OnBbfboxTextChanged);
            view.ck_bjylf.Click += new RoutedEventHandler(OnBjylfChecked);
            view.CmdClearSe.Click += (s, e) => ClearXxjSel_Click();
            view.CmdClearAll.Click += (s, e) => ClearXxj_Click();
            view.BtnClearXxj.Click += (s, e) => ClearXxj_Click();
            view.BtnGetXxjFile.Click += (s, e) => ShowClxxjDialog();
            view.BtnXxjXF.Click += (s, e) => ScaleSelectedXxj();
            view.BtnQuRgzdj.Click += (s, e) => BtnQuRgzdjClick();
            view.BtnSeeDyDe.Click += (s, e) => ShowDetails();
            view.BtnGetQtGcXxj.Click += (s, e) => ImportXxjFromProject();
            view.BtnDuoGCXXJ.Click += (s, e) => ShowGcXxjDialog();
            view.chkygzshow.Click += (s, e) => ShowZzssl();
            #endregion
            // The collections start empty so that handlers which enumerate them, such as the loops
            // over JxYsjs, can run before any data is loaded.
            ClYsjs=new ObservableCollection<ZaoJia_GC_Clysj>();
            ClYzf=new ObservableCollection<ZaoJia_GC_ClYzf>();
            ClZcde=new ObservableCollection<ZaoJia_GC_ClZcde>();
            ClZbysde=new ObservableCollection<ZaoJia_GC_ClZbysde>();
            ClDercjxs=new ObservableCollection<ZaoJia_GC_DeRcjXs>();
            JxYsjs=new ObservableCollection<ZaoJia_GC_Jxysj>();
            ClYsjs = new ObservableCollection<ZaoJia_GC_Clysj>();
            // The nine transport modes. Index 1, 普通运输，公路等级二级, is the value OnYjYunfeiCellEditEnded
            // compares against.
            ListChangeYsfs=new List<string>();
            ListChangeYsfs.Add("普通运输，公路等级一级");
            ListChangeYsfs.Add("普通运输，公路等级二级");
            ListChangeYsfs.Add("普通运输，公路等级三级");
            ListChangeYsfs.Add("普通运输，公路等级四级");
            ListChangeYsfs.Add("普通运输，等外公路");
            ListChangeYsfs.Add("轻油水路");
            ListChangeYsfs.Add("重油水路/撬装搬运");
            ListChangeYsfs.Add("轮船Ⅰ");
            ListChangeYsfs.Add("轮船Ⅱ");
            SelectMode = false;
            ListQfid=new List<string>();
            // Keeps the _Jbxzbh numbers of the gJjcx entries whose _Jjcx is 新疆 and whose _Jbxzlb
            // is 冬雨季土石方.
            ListQfid = gongChengViewModel.Dwgc_property.dwgc_data.gJjcx.gJjcxList.Where(p => p._Jjcx == "新疆" && p._Jbxzlb == "冬雨季土石方").Select(p => p._Jbxzbh).ToList();
            RcjTree=new ObservableCollection<RcjLeibie>();
            // Builds the tree from a flat, ordered list. A node's parent is the most recently
            // added node whose Lever is one less. For example, levels 1,2,2,1,2 put the first two
            // level-2 nodes under the first level-1 node and the last under the second. A node
            // with no such predecessor keeps Parent null. Every node, child or not, is also added
            // to the flat RcjTree.
            foreach (var listRcjTree in GlobalZaoJia.gSet.UI.RcjHzUI.ListRcjTree)
            {
                var list = new RcjLeibie
                {
                    Leibie = listRcjTree.Leibie,
                    Lever = listRcjTree.Lever,
                    RcjLb = listRcjTree.RcjLb,
                    Parent = null,
                    Children = new List<RcjLeibie>()
                };
                var lastOrNull = RcjTree.LastOrDefault(p => p.Lever == listRcjTree.Lever - 1);
                if (lastOrNull != null)
                {
                    list.Parent = lastOrNull;
                    lastOrNull.Children.Add(list);
                }
                RcjTree.Add(list);
                list.IsVisible = listRcjTree.Visible;
            }
            // Needs at least one entry in ListRcjTree, otherwise indexing throws. The first entry
            // becomes the initial selection.
            RcjTreeSel = RcjTree[0];
            YssFont = GlobalZaoJia.gSet.UserDef.Fonts.YssFont;
        }

        

        /// <summary>
        /// Stores the checkbox state as text. bool?.ToString gives "True" or "False", or an empty
        /// string when the state is indeterminate. Every machine row is then recalculated because
        /// the setting applies to all of them.
        /// </summary>
        private void OnBjylfChecked(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;

            view.vm.gongChengViewModel.Dwgc_property.SetValue("施工临时措施费","是否计算便道与便桥增加费", cb.IsChecked.ToString());

            foreach (var zaoJiaGcJxjsCl00 in JxYsjs)
            {
                CalJxysj(zaoJiaGcJxjsCl00);
            }
        }
        /// <summary>
        /// Fires on every keystroke, so each character typed writes the raw text as the 便道与便桥增加费标准
        /// and recalculates every machine row.
        /// </summary>
        private void OnBbfboxTextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;

            view.vm.gongChengViewModel.Dwgc_property.SetValue("施工临时措施费", "便道与便桥增加费标准", txt.Text);

            foreach (var zaoJiaGcJxjsCl00 in JxYsjs)
            {
                CalJxysj(zaoJiaGcJxjsCl00);
            }

        }

        /// <summary>
        /// Only the selected machine row is recalculated after a cell edit; the other rows keep
        /// their values.
        /// </summary>
        private void OnDgJxjsCellEditEnded(object sender, CellEditEventArgs e)
        {
            if (JxysjSel != null) CalJxysj(JxysjSel);

        }

        /// <summary>
        /// A null or empty selection skips the write, but all machine rows are still recalculated
        /// from the current settings.
        /// </summary>
        private void OnCcsmcSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cb = sender as ComboBox;
            if (cb.SelectedItem != null && cb.SelectedItem.ToString() != "")
            {
                view.vm.gongChengViewModel.Dwgc_property.SetValue("施工临时措施费","超还渣石方运距加价", cb.SelectedItem.ToString());
            }
            foreach (var zaoJiaGcJxjsCl00 in JxYsjs)
            {
                CalJxysj(zaoJiaGcJxjsCl00);
            }
        }

        private void OnTabClSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// On the 主材 or 装卸 tab, ClDercjxs is given the selected quota's own ListZcrcj collection,
        /// not a copy. Without a selection it gets a fresh empty collection. Any other tab leaves
        /// ClDercjxs unchanged.
        /// </summary>
        private void OnTabDeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (view.zczbTa.IsSelected)
            {
                if (ClZcdeSel != null) ClDercjxs = ClZcdeSel.ListZcrcj ; else ClDercjxs=new ObservableCollection<ZaoJia_GC_DeRcjXs>();
            }
            else if (view.zbysdeTa.IsSelected)
            {
                if (ClZbysdeSel != null) ClDercjxs = ClZbysdeSel.ListZcrcj; else ClDercjxs = new ObservableCollection<ZaoJia_GC_DeRcjXs>();
            }
        }

        private void OnGljCellEditEnded(object sender, CellEditEventArgs e)
        {
            if (ClysjSel != null) CalClYsj(ClysjSel);

        }

        /// <summary>
        /// Column 5 holds the item that the tax rates depend on. After it is edited, Fzsc and Gysg
        /// are read again from the selected 装卸 quota's Qfid, and then the material price is
        /// recalculated.
        /// </summary>
        private void OnZbysCellEditEnded(object sender, CellEditEventArgs e)
        {
            // The guard tests ClZbysdeSel and then writes through it.
            if (e.Column == 5 && ClZbysdeSel != null)
            {
                ClZbysdeSel.Fzsc = GetJjcxFl(GlobalZaoJia.stringLs.CLDE_ZC_FZ, ClZbysdeSel.Qfid);
                ClZbysdeSel.Gysg = GetJjcxFl(GlobalZaoJia.stringLs.CLDE_ZC_GYJS, ClZbysdeSel.Qfid);
            }

            // Runs for every column, including when ClZbysdeSel is null, so any edit in this grid
            // reprices the selected material.
            if (ClysjSel != null) CalClYsj(ClysjSel);

        }
        /// <summary>
        /// Same pattern as the 装卸 handler, but the 主材 rates are looked up by the quota's _Jjcx
        /// rather than its Qfid.
        /// </summary>
        private void OnZcdeCellEditEnded(object sender, CellEditEventArgs e)
        {
            if (e.Column == 5 && ClysjSel != null)
            {
                ClZcdeSel.Fzsc = GetJjcxFl(GlobalZaoJia.stringLs.CLDE_ZC_FZ, ClZcdeSel._Jjcx);
                ClZcdeSel.Gysg = GetJjcxFl(GlobalZaoJia.stringLs.CLDE_ZC_GYJS, ClZcdeSel._Jjcx);
            }

            if (ClysjSel != null) CalClYsj(ClysjSel);

        }

        /// <summary>
        /// Edits in the main material grid recalculate only the selected material.
        /// </summary>
        private void OnDgYsjsCellEditEnded(object sender, CellEditEventArgs e)
        {
            if (ClysjSel != null) CalClYsj(ClysjSel);

        }

        /// <summary>
        /// After the selected material is recalculated, the selected freight row keeps its
        /// ListZbysde entries only when its Ysfs is 普通运输，公路等级二级. For any other mode the list is
        /// emptied, and the Count test skips Clear when it is already empty.
        /// </summary>
        private void OnYjYunfeiCellEditEnded(object sender, CellEditEventArgs e)
        {
            if (ClysjSel != null) CalClYsj(ClysjSel);
            if (ClYzfSel.Ysfs != ListChangeYsfs[1])
            {
                if(ClYzfSel.ListZbysde.Count > 0) ClYzfSel.ListZbysde.Clear();
            }
        }

        private void OnYjYunfeiSelectedItemChanged(object sender, EventArgs e)
        {
           
        }
    }
}
