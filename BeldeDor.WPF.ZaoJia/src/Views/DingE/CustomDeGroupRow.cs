/*
 * Keeps a FlexGrid row's visibility in step with its data item. A one-way binding copies the
 * item's Visibles value into the IsVisibles dependency property, and a value-changed handler on
 * that property writes each change to the row's Visible. Dispose detaches the handler and drops
 * the row.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.Views.DingE
{
    public class CustomDeGroupRow : DependencyObject, IDisposable
    {
        #region 构造函数
        static CustomDeGroupRow()
        {
            IsVisibleProperty = DependencyProperty.Register("IsVisibles", typeof(bool), typeof(CustomDeGroupRow), new PropertyMetadata(true));
        }

        public CustomDeGroupRow(Row r)
        {
            m_row = r;
            // The handler is attached before the binding is set, so a first bound value of false,
            // which differs from the default true, already hides the row. A true source raises no
            // change and leaves the row's Visible as it was.
            _prd.AddValueChanged(this, VisiablChanged);
            Binding binDingJjzyBz = new System.Windows.Data.Binding
            {
                Source = m_row.DataItem,
                Path = new System.Windows.PropertyPath("Visibles", new object[0]),
                Mode = System.Windows.Data.BindingMode.OneWay
            };
            BindingOperations.SetBinding(this, CustomDeGroupRow.IsVisibleProperty, binDingJjzyBz);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            if (_prd != null) { _prd.RemoveValueChanged(this, VisiablChanged); _prd = null; }
            m_row = null;
        }
        #endregion

        #region property
        public Row m_row;
        public static DependencyProperty IsVisibleProperty;
        public bool IsVisibles
        {
            get
            {
                return (bool)GetValue(IsVisibleProperty);
            }
            set
            {
                if (IsVisibles != value)
                {
                    SetValue(IsVisibleProperty, value);
                }
            }
        }
        //显隐
        protected void VisiablChanged(object sender, EventArgs e)
        {
            (sender as CustomDeGroupRow).m_row.Visible = this.IsVisibles;
        }
        /// <summary>
        /// This instance initializer runs before the constructor body, and by then the static
        /// constructor has already registered IsVisibleProperty.
        /// </summary>
        private DependencyPropertyDescriptor _prd = DependencyPropertyDescriptor.FromProperty(IsVisibleProperty, typeof(CustomDeGroupRow));

        #endregion
    }
}
