/*
 * Reads Excel workbooks into DataSets or sheet-name lists, and rewrites workbooks in place. Two
 * routes exist. OLE DB methods build a connection string from decoded pieces around the file path,
 * show a message box on error and return null. Aspose.Cells Workbook methods instead let load and
 * lookup exceptions reach the caller. The rewriting methods load a workbook, change it, serialize
 * it to memory and then overwrite a file on disk; ResetExcelSet and ExcelsMerge also leave only
 * the first sheet selected. ResetExcelSet takes per-sheet settings from ReportExcelInfo entries,
 * matched to worksheets by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using Aspose.Cells;
using System.IO;
using System.Runtime.CompilerServices;
using StringResources;


namespace BeldeDor.Win.ZaoJiaDb.Common.Helpers
{
    /// <summary>
    /// All members are static and keep no state between calls, so each call opens and releases its
    /// own connection or workbook.
    /// </summary>
    public class ImportExcelData
    {        //sheetName:Excel工作表(Sheet1)
        //firstRowIsHeader:True = 第1行作标题(缺省),False = 第1行当作数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataSet GetExcelData(string strFile, string sheetName, bool firstRowIsHeader = false)
        {
            // A missing file returns null before any connection exists, so null means either "no
            // file" or "error already shown to the user".
            if (!System.IO.File.Exists(strFile))
                return null;
            DataSet ds = new DataSet();
            string strConn = string.Empty;
            // The file path is spliced between two decoded pieces as is; the connection is only
            // constructed here, and opening happens inside the try so open failures reach the
            // catch blocks.
            OleDbConnection cnnxls = new OleDbConnection(StringDecoder.Decode("MF0mnyVyE6t8XJG6sjET9FbK9PIcfU5LuN0JUqqGkSsy9kKwyJJuslTEptEUv64XBAm35cBqyf69gOmIAz9K+6MCgC4GuE0/ftRgQBYHnGjt1J3nK+VDSwWojdRJuJ8T+")+ strFile + StringDecoder.Decode("J+AS+3pHAg+pa4XUxx80,K6W5pHQJMgP4RUad2MCgAC5qpOcGWpC7NYISGV/0KmBiRQx6Qkg/M8bFBqdYo6vYvMh0l0m5XOosfYlZhZlQ4pHXSKioe4NIvrTFOYgNsJcEVjz8yA=="));
            try
            {
                // A freshly constructed connection is Closed, so this branch always opens it.
                if (cnnxls.State == ConnectionState.Broken || cnnxls.State == ConnectionState.Closed)
                {
                    cnnxls.Open();
                }

                OleDbDataAdapter oada = new OleDbDataAdapter();
                oada.SelectCommand = cnnxls.CreateCommand();
                string selectstr = StringDecoder.Decode("+8Ut/n9V9pgT9cJR:C53ww7fUITL");
                // The decoded query template is filled with the sheet name plus a decoded suffix,
                // the same suffix GetExcelSheets tests for at the end of schema names.
                selectstr = string.Format(selectstr, sheetName + StringDecoder.Decode("SvDFyJXxqfvCZnHs.vZ2uR/DJkd/9Q"));
                oada.SelectCommand.CommandText = selectstr;
                // The result table is named sheetName plus "$", so for "Sheet1" callers look up
                // ds.Tables["Sheet1$"].
                oada.Fill(ds, sheetName + "$");
                cnnxls.Close();
                cnnxls.Dispose();
            }
            catch (OleDbException Ex)
            {
                // The provider's message is appended to a decoded prefix; the caller gets null
                // instead of an exception.
                MessageBox.Show(StringDecoder.Decode("OsiTvPcXSz4dwlYVfo/m3NrkRueE2tLBFV,vdEn4CqHRJQVb0qR29M0") + Ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            catch//导入失败
            {
                // Any other exception is swallowed with a fixed decoded message, so null is the
                // only failure signal.
                MessageBox.Show(StringDecoder.Decode("aSdY4cJ+Wxaxlng5d/APTXz4pN7ftzHapWpw"), "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            finally
            {
                // Runs on every exit, including the return-null branches, so the connection is
                // released even after an error message.
                if (cnnxls != null)
                {
                    cnnxls.Dispose();
                }
            }

            return ds;
        }

        //sheetName:Excel工作表(Sheet1,Sheet2....)
        //firstRowIsHeader:True = 第1行作标题(缺省),False = 第1行当作数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataSet GetExcelData(string strFile, List<string> lstSheetName, bool firstRowIsHeader = false)
        {
            if (!System.IO.File.Exists(strFile))
                return null;
            DataSet ds = new DataSet();
            string strConn = string.Empty;
            OleDbConnection cnnxls = new OleDbConnection(StringDecoder.Decode("Vs8mnyVyE6t8XJG6sjET9FbK9PIcfU5LuN0JUqqGkSsy9kKwyJJuslTEptEUv64XBAm35cBqyf69gOmIAz9K+6MCgC4GuE0/ftRgQBYHnGjt1J3nK+VDSwWojdRJuJ8T+")+ strFile + StringDecoder.Decode("J+AS+3pHAg+pa4XUxx80,K6W5pHQJMgP4RUad2MCgAC5qpOcGWpC7NYISGV/0KmBiRQx6Qkg/M8bFBqdYo6vYvMh0l0m5XOosfYlZhZlQ4pHXSKioe4NIvrTFOYgNsJcEVjz8yA=="));
            try
            {
                if (cnnxls.State == ConnectionState.Broken || cnnxls.State == ConnectionState.Closed)
                {
                    cnnxls.Open();
                }

                OleDbDataAdapter oada = new OleDbDataAdapter();
                oada.SelectCommand = cnnxls.CreateCommand();
                StringBuilder strb = new StringBuilder();

                // Builds one command text holding a select statement per sheet name, in list
                // order.
                foreach (string strName in lstSheetName)
                {
                    // The decoded separator goes between consecutive statements and is skipped for
                    // the name at position 0.
                    if (lstSheetName.IndexOf(strName) != 0)
                    {
                        strb.Append(StringDecoder.Decode("9dH57Jl26vWKI20ZBaOwmg=="));
                    }

                    strb.Append("select * from ");
                    strb.Append(strName + StringDecoder.Decode("SvDFyJXxqfvCZnHs.vZ2uR/DJkd/9Q"));
                    strb.Append(" ");
                }

                oada.SelectCommand.CommandText = strb.ToString();
                // Without a table name the adapter gives its tables default names ("Table",
                // "Table1", ...) rather than sheet names, in the order results come back.
                oada.Fill(ds);
                cnnxls.Close();
                cnnxls.Dispose();
            }
            catch (OleDbException Ex)
            {
                MessageBox.Show(StringDecoder.Decode("OsiTvPcXSz4dwlYVfo/m3NrkRueE2tLBFV,vdEn4CqHRJQVb0qR29M0") + Ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            catch//导入失败
            {
                MessageBox.Show(StringDecoder.Decode("aSdY4cJ+Wxaxlng5d/APTXz4pN7ftzHapWpw"), "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            finally
            {
                if (cnnxls != null)
                {
                    cnnxls.Dispose();
                }
            }

            return ds;
        }//获取所有Excel工作表名

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetExcelSheets(string strFile)
        {
            if (!System.IO.File.Exists(strFile))
                return null;
            List<string> lstShName = new List<string>();
            string strConn = string.Empty;

            OleDbConnection cnnxls = new OleDbConnection(StringDecoder.Decode("v807O4QDTVPizsMtSC5fUBle/OAXZdHJ27sHjvPes8axZMkkCMCP3k9osnHAw6jCpmAXDQvG7F9GVGoe0Ak9bn7+IXQSVI0aaktqAD7EIm6lVYCVrsJiDxa65/IhIqIEByXlaq206eFbL07pe6LGyQ==") + strFile + StringDecoder.Decode("J+AS+3pHAg+pa4XUxx80,K6W5pHQJMgP4RUad2MCgAC5qpOcGWpC7NYISGV/0KmBiRQx6Qkg/M8bFBqdYo6vYvMh0l0m5XOosfYlZhZlQ4pHXSKioe4NIvrTFOYgNsJcEVjz8yA=="));
            try
            {
                if (cnnxls.State == ConnectionState.Broken || cnnxls.State == ConnectionState.Closed)
                {
                    cnnxls.Open();
                }
                // In the OLE DB Tables schema the restriction slots are catalog, schema, table
                // name and table type; only the type is restricted, with a decoded value.
                Guid schemaID = OleDbSchemaGuid.Tables;
                object[] restrictions = new object[] { null, null, null,StringDecoder.Decode("r/4TQng/S8ls+IkJLPj6JRkM") };
                DataTable dtSheetName = cnnxls.GetOleDbSchemaTable(schemaID, restrictions);

                foreach (DataRow dr in dtSheetName.Rows)
                {
                    // Each schema row's name is read from a decoded column.
                    string strValue = dr[StringDecoder.Decode("yXk53BCEAInTH0JGuCixAA==")].ToString();

                    // Names containing any of the three decoded markers are left out of the
                    // result.
                    if (strValue.IndexOf(StringDecoder.Decode("YrDjaQUVUS4FF4hO3G+xNrD+S8/+emVNscp5,72QtLc="))>=0 ||
                        strValue.IndexOf(StringDecoder.Decode("06wKbJZClzDEFW7LeaXU3wcWkWKgzmPTVaHoPw9WO3k="))>=0 ||
                        strValue.IndexOf(StringDecoder.Decode("4jD2WVf+kD+iOjx3cD2Pz6ZGhg8Q9W8aU0QNfiR9cwB0NMYjlTuWnDs=")) >= 0)
                    {
                        continue;
                    }

                    // Each trim removes one character, and the tests run in order on the already
                    // trimmed value, so one name can lose one leading and up to two trailing
                    // characters.
                    if (strValue.StartsWith(StringDecoder.Decode("AkXF92gqNd5l5nVSI1POow98CH4Qo87y")))
                    {
                        strValue = strValue.Remove(0, 1);
                    }

                    if(strValue.EndsWith(StringDecoder.Decode("AkXF92gqNd5l5nVSI1POown+fY9gXNga")))
                    {
                        strValue = strValue.Remove(strValue.Length - 1);
                    }
                    if (strValue.EndsWith(StringDecoder.Decode("SvDFyJXxqfvCZnHs.vZ2uR/DJkd/9Q")))
                    {
                        strValue = strValue.Remove(strValue.Length - 1);
                    }
                    lstShName.Add(strValue);
                }
                cnnxls.Close();
                cnnxls.Dispose();

            }
            catch (OleDbException Ex)
            {
                // Only OleDbException is caught here; any other exception propagates after the
                // finally block disposes the connection.
                MessageBox.Show(StringDecoder.Decode("OsiTvPcXSz4dwlYVfo/m3NrkRueE2tLBFV,vdEn4CqHRJQVb0qR29M0") + Ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            finally
            {
                if (cnnxls != null)
                {
                    cnnxls.Dispose();
                }
            }
            return lstShName;
        }
        //获取所有的Excel名sheet
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetExcelSheetsOfCell(string strFile)
        {
            // Unlike the OLE DB methods, nothing is caught, so a file that fails to load throws to
            // the caller.
            if (!File.Exists(strFile))
            {
                return null;
            }
            List<string> lstShName = new List<string>();
 
            Workbook book = new Workbook(strFile);
            // Names come back in the order of the workbook's Worksheets collection.
            foreach (Worksheet sheet in book.Worksheets)
            {
                lstShName.Add(sheet.Name);
            }
            book = null;
            return lstShName;
        }
        //获取工作表数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataSet GetExcelDataOfCell(string strFile, string sheetName, bool firstRowIsHeader = false)
        {
            // A successful call yields a DataSet with exactly one table, possibly empty.
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                Workbook book = new Workbook(strFile);
                Worksheet sheet = null;
                foreach (Worksheet shet in book.Worksheets)
                {
                    // Exact, case-sensitive match; the first match wins. With no match sheet stays
                    // null, reading its Cells throws, and the catch passes that on.
                    if (shet.Name == sheetName)
                    {
                        sheet = shet;
                        break;
                    }
                }
                Cells cell = sheet.Cells;
                int iStart = 0;
                int iColumm = 0;
                // MaxDataRow is the zero-based index of the last row holding data, so requiring >
                // 0 means a sheet with data only in row 0 yields an empty table.
                if (cell.MaxDataRow > 0)
                {
                    // Exports from A1 as strings; with MaxDataRow 4 and MaxDataColumn 2 that is 5
                    // rows by 3 columns. False keeps row 0 as data, so columns get default names.
                    dt = cell.ExportDataTableAsString(iStart, iColumm, cell.MaxDataRow + 1, cell.MaxDataColumn + 1, false);
                } 
                // The table is added whether or not it was filled.
                ds.Tables.Add(dt);
                book = null;
            }
            catch (Exception ex)
            {
                // Rethrowing means callers see load and lookup exceptions rather than a null
                // result.
                throw ex;
            }
            return ds;
        }
        //获取多个工作表多个数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataSet GetExcelDataOfCellMax(string strFile, List<string> ListsheetNames, bool firstRowIsHeader = false)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                Workbook book = new Workbook(strFile);
                Worksheet sheet = null;
                // One table per requested name, in list order, so ds.Tables[k] matches
                // ListsheetNames[k].
                foreach (string strsheetName in ListsheetNames)
                {
                    // A fresh table each pass makes a sheet below the row threshold add an empty
                    // table, keeping positions aligned with the name list.
                    dt = new DataTable();
                    sheet = null;
                    foreach (Worksheet shet in book.Worksheets)
                    {
                        if (shet.Name == strsheetName)
                        {
                            sheet = shet;
                            break;
                        }
                    }
                    // An unmatched name throws here and aborts the whole call; no partial DataSet
                    // is returned.
                    Cells cell = sheet.Cells;
                    int iStart = 0;
                    int iColumm = 0;
                    if (cell.MaxDataRow > 0)
                    {
                        dt = cell.ExportDataTableAsString(iStart, iColumm, cell.MaxDataRow + 1, cell.MaxDataColumn + 1, false);
                    }
                   
                    ds.Tables.Add(dt);
                }
                book = null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ResetExcelSet(string strFile,Dictionary<string,ReportExcelInfo> dicReport, bool IsDelEmptyRowAndCol = true, bool IsAutoRows = true)
        {
            // Returns silently when the file is missing or its lower-cased extension differs from
            // the decoded one.
            if (!File.Exists(strFile) || Path.GetExtension(strFile).ToLower() != StringDecoder.Decode("UqSEdDbBfuK+pVlG2oGftA=="))
            {
            
                return;
            }
            List<string> lstShName = new List<string>();
            Workbook book = new Workbook(strFile);
            //是否是开票明细
            bool IsKpmx = false;
            if (dicReport.Count > 0)
            {
                // Integer division makes this true only when every key contains the decoded text:
                // 3 of 3 gives 1, 2 of 3 gives 0.
                IsKpmx = dicReport.Count(h=>h.Key.Contains(StringDecoder.Decode("Gw0kjoQb9i+y0w00eqRzpxu5lqwNGlMSaPW4T772NZ4="))) / dicReport.Count > 0;
            } 
            if (IsDelEmptyRowAndCol)
            {
                foreach (Worksheet sheet1 in book.Worksheets)
                {
                    // Sheets not named by any entry are left untouched by the header and empty-row
                    // steps.
                    if (dicReport.All(h => !h.Value.ListSheetName.Contains(sheet1.Name)))
                    {
                        continue;
                    }
                    #region 每一个报表设置
                    {
                        // The first entry whose list contains the sheet name supplies the
                        // settings; later entries naming the same sheet are ignored.
                        KeyValuePair<string, ReportExcelInfo> item = dicReport.FirstOrDefault(h => h.Value.ListSheetName.Contains(sheet1.Name));
                        if (item.Value.HeadNum > 0)
                        {
                            // The top HeadNum rows become print title rows repeated on each
                            // printed page.
                            sheet1.PageSetup.PrintTitleRows = StringDecoder.Decode("4BtO0C4yQMEOKWhu8s+5M2dmIiSxKRvD8SOMVT7YLa8=") + item.Value.HeadNum;//设置标题
                            bool areNum = false;
                            for (int i = 0; i < item.Value.HeadNum; i++)
                            {
                                for (int j = 0; j < sheet1.Cells.MaxDataColumn + 1; j++)
                                {
                                    // Within each header row the first cell containing the decoded
                                    // marker is cleared; the break ends only that row, so each
                                    // header row clears at most one cell.
                                    if (sheet1.Cells.Rows[i][j].Value != null && sheet1.Cells.Rows[i][j].Value.ToString().Contains(StringDecoder.Decode("OitA4XnQZRGYzcKrtraf5Q==")))
                                    {
                                        areNum = true;
                                        sheet1.Cells[i, j].PutValue("");
                                        break;
                                    }
                                }
                            }
                            if (areNum)
                            {
                                sheet1.PageSetup.HeaderMargin = 2.3;
                                // Section 2 is the right part of the page header.
                                sheet1.PageSetup.SetHeader(2, StringDecoder.Decode("AqS3h/vhE35gb88WrxhBBX1HdoQ32doe"));//页眉为页码
                            }
                        }
                        if (item.Value.IsByxj)
                        {
                            int delIndex = 0;
                            // Scans up to ten rows from the bottom, stopping before row index -1.
                            for (int i = sheet1.Cells.MaxDataRow; i > sheet1.Cells.MaxDataRow - 10; i--)
                            {
                                if (i < 0)
                                {
                                    break;
                                }
                                for (int j = 0; j < sheet1.Cells.MaxDataColumn + 1; j++)
                                {
                                    if (sheet1.Cells.Rows[i][j].Value != null && sheet1.Cells.Rows[i][j].Value.ToString().Contains(StringDecoder.Decode("OfcLKBzjOHl5l65yQtu7zqE+Z6x/YST7")))
                                    {
                                        // Later matches overwrite earlier ones, so delIndex ends
                                        // at the topmost match: with MaxDataRow 20 and matches at
                                        // rows 18 and 15, row 15 is chosen.
                                        delIndex = i;
                                        break;
                                    }
                                }
                            }
                            // Row 0 is never cleared. The cells are emptied, not deleted, so the
                            // empty-row pass below can remove the row.
                            if (delIndex > 0)
                            {
                                for (int j = 0; j < sheet1.Cells.MaxDataColumn + 1; j++)
                                {
                                    sheet1.Cells[delIndex, j].PutValue("");
                                }
                            }
                        }
                        // Bottom-up order means deleting row i only shifts rows already checked;
                        // rows above HeadNum are never deleted.
                        for (int i = sheet1.Cells.MaxDataRow; i >= item.Value.HeadNum; i--)
                        {
                            for (int j = 0; j < sheet1.Cells.MaxDataColumn + 1; j++)
                            {
                                // A cell counts as filled only when its value is non-null and its
                                // text is non-empty.
                                if (sheet1.Cells.Rows[i][j].Value != null && !string.IsNullOrEmpty(sheet1.Cells.Rows[i][j].Value.ToString()))
                                {
                                    break;
                                }
                                // Reaching the last column means every cell in the row was empty.
                                if (j == sheet1.Cells.MaxDataColumn)
                                {
                                    // When IsKpmx holds, a row on a sheet whose name contains the
                                    // decoded text is kept if its first cell holds an empty but
                                    // non-null value and its last cell is null.
                                    if (IsKpmx && sheet1.Name.Contains(StringDecoder.Decode("NXvtGZi9lveDi+J/4k57p9GWP9GfQEaQ")) && sheet1.Cells.Rows[i][0].Value != null && sheet1.Cells.Rows[i][j].Value == null)
                                    {
                                        //开票明细特殊
                                        break;
                                    }
                                    else
                                    {
                                        sheet1.Cells.DeleteRow(i);
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            if (IsAutoRows)
            {
                foreach (Worksheet sheet2 in book.Worksheets)
                {
                    // Sheets whose name contains the decoded text keep their font sizes.
                    if (sheet2.Name.Contains(StringDecoder.Decode("VeOqNopkgNxyj6pqkXpedA==")))
                    {
                        continue;
                    }
                    for (int i = 0; i < sheet2.Cells.MaxDataRow + 1; i++)//+1因为最大值比实际小，所以MaxR需要用Max+1
                    {
                        for (int j = 0; j < sheet2.Cells.MaxDataColumn + 1; j++)
                        {
                            Style style2 = sheet2.Cells.Rows[i][j].GetStyle();
                            // Applies to every cell in the used range, including empty ones; size
                            // 10 becomes 9, and each further call shrinks it again.
                            style2.Font.Size = style2.Font.Size - 1;
                            sheet2.Cells.Rows[i][j].SetStyle(style2);
                        }
                    }
                }
            }
            // Only the first sheet is left selected, so the saved file opens on it.
            book.Worksheets[0].IsSelected = true;
            foreach (Worksheet sheet3 in book.Worksheets)
            {
                if (sheet3 == book.Worksheets[0])
                {
                    continue;
                }
                sheet3.IsSelected = false;
            }
            // The whole workbook is serialized to memory before FileMode.Create truncates the
            // original file and the bytes overwrite it.
            using (MemoryStream stream = book.SaveToStream())
            {
                byte[] buffer = stream.ToArray();

                using (FileStream fs = new FileStream(strFile, FileMode.Create, FileAccess.Write))
                {
                    //将流的内容写入文件  
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Close();
                }
            }
            book = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetTsAnGsToExel_SzdtZbkzj(string strFile, List<string> ListInfo)
        { 
            // Same silent return as ResetExcelSet for a missing file or another extension.
            if (!File.Exists(strFile) || Path.GetExtension(strFile).ToLower() != StringDecoder.Decode("UqSEdDbBfuK+pVlG2oGftA=="))
            {
              
                return;
            }
            List<string> lstShName = new List<string>();
            Workbook book = new Workbook(strFile);
            int iInfo = 0;
            foreach (Worksheet sheet1 in book.Worksheets)
            {
                
                // A sheet qualifies when its name contains the key of any entry. Only the
                // well-formed entries whose key it contains are then written to that sheet.
                if (ListInfo.Any(h => sheet1.Name.Contains(h.Split(new char[] { '@' })[0])))
                {
                    // Each entry has the form key@row:col@flag@text; entries without exactly four
                    // parts are skipped.
                    foreach (string str in ListInfo)
                    {
                        iInfo++;
                        string[] strValue = str.Split(new char[] {'@'});
                        if (strValue.Count() != 4)
                        {
                            continue;
                        }
                        if (!sheet1.Name.Contains(strValue[0]))
                        {
                            continue;
                        }
                        // Row and column are zero-based: "2:1" addresses cell B3. int.Parse and
                        // bool.Parse throw on bad text, and nothing catches it, so the file is not
                        // saved.
                        int m = int.Parse(strValue[1].Split(new char[] { ':' })[0]);
                        int n = int.Parse(strValue[1].Split(new char[] { ':' })[1]);
                        // A true flag attaches the text as a hidden, auto-sized cell comment.
                        if (bool.Parse(strValue[2]))
                        {
                            sheet1.Comments.Add(sheet1.Cells[m,n].Name);
                            sheet1.Comments[sheet1.Cells[m,n].Name].Note = strValue[3];
                            sheet1.Comments[sheet1.Cells[m, n].Name].IsVisible = false;
                            sheet1.Comments[sheet1.Cells[m, n].Name].AutoSize = true;
                           
                        }
                        else
                        {
                            // A false flag writes the text as the cell's formula; empty text
                            // leaves the cell as it was.
                            if(!string.IsNullOrEmpty(strValue[3]))
                                sheet1.Cells.Rows[m][n].Formula = strValue[3];
                        }
                    }
                }
            }
            // As in ResetExcelSet, the workbook is serialized to memory and then overwrites the
            // source file.
            using (MemoryStream stream = book.SaveToStream())
            {
                byte[] buffer = stream.ToArray();

                using (FileStream fs = new FileStream(strFile, FileMode.Create, FileAccess.Write))
                {
                    //将流的内容写入文件  
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Close();
                }
            }

        }
        //报表合并
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ExcelsMerge(List<string> listexcel)
        {
            // The first path is both the base workbook and the output file; an empty list throws
            // on this index.
            string first = listexcel[0];
            Workbook book = new Workbook(first);
            foreach (string item in listexcel)
            {
                // Entries equal to the first path string, including repeats, are skipped so the
                // base is not combined into itself.
                if (item == first)
                    continue;
                Workbook itembook = new Workbook(item);
                // Combine appends the other workbook's worksheets to the base, in list order; the
                // other files stay unchanged.
                book.Combine(itembook);
            }
            book.Worksheets[0].IsSelected = true;
            foreach (Worksheet sheet3 in book.Worksheets)
            {
                if (sheet3 == book.Worksheets[0])
                {
                    continue;
                }
                sheet3.IsSelected = false;
            }
            using (MemoryStream stream = book.SaveToStream())
            {
                byte[] buffer = stream.ToArray();

                using (FileStream fs = new FileStream(first, FileMode.Create, FileAccess.Write))
                {
                    //将流的内容写入文件  
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Close();
                }
            }

            // Returns the path of the overwritten first file, which now holds the merged workbook.
            return first;
        }
    }
    //Excel相关设置类
    public class ReportExcelInfo
    {
        /// <summary>
        /// Number of top rows treated as header: print titles, scanned for the marker, and never
        /// deleted by the empty-row pass; 0 skips the header steps.
        /// </summary>
        public int HeadNum { get; set; }
        /// <summary>
        /// Turns on clearing of the marked row among the last ten rows.
        /// </summary>
        public bool IsByxj { get; set; }
        /// <summary>
        /// Sheets these settings apply to, matched to worksheet names exactly.
        /// </summary>
        public List<string> ListSheetName { get; set; }

        public ReportExcelInfo()
        {
            // Starts empty so the Contains lookups in ResetExcelSet work on a new instance.
            this.ListSheetName = new List<string>();
        }
    }
}
