/*
 * Mirrors three properties of a row's data item onto one row of a C1 FlexGrid and keeps that row's
 * visibility and background in step with them. The constructor binds the item's NewBccjv, ZmColor
 * and NewFbcch one way to three dependency properties, and attaches change handlers through
 * property descriptors. VisibleChange copies the visibility flag to the row, while changes to
 * either the colour or the mark rerun OnBackColorChange. Dispose detaches those handlers and drops
 * the row reference.
 */
using System;
using System.Windows;
using System.ComponentModel;
using C1.WPF.FlexGrid;
using System.Windows.Data;
using System.Windows.Media;
using BeldeDor.WPF.ZaoJia.OperateViews;

// 分组存储设置
namespace BeldeDor.WPF.ZaoJia.Views.FlexGrid2
{
    public class CustomGroupRow : DependencyObject, IDisposable
    {
        #region 属性字段
        /// <summary>
        /// The grid row being driven; its DataItem is the binding source, and Dispose sets this
        /// field to null.
        /// </summary>
        public Row m_row;

        public static DependencyProperty IsVisibleProperty;
        public static DependencyProperty SetMarkProperty;
        public static DependencyProperty SetColorProperty;

        /// <summary>
        /// Descriptors are kept so Dispose can remove the same handlers the constructor added; a
        /// null descriptor means its handler is already removed.
        /// </summary>
        DependencyPropertyDescriptor _isvisiProperty = null;
        DependencyPropertyDescriptor _backColor = null;
        DependencyPropertyDescriptor _setMark = null;

        public bool IsVisibles
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set
            {
                // Skips SetValue when the value is unchanged, so assigning the same value raises
                // no change notification.
                if (IsVisibles != value)
                    SetValue(IsVisibleProperty, value);
            }
        }
        public string ZmColor
        {
            get { return (string)GetValue(SetColorProperty); }
            set
            {
                if (ZmColor != value)
                    SetValue(SetColorProperty, value);
            }
        }
        public int NewFbcch
        {
            get { return (int)GetValue(SetMarkProperty); }
            set
            {
                if (NewFbcch != value)
                    SetValue(SetMarkProperty, value);
            }
        }

        #endregion
        static CustomGroupRow()
        {
            // Defaults are 0, "White" and true. A handler runs only when a bound value differs
            // from these, so an item whose NewBccjv is already true leaves Visible untouched at
            // construction.
            SetMarkProperty = DependencyProperty.Register("NewFbcch", typeof(int), typeof(CustomGroupRow),
                                                new PropertyMetadata(0));

            SetColorProperty = DependencyProperty.Register("ZmColor", typeof(string), typeof(CustomGroupRow),
                                                new PropertyMetadata("White"));

            IsVisibleProperty = DependencyProperty.Register("IsVisibles", typeof(bool), typeof(CustomGroupRow),
                                                new PropertyMetadata(true));
        }
        public CustomGroupRow(Row r)
        {
            _isvisiProperty = DependencyPropertyDescriptor.FromProperty(IsVisibleProperty, typeof(CustomGroupRow));
            _backColor = DependencyPropertyDescriptor.FromProperty(SetColorProperty, typeof(CustomGroupRow));
            _setMark = DependencyPropertyDescriptor.FromProperty(SetMarkProperty, typeof(CustomGroupRow));

            m_row = r;
            // Each handler is attached before its binding is set, so the first value a binding
            // pushes already reaches the row. For example, NewBccjv false against the default true
            // hides the row at once.
            _isvisiProperty.AddValueChanged(this, VisibleChange);

            Binding visibleBinding = new Binding() { Source = m_row.DataItem, Path = new PropertyPath("NewBccjv"), Mode = BindingMode.OneWay };
            BindingOperations.SetBinding(this, IsVisibleProperty, visibleBinding);

            _backColor.AddValueChanged(this, OnBackColorChange);
            Binding backColorBinding = new Binding() { Source = m_row.DataItem, Path = new PropertyPath("ZmColor"), Mode = BindingMode.OneWay };
            BindingOperations.SetBinding(this, SetColorProperty, backColorBinding);

            // The mark change shares the colour handler, so a new NewFbcch value also recomputes
            // the background.
            _setMark.AddValueChanged(this, OnBackColorChange);
            Binding setMarkBinding = new Binding() { Source = m_row.DataItem, Path = new PropertyPath("NewFbcch"), Mode = BindingMode.OneWay };
            BindingOperations.SetBinding(this, SetMarkProperty, setMarkBinding);

        }
        public void Dispose()
        {
            // Each descriptor is nulled after removal, so a second Dispose call does nothing more.
            if (_isvisiProperty != null)
            {
                _isvisiProperty.RemoveValueChanged(this, VisibleChange);
                _isvisiProperty = null;
            }
            if (_backColor != null)
            {
                _backColor.RemoveValueChanged(this, OnBackColorChange);
                _backColor = null;
            }
            if (_setMark != null)
            {
                _setMark.RemoveValueChanged(this, OnBackColorChange);
                _setMark = null;
            }
            m_row = null;
        }
        /// <summary>
        /// Copies the bound flag to the row; sender is this instance, since the handler is only
        /// added for this object.
        /// </summary>
        protected void VisibleChange(object sender, EventArgs e)
        {
            (sender as CustomGroupRow).m_row.Visible = IsVisibles;
        }
        private void OnBackColorChange(object a, EventArgs b)
        {
            // Reads the colour from the data item itself, cast to CostItem3, rather than from the
            // ZmColor dependency property.
            CostItem3 gv = (a as CustomGroupRow).m_row.DataItem as CostItem3;
            // An empty or null ZmColor hands the choice of colour to OperateView.SetYssRowColor.
            if (!string.IsNullOrEmpty(gv.ZmColor))
            {
                string colorName = gv.ZmColor;
                // ConvertFromString accepts colour names such as "Red" or hex forms such as
                // "#FF0000", and throws on text it cannot parse. A null result leaves the
                // background as it was.
                object convertFromString = System.Windows.Media.ColorConverter.ConvertFromString(gv.ZmColor);
                if (convertFromString != null)
                    (a as CustomGroupRow).m_row.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)convertFromString);
            }
            else
                OperateView.SetYssRowColor(gv, (a as CustomGroupRow).m_row);
        }
    }
}
