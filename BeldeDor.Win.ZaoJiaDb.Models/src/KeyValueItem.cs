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
    /// A key with its value, read-only and equal when both are equal (the settings build dictionaries from such pairs).
    /// </summary>
    public sealed class KeyValueItem<TKey, TValue>
    {
        public KeyValueItem(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; }

        public TValue Value { get; }

        public override bool Equals(object obj)
        {
            var other = obj as KeyValueItem<TKey, TValue>;
            return other != null && EqualityComparer<TKey>.Default.Equals(Key, other.Key)
                && EqualityComparer<TValue>.Default.Equals(Value, other.Value);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<TKey>.Default.GetHashCode(Key) * 31 + EqualityComparer<TValue>.Default.GetHashCode(Value);
        }
    }
}
