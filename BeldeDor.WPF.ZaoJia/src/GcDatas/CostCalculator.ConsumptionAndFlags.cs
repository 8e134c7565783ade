/*
 * Recomputes material and machine consumption for dwgc and reports whether any summary row's Xxj
 * changed, then separately sets the IsZg, IsJg and IsLock flags on its CostItem rows.
 * RecalculateGcCosts rebuilds the IsJs marks on gDicRcjHz, runs CalClYsj and CalJxysj over every
 * usage row, and finally calls addJxYsj, whose result also counts as a change. ApplyDezcFlags
 * passes dwgc and ListYsid to its filter delegates through a DezcRemoveScope, and reports failure
 * as a message string instead of throwing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// Returns true when a summary row's Xxj differs after recalculation, or when addJxYsj adds
        /// a machine usage row. A usage row with no summary row of the same Bh is still calculated
        /// but can never count as a change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		/// <summary>
        /// 重新计算材料和机械的消耗量，返回消耗量是否发生变化
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private bool RecalculateGcCosts(ZaoJia_Property dwgc)
        {          
            //先记录原始的消耗量，用来判断，如果是没有发生变化的就不去计算。
            {
                #region 先记录原始的消耗量，用来判断，如果是没有发生变化的就不去计算。
                foreach (RcjRecord pRcjHz in dwgc.dwgc_data.gGchz.gDicRcjHz.Where(t => t.IsJs == true))
                {
                    // Only rows marked true are visited and reset, so a row stays true only when
                    // it matches a usage row below.
                    pRcjHz.IsJs = false;
                }
                // Marks summary rows that have a material usage row with the same code (Bh).
                // Duplicate matches only set the same flag again.
                var calCltz = (from c in dwgc.dwgc_data.gGchz.gDicRcjHz
                            join c1 in dwgc.dwgc_data.gGchz.gDicClysj
                            on c.Bh equals c1.Bh
                            select new
                            {
                                c1 = c,
                            }).ToList();
                foreach (var p in calCltz)
                {
                    p.c1.IsJs = true;
                }
                

                // Same marking for machine usage rows. A summary row matched by both a material
                // row and a machine row is simply marked twice.
                var calJxtz = (from c in dwgc.dwgc_data.gGchz.gDicRcjHz
                            join c1 in dwgc.dwgc_data.gGchz.gDicJxysj
                            on c.Bh equals c1.Bh
                            select new
                            {
                                c1 = c,
                            }).ToList();
                
                foreach (var p in calJxtz)
                {
                    p.c1.IsJs = true;
                }
                #endregion
            }




            bool isChange = false;
            #region 材料消耗量计算
           

            foreach (ZaoJia_GC_Clysj p in dwgc.dwgc_data.gGchz.gDicClysj)
            {
                decimal oldXxl = 0;
                // Only the first summary row with this Bh is compared. For example, Xxj 1.50
                // before and after CalClYsj leaves isChange alone, while 1.50 to 1.60 sets it;
                // decimal comparison is exact.
                RcjRecord xh = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(t => t.Bh == p.Bh);
                if (xh != null)
                {
                    oldXxl = xh.Xxj;
                }
                CalClYsj(dwgc, p);
                if (xh != null && oldXxl != xh.Xxj)
                    isChange = true;
            }
            #endregion
            #region 机械消耗量计算
            foreach (ZaoJia_GC_Jxysj p in dwgc.dwgc_data.gGchz.gDicJxysj)
            {
                decimal oldXxl = 0;
                // Same before-and-after check as the material loop, against the first summary row
                // with the machine row's Bh.
                RcjRecord xh = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(t => t.Bh == p.Bh);
                if (xh != null)
                {
                    oldXxl = xh.Xxj;
                }
                CalJxysj(dwgc, p);
                if (xh != null && oldXxl != xh.Xxj)
                    isChange = true;
            }
            #endregion
            {
                #region 增加机械的时候怎么办。
                // addJxYsj runs on every call, even after a change is found, so added machine rows
                // are never skipped. Its result only decides the outcome when nothing changed
                // before.
                bool ret = addJxYsj(dwgc);
                #endregion
                if (!isChange)
                    isChange = ret;                     
            }
            return isChange;
        }

        /// <summary>
        /// Returns false at once when GetValue yields "0" for IsLockRcjxh. Otherwise it returns
        /// whether AddJxysjRecord created at least one machine usage row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// 增加机械用量的时候怎么办。
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        public bool addJxYsj(ZaoJia_Property dwgc)
        {
            if (dwgc.GetValue(ZaoJiaConst.PTYPE_GC, "IsLockRcjxh") == "0")
                return false;
            bool isAdd = false;
           
                if (dwgc.dwgc_data.gGchz.gDicRcjHz.Any(t => t.RCJLB == "2"))
                {

                    // The filtered rows are copied with ToList first, so the loop walks a fixed
                    // set while the helpers work on dwgc. A null from AddJxysjRecord means nothing
                    // was added, and that row is not recalculated.
                    foreach (RcjRecord pRcjHz in dwgc.dwgc_data.gGchz.gDicRcjHz.Where(t => t.RCJLB == "2" && t.Xxylx != "5" ).ToList())
                    {
                        //看里面有没有。
                        ZaoJia_GC_Jxysj oJxysj = GcFuctionHelper.AddJxysjRecord(this.pData, dwgc, pRcjHz);
                        if (oJxysj != null)
                        {
                            isAdd = true;
                            GcFuctionHelper.CalculateRcjFromJxysj(this.pData, dwgc, oJxysj);
                        }
                    }
                }
            return isAdd;
        }

        /// <summary>
        /// 更新定额行的暂估、甲供和锁定标志
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="ListYsid"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ApplyDezcFlags(ZaoJia_Property dwgc, List<int> ListYsid)
        {
            // Returns an empty string on success or the exception message on failure. Flags
            // changed before the exception stay as they are.
            DezcRemoveScope pScope = new DezcRemoveScope();
            pScope.dwgc = dwgc;
            pScope.ListYsid = ListYsid;
            try
            {
                // Rows selected by HasDeParentFbcch are removed before the selection by ListYsid,
                // so removed rows never get flags.
                List<CostItem> ListRemove = pScope.dwgc.dwgc_data.gZhys.gDicDezc.Where(DelegateCache.Instance.HasDeParentFbcch).ToList();
                ListRemove.ForEach(pScope.RemoveDezc);
                // ListData is the working set for all three passes. Flags are cleared only on its
                // rows that pass IsLevel2Or3WithMx, and the joins set flags only on its rows, so
                // other CostItem rows keep theirs.
                List<CostItem> ListData = pScope.dwgc.dwgc_data.gZhys.gDicDezc.Where(pScope.ContainsDezcYsid).ToList();
                foreach (CostItem pDezc in ListData.Where(DelegateCache.Instance.IsLevel2Or3WithMx))
                {
                    pDezc.IsZg = false;
                    pDezc.IsJg = false;
                    pDezc.IsLock = false;
                }

                #region 暂估材料
                // Each join pairs a gGchz list with ListData by key selectors, and the selected
                // pair exposes the matched CostItem as c2. ListFlag is reused below, so
                // ToSourceDezcJgclb must yield the same element type as ToSourceDezc.
                var ListFlag = pScope.dwgc.dwgc_data.gGchz.gDicZgjcl
                    .Join(ListData, DelegateCache.Instance.ToItemEntryZgjclb, DelegateCache.Instance.ToItemEntryDezc, DelegateCache.Instance.PairZgjclbDezc)
                    .Where(DelegateCache.Instance.IsLevel2Pair)
                    .Select(DelegateCache.Instance.ToSourceDezc)
                    .ToList();
                foreach (var p in ListFlag)
                {
                    p.c2.IsZg = true;
                }
                #endregion

                #region 甲供材料
                ListFlag = pScope.dwgc.dwgc_data.gGchz.gDicJgcl
                    .Join(ListData, DelegateCache.Instance.ToItemRefJgclb, DelegateCache.Instance.ToItemRefDezc, DelegateCache.Instance.PairJgclbDezc)
                    .Where(DelegateCache.Instance.IsLevel2Or3PairJgclb)
                    .Select(DelegateCache.Instance.ToSourceDezcJgclb)
                    .ToList();
                foreach (var p in ListFlag)
                {
                    p.c2.IsJg = true;
                }
                #endregion

                #region 锁定人材机
                // Unlike the two passes above, lock matches get no level filter. Any ListData row
                // with a matching gDicRcjLock entry gets IsLock, even one whose flags were not
                // cleared first.
                var ListLock = pScope.dwgc.dwgc_data.gGchz.gDicRcjLock
                    .Join(ListData, DelegateCache.Instance.ToLockKeyRcjHz, DelegateCache.Instance.ToLockKeyDezc, DelegateCache.Instance.PairRcjHzDezc)
                    .ToList();
                if (ListLock.Any())
                {
                    foreach (var p in ListLock)
                    {
                        p.c2.IsLock = true;
                    }
                }
                #endregion
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
