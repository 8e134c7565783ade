/*
 * Colors the cells of a C1FlexGrid from the GridItem bound to each row, and writes 1-based row
 * numbers into the row headers. The grid calls ApplyCellStyles for each cell it styles. A cell in
 * a selected row only gets black text. Otherwise a non-empty ZmColor on the item's Data sets the
 * background directly; an empty one lets the text in the column named at construction choose a
 * coloring rule, and a nonzero Ysid_Gl then overrides it. Exceptions are swallowed, so a failing
 * row keeps the grid's default look. GroupRowConverter formats group-row header text.
 */
using C1.WPF.FlexGrid;
using Converters;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Views.Cells
{
    /// <summary>
    /// Holds two settings from its constructor: the name of the column whose cell text picks the
    /// coloring rule, and a mode value that turns those rules on.
    /// </summary>
    public class AzfylCellFactory : CellFactory
    {
        /// <summary>
        /// Column name used as an indexer on each Row; its cell text is matched against the
        /// category labels in the switch below.
        /// </summary>
        private string _Columname;
        /// <summary>
        /// Mode switch for ApplyCellStyles: 1 and 2 run identical rules, and any other value gives
        /// unselected cells no styling here.
        /// </summary>
        private int _Lx;
        private IValueConverter converter;

        public AzfylCellFactory(string StrColumnName, int intLx)
            : base()
        {
            converter = new GroupRowConverter();
            this._Columname = StrColumnName;
            this._Lx = intLx;

        }

        /// <summary>
        /// For data cells, builds a fresh CellStyle, sets its colors according to the rules below,
        /// and applies it to the cell's Border. Other cell types, an empty grid or a row without a
        /// GridItem return without styling.
        /// </summary>
        public override void ApplyCellStyles(C1FlexGrid grid, CellType cellType, CellRange rng, Border bdr)
        {
            // The local range is widened to every column, so Contains tests only whether the
            // cell's row lies in the selected rows. For example, with rows 2–4 selected, cell (3,
            // 7) counts as selected even if column 7 was not.
            CellRange sel = grid.Selection;
            sel.Column = 0;
            sel.Column2 = grid.Columns.Count - 1;

            try
            {
                if (cellType == CellType.Cell)
                {
                    // Guards the row lookup below when the grid has no rows.
                    if (grid.Rows.Count == 0) { return; }
                    Row r = grid.Rows[rng.Row];
                    Column c = grid.Columns[rng.Column];
                    CellStyle style = new CellStyle();
                    // Selected rows get black text and no background, and return before any
                    // category or ZmColor coloring is applied.
                    if (sel.Contains(rng))
                    {
                        style.Foreground = Brushes.Black;
                        style.Apply(bdr);
                        return;
                    }
                    // The row must be bound to a GridItem, because the rules below read its Data;
                    // any other bound object leaves the cell unstyled.
                    GridItem item = grid.Rows[rng.Row].DataItem as GridItem;
                    if (item == null) { return; }

                    // Unselected cells reach this switch.
                    switch (this._Lx)
                    {
                        case 1:
                            // An explicit ZmColor on the data takes priority; the label-based
                            // rules run only when it is null or empty.
                            if (string.IsNullOrEmpty(item.Data.ZmColor))
                            {
                                // The cell text in the configured column picks a rule. Most rules
                                // color only a range of column indexes, so a row is tinted as a
                                // band across part of its width. If that cell's value is null,
                                // ToString throws, and the outer catch leaves the cell unstyled.
                                // Unmatched text applies nothing here.
                                switch (r[this._Columname].ToString())
                                {
                                    case "专业":
                                        if (!sel.Contains(rng))
                                        {
                                            // Within this category, only the column bound to Mxzj
                                            // gets a background; every other column keeps its
                                            // background and gets teal text.
                                            if (c.BoundPropertyName == "Mxzj")
                                            {
                                                style.Background = new SolidColorBrush(Color.FromRgb(100, 230, 200));
                                                style.Foreground = Brushes.Black;
                                                style.Apply(bdr);
                                            }
                                            else
                                            {
                                                style.Foreground = new SolidColorBrush(Color.FromRgb(20, 120, 120));
                                                style.Apply(bdr);
                                            }
                                        }
                                        break;
                                    case "总价措施项目":
                                        if (!sel.Contains(rng))
                                        {
                                            // Bounds are inclusive column indexes: a row with this
                                            // label colors columns 3 through 10, so column 2 or 11
                                            // keeps the default look.
                                            if (c.Index >= 3 && c.Index <= 10)
                                            {
                                                style.Background = new SolidColorBrush(Color.FromRgb(255, 220, 220));
                                                style.Foreground = Brushes.Black;
                                                style.Apply(bdr);
                                            }
                                        }
                                        break;
                                    case "其他总价措施项目":
                                        if (!sel.Contains(rng))
                                        {
                                            if (c.Index >= 4 && c.Index <= 9)
                                            {
                                                style.Background = new SolidColorBrush(Color.FromRgb(220, 255, 220));
                                                style.Foreground = Brushes.Black;
                                                style.Apply(bdr);
                                            }
                                        }
                                        break;
                                    case "分部分项Ⅲ":
                                        if (!sel.Contains(rng))
                                        {
                                            if (c.Index >= 5 && c.Index <= 8)
                                            {
                                                style.Background = new SolidColorBrush(Color.FromRgb(235, 220, 255));
                                                style.Foreground = Brushes.Black;
                                                style.Apply(bdr);
                                            }
                                        }
                                        break;
                                    case "工程建造师Ⅱ":
                                        if (!sel.Contains(rng))
                                        {
                                            if (c.Index >= 6 && c.Index <= 7)
                                            {
                                                style.Background = new SolidColorBrush(Color.FromRgb(220, 230, 230));
                                                style.Foreground = Brushes.Black;
                                                style.Apply(bdr);
                                            }
                                        }
                                        break;
                                    // This label paints every column white with black text, with
                                    // no index limit.
                                    case "单位工程Ⅰ":
                                        if (!sel.Contains(rng))
                                        {
                                            style.Background = Brushes.White;
                                            style.Foreground = Brushes.Black;
                                            style.Apply(bdr);
                                        }
                                        break;
                                    // The widest band: columns 2 through 11 inclusive get an
                                    // orange background.
                                    case "单项工程Ⅰ":
                                        if (!sel.Contains(rng))
                                        {
                                            if (c.Index >= 2 && c.Index <= 11)
                                            {
                                                style.Background = new SolidColorBrush(Color.FromRgb(250, 180, 80));
                                                style.Foreground = Brushes.Black;
                                                style.Apply(bdr);
                                            }
                                        }
                                        break;
                                }
                                // Runs after the label rules and reuses the same style object.
                                // When Ysid_Gl is nonzero it overwrites both background and
                                // foreground and applies again, so it wins over any category
                                // color. For example, teal text on a category row becomes black on
                                // green.
                                try
                                {
                                    if (item.Data.Ysid_Gl != 0)
                                    {
                                        if (!sel.Contains(rng))
                                        {
                                            style.Background = new SolidColorBrush(Color.FromRgb(192, 220, 192));
                                            style.Foreground = Brushes.Black;
                                            style.Apply(bdr);
                                        }

                                    }
                                }
                                catch (Exception)
                                {
                                }

                            }
                            else
                            {

                                if (!sel.Contains(rng))
                                {
                                    try
                                    {
                                        // ConvertFromString accepts forms such as "#FF8000" or a
                                        // named color like "Red". An unparsable string throws, and
                                        // the empty catch leaves the cell with default colors. The
                                        // Ysid_Gl override does not run on this branch.
                                        Color? color = System.Windows.Media.ColorConverter.ConvertFromString(item.Data.ZmColor) as Color?;
                                        if (color != null)
                                            style.Background = new SolidColorBrush(color.Value);
                                        style.Foreground = Brushes.Black;
                                        style.Apply(bdr);
                                    }
                                    catch (Exception)
                                    {

                                    }

                                }
                            }
                            break;
                        // Same rules as mode 1, checked in the same order.
                        case 2:
                            if (string.IsNullOrEmpty(item.Data.ZmColor))
                            {
                                switch (r[this._Columname].ToString())
                                {
                                    case "专业":
                                        if (!sel.Contains(rng))
                                        {
                                            if (c.BoundPropertyName == "Mxzj")
                                            {
                                                style.Background = new SolidColorBrush(Color.FromRgb(100, 230, 200));
                                                style.Foreground = Brushes.Black;
                                                style.Apply(bdr);
                                            }
                                            else
                                            {
                                                style.Foreground = new SolidColorBrush(Color.FromRgb(20, 120, 120));
                                                style.Apply(bdr);
                                            }
                                        }
                                        break;
                                    case "总价措施项目":
                                        if (!sel.Contains(rng))
                                        {
                                            if (c.Index >= 3 && c.Index <= 10)
                                            {
                                                style.Background = new SolidColorBrush(Color.FromRgb(255, 220, 220));
                                                style.Foreground = Brushes.Black;
                                                style.Apply(bdr);
                                            }
                                        }
                                        break;
                                    case "其他总价措施项目":
                                        if (!sel.Contains(rng))
                                        {
                                            if (c.Index >= 4 && c.Index <= 9)
                                            {
                                                style.Background = new SolidColorBrush(Color.FromRgb(220, 255, 220));
                                                style.Foreground = Brushes.Black;
                                                style.Apply(bdr);
                                            }
                                        }
                                        break;
                                    case "分部分项Ⅲ":
                                        if (!sel.Contains(rng))
                                        {
                                            if (c.Index >= 5 && c.Index <= 8)
                                            {
                                                style.Background = new SolidColorBrush(Color.FromRgb(235, 220, 255));
                                                style.Foreground = Brushes.Black;
                                                style.Apply(bdr);
                                            }
                                        }
                                        break;
                                    case "工程建造师Ⅱ":
                                        if (!sel.Contains(rng))
                                        {
                                            if (c.Index >= 6 && c.Index <= 7)
                                            {
                                                style.Background = new SolidColorBrush(Color.FromRgb(220, 230, 230));
                                                style.Foreground = Brushes.Black;
                                                style.Apply(bdr);
                                            }
                                        }
                                        break;
                                    case "单位工程Ⅰ":
                                        if (!sel.Contains(rng))
                                        {
                                            style.Background = Brushes.White;
                                            style.Foreground = Brushes.Black;
                                            style.Apply(bdr);
                                        }
                                        break;
                                    case "单项工程Ⅰ":
                                        if (!sel.Contains(rng))
                                        {
                                            if (c.Index >= 2 && c.Index <= 11)
                                            {
                                                style.Background = new SolidColorBrush(Color.FromRgb(250, 180, 80));
                                                style.Foreground = Brushes.Black;
                                                style.Apply(bdr);
                                            }
                                        }
                                        break;
                                }
                                try
                                {
                                    if (item.Data.Ysid_Gl != 0)
                                    {
                                        if (!sel.Contains(rng))
                                        {
                                            style.Background = new SolidColorBrush(Color.FromRgb(192, 220, 192));
                                            style.Foreground = Brushes.Black;
                                            style.Apply(bdr);
                                        }

                                    }
                                }
                                catch (Exception)
                                {
                                }

                            }
                            else
                            {

                                if (!sel.Contains(rng))
                                {
                                    try
                                    {
                                        Color? color = System.Windows.Media.ColorConverter.ConvertFromString(item.Data.ZmColor) as Color?;
                                        if (color != null)
                                            style.Background = new SolidColorBrush(color.Value);
                                        style.Foreground = Brushes.Black;
                                        style.Apply(bdr);
                                    }
                                    catch (Exception)
                                    {

                                    }

                                }
                            }
                            break;
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only row-header column 0 gets content: a centered TextBlock with the row index plus one,
        /// so grid row 0 shows "1". Other header columns are left untouched by this override.
        /// </summary>
        public override void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            if (range.Column == 0)
            {
                var tb = new TextBlock
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Text = string.Format("{0}", range.Row + 1)
                };
                // Zero padding keeps the centered number from being pushed off-center by the
                // border's default padding.
                bdr.Padding = new Thickness(0);
                bdr.Child = tb;
            }
        }
    }
}

namespace Converters
{
    /// <summary>
    /// Formats a group row's header text when the binding passes the GroupRow as the converter
    /// parameter; in every other case the value passes through unchanged.
    /// </summary>
    class GroupRowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var row = parameter as GroupRow;
            var group = row != null ? row.Group : null;

            // Needs all three: a GroupRow parameter, a group on it, and a string target. Otherwise
            // the incoming value is returned as-is.
            if (group != null && row != null && targetType == typeof(string))
            {
                // Reads the grid's group description at this row's nesting level, so a level-1
                // group row reads the second description.
                var pgd = row.Grid.CollectionView.GroupDescriptions[row.Level] as PropertyGroupDescription;
                // With a property description, grouping by Zy on value "A" with 1 item gives "Zy:
                // A (1 item)", and 3 items give "Zy: A (3 items)". The fallback form always says
                // "items", even for a count of 1.
                return pgd != null
                    ? string.Format("{0}: {1} ({2} item{3})", pgd.PropertyName, group.Name, group.ItemCount, group.ItemCount == 1 ? string.Empty : "s")
                    : string.Format("{0} ({1} items)", group.Name, group.ItemCount);
            }
            return value;
        }
        /// <summary>
        /// Two-way bindings get the edited value back unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
