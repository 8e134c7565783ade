/*
 * Turns a PDF into per-page lists of text lines (each line split into cells), using iTextSharp,
 * Spire.PDF or both, then keeps only the pages that belong to the report named by the caller. Each
 * parser runs once per instance and its lines are cached in a private list, while the public
 * ListTextInfo is cleared and rebuilt from that cache on every ReadPdf call. GetHhQdInfo_Fbfx then
 * reads ListTextInfo, so ReadPdf must be called first. It finds a header line on one page and
 * copies the cells of the first data row under it into the caller's ref strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.io;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    /// Pdf帮助类，读取数据
    /// </summary>
    public class PdfDataHelper
    {
        /// <summary>
        /// Path of the PDF; both parsers load from it, so it must be set before any ReadPdf call.
        /// </summary>
        private string path;
        List<string> dsbyl_szqx = new List<string>() { "186", "216", "246", "276", "306",  "330", "358" };

        /// <summary>
        /// Only stores the path and creates empty lists; no file is opened until a ReadPdf call.
        /// </summary>
        public PdfDataHelper(string strPath)
        {
            path = string.Empty;
            path = strPath;
            ListTextInfo = new List<LocationTextExtractionStrategyEx.TextInfo>();
            listTextInfo_spire = new List<LocationTextExtractionStrategyEx.TextInfo>();
            listTextInfo_itext = new List<LocationTextExtractionStrategyEx.TextInfo>();
        }

        /// <summary>
        /// Result of the last ReadPdf call: lines from the kept pages in page order, or an empty
        /// list when no page matched.
        /// </summary>
        public List<LocationTextExtractionStrategyEx.TextInfo> ListTextInfo { get; set; }
        /// <summary>
        /// Spire cache; filled only while it is empty, so later calls reuse it even with a
        /// different strColsGjz or bysettop.
        /// </summary>
        private List<LocationTextExtractionStrategyEx.TextInfo> listTextInfo_spire { get; set; }
        /// <summary>
        /// iText cache; like the Spire cache, it is built on the first iText read and reused by
        /// every later read.
        /// </summary>
        private List<LocationTextExtractionStrategyEx.TextInfo> listTextInfo_itext { get; set; }


        /// <summary>
        /// 读取PDF
        /// </summary>
        /// <param name="strReportName"></param>
        /// <param name="strColsGjz">表头关键字</param>
        /// <returns></returns>
        public bool ReadPdf(string strReportName, string strColsGjz, int intPdflx)
        {
            // 2 selects iText, 3 selects Spire and 1 merges both.
            if (intPdflx == 2)
            {
                return (ReadPdf_Itext(strReportName, strColsGjz));
            }
            else if (intPdflx == 3)
            {
                return (ReadPdf_Spire(strReportName, strColsGjz));
            }
            else if (intPdflx == 1)
            {
                return (ReadItextAndSpire(strReportName, strColsGjz));
            }

            // Any other mode leaves ListTextInfo as it was and reports failure.
            return false;
        }

        /// <summary>
        /// 同时取得Spire和Itext解析的结果进行比对，去掉重复的。
        /// </summary>
        /// <param name="strReportName"></param>
        /// <param name="strColsGjz"></param>
        /// <returns></returns>
        private bool ReadItextAndSpire(string strReportName, string strColsGjz)
        {
            // Copies the iText result, because the Spire read below clears ListTextInfo.
            List<LocationTextExtractionStrategyEx.TextInfo> listItext = new List<LocationTextExtractionStrategyEx.TextInfo>();
            ReadPdf_Itext(strReportName, strColsGjz);
            listItext.AddRange(ListTextInfo);

            // With bysettop false the Spire read only fills its cache and skips page filtering, so
            // ListTextInfo is empty afterwards.
            ReadPdf_Spire(strReportName, strColsGjz, false);
            ListTextInfo.Clear();

            // The pages iText kept decide which Spire pages are used, so a page counts only if the
            // iText filter accepted it.
            var listnum = listItext.Select(h => h.pageNumber).Distinct().ToList();
            ListTextInfo.AddRange(listTextInfo_spire.Where(h => listnum.Contains(h.pageNumber)));

            foreach (int intpagenum in listnum)
            {
                var listtemp = (listItext.Where(h => h.pageNumber == intpagenum)).ToList();
                // Pages where iText found no header keyword get the Spire lines alone.
                var firstgjzfind = listtemp.FirstOrDefault(h => h.ListStr.Contains(strColsGjz));
                if (firstgjzfind == null) continue;

                //Itext解析出的关键字前面的内容插入到Spire结果中
                listtemp = listtemp.Where(h => listtemp.IndexOf(h) < listtemp.IndexOf(firstgjzfind)).ToList();

                // Example: iText page 3 has [A, B, Header, R1] and Spire page 3 has [S1, S2]; the
                // result becomes [A, B, S1, S2]. If Spire produced no line for the page, nothing
                // is inserted.
                var find = ListTextInfo.FirstOrDefault(h => h.pageNumber == intpagenum);
                if (find != null)
                {
                    ListTextInfo.InsertRange(ListTextInfo.IndexOf(find), listtemp);
                }
            }

            return true;
        }

        /// <summary>
        /// 读取pdf，将pdf内容根据文字位置，生成List
        /// </summary>
        private bool ReadPdf_Itext(string strReportName, string strColsGjz)
        {
            ListTextInfo.Clear();

            // The file is parsed only when the cache is empty; pages are numbered from 1 here.
            if (listTextInfo_itext.Count == 0)
            {
                var reader = new PdfReader(path);
                int numberOfPages = reader.NumberOfPages;
                for (int i = 1; i <= numberOfPages; i++)
                {
                    //Extract text from PDF
                    var strategy = new LocationTextExtractionStrategyEx();
                    var parser = new PdfReaderContentParser(reader);
                    parser.ProcessContent(i, strategy);

                    //2.方法解析文字，定制
                    //itext解析中文如果逗号分割的多列时，有一列的文字会有部分串到这一列
                    //针对中文解析较差，定制一种解析方法，没有第一种精确度高
                    var resultStr = strategy.GetResultantTextTwo(i, strColsGjz);

                    //再用第三种方法解析
                    if (!resultStr.Contains(strColsGjz))
                    {
                        // The text returned by either method is used only to decide on the
                        // fallback. The lines that are kept come from the strategy's
                        // TextLocationInfo.
                        resultStr = strategy.GetResultantTextThree_BeldeDorPdf(i, strColsGjz);
                    }
                    // Lines from every page are cached, so the report filter below can be rerun
                    // without parsing again.
                    listTextInfo_itext.AddRange(strategy.TextLocationInfo);

                }
                reader.Close();
                reader = null;
            }

            if (listTextInfo_itext.Count > 0)
            {
                int intmaxpage = listTextInfo_itext.Max(h => h.pageNumber);
                // Several report names may be passed, separated by ';'; a page matches if it
                // contains any one of them.
                List<string> listgjzs = strReportName.Split(';').ToList();

                var ybyl = false;
                // ybyl stays on from the first page that names the report through every later
                // page, until a page turns it off. Pages with no lines keep the current state.
                for (int intpageoutnum = 1; intpageoutnum <= intmaxpage; intpageoutnum++)
                {
                    var listTemp = (listTextInfo_itext.Where(h => h.pageNumber == intpageoutnum)).ToList();
                    //如果当前页面包含项目名按钮的关键字，则确定为附表8，启动造价表对比阀值开始读取
                    if (listgjzs.Any(s => ContainsReportName(listTemp, s)))
                    {
                        ybyl = true;
                    }

                    //附属的其他文件有时候也是造价表类似，也含有这个关键字
                    //这里作额外判断，如果当前页面含有这个关键字，但是页头又非造价表的据附表8名称，即为其他附表不用读取了
                    if (ybyl)
                    {
                        // A line with at most two non-empty cells and a cell containing "30" is
                        // taken as the page title. If that title names none of the reports,
                        // reading stops from this page on, even when this same page turned it on.
                        var firstfind = listTemp.FirstOrDefault(h => h.ListStr.Count(k => !string.IsNullOrEmpty(k)) <= 2 && h.ListStr.Any(n => n.Contains("30")));
                        if (firstfind != null && listgjzs.All(s => !firstfind.Text.Contains(s)))
                        {
                            ybyl = false;
                        }
                    }

                    //当前页面属于造价表时才读取
                    if (ybyl)
                    {
                        this.ListTextInfo.AddRange(listTemp);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Spire读取pdf，转换成List<str>，方便拆分
        /// </summary>
        private bool ReadPdf_Spire(string strReportName, string strColsGjz, bool bysettop = true)
        {
            ListTextInfo.Clear();
            // Page indexes here start at 0, unlike the 1-based loop in the iText reader.
            if (listTextInfo_spire.Count == 0)
            {
                var helper = new SpirePdfHelper();
                using (Spire.Pdf.PdfDocument pdfDoc = new Spire.Pdf.PdfDocument())
                {
                    pdfDoc.LoadFromFile(path);

                    using (var extractor = new Spire.Pdf.Utilities.PdfTableExtractor(pdfDoc))
                    {
                        for (int pageIndex = 0; pageIndex < pdfDoc.Pages.Count; pageIndex++)
                        {
                            string str = string.Empty;
                            // bysettop is passed to the helper as well, so the cached lines
                            // reflect the value given on the first Spire read.
                            str = helper.GetPdf_Spire(pdfDoc, extractor, pageIndex, strColsGjz, bysettop);
                            listTextInfo_spire.AddRange(helper.TextLocationInfo);
                        }
                    }
                }
            }

            // Page filtering mirrors the iText reader: a report name turns reading on, and a title
            // line that names no report turns it off.
            if (listTextInfo_spire.Count > 0 & bysettop)
            {
                int intmaxpage = listTextInfo_spire.Max(h => h.pageNumber);
                List<string> listgjzs = strReportName.Split(';').ToList();

                var ybyl = false;
                for (int intpageoutnum = 1; intpageoutnum <= intmaxpage; intpageoutnum++)
                {
                    var listTemp = (listTextInfo_spire.Where(h => h.pageNumber == intpageoutnum)).ToList();
                    //如果当前页面包含项目名按钮的关键字，则确定为附表8，启动造价表对比阀值开始读取
                    if (listgjzs.Any(s => ContainsReportName(listTemp, s)))
                    {
                        ybyl = true;
                    }

                    //附属的其他文件有时候也是造价表类似，也含有这个关键字
                    //这里作额外判断，如果当前页面含有这个关键字，但是页头又非造价表的据附表8名称，即为其他附表不用读取了
                    if (ybyl)
                    {
                        var firstfind = listTemp.FirstOrDefault(h => h.ListStr.Count(k => !string.IsNullOrEmpty(k)) <= 2 && h.ListStr.Any(n => n.Contains("30")));
                        if (firstfind != null && listgjzs.All(s => !firstfind.Text.Contains(s)))
                        {
                            ybyl = false;
                        }
                    }

                    //当前页面属于造价表时才读取
                    if (ybyl)
                    {
                        this.ListTextInfo.AddRange(listTemp);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 判断页面文字能否识别造价表附属表1的完整表名
        /// </summary>
        /// <param name="TextLocationInfo"></param>
        /// <param name="strReportName"></param>
        /// <returns></returns>
        private bool ContainsReportName(List<LocationTextExtractionStrategyEx.TextInfo> TextLocationInfo, string strReportName)
        {
            // Substring match on any cell of any line on the page, so a name that appears inside a
            // longer cell still counts.
            if (TextLocationInfo.Any(h => h.ListStr.Any(m => m.Contains(strReportName))))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 获取合价清单的信息
        /// </summary>
        /// <param name="intPageStart"></param>
        public void GetHhQdInfo_Fbfx(int intPageStart, ref string strxh, ref string strbh, ref string strmc, ref string strtz, ref string strdw, ref string strgcl, ref string strzhdj, ref string strzhhj, ref string strzghj, ref LocationTextExtractionStrategyEx.TextInfo txtitem)
        {
            // Column positions found on the header line; 0 means not found, so a column at index 0
            // is treated as missing.
            int intxh = 0;
            int intbh = 0;
            int intmc = 0;
            int inttz = 0;
            int intdw = 0;
            int intgcl = 0;
            int intzhdj = 0;
            int intzhhj = 0;
            int intzghj = 0;

            foreach (LocationTextExtractionStrategyEx.TextInfo item in this.ListTextInfo)
            {
                // Only lines on the requested page are examined, in the order ReadPdf stored them.
                if (item.pageNumber != intPageStart) { continue; }
                // A line with a cell exactly equal to "178" is a header. Every header resets the
                // column positions, so a later header on the same page overrides an earlier one.
                if (item.ListStr.Any(h => h == "178"))
                {
                    intxh = 0;
                    intbh = 0;
                    intmc = 0;
                    inttz = 0;
                    intdw = 0;
                    intgcl = 0;
                    intzhdj = 0;
                    intzhhj = 0;
                    intzghj = 0;


                    if (item.ListStr.Any(h => h.Contains("178")) && item.ListStr.Any(h => h.Contains("9428")))
                    {
                        // The first column is located only when the "9428" column is also present.
                        // Otherwise intxh stays 0 and the first cell of the data row is read.
                        var strxhcolName = item.ListStr.FirstOrDefault(h => h.Contains("178"));
                        intxh = item.ListStr.IndexOf(strxhcolName);
                    }
                    if (item.ListStr.Any(h => h.Contains("9428")))
                    {
                        var strbhcolName = item.ListStr.FirstOrDefault(h => h.Contains("9428"));
                        intbh = item.ListStr.IndexOf(strbhcolName);
                    }
                    if (item.ListStr.Any(h => h.Contains("9440")))
                    {
                        var strmccolName = item.ListStr.FirstOrDefault(h => h.Contains("9440"));
                        intmc = item.ListStr.IndexOf(strmccolName);
                    }
                    if (item.ListStr.Any(h => h.Contains("9452")))
                    {
                        var strtzcolName = item.ListStr.FirstOrDefault(h => h.Contains("9452"));
                        inttz = item.ListStr.IndexOf(strtzcolName);
                    }
                    if (item.ListStr.Any(h => h.Contains("9468")))
                    {
                        var strdwcolName = item.ListStr.FirstOrDefault(h => h.Contains("9468"));
                        intdw = item.ListStr.IndexOf(strdwcolName);
                    }
                    if (item.ListStr.Any(h => h.Contains("9476")))
                    {
                        var strgclcolName = item.ListStr.FirstOrDefault(h => h.Contains("9476"));
                        intgcl = item.ListStr.IndexOf(strgclcolName);
                    }
                    if (item.ListStr.Any(h => h.Contains("44")))
                    {
                        var strzhdjcolName = item.ListStr.FirstOrDefault(h => h.Contains("44"));
                        intzhdj = item.ListStr.IndexOf(strzhdjcolName);
                    }
                    if (item.ListStr.Any(h => h.Contains("56")))
                    {
                        var strzhhjcolName = item.ListStr.FirstOrDefault(h => h.Contains("56"));
                        intzhhj = item.ListStr.IndexOf(strzhhjcolName);
                    }
                    if (item.ListStr.Any(h => h.Contains("92")))
                    {
                        var strzghjcolName = item.ListStr.FirstOrDefault(h => h.Contains("92"));
                        intzghj = item.ListStr.IndexOf(strzghjcolName);
                    }

                    // If any required column is missing, the method returns and leaves every ref
                    // argument unchanged. Example: with header cells at indexes 0 to 8, intgcl is
                    // 5 and the check passes.
                    if (!(intbh > 0 && intmc > 0 && inttz > 0 && intdw > 0 && intgcl > 0 && intzhdj > 0 && intzhhj > 0 && intzghj > 0))
                    {
                        return;
                    }
                }
                else if (item.ListStr.Any(h => !string.IsNullOrEmpty(h)) && item.ListStr.Count > intgcl && intgcl > 0)
                {
                    // A data row qualifies only after a valid header, since intgcl is 0 until
                    // then. It must have a non-empty cell and more cells than intgcl, for example
                    // at least 6 cells when intgcl is 5. Other positions are checked one by one,
                    // so a short row leaves some refs unchanged.
                    if (item.ListStr.Count > intxh) strxh = item.ListStr[intxh];
                    if (item.ListStr.Count > intbh) strbh = item.ListStr[intbh];
                    if (item.ListStr.Count > intmc) strmc = item.ListStr[intmc];
                    if (item.ListStr.Count > inttz) strtz = item.ListStr[inttz];
                    if (item.ListStr.Count > intdw) strdw = item.ListStr[intdw];
                    if (item.ListStr.Count > intgcl) strgcl = item.ListStr[intgcl];
                    if (item.ListStr.Count > intzhdj) strzhdj = item.ListStr[intzhdj];
                    if (item.ListStr.Count > intzhhj) strzhhj = item.ListStr[intzhhj];
                    if (item.ListStr.Count > intzghj) strzghj = item.ListStr[intzghj];

                    // Only the first qualifying row is returned; txtitem lets the caller find
                    // where that row sits in ListTextInfo.
                    txtitem = item;
                    break;
                }
            }
        }
    }
}
