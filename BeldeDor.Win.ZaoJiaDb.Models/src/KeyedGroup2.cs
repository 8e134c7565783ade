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
    /// <summary>A group key with the rows of the group (listdercj).</summary>
    public sealed class KeyedGroup2<TKey, TList>
    {
        public KeyedGroup2(TKey key, TList listdercj)
        {
            Key = key;
            this.listdercj = listdercj;
        }

        public TKey Key { get; }

        public TList listdercj { get; }

        public override bool Equals(object obj)
        {
            var other = obj as KeyedGroup2<TKey, TList>;
            return other != null && EqualityComparer<TKey>.Default.Equals(Key, other.Key)
                && EqualityComparer<TList>.Default.Equals(listdercj, other.listdercj);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<TKey>.Default.GetHashCode(Key) * 31 + EqualityComparer<TList>.Default.GetHashCode(listdercj);
        }
    }
}
