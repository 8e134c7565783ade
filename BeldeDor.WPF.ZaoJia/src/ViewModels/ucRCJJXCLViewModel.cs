/*
 * Shows one project's RcjRecord rows that have RcjLb 3 and a nonzero RcjLbMx in the dg_jxcl grid
 * of the view passed to the constructor, and turns cell edits into updates and undo entries. The
 * rows come from GcDataInitial over the project's Dwgc_property, are bound through ListJxycl, and
 * are filled on the view's first Loaded. Each edit is a two-step pair: BeginningEdit captures the
 * starting value in sTongGuoSuanBeginZ, builds an UndoRedoRcjHz over the affected property names
 * and sets CanSaveRcj. CellEditEnded then uses that state to compare values, apply the change
 * through the rcjhz view model and push the undo entry. Selection refreshes and totals are handed
 * to that same rcjhz view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using System.Globalization;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 人材机构成分析视图模型
    /// </summary>
    public class ucRCJJXCLViewModel : ModelBase, IDisposable
    {

        #region 字段

        //人材机构成材料价差视图
        BeldeDor.WPF.ZaoJia.Views.ucRCJJXCLView rcjjxcl;

        //是否显示
        public bool BolXianShi = false;

        //目标数值
        string sTongGuoSuanBeginZ = null;

        //记录：人材单位、数量、系数对象
        UndoRedoRcjHz undo_redo = null;

        //是否允许保存
        bool CanSaveRcj = false;
        #endregion

        #region 属性

        //自定义字体属性
        BeldeDor.WPF.ZaoJia.Models.UserDef_FontStyle yssFont = null;
        /// <summary>
        /// Raises change notification on every set, even when the same font object is assigned
        /// again.
        /// </summary>
        public BeldeDor.WPF.ZaoJia.Models.UserDef_FontStyle YssFont
        {
            get { return yssFont; }
            set
            {
                yssFont = value;
                OnPropertyChanged("YssFont");
            }
        }

        /// <summary>
        /// 材料集合
        /// </summary>
        ObservableCollection<RcjRecord> listJxycl = null;
        /// <summary>
        /// Bound to the grid, so replacing the whole collection, as XianShiJxcl does, refreshes
        /// every row; the setter notifies only when a different instance, or null, is assigned.
        /// </summary>
        public ObservableCollection<RcjRecord> ListJxycl
        {
            get
            {
                return listJxycl;
            }
            set
            {
                if (listJxycl != value)
                {
                    listJxycl = value;
                    OnPropertyChanged("ListJxycl");
                }
            }

        }
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_ucRcjJxcl"></param>
        public ucRCJJXCLViewModel(BeldeDor.WPF.ZaoJia.Views.ucRCJJXCLView _ucRcjJxcl)
        {
            // BolXianShi is public, so clearing it elsewhere makes the next Loaded rebuild the
            // list.
            BolXianShi = false;

            rcjjxcl = _ucRcjJxcl;

            //表格外观设置
            rcjjxcl.dg_jxcl.SetFgDefaultShowNum(SelectionMode.RowRange);
            // Sorting is enabled, so row order on screen can differ from ListJxycl order; the edit
            // handlers therefore read each row's DataItem instead of indexing the list.
            rcjjxcl.dg_jxcl.CellFactory = new ClCellFactory();
            rcjjxcl.dg_jxcl.AllowSorting = true;

            //事件
            rcjjxcl.Loaded += rcjjxcl_Loaded;
            // These two handlers work as a pair: CellEditEnded consumes the state that
            // BeginningEdit leaves in sTongGuoSuanBeginZ, undo_redo and CanSaveRcj.
            rcjjxcl.dg_jxcl.BeginningEdit += dg_jxcl_BeginningEdit;
            rcjjxcl.dg_jxcl.CellEditEnded += dg_jxcl_CellEditEnded;
            rcjjxcl.dg_jxcl.SelectionChanged += dg_jxcl_SelectionChanged;

            // Starts empty so the binding has a collection before the first Loaded fills it.
            ListJxycl = new ObservableCollection<RcjRecord>();
            // The font is read once from the global user settings; later changes there are not
            // picked up unless YssFont is set again.
            YssFont = GlobalZaoJia.gSet.UserDef.Fonts.YssFont;
        }

        /// <summary>
        /// 选中变化事件
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void dg_jxcl_SelectionChanged(object a, CellRangeEventArgs b)
        {
            // Every selection change in this grid asks the rcjhz view model to refresh through
            // ShowDyde.
            rcjjxcl.gongchengView.vm.rcjhz.vm.ShowDyde();
        }

        /// <summary>
        /// 载入
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void rcjjxcl_Loaded(object a, RoutedEventArgs b)
        {
            // WPF raises Loaded each time the view is attached to the visual tree again, so the
            // flag limits the list build to the first load.
            if (BolXianShi) return;
            XianShiJxcl();
            BolXianShi = true;
        }

        /// <summary>
        /// 结束编辑时保存人材机单价
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void dg_jxcl_CellEditEnded(object a, CellEditEventArgs b)
        {
            // Description stored with the undo entry; it stays empty only on paths that return
            // before it is used.
            string question = string.Empty;
            // Only a BeginningEdit that passed the IsJs check sets CanSaveRcj; without it the edit
            // is cancelled and nothing is saved.
            if (!CanSaveRcj)
            {
                b.Cancel = true;
                return;
            }
            // Cleared at once, so a second end event without a matching begin cannot save again.
            CanSaveRcj = false;


            C1FlexGrid dgInfo = a as C1FlexGrid;
            // Bounds are checked before DataItem and BoundPropertyName are read; an out-of-range
            // cell ends without an update or undo entry.
            if (b.Row >= dgInfo.Rows.Count || b.Row < 0) return;
            //判断列是否合法

            if (b.Column >= dgInfo.Columns.Count || b.Column < 0) return;

            RcjRecord rcj = dgInfo.Rows[b.Row].DataItem as RcjRecord;

            //更新数据
            string cell_column = dgInfo.Columns[b.Column].BoundPropertyName;
            // Each case returns early when the value's text equals the one captured at begin, so
            // an unchanged edit adds no undo entry. For example, Xxj 12.5 is captured as "12.5",
            // and retyping 12.5 returns here, while 13 gives "13" and goes on to UpdateRcjXxj(rcj,
            // 0).
            switch (cell_column)
            {
                case "Xxj":
                    if (rcj.Xxj.ToString(CultureInfo.InvariantCulture) == sTongGuoSuanBeginZ) return;
                    // The second argument picks the update mode: 0 for Xxj, 1 for Hsdj, 2 for
                    // Csdj, and 3 for both Sjfl and Cbffl.
                    rcjjxcl.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(rcj, 0);
                    question = "人材调整信息价";
                    // Marks the project data for recalculation; only the five numeric columns set
                    // this, while the text columns below only record an undo entry.
                    rcjjxcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    break;
                case "Csdj":
                    if (rcj.Csdj.ToString(CultureInfo.InvariantCulture) == sTongGuoSuanBeginZ) return;
                    rcjjxcl.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(rcj, 2);
                    question = "人材调整市场价";
                    rcjjxcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    break;
                case "Hsdj":
                    if (rcj.Hsdj.ToString(CultureInfo.InvariantCulture) == sTongGuoSuanBeginZ) return;
                    rcjjxcl.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(rcj, 1);
                    question = "人材调整含税单价";
                    rcjjxcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    break;
                case "Sjfl":
                    if (rcj.Sjfl.ToString(CultureInfo.InvariantCulture) == sTongGuoSuanBeginZ) return;
                    rcjjxcl.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(rcj, 3);
                    question = "人材调整井距";
                    rcjjxcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    break;
                case "Cbffl":
                    if (rcj.Cbffl.ToString(CultureInfo.InvariantCulture) == sTongGuoSuanBeginZ) return;
                    rcjjxcl.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(rcj, 3);
                    question = "人材调整成本反费率";
                    rcjjxcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    break;
                // Text columns compare by string equality with the captured value, so a value that
                // is null before and after also counts as unchanged.
                case "DeliveryMode":
                    if (rcj.DeliveryMode == sTongGuoSuanBeginZ) return;
                    question = "人材调整配送方式";
                    break;
                case "DeliveryPlace":
                    if (rcj.DeliveryPlace == sTongGuoSuanBeginZ) return;
                    question = "人材调整配送地点";
                    break;
                case "Pinpai":
                    if (rcj.Pinpai == sTongGuoSuanBeginZ) return;
                    question = "人材调整品牌";
                    break;
                case "Bz":
                    if (rcj.Bz == sTongGuoSuanBeginZ) return;
                    question = "人材调整规格型号";
                    break;
                case "Cd":
                    if (rcj.Cd == sTongGuoSuanBeginZ) return;
                    question = "人材调整产地";
                    break;
                case "Zldj":
                    if (rcj.Zldj == sTongGuoSuanBeginZ) return;
                    question = "人材调整品牌质量等级";
                    break;
                case "Gys":
                    if (rcj.Gys == sTongGuoSuanBeginZ) return;
                    question = "人材调整供应商";
                    break;
                // Any column not handled here ends without an update or undo entry.
                default:
                    return;

            }

            // Uses the undo_redo built in BeginningEdit for this cell and runs after UpdateRcjXxj
            // has applied its change; the object is then added to the project's undo/redo list
            // together with the description.
            undo_redo.SaveNewState();
            rcjjxcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undo_redo, question);
        }

        /// <summary>
        /// 开始编辑时记录含税单价、不含税单价、市场价、编辑状态
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void dg_jxcl_BeginningEdit(object a, CellEditEventArgs b)
        {
            // The sender grid is cast and then published as the global active grid.
            C1FlexGrid dgInfo = a as C1FlexGrid;

            // Ends any edit still open in the previously active grid before this grid takes that
            // role.
            if (BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.ActiveFlexGrid != null)
            {
                BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.ActiveFlexGrid = dgInfo;

            // An out-of-range row cancels the edit, while an out-of-range column only returns and
            // leaves CanSaveRcj as it was.
            if (b.Row >= dgInfo.Rows.Count || b.Row < 0)
            {
                b.Cancel = true;
                return;
            }
            //判断列是否合法

            if (b.Column >= dgInfo.Columns.Count || b.Column < 0) return;

            RcjRecord rcj = dgInfo.Rows[b.Row].DataItem as RcjRecord;
            // Rows with IsJs set cannot be edited in any column.
            if (rcj.IsJs)
            {
                b.Cancel = true;
                return;
            }
            // Set once the row is known to be editable; CellEditEnded checks it and clears it.
            CanSaveRcj = true;

            string cell_column = dgInfo.Columns[b.Column].BoundPropertyName;
            // The five numeric columns and DeliveryMode are read-only on rows with IsJg, IsZg or
            // IsLock set; the other text columns stay editable on those rows.
            if ((cell_column == "Xxj" || cell_column == "Hsdj" || cell_column == "Csdj" || cell_column == "Sjfl" || cell_column == "Cbffl" || cell_column == "DeliveryMode") && (rcj.IsJg || rcj.IsZg || rcj.IsLock))
            {
                b.Cancel = true;
                return;
            }

            // Names of the RcjRecord properties the undo entry covers. A numeric edit lists
            // related fields as well (Sjdj, Yssj and Jg, plus the other prices and Sjfl for every
            // column except Xxj), so the entry spans more than the edited cell.
            List<string> lisInfo = new List<string>();
            switch (cell_column)
            {
                case "Xxj":
                    lisInfo.Add("Xxj");
                    lisInfo.Add("Sjdj");
                    lisInfo.Add("Yssj");
                    lisInfo.Add("Jg");
                    // Numbers are captured as invariant-culture text, so the comparison in
                    // CellEditEnded does not depend on the user's decimal separator.
                    sTongGuoSuanBeginZ = rcj.Xxj.ToString(CultureInfo.InvariantCulture);//保存数值用于是否值有修改判断
                    // RcjTreeSel is read from the rcjhz view model when the edit starts and stored
                    // in the entry along with the record.
                    undo_redo = new UndoRedoRcjHz(ObjType.RenCaiJi, rcj, false, lisInfo, Operate.UpdateProperty, rcjjxcl.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.Yes);
                    break;
                case "Hsdj":
                    lisInfo.Add("Xxj");
                    lisInfo.Add("Csdj");
                    lisInfo.Add("Hsdj");
                    lisInfo.Add("Sjfl");
                    lisInfo.Add("Sjdj");
                    lisInfo.Add("Yssj");
                    lisInfo.Add("Jg");
                    sTongGuoSuanBeginZ = rcj.Hsdj.ToString(CultureInfo.InvariantCulture);//保存数值用于是否值有修改判断
                    undo_redo = new UndoRedoRcjHz(ObjType.RenCaiJi, rcj, false, lisInfo, Operate.UpdateProperty, rcjjxcl.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.Yes);
                    break;
                case "Csdj":
                    lisInfo.Add("Xxj");
                    lisInfo.Add("Csdj");
                    lisInfo.Add("Hsdj");
                    lisInfo.Add("Sjfl");
                    lisInfo.Add("Sjdj");
                    lisInfo.Add("Yssj");
                    lisInfo.Add("Jg");
                    sTongGuoSuanBeginZ = rcj.Csdj.ToString(CultureInfo.InvariantCulture);//保存数值用于是否值有修改判断
                    undo_redo = new UndoRedoRcjHz(ObjType.RenCaiJi, rcj, false, lisInfo, Operate.UpdateProperty, rcjjxcl.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.Yes);
                    break;
                case "Sjfl":
                    lisInfo.Add("Xxj");
                    lisInfo.Add("Csdj");
                    lisInfo.Add("Hsdj");
                    lisInfo.Add("Sjfl");
                    lisInfo.Add("Sjdj");
                    lisInfo.Add("Yssj");
                    lisInfo.Add("Jg");
                    sTongGuoSuanBeginZ = rcj.Sjfl.ToString(CultureInfo.InvariantCulture);//保存数值用于是否值有修改判断
                    undo_redo = new UndoRedoRcjHz(ObjType.RenCaiJi, rcj, false, lisInfo, Operate.UpdateProperty, rcjjxcl.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.Yes);
                    break;
                // Cbffl's list is the Hsdj list with Cbffl added at the front, giving eight names.
                case "Cbffl":
                    lisInfo.Add("Cbffl");
                    lisInfo.Add("Xxj");
                    lisInfo.Add("Csdj");
                    lisInfo.Add("Hsdj");
                    lisInfo.Add("Sjfl");
                    lisInfo.Add("Sjdj");
                    lisInfo.Add("Yssj");
                    lisInfo.Add("Jg");
                    sTongGuoSuanBeginZ = rcj.Cbffl.ToString(CultureInfo.InvariantCulture);//保存数值用于是否值有修改判断
                    undo_redo = new UndoRedoRcjHz(ObjType.RenCaiJi, rcj, false, lisInfo, Operate.UpdateProperty, rcjjxcl.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.Yes);
                    break;
                // Text columns capture the raw string, which may be null, and list only their own
                // property.
                case "DeliveryMode":
                    lisInfo.Add("DeliveryMode");
                    sTongGuoSuanBeginZ = rcj.DeliveryMode;//保存数值用于是否值有修改判断
                    undo_redo = new UndoRedoRcjHz(ObjType.RenCaiJi, rcj, false, lisInfo, Operate.UpdateProperty, rcjjxcl.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.Yes);
                    break;
                case "DeliveryPlace":
                    lisInfo.Add("DeliveryPlace");
                    sTongGuoSuanBeginZ = rcj.DeliveryPlace;//保存数值用于是否值有修改判断
                    undo_redo = new UndoRedoRcjHz(ObjType.RenCaiJi, rcj, false, lisInfo, Operate.UpdateProperty, rcjjxcl.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.Yes);
                    break;
                case "Gys":
                    lisInfo.Add("Gys");
                    sTongGuoSuanBeginZ = rcj.Gys;//保存数值用于是否值有修改判断
                    undo_redo = new UndoRedoRcjHz(ObjType.RenCaiJi, rcj, false, lisInfo, Operate.UpdateProperty, rcjjxcl.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.Yes);
                    break;
                case "Bz":
                    lisInfo.Add("Bz");
                    sTongGuoSuanBeginZ = rcj.Bz;//保存数值用于是否值有修改判断
                    undo_redo = new UndoRedoRcjHz(ObjType.RenCaiJi, rcj, false, lisInfo, Operate.UpdateProperty, rcjjxcl.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.Yes);
                    break;
                case "Pinpai":
                    lisInfo.Add("Pinpai");
                    sTongGuoSuanBeginZ = rcj.Pinpai;//保存数值用于是否值有修改判断
                    undo_redo = new UndoRedoRcjHz(ObjType.RenCaiJi, rcj, false, lisInfo, Operate.UpdateProperty, rcjjxcl.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.Yes);
                    break;
                case "Cd":
                    lisInfo.Add("Cd");
                    sTongGuoSuanBeginZ = rcj.Cd;//保存数值用于是否值有修改判断
                    undo_redo = new UndoRedoRcjHz(ObjType.RenCaiJi, rcj, false, lisInfo, Operate.UpdateProperty, rcjjxcl.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.Yes);
                    break;
                case "Zldj":
                    lisInfo.Add("Zldj");
                    sTongGuoSuanBeginZ = rcj.Zldj;//保存数值用于是否值有修改判断
                    undo_redo = new UndoRedoRcjHz(ObjType.RenCaiJi, rcj, false, lisInfo, Operate.UpdateProperty, rcjjxcl.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.Yes);
                    break;
                // Any other column gets no captured value and no new undo object; the fields keep
                // whatever an earlier edit left.
                default:
                    return;

            }//switch_cell_column
        }
        #endregion

        #region 方法
        /// <summary>
        /// 显示单位工程（人材机）价格组成
        /// </summary>
        public void XianShiJxcl(bool bolYlf = false)
        {
            // With bolYlf true, rows whose RcjLbMx is 12 are kept; otherwise they are excluded.
            // Both paths keep only RcjLb 3 with a nonzero RcjLbMx, sort with mode 1 and assign a
            // new collection, which replaces every row in the grid.
            if (bolYlf)
                ListJxycl = GcDataInitial.RcjhzListSort(GcDataInitial.RcjhzListBySl(rcjjxcl.gongchengView.vm.Dwgc_property).Where(h => h.RcjLb == 3 && h.RcjLbMx != 0).ToList(), 1);
            else
                ListJxycl = GcDataInitial.RcjhzListSort(GcDataInitial.RcjhzListBySl(rcjjxcl.gongchengView.vm.Dwgc_property).Where(h => h.RcjLb == 3
                    && h.RcjLbMx != 0 && !(h.RcjLbMx == 12)).ToList(), 1);
        }

        /// <summary>
        /// Reloads the list including the RcjLbMx 12 rows; a later plain XianShiJxcl call drops
        /// them again.
        /// </summary>
        public void XianshiJxYlf()
        {
            XianShiJxcl(true);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Sets ListJxycl to null, which notifies the binding only if a list was present.
            ListJxycl = null;
        }

        /// <summary>
        /// 更新当前选中人材机含量结果和显示值
        /// </summary>
        public void SelectRcjRecord()
        {
            // Delegates entirely to ApplyRcjCoefficient on the rcjhz view model; this class keeps
            // no selection state of its own.
            rcjjxcl.gongchengView.vm.rcjhz.vm.ApplyRcjCoefficient();
        }

        /// <summary>
        /// 汇总选中人工施工机械消耗
        /// </summary>
        public void SumRcjTotals()
        {
            // Delegates to ShowSumTotals on the rcjhz view model; nothing is computed here.
            rcjjxcl.gongchengView.vm.rcjhz.vm.ShowSumTotals();
        }


        #endregion


    }
}
