/*
 * Maintains a table of named quantity expressions, where each row holds a name (Sjbh), a formula
 * (Jsgs) and its evaluated value (Mj). Cost items refer to a row inside their quantity formulas
 * with the text "**=" + name + " +" + formula + "+". The constructor wires the grid, ribbon and
 * context-menu events, sets the lock state and loads the rows from the shared project data. While
 * unlocked, rows can be added, inserted, deleted, copied and pasted, and finished edits to a name
 * or formula rewrite every referencing formula, recalculate those items and record an undo step.
 * While locked, the selected row's reference can be appended to the selected quantity line, and
 * closing removes blank rows and refuses to close while names repeat.
 */
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using C1.WPF.FlexGrid;

    using BeldeDor.WPF.ZaoJia.Common;
    using BeldeDor.WPF.ZaoJia.Common.CalExpression;
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using BeldeDor.WPF.ZaoJia.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
    using BeldeDor.WPF.ZaoJia.Views;
    using BeldeDor.WPF.ZaoJia.Views.Fzxs;
    using ActiproSoftware.Windows.Extensions;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls;

    /// <summary>
    /// View model bound to one frmMenChuangView; it reads and sets the view's controls directly
    /// rather than through bindings.
    /// </summary>
    public class frmMenChuangViewModel : ModelBase
    {
        private frmMenChuangView frmmenchuangview;

        /// <summary>
        /// Scratch slot for the row being built; each add, insert, paste and delete assigns it a
        /// new instance.
        /// </summary>
        private ZaoJia_GC_McTable mcb;

        /// <summary>
        /// Static, so its value is shared by every instance; true means the table is read-only and
        /// the Send command is available.
        /// </summary>
        public static bool m_bIsLock; // 定义是否锁表的标记

        /// <summary>
        /// Rows captured by the last copy; paste builds new rows from them, and the list keeps its
        /// contents until the next copy.
        /// </summary>
        private List<ZaoJia_GC_McTable> _selectedmcb;

        /// <summary>
        /// Pre-edit text of the cell being edited, captured in BeginningEdit; CellEditEnded
        /// compares against it to skip unchanged edits, to restore a rejected name and to rebuild
        /// the old reference text.
        /// </summary>
        private string facestr;

        /// <summary>
        /// Set when an edit begins; CellEditEnded cancels and returns unless it is set, then clears
        /// it, so each begin is matched with at most one processed end.
        /// </summary>
        private bool _celleditstarting;

        /// <summary>
        /// Tab index of the project tab control when the window opened; the closing handler
        /// restores it only when the close is allowed.
        /// </summary>
        private int jumpindex;

        /// <summary>
        /// 构造函数
        /// </summary>
        public frmMenChuangViewModel(frmMenChuangView _frmmenchuangview)
        {
            this._selectedmcb = new List<ZaoJia_GC_McTable>();
            this.facestr = string.Empty;
            this._celleditstarting = false;
            this.jumpindex = 0;
            this.frmmenchuangview = _frmmenchuangview;
            //记录键入该窗体之前选择项目树的节点
            this.jumpindex = this.frmmenchuangview.gcvm.frm2013gc.Tab_GC.SelectedIndex;

            //构建标记实例
            m_bIsLock = true;
            //根据允许编辑标识设置按钮状态
            this.frmmenchuangview.dgmcb.IsReadOnly = true;
            // The context-menu commands start out matching the locked state: Send is on and the
            // editing commands are off.
            this.frmmenchuangview.Send.IsEnabled = true;
            this.frmmenchuangview.Add.IsEnabled = false;
            this.frmmenchuangview.Insert.IsEnabled = false;
            this.frmmenchuangview.Delete.IsEnabled = false;
            this.frmmenchuangview.Copy.IsEnabled = false;
            this.frmmenchuangview.Paste.IsEnabled = false;
            this.frmmenchuangview.btnLock.IsChecked = true;

            //绘制带行标题的表格样式
            this.frmmenchuangview.dgmcb.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            // The second grid lists the cost items that reference the selected row; it gets the
            // same row-range selection without the numbered header.
            this.frmmenchuangview.glqdzm.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);

            //绘制带行号序号 
            this.frmmenchuangview.dgmcb.CellFactory = new ShowNumCellFactory();

            //表格选中事件
            this.frmmenchuangview.dgmcb.SelectionChanged += (s, e) => this.SelectedMc = this.frmmenchuangview.dgmcb.SelectedItem as ZaoJia_GC_McTable;
            this.frmmenchuangview.dgmcb.SelectionChanged += new EventHandler<CellRangeEventArgs>(this.TabSelChange);

            // The view's own Unloaded handling is delegated to a shared helper.
            this.frmmenchuangview.Unloaded += new RoutedEventHandler(GcFuctionHelper.Window_Unloaded);

            //绑定增减按钮事件
            this.frmmenchuangview.btnxz.Click += new EventHandler<ExecuteRoutedEventArgs>(this.btnxz_Click);
            this.frmmenchuangview.btncr.Click += new EventHandler<ExecuteRoutedEventArgs>(this.btncr_Click);
            this.frmmenchuangview.btnsc.Click += new EventHandler<ExecuteRoutedEventArgs>(this.btnsc_Click);
            //退出按钮
            this.frmmenchuangview.btnclose.Click += new EventHandler<ExecuteRoutedEventArgs>(this.frmMenChuangClose_FormClosed);
            //复制
            this.frmmenchuangview.btncopy.Click += new EventHandler<ExecuteRoutedEventArgs>(this.btncopy_Click);
            //粘贴
            this.frmmenchuangview.btnpaste.Click += new EventHandler<ExecuteRoutedEventArgs>(this.btnpaste_Click);
            this.frmmenchuangview.btnLock.Click += new EventHandler<ExecuteRoutedEventArgs>(this.btnlock_Click);
            this.frmmenchuangview.btnprint.Click += new EventHandler<ExecuteRoutedEventArgs>(this.btnprint_Click);
            //右键菜单
            this.frmmenchuangview.Send.Click += new EventHandler<ExecuteRoutedEventArgs>(this.RowColSetMenu_Click);
            // The context-menu items reuse the ribbon handlers, and each handler checks m_bIsLock
            // itself, so both entry points obey the lock the same way.
            this.frmmenchuangview.Add.Click += new EventHandler<ExecuteRoutedEventArgs>(this.btnxz_Click);
            this.frmmenchuangview.Insert.Click += new EventHandler<ExecuteRoutedEventArgs>(this.btncr_Click);
            this.frmmenchuangview.Delete.Click += new EventHandler<ExecuteRoutedEventArgs>(this.btnsc_Click);
            this.frmmenchuangview.Copy.Click += new EventHandler<ExecuteRoutedEventArgs>(this.btncopy_Click);
            this.frmmenchuangview.Paste.Click += new EventHandler<ExecuteRoutedEventArgs>(this.btnpaste_Click);

            //单元格双击
            this.frmmenchuangview.dgmcb.MouseDoubleClick += new MouseButtonEventHandler(this.dgmcb_MouseDoubleClick);
            // BeginningEdit and CellEditEnded work as a pair through facestr and
            // _celleditstarting, so these two subscriptions must stay together.
            this.frmmenchuangview.dgmcb.BeginningEdit += new EventHandler<CellEditEventArgs>(this.c1flxgrid1_BeginningEdit);
            this.frmmenchuangview.dgmcb.CellEditEnded += new EventHandler<CellEditEventArgs>(this.c1flxgrid1_CellEditEnded);

            this.frmmenchuangview.glqdzm.MouseDoubleClick += new MouseButtonEventHandler(this.glqdzm_MouseDoubleClick);

            // Switching tabs refreshes the list of referencing items, which is only built while
            // the second tab is shown.
            this.frmmenchuangview.tabMC.SelectionChanged += new SelectionChangedEventHandler(this.TabMC_Click);

            //当窗口关闭
            this.frmmenchuangview.Closing += new CancelEventHandler(this.frmMenChuang_Closing);
            // Empty placeholders so the bindings have collections before GetMcb replaces GetAllMc
            // with the project's collection.
            this.GetAllMc = new ObservableCollection<ZaoJia_GC_McTable>();
            this.ListGlZhys = new ObservableCollection<CostItem3>();
            // btnlock_Click reads the label to decide the new state. With existing rows this label
            // leads to locking. With an empty table the other label leads to unlocking, so the six
            // blank starter rows can be filled in at once.
            if (this.frmmenchuangview.gcvm.Dwgc_property.dwgc_data.gZhys.gDicMcTable.Any())
            {
                this.frmmenchuangview.btnLock.Label = "解锁编辑";
            }
            else
            {
                this.frmmenchuangview.btnLock.Label = "锁表编辑";
            }
            // The handler reads neither argument, so nulls are acceptable here.
            this.btnlock_Click(null, null);
            // 查询目次
            this.GetMcb();
        }

        #region 按钮菜单操作

        private void btnprint_Click(object sender, ExecuteRoutedEventArgs e)
        {
            this.PrintFlex();
        }

        /// <summary>
        /// 点击目次后绑定工料清单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabMC_Click(object sender, SelectionChangedEventArgs e)
        {
            // Only acts when a row is selected and the second tab is active.
            this.RefreshZhysForSelection();
        }

        /// <summary>
        /// 锁表编辑按钮
        /// </summary>
        /// <param name="sender">按钮对象</param>
        /// <param name="e">按钮事件</param>
        public void btnlock_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // 获取是否锁定标记
            if (this.frmmenchuangview.btnLock.Label == "锁表编辑")
            {
                // The label shows the current state: "锁表编辑" is set while locked, so a click with
                // that label unlocks and any other label locks.
                m_bIsLock = false;// 解锁
            }
            else
            {
                m_bIsLock = true;
            }
            if (!m_bIsLock)
            {
                // Unlocked: the toolbar and context editing commands are enabled and the grid
                // becomes editable. Send is disabled because RowColSetMenu_Click returns at once
                // while unlocked.
                this.frmmenchuangview.btnLock.Label = "解锁编辑";
                // 解锁
                this.frmmenchuangview.btnxz.IsEnabled = true;
                this.frmmenchuangview.btncr.IsEnabled = true;
                this.frmmenchuangview.btnsc.IsEnabled = true;
                this.frmmenchuangview.btncopy.IsEnabled = true;
                this.frmmenchuangview.btnpaste.IsEnabled = true;

                this.frmmenchuangview.btnLock.IsChecked = false;
                this.frmmenchuangview.dgmcb.IsReadOnly = false;
                this.frmmenchuangview.Send.IsEnabled = false;
                this.frmmenchuangview.Add.IsEnabled = true;
                this.frmmenchuangview.Insert.IsEnabled = true;
                this.frmmenchuangview.Delete.IsEnabled = true;
                this.frmmenchuangview.Copy.IsEnabled = true;
                this.frmmenchuangview.Paste.IsEnabled = true;
            }
            else
            {
                // Locked: the mirror image of the branch above, with the grid made read-only and
                // Send available again.
                this.frmmenchuangview.btnLock.Label = "锁表编辑";
                // 锁定
                this.frmmenchuangview.btnxz.IsEnabled = false;
                this.frmmenchuangview.btncr.IsEnabled = false;
                this.frmmenchuangview.btnsc.IsEnabled = false;
                this.frmmenchuangview.btncopy.IsEnabled = false;
                this.frmmenchuangview.btnpaste.IsEnabled = false;

                this.frmmenchuangview.btnLock.IsChecked = true;
                this.frmmenchuangview.dgmcb.IsReadOnly = true;
                this.frmmenchuangview.Send.IsEnabled = true;
                this.frmmenchuangview.Add.IsEnabled = false;
                this.frmmenchuangview.Insert.IsEnabled = false;
                this.frmmenchuangview.Delete.IsEnabled = false;
                this.frmmenchuangview.Copy.IsEnabled = false;
                this.frmmenchuangview.Paste.IsEnabled = false;
            }
        }

        #endregion

        #region 公共属性

        private ZaoJia_GC_McTable _selmcb;
        /// <summary>
        /// Assigned from the grid's SelectionChanged lambda and read by RefreshZhysForSelection.
        /// </summary>
        public ZaoJia_GC_McTable SelectedMc
        {
            get { return this._selmcb; }
            set
            {
                if (this._selmcb != value)
                {
                    this._selmcb = value;
                    this.OnPropertyChanged("SelMcb");
                }
            }
        }

        private ObservableCollection<CostItem3> _glzhys;
        /// <summary>
        /// Holds the cost items whose quantity formulas contain a row's reference.
        /// RefreshZhysForSelection fills it for display, and CellEditEnded fills it with the items
        /// it must rewrite.
        /// </summary>
        public ObservableCollection<CostItem3> ListGlZhys
        {
            get { return this._glzhys; }
            set
            {
                if (this._glzhys == value) return;
                this._glzhys = value;
                this.OnPropertyChanged("ListGlZhys");
            }
        }

        private ObservableCollection<ZaoJia_GC_McTable> _mcbs;
        /// <summary>
        /// After GetMcb this is the project's own gDicMcTable collection, so row edits, inserts and
        /// removals change the project data directly.
        /// </summary>
        public ObservableCollection<ZaoJia_GC_McTable> GetAllMc
        {
            get { return this._mcbs; }
            set
            {
                if (this._mcbs != value)
                {
                    this._mcbs = value;
                    this.OnPropertyChanged("GetAllMc");
                }
            }
        }
        #endregion
        #region 目次添加部分，主体数据绑定

        private void GetMcb()
        {
            // Assigns the project's collection object itself; it does not copy it.
            this.GetAllMc = this.frmmenchuangview.gcvm.Dwgc_property.dwgc_data.gZhys.gDicMcTable;
            // An empty table is seeded with six blank rows whose value Mj is 0; GetXuhao then
            // numbers them 1 to 6.
            if (this.GetAllMc.Count == 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    this.mcb = new ZaoJia_GC_McTable();
                    this.mcb.Xh = string.Empty;
                    this.mcb.Lch = string.Empty;
                    this.mcb.Sjbh = string.Empty;
                    this.mcb.Jsgs = string.Empty;
                    this.mcb.Mj = 0;
                    this.mcb.Gg = string.Empty;
                    this.mcb.Bz = string.Empty;
                    this.GetAllMc.Add(this.mcb);
                }
                this.GetXuhao();
            }
        }

        #endregion
        #region 事件

        #region 表格选中事件

        private void TabSelChange(object a, CellRangeEventArgs b)
        {
        }
        #endregion
        #region 计算类
        /// <summary>
        /// 单元格编辑结束事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void c1flxgrid1_CellEditEnded(object a, CellEditEventArgs b)
        {
            string strOldJSS;
            bool jsflag = false;
            strOldJSS = string.Empty;
            // An end with no matching begin is cancelled and ignored.
            if (!_celleditstarting)
            {
                b.Cancel = true;
                return;
            }
            _celleditstarting = false;
            if (this.frmmenchuangview.dgmcb == null) return; // 工程量

            var fg = a as C1FlexGrid;
            if (b.Row < 0 || b.Column < 0) return;

            var item = fg.Rows[b.Row].DataItem as ZaoJia_GC_McTable;
            if (item == null) return;

            // The bound property name of the edited column decides the handling; columns not
            // listed return without any change.
            var strColumnName = fg.Columns[b.Column].BoundPropertyName;
            switch (strColumnName)
            {
                // 目次号
                case "Lch":
                    // Lch and Gg are not part of the reference text, so a change to them needs no
                    // rewriting of formulas.
                    if (item.Lch == facestr) return;
                    break;
                case "Sjbh":
                    if (item.Sjbh == facestr) return; // 未修改，直接退出
                    // A duplicate name is refused with a warning and the cell is put back to its
                    // pre-edit value.
                    if (!CheckMcbSjbh(item))
                    {
                        item.Sjbh = facestr;
                        return;
                    }
                    // 修改序名字公式
                    strOldJSS = "**=" + facestr + " +" + item.Jsgs + "+";
                    // The old reference uses the pre-edit name and the unchanged formula. For
                    // example, renaming A to B with formula 2*3 gives the old text "**=A +2*3+"
                    // and the new text "**=B +2*3+".
                    jsflag = true;
                    break;
                // The old reference uses the current name and the pre-edit formula. Mj is then
                // re-evaluated from the new formula and rounded to four decimals.
                case "Jsgs": // 计算公式
                    if (item.Jsgs == facestr) return; // 未修改，直接退出
                    // 修改序名字公式
                    strOldJSS = "**=" + item.Sjbh + " +" + facestr + "+";
                    // 修改工程量表达式
                    var cal = new Calcengine();
                    item.Mj = MathExtension.Round(cal.EvaluateComplex(item.Jsgs), 4); // 序名计算后工程量
                    jsflag = true;
                    break;
                case "Gg":
                    if (item.Gg == facestr) return;
                    break;
                case "Bz":
                    // A remark of exactly "+", "*" or "/" appends " (op)" to the name. For
                    // example, name A with remark "*" becomes "A (*)", which changes the reference
                    // text, so referencing formulas are rewritten as for a rename.
                    if (item.Bz == facestr) return; // 备注
                    // 序名公式更新机制
                    if (item.Bz == "+" || item.Bz == "*" || item.Bz == "/")
                    {
                        strOldJSS = "**=" + item.Sjbh + " +" + item.Jsgs + "+";
                        item.Sjbh = item.Sjbh + " (" + item.Bz + ")";
                        jsflag = true;
                    }
                    break;
                // Any other column is ignored.
                default:
                    return;
            }
            if (jsflag)
            {
                UndoRedoData cmd = new UndoRedoData();
                if (this.frmmenchuangview.ucfuzhuvm.ucfuzhuview.intLx == 1)
                { 
                    // 记录撤消数据
                    this.frmmenchuangview.fbfxvm.cmd = new UndoRedoData();
                    cmd = this.frmmenchuangview.fbfxvm.cmd;
                }

                // The new reference is built after the edit, from the current name and formula.
                string newjss = "**=" + item.Sjbh + " +" + item.Jsgs + "+";
                // Searches the sections list and the measures list together; Union drops items
                // that appear in both. Only items with at least one quantity line holding the old
                // reference text, matched ordinally, are kept.
                ListGlZhys =
                    this.frmmenchuangview.gcvm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(
                        this.frmmenchuangview.gcvm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).
                        ToList().
                        Where(h => h.ListGclJss.Any(h2 => (h2.Jss.IndexOf(strOldJSS, StringComparison.Ordinal) >= 0))).
                        ToObservableCollection();
                // cmd is shared with fbfxvm only when intLx is 1; in any other mode it is a
                // record of its own.
                cmd.AddData(ListGlZhys.ToArray(), Operate.Delete, true, NeedCal.None);
                // Rewrites and re-evaluates each matched item's quantity lines in place.
                foreach (var z in ListGlZhys)
                {
                    // 定额子目、措施项目、分部分项、自动改变工程量
                    JiSuanDQH_GCL(z, strOldJSS, newjss);
                }
                // Recalculation depends on Fbcch: 0 goes to CalDingE, 5 to CalQingDan, and each
                // item from 1 to 4 to CalFenBu. The combined results are then passed to
                // CalDingEValue. Items with any other Fbcch are not recalculated here.
                var cdse = frmmenchuangview.gcvm.xmProject_Data.cal.CalDingE(
                    this.frmmenchuangview.gcvm.Dwgc_property.GcGuid, ListGlZhys.ToList().Where(h =>  h.Fbcch == 0).ToList());
                cdse.AddRange(
                          this.frmmenchuangview.gcvm.xmProject_Data.cal.CalQingDan(
                             this.frmmenchuangview.gcvm.Dwgc_property.GcGuid,
                             ListGlZhys.ToList().Where(h => h.Fbcch == 5).ToList()
                          )
                      );

                foreach (var wjc in ListGlZhys.ToList().Where(h => h.Fbcch > 0 && h.Fbcch < 5 ))
                {
                    cdse.AddRange(this.frmmenchuangview.gcvm.xmProject_Data.cal.CalFenBu(this.frmmenchuangview.gcvm.Dwgc_property.GcGuid, wjc ));
                }
                this.frmmenchuangview.gcvm.xmProject_Data.cal.CalDingEValue(
                    this.frmmenchuangview.gcvm.Dwgc_property.GcGuid, cdse);
                // The undo step and the recalculation flag are recorded only when at least one
                // item referenced the row.
                if (ListGlZhys.Any())
                {
                    cmd.SaveNewState();
                    // 加入撤消命令 与撤消标记
                    this.frmmenchuangview.gcvm.Dwgc_property.ur.InsertInUnDoRedo(cmd, "排序或说明修改（自动删除）", "", HuanSuan.None);
                    // Marks the project's summary totals for recalculation.
                    this.frmmenchuangview.gcvm.Dwgc_property.dwgc_data.gDicIsCal = true;

                    // 清空控件内工程量后重新生成
                    if (this.frmmenchuangview.ucfuzhuvm.ucfuzhuview.intLx == 1)
                    {
                        // Removing "gongchengliang" from StrHasShow makes RefreshActiveTab rebuild the
                        // quantity panel instead of keeping the cached one.
                        this.frmmenchuangview.fbfxvm.StrHasShow=
        this.frmmenchuangview.fbfxvm.StrHasShow.Replace("gongchengliang", "");
                        // Rebuilds the active tab so the quantity panel shows the rewritten
                        // formulas.
                        this.frmmenchuangview.fbfxvm.RefreshActiveTab();   
                    }
                }
            }
        }
        /// <summary>
        /// 表格单元格计算表达式
        /// </summary>
        /// <param name="zhys">定额，措施或留空清单</param>
        /// <param name="strOldJss">修改前的工程量表达式</param>
        /// <param name="strNewJss">修改后的工程量表达式</param>
        public void JiSuanDQH_GCL(CostItem3 zhys, string strOldJss, string strNewJss)
        {
            // Iterates a snapshot of the lines that contain the old reference. Each line is
            // rewritten and then re-evaluated on its own.
            foreach (var dt in zhys.ListGclJss.Where(h => h.Jss.IndexOf(strOldJss, StringComparison.Ordinal) >= 0).ToList())
            {
                // Lines with Cch equal to 1 are neither rewritten nor re-evaluated.
                if (dt.Cch == 1)
                {
                    continue;
                }
                else
                {
                    dt.Jss = dt.Jss.Replace(strOldJss, strNewJss);
                }
                // 检查是否存在工料系数
                string[] xsXh = this.RegReturnJiSuanBL(dt.Jss, @"[a-zA-Z]{1}[\w]+\s*(?=\[)"); // 工程量行序号
                // xsXh holds each coefficient-like name in the formula: a letter plus one or more
                // word characters, optionally followed by spaces, immediately before '['. The
                // substitution below runs only when at least one is found.
                if (xsXh.GetUpperBound(0) >= 0)
                {
                    var aldd = new string[zhys.ListGclJss.IndexOf(dt), 2];
                    var idDa = -1;
                    // 生成一个数组记录工料系数便于后续值得获取

                    for (int yu = 0; yu <= aldd.GetUpperBound(0); yu++)
                    {
                        var gcsl = zhys.ListGclJss[yu];

                        if (gcsl.Bl.Trim() == "") continue;
                        idDa++;
                        aldd[idDa, 0] = gcsl.Bl.Trim();
                        aldd[idDa, 1] = gcsl.Sl.ToString();
                    }
                    // 遍历工程量里面所有的代码
                    // 通过比较得到工程量里面有存在的配比系数 并存储 然后重新写入表格
                    for (int i = 0; i <= xsXh.GetUpperBound(0); i++)
                    {
                        // Scans from the last filled slot downward, so the nearest preceding line
                        // with that name is used. Names are compared ignoring case.
                        for (int j = idDa; j >= 0; j--)
                        {
                            if (string.IsNullOrEmpty(aldd[j, 0])) continue;
                            if (xsXh[i].Trim().ToLower() != aldd[j, 0].ToLower()) continue;
                            // 一个工程量里可能会存在一个工料系数的多个地方 所以采用这种方式修改	
                            string strOldRow = "\\b" + aldd[j, 0] + "\\s*(?=\\[\\])";
                            dt.Jss = HardwareInfo.RegStrReplaceEx(dt.Jss, strOldRow,
                                aldd[j, 1] + "[" + aldd[j, 0].Trim() + "]");
                            break;
                        }
                    }
                }
                // An empty formula gives a quantity of 0.
                var fs = dt.Jss;
                // 判断最后一个是否为运算符 
                if (fs == "")
                {
                    dt.Sl = 0;
                    continue;
                }
                // "[n]" is a one-based reference to an earlier line of the same item and is
                // replaced with that line's Sl. For example, on the third line "[1]*3" with line
                // one at 4 becomes "4*3".
                if (fs.IndexOf("[",StringComparison.Ordinal) >=0)
                {
                    // 201711 精简计算方程
                    var result = fs.Split(new char[] { '[' });
                    var gcljs = fs;
                    for (int i = 0; i <= result.GetUpperBound(0); i++)
                    {
                        if (result[i].IndexOf("]", StringComparison.Ordinal) >= 0)
                        {
                            result[i] = result[i].Substring(0, result[i].IndexOf("]", StringComparison.Ordinal));
                            // A reference to this line or a later one shows a warning and leaves
                            // the whole method, so remaining lines and Xiugaigcl are skipped.
                            if (result[i].StringToInt() >= zhys.ListGclJss.IndexOf(dt) + 1)
                            {
                                MessageBox.Show("工程量不能相互引用", "工料机云计价", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return;
                            }
                            // Numbers that convert to 0 or below are left in the text unchanged.
                            if (result[i].StringToInt() - 1 >= 0)
                            {
                                var gcsl = zhys.ListGclJss[result[i].StringToInt() - 1];
                                gcljs = gcljs.Replace("[" + result[i] + "]", gcsl.Sl.ToString());
                            }
                        }
                    }
                    fs = gcljs;
                }

                // A single trailing operator is dropped before evaluation, for example "4*3+"
                // becomes "4*3".
                var gj = fs.Substring(fs.Length - 1, 1);
                if (gj == "+" || gj == "-" || gj == "*" || gj == "/")
                    fs = fs.Substring(0, fs.Length - 1);
                var cal = new Calcengine();
                // The evaluated formula is scaled by Xtsl and rounded to four decimals.
                dt.Sl = MathExtension.Round(cal.EvaluateComplex(fs) * dt.Xtsl, 4); // 公式计算结果保留四位小数	
            }
            // Runs once per item, after all of its lines are updated.
            this.Xiugaigcl(zhys);
            
        }
        /// <summary>
        /// Recalculates the item from its quantity lines and flags the project's totals. Items with
        /// Zybj "G" or Fbcch -1 stop there. Otherwise, in section mode, a section item (Fbcch 0)
        /// also pushes its new quantity to the sections view.
        /// </summary>
        private void Xiugaigcl(CostItem3 zhys)
        {
            this.frmmenchuangview.gcvm.xmProject_Data.cal.CalGcljss(this.frmmenchuangview.gcvm.Dwgc_property.GcGuid,
                zhys);
           // 标志分部小计项目开始计算汇总值
                this.frmmenchuangview.gcvm.Dwgc_property.dwgc_data.gDicIsCal = true; // 需要计算汇总值为true

            if (zhys.Zybj == "G" || zhys.Fbcch == -1) return;
            if (this.frmmenchuangview.ucfuzhuvm.ucfuzhuview.intLx == 1)
            {

                if (zhys.Fbcch == 0)
                {
                    // Sends the item's id, quantity and code so the sections view updates its row.
                    this.frmmenchuangview.fbfxvm.UpdateGclByYsid(zhys.Ysid, zhys.Yssl, zhys.Bh,false, true);
                }
                
            }
        }
        /// <summary>
        /// 按正则表达式分析字符串，返回匹配结果数组。
        /// </summary>
        /// <param name="StrJSS">表达式</param>
        /// <param name="strPattern">匹配模式</param>
        /// <returns></returns>
        public string[] RegReturnJiSuanBL(string StrJSS, string strPattern)
        {
            Regex regex = new Regex(strPattern); //运用正则表达式来进行匹配
            int i = 0;
            MatchCollection mc = regex.Matches(StrJSS);
            // Match texts are returned in order of appearance; a formula with no match gives an
            // empty array.
            string[] ht = new string[mc.Count];
            foreach (var match in mc)
            {
                ht[i] = match.ToString();
                i++;
            }
            return ht;
        }
        #endregion
        #region 表格双击关闭窗体，并定位
        /// <summary>
        /// 单元格开始编辑时记录原值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void c1flxgrid1_BeginningEdit(object a, CellEditEventArgs b)
        {
            var fg = a as C1FlexGrid;
            if (b.Row < 0 || b.Column < 0) return;
            // The row and column are already checked to be non-negative, so Rows[b.Row] exists.
            var item = fg.Rows[b.Row].DataItem as ZaoJia_GC_McTable;
            var DLbd = fg.Columns[b.Column].BoundPropertyName; // 列绑定名称

            // The flag is set before the switch. For a column that is not tracked, the default
            // branch returns with the flag still set, and CellEditEnded then clears it and ignores
            // that column.
            _celleditstarting = true; // 此标志设置为True，表格才可以更新
            switch (DLbd)
            {
                // 目次号
                case "Lch":
                    // Each tracked column stores its own pre-edit text in facestr for
                    // CellEditEnded.
                    facestr = item.Lch;
                    break;
                case "Sjbh":
                    facestr = item.Sjbh;
                    break;
                case "Jsgs":
                    facestr = item.Jsgs;
                    break;
                case "Gg":
                    facestr = item.Gg;
                    break;
                case "Bz":
                    facestr = item.Bz;
                    break;

                default:
                    return;
            }
            _celleditstarting = true; // 表格更新标志
        }
        /// <summary>
        /// 双击工料清单 选择定位到计价表格相应的行位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void glqdzm_MouseDoubleClick(object a, System.EventArgs b)
        {
            // Only acts in section mode (intLx 1). It selects the double-clicked item's row in the
            // sections grid by its index in gDicFbfx and keeps the current column.
            if (ListGlZhys == null) return;
            int index = this.frmmenchuangview.glqdzm.Selection.Row;
            if (index < 0) return;
            var slItem = this.frmmenchuangview.glqdzm.Rows[index].DataItem as CostItem3;
            // 分部分项
            if (this.frmmenchuangview.ucfuzhuvm.ucfuzhuview.intLx == 1)
            {
                this.frmmenchuangview.gcvm.fbfx.dg_zhys.Select((this.frmmenchuangview.gcvm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(slItem)), this.frmmenchuangview.gcvm.fbfx.dg_zhys.Selection.Column);
            }
        }
        #endregion
        #region 工程量 双击展示表达式赋值 粘贴 
        /// <summary>
        /// 双击目次带入定额计算式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgmcb_MouseDoubleClick(object a, System.EventArgs b)
        {
            // Only while locked does a double-click act as Send; while unlocked the grid is
            // editable and a double-click goes to cell editing.
            if (m_bIsLock)
                this.RowColSetMenu_Click(a, b);
        }
        /// <summary>
        /// 将选中目次引用追加到当前工程量计算式
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void RowColSetMenu_Click(object a, System.EventArgs b)
        {
            // Requires the locked state, a selected table row and a selected quantity line in the
            // quantity panel.
            if (!m_bIsLock) return;
            int index = this.frmmenchuangview.dgmcb.Selection.Row;
            if (index < 0) return;
            var item = this.frmmenchuangview.dgmcb.Rows[index].DataItem as ZaoJia_GC_McTable;
            // The same reference text that CellEditEnded searches for and rewrites.
            string strJss = "**=" + item.Sjbh + " +" + item.Jsgs + "+";
            int jssRow = this.frmmenchuangview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            if (jssRow < 0) return;
            // Only section mode (intLx 1) takes any action.
            if (this.frmmenchuangview.ucfuzhuvm.ucfuzhuview.intLx == 1)
            {
                // The undo record captures the current item and the selected quantity lines before
                // the change; SaveNewState then stores the result.
                this.frmmenchuangview.ucfuzhuvm.fbfxvm.cmd = new UndoRedoData();
                var cmd = this.frmmenchuangview.ucfuzhuvm.fbfxvm.cmd;
                cmd.AddData(this.frmmenchuangview.ucfuzhuvm.fbfxvm.SelZhys, Operate.Delete, false, NeedCal.None);
                var selJss = this.frmmenchuangview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.SelectedItems.Cast<ProjectQuantityItem>().Select(h => h).ToList();
                cmd.AddData(selJss.ToArray(), Operate.Delete, true, NeedCal.All);
                var jss = this.frmmenchuangview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Rows[jssRow].DataItem as ProjectQuantityItem;
                // Appends "+" and the reference. For example, "3*2" with row A and formula 5
                // becomes "3*2+**=A +5+".
                jss.Jss = jss.Jss + "+" + strJss;
                this.frmmenchuangview.gcvm.fbfx.vm.JiSuanDQH_GCL(true);
                cmd.SaveNewState();
                this.frmmenchuangview.gcvm.Dwgc_property.ur.InsertInUnDoRedo(cmd, "目次带入计算式", "", HuanSuan.None);
            }
        }
        /// <summary>
        /// 检测目次表中的顺件名称是否重复
        /// </summary>
        /// <returns></returns>
        private bool CheckMcbSjbh(ZaoJia_GC_McTable mcbNow)
        {
            // A conflict is another row with the same non-empty name, compared by case-sensitive
            // string equality. Empty names never conflict, and a null argument finds no match and
            // passes.
            ZaoJia_GC_McTable McbRepeat =
                GetAllMc.FirstOrDefault(h => mcbNow != null && (!string.IsNullOrEmpty(h.Sjbh) && h.Sjbh == mcbNow.Sjbh && h != mcbNow));

            // 如果存在重复的
            if (McbRepeat != null)
            {
                // 警告信息
                MessageBox.Show("无法修改！目次表中存在相同的顺件名称。", "工料机云计价", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMenChuangClose_FormClosed(object a, System.EventArgs b)
        {
            // Closing the view runs frmMenChuang_Closing, which can cancel the close.
            this.frmmenchuangview.Close();
        }
        #endregion

        #region 行列级事件(水平垂直)

        /// <summary>
        /// 增加行的操作事件
        /// </summary>
        /// <param name="sender">按钮对象</param>
        /// <param name="e">按钮事件</param>
        public void btnxz_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Appends a blank row at the end, renumbers, and selects the new last row in the
            // current column.
            if (!m_bIsLock)
            {
                this.mcb = new ZaoJia_GC_McTable();
                    this.mcb.Xh = string.Empty;
                    this.mcb.Lch = string.Empty;
                    this.mcb.Sjbh = string.Empty;
                    this.mcb.Jsgs = string.Empty;
                    this.mcb.Gg = string.Empty;
                    this.mcb.Bz = string.Empty;
                    this.GetAllMc.Add(this.mcb);
                    this.GetXuhao();
                    var column = this.frmmenchuangview.dgmcb.Selection.Column;
                    this.frmmenchuangview.dgmcb.Select(this.frmmenchuangview.dgmcb.Rows.Count - 1, column);
            }
        }
        /// <summary>
        /// 插入行的操作事件
        /// </summary>
        /// <param name="sender">按钮对象</param>
        /// <param name="e">按钮事件</param>
        public void btncr_Click(object sender, ExecuteRoutedEventArgs e)
        {
            if (!m_bIsLock) //是否锁定
            {
                // Inserts a blank row at the selected row's position, so the selected row and the
                // rows below it move down by one; the new row is then selected and rows
                // renumbered.
                if (this.frmmenchuangview.dgmcb.Rows.Count <= 0) return;
                var index = this.frmmenchuangview.dgmcb.Selection.Row;
                if (index < 0) return;
                var column = this.frmmenchuangview.dgmcb.Selection.Column;
                    this.mcb = new ZaoJia_GC_McTable();
                    this.mcb.Xh = string.Empty;
                    this.mcb.Lch = string.Empty;
                    this.mcb.Sjbh = string.Empty;
                    this.mcb.Jsgs = string.Empty;
                    this.mcb.Gg = string.Empty;
                    this.mcb.Bz = string.Empty;
                    this.GetAllMc.Insert(index, this.mcb);
                    this.frmmenchuangview.dgmcb.Select(index, column);
                    this.GetXuhao();
            }
        }

        /// <summary>
        /// 删除行的操作事件
        /// </summary>
        /// <param name="sender">按钮对象</param>
        /// <param name="e">按钮事件</param>
        public void btnsc_Click(object sender, ExecuteRoutedEventArgs e)
        {
            //判断dgmcb是否绘制
            if (this.frmmenchuangview.dgmcb == null) return;
            if (!m_bIsLock)
            {
                if (this.frmmenchuangview.dgmcb.Rows.Count > 0)
                {
                    var index = this.frmmenchuangview.dgmcb.Selection.Row;
                    if (index < 0) return;
                    this.mcb = new ZaoJia_GC_McTable();
                    // Removes only the row at the selection's row index, even when a range is
                    // selected, then renumbers.
                    GetAllMc.RemoveAt(index);
                        this.GetXuhao();
                    }
                }
            }
        #endregion

        #region 复制黏贴事件
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btncopy_Click(object sender, System.EventArgs e)
        {
            if (this.frmmenchuangview.dgmcb == null) return;
            if (!m_bIsLock)
            {
                    // Replaces the previous copy with the rows selected now.
                    var selItems = this.frmmenchuangview.dgmcb.SelectedItems.Cast<ZaoJia_GC_McTable>().Select(item => item).ToList();
                    this._selectedmcb.Clear();
                    this._selectedmcb.AddRange(selItems);
            }
        }

        /// <summary>
        /// 黏贴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnpaste_Click(object sender, ExecuteRoutedEventArgs e)
        {
            if (this.frmmenchuangview.dgmcb == null) return;
            if (!m_bIsLock)
            {
                    // Pasted rows start at the selected row and keep their copied order, because
                    // the index advances after each insert. For example, copying A and B and
                    // pasting at row 2 places A at 2 and B at 3, and the old row 2 moves to 4.
                    var index = this.frmmenchuangview.dgmcb.Selection.Row;
                    if (index < 0) return;
                    foreach (var mcbNow in _selectedmcb)
                    {
                        // Each paste creates new rows. A non-empty name duplicates its source, and
                        // the closing check refuses to close until one of them is renamed.
                        this.mcb = new ZaoJia_GC_McTable();
                        this.mcb.Xh = string.Empty;
                        this.mcb.Lch = mcbNow.Lch;
                        this.mcb.Sjbh = mcbNow.Sjbh;
                        this.mcb.Jsgs = mcbNow.Jsgs;
                        this.mcb.Mj = mcbNow.Mj;
                        this.mcb.Gg = mcbNow.Gg;
                        this.mcb.Bz = mcbNow.Bz;
                        this.GetAllMc.Insert(index, this.mcb);
                        this.frmmenchuangview.dgmcb.Select(index++, this.frmmenchuangview.dgmcb.Selection.Column);
                    }
                    this.GetXuhao();
            }
        }
        #endregion
        /// <summary>
        /// 序号重排
        /// </summary>
        private void GetXuhao()
        {
            // Writes 1 to n as strings in collection order; because the collection is the
            // project's own, the new numbers are stored there too.
            if (this.frmmenchuangview.dgmcb == null) return;
            var i = 1;
            foreach (var row in GetAllMc)
            {
                row.Xh = (i++).ToString();
            }
        }

        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMenChuang_Closing(object a, CancelEventArgs b)
        {
            // 更新数据
            this.frmmenchuangview.dgmcb.FinishEditing();
            // Drops rows whose name and formula are both empty before numbering and checking.
            GetAllMc.RemoveAll(h => h.Sjbh == "" && h.Jsgs == "");  // 将无效数据清空删除
            // 重新排序
            GetXuhao();
            // Any duplicate name shows a warning and cancels the close, leaving the window open
            // for correction.
            foreach (var mcbNow in GetAllMc)
            {
                if (!CheckMcbSjbh(mcbNow))
                {
                        b.Cancel = true;
                        return;
                }
            }
            // Reached only when the close is allowed; it restores the tab that was active when the
            // window opened.
            this.frmmenchuangview.gcvm.frm2013gc.Tab_GC.SelectedIndex = this.jumpindex;
        }
        /// <summary>
        /// 菜单操作
        /// </summary>
        /// <param name="sender"></param>
        public void McbMenuClick(object sender)
        {
            // Dispatches on the button's upper-cased Name. Names that are not listed do nothing,
            // and the handlers receive nulls, which none of them read.
            switch (((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)sender).Name.ToUpper())
            {
                case "PUBLISHMENU_DEL":
                    this.RowColSetMenu_Click(null, null);
                    break;
                case "PUBLISHMENULOOK":
                    this.btnxz_Click(null, null);
                    break;
                case "PUBLISHMENUCOPY":
                    this.btncr_Click(null, null);
                    break;
                case "PUBLISHMENUDEL":
                    this.btnsc_Click(null, null);
                    break;
                case "PUBLISHMENUSETTING":
                    this.btncopy_Click(null, null);
                    break;
                case "PUBLISHMENUEDIT":
                    this.btnpaste_Click(null, null);
                    break;
            }
        }

        #endregion

        #region 打印
        /// <summary>
        /// 打印目次表
        /// </summary>
        public void PrintFlex()
        {
            // Prints the table scaled to the page width, with a uniform margin of 48 on every side
            // and the title "目次".
            double dMargin = 48;// 页边距
            var windowsMode = ScaleMode.PageWidth;
            this.frmmenchuangview.dgmcb.Print("目次", windowsMode,
                new Thickness(dMargin), 20);
        }
        #endregion

        #region 后期增加项
        /// <summary>
        /// 选择目次，列出引用该目次的工料清单
        /// </summary>
        public void RefreshZhysForSelection()
        {
            
            // The list is only built when a row is selected and the second tab (index 1) is
            // active.
            if (SelectedMc == null) return;
            int index = this.frmmenchuangview.tabMC.SelectedIndex;
            if (index != 1) return;
            // The same reference text as elsewhere, without its trailing "+".
            var strRowGuid = "**" + "=" + SelectedMc.Sjbh + " +" + SelectedMc.Jsgs;
            ListGlZhys =
                this.frmmenchuangview.gcvm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(
                    this.frmmenchuangview.gcvm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).
                    ToList().
                    Where(h => h.ListGclJss.Any(h2 => h2.Jss.IndexOf(strRowGuid, StringComparison.Ordinal) >= 0)).
                    ToObservableCollection();

            // 序号重排
            int i = 1;
            // Numbers the listed items 1 to n in their Xh fields for display.
            ListGlZhys.ForEach(item => item.Xh = (i++).ToString());

            // The header uses the row at the grid's current selection, with spaces around the plus
            // sign.
            var dglRow = this.frmmenchuangview.dgmcb.Selection.Row;
            var p = this.frmmenchuangview.dgmcb.Rows[dglRow].DataItem as ZaoJia_GC_McTable;
            this.frmmenchuangview.hname.Header = "**=" + p.Sjbh + " + " + p.Jsgs + "";
        }
        #endregion
    }
}
