// Stand-in for ComponentOne FlexGrid for WPF: the grid's row and column collections. Each item added is
// tied to the grid; columns can be found by name.
using System.Collections.ObjectModel;
using System.Linq;

namespace C1.WPF.FlexGrid
{
    public abstract class RowColCollection<T> : ObservableCollection<T> where T : RowCol
    {
        internal C1FlexGrid Owner { get; set; }

        /// <summary>Size of the rows or columns that have none of their own.</summary>
        public double DefaultSize { get; set; }

        protected override void InsertItem(int index, T item)
        {
            Attach(item);
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item)
        {
            Detach(this[index]);
            Attach(item);
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            Detach(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (T item in this) Detach(item);
            base.ClearItems();
        }

        private void Attach(T item)
        {
            item.Grid = Owner;
            item.Collection = this;
        }

        private static void Detach(T item)
        {
            item.Grid = null;
            item.Collection = null;
        }
    }

    public class RowCollection : RowColCollection<Row>
    {
        internal const double DefaultRowSize = 25;

        public RowCollection() { DefaultSize = DefaultRowSize; }
    }

    public class ColumnCollection : RowColCollection<Column>
    {
        internal const double DefaultColumnSize = 64;

        public ColumnCollection() { DefaultSize = DefaultColumnSize; }

        /// <summary>The column of that name (or bound property), or null; the exact case first, then any case.</summary>
        public Column this[string name]
            => this.FirstOrDefault(c => c.ColumnName == name) ?? this.FirstOrDefault(c => c.BoundPropertyName == name)
               ?? this.FirstOrDefault(c => string.Equals(c.ColumnName, name, System.StringComparison.OrdinalIgnoreCase));
    }
}
