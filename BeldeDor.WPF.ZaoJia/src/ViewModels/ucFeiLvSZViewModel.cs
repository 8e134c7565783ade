/*
 * Backs the fee-rate settings view, whose view the constructor stores before attaching its own
 * handlers to five grids and to the import and export buttons. CalculateRate looks up a rate in a
 * tiered table for a measured quantity: above the table it steps the top value by whole
 * increments, below it takes the first value, and in between it calls LineInterpolation.
 * ExportFeilv writes the current unit project's fee-rate lists to a .ybrates file. RatesSet copies
 * those same lists into every other unit project that IsOtherGcProperty accepts, then recalculates
 * each one and saves or refreshes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using C1.WPF.Excel;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Inquiry;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Caliburn.Micro;
using ActiproSoftware.Windows.Extensions;
using System.IO;
using Microsoft.Win32;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFeiLvSZViewModel :  ModelBase,IDisposable
    {
        /// <summary>
        /// The view passed to the constructor; every grid, button and the project data reached
        /// through GetXmProjectData come from it, so it must be set before any other member runs.
        /// </summary>
        public ucFeiLvSZView FeeRateView;
        public bool BolXianShi = false;        
        public bool BolChangeJjcx = false;
        private ObservableCollection<JjcxFlItem> flItems;
        private ObservableCollection<CostItem2> jjcxItemCache;
        private ObservableCollection<CheckedList> jjcxListCache;
        private ObservableCollection<ZaoJia_GC_QfflList> qfflListCache;

        
        private ListCollectionView groupedView;
        public UndoRedoData cmd;

        private CheckedList _ChannelEditItem;

        private CheckedList currentJjcxList;
        private string PreviousCellText;
        public bool _SelectMode = false;

        private ObservableCollection<CostInquiryViewModel> allFlItems;

        private ObservableCollection<string> changeGcflItems;
        /// <summary>
        /// Raises PropertyChanged only when a different collection instance is assigned; changes
        /// inside the same collection are not reported here.
        /// </summary>
        public ObservableCollection<string> ListChangeGcfl
        {
            get
            {
                return changeGcflItems;
            }
            set
            {
                if (changeGcflItems != value)
                {
                    changeGcflItems = value;
                    OnPropertyChanged("ListChangeGcfl");
                }
            }
        }

        private CostItem2 jjcxSel;
        private bool IsEditPending;
        public bool ChangeJjffOrJsff = false;
        /// <summary>
        /// Like ListChangeGcfl, it notifies only on an actual change of value, so assigning the
        /// same value again raises nothing.
        /// </summary>
        public bool SelectMode
        {
            get
            {
                return _SelectMode;
            }
            set
            {
                if (_SelectMode != value)
                {
                    _SelectMode = value;
                    OnPropertyChanged("SelectMode");
                }
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> gclbList;
        /// <summary>
        /// This setter and those of ListChangeGclb and FydmList raise no change notification, so
        /// replacing a list after binding leaves bound controls showing the old one.
        /// </summary>
        public List<string> ListGclb
        {
            get { return gclbList; }
            set { gclbList = value; }
        }
        private string baseText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> changeGclbList;
        public List<string> ListChangeGclb
        {
            get { return changeGclbList; }
            set { changeGclbList = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> fydmItems;
        public List<string> FydmList
        {
            get { return fydmItems; }
            set { fydmItems = value; }
        }
        public double[] Ratios = new double[] { 2, 1 };
        public ucFeiLvSZViewModel(ucFeiLvSZView frm2013Flsz)
        {
            FeeRateView = frm2013Flsz;            
            // Handlers are attached here once, for the life of this instance; a second instance
            // built on the same view would add a second set.
            FeeRateView.dg_fllb.SelectionChanged += OnGridSelectionChanged;
            FeeRateView.dg_fllb.DoubleClick += OnGridMouseClickEmpty;
            FeeRateView.dg_fllb.BeginningEdit += OnCellEditStarting;
            FeeRateView.dg_fllb.CellEditEnded += OnCellEditEnding3;
            FeeRateView.dg_fllb.MouseRightButtonDown += OnGridMouseRightSelect;

            FeeRateView.dg_flmx.BeginningEdit += OnCellEditStarting2;
            FeeRateView.dg_flmx.CellEditEnded += OnCellEditEnding2;
            FeeRateView.dg_flmx.MouseRightButtonDown += OnGridMouseRightButtonDown;

            FeeRateView.dg_fybl.DoubleClick += OnAppendJsgsClick;

            FeeRateView.dg_flAll.SelectionChanged += OnAllFlSelectionChanged;
            FeeRateView.dg_flAll.BeginningEdit += OnCellEditStarting3;
            FeeRateView.dg_flAll.CellEditEnded += OnCellEditEnding;

            FeeRateView.dg_flcs.SelectionChanged += OnQfflSelectionChanged;
            FeeRateView.dg_flcs.CellEditEnded += OnGridCellEdited;
            FeeRateView.btnImportFeilv.Click += (s, e) => ImportFeilv();
            FeeRateView.btnExportFeilv.Click += (s, e) => ExportFeilv();
            SelectMode = false;
            FeeRateView.dg_fllb.SetFgDefault(SelectionMode.CellRange);
            FeeRateView.dg_flmx.SetFgDefaultShowNum(SelectionMode.CellRange);
            FeeRateView.dg_flAll.SetFgDefault(SelectionMode.CellRange);
            FeeRateView.dg_fybl.SetFgDefault(SelectionMode.CellRange);
            FeeRateView.dg_flcs.SetFgDefault(SelectionMode.CellRange);
            FeeRateView.dg_flmx.CellFactory = new Views.Fzxs.ShowNumCellFactory();
            FeeRateView.dg_flcs.CellFactory = new FlszToolTipCellFactory();
            // Takes the JjcxFlList of the first JsffList entry matching IsJsffMatchingSetting and
            // keeps each distinct Dwmc once, in first-seen order; every group has at least one
            // member, so the Count filter drops nothing. First throws if no entry matches.
            ListGclb = GlobalZaoJia.gSet.DeData.GetJjff(GetDwgcProperty().GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(63620))).JsffList.First(IsJsffMatchingSetting).JjcxFlList.GroupBy(o => o.Dwmc).Select(li => new { Dwmc = li.Key, Num = li }).Where(p => p.Num.Count() > 0).Select(l => l.Dwmc).ToList();            
            // Used later as the default file name offered by ExportFeilv.
            baseText = GetDwgcProperty().GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(119864));
            FydmList = GlobalZaoJia.gSet.DeData.JjcxFydmList.Select(op => op.Dwmc).ToList();
            // The bound collections start out empty and are presumably filled by the handlers when
            // selections change.
            ListGcAllFl = new ObservableCollection<CostInquiryViewModel>();
            JjcxListItems = new ObservableCollection<CheckedList>();
            FlCategoryItems = new ObservableCollection<JjcxFlItem>();
            JjcxItems = new ObservableCollection<CostItem2>();
            QfflListItems = new ObservableCollection<ZaoJia_GC_QfflList>();
            ListChangeGclb = new List<string>();
            ListChangeGcfl = new ObservableCollection<string>();
        }
        
        #region 费率设置  
        public void GridFinishEditing(object sender)
        {
            // Commits any pending edit in dg_flcs; sender is not used.
            FeeRateView.dg_flcs.FinishEditing();
        }
        
        /// <summary>
        /// Works out a fee rate for a measured quantity from the tabulated rows for Qfid; zhys
        /// picks the ItemFilterEntry whose Mc names the FeeTemplate property holding the rate.
        /// Returns 0 when no entry matches zhys.
        /// </summary>
        public decimal CalculateRate(string zhys, decimal meter, int Qfid)
        {
            decimal outDecimal = 0;
            // Table rows for this Qfid; the code treats the first row's Cs as the lower bound and
            // the last row's as the upper bound, so rows are expected in ascending Cs order and at
            // least one must exist.
            List<FeeTemplate> txtList = GlobalZaoJia.gSet.DeData.ListGdzhFl.Where(o => o.Qfid == Qfid).ToList();
            ItemFilterEntry jjcxModelPJCalculate = GlobalZaoJia.gSet.DeData.ListGdzhDy.FirstOrDefault(o => o.Flid.ToString() == zhys);
            // Mc of the matching entry is both the FeeTemplate property read for values and the Bz
            // marker of the row whose Cs is the step size.
            if (jjcxModelPJCalculate == null) return outDecimal;
            var propertyInfo = jjcxModelPJCalculate.Mc;
            PropertyInfo[] mps = typeof(FeeTemplate).GetProperties();
            decimal dcmMaxCs = txtList.Last().Cs.StringToDecimal();
            decimal dcmMinCs = txtList.First().Cs.StringToDecimal();
            // dcmFl is the step width used to count whole increments above the table.
            decimal dcmFl = txtList.FirstOrDefault(o => o.Bz == propertyInfo).Cs.StringToDecimal();
            if (meter > dcmMaxCs)
            {
                // Only whole steps count. Example: top Cs 100, step 20, meter 150 gives
                // Truncate(50/20) = 2, so the result is the last row's Mc value plus twice the Dw
                // value of the Bz row.
                decimal Multiple = decimal.Truncate((meter - dcmMaxCs) / dcmFl);
                outDecimal = (mps.FirstOrDefault(o => o.Name == propertyInfo).GetValue(txtList.Last(), null).ToString()).StringToDecimal() + (mps.FirstOrDefault(o => o.Name == jjcxModelPJCalculate.Dw).GetValue(txtList.FirstOrDefault(o => o.Bz == propertyInfo), null).ToString()).StringToDecimal() * Multiple;
            }
            else if (meter < dcmMinCs)
            {
                // Below the table no extrapolation is done; the first row's value is returned.
                outDecimal = (mps.FirstOrDefault(o => o.Name == propertyInfo).GetValue(txtList.First(), null).ToString()).StringToDecimal();
            }
            else
            {
                List<PointF> lstpoints = new List<PointF>();
                for (int i = 0; i < txtList.Count; i++)
                {
                    // The row at index 1 is left out of the interpolation points.
                    if (i==1) continue;
                    PointF jj = new PointF((float)(txtList[i].Cs.StringToDecimal()), (float)((mps.FirstOrDefault(o => o.Name == propertyInfo).GetValue(txtList[i], null).ToString()).StringToDecimal()));
                    lstpoints.Add(jj);
                }
                // The interpolated value is rounded to 4 decimal places.
                outDecimal =((decimal)LineInterpolation(lstpoints, (double)meter)).Round(4);
            }
            return outDecimal;    
        }
        /// <summary>
        /// 双节点线性插值
        /// </summary>
        /// <param name="linePoints">横纵坐标数据</param>
        /// <param name="x">已知的横坐标</param>
        /// <returns></returns>
        public double? LineInterpolation(List<PointF> linePoints, double x)
        {
            // minX ends as the lowest-indexed point with X at or above x, and maxX as the
            // highest-indexed point with X at or below x; with points sorted by X these bracket x.
            int? minX = null;

            for (int i = 0; i < linePoints.Count; i++)
            {
                //获取线上大于x的最小的点的索引
                if (linePoints[i].X >= x)
                {
                    minX = i;
                    break;
                }
            }

            int? maxX = null;

            for (int i = linePoints.Count - 1; i >= 0; i--)
            {
                //获取线上小于x的最大的点的索引
                if (linePoints[i].X <= x)
                {
                    maxX = i;
                    break;
                }
            }

            // If x lies outside the X range of the points, one bracket is missing and null is
            // returned.
            if (minX == null || maxX == null)
            {
                return null;
            }

            var mins = linePoints[minX.Value];
            var maxs = linePoints[maxX.Value];
            //如果区间只有一个点直接返回
            if (minX == maxX || (minX - maxX) == 0)
            {
                // An exact hit on a point's X leaves both indices equal, so that point's Y is
                // returned without a slope.
                return mins.Y;
            }


            //先算出横纵坐标的变化大小，在按照x的变化来求出纵坐标变化

            double dx = mins.X - maxs.X;
            // Example: points (10,5) and (20,9), x = 15: mins is (20,9), maxs is (10,5), dx = 10,
            // dy = 4, result 9 + (15-20)*0.4 = 7.
            double dy = mins.Y - maxs.Y;
            double rs;
            // dx is zero only when two different points share the same X; the upper point's Y is
            // then used.
            if (dx != 0)
                rs = mins.Y + (x - mins.X) * dy / dx;
            else
                rs = mins.Y;
            return rs;
        }
        #endregion
        #region 导出费率设置 
        /// <summary>
        /// intlx is not read.
        /// </summary>
        public void ExportFeilv(int intlx=1)
        {
            Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
            // The dialog opens in the data directory's software-data folder and proposes baseText
            // as the file name.
            saveDialog.InitialDirectory = System.IO.Path.Combine(DirHelper.DataDir, "软件数据/");
            saveDialog.FileName = baseText;
            saveDialog.Filter = " ybrates files(*.ybrates)|*.ybrates";
            saveDialog.DefaultExt = ".ybrates";
            saveDialog.FilterIndex = 1;
            saveDialog.RestoreDirectory = true;
            // A cancelled dialog or an empty name returns without writing anything.
            if (saveDialog.ShowDialog() == true && saveDialog.FileName != "")
            {
                // The three lists are taken by reference from the current unit project, not
                // copied, before being written.
                Data_Jjcx jjcx = new Data_Jjcx();
                jjcx.gJjcx = GetDwgcProperty().dwgc_data.gJjcx.gJjcx;
                jjcx.gJjcxList = GetDwgcProperty().dwgc_data.gJjcx.gJjcxList;
                jjcx.QfList = GetDwgcProperty().dwgc_data.gJjcx.QfList;
                // Writes the object as a zip without encryption, in the form RatesSet-style
                // imports expect for .ybrates files.
                SaveOpenManager.SaveObjZipNoEncrypt(saveDialog.FileName, jjcx);
                System.Windows.MessageBox.Show("导出成功！" + saveDialog.FileName + StringTable.StringLookup.GetString(119984), "报告", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else //点击了取消
                return;
            saveDialog = null;
        }
        #endregion
        #region 全部导入费率设置
        /// <summary>
        /// 导入费率
        /// </summary>
        public void RatesSet(int intlx=1)//导入费率
        {
            // Answering No leaves every project untouched.
            if (MessageBox.Show("该功能将费率文件覆盖每张图纸！是否继续？", "报告", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                return;
            ObservableCollection<ZaoJia_Property> zhPropertys = GetXmProjectData().gGcList;
            Data_Jjcx ChangeFl = new Data_Jjcx();
            // Holds references to the current project's lists; each target below gets its own deep
            // copy so targets never share objects with the source or with each other.
            ChangeFl.gJjcx = GetDwgcProperty().dwgc_data.gJjcx.gJjcx;
            ChangeFl.gJjcxList = GetDwgcProperty().dwgc_data.gJjcx.gJjcxList;
            ChangeFl.QfList = GetDwgcProperty().dwgc_data.gJjcx.QfList;
            // Data for each target is loaded on demand; if loading fails the loop stops, leaving
            // projects already handled changed and the rest unchanged.
            foreach (ZaoJia_Property item in zhPropertys.Where(IsOtherGcProperty))
            {
                if (item.dwgc_data == null)
                {
                    if (!GcOpenSave.DeserializeDWGC(item, false, false, true))
                    {
                        System.Windows.MessageBox.Show("打开文件出错了？", "报告", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }
                // Each of the three lists is cleared and refilled in place, so objects holding a
                // reference to a list keep seeing it.
                item.dwgc_data.gJjcx.gJjcxList.Clear();
                item.dwgc_data.gJjcx.gJjcxList.AddRange(EntityHelper.DeepCopyObjectWithSerializable(ChangeFl.gJjcxList));
                item.dwgc_data.gJjcx.QfList.Clear();
                item.dwgc_data.gJjcx.QfList.AddRange(EntityHelper.DeepCopyObjectWithSerializable(ChangeFl.QfList));
                item.dwgc_data.gJjcx.gJjcx.Clear();
                item.dwgc_data.gJjcx.gJjcx.AddRange(EntityHelper.DeepCopyObjectWithSerializable(ChangeFl.gJjcx));
                // Recalculation follows the copy so totals reflect the new rates before the view
                // refreshes or the data is saved.
                GetXmProjectData().cal.CalAll(item.GcGuid, false, false);
                var gcView = OperateView.GetGongChengView(GetXmProjectData(), item);
                if (gcView != null)
                { gcView.vm.ShuaXinGcData(item); }
                // Projects that were not open are saved back, then their data is disposed and
                // released so they return to their unloaded state; open ones stay in memory.
                if (!item.IsDwgcOpen)
                {
                    GcOpenSave.SerializeDWGC(GetXmProjectData(), item, false, false, true);
                    if (item.dwgc_data != null)
                        item.dwgc_data.Dispose();
                    item.dwgc_data = null;
                }
            }
            System.Windows.MessageBox.Show("导入成功！", "报告", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
        #endregion

        /// <summary>
        /// Project data is reached through the view's engineering view model, so that chain must be
        /// set before RatesSet or GetXmProjectData is called.
        /// </summary>
        private XmProject_Data GetXmProjectData()
        {
            return FeeRateView.gongchengView.vm.xmProject_Data;
        }
        
    }
}
