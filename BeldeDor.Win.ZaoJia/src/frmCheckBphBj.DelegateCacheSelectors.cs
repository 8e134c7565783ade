/*
 * Holds a single shared instance and a set of static delegate fields, plus small instance methods
 * that test or project the rows of a cost check. The static constructor creates Instance and sets
 * no other field, so each delegate field stays null until something assigns it. The methods fall
 * into a few kinds: yes/no tests on a project's xmlx text, on a property's Lb code or on a cost
 * record's Fbcch code; decimal readers for a property's Zzj, Zgj or Zlje; and builders that wrap a
 * record's Bh in a Box or put two records into a Pair. Several methods repeat the same body under
 * different names.
 */
using C1.Win.C1Ribbon;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BeldeDor.Win.ZaoJia
{
	public partial class frmCheckBphBj : C1RibbonForm
	{
		[Serializable]
		private sealed partial class DelegateCache
		{
			/// <summary>
			/// The one shared object whose instance methods the delegate fields can be bound to,
			/// for example new Func&lt;ZaoJia_Property, bool&gt;(Instance.PropertyTypeOneMatch).
			/// </summary>
			public static readonly DelegateCache Instance;

			/// <summary>
			/// Has the signature of ProjectXmlContains and ProjectXmlContainsAlt, which test
			/// whether a project's xmlx contains a looked-up string.
			/// </summary>
			public static Func<XmProject_Data, bool> ProjectXmlFilter;

			public static Func<XmProject_Data, bool> ProjectXmlFilterAlt;

			/// <summary>
			/// Property tests of this type compare Lb with a fixed code. With Lb = 1, the tests for
			/// 1 pass and the tests for 3 fail.
			/// </summary>
			public static Func<ZaoJia_Property, bool> PropertyTypeOneFilter;

			/// <summary>
			/// Decimal readers like this one take a single property and return one amount. That is
			/// the shape Enumerable.Sum accepts for a selector.
			/// </summary>
			public static Func<ZaoJia_Property, decimal> PropertyZzjSelector;

			public static Func<ZaoJia_Property, bool> PropertyTypeOneFilterAlt;

			public static Func<ZaoJia_Property, decimal> PropertyZgjSelector;

			public static Func<ZaoJia_Property, bool> PropertyTypeOneFilterSecond;

			public static Func<ZaoJia_Property, decimal> PropertyZlJeSelector;

			/// <summary>
			/// Has the signature of ProjectXmlNotContains, which passes projects whose xmlx lacks
			/// the looked-up string.
			/// </summary>
			public static Func<XmProject_Data, bool> ProjectXmlNegatedFilter;

			public static Func<ZaoJia_Property, bool> PropertyTypeThreeFilter;

			/// <summary>
			/// Cost record tests compare Fbcch with 5 or 6. A record with Fbcch = 5 passes both
			/// Five tests and fails the Six test.
			/// </summary>
			public static Func<CostRecord, bool> ZhysCodeFiveFilter;

			public static Func<CostRecord, bool> ZhysCodeFiveFilterAlt;

			public static Func<CostRecord, bool> ZhysCodeSixFilter;

			public static Func<ZaoJia_Property, bool> PropertyTypeThreeFilterAlt;

			public static Func<ZaoJia_Property, bool> PropertyTypeOneFilterThird;

			public static Func<ZaoJia_Property, decimal> PropertyZgjSelectorAlt;

			public static Func<ZaoJia_Property, bool> PropertyTypeOneFilterFourth;

			public static Func<ZaoJia_Property, decimal> PropertyZlJeSelectorAlt;

			public static Func<ZaoJia_Property, bool> PropertyTypeThreeFilterSecond;

			public static Func<ZaoJia_Property, decimal> PropertyZzjSelectorAlt;

			public static Func<ZaoJia_Property, bool> PropertyTypeOneFilterFifth;

			public static Func<ZaoJia_Property, decimal> PropertyZgjSelectorSecond;

			/// <summary>
			/// Has the signature of the ZhysBox methods, which wrap a record's Bh string in a new
			/// Box.
			/// </summary>
			public static Func<CostRecord, Box<string>> ZhysCodeBox;

			public static Func<CostRecord, Box<string>> ZhysCodeBoxAlt;

			/// <summary>
			/// Takes two records and returns a Pair of them, matching ZhysPairOf. That is the shape
			/// of the result selector of a two-sequence join.
			/// </summary>
			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMaker;

			/// <summary>
			/// Maps a Pair to a new Pair with the same two members, matching ZhysPairCopy.
			/// </summary>
			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattener;

			public static Func<CostRecord, Box<string>> ZhysCodeBoxSecond;

			public static Func<CostRecord, Box<string>> ZhysCodeBoxThird;

			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMakerAlt;

			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattenerAlt;

			public static Func<CostRecord, Box<string>> ZhysCodeBoxFourth;

			public static Func<CostRecord, Box<string>> ZhysCodeBoxFifth;

			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMakerSecond;

			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattenerSecond;

			public static Func<CostRecord, Box<string>> ZhysCodeBoxSixth;

			public static Func<CostRecord, Box<string>> ZhysCodeBoxSeventh;

			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMakerThird;

			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattenerThird;

			public static Func<CostRecord, Box<string>> ZhysCodeBoxEighth;

			public static Func<CostRecord, Box<string>> ZhysCodeBoxNinth;

			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMakerFourth;

			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattenerFourth;

			/// <summary>
			/// Projects a record to a Couple of two strings.
			/// </summary>
			public static Func<CostRecord, Couple<string, string>> ZhysCouple;

			public static Func<CostRecord, Couple<string, string>> ZhysCoupleAlt;

			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMakerFifth;

			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattenerFifth;

			/// <summary>
			/// Projects a record to a CodeCountPair holding one string and one int.
			/// </summary>
			public static Func<CostRecord, CodeCountPair<string, int>> ZhysNamedCount;

			public static Func<CostRecord, CodeCountPair<string, int>> ZhysNamedCountAlt;

			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMakerSixth;

			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattenerSixth;

			/// <summary>
			/// Takes a Pair and returns a single record from it.
			/// </summary>
			public static Func<Pair<CostRecord, CostRecord>, CostRecord> ZhysPairFirst;

			public static Func<CostRecord, bool> ZhysActiveFilter;

			/// <summary>
			/// Projects a record to a Quad of four strings. The alternately numbered fields below
			/// match up with a Pair maker and a flattener, the same grouping used earlier with Box.
			/// </summary>
			public static Func<CostRecord, Quad<string, string, string, string>> ZhysQuad;

			public static Func<CostRecord, Quad<string, string, string, string>> ZhysQuadAlt;

			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMakerSeventh;

			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattenerSeventh;

			public static Func<CostRecord, Quad<string, string, string, string>> ZhysQuadSecond;

			public static Func<CostRecord, Quad<string, string, string, string>> ZhysQuadThird;

			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMakerEighth;

			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattenerEighth;

			public static Func<CostRecord, Quad<string, string, string, string>> ZhysQuadFourth;

			public static Func<CostRecord, Quad<string, string, string, string>> ZhysQuadFifth;

			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMakerNinth;

			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattenerNinth;

			public static Func<CostRecord, Quad<string, string, string, string>> ZhysQuadSixth;

			public static Func<CostRecord, Quad<string, string, string, string>> ZhysQuadSeventh;

			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMakerTenth;

			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattenerTenth;

			public static Func<CostRecord, Quad<string, string, string, string>> ZhysQuadEighth;

			public static Func<CostRecord, Quad<string, string, string, string>> ZhysQuadNinth;

			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMakerEleventh;

			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattenerEleventh;

			public static Func<CostRecord, Quad<string, string, string, string>> ZhysQuadTenth;

			public static Func<CostRecord, Quad<string, string, string, string>> ZhysQuadEleventh;

			public static Func<CostRecord, CostRecord, Pair<CostRecord, CostRecord>> ZhysPairMakerTwelfth;

			public static Func<Pair<CostRecord, CostRecord>, Pair<CostRecord, CostRecord>> ZhysPairFlattenerTwelfth;

			/// <summary>
			/// Filters and text readers for GcItem and CheckRowItem rows follow. Only their
			/// delegate types appear here.
			/// </summary>
			public static Func<GcItem, bool> SourceRowFilter;

			/// <summary>
			/// Tests an entry of a string-to-bool dictionary, for example while enumerating a
			/// Dictionary&lt;string, bool&gt;.
			/// </summary>
			public static Func<KeyValuePair<string, bool>, bool> KeyValueFilter;

			public static Func<KeyValuePair<string, bool>, bool> KeyValueFilterAlt;

			/// <summary>
			/// A Predicate rather than a Func, so it fits List&lt;bool&gt; methods such as Find,
			/// FindAll or Exists.
			/// </summary>
			public static Predicate<bool> BoolPredicate;

			public static Func<ZaoJia_Property, bool> PropertyActiveFilter;

			public static Func<CheckRowItem, bool> ItemRowFilter;

			public static Func<CheckRowItem, bool> ItemRowFilterAlt;

			public static Func<CheckRowItem, string> ItemRowTextSelector;

			public static Func<GcItem, string> SourceRowTextSelector;

			public static Func<GcItem, string> SourceRowTextSelectorAlt;

			[MethodImpl(MethodImplOptions.NoInlining)]
			static DelegateCache()
			{
				// Instance is built once, the first time the class is used, and is not replaced
				// afterwards because the field is readonly.
				Instance = new DelegateCache();
			}

			/// <summary>
			/// NoInlining keeps each of these small methods as its own call and stack frame when
			/// the JIT compiles it.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool ProjectXmlContains(XmProject_Data project)
			{
				// The search text comes from StringTable by a numeric key. The result is true when
				// that text occurs anywhere in xmlx.
				return project.xmlx.Contains(StringTable.StringLookup.GetString(30286));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool ProjectXmlContainsAlt(XmProject_Data project)
			{
				// Works like ProjectXmlContains, but looks up a different key.
				return project.xmlx.Contains(StringTable.StringLookup.GetString(12082));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool PropertyTypeOneMatch(ZaoJia_Property property)
			{
				// True only when Lb equals 1 exactly.
				return property.Lb == 1;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal PropertyZzjValue(ZaoJia_Property property)
			{
				// Returns Zzj unchanged, with no rounding and no filtering.
				return property.Zzj;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool PropertyTypeOneMatchAlt(ZaoJia_Property property)
			{
				return property.Lb == 1;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal PropertyZgjValue(ZaoJia_Property property)
			{
				// Returns Zgj unchanged.
				return property.Zgj;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool PropertyTypeOneMatchSecond(ZaoJia_Property property)
			{
				return property.Lb == 1;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal PropertyZlJeValue(ZaoJia_Property property)
			{
				// Returns Zlje unchanged.
				return property.Zlje;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool ProjectXmlNotContains(XmProject_Data project)
			{
				// The opposite of a contains test, so a project passes only when the looked-up
				// text is absent from xmlx.
				return !project.xmlx.Contains(StringTable.StringLookup.GetString(173678));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool PropertyTypeThreeMatch(ZaoJia_Property property)
			{
				// True only when Lb equals 3.
				return property.Lb == 3;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool ZhysCodeFiveMatch(CostRecord record)
			{
				// True only when Fbcch equals 5.
				return record.Fbcch == 5;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool ZhysCodeSixMatch(CostRecord record)
			{
				// True only when Fbcch equals 6. A record with Fbcch = 5 fails here.
				return record.Fbcch == 6;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool ZhysCodeFiveMatchAlt(CostRecord record)
			{
				return record.Fbcch == 5;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool PropertyTypeThreeMatchAlt(ZaoJia_Property property)
			{
				return property.Lb == 3;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool PropertyTypeOneMatchThird(ZaoJia_Property property)
			{
				// The same test as PropertyTypeOneMatch.
				return property.Lb == 1;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal PropertyZzjValueAlt(ZaoJia_Property property)
			{
				// The same read as PropertyZzjValue.
				return property.Zzj;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool PropertyTypeOneMatchFourth(ZaoJia_Property property)
			{
				return property.Lb == 1;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal PropertyZzjValueSecond(ZaoJia_Property property)
			{
				// Another copy of the Zzj read. Even though its name pairs with
				// PropertyZgjSelectorAlt, it returns Zzj, not Zgj.
				return property.Zzj;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool PropertyTypeOneMatchFifth(ZaoJia_Property property)
			{
				return property.Lb == 1;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal PropertyZgjValueAlt(ZaoJia_Property property)
			{
				// The same read as PropertyZgjValue.
				return property.Zgj;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool PropertyTypeOneMatchSixth(ZaoJia_Property property)
			{
				return property.Lb == 1;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal decimal PropertyZlJeValueAlt(ZaoJia_Property property)
			{
				// The same read as PropertyZlJeValue.
				return property.Zlje;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Box<string> ZhysBoxFirst(CostRecord first)
			{
				// Each call creates a new Box holding the record's Bh string, including when Bh is
				// null.
				return new Box<string>(first.Bh);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Box<string> ZhysBoxSecond(CostRecord second)
			{
				// The same body as ZhysBoxFirst. The parameter name marks it for the second record
				// of a pair.
				return new Box<string>(second.Bh);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Pair<CostRecord, CostRecord> ZhysPairOf(CostRecord first, CostRecord second)
			{
				// Creates a Pair with first in c1 and second in c2, so the order of the arguments
				// is kept.
				return new Pair<CostRecord, CostRecord>(first, second);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Pair<CostRecord, CostRecord> ZhysPairCopy(Pair<CostRecord, CostRecord> pair)
			{
				// Builds a new Pair from the c1 and c2 of the given one without changing their
				// order.
				return new Pair<CostRecord, CostRecord>(pair.c1, pair.c2);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Box<string> ZhysBoxThird(CostRecord first)
			{
				// The same body as ZhysBoxFirst.
				return new Box<string>(first.Bh);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Box<string> ZhysBoxFourth(CostRecord second)
			{
				return new Box<string>(second.Bh);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Pair<CostRecord, CostRecord> ZhysPairOfAlt(CostRecord first, CostRecord second)
			{
				// The same body as ZhysPairOf.
				return new Pair<CostRecord, CostRecord>(first, second);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Pair<CostRecord, CostRecord> ZhysPairCopyAlt(Pair<CostRecord, CostRecord> pair)
			{
				// The same body as ZhysPairCopy.
				return new Pair<CostRecord, CostRecord>(pair.c1, pair.c2);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Box<string> ZhysBoxFifth(CostRecord first)
			{
				return new Box<string>(first.Bh);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Box<string> ZhysBoxSixth(CostRecord second)
			{
				return new Box<string>(second.Bh);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Pair<CostRecord, CostRecord> ZhysPairOfSecond(CostRecord first, CostRecord second)
			{
				// The same body as ZhysPairOf.
				return new Pair<CostRecord, CostRecord>(first, second);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Pair<CostRecord, CostRecord> ZhysPairCopySecond(Pair<CostRecord, CostRecord> pair)
			{
				// The same body as ZhysPairCopy.
				return new Pair<CostRecord, CostRecord>(pair.c1, pair.c2);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Box<string> ZhysBoxSeventh(CostRecord first)
			{
				// The last Box builders repeat ZhysBoxFirst and ZhysBoxSecond: each wraps Bh in a
				// new Box.
				return new Box<string>(first.Bh);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Box<string> ZhysBoxEighth(CostRecord second)
			{
				return new Box<string>(second.Bh);
			}
		}
	}
}
