/*
 * Reads Excel workbooks into DataSets and sheet-name lists, and rewrites workbooks in place. The
 * GetExcelData overloads and GetExcelSheets query the file through the Jet OLE DB provider with
 * the Excel 8.0 format setting, where each sheet is a table whose name ends in "$". The OfCell
 * readers and the writing methods load the whole file with Aspose.Cells instead. ResetExcelSet,
 * SetTsAnGsToExel_SzdtZbkzj and ExcelsMerge each open a workbook, change it in memory, then
 * overwrite a file with the saved stream. ReportExcelInfo carries per-sheet layout rules into
 * ResetExcelSet. A missing file makes the readers return null, and the OLE DB readers also return
 * null after showing a message box when reading fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using Aspose.Cells;


namespace BeldeDor.Win.ZaoJia.Common.Helpers
{
    public class ImportExcelData
    {
        /// <summary>
        /// Reads one sheet through the Jet provider into a new DataSet. The query uses the name
        /// with every "]" removed, but the table is named sheetName + "$" as passed. For example,
        /// "Sheet1" runs select * from [Sheet1$] and fills table "Sheet1$". With firstRowIsHeader,
        /// HDR=Yes makes the provider take the first row as column names; otherwise every row is
        /// data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataSet GetExcelData(string strFile, string sheetName, bool firstRowIsHeader = false)
        {
            if (File.Exists(strFile))
            {
                DataSet pds = new DataSet();
                string strCon = string.Empty;

                using (OleDbConnection mycon = new OleDbConnection("provider=microsoft.jet.oledb.4.0;data source=" + strFile + ";Extended Properties=\"Excel 8.0;HDR=" + (firstRowIsHeader ? "Yes" : "No") + "\";"))
                {
                    try
                    {
                        // A connection created just above is still Closed, so it is always opened
                        // here.
                        if (mycon.State == ConnectionState.Closed || mycon.State == ConnectionState.Broken)
                        {
                            mycon.Open();
                        }
                        //使用给定的连接和查询字符串初始化 OleDbDataAdapter 类的新的实例。
                        OleDbDataAdapter sqlada = new OleDbDataAdapter();
                        sqlada.SelectCommand = mycon.CreateCommand();
                        string strsql = "select * from [{0}]";
                        // Stripping "]" keeps the name from closing the bracketed identifier
                        // early; a null name gives [$].
                        strsql = string.Format(strsql, (sheetName ?? string.Empty).Replace("]", string.Empty) + "$");
                        sqlada.SelectCommand.CommandText = strsql;
                        // Fill adds a table under this name holding every row the provider
                        // returns.
                        sqlada.Fill(pds, sheetName + "$");
                        mycon.Close();
                        mycon.Dispose();
                    }
                    catch (OleDbException exep)
                    {
                        // Provider errors show their own message to the user; the caller only gets
                        // null.
                        MessageBox.Show("Excel数据导入失败：" + exep.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return null;
                    }
                    catch
                    {
                        // Any other exception shows a generic prompt to close the workbook in
                        // Excel and retry, then returns null.
                        MessageBox.Show("读取Excel数据发生错误,请关闭Excel后重新导入", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return null;
                    }
                }
                return pds;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Reads several sheets as one result by joining one select per sheet with UNION. The
        /// sheets therefore need matching column layouts. The adapter's Fill puts the rows into a
        /// single table under its default name "Table". UNION also drops rows that are exact
        /// duplicates.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataSet GetExcelData(string strFile, List<string> lstSheetName, bool firstRowIsHeader = false)
        {
            if (File.Exists(strFile))
            {
                DataSet pds = new DataSet();
                string strCon = string.Empty;

                using (OleDbConnection mycon = new OleDbConnection("provider=microsoft.jet.oledb.4.0;data source=" + strFile+ ";Extended Properties=\"Excel 8.0;HDR=" + (firstRowIsHeader ? "Yes" : "No") + "\";"))
                {
                    try
                    {
                        if (mycon.State == ConnectionState.Closed || mycon.State == ConnectionState.Broken)
                        {
                            mycon.Open();
                        }
                        //使用给定的连接和查询字符串初始化 OleDbDataAdapter 类的新的实例。
                        OleDbDataAdapter sqlada = new OleDbDataAdapter();
                        sqlada.SelectCommand = mycon.CreateCommand();                        
                        StringBuilder strSQL = new StringBuilder();
                        foreach (string item in lstSheetName)
                        {
                            // " union " goes before each item whose first position in the list is
                            // not 0. For example, ["A","B"] gives  (select * from [A$])  union
                            // (select * from [B$]) .
                            if (lstSheetName.IndexOf(item) != 0)
                            {
                                strSQL.Append(" union ");
                            }
                            strSQL.Append(" (select * from [");
                            strSQL.Append((item ?? string.Empty).Replace("]", string.Empty) + "$");
                            strSQL.Append("]) ");
                        }
                        // An empty list leaves the command text empty; Fill then throws and the
                        // general catch returns null.
                        sqlada.SelectCommand.CommandText = strSQL.ToString();
                        sqlada.Fill(pds);
                        mycon.Close();
                        mycon.Dispose();
                    }
                    catch (OleDbException exep)
                    {
                        MessageBox.Show("Excel数据导入失败：" + exep.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return null;
                    }
                    catch
                    {
                        MessageBox.Show("读取Excel数据发生错误,请关闭Excel后重新导入", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return null;
                    }
                }
                return pds;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Lists the sheet names the Jet provider reports as tables, trimmed to bare names because
        /// the GetExcelData overloads append "$" themselves. Only OleDbException is caught here;
        /// other errors reach the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetExcelSheets(string strFile)
        {
            if (File.Exists(strFile))
            {
                List<string> list = new List<string>();
                string strCon = string.Empty;
                using (OleDbConnection mycon = new OleDbConnection("provider=microsoft.jet.oledb.4.0;data source=" + strFile + ";Extended Properties=Excel 8.0;"))
                {
                    try
                    {
                        if (mycon.State == ConnectionState.Closed || mycon.State == ConnectionState.Broken)
                        {
                            mycon.Open();
                        }
                        // The four restrictions map to catalog, schema, table name and table type;
                        // only the type is fixed, to "TABLE".
                        DataTable dtb = mycon.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                        foreach (DataRow item in dtb.Rows)
                        {
                            string TableName = item["TABLE_NAME"].ToString();
                            // Names holding Print_Title, Function_Definition or Auto_Recover
                            // anywhere are skipped.
                            if ((TableName.IndexOf("Print_Title") >= 0 || TableName.IndexOf("Function_Definition") >= 0) || (TableName.IndexOf("Auto_Recover") >= 0))
                            {
                                continue;
                            }
                            // Quotes are stripped before the "$" check because a quoted name keeps
                            // the "$" inside the quotes. For example, 'My Sheet$' becomes My
                            // Sheet$ and then My Sheet.
                            if (TableName.StartsWith("'"))    // 过滤掉有问题的列表
                            {
                                TableName = TableName.Remove(0, 1);
                            }
                            if (TableName.EndsWith("'"))
                            {
                                TableName = TableName.Remove(TableName.Length - 1);
                            }

                            // Names without a trailing "$" are added unchanged.
                            if (TableName.EndsWith("$"))
                            {
                                TableName = TableName.Remove(TableName.Length - 1);
                            }
                            list.Add(TableName);
                        }
                        mycon.Close();
                        mycon.Dispose();
                    }
                    catch (OleDbException exep)
                    {
                        MessageBox.Show("Excel数据导入失败：" + exep.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return null;
                    }
                }
                return list;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 取得excel里的工作表名称
        /// </summary>
        /// <param name="strFile"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetExcelSheetsOfCell(string strFile)
        {
            // Loads the workbook with Aspose.Cells and returns its sheet names unmodified, in
            // workbook order. A failing Open throws to the caller.
            if (File.Exists(strFile))
            {
                List<string> list = new List<string>();
                Workbook workbook = new Workbook();//工作簿 
                workbook.Open(strFile);//打开excel

                foreach (Aspose.Cells.Worksheet sheet in workbook.Worksheets)
                {
                    list.Add(sheet.Name);
                }
                workbook = null;
                return list;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 取得excel里每行数据
        /// </summary>
        /// <param name="strFile"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataSet GetExcelDataOfCell(string strFile, string sheetName, bool firstRowIsHeader = false)
        {
            // There is no file check here: a missing or unreadable file throws from Open, and the
            // catch only rethrows. On success the DataSet holds exactly one table.
            DataSet pds = new DataSet();
            bool firstRowIsHeader1 = false;

            DataTable dtrAll = new DataTable();

            try
            {
                Workbook workbook = new Workbook();//工作簿 
                workbook.Open(strFile);//打开excel

                Worksheet sheet = null;

                // The match is exact and case-sensitive, and the first sheet with that name wins.
                // If none matches, sheet stays null and reading its Cells below throws.
                foreach (Aspose.Cells.Worksheet item in workbook.Worksheets)
                {
                    if (item.Name == sheetName)
                    {
                        sheet = item;
                        break;
                    }
                }

                Aspose.Cells.Cells cells = sheet.Cells;//单元格 

                int firstRow = 0;
                int firstIndex = 0;

                // MaxDataRow is the zero-based index of the last row with data, so the export runs
                // only when data reaches past the first row. Otherwise the empty table created
                // above is added. The range covers rows 0..MaxDataRow and columns
                // 0..MaxDataColumn, so MaxDataRow 9 and MaxDataColumn 4 give 10 rows by 5 columns,
                // each value exported as a string.
                if (cells.MaxDataRow > 0)
                {
                    dtrAll = cells.ExportDataTableAsString(firstRow, firstIndex, cells.MaxDataRow + 1, cells.MaxDataColumn + 1, firstRowIsHeader1);
                }

                pds.Tables.Add(dtrAll);
                workbook = null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return pds;
        }

        /// <summary>
        /// Tidies an .xlsx export in place according to dicReport. For listed sheets it sets print
        /// title rows, clears marker text and deletes empty rows below the header block. It can
        /// then rewrite cell styles on every sheet, and it always selects the first sheet and
        /// overwrites the file. A missing file or one whose extension is not .xlsx (compared
        /// case-insensitively) is left alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ResetExcelSet(string strFile, Dictionary<string, ReportExcelInfo> dicReport, bool IsDelEmptyRowAndCol = true, bool IsAutoRows = true)
        {
            if (!File.Exists(strFile) || Path.GetExtension(strFile).ToLower() != ".xlsx")  // 判断是不是xlsx格式文件
            {
                return;
            }

            List<string> list = new List<string>();
            Workbook workbook = new Workbook();//工作簿 
            workbook.Open(strFile);//打开excel

            bool exist_dwzj = false;
            // exist_dwzj only affects the empty-row deletion for sheets whose name contains
            // 排色计划清单.
            if (dicReport.Count > 0)
            {
                // True when at least one key contains "单位装卷".
                exist_dwzj = dicReport.Any(u => u.Key.Contains("单位装卷"));
            }

            if (IsDelEmptyRowAndCol)
            {
                //  删除无用行，无用列
                foreach (Aspose.Cells.Worksheet sheet1 in workbook.Worksheets)
                {
                    // Sheets that no entry's ListSheetName holds (exact name match) are left
                    // untouched here.
                    if (dicReport.All(t => !t.Value.ListSheetName.Contains(sheet1.Name)))
                    {
                    }
                    else
                    {
                        // If several entries list the same sheet, the first in dictionary
                        // enumeration order supplies its settings.
                        var kv = dicReport.FirstOrDefault(t => t.Value.ListSheetName.Contains(sheet1.Name));
                        if (kv.Value.HeadNum > 0)// 打印页眉设置
                        {
                            // For example, HeadNum 3 gives "$1:$3", which repeats rows 1 to 3 at
                            // the top of every printed page.
                            sheet1.PageSetup.PrintTitleRows = "$1:$" + kv.Value.HeadNum;
                            bool IsSetHeadNum = false;
                            // Each header row is scanned left to right up to the last used column.
                            // In each row, only the first cell containing 据实下机记数 is blanked before
                            // that row's scan stops, so several header rows can each lose one
                            // marker.
                            for (int rux = 0; rux < kv.Value.HeadNum; rux++)
                            {
                                for (int dyi = 0; dyi < sheet1.Cells.MaxDataColumn + 1; dyi++)
                                {
                                    if (sheet1.Cells.Rows[rux][dyi].Value != null && sheet1.Cells.Rows[rux][dyi].Value.ToString().Contains("据实下机记数"))
                                    {
                                        IsSetHeadNum = true;
                                        sheet1.Cells[rux, dyi].PutValue("");
                                        break;
                                    }
                                }
                            }

                            if (IsSetHeadNum)
                            {
                                // The page header text is set only when a marker was found, and it
                                // goes into header section 2.
                                sheet1.PageSetup.HeaderMargin = 2.3;
                                sheet1.PageSetup.SetHeader(2, "按装卷类型设计需求确定下机记数(支)");
                            }
                        }

                        if (kv.Value.IsByxj)
                        {
                            // 据实下机，清空末尾的统计记录行
                            int delLastRow = 0;
                            // Scans at most the last ten rows from the bottom up and stops at row
                            // 0. The loop keeps going after a hit, so delLastRow ends as the
                            // highest matching row. For example, MaxDataRow 50 checks rows 50 down
                            // to 41, and hits at 48 and 43 leave 43.
                            for (int rux = sheet1.Cells.MaxDataRow; rux > sheet1.Cells.MaxDataRow - 10; rux--)
                            {
                                if (rux < 0) { break; }
                                for (int dyi = 0; dyi < sheet1.Cells.MaxDataColumn + 1; dyi++)
                                {
                                    if (sheet1.Cells.Rows[rux][dyi].Value != null && sheet1.Cells.Rows[rux][dyi].Value.ToString().Contains("规格始"))
                                    {
                                        delLastRow = rux;
                                        break;
                                    }
                                }
                            }
                            // A hit in row 0 counts as no hit. The cleared row then holds empty
                            // strings, which the pass below treats as empty, so the row is deleted
                            // if it lies below the header rows.
                            if (delLastRow > 0)
                            {
                                for (int dyi = 0; dyi < sheet1.Cells.MaxDataColumn + 1; dyi++)
                                {
                                    sheet1.Cells[delLastRow, dyi].PutValue("");
                                }
                            }
                        }

                        // Walks from the last data row up to row HeadNum, so header rows are never
                        // deleted. DeleteRow shifts the rows beneath upward, and going bottom-up
                        // means no row still to be visited moves.
                        for (int i = sheet1.Cells.MaxDataRow; !(i < kv.Value.HeadNum); i--)// i= sheet1.Cells.MaxDataRow 向上循环 从后往前
                        {
                            for (int j = 0; j < sheet1.Cells.MaxDataColumn + 1; j++)
                            {
                                // A cell counts as filled when its value is non-null and its text
                                // is non-empty; the first filled cell ends the check and keeps the
                                // row.
                                if (sheet1.Cells.Rows[i][j].Value != null && !string.IsNullOrEmpty(sheet1.Cells.Rows[i][j].Value.ToString()))
                                {
                                    break;
                                }

                                // Reaching the last column here means every cell in the row was
                                // empty.
                                if (j == sheet1.Cells.MaxDataColumn)
                                {
                                    //单位装卷时，排色计划清单中首列有值的行不删除
                                    if (exist_dwzj && sheet1.Name.Contains("排色计划清单") && sheet1.Cells.Rows[i][0].Value != null && sheet1.Cells.Rows[i][j].Value == null)
                                    {
                                        // A filled first cell would already have ended the scan.
                                        // So this keep rule only applies when column 0 holds a
                                        // non-null value with empty text, such as an empty string
                                        // from PutValue(""), and the last cell is null.
                                        break;
                                    }

                                    sheet1.Cells.DeleteRow(i);
                                }
                            }
                        }
                    }
                }
            }

            if (IsAutoRows)
            {
                // Runs over every worksheet, not only those listed in dicReport.
                foreach (Aspose.Cells.Worksheet sheet1 in workbook.Worksheets)
                {
                    // 规格裁切工艺设计表不处理
                    if (sheet1.Name.Contains("规格裁切工艺设计"))
                    {
                        continue;
                    }

                    // Covers the used range left after deletions, rows 0..MaxDataRow by columns
                    // 0..MaxDataColumn.
                    for (int i = 0; i < sheet1.Cells.MaxDataRow + 1; i++)
                    {
                        for (int j = 0; j < sheet1.Cells.MaxDataColumn + 1; j++)
                        {
                            //设置单元格字体大小不变  
                            Aspose.Cells.Style sty = sheet1.Cells.Rows[i][j].GetStyle();
                            sty.Font.Size = sty.Font.Size;
                            sheet1.Cells.Rows[i][j].SetStyle(sty);
                        }
                    }
                }
            }

            //  默认首个工作簿显示
            workbook.Worksheets[0].IsSelected = true;
            foreach (Worksheet sheet in workbook.Worksheets)
            {
                if (sheet != workbook.Worksheets[0])
                {
                    sheet.IsSelected = false;
                }
            }

            //导出到excel
            using (MemoryStream ms = workbook.SaveToStream())
            {
                // The whole workbook is serialized to memory before FileMode.Create truncates the
                // file, so an exception anywhere earlier leaves the file as it was.
                byte[] buffer = ms.ToArray();
                using (FileStream fs = new FileStream(strFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Close();
                }
            }
            workbook = null;
        }

        /// <summary>
        /// Writes hidden cell comments or formulas into an .xlsx file in place, from ListInfo
        /// entries; a missing or non-.xlsx file is ignored. Because the name part is matched with
        /// Contains, one entry can write into several sheets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetTsAnGsToExel_SzdtZbkzj(string strFile, List<string> ListInfo)
        {
            if (!File.Exists(strFile) || Path.GetExtension(strFile).ToLower() != ".xlsx")  // 判断是不是xlsx格式文件
            {
                return;
            }
            List<string> list = new List<string>();
            Workbook workbook = new Workbook();//工作簿 
            workbook.Open(strFile);//打开excel
            int errorIndex = 0;

            foreach (Aspose.Cells.Worksheet sheet1 in workbook.Worksheets)
            {
                // Once a sheet name contains the name part of any entry, only the entries naming
                // it are written into that sheet.
                if (ListInfo.Any(t => sheet1.Name.Contains(t.Split('@')[0])))
                {
                    foreach (string item in ListInfo)
                    {
                        errorIndex++;
                        // SheetName@Row:ColIndex@IsTs@Text      如：FBI生产台账排色@2:22@true@错误错误
                        string[] arr = item.Split('@');
                        // The text part may not contain "@": extra parts make the count differ
                        // from 4, and the entry is silently skipped.
                        if (arr.Count() != 4)
                        {
                            continue;
                        }
                        if (!sheet1.Name.Contains(arr[0]))
                        {
                            continue;
                        }
                        // Row and column are zero-based, so "2:22" addresses cell W3. A
                        // non-numeric index or a missing ":" throws here, and then the file is not
                        // written.
                        int Index_Row = int.Parse(arr[1].Split(':')[0]);
                        int Index_Col = int.Parse(arr[1].Split(':')[1]);
                        // bool.Parse accepts only true or false in any letter case; anything else
                        // throws.
                        if (bool.Parse(arr[2]))
                        {
                            // The cell's A1-style name is the key for adding the comment and for
                            // setting its text, visibility and auto-size.
                            sheet1.Comments.Add(sheet1.Cells[Index_Row, Index_Col].Name);
                            sheet1.Comments[sheet1.Cells[Index_Row, Index_Col].Name].Note = arr[3];
                            sheet1.Comments[sheet1.Cells[Index_Row, Index_Col].Name].IsVisible = false;
                            sheet1.Comments[sheet1.Cells[Index_Row, Index_Col].Name].AutoSize = true;
                        }
                        else
                        {
                            // Empty text leaves the cell as it is; otherwise the text becomes the
                            // cell's formula verbatim.
                            if (!string.IsNullOrEmpty(arr[3]))
                                sheet1.Cells.Rows[Index_Row][Index_Col].Formula = arr[3];
                        }
                    }
                }

            }
            //导出到excel
            using (MemoryStream ms = workbook.SaveToStream())
            {
                byte[] buffer = ms.ToArray();
                using (FileStream fs = new FileStream(strFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Appends the worksheets of each other workbook in listexcel to the first one, then
        /// selects its first sheet and overwrites the first file. An empty list throws at
        /// listexcel[0]. Entries that equal the first path as strings are skipped, but any other
        /// path listed twice is combined twice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ExcelsMerge(List<string> listexcel)
        {
            string topgat = listexcel[0];
            Workbook temp2 = new Workbook();//工作簿 
            temp2.Open(topgat);//打开excel
            foreach (string str in listexcel)
            {
                if (str == topgat)
                {
                    continue;
                }
                Workbook temp1 = new Workbook();//工作簿 
                temp1.Open(str);//打开excel
                temp2.Combine(temp1);
            }
            temp2.Worksheets[0].IsSelected = true;
            foreach (Worksheet sheet in temp2.Worksheets)
            {
                if (sheet != temp2.Worksheets[0])
                {
                    sheet.IsSelected = false;
                }
            }
            //导出到excel
            using (MemoryStream ms = temp2.SaveToStream())
            {
                byte[] buffer = ms.ToArray();
                using (FileStream fs = new FileStream(topgat, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Close();
                }
            }
            // The returned path is the first input, which now holds the merged workbook.
            return topgat;
        }
    }

    /// <summary>
    /// 报表导出设置类
    /// </summary>
    public class ReportExcelInfo
    {
        /// <summary>
        /// Rows at the top used as print titles and kept out of empty-row deletion. With 0, no
        /// title rows or marker scan are set up, and deletion can reach row 0.
        /// </summary>
        public int HeadNum { get; set; } = 0;
        /// <summary>
        /// When true, ResetExcelSet blanks the 规格始 row found near the bottom of the sheet.
        /// </summary>
        public bool IsByxj { get; set; } = false;
        /// <summary>
        /// Exact, case-sensitive sheet names these settings apply to, matched with List.Contains.
        /// </summary>
        public List<string> ListSheetName { get; set; } = new List<string>();
    }
}
