/*
 * Rebuilds, in place, the summary records in dwgc_data.gGchz.gDicRcjHz of one ZaoJia_Property,
 * along with the flags on the gZhys lists that depend on them. RecalculateGcData first clears each
 * summary record, merges gDicDezc into it, and derives its totals. It then prunes duplicate RcjLb
 * 2 entries and rebuilds the gDicZgjcl, gDicJgcl and gDicJpcl tallies from the surviving records.
 * Lock flags are copied in from gDicRcjLock, and flags are pushed down onto gDicDezc and
 * gDicQdRcj. Each later step reads flags set by an earlier one, so the steps must run in this
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;


namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// 单位估价
        /// </summary>
        /// <param name="dwgc"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RecalculateGcData(ZaoJia_Property dwgc)
        {
            var cs = dwgc;
            foreach (var item in cs.dwgc_data.gGchz.gDicRcjHz)
            {
                // Quantity, totals and every flag are cleared so the merge below rebuilds them
                // from scratch; IsZycl is kept only for records whose RcjLb is 2.
                item.Gg = "";
                item.Sl = 0M;
                item.DeHj = 0M;
                item.XHj = 0M;
                item.IsJg = false;
                item.IsZg = false;
                item.IsJp = false;
                item.IsCetz = false;
                item.EditFlag = 0;
                item.IsLock = false;
                switch (item.RcjLb)
                {
                    case 2:
                        break;
                    default:
                        item.IsZycl = false;
                        break;
                }
            }

            // Runs after the reset and before the totals loop, which reads the Sl values this
            // merge leaves behind.
            MergeDezcIntoRcj(cs, cs.dwgc_data.gZhys.gDicDezc, 1);
            
            foreach (var item in cs.dwgc_data.gGchz.gDicRcjHz)
            {
                // Example: Dej 10, Xxj 12, Sl 3 gives DeHj 30, XHj 36, Dwjc 2 and Jchj 6. Jchj is
                // taken from the already rounded XHj and DeHj, so its rounding follows theirs.
                item.DeHj =
                    Common.Extensions.MathExtension.Round(item.Dej * item.Sl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                item.XHj =
                    Common.Extensions.MathExtension.Round(item.Xxj * item.Sl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                item.Dwjc =
                    Common.Extensions.MathExtension.Round(item.Xxj - item.Dej, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXxj);
                item.Jchj =
                    Common.Extensions.MathExtension.Round(item.XHj - item.DeHj, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                item.Gg = "";
            }



            // This list guards the removal below and is also handed to the context used when
            // removing duplicates.
            var listneedrcjhz = CollectRcjHzItems(cs);

            // An RcjLb 2 record is dropped when a record with IsCetz, FlagHz1 2, Isqddj not true
            // and IsZycl has it as its Tzdm, and no entry in listneedrcjhz converts to its Dm.
            cs.dwgc_data.gGchz.gDicRcjHz.RemoveAll(
                c => c.RcjLb == 2 && (
                         (cs.dwgc_data.gGchz.gDicRcjHz.Any(
                              d => d.IsCetz == true && d.FlagHz1 == 2 && d.Isqddj != true && d.IsZycl == true && d.Tzdm == c.Dm) &&
                          listneedrcjhz.All(d => d.ConvertDm != c.Dm))));

            // Taken as a snapshot with ToList, because the loop below removes records from
            // gDicRcjHz while walking this list.
            var zgysclList = cs.dwgc_data.gGchz.gDicRcjHz.Where(c => c.IsCetz == true && c.FlagHz1 == 2 && c.Isqddj == true && c.IsZycl == true).ToList();

            var context = new CostContext();
            context.Property = cs;
            context.NeededRcjHz = listneedrcjhz;
            foreach (var item in zgysclList)
            {
                var matcher = new RcjHzDuplicateMatcher();
                matcher.Target = item;
                // Pruning starts only when some record shares the item's key but has a different
                // Xxj.
                var other = cs.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(matcher.MatchesSameKeyOtherXxj);
                if (other != null)
                {
                    var withSl = cs.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(matcher.MatchesSameKeyNonZeroSl);
                    // With no non-zero-Sl match, the current item is kept and the other zero-Sl
                    // matches go; otherwise the non-zero-Sl record is kept and the zero-Sl copies
                    // go.
                    if (withSl == null)
                    {
                        var keep = new List<RcjRecord> { item };
                        cs.dwgc_data.gGchz.gDicRcjHz.Where(matcher.MatchesSameKeyZeroSl).Except(keep).ToList()
                            .ForEach(context.RemoveRcjHz);
                    }
                    else
                    {
                        var keep = new List<RcjRecord> { withSl };
                        cs.dwgc_data.gGchz.gDicRcjHz.Where(matcher.MatchesSameKeyZeroSlCopy).Except(keep).ToList()
                            .ForEach(context.RemoveRcjHzDuplicate);
                    }
                }

                // Runs even when no pruning happened: if another instance with the same key still
                // remains, the item itself is removed.
                var duplicates = cs.dwgc_data.gGchz.gDicRcjHz.Where(matcher.MatchesSameKeyOtherInstance).ToList();
                if (duplicates.Any())
                {
                    cs.dwgc_data.gGchz.gDicRcjHz.Remove(item);
                }
            }

            var _hz = cs.dwgc_data.gGchz;
            var _de = cs.dwgc_data.gZhys;

            foreach (var result in _hz.gDicZgjcl)
            {
                result.IsSb = false;
                // Sl and Hj start at zero on every run, so re-running does not add onto old
                // tallies.
                result.Sl = 0;
                result.Hj = 0;
                if (string.IsNullOrEmpty(result.Gg)) result.Gg = "";

                // Records with Isqddj and FlagHz1 2 match on Tzdm, and records with neither match
                // on Dm. A record with FlagHz1 2 and Isqddj not true matches neither test and is
                // never counted.
                var findzgcl = _hz.gDicRcjHz.Where(c => (c.Isqddj == true && c.FlagHz1 == 2
                                                                          && result.LstDm.Contains(c.Tzdm)) || (c.FlagHz1 != 2&&c.Isqddj != true && result.LstDm.Contains(c.Dm))).ToList();
                if (findzgcl.Any())
                    foreach (var rcj in findzgcl)
                    {
                        rcj.IsZg = true;
                        result.Sl += rcj.Sl;
                        result.Hj += rcj.XHj;
                        // IsSb turns true if any matched record has RcjLbMx 2.
                        if (rcj.RcjLbMx == 2) result.IsSb = true;
                    }
                // Hj ends as Sl times Dj rounded to two places; for example, Sl 2.5 and Dj 4.333
                // give 10.8325, stored as 10.83.
                result.Hj = (result.Sl * result.Dj).Round(2);
            }

            foreach (var result in _hz.gDicJgcl)
            {
                result.Sl = 0;
                result.Hj = 0;
                if (string.IsNullOrEmpty(result.Gg)) result.Gg = "";
                // Uses the same two-way match as the gDicZgjcl loop, but sets IsJg and never
                // touches IsSb.
                var findjgcl = _hz.gDicRcjHz.Where(c =>
                               (c.Isqddj == true && c.FlagHz1 == 2
                                                 && result.LstDm.Contains(c.Tzdm)) || (c.FlagHz1 != 2  && c.Isqddj != true && result.LstDm.Contains(c.Dm))).ToList();
                
                if (findjgcl.Any())
                    foreach (var rcj in findjgcl)
                    {
                        rcj.IsJg = true;
                        result.Sl += rcj.Sl;
                        result.Hj += rcj.XHj;
                    }
                result.Hj = (result.Sl * result.Dj).Round(2);
            }

            foreach (var result in _hz.gDicJpcl)
            {
                result.Sl = 0;
                result.Hj = 0;
                if (string.IsNullOrEmpty(result.Gg)) result.Gg = "";
                var scope = new JpclScope();
                scope.result = result;
                // The match test for these entries is JpclScope.MatchesJpclbRcj, holding the
                // current entry in scope.result.
                var findjpcl = _hz.gDicRcjHz.Where(scope.MatchesJpclbRcj).ToList();

                if (findjpcl.Any())
                    foreach (var rcj in findjpcl)
                    {
                        rcj.IsJp = true;
                        result.Sl += rcj.Sl;
                        result.Hj += rcj.XHj;
                    }
                result.Hj = (result.Sl * result.Dj).Round(2);
            }

            // Pairs each lock entry with the summary records whose key matches. Because IsLock was
            // cleared at the start, only records that match a lock entry end up locked.
            var fhzgcllist = _hz.gDicRcjLock.Join(_hz.gDicRcjHz,
                DelegateCache.Instance.ProjectRcjKeyFirst,
                DelegateCache.Instance.ProjectRcjKeySecond,
                (c1, c2) => new ItemPair<RcjRecord, RcjRecord>(c1, c2)).ToList();
            if (fhzgcllist.Any())
            {
                foreach (var it in fhzgcllist)
                {
                    it.c2.IsLock = true;
                }
            }

            //定额人材机初始化
            {
                // Cleared before the passes below, which set IsZg, IsJg and IsLock again only on
                // matching items.
                foreach (var item in _de.gDicDezc)
                {
                    item.IsZg = false;
                    item.IsJg = false;
                    item.IsLock = false;

                }
            
            foreach (var result in _hz.gDicZgjcl)
            {
                
                // Only items with IsZhf whose Dm appears in the entry's LstDe are flagged.
                var findzgzhf = _de.gDicDezc.Where(c => result.LstDe.Contains(c.Dm) && c.IsZhf).ToList();
                foreach (var item in findzgzhf)
                {
                    item.IsZg = true;
                }
            }


            foreach (var result in _hz.gDicJgcl)
            {
                var findjgzhf = _de.gDicDezc.Where(c => result.LstDe.Contains(c.Dm) && c.IsZhf).ToList();
                foreach (var item in findjgzhf)
                {
                    item.IsJg = true;
                }
            }


                // The gDicDezc side always puts 1, from (int)Math.Pow(2, 0), where the lock side
                // puts FlagHz1, and it compares Dj against the lock entry's Xxj.
                var fhzgzhflist = _hz.gDicRcjLock.Join(_de.gDicDezc,
                    c => new LockKey<decimal, string, string, string, bool, int, int>(c.Xxj, c.Gczdm, c.Fbfxdm, c.Dm, c.Isqddj, c.FlagHz1, c.FlagHz),
                    c => new LockKey<decimal, string, string, string, bool, int, int>(c.Dj, c.Gczdm, c.Fbfxdm, c.Dm, c.Isqddj, (int)Math.Pow(2, 0), c.Flags),
                    (c1, c2) => new ItemPair<RcjRecord, CostItem>(c1, c2)).ToList();
                if (fhzgzhflist.Any())
                {
                    foreach (var it in fhzgzhflist)
                    {
                        it.c2.IsLock = true;
                    }
                }

                // Cleared first, so only items matched in the join below keep IsZycl or IsLock.
                foreach (var item in _de.gDicQdRcj)
                {
                    item.IsZycl = false;
                    item.IsLock = false;
                }
                // The summary's Gczdm, Dm, Sl and FlagHz1 are paired with the item's ParentRcj,
                // RcjDm, DeGclSl and FlagFz. Only pairs whose summary record has IsZycl are kept,
                // so the IsZycl copied below is true for every kept pair.
                var fhzgrcjlist= _hz.gDicRcjHz.Join(_de.gDicQdRcj, 
                c=> new RcjJoinKey<string, string,  string, decimal ,  int , int >( c.Gczdm , c.Fbfxdm,  c.Dm,c.Sl, c.FlagHz1 , c.FlagHz), 
                c=> new RcjJoinKey<string, string,  string, decimal ,  int , int >( c.ParentRcj,c.Fbfxdm, c.RcjDm,c.DeGclSl, c.FlagFz, c.FlagHz),
                 (c1, c2) => new ItemPair<RcjRecord, CostQdRcjItem>(c1, c2))
                 .Where(c => c.c1.IsZycl)
                 .Select(c => new FlaggedPair<CostQdRcjItem, bool, bool>(c.c2, c.c1.IsZycl, c.c1.IsLock)).ToList();
                foreach (var item in fhzgrcjlist)
                {
                    item.c2.IsZycl = item.IsZycl;
                    item.c2.IsLock = item.IsLock;
                }
            }

        }

    }
}
