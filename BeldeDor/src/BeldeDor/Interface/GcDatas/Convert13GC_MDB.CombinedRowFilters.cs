/*
 * Holds small filter objects that each keep one record in a result field and test a
 * ZaoJia_GC_RcjHz row against it. The caller assigns result first; each match method reads it on
 * every call, so calling before assignment fails on a null field. Every filter requires RcjLb
 * equal to 3 and equal Bh, Mc, Dw and Dej, then also compares IsChaiFen or RcjLbMx.
 */
using System.Data.OleDb;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.Interface.GcDatas
{
    /// <summary>
    /// 转换13清单MDB为我们的文件
    /// </summary>
    public partial class Convert13GC_MDB
    {
        private sealed partial class DirectKeyFilter
        {
            /// <summary>
            /// Compares the row to a grouped key's fields rather than to a record, with the same
            /// rule as FlagRowSecond.
            /// </summary>
            internal bool MatchesKey(ZaoJia_GC_RcjHz h)
            {
                // A row must match all five key fields and have RcjLb of 3; a row equal in every
                // field but IsChaiFen is rejected.
                return h.Bh == result.Key.Bh && h.Mc == result.Key.Mc && h.Dw == result.Key.Dw && h.Dej == result.Key.Dej && h.IsChaiFen == result.Key.IsChaiFen && h.RcjLb == 3;
            }
        }

        private sealed class FlagRowSecond
        {
            /// <summary>
            /// Grouped total whose key carries a bool component; it must be set before
            /// MatchesKeyWithCtor is called.
            /// </summary>
            public GroupSum<GroupKeyWithFlag<string, string, string, decimal, decimal, bool>, decimal> result;

            internal bool MatchesKeyWithCtor(ZaoJia_GC_RcjHz h)
            {
                return h.Bh == result.Key.Bh && h.Mc == result.Key.Mc && h.Dw == result.Key.Dw && h.Dej == result.Key.Dej && h.IsChaiFen == result.Key.IsChaiFen && h.RcjLb == 3;
            }
        }

        /// <summary>
        /// Compares against a single ZaoJia_GC_Dezc record's own fields instead of a grouped key.
        /// </summary>
        private sealed class DezcRecordFilter
        {
            public ZaoJia_GC_Dezc result;

            internal bool MatchesDezc(ZaoJia_GC_RcjHz h)
            {
                return h.Bh == result.Bh && h.Mc == result.Mc && h.Dw == result.Dw && h.Dej == result.Dej && h.IsChaiFen == result.IsChaiFen && h.RcjLb == 3;
            }
        }

        private sealed class DezcRecordFilterAlt
        {
            public ZaoJia_GC_Dezc result;

            internal bool MatchesDezcAlt(ZaoJia_GC_RcjHz h)
            {
                return h.Bh == result.Bh && h.Mc == result.Mc && h.Dw == result.Dw && h.Dej == result.Dej && h.IsChaiFen == result.IsChaiFen && h.RcjLb == 3;
            }
        }

        /// <summary>
        /// The key type here ends in an int component, and rows are matched on RcjLbMx instead of
        /// IsChaiFen.
        /// </summary>
        private sealed class IntLevelTailRow
        {
            public GroupSum<GroupKeyWithLevel<string, string, string, decimal, decimal, int>, decimal> result;

            internal bool MatchesKeyWithLbMx(ZaoJia_GC_RcjHz h)
            {
                return h.Bh == result.Key.Bh && h.Mc == result.Key.Mc && h.Dw == result.Key.Dw && h.Dej == result.Key.Dej && h.RcjLbMx == result.Key.RcjLbMx && h.RcjLb == 3;
            }
        }

        /// <summary>
        /// Record-based counterpart of IntLevelTailRow, matching RcjLbMx read straight from a
        /// ZaoJia_GC_Dezc record.
        /// </summary>
        private sealed class DezcLbMxFilter
        {
            public ZaoJia_GC_Dezc result;

            internal bool MatchesDezcLbMx(ZaoJia_GC_RcjHz h)
            {
                return h.Bh == result.Bh && h.Mc == result.Mc && h.Dw == result.Dw && h.Dej == result.Dej && h.RcjLbMx == result.RcjLbMx && h.RcjLb == 3;
            }
        }
    }
}
