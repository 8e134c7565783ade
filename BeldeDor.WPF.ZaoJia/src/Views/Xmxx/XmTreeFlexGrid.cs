/*
 * A C1FlexGrid for ZaoJia_Property items that colors each row by Lb and lets the item's RowFlag
 * drive whether the row is shown. Every created row is wrapped in an XmGroupRow, which binds
 * one-way to RowFlag and copies each change into the row's Visible. The wrappers are kept in a
 * list so their change handlers can be detached, both when the grid reloads its rows and on
 * Dispose. Two cell factories add tooltips built from named columns of the same row, and discard
 * any exception. UnitInfo only holds a ratio, a name and a value.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Views.Xmxx
{
    /// <summary>
    /// 项目信息 费用汇总表格
    /// </summary>
    public class XmTreeFlexGrid : C1FlexGrid
    {
        //定制父行
        List<XmGroupRow> rws ;
        public XmTreeFlexGrid()
            : base()
        {
            rws = new List<XmGroupRow>();
            // Before a new row set is built, the old wrappers release their handlers and row
            // references; the null check covers a grid already disposed.
            LoadingRows += (s, e) =>
            {
                if (rws != null)
                {
                    foreach (var item in rws)
                    {
                        item.Dispose();
                    }
                    rws.Clear();
                }
            };

            this.SetResourceReference(C1.WPF.FlexGrid.C1FlexGrid.StyleProperty, "MyC1FlexGridStyle");
        }


        protected override C1.WPF.FlexGrid.Row CreateBoundRow(object dataItem)
        {
            BoundRow r = new BoundRow(dataItem);
            XmGroupRow xmr = new XmGroupRow(r);
            
            // A wrapper is added for every row the grid creates; the list is emptied when the grid
            // reloads its rows, and by Dispose.
            rws.Add(xmr);


            // Lb 1 and 2 each have their own color, and every other Lb takes the third.
            ZaoJia_Property gc = dataItem as ZaoJia_Property;
            if (gc != null)
            {
                if (gc.Lb == 1)
                {
                    r.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorXm);

                }
                else if (gc.Lb == 2)
                {
                    r.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorDx);
                }
                else
                {
                    r.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorDw);
                }
            }

            return r;
        }

        //注销表格
        public new void Dispose()
        {
            // Leaves rws null, which the LoadingRows handler checks for.
            if (rws != null)
            {
                foreach (var item in rws)
                {
                    item.Dispose();
                }

                rws = null;
            }
        }
    }

    /// <summary>
    /// Ties one grid row's visibility to its data item: a change of IsVisibles is written into
    /// m_row.Visible.
    /// </summary>
    public class XmGroupRow : DependencyObject, IDisposable
    {
        public C1.WPF.FlexGrid.Row m_row;
        public static DependencyProperty IsVisibleProperty;

        System.ComponentModel.DependencyPropertyDescriptor dpdIsVisible;

        /// <summary>
        /// The setter skips SetValue when the value is unchanged, so no change event fires for it.
        /// </summary>
        public bool IsVisibles
        {
            get
            {
                return (bool)GetValue(IsVisibleProperty);
            }
            set
            {
                if ((value) != IsVisibles)
                {
                    SetValue(IsVisibleProperty, value);
                }
            }
        }

        static XmGroupRow()
        {
            // Defaults to true, so a row stays visible until the binding supplies false.
            IsVisibleProperty = DependencyProperty.Register("IsVisibles", typeof(bool), typeof(XmGroupRow), new PropertyMetadata(true));
        }

        public XmGroupRow(C1.WPF.FlexGrid.Row r)
        {
            dpdIsVisible = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(IsVisibleProperty, typeof(XmGroupRow));
            //初始化公共属性

            m_row = r;

            // The handler is attached before the binding, so a first bound value of false already
            // hides the row.
            dpdIsVisible.AddValueChanged(this, VisibleChange);


            Binding b = new Binding()
            {
                Source = m_row.DataItem,
                Path = new PropertyPath("RowFlag"),
                Mode = BindingMode.OneWay
            };

            // One-way: RowFlag on the data item updates the wrapper, and the wrapper never writes
            // back.
            BindingOperations.SetBinding(this, IsVisibleProperty, b);

        }

        public void Dispose()
        {
            if (dpdIsVisible != null)
            {
                // The descriptor keeps the handler registered until it is removed here.
                dpdIsVisible.RemoveValueChanged(this, VisibleChange);
                dpdIsVisible = null;
            }

            m_row = null;
        }

        protected void VisibleChange(object sender, EventArgs e)
        {
            XmGroupRow xmrow = sender as XmGroupRow;
            // sender is this wrapper, and after Dispose the handler is gone, so m_row is not read
            // once nulled.
            xmrow.m_row.Visible = IsVisibles;
        }
    }

    /// <summary>
    /// 单位信息
    /// </summary>
    public class UnitInfo
    {
        /// <summary>
        /// 倍率
        /// </summary>
        public decimal Ratio { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 数值
        /// </summary>
        public decimal Value { get; set; }

    }

    /// <summary>
    /// 提示信息的显示
    /// </summary>
    public class XmTreePathToolTipCellFactory : CellFactory
    {
        public XmTreePathToolTipCellFactory()
            : base()
        {

        }
        public override void CreateCellContent(C1FlexGrid grid, System.Windows.Controls.Border bdr, CellRange rng)
        {
            try
            {
                base.CreateCellContent(grid, bdr, rng);
                // Shows the row's F_price_qdf value with two decimals and group separators, e.g.
                // 1234.5 becomes 1,234.50 under a culture that groups with commas.
                string s = "TreePath:\n" + string.Format("{0:N2}", grid[rng.Row, grid.Columns["F_price_qdf"].Index]);
                System.Windows.Controls.ToolTipService.SetToolTip(bdr, s);
            }
            catch
            {

            }
        }

    }

    public class XmTreeToolTipCellFactory : CellFactory
    {
        public XmTreeToolTipCellFactory()
            : base()
        {

        }

        public override void CreateCellContent(C1FlexGrid grid, System.Windows.Controls.Border bdr, CellRange rng)
        {
            try
            {
                base.CreateCellContent(grid, bdr, rng);
                // Joins the row's F_cpgcmc and F_cpgcsm values on separate lines; a null cell adds
                // nothing to the text.
                string s = "TreeName:\n" + grid[rng.Row, grid.Columns["F_cpgcmc"].Index] + "\n" + grid[rng.Row, grid.Columns["F_cpgcsm"].Index];
                System.Windows.Controls.ToolTipService.SetToolTip(bdr, s);
            }
            catch
            {

            }
        }
    }
}
