// Stand-in for ActiproSoftware.Windows.Controls.PropertyGrid.PropertyGrid (Actipro PropertyGrid for WPF):
// a list of category and property items with its columns and options, and the routed events that the
// item containers raise when a value changes; no drawing.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.PropertyGrid
{
    public class PropertyGrid : ItemsControl
    {
        public static readonly RoutedEvent PropertyChangingEvent =
            EventManager.RegisterRoutedEvent("PropertyChanging", RoutingStrategy.Bubble, typeof(EventHandler<PropertyDataAccessorChangingRoutedEventArgs>), typeof(PropertyGrid));

        public static readonly RoutedEvent PropertyChangedEvent =
            EventManager.RegisterRoutedEvent("PropertyChanged", RoutingStrategy.Bubble, typeof(EventHandler<PropertyDataAccessorChangedRoutedEventArgs>), typeof(PropertyGrid));

        public static readonly DependencyProperty AreCategoriesAutoExpandedProperty =
            DependencyProperty.Register("AreCategoriesAutoExpanded", typeof(bool), typeof(PropertyGrid), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty AreDefaultSortDescriptionsEnabledProperty =
            DependencyProperty.Register("AreDefaultSortDescriptionsEnabled", typeof(bool), typeof(PropertyGrid), new FrameworkPropertyMetadata(true));

        /// <summary>The command that asks to show a dialog for a property; its parameter is the property's data accessor.</summary>
        public static readonly RoutedCommand ShowPropertyDialogCommand = new RoutedCommand("ShowPropertyDialog", typeof(PropertyGrid));

        public PropertyGrid()
        {
            Columns = new ObservableCollection<PropertyGridColumn>
            {
                new PropertyGridColumn(),
                new PropertyGridColumn(),
            };
        }

        /// <summary>Raised before a property value changes.</summary>
        public event EventHandler<PropertyDataAccessorChangingRoutedEventArgs> PropertyChanging
        {
            add { AddHandler(PropertyChangingEvent, value); }
            remove { RemoveHandler(PropertyChangingEvent, value); }
        }

        /// <summary>Raised after a property value changed.</summary>
        public event EventHandler<PropertyDataAccessorChangedRoutedEventArgs> PropertyChanged
        {
            add { AddHandler(PropertyChangedEvent, value); }
            remove { RemoveHandler(PropertyChangedEvent, value); }
        }

        public bool AreCategoriesAutoExpanded
        {
            get { return (bool)GetValue(AreCategoriesAutoExpandedProperty); }
            set { SetValue(AreCategoriesAutoExpandedProperty, value); }
        }

        public bool AreDefaultSortDescriptionsEnabled
        {
            get { return (bool)GetValue(AreDefaultSortDescriptionsEnabledProperty); }
            set { SetValue(AreDefaultSortDescriptionsEnabledProperty, value); }
        }

        /// <summary>The name column and the value column.</summary>
        public ObservableCollection<PropertyGridColumn> Columns { get; }
    }

    /// <summary>A column of a property grid, with its width.</summary>
    public class PropertyGridColumn : DependencyObject
    {
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(GridLength), typeof(PropertyGridColumn), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public GridLength Width
        {
            get { return (GridLength)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }
    }

    public class PropertyDataAccessorChangingRoutedEventArgs : RoutedEventArgs
    {
        public PropertyDataAccessorChangingRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }
    }

    public class PropertyDataAccessorChangedRoutedEventArgs : RoutedEventArgs
    {
        public PropertyDataAccessorChangedRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }
    }
}
