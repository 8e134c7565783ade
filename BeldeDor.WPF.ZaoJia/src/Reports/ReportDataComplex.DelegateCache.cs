/*
 * Holds predicates, value selectors and key builders over cost items, fee rows, material records
 * and report rows. They are instance methods of the single shared Instance, so callers can hand
 * them to LINQ calls as delegates. Methods that test an item's children build their inner delegate
 * on first call, store it in a static field through ??, and reuse it on every later call. Many
 * tests compare a text field with a string fetched from StringTable.StringLookup by number on each
 * call. The dezc methods split items by structure, build an eight-field grouping key and sum a
 * rounded quantity per group.
 */
namespace BeldeDor.WPF.ZaoJia.Reports
{
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using BeldeDor.WPF.ZaoJia.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models;
    using static BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia;
    using BeldeDor.WPF.ZaoJia.Models.Report;
    using System;
    using System.Linq;
    using System.Text;
    using System.Windows;

    public partial class ReportDataComplex : DataAccess.IReportBuilder<PrintData>
    {
        private sealed partial class PredicateCache
        {
            // The one instance whose methods the callers pass as delegates, and the delegates cached on first use.
            public static readonly PredicateCache Instance = new PredicateCache();
            /// <summary>
            /// ClYzfFilter01 and ClYzfFilter02 hold the inner delegates of HasYzfWithZcde and
            /// HasYzfWithZbysde; each stays null until its owner's first call, which fills it with
            /// a delegate bound to Instance.
            /// </summary>
            public static Func<ZaoJia_GC_ClYzf, bool> ClYzfFilter01;
            public static Func<ZaoJia_GC_ClYzf, bool> ClYzfFilter02;
            /// <summary>
            /// Filled by SumDezcGroup on its first call with a delegate to ComputeDezcAmount.
            /// </summary>
            public static Func<CostItem, decimal> DezcAmountSelector;
            /// <summary>
            /// Each of the ten CostItem3 fields serves one child-test method below, and each one
            /// wraps the same Fbcch == 0 check through a different method of Instance.
            /// </summary>
            public static Func<CostItem3, bool> EmptyChildPredicate;
            public static Func<CostItem3, bool> ZeroFbcchPredicate;
            public static Func<CostItem3, bool> ZeroFbcchPredicateEight;
            public static Func<CostItem3, bool> ZeroFbcchPredicateFive;
            public static Func<CostItem3, bool> ZeroFbcchPredicateFour;
            public static Func<CostItem3, bool> ZeroFbcchPredicateSeven;
            public static Func<CostItem3, bool> ZeroFbcchPredicateSix;
            public static Func<CostItem3, bool> ZeroFbcchPredicateThree;
            public static Func<CostItem3, bool> ZeroFbcchPredicateTwo;
            public static Func<CostItem3, bool> ZeroFbcchWherePredicate;
            /// <summary>
            /// True when some child has Fbcch 0: FirstOrDefault yields null when nothing matches,
            /// and the != null test turns that into a bool. Children must be non-null.
            /// </summary>
            internal bool HasEmptyChild(CostItem3 h) => h.Children.FirstOrDefault(EmptyChildPredicate ?? (EmptyChildPredicate = new Func<CostItem3, bool>(Instance.IsFbcchZero))) != null;

            internal bool IsFbcchZero(CostItem3 a) => a.Fbcch == 0;

            /// <summary>
            /// Gives the same answer as HasEmptyChild by way of Any, which stops at the first child
            /// with Fbcch 0; an empty Children gives false.
            /// </summary>
            internal bool HasZeroFbcchChild(CostItem3 h) => h.Children.Any(ZeroFbcchPredicate ?? (ZeroFbcchPredicate = new Func<CostItem3, bool>(Instance.IsFbcchZeroForAny)));

            internal bool IsFbcchZeroForAny(CostItem3 a) => a.Fbcch == 0;

