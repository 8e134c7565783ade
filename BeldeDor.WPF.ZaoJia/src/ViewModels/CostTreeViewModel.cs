/*
 * Sets up an estimate window's project tree and its four item grids (dg_rg, dg_cl, dg_jx, dg_jxcl)
 * of StrcutRcjHz rows, and attaches the edit, key, mouse, window and button handlers in the
 * constructor. The BeginningEdit handlers decide which rows and columns may be edited and keep the
 * old value in lastCellText. On dg_cl, EvaluateCellExpression turns typed arithmetic into a number
 * before the CellEditEnded handler runs. Loading resets the project, rebuilds the lists and hides
 * category-12 rows in dg_jxcl. Closing asks for confirmation based on isBusy and hasChanges, and
 * the Closed handler saves the difference settings.
 */
#region Using Directives

using Caliburn.Micro;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using ProjectViews = BeldeDor.WPF.ZaoJia.Views.ProjectViews;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.WPF.FlexGrid;
using SelectionMode = C1.WPF.FlexGrid.SelectionMode;
using BeldeDor.WPF.ZaoJia.Common;

#endregion

namespace BeldeDor.WPF.ZaoJia.ViewModels
{

#pragma warning disable 169
    public partial class CostTreeViewModel : ModelBase
    {
        #region Fields
        #region 保护字段
        /// <summary>
        /// Window passed to the constructor; every handler reaches the grids, buttons and the
        /// project (xmpro) through it.
        /// </summary>
        private EstimateView view;
        /// <summary>
        /// Value of the Csdj, Hsdj or Sjfl cell as it was before the edit, written with the
        /// invariant culture by OnClBeginningEdit and OnJxClBeginningEdit.
        /// </summary>
        private string lastCellText;
        /// <summary>
        /// Checked first in ConfirmClose; when true, only its question is asked and hasChanges is
        /// not consulted.
        /// </summary>
        bool isBusy;
        /// <summary>
        /// Consulted by ConfirmClose only when isBusy is false.
        /// </summary>
        bool hasChanges;
        bool clearLocks;
        private ObservableCollection<StrcutRcjHz> pendingItems;
        private ObservableCollection<StrcutRcjHz> clItemsCache;
        private ObservableCollection<StrcutRcjHz> jxItemsCache;
        private ObservableCollection<StrcutRcjHz> jxClItemsCache;
        private ObservableCollection<ZaoJia_PropertyXz> projectTreeCache;
        private ObservableCollection<ProjectViews.GcItem> projectItemsCache;
        /// <summary>
        /// Set to true when an edit starts. OnJxBeginningEdit sets it before its lock check, while
        /// the other two handlers set it only after their row checks pass.
        /// </summary>
        private bool isEditing;
        private List<string> dekIds;
        #endregion


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CostTreeViewModel" /> class.
        /// </summary>
        public CostTreeViewModel(EstimateView _dgcxxj)
        {

            // Start with both close-prompt flags off and no remembered cell text.
            lastCellText = string.Empty;
            isBusy = false;
            hasChanges = false;
            clearLocks = false;
            dekIds = new List<string>();
            //获取窗口对象
            view = _dgcxxj;

            // The tree list and the four grid lists are created empty here, before any load
            // handler can run.
            ListXmtree = new ObservableCollection<ZaoJia_PropertyXz>();
            ListRg = new ObservableCollection<StrcutRcjHz>();
            ListCl = new ObservableCollection<StrcutRcjHz>();
            ListJx = new ObservableCollection<StrcutRcjHz>();
            ListJxCl = new ObservableCollection<StrcutRcjHz>();

            // The tree uses the plain default setup, and the four item grids use the numbered
            // variant; all of them select whole row ranges.
            view.fgXMTree.SetFgDefault(SelectionMode.RowRange);
            view.dg_rg.SetFgDefaultShowNum(SelectionMode.RowRange);
            view.dg_cl.SetFgDefaultShowNum(SelectionMode.RowRange);
            view.dg_jx.SetFgDefaultShowNum(SelectionMode.RowRange);
            view.dg_jxcl.SetFgDefaultShowNum(SelectionMode.RowRange);

            // Only dg_cl gets custom Enter handling and sorting. Its Enter key is then processed
            // by HandleEnterKeyNavigation through PreviewKeyDown.
            view.dg_cl.KeyActionEnter = KeyAction.Custom;
            view.dg_cl.AllowSorting = true;

            // Each grid gets its own instance of the cell factory.
            view.dg_rg.CellFactory = new ProjectViews.XmClCellFactory();
            view.dg_cl.CellFactory = new ProjectViews.XmClCellFactory();
            view.dg_jx.CellFactory = new ProjectViews.XmClCellFactory();
            view.dg_jxcl.CellFactory = new ProjectViews.XmClCellFactory();
            //禁止修改虚拟列特效
            view.dg_rg.BeginningEdit += new EventHandler<CellEditEventArgs>(ValidateCellEdit);
            // dg_rg uses ValidateCellEdit, while the other three grids get handlers from below,
            // each with its own row and column rules.
            view.dg_cl.BeginningEdit += new EventHandler<CellEditEventArgs>(OnClBeginningEdit);
            view.dg_jx.BeginningEdit += new EventHandler<CellEditEventArgs>(OnJxBeginningEdit);
            view.dg_jxcl.BeginningEdit += new EventHandler<CellEditEventArgs>(OnJxClBeginningEdit);
            //计算器功能
            view.dg_rg.CellEditEnded += new EventHandler<CellEditEventArgs>(CommitBasePriceEditCopy);
            view.dg_jx.CellEditEnded += new EventHandler<CellEditEventArgs>(CommitBasePriceEdit);
            // On dg_cl, CellEditEnding (EvaluateCellExpression) fires before CellEditEnded
            // (CommitCellEdit), so a typed formula is replaced by its result before the commit
            // sees the text.
            view.dg_cl.CellEditEnded += new EventHandler<CellEditEventArgs>(CommitCellEdit);
            view.dg_cl.CellEditEnding += new EventHandler<CellEditEventArgs>(EvaluateCellExpression);
            view.dg_jxcl.CellEditEnded += new EventHandler<CellEditEventArgs>(CommitCellEditSilently);
            //注册事件
            view.Loaded += new RoutedEventHandler(OnViewLoaded);
            view.Closing += new System.ComponentModel.CancelEventHandler(ConfirmClose);
            view.Closed += new EventHandler(OnViewClosed);
            //绑定右键菜单
            view.dg_rg.MouseRightButtonDown += new MouseButtonEventHandler(RightClickSelectRowRoutes);
            view.dg_cl.MouseRightButtonDown += new MouseButtonEventHandler(RightClickSelectRowAlt);
            view.dg_jx.MouseRightButtonDown += new MouseButtonEventHandler(RightClickSelectRowCopy);
            view.dg_jxcl.MouseRightButtonDown += new MouseButtonEventHandler(RightClickSelectRow);
            //绑定回车键
            view.dg_cl.PreviewKeyDown += new KeyEventHandler(HandleEnterKeyNavigation);
            view.CmdSee.Click += btnrcjfb_Click;
            //其他工程
            view.CmdQTGC.Click += UpdateBtnClick;
            view.CmdApply.Click += new RoutedEventHandler(OnSyncClick);
            //还原所有数据
            view.btnHuifu.Click += OnRestoreClick;
            //退出
            view.CmdExit.Click += OnCloseClicked;
            //查询材料
            view.btnChaX.Click += OnSearchClick;
            view.txtGjz.KeyUp += OnSearchKeyUp;
            // These lambdas ignore the sender and arguments. PlSelectGc receives 1 from the select
            // button and 0 from the cancel button.
            view.PopAddGc.Click += (s, e) => AddFile();
            view.PopDelGc.Click += (s, e) => DeleteFile();
            view.CmdUpSel.Click += (s, e) => PlSelectGc(1);
            view.CmdUpCancel.Click += (s, e) => PlSelectGc(0);
            view.BtnQuRgzdj.Click += (s, e) => BtnQuRgzdjClick();
            view.btnQJGWJ.Click += (s, e) => ShowClxxjDialog();
            view.CmdXFJG.Click += (s, e) => ApplyRatioToSelection();
            // The four scale buttons share OnScaleItemsClick.
            view.btnxfjg.Click += OnScaleItemsClick;
            view.btnxfcljg.Click += OnScaleItemsClick;
            view.btnxfjxjg.Click += OnScaleItemsClick;
            view.btnxfjxcljg.Click += OnScaleItemsClick;
            view.btnHfSl.Click += (s, e) => RestoreSjflForSelected();
            view.btnupdateWs.Click += (s, e) => ApplyPriceToSelected();
            view.btnupdateAllWs.Click += (s, e) => SelRcjJgAllWs();
            view.btnxsjxylf.Click += (s, e) => XianShiJxylf();


            //绑定对象
            ListXmDeRcj = new BindableCollection<ProjectViews.GcItem>();
            LoadLaborCombo();
            LoadDifferSetting();


        }

