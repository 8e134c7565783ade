// Stand-in for the items of Actipro PropertyGrid for WPF (ActiproSoftware.Windows.Controls.PropertyGrid:
// PropertyGridItem, PropertyGridCategoryItem, PropertyGridPropertyItem). The items keep their names,
// descriptions, values and children.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;

namespace ActiproSoftware.Windows.Controls.PropertyGrid
{
    public abstract class PropertyGridItem : FrameworkElement, IDataAccessor
    {
        public static readonly DependencyProperty DisplayNameProperty =
            DependencyProperty.Register("DisplayName", typeof(string), typeof(PropertyGridItem), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(PropertyGridItem), new FrameworkPropertyMetadata(null));

        public string DisplayName
        {
            get { return (string)GetValue(DisplayNameProperty); }
            set { SetValue(DisplayNameProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }
    }

    /// <summary>A category that holds property items.</summary>
    public class PropertyGridCategoryItem : PropertyGridItem
    {
        public PropertyGridCategoryItem()
        {
            Accessors = new ObservableCollection<IDataAccessor>();
        }

        public ObservableCollection<IDataAccessor> Accessors { get; }
    }

    /// <summary>A property row with its value, the template that shows it and the values offered for it.</summary>
    public class PropertyGridPropertyItem : PropertyGridItem, IPropertyDataAccessor
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(PropertyGridPropertyItem),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ValueTemplateProperty =
            DependencyProperty.Register("ValueTemplate", typeof(DataTemplate), typeof(PropertyGridPropertyItem), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty StandardValuesProperty =
            DependencyProperty.Register("StandardValues", typeof(IEnumerable), typeof(PropertyGridPropertyItem), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsLimitedToStandardValuesProperty =
            DependencyProperty.Register("IsLimitedToStandardValues", typeof(bool), typeof(PropertyGridPropertyItem), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(PropertyGridPropertyItem), new FrameworkPropertyMetadata(false));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>The value as text; empty for null.</summary>
        public string ValueAsString
        {
            get { return Value == null ? string.Empty : Value.ToString(); }
        }

        public DataTemplate ValueTemplate
        {
            get { return (DataTemplate)GetValue(ValueTemplateProperty); }
            set { SetValue(ValueTemplateProperty, value); }
        }

        public IEnumerable StandardValues
        {
            get { return (IEnumerable)GetValue(StandardValuesProperty); }
            set { SetValue(StandardValuesProperty, value); }
        }

        /// <summary>Whether only the standard values may be chosen.</summary>
        public bool IsLimitedToStandardValues
        {
            get { return (bool)GetValue(IsLimitedToStandardValuesProperty); }
            set { SetValue(IsLimitedToStandardValuesProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
    }
}
