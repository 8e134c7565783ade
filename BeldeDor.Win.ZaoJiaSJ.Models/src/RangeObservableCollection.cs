using BeldeDor.Win.ZaoJiaSJ.Models;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 支持批量添加和批量移除的集合
    /// 批量操作期间通过isDeferNotify属性暂停变更通知，操作完成后只发出一次集合变更通知。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        #region Public Constructors

        /// <summary>
        /// 初始化类 <see cref="T:System.Collections.ObjectModel.ObservableCollection`1"></see> 类的新实例。
        /// </summary>
        public RangeObservableCollection()
            : base()
        {
        }

        /// <summary>
        /// 初始化类 System.Collections.ObjectModel.ObservableCollection`1 类的新实例，该类包含从指定集合复制的元素。
        /// </summary>
        /// <param name="collection">集合，其元素被复制到新集合中。</param>
        /// <exception cref="System.ArgumentNullException">collection 参数不能为null。</exception>
        public RangeObservableCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// 批量插入对象
        /// </summary>
        /// <param name="index">插入位置</param>
        /// <param name="rangeData">需要批量插入的列表</param>
        public void InsertRange(int index, IEnumerable<T> rangeData)
        {
            // Suppresses the per-item notices raised by each base Insert until the whole range is
            // in place.
            isDeferNotify = true;
            int i = 0;
            foreach (T data in rangeData)
            {
                // Items keep their enumeration order starting at index, so the first item lands at
                // index, the second at index + 1, and so on.
                base.Insert(index + i, data);
                i++;
            }
            // Cleared before ReFlush, because OnCollectionChanged would otherwise swallow the
            // single Reset notice too.
            isDeferNotify = false;
            // One Reset notice is sent even when rangeData is empty, so listeners rebuild their
            // view once per call.
            ReFlush();
        }

        /// <summary>
        /// 批量移除操作
        /// </summary>
        /// <param name="rangeData">需要移除的列表项</param>
        public void RemoveRange(IEnumerable<T> rangeData)
        {
            // Each Remove would raise its own notice, so notices are held until the loop ends.
            isDeferNotify = true;
            foreach (T data in rangeData)
            {
                // Items not in the collection are skipped by Remove, and only the first occurrence
                // of a duplicate is removed per entry.
                Remove(data);
            }
            isDeferNotify = false;
            ReFlush();
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Updates the observable collection.
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Both CollectionChanged and the Count and indexer PropertyChanged notices are dropped
            // while a batch is running, not queued.
            if (!isDeferNotify)
            {
                base.OnCollectionChanged(e);
            }
        }

        /// <summary>
        /// Updated when the observable collection is changed.
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!isDeferNotify)
            {
                base.OnPropertyChanged(e);
            }
        }

        #endregion Protected Methods

        #region Private Properties

        private bool isDeferNotify = false;

        #endregion Private Properties

        #region Private Methods

        /// <summary>
        /// 每次批量操作得到一次通知
        /// </summary>
        private void ReFlush()
        {
            // Count and the indexer changed during the batch, whose own notices were dropped.
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            // Reset carries no item list, so listeners must reread the whole collection.
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        #endregion Private Methods
    }
}
