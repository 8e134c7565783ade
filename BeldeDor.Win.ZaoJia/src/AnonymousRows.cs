using System.Linq;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// Small read-only rows that the checks build as join keys and joined pairs. Like anonymous
    /// types, two rows of one type are equal when all their values are equal.
    /// </summary>
    public abstract class ValueRow
    {
        private readonly object[] values;

        protected ValueRow(params object[] values)
        {
            // Each constructor passes a fresh params array, so the stored array is shared with no
            // caller.
            this.values = values;
        }

        public override bool Equals(object obj)
        {
            ValueRow other = obj as ValueRow;
            // The exact type must match, so a Pair and a Couple holding the same values are
            // unequal. Values are compared in order with each element's Equals, nulls included.
            return other != null && other.GetType() == GetType() && values.SequenceEqual(other.values);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (object value in values)
            {
                // Each value is folded in with factor 31, with null counting as 0, and overflow
                // wraps. Example: values 1 and 2, whose int hashes are themselves, give
                // (17*31+1)*31+2 = 16370.
                hash = hash * 31 + (value == null ? 0 : value.GetHashCode());
            }
            return hash;
        }
    }

    public sealed class Box<T> : ValueRow
    {
        public Box(T value) : base(value) { Value = value; }
        public T Value { get; }
    }

    public sealed class Pair<T1, T2> : ValueRow
    {
        public Pair(T1 c1, T2 c2) : base(c1, c2) { this.c1 = c1; this.c2 = c2; }
        public T1 c1 { get; }
        public T2 c2 { get; }
    }

    public sealed class Couple<T1, T2> : ValueRow
    {
        public Couple(T1 code, T2 name) : base(code, name) { Code = code; Name = name; }
        public T1 Code { get; }
        public T2 Name { get; }
    }

    public sealed class CodeCountPair<T1, T2> : ValueRow
    {
        public CodeCountPair(T1 code, T2 count) : base(code, count) { Code = code; Count = count; }
        public T1 Code { get; }
        public T2 Count { get; }
    }

    public sealed class Quad<T1, T2, T3, T4> : ValueRow
    {
        public Quad(T1 item1, T2 item2, T3 item3, T4 item4) : base(item1, item2, item3, item4)
        {
            Item1 = item1; Item2 = item2; Item3 = item3; Item4 = item4;
        }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
    }

    public sealed class DezcSumRow<T1, T2, T3, T4, T5, T6, T7> : ValueRow
    {
        public DezcSumRow(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6, T7 item7) : base(item1, item2, item3, item4, item5, item6, item7)
        {
            Item1 = item1; Item2 = item2; Item3 = item3; Item4 = item4; Item5 = item5; Item6 = item6; Item7 = item7;
        }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
        public T5 Item5 { get; }
        public T6 Item6 { get; }
        public T7 Item7 { get; }
    }
}