        /// <summary>
        /// Handles the Mc, Hsdj and Csdj columns of dg_cl, which reach the same code by case
        /// fall-through. If the editor text is numbers joined by operators, the text is replaced
        /// with the calculated value. For example, "12*1.5" matches and becomes the calculator's
        /// result, and "-3+4" matches because each number may carry a leading minus. A plain "12"
        /// has no operator, so it does not match and is left as typed.
        /// </summary>
        private void EvaluateCellExpression(object sender, CellEditEventArgs e)
        {
            var Fg = sender as C1FlexGrid;

            // Row or column indexes outside the grid skip the handler without doing anything.
            if (e.Row < Fg.Rows.Count)
                if (e.Row >= 0)
                    if (e.Column < Fg.Columns.Count)
                        if (e.Column >= 0)
                        {
                            var cols = Fg.Columns[e.Column].BoundPropertyName;
                            switch (cols)
                            {
                                case "RcjHz.Mc":

                                case "RcjHz.Hsdj":

                                case "RcjHz.Csdj":
                                    //公式计算 采用正则检测数据合法性
                                    var CellChild = Fg.ActiveEditor as Border;
                                    if (CellChild != null)
                                    {
                                        var CellEdit = CellChild.Child as TextBox;
                                        if (CellEdit != null)
                                            if (Regex.IsMatch(CellEdit.Text, "^((\\-?\\d+.?\\d*)[-+*/><])+(\\-?\\d+.?\\d*)$"))
                                            {
                                                var strSrcXs = CellEdit.Text;
                                                // Any A, B or M characters are removed before the
                                                // text goes to the calculator.
                                                strSrcXs = strSrcXs.Replace("A", "");
                                                strSrcXs = strSrcXs.Replace("B", "");
                                                strSrcXs = strSrcXs.Replace("M", "");

                                                var calcengine = new Common.CalExpression.Calcengine();

                                                var d = calcengine.Evaluate(strSrcXs);

                                                // Writing the result back into the editor makes the
                                                // number, not the formula, the value that gets
                                                // committed.
                                                CellEdit.Text = d.ToString();

                                            }
                                    }

                                    break;


                            }
                        }
        }
        /// <summary>
        /// 回车键切换单元格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleEnterKeyNavigation(object sender, KeyEventArgs e)
        {
            // Handles only Enter, and does nothing on an empty grid or when no row is selected.
            // After the edit is finished, the selection moves one row down into a column chosen by
            // the current one: Csdj goes to Xxj, Hsdj to SjQj and Sjfl to Dej. For example, Enter
            // on Hsdj in row 3 of 10 selects row 4 in the SjQj column. On the last row the
            // selection stays put, and any other column simply finishes the edit and refocuses the
            // grid.
            var cfg = sender as C1FlexGrid;
            switch (e.Key)
            {
                case Key.Enter:
                    if (cfg.Rows.Count != 0)
                    {
                        if (cfg.Selection.Row == -1) return;
                        var crd = cfg.Rows[cfg.Selection.Row].DataItem as StrcutRcjHz;
                        var cols = cfg.Columns[cfg.Selection.Column].BoundPropertyName;
                        switch (cols)
                        {
                            case "RcjHz.Csdj":
                                cfg.FinishEditing();
                                if (cfg.Selection.Row != cfg.Rows.Count - 1)
                                {
                                    var j = cfg.Selection.Row;

                                    cfg.Select(j + 1, cfg.Columns["RcjHz.Xxj"].Index, true);
                                }
                                break;
                            case "RcjHz.Hsdj":
                                cfg.FinishEditing();
                                if (cfg.Selection.Row != cfg.Rows.Count - 1)
                                {
                                    var j = cfg.Selection.Row;

                                    cfg.Select(j + 1, cfg.Columns["RcjHz.SjQj"].Index, true);
                                }

                                break;
                            case "RcjHz.Sjfl":
                                cfg.FinishEditing();
                                if (cfg.Selection.Row != cfg.Rows.Count - 1)
                                {
                                    var j = cfg.Selection.Row;

                                    cfg.Select(j + 1, cfg.Columns["RcjHz.Dej"].Index, true);
                                }

                                break;
                            default:
                                cfg.FinishEditing();
                                cfg.Focus();
                                break;




                        }


                    }
                    break;
            }

        }
        /// <summary>
        /// 窗口加载过程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // With no project on the view, the window stays empty and the restore button is left
            // as it is.
            if (view.xmpro == null) return;
            ResetProject();
            //绑定人材机信息
            RebuildRcjLists();
            // The restore button starts disabled after every load.
            this.view.btnHuifu.IsEnabled = false;

