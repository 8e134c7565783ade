using System.Linq;

namespace BeldeDor.WPF.ZaoJia
{
    /// <summary>
    /// Base of the value keys that stand for the compiler-generated anonymous types of the original code:
    /// each key holds read-only values set by its constructor and, as an anonymous type does, equals another
    /// key of the same type with equal values, so GroupBy, Join and Distinct put equal keys together.
    /// </summary>
    public abstract class AnonymousKey
    {
        /// <summary>
        /// Order of the values is part of a key's identity: Equals matches them slot by slot and
        /// GetHashCode folds them in this order. Each subclass lists every property here, so every
        /// property takes part in equality. A new array is built on every call, so each Equals or
        /// GetHashCode call allocates one.
        /// </summary>
        protected abstract object[] Values { get; }

        /// <summary>
        /// Equality needs the exact same runtime type, the same generic arguments included. So
        /// ItemPair&lt;int, string&gt; never equals Couple&lt;int, string&gt; or ItemPair&lt;int,
        /// object&gt;, even with equal values. The == operator is not overloaded and still compares
        /// references.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The GetType check makes the cast always succeed and keeps Equals symmetric.
            // SequenceEqual compares each slot with the default comparer, which handles null and
            // uses each value's own Equals. Boxed numbers compare by value, nested keys compare by
            // their values, and a List<T> compares by reference.
            return obj != null && obj.GetType() == GetType() && Values.SequenceEqual(((AnonymousKey)obj).Values);
        }

