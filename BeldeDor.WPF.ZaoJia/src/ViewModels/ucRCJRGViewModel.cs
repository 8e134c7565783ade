/*
 * View model behind a grid of resource records whose RcjLb is 1. It fills ListRg once, on the
 * view's first Loaded event. Xxj edits are split across two grid events. BeginningEdit captures
 * the old value and an undo record. CellEditEnded compares the new value with the old one, applies
 * it through the sibling resource summary view model and pushes the undo record. The remaining
 * public methods are commands: some delegate to that sibling, one opens a data-folder spreadsheet,
 * and one removes zero-quantity summary entries and recalculates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using Caliburn.Micro;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Data;
using BeldeDor.WPF.ZaoJia.GcDatas;
using System.Diagnostics;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ucRCJRGViewModel : ModelBase,IDisposable
    {
        private ucRCJRGView _ucRcjRg;
        /// <summary>
        /// Set after the first Loaded fill so later Loaded events do not rebuild ListRg; clearing
        /// it makes the next Loaded reload.
        /// </summary>
        public bool BolXianShi = false;
        /// <summary>
        /// Xxj captured as an invariant-culture string when an edit begins; CellEditEnded formats
        /// the new value the same way, so equal strings mean nothing changed.
        /// </summary>
        private string _qjzXxj;//情景组选中人材机的小计
        /// <summary>
        /// Undo record created in BeginningEdit for an Xxj cell and completed and registered in
        /// CellEditEnded; it is only meaningful between those two events.
        /// </summary>
        private UndoRedoRcjHz yswCell;//撤销
        private ObservableCollection<RcjRecord> _ListRg;
        /// <summary>
        /// Set by BeginningEdit once row and column are in range; CellEditEnded cancels any edit
        /// end that arrives while it is false, then clears it.
        /// </summary>
        private bool clBeginEdit=false;

        public UserDef_FontStyle YssFont
        {
            get { return _YssFont; }
            set
            {
                _YssFont = value;
                OnPropertyChanged("YssFont");
            }
        }
        private UserDef_FontStyle _YssFont;
        public ucRCJRGViewModel(ucRCJRGView _ucRcjRg)
        {
            BolXianShi = false;
            this._ucRcjRg = _ucRcjRg;
            // Handlers are attached before ListRg is created, so the grid can fire Loaded or edit
            // events only after this constructor finishes wiring them.
            _ucRcjRg.dg_rg.SetFgDefaultShowNum(SelectionMode.RowRange);
            _ucRcjRg.dg_rg.CellFactory = new BeldeDor.WPF.ZaoJia.Views.Rcjhz.ClCellFactory();
            _ucRcjRg.Loaded += _ucRcjRg_Loaded;
            _ucRcjRg.dg_rg.BeginningEdit += dg_rg_BeginningEdit;
            _ucRcjRg.dg_rg.CellEditEnded += dg_rg_CellEditEnded;
            _ucRcjRg.dg_rg.SelectionChanged += new EventHandler<CellRangeEventArgs>(dg_rg_SelectionChanged);
            ListRg = new ObservableCollection<RcjRecord>();
            YssFont = GlobalZaoJia.gSet.UserDef.Fonts.YssFont;
        }

        void dg_rg_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            _ucRcjRg.gongchengView.vm.rcjhz.vm.ShowDyde();
        }

        /// <summary>
        /// Only the Xxj column commits anything. For example, if Xxj was 1.5 at edit start and is
        /// still 1.5, the method returns without updating data or adding an undo entry.
        /// </summary>
        void dg_rg_CellEditEnded(object sender, CellEditEventArgs e)
        {
            string EditeOperate = string.Empty;
            if (clBeginEdit == false)
            {
                e.Cancel = true;
            }
            else
            {
                clBeginEdit = false;
                C1.WPF.FlexGrid.C1FlexGrid cg = sender as C1.WPF.FlexGrid.C1FlexGrid;
                if (e.Row < cg.Rows.Count && e.Row >= 0)//行标检测
                {
                    if (e.Column < cg.Columns.Count && e.Column >= 0)//列表检测
                    {
                        RcjRecord cg_row = cg.Rows[e.Row].DataItem as RcjRecord;
                        string boundcol = cg.Columns[e.Column].BoundPropertyName;
                        switch (boundcol)
                        {
                            case "Xxj":
                                if (cg_row.Xxj.ToString(System.Globalization.CultureInfo.InvariantCulture) == _qjzXxj) return;
                                // The update runs before SaveNewState, so the undo record stores
                                // the values produced by UpdateRcjXxj.
                                _ucRcjRg.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(cg_row,0);
                                EditeOperate = "修改数据";
                                // Flags the project data so a later calculation pass knows values
                                // changed.
                                _ucRcjRg.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                                break;
                            default: return;
                        }
                        yswCell.SaveNewState();
                        // The entry is labelled with the operation text chosen in the switch, so
                        // each new committed column needs its own label.
                        _ucRcjRg.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(yswCell, EditeOperate);
                    }
                }
            }
        }

        void dg_rg_BeginningEdit(object sender, CellEditEventArgs e)
        {
            C1.WPF.FlexGrid.C1FlexGrid dg = sender as C1.WPF.FlexGrid.C1FlexGrid;
            // Ends editing in whichever grid was last active, so only one grid across the
            // application is in edit mode at a time.
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            GlobalZaoJia.ActiveFlexGrid = dg;
            if (e.Row < dg.Rows.Count && e.Row >= 0)//行标检测
            {
                if (e.Column < dg.Columns.Count && e.Column >= 0)//列表检测
                {
                    RcjRecord dg_row = dg.Rows[e.Row].DataItem as RcjRecord;
                    clBeginEdit = true;
                    string boundcol = dg.Columns[e.Column].BoundPropertyName;
                    // Locked rows refuse edits to these five columns, even though only Xxj gets an
                    // undo record below.
                    if ((boundcol == "Xxj" || boundcol == "Cailiao" || boundcol == "Zhuangshi" || boundcol == "Shigong" || boundcol == "Glf") && dg_row.IsLock)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        // The undo record tracks the four properties listed here for the edited
                        // row.
                        List<string> lsPropNameList = new List<string>();
                        switch (boundcol)
                        {
                            case "Xxj":
                                lsPropNameList.Add("Xxj");
                                lsPropNameList.Add("Sl");
                                lsPropNameList.Add("ShigongZjf");
                                lsPropNameList.Add("ZhuangshiZjf");
                                _qjzXxj = dg_row.Xxj.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                yswCell = new UndoRedoRcjHz(ObjType.Type_RCJ_RcjHz, dg_row, false, lsPropNameList, Operate.edit, 
                                    _ucRcjRg.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.cal);
                                break;
                            // Other columns edit with no undo record, and CellEditEnded also
                            // returns for them.
                            default: return;
                        }
                    }
                }
            }
            else
            {
                // Only an out-of-range row cancels here; an out-of-range column falls through
                // without cancelling.
                e.Cancel = true;
            }
        }
        void _ucRcjRg_Loaded(object sender, RoutedEventArgs e)
        {
            if (BolXianShi) return;
            XianShiRg();
            BolXianShi = true;
        }
        public ObservableCollection<RcjRecord> ListRg
        {
            get
            {
                return _ListRg;
            }
            set
            {
                // Assigning the same collection instance raises no change notification.
                if (_ListRg == value) return;
                _ListRg = value;
                OnPropertyChanged("ListRg");
            }
        }
        /// <summary>
        /// 显示记录
        /// </summary>
        public void XianShiRg()
        {
            // Builds the list from RcjhzListBySl, keeps entries with RcjLb equal to 1, and sorts
            // them with RcjhzListSort mode 1. Each call replaces the whole collection.
            ListRg = GcDataInitial.RcjhzListSort(GcDataInitial.RcjhzListBySl(_ucRcjRg.gongchengView.vm.Dwgc_property).Where(h => h.RcjLb == 1).ToList(), 1);
        }
        public void Dispose()
        {
            // Setting null raises ListRg's change notification, so a bound grid sees an empty
            // source.
            ListRg = null;
        }

        /// <summary>
        /// 幅人材机混比事件
        /// </summary>
        public void SelectXfRcjHl()
        {
            _ucRcjRg.gongchengView.vm.rcjhz.vm.ApplyRcjCoefficient();
        }
        /// <summary>
        /// 统计人材机小计
        /// </summary>
        public void SumRcjXx()
        {
            _ucRcjRg.gongchengView.vm.rcjhz.vm.ShowSumTotals();            
        }
        /// <summary>
        /// 查看人工组定价文件
        /// </summary>
        public void OpenRgzdjDocument()
        {
            string filespath = DirHelper.DataDir + "人工定额.xls";
            OpenFile(filespath);
        }

        /// <summary>
        /// Starts a process for the path with no arguments. Any failure, such as a missing file, is
        /// shown as full exception text in a message box instead of being thrown.
        /// </summary>
        private void OpenFile(string filePath)
        {
            try
            {
                System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo();
                p.FileName = filePath;
                p.Arguments = "";
                System.Diagnostics.Process p1 = System.Diagnostics.Process.Start(p);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// 清除人材机人材与树关系
        /// </summary>
        public void ClearRcjRyData()
        {
            MessageBoxResult Result = MessageBox.Show("清除人材机人材与树关系会导致合价等相应数据的变化，是否要清除人材机人材与树关系", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question);
            // Only an explicit No aborts; Yes continues to the removal.
            if (Result == MessageBoxResult.No) return;
            //清理人材机的人材与树关系
            _ucRcjRg.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.RemoveAll(h => h.Sl == 0m);
            // The full recalculation runs after the zero-quantity entries are removed, so totals
            // no longer include them.
            _ucRcjRg.gongchengView.vm.xmProject_Data.cal.CalAll(_ucRcjRg.gongchengView.vm.Dwgc_property.GcGuid,false,true);
            // The success message appears after CalAll returns, whether or not any entry was
            // actually removed.
            ExpMessageBox.Show(null, "清除人材机中人材与树关系成功", "询问", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
        }
    }
    /// <summary>
    /// Two string properties that raise a change notification only when the assigned value differs
    /// from the stored one.
    /// </summary>
    public class RenGongZdjXX : ModelBase
    {
        public string CurrentRgXx
        {
            get { return _rgXx; }
            set 
            {
                if (_rgXx != value)
                {
                    _rgXx = value;
                    OnPropertyChanged("CurrentRgXx");
                }
            }
        }
        private string _rgXx;
        public string CurrentJxrgXx
        {
            get { return _jxrgXx; }
            set
            {
                if (_jxrgXx != value)
                {
                    _jxrgXx = value;
                    OnPropertyChanged("CurrentJxrgXx");
                }
            }
        }
        private string _jxrgXx;
    }
    
}
