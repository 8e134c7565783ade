/*
 * Static helpers for .xls workbooks: one exports the first worksheet into a DataTable of strings,
 * one merges a second workbook's sheets into a source workbook, and one sets print title rows on
 * named sheets. The merge and the title-row methods each parse a delimited settings string and
 * apply what parses through a SetPageSetup overload. Each of them then leaves only the first sheet
 * selected and writes the workbook back over the source path. The StringTo converters turn
 * unparsable fields into 0 or false instead of throwing, so a bad setting quietly falls back.
 */
using System.Data;
using System.Linq;
using Aspose.Cells;
using System.IO;

namespace ExcelMerge
{
    public class ToolHelper
    {
        /// <summary>
        /// 读取文件到dt；
        /// </summary>
        /// <param name="filepath">路径</param>
        /// <param name="msg">消息</param>
        /// <returns></returns>
        public static bool GetDataTableFromExcel(string filepath, out DataTable dt, out string msg)
        {
            bool flag = false;
            msg = "";
            dt = new DataTable();
            try
            {
                Workbook wookbook = new Workbook();
                wookbook.Open(filepath);
                Worksheet worksheet = wookbook.Worksheets[0];
                Aspose.Cells.Cells cells = worksheet.Cells;

                string firstColumnName = "A";
                // Cells "A2" and "A1" give zero-based indexes 1 and 0, so the export starts one
                // row down at the first column and the top sheet row is left out.
                int MinDataRow = cells[firstColumnName + 2].Row;//第一列第一行所在坐标
                int MinDataColumn = cells[firstColumnName + 1].Column;//第一列第一行所在坐标
                // Counts run to the last used cell: if MaxDataRow is 9, then 9 + 1 - 1 = 9 rows
                // (indexes 1 to 9) are read. The trailing true turns the first exported row, sheet
                // row 2, into column names, so data starts at row 3.
                dt = cells.ExportDataTableAsString(MinDataRow, MinDataColumn, cells.MaxDataRow + 1 - MinDataRow, cells.MaxDataColumn + 1 - MinDataColumn, true);

                // A sheet with headers but no data rows returns false, yet dt still holds the
                // empty table with its columns.
                if (dt.Rows.Count > 0)
                {
                    flag = true;
                }
            }
            catch (System.Exception ex)
            {
                // Errors are rethrown rather than turned into false, so false only means there
                // were no data rows.
                throw ex;
            }

            return flag;
        }