        /// <summary>
        /// Equal keys give equal hashes because both methods read the same Values array and each
        /// slot's Equals agrees with its GetHashCode. Unequal keys may still share a hash: a null
        /// slot adds 0, the same as a value whose hash is 0.
        /// </summary>
        public override int GetHashCode()
        {
            // Worked example for a key of ints (1, 2), whose hashes are the ints themselves: 17 *
            // 31 + 1 = 528, then 528 * 31 + 2 = 16370.
            int hash = 17;
            // With many slots the product wraps past Int32.MaxValue. This relies on C#'s default
            // unchecked arithmetic, and under a checked build it would throw OverflowException.
            foreach (object value in Values) hash = hash * 31 + (value == null ? 0 : value.GetHashCode());
            return hash;
        }
    }

    public sealed class ItemPair<T1, T2> : AnonymousKey
    {
        public ItemPair(T1 c1, T2 c2)
        {
            this.c1 = c1; this.c2 = c2;
        }
        public T1 c1 { get; }
        public T2 c2 { get; }
        protected override object[] Values { get { return new object[] { c1, c2 }; } }
    }

    public sealed class Couple<T1, T2> : AnonymousKey
    {
        public Couple(T1 c, T2 c2)
        {
            this.c = c; this.c2 = c2;
        }
        public T1 c { get; }
        public T2 c2 { get; }
        protected override object[] Values { get { return new object[] { c, c2 }; } }
    }

    public sealed class DezcRcjLinkPair<T1, T2> : AnonymousKey
    {
        public DezcRcjLinkPair(T1 c, T2 c1)
        {
            this.c = c; this.c1 = c1;
        }
        public T1 c { get; }
        public T2 c1 { get; }
        protected override object[] Values { get { return new object[] { c, c1 }; } }
    }

    public sealed class EntityPair<T1, T2> : AnonymousKey
    {
        public EntityPair(T1 e1, T2 e2)
        {
            this.e1 = e1; this.e2 = e2;
        }
        public T1 e1 { get; }
        public T2 e2 { get; }
        protected override object[] Values { get { return new object[] { e1, e2 }; } }
    }

    /// <summary>
    /// The list slot takes part in equality through its own Equals. For a List&lt;T&gt; that is
    /// reference equality, so two keys with the same item but separately built lists are different
    /// keys.
    /// </summary>
    public sealed class DezcGroup<T1, T2> : AnonymousKey
    {
        public DezcGroup(T1 item, T2 list)
        {
            this.item = item; this.list = list;
        }
        public T1 item { get; }
        public T2 list { get; }
        protected override object[] Values { get { return new object[] { item, list }; } }
    }

    public sealed class GroupSum<T1, T2> : AnonymousKey
    {
        public GroupSum(T1 Key, T2 Xxj)
        {
            this.Key = Key; this.Xxj = Xxj;
        }
        public T1 Key { get; }
        public T2 Xxj { get; }
        protected override object[] Values { get { return new object[] { Key, Xxj }; } }
    }

    public sealed class GroupSum2<T1, T2> : AnonymousKey
    {
        public GroupSum2(T1 Key, T2 sl)
        {
            this.Key = Key; this.sl = sl;
        }
        public T1 Key { get; }
        public T2 sl { get; }
        protected override object[] Values { get { return new object[] { Key, sl }; } }
    }

    public sealed class GroupEntry<T1, T2> : AnonymousKey
    {
        public GroupEntry(T1 Key, T2 g)
        {
            this.Key = Key; this.g = g;
        }
        public T1 Key { get; }
        public T2 g { get; }
        protected override object[] Values { get { return new object[] { Key, g }; } }
    }

    public sealed class IntDecimalPair<T1, T2> : AnonymousKey
    {
        public IntDecimalPair(T1 Key, T2 Sum)
        {
            this.Key = Key; this.Sum = Sum;
        }
        public T1 Key { get; }
        public T2 Sum { get; }
        protected override object[] Values { get { return new object[] { Key, Sum }; } }
    }

    public sealed class IntPair<T1, T2> : AnonymousKey
    {
        public IntPair(T1 Ysid, T2 Lx)
        {
            this.Ysid = Ysid; this.Lx = Lx;
        }
        public T1 Ysid { get; }
        public T2 Lx { get; }
        protected override object[] Values { get { return new object[] { Ysid, Lx }; } }
    }

    public sealed class KeyedItem<T1, T2> : AnonymousKey
    {
        public KeyedItem(T1 ClID, T2 c2)
        {
            this.ClID = ClID; this.c2 = c2;
        }
        public T1 ClID { get; }
        public T2 c2 { get; }
        protected override object[] Values { get { return new object[] { ClID, c2 }; } }
    }

    public sealed class DezcXhjPair<T1, T2> : AnonymousKey
    {
        public DezcXhjPair(T1 c1, T2 Xxj)
        {
            this.c1 = c1; this.Xxj = Xxj;
        }
        public T1 c1 { get; }
        public T2 Xxj { get; }
        protected override object[] Values { get { return new object[] { c1, Xxj }; } }
    }

    public sealed class GroupTotals<T1, T2, T3, T4> : AnonymousKey
    {
        public GroupTotals(T1 Key, T2 Xxj, T3 Csdj, T4 Hsdj)
        {
            this.Key = Key; this.Xxj = Xxj; this.Csdj = Csdj; this.Hsdj = Hsdj;
        }
        public T1 Key { get; }
        public T2 Xxj { get; }
        public T3 Csdj { get; }
        public T4 Hsdj { get; }
        protected override object[] Values { get { return new object[] { Key, Xxj, Csdj, Hsdj }; } }
    }

    public sealed class PricedItem<T1, T2, T3, T4, T5, T6> : AnonymousKey
    {
        public PricedItem(T1 c1, T2 Xxj, T3 Hsdj, T4 Csdj, T5 Sjfl, T6 Cbffl)
        {
            this.c1 = c1; this.Xxj = Xxj; this.Hsdj = Hsdj; this.Csdj = Csdj; this.Sjfl = Sjfl; this.Cbffl = Cbffl;
        }
        public T1 c1 { get; }
        public T2 Xxj { get; }
        public T3 Hsdj { get; }
        public T4 Csdj { get; }
        public T5 Sjfl { get; }
        public T6 Cbffl { get; }
        protected override object[] Values { get { return new object[] { c1, Xxj, Hsdj, Csdj, Sjfl, Cbffl }; } }
    }

    public sealed class GroupSummary<T1, T2, T3> : AnonymousKey
    {
        public GroupSummary(T1 Key, T2 yssl, T3 cysl)
        {
            this.Key = Key; this.yssl = yssl; this.cysl = cysl;
        }
        public T1 Key { get; }
        public T2 yssl { get; }
        public T3 cysl { get; }
        protected override object[] Values { get { return new object[] { Key, yssl, cysl }; } }
    }

    /// <summary>
    /// As in DezcGroup, the list slot compares by its own Equals, so only the same list instance
    /// makes two of these keys equal.
    /// </summary>
    public sealed class RcjGroup<T1, T2, T3> : AnonymousKey
    {
        public RcjGroup(T1 Key, T2 sl, T3 list)
        {
            this.Key = Key; this.sl = sl; this.list = list;
        }
        public T1 Key { get; }
        public T2 sl { get; }
        public T3 list { get; }
        protected override object[] Values { get { return new object[] { Key, sl, list }; } }
    }

    public sealed class FlaggedPair<T1, T2, T3> : AnonymousKey
    {
        public FlaggedPair(T1 c2, T2 IsZycl, T3 IsLock)
        {
            this.c2 = c2; this.IsZycl = IsZycl; this.IsLock = IsLock;
        }
        public T1 c2 { get; }
        public T2 IsZycl { get; }
        public T3 IsLock { get; }
        protected override object[] Values { get { return new object[] { c2, IsZycl, IsLock }; } }
    }

    public sealed class DezcGroupPair<T1, T2, T3, T4> : AnonymousKey
    {
        public DezcGroupPair(T1 c1, T2 Xxj, T3 Csdj, T4 Hsdj)
        {
            this.c1 = c1; this.Xxj = Xxj; this.Csdj = Csdj; this.Hsdj = Hsdj;
        }
        public T1 c1 { get; }
        public T2 Xxj { get; }
        public T3 Csdj { get; }
        public T4 Hsdj { get; }
        protected override object[] Values { get { return new object[] { c1, Xxj, Csdj, Hsdj }; } }
    }

    public sealed class GlKey<T> : AnonymousKey
    {
        public GlKey(T Ysid_Gl)
        {
            this.Ysid_Gl = Ysid_Gl;
        }
        public T Ysid_Gl { get; }
        protected override object[] Values { get { return new object[] { Ysid_Gl }; } }
    }

    /// <summary>
    /// IdHolder and IdKey have the same single property, but because their runtime types differ
    /// they never equal each other. A Join must build the same key type on both sides or it matches
    /// nothing.
    /// </summary>
    public sealed class IdHolder<T> : AnonymousKey
    {
        public IdHolder(T Ysid)
        {
            this.Ysid = Ysid;
        }
        public T Ysid { get; }
        protected override object[] Values { get { return new object[] { Ysid }; } }
    }

    /// <summary>
    /// Never equal to an IdHolder with the same Ysid; both sides of a comparison need this type.
    /// </summary>
    public sealed class IdKey<T> : AnonymousKey
    {
        public IdKey(T Ysid)
        {
            this.Ysid = Ysid;
        }
        public T Ysid { get; }
        protected override object[] Values { get { return new object[] { Ysid }; } }
    }

    public sealed class GroupKey8<T> : AnonymousKey
    {
        public GroupKey8(T PbParent)
        {
            this.PbParent = PbParent;
        }
        public T PbParent { get; }
        protected override object[] Values { get { return new object[] { PbParent }; } }
    }

    public sealed class ItemKey<T> : AnonymousKey
    {
        public ItemKey(T c1)
        {
            this.c1 = c1;
        }
        public T c1 { get; }
        protected override object[] Values { get { return new object[] { c1 }; } }
    }

    public sealed class JoinKey2<T> : AnonymousKey
    {
        public JoinKey2(T Mc)
        {
            this.Mc = Mc;
        }
        public T Mc { get; }
        protected override object[] Values { get { return new object[] { Mc }; } }
    }

    /// <summary>
    /// BaseKey and DezcGroupKey hold the same three values in the same order, yet they never equal
    /// each other. A Join or GroupBy must build one of them consistently on both sides.
    /// </summary>
    public sealed class BaseKey<T1, T2, T3> : AnonymousKey
    {
        public BaseKey(T1 Bh, T2 Mc, T3 RcjLb)
        {
            this.Bh = Bh; this.Mc = Mc; this.RcjLb = RcjLb;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 RcjLb { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, RcjLb }; } }
    }

    /// <summary>
    /// Same shape as BaseKey but not interchangeable with it, since Equals requires the exact
    /// runtime type.
    /// </summary>
    public sealed class DezcGroupKey<T1, T2, T3> : AnonymousKey
    {
        public DezcGroupKey(T1 Bh, T2 Mc, T3 RcjLb)
        {
            this.Bh = Bh; this.Mc = Mc; this.RcjLb = RcjLb;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 RcjLb { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, RcjLb }; } }
    }

    public sealed class GroupKey3<T1, T2, T3> : AnonymousKey
    {
        public GroupKey3(T1 ClID, T2 Dej, T3 Xxj)
        {
            this.ClID = ClID; this.Dej = Dej; this.Xxj = Xxj;
        }
        public T1 ClID { get; }
        public T2 Dej { get; }
        public T3 Xxj { get; }
        protected override object[] Values { get { return new object[] { ClID, Dej, Xxj }; } }
    }

    public sealed class GroupKey6<T1, T2, T3> : AnonymousKey
    {
        public GroupKey6(T1 Bh, T2 Zhmc, T3 Zhdj)
        {
            this.Bh = Bh; this.Zhmc = Zhmc; this.Zhdj = Zhdj;
        }
        public T1 Bh { get; }
        public T2 Zhmc { get; }
        public T3 Zhdj { get; }
        protected override object[] Values { get { return new object[] { Bh, Zhmc, Zhdj }; } }
    }

    public sealed class ItemKey2<T1, T2, T3> : AnonymousKey
    {
        public ItemKey2(T1 NewMc, T2 NewDw, T3 RcjLb)
        {
            this.NewMc = NewMc; this.NewDw = NewDw; this.RcjLb = RcjLb;
        }
        public T1 NewMc { get; }
        public T2 NewDw { get; }
        public T3 RcjLb { get; }
        protected override object[] Values { get { return new object[] { NewMc, NewDw, RcjLb }; } }
    }

    /// <summary>
    /// CodeKey and ItemSummary share shape and order but never compare equal to each other.
    /// </summary>
    public sealed class CodeKey<T1, T2, T3, T4> : AnonymousKey
    {
        public CodeKey(T1 Dj, T2 Bh, T3 Mc, T4 Dw)
        {
            this.Dj = Dj; this.Bh = Bh; this.Mc = Mc; this.Dw = Dw;
        }
        public T1 Dj { get; }
        public T2 Bh { get; }
        public T3 Mc { get; }
        public T4 Dw { get; }
        protected override object[] Values { get { return new object[] { Dj, Bh, Mc, Dw }; } }
    }

    public sealed class ItemSummary<T1, T2, T3, T4> : AnonymousKey
    {
        public ItemSummary(T1 Dj, T2 Bh, T3 Mc, T4 Dw)
        {
            this.Dj = Dj; this.Bh = Bh; this.Mc = Mc; this.Dw = Dw;
        }
        public T1 Dj { get; }
        public T2 Bh { get; }
        public T3 Mc { get; }
        public T4 Dw { get; }
        protected override object[] Values { get { return new object[] { Dj, Bh, Mc, Dw }; } }
    }

    /// <summary>
    /// ParseCode takes part in equality, so rows with the same Bh, Mc, Dw and Dej but a different
    /// ParseCode group apart.
    /// </summary>
    public sealed class BbKey<T1, T2, T3, T4, T5> : AnonymousKey
    {
        public BbKey(T1 Bh, T2 Mc, T3 Dw, T4 Dej, T5 ParseCode)
        {
            this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.Dej = Dej; this.ParseCode = ParseCode;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 Dw { get; }
        public T4 Dej { get; }
        public T5 ParseCode { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, Dw, Dej, ParseCode }; } }
    }

    public sealed class DezcGroupKey2<T1, T2, T3, T4, T5, T6> : AnonymousKey
    {
        public DezcGroupKey2(T1 c, T2 Item2, T3 Item3, T4 Item4, T5 Item5, T6 Item6)
        {
            this.c = c; this.Item2 = Item2; this.Item3 = Item3; this.Item4 = Item4; this.Item5 = Item5; this.Item6 = Item6;
        }
        public T1 c { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
        public T5 Item5 { get; }
        public T6 Item6 { get; }
        protected override object[] Values { get { return new object[] { c, Item2, Item3, Item4, Item5, Item6 }; } }
    }

    /// <summary>
    /// DetailGroupKey and DetailMatchKey hold the same six values but are distinct types, so a key
    /// of one never matches a key of the other.
    /// </summary>
    public sealed class DetailGroupKey<T1, T2, T3, T4, T5, T6> : AnonymousKey
    {
        public DetailGroupKey(T1 Bh, T2 Mc, T3 Dw, T4 Dej, T5 Xxj, T6 RcjLb)
        {
            this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.Dej = Dej; this.Xxj = Xxj; this.RcjLb = RcjLb;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 Dw { get; }
        public T4 Dej { get; }
        public T5 Xxj { get; }
        public T6 RcjLb { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, Dw, Dej, Xxj, RcjLb }; } }
    }

    public sealed class DetailMatchKey<T1, T2, T3, T4, T5, T6> : AnonymousKey
    {
        public DetailMatchKey(T1 Bh, T2 Mc, T3 Dw, T4 Dej, T5 Xxj, T6 RcjLb)
        {
            this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.Dej = Dej; this.Xxj = Xxj; this.RcjLb = RcjLb;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 Dw { get; }
        public T4 Dej { get; }
        public T5 Xxj { get; }
        public T6 RcjLb { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, Dw, Dej, Xxj, RcjLb }; } }
    }

    /// <summary>
    /// JoinResult and RcjJoinKey carry the same six values but never equal each other. The outer
    /// and inner key selectors of a Join must build the same one of them.
    /// </summary>
    public sealed class JoinResult<T1, T2, T3, T4, T5, T6> : AnonymousKey
    {
        public JoinResult(T1 Bh, T2 Mc, T3 Dw, T4 Dej, T5 RcjLb, T6 RcjLbMx)
        {
            this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.Dej = Dej; this.RcjLb = RcjLb; this.RcjLbMx = RcjLbMx;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 Dw { get; }
        public T4 Dej { get; }
        public T5 RcjLb { get; }
        public T6 RcjLbMx { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, Dw, Dej, RcjLb, RcjLbMx }; } }
    }

    public sealed class RcjJoinKey<T1, T2, T3, T4, T5, T6> : AnonymousKey
    {
        public RcjJoinKey(T1 Bh, T2 Mc, T3 Dw, T4 Dej, T5 RcjLb, T6 RcjLbMx)
        {
            this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.Dej = Dej; this.RcjLb = RcjLb; this.RcjLbMx = RcjLbMx;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 Dw { get; }
        public T4 Dej { get; }
        public T5 RcjLb { get; }
        public T6 RcjLbMx { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, Dw, Dej, RcjLb, RcjLbMx }; } }
    }

    public sealed class JoinResultFlagged<T1, T2, T3, T4, T5, T6, T7> : AnonymousKey
    {
        public JoinResultFlagged(T1 Bh, T2 Mc, T3 Dw, T4 Dej, T5 RcjLb, T6 RcjLbMx, T7 IsChaiFen)
        {
            this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.Dej = Dej; this.RcjLb = RcjLb; this.RcjLbMx = RcjLbMx; this.IsChaiFen = IsChaiFen;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 Dw { get; }
        public T4 Dej { get; }
        public T5 RcjLb { get; }
        public T6 RcjLbMx { get; }
        public T7 IsChaiFen { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, Dw, Dej, RcjLb, RcjLbMx, IsChaiFen }; } }
    }

    /// <summary>
    /// DetailRow and LockKey hold the same seven values in different orders. Being different types
    /// they never compare equal, whatever the order.
    /// </summary>
    public sealed class DetailRow<T1, T2, T3, T4, T5, T6, T7> : AnonymousKey
    {
        public DetailRow(T1 Dej, T2 Bh, T3 Mc, T4 Dw, T5 RcjLb, T6 RcjLbMx, T7 IsChaiFen)
        {
            this.Dej = Dej; this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.RcjLb = RcjLb; this.RcjLbMx = RcjLbMx; this.IsChaiFen = IsChaiFen;
        }
        public T1 Dej { get; }
        public T2 Bh { get; }
        public T3 Mc { get; }
        public T4 Dw { get; }
        public T5 RcjLb { get; }
        public T6 RcjLbMx { get; }
        public T7 IsChaiFen { get; }
        protected override object[] Values { get { return new object[] { Dej, Bh, Mc, Dw, RcjLb, RcjLbMx, IsChaiFen }; } }
    }

    public sealed class LockKey<T1, T2, T3, T4, T5, T6, T7> : AnonymousKey
    {
        public LockKey(T1 Dej, T2 Bh, T3 Mc, T4 Dw, T5 IsChaiFen, T6 RcjLb, T7 RcjLbMx)
        {
            this.Dej = Dej; this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.IsChaiFen = IsChaiFen; this.RcjLb = RcjLb; this.RcjLbMx = RcjLbMx;
        }
        public T1 Dej { get; }
        public T2 Bh { get; }
        public T3 Mc { get; }
        public T4 Dw { get; }
        public T5 IsChaiFen { get; }
        public T6 RcjLb { get; }
        public T7 RcjLbMx { get; }
        protected override object[] Values { get { return new object[] { Dej, Bh, Mc, Dw, IsChaiFen, RcjLb, RcjLbMx }; } }
    }

    /// <summary>
    /// Ysid is part of this key, so rows that agree on every other value but belong to different
    /// Ysid stay in separate groups.
    /// </summary>
    public sealed class GroupKey<T1, T2, T3, T4, T5, T6, T7, T8> : AnonymousKey
    {
        public GroupKey(T1 Bh, T2 Mc, T3 Dw, T4 Dej, T5 Xxj, T6 RcjLb, T7 RcjLbMx, T8 Ysid)
        {
            this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.Dej = Dej; this.Xxj = Xxj; this.RcjLb = RcjLb; this.RcjLbMx = RcjLbMx; this.Ysid = Ysid;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 Dw { get; }
        public T4 Dej { get; }
        public T5 Xxj { get; }
        public T6 RcjLb { get; }
        public T7 RcjLbMx { get; }
        public T8 Ysid { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, Dw, Dej, Xxj, RcjLb, RcjLbMx, Ysid }; } }
    }

    public sealed class ChaiFenGroupKey<T1, T2, T3, T4, T5, T6, T7, T8> : AnonymousKey
    {
        public ChaiFenGroupKey(T1 Bh, T2 Mc, T3 Dw, T4 Dej, T5 Xxj, T6 IsChaiFen, T7 RcjLb, T8 Ysid)
        {
            this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.Dej = Dej; this.Xxj = Xxj; this.IsChaiFen = IsChaiFen; this.RcjLb = RcjLb; this.Ysid = Ysid;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 Dw { get; }
        public T4 Dej { get; }
        public T5 Xxj { get; }
        public T6 IsChaiFen { get; }
        public T7 RcjLb { get; }
        public T8 Ysid { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, Dw, Dej, Xxj, IsChaiFen, RcjLb, Ysid }; } }
    }

    public sealed class CompositeKey2<T1, T2, T3, T4, T5, T6, T7, T8> : AnonymousKey
    {
        public CompositeKey2(T1 Bh, T2 Mc, T3 Dw, T4 Dej, T5 Xxj, T6 RcjLb, T7 IsChaiFen, T8 RcjLbMx)
        {
            this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.Dej = Dej; this.Xxj = Xxj; this.RcjLb = RcjLb; this.IsChaiFen = IsChaiFen; this.RcjLbMx = RcjLbMx;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 Dw { get; }
        public T4 Dej { get; }
        public T5 Xxj { get; }
        public T6 RcjLb { get; }
        public T7 IsChaiFen { get; }
        public T8 RcjLbMx { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, Dw, Dej, Xxj, RcjLb, IsChaiFen, RcjLbMx }; } }
    }

    /// <summary>
    /// Every one of these thirteen values must match for rows to share a group. A decimal slot
    /// compares by numeric value, so 1.0m and 1.00m fall into the same group. A string slot
    /// compares ordinally and case-sensitively, so "A" and "a" fall apart.
    /// </summary>
    public sealed class GroupKey4<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13> : AnonymousKey
    {
        public GroupKey4(T1 Bh, T2 Mc, T3 Dw, T4 Dej, T5 Xxj, T6 Hsdj, T7 Csdj, T8 Sjfl, T9 IsChaiFen, T10 RcjLb, T11 RcjLbMx, T12 IsZg, T13 IsJg)
        {
            this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.Dej = Dej; this.Xxj = Xxj; this.Hsdj = Hsdj; this.Csdj = Csdj; this.Sjfl = Sjfl; this.IsChaiFen = IsChaiFen; this.RcjLb = RcjLb; this.RcjLbMx = RcjLbMx; this.IsZg = IsZg; this.IsJg = IsJg;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 Dw { get; }
        public T4 Dej { get; }
        public T5 Xxj { get; }
        public T6 Hsdj { get; }
        public T7 Csdj { get; }
        public T8 Sjfl { get; }
        public T9 IsChaiFen { get; }
        public T10 RcjLb { get; }
        public T11 RcjLbMx { get; }
        public T12 IsZg { get; }
        public T13 IsJg { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, Dw, Dej, Xxj, Hsdj, Csdj, Sjfl, IsChaiFen, RcjLb, RcjLbMx, IsZg, IsJg }; } }
    }

    /// <summary>
    /// All eighteen values, the text ones included, must match for rows to group together. A null
    /// in one row and an empty string in another put them in different groups.
    /// </summary>
    public sealed class RowKey<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18> : AnonymousKey
    {
        public RowKey(T1 Bh, T2 Mc, T3 Dw, T4 Dej, T5 Xxj, T6 IsChaiFen, T7 RcjLb, T8 RcjLbMx, T9 IsZg, T10 IsJg, T11 IsCetz, T12 DeliveryMode, T13 DeliveryPlace, T14 Zldj, T15 Bz, T16 Pinpai, T17 Gys, T18 Cd)
        {
            this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.Dej = Dej; this.Xxj = Xxj; this.IsChaiFen = IsChaiFen; this.RcjLb = RcjLb; this.RcjLbMx = RcjLbMx; this.IsZg = IsZg; this.IsJg = IsJg; this.IsCetz = IsCetz; this.DeliveryMode = DeliveryMode; this.DeliveryPlace = DeliveryPlace; this.Zldj = Zldj; this.Bz = Bz; this.Pinpai = Pinpai; this.Gys = Gys; this.Cd = Cd;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 Dw { get; }
        public T4 Dej { get; }
        public T5 Xxj { get; }
        public T6 IsChaiFen { get; }
        public T7 RcjLb { get; }
        public T8 RcjLbMx { get; }
        public T9 IsZg { get; }
        public T10 IsJg { get; }
        public T11 IsCetz { get; }
        public T12 DeliveryMode { get; }
        public T13 DeliveryPlace { get; }
        public T14 Zldj { get; }
        public T15 Bz { get; }
        public T16 Pinpai { get; }
        public T17 Gys { get; }
        public T18 Cd { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, Dw, Dej, Xxj, IsChaiFen, RcjLb, RcjLbMx, IsZg, IsJg, IsCetz, DeliveryMode, DeliveryPlace, Zldj, Bz, Pinpai, Gys, Cd }; } }
    }

    /// <summary>
    /// The widest key: all twenty-three slots go into the hash and the equality check. Adding or
    /// reordering a constructor parameter changes which rows count as the same.
    /// </summary>
    public sealed class RcjKey<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19, T20, T21, T22, T23> : AnonymousKey
    {
        public RcjKey(T1 Bh, T2 Mc, T3 Dw, T4 Dej, T5 Xxj, T6 Hsdj, T7 Csdj, T8 Sjfl, T9 Cbffl, T10 IsChaiFen, T11 IsLock, T12 RcjLb, T13 RcjLbMx, T14 IsZg, T15 IsJg, T16 IsCetz, T17 DeliveryMode, T18 DeliveryPlace, T19 Zldj, T20 Bz, T21 Pinpai, T22 Gys, T23 Cd)
        {
            this.Bh = Bh; this.Mc = Mc; this.Dw = Dw; this.Dej = Dej; this.Xxj = Xxj; this.Hsdj = Hsdj; this.Csdj = Csdj; this.Sjfl = Sjfl; this.Cbffl = Cbffl; this.IsChaiFen = IsChaiFen; this.IsLock = IsLock; this.RcjLb = RcjLb; this.RcjLbMx = RcjLbMx; this.IsZg = IsZg; this.IsJg = IsJg; this.IsCetz = IsCetz; this.DeliveryMode = DeliveryMode; this.DeliveryPlace = DeliveryPlace; this.Zldj = Zldj; this.Bz = Bz; this.Pinpai = Pinpai; this.Gys = Gys; this.Cd = Cd;
        }
        public T1 Bh { get; }
        public T2 Mc { get; }
        public T3 Dw { get; }
        public T4 Dej { get; }
        public T5 Xxj { get; }
        public T6 Hsdj { get; }
        public T7 Csdj { get; }
        public T8 Sjfl { get; }
        public T9 Cbffl { get; }
        public T10 IsChaiFen { get; }
        public T11 IsLock { get; }
        public T12 RcjLb { get; }
        public T13 RcjLbMx { get; }
        public T14 IsZg { get; }
        public T15 IsJg { get; }
        public T16 IsCetz { get; }
        public T17 DeliveryMode { get; }
        public T18 DeliveryPlace { get; }
        public T19 Zldj { get; }
        public T20 Bz { get; }
        public T21 Pinpai { get; }
        public T22 Gys { get; }
        public T23 Cd { get; }
        protected override object[] Values { get { return new object[] { Bh, Mc, Dw, Dej, Xxj, Hsdj, Csdj, Sjfl, Cbffl, IsChaiFen, IsLock, RcjLb, RcjLbMx, IsZg, IsJg, IsCetz, DeliveryMode, DeliveryPlace, Zldj, Bz, Pinpai, Gys, Cd }; } }
    }

    /// <summary>
    /// Holder and JoinKey both wrap a single Item1 but never equal each other.
    /// </summary>
    public sealed class Holder<T> : AnonymousKey
    {
        public Holder(T Item1)
        {
            this.Item1 = Item1;
        }
        public T Item1 { get; }
        protected override object[] Values { get { return new object[] { Item1 }; } }
    }

    public sealed class JoinKey<T> : AnonymousKey
    {
        public JoinKey(T Item1)
        {
            this.Item1 = Item1;
        }
        public T Item1 { get; }
        protected override object[] Values { get { return new object[] { Item1 }; } }
    }

    /// <summary>
    /// The ItemN names say nothing about meaning; only position ties each slot to its value.
    /// Callers must pass values in the same order on both sides of a comparison.
    /// </summary>
    public sealed class GroupKeyWithFlag<T1, T2, T3, T4> : AnonymousKey
    {
        public GroupKeyWithFlag(T1 Item1, T2 Item2, T3 Item3, T4 Item4)
        {
            this.Item1 = Item1; this.Item2 = Item2; this.Item3 = Item3; this.Item4 = Item4;
        }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
        protected override object[] Values { get { return new object[] { Item1, Item2, Item3, Item4 }; } }
    }

    /// <summary>
    /// Values are matched by position, so swapping two arguments of the same type still compiles
    /// but yields a different key.
    /// </summary>
    public sealed class DezcKeyTuple<T1, T2, T3, T4, T5, T6, T7> : AnonymousKey
    {
        public DezcKeyTuple(T1 Item1, T2 Item2, T3 Item3, T4 Item4, T5 Item5, T6 Item6, T7 Item7)
        {
            this.Item1 = Item1; this.Item2 = Item2; this.Item3 = Item3; this.Item4 = Item4; this.Item5 = Item5; this.Item6 = Item6; this.Item7 = Item7;
        }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
        public T5 Item5 { get; }
        public T6 Item6 { get; }
        public T7 Item7 { get; }
        protected override object[] Values { get { return new object[] { Item1, Item2, Item3, Item4, Item5, Item6, Item7 }; } }
    }

    public sealed class CostRecord<T1, T2, T3, T4, T5, T6, T7, T8> : AnonymousKey
    {
        public CostRecord(T1 Item1, T2 Item2, T3 Item3, T4 Item4, T5 Item5, T6 Item6, T7 Item7, T8 Item8)
        {
            this.Item1 = Item1; this.Item2 = Item2; this.Item3 = Item3; this.Item4 = Item4; this.Item5 = Item5; this.Item6 = Item6; this.Item7 = Item7; this.Item8 = Item8;
        }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
        public T5 Item5 { get; }
        public T6 Item6 { get; }
        public T7 Item7 { get; }
        public T8 Item8 { get; }
        protected override object[] Values { get { return new object[] { Item1, Item2, Item3, Item4, Item5, Item6, Item7, Item8 }; } }
    }

    public sealed class DezcRow<T1, T2, T3, T4, T5, T6, T7, T8> : AnonymousKey
    {
        public DezcRow(T1 Item1, T2 Item2, T3 Item3, T4 Item4, T5 Item5, T6 Item6, T7 Item7, T8 Item8)
        {
            this.Item1 = Item1; this.Item2 = Item2; this.Item3 = Item3; this.Item4 = Item4; this.Item5 = Item5; this.Item6 = Item6; this.Item7 = Item7; this.Item8 = Item8;
        }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
        public T5 Item5 { get; }
        public T6 Item6 { get; }
        public T7 Item7 { get; }
        public T8 Item8 { get; }
        protected override object[] Values { get { return new object[] { Item1, Item2, Item3, Item4, Item5, Item6, Item7, Item8 }; } }
    }

    public sealed class GcRcjShortTuple<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10> : AnonymousKey
    {
        public GcRcjShortTuple(T1 Item1, T2 Item2, T3 Item3, T4 Item4, T5 Item5, T6 Item6, T7 Item7, T8 Item8, T9 Item9, T10 Item10)
        {
            this.Item1 = Item1; this.Item2 = Item2; this.Item3 = Item3; this.Item4 = Item4; this.Item5 = Item5; this.Item6 = Item6; this.Item7 = Item7; this.Item8 = Item8; this.Item9 = Item9; this.Item10 = Item10;
        }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
        public T5 Item5 { get; }
        public T6 Item6 { get; }
        public T7 Item7 { get; }
        public T8 Item8 { get; }
        public T9 Item9 { get; }
        public T10 Item10 { get; }
        protected override object[] Values { get { return new object[] { Item1, Item2, Item3, Item4, Item5, Item6, Item7, Item8, Item9, Item10 }; } }
    }

    public sealed class DezcRcjTuple<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> : AnonymousKey
    {
        public DezcRcjTuple(T1 Item1, T2 Item2, T3 Item3, T4 Item4, T5 Item5, T6 Item6, T7 Item7, T8 Item8, T9 Item9, T10 Item10, T11 Item11)
        {
            this.Item1 = Item1; this.Item2 = Item2; this.Item3 = Item3; this.Item4 = Item4; this.Item5 = Item5; this.Item6 = Item6; this.Item7 = Item7; this.Item8 = Item8; this.Item9 = Item9; this.Item10 = Item10; this.Item11 = Item11;
        }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
        public T5 Item5 { get; }
        public T6 Item6 { get; }
        public T7 Item7 { get; }
        public T8 Item8 { get; }
        public T9 Item9 { get; }
        public T10 Item10 { get; }
        public T11 Item11 { get; }
        protected override object[] Values { get { return new object[] { Item1, Item2, Item3, Item4, Item5, Item6, Item7, Item8, Item9, Item10, Item11 }; } }
    }

    public sealed class GcRcjTuple<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15> : AnonymousKey
    {
        public GcRcjTuple(T1 Item1, T2 Item2, T3 Item3, T4 Item4, T5 Item5, T6 Item6, T7 Item7, T8 Item8, T9 Item9, T10 Item10, T11 Item11, T12 Item12, T13 Item13, T14 Item14, T15 Item15)
        {
            this.Item1 = Item1; this.Item2 = Item2; this.Item3 = Item3; this.Item4 = Item4; this.Item5 = Item5; this.Item6 = Item6; this.Item7 = Item7; this.Item8 = Item8; this.Item9 = Item9; this.Item10 = Item10; this.Item11 = Item11; this.Item12 = Item12; this.Item13 = Item13; this.Item14 = Item14; this.Item15 = Item15;
        }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
        public T5 Item5 { get; }
        public T6 Item6 { get; }
        public T7 Item7 { get; }
        public T8 Item8 { get; }
        public T9 Item9 { get; }
        public T10 Item10 { get; }
        public T11 Item11 { get; }
        public T12 Item12 { get; }
        public T13 Item13 { get; }
        public T14 Item14 { get; }
        public T15 Item15 { get; }
        protected override object[] Values { get { return new object[] { Item1, Item2, Item3, Item4, Item5, Item6, Item7, Item8, Item9, Item10, Item11, Item12, Item13, Item14, Item15 }; } }
    }

    /// <summary>
    /// Two shapes share this name in the callers: a wrapper of one item (c2), built by its constructor,
    /// and a pair (Obj1, Obj2) filled by an object initializer, Obj1 being the matched row of another list.
    /// </summary>
    public sealed class DezcLink<T> : AnonymousKey
    {
        /// <summary>
        /// This constructor leaves c2 at its default, so such a key equals another built the same
        /// way only when Obj1 and Obj2 also match.
        /// </summary>
        public DezcLink() { }
        /// <summary>
        /// A key built this way leaves Obj1 and Obj2 at their defaults, and these still take part
        /// in equality.
        /// </summary>
        public DezcLink(T c2) { this.c2 = c2; }
        public T c2 { get; }
        /// <summary>
        /// Obj1 and Obj2 are settable and feed the hash. Changing either while the key sits in a
        /// dictionary, hash set or GroupBy lookup would leave it under its old hash.
        /// </summary>
        public object Obj1 { get; set; }
        public T Obj2 { get; set; }
        /// <summary>
        /// All three slots are compared, so the one-item shape and the pair shape compare equal
        /// only if their unused slots also hold equal defaults.
        /// </summary>
        protected override object[] Values { get { return new object[] { c2, Obj1, Obj2 }; } }
    }
}
