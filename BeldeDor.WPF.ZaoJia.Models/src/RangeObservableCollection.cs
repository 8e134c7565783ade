using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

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
    /// 区间结果
    /// </summary>
    [Serializable]
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        bool isDeferNotify;

        public RangeObservableCollection()
            : base()
        { }

        public RangeObservableCollection(IEnumerable<T> collection)
            : base(collection)
        { }

        /// <summary>
        /// Items go in consecutively from index in the source order. Per-item events are muted and
        /// a single Reset follows.
        /// </summary>
        public void InsertRange(int index, IEnumerable<T> rangeData)
        {
            // If an insert throws, this flag stays set and every later notification is swallowed.
            isDeferNotify = true;
            int i = 0;
            foreach (var item in rangeData)
                base.Insert(index + i++, item);
            isDeferNotify = false;
            // Reset makes bound views reread the whole list once instead of once per item.
            ReFlush();
        }

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!isDeferNotify)
                base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!isDeferNotify)
                base.OnPropertyChanged(e);
        }

        void ReFlush()
        {
            // Count and the indexer changed during the batch, whose own notices were dropped.
            this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
            this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            this.OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        public void RemoveRange(IEnumerable<T> rangeData)
        {
            isDeferNotify = true;
            // Each call removes only the first equal match, and items that are not present are
            // skipped.
            foreach (var item in rangeData)
                base.Remove(item);
            isDeferNotify = false;
            ReFlush();
        }
    }
}
