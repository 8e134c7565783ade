/*
 * Moves the prices of unit projects so that the selected projects' combined total approaches the
 * target total held in ShowQwzj. AdjustAllTzzj picks which TzzjDwgcs entries to process. For each
 * one, AdjustTzzjItem sets that project's own target, loads its data if needed and calls
 * AdjustDwgcZhys repeatedly. AdjustDwgcZhys picks up to twenty items, spreads the remaining gap
 * over their quantities, caps each change with ApplyTolerance and recalculates. The shared lists
 * SelectedZhys, ConflictZhys and ResultZhys carry first-seen prices, skipped items and over-limit
 * items from one call to the next.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : BeldeDor.WPF.ZaoJia.Models.ModelBase
    {
        /// <summary>
        /// 检查合梁状态
        /// </summary>
        private void WarnUnmatchedRcj()
        {
            // Nothing is shown when OptHanLiang is checked; otherwise every RcjHzList name goes
            // into a single message box.
            if (view.OptHanLiang.IsChecked == true) return;
            if (RcjHzList.Any())
            {
                var strMcInfo = string.Empty;
                // For names A and B the text becomes "【A】【B】".
                RcjHzList.ForEach(item => { strMcInfo += "【" + item.Mc + "】"; });//合并为一条字符串
                MessageBox.Show("" + strMcInfo + "的消耗量分析量未合量,请勾选航量后再优化工料机！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        private bool IsJzTzChecked
        {
            get { return view.chkJzTz.IsChecked == true; }
        }
        /// <summary>
        /// 精准调差
        /// </summary>
        private void AdjustAllTzzj()
        {
            if (!IsJzTzChecked) return;//不勾选则返回
            // Only projects whose MinYssl is positive are kept, in ascending MinYssl.
            // AdjustDwgcZhys sets MinYssl, so this order comes from earlier runs.
            var ListDwgc = (TzzjDwgcs.Where(item => (item.MinYssl > decimal.Zero)).OrderBy(item => item.MinYssl)).ToList();
            if (ListDwgc.Count == 0)
            {
                // When no project has a positive MinYssl yet, only the first project is adjusted.
                ListDwgc = TzzjDwgcs.Take(1).ToList();
            }
            foreach (var item in ListDwgc)
            {
                AdjustTzzjItem(item);
            }
        }
        private void AdjustTzzjItem(DwgcInfo item)
        {
            var dwgc = item.Tzzjdwgc;
            // The current total of the selected tree entries, read before any change in this call.
            var ShowLastZzj = ListXmtree.Where(a1 => a1.IsSelected).Sum(C1 => C1.TotalCost);
            if (ShowQwzj == ShowLastZzj)//全局优化价格和单位列表中总价一致无需优化
                return;
            // The total of the other selected entries; this project's share of the target is what
            // remains.
            var oldVaule = ListXmtree.Where(a1 => a1.IsSelected && a1 != dwgc).Sum(C1 => C1.TotalCost);
            if (dwgc.UnitProject.dwgc_data == null)
            {
                // If loading fails, the project is left unchanged and unsaved.
                if (!GcOpenSave.DeserializeDWGC(dwgc.UnitProject, false, false, true))
                {
                    return;
                }
            }
            // A target of 1000 with 700 from the other projects gives this project a target of
            // 300.
            item.TzzjLast_Qw = ShowQwzj - oldVaule;
            // At most five passes. Each pass recomputes the gap from the current Zzj and stops
            // once Zzj equals the target exactly.
            for (var i = 0; i < 5; i++)
            {
                if (dwgc.UnitProject.Zzj == item.TzzjLast_Qw)
                {
                    break;
                }
                AdjustDwgcZhys(dwgc);
            }
            // ShowLastZzj still holds the total from before the passes. The extra round, with Tzzj
            // true, runs only when that total was off the target by less than 0.05.
            if (ShowQwzj != ShowLastZzj && Math.Abs(ShowQwzj - ShowLastZzj) < 0.05m)
            {
                for (var i = 0; i < 5; i++)
                {
                    if (dwgc.UnitProject.Zzj == item.TzzjLast_Qw)
                    {
                        break;
                    }
                    AdjustDwgcZhys(dwgc, true);
                }
            }
            // An open view of the project is refreshed so that it shows the new prices.
            var gcMain = OperateView.GetGongChengView(dwgc.Xmpro, dwgc.UnitProject);
            if (gcMain != null)
            {
                gcMain.vm.ShuaXinGcData(dwgc.UnitProject);
            }
            if (!dwgc.UnitProject.IsDwgcOpen)
            {
                GcOpenSave.SerializeDWGC(dwgc.Xmpro, dwgc.UnitProject, false, false, true);
                if (dwgc.UnitProject.dwgc_data != null)
                    dwgc.UnitProject.dwgc_data.Dispose();
                dwgc.UnitProject.dwgc_data = null;
            }
        }
        private bool IsQdEligible(CostQdRcjItem t)
        {
            return t.RcjLb == 2 && t.RcjLbMx == 0 && t.IsJg == false && t.IsZg == false && t.Xxj > decimal.Zero && ExcludedCodes.Contains(t.Dw) == false && t.IsLock == false;
        }
        /// <summary>
        /// 根据过滤条件做删除冗余表数据
        /// </summary>
        /// <param name="dwgcOne"></param>
        /// <param name="deZhys"></param>
        /// <returns></returns>
        private List<CostItem3> RemoveExistingZhys(ZaoJia_PropertyXz dwgcOne, List<CostItem3> deZhys)
        {
            foreach (var item2 in ExistingZhys)
            {
                // An ExistingZhys entry applies only when its Bz equals the project's GcGuid
                // joined with the project path.
                if (item2.Bz != dwgcOne.UnitProject.GcGuid + dwgcOne.Xmpro.m_path) continue;
                // The removal is done in place, so the caller gets back the same list it passed
                // in.
                deZhys.RemoveAll(item => item2.Ysid == item.Ysid);
            }
            return deZhys;
        }
        /// <summary>
        /// 数据过大，判断是否相等，采用略微接近方式处理
        /// </summary>
        /// <param name="NewWaves"></param>
        /// <param name="wave"></param>
        /// <returns></returns>
        private decimal ApplyTolerance(decimal NewWaves, decimal wave)
        {
            // 0.05 built from decimal parts (value 5, scale 2). A relative move above 5% is capped
            // to the old price plus or minus 5% of the price.
            var chaZhi = new decimal(5, 0, 0, false, 2);
            decimal temp;
            // An old price of 20 and a new price of 15 is a 25% drop, so the result is 20 - 1 =
            // 19. Abs(wave) keeps the step in the right direction when a price is negative.
            if (Math.Abs((NewWaves - wave) / wave) > chaZhi)
            {
                temp = (wave * 1 + Math.Abs(wave) * (chaZhi) * (NewWaves > wave ? 1 : -1));
            }
            else
            {
                temp = NewWaves;
            }
            return temp;
        }
        public decimal ShowQwzj
        {
            get
            {
                return amountNine;
            }
            set
            {
                //检验value是否相等
                if (amountNine != value)
                {
                    amountNine = value;
                    OnPropertyChanged("ShowQwzj");
                }
            }
        }
        private bool HasAdjustmentAmount
        {
            // When this is true, prices at or above KzjDj are skipped and items over KzjDj are
            // reported in ResultZhys.
            get { return AdjustmentAmount > decimal.Zero; }
        }
        /// <summary>
        /// 单位工程菜单调差
        /// </summary>
        /// <param name="dwgc"></param>
        private void AdjustDwgcZhys(ZaoJia_PropertyXz dwgc, bool Tzzj = false)
        {
            if (!IsJzTzChecked) return;

            decimal decTemp;//最终元。
            // Only projects listed in TzzjDwgcs can be adjusted.
            var newDw = TzzjDwgcs.FirstOrDefault(item => item.Tzzjdwgc == dwgc);
            if (newDw == null)
                return;
            decTemp = newDw.TzzjLast_Qw;
            var oldDwgc = dwgc.UnitProject;
            // The gap is rounded to two places: a target of 300 against a Zzj of 288.456 gives
            // 11.54.
            decimal newZzj = Common.Extensions.MathExtension.Round(decTemp - oldDwgc.Zzj, 2);
            // The constructor gives 0.1, so a gap over 10% of the current total is not attempted.
            // A zero total skips this check.
            if (oldDwgc.Zzj != 0 && Math.Abs(newZzj / oldDwgc.Zzj) > new decimal(1, 0, 0, false, 1))//额外增加，保证金额调整正常
            {
                return;
            }
            List<CostItem3> Listdezc;
            decimal values1;
            decimal decWave2, waveUnit;
            // The first group is the ten Qfid 20 items with the smallest Zhhj, taking the larger
            // Yssl first on ties, then reordered largest Zhhj first.
            Listdezc = RemoveExistingZhys(dwgc, oldDwgc.dwgc_data.gZhys.gDicFbfx.ToList())
                .Where(item => item.Qfid == 20 && !ExcludedCodes.Contains(item.Dw))
                .OrderBy(item => item.Zhhj).ThenByDescending(item => item.Yssl).Take(10)
                .OrderByDescending(item => item.Zhhj)
                .ToList();
            // Items that ConflictZhys recorded for this project are dropped, but only from the
            // first group.
            Listdezc.RemoveAll(item => ConflictZhys.Any(a => a.Bz == oldDwgc.GcGuid && a.Ysid == item.Ysid));
            // The second group is the ten items of other Qfid values with the smallest Yssl,
            // processed largest Yssl first.
            Listdezc.AddRange(RemoveExistingZhys(dwgc, oldDwgc.dwgc_data.gZhys.gDicFbfx.ToList())
                .Where(item => item.Qfid != 20 && !ExcludedCodes.Contains(item.Dw))
                .OrderBy(item => item.Yssl).ThenByDescending(item => item.Zhhj).Take(10)
                .OrderByDescending(item => item.Yssl)
                .ToList());
            Listdezc = Listdezc.Distinct().ToList();
            foreach (var item in Listdezc)
            {
                // Each item's price is kept as first seen for this project, and later passes
                // compare against that kept price.
                if (!SelectedZhys.Any(a => a.Bz == oldDwgc.GcGuid && a.Ysid == item.Ysid))
                {
                    SelectedZhys.Add(new CostItem3 { Bz = oldDwgc.GcGuid, Ysid = item.Ysid, Zhdj = item.Zhdj });
                }
            }
            if (Listdezc.Count == 0)
                return;
            newDw.MinYssl = 0;
            // MinYssl becomes the smallest quantity of at least 1, or 0 if there is none, and
            // AdjustAllTzzj orders projects by it.
            if (Listdezc.Any(item => item.Yssl >= 1))
            {
                newDw.MinYssl = Listdezc.Where(item => item.Yssl >= 1).Min(item => item.Yssl);
            }
            if (newZzj == 0)
                return;
            decWave2 = 0;
            waveUnit = new decimal(1, 0, 0, false, 1);
            // At most three sweeps. decWave2 adds up the change achieved so far, so each item is
            // asked only for the remaining gap.
            for (var i = 0; i < 3; i++)
            {
                if (Math.Abs(decWave2) == Math.Abs(newZzj))
                {
                    break;
                }
                foreach (var item in Listdezc)
                {
                    if (item.Zhdj == 0)
                        continue;
                    if (item.Yssl == 0)
                    {
                        continue;
                    }
                    {
                        var item1 = SelectedZhys.FirstOrDefault(a => a.Bz == oldDwgc.GcGuid && a.Ysid == item.Ysid);
                        if (item1 != null && item1.Zhdj != 0)
                        {
                            // An item whose price has moved more than 10% from its first recorded
                            // price goes to ConflictZhys and is skipped, which also drops it from
                            // the next call's first group.
                            if (Math.Abs((item1.Zhdj - item.Zhdj) / item1.Zhdj) > waveUnit)//过滤极限值
                            {
                                ConflictZhys.Add(item1);
                                continue;
                            }
                        }
                    }
                    var hhj = item.Zhhj;
                    // Spreads the remaining gap over the quantity. Example: gap 12.00, Yssl 4,
                    // Zhdj 10 gives 13.00, a 30% move that ApplyTolerance cuts to 10.50.
                    values1 = ApplyTolerance(((newZzj - decWave2) / item.Yssl).Round(2) + item.Zhdj, item.Zhdj);
                    //最高限价设置
                    if (HasAdjustmentAmount)
                    {
                        if (values1 >= item.KzjDj) { continue; }
                    }
                    var listgjjcxTemp = BeldeDor.WPF.ZaoJia.Common.Helpers.EntityHelper.
                    DeepCopyObjectWithSerializable(oldDwgc.dwgc_data.gJjcx.gJjcx.
                    Where(C => C.Qfid == item.Qfid)
                    .ToList());
                    // Qfid 20 items use a rate of 1. Other items get their rate from CalcZhysRate,
                    // computed on a deep copy of the project's gJjcx rows for the same Qfid.
                    DistributeCostDifference(item, item.Zhdj, values1, Tzzj, item.Qfid == 20 ? 1 : CalcZhysRate(listgjjcxTemp, item, Tzzj));
                    dwgc.Xmpro.cal.CalQingDanValue(oldDwgc.GcGuid, item);
                    // The actual change in Zhhj after recalculation is counted, which can differ
                    // from the requested change because of rounding and caps.
                    decWave2 += item.Zhhj - hhj;
                }

            }
            // After every item is priced, one table recalculation is run for the project.
            dwgc.Xmpro.cal.CalTabSwitch(100, oldDwgc.GcGuid);
            if (HasAdjustmentAmount)
            {
                HasFailures = false;
                // ResultZhys is rebuilt for this project from the items now above KzjDj.
                // HasFailures is true while any project still has entries.
                var listdetzhysNew = dwgc.UnitProject.dwgc_data.gZhys.gDicFbfx.Where(item =>
                 (item.Zhdj > item.KzjDj)).ToList();
                ResultZhys.RemoveAll(item => item.Bz == oldDwgc.GcGuid);
                if (listdetzhysNew.Any())
                {
                    foreach (var item in listdetzhysNew)
                    {
                        ResultZhys.Add(new CostItem3 { Bz = oldDwgc.GcGuid, Ysid = item.Ysid, Zhdj = item.Zhdj });
                    }
                }
                if (ResultZhys.Any())
                {
                    HasFailures = true;
                }
            }

        }
        private decimal CalcZhysRate(List<CostItem2> listgjjcxTemp, CostItem3 detfjxz, bool ischanse)
        {
            decimal temp;
            temp = 0;
            var lyqtfytemp = "";
            bool yes;

            // The expression names are chosen by the OptHanLiang state, with the first one used
            // when it is unchecked.
            yes = this.view.OptHanLiang.IsChecked == false;
            if (yes)
            {
                lyqtfytemp = "[量分析中其它费用综合单价和]";
            }
            else
            {
                lyqtfytemp = "[其它费用综合单价和]";
            }
            var lqztemfysl = CollectQuotasFromSection(detfjxz, ischanse);
            var lbj = Common.Extensions.MathExtension.Round(lqztemfysl.Sum(a => a.Zhysfy), 2);
            var lsj = Common.Extensions.MathExtension.Round(lqztemfysl.Sum(a => a.Zhsjfy), 2);
            var chajia = lsj - lbj;
            // A zero base total returns a rate of 1, which avoids dividing by zero below.
            if (lbj == 0)
                return 1;
            // The ratio works out to lsj / lbj: a base of 200 and a current value of 220 give 1.1.
            var newBili = lbj == lsj ? 1 :
                         (lbj + chajia) / lbj;//计算比
            // Two tokens are stripped before splitting on '+'. Neither chosen string contains a
            // '+', so the split yields one term.
            temp = CalculateNestedTotal(listgjjcxTemp, lyqtfytemp.Replace("[管理费率]", "").Replace("[量分析数量]", "").Split('+')
                , "0000-1005"
                , "其它费用", 1
                , newBili);
            return temp;
        }
        private bool IsDezcEligible(CostItem t)
        {
            return t.RcjLb == 2 && t.RcjLbMx == 0 && t.PbParent == null && t.IsJg == false && t.IsZg == false && t.PbLb == 0 &&
                   t.IsChaiFen == false && t.Xxj > decimal.Zero && t.Dej > decimal.Zero && ExcludedCodes.Contains(t.Dw) == false && t.IsLock == false;
        }
    }
}
