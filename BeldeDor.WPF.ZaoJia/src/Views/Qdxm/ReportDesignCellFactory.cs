/*
 * Builds the cells of a C1FlexGrid that edits report settings. Each row holds a ReportSetInfo, and
 * each bound column points at one indexed entry of it. Row headers show the row's ProName and
 * column headers show spreadsheet-style letters. Data cells get a control chosen by ProName: a
 * check box, a fixed-choice combo, a column-picker combo, or a bound text block with font
 * bindings. Picking a source column copies that column's settings into the entries at the same
 * index in sibling rows reached through ListReportSetInfo_Gl, and picking an accuracy rewrites the
 * matching A_ColName entry.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Converters;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    /// <summary>
    /// Cell factory for the report design grid. The grid given to the constructor is kept for the
    /// duplicate-header check in Cb_SelectionChanged.
    /// </summary>
    public class ReportDesignCellFactory : CellFactory
    {
        /// <summary>
        /// Read only in Cb_SelectionChanged, to see which column indexes the grid still shows.
        /// </summary>
        private C1FlexGrid c1flexgrid;

        /// <summary>
        /// One shared zero padding, applied to every data cell this factory replaces.
        /// </summary>
        private static Thickness ThicknessForCell = new Thickness(0);

        public ReportDesignCellFactory(C1FlexGrid _c1flexgrid)
        {
            this.c1flexgrid = null;
            this.c1flexgrid = _c1flexgrid;
        }

        public override void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {

            // Only the first row-header column gets text; no content is created here for other
            // row-header columns.
            if (range.Column == 0)
            {
                // Row headers expect the row's DataItem to be a ReportSetInfo and show its
                // ProName.
                ReportSetInfo objItem = grid.Rows[range.Row].DataItem as ReportSetInfo;

                TextBlock txtpi = new TextBlock()
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Text = string.Format("{0}", objItem.ProName)
                };

                bdr.Padding = new Thickness(0);
                bdr.Child = txtpi;
            }
        }

        public override void CreateColumnHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            TextBlock tb = new TextBlock();
            tb.HorizontalAlignment = HorizontalAlignment.Center;
            tb.VerticalAlignment = VerticalAlignment.Center;
            // Column headers are letters, not the bound property names: column 0 is "A" and column
            // 27 is "AB".
            tb.Text = GetAlphaNumericString(range.Column);
            bdr.Child = tb;
        }

        private string GetAlphaNumericString(int innum)
        {
            return _GetAlphaNumericString(innum, string.Empty);
        }

        /// <summary>
        /// Produces spreadsheet letters by building the string from the last letter forward. 0
        /// gives "A" and 25 gives "Z". For 26, the last letter is 'A' and innum becomes 26/26-1=0,
        /// which adds another 'A', giving "AA". For 701 the result is "ZZ", and 702 gives "AAA".
        /// </summary>
        private string _GetAlphaNumericString(int innum, string strsrc)
        {
            int i = innum % 26;
            strsrc = ((char)('A' + i)) + strsrc;
            // The -1 is what makes this base 26 with no zero digit: "A" to "Z" are 0 to 25 on
            // their own and act as 1 to 26 in every place to the left.
            innum = innum / 26 - 1;
            if (innum >= 0)
            {
                return _GetAlphaNumericString(innum, strsrc);
            }
            return strsrc;
        }



        //单元格数据赋值绑定
        public override void CreateCellContent(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            // The base content is built first. It is replaced only for ReportSetInfo rows whose
            // column has a bound property name, so every other cell keeps the default look.
            base.CreateCellContent(grid, bdr, rng);
            Row r = grid.Rows[rng.Row];
            Column c = grid.Columns[rng.Column];
            string strcolname = c.BoundPropertyName;
            if (r.DataItem is ReportSetInfo && !string.IsNullOrEmpty(strcolname))
            {
                bdr.Child = CreateHF(r.DataItem as ReportSetInfo, strcolname);
                bdr.Padding = ThicknessForCell;
            }
        }


        //单元格编辑绑定
        public override void CreateCellContentEditor(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            // The base editor is kept as it is. Only its font, alignment and weight are adjusted,
            // and only when the editor is a TextBlock or C1FlexComboBox (see BindForCellContent).
            base.CreateCellContentEditor(grid, bdr, rng);
            Row r = grid.Rows[rng.Row];
            Column c = grid.Columns[rng.Column];
            string strcolname = c.BoundPropertyName;
            if (r.DataItem is ReportSetInfo && !string.IsNullOrEmpty(strcolname))
            {
                BindForCellContent(r.DataItem as ReportSetInfo, bdr.Child);
            }
        }



        /// <summary>
        /// 创建单元格主体内容
        /// </summary>
        private UIElement CreateHF(ReportSetInfo obj, string strbindingname)
        {
            // strbindingname is the column's BoundPropertyName, used as a binding path relative to
            // obj. The handlers below parse it as a property name, then "[index]".
            switch (obj.ProName)
            {
                case "IsVisible":
                case "IsGetDataAtOnce":
                case "IsGroup":
                case "Right":
                    {
                        // Flag-like rows get a centered check box bound two-way to IsChecked.
                        CheckBox ch = new CheckBox();
                        ch.HorizontalAlignment = HorizontalAlignment.Center;
                        Binding bh = new Binding(strbindingname);
                        bh.Source = obj;
                        bh.Mode = BindingMode.TwoWay;
                        ch.SetBinding(CheckBox.IsCheckedProperty, bh);
                        return ch;
                    }
                case "Center":
                    {
                        // MyComboBox keeps the binding name (read back as strColBidingName), so
                        // its selection handler can find the same column index in sibling rows.
                        MyComboBox cb = new MyComboBox(strbindingname);
                        cb.HorizontalContentAlignment = HorizontalAlignment.Center;
                        cb.VerticalContentAlignment = VerticalAlignment.Center;
                        cb.ItemsSource = new string[] { "左", "中", "右" }.ToList();

                        Binding bh = new Binding(strbindingname);
                        bh.Source = obj;
                        bh.Mode = BindingMode.TwoWay;
                        // ShowColConverter converts between the stored value and the text of the
                        // three fixed choices.
                        bh.Converter = new ShowColConverter();
                        cb.SetBinding(ComboBox.TextProperty, bh);
                        return cb;
                    }
                case "A_Accuracy":
                    {
                        MyComboBox cb = new MyComboBox(strbindingname);
                        cb.HorizontalContentAlignment = HorizontalAlignment.Center;
                        cb.VerticalContentAlignment = VerticalAlignment.Center;
                        cb.ItemsSource = new List<string>(){ "默认数量小数位数,默认单价小数位数,默认金额小数位数",
                                                            "默认小数位数,默认小数位数,默认小数位数",
                                                            "2位,3位,2位",
                                                            "1位,用户定义,1位",
                                                             "2位,2位,2位",
                                                             "3位,3位,3位",
                                                             "4位,4位,4位",
                                                             "5位,5位,5位"};
                        // The row is stored in Tag so Bt_SelectionChanged can reach its sibling
                        // rows.
                        cb.Tag = obj;
                        Binding bh = new Binding(strbindingname);
                        bh.Source = obj;
                        bh.Mode = BindingMode.TwoWay;
                        bh.Converter = new ReportAccuracyConverter();
                        cb.SetBinding(ComboBox.TextProperty, bh);
                        // The handler is attached after SetBinding, so a selection made while the
                        // binding first applies its value happens before the handler is listening.
                        cb.SelectionChanged += Bt_SelectionChanged;
                        // A combo whose bound value converts to empty text starts hidden.
                        // Bt_SelectionChanged shows it again once a non-empty item is selected.
                        if (string.IsNullOrEmpty(cb.Text))
                        {
                            cb.Visibility = Visibility.Collapsed;
                        }
                        return cb;
                    }

                case "MaxRowSpanCols":
                    {
                        MyComboBox cb = new MyComboBox(strbindingname);
                        cb.HorizontalContentAlignment = HorizontalAlignment.Center;
                        cb.VerticalContentAlignment = VerticalAlignment.Center;
                        // The choices are the row's own ReportSysColInfo list, shown by ColName.
                        // Cb_SelectionChanged matches the selected item against this same list.
                        cb.ItemsSource = obj.ListColNames;
                        cb.DisplayMemberPath = "ColName";
                        cb.Tag = obj;

                        Binding bh = new Binding(strbindingname);
                        bh.Source = obj;
                        bh.Mode = BindingMode.TwoWay;
                        // The converter receives the list so it can convert between the stored
                        // value and a column name in it.
                        bh.Converter = new ShowColNameConverter(obj.ListColNames);
                        cb.SetBinding(ComboBox.TextProperty, bh);
                        cb.SelectionChanged += Cb_SelectionChanged;

                        return cb;
                    }
                case "B_InitOpenReport":
                case "Left":
                case "B_InputRowMode":
                case "A_ColName":
                case "BeforePrintScript":
                default:
                    {
                        // The cases listed above fall through to here as well. Font and alignment
                        // bindings are applied before the text binding, and the text is bound
                        // two-way to the cell's entry.
                        TextBlock tb = new TextBlock();
                        BindForCellContent(obj, tb);
                        Binding bt = new Binding(strbindingname);
                        bt.Source = obj;
                        bt.Mode = BindingMode.TwoWay;
                        tb.SetBinding(TextBlock.TextProperty, bt);
                        return tb;
                    }
            }
        }

        /// <summary>
        /// Handles the accuracy combo. An empty or missing selection hides the combo. Otherwise the
        /// shown text is converted back to an accuracy value, and the A_ColName entry at the same
        /// column index is rewritten. ReportData.GetSourceNameFormat combines that entry's current
        /// value with the new accuracy.
        /// </summary>
        private void Bt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MyComboBox ctb = sender as MyComboBox;
            if (ctb.SelectedItem == null || string.IsNullOrEmpty(ctb.SelectedItem.ToString()))
            {
                ctb.Visibility = Visibility.Collapsed;
            }
            else
            {
                ctb.Visibility = Visibility.Visible;
                List<ReportSysColInfo> listcols = ctb.ItemsSource as List<ReportSysColInfo>;
                ReportSetInfo objReportSetInfo = ctb.Tag as ReportSetInfo;
                ReportAccuracyConverter accuracyconv = new ReportAccuracyConverter();
                // ConvertBack is called with null target type, parameter and culture, so the
                // result depends only on the selected text.
                string strcolinfo = accuracyconv.ConvertBack(ctb.SelectedItem, null, null, null).ToString();
                ReportSetInfo objSetMasterInfo = objReportSetInfo.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == "A_ColName");
                if (objSetMasterInfo != null)
                {
                    // The combo's own binding name supplies the index, so the update lands in the
                    // same column of the A_ColName row.
                    ReportColInfo objReportColInfo = _GetReportColInfoFromReportSet(objSetMasterInfo, ctb.strColBidingName);
                    if (objReportColInfo != null)
                    {
                        objReportColInfo.ColInfo = ReportData.GetSourceNameFormat(objReportColInfo.ColInfo.ToString(), strcolinfo);
                    }
                }
            }
        }


        /// <summary>
        /// Handles the source-column picker. It copies the chosen ReportSysColInfo's fields into
        /// the entry at this column index in each sibling row found by ProName: A_ColName,
        /// A_HeadDesc, A_Accuracy, B_MaxRowSpanCols, B_TotalColSource, B_Conditions,
        /// B_BeforePrintScript and B_Bz. A missing sibling row or entry is skipped without error.
        /// </summary>
        private void Cb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MyComboBox cb = sender as MyComboBox;
            if (cb.SelectedItem != null)
            {
                ReportSetInfo obj = cb.Tag as ReportSetInfo;
                List<ReportSysColInfo> listcols = obj.ListColNames;
                // The match is by reference, so only an item taken from this row's own
                // ListColNames is accepted.
                ReportSysColInfo firstfind = listcols.FirstOrDefault(h => h == cb.SelectedItem);
                if (firstfind != null)
                {
                    ReportSetInfo firstsetinfo = obj.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == "A_ColName");
                    if (firstsetinfo != null)
                    {
                        ReportColInfo colinfotemp = _GetReportColInfoFromReportSet(firstsetinfo, cb.strColBidingName);
                        if (colinfotemp != null)
                        {
                            colinfotemp.ColInfo = firstfind.SourceName;
                        }
                    }
                    firstsetinfo = obj.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == "A_HeadDesc");
                    if (firstsetinfo != null)
                    {
                        ReportColInfo colinfotemp = _GetReportColInfoFromReportSet(firstsetinfo, cb.strColBidingName);
                        if (colinfotemp != null)
                        {
                            // The timestamp suffix is what makes a repeated or empty header name
                            // distinct.
                            string strdate = string.Format("[ {0} ]", DateTime.Now);
                            // Another header entry counts as a duplicate only if its text equals
                            // the chosen ColName and the grid still has a column bound to that
                            // entry's index. The prefix before '[' is taken from this combo's
                            // binding name and combined with the other entry's index. For a
                            // binding name "X[3]", an entry at index 1 counts only if some grid
                            // column's bound name starts with "X[1]".
                            if (firstsetinfo.ListCols.Any(h => h != colinfotemp && h.ColInfo.ToString().Equals(firstfind.ColName) && this.c1flexgrid.Columns.Any(h1 => h1.BoundPropertyName != null && h1.BoundPropertyName.StartsWith(string.Concat(cb.strColBidingName.Split('[')[0], "[", firstsetinfo.ListCols.IndexOf(h), "]")))))
                            {
                                colinfotemp.ColInfo = firstfind.ColName + "_" + strdate;
                            }
                            else
                            {
                                colinfotemp.ColInfo = firstfind.ColName;
                            }
                            // A chosen column with an empty ColName still gets a non-empty header,
                            // made from a fixed prefix and the timestamp.
                            if (string.IsNullOrEmpty(colinfotemp.ColInfo.ToString()))
                            {
                                colinfotemp.ColInfo = "空列名_" + strdate;
                            }
                        }
                    }
                    firstsetinfo = obj.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == "A_Accuracy");
                    if (firstsetinfo != null)
                    {
                        ReportColInfo colinfotemp = _GetReportColInfoFromReportSet(firstsetinfo, cb.strColBidingName);
                        if (colinfotemp != null)
                        {
                            colinfotemp.ColInfo = firstfind.Accuracy;
                        }
                    }

                    firstsetinfo = obj.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == "B_MaxRowSpanCols");
                    if (firstsetinfo != null)
                    {
                        ReportColInfo colinfotemp = _GetReportColInfoFromReportSet(firstsetinfo, cb.strColBidingName);
                        if (colinfotemp != null)
                        {
                            colinfotemp.ColInfo = firstfind.RowMergeCols;
                        }
                    }

                    firstsetinfo = obj.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == "B_TotalColSource");
                    if (firstsetinfo != null)
                    {
                        ReportColInfo colinfotemp = _GetReportColInfoFromReportSet(firstsetinfo, cb.strColBidingName);
                        if (colinfotemp != null)
                        {
                            colinfotemp.ColInfo = firstfind.TotalColSource;
                        }
                    }
                    firstsetinfo = obj.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == "B_Conditions");
                    if (firstsetinfo != null)
                    {
                        ReportColInfo colinfotemp = _GetReportColInfoFromReportSet(firstsetinfo, cb.strColBidingName);
                        if (colinfotemp != null)
                        {
                            colinfotemp.ColInfo = firstfind.Conditions;
                        }
                    }
                    firstsetinfo = obj.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == "B_BeforePrintScript");
                    if (firstsetinfo != null)
                    {
                        ReportColInfo colinfotemp = _GetReportColInfoFromReportSet(firstsetinfo, cb.strColBidingName);
                        if (colinfotemp != null)
                        {
                            colinfotemp.ColInfo = firstfind.BeforePrintScript;
                        }
                    }
                    firstsetinfo = obj.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == "B_Bz");
                    if (firstsetinfo != null)
                    {
                        ReportColInfo colinfotemp = _GetReportColInfoFromReportSet(firstsetinfo, cb.strColBidingName);
                        if (colinfotemp != null)
                        {
                            colinfotemp.ColInfo = firstfind.Bz;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a binding name of the form "Property[index]..." to an entry of
        /// reportset.ListCols. The property is the first ReportSetInfo property, in GetProperties
        /// order, whose name is a prefix of the text before the first '['. The entry is the one
        /// whose list index n makes the name start with "Property[n]". Because the closing ']' is
        /// part of the test, "P[12]" does not match index 1. Returns null when no property or index
        /// matches.
        /// </summary>
        private ReportColInfo _GetReportColInfoFromReportSet(ReportSetInfo reportset, string ReportColInfoName)
        {
            System.Reflection.PropertyInfo[] objs = typeof(ReportSetInfo).GetProperties();
            System.Reflection.PropertyInfo firstpro = objs.FirstOrDefault(h => ReportColInfoName.Split('[')[0].StartsWith(h.Name));
            if (firstpro == null)
                return null;
            // IndexOf runs once per entry, so the search is quadratic in the list length. If the
            // same entry object appears twice in the list, only its first index can be found.
            return reportset.ListCols.FirstOrDefault(h => ReportColInfoName.StartsWith(string.Concat(firstpro.Name, "[", reportset.ListCols.IndexOf(h), "]")));
        }


        #region 绑定数据
        /// <summary>
        /// Applies font size and style from obj.MyFont through the report converters. Text blocks
        /// are bound two-way and grid combo boxes one-way. The "Left" row is left-aligned, and the
        /// "Left", "B_InputRowMode" and "B_InitOpenReport" rows are bold.
        /// </summary>
        private void BindForCellContent(ReportSetInfo obj, UIElement element)
        {
            if (element is TextBlock)
            {
                TextBlock txt = element as TextBlock;
                txt.HorizontalAlignment = HorizontalAlignment.Center;
                txt.VerticalAlignment = VerticalAlignment.Center;
                //字体设置绑定
                Binding bz = new Binding("FontSize");
                bz.Source = obj.MyFont;
                bz.Mode = BindingMode.TwoWay;
                bz.Converter = new ReportFontSizeConverter();
                txt.SetBinding(TextBlock.FontSizeProperty, bz);

                Binding bx = new Binding("FontStyle");
                bx.Source = obj.MyFont;
                bx.Mode = BindingMode.TwoWay;
                bx.Converter = new ReportFontStyleConverter();
                txt.SetBinding(TextBlock.FontStyleProperty, bx);

                // The centered alignment set above is the default; this overrides it for the
                // "Left" row only.
                if (obj.ProName == "Left")
                {
                    txt.HorizontalAlignment = HorizontalAlignment.Left;
                }
                if (obj.ProName == "B_InputRowMode" || obj.ProName == "B_InitOpenReport" || obj.ProName == "Left")
                {
                    txt.FontWeight = FontWeights.Bold;
                }
            }

            // This separate check covers the grid's own combo editor from CreateCellContentEditor.
            // An element of any other type passes through both checks unchanged.
            if (element is C1FlexComboBox)
            {
                C1FlexComboBox ftb = element as C1FlexComboBox;
                // The editor is stretched to fill the cell, and its content is centered unless the
                // "Left" row overrides it below.
                ftb.HorizontalAlignment = HorizontalAlignment.Stretch;
                ftb.VerticalAlignment = VerticalAlignment.Stretch;
                ftb.HorizontalContentAlignment = HorizontalAlignment.Center;
                ftb.VerticalContentAlignment = VerticalAlignment.Center;
                //字体设置绑定
                Binding bz = new Binding("FontSize");
                bz.Source = obj.MyFont;
                bz.Mode = BindingMode.OneWay;
                bz.Converter = new ReportFontSizeConverter();
                ftb.SetBinding(C1FlexComboBox.FontSizeProperty, bz);

                Binding bx = new Binding("FontStyle");
                bx.Source = obj.MyFont;
                bx.Mode = BindingMode.OneWay;
                bx.Converter = new ReportFontStyleConverter();
                ftb.SetBinding(C1FlexComboBox.FontStyleProperty, bx);

                if (obj.ProName == "Left")
                {
                    ftb.HorizontalAlignment = HorizontalAlignment.Left;
                    ftb.HorizontalContentAlignment = HorizontalAlignment.Left;
                }
                if (obj.ProName == "B_InputRowMode" || obj.ProName == "B_InitOpenReport" || obj.ProName == "Left")
                {
                    ftb.FontWeight = FontWeights.Bold;
                }
            }
        }
        #endregion
    }
}
