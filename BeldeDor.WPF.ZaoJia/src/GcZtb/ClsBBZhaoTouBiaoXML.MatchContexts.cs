/*
 * Holds two small context classes that each keep one reference record and expose predicates for
 * testing candidate records against it. RcjItemContext accepts category 2 or 3 resource records
 * whose name contains one of five looked-up keys, with the same unit as item and a nonzero Xxj.
 * ZhysContext accepts fee rows with the same Qfid whose name contains a looked-up key.
 */
using System;
using System.Text;
using BeldeDor.WPF.ZaoJia.Models;
using System.Data;
using System.Data.SQLite;
using Newtonsoft.Json;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsBBZhaoTouBiaoXML
    {
        private sealed class RcjItemContext
        {
            /// <summary>
            /// Must be set before any Matches call, because MatchesNameKey reads item.Dw.
            /// </summary>
            public RcjRecord item;

            private bool MatchesNameKey(RcjRecord h, string key)
            {
                // For example, RcjLb 2, RcjLbMx 0, Xxj 5, matching Dw and a name containing key
                // passes, while RcjLb 1 or Xxj 0 fails.
                return (h.RcjLb == 3 || h.RcjLb == 2)
                    && (h.RcjLbMx == 0 && h.Mc.IndexOf(key, StringComparison.Ordinal) >= 0 && h.Dw == item.Dw)
                    && h.Xxj != decimal.Zero;
            }

            /// <summary>
            /// The five Matches methods differ only in the lookup key, so each can serve as a
            /// separate filter.
            /// </summary>
            internal bool MatchesFirstKey(RcjRecord h)
            {
                return MatchesNameKey(h, StringTable.StringLookup.GetString(159550));
            }

            internal bool MatchesSecondKey(RcjRecord h)
            {
                return MatchesNameKey(h, StringTable.StringLookup.GetString(159556));
            }

            internal bool MatchesThirdKey(RcjRecord h)
            {
                return MatchesNameKey(h, StringTable.StringLookup.GetString(159564));
            }

            internal bool MatchesFourthKey(RcjRecord h)
            {
                return MatchesNameKey(h, StringTable.StringLookup.GetString(159572));
            }

            internal bool MatchesFifthKey(RcjRecord h)
            {
                return MatchesNameKey(h, StringTable.StringLookup.GetString(61090));
            }
        }

        private sealed class ZhysContext
        {
            public CostItem3 zhys;

            internal bool MatchesFeeName(CostItem2 h)
            {
                // The negated "< 0" test means FyMc contains the key, using ordinal comparison.
                return h.Qfid == zhys.Qfid
                    && !(h.FyMc.IndexOf(StringTable.StringLookup.GetString(175166), StringComparison.Ordinal) < 0);
            }
        }
    }
}