            // Runs after the lists are rebuilt, because it hides only the rows dg_jxcl holds at
            // the moment of the call.
            HideRowsOfLevel12();

        }

        /// <summary>
        /// Hides dg_jxcl rows whose RcjLbMx is 12. OnJxClBeginningEdit also refuses edits on these
        /// rows.
        /// </summary>
        private void HideRowsOfLevel12()
        {
            foreach (var row in this.view.dg_jxcl.Rows)
            {
                var cfb = row.DataItem as StrcutRcjHz;
                if (cfb.RcjHz.RcjLbMx == 12)
                    row.Visible = false;
            }
        }
        #region Methods



        /// <summary>
        /// 关闭窗口时进行资源释放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnViewClosed(object sender, EventArgs e)
        {
            // Saves the settings that LoadDifferSetting read in the constructor, then forces a
            // garbage collection.
            SaveDifferSetting();
            GC.Collect();
        }

        /// <summary>
        /// 树形菜单绑定操作
        /// </summary>
        /// <param name="sender"></param>
        public void ChangeIsShow_Click(object sender)
        {
            // Expects the check box to sit directly in a Grid whose DataContext is the tree node.
            // The node's IsSelected takes the box's checked state, and then the item lists are
            // rebuilt.
            var s =
                ((sender as CheckBox).Parent as Grid).DataContext as ZaoJia_PropertyXz;

            s.IsSelected = (sender as CheckBox).IsChecked.Value;

            //更新窗口数据


            RebuildRcjLists();


        }