        /// <summary>
        /// 读取文件到Workbook。
        /// </summary>
        /// <param name="filepathSrc">另存为路径</param>
        /// <param name="filepath">路径，两份，第二份不要纠结，没做啥改变。</param>
        /// <param name="strSheetName">表名</param>
        /// <param name="strInfo">打印的表所有信息</param>
        /// <param name="IsOnlySrc">是不是只用了另存的那一份</param>
        /// <returns></returns>
        public static bool ExcelsMerge(string filepathSrc, string filepath, string strSheetName, string strInfo, bool IsOnlySrc = false)
        {
            bool flag = false;
            try
            {
                Workbook wookbookSrc = new Workbook();
                wookbookSrc.Open(filepathSrc);

                // These defaults never reach a sheet: SetPageSetup runs only when strInfo yields
                // twelve fields, and then every one of them is overwritten.
                bool isNewInfo = false;
                PageOrientationType pageori = PageOrientationType.Landscape;
                string strSetHeader = string.Empty;
                string strPrintTitleRows = string.Empty;
                double dleft = 0.0;
                double dright = 0.0;
                double dtop = 0.0;
                double dbottom = 0.0;
                double dfooter = 0.0;
                double dheader = 0.0;
                bool blncenterHorizontally = true;
                bool blncenterVertically = true;
                string strpagebreaks = "";

                if (!string.IsNullOrEmpty(strInfo))
                {
                    // One leading and one trailing '!' are trimmed so the split gives only real
                    // fields; a string wrapped as "!f1!...!f12!" would otherwise split into
                    // fourteen pieces with empty ends.
                    if (strInfo.Substring(0, 1) == "!") { strInfo = strInfo.Substring(1, strInfo.Length - 1); }
                    if (strInfo.Substring(strInfo.Length - 1, 1) == "!") { strInfo = strInfo.Substring(0, strInfo.Length - 1); }

                    string[] details = strInfo.Split('!');
                    // Any other field count is ignored without error and no page setup is applied.
                    // Fields in order: orientation, header text, title rows, left, right, top,
                    // bottom, footer and header margins, horizontal and vertical centering, page
                    // breaks.
                    if (details.Length == 12)
                    {
                        isNewInfo = true;
                        // A value of 0, or one that is not an integer such as "L", gives
                        // landscape; any other integer gives portrait.
                        if (StringToInt(details[0]) == 0)
                        {
                            pageori = PageOrientationType.Landscape;
                        }
                        else
                        {
                            pageori = PageOrientationType.Portrait;
                        }
                        strSetHeader = details[1];
                        strPrintTitleRows = details[2];
                        dleft = StringToDouble(details[3]);
                        dright = StringToDouble(details[4]);
                        dtop = StringToDouble(details[5]);
                        dbottom = StringToDouble(details[6]);
                        dfooter = StringToDouble(details[7]);
                        dheader = StringToDouble(details[8]);
                        // bool.TryParse accepts only true or false in any letter case, so "1" or
                        // "yes" turns centering off.
                        blncenterHorizontally = StringToBool(details[9]);
                        blncenterVertically = StringToBool(details[10]);
                        strpagebreaks = details[11];
                    }
                }

                // In this mode filepath is never opened: only the source's first sheet is renamed
                // and set up, and the file is saved with no sheets added.
                if (IsOnlySrc)
                {
                    Worksheet worksheetSrc = wookbookSrc.Worksheets[0];
                    worksheetSrc.Name = strSheetName;

                    if (isNewInfo) SetPageSetup(worksheetSrc, pageori, strSetHeader, strPrintTitleRows, dleft, dright, dtop, dbottom, dfooter, dheader, blncenterHorizontally, blncenterVertically, strpagebreaks);
                }
                else
                {
                    Workbook wookbook = new Workbook();
                    wookbook.Open(filepath); //打开excel文件

                    // The incoming first sheet is renamed before the clash check below, so its new
                    // name is the one compared.
                    Worksheet worksheet = wookbook.Worksheets[0];
                    worksheet.Name = strSheetName;

                    if (isNewInfo) SetPageSetup(worksheet, pageori, strSetHeader, strPrintTitleRows, dleft, dright, dtop, dbottom, dfooter, dheader, blncenterHorizontally, blncenterVertically, strpagebreaks);

                    // Each clash with a source sheet name appends "_" to the incoming sheet, and
                    // checking goes on with the new name: with source sheets "A" then "A_", an
                    // incoming "A" becomes "A_" and then "A__".
                    foreach (Worksheet sheetsrc in wookbook.Worksheets)
                    {
                        foreach (Worksheet sheet in wookbookSrc.Worksheets)
                        {
                            if (sheetsrc.Name == sheet.Name)
                            {
                                sheetsrc.Name = sheetsrc.Name + "_";
                            }
                        }
                    }
                    // Combine appends the second workbook's sheets after the source's own, so
                    // Worksheets[0] below is still the source's first sheet.
                    wookbookSrc.Combine(wookbook);
                }

                // Exactly one sheet, the first, is left selected in the saved file.
                wookbookSrc.Worksheets[0].IsSelected = true;
                foreach (Worksheet sheet2 in wookbookSrc.Worksheets)
                {
                    if (sheet2 != wookbookSrc.Worksheets[0])
                    {
                        sheet2.IsSelected = false;
                    }
                }

                // The workbook is serialized to memory and then written with FileMode.Create,
                // which replaces filepathSrc, so the merged result overwrites the source file.
                MemoryStream stream = wookbookSrc.SaveToStream();
                byte[] bt = stream.ToArray();
                FileStream filestream = new FileStream(filepathSrc, FileMode.Create, FileAccess.Write);
                filestream.Write(bt, 0, bt.Length);
                filestream.Close();

                flag = true;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }

            return flag;
        }

        /// <summary>
        /// 设置Excel页面样式
        /// </summary>
        /// <param name="sheet"></param>
        public static void SetPageSetup(Worksheet sheet, PageOrientationType pageori, string SetHeader, string PrintTitleRows, double left, double right, double top, double bottom, double footer, double header, bool CenterHorizontally, bool CenterVertically, string pagebreaks)
        {
            sheet.PageSetup.Orientation = pageori;
            sheet.PageSetup.SetHeader(2, SetHeader);//置于页面顶端
            // The "不设置" sentinel keeps the sheet's existing print title rows; any other value,
            // empty included, is assigned as given.
            if (PrintTitleRows == "不设置")
            {
            }
            else
            {
                sheet.PageSetup.PrintTitleRows = PrintTitleRows;
            }
            sheet.PageSetup.LeftMargin = left;
            sheet.PageSetup.RightMargin = right;
            sheet.PageSetup.TopMargin = top;
            sheet.PageSetup.BottomMargin = bottom;
            sheet.PageSetup.FooterMargin = footer;
            sheet.PageSetup.HeaderMargin = header;
            sheet.PageSetup.CenterHorizontally = CenterHorizontally;
            sheet.PageSetup.CenterVertically = CenterVertically;

            // pagebreaks holds 1-based row numbers joined by '#'; each is made zero-based and
            // passed as both arguments to HorizontalPageBreaks.Add. Empty, non-numeric and 0
            // entries are skipped, so "12#0#x#25" adds breaks at indexes 11 and 24.
            int m_index = 0;
            string[] breaks = pagebreaks.Split('#');
            foreach (string mm in breaks)
            {
                if (string.IsNullOrEmpty(mm)) continue;

                m_index = ToolHelper.StringToInt(mm);
                if (m_index == 0) continue;

                m_index--;

                sheet.HorizontalPageBreaks.Add(m_index, m_index);
            }
        }

