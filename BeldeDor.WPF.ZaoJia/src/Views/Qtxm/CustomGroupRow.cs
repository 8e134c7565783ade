/*
 * Keeps a FlexGrid row's Visible flag in step with the IsVisible property of that row's data item.
 * The constructor binds the IsVisibles dependency property one way to the item. A value-changed
 * hook on that property copies each new value onto the row, so changes to the item's IsVisible
 * show or hide the row without the grid having to check. The owning grid creates one instance per
 * bound row. It must call Dispose when rows are reloaded, which detaches the hook and drops the
 * row reference.
 */
using C1.WPF.FlexGrid;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Qtxm
{
    /// <summary>
    /// 自定义显示级别
    /// </summary>
    public class CustomGroupRow : DependencyObject, IDisposable
    {
        /// <summary>
        /// 当前行
        /// </summary>
        public Row m_row = null;
        /// <summary>
        /// 可见性管理数据
        /// </summary>
        public static DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisibles", typeof(bool), typeof(CustomGroupRow), new PropertyMetadata(true));
        /// <summary>
        /// 可见性
        /// </summary>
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
        /// <summary>
        /// 属性绑定调用
        /// </summary>
        private DependencyPropertyDescriptor m_DependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(IsVisibleProperty, typeof(CustomGroupRow));
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="r"></param>
        public CustomGroupRow(Row r)
        {
            m_row = r;

            // The hook is attached before the binding is set so the binding's first value already
            // reaches the row when it differs from the default true. For example, an item whose
            // IsVisible is false hides its row as soon as the row is created.
            m_DependencyPropertyDescriptor.AddValueChanged(this, new EventHandler(VisiablChanged));

            Binding b = new Binding()
            {
                Source = m_row.DataItem,
                Path = new PropertyPath("IsVisible"),
                Mode = BindingMode.OneWay
            };
            BindingOperations.SetBinding(this, IsVisibleProperty, b);
        }
        /// <summary>
        /// 销毁
        /// 销终绑定，解除一些名类引用
        /// </summary>
        public void Dispose()
        {
            if (m_DependencyPropertyDescriptor != null)
            {
                // A freshly created delegate still removes the one added in the constructor,
                // because delegates with the same target and method compare equal.
                m_DependencyPropertyDescriptor.RemoveValueChanged(this, new EventHandler(VisiablChanged));
                m_DependencyPropertyDescriptor = null;
            }
            // After this the instance no longer holds the row, so a disposed tracker does not keep
            // a reloaded-away row reachable through the grid's list.
            m_row = null;
        }
        /// <summary>
        /// 可见变化行为
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void VisiablChanged(object sender, EventArgs e)
        {
            ((sender as CustomGroupRow).m_row as RowCol).Visible = IsVisibles;
        }
    }
}
