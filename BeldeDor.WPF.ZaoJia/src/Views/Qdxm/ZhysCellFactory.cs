/*
 * Cell factory for a C1FlexGrid of CostItem3 rows whose look depends on the intLx mode passed in.
 * In mode 1, ApplyCellStyles shades rows with a nonzero Ysid_Gl and reddens zero totals and prices
 * above KzjDj, leaving selected rows unshaded. CreateRowHeaderContent numbers row headers from 1
 * in mode 1 and from the second row in mode 2. CreateCellContent runs after the base content is
 * built and strikes through the text of rows flagged IsTxy, or clears decorations from other rows'
 * grid-hosted text. The file also holds a converter that formats group header text.
 */
using C1.WPF.FlexGrid;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class ZhysCellFactory : CellFactory
    {
               private string strColumnName;
               /// <summary>
               /// Selects the styling and header mode; only 1 and 2 have behaviour, and
               /// ApplyCellStyles acts only in mode 1.
               /// </summary>
               private int intLx;


        IValueConverter converter = new GroupHeaders.GroupHeaderConverter();

        public ZhysCellFactory(string StrColumnName, int intLx)
        {
            strColumnName = StrColumnName;
            this.intLx = intLx;           
        }

        public override void ApplyCellStyles(C1FlexGrid grid, CellType cellType, CellRange rng, System.Windows.Controls.Border bdr)
        {
            // Widens the selection to every column, so a selection at row 5, column 2 becomes row
            // 5, columns 0 to last, and every cell of that row counts as selected below.
            CellRange row = grid.Selection;
            row.Column = 0;
            row.Column2 = grid.Columns.Count - 1;

            try
            {
                if (cellType == CellType.Cell && grid.Rows.Count != 0)
                {
                    Row cellRow = grid.Rows[rng.Row];
                    Column cellColumn = grid.Columns[rng.Column];

                    CellStyle cs = new CellStyle();
                    var item = bdr.DataContext as CostItem3;
                    // Cells without a CostItem3 context return here, before the base
                    // ApplyCellStyles call at the end can run.
                    if (item == null) return;

                    switch (intLx)
                    {
                        case 1:

                            // Rows with a nonzero Ysid_Gl get a fixed background colour and black
                            // text, unless the row is selected.
                            if (item.Ysid_Gl != 0)

                                if (!row.Contains(rng))
                                {

                                    cs.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#E6F0D4");
                                    cs.Foreground = Brushes.Black;
                                    cs.Apply(bdr);
                                }

                            if (!row.Contains(rng))   //选中状态不管（原图标的红色）
                            {
                                try
                                {
                                    // A zero Zhhj turns the Zhhj cell's text red; a border whose
                                    // child is not a TextBlock returns without base styling.
                                    if (item.Zhhj == 0)
                                    {
                                        if (!row.Contains(rng))   //选中状态不管（原图标的红色）
                                            if (cellColumn.BoundPropertyName == "Zhhj")
                                            {
                                                TextBlock t = bdr.Child as TextBlock;
                                                if (t == null) return;

                                                t.Foreground = Brushes.Red;

                                            }
                                    }

                                }
                                catch (Exception ex)
                                {

                                }
                            }

                            // This check runs for selected rows too: when KzjDj is set and Zhdj
                            // exceeds it, e.g. Zhdj 120 against KzjDj 100, the Qddj and Zhdj cells
                            // turn red.
                            if (item.KzjDj != 0 && item.Zhdj > item.KzjDj && ((cellColumn.BoundPropertyName == "Qddj") || (cellColumn.BoundPropertyName == "Zhdj")))
                            {
                                TextBlock t = bdr.Child as TextBlock;
                                if (t == null) return;
                                t.Foreground = Brushes.Red;
                            }
                            break;


                    }
                }
            }
            catch
            {
            }

            // Reached after the mode handling or a swallowed exception, so the base styling runs
            // after the changes above.
            base.ApplyCellStyles(grid, cellType, rng, bdr);
        }


        public override void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            //左侧行样式

            if (range.Column == 0)
            {
                // Reached only for header column 0; modes other than 1 and 2 leave the header
                // border unchanged.
                switch (intLx)
                {
                    case 1:
                        // Mode 1 numbers headers from 1, so grid row 3 shows "4".
                        TextBlock t = new TextBlock()
                        {
                            HorizontalAlignment = HorizontalAlignment.Center,
                            VerticalAlignment = System.Windows.VerticalAlignment.Center,
                            Text = (range.Row + 1).ToString()
                        };
                        bdr.Padding = new Thickness(0);
                        bdr.Child = t;
               
                        break;

                    case 2:
                        // Mode 2 leaves row 0's header blank and shows the raw index after that,
                        // so row 3 shows "3".
                        if (range.Row > 0)
                        {
                            t = new TextBlock()
                            {
                                HorizontalAlignment = HorizontalAlignment.Center,
                                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                Text = (range.Row).ToString()
                            };
                            bdr.Padding = new Thickness(0);
                            bdr.Child = t;
                        }
                        break;
                }

            }
        }

        public override void CreateCellContent(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            // The base content is built first so the TextBlock or Grid it puts into bdr.Child can
            // be decorated.
            base.CreateCellContent(grid, bdr, rng);

            Column cellColumn = grid.Columns[rng.Column];
            var item = bdr.DataContext as CostItem3;
            // IsTxy rows get a strikethrough on each non-empty TextBlock that is the direct child
            // or a direct child of a Grid; deeper text is not touched.
            if (item != null && (item.IsTxy) && (rng.Column >= 0))
            {
                UIElement d = bdr.Child;
                // Exact type comparison, so subclasses of TextBlock or Grid are not matched.
                if (d.GetType().Equals(typeof(TextBlock)))
                {
                    if (((TextBlock)d).Text != string.Empty)
                    {
                        TextBlock dd = (TextBlock)d;
                        DrwUnderline(dd);
                    }
                }
                else if (d.GetType().Equals(typeof(Grid)))
                {
                   Grid g = (Grid)d;
                   foreach (var child in g.Children)
                   {
                       if (child.GetType().Equals(typeof(TextBlock)))
                       {
                           if (((TextBlock)child).Text != string.Empty)
                           {
                               TextBlock dd = (TextBlock)child;
                             DrwUnderline(dd);
                           }
                       }
                   }
                }
                
               
            }
            else
            {
                // Rows not flagged IsTxy clear decorations only from non-empty TextBlocks inside a
                // Grid child; a TextBlock that is the direct child keeps its decorations.
                UIElement d = bdr.Child;
                if (d.GetType().Equals(typeof(Grid)))
                {
                    Grid g = (Grid)d;
                    foreach (var child in g.Children)
                    {
                        if (child.GetType().Equals(typeof(TextBlock)))
                        {
                            if (((TextBlock)child).Text != string.Empty)
                            {
                                if (((TextBlock)child).TextDecorations.Count != 0)
                                {
                                    ((TextBlock)child).TextDecorations.Clear();
                                }
                            }
                        }
                    }
                }
            }
           
            
           
        }
        #region 画删除线
        /// <summary>
        /// Sets a one-pixel solid red strikethrough, replacing any decorations the TextBlock
        /// already had.
        /// </summary>
        private void DrwUnderline(TextBlock a)
        {
            TextDecoration td = new TextDecoration();
            Pen p = new System.Windows.Media.Pen();
            p.Brush = new LinearGradientBrush(System.Windows.Media.Colors.Red, System.Windows.Media.Colors.Red, new Point(0, 0.5), new Point(1, 0.5));
            p.Brush.Opacity = 1.0d;
            p.Thickness = 1.0d;
            p.DashStyle = System.Windows.Media.DashStyles.Solid;
            td.Pen = p;
            td.PenThicknessUnit =  TextDecorationUnit.Pixel;
            td.Location = TextDecorationLocation.Strikethrough;
            TextDecorationCollection theTextDecorationCollection = new TextDecorationCollection();
            theTextDecorationCollection.Add(td);
            a.TextDecorations = theTextDecorationCollection;   
        }
        #endregion



    }
}

namespace GroupHeaders
{
    internal class GroupHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a GroupRow passed as the converter parameter, with a group and a string target,
            // is formatted; anything else returns the value as is.
            GroupRow groupRow = parameter as GroupRow;
            CollectionViewGroup group = groupRow != null ? groupRow.Group : null;

            if (group != null && groupRow != null && targetType == typeof(string))
            {
                // With a property description at this level, a group of 3 reads "Prop: Name (3
                // items)" and a group of 1 reads "Prop: Name (1 )"; otherwise it reads "Name (3
                // items)".
                PropertyGroupDescription desc = groupRow.Grid.CollectionView.GroupDescriptions[groupRow.Level] as PropertyGroupDescription;
                return desc != null
                    ? string.Format("{0}: {1} ({2} {3})", desc.PropertyName, group.Name, group.ItemCount, group.ItemCount == 1 ? string.Empty : "items")
                    : string.Format("{0} ({1} items)", group.Name, group.ItemCount);
            }
            return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
