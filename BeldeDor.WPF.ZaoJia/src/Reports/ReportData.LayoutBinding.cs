/*
 * Builds a Stimulsoft report for a grouped summary table from an XML column template and a
 * business object. The template is read into four shared collections, the page is sized, and the
 * bands are created: a title header, a column header band, a data band bound to the business
 * object, an optional filler band, two footer bands and a page footer. One left-to-right pass over
 * the printable columns then fills every band with cells that share each column's x offset and
 * width. Row-sum columns get before-print script on the data band. The pass also adds subtotal and
 * total cells, page-footer texts, outer border rectangles and an Excel export record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using Stimulsoft.Base;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Components.TextFormats;
using Stimulsoft.Report.Events;
using Beldedor.Lock;
using StringLookup = StringTable.StringLookup;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    /// <summary>
    /// Linq复杂分组统计的报告数据（汇总表）
    /// </summary>
    public partial class ReportData : DataAccess.IReportBuilder<StiReport>
    {
        /// <summary>
        /// Returns an unrendered report. The shared collections filled below are overwritten on
        /// each call, so they afterwards describe only the template of the latest build. Every size
        /// set here is in centimetres.
        /// </summary>
        private StiReport BuildReport(object businessObject, ReportModel cls, string strLis = "", int isPrint = 3)
        {
            // The template file path is the data directory, then the ReportFormats folder, then
            // the model's relative ReportPath.
            string strXmlType = DirHelper.DataDir + @"\ReportFormats\" + cls.ReportPath;

            // These four collections are class fields shared with the rest of the partial class.
            // They are emptied here before being passed by reference to GetXmlData, so the lookups
            // below see this template's content.
            _templateHashtable.Clear();
            _columnHashtable.Clear();
            _columnList.Clear();
            _titleList.Clear();
            GetXmlData(strXmlType, ref _templateHashtable, ref _columnHashtable, ref _columnList, ref _titleList);

            // Both keys are looked up once and used to index every column hashtable. nameKey
            // yields the column name that is built into component names. headerKey yields the
            // header text, which may hold '|'-separated levels.
            string nameKey = StringLookup.GetString(44058);
            string headerKey = StringLookup.GetString(24314);

            // A new report has one page, which is used as the only page. Setting the unit to
            // centimetres makes every later width, height and offset (such as 0.6 and RowHeight) a
            // centimetre value.
            var s = new StiReport();
            s.ReportUnit = StiReportUnitType.Centimeters;
            var page = s.Pages[0];
            page.PageWidth = cls.ReportSet.PageWidth;
            page.PageHeight = cls.ReportSet.PageHeight;
            page.Margins = new StiMargins(cls.ReportSet.MarginLeft, cls.ReportSet.MarginRight,
                cls.ReportSet.MarginTop, cls.ReportSet.MarginBottom);
            // Only the value 1 gives portrait; every other value, including 0, gives landscape.
            page.Orientation = cls.ReportSet.Orientation == 1
                ? StiPageOrientation.Portrait
                : StiPageOrientation.Landscape;
            // The paper kind is only set for these four names. Any other name leaves the default
            // paper kind, while the explicit PageWidth and PageHeight above still apply.
            switch (cls.ReportSet.PageSize)
            {
                case "A3":
                    page.PaperSize = System.Drawing.Printing.PaperKind.A3;
                    break;
                case "A4":
                    page.PaperSize = System.Drawing.Printing.PaperKind.A4;
                    break;
                case "B4":
                    page.PaperSize = System.Drawing.Printing.PaperKind.B4;
                    break;
                case "B5":
                    page.PaperSize = System.Drawing.Printing.PaperKind.B5;
                    break;
            }
            // The business object name is the text before the first '.' of the template-level
            // "字段列" entry. For example, "Data.Amount" gives "Data". With no '.', the whole value
            // is used.
            string strColNameBusinessObjectName = _columnHashtable["字段列"].ToString().Split('.')[0];
            // The object must be registered and the dictionary synchronized before dataBand1 below
            // reads the child business object's Guid out of Dictionary.BusinessObjects.
            s.RegBusinessObject(strColNameBusinessObjectName, businessObject);
            s.Dictionary.SynchronizeBusinessObjects(3);

            #region 标题行
            //标题行
            var pageHeaderBand = new StiPageHeaderBand {Height = cls.ReportSet.HeadHeight, Name = "pageHeaderBand1",CanGrow=true};
            // The page header holds the big title row and, directly below it, one subtitle cell
            // per _titleList entry.
            page.Components.Add(pageHeaderBand);

            //报表大标题行
            var stiText_Title = new StiText(new RectangleD(0, 0, page.Width, cls.ReportSet.BigTitleRowHeight))
                                    {
                                        Text = _templateHashtable["标题行"].ToString(),
                                        HorAlignment = StiTextHorAlignment.Center,
                                        VertAlignment = StiVertAlignment.Center,
                                        Name = "Text_Title",
                                        CanGrow = true,
                                        WordWrap = true,
                                        Editable = true,
                                        TextQuality = StiTextQuality.Wysiwyg,
                                        Font = CreateFont(cls.Fonts.BigTitleFont)
                                    };
            // The title spans the full page width at the top of the band, with the height
            // BigTitleRowHeight.
            pageHeaderBand.Components.Add(stiText_Title);

            //报表小标题行--栏目名称
            double marginleft = 0;
            // sumwidth is the total of the template widths. Each cell gets its share of the page
            // width in proportion to its own width.
            var sumwidth = _titleList.Sum(l => MathExtension.StringToDouble(l["宽度"].ToString()));
            // bl chooses the width formula. It is true when the number of columns flagged "是否空行"
            // is at least one more than the number of titles. For example, with 3 titles, 4 or
            // more flagged columns set it.
            var bl = _columnList.Where(d => MathExtension.StringToBool(d["是否空行"].ToString())).ToList().Count >=
                     _titleList.Count + 1;
            // IndexOf compares Hashtable references, so it finds the current entry itself and not
            // some equal-looking one.
            foreach (Hashtable cl in _titleList)
            {
                double colwidth = 0;
                // The last title takes whatever width remains up to the page edge, which absorbs
                // rounding from earlier cells. If its template width is 0, it stays 0 wide.
                if (_titleList.IndexOf(cl) == (_titleList.Count - 1))
                {
                    if (MathExtension.StringToDouble(cl["宽度"].ToString()) != 0)
                    {
                        colwidth = page.Width - marginleft;
                    }
                }
                else
                {
                    if (bl)
                    {
                        // baib is this title's fraction of the total. With widths 2, 3 and 5, the
                        // first title gets 0.2. The last argument is how many titles follow this
                        // one, which is 2 for the first of three.
                        double baib = double.Parse(cl["宽度"].ToString())/sumwidth;
                        colwidth = ComputeProportionalShare(baib, marginleft, page.Width, _titleList.Count - _titleList.IndexOf(cl) - 1);
                    }
                    else
                    {
                        // This is a plain proportional width rounded to two decimals. For example,
                        // a page 19 wide, a total of 10 and a width of 3 give 5.7.
                        colwidth = Math.Round((page.Width/sumwidth)*double.Parse(cl["宽度"].ToString()), 2);
                    }
                }
                // The subtitle row sits directly under the big title, starting at y =
                // BigTitleRowHeight. Its height is SmallTitleRowHeight.
                var stiText =
                    new StiText(new RectangleD(marginleft, cls.ReportSet.BigTitleRowHeight, colwidth,
                                               cls.ReportSet.SmallTitleRowHeight))
                        {
                            Text = cl["字段列"].ToString(),
                            VertAlignment = StiVertAlignment.Center,
                            Name = cl[nameKey].ToString(),
                            CanGrow = cl[nameKey].ToString() != StringLookup.GetString(147478),
                            GrowToHeight = true,
                            WordWrap = true,
                            Editable = true,
                            Font = CreateFont(cls.Fonts.SmallTitleFont),
                            TextQuality = StiTextQuality.Wysiwyg
                        };

                // The alignment value is compared against three looked-up words. A value that
                // matches none of them leaves the default horizontal alignment.
                string titleAlignment = cl["对齐方式"].ToString();
                if (titleAlignment == StringLookup.GetString(21838))
                    stiText.HorAlignment = StiTextHorAlignment.Left;
                else if (titleAlignment == StringLookup.GetString(21844))
                    stiText.HorAlignment = StiTextHorAlignment.Center;
                else if (titleAlignment == StringLookup.GetString(21850))
                    stiText.HorAlignment = StiTextHorAlignment.Right;
                pageHeaderBand.Components.Add(stiText);
                // The offset advances by the width just used, so the next cell starts at this
                // cell's right edge.
                marginleft += colwidth;
            }
            #endregion

            //获取表头最多行数
            int iRHMAX =
            _columnList.Where(l => l["是否表头"].ToString() == "true").Max(l => l[headerKey].ToString().Split('|').Length);

            // The header band is one RowHeight per header level, so rowheightMax / iRHMAX below
            // always equals one RowHeight. For example, a RowHeight of 0.8 with 3 levels gives
            // 2.4.
            double rowheightMax = cls.ReportSet.RowHeight * iRHMAX;
            //栏目表头
            string[] strRGBHeadbackground = cls.ReportSet.RGBHeadbackground.Split(',');
            // The header band is repeated on every page and printed even with no rows, so the
            // column headings always appear.
            var headerBand1 = new StiHeaderBand
                                  {
                                      Height = rowheightMax,
                                      Name = "headerBand1",
                                      CanGrow = true,
                                      PrintIfEmpty = true,
                                      PrintOnAllPages = true,
                                      Brush =
                                          new StiSolidBrush(System.Drawing.Color.FromArgb(Int32.Parse(strRGBHeadbackground[0]),
                                                                               Int32.Parse(strRGBHeadbackground[1]),
                                                                               Int32.Parse(strRGBHeadbackground[2]),
                                                                               Int32.Parse(strRGBHeadbackground[3])))
                                  };

            page.Components.Add(headerBand1);

            //数据绑定内容 
            var dataBand1 = new StiDataBand
                                {
                                    Name = "dataBand1",
                                    Height = cls.ReportSet.RowHeight,
                                    BusinessObjectGuid =
                                        s.Dictionary.BusinessObjects[strColNameBusinessObjectName].
                                        BusinessObjects["LinqDataSource"].Guid,
                                    CanBreak = true,
                                    PrintIfDetailEmpty = true
                                };
            page.Components.Add(dataBand1);

            #region 占用剩余空间
            // emptyBand stays null unless IsFullPage is set. The only later use of it is inside
            // the matching IsFullPage branch of the column loop.
            StiEmptyBand emptyBand = null;
            if (cls.ReportSet.IsFullPage)
            {
                emptyBand = new StiEmptyBand
                                {
                                    Height = cls.ReportSet.RowHeight,
                                    Name = "emptyBand1",
                                    CanGrow = true,
                                    PrintOn = StiPrintOnType.OnlyLastPage
                                };
                page.Components.Add(emptyBand);
            }
            #endregion
            // footerBand1 repeats on every page and holds the continuation filler cells and the
            // subtotal row.
            var footerBand1 = new StiFooterBand
                                  {
                                      Height = cls.ReportSet.RowHeight,
                                      Name = "footerBand1",
                                      PrintOnAllPages = true,
                                      CanGrow = true
                                  };
            page.Components.Add(footerBand1);

            #region 续行样式
            // footerBand2 prints only on the last page and holds the last-page subtotal copy and
            // the total row.
            var footerBand2 = new StiFooterBand
                                  {
                                      Height = cls.ReportSet.RowHeight,
                                      Name = "footerBand2",
                                      CanGrow = true,
                                      PrintAtBottom = true,
                                      PrintIfEmpty = true,
                                      PrintOn = StiPrintOnType.OnlyLastPage
                                  };
            // Without full-page filling, footerBand2 follows the data directly instead of being
            // pushed to the page bottom.
            if (!cls.ReportSet.IsFullPage)
                footerBand2.PrintAtBottom = false;
            page.Components.Add(footerBand2);
            #endregion

            //页脚区域
            var pageFooterBand1 = new StiPageFooterBand
                                      {
                                          Height = cls.ReportSet.RowHeight,
                                          Name = "pageFooterBand1",
                                          CanGrow = true,
                                          GrowToHeight = true
                                      };
            page.Components.Add(pageFooterBand1);

            // marginleft is reset for the column pass. sumwidth is now the width total of header
            // columns only, but the loop below walks listCol, and its last column absorbs any
            // difference.
            marginleft = 0;
            sumwidth =
                _columnList.Where(l => l["是否表头"].ToString() == "true").Sum(
                    l => MathExtension.StringToDouble(l["宽度"].ToString()));
            // listCol holds every column not flagged "是否同行打印" as "true". These are the columns
            // that get their own cells across all bands.
            List<Hashtable> listCol = _columnList.Where(l => l["是否同行打印"].ToString() != "true").ToList();

            double colwidth1 = 0;
            string strColNameHeader = "";
            if (listCol.Any())
            {
                // strColNameHeader is the name of the rightmost laid-out column. A merged header
                // group containing it is stretched to the page edge.
                strColNameHeader = listCol[listCol.Count - 1][nameKey].ToString();
            }
            //栏目名称
            foreach (Hashtable cl in listCol)
            {
                // The last column takes the remaining page width, matching the rule used for the
                // subtitle row.
                if (listCol.IndexOf(cl) == (listCol.Count - 1))
                {
                    colwidth1 = page.Width - marginleft;
                }
                else
                {
                    // This is the proportional width rounded to two decimals. Merged-group widths
                    // below are sums of these same rounded values, so group edges line up with
                    // column edges.
                    colwidth1 =
                        Math.Round((page.Width/sumwidth)*double.Parse(cl["宽度"].ToString()), 2);
                }

                //判断栏目名称是否包含合并单元格的内容
                if (cl[headerKey].ToString().Contains('|'))
                {
                    string[] strs = cl[headerKey].ToString().Split('|');

                    int hbdyg = strs.Count();

                    // The top-level cell is shared by every column in the group. It is created
                    // only once, for the first column that carries this strs[0], by checking
                    // whether a cell with the same built name already exists.
                    if (headerBand1.Components.OfType<StiText>().All(ss => ss.Name != StringLookup.GetString(147670) + strs[0]))
                    {
                        double hbcolwidth = 0;
                        // The group is every header column whose header text contains strs[0] as a
                        // substring. The merged cell's width is the sum of their rounded widths.
                        var firstGroup = _columnList.Where(d => d[headerKey].ToString().Contains(strs[0]) &&
                                                                d["是否表头"].ToString() == "true");

                        // If the group includes the rightmost column, the cell runs from here to
                        // the page edge instead of using the summed width.
                        if (firstGroup.Any(d => d[nameKey].ToString() == strColNameHeader))
                        {
                            hbcolwidth = page.Width - marginleft;
                        }
                        else
                        {
                            hbcolwidth = firstGroup.Sum(d => Math.Round((page.Width / sumwidth) * double.Parse(d["宽度"].ToString()), 2));
                        }
                        // The top-level cell sits at y = 0 and is one level tall.
                        var hbstiText =
                        new StiText(new RectangleD(marginleft, 0, hbcolwidth
                                                   , (rowheightMax / iRHMAX)))
                        {
                            Text = strs[0],
                            Name = StringLookup.GetString(147670) + strs[0],
                            Border =
                            {
                                Side = StiBorderSides.Top | StiBorderSides.Left,
                                DropShadow = false,
                                Size = cls.ReportSet.BorderInnerSize
                            },
                            HorAlignment = StiTextHorAlignment.Center,
                            VertAlignment =
                            StiVertAlignment.Center,
                            CanGrow = true,
                            GrowToHeight = false,
                            WordWrap = true,
                            Margins = new StiMargins(2, 2, 2, 2),
                            TextQuality = StiTextQuality.Wysiwyg,
                            Font = CreateFont(cls.Fonts.HeaderFont),
                            Editable = true
                        };
                        headerBand1.Components.Add(hbstiText);
                    }
                    // Three parts give a three-row header: a shared middle cell per distinct
                    // strs[1], then this column's own cell on the third level.
                    if (hbdyg == 3)
                    {
                        //上下
                        if (headerBand1.Components.OfType<StiText>().All(ss => ss.Name != StringLookup.GetString(147670) + strs[1]))
                        {
                            double hbcolwidth = 0;
                            // The middle group is every column whose header text contains both
                            // strs[0] and strs[1]. Unlike the top group, it is not filtered by
                            // "是否表头".
                            var secondGroup = _columnList.Where(d => d[headerKey].ToString().Contains(strs[0]) &&
                                                                     d[headerKey].ToString().Contains(strs[1]));

                            if (secondGroup.Any(d => d[nameKey].ToString() == strColNameHeader))
                            {
                                hbcolwidth = page.Width - marginleft;
                            }
                            else
                            {
                                hbcolwidth = secondGroup.Sum(d => Math.Round((page.Width / sumwidth) * double.Parse(d["宽度"].ToString()), 2));
                            }
                            var hbstiText =
                            new StiText(new RectangleD(marginleft, rowheightMax / iRHMAX, hbcolwidth
                                                       , (rowheightMax / iRHMAX)))
                            {
                                Text = strs[1],
                                Name = StringLookup.GetString(147670) + strs[1],
                                Border =
                                {
                                    Side = StiBorderSides.Top | StiBorderSides.Left,
                                    DropShadow = false,
                                    Size = cls.ReportSet.BorderInnerSize
                                },
                                HorAlignment = StiTextHorAlignment.Center,
                                VertAlignment =
                                StiVertAlignment.Center,
                                CanGrow = true,
                                GrowToHeight = false,
                                WordWrap = true,
                                Margins = new StiMargins(2, 2, 2, 2),
                                TextQuality = StiTextQuality.Wysiwyg,
                                Font = CreateFont(cls.Fonts.HeaderFont),
                                Editable = true
                            };
                            headerBand1.Components.Add(hbstiText);
                        }

                        // The column's own bottom cell sits two levels down. For example, a
                        // RowHeight of 0.8 and iRHMAX of 3 give y = 1.6 and a height of 0.8.
                        var stiText2 = new StiText(new RectangleD(marginleft, rowheightMax / iRHMAX * 2, colwidth1,
                                                                      (rowheightMax / iRHMAX)))
                        {
                            Text = strs[2],
                            VertAlignment = StiVertAlignment.Center,
                            Name = StringLookup.GetString(147670) + cl[nameKey],
                            Border =
                            {
                                Side = StiBorderSides.Top | StiBorderSides.Left,
                                DropShadow = false,
                                Size = cls.ReportSet.BorderInnerSize
                            },
                            HorAlignment = StiTextHorAlignment.Center,
                            CanGrow = true,
                            GrowToHeight = true,
                            WordWrap = true,
                            Margins = new StiMargins(2, 2, 2, 2),
                            TextQuality = StiTextQuality.Wysiwyg,
                            Font = CreateFont(cls.Fonts.HeaderFont),
                            Editable = true
                        };
                        headerBand1.Components.Add(stiText2);
                    }
                    else
                    {
                        // This branch handles two parts, or more than three, where only strs[1] is
                        // used. The column's cell starts one level down and fills the remaining
                        // iRHMAX - 1 levels. For example, a RowHeight of 0.8 and 3 levels give y =
                        // 0.8 and a height of 1.6.
                        var stiText1 = new StiText(new RectangleD(marginleft, rowheightMax / iRHMAX,
                                                                     colwidth1,
                                                                      (rowheightMax / iRHMAX) * (iRHMAX - 1)))
                        {
                            Text = strs[1],
                            VertAlignment = StiVertAlignment.Center,
                            Name = StringLookup.GetString(147670) + cl[nameKey],
                            Border =
                            {
                                Side = StiBorderSides.Top | StiBorderSides.Left,
                                DropShadow = false,
                                Size = cls.ReportSet.BorderInnerSize
                            },
                            HorAlignment = StiTextHorAlignment.Center,
                            CanGrow = true,
                            GrowToHeight = true,
                            WordWrap = true,
                            Margins = new StiMargins(2, 2, 2, 2),
                            TextQuality = StiTextQuality.Wysiwyg,
                            Font = CreateFont(cls.Fonts.HeaderFont),
                            Editable = true
                        };
                        headerBand1.Components.Add(stiText1);
                    }

                }
                else
                {
                    // A single-level header spans the full header height, so it lines up with
                    // stacked headers in neighbouring columns.
                    var stiText = new StiText(new RectangleD(marginleft, 0, colwidth1,
                                                             rowheightMax))
                    {
                        Text = cl[headerKey].ToString(),
                        Name = StringLookup.GetString(147670) + cl[nameKey],
                        Border =
                        {
                            Side = StiBorderSides.Top | StiBorderSides.Left,
                            DropShadow = false,
                            Size = cls.ReportSet.BorderInnerSize
                        },
                        HorAlignment = StiTextHorAlignment.Center,
                        VertAlignment =
                        StiVertAlignment.Center,
                        CanGrow = true,
                        GrowToHeight = true,
                        WordWrap = true,
                        Margins = new StiMargins(2, 2, 2, 2),
                        TextQuality = StiTextQuality.Wysiwyg,
                        Font = CreateFont(cls.Fonts.HeaderFont),
                        Editable = true
                    };
                    headerBand1.Components.Add(stiText);
                }

                //数据绑定
                var stiTextname =
                    new StiText(new RectangleD(marginleft, 0, colwidth1,
                                               cls.ReportSet.RowHeight));
                // The template's "字段列" value becomes the cell text, which the report evaluates per
                // row against the bound business object.
                stiTextname.Text = cl["字段列"].ToString();
                // bool.Parse accepts only "true" or "false" in any letter case. Any other value,
                // including an empty one, throws FormatException.
                stiTextname.HideZeros = bool.Parse(cl["是否零值不显示"].ToString());
                // The data cell's name is a looked-up prefix plus the column name. The row-sum
                // script below refers to cells by names built the same way.
                stiTextname.Name = StringLookup.GetString(147694) + cl[nameKey];
                stiTextname.Border.Side = StiBorderSides.Top | StiBorderSides.Left;
                stiTextname.Border.DropShadow = false;
                stiTextname.Border.Size = cls.ReportSet.BorderInnerSize;
                stiTextname.VertAlignment =
                    StiVertAlignment.Center;
                stiTextname.Margins = new StiMargins(2, 2, 2, 2);
                stiTextname.CanGrow = true;
                stiTextname.GrowToHeight = true;
                stiTextname.WordWrap = true;
                stiTextname.TextQuality = StiTextQuality.Wysiwyg;
                stiTextname.Font = CreateFont(cls.Fonts.BodyFont);

                // alignScript is chosen together with the horizontal alignment, but it is only
                // used when this column has a row sum. It stays empty when the alignment matches
                // none of the three words.
                string alignScript = string.Empty;
                string bodyAlignment = cl["对齐方式"].ToString();
                if (bodyAlignment == StringLookup.GetString(21838))
                {
                    stiTextname.HorAlignment = StiTextHorAlignment.Left;
                    alignScript = StringLookup.GetString(147714);
                }
                else if (bodyAlignment == StringLookup.GetString(21844))
                {
                    stiTextname.HorAlignment = StiTextHorAlignment.Center;
                    alignScript = StringLookup.GetString(147766);
                }
                else if (bodyAlignment == StringLookup.GetString(21850))
                {
                    stiTextname.HorAlignment = StiTextHorAlignment.Right;
                    alignScript = StringLookup.GetString(147822);
                }

                // intsz is the decimal-digit count. It stays 0 unless the field text contains an
                // 'F' in either case. It is also reused by the subtotal and total cells of this
                // column.
                int intsz = 0;
                if (cl["字段列"].ToString().ToUpper().IndexOf("F", StringComparison.Ordinal) >= 0)
                {
                    // The format is lowercased and stripped of 'f'. For example, "F2" becomes "2"
                    // and gives 2 digits. Formats containing "acc" are excluded from the number
                    // format below.
                    var strsz = cl["数字格式"].ToString().ToLower();
                    strsz = strsz.Replace("f", "");

                    intsz = MathExtension.StringToInt(strsz);

                    if (!string.IsNullOrEmpty(strsz) && intsz >= 0 && !strsz.Contains("acc"))
                    {
                        // The cell gets a number format with intsz decimal digits and a group size
                        // of 3. A value of 0 still applies a format here, unlike the footer cells,
                        // which require intsz > 0.
                        stiTextname.TextFormat = new StiNumberFormatService(1, StringLookup.GetString(19244), intsz, "#####.#####", 3,
                                                                             false, false, "#####.#####");
                    }
                }
                // A non-empty "是否行求和" value makes this column a row-sum column. The code then
                // builds script text in strCode from looked-up fragments, cell names and computed
                // widths.
                if (cl["是否行求和"].ToString() != "")
                {
                    //行求和
                    var strljh = new List<string>();

                    string strCode = StringLookup.GetString(147910);

                    // Full-width plus signs are normalised to '+'. Specs are separated by '|'.
                    string strColumnCodeHJHS = cl["是否行求和"].ToString().Replace("＋", "+");

                    string[] strColumnCodeHJHSz = strColumnCodeHJHS.Split('|');
                    // Each spec is split on ';' after full-width semicolons are normalised, and
                    // specs with fewer than two parts are skipped. Part 0 is a comma-separated
                    // list of column names, part 1 is text inserted into the script, and an
                    // optional part 2 is an alignment word. For example, "A,B;x" gives ["A,B",
                    // "x"].
                    foreach (var strsz in strColumnCodeHJHSz.Select(l => l.Replace("；", ";"))
                                                            .Select(l => l.Split(';'))
                                                            .Where(l => l.Length >= 2))
                    {
                        strCode = strCode + StringLookup.GetString(147940) + strsz[1] + StringLookup.GetString(147960);
                        var strColName = strsz[0].Split(',');
                        if (strColName.Any())
                        {
                            // di is the template-width total of the header columns whose names
                            // appear in the list. The Join matches on column name.
                            double di =
                                _columnList.Where(l => l["是否表头"].ToString() == "true")
                                           .Join(strColName, l => l[nameKey], l => l,
                                                 (l, i) => MathExtension.StringToDouble(l["宽度"].ToString()))
                                           .Sum();
                            // dsz converts that total to page units. For example, a page width of
                            // 19, a sumwidth of 10 and widths 2 + 3 give 19 / 10 × 5 = 9.5. Both
                            // dsz and the current offset marginleft are embedded after this cell's
                            // name.
                            double dsz = page.Width/sumwidth*di;
                            strCode = strCode + stiTextname.Name + StringLookup.GetString(147976) + dsz +
                                      StringLookup.GetString(147994);
                            strCode = strCode + StringLookup.GetString(148004) + marginleft +
                                      StringLookup.GetString(147994);

                            // Every listed column other than this one is recorded once in strljh.
                            // Script fragments naming it and its data-cell name are also appended
                            // for it.
                            foreach (string strcolname in strColName.Where(name => name != cl[nameKey].ToString()))
                            {
                                if (!strljh.Contains(strcolname))
                                    strljh.Add(strcolname);
                                strCode = strCode + StringLookup.GetString(148032) + strcolname +
                                          StringLookup.GetString(148058) + strcolname + StringLookup.GetString(148114);
                                strCode = strCode + StringLookup.GetString(147694) + strcolname +
                                          StringLookup.GetString(148134);
                            }

                            // typeScript defaults to the same fragment as the centre word. A third
                            // spec part that matches none of the three alignment words also keeps
                            // this default.
                            string typeScript = StringLookup.GetString(148160);
                            if (strsz.Count() == 3)
                            {
                                string typesz = strsz[2];
                                if (typesz == StringLookup.GetString(21838))
                                    typeScript = StringLookup.GetString(148250);
                                else if (typesz == StringLookup.GetString(21844))
                                    typeScript = StringLookup.GetString(148160);
                                else if (typesz == StringLookup.GetString(21850))
                                    typeScript = StringLookup.GetString(148336);
                            }
                            strCode = strCode + stiTextname.Name + typeScript;
                            strCode = strCode + stiTextname.Name + StringLookup.GetString(148424);
                        }
                    }
                    // After all specs, each recorded column gets its data-cell name and its own
                    // proportional width appended. Here the width is summed over all columns of
                    // that name, not only header columns.
                    strCode += StringLookup.GetString(148460);
                    strCode = strljh.Aggregate(strCode,
                                               (current, colName) =>
                                               current + StringLookup.GetString(147694) + colName +
                                               StringLookup.GetString(147976) +
                                               page.Width/sumwidth*
                                               _columnList.Where(c => c[nameKey].ToString() == colName)
                                                          .Sum(c => MathExtension.StringToDouble(c["宽度"].ToString())) +
                                               StringLookup.GetString(147994));
                    // The cell's own part comes last: its alignScript, its own width colwidth1 and
                    // its left offset marginleft.
                    strCode = strCode + stiTextname.Name + StringLookup.GetString(148484) + alignScript +
                              StringLookup.GetString(147994);
                    strCode = strCode + stiTextname.Name + StringLookup.GetString(147976) + colwidth1 +
                              StringLookup.GetString(147994);
                    strCode = strCode + stiTextname.Name + StringLookup.GetString(148516) + marginleft +
                              StringLookup.GetString(148532);

                    // The script goes on the first cell of the data band when one exists, so it
                    // runs before any cell in the row prints; it is appended to the scripts of
                    // earlier row-sum columns there. Only the first column with a row sum has none
                    // to attach to and carries it itself.
                    if (dataBand1.Components.Count > 0)
                        dataBand1.Components[0].BeforePrintEvent =
                            new StiBeforePrintEvent(dataBand1.Components[0].BeforePrintEvent?.Script + strCode);
                    else
                        stiTextname.BeforePrintEvent = new StiBeforePrintEvent(strCode);
                }
                // The finished data cell is added to the data band. Cells are therefore in
                // left-to-right column order, so Components[0] is always the leftmost column.
                stiTextname.Editable = true;
                dataBand1.Components.Add(stiTextname);

                //填充分续行
                var stiTextFooter1 = new StiText(new RectangleD(marginleft, 0, colwidth1, cls.ReportSet.RowHeight))
                {
                    Name = "stiText" + cl[nameKey],
                    Border =
                    {
                        Side = StiBorderSides.Top | StiBorderSides.Left,
                        DropShadow = false,
                        Size = cls.ReportSet.BorderInnerSize
                    },
                    HorAlignment = StiTextHorAlignment.Center,
                    VertAlignment = StiVertAlignment.Center,
                    CanGrow = true,
                    Font = CreateFont(cls.Fonts.BodyFont),
                    TextQuality = StiTextQuality.Wysiwyg
                };
                // With full-page filling, the original goes into emptyBand and a renamed clone
                // goes into footerBand1. Without it, the same object is renamed and placed in
                // footerBand1 only, with no clone.
                if (cls.ReportSet.IsFullPage)
                {
                    stiTextFooter1.Editable = true;
                    emptyBand.Components.Add(stiTextFooter1);
                    var stiTextFooter = (StiText) stiTextFooter1.Clone();
                    // Replace swaps every occurrence of "stiText" in the name, turning "stiTextX"
                    // into "stiTextFooterX".
                    stiTextFooter.Name = stiTextFooter.Name.Replace("stiText", "stiTextFooter");
                    stiTextFooter.PrintOn = StiPrintOnType.OnlyLastPage;
                    footerBand1.Components.Add(stiTextFooter);
                }
                else
                {
                    var stiText1 = stiTextFooter1;
                    stiText1.Name = stiText1.Name.Replace("stiText", "stiTextFooter");
                    stiText1.PrintOn = StiPrintOnType.OnlyLastPage;
                    stiText1.Editable = true;
                    footerBand1.Components.Add(stiText1);
                }

                //表体区域表尾合并单元格行求和
                if (_columnHashtable["表体表尾"].ToString().ToLower() == "true")
                {
                    // The merged label cell is made once. It goes on the first column whose
                    // looked-up flag is "true", and it spans the rounded widths of all header
                    // columns carrying that flag. Its text comes from the template hashtable.
                    if (footerBand1.Components.OfType<StiText>().All(ss => ss.Name != StringLookup.GetString(148600)) &&
                        cl[StringLookup.GetString(115968)].ToString().ToLower() == "true")
                    {
                        double mergedWidth =
                            _columnList.Where(l => l[StringLookup.GetString(115968)].ToString().ToLower() == "true" &&
                                                   l["是否表头"].ToString() == "true")
                                       .Sum(l => Math.Round((page.Width / sumwidth) * double.Parse(l["宽度"].ToString()), 2));
                        var stiTextSum = new StiText(new RectangleD(marginleft, 0, mergedWidth, cls.ReportSet.RowHeight))
                        {
                            Text = _columnHashtable[StringLookup.GetString(45104)].ToString(),
                            Name = StringLookup.GetString(148600),
                            Border =
                            {
                                Side = StiBorderSides.Top | StiBorderSides.Left,
                                DropShadow = false,
                                Size = cls.ReportSet.BorderInnerSize
                            },
                            HorAlignment = StiTextHorAlignment.Center,
                            VertAlignment = StiVertAlignment.Center,
                            PrintOn = StiPrintOnType.ExceptLastPage,
                            Margins = new StiMargins(2, 2, 2, 2),
                            TextQuality = StiTextQuality.Wysiwyg,
                            Font = CreateFont(cls.Fonts.BodyFont),
                            WordWrap = true,
                            Editable = true
                        };
                        footerBand1.Components.Add(stiTextSum);
                        // The clone prints on all pages, but it lives in footerBand2, which itself
                        // prints only on the last page. Its name gets a suffix so the two cells
                        // stay distinguishable.
                        var stiTextSumLast = (StiText) stiTextSum.Clone();
                        stiTextSumLast.PrintOn = StiPrintOnType.AllPages;
                        stiTextSumLast.Name += StringLookup.GetString(21838);
                        stiTextSumLast.Editable = true;
                        footerBand2.Components.Add(stiTextSumLast);
                    }
                    else if (cl[StringLookup.GetString(115968)].ToString().ToLower() == StringLookup.GetString(15560))
                    {
                        var stiTextSum = new StiText(new RectangleD(marginleft, 0, colwidth1, cls.ReportSet.RowHeight))
                        {
                            Name = StringLookup.GetString(148622) + cl[nameKey],
                            Border =
                            {
                                Side = StiBorderSides.Top | StiBorderSides.Left,
                                DropShadow = false,
                                Size = cls.ReportSet.BorderInnerSize
                            },
                            VertAlignment = StiVertAlignment.Center,
                            PrintOn = StiPrintOnType.ExceptLastPage,
                            Font = CreateFont(cls.Fonts.BodyFont),
                            WordWrap = true,
                            Editable = true,
                            Margins = new StiMargins(1, 1, 1, 1),
                            TextQuality = StiTextQuality.Wysiwyg,
                            HideZeros = bool.Parse(cl["是否零值不显示"].ToString()),
                            ShrinkFontToFitMinimumSize = 8f,
                            ShrinkFontToFit = true
                        };

                        // Alignment follows the same three-word rule as the header and data cells.
                        string sumAlignment = cl["对齐方式"].ToString();
                        if (sumAlignment == StringLookup.GetString(21838))
                            stiTextSum.HorAlignment = StiTextHorAlignment.Left;
                        else if (sumAlignment == StringLookup.GetString(21844))
                            stiTextSum.HorAlignment = StiTextHorAlignment.Center;
                        else if (sumAlignment == StringLookup.GetString(21850))
                            stiTextSum.HorAlignment = StiTextHorAlignment.Right;

                        // The sum field comes from a looked-up key. When it is empty, the subtotal
                        // cell stays blank apart from its borders.
                        string sumField = cl[StringLookup.GetString(115466)].ToString();
                        if (sumField != "")
                        {
                            string fieldText = cl["字段列"].ToString();
                            // A sum field wrapped in the looked-up start and end markers is
                            // embedded as an expression with its outer braces trimmed, together
                            // with the column's "数字格式".
                            if (sumField.StartsWith(StringLookup.GetString(24382)) &&
                                sumField.EndsWith(StringLookup.GetString(24388)))
                            {
                                stiTextSum.Text = StringLookup.GetString(147402) + cl["数字格式"] +
                                                  StringLookup.GetString(148664) +
                                                  sumField.TrimStart('{').TrimEnd('}') +
                                                  StringLookup.GetString(148674);
                            }
                            else if (fieldText.Length >
                                     fieldText.LastIndexOf(StringLookup.GetString(73988), StringComparison.Ordinal) + 1)
                            {
                                // A field containing + - * / is an expression, so the reference
                                // uses another per-column key. A plain field is referenced through
                                // the template-level "字段列" plus the column name.
                                if (fieldText.Contains('+') || fieldText.Contains('-') || fieldText.Contains('*') ||
                                    fieldText.Contains('/'))
                                {
                                    stiTextSum.Text = StringLookup.GetString(147402) + cl["数字格式"] +
                                                      StringLookup.GetString(148682) + dataBand1.Name +
                                                      StringLookup.GetString(73988) + cl[StringLookup.GetString(115498)] +
                                                      StringLookup.GetString(73988) + cl[StringLookup.GetString(115466)] +
                                                      StringLookup.GetString(148706);
                                }
                                else
                                {
                                    stiTextSum.Text = StringLookup.GetString(147402) + cl["数字格式"] +
                                                      StringLookup.GetString(148682) + dataBand1.Name +
                                                      StringLookup.GetString(73988) + _columnHashtable["字段列"] +
                                                      StringLookup.GetString(19244) + cl[nameKey] +
                                                      StringLookup.GetString(73988) + cl[StringLookup.GetString(115466)] +
                                                      StringLookup.GetString(148706);
                                }
                            }
                            // The number format is applied only for a positive digit count. A
                            // format such as "F0" therefore leaves the subtotal unformatted.
                            if (intsz > 0)
                            {
                                stiTextSum.TextFormat = new StiNumberFormatService(1, StringLookup.GetString(19244), intsz,
                                                                                   "#####.#####", 3, false, false,
                                                                                   "#####.#####");
                            }
                        }
                        stiTextSum.Editable = true;
                        footerBand1.Components.Add(stiTextSum);
                        // The last-page copy mirrors the merged label's handling: it prints on all
                        // pages inside the last-page band and gets a suffixed name.
                        var stiTextSumLast = (StiText) stiTextSum.Clone();
                        stiTextSumLast.PrintOn = StiPrintOnType.AllPages;
                        stiTextSumLast.Name += StringLookup.GetString(21838);
                        stiTextSumLast.Editable = true;
                        footerBand2.Components.Add(stiTextSumLast);
                    }
                }

                // The total row is controlled by a looked-up template flag and appears only in
                // footerBand2, so only on the last page.
                if (_columnHashtable[StringLookup.GetString(114894)].ToString().ToLower() == "true")
                {
                    // With a subtotal row present, the total row starts one RowHeight down, below
                    // the subtotal copy in the same band.
                    double footerTop = 0;
                    if (_columnHashtable["表体表尾"].ToString().ToLower() == "true")
                    {
                        footerTop = cls.ReportSet.RowHeight;
                    }
                    if (footerBand2.Components.OfType<StiText>().All(ss => ss.Name != StringLookup.GetString(122170)) &&
                        cl[StringLookup.GetString(115968)].ToString().ToLower() == "true")
                    {
                        double mergedWidth =
                            _columnList.Where(l => l[StringLookup.GetString(115968)].ToString().ToLower() == "true" &&
                                                   l["是否表头"].ToString() == "true")
                                       .Sum(l => Math.Round((page.Width / sumwidth) * double.Parse(l["宽度"].ToString()), 2));
                        // The merged total label follows the subtotal label rule, but it is 1.3 ×
                        // RowHeight tall and takes its text from a different template key.
                        var stiTextTotal = new StiText(new RectangleD(marginleft, footerTop, mergedWidth,
                                                                      cls.ReportSet.RowHeight * 1.3))
                        {
                            Text = _columnHashtable[StringLookup.GetString(114658)].ToString(),
                            Name = StringLookup.GetString(122170),
                            Border =
                            {
                                Side = StiBorderSides.Top | StiBorderSides.Left,
                                DropShadow = false,
                                Size = cls.ReportSet.BorderInnerSize
                            },
                            HorAlignment = StiTextHorAlignment.Center,
                            VertAlignment = StiVertAlignment.Center,
                            WordWrap = true,
                            Margins = new StiMargins(2, 2, 2, 2),
                            TextQuality = StiTextQuality.Wysiwyg,
                            Font = CreateFont(cls.Fonts.BodyFont),
                            Editable = true
                        };
                        footerBand2.Components.Add(stiTextTotal);
                    }
                    else if (cl[StringLookup.GetString(115968)].ToString().ToLower() == StringLookup.GetString(15560))
                    {
                        // The per-column total cell name is a looked-up prefix plus the column
                        // name with a looked-up substring removed.
                        var stiTextTotal = new StiText(new RectangleD(marginleft, footerTop, colwidth1,
                                                                      cls.ReportSet.RowHeight * 1.3))
                        {
                            Name = StringLookup.GetString(148716) +
                                   cl[nameKey].ToString().Replace(StringLookup.GetString(19244), ""),
                            Border =
                            {
                                Side = StiBorderSides.Top | StiBorderSides.Left,
                                DropShadow = false,
                                Size = cls.ReportSet.BorderInnerSize
                            },
                            VertAlignment = StiVertAlignment.Center,
                            Margins = new StiMargins(1, 1, 1, 1),
                            Font = CreateFont(cls.Fonts.BodyFont),
                            HideZeros = bool.Parse(cl["是否零值不显示"].ToString()),
                            TextQuality = StiTextQuality.Wysiwyg,
                            WordWrap = true,
                            ShrinkFontToFitMinimumSize = 8f,
                            ShrinkFontToFit = true
                        };

                        string totalAlignment = cl["对齐方式"].ToString();
                        if (totalAlignment == StringLookup.GetString(21838))
                            stiTextTotal.HorAlignment = StiTextHorAlignment.Left;
                        else if (totalAlignment == StringLookup.GetString(21844))
                            stiTextTotal.HorAlignment = StiTextHorAlignment.Center;
                        else if (totalAlignment == StringLookup.GetString(21850))
                            stiTextTotal.HorAlignment = StiTextHorAlignment.Right;

                        // The total text follows the same three cases as the subtotal, but uses a
                        // different looked-up aggregate fragment.
                        string sumField = cl[StringLookup.GetString(115466)].ToString();
                        if (sumField != "")
                        {
                            string fieldText = cl["字段列"].ToString();
                            if (sumField.StartsWith(StringLookup.GetString(24382)) &&
                                sumField.EndsWith(StringLookup.GetString(24388)))
                            {
                                stiTextTotal.Text = StringLookup.GetString(147402) + cl["数字格式"] +
                                                    StringLookup.GetString(148664) +
                                                    sumField.TrimStart('{').TrimEnd('}') +
                                                    StringLookup.GetString(148674);
                            }
                            else if (fieldText.Length >
                                     fieldText.LastIndexOf(StringLookup.GetString(73988), StringComparison.Ordinal) + 1)
                            {
                                if (fieldText.Contains('+') || fieldText.Contains('-') || fieldText.Contains('*') ||
                                    fieldText.Contains('/'))
                                {
                                    stiTextTotal.Text = StringLookup.GetString(147402) + cl["数字格式"] +
                                                        StringLookup.GetString(148750) + dataBand1.Name +
                                                        StringLookup.GetString(73988) + cl[StringLookup.GetString(115498)] +
                                                        StringLookup.GetString(73988) + cl[StringLookup.GetString(115466)] +
                                                        StringLookup.GetString(148706);
                                }
                                else
                                {
                                    stiTextTotal.Text = StringLookup.GetString(147402) + cl["数字格式"] +
                                                        StringLookup.GetString(148750) + dataBand1.Name +
                                                        StringLookup.GetString(73988) + _columnHashtable["字段列"] +
                                                        StringLookup.GetString(19244) + cl[nameKey] +
                                                        StringLookup.GetString(73988) + cl[StringLookup.GetString(115466)] +
                                                        StringLookup.GetString(148706);
                                }
                            }
                            if (intsz > 0)
                            {
                                stiTextTotal.TextFormat = new StiNumberFormatService(1, StringLookup.GetString(19244), intsz,
                                                                                     "#####.#####", 3, false, false,
                                                                                     "#####.#####");
                            }
                        }
                        stiTextTotal.Editable = true;
                        footerBand2.Components.Add(stiTextTotal);
                    }
                }
                // The shared offset advances only after every band has received this column's
                // cells, so all of them share one x position.
                marginleft += colwidth1;
            }

            // The software text spans the full width in the first 0.6 cm of the page footer.
            if (cls.ReportSet.IsSoftInfo)
            {
                var stiTextSoft = new StiText(new RectangleD(0, 0, page.Width, 0.6))
                {
                    Text = GcFuctionHelper.GetSoftVersionOrZdy(),
                    VertAlignment = StiVertAlignment.Top,
                    Name = StringLookup.GetString(148772),
                    CanGrow = true,
                    Margins = new StiMargins(2, 2, 2, 2),
                    Font = CreateFont(cls.Fonts.SoftNameFont),
                    TextQuality = StiTextQuality.Wysiwyg,
                    HorAlignment = StiTextHorAlignment.Right
                };
                pageFooterBand1.Components.Add(stiTextSoft);
            }
            bool hasSignature = false;
            // The signature texts sit side by side on the second line at y = 0.6. One takes the
            // left half and the other the right half.
            if (cls.ReportSet.IsBzr)
            {
                var stiTextBzr = new StiText(new RectangleD(0, 0.6, page.Width * 0.5, 0.6))
                {
                    Text = StringLookup.GetString(148782),
                    VertAlignment = StiVertAlignment.Top,
                    Name = StringLookup.GetString(148838),
                    CanGrow = true,
                    GrowToHeight = true,
                    Margins = new StiMargins(12, 2, 2, 2),
                    Font = CreateFont(cls.Fonts.PageFooterFont),
                    TextQuality = StiTextQuality.Wysiwyg,
                    HorAlignment = StiTextHorAlignment.Left,
                    Editable = true
                };
                pageFooterBand1.Components.Add(stiTextBzr);
                hasSignature = true;
            }
            if (cls.ReportSet.IsQianzi)
            {
                var stiTextQianzi = new StiText(new RectangleD(page.Width * 0.5, 0.6, page.Width * 0.5, 0.6))
                {
                    Text = StringLookup.GetString(148860),
                    VertAlignment = StiVertAlignment.Top,
                    Name = StringLookup.GetString(148932),
                    CanGrow = true,
                    GrowToHeight = true,
                    Margins = new StiMargins(2, 2, 2, 2),
                    Font = CreateFont(cls.Fonts.PageFooterFont),
                    TextQuality = StiTextQuality.Wysiwyg,
                    HorAlignment = StiTextHorAlignment.Right,
                    Editable = true
                };
                pageFooterBand1.Components.Add(stiTextQianzi);
                hasSignature = true;
            }
            if (cls.ReportSet.IsDate)
            {
                // The date drops to a third line at y = 1.2 when any signature text exists, and
                // otherwise takes y = 0.6.
                double dateTop = hasSignature ? 1.2 : 0.6;
                var stiTextDate = new StiText(new RectangleD(page.Width * 0.5, dateTop, page.Width * 0.5, 0.6))
                {
                    Text = StringLookup.GetString(148956) + DateTime.Now.ToString(StringLookup.GetString(148966)),
                    VertAlignment = StiVertAlignment.Top,
                    Name = StringLookup.GetString(148992),
                    CanGrow = true,
                    GrowToHeight = true,
                    Margins = new StiMargins(2, 2, 2, 2),
                    Font = CreateFont(cls.Fonts.PageFooterFont),
                    TextQuality = StiTextQuality.Wysiwyg,
                    HorAlignment = StiTextHorAlignment.Right,
                    Editable = true
                };
                pageFooterBand1.Components.Add(stiTextDate);
            }
            // When no footer option is on, a 0.1 cm blank text is added so the page footer band is
            // not empty.
            if (pageFooterBand1.Components.Count == 0)
            {
                var stiTextEmpty = new StiText(new RectangleD(0, 0, page.Width, 0.1))
                {
                    Text = "",
                    VertAlignment = StiVertAlignment.Top,
                    Name = StringLookup.GetString(148772),
                    CanGrow = true,
                    Margins = new StiMargins(2, 2, 2, 2),
                    Font = CreateFont(cls.Fonts.SoftNameFont),
                    TextQuality = StiTextQuality.Wysiwyg,
                    HorAlignment = StiTextHorAlignment.Right
                };
                pageFooterBand1.Components.Add(stiTextEmpty);
            }

            // isByxj repeats the "表体表尾" flag and decides which border geometry is used below.
            bool isByxj = MathExtension.StringToBool(_columnHashtable["表体表尾"].ToString().ToLower());
            // One record is appended per build. HeadNum is the header level count plus two; for
            // example, 3 levels give 5.
            G_ListReportExcelInfo.Add(new ReportExcelInfo {ReportGuid = cls.ReportGuid, HeadNum = iRHMAX + 2, IsByxj = isByxj});
            bool hasTotalFooter = _columnHashtable[StringLookup.GetString(114894)].ToString().ToLower() == "true";
            // Each outer border is a rectangle joined by a shared Guid to a start point at the
            // header band's top-left and an end point in a footer band. The end point's y sets how
            // far into that footer the border reaches.
            if (isByxj)
            {
                string guid = StiGuidUtils.NewGuid();
                headerBand1.Components.Add(new StiStartPointPrimitive {ClientRectangle = new RectangleD(0, 0, 0, 0), ReferenceToGuid = guid});
                // The end point sits at RowHeight in footerBand1, so the non-last-page border
                // encloses the subtotal row.
                footerBand1.Components.Add(new StiEndPointPrimitive {ClientRectangle = new RectangleD(page.Width, cls.ReportSet.RowHeight, 0, 0), ReferenceToGuid = guid});
                page.Components.Add(new StiRectanglePrimitive {Guid = guid, Size = (float) cls.ReportSet.BorderOuterSize, PrintOn = StiPrintOnType.ExceptLastPage});
                if (hasTotalFooter)
                {
                    guid = StiGuidUtils.NewGuid();
                    headerBand1.Components.Add(new StiStartPointPrimitive {ClientRectangle = new RectangleD(0, 0, 0, 0), ReferenceToGuid = guid});
                    // The end point sits at 2.3 × RowHeight: 1 for the subtotal copy plus 1.3 for
                    // the total row.
                    footerBand2.Components.Add(new StiEndPointPrimitive {ClientRectangle = new RectangleD(page.Width, cls.ReportSet.RowHeight * 2.3, 0, 0), ReferenceToGuid = guid});
                    page.Components.Add(new StiRectanglePrimitive {Guid = guid, Size = (float) cls.ReportSet.BorderOuterSize, PrintOn = StiPrintOnType.OnlyLastPage});
                }
                else
                {
                    guid = StiGuidUtils.NewGuid();
                    headerBand1.Components.Add(new StiStartPointPrimitive {ClientRectangle = new RectangleD(0, 0, 0, 0), ReferenceToGuid = guid});
                    // Without the total row, the last-page border covers only the continuation row.
                    footerBand2.Components.Add(new StiEndPointPrimitive {ClientRectangle = new RectangleD(page.Width, cls.ReportSet.RowHeight, 0, 0), ReferenceToGuid = guid});
                    page.Components.Add(new StiRectanglePrimitive {Guid = guid, Size = (float) cls.ReportSet.BorderOuterSize, PrintOn = StiPrintOnType.OnlyLastPage});
                }
            }
            else
            {
                // With no subtotal row, the non-last-page border ends at the top of footerBand1,
                // right under the last data row.
                string guid = StiGuidUtils.NewGuid();
                headerBand1.Components.Add(new StiStartPointPrimitive {ClientRectangle = new RectangleD(0, 0, 0, 0), ReferenceToGuid = guid});
                footerBand1.Components.Add(new StiEndPointPrimitive {ClientRectangle = new RectangleD(page.Width, 0, 0, 0), ReferenceToGuid = guid});
                page.Components.Add(new StiRectanglePrimitive {Guid = guid, Size = (float) cls.ReportSet.BorderOuterSize, PrintOn = StiPrintOnType.ExceptLastPage});
                if (hasTotalFooter)
                {
                    guid = StiGuidUtils.NewGuid();
                    headerBand1.Components.Add(new StiStartPointPrimitive {ClientRectangle = new RectangleD(0, 0, 0, 0), ReferenceToGuid = guid});
                    // The end point sits at 1.3 × RowHeight, the height of the total row. In this
                    // branch, both last-page rectangles use a fixed size of 2 instead of
                    // BorderOuterSize.
                    footerBand2.Components.Add(new StiEndPointPrimitive {ClientRectangle = new RectangleD(page.Width, cls.ReportSet.RowHeight * 1.3, 0, 0), ReferenceToGuid = guid});
                    page.Components.Add(new StiRectanglePrimitive {Guid = guid, Size = 2f, PrintOn = StiPrintOnType.OnlyLastPage});
                }
                else
                {
                    guid = StiGuidUtils.NewGuid();
                    headerBand1.Components.Add(new StiStartPointPrimitive {ClientRectangle = new RectangleD(0, 0, 0, 0), ReferenceToGuid = guid});
                    // With neither a subtotal nor a total row, the last-page border ends at the
                    // top of footerBand2.
                    footerBand2.Components.Add(new StiEndPointPrimitive {ClientRectangle = new RectangleD(page.Width, 0, 0, 0), ReferenceToGuid = guid});
                    page.Components.Add(new StiRectanglePrimitive {Guid = guid, Size = 2f, PrintOn = StiPrintOnType.OnlyLastPage});
                }
            }
            // The design state is set, and the business object is kept in a field alongside the
            // returned report.
            SetDesignState(businessObject);
            g_businessObject_Design = businessObject;
            return s;
        }
    }
}
