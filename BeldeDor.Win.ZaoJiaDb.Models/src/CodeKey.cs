using System;
using System.Collections.Generic;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// Grouping key of a code (Bh): read-only, equal when the codes are equal, so rows can be grouped by it.
    /// </summary>
    public sealed class CodeKey<T>
    {
        public CodeKey(T bh)
        {
            Bh = bh;
        }

        public T Bh { get; }

        public override bool Equals(object obj)
        {
            var other = obj as CodeKey<T>;
            return other != null && EqualityComparer<T>.Default.Equals(Bh, other.Bh);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<T>.Default.GetHashCode(Bh);
        }
    }
}
