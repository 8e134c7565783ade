/*
 * Builds and totals the unit-project tree shown in this view model's grid. LoadOptions fills
 * ListXmtree from view.xmpro, then RecalculateTotals loads each selected unit's data, sums its
 * RcjRecord entries into six ListRcj rows and one ListGczj row, and refreshes the two summary
 * labels. PlSelectGc changes selection and runs the same recalculation, then sets rcjNeedsRebuild
 * and refreshGridPending for later steps. btnLockQD_Click runs RebuildZhys and opens frmLockQd
 * over filteredZhys only when refreshGridPending is false afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Dgctzzj;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        /// <summary>
        /// The setter notifies only when a different collection instance is assigned; Clear and Add
        /// on the current instance rely on ObservableCollection's own change events.
        /// </summary>
        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            get { return xmTreeItems; }
            set
            {
                if (!ReferenceEquals(xmTreeItems, value))
                {
                    xmTreeItems = value;
                    OnPropertyChanged("ListXmtree");
                }
            }
        }

        /// <summary>
        /// Holds the six category rows that RecalculateTotals rebuilds on each call.
        /// </summary>
        public ObservableCollection<CostItemSummary> ListRcj
        {
            get { return gczjItems; }
            set
            {
                if (!ReferenceEquals(gczjItems, value))
                {
                    gczjItems = value;
                    OnPropertyChanged(StringTable.StringLookup.GetString(91532));
                }
            }
        }

        /// <summary>
        /// Holds the single Zzj total row that RecalculateTotals rebuilds.
        /// </summary>
        public ObservableCollection<CostItemSummary> ListGczj
        {
            get { return gczjItems2; }
            set
            {
                if (!ReferenceEquals(gczjItems2, value))
                {
                    gczjItems2 = value;
                    OnPropertyChanged(StringTable.StringLookup.GetString(102816));
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddPropertyTotal(ZaoJia_Property property)
        {
            // When IsJzTzChecked is false, AdjustmentAmount is left unchanged.
            if (!IsJzTzChecked)
            {
                return;
            }
            // The sum is added to AdjustmentAmount rather than assigned, so calling this once per
            // property accumulates a running total across properties.
            AdjustmentAmount += property.dwgc_data.gZhys.gDicFbfx.Where(DelegateCache.Instance.IsLittleQdWithKzj).Sum(zhys => DelegateCache.Instance.ComputeDiffAmount(zhys));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScaleDezcQuantity(CostItem dezc, decimal factor, decimal materialFactor)
        {
            // RcjLbMx 1 or 2 takes materialFactor and every other value takes factor; for example,
            // Sl 10 with materialFactor 1.05 becomes 10.5 before rounding to PreZCSl places.
            if (dezc.RcjLbMx == 1 || dezc.RcjLbMx == 2)
            {
                dezc.Sl = MathExtension.Round(dezc.Sl * materialFactor, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }
            else
            {
                dezc.Sl = MathExtension.Round(dezc.Sl * factor, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScaleRcjHzXxj(RcjRecord rcj, decimal factor, decimal materialFactor)
        {
            // Uses the same RcjLbMx split as ScaleDezcQuantity, but scales Xxj and rounds to
            // PreGLJXxj places.
            if (rcj.RcjLbMx == 1 || rcj.RcjLbMx == 2)
            {
                rcj.Xxj = MathExtension.Round(rcj.Xxj * materialFactor, GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
            }
            else
            {
                rcj.Xxj = MathExtension.Round(rcj.Xxj * factor, GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
            }
        }

        #region 界面加载调用方法
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadOptions(object sender, RoutedEventArgs e)
        {
            // The tree must be built before RecalculateTotals, because the totals read only
            // selected rows of ListXmtree.
            RefreshXmTree();
            RecalculateTotals();
            string profitString = string.Empty;
            StringBuilder optQuerryConfigValue = new StringBuilder(255);
            // The default is an empty string, so a missing key yields an empty buffer and the
            // checkbox keeps its current state.
            DllAPIHelp.GetPrivateProfileString(StringTable.StringLookup.GetString(104140), StringTable.StringLookup.GetString(104156), "", optQuerryConfigValue, 255, AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.GetString(42062));
            profitString = optQuerryConfigValue.ToString();
            if (!string.IsNullOrEmpty(profitString))
            {
                view.OptHanLiang.IsChecked = MathExtension.StringToBool(profitString);
            }
            // The same 255-character buffer is reused; GetPrivateProfileString overwrites its
            // contents, so the previous key's value does not carry over.
            DllAPIHelp.GetPrivateProfileString(StringTable.StringLookup.GetString(104140), StringTable.StringLookup.GetString(104168), "", optQuerryConfigValue, 255, AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.GetString(42062));
            profitString = optQuerryConfigValue.ToString();
            if (!string.IsNullOrEmpty(profitString))
            {
                view.OptXXJ.IsChecked = MathExtension.StringToBool(profitString);
            }
            optQuerryConfigValue = null;
            // Runs after both checkboxes have been set from the file, so option states reflect the
            // stored values.
            UpdateOptionStates();
            LoadCheckStates();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshXmTree()
        {
            // Clearing first keeps each refresh from adding duplicate rows for the same units.
            ListXmtree.Clear();
            BuildXmTree(view.xmpro);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildXmTree(XmProject_Data xmpro)
        {
            if (xmpro == null)
            {
                return;
            }
            foreach (ZaoJia_Property item in xmpro.gGcList.Where(DelegateCache.Instance.IsPropertyLb3))
            {
                if (item.IsDwgcOpen && item.dwgc_data != null)
                {
                    // A unit whose data is loaded gets a backup first when zjbf or its serialized
                    // bytes are missing, so the copy back at the end of the loop has a source.
                    if (item.zjbf == null || item.zjbf.serbyte_dwgc_data == null)
                    {
                        GcDataInitial.GcPropertyBf(item);
                    }
                    if (item.ur != null)
                    {
                        item.ur.Clear();
                    }
                    // Open units are serialized with their current data, and ur is cleared just
                    // before this call.
                    GcOpenSave.SerializeDWGC(xmpro, item, false, false, true);
                }
                ZaoJia_PropertyXz xmTreeUpdate = new ZaoJia_PropertyXz();
                xmTreeUpdate.UnitProject = item;
                // With intLx 1, only the row matching the active unit's GcGuid starts selected;
                // any other intLx selects every row.
                if (view.intLx == 1)
                {
                    xmTreeUpdate.IsSelected = item.GcGuid == activeProject.gActiveDwgc.GcGuid;
                }
                else
                {
                    xmTreeUpdate.IsSelected = true;
                }
                xmTreeUpdate.Xmpro = xmpro;
                xmTreeUpdate.TotalCost = item.Zzj;
                xmTreeUpdate.MaterialCost = item.Zzj;
                // CurrentProperty holds a Clone(false) of the unit, taken before the backup bytes
                // are copied back below.
                xmTreeUpdate.CurrentProperty = xmTreeUpdate.UnitProject.Clone(false);
                ListXmtree.Add(xmTreeUpdate);
                // Runs only for open units whose backup exists, and restores the item from zjbf
                // after the row has been added.
                if (item.IsDwgcOpen && item.dwgc_data != null && item.zjbf != null && item.zjbf.serbyte_dwgc_data != null)
                {
                    GcDataInitial.GcByteDataCopy(item.zjbf, item, false);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RecalculateTotals()
        {
            try
            {
                decimal lb1Total = 0m;
                decimal lb2Mx0Total = 0m;
                decimal lb2Mx12Total = 0m;
                decimal lb3Mx0Total = 0m;
                decimal lb2Mx4Total = 0m;
                decimal lb3OtherTotal = 0m;
                decimal zzjTotal = 0m;
                foreach (ZaoJia_PropertyXz item in ListXmtree.Where(DelegateCache.Instance.IsItemSelected))
                {
                    // Units without loaded data are deserialized on demand. If that fails, a
                    // message is shown and the method returns. Both lists then keep their previous
                    // rows, and UpdateSummaryText is skipped because the return leaves the method
                    // from inside try.
                    if (item.UnitProject.dwgc_data == null && !GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true))
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(23650), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    // Each category total filters this same gDicRcjHz list with a different
                    // DelegateCache predicate and value selector. The sums run across all selected
                    // units.
                    List<RcjRecord> rcjList = item.UnitProject.dwgc_data.gGchz.gDicRcjHz;
                    lb1Total += rcjList.Where(DelegateCache.Instance.IsLb1Mx0).Select(rcj => DelegateCache.Instance.XHjOfRcj(rcj)).Sum();
                    lb3Mx0Total += rcjList.Where(DelegateCache.Instance.IsLb3Mx0).Select(rcj => DelegateCache.Instance.XHjOfRcjSecond(rcj)).Sum();
                    lb3OtherTotal += rcjList.Where(DelegateCache.Instance.IsLb3MxNonZero).Select(rcj => DelegateCache.Instance.XHjOfRcjThird(rcj)).Sum();
                    lb2Mx0Total += rcjList.Where(DelegateCache.Instance.IsLb2Mx0).Select(rcj => DelegateCache.Instance.XHjOfRcjFourth(rcj)).Sum();
                    lb2Mx12Total += rcjList.Where(DelegateCache.Instance.IsLb2Mx1Or2Check).Select(rcj => DelegateCache.Instance.XHjOfRcjFifth(rcj)).Sum();
                    lb2Mx4Total += rcjList.Where(DelegateCache.Instance.IsLb2Mx4Second).Select(rcj => DelegateCache.Instance.XHjOfRcjSixth(rcj)).Sum();
                    zzjTotal += item.UnitProject.Zzj;
                    // Data loaded only for this calculation is disposed and set to null, so units
                    // that are not open do not keep their data after totalling.
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                }
                // Called once after the loop, after any temporary unit data has been released.
                GcFuctionHelper.ReleaseMemory(false);
                ListRcj.Clear();
                // Each summary row starts with AdjustedPrice equal to ReferencePrice and
                // Coefficient 1, so a newly built row shows no adjustment.
                ListRcj.Add(new CostItemSummary
                {
                    Name = StringTable.StringLookup.GetString(47722),
                    AdjustedPrice = lb1Total,
                    ReferencePrice = lb1Total,
                    Coefficient = decimal.One
                });
                ListRcj.Add(new CostItemSummary
                {
                    Name = StringTable.StringLookup.GetString(105884),
                    AdjustedPrice = lb2Mx0Total,
                    ReferencePrice = lb2Mx0Total,
                    Coefficient = decimal.One
                });
                ListRcj.Add(new CostItemSummary
                {
                    Name = StringTable.StringLookup.GetString(105894),
                    AdjustedPrice = lb2Mx12Total,
                    ReferencePrice = lb2Mx12Total,
                    Coefficient = decimal.One
                });
                ListRcj.Add(new CostItemSummary
                {
                    Name = StringTable.StringLookup.GetString(105904),
                    AdjustedPrice = lb2Mx4Total,
                    ReferencePrice = lb2Mx4Total,
                    Coefficient = decimal.One
                });
                ListRcj.Add(new CostItemSummary
                {
                    Name = StringTable.StringLookup.GetString(47822),
                    AdjustedPrice = lb3Mx0Total,
                    ReferencePrice = lb3Mx0Total,
                    Coefficient = decimal.One
                });
                ListRcj.Add(new CostItemSummary
                {
                    Name = StringTable.StringLookup.GetString(105916),
                    AdjustedPrice = lb3OtherTotal,
                    ReferencePrice = lb3OtherTotal,
                    Coefficient = decimal.One
                });
                // ListGczj holds one row, the sum of Zzj over the selected units.
                ListGczj.Clear();
                ListGczj.Add(new CostItemSummary
                {
                    Name = StringTable.StringLookup.GetString(64676),
                    AdjustedPrice = zzjTotal,
                    ReferencePrice = zzjTotal,
                    Coefficient = decimal.One
                });
            }
            catch (Exception)
            {
            }
            // Runs after the try block, so it also runs when an exception was caught inside it.
            UpdateSummaryText();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateSummaryText()
        {
            // selZzj sums only rows passing IsDwgcLb3Selected, while allZzj sums every row passing
            // IsDwgcLb3, whatever its selection.
            decimal selZzj = ListXmtree.Where(DelegateCache.Instance.IsDwgcLb3Selected).Select(x => DelegateCache.Instance.DwgcZzj(x)).Sum();
            decimal allZzj = ListXmtree.Where(DelegateCache.Instance.IsDwgcLb3).Select(x => DelegateCache.Instance.DwgcZzjValue(x)).Sum();
            // Invariant culture keeps the decimal point as '.' whatever the user's regional
            // settings are.
            view.txtSelZzj.Text = "单选总造价：" + selZzj.ToString(CultureInfo.InvariantCulture);
            view.txtAllZzj.Text = "全选总造价：" + allZzj.ToString(CultureInfo.InvariantCulture);
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlSelectGc(int intlx)
        {
            // Acts only on the rows highlighted in fgXMTree, not on every row in the tree.
            var selectedRows = view.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select((ZaoJia_PropertyXz ff) => ff).ToList();
            if (!selectedRows.Any()) return;
            foreach (var item in selectedRows)
            {
                // intlx 1 selects the highlighted rows, and any other value deselects them.
                item.IsSelected = intlx == 1;
            }

            RecalculateTotals();

            // These flags are set after the totals have been recomputed. btnLockQD_Click reads
            // refreshGridPending.
            rcjNeedsRebuild = true;
            refreshGridPending = true;
        }

        #region 工程量锁定替换
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void btnLockQD_Click()
        {
            RebuildZhys();
            // If refreshGridPending is still true after RebuildZhys, the dialog is not shown and
            // ExistingZhys keeps its previous value.
            if (refreshGridPending)
                return;
            frmLockQd form = new frmLockQd(filteredZhys);
            form.Owner = view;
            form.ShowDialog();
            // After the modal dialog closes, ExistingZhys is rebuilt from the filteredZhys entries
            // that pass IsZhysSelected2.
            ExistingZhys = filteredZhys.Where(DelegateCache.Instance.IsZhysSelected2).ToList();
        }
        #endregion  工程量锁定替换
    }
}
