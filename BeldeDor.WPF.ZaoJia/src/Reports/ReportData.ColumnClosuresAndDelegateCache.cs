/*
 * Holds small helper classes whose instance methods act as predicates and selectors over column
 * rows stored as Hashtables (keyed by entries from StringTable.StringLookup), Stimulsoft text
 * components and cost records. ColumnWidthCalculator scales a row's stored width to the page,
 * SplitCellValues and ColumnNameFilter test rows against captured text parts or a captured row,
 * and NameHolder and ColumnWidthContext match a row by its name entry. ColumnNameFilter reaches
 * ReportData's _columnList through its Owner's owner field, so that chain must be set before
 * MatchesColumnName runs. PredicateCache keeps one shared instance plus static delegate fields
 * that can be filled once with its methods and reused.
 */
using DataAccess;
using BeldeDor.WPF.ZaoJia.Models;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportData : IReportBuilder<Stimulsoft.Report.StiReport>
    {
        private sealed partial class ColumnWidthCalculator
        {
            /// <summary>
            /// Page whose Width is the target total; the scaled widths of all rows share it in
            /// proportion to their stored widths.
            /// </summary>
            public StiPage page;
            /// <summary>
            /// Sum of the stored widths that the scaling divides by; it is a double, so zero makes
            /// the division yield infinity or NaN rather than throw.
            /// </summary>
            public double sumwidth;
            /// <summary>
            /// Report whose _columnList ColumnNameFilter searches through this calculator.
            /// </summary>
            public ReportData owner;

            /// <summary>
            /// Scales the row's stored width by page.Width / sumwidth and rounds to two decimals,
            /// e.g. page width 19, sumwidth 38, stored 10 gives 19 / 38 * 10 = 5. double.Parse uses
            /// the current culture and throws on text that is not a number, and a missing key makes
            /// the Hashtable return null so ToString throws.
            /// </summary>
            internal double ComputeScaledWidth2(Hashtable h)
            {
                return Math.Round(((StiComponent)page).Width / sumwidth * double.Parse(h[StringTable.StringLookup.GetString(24332)].ToString()), 2);
            }

            /// <summary>
            /// Same scaling and rounding as ComputeScaledWidth2, e.g. page width 20, sumwidth 30,
            /// stored 6 gives 4.
            /// </summary>
            internal double ComputeScaledWidthOther(Hashtable h)
            {
                return Math.Round(((StiComponent)page).Width / sumwidth * double.Parse(h[StringTable.StringLookup.GetString(24332)].ToString()), 2);
            }
        }

        /// <summary>
        /// Captures the parts of a split cell text; each test reads Texts by index, so Texts must
        /// hold at least one part, and two for the second-part tests, or an
        /// IndexOutOfRangeException follows.
        /// </summary>
        private sealed class SplitCellValues
        {
            public string[] Texts;

            /// <summary>
            /// True when the component's text is anything other than the first part; the cast is a
            /// plain string comparison, so case and spacing count.
            /// </summary>
            internal bool TextDiffersFromFirst(StiText h)
            {
                return (string)h.Text != Texts[0];
            }

            /// <summary>
            /// True only when the row's text entry contains the first part followed by the
            /// looked-up separator and the row's flag entry equals the looked-up value exactly (no
            /// lowercasing here).
            /// </summary>
            internal bool ContainsFirstFlagged(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(24314)].ToString().Contains(Texts[0] + StringTable.StringLookup.GetString(19152))
                    && h[StringTable.StringLookup.GetString(43800)].ToString() == StringTable.StringLookup.GetString(45172);
            }

            /// <summary>
            /// Same test as ContainsFirstFlagged.
            /// </summary>
            internal bool ContainsFirstFlaggedCopy(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(24314)].ToString().Contains(Texts[0] + StringTable.StringLookup.GetString(19152))
                    && h[StringTable.StringLookup.GetString(43800)].ToString() == StringTable.StringLookup.GetString(45172);
            }

            /// <summary>
            /// Like TextDiffersFromFirst but against the second part, so it needs Texts.Length of
            /// at least 2.
            /// </summary>
            internal bool TextDiffersFromSecond(StiText h)
            {
                return (string)h.Text != Texts[1];
            }

            /// <summary>
            /// Requires the first part, separator, second part and separator to appear in that
            /// order as one contiguous run, so a row holding only the first part with its separator
            /// fails where ContainsFirstFlagged passes; the flag check matches
            /// ContainsFirstFlagged.
            /// </summary>
            internal bool ContainsFirstAndSecond(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(24314)].ToString().Contains(Texts[0] + StringTable.StringLookup.GetString(19152) + Texts[1] + StringTable.StringLookup.GetString(19152))
                    && h[StringTable.StringLookup.GetString(43800)].ToString() == StringTable.StringLookup.GetString(45172);
            }

            /// <summary>
            /// Same test as ContainsFirstAndSecond.
            /// </summary>
            internal bool ContainsFirstAndSecondCopy(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(24314)].ToString().Contains(Texts[0] + StringTable.StringLookup.GetString(19152) + Texts[1] + StringTable.StringLookup.GetString(19152))
                    && h[StringTable.StringLookup.GetString(43800)].ToString() == StringTable.StringLookup.GetString(45172);
            }
        }

        /// <summary>
        /// Pairs a row (hashtable1) with the calculator that leads to the report's column list, so
        /// a name can be checked against other columns.
        /// </summary>
        private sealed class ColumnNameFilter
        {
            public Hashtable hashtable1;
            public ColumnWidthCalculator Owner;
            public Func<string, bool> NamePredicate;

            /// <summary>
            /// Finds the first row in _columnList whose name entry equals s, then accepts s only
            /// when such a row exists, s differs from hashtable1's own name entry, and the found
            /// row's flag equals the looked-up value. A name with no row returns false rather than
            /// throwing; if two rows share the name only the first is checked.
            /// </summary>
            internal bool MatchesColumnName(string s)
            {
                // A NameHolder is used so its MatchesName method can serve as the FirstOrDefault
                // predicate with s captured.
                NameHolder holder = new NameHolder();
                holder.Name = s;
                Hashtable column = Owner.owner._columnList.FirstOrDefault(holder.MatchesName);
                return column != null
                    && holder.Name != hashtable1[StringTable.StringLookup.GetString(44058)].ToString()
                    && column[StringTable.StringLookup.GetString(43800)].ToString() == StringTable.StringLookup.GetString(45172);
            }
        }

        private sealed class NameHolder
        {
            public string Name;

            /// <summary>
            /// Exact, case-sensitive comparison of the row's name entry with Name; a row without
            /// that entry throws on ToString.
            /// </summary>
            internal bool MatchesName(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(44058)].ToString() == Name;
            }
        }

        /// <summary>
        /// Carries a name for matching rows by their name entry, with the same comparison as
        /// NameHolder.
        /// </summary>
        private sealed class ColumnWidthContext
        {
            public string Name;

            internal bool MatchesNameAlt(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(44058)].ToString() == Name;
            }
        }

        [Serializable]
        private sealed partial class PredicateCache
        {
            /// <summary>
            /// Single shared instance whose methods are bound into the static delegate fields
            /// below.
            /// </summary>
            public static readonly PredicateCache Instance = new PredicateCache();
            /// <summary>
            /// Each static field starts null and, once assigned, is shared by every caller;
            /// HasZeroFbcchChild shows the fill-on-first-use pattern with ZhysChildFilter.
            /// </summary>
            public static Func<Hashtable, double> WidthSelector;
            public static Func<Hashtable, bool> RowFilter1;
            public static Func<Hashtable, bool> RowFilter2;
            public static Func<Hashtable, int> RowCountSelector;
            public static Func<Hashtable, bool> RowFilter3;
            public static Func<Hashtable, double> WidthSelector2;
            public static Func<Hashtable, bool> RowFilter4;
            public static Func<string, string> TextMapper;
            public static Func<string, string[]> TextSplitter;
            public static Func<string[], bool> PartsCheck;
            public static Func<Hashtable, bool> RowFilter5;
            public static Func<Hashtable, object> ValueSelector;
            public static Func<string, object> TextToObject;
            public static Func<Hashtable, string, double> WidthSelector3;
            public static Func<StiText, bool> TextFilter1;
            public static Func<Hashtable, bool> RowFilter6;
            public static Func<StiText, bool> TextFilter2;
            public static Func<Hashtable, bool> RowFilter7;
            public static Func<Hashtable, bool> RowFilter8;
            public static Func<Hashtable, double> WidthSelector4;
            public static Func<CostItem3, bool> ZhysFilter1;
            public static Func<CostItem3, bool> ZhysChildFilter;
            public static Func<CostItem3, bool> ZhysFilter2;
            public static Func<RcjRecord, bool> RcjFilter1;
            public static Func<CheckedList, bool> JjcxFilter;
            public static Func<CostItem3, bool> ZhysFilter3;
            public static Func<CostItem3, bool> ZhysFilter4;
            public static Func<CostItem3, bool> ZhysFilter5;
            public static Func<CostItem3, bool> ZhysFilter6;
            public static Func<RcjRecord, bool> RcjFilter2;
            public static Func<CostItem3, bool> ChildAnyPredicate;
            public static Func<CostItem3, bool> ZhysFilter8;
            public static Func<CostItem3, bool> ZhysFilter9;
            public static Func<CostItem3, bool> ZhysFilter10;
            public static Func<CostItem3, bool> ZhysFilter11;
            public static Func<GcZgjclRecord, bool> ZgjclbFilter1;
            public static Func<GcZgjclRecord, bool> ZgjclbFilter2;
            public static Func<CostItem3, bool> ZhysFilter12;
            public static Func<ZaoJia_Property, bool> PropertyFilter1;
            public static Func<CostItem3, bool> ZhysFilter13;
            public static Func<CostItem3, bool> ZhysFilter14;
            public static Func<CostItem3, bool> ZhysFilter15;
            public static Func<CostItem3, bool> ZhysFilter16;
            public static Func<CostItem3, bool> ZhysFilter17;
            public static Func<CostItem3, bool> ZhysFilter18;
            public static Func<CostItem3, bool> ZhysFilter19;
            public static Func<ZaoJia_Property, bool> PropertyFilter2;
            public static Func<ZaoJia_Property, bool> PropertyFilter3;
            public static Func<CostItem3, bool> ZhysFilter20;
            public static Func<CostItem3, bool> ZhysFilter21;
            public static Func<CostItem3, bool> ZhysFilter22;
            public static Func<CostItem3, bool> ZhysFilter23;
            public static Func<CostItem3, bool> ZhysFilter24;
            public static Func<CostItem3, bool> ZhysFilter25;
            public static Func<CostItem3, bool> ZhysFilter26;
            public static Func<CostItem3, int> ZhysCounter;
            public static Func<CostItem3, bool> ZhysFilter27;
            public static Func<CostItem3, bool> ZhysFilter28;
            public static Func<CostItem3, bool> ZhysFilter29;
            public static Func<CostItem3, bool> ZhysFilter30;
            public static Func<CostItem3, bool> ZhysFilter31;
            public static Func<CostItem3, bool> ZhysFilter32;
            public static Func<CostItem3, bool> ZhysFilter33;
            public static Func<CostItem3, bool> ZhysFilter34;
            public static Func<CostItem3, bool> ZhysFilter35;
            public static Func<CostQdRcjItem, bool> QdRcjFilter1;
            public static Func<CostQdRcjItem, bool> QdRcjFilter2;
            public static Func<CostQdRcjItem, bool> QdRcjFilter3;
            public static Func<CostQdRcjItem, bool> QdRcjFilter4;
            public static Func<CostQdRcjItem, bool> QdRcjFilter5;
            public static Func<CostQdRcjItem, bool> QdRcjFilter6;
            public static Func<CostItem3, bool> ZhysFilter36;
            public static Func<CostItem3, bool> ZhysFilter37;
            public static Func<CostItem3, bool> ZhysFilter38;
            public static Func<RcjRecord, bool> RcjFilter6;
            public static Func<CostItem3, bool> ZhysFilter39;
            public static Func<CostItem3, bool> ZhysFilter40;
            public static Func<ZaoJia_GC_Ftmx, bool> FtmxFilter;
            public static Func<ZaoJia_GC_Ftmx, IEnumerable<ZaoJia_GC_FtMb>> FtmxChildren;
            public static Func<ZaoJia_GC_Ftmx, ZaoJia_GC_FtMb, ZaoJia_GC_FtMb> FtMbMerger;
            public static Func<CostItem3, bool> ZhysFilter41;
            public static Func<CostItem3, bool> ZhysFilter42;
            public static Func<CostItem3, bool> ZhysFilter43;
            public static Func<CostItem3, bool> ZhysFilter44;
            public static Func<CostItem3, bool> ZhysFilter45;
            public static Func<CostItem3, bool> ZhysFilter46;
            public static Func<CostItem3, bool> ZhysFilter47;
            public static Func<ProjectQuantityItem, bool> GcljssFilter1;
            public static Func<ProjectQuantityItem, bool> GcljssFilter2;
            public static Func<CostItem3, bool> ZhysFilter48;
            public static Func<CostItem, bool> DezcFilter;
            public static Func<DezcGroup<CostItem, IEnumerable<CostItem>>, bool> DezcGroupFilter;
            public static Func<DezcGroup<CostItem, IEnumerable<CostItem>>, CostItem> DezcGroupSelector;
            public static Func<RcjRecord, bool> RcjFilter7;
            public static Func<RcjRecord, RowKey<string, string, string, decimal, decimal, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>> RowKeySelector;
            public static Func<RcjRecord, decimal> RcjAmountSelector;
            public static Func<IGrouping<RowKey<string, string, string, decimal, decimal, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>, RcjRecord>, GroupSum2<RowKey<string, string, string, decimal, decimal, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>, decimal>> RowKeyGroupSum;
            public static Func<RcjRecord, string> RcjNameSelector;
            public static Func<RcjRecord, bool> RcjFilter8;
            public static Func<RcjRecord, decimal> RcjAmountSelector2;
            public static Func<CostItem3, bool> ZhysFilter49;
            public static Func<CostItem3, bool> ZhysFilter50;
            public static Func<ZaoJia_GC_Qtxm, bool> QtxmFilter;

            /// <summary>
            /// Reads the stored width unscaled; the same parse rules as ComputeScaledWidth2 apply.
            /// </summary>
            internal double ReadWidth(Hashtable h)
            {
                return double.Parse(h[StringTable.StringLookup.GetString(24332)].ToString());
            }

            /// <summary>
            /// Lowercases the stored flag before comparing, unlike FlagIsTrue, which compares it as
            /// stored.
            /// </summary>
            internal bool FlagIsTrueLower(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(43800)].ToString().ToLower() == StringTable.StringLookup.GetString(45172);
            }

            internal bool FlagIsTrueLowerAlt(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(43800)].ToString().ToLower() == StringTable.StringLookup.GetString(45172);
            }

            /// <summary>
            /// Splitting on '|' yields one more segment than there are separators, e.g. "a|b|c"
            /// gives 3 and an empty string gives 1.
            /// </summary>
            internal int CountPipeSegments(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(24314)].ToString().Split('|').Count();
            }

            /// <summary>
            /// Exact comparison of the flag entry with the looked-up value, without lowercasing.
            /// </summary>
            internal bool FlagIsTrue(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(43800)].ToString() == StringTable.StringLookup.GetString(45172);
            }

            internal double ReadWidthAlt(Hashtable h)
            {
                return double.Parse(h[StringTable.StringLookup.GetString(24332)].ToString());
            }

            internal bool FlagIsTrueFromTable(Hashtable hashtable)
            {
                return hashtable[StringTable.StringLookup.GetString(43800)].ToString() == StringTable.StringLookup.GetString(45172);
            }

            /// <summary>
            /// Replaces every occurrence of one looked-up string with another, after which the text
            /// is split on ';' by SplitSemicolons.
            /// </summary>
            internal string NormalizeSeparators(string s)
            {
                return s.Replace(StringTable.StringLookup.GetString(117690), StringTable.StringLookup.GetString(76462));
            }

            internal string[] SplitSemicolons(string temp)
            {
                // Empty entries are kept, so "x;;y" gives three parts, including an empty middle
                // one.
                return temp.Split(';');
            }

            internal bool HasAtLeastTwoParts(string[] tempStrings)
            {
                // True for two or more parts, e.g. "x;y" split to ["x", "y"] passes and "x" alone
                // does not.
                return tempStrings.Count() >= 2;
            }

            internal bool FlagIsTrueExact(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(43800)].ToString() == StringTable.StringLookup.GetString(45172);
            }

            /// <summary>
            /// Returns the raw name entry as object, null when the key is absent.
            /// </summary>
            internal object GetNameValue(Hashtable c)
            {
                return c[StringTable.StringLookup.GetString(44058)];
            }

            /// <summary>
            /// Returns the string unchanged, typed as object so it fits a Func&lt;string,
            /// object&gt;.
            /// </summary>
            internal object ToObject(string d)
            {
                return d;
            }

            /// <summary>
            /// The second argument is not read; the result is the same stored width ReadWidth
            /// returns.
            /// </summary>
            internal double ReadWidthWithDescriptor(Hashtable c, string d)
            {
                return double.Parse(c[StringTable.StringLookup.GetString(24332)].ToString());
            }

            /// <summary>
            /// True for every component whose Name is not the looked-up name; the comparison is
            /// case-sensitive.
            /// </summary>
            internal bool NameDiffersA(StiText h)
            {
                return h.Name != StringTable.StringLookup.GetString(148600);
            }

            /// <summary>
            /// Both entries must match: the first is lowercased before comparing, the flag entry is
            /// compared as stored.
            /// </summary>
            internal bool FlagAndOtherFlagTrue(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(115968)].ToString().ToLower() == StringTable.StringLookup.GetString(45172)
                    && h[StringTable.StringLookup.GetString(43800)].ToString() == StringTable.StringLookup.GetString(45172);
            }

            /// <summary>
            /// Same test as NameDiffersA against a different looked-up name.
            /// </summary>
            internal bool NameDiffersB(StiText h)
            {
                return h.Name != StringTable.StringLookup.GetString(122170);
            }

            internal bool FlagAndOtherFlagTrueAlt(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(115968)].ToString().ToLower() == StringTable.StringLookup.GetString(45172)
                    && h[StringTable.StringLookup.GetString(43800)].ToString() == StringTable.StringLookup.GetString(45172);
            }

            internal bool FlagIsTrueLowerCopy(Hashtable h)
            {
                return h[StringTable.StringLookup.GetString(43800)].ToString().ToLower() == StringTable.StringLookup.GetString(45172);
            }

            internal double ReadWidthThird(Hashtable h)
            {
                return double.Parse(h[StringTable.StringLookup.GetString(24332)].ToString());
            }

            /// <summary>
            /// Complement of HasZeroFbcch for the same item.
            /// </summary>
            internal bool HasNonZeroFbcch(CostItem3 h)
            {
                return h.Fbcch != 0;
            }

            /// <summary>
            /// True when at least one direct child has a zero Fbcch; an item with no children gives
            /// false. The child predicate is created on first call and stored in the static
            /// ZhysChildFilter for later calls.
            /// </summary>
            internal bool HasZeroFbcchChild(CostItem3 h)
            {
                return h.Children.Any(ZhysChildFilter ?? (ZhysChildFilter = Instance.HasZeroFbcch));
            }

            internal bool HasZeroFbcch(CostItem3 h1)
            {
                return h1.Fbcch == 0;
            }

            /// <summary>
            /// Both fields must equal 2; a record with only one of them at 2 is rejected.
            /// </summary>
            internal bool IsRcjPairTwo(RcjRecord h)
            {
                return h.RcjLbMx == 2 && h.RcjLb == 2;
            }
        }
    }
}