            internal bool HasZeroFbcchChildOther(CostItem3 h) => h.Children.Any(ZeroFbcchPredicateTwo ?? (ZeroFbcchPredicateTwo = new Func<CostItem3, bool>(Instance.IsFbcchZeroOther)));

            internal bool IsFbcchZeroOther(CostItem3 a) => a.Fbcch == 0;

            internal bool HasEmptyChildOther(CostItem3 h) => h.Children.FirstOrDefault(ZeroFbcchPredicateThree ?? (ZeroFbcchPredicateThree = new Func<CostItem3, bool>(Instance.IsFbcchZeroThird))) != null;

            internal bool IsFbcchZeroThird(CostItem3 a) => a.Fbcch == 0;

            internal bool HasEmptyChildFourth(CostItem3 h) => h.Children.FirstOrDefault(ZeroFbcchPredicateFour ?? (ZeroFbcchPredicateFour = new Func<CostItem3, bool>(Instance.IsFbcchZeroFourth))) != null;

            internal bool IsFbcchZeroFourth(CostItem3 a) => a.Fbcch == 0;

            internal bool HasEmptyChildFifth(CostItem3 h) => h.Children.FirstOrDefault(ZeroFbcchPredicateFive ?? (ZeroFbcchPredicateFive = new Func<CostItem3, bool>(Instance.IsFbcchZeroFifth))) != null;

            internal bool IsFbcchZeroFifth(CostItem3 a) => a.Fbcch == 0;

            /// <summary>
            /// Where followed by Any also stops at the first match, so this answers as
            /// HasZeroFbcchChild does.
            /// </summary>
            internal bool HasZeroFbcchChildWhere(CostItem3 h) => h.Children.Where(ZeroFbcchWherePredicate ?? (ZeroFbcchWherePredicate = new Func<CostItem3, bool>(Instance.IsFbcchZeroSixth))).Any();

            internal bool IsFbcchZeroSixth(CostItem3 a) => a.Fbcch == 0;

            internal bool HasZeroFbcchChildSeventh(CostItem3 h) => h.Children.Any(ZeroFbcchPredicateSix ?? (ZeroFbcchPredicateSix = new Func<CostItem3, bool>(Instance.IsFbcchZeroSeventh)));

            internal bool IsFbcchZeroSeventh(CostItem3 a) => a.Fbcch == 0;

            /// <summary>
            /// Tests Lb against PropertyLbs.Item_dwgc; IsLbThreeAlt and IsLbThreeOther make the
            /// same test.
            /// </summary>
            internal bool IsLbThree(ZaoJia_Property h) => h.Lb == PropertyLbs.Item_dwgc;

            internal bool IsLbThreeAlt(ZaoJia_Property h) => h.Lb == PropertyLbs.Item_dwgc;

