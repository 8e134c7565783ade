/*
 * Colours cells of the frmCompareQDKZJ comparison grid red. Each time the grid styles a data cell,
 * it reads the current limits from the view's text boxes and tests that row's CostItem3 values
 * against them. A changed limit therefore shows on the next restyle without any stored state.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class QdCellFactory : CellFactory
    {
        #region 构造
        /// <summary>
        /// Keeps the view so the limits and the background check box are read live on every call,
        /// not copied once.
        /// </summary>
        public QdCellFactory(frmCompareQDKZJ _view)
        {
            this._view = _view;
        }
        #endregion

        #region 私有变量

        frmCompareQDKZJ _view;
        #endregion



        /// <summary>
        /// Called per cell by the grid: only data cells whose row is bound to a CostItem3 are
        /// styled here, and all others keep the default look.
        /// </summary>
        public override void ApplyCellStyles(C1FlexGrid grid, CellType cellType, CellRange rng, Border bdr)
        {
            CellRange sel = grid.Selection;
            sel.Column = 0;
            sel.Column2 = grid.Columns.Count - 1;
            try
            {
                if (cellType == CellType.Cell)
                {
                    if (grid.Rows.Count != 0)
                    {
                        CostItem3 item = grid.Rows[rng.Row].DataItem as CostItem3;
                        if (item == null) return;
                        Row row = grid.Rows[rng.Row];
                        Column col = grid.Columns[rng.Column];

                        CellStyle style = new CellStyle();

                        // A zero KzjDj colours only the KzjDj column.
                        if (item.KzjDj == 0)
                        {
                            if (col.BoundPropertyName == "KzjDj")
                            {
                                style.Foreground = Brushes.Red;
                                style.Apply(bdr);

                            }
                        }
                        // The limits are parsed again on every call.
                        decimal fxflfloor = _view.txtFloor.Text.StringToDecimal();
                        decimal fxflceil = _view.txtCeil.Text.StringToDecimal();
                        // Fxfl counts as out of range at or beyond either bound: with floor 5 and
                        // ceil 20, the values 5 and 20 turn red but 12 does not.
                        if (item.Fxfl <= fxflfloor || item.Fxfl >= fxflceil)
                        {
                            if (col.BoundPropertyName == "Fxfl")
                            {
                                style.Foreground = Brushes.Red;
                                style.Apply(bdr);

                            }
                        }
                        // Absolute values are compared, so a limit of -100 acts like 100 and a
                        // Zhhj of -150 turns red.
                        decimal cellceil = _view.txtJC.Text.StringToDecimal();
                        if (Math.Abs(item.Zhhj) >= Math.Abs(cellceil))
                        {
                            if (col.BoundPropertyName == "Zhhj")
                            {
                                style.Foreground = Brushes.Red;
                                style.Apply(bdr);

                            }
                        }

                        // With the box ticked, a row failing both the Fxfl and Zhhj tests turns
                        // red in every column, not just those two.
                        if (_view.chkBackground.IsChecked == true)
                        {

                            if ((item.Fxfl <= fxflfloor || item.Fxfl >= fxflceil) && (Math.Abs(item.Zhhj) >= Math.Abs(cellceil)))
                            {
                                style.Foreground = Brushes.Red;
                                style.Apply(bdr);

                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
