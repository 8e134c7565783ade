/*
 * Cell factory that turns the Sl column red when a row's Sl value is zero, for three grids whose
 * rows hold different record types. The type number passed to the constructor chooses which record
 * type the row items are read as: 1 for GcZgjclRecord, 2 for EmployerMaterialItem, 3 for
 * ContractorMaterialItem. The grid's normal styling is applied first and the red foreground is
 * laid over it, so only the text colour of those cells changes.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views.Qtxm
{
    /// <summary>
    /// 增加到价表审核有颜色区分
    /// </summary>
    public class ZgjCellFactory : CellFactory
    {
        /// <summary>
        /// Defaults to 1. A value outside 1 to 3 leaves every cell with the base style only.
        /// </summary>
        int m_intLx=1;
        public ZgjCellFactory(int _intLx=1)
        {
            m_intLx = _intLx;
        }
        public override void ApplyCellStyles(C1FlexGrid grid, CellType cellType, CellRange rng, Border bdr)
        {
            // Base styles go first so the red foreground set below overrides them rather than
            // being overwritten.
            base.ApplyCellStyles(grid, cellType, rng, bdr);
            CellRange rng1 = grid.Selection;
            rng1.Column = 0;
            rng1.Column2 = grid.Columns.Count-1;
            // Any exception thrown while styling is caught and ignored, leaving the cell with the
            // base style already applied.
            try
            { 
                // Only data cells are restyled; headers and other cell types keep the base look.
                if (cellType == CellType.Cell)
                {
                    if (grid.Rows.Count != 0)
                    {
                        Row r = grid.Rows[rng.Row];
                        Column c = grid.Columns[rng.Column];

                        CellStyle cs = new CellStyle();

                        if (m_intLx == 1)
                        {
                            #region 增加到价表
                            GcZgjclRecord _zgj = grid.Rows[rng.Row].DataItem as GcZgjclRecord;
                            // A row whose item is not the expected record type keeps its base
                            // style, because the method returns before any colour is set.
                            if (_zgj == null) return;
                            if (c.BoundPropertyName == "Sl")
                            {
                                // For example, a row with Sl 0 shows that cell in red, while any
                                // other value keeps the normal colour.
                                if (_zgj.Sl == 0)
                                {
                                    cs.Foreground = Brushes.Red;
                                    cs.Apply(bdr);
                                }
                            }
                            #endregion
                        }
                        else if (m_intLx == 2)
                        {
                            #region 暂估价审定
                            EmployerMaterialItem _zgj = grid.Rows[rng.Row].DataItem as EmployerMaterialItem;
                            if (_zgj == null) return;
                            if (c.BoundPropertyName == "Sl")
                            {
                                if (_zgj.Sl == 0)
                                {
                                    cs.Foreground = Brushes.Red;
                                    cs.Apply(bdr);
                                }
                            }
                            #endregion
                        }
                        else if (m_intLx == 3)
                        {
                            #region 测定价
                            ContractorMaterialItem _zgj = grid.Rows[rng.Row].DataItem as ContractorMaterialItem;
                            if (_zgj == null) return;
                            if (c.BoundPropertyName == "Sl")
                            {
                                if (_zgj.Sl == 0)
                                {
                                    cs.Foreground = Brushes.Red;
                                    cs.Apply(bdr);
                                }
                            }
                            #endregion
                        }
                    }
                }
            }catch{}
        }
    }
}
