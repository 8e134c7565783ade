/*
 * Turns PDF pages into rows of cell strings with Spire.Pdf. GetTable walks a page range with one
 * shared PdfTableExtractor and calls GetPdf_Spire for each page, copying the rows out of
 * TextLocationInfo before the next call clears them. For each page, GetPdf_Spire can first read
 * the page's plain text to recover lines above the first table that the table extractor drops,
 * then appends every table row, padding rows so cells can be addressed by column index.
 * row_list_change then folds split header rows into the row holding the caller's key cell, and
 * empty rows and spaces are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Spire.Pdf;
using Spire.Pdf.Exporting.Text;
using Spire.Pdf.Texts;
using Spire.Pdf.Utilities;


namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    /// Instances carry state between calls: TextLocationInfo holds only the rows of the page most
    /// recently read, so IsReportByName answers for that page alone.
    /// </summary>
    public class SpirePdfHelper
    {
        //所有文字的位置信息
        public List<LocationTextExtractionStrategyEx.TextInfo>
            TextLocationInfo;
        /// <summary>
        /// Header level labels that may sit in a row just below the key header row; row_list_change
        /// ignores the empty entry, so blank cells never match.
        /// </summary>
        private List<string> _headerLevelWords;

        public SpirePdfHelper()
        {
            TextLocationInfo = new List<LocationTextExtractionStrategyEx.TextInfo>();
            _headerLevelWords = new List<string>
            {
                "施工级",
                "概算级",
                "修正概算级",
                "决算级",
                "审定结果",
                ""
            };
        }


        //判断该单位工程是否是该报表.根据页面的名字来判断
        public bool IsReportByName(string strReportName)
        {

            // True when any cell of any row on the last page read contains the name as a
            // substring, not only when it equals it.
            if (
                TextLocationInfo.Any(h => h.ListStr.Any(m => m.Contains(strReportName)))
                )
                return true;
            else
                return false;

        }


        //将某页pdf文字转为text
        public string GetPdf_Spire(PdfDocument pdf, PdfTableExtractor extractor, int pageIndex, string strColsGjz, bool IsReadText = true)
        {
            // Cleared on every call, which is why GetTable copies the rows out after each page.
            TextLocationInfo.Clear();
            List<LocationTextExtractionStrategyEx.TextInfo> Row_list = new List<LocationTextExtractionStrategyEx.TextInfo>();

            //    PDF通过PdfTableExtractor提取的表格数据会丢失一部分文字内容。比如下图中相同格式的表格，通过PdfTableExtractor读取出来会丢失左上角的的文字”特别说明”。所以对于一部分表格特别说明之类的数据可以先获取数据



            string pageText = string.Empty;
            // The plain text is read only to recover the lines above the first table; with
            // IsReadText false, only table cells are used.
            if (IsReadText)
            {
                PdfTextExtractor textExtractor = new PdfTextExtractor(pdf.Pages[pageIndex]);
                PdfTextExtractOptions textExtractOptions = new PdfTextExtractOptions();
                textExtractOptions.IsExtractAllText = true;//这里一种是结构化处理，一种是按照布局处理
                pageText = textExtractor.ExtractText(textExtractOptions);
            }
            PdfTable[] tables = extractor.ExtractTable(pageIndex);
            if (tables != null && tables.Length > 0)
            {

                if (IsReadText)
                {
                    PdfTable firstTable = tables[0];

                    int rowcount = firstTable.GetRowCount();
                    int colcount = firstTable.GetColumnCount();

                    if (rowcount > 0 && colcount > 0)
                    {
                        string[] addtabletext = null;
                        bool IsaddExtraText = false;
                        // Matches decimals such as 0.25, or a 1 or 1.0, which separate a nested
                        // value from the leading text in the first cell; Split's first piece is
                        // the text before the first such number.
                        string strRegex = @"(0\.(\d)+)|(1(\.0)?)";//表格嵌套的判断
                        string[] FirstCell = Regex.Split(firstTable.GetText(0, 0), strRegex);
                        // Only when the first cell's leading text appears after the start of the
                        // page text is there extra text above the table; the page text is cut
                        // there and split into lines.
                        if (pageText.IndexOf(FirstCell[0]) > 0)
                        {
                            IsaddExtraText = true;
                            pageText = pageText.Substring(0, pageText.IndexOf(FirstCell[0]));//第一个单元格内嵌的部分不需要
                            addtabletext = pageText.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);//第一个单元格前的文字作为表格的第一列
                        }

                        if (IsaddExtraText)
                        {
                            bool titleFound = false;
                            int intindex = 0;
                            int intindexofend = 0;
                            LocationTextExtractionStrategyEx.TextInfo TableTitle = null;
                            // Each line above the table becomes a row of whitespace-separated
                            // cells until the title cell is found; the next non-empty line after
                            // the title triggers the continuation scan, and then the loop stops.
                            for (int i = 0; i < addtabletext.Length; i++)
                            {
                                var addrowtext = addtabletext[i];
                                var listcell = Regex.Split(addrowtext, @"\s{1,}", RegexOptions.IgnoreCase).Where(h => !string.IsNullOrEmpty(h)).Select(h => h.Trim()).ToList();
                                // Records the character column where the note marker starts on the
                                // title line; later lines are compared against this column.
                                if (addrowtext.Contains("特别说明") && (addrowtext.Contains("工程名称") || addrowtext.Contains("全过程工程")))
                                {
                                    intindexofend = addrowtext.IndexOf("特别说明");
                                }

                                if (listcell.Any())
                                {
                                    if (titleFound)
                                    {
                                        // Continuation lines of the note: a line whose first
                                        // non-space character starts less than 5 columns after the
                                        // marker's column has its first cell appended to the title
                                        // cell. Example: marker at column 40, line starting at
                                        // column 42, 42 minus 40 is 2, so it is appended.
                                        for (int j = i; j < addtabletext.Length; j++)
                                        {
                                            var remainingRowText = addtabletext[j];
                                            var remainingRowCells = Regex.Split(remainingRowText, @"\s{1,}", RegexOptions.IgnoreCase).Where(h => !string.IsNullOrEmpty(h)).Select(h => h.Trim()).ToList();
                                            if (remainingRowCells.Any())
                                            {
                                                int firstCharIndex = remainingRowText.IndexOf(remainingRowText.FirstOrDefault(h => h != ' '));
                                                string[] noteParts = Regex.Split(remainingRowText, strRegex);
                                                if (noteParts.Any())//表格最后这行有说明数据
                                                {
                                                    if ((firstCharIndex - intindexofend) < 5)
                                                    {
                                                        TableTitle.ListStr[intindex] += remainingRowCells[0];
                                                    }
                                                }
                                            }


                                        }
                                        break;
                                    }
                                    else
                                    {
                                        // Each new row is widened with the rest, to at least
                                        // colcount + 1 or the line's cell count; see PadRow for
                                        // the exact width.
                                        Row_list.Add(new LocationTextExtractionStrategyEx.TextInfo());
                                        for (int j = 0; j < listcell.Count; j++)
                                        {
                                            PadAllRows(Row_list, Math.Max(colcount + 1, listcell.Count));
                                            var textcell = listcell[j];
                                            Row_list[Row_list.Count - 1].ListStr[j] = textcell;
                                            // The title must be a single whitespace-free cell
                                            // holding the note marker together with one of the
                                            // project markers; its row and column index are kept
                                            // for the continuation scan.
                                            if (textcell.Contains("特别说明") && (textcell.Contains("工程名称") || textcell.Contains("全过程工程")))
                                            {
                                                TableTitle = Row_list[Row_list.Count - 1];
                                                titleFound = true;
                                                intindex = j;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }

                // All tables on the page follow the text rows in order, one TextInfo per table
                // row, with each cell stored at its column index.
                foreach (PdfTable table in tables)
                {
                    int rowCount = table.GetRowCount();
                    int colCount = table.GetColumnCount();

                    for (int i = 0; i < rowCount; i++)
                    {
                        Row_list.Add(new LocationTextExtractionStrategyEx.TextInfo());
                        for (int j = 0; j < colCount; j++)
                        {
                            var cellText = table.GetText(i, j);
                            // Every row already in the list, including the text rows and earlier
                            // tables, is widened to at least colCount + 1 before a cell is
                            // written, so index j is always in range.
                            PadAllRows(Row_list, colCount + 1);
                            Row_list[Row_list.Count - 1].ListStr[j] = cellText;
                        }
                    }
                }
            }
            // Page numbers are 1-based. SetText receives the cells as they stand before the merges
            // and space removal below.
            Row_list.ForEach(h =>
            {
                h.pageNumber = pageIndex + 1;
                h.SetText(string.Join(" ", h.ListStr));
            });
            row_list_change(Row_list, strColsGjz);
            // A row with no cells also counts as empty, because All is true on an empty list.
            Row_list.RemoveAll(h => h.ListStr.All(m => string.IsNullOrEmpty(m)));
            Row_list.ForEach(h =>
            {
                for (int i = 0; i < h.ListStr.Count; i++)
                {
                    h.ListStr[i] = h.ListStr[i].Replace("", "");
                    // Ordinary spaces are removed from every cell after merging. The 水电 cell split
                    // in row_list_change relies on those spaces, so it must run first.
                    h.ListStr[i] = h.ListStr[i].Replace(" ", "");
                }
            });
            TextLocationInfo.AddRange(Row_list);

            // The returned string joins the rows' Text values, one line per row that survived
            // removal.
            return string.Join("\r\n", TextLocationInfo.Select(h => h.Text));
        }

        //通过gjz找到表格，合并，将偏移的文字合并
        private void row_list_change(List<LocationTextExtractionStrategyEx.TextInfo> listtextinfoOnePage, string strGjz)
        {
            // No key, no merging: the rows are left as extracted.
            if (string.IsNullOrEmpty(strGjz))
                return;
            List<LocationTextExtractionStrategyEx.TextInfo> listRemove = new List<LocationTextExtractionStrategyEx.TextInfo>();
            // The key must equal a whole cell; the first row holding it is the header row that the
            // other rows are merged into.
            LocationTextExtractionStrategyEx.TextInfo firsttext = listtextinfoOnePage.FirstOrDefault(h => h.ListStr.Contains(strGjz));

            if (firsttext != null)
            {
                // Only the three rows right after the key row are checked. A row with a cell
                // exactly equal to a header level word is appended into the key row column by
                // column and removed afterwards, so the loop bound keeps using the key row's
                // unchanged index.
                for (int i = listtextinfoOnePage.IndexOf(firsttext) + 1; i < listtextinfoOnePage.IndexOf(firsttext) + 4 && i < listtextinfoOnePage.Count; i++)
                {
                    var nexttext = listtextinfoOnePage[i];
                    if (nexttext.ListStr.Any(h => _headerLevelWords.Any(m => m == h && !string.IsNullOrEmpty(h))))
                    {
                        for (int j = 0; j < firsttext.ListStr.Count; j++)
                        {
                            firsttext.ListStr[j] += nexttext.ListStr[j];
                        }
                        listRemove.Add(nexttext);
                    }
                }
                listtextinfoOnePage.RemoveAll(h => listRemove.Contains(h));
            }




            //合并   水电表格的单位  “"水电</br>(井、站)编号"有时候会合并到一起
            var morethanfivesampletext = listtextinfoOnePage.FirstOrDefault(h => h.ListStr.Any(m => m.Contains("水电") && m.Contains("站")));
            if (firsttext != null && morethanfivesampletext != null)
            {

                var shuiDianCell = morethanfivesampletext.ListStr.FirstOrDefault(h => h.Contains("水电") && h.Contains("站"));
                if (shuiDianCell != null)
                {
                    var cellIndex = morethanfivesampletext.ListStr.IndexOf(shuiDianCell);
                    var list = shuiDianCell.Split(' ').ToList();
                    for (int i = 0; i < list.Count; i++)
                    {
                        morethanfivesampletext.ListStr[cellIndex + i] = list[i];
                    }
                }
            }



            //合并决算数等
            List<string> ListCol = new List<string>
            {
                 "决算数",
                "决算价值",
            };

            // For each closing column word, every row from the key row through the first row that
            // has that word as a whole cell is appended into the key row and removed. Example: key
            // row at index 2 and 决算数 at index 4 means rows 3 and 4 are merged into row 2. If that
            // row comes before the key row, nothing is merged.
            foreach (var StrCol in ListCol)
            {
                var listtext = listtextinfoOnePage.FirstOrDefault(h => h.ListStr.Contains(StrCol));
                if (firsttext != null && listtext != null)
                {
                    int endIndex = listtextinfoOnePage.IndexOf(listtext);
                    int startIndex = listtextinfoOnePage.IndexOf(firsttext);
                    if (endIndex != startIndex)
                    {
                        for (int j = startIndex; j <= endIndex; j++)
                        {
                            var nexttext = listtextinfoOnePage[j];
                            if (nexttext == firsttext) { continue; }
                            for (int i = 0; i < firsttext.ListStr.Count; i++)
                            {
                                firsttext.ListStr[i] += nexttext.ListStr[i];
                            }
                            listRemove.Add(nexttext);
                        }
                        listtextinfoOnePage.RemoveAll(h => listRemove.Contains(h));
                    }
                }
            }
        }



        //第一行要与后面所有行的列数相同，如果数量少于体积，没有位置信息，会导致与位置信息对应错乱
        private void FillMissingRows(List<LocationTextExtractionStrategyEx.TextInfo> listtextinfo, int needcol)
        {

            // Adds rows until the list holds needcol rows, each padded from the first row's cell
            // count. Example: a first row with 4 cells gives new rows of 5 empty cells, and an
            // empty list gives rows of 1 cell.
            int firstRowCount = 0;
            if (listtextinfo.Any())
            {

                firstRowCount = listtextinfo[0].ListStr.Count;
            }

            for (int i = listtextinfo.Count; i < needcol; i++)
            {
                var missingRow = new LocationTextExtractionStrategyEx.TextInfo();
                listtextinfo.Add(missingRow);
                PadRow(missingRow, firstRowCount);
            }
        }

        /// <summary>
        /// Widens every row in the list, not only the newest one.
        /// </summary>
        private void PadAllRows(List<LocationTextExtractionStrategyEx.TextInfo> listtextinfo, int needcol)
        {
            foreach (var appendItem in listtextinfo)
            {
                PadRow(appendItem, needcol);

            }
        }

        private void PadRow(LocationTextExtractionStrategyEx.TextInfo newItem, int needcol)
        {
            // Starts at Count - 1, so a row shorter than needcol + 1 ends with exactly needcol + 1
            // cells. Example: an empty row and needcol 5 give 6 cells, and a row that already has
            // 6 cells is left unchanged.
            for (int i = newItem.ListStr.Count - 1; i < needcol; i++)
            {
                newItem.ListStr.Add("");
            }
        }

        /// <summary>
        /// Reads pages strat through end - 1 as 0-based indexes, disposing the extractor at the
        /// end. Tablestart is not read. Afterwards, TextLocationInfo holds only the last page's
        /// rows.
        /// </summary>
        public List<LocationTextExtractionStrategyEx.TextInfo> GetTable(PdfDocument pdf, int strat, int end, int Tablestart, string strGjz, bool IsReadText = true)
        {

            List<LocationTextExtractionStrategyEx.TextInfo> listAll = new List<LocationTextExtractionStrategyEx.TextInfo>();
            using (PdfTableExtractor extractor = new PdfTableExtractor(pdf))
            {

                for (int i = strat; i < end; i++)
                {
                    GetPdf_Spire(pdf, extractor, i, strGjz, IsReadText);
                    // Copied right away, since the next GetPdf_Spire call clears TextLocationInfo.
                    listAll.AddRange(TextLocationInfo);
                }
            }
            return listAll;
        }








    }
}
