// Stand-in for ActiproSoftware.Windows.Controls.PropertyGrid.Primitives (Actipro PropertyGrid for WPF): the
// data accessor interfaces and PropertyGridDataAccessorItem, the container that shows an accessor in the
// grid. Setting a value through the container raises the grid's PropertyChanging and PropertyChanged.
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.PropertyGrid.Primitives
{
    /// <summary>Anything the property grid shows as a row.</summary>
    public interface IDataAccessor
    {
        string DisplayName { get; }
    }

    public interface IPropertyDataAccessor : IDataAccessor
    {
        object Value { get; set; }
        string ValueAsString { get; }
    }

    public class PropertyGridDataAccessorItem : Control
    {
        public static readonly DependencyProperty DataAccessorProperty =
            DependencyProperty.Register("DataAccessor", typeof(IDataAccessor), typeof(PropertyGridDataAccessorItem), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(PropertyGridDataAccessorItem), new FrameworkPropertyMetadata(false));

        /// <summary>The category or property this container shows.</summary>
        public IDataAccessor DataAccessor
        {
            get { return (IDataAccessor)GetValue(DataAccessorProperty); }
            set { SetValue(DataAccessorProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public string DisplayName
        {
            get { return DataAccessor == null ? null : DataAccessor.DisplayName; }
        }

        /// <summary>The property's value; null for a category. Setting it raises PropertyChanging and PropertyChanged.</summary>
        public object Value
        {
            get
            {
                var property = DataAccessor as IPropertyDataAccessor;
                return property == null ? null : property.Value;
            }
            set
            {
                var property = DataAccessor as IPropertyDataAccessor;
                if (property == null || Equals(property.Value, value)) return;
                var changing = new PropertyDataAccessorChangingRoutedEventArgs(PropertyGrid.PropertyChangingEvent, this);
                RaiseEvent(changing);
                property.Value = value;
                RaiseEvent(new PropertyDataAccessorChangedRoutedEventArgs(PropertyGrid.PropertyChangedEvent, this));
            }
        }

        public string ValueAsString
        {
            get
            {
                var property = DataAccessor as IPropertyDataAccessor;
                return property == null ? string.Empty : property.ValueAsString;
            }
        }
    }
}