        void OnSearchKeyUp(object sender, KeyEventArgs e)
        {

            // Enter in the keyword box runs the same search as the button; nulls are passed
            // because OnSearchClick does not use its arguments.
            switch (e.Key)
            {
                case System.Windows.Input.Key.Enter:
                    OnSearchClick(null, null);
                    break;
                default:
                    break;
            }
        }

        void OnSearchClick(object sender, RoutedEventArgs e)
        {
            //根据输入查询内容
            try
            {
                // A blank or whitespace-only keyword makes every dg_cl row visible again.
                // Otherwise, only rows whose Mc contains the untrimmed keyword are shown, and the
                // match is case-sensitive. For example, "ab" keeps "cab" but hides "AB". Any
                // exception ends the loop silently, and rows already handled keep their new
                // visibility.
                var gjz = view.txtGjz.Text;
                if (string.IsNullOrEmpty(gjz.Trim()))
                {
                    for (int i = 0; i < this.view.dg_cl.Rows.Count; i++)
                    {

                        this.view.dg_cl.Rows[i].Visible = true;
                    }
                    return;

                }
                for (int i = 0; i < this.view.dg_cl.Rows.Count; i++)
                {
                    var obj = this.view.dg_cl.Rows[i].DataItem as StrcutRcjHz;
                    if (obj.RcjHz.Mc.Contains(gjz))
                    {
                        this.view.dg_cl.Rows[i].Visible = true;
                    }
                    else
                    {
                        this.view.dg_cl.Rows[i].Visible = false;
                    }

                }


            }
            catch (Exception)
            {


            }


        }



        /// <summary>
        /// 窗口关闭前提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfirmClose(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // On either question, No cancels the close and Yes lets the window close. This handler
            // itself saves and restores nothing.
            if (isBusy)
            {
                MessageBoxResult res = MessageBox.Show("人材机信息已修改,是否需要保存人材机文件?", "人材机文件", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (res == MessageBoxResult.No)

                    e.Cancel = true;

            }
            else
            {
                if (hasChanges)
                {
                    MessageBoxResult res = MessageBox.Show("明细信息已修改,是否需要恢复定额价格?", "人材机文件", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (res == MessageBoxResult.No)

                        e.Cancel = true;

                }

            }



        }



        #endregion

        /// <summary>
        /// On dg_jx, only the Mc column of an unlocked row can be edited. A row without a
        /// StrcutRcjHz item returns without cancelling, so its edit goes ahead.
        /// </summary>
        private void OnJxBeginningEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid fg = sender as C1FlexGrid;
            if (e.Row < fg.Rows.Count)
                if (e.Row >= 0)
                    if (e.Column < fg.Columns.Count)
                        if (e.Column >= 0)
                        {
                            isEditing = true;
                            StrcutRcjHz s = fg.Rows[e.Row].DataItem as StrcutRcjHz;

                            if (s == null) return;

                            if (s.RcjHz.IsLock)
                            {
                                e.Cancel = true;
                                return;
                            }

                            var c = fg.Columns[e.Column].BoundPropertyName;
                            switch (c)
                            {
                                case "RcjHz.Mc":
                                    break;
                                default:
                                    e.Cancel = true;
                                    return;
                            }






                        }
        }

