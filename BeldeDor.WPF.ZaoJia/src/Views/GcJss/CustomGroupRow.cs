/*
 * Mirrors a data item's Visiable property onto a FlexGrid row's Visible flag. The constructor
 * binds IsVisibles one-way to the row's DataItem and registers a value-changed handler through a
 * DependencyPropertyDescriptor, and each change of the bound value is copied to the row. Dispose
 * removes the handler and drops the row. JssFlexGrid keeps one of these per bound row and disposes
 * them when it reloads.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.Views.GcJss
{
    public class CustomGroupRow : DependencyObject, IDisposable
    {
        public Row m_row;

        public static DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisibles", typeof(bool), typeof(CustomGroupRow), new PropertyMetadata(true));

        public bool IsVisibles
        {
            get
            {
                return (bool)GetValue(IsVisibleProperty);
            }
            set
            {
                if (IsVisibles != value)
                    SetValue(IsVisibleProperty, value);
            }
        }

        /// <summary>
        /// The handler registered through this descriptor stays attached to this instance until
        /// Dispose removes it and nulls the field.
        /// </summary>
        System.ComponentModel.DependencyPropertyDescriptor dpd = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(IsVisibleProperty, typeof(CustomGroupRow));

        public CustomGroupRow(Row r)
        {
            m_row = r;
            dpd.AddValueChanged(this, VisiablChanged);
            Binding binding = new Binding
            {
                Source = m_row.DataItem,
                Path = new PropertyPath("Visiable", new object[] { }),
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(this, IsVisibleProperty, binding);
        }

        public void Dispose()
        {
            if (dpd != null)
            {
                dpd.RemoveValueChanged(this, VisiablChanged);
                dpd = null;
            }
            m_row = null;
        }

        protected void VisiablChanged(object sender, EventArgs e)
        {
            var dpd = sender as CustomGroupRow;
            // The sender is this instance, as registered in the constructor, so its row receives
            // the current bound value.
            dpd.m_row.Visible = IsVisibles;
        }
    }
}