            /// <summary>
            /// Compares Xmlb by value with string 21838, which is fetched from the lookup on every
            /// call.
            /// </summary>
            internal bool IsXmlbMatchA(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(21838);

            /// <summary>
            /// Delegates to GcDataInitial.IsLittleQd with false as its second argument.
            /// </summary>
            internal bool IsLittleQdItem(CostItem3 h) => GcDataInitial.IsLittleQd(h, false);

            internal bool IsLbThreeOther(ZaoJia_Property h) => h.Lb == PropertyLbs.Item_dwgc;

            internal bool IsXmlbMatchB(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(21838);

            /// <summary>
            /// Passes any Xmlb that is neither null nor empty.
            /// </summary>
            internal bool HasXmlb(CostItem3 h) => !string.IsNullOrEmpty(h.Xmlb);

            internal bool IsXmlbMatchC(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(21838);

            /// <summary>
            /// The null check runs first, so an item with no Parent gives false instead of
            /// throwing.
            /// </summary>
            internal bool ParentXmlbMatchA(CostItem3 h) => h.Parent != null && h.Parent.Xmlb == StringTable.StringLookup.GetString(21838);

            internal bool IsXmlbMatchD(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(21838);

            internal bool ParentXmlbMatchB(CostItem3 h) => h.Parent != null && h.Parent.Xmlb == StringTable.StringLookup.GetString(21838);

            internal bool IsXmlbMatchE(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(21838);

            internal bool ParentXmlbMatchC(CostItem3 h) => h.Parent != null && h.Parent.Xmlb == StringTable.StringLookup.GetString(21838);

            internal bool HasEmptyChildSixth(CostItem3 h) => h.Children.FirstOrDefault(ZeroFbcchPredicateSeven ?? (ZeroFbcchPredicateSeven = new Func<CostItem3, bool>(Instance.IsFbcchZeroEighth))) != null;

            internal bool IsFbcchZeroEighth(CostItem3 a) => a.Fbcch == 0;

            /// <summary>
            /// All five conditions must hold. &amp;&amp; evaluates left to right, so
            /// GcFuctionHelper.IsNeedJxjs runs first and the field tests run only when it returns
            /// true. For example, RcjLb 3, RcjLbMx 0, IsChaiFen true and IsJs false still fail if
            /// IsNeedJxjs returns false.
            /// </summary>
            internal bool IsSplittableRcj(RcjRecord h) => GcFuctionHelper.IsNeedJxjs(h) && h.RcjLb == 3 && h.RcjLbMx == 0 && h.IsChaiFen && !h.IsJs;

            internal bool HasEmptyChildSeventh(CostItem3 h) => h.Children.FirstOrDefault(ZeroFbcchPredicateEight ?? (ZeroFbcchPredicateEight = new Func<CostItem3, bool>(Instance.IsFbcchZeroNinth))) != null;

            internal bool IsFbcchZeroNinth(CostItem3 a) => a.Fbcch == 0;

            /// <summary>
            /// Drops only items with RcjLb 2, XHj 0 and Xxj 0. Worked cases: RcjLb 2, XHj 0, Xxj 0
            /// gives false; the same with Xxj 5 gives true; RcjLb 1 gives true whatever the
            /// amounts.
            /// </summary>
            internal bool HasNonZeroAmount(CostItem h) => !(h.RcjLb == 2 && h.XHj == decimal.Zero) || h.Xxj != decimal.Zero;

            /// <summary>
            /// True when at least one ListYzf entry has a non-empty ListZcde; ListYzf must be
            /// non-null.
            /// </summary>
            internal bool HasYzfWithZcde(ZaoJia_GC_Clysj h) => h.ListYzf.FirstOrDefault(ClYzfFilter01 ?? (ClYzfFilter01 = new Func<ZaoJia_GC_ClYzf, bool>(Instance.HasListZcdeItems))) != null;

            internal bool HasListZcdeItems(ZaoJia_GC_ClYzf a) => a.ListZcde.Count > 0;

            internal bool HasYzfWithZbysde(ZaoJia_GC_Clysj h) => h.ListYzf.FirstOrDefault(ClYzfFilter02 ?? (ClYzfFilter02 = new Func<ZaoJia_GC_ClYzf, bool>(Instance.HasListZbysdeItems))) != null;

            internal bool HasListZbysdeItems(ZaoJia_GC_ClYzf a) => a.ListZbysde.Count > 0;

            /// <summary>
            /// The name and a non-zero Fl must both hold, so a row with the matching FyMc but Fl 0
            /// fails.
            /// </summary>
            internal bool IsFyMcAFlNonZero(CostItem2 h) => h.FyMc == StringTable.StringLookup.GetString(162308) && h.Fl != decimal.Zero;

            /// <summary>
            /// Makes the same test with string 162316 in place of 162308.
            /// </summary>
            internal bool IsFyMcBFlNonZero(CostItem2 h) => h.FyMc == StringTable.StringLookup.GetString(162316) && h.Fl != decimal.Zero;

            internal bool IsXmlbMatchF(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(21838);

            /// <summary>
            /// Fbcch of 2 or more passes and 1 or less fails; HasFbcchTwo below accepts exactly 2.
            /// </summary>
            internal bool HasFbcchOverOne(CostItem3 h) => h.Fbcch > 1;

            internal bool HasNonZeroZhhj(CostItem3 h) => h.Zhhj != decimal.Zero;

            /// <summary>
            /// Column selectors over ReportRow. Each returns one decimal field unchanged; JxfSecond
            /// and JxfThird return the same Jxf as JxfValue.
            /// </summary>
            internal decimal RgfValue(ReportRow h) => h.Rgf;

            internal decimal ClfValue(ReportRow h) => h.Clf;

            internal decimal JxfValue(ReportRow h) => h.Jxf;

            internal decimal ZjfValue(ReportRow h) => h.Zjf;

            internal decimal JxfSecond(ReportRow h) => h.Jxf;

            internal decimal JxfThird(ReportRow h) => h.Jxf;

            internal decimal QtgcfValue(ReportRow h) => h.Qtgcf;

            internal decimal JjfValue(ReportRow h) => h.Jjf;

            internal decimal LrValue(ReportRow h) => h.Lr;

            internal decimal SjValue(ReportRow h) => h.Sj;

            internal decimal HjValue(ReportRow h) => h.Hj;

            internal bool IsFyMcAFlNonZeroAlt(CostItem2 h) => h.FyMc == StringTable.StringLookup.GetString(162308) && h.Fl != decimal.Zero;

            internal bool IsFyMcBFlNonZeroAlt(CostItem2 h) => h.FyMc == StringTable.StringLookup.GetString(162316) && h.Fl != decimal.Zero;

            internal bool IsXmlbMatchG(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(21838);

            internal bool HasFbcchOverOneAlt(CostItem3 h) => h.Fbcch > 1;

            /// <summary>
            /// A second set of the same selectors, field for field.
            /// </summary>
            internal decimal RgfSecond(ReportRow h) => h.Rgf;

            internal decimal ClfSecond(ReportRow h) => h.Clf;

            internal decimal JxfFourth(ReportRow h) => h.Jxf;

            internal decimal ZjfSecond(ReportRow h) => h.Zjf;

            internal decimal JxfFifth(ReportRow h) => h.Jxf;

            internal decimal JxfSixth(ReportRow h) => h.Jxf;

            internal decimal QtgcfSecond(ReportRow h) => h.Qtgcf;

            internal decimal JjfSecond(ReportRow h) => h.Jjf;

            internal decimal LrSecond(ReportRow h) => h.Lr;

            internal decimal SjSecond(ReportRow h) => h.Sj;

            internal decimal HjSecond(ReportRow h) => h.Hj;

            internal bool IsTxyItem(CostItem3 h) => h.IsTxy;

            /// <summary>
            /// Needs both the IsLittleQd result with false as its second argument and IsTxy to be
            /// false, so it rejects every item that IsTxyItem accepts.
            /// </summary>
            internal bool IsLittleQdNotTxy(CostItem3 h) => GcDataInitial.IsLittleQd(h, false) && !h.IsTxy;

            internal bool IsXmlbMatchH(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(21838);

            internal bool HasFbcchTwo(CostItem3 h) => h.Fbcch == 2;

            /// <summary>
            /// Exposes RcjLb as the target of a Func&lt;ItemRecord, int&gt;.
            /// </summary>
            internal int RcjLbValue(ItemRecord h) => h.RcjLb;

            /// <summary>
            /// Passes only when Dw equals neither string 44336 nor string 60182, and the item has
            /// neither a PbParent nor a Children collection.
            /// </summary>
            internal bool IsStandaloneDezc(CostItem dezc) => dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182) && dezc.PbParent == null && dezc.Children == null;

            /// <summary>
            /// Builds the key from eight fields in this fixed order: Bh, Mc, Dw, Dej, Xxj, RcjLb,
            /// IsChaiFen, RcjLbMx. SumDezcGroup receives groups keyed this way.
            /// </summary>
            internal CompositeKey2<string, string, string, decimal, decimal, int, bool, int> CreateDezcKey(CostItem dezc) => new CompositeKey2<string, string, string, decimal, decimal, int, bool, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.RcjLb, dezc.IsChaiFen, dezc.RcjLbMx);

            /// <summary>
            /// Pairs the group's key with the sum of ComputeDezcAmount over its items. The selector
            /// is created once and cached in DezcAmountSelector.
            /// </summary>
            internal GroupSum2<CompositeKey2<string, string, string, decimal, decimal, int, bool, int>, decimal> SumDezcGroup(IGrouping<CompositeKey2<string, string, string, decimal, decimal, int, bool, int>, CostItem> g) => new GroupSum2<CompositeKey2<string, string, string, decimal, decimal, int, bool, int>, decimal>(g.Key, g.Sum(DezcAmountSelector ?? (DezcAmountSelector = new Func<CostItem, decimal>(Instance.ComputeDezcAmount))));

            /// <summary>
            /// Multiplies Sjsl by the parent's Sjgcl and rounds with the PreZCSl precision setting.
            /// For example, Sjsl 0.25 and Sjgcl 12 give 3 before rounding. DeParent must be set, or
            /// the multiplication throws NullReferenceException.
            /// </summary>
            internal decimal ComputeDezcAmount(CostItem h) => MathExtension.Round(h.Sjsl * h.DeParent.Sjgcl, gSet.SoftInfo.Precision.PreZCSl);

            /// <summary>
            /// After the unit test, the parenthesis reduces to PbParent != null || Children !=
            /// null. That is the opposite of IsStandaloneDezc's structure test: an item with no
            /// PbParent but a Children list passes here and fails there.
            /// </summary>
            internal bool HasDezcParentOrChildren(CostItem dezc) => dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182) && (dezc.PbParent != null || dezc.PbParent == null && dezc.Children != null);

            /// <summary>
            /// Requires RcjLb 2 and IsChaiFen; RcjLbMx plays no part.
            /// </summary>
            internal bool IsChaiFenRcjTwo(RcjRecord h) => h.RcjLb == 2 && h.IsChaiFen;

            /// <summary>
            /// Requires RcjLb 3 with any RcjLbMx other than 0, the reverse of the RcjLbMx 0 case
            /// that IsSplittableRcj takes.
            /// </summary>
            internal bool IsChaiFenRcjThreeMx(RcjRecord h) => h.RcjLb == 3 && h.RcjLbMx != 0;

            /// <summary>
            /// The comparison report takes the group of the first category, then every group of another category
            /// (as ReportData's IsXmlbMatchB and HasOtherXmlb); the Item forms serve the second unit project.
            /// </summary>
            internal bool IsPrimaryXmlb(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(21838);

            /// <summary>
            /// Accepts any non-empty Xmlb that differs from string 21838; a null or empty Xmlb
            /// never passes.
            /// </summary>
            internal bool IsSecondaryXmlb(CostItem3 h) => !string.IsNullOrEmpty(h.Xmlb) && h.Xmlb != StringTable.StringLookup.GetString(21838);

            internal bool IsPrimaryXmlbItem(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(21838);

            internal bool IsSecondaryXmlbItem(CostItem3 h) => !string.IsNullOrEmpty(h.Xmlb) && h.Xmlb != StringTable.StringLookup.GetString(21838);

            /// <summary>The fee row named as the stamp line that the report fills from it ("》》全章").</summary>
            internal bool IsQfflMcMatch(ZaoJia_GC_QfflList h) => h.Mc == "全章";
        }
    }
}
