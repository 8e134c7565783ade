/*
 * Reads sheet names and cell data from Excel workbooks in two ways: through the Jet OLE DB
 * provider, which treats each worksheet as a table named with a "$" suffix, or through
 * Aspose.Cells, which opens the workbook object model. ResetExcelSet and ExcelsMerge change
 * workbooks with Aspose.Cells and write the result back over a source file through a MemoryStream.
 * ResetExcelSet takes its per-sheet settings from ReportExcelInfo entries, matched by sheet name.
 * MessageUtil builds simple modal WinForms prompts. MmfHelper stores one object at a time at the
 * start of a named shared-memory region with BinaryFormatter, and InitMemoryMappedFile must run
 * before any save or load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;

using Aspose.Cells;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common.Model;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Drawing;
using System.Data.SQLite;

namespace BeldeDor.Win.ZaoJia.Common.Helpers
{
    /// <summary>
    /// 导入Excel数据
    /// </summary>
    public class ImportExcelData
    {
        /// <summary>
        /// Excel数据到DataSet
        /// </summary>
        /// <param name="strFile">文件绝对路径</param>
        /// <param name="sheetName">工作表名</param>
        /// <returns></returns>
        public static DataSet GetExcelData(string strFile, string sheetName, bool firstRowIsHeader = false)
        {
            // A missing file returns null instead of an empty DataSet, the same result as an OLE
            // DB failure below, so callers must check for null.
            if (!File.Exists(strFile))
            {
                return null;
            }
            DataSet ds = new DataSet();
            string HDR = string.Empty;
            // Jet 4.0 with "Excel 8.0" opens the binary .xls format, and IMEX=1 asks the provider
            // to read columns of mixed types as text.
            using (OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strFile + ";Extended Properties='Excel 8.0;IMEX=1'"))
            {
                try
                {
                    if (conn.State == ConnectionState.Closed || conn.State == ConnectionState.Broken)
                    {
                        conn.Open();
                    }

                    OleDbDataAdapter dapter = new OleDbDataAdapter();
                    dapter.SelectCommand = conn.CreateCommand();
                    string sql = "SELECT * FROM [{0}]";
                    // Jet exposes each worksheet as a table whose name ends in "$", so sheet
                    // "Bill" is queried as SELECT * FROM [Bill$].
                    sql = string.Format(sql, sheetName + "$");
                    dapter.SelectCommand.CommandText = sql;
                    // The filled table keeps the "$" suffix, so callers find it as
                    // ds.Tables["Bill$"], not under the plain sheet name.
                    dapter.Fill(ds, sheetName + "$");
                    conn.Close();
                    conn.Dispose();
                }
                catch (OleDbException dex)
                {
                    OleDbException ex = dex;
                    // Provider errors, such as a sheet name that does not exist, are shown in a
                    // warning box and become a null return instead of an exception.
                    MessageBox.Show("Excel获取数据时出错：" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
                catch
                {
                    // Any other exception gets a generic message and the same null result.
                    MessageBox.Show("Excel获取数据时出现系统级错误！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
                return ds;
            }
        }

        /// <summary>
        /// Excel数据到DataSet
        /// </summary>
        /// <param name="strFile">文件绝对路径</param>
        /// <param name="lstSheetName">需要导入的sheetName集合</param>
        /// <returns></returns>
        public static DataSet GetExcelData(string strFile, List<string> lstSheetName, bool firstRowIsHeader = false)
        {
            if (!File.Exists(strFile))
            {
                return null;
            }
            DataSet ds = new DataSet();
            string HDR = string.Empty;
            using (OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strFile + ";Extended Properties='Excel 8.0;IMEX=1'"))
            {
                try
                {
                    if (conn.State == ConnectionState.Closed || conn.State == ConnectionState.Broken)
                    {
                        conn.Open();
                    }

                    OleDbDataAdapter dapter = new OleDbDataAdapter();
                    dapter.SelectCommand = conn.CreateCommand();
                    StringBuilder sbCmdTxt = new StringBuilder();
                    // Each sheet query after the first is prefixed with " Union ", so ["A","B"]
                    // gives SELECT * FROM [A$] Union SELECT * FROM [B$]. UNION needs the sheets to
                    // have matching column counts, and it drops duplicate rows.
                    foreach (var item in lstSheetName)
                    {
                        if (lstSheetName.IndexOf(item) != 0)
                        {
                            sbCmdTxt.Append(" Union ");
                        }
                        sbCmdTxt.Append("SELECT * FROM [");
                        sbCmdTxt.Append(item + "$");
                        sbCmdTxt.Append("]");
                    }
                    dapter.SelectCommand.CommandText = sbCmdTxt.ToString();
                    // No table name is passed, so the combined rows land in one table with the
                    // adapter's default name "Table".
                    dapter.Fill(ds);
                    conn.Close();
                    conn.Dispose();
                }
                catch (OleDbException dex)
                {
                    OleDbException ex = dex;
                    MessageBox.Show("Excel获取数据时出错：" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
                catch
                {
                    MessageBox.Show("Excel获取数据时出现系统级错误！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
                return ds;
            }
        }

        /// <summary>
        /// 获取Excel所有sheet
        /// </summary>
        /// <param name="strFile"></param>
        /// <returns></returns>
        public static List<string> GetExcelSheets(string strFile)
        {
            if (!File.Exists(strFile))
            {
                return null;
            }
            List<string> lst = new List<string>();
            string HDR = string.Empty;
            using (OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strFile + ";Extended Properties='Excel 8.0;IMEX=1'"))
            {
                try
                {
                    if (conn.State == ConnectionState.Closed || conn.State == ConnectionState.Broken)
                    {
                        conn.Open();
                    }
                    // The restrictions are catalog, schema, table name and table type; only the
                    // type is set, so every table-type entry (worksheets and named ranges) is
                    // listed.
                    object[] ires = new object[] { null, null, null, "TABLE" };
                    DataTable sheetsname = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, ires);
                    foreach (DataRow dr in sheetsname.Rows)
                    {
                        string TableName = dr["TABLE_NAME"].ToString();
                        // Entries whose names contain "FilterDatabase", "Sheet1" or the fixed
                        // Cyrillic name are dropped. Because this is a substring test, "Sheet10"
                        // is dropped as well.
                        if ((TableName.IndexOf("FilterDatabase") >= 0 || TableName.IndexOf("Sheet1") >= 0) || TableName.IndexOf("Сводная таблица") >= 0)
                            continue;
                        // Jet wraps names with spaces in quotes, so "'My Sheet$'" loses its
                        // leading quote, then its trailing quote, then its "$", and ends up as "My
                        // Sheet".
                        if (TableName.StartsWith("'"))
                            TableName = TableName.Remove(0, 1);
                        if (TableName.EndsWith("'"))
                            TableName = TableName.Remove(TableName.Length - 1);
                        if (TableName.EndsWith("$"))
                            TableName = TableName.Remove(TableName.Length - 1);
                        lst.Add(TableName);

                    }
                    conn.Close();
                    conn.Dispose();
                }
                catch (OleDbException dex)
                {
                    // Only OleDbException is caught here; any other exception reaches the caller.
                    OleDbException ex = dex;
                    MessageBox.Show("Excel获取数据时出错：" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
                return lst;
            }
        }

        /// <summary>
        /// 获取Excel所有sheet
        /// </summary>
        /// <param name="strFile"></param>
        /// <returns></returns>
        public static List<string> GetExcelSheetsOfCell(string strFile)
        {
            if (!File.Exists(strFile))
            {
                return null;
            }
            List<string> lst = new List<string>();
            // Lists every worksheet name in workbook order, with none of the filtering or quote
            // stripping done by GetExcelSheets.
            Workbook book = new Workbook();
            book.Open(strFile);
            foreach (Worksheet item in book.Worksheets)
            {
                lst.Add(item.Name);
            }
            book = null;
            return lst;
        }

        /// <summary>
        /// 获取EXCEL指定Sheet的数据
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="sheetName"></param>
        /// <param name="firstRowIsHeader"></param>
        /// <returns></returns>
        public static DataSet GetExcelDataOfCell(string strFile, string sheetName, bool firstRowIsHeader = false)
        {
            DataSet ds = new DataSet();
            bool IsAllEmpty = false;
            DataTable dt = new DataTable();
            try
            {
                Workbook book = new Workbook();
                book.Open(strFile);
                Worksheet sheet = null;
                // The match is exact and case-sensitive. If no sheet matches, sheet stays null,
                // the Cells access below throws, and the catch passes that to the caller, so
                // sheetName must name an existing sheet.
                foreach (Worksheet item in book.Worksheets)
                {
                    if (item.Name == sheetName)
                    {
                        sheet = item;
                        break;
                    }
                }
                Aspose.Cells.Cells cells = sheet.Cells;
                int firstRow = 0;
                int firstCol = 0;
                // MaxDataRow is the zero-based index of the last row holding data. A sheet whose
                // data ends on its first row therefore adds an empty DataTable with no columns.
                if (cells.MaxDataRow > 0)
                {
                    // Exports from A1 to the last data cell as strings; with last data at row
                    // index 9 and column index 4 the call asks for 10 rows and 5 columns. The
                    // final false keeps the header line as data row 0 and leaves default column
                    // names.
                    dt = cells.ExportDataTableAsString(firstRow, firstCol, cells.MaxDataRow + 1, cells.MaxDataColumn + 1, false);
                }
                ds.Tables.Add(dt);
                book = null;
            }
            catch (System.Exception ex)
            {
                // Every failure, including a missing file or sheet, is passed on to the caller
                // instead of being shown.
                throw ex;
            }

            return ds;
        }

        /// <summary>
        /// 重新设置EXCEL表格数据
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="IsDelEmptyRowAndCol"></param>
        public static void ResetExcelSet(string strFile, Dictionary<string, ReportExcelInfo> dicReport, bool IsDelEmptyRowAndCol = true, bool IsAutoRows = true)
        {
            // Only existing files with a ".xls" extension are processed; because the extension is
            // lowercased, ".XLS" passes and ".xlsx" returns silently.
            if (!File.Exists(strFile) || Path.GetExtension(strFile).ToLower() != ".xls")
            {
                return;
            }
            List<string> lst = new List<string>();

            Workbook book = new Workbook();
            book.Open(strFile);

            if (IsDelEmptyRowAndCol)
            {
                foreach (Worksheet sheet in book.Worksheets)
                {
                    // Sheets that appear in no ReportExcelInfo.ListSheetName list are left
                    // unchanged; when several entries list a sheet, the first one found supplies
                    // the settings.
                    if (dicReport.All(h => !h.Value.ListSheetName.Contains(sheet.Name)))
                    {
                        continue;
                    }
                    var kv = dicReport.FirstOrDefault(h => h.Value.ListSheetName.Contains(sheet.Name));
                    if (kv.Value.HeadNum > 0)
                    {
                        // Repeats rows 1 to HeadNum at the top of each printed page; HeadNum 3
                        // gives "$1:$3".
                        sheet.PageSetup.PrintTitleRows = "$1:$" + kv.Value.HeadNum;
                        var IsFind = false;
                        var headerText = string.Empty;
                        // The break only leaves the column loop, so every header row is searched.
                        // In each row the first cell containing "报价人" is cleared, and headerText
                        // keeps the text from the last such row.
                        for (int i = 0; i < kv.Value.HeadNum; i++)
                        {
                            for (int j = 0; j < sheet.Cells.MaxDataColumn + 1; j++)
                            {
                                if (sheet.Cells.Rows[i][j].Value != null && sheet.Cells.Rows[i][j].Value.ToString().Contains("报价人"))
                                {
                                    IsFind = true;
                                    headerText = sheet.Cells.Rows[i][j].Value.ToString();
                                    sheet.Cells[i, j].PutValue("");
                                    break;
                                }
                            }
                        }
                        if (IsFind)
                        {
                            //设置页眉
                            sheet.PageSetup.HeaderMargin = 2.3;
                            // In Excel header codes, section 2 is the right part of the page
                            // header, &"宋体" selects the font and &7 sets size 7, so the cleared
                            // cell text reappears there on each printed page.
                            sheet.PageSetup.SetHeader(2, "&\"宋体\"&7 " + headerText);
                        }
                    }


                    if (kv.Value.IsByxj)
                    {
                        int MaxRow = 0;
                        // Checks at most the last ten rows, from MaxDataRow upward and stopping at
                        // row 0. Scanning continues after a hit, so with matches at rows 40 and 45
                        // and MaxDataRow 48, MaxRow ends at 40.
                        for (int i = sheet.Cells.MaxDataRow; i > (sheet.Cells.MaxDataRow - 10); i--)
                        {
                            if (i < 0)
                            {
                                break;
                            }
                            for (int k = 0; k < sheet.Cells.MaxDataColumn + 1; k++)
                            {
                                if (sheet.Cells.Rows[i][k].Value != null && sheet.Cells.Rows[i][k].Value.ToString().Contains("保养项"))
                                {
                                    MaxRow = i;
                                    break;
                                }
                            }
                        }
                        // A match in row 0 is treated like no match. The matched row is only
                        // blanked here; the blank-row pass below can then delete it.
                        if (MaxRow > 0)
                        {
                            for (int l = 0; l < sheet.Cells.MaxDataColumn + 1; l++)
                            {
                                sheet.Cells[MaxRow, l].PutValue("");
                            }
                        }
                    }

                    //清空空行
                    for (int i = sheet.Cells.MaxDataRow; i >= kv.Value.HeadNum; i--)
                    {
                        // Rows are walked from the bottom up to the first row after the headers,
                        // so a deletion never shifts a row still to be checked. A row is deleted
                        // only when the column loop reaches the last column without finding a
                        // non-empty value, so cells cleared above count as empty.
                        for (int j = 0; j < sheet.Cells.MaxDataColumn + 1; j++)
                        {
                            if (sheet.Cells.Rows[i][j].Value != null && !string.IsNullOrEmpty(sheet.Cells.Rows[i][j].Value.ToString()))
                            {
                                break;
                            }
                            if (j == sheet.Cells.MaxDataColumn)
                            {
                                sheet.Cells.DeleteRow(i);
                            }
                        }
                    }
                }
            }

            // Runs over every worksheet, including those not in dicReport, except sheets whose
            // names contain "签章". It reads each cell's style in the used range and writes it back
            // with the same font size.
            if (IsAutoRows)
            {
                foreach (Worksheet sheet in book.Worksheets)
                {
                    if (sheet.Name.Contains("签章"))
                    {
                        continue;
                    }
                    for (int i = 0; i < sheet.Cells.MaxDataRow + 1; i++)
                    {
                        for (int j = 0; j < sheet.Cells.MaxDataColumn + 1; j++)
                        {
                            Aspose.Cells.Style style = sheet.Cells.Rows[i][j].GetStyle();
                            style.Font.Size = style.Font.Size;
                            sheet.Cells.Rows[i][j].SetStyle(style);
                        }
                    }
                }
            }

            // Leaves only the first sheet selected, so the saved file does not open with several
            // sheets grouped.
            book.Worksheets[0].IsSelected = true;
            foreach (Worksheet item in book.Worksheets)
            {
                if (item != book.Worksheets[0])
                {
                    item.IsSelected = false;
                }
            }
            // The whole workbook is serialized to memory first. FileMode.Create then truncates and
            // overwrites the file it was opened from.
            using (MemoryStream ms = book.SaveToStream())
            {
                byte[] bt = ms.ToArray();
                using (FileStream fs = new FileStream(strFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(bt, 0, bt.Length);
                    fs.Close();
                }
            }
            book = null;
        }

        /// <summary>
        /// 合并多个打印Excel
        /// </summary>
        /// <param name="listexcel"></param>
        /// <returns></returns>
        public static string ExcelsMerge(List<string> listexcel)
        {
            // listexcel needs at least one entry. Its first path is the base workbook, it is
            // overwritten with the merged result, and that path is returned.
            string firstexcel = listexcel[0];//基础表格，从这个表格添加文件
            Workbook bookf = new Workbook();
            bookf.Open(firstexcel);//打开基础表格
            foreach (var item in listexcel)//遍历要合并的Excel文件
            {
                // Paths are compared as plain strings, so any later entry spelled like the first
                // one is skipped too.
                if (item == firstexcel)
                {
                    continue;//如果是第一个文件跳过
                }
                Workbook bookmerge = new Workbook();
                bookmerge.Open(item);//打开要合并的表
                // Combine adds the other workbook's sheets to the base workbook, in list order.
                bookf.Combine(bookmerge);//在基础表格添加Sheet
            }
            bookf.Worksheets[0].IsSelected = true;
            foreach (Worksheet item in bookf.Worksheets)
            {
                if (item != bookf.Worksheets[0])
                {
                    item.IsSelected = false;
                }
            }
            using (MemoryStream ms = bookf.SaveToStream())
            {//把最后保存到一个流
                byte[] bt = ms.ToArray();
                // Replaces the first file's contents with the merged workbook; the other input
                // files are only read.
                using (FileStream fs = new FileStream(firstexcel, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(bt, 0, bt.Length);
                    fs.Close();
                }
            }
            return firstexcel;
        }
    }

    /// <summary>
    /// Per-sheet settings read by ResetExcelSet. HeadNum sets the print title rows, the rows
    /// searched for header text, and the first row the blank-row pass may delete. IsByxj turns on
    /// blanking of a "保养项" row near the bottom, and ListSheetName lists the sheet names the entry
    /// applies to.
    /// </summary>
    public class ReportExcelInfo
    {
        public int HeadNum { get; set; }
        public bool IsByxj { get; set; }
        public List<string> ListSheetName { get; set; }
        public ReportExcelInfo()
        {
            // The list starts empty instead of null, so the Contains calls in ResetExcelSet work
            // even for an entry with no sheets added.
            ListSheetName = new List<string>();
        }
    }

    /// <summary>
    /// 消息提示以及错误框类
    /// </summary>
    public class MessageUtil
    {
        /// <summary>
        /// Yes or No ,可用于询问信息
        /// </summary>
        /// <param name="strMsg"></param>
        /// <returns></returns>
        public static DialogResult ShowYesNoAndError(string strMsg)
        {
            // The caption is fixed to "错误" while the buttons are Yes and No, so callers test for
            // DialogResult.Yes or DialogResult.No.
            return MessageBox.Show(strMsg, "错误", MessageBoxButtons.YesNo);
        }

        /// <summary>
        /// 自定义输入框
        /// </summary>
        /// <param name="Caption"></param>
        /// <param name="Hint"></param>
        /// <param name="Default"></param>
        /// <returns></returns>
        public static string InputBox(string Caption, string Hint, string Default)
        {
            // Builds a fixed-size 220 by 150 dialog at the center of the screen. It returns the
            // typed text on OK and null on Cancel or when the window is closed, so an empty string
            // still means the user confirmed.
            Form Prompt = new Form();
            Prompt.MinimizeBox = false;
            Prompt.MaximizeBox = false;
            Prompt.StartPosition = FormStartPosition.CenterScreen;
            Prompt.Width = 220;
            Prompt.Height = 150;
            Prompt.Text = Caption;
            Label Hints = new Label();
            Hints.Text = Hint;
            Hints.Left = 10;
            Hints.Top = 20;
            Hints.Parent = Prompt;
            Hints.AutoSize = true;
            TextBox textBox = new TextBox();
            textBox.Left = 30;
            textBox.Top = 45;
            textBox.Width = 160;
            textBox.Parent = Prompt;
            textBox.Text = Default;
            textBox.SelectAll();

            Button confirmation = new Button();
            confirmation.Left = 30;
            confirmation.Top = 80;
            confirmation.Parent = Prompt;
            confirmation.Text = "确定";
            // With AcceptButton set, Enter triggers OK. The DialogResult on each button makes a
            // click close the modal form with that result.
            Prompt.AcceptButton = confirmation;
            confirmation.DialogResult = DialogResult.OK;

            Button cancel = new Button();
            cancel.Left = 120;
            cancel.Top = 80;
            cancel.Parent = Prompt;
            cancel.Text = "取消";
            cancel.DialogResult = DialogResult.Cancel;
            try
            {
                if (Prompt.ShowDialog() == DialogResult.OK)
                {
                    return textBox.Text;
                }
                return null;
            }
            finally
            {
                // The return value is read from textBox before this block runs, so disposing the
                // form here does not lose the text.
                Prompt.Dispose();
            }
        }
    }

    public class MmfHelper : IDisposable
    {
        /// <summary>
        /// Both fields stay null until InitMemoryMappedFile runs, and every later call reuses the
        /// single view stream it creates.
        /// </summary>
        MemoryMappedFile mmf; //声明一个内存映射文件
        MemoryMappedViewStream stream; //声明一个映射文件的视图流
        /// <summary>
        /// 定义dispose的工作
        /// </summary>
        public void Dispose()
        {
        }
        /// <summary>
        /// 初始化文件映射
        /// </summary>
        /// <param name="mmfName"></param>
        /// <param name="fileSize"></param>
        public void InitMemoryMappedFile(string mmfName, int fileSize = 1024 * 1024)
        {
            // CreateOrOpen attaches to an existing region with the same name or creates one of
            // fileSize bytes (1 MiB by default), so processes using the same name share the data.
            // Writing past the end of the view throws.
            mmf = MemoryMappedFile.CreateOrOpen(mmfName, fileSize);
            stream = mmf.CreateViewStream();
        }
        /// <summary>
        /// 将对象写入映射文件中
        /// </summary>    
        /// <param name="obj"></param>
        public void SaveMemoryMappedFile(object obj)
        {
            // Every save starts writing at offset 0, so a new object overwrites the previous one.
            // Bytes left over from a longer earlier object stay, but a load reads only one
            // serialized object.
            stream.Seek(0, SeekOrigin.Begin);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bFormat = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // BinaryFormatter needs obj and everything it references to be marked serializable,
            // otherwise Serialize throws.
            bFormat.Serialize(stream, obj);
        }
        /// <summary>
        /// 从映射文件中读出对象
        /// </summary>   
        /// <returns></returns>
        public object LoadMemoryMappedFile()
        {
            object obj;
            try
            {
                // Reads the object written at offset 0. Any failure, such as a region never
                // written to, returns null instead of throwing.
                stream.Seek(0, SeekOrigin.Begin);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bFormat = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                obj = bFormat.Deserialize(stream);
            }
            catch
            {
                obj = null;
            }
            return obj;
        }
    }
}