        /// <summary>
        /// The checks run in order. Category-12 rows are refused, then rows marked IsJg, IsZg or
        /// IsLock are refused. Only Csdj, Hsdj and Sjfl are editable, and isEditing is already true
        /// when another column is refused.
        /// </summary>
        private void OnJxClBeginningEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid fg = sender as C1FlexGrid;
            if (e.Row < fg.Rows.Count)
                if (e.Row >= 0)
                    if (e.Column < fg.Columns.Count)
                        if (e.Column >= 0)
                        {
                            StrcutRcjHz s = fg.Rows[e.Row].DataItem as StrcutRcjHz;

                            if (s == null) return;

                            if (s.RcjHz.RcjLbMx == 12)
                            {
                                e.Cancel = true;
                                return;
                            }

                            if (((s.RcjHz.IsJg || s.RcjHz.IsZg) || s.RcjHz.IsLock))
                            {
                                e.Cancel = true;
                                return;

                            }
                            isEditing = true;


                            var c = fg.Columns[e.Column].BoundPropertyName;

                            switch (c)
                            {
                                case "RcjHz.Csdj":
                                    // The invariant culture keeps the decimal point fixed, so 1.5
                                    // is stored as "1.5" whatever the user's locale.
                                    lastCellText = s.RcjHz.Csdj.ToString(CultureInfo.InvariantCulture); // 取得改前的数据
                                    break;
                                case "RcjHz.Hsdj":
                                    lastCellText = s.RcjHz.Hsdj.ToString(CultureInfo.InvariantCulture); // 取得改前的数据
                                    break;
                                case "RcjHz.Sjfl":
                                    lastCellText = s.RcjHz.Sjfl.ToString(CultureInfo.InvariantCulture); // 取得改前的数据
                                    break;

                                default:
                                    e.Cancel = true;
                                    return;




                            }
                        }
        }

        /// <summary>
        /// Uses the same rules as OnJxClBeginningEdit, except for the category check. Instead of
        /// category 12, it refuses category-4 rows whose Dej and Xxj are both zero. For example,
        /// RcjLbMx 4 with Dej 0 and Xxj 2.5 passes that check.
        /// </summary>
        private void OnClBeginningEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid fg = sender as C1FlexGrid;
            if (e.Row < fg.Rows.Count)
                if (e.Row >= 0)
                    if (e.Column < fg.Columns.Count)
                        if (e.Column >= 0)
                        {
                            StrcutRcjHz s = fg.Rows[e.Row].DataItem as StrcutRcjHz;

                            if (s == null) return;

                            if (((s.RcjHz.IsJg || s.RcjHz.IsZg) || s.RcjHz.IsLock))
                            {
                                e.Cancel = true;
                                return;

                            }

                            // Both prices must be zero for the refusal, so one non-zero value is
                            // enough to allow the edit.
                            if (s.RcjHz.RcjLbMx == 4 && s.RcjHz.Dej == 0 && s.RcjHz.Xxj == 0)
                            {
                                e.Cancel = true;
                                return;
                            }
                            isEditing = true;


                            var c = fg.Columns[e.Column].BoundPropertyName;

                            switch (c)
                            {
                                case "RcjHz.Csdj":
                                    lastCellText = s.RcjHz.Csdj.ToString(CultureInfo.InvariantCulture); // 取得改前的数据
                                    break;
                                case "RcjHz.Hsdj":
                                    lastCellText = s.RcjHz.Hsdj.ToString(CultureInfo.InvariantCulture); // 取得改前的数据
                                    break;
                                case "RcjHz.Sjfl":
                                    lastCellText = s.RcjHz.Sjfl.ToString(CultureInfo.InvariantCulture); // 取得改前的数据
                                    break;

                                default:
                                    e.Cancel = true;
                                    return;




                            }
                        }

        }
        #endregion




    }
}
