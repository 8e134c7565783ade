/*
 * Supplies the small row tests and projections that the ReportData report builder passes to LINQ
 * calls when it filters and totals cost items, resource records, properties, quantity rows and
 * allocation lists. PredicateCache holds stateless per-row checks, and two of them store a
 * delegate in a field on their first call so later calls reuse it. Several checks compare a row
 * field with text from StringTable.StringLookup, and the lookup runs again on every call.
 * ItemFilter keeps its own state: the jjflItem field must be set before any of its tests run,
 * because each test reads jjflItem.Qfid.
 */
using System;
using BeldeDor.WPF.ConvertData;


    using System.Collections.Generic;
using System.Resources;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DataAccess;
using System.Drawing.Design;
using System.Windows.Markup;
using Stimulsoft.Report;
using Stimulsoft.Report.Export;
using BeldeDor.WPF.ZaoJia.Models;
using Stimulsoft.Report.Components;

using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Reports;
using Stimulsoft.Base.Json;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    /// <summary>
    /// 报表的数据类
    /// 1.获取报表数据
    /// </summary>
    public partial class ReportData : IReportBuilder<StiReport>
    {
        private sealed partial class PredicateCache
        {
            /// <summary>
            /// The comparison is string ==, which is ordinal and case-sensitive, so a row matches
            /// only when Mc equals the looked-up text exactly.
            /// </summary>
            internal bool IsJjcxMcMatch(CheckedList h)
            {
                return h.Mc == StringTable.StringLookup.GetString(73276);
            }

            internal bool IsZhysCodeMatch(CostItem3 h)
            {
                return h.Code == StringTable.StringLookup.GetString(175584);
            }

            /// <summary>
            /// Defers to GcDataInitial.IsLittleQd with false as the second argument. IsLittleQdRowB
            /// makes the same call, and several other tests below combine it with one more
            /// condition.
            /// </summary>
            internal bool IsLittleQdRow(CostItem3 h)
            {
                return GcDataInitial.IsLittleQd(h, false);
            }

            internal bool IsZhysCodeMatchB(CostItem3 h)
            {
                return h.Code == StringTable.StringLookup.GetString(159010);
            }

            /// <summary>
            /// True when Code equals either of two looked-up strings; the second lookup is skipped
            /// once the first one matches.
            /// </summary>
            internal bool IsZhysCodeInEither(CostItem3 h)
            {
                return h.Code == StringTable.StringLookup.GetString(85140) || h.Code == StringTable.StringLookup.GetString(48404);
            }

            /// <summary>
            /// A row passes only with a non-zero Sl and a category of 1 or 2, or category 3 with
            /// detail 0 or 11. For example, Sl=5, RcjLb=3, RcjLbMx=11 passes; the same row with
            /// RcjLbMx=4 fails; and any row with Sl=0 fails whatever its category.
            /// </summary>
            internal bool IsRcjPriceBearing(RcjRecord h)
            {
                return h.Sl != 0m && (h.RcjLb == 1 || h.RcjLb == 2 || (h.RcjLb == 3 && (h.RcjLbMx == 0 || h.RcjLbMx == 11)));
            }

            /// <summary>
            /// Builds the Fbcch==0 delegate on the first call and keeps it in ChildAnyPredicate, so
            /// later calls reuse it. The result is true if any direct child has Fbcch 0 and false
            /// when Children is empty.
            /// </summary>
            internal bool HasZeroChildren(CostItem3 h)
            {
                return h.Children.Any(ChildAnyPredicate ?? (ChildAnyPredicate = new Func<CostItem3, bool>(Instance.IsFbcchZero)));
            }

            internal bool IsFbcchZero(CostItem3 h1)
            {
                return h1.Fbcch == 0;
            }

            internal bool IsTxyRow(CostItem3 h)
            {
                return h.IsTxy;
            }

            /// <summary>
            /// Keeps the rows that IsLittleQd accepts but that are not flagged IsTxy, so together
            /// with IsTxyRow it splits those rows by the IsTxy flag.
            /// </summary>
            internal bool IsLittleQdNonTxy(CostItem3 h)
            {
                return GcDataInitial.IsLittleQd(h, false) && !h.IsTxy;
            }

            internal bool IsXmlbMatchA(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(19158);
            }

            /// <summary>
            /// IsNotSb and IsSb are exact complements, so each record passes exactly one of them.
            /// </summary>
            internal bool IsNotSb(GcZgjclRecord h)
            {
                return !h.IsSb;
            }

            internal bool IsSb(GcZgjclRecord h)
            {
                return h.IsSb;
            }

            internal bool IsLittleQdZd(CostItem3 h)
            {
                return GcDataInitial.IsLittleQd(h, false) && h.IsZd;
            }

            /// <summary>
            /// Compares Lb with the named constant PropertyLbs.Item_dwgc rather than with a
            /// literal; IsPropertyLbThreeB performs the same test.
            /// </summary>
            internal bool IsPropertyLbThree(ZaoJia_Property h)
            {
                return h.Lb == PropertyLbs.Item_dwgc;
            }

            /// <summary>
            /// The Xmlb tests from here on compare against a small set of lookup keys, and each key
            /// is repeated across several methods. For example, IsXmlbMatchA, E, K, Q all use
            /// 19158, so changing one method leaves the others unchanged.
            /// </summary>
            internal bool IsXmlbMatchB(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21838);
            }

            internal bool IsXmlbMatchC(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21844);
            }

            internal bool IsXmlbMatchD(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21850);
            }

            internal bool IsXmlbMatchE(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(19158);
            }

            internal bool IsXmlbMatchF(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(19164);
            }

            internal bool IsXmlbMatchG(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21856);
            }

            /// <summary>
            /// Null or empty Xmlb gives false, so a row passes only when it has some Xmlb value
            /// other than the text for key 21838. HasOtherXmlbB and HasOtherXmlbC apply the same
            /// rule.
            /// </summary>
            internal bool HasOtherXmlb(CostItem3 h)
            {
                return !string.IsNullOrEmpty(h.Xmlb) && h.Xmlb != StringTable.StringLookup.GetString(21838);
            }

            internal bool IsPropertyLbOne(ZaoJia_Property h)
            {
                return h.Lb == 1;
            }

            internal bool IsPropertyLbThreeB(ZaoJia_Property h)
            {
                return h.Lb == PropertyLbs.Item_dwgc;
            }

            internal bool IsXmlbMatchH(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21838);
            }

            internal bool IsXmlbMatchI(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21844);
            }

            internal bool IsXmlbMatchJ(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21850);
            }

            internal bool IsXmlbMatchK(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(19158);
            }

            internal bool IsXmlbMatchL(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(19164);
            }

            internal bool IsXmlbMatchM(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21856);
            }

            internal bool HasOtherXmlbB(CostItem3 h)
            {
                return !string.IsNullOrEmpty(h.Xmlb) && h.Xmlb != StringTable.StringLookup.GetString(21838);
            }

            /// <summary>
            /// Converts the Xmlb text through MathExtension.StringToInt, which makes it usable as a
            /// numeric sort or group key.
            /// </summary>
            internal int XmlbAsInt(CostItem3 h)
            {
                return MathExtension.StringToInt(h.Xmlb);
            }

            internal bool IsXmlbMatchN(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21838);
            }

            internal bool IsXmlbMatchO(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21844);
            }

            internal bool IsXmlbMatchP(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21850);
            }

            internal bool IsXmlbMatchQ(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(19158);
            }

            internal bool IsXmlbMatchR(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(19164);
            }

            internal bool IsXmlbMatchS(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21856);
            }

            internal bool HasOtherXmlbC(CostItem3 h)
            {
                return !string.IsNullOrEmpty(h.Xmlb) && h.Xmlb != StringTable.StringLookup.GetString(21838);
            }

            internal bool IsXmlbMatchT(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21838);
            }

            internal bool IsLittleQdRowB(CostItem3 h)
            {
                return GcDataInitial.IsLittleQd(h, false);
            }

            /// <summary>
            /// These tests sort price rows by RcjLb and RcjLbMx. For any row with RcjLb 2, exactly
            /// one of IsRcjLbTwoMxOne and IsRcjLbTwoMxOther is true, so the two together cover
            /// every category-2 row.
            /// </summary>
            internal bool IsRcjLbOne(CostQdRcjItem h)
            {
                return h.RcjLb == 1;
            }

            internal bool IsRcjLbTwoMxFour(CostQdRcjItem h)
            {
                return h.RcjLb == 2 && h.RcjLbMx == 4;
            }

            internal bool IsRcjLbOneB(CostQdRcjItem h)
            {
                return h.RcjLb == 1;
            }

            internal bool IsRcjLbTwoMxOne(CostQdRcjItem h)
            {
                return h.RcjLb == 2 && h.RcjLbMx == 1;
            }

            internal bool IsRcjLbTwoMxOther(CostQdRcjItem h)
            {
                return h.RcjLb == 2 && h.RcjLbMx != 1;
            }

            internal bool IsRcjLbThree(CostQdRcjItem h)
            {
                return h.RcjLb == 3;
            }

            internal bool IsXmlbMatchU(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21838);
            }

            internal bool IsFbcchZeroB(CostItem3 h)
            {
                return h.Fbcch == 0;
            }

            internal bool IsLittleQdZdB(CostItem3 h)
            {
                return GcDataInitial.IsLittleQd(h, false) && h.IsZd;
            }

            internal bool IsJp(RcjRecord h)
            {
                return h.IsJp;
            }

            internal bool IsXmlbMatchV(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21838);
            }

            /// <summary>
            /// Requires both the IsLittleQd check and a non-zero Zhhj; zero-total rows are dropped
            /// even when IsLittleQd accepts them.
            /// </summary>
            internal bool HasNonZeroZhhj(CostItem3 h)
            {
                return GcDataInitial.IsLittleQd(h, false) && h.Zhhj != 0m;
            }

            /// <summary>
            /// HasFtMbItems, GetFtMbItems and SelectFtMbItem match the filter, collection and
            /// result-selector shape of a SelectMany call. The selector returns the inner item
            /// unchanged and drops the parent list.
            /// </summary>
            internal bool HasFtMbItems(ZaoJia_GC_Ftmx mxList)
            {
                return mxList.ListFtMb.Count > 0;
            }

            internal IEnumerable<ZaoJia_GC_FtMb> GetFtMbItems(ZaoJia_GC_Ftmx mxList)
            {
                return mxList.ListFtMb;
            }

            internal ZaoJia_GC_FtMb SelectFtMbItem(ZaoJia_GC_Ftmx mxList, ZaoJia_GC_FtMb mxitem)
            {
                return mxitem;
            }

            internal bool IsXmlbMatchW(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21838);
            }

            /// <summary>
            /// Excludes only rows whose Fbcch is exactly -1; any other value, including 0, passes.
            /// </summary>
            internal bool IsFbcchNotMinusOne(CostItem3 h)
            {
                return h.Fbcch != -1;
            }

            internal bool IsFbcchZeroC(CostItem3 h)
            {
                return h.Fbcch == 0;
            }

            internal bool IsXmlbMatchX(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21838);
            }

            internal bool IsFbcchNotMinusOneB(CostItem3 h)
            {
                return h.Fbcch != -1;
            }

            internal bool IsFbcchNotMinusOneC(CostItem3 h)
            {
                return h.Fbcch != -1;
            }

            /// <summary>
            /// Inverts GcFuctionHelper.IsEmptyRowOfYss, so every row that helper calls empty is
            /// excluded.
            /// </summary>
            internal bool IsNotEmptyRowOfYss(CostItem3 h)
            {
                return !GcFuctionHelper.IsEmptyRowOfYss(h);
            }

            /// <summary>
            /// A row passes when Jss or Wz is non-empty, or when Mc is non-empty. For example,
            /// Jss="" and Wz=null with Mc="x" passes, while all three empty fails.
            /// </summary>
            internal bool HasJssWzOrMc(ProjectQuantityItem h)
            {
                return !(string.IsNullOrEmpty(h.Jss) && string.IsNullOrEmpty(h.Wz)) || !string.IsNullOrEmpty(h.Mc);
            }

            internal bool HasJssWzOrMcB(ProjectQuantityItem h)
            {
                return !(string.IsNullOrEmpty(h.Jss) && string.IsNullOrEmpty(h.Wz)) || !string.IsNullOrEmpty(h.Mc);
            }

            internal bool IsFbcchZeroD(CostItem3 h)
            {
                return h.Fbcch == 0;
            }

            /// <summary>
            /// Only strictly negative RcjID_pb values pass; zero does not.
            /// </summary>
            internal bool HasNegativeRcjId(CostItem h)
            {
                return h.RcjID_pb < 0;
            }

            /// <summary>
            /// Any() on a group's list returns false for an empty list, so this test picks the
            /// groups that have a head item but no members.
            /// </summary>
            internal bool HasNoItems(DezcGroup<CostItem, IEnumerable<CostItem>> a)
            {
                return !a.list.Any();
            }

            internal CostItem GetItem(DezcGroup<CostItem, IEnumerable<CostItem>> a)
            {
                return a.item;
            }

            /// <summary>
            /// Selects category-3 records with any non-zero detail code. This is wider than the
            /// category-3 case in IsRcjPriceBearing, which also accepts detail 0.
            /// </summary>
            internal bool IsRcjLbThreeWithMx(RcjRecord dezc)
            {
                return dezc.RcjLb == 3 && dezc.RcjLbMx != 0;
            }

            /// <summary>
            /// Builds the grouping key from 18 fields. Records that differ in any one field, such
            /// as DeliveryPlace or Pinpai, fall into separate groups even when Bh is the same.
            /// </summary>
            internal RowKey<string, string, string, decimal, decimal, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string> ToRowKey(RcjRecord dezc)
            {
                return new RowKey<string, string, string, decimal, decimal, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>(
                    dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.IsChaiFen, dezc.RcjLb, dezc.RcjLbMx, dezc.IsZg, dezc.IsJg, dezc.IsCetz,
                    dezc.DeliveryMode, dezc.DeliveryPlace, dezc.Zldj, dezc.Bz, dezc.Pinpai, dezc.Gys, dezc.Cd);
            }

            /// <summary>
            /// Builds the rounding selector on the first call and keeps it in RcjAmountSelector.
            /// Each record's Sl is rounded before the sum, so the group total can differ from
            /// rounding the raw sum once at the end.
            /// </summary>
            internal GroupSum2<RowKey<string, string, string, decimal, decimal, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>, decimal> SumGroupAmount(IGrouping<RowKey<string, string, string, decimal, decimal, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>, RcjRecord> g)
            {
                return new GroupSum2<RowKey<string, string, string, decimal, decimal, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>, decimal>(
                    g.Key, g.Sum(RcjAmountSelector ?? (RcjAmountSelector = new Func<RcjRecord, decimal>(Instance.RoundedSl))));
            }

            /// <summary>
            /// The precision comes from the global setting
            /// GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl, which is read each time the method is
            /// called.
            /// </summary>
            internal decimal RoundedSl(RcjRecord h)
            {
                return MathExtension.Round(h.Sl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }

            internal string GetRowBh(RcjRecord h)
            {
                return h.Bh;
            }

            /// <summary>
            /// Keeps every record except category 4.
            /// </summary>
            internal bool IsNotRcjLbFour(RcjRecord h)
            {
                return h.RcjLb != 4;
            }

            internal decimal GetXHj(RcjRecord h)
            {
                return h.XHj;
            }

            internal bool IsFbcchNotMinusOneD(CostItem3 h)
            {
                return h.Fbcch != -1;
            }

            internal bool IsFbcchNotMinusOneE(CostItem3 h)
            {
                return h.Fbcch != -1;
            }

            internal bool HasCch(ZaoJia_GC_Qtxm h)
            {
                return h.Cch != 0;
            }
        }

        private sealed partial class ItemFilter
        {
            /// <summary>
            /// This must be assigned before any of the Matches methods run. Each method compares
            /// the row's Qfid with this item's Qfid, so a null value makes them throw.
            /// </summary>
            public CheckedList jjflItem;

            /// <summary>
            /// A row must share jjflItem's Qfid and have the FyBh from one fixed lookup key. The B
            /// and C variants differ only in that key, so a given row can match at most one of the
            /// three.
            /// </summary>
            internal bool MatchesQfidAndFyBhA(CostItem2 h)
            {
                return h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120258);
            }

            internal bool MatchesQfidAndFyBhB(CostItem2 h)
            {
                return h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(175308);
            }

            internal bool MatchesQfidAndFyBhC(CostItem2 h)
            {
                return h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(175318);
            }
        }
    }
}
