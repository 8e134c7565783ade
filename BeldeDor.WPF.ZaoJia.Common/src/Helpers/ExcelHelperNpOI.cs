/*
 * Reads Excel workbooks through NPOI into sheet-name lists and ADO.NET tables.
 * GetExcelSheetsOfNpOI tries the binary .xls reader and then the .xlsx reader, while the two
 * DataSet methods pick the reader by file extension. The DataSet methods then hand each named
 * sheet to GetExcelToDataTable, which builds columns from the first physical row and copies each
 * later row that has any non-empty cell. GetCellValue turns each cell into a bool, double, string
 * or other plain value. Each call opens and closes the file itself, so the methods share no state
 * and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    /// 公共 读取Excel
    /// </summary>
    public class ExcelHelperNpOI
    {
        /// <summary>
        /// 获取sheet的名称
        /// </summary>
        /// <param name="strFile"></param>
        /// <returns></returns>
        public static List<string> GetExcelSheetsOfNpOI(string strFile)
        {
            // A missing file gives null rather than an empty list, so callers must check for null
            // before using the result.
            if (!File.Exists(strFile))
            {
                return null;
            }

            List<string> strPath = new List<string>();

            //所有的Excel文件
            try
            {
                // The file is first parsed as a binary .xls workbook. Any exception in that
                // attempt falls to the catch, which reopens the file from the start and parses it
                // as .xlsx. An exception from the second attempt is not caught and reaches the
                // caller.
                using (FileStream ls_fs = System.IO.File.OpenRead(strFile))
                {
                    NPOI.HSSF.UserModel.HSSFWorkbook ls_hssfworkbook = new NPOI.HSSF.UserModel.HSSFWorkbook(ls_fs);
                    // Names are added in workbook order, so index j in the returned list matches
                    // GetSheetAt(j).
                    for (int j = 0; j < ls_hssfworkbook.NumberOfSheets; j++)
                    {
                        NPOI.SS.UserModel.ISheet ls_sheet = ls_hssfworkbook.GetSheetAt(j);
                        strPath.Add(ls_sheet.SheetName);
                    }
                }
            }
            catch
            {
                using (FileStream ls_fs = System.IO.File.OpenRead(strFile))
                {
                    NPOI.XSSF.UserModel.XSSFWorkbook ls_hssfworkbook = new NPOI.XSSF.UserModel.XSSFWorkbook(ls_fs);
                    for (int j = 0; j < ls_hssfworkbook.NumberOfSheets; j++)
                    {
                        NPOI.SS.UserModel.ISheet ls_sheet = ls_hssfworkbook.GetSheetAt(j);
                        strPath.Add(ls_sheet.SheetName);
                    }
                }
            }

            return strPath;
        }

        /// <summary>
        /// excel文件到dataset
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="sheetName"></param>
        /// <param name="isFirstRowColumn"></param>
        /// <returns></returns>
        public static DataSet GetExcelToDataSet(string strFile, string sheetName, bool isFirstRowColumn = true)
        {
            // Returns a DataSet holding exactly one table filled from the named sheet. A name that
            // matches no sheet yields an empty table with no columns, because GetExcelToDataTable
            // does nothing for a null sheet.
            DataSet ls_ds = new DataSet();
            DataTable data = new DataTable();
            try
            {
                using (FileStream ls_fileStream = new FileStream(strFile, FileMode.Open, FileAccess.Read))
                {
                    NPOI.SS.UserModel.IWorkbook excelWD;
                    // Only a ".xls" suffix, compared case-insensitively, goes straight to the
                    // binary reader. Every other name tries .xlsx first and falls back to the
                    // binary reader on the same stream.
                    if (strFile.ToLower().EndsWith(".xls"))
                    {
                        try
                        {
                            excelWD = new NPOI.HSSF.UserModel.HSSFWorkbook(ls_fileStream);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                    else
                    {
                        try
                        {
                            excelWD = new NPOI.XSSF.UserModel.XSSFWorkbook(ls_fileStream);
                        }
                        catch
                        {
                            excelWD = new NPOI.HSSF.UserModel.HSSFWorkbook(ls_fileStream);
                        }

                    }
                    NPOI.SS.UserModel.ISheet ls_sheet = excelWD.GetSheet(sheetName);

                    GetExcelToDataTable(ls_sheet, data, isFirstRowColumn);
                    ls_ds.Tables.Add(data);
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ls_ds;
        }

        /// <summary>
        /// 读取excel转为table
        /// </summary>
        /// <param name="ls_sheet"></param>
        /// <param name="ls_dt"></param>
        /// <param name="isFirstRowColumn"></param>
        private static void GetExcelToDataTable(NPOI.SS.UserModel.ISheet ls_sheet, DataTable ls_dt, bool isFirstRowColumn)
        {
            // Columns are built from cell positions, so column j of the table holds cell j of each
            // row and values line up by index, not by header text.
            if (ls_sheet != null)
            {
                // This takes the first physical row. A sheet with no rows leaves the table with
                // no columns.
                NPOI.SS.UserModel.IRow headerRow = ls_sheet.GetRow(ls_sheet.FirstRowNum);
                if (headerRow == null)
                    return;
                List<int> stringColumnList = new List<int>();
                // The column count is 20 when the header row's LastCellNum is 10 or less,
                // otherwise the header's LastCellNum, and the last row can widen it further.
                // Example: a header with LastCellNum 5 and a last row with 25 gives 25 columns; a
                // header with 12 and a last row with 8 gives 12.
                var maxColumn = (headerRow.LastCellNum <= 10) ? 20 : headerRow.LastCellNum;
                NPOI.SS.UserModel.IRow headerRowNext = ls_sheet.GetRow(ls_sheet.LastRowNum);
                if (headerRowNext.LastCellNum > maxColumn)
                    maxColumn = headerRowNext.LastCellNum;
                for (int j = 0; j < maxColumn; j++)
                {
                    object headerValue = GetCellValue(headerRow.GetCell(j));

                    // An empty header cell gets a generated name ending in its index, so column 3
                    // becomes "ExcelNotColumnName3" and every position still has a column.
                    // Repeated header texts make Columns.Add throw a DuplicateNameException.
                    if (headerValue == null || headerValue.ToString() == string.Empty)
                    {
                        ls_dt.Columns.Add(new DataColumn("ExcelNotColumnName" + j.ToString()));
                    }
                    else
                        ls_dt.Columns.Add(new DataColumn(headerValue.ToString()));
                    stringColumnList.Add(j);
                }
                // With isFirstRowColumn true, reading starts one past the header row; with false,
                // the header row is also read as data. Rows up to and including LastRowNum are
                // visited.
                for (int i = (ls_sheet.FirstRowNum) + (isFirstRowColumn ? 1 : 0); i <= ls_sheet.LastRowNum; i++)
                {
                    DataRow ls_dr = ls_dt.NewRow();
                    bool bln = false;
                    foreach (var item in stringColumnList)
                    {
                        // A missing row or a missing cell leaves that field unset rather than
                        // failing.
                        if (ls_sheet.GetRow(i) != null && ls_sheet.GetRow(i).GetCell(item) != null)
                        {
                            ls_dr[item] = GetCellValue(ls_sheet.GetRow(i).GetCell(item));
                            if (ls_dr[item] != null && ls_dr[item].ToString() != string.Empty)
                            {
                                bln = true;
                            }
                        }
                    }
                    // bln records whether any cell in the row read back non-empty. Rows whose
                    // cells are all missing or blank are dropped, so the table can have fewer rows
                    // than the sheet's row range.
                    if (bln)
                    {
                        ls_dt.Rows.Add(ls_dr);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same reader choice as GetExcelToDataSet but adds one table per requested name,
        /// in the order of ListsheetNames. A name with no matching sheet still adds an empty table,
        /// so table i always corresponds to ListsheetNames[i].
        /// </summary>
        public static DataSet GetExcelToDataSetMax(string strFile, List<string> ListsheetNames, bool isFirstRowColumn = true)
        {
            DataSet ls_ds = new DataSet();
            try
            {
                using (FileStream ls_fileStream = new FileStream(strFile, FileMode.Open, FileAccess.Read))
                {
                    NPOI.SS.UserModel.ISheet ls_sheet;
                    NPOI.SS.UserModel.IWorkbook excelWD;
                    if (strFile.ToLower().EndsWith(".xls"))
                    {
                        try
                        {
                            excelWD = new NPOI.HSSF.UserModel.HSSFWorkbook(ls_fileStream);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                    else
                    {
                        try
                        {
                            excelWD = new NPOI.XSSF.UserModel.XSSFWorkbook(ls_fileStream);
                        }
                        catch
                        {
                            excelWD = new NPOI.HSSF.UserModel.HSSFWorkbook(ls_fileStream);
                        }

                    }
                    foreach (string sheetName in ListsheetNames)
                    {
                        ls_sheet = excelWD.GetSheet(sheetName);
                        DataTable ls_dt = new DataTable();
                        GetExcelToDataTable(ls_sheet, ls_dt, isFirstRowColumn);
                        ls_ds.Tables.Add(ls_dt);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ls_ds;
        }

        /// <summary>
        /// 指定单元格列类型之后获取值
        /// </summary>
        /// <param name="choice"></param>
        /// <returns></returns>
        private static object GetCellValue(NPOI.SS.UserModel.ICell choice)
        {
            // Blank and null cells give null, booleans a bool, text a string, errors the cell's
            // error code, and plain numbers a double.
            if (choice == null)
                return null;

            switch (choice.CellType)
            {
                case NPOI.SS.UserModel.CellType.Blank:
                    return null;
                case NPOI.SS.UserModel.CellType.Boolean:
                    return choice.BooleanCellValue;
                case NPOI.SS.UserModel.CellType.Numeric:
                    string ssc = choice.CellStyle.GetDataFormatString();
                    // A number whose format string starts with "yyyy" is returned as a string from
                    // double.ToString with that format. When the format contains "hh:mm", that
                    // part is removed and the rest trimmed, so "yyyy-mm-dd hh:mm" is applied as
                    // "yyyy-mm-dd".
                    if (ssc.StartsWith("yyyy"))
                    {
                        if (ssc.Contains("hh:mm") && !choice.NumericCellValue.ToString().Contains("hh:mm"))
                        {
                            return choice.NumericCellValue.ToString(ssc.Replace("hh:mm", "").Trim());
                        }
                        return choice.NumericCellValue.ToString(ssc);
                    }
                    return choice.NumericCellValue;
                case NPOI.SS.UserModel.CellType.String:
                    return choice.StringCellValue;
                case NPOI.SS.UserModel.CellType.Error:
                    return choice.ErrorCellValue;
                default:
                    // Formula cells come back as their cached result. Other types, and formulas
                    // without a numeric, text or boolean result, come back as the formula text
                    // with a leading "=".
                    if (choice.CellType == NPOI.SS.UserModel.CellType.Formula)
                    {
                        switch (choice.CachedFormulaResultType)
                        {
                            case NPOI.SS.UserModel.CellType.Numeric:
                                return choice.NumericCellValue;
                            case NPOI.SS.UserModel.CellType.String:
                                return choice.StringCellValue;
                            case NPOI.SS.UserModel.CellType.Boolean:
                                return choice.BooleanCellValue;
                        }
                    }
                    return "=" + choice.CellFormula;
            }
        }
    }
}
