/*
 * Exports a C1FlexGrid to an Excel file that the user picks in a save dialog. The grid is first
 * written to a temporary file under ExcelTemp in DirHelper.RootDir. That file is reopened with
 * Aspose.Cells, its first sheet is renamed to the title and bordered, and the workbook is saved to
 * the chosen path. The outcome is reported only through a message box, never by a return value or
 * an exception.
 */
using System;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Aspose.Cells;
using BeldeDor.WPF.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJia.Common.Helpers
{
    /// <summary>
    /// excel帮助类
    /// </summary>
    public class ExcelHelper
    {
        /// <summary>
        /// flexgrid导出Excel
        /// </summary>
        public void Save(C1FlexGrid Fg, string FileName, string Title)
        {
            SaveFileDialog oSaveFileDialog = new SaveFileDialog();
            string SchemeFilter = "Excel文件(*.xls)|*.xls|Excel文件(*.xlsx)|*.xlsx";
            oSaveFileDialog.Filter = SchemeFilter;
            oSaveFileDialog.DefaultExt = "xls";
            oSaveFileDialog.FileName = FileName;
            DialogResult result = oSaveFileDialog.ShowDialog();
            // If the dialog is cancelled or returns an empty name, the method returns before
            // touching the disk.
            if (result == DialogResult.OK && oSaveFileDialog.FileName != "")
            {
                FileName = oSaveFileDialog.FileName;
            }
            else
            {
                return;
            }
            try
            {
                if (!Directory.Exists(DirHelper.RootDir + "\\ExcelTemp\\"))
                {
                    Directory.CreateDirectory(DirHelper.RootDir + "\\ExcelTemp\\");
                }
                // A new Guid per export keeps temporary names from colliding between exports; the
                // name has no extension.
                string strFilePath = DirHelper.RootDir + "\\ExcelTemp\\" + Guid.NewGuid().ToString();
                // Only visible cells are written, the fixed header cells are included, values are
                // saved as displayed text, merged ranges are kept and the output is OpenXml.
                Fg.SaveExcel(strFilePath, FileFlags.IncludeFixedCells | FileFlags.VisibleOnly | FileFlags.AsDisplayed | FileFlags.SaveMergedRanges | FileFlags.LoadMergedRanges | FileFlags.OpenXml | FileFlags.NoFreezing);
                Workbook Workbook = new Workbook(strFilePath);
                Worksheet Worksheet = Workbook.Worksheets[0];
                Worksheet.Name = Title;
                CreateBorder(Workbook);
                // Aspose picks the output format from the extension of the chosen name, so .xls
                // and .xlsx both work.
                Workbook.Save(FileName);
                Workbook = null;
                MessageBox.Show("导出成功!", "分析管理系统", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                // Any failure lands here, whether in creating the temp folder, saving the grid,
                // loading it into Aspose or writing the target.
                MessageBox.Show("导出文件失败!失败原因:" + ex.Message, "分析管理系统", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// For each visible sheet, every row from 0 to MaxDataRow takes the style of its column-1
        /// cell, adds thin black borders on all four sides, and applies that style across columns 0
        /// to MaxColumn. Because StyleFlag.All is set, the font and fill of column 1 also spread
        /// over the whole row. For example, MaxDataRow 4 and MaxColumn 5 give five one-row ranges
        /// of six cells each.
        /// </summary>
        private void CreateBorder(Workbook workbook)
        {
            foreach (Worksheet ws in workbook.Worksheets)
            {
                if (ws.IsVisible == false)
                    continue;
                Worksheet Worksheet = ws;
                int i = 0;
                // A sheet whose MaxDataRow is below zero never enters the loop.
                while (!(i > Worksheet.Cells.MaxDataRow))
                {
                    Style style = Worksheet.Cells.Rows[i][1].GetStyle();
                    style.Borders[BorderType.LeftBorder].LineStyle = CellBorderType.Thin;
                    style.Borders[BorderType.LeftBorder].Color = System.Drawing.Color.Black;
                    style.Borders[BorderType.RightBorder].LineStyle = CellBorderType.Thin;
                    style.Borders[BorderType.RightBorder].Color = System.Drawing.Color.Black;
                    style.Borders[BorderType.TopBorder].LineStyle = CellBorderType.Thin;
                    style.Borders[BorderType.TopBorder].Color = System.Drawing.Color.Black;
                    style.Borders[BorderType.BottomBorder].LineStyle = CellBorderType.Thin;
                    style.Borders[BorderType.BottomBorder].Color = System.Drawing.Color.Black;
                    Aspose.Cells.Range range = Worksheet.Cells.CreateRange(i, 0, 1, Worksheet.Cells.MaxColumn + 1);
                    StyleFlag sf = new StyleFlag();
                    sf.All = true;
                    range.ApplyStyle(style, sf);
                    i++;
                }
            }
        }
    }
}
