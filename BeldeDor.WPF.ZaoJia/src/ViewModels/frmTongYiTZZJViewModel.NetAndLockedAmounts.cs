/*
 * Works out the amounts used to adjust a unit project's cost. The net amount is the Jrhj − Hj gap
 * of records flagged Tzbz "2", less the matching items of the unit's selected bills and of its
 * unselected leaf items. The locked amount is each selected bill's adjusted fields minus its base
 * fields, times Sjgcl, less the matching locked items. The deduction amount is built from fee
 * rates. CalculateNetAmount reads the ExistingZhys and lockedRcjList fields.
 */
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    // 通用调整造价模型
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        #region 个性化调整造价,转化公式

        // 查询所有子级
        private void CollectJjcxTree(CostItem2 dwgc, List<CostItem2> listdwgc, List<CostItem2> list)
        {
            // A null root adds nothing. Each node is added before its children, so the result
            // lists a node ahead of all its descendants.
            if (dwgc == null) return;
            listdwgc.Add(dwgc);
            // Children are the entries whose Pid equals this node's Guid, found by scanning the
            // whole list at every level.
            var childrenlist = list.Where(dwgcChild => dwgcChild.Pid == dwgc.Guid).ToList();
            if (childrenlist.Count == 0) return;
            foreach (var childDwgc in childrenlist)
            {
                CollectJjcxTree(childDwgc, listdwgc, list);
            }
        }

        /// <summary>
        /// 每个单位工程
        ///	需要调整的单位工程中人材机的金额合计值Y4；
        ///	再扣除未选清单中对应人材机的金额后返回。
        /// </summary>
        /// <param name="unitEntry"></param>
        /// <param name="listzhysQd"></param>
        /// <param name="listRcjAllowTzTemp"></param>
        /// <returns></returns>
        private decimal CalculateNetAmount(ZaoJia_PropertyXz unitEntry, List<CostItem3> listzhysQd, List<RcjRecord> listRcjAllowTzTemp)
        {
            // With no existing items and nothing locked, the result comes only from four gDicQfbl
            // rates: the first two added, the last two subtracted, e.g. 100 + 20 − 5 − 3 = 112.
            if (ExistingZhys.Count == 0 && lockedRcjList.Count == 0)
                return unitEntry.UnitProject.dwgc_data.gGchz.gDicQfbl["scbtyssxsj"].Blsz + unitEntry.UnitProject.dwgc_data.gGchz.gDicQfbl["ssfwfclrsj"].Blsz - unitEntry.UnitProject.dwgc_data.gGchz.gDicQfbl["jtsxsdsl"].Blsz - unitEntry.UnitProject.dwgc_data.gGchz.gDicQfbl["dsj"].Blsz;
            // Y4 starts as the total gap of records flagged "2", e.g. Jrhj 150 and Hj 120 add 30.
            var Y4 = listRcjAllowTzTemp.Where(rcjHz => rcjHz.Tzbz == "2").Select(rcjHz => rcjHz.Jrhj - rcjHz.Hj).Sum();
            var listzhystemp = new List<CostItem3>();
            foreach (var qd in listzhysQd)
            {
                // A bill belongs to this unit only when its Bz equals GcGuid joined with the
                // project's m_path.
                if (qd.Bz != unitEntry.UnitProject.GcGuid + unitEntry.Xmpro.m_path)
                {
                    continue;
                }
                // The bill's item is looked up by Id across both the Fbfx and DjCsxm collections.
                // The first match wins, and bills with no match are dropped.
                var zhysTempx = unitEntry.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(unitEntry.UnitProject.dwgc_data.gZhys.gDicDjCsxm).FirstOrDefault(zhys => qd.ZhyId == zhys.Id);
                if (zhysTempx == null) continue;
                listzhystemp.Add(zhysTempx);
            }
            if (listRcjAllowTzTemp.Any())
            {
                var rcjlist = new List<CostItem>();
                foreach (var zhys in listzhystemp)
                {
                    rcjlist.AddRange(zhys.Children.SelectMany(child => child.ListRcj));
                    // Bill items match a record only when all six key fields are equal. Distinct
                    // drops repeats when several records match one item.
                    var rcjsitem = zhys.QdRcj.Join(listRcjAllowTzTemp, rcj => new { rcj.Id, rcj.Bgsbl, rcj.Sjf, rcj.Sl, rcj.Jrf, rcj.Jrsl }, rcjhz => new { rcjhz.Id, rcjhz.Bgsbl, rcjhz.Sjf, rcjhz.Sl, rcjhz.Jrf, rcjhz.Jrsl }, (rcj, rcjhz) => rcj).Distinct().ToList();
                    // The per-unit gap is scaled by the bill quantity, e.g. a gap of 30 with Sjgcl
                    // 4 removes 120 from Y4.
                    Y4 -= rcjsitem.Where(item => item.Tzbz == "2").Sum(item => item.Jrhj - item.Hj) * zhys.Sjgcl;
                }
            }
            decimal deductSum = 0;
            // Leaf items are Fbfx entries with no children that were not picked up as selected
            // bills.
            var leafList = unitEntry.UnitProject.dwgc_data.gZhys.gDicFbfx.Where(zhys => !zhys.Children.Any() && !listzhystemp.Contains(zhys)).ToList();
            if (leafList.Any())
            {
                var dezcList = new List<CostItem>();
                foreach (var zhys in leafList)
                {
                    dezcList.AddRange(zhys.ListRcj);
                }
                var dezcItems = dezcList.Join(listRcjAllowTzTemp, rcj => new { rcj.Id, rcj.Bgsbl, rcj.Sjf, rcj.Sl, rcj.Jrf, rcj.Jrsl }, rcjhz => new { rcjhz.Id, rcjhz.Bgsbl, rcjhz.Sjf, rcjhz.Sl, rcjhz.Jrf, rcjhz.Jrsl }, (rcj, rcjhz) => rcj).Distinct().ToList();
                // Only top-level items (empty Pid) flagged "2" are deducted here, and unlike the
                // bill step their gap is not scaled by a quantity.
                deductSum = dezcItems.Where(rcj => string.IsNullOrEmpty(rcj.Pid) && rcj.Tzbz == "2").Sum(rcj => rcj.Jrhj - rcj.Hj);
            }
            return Y4 - deductSum;
        }

        /// <summary>
        /// Starts from the selected bills' adjusted-versus-base amounts scaled by quantity. It then
        /// removes what the locked records cover, both at bill level and among the bills' children.
        /// </summary>
        private decimal CalculateLockedAmount(ZaoJia_PropertyXz unitEntry, List<CostItem3> listzhysQd, List<RcjRecord> listRcjLockTemp)
        {
            ///锁定的人材机
            var listzhystemp = new List<CostItem3>();

            foreach (var qd in listzhysQd)
            {
                if (qd.Bz != unitEntry.UnitProject.GcGuid + unitEntry.Xmpro.m_path)
                {
                    continue;
                }
                var zhysTempx = unitEntry.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(unitEntry.UnitProject.dwgc_data.gZhys.gDicDjCsxm).FirstOrDefault(zhys => qd.ZhyId == zhys.Id);
                if (zhysTempx == null) continue;
                listzhystemp.Add(zhysTempx);
            }

            // Null fields count as 0, and Rgf is the only base field taken without a null
            // fallback.
            var Y2 = listzhystemp.Sum(zhysTemp => ((zhysTemp.Jrrgf ?? 0) + (zhysTemp.Jrf ?? 0) + (zhysTemp.Jrrgjsf ?? 0) +
                                                  (zhysTemp.Jrjxjsf ?? 0) + (zhysTemp.Jrclf ?? 0) - zhysTemp.Rgf - (zhysTemp.Rz ?? 0) - (zhysTemp.Tscl ?? 0) - (zhysTemp.Tszc ?? 0) - (zhysTemp.Sb ?? 0)) * zhysTemp.Sjgcl);
            if (listRcjLockTemp.Any())
            {
                var rcjlist = new List<CostItem>();
                foreach (var zhys in listzhystemp)
                {
                    rcjlist.AddRange(zhys.Children.SelectMany(child => child.ListRcj));
                    // Unlike the net amount, no Tzbz filter is applied, so every matching locked
                    // item is deducted.
                    var rcjsitem = zhys.QdRcj.Join(listRcjLockTemp, rcj => new { rcj.Id, rcj.Bgsbl, rcj.Sjf, rcj.Sl, rcj.Jrf, rcj.Jrsl }, rcjhz => new { rcjhz.Id, rcjhz.Bgsbl, rcjhz.Sjf, rcjhz.Sl, rcjhz.Jrf, rcjhz.Jrsl }, (rcj, rcjhz) => rcj).Distinct().ToList();
                    Y2 -= rcjsitem.Sum(item => item.Jrhj - item.Hj) * zhys.Sjgcl;
                }
                // Child items from all selected bills are matched once after the loop. Their cost,
                // priced by CalcDezcCost, comes off Y2 in a single step.
                var rcjsits = rcjlist.Join(listRcjLockTemp, rcj => new { rcj.Id, rcj.Bgsbl, rcj.Sjf, rcj.Sl, rcj.Jrf, rcj.Jrsl }, rcjhz => new { rcjhz.Id, rcjhz.Bgsbl, rcjhz.Sjf, rcjhz.Sl, rcjhz.Jrf, rcjhz.Jrsl }, (rcj, rcjhz) => rcj).Distinct().ToList();
                Y2 -= CalcDezcCost(unitEntry.UnitProject, rcjsits);
            }
            return Y2;
        }

        /// <summary>
        /// 按费率计算管理费、利润、其他项目及税金的合计金额
        /// </summary>
        /// <param name="unitProject"></param>
        /// <param name="listzhystemp"></param>
        /// <returns></returns>
        private decimal CalculateDeductionAmount(ZaoJia_Property unitProject, List<CostItem3> listzhystemp)
        {
            decimal hjsum = 0;
            // Items with JjCsxm 42 add nothing to the total.
            foreach (var zhystemp in listzhystemp.Where(zhystemp => zhystemp.JjCsxm != 42).ToList())
            {
                // Fee lines are matched by Qfid, and each of the four Param groups is summed into
                // a rate.
                var list = unitProject.dwgc_data.gJjcx.gJjcx.Where(jjcx => jjcx.Qfid == zhystemp.Qfid).ToList();
                decimal hjsumglf = list.Where(jjcx => jjcx.Param == "glf").Sum(item => item.TzSumRoundx);
                decimal hjsumlr = list.Where(jjcx => jjcx.Param == "lr").Sum(item => item.TzSumRoundx);
                decimal hjsumqtgc = list.Where(jjcx => jjcx.Param == "qtgc").Sum(item => item.TzSumRoundx);
                decimal hjsumsj = list.Where(jjcx => jjcx.Param == "sj").Sum(item => item.TzSumRoundx);
                // A fee is added only when the item's own field is non-zero. Each fee is Rgjj ×
                // rate / 100, rounded to two places before scaling, e.g. Rgjj 200 at 12.5 gives
                // 25.00, and with Sjgcl 3 that adds 75.
                if (zhystemp.Glf != 0)
                {
                    hjsum += (zhystemp.Rgjj * hjsumglf / 100).Round(2) * zhystemp.Sjgcl;
                }
                if (zhystemp.Lr != 0)
                {
                    hjsum += (zhystemp.Rgjj * hjsumlr / 100).Round(2) * zhystemp.Sjgcl;
                }
                if (zhystemp.Qtgc != 0)
                {
                    hjsum += (zhystemp.Rgjj * hjsumqtgc / 100).Round(2) * zhystemp.Sjgcl;
                }
                if (zhystemp.Sj != 0)
                {
                    hjsum += (zhystemp.Rgjj * hjsumsj / 100).Round(2) * zhystemp.Sjgcl;
                }
            }
            return hjsum;
        }

        #endregion
    }
}
