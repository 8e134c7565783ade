namespace BeldeDor.Interface.GcDatas
{
    /// <summary>
    /// Grouping key of quota materials by code, name, unit and the two prices: read-only, equal when every
    /// member is equal (the grouping helpers of Convert13GC_MDB).
    /// </summary>
    internal sealed class GroupKey<TBh, TMc, TDw, TDej, TXxj>
    {
        public GroupKey(TBh bh, TMc mc, TDw dw, TDej dej, TXxj xxj)
        {
            Bh = bh; Mc = mc; Dw = dw; Dej = dej; Xxj = xxj;
        }

        public TBh Bh { get; }
        public TMc Mc { get; }
        public TDw Dw { get; }
        public TDej Dej { get; }
        public TXxj Xxj { get; }

        public override bool Equals(object obj) => obj is GroupKey<TBh, TMc, TDw, TDej, TXxj> other && (Bh, Mc, Dw, Dej, Xxj).Equals((other.Bh, other.Mc, other.Dw, other.Dej, other.Xxj));

        public override int GetHashCode() => (Bh, Mc, Dw, Dej, Xxj).GetHashCode();
    }

    /// <summary>
    /// The grouping key with the material's detail level (RcjLbMx).
    /// </summary>
    internal sealed class GroupKeyWithLevel<TBh, TMc, TDw, TDej, TXxj, TRcjLbMx>
    {
        public GroupKeyWithLevel(TBh bh, TMc mc, TDw dw, TDej dej, TXxj xxj, TRcjLbMx rcjLbMx)
        {
            Bh = bh; Mc = mc; Dw = dw; Dej = dej; Xxj = xxj; RcjLbMx = rcjLbMx;
        }

        public TBh Bh { get; }
        public TMc Mc { get; }
        public TDw Dw { get; }
        public TDej Dej { get; }
        public TXxj Xxj { get; }
        public TRcjLbMx RcjLbMx { get; }

        public override bool Equals(object obj) => obj is GroupKeyWithLevel<TBh, TMc, TDw, TDej, TXxj, TRcjLbMx> other && (Bh, Mc, Dw, Dej, Xxj, RcjLbMx).Equals((other.Bh, other.Mc, other.Dw, other.Dej, other.Xxj, other.RcjLbMx));

        public override int GetHashCode() => (Bh, Mc, Dw, Dej, Xxj, RcjLbMx).GetHashCode();
    }

    /// <summary>
    /// The grouping key with the material's split flag (IsChaiFen).
    /// </summary>
    internal sealed class GroupKeyWithFlag<TBh, TMc, TDw, TDej, TXxj, TIsChaiFen>
    {
        public GroupKeyWithFlag(TBh bh, TMc mc, TDw dw, TDej dej, TXxj xxj, TIsChaiFen isChaiFen)
        {
            Bh = bh; Mc = mc; Dw = dw; Dej = dej; Xxj = xxj; IsChaiFen = isChaiFen;
        }

        public TBh Bh { get; }
        public TMc Mc { get; }
        public TDw Dw { get; }
        public TDej Dej { get; }
        public TXxj Xxj { get; }
        public TIsChaiFen IsChaiFen { get; }

        public override bool Equals(object obj) => obj is GroupKeyWithFlag<TBh, TMc, TDw, TDej, TXxj, TIsChaiFen> other && (Bh, Mc, Dw, Dej, Xxj, IsChaiFen).Equals((other.Bh, other.Mc, other.Dw, other.Dej, other.Xxj, other.IsChaiFen));

        public override int GetHashCode() => (Bh, Mc, Dw, Dej, Xxj, IsChaiFen).GetHashCode();
    }

    /// <summary>
    /// One group's key with the sum of its quantities (sl).
    /// </summary>
    internal sealed class GroupSum<TKey, TSl>
    {
        public GroupSum(TKey key, TSl sl)
        {
            Key = key; this.sl = sl;
        }

        public TKey Key { get; }
        public TSl sl { get; }

        public override bool Equals(object obj) => obj is GroupSum<TKey, TSl> other && (Key, sl).Equals((other.Key, other.sl));

        public override int GetHashCode() => (Key, sl).GetHashCode();
    }
}