        /// <summary>
        /// 只重设目标表格设置。
        /// </summary>
        /// <param name="filepathSrc">另存为路径</param>
        /// <param name="filepath">路径，两份，第二份不要纠结，没做啥改变。</param>
        /// <param name="strInfo">打印的表所有信息,最外层：#；打印的表名，内层：！；信息</param>
        public static bool SetExcelInfo(string filepathSrc, string filepath, string strInfo)
        {
            bool flag = false;
            try
            {
                Workbook wookbookSrc = new Workbook();
                wookbookSrc.Open(filepathSrc);//目标xls

                if (!string.IsNullOrEmpty(strInfo))
                {
                    // The '#' pattern has no letters, so IgnoreCase has no effect and this acts as
                    // a plain split. Each entry is "sheet!rows", and pieces after the second are
                    // ignored.
                    string[] details = System.Text.RegularExpressions.Regex.Split(strInfo, "#", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                    foreach (string s0 in details)
                    {
                        string[] infos = System.Text.RegularExpressions.Regex.Split(s0, "!", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        // Entries without a '!' are skipped, as are names that match no sheet, and
                        // neither raises an error.
                        if (infos.Count() < 2) continue;
                        Worksheet worksheet = GetWorksheetByName(wookbookSrc, infos[0]);
                        if (worksheet == null) continue;

                        // An empty row spec becomes the "不设置" sentinel, which leaves the print
                        // title rows as they are.
                        if (infos[1] == "") infos[1] = "不设置";
                        SetPageSetup(worksheet, infos[1]);
                    }
                }

                // As in ExcelsMerge, only the first sheet stays selected and the workbook is
                // written back over filepathSrc.
                wookbookSrc.Worksheets[0].IsSelected = true;
                foreach (Worksheet sheet2 in wookbookSrc.Worksheets)
                {
                    if (sheet2 != wookbookSrc.Worksheets[0])
                    {
                        sheet2.IsSelected = false;
                    }
                }

                MemoryStream stream = wookbookSrc.SaveToStream();
                byte[] bt = stream.ToArray();
                FileStream filestream = new FileStream(filepathSrc, FileMode.Create, FileAccess.Write);
                filestream.Write(bt, 0, bt.Length);
                filestream.Close();

                flag = true;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }

            return flag;
        }

        /// <summary>
        /// Exact, case-sensitive name match that returns the first such sheet, or null when none
        /// matches.
        /// </summary>
        private static Worksheet GetWorksheetByName(Workbook wookbookSrc, string strsheetName)
        {
            foreach (Worksheet worksheet in wookbookSrc.Worksheets)
            {
                if (worksheet.Name == strsheetName) return worksheet;
            }

            return null;
        }

        /// <summary>
        /// 设置Excel页面样式
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="PrintTitleRows">冻结行</param>
        public static void SetPageSetup(Worksheet sheet, string PrintTitleRows)
        {
            if (PrintTitleRows == "不设置")
            {
            }
            else
            {
                sheet.PageSetup.PrintTitleRows = PrintTitleRows;
            }
        }

        #region 类型转换--int、double、decimal、bool从String

        /// <summary>
        /// TryParse leaves 0 on any failure, so null, "12a" and out-of-range text such as
        /// "99999999999" all give 0, the same as "0".
        /// </summary>
        public static int StringToInt(string StrIn)
        {
            int i = 0;
            int.TryParse(StrIn, out i);
            return i;
        }

        /// <summary>
        /// Parsing uses the current culture, so "1.5" and "1,5" can give different results
        /// depending on the machine's settings; failures give 0.
        /// </summary>
        public static double StringToDouble(string StrIn)
        {
            double i = 0;
            double.TryParse(StrIn, out i);
            return i;
        }

        public static decimal StringToDecimal(string StrIn)
        {
            decimal i = 0;
            decimal.TryParse(StrIn, out i);
            return i;
        }

        public static bool StringToBool(string StrIn)
        {
            bool i = false;
            bool.TryParse(StrIn, out i);
            return i;
        }

        #endregion
    }
}
