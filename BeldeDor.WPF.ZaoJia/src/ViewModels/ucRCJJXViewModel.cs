/*
 * A view model for the machinery grid that configures the grid, fills it and turns cell edits into
 * undo steps on the unit project. The constructor sets up the grid and hooks four grid and view
 * events. The first Loaded event builds ListJx from the unit project's records. During an edit,
 * dg_jx_BeginningEdit creates the undo object and saves the starting value. dg_jx_CellEditEnded
 * then compares against that value and pushes one undo step, so the two handlers must run as a
 * pair. The public commands hand off to the rcjhz view model, which is reached through the owning
 * project view.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ucRCJJXViewModel : ModelBase, IDisposable
    {
        #region 属性

        private ucRCJJXView View;

        /// <summary>
        /// 用于配置界面显示
        /// </summary>
        public bool BolXianShi = false;
        /// <summary>
        /// Text of the edited cell when editing began; dg_jx_CellEditEnded compares against it to
        /// skip unchanged edits.
        /// </summary>
        private string strColumnValue;
        private ObservableCollection<RcjRecord> _listjx;
        /// <summary>
        /// Undo object created in dg_jx_BeginningEdit for the Xxj or Bz column and completed in
        /// dg_jx_CellEditEnded; it stays null until the first such edit begins.
        /// </summary>
        private UndoRedoRcjHz ur;
        /// <summary>
        /// Set by dg_jx_BeginningEdit for rows that are not IsJs and reset after one CellEditEnded,
        /// so each begun edit allows at most one commit.
        /// </summary>
        private bool IsClickShowEdit;
        private bool IsSaving;
        private UserDef_FontStyle yssFont;
        public UserDef_FontStyle YssFont
        {
            get { return yssFont; }
            set
            {
                yssFont = value;
                OnPropertyChanged("YssFont");
            }
        }

        public ObservableCollection<RcjRecord> ListJx
        {
            get { return _listjx; }
            set
            {
                if (_listjx != value)
                {
                    _listjx = value;
                    OnPropertyChanged("ListJx");
                }
            }
        } 
        #endregion

        #region 构造函数
        public ucRCJJXViewModel(ucRCJJXView _ucRcjJx)
        {
            BolXianShi = false;
            View = _ucRcjJx;
            // Row-range selection lets the rcjhz view model act on several selected rows at once.
            View.dg_jx.SetFgDefaultShowNum(SelectionMode.RowRange);
            View.dg_jx.CellFactory = new ClCellFactory();
            View.dg_jx.AllowSorting = true;

            // Loaded can fire more than once, so View_Loaded guards with BolXianShi.
            View.Loaded += View_Loaded;
            View.dg_jx.BeginningEdit += dg_jx_BeginningEdit;
            View.dg_jx.CellEditEnded += dg_jx_CellEditEnded;
            View.dg_jx.SelectionChanged += dg_jx_SelectionChanged;

            ListJx = new ObservableCollection<RcjRecord>();
            YssFont = GlobalZaoJia.gSet.UserDef.Fonts.YssFont;
        }

        /// <summary>
        /// FlexGrid选择的相应改变事件处理函数。
        /// </summary>
        /// <param name="a">消息发送者</param>
        /// <param name="b">FlexGrid选择改变的参数模型</param>
        private void dg_jx_SelectionChanged(object a, CellRangeEventArgs b)
        {
            // Every selection change refreshes the rcjhz view model's detail display for the new
            // selection.
            View.gongchengView.vm.rcjhz.vm.ShowDyde();
        }

        /// <summary>
        /// 用于接收Loaded消息
        /// </summary>
        /// <param name="a">消息发送者</param>
        /// <param name="b">消息参数模型</param>
        private void View_Loaded(object a, RoutedEventArgs b)
        {
            // Because of this guard, the list is built only on the first load; later loads keep
            // the existing ListJx until XianShiJx is called directly.
            if (BolXianShi) return;
            XianShiJx();
            BolXianShi = true;
        }

        /// <summary>
        /// FlexGrid编辑结束后的消息接收
        /// </summary>
        /// <param name="a">消息发送者</param>
        /// <param name="b">消息参数</param>
        private void dg_jx_CellEditEnded(object a, CellEditEventArgs b)
        {
            string cname = string.Empty;
            if (!IsClickShowEdit)
            {
                //解决点击单元格进入编辑模式后不做任何修改就失去焦点导致重复的无谓操作的问题
                b.Cancel = true;
                return;
            }

            // Reset before the range checks, so an edit that returns early still uses up its
            // permission.
            IsClickShowEdit = false;

            var flexGrid = a as C1FlexGrid;
            if (b.Row >= flexGrid.Rows.Count || b.Row < 0)
                return;
            if (b.Column >= flexGrid.Columns.Count || b.Column < 0)
                return;
            var itemSubject = flexGrid.Rows[b.Row].DataItem as RcjRecord;
            var cn = flexGrid.Columns[b.Column].BoundPropertyName;

            // Only Xxj and Bz produce an undo step; an edit in any other column returns here
            // without touching ur.
            switch (cn)
            {
                case "Xxj":  //市场价
                    {
                        // Xxj is compared formatted with the invariant culture,
                        // the same format captured in strColumnValue at edit start, so an
                        // unchanged value matches regardless of the user's locale and no undo step
                        // or recalculation is recorded.
                        if (itemSubject.Xxj.ToString(System.Globalization.CultureInfo.InvariantCulture) == strColumnValue)
                        {
                            return;
                        }
                        // Pushes the new market price into the rcjhz summary before the undo state
                        // is saved, so the saved state includes its effects.
                        View.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(itemSubject, 0);
                        cname = "修改工程_单位工程_人材机_机械消耗量系数";
                        //强制计算
                        View.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                        break;
                    }
                case "Bz":  //备注
                    {
                        if (itemSubject.Bz == strColumnValue)
                        {
                            return;
                        }
                        cname = "修改工程_单位工程_人材机_机械台班组成_备注";
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
            flexGrid.Invalidate();

            // Must come after the update above so the new state reflects it. The undo object comes
            // from dg_jx_BeginningEdit for this same edit, and InsertInUnDoRedo then files it
            // under cname in the unit project's undo history.
            ur.SaveNewState();
            View.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(ur, cname, "", default(HuanSuan));
        }

        /// <summary>
        /// 开始FlexGrid点击编辑设置
        /// </summary>
        /// <param name="a">消息发送者</param>
        /// <param name="b">消息参数</param>
        private void dg_jx_BeginningEdit(object a, CellEditEventArgs b)
        {
            var flexGrid = a as C1FlexGrid;
            // Ends any edit in progress in another grid before this grid becomes the active one.
            // This keeps at most one grid in edit mode across the application.
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            GlobalZaoJia.ActiveFlexGrid = flexGrid;
            if (b.Row >= flexGrid.Rows.Count || b.Row < 0)
            {
                b.Cancel = true;
                return;
            }
            if (b.Column >= flexGrid.Columns.Count || b.Column < 0)
                return;
            var itemSubject = flexGrid.Rows[b.Row].DataItem as RcjRecord;
            // Rows flagged IsJs can't be edited in any column.
            if (itemSubject.IsJs)
            {
                b.Cancel = true;
                return;
            }
            IsClickShowEdit = true;
            Column column = flexGrid.Columns[b.Column];
            var cname = column.BoundPropertyName;

            // On locked rows, the price, category, code and tab columns are read-only, while Bz
            // stays editable.
            if ((cname == "Xxj"     //市场价
                || cname == "RcjLb"      //人材机类别
                || cname == "TreeCode"   //单位名称
                || cname == "Tab"        //编号
                || cname == "LockedColumn")
                && itemSubject.IsLock)
            {
                b.Cancel = true;
            }
            else
            {
                switch (cname)
                {
                case "Xxj":  //市场价
                    // Besides Xxj, the undo object tracks Flag, TabZhList and ZhimorxhList,
                    // because changing the price can also change those properties.
                    ur = new UndoRedoRcjHz(ObjType.RcjHz, itemSubject, false,
                        new List<string>
                            {
                                "Xxj",
                                UndoRedoRcjHz_PropertyName.Flag,
                                UndoRedoRcjHz_PropertyName.TabZhList,
                                UndoRedoRcjHz_PropertyName.ZhimorxhList
                            },
                        Operate.Modify, View.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.NeedToCalculate);
                    strColumnValue = itemSubject.Xxj.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "Bz":  //备注
                    ur = new UndoRedoRcjHz(ObjType.RcjHz, itemSubject, false,
                        new List<string>
                            {
                                "Bz",
                            },
                        Operate.Modify, View.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.NeedToCalculate);
                    // Bz is kept as the raw string. If it was null before and after the edit, the
                    // == check in dg_jx_CellEditEnded sees them as equal and records nothing.
                    strColumnValue = itemSubject.Bz;
                    break;
                default:
                    break;
                }
            }
        }
        #endregion

        #region 功能函数
        /// <summary>
        /// 限制机械的显示
        /// </summary>
        public void XianShiJx()
        {
            // Takes the unit project's records, keeps those with RcjLb 3 and RcjLbMx 0, and sorts
            // them with mode 1. Assigning through ListJx replaces the whole collection and raises
            // the change notification, so the grid rebinds.
            ListJx = GcDataInitial.RcjhzListSort(GcDataInitial.RcjhzListBySl(View.gongchengView.vm.Dwgc_property)
                .Where(h => h.RcjLb == 3 && h.RcjLbMx == 0).ToList(), 1);
        }

        public void Dispose()
        {
            // Only the list reference is released; the event subscriptions made in the constructor
            // are left in place.
            _listjx = null;
        }
        /// <summary>
        /// 系数法人材机换算处理。
        /// </summary>
        public void XFRcjHl_Sel()
        {
            // Each public command from here on calls straight into the rcjhz view model through
            // View, so it requires the view to be attached to its project view.
            View.gongchengView.vm.rcjhz.vm.ApplyRcjCoefficient();
        }
        /// <summary>
        /// 汇总机械消耗量。
        /// </summary>
        public void SumRcjXx()
        {
            View.gongchengView.vm.rcjhz.vm.ShowSumTotals();
        }
        /// <summary>
        /// 机械组成中机械/辅材行的切换处理。
        /// </summary>
        public void JxQieHuanCF()
        {
            View.gongchengView.vm.rcjhz.vm.SplitSelectedRows();
        }
        /// <summary>
        /// 机械组成表中进入取消机械消耗量方式的计算过程。
        /// </summary>
        public void QxJxJiSuan()
        {
            View.gongchengView.vm.rcjhz.vm.UnmarkSelectedAsJs();
        }
        /// <summary>
        /// 机械组成表中进入机械消耗量方式的计算过程。
        /// </summary>
        public void JxJiSuan()
        {
            View.gongchengView.vm.rcjhz.vm.JiSuanJx();
        }
        #endregion
    }
}
