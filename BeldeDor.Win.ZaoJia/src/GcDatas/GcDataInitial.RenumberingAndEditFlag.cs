/*
 * Renumbers cost records in place: SortQdCs gives the records selected by FbcchIs6 sequential Xh
 * values, and their children suffixed ones, then rewrites Bh codes in four prefix-grouped passes.
 * SortBcQd applies the same Bh rule once to records selected by FbcchIs6Or5. Within each group,
 * the Bh rule either keeps existing serials and appends after the highest, or renumbers the whole
 * group from 001. SetEditFlagErrorFirtHang sets EditFlag on the first record in gDicFbfx that
 * matches FbcchIsMinus1.
 */
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public partial class GcDataInitial
    {
        /// <summary>
        /// 重新修改序号
        /// </summary>
        /// <param name="listselzhys"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SortQdCs(List<CostRecord> listselzhys)
        {
            // An empty list returns at once, so no Xh or Bh value is touched.
            if (listselzhys.Count == 0)
                return;

            // allfb is a lazy query, so each later pass re-runs the filter over listselzhys and
            // sees Bh values already rewritten by earlier passes; the order of the passes matters.
            IEnumerable<CostRecord> allfb = listselzhys.Where(DelegateCache.Instance.FbcchIs6);

            // Top-level numbering follows list order; for example, the second selected record gets
            // Xh "2" and its children "2-1", "2-2".
            int i = 1;
            foreach (var item in allfb)
            {
                item.Xh = i.ToString();

                int j = 1;
                foreach (var dtitem in item.Children)
                {
                    dtitem.Xh = item.Xh + "-" + j;
                    j++;
                }
                i++;
            }

            var csxms = allfb.Where(DelegateCache.Instance.HasStandardBhCode);


            // GroupBy buffers its source on first enumeration, so rewriting Bh inside the loop
            // below does not move a record into another group.
            var groupcs = csxms.GroupBy(DelegateCache.Instance.GetBhPrefix9);

            foreach (var item in groupcs)
            {
                // If any member passes IsZybjCode2160A, existing serials stay and only the records
                // that IsZybjNotCode2160A selects are appended after the highest serial; otherwise
                // the whole group is renumbered from 001.
                if (item.Where(DelegateCache.Instance.IsZybjCode2160A).Count() > 0)
                {
                    // Max throws InvalidOperationException when no member passes IsZybjCode2160B.
                    // Example: key "X" with highest serial 7 gives the next two records "X008" and
                    // "X009". PadLeft only pads, so serial 1000 stays four digits.
                    int maxcsbh = item.Where(DelegateCache.Instance.IsZybjCode2160B).Max(DelegateCache.Instance.GetBhSerial9);

                    var notbhs = item.Where(DelegateCache.Instance.IsZybjNotCode2160A);
                    foreach (var key in notbhs)
                    {
                        maxcsbh++;
                        key.Bh = item.Key + maxcsbh.ToString().PadLeft(3, '0');
                    }

                }
                else
                {
                    // Renumbering follows the group's enumeration order, which is the order of
                    // listselzhys.
                    int i1 = 1;
                    foreach (var key in item)
                    {
                        key.Bh = item.Key + i1.ToString().PadLeft(3, '0');
                        i1++;
                    }
                }
            }


            // This pass applies the same keep-or-renumber rule, using the HasBhPrefixAlpha filter,
            // the GetBhPrefix10 key and the 2160C, 2160D and IsZybjOtherThan2160 predicates.
            var tsfkc = allfb.Where(DelegateCache.Instance.HasBhPrefixAlpha);
            var tsflg = tsfkc.GroupBy(DelegateCache.Instance.GetBhPrefix10);

            foreach (var item in tsflg)
            {
                if (item.Where(DelegateCache.Instance.IsZybjCode2160C).Count() > 0)
                {
                    int maxcsbh = item.Where(DelegateCache.Instance.IsZybjCode2160D).Max(DelegateCache.Instance.GetBhSerial10);

                    var notbhs = item.Where(DelegateCache.Instance.IsZybjOtherThan2160);
                    foreach (var key in notbhs)
                    {
                        maxcsbh++;
                        key.Bh = item.Key + maxcsbh.ToString().PadLeft(3, '0');
                    }

                }
                else
                {
                    int i1 = 1;
                    foreach (var key in item)
                    {
                        key.Bh = item.Key + i1.ToString().PadLeft(3, '0');
                        i1++;
                    }
                }
            }

            // This pass applies the same rule again, using HasBhPrefixBeta, GetBhPrefix11 and the
            // 2160E, 2160F and NotCode2160B predicates.
            var qzkc = allfb.Where(DelegateCache.Instance.HasBhPrefixBeta);
            var qzlg = qzkc.GroupBy(DelegateCache.Instance.GetBhPrefix11);

            foreach (var item in qzlg)
            {
                if (item.Where(DelegateCache.Instance.IsZybjCode2160E).Count() > 0)
                {
                    int maxcsbh = item.Where(DelegateCache.Instance.IsZybjCode2160F).Max(DelegateCache.Instance.GetBhSerial11);

                    var notbhs = item.Where(DelegateCache.Instance.IsZybjNotCode2160B);
                    foreach (var key in notbhs)
                    {
                        maxcsbh++;
                        key.Bh = item.Key + maxcsbh.ToString().PadLeft(3, '0');
                    }

                }
                else
                {
                    int i1 = 1;
                    foreach (var key in item)
                    {
                        key.Bh = item.Key + i1.ToString().PadLeft(3, '0');
                        i1++;
                    }
                }
            }

            // This last pass uses HasShortBhMarkerAtIndex2, GetBhPrefix3 and the 2160I, 2160J and
            // Not2160E predicates, and reads the serial with CodeSegmentAt3AsIntB.
            var zskc = allfb.Where(DelegateCache.Instance.HasShortBhMarkerAtIndex2);
            var zslg = zskc.GroupBy(DelegateCache.Instance.GetBhPrefix3);

            foreach (var item in zslg)
            {
                if (item.Where(DelegateCache.Instance.ZybjIs2160I).Count() > 0)
                {
                    int maxcsbh = item.Where(DelegateCache.Instance.ZybjIs2160J).Max(DelegateCache.Instance.CodeSegmentAt3AsIntB);

                    var notbhs = item.Where(DelegateCache.Instance.ZybjNot2160E);
                    foreach (var key in notbhs)
                    {
                        maxcsbh++;
                        key.Bh = item.Key + maxcsbh.ToString().PadLeft(3, '0');
                    }

                }
                else
                {
                    int i1 = 1;
                    foreach (var key in item)
                    {
                        key.Bh = item.Key + i1.ToString().PadLeft(3, '0');
                        i1++;
                    }
                }
            }
        }

        /// <summary>
        /// 重新修改序号
        /// </summary>
        /// <param name="listselzhys"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SortBcQd(List<CostRecord> listselzhys)
        {

            if (listselzhys.Count == 0)
                return;
            // ToList fixes the selection once, so these filters are not re-run after Bh values
            // change.
            List<CostRecord> alldwgc = listselzhys.Where(DelegateCache.Instance.FbcchIs6Or5)
                .ToList();

            List<CostRecord> csxms = alldwgc.Where(DelegateCache.Instance.BhShortContainsMarkerAt2B)
                .ToList();

            IEnumerable<IGrouping<string, CostRecord>> groupcs = csxms.GroupBy(DelegateCache.Instance.BhFirst3CharsB);

            foreach (var item in groupcs)
            {
                // This uses the same rule as SortQdCs: append after the highest serial when a
                // 2160K member exists, else renumber from 001. Max throws if no member passes
                // ZybjIs2160L.
                if (item.Where(DelegateCache.Instance.ZybjIs2160K).Count() > 0)
                {
                    int maxcsbh = item.Where(DelegateCache.Instance.ZybjIs2160L).Max(DelegateCache.Instance.CodeSegmentAt3AsIntC);

                    var notbhs = item.Where(DelegateCache.Instance.ZybjNot2160F);
                    foreach (var key in notbhs)
                    {
                        maxcsbh++;
                        key.Bh = item.Key + maxcsbh.ToString().PadLeft(3, '0');
                    }

                }
                else
                {
                    int i = 1;
                    foreach (var key in item)
                    {
                        key.Bh = item.Key + i.ToString().PadLeft(3, '0');
                        i++;
                    }
                }
            }

        }




        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetEditFlagErrorFirtHang(ZaoJia_Property dwgc)
        {

            // Only the first matching record is flagged; when none matches, nothing changes.
            CostRecord errorfb = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(DelegateCache.Instance.FbcchIsMinus1);

            if (errorfb != null)
            {

                errorfb.EditFlag = 1;

            }




        }
    }
}
