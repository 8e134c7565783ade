/*
 * Reads Excel workbooks into DataSets and sheet-name lists, either through the Jet OLE DB provider
 * or through Aspose.Cells, and rewrites exported .xlsx reports in place. All members are static
 * and share no state. The OLE DB readers return null for a missing file, and on an OLE DB error
 * they show a message box and return null. The Aspose reader that loads sheet data lets exceptions
 * reach the caller. ResetExcelSet and ExcelsMerge load a workbook and change it in memory, then
 * serialize it to a byte buffer and overwrite the source file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Drawing;
using Aspose.Cells;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public static class ImportExcelData
    {

        /// <summary>
        /// 用于获取Excel中指定的数据
        /// </summary>
        /// <param name="strFile">Excel文件路径</param>
        /// <param name="sheetName">工作表名称</param>
        /// <param name="firstRowIsHeader">是否将首行设置为标题</param>
        /// <returns></returns>
        public static DataSet GetExcelData(string strFile, string sheetName, bool firstRowIsHeader = false)
        {
            // A missing file returns null without any message, unlike the OLE DB failures below,
            // which show a message box first.
            if (!File.Exists(strFile))
            {
                return null;
            }
            var ds = new DataSet();
            var header = string.Empty;

            // Jet 4.0 with "Excel 8.0" reads the binary .xls format. HDR decides whether the first
            // row supplies column names or columns get default names such as F1, F2. IMEX=1 reads
            // columns of mixed type as text.
            using (var conn =
                new OleDbConnection("Provider=Microsoft.Jet.oledb.4.0;Extended Properties=\"Excel 8.0;"+header+"HDR=" + (firstRowIsHeader ? "Yes" : "No") + ";IMEX=1\" ; Data Source=" + strFile +
                                    ";"))
            {
                try
                {
                    // A freshly built connection is Closed, so this branch opens it on every call.
                    if (conn.State == ConnectionState.Closed || conn.State == ConnectionState.Broken)
                    {
                        conn.Open();
                    }

                    var da = new OleDbDataAdapter
                    {
                        SelectCommand = conn.CreateCommand()
                    };
                    // Jet names a worksheet table with a trailing "$". A sheet "Data" is queried
                    // as [Data$], and the filled DataTable is also named "Data$".
                    var sql = @"SELECT * FROM [{0}]";
                    sql = string.Format(sql, sheetName + "$");
                    da.SelectCommand.CommandText = sql;
                    da.Fill(ds, sheetName + "$");
                    conn.Close();
                    conn.Dispose();
                }
                catch (OleDbException exp)
                {
                    // Errors reach the user only through this message box; the caller just
                    // receives null.
                    MessageBox.Show(@"发生预料之外的异常：" + exp.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return null;
                }
                catch 
                {
                    MessageBox.Show("发生预料之外的异常：未知错误", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return null;
                }
                
                return ds;
            }
        }


        /// <summary>
        /// 用于获取Excel中指定的数据
        /// </summary>
        /// <param name="strFile">Excel文件路径</param>
        /// <param name="lstSheetName">工作表名称集合</param>
        /// <param name="firstRowIsHeader">是否将首行设置为标题</param>
        /// <returns></returns>
        public static DataSet GetExcelData(string strFile, List<string> lstSheetName, bool firstRowIsHeader = false)
        {
            if (!File.Exists(strFile))
            {
                return null;
            }
            
            var ds = new DataSet();
            var header = string.Empty;

            using (var conn =
                new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=\"Excel 8.0;" + header + "HDR=" + (firstRowIsHeader ? "Yes" : "No") + ";IMEX=1\" ; Data Source=" + strFile +
                                    ";"))
            {
                try
                {
                    if (conn.State == ConnectionState.Closed || conn.State == ConnectionState.Broken)
                    {
                        conn.Open();
                    }

                    var da = new OleDbDataAdapter
                    {
                        SelectCommand = conn.CreateCommand()
                    };

                    StringBuilder sql = new StringBuilder();
                    // All sheets are joined with UNION ALL into one result, so every listed sheet
                    // needs a compatible column layout, and duplicate rows are kept. For ["A","B"]
                    // the command is SELECT * FROM [A$] UNION ALL SELECT * FROM [B$].
                    foreach (var strSheet in lstSheetName)
                    {
                        // IndexOf finds the first occurrence, so the first name gets no UNION ALL
                        // before it, and neither does any later repeat of that same name.
                        if (lstSheetName.IndexOf(strSheet) != 0)
                        {
                            sql.Append(" UNION ALL ");
                        }
                        sql.Append(@"SELECT * FROM [");
                        sql.Append(strSheet + "$");
                        sql.Append("] ");
                    }
                    // An empty sheet list leaves the command text empty. The resulting exception
                    // lands in one of the catch blocks below, and the method returns null.
                    da.SelectCommand.CommandText = sql.ToString();
                    // No table name is given, so Fill puts the combined rows into the default
                    // table named "Table".
                    da.Fill(ds);
                    conn.Close();
                    conn.Dispose();
                }
                catch (OleDbException exp)
                {
                    MessageBox.Show("发生预料之外的异常：" + exp.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return null;
                }
                catch 
                {
                    MessageBox.Show("发生预料之外的异常：未知错误", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return null;
                }

                return ds;
            }
        }


        /// <summary>
        /// 获取所有Sheet
        /// </summary>
        /// <param name="strFile"></param>
        /// <returns></returns>
        public static List<string> GetExcelSheets(string strFile)
        {
            if (!File.Exists(strFile))
            {
                return null;
            }

            List<string> lSheetName = new List<string>();
            string header = string.Empty;
            using (OleDbConnection conn = new OleDbConnection(
                             "Provider=Microsoft.Jet.oledb.4.0;Extended Properties=\"Excel 8.0;" + header +
                         "HDR=Yes;IMEX=1\" ; Data Source=" + strFile + ";"))
            {
                try
                {
                    if (conn.State == ConnectionState.Closed || conn.State == ConnectionState.Broken)
                    {
                        conn.Open();
                    }
                    // The fourth restriction keeps only rows whose TABLE_TYPE is "TABLE". Entries
                    // for filter ranges and built-in names are then dropped below by their name
                    // patterns.
                    DataTable dtSheetName = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                    foreach (DataRow dr in dtSheetName.Rows)
                    {
                        string name = dr["TABLE_NAME"].ToString();
                        if (name.IndexOf("FilterDatabase") >= 0 || name.IndexOf("_xlnm#") >= 0)
                        {
                            continue;
                        }
                        // Names with spaces come back quoted, for example 'My Sheet$'. The quotes
                        // are stripped before the "$", which gives My Sheet$ and then My Sheet.
                        if (name.StartsWith("'"))
                        {
                            name = name.Remove(0, 1);
                        }
                        if (name.EndsWith("'"))
                        {
                            name = name.Remove(name.Length - 1);
                        }
                        if (name.EndsWith("$"))
                        {
                            name = name.Remove(name.Length - 1);
                        }
                        lSheetName.Add(name);
                    }
                    conn.Close();
                    conn.Dispose();
                }
                catch (OleDbException exp)
                {
                    // Only OleDbException is caught here, so any other exception leaves the
                    // method.
                    MessageBox.Show("发生预料之外的异常：" + exp.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return null;
                }
            }
            return lSheetName;
        }

        #region 利用Cells.dll获取Excel数据
        /// <summary>
        /// 使用Aspose.Cells.dll获取Excel sheet表名集合
        /// </summary>
        /// <param name="strFile">Excel文件物理路径</param>
        /// <returns></returns>
        public static List<string> GetExcelSheetsOfCell(string strFile)
        {
            if (!File.Exists(strFile))
            {
                return null;
            }
            List<string> lSheets = new List<string>();

            // Aspose.Cells detects the file format itself, so this also reads .xlsx files, which
            // the Jet methods above cannot. Names come back in the order of wb.Worksheets.
            Workbook wb = new Workbook(strFile);
            foreach (Worksheet sheet in wb.Worksheets)
            {
                lSheets.Add(sheet.Name);
            }
            wb = null;
            return lSheets;

        }


        /// <summary>
        /// 使用Aspose.Cells.dll获取Excel数据
        /// </summary>
        /// <param name="strFile">Excel文件物理路径</param>
        /// <returns></returns>
        public static DataSet GetExcelDataOfCell(string strFile, string sheetName, bool firstRowIsHeader = false)
        {
            DataSet ds = new DataSet();

            bool isFirst = false;

            DataTable dtValue = new DataTable();

            try
            {
                {
                    Workbook wb = new Workbook(strFile);
                    Worksheet sheet = null;
                    // The match is exact and case-sensitive. If no sheet has that name, sheet
                    // stays null and reading its Cells throws, and that exception reaches the
                    // caller through the rethrow below.
                    foreach (Worksheet s in wb.Worksheets)
                    {
                        if (s.Name == sheetName)
                        {
                            sheet = s;
                            break;
                        }
                    }
                    Cells cells = sheet.Cells;
                    int rows = 0;
                    int cols = 0;
                    // MaxDataRow is the zero-based index of the last row with data. Because the
                    // test is > 0, a sheet with data only in row 0 gives an empty table. Data up
                    // to row 9 exports rows 0 to 9, ten rows, with every value as text. The final
                    // false keeps the first row as data rather than column names.
                    if (cells.MaxDataRow > 0)
                    {
                        dtValue = cells.ExportDataTableAsString(rows, cols, cells.MaxDataRow + 1, cells.MaxDataColumn + 1, false);
                    }
                    ds.Tables.Add(dtValue);
                    wb = null;
                }
            }
            catch (Exception ex)
            {
                // throw ex rethrows the same exception with its stack trace starting here.
                throw ex;
            }


            return ds;
        }
        #endregion

        /// <summary>
        /// 重置导出的Excel文件
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="dicReport"></param>
        /// <param name="IsDelEmptyRowAndCol"></param>
        /// <param name="IsAutoRows"></param>
        public static void ResetExcelSet(string strFile, List<ReportExcelInfo> dicReport, bool IsDelEmptyRowAndCol = true, bool IsAutoRows = true)
        {
            // Only an existing file with a .xlsx extension is changed, compared without regard to
            // case. Any other path returns without touching anything.
            if (!File.Exists(strFile) || System.IO.Path.GetExtension(strFile).ToLower() != ".xlsx")
            {
                return;
            }

            List<string> lSheets = new List<string>();

            Workbook wb = new Workbook(strFile);
            if (IsDelEmptyRowAndCol)
            {
                foreach (Worksheet sheet1 in wb.Worksheets)
                {
                    //excel不存在报表集合中无需修改
                    if (dicReport.All(h => !h.ListSheetName.Contains(sheet1.Name)))
                    {
                        continue;
                    }
                    // A sheet listed in several ReportExcelInfo entries uses the first of them.
                    // Sheets named in none were skipped above, so reportExInfo is not null here.
                    ReportExcelInfo reportExInfo = dicReport.FirstOrDefault(h => h.ListSheetName.Contains(sheet1.Name));
                    //设置固定行为表头
                    if (reportExInfo.HeadNum > 0)
                    {
                        //设置打印表头
                        sheet1.PageSetup.PrintTitleRows = "$1:$" + reportExInfo.HeadNum;

                        // For HeadNum 3, PrintTitleRows is "$1:$3", so the top three rows repeat
                        // on every printed page. Those same rows are then searched for the #导出时间#
                        // marker.
                        bool isNeedExportTime = false;
                        for (int i = 0; i < reportExInfo.HeadNum; i++)
                        {
                            for (int j = 0; j < sheet1.Cells.MaxDataColumn + 1; j++)
                            {
                                // The break leaves only this row's column loop. Each header row
                                // clears at most its first marker cell, and the later header rows
                                // are still searched.
                                if (sheet1.Cells.Rows[i][j].Value != null && sheet1.Cells.Rows[i][j].Value.ToString().Contains("#导出时间#"))
                                {
                                    isNeedExportTime = true;
                                    //清除表头的#导出时间#
                                    sheet1.Cells[i, j].PutValue("");
                                    break;
                                }
                            }
                        }
                        if (isNeedExportTime)
                        {
                            //设置打印重复表头
                            sheet1.PageSetup.HeaderMargin = 2.3;
                            // Section 2 of the page header gets &D and &T, the date and time
                            // codes, which replace the cleared marker text on the printed page.
                            sheet1.PageSetup.SetHeader(2, "导出时间：&D &T");
                        }
                    }

                    if (reportExInfo.IsByxj)
                    {
                        int lastNum = 0;
                        // Only the last ten rows are scanned, from MaxDataRow upward. With
                        // MaxDataRow 50 that is rows 50 down to 41. The i < 0 check stops early on
                        // sheets with fewer than ten rows.
                        for (int i = sheet1.Cells.MaxDataRow; i > sheet1.Cells.MaxDataRow - 10; i--)
                        {
                            if (i < 0)
                            {
                                break;
                            }
                            for (int j = 0; j < sheet1.Cells.MaxDataColumn + 1; j++)
                            {
                                if (sheet1.Cells.Rows[i][j].Value != null && sheet1.Cells.Rows[i][j].Value.ToString().Contains("#直接采集#"))
                                {
                                    // The outer loop keeps going after a match, so lastNum ends as
                                    // the highest matching row among those scanned.
                                    lastNum = i;
                                    break;
                                }

                            }
                        }
                        // A match in row 0 leaves lastNum at 0, and that row is not cleared.
                        if (lastNum > 0)
                        {
                            // Every cell of that row is blanked. The pass below then deletes the
                            // row if it lies at or below HeadNum.
                            for (int i = 0; i < sheet1.Cells.MaxDataColumn + 1; i++)
                            {
                                sheet1.Cells[lastNum, i].PutValue("");
                            }
                        }

                    }
                    // Walking upward keeps the indices valid after DeleteRow shifts the rows below
                    // it up, and MaxDataRow is read again on each pass. Rows above HeadNum are
                    // never deleted. Blank rows anywhere in the body are removed, not only
                    // trailing ones.
                    for (int i = sheet1.Cells.MaxDataRow; i >= reportExInfo.HeadNum; i--)
                    {
                        for (int j = 0; j < sheet1.Cells.MaxDataColumn + 1; j++)
                        {
                            // A cell counts as empty when its value is null or its text is empty.
                            // Whitespace counts as content.
                            if (sheet1.Cells.Rows[i][j].Value != null && !string.IsNullOrEmpty(sheet1.Cells.Rows[i][j].Value.ToString()))
                            {
                                break;
                            }

                            // This point is reached only when every earlier cell and this last
                            // cell were empty, because a filled cell breaks out first.
                            if (j == sheet1.Cells.MaxDataColumn)
                            {
                                sheet1.Cells.DeleteRow(i);
                            }
                        }
                    }

                }
            }
            // Every cell in the used range of each sheet, not only the report sheets, gets a font
            // one point smaller, for example 11 to 10. Sheets whose name contains 模版表 are skipped.
            if (IsAutoRows)
            {
                foreach (Worksheet sheet in wb.Worksheets)
                {
                    if (sheet.Name.Contains("模版表"))
                    {
                        continue;
                    }
                    for (int i = 0; i < sheet.Cells.MaxDataRow + 1; i++)
                    {
                        for (int j = 0; j < sheet.Cells.MaxDataColumn + 1; j++)
                        {
                            Aspose.Cells.Style style = sheet.Cells.Rows[i][j].GetStyle();
                            style.Font.Size = style.Font.Size - 1;
                            sheet.Cells.Rows[i][j].SetStyle(style);
                        }
                    }
                }
            }
            // After this, only the first worksheet is selected, so the saved file opens with just
            // the first tab selected.
            wb.Worksheets[0].IsSelected = true;

            foreach (Worksheet sheet1 in wb.Worksheets)
            {
                if (sheet1 != wb.Worksheets[0])
                {
                    sheet1.IsSelected = false;
                }
            }

            // The workbook is serialized to memory before the file is truncated and rewritten. If
            // the save throws, the file on disk stays as it was.
            using (MemoryStream stream = wb.SaveToStream())
            {
                byte[] buffer = stream.ToArray();
                //如果没有文件流，需要创建一个
                using (FileStream fs = new FileStream(strFile, FileMode.Create, FileAccess.Write))
                {
                    //把Buffer写入文件流
                    fs.Write(buffer, 0, buffer.Length);
                    //关闭文件流
                    fs.Close();
                }
            }

            wb = null;
        }

        /// <summary>
        /// 根据list获取到一个合并过了的excel
        /// </summary>
        /// <param name="listexcel"></param>
        /// <returns></returns>
        public static string ExcelsMerge(List<string> listexcel)
        {
            // The first path is both the base workbook and the output file. An empty list throws
            // at this index.
            string strFormerFile = listexcel[0];
            Workbook mainWB = new Workbook(strFormerFile);
            foreach (var d in listexcel)
            {
                // Paths that equal the first by exact string comparison are skipped, so the base
                // is not combined into itself. Any other repeated path is combined again.
                if (d == strFormerFile)
                {
                    continue;
                }
                Workbook wb = new Workbook(d);
                // Combine appends the worksheets of wb to mainWB, after the ones it already has.
                mainWB.Combine(wb);
            }


            // The merged workbook overwrites the first file, and the method returns that file's
            // path.
            using (MemoryStream stream = mainWB.SaveToStream())
            {
                byte[] buffer = stream.ToArray();
                //如果没有文件流，需要创建一个
                using (FileStream fs = new FileStream(strFormerFile, FileMode.Create, FileAccess.Write))
                {
                    //把Buffer写入文件流
                    fs.Write(buffer, 0, buffer.Length);
                    //关闭文件流
                    fs.Close();
                }
            }


            return strFormerFile;
        }

    }
}
