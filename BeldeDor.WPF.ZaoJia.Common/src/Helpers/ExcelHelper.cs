/*
 * Writes the visible columns and cells of a C1FlexGrid into a new Excel workbook, and reads Excel
 * streams back into a C1XLBook. Save hands a sheet-filling delegate to Export, which first demands
 * unrestricted file IO permission. Export then passes it to SaveFile, which asks the user for a
 * path and only then creates the book, runs the delegate and writes the file. The file is written
 * as xls or xlsx depending on the chosen extension. Load picks the format from an integer flag and
 * reports load failures in message boxes instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.IO;


using Microsoft.Win32;
using C1.WPF.Excel;
using C1.WPF.FlexGrid;
namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public class ExcelHelper
    {
        #region 基本的导入导出方法
        private void Export(Action<C1XLBook> action, string fileName)
        {
            // IsSecurityValid turns a failed Demand into false, so a caller without file access
            // gets a warning box and no dialog.
            if (ExcelHelper.IsSecurityValid(new System.Security.Permissions.FileIOPermission(System.Security.Permissions.PermissionState.Unrestricted)))
            {
                SaveFile(action, fileName);
            }
            else
            {
                MessageBox.Show("请在高安全级别下使用此功能。", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
        #region ToExcel
        /// <summary>
        /// 导出excle
        /// </summary>
        /// <param name="Fg">需要导出的表格名</param>
        /// <param name="FileName">保存的文件名称</param>
        /// <param name="Title">标题</param>
        public void Save(C1FlexGrid Fg, string FileName, string Title)
        {
            // The delegate only runs after the user confirms the save dialog, so the styles below
            // are created against that fresh book.
            this.Export(delegate (C1XLBook book) {
                XLStyle titleStyle = new XLStyle(book) {
                    AlignHorz = XLAlignHorzEnum.Center,
                    AlignVert = XLAlignVertEnum.Center,
                    Font = new XLFont("楷体", 14f, true, false)
                };
                XLStyle headerStyle = new XLStyle(book) { AlignHorz = XLAlignHorzEnum.Center, 
                    AlignVert = XLAlignVertEnum.Center, 
                    BorderBottom = XLLineStyleEnum.Thin, 
                    BorderLeft = XLLineStyleEnum.Thin, 
                    BorderTop = XLLineStyleEnum.Thin, 
                    BorderRight = XLLineStyleEnum.Thin 
                };
                XLStyle cellStyle = new XLStyle(book) 
                { 
                    BorderBottom = XLLineStyleEnum.Thin, 
                    BorderLeft = XLLineStyleEnum.Thin, 
                    BorderTop = XLLineStyleEnum.Thin, 
                    BorderRight = XLLineStyleEnum.Thin 
                };
                // Sheet layout is title in row 0, headers in row 1, and grid data from row 2 on.
                // An empty grid (no rows or no columns) leaves the sheet blank but is still saved.
                int colCount = Fg.Columns.Count;
                int rowCount = Fg.Rows.Count;
                XLSheet sheet = book.Sheets[0];
                if ((colCount != 0) && (rowCount != 0))
                {
                    // The title merge spans only as many columns as there are visible grid
                    // columns. With 5 columns of which 2 are hidden, it covers 3 sheet columns.
                    XLCellRange range = sheet.MergedCells.Add(0, 0, 1, colCount - Fg.Columns.Where<Column>(delegate (Column o) {
                        return !o.Visible;
                    }).Count<Column>());
                    range.Value = Title;
                    range.Style = titleStyle;
                    sheet.Rows[0].Height = 500;
                    int hiddenCount = 0;
                    for (int i = 0; i < colCount; i++)
                    {
                        if (Fg.Columns[i].Visible)
                        {
                            // hiddenCount counts the hidden columns seen so far, so i - hiddenCount packs
                            // visible columns together with no gaps. Grid column 3 with one hidden
                            // column before it goes to sheet column 2.
                            sheet.Columns[i - hiddenCount].Width = Convert.ToInt32(Fg.Columns[i].Width.Value) * 15;
                            if (sheet.Columns[i - hiddenCount].Width < 0x5dc)
                            {
                                sheet.Columns[i - hiddenCount].Width = 0x5dc;
                            }
                            // Header text falls back from Header to BoundPropertyName to
                            // ColumnName. If all three are null, the cell gets the header style
                            // but no value.
                            if (Fg.Columns[i].Header != null)
                            {
                                sheet[1, i - hiddenCount].Value = Fg.Columns[i].Header;
                            }
                            else if (Fg.Columns[i].BoundPropertyName != null)
                            {
                                sheet[1, i - hiddenCount].Value = Fg.Columns[i].BoundPropertyName;
                            }
                            else if (Fg.Columns[i].ColumnName != null)
                            {
                                sheet[1, i - hiddenCount].Value = Fg.Columns[i].ColumnName;
                            }

                            sheet[1, i - hiddenCount].Style = headerStyle;
                            // j is offset by 2 so grid row 0 lands in sheet row 2, below the title
                            // and header rows. Raw cell values are copied, not display text.
                            for (int j = 2; j < (rowCount + 2); j++)
                            {
                                sheet[j, i - hiddenCount].Value = Fg.Cells[j - 2, i];
                                sheet[j, i - hiddenCount].Style = cellStyle;
                            }
                        }
                        else
                        {
                            hiddenCount++;
                        }
                    }
                }
            }, FileName);
        }
        private static void SaveFile(Action<C1XLBook> action, string fileName)
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                Filter = "Excel Files(*.xls)|*.xls|Excel Files(*.xlsx)|*.xlsx",
                DefaultExt = ".xls",
                FileName = fileName
            };
            bool? dialogResult = dialog.ShowDialog();
            // The book is built only when the dialog returns true. Cancelling or closing the
            // dialog returns with nothing written and no message.
            if (dialogResult.GetValueOrDefault() && dialogResult.HasValue)
            {
                try
                {
                    C1XLBook book = new C1XLBook();
                    if (action != null)
                    {
                        action(book);
                    }
                    // The extension check ignores case, so "Data.XLSX" is saved as Xlsx. Any other
                    // extension, including none, gives Xls.
                    FileFormat format = string.Equals(Path.GetExtension(dialog.FileName), ".xlsx", StringComparison.OrdinalIgnoreCase) ? FileFormat.Xlsx : FileFormat.Xls;
                    // OpenFile creates or overwrites the chosen file, and the using block closes
                    // the stream even if Save throws.
                    using (Stream stream = dialog.OpenFile())
                    {
                        book.Save(stream, format);
                    }
                    MessageBox.Show("已成功导出到Excel！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                catch (Exception exception)
                {
                    MessageBox.Show("导入失败,原因:" + exception.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }
        #endregion
        #region 验证权限
        //验证权限
        internal static bool IsSecurityValid(System.Security.CodeAccessPermission permission)
        {
            bool result;
            try
            {
                // Demand throws when the permission is not granted. Any exception, not only a
                // security one, is mapped to false.
                permission.Demand();
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }
        #endregion

        #region ToDataSet
        /// <summary>
        /// 载入Excel文件
        /// </summary>
        /// <param name="stream">流</param>
        /// <param name="intLx">类型1xls 2xlsx</param>
        /// <returns>工作簿</returns>
        public C1XLBook Load(Stream stream, int intLx)
        {
            // The book is created before loading, so every path returns a non-null book, even one
            // whose load failed part way.
            C1XLBook pBook = new C1XLBook();

            // Only 1 selects Xls. Every other value, such as 2 or 0, is loaded as Xlsx.
            if (intLx == 1)
            {
                try
                {
                    pBook.Load(stream, FileFormat.Xls);
                }
                catch (System.Exception err)
                {
                    System.Windows.MessageBox.Show("文件载入错误" + "\n" + err.Message + "\n" + "\n" + "请检查Excel文件中是否存在格式错误的区域,如果问题依旧存在,请联系数据提供方确认文件来源是不是电子表格。", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);


                    // After a failed load, the sheets the book now holds are checked. The first
                    // sheet with no rows and no columns is named to the user and the method
                    // returns at once, without going on to the empty-book check.
                    foreach (XLSheet sheet in pBook.Sheets)
                    {
                        if (sheet.Rows.Count == 0 && sheet.Columns.Count == 0)
                        {
                            //不需要读取空Sheet
                            MessageBox.Show("[" + sheet.Name + "]包含非法的设置,请检查Excel文件。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                            return pBook;
                        }
                    }
                    // This message is only reached when no sheet was both row- and column-empty.
                    if (pBook.Sheets.Count == 0)
                    {
                        MessageBox.Show("此Excel为空。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return pBook;
                    }

                }

            }
            else
            {
                try
                {
                    // Same handling as the Xls branch, with the Xlsx format.
                    pBook.Load(stream, FileFormat.Xlsx);
                }
                catch (System.Exception err)
                {
                    MessageBox.Show("文件载入错误" + "\n" + err.Message + "\n" + "\n" + "请检查Excel文件中是否存在格式错误的区域,如果问题依旧存在,请联系数据提供方确认文件来源是不是电子表格。", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);


                    // Mirrors the Xls branch: it returns at the first sheet with zero rows and
                    // zero columns.
                    foreach (XLSheet sheet in pBook.Sheets)
                    {
                        if (sheet.Rows.Count == 0 && sheet.Columns.Count == 0)
                        {
                            //不需要读取空Sheet
                            MessageBox.Show("[" + sheet.Name + "]包含非法的设置,请检查Excel文件。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                            return pBook;
                        }
                    }
                    if (pBook.Sheets.Count == 0)
                    {
                        MessageBox.Show("此Excel为空。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return pBook;
                    }

                }

            }
            // Reached after a successful load, and also after a failed load whose sheets passed
            // both checks. The caller cannot tell these apart from the return value alone.
            return pBook;
        }
        #endregion
        #endregion
    }
}
