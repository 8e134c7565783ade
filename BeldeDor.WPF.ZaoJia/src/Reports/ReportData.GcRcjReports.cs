/*
 * Builds the data sets behind several cost reports for one unit project held in a ZaoJia_Property.
 * Each Build method fills the same header, with Dwgcmc taken from the property and Xmmc from the
 * first entry of projectData.gGcList. It then copies the rows selected by rbbm into flat report
 * records. When ZeroAmounts is set, the price and amount columns are cleared after copying. The
 * tree helpers walk CostItem3 Parent and Children links so that GetFentanQd and
 * BuildRcjReportByCode can gather items whose Fbcch is non-zero, together with related ancestors
 * or descendants. BuildClysdjReport also derives loss and storage amounts and readable formula
 * text for each material.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DataAccess;
using Stimulsoft.Report;
using StringTable;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    /// <summary>
    /// 报表数据。
    /// </summary>
    public partial class ReportData : IReportBuilder<StiReport>
    {
        /// <summary>
        /// Returns one record per summary row in gDicRcjHz whose Bh equals rbbm, in source order;
        /// an rbbm with no match yields an empty Data list, with the header still set.
        /// </summary>
        private ListAndMeasureReport<RcjRecord> BuildGcRcjReport(ZaoJia_Property p, string rbbm)
        {
            var ret = new ListAndMeasureReport<RcjRecord>();
            var gcInfo = new RptGcInfo();
            gcInfo.Dwgcmc = p.GetValue(StringLookup.GetString(23758), StringLookup.GetString(23770));
            // Index 0 is read directly, so projectData.gGcList must hold at least one project
            // whenever a report here is built.
            gcInfo.Xmmc = projectData.gGcList[0].Mc;
            ret.GcInfo.Add(gcInfo);
            List<RcjRecord> gRcj = new List<RcjRecord>();

            int i = 1;
            //根据A列人材机汇总中的人材机类别进行查询，找出对应的工料机列表
            var gQueryTemp = p.dwgc_data.gGchz.gDicRcjHz.Where(row => row.Bh == rbbm).ToList();
            foreach(var row in gQueryTemp)
            {
                RcjRecord dh = new RcjRecord();
                dh.Bh = row.Bh;
                dh.Mc = row.Mc;
                dh.Dw = row.Dw;
                dh.Dej = row.Dej;
                dh.Xxj = row.Xxj;
                dh.DeHj = row.DeHj;
                dh.XHj = row.XHj;
                dh.Bz = row.Bz;
                // Sjxh is a 1-based running number: the first matched row gets 1, the second 2,
                // and so on.
                dh.Sjxh = i;
                gRcj.Add(dh);
                i++;
            }
            // Zeroing runs after copying, so Bh, Mc, Dw, Bz and Sjxh stay intact while Dej, Xxj,
            // DeHj and XHj become 0.
            if (ZeroAmounts)
            {
                foreach (var row in gRcj)
                {
                    row.Dej = 0;
                    row.Xxj = 0;
                    row.DeHj = 0;
                    row.XHj = 0;
                }
            }
            ret.Data = gRcj;
            return ret;
        }


        /// <summary>
        /// Produces a flat list in which each matching Fbfx item is followed directly by its QdRcj
        /// resource rows, so item rows and their resources appear interleaved.
        /// </summary>
        private ListAndMeasureReport<CostItem3> BuildGcZhysReport(ZaoJia_Property p, string rbbm)
        {
            var ret = new ListAndMeasureReport<CostItem3>();
            var gcInfo = new RptGcInfo();
            gcInfo.Dwgcmc = p.GetValue(StringLookup.GetString(23758), StringLookup.GetString(23770));
            gcInfo.Xmmc = projectData.gGcList[0].Mc;
            ret.GcInfo.Add(gcInfo);
            List<CostItem3> gQd = new List<CostItem3>();
            var gQueryTemp = p.dwgc_data.gZhys.gDicFbfx.Where(row => row.Bh == rbbm);
            foreach(var row in gQueryTemp)
            {
                // Items flagged IsTxy are skipped together with all their QdRcj rows.
                if (row.IsTxy == true) continue;
                CostItem3 dh = new CostItem3();
                dh.Bh = row.Bh;
                dh.Mc = row.Mc;
                dh.Dw = row.Dw;
                dh.Yssl = row.Yssl;
                dh.Zhdj = row.Zhdj;
                dh.Zhhj = row.Zhhj;
                List<CostQdRcjItem> gRcjTemp;
                // Qfid is matched against gJjcxList entries by comparing Guid with the number's
                // string form; for example, Qfid 12 finds the entry whose Guid is "12". With no
                // match, or with Qfid at or below 0, Xmlb keeps its default.
                if (row.Qfid > 0)
                {
                    var gJjcx = p.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(q => q.Guid == row.Qfid.ToString());
                    if (gJjcx != null)
                        dh.Xmlb = gJjcx.Mc;
                }              
                dh.Jsgs = row.Jsgs;
                gQd.Add(dh);
                gRcjTemp = row.QdRcj;
                foreach (var rcjTemp in gRcjTemp)
                {
                    dh = new CostItem3();
                    dh.Bh = rcjTemp.Bh;
                    dh.Mc = rcjTemp.Mc;
                    dh.Dw = rcjTemp.Dw;
                    // Resource rows reuse the item columns: quantity Sl goes to Yssl, price Xxj to
                    // Zhdj and amount XHj to Zhhj; Xmlb and Jsgs are left unset on these rows.
                    dh.Yssl = rcjTemp.Sl;
                    dh.Zhdj = rcjTemp.Xxj;
                    dh.Zhhj = rcjTemp.XHj;
                    gQd.Add(dh);
                }
            }
            // Both item rows and resource rows lose their unit price and total here.
            if (ZeroAmounts)
            {
                foreach (var row in gQd)
                {
                    row.Zhdj = 0;
                    row.Zhhj = 0;
                }
            }
            ret.Data = gQd;

            return ret;
        }
        /// <summary>
        /// 从清单里取的包含分填项目的数据
        /// </summary>
        public List<CostItem3> GetFentanQd(List<CostItem3> QdList)
        {
            // Result order is every marked item (Fbcch != 0) in input order first, then, for each
            // marked item, its qualifying ancestors followed by all of that item's descendants.
            List<CostItem3> ret = new List<CostItem3>();
            List<CostItem3> rsTemp = QdList.Where(r => r.Fbcch != 0).ToList();
            if (!rsTemp.Any()) return ret;
            ret.AddRange(rsTemp);
            foreach (var temp in rsTemp)
            {
                // Ancestors come back root first, so outer levels are tested and added before
                // inner ones.
                List<CostItem3> parentTemp = GetAncestors(temp);
                foreach (var parent in parentTemp)
                {
                    List<CostItem3> childTemp = new List<CostItem3>();
                    // childTemp holds all descendants of the ancestor.
                    CollectAllDescendants(parent, childTemp);
                    // An ancestor is kept only when every item below it is marked. A parent with
                    // children B (Fbcch 1) and C (Fbcch 0) is skipped because C is unmarked, while
                    // a parent with only marked children is added once, with the Contains check
                    // stopping repeats from sibling items.
                    if(!childTemp.Any(r => r.Fbcch == 0) && !ret.Contains(parent))
                        ret.Add(parent);
                }

                // Descendants are appended whether or not they are marked.
                List<CostItem3> childrenTemp = GetDescendants(temp);
                ret.AddRange(childrenTemp);
            }
            return ret;
        }
        /// <summary>
        /// Recurses up the Parent chain and returns the ancestors ordered root first, excluding qd
        /// itself; a root item gives an empty list.
        /// </summary>
        private List<CostItem3> GetAncestors(CostItem3 qd)
        {
            List<CostItem3> ret = new List<CostItem3>();
            if (qd.Parent != null)
            {
                ret.AddRange(GetAncestors(qd.Parent));
                ret.Add(qd.Parent);
            }
            return ret;
        }
        /// <summary>
        /// Depth-first pre-order: each child is followed by its own subtree, and qd itself is not
        /// included.
        /// </summary>
        private List<CostItem3> GetDescendants(CostItem3 qd)
        {
            List<CostItem3> ret = new List<CostItem3>();
            foreach (var child in qd.Children)
            {
                ret.Add(child);
                ret.AddRange(GetDescendants(child));
            }
            return ret;
        }
        /// <summary>
        /// Builds one row per material in gDicClysj, copying prices and rates and deriving
        /// transport-based totals and text.
        /// </summary>
        private ListAndMeasureReport<ClysdjReportRow> BuildClysdjReport(ZaoJia_Property p, string rbbm)
        {
            var ret = new ListAndMeasureReport<ClysdjReportRow>();
            var gcInfo = new RptGcInfo();
            gcInfo.Dwgcmc = p.GetValue(StringLookup.GetString(23758), StringLookup.GetString(23770));
            gcInfo.Xmmc = projectData.gGcList[0].Mc;
            ret.GcInfo.Add(gcInfo);
            List<ClysdjReportRow> gClysdjjsb = new List<ClysdjReportRow>();

            var gQueryTemp = from m in p.dwgc_data.gGchz.gDicClysj
                             select m;
            foreach(var row in gQueryTemp)
            {
                ClysdjReportRow cl = new ClysdjReportRow();
                cl.Xh = row.Bh;
                cl.Mc = row.Mc;
                cl.Dw = row.Dw;
                cl.Dwmz = row.Dwmz;
                cl.Dwyf = row.Yzf;
                // Yjyfhj is the original price plus transport cost; for example, Yj 90 and Yzf 10
                // give 100.
                cl.Yjyfhj = row.Yj + row.Yzf;
                cl.Ysshfl = row.Yssh;
                cl.Cgbgfl = row.Cgbgfl;
                cl.Ysdj = row.Ysj;
                cl.Yj = row.Yj;

                decimal yshj = 0;//计算因数之和

                // Each transport leg adds its Zxcs to yshj and appends its fields to the text
                // columns, each piece closed by a separator, so Ghdd for two legs with Qqdd A and
                // B reads "A | B | ".
                foreach (var clyzfItem in row.ListYzf)
                {
                    yshj = yshj + clyzfItem.Zxcs;
                    cl.Ghdd = cl.Ghdd + clyzfItem.Qqdd + " | ";
                    
                    cl.Fsbzjl += clyzfItem.Ysfs + "|" + clyzfItem.Qz + "|" + clyzfItem.Yunju + " | ";
                    // Jss records the cost formula as display text only; no arithmetic is done on
                    // it.
                    cl.Jss += " + " + clyzfItem.Yunju + " * " + clyzfItem.Yunjia + " * " + "1" + " + " + clyzfItem.Yfzj + " * " + clyzfItem.Zxcs + " * " + clyzfItem.Zxdj + " + " + clyzfItem.Qtfy + " * " + clyzfItem.Qz + " * " + row.Dwmz + " + ";
                }
                // Trailing '+' characters are removed only when the very last character of Jss is
                // '+'.
                if (!string.IsNullOrEmpty(cl.Jss) && cl.Jss.Last() == '+') cl.Jss = cl.Jss.TrimEnd('+');
                // When yshj is 0 (no legs), the multiplier falls back to 1, so the handling term
                // vanishes and only Yssh applies. With decimal values Yj 90, Yzf 10, Yssh 1, Zxsh
                // 0.5 and yshj 3, the result is 100 * (0.01 + 2 * 0.005) = 2.
                cl.Ysshje = (row.Yzf + row.Yj) * (row.Yssh / 100 + ((yshj > 0 ? yshj : 1) - 1) * (row.Zxsh / 100));
                // Uses the same base and handling terms plus 1, scaled by Cgbgfl percent; with the
                // numbers above and Cgbgfl 2, the result is 100 * 1.02 * 0.02 = 2.04.
                cl.Cgbgje = (row.Yzf + row.Yj) * (1 + row.Yssh / 100 + ((yshj > 0 ? yshj : 1) - 1) * (row.Zxsh / 100)) * (row.Cgbgfl / 100);
                gClysdjjsb.Add(cl);
            }
            ret.Data = gClysdjjsb;
            return ret;
        }
        /// <summary>
        /// Uses only the first gDicFbfx item whose Bh equals rbbm and lists its direct children,
        /// copying name, total and remark; deeper levels are not visited.
        /// </summary>
        private ListAndMeasureReport<RcjRecord> BuildRcjReportByFbfx(ZaoJia_Property p, string rbbm, int qdbh)
        {
            var ret = new ListAndMeasureReport<RcjRecord>();
            var gcInfo = new RptGcInfo();
            gcInfo.Dwgcmc = p.GetValue(StringLookup.GetString(23758), StringLookup.GetString(23770));
            gcInfo.Xmmc = projectData.gGcList[0].Mc;
            ret.GcInfo.Add(gcInfo);
            List<RcjRecord> gRcj = new List<RcjRecord>();

            CostItem3 gQuery = p.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(r => r.Bh == rbbm);
            if (gQuery != null)
            {
                foreach(var row in gQuery.Children)
                {
                    RcjRecord dh = new RcjRecord();
                    dh.Mc = row.Mc;
                    dh.XHj = row.Zhhj;
                    dh.Bz = row.Bz;
                    gRcj.Add(dh);
                }
            }
            else
            {
                // On a miss the user gets an information box, and the report is still returned
                // with the header and an empty Data list.
                ShowMessage("查询不到指定编号的分部分项或其他项目成果物的人材机数据信息", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
            }      

            if (ZeroAmounts)
            {
                foreach (var row in gRcj)
                {
                    row.XHj = 0;
                }
            }
            ret.Data = gRcj;
            return ret;
        }
        /// <summary>
        /// 取得分部分项子目工料机汇总的数据集
        /// </summary>
        private ListAndMeasureReport<RcjRecord> BuildRcjReportByCode(ZaoJia_Property p, string rbbm)
        {
            var ret = new ListAndMeasureReport<RcjRecord>();
            var gcInfo = new RptGcInfo();
            gcInfo.Dwgcmc = p.GetValue(StringLookup.GetString(23758), StringLookup.GetString(23770));
            gcInfo.Xmmc = projectData.gGcList[0].Mc;
            ret.GcInfo.Add(gcInfo);
            List<RcjRecord> gRcj = new List<RcjRecord>();

            // This searches the whole subtree below the first matching item and keeps only marked
            // descendants, also copying quantity and unit price.
            CostItem3 gQuery = p.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(r => r.Bh == rbbm);
            if (gQuery != null)
            {
                List<CostItem3> rsTemp = new List<CostItem3>();
                CollectMarkedDescendants(gQuery, rsTemp);
                foreach (var item in rsTemp)
                {
                    RcjRecord dh = new RcjRecord();
                    dh.Bh = item.Bh;
                    dh.Mc = item.Mc;
                    dh.Dw = item.Dw;
                    dh.Sl = item.Yssl;
                    dh.Xxj = item.Zhdj;
                    dh.XHj = item.Zhhj;
                    dh.Bz = item.Bz;
                    gRcj.Add(dh);
                }
            }
            else
            {
                // The message names the missing code; Data stays empty.
                ShowMessage("查询不到编号为:[" + rbbm + "]的分部分项或其他项目成果物的人材机数据信息", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
            }
            if (ZeroAmounts)
            {
                foreach (var item in gRcj)
                {
                    item.Xxj = 0;
                    item.XHj = 0;
                }
            }
            ret.Data = gRcj;
            return ret;
        }
        /// <summary>
        /// 递归调用取得有分摊标记的子孙后辈项
        /// </summary>
        private void CollectMarkedDescendants(CostItem3 parentTemp, List<CostItem3> rsList)
        {
            // Appends to the caller's list rather than returning a new one; the starting item
            // itself is never added.
            if (parentTemp.Children.Count == 0) return;
            foreach (var row in parentTemp.Children)
            {
                if (row.Fbcch != 0)
                    rsList.Add(row);
                // Recursion continues through unmarked items too, so a marked grandchild under an
                // unmarked child is still collected.
                if (row.Children.Count > 0)
                    CollectMarkedDescendants(row, rsList);
            }
        }
        /// <summary>
        /// 递归调用取得子孙后辈项
        /// </summary>
        private void CollectAllDescendants(CostItem3 parentTemp, List<CostItem3> rsList)
        {
            // Performs the same pre-order walk as GetDescendants but without a marked filter,
            // filling the supplied list; GetFentanQd uses it to test whether all items below an
            // ancestor are marked.
            if (parentTemp.Children.Count == 0) return;
            foreach (var row in parentTemp.Children)
            {
                rsList.Add(row);
                if (row.Children.Count > 0)
                    CollectAllDescendants(row, rsList);
            }
        }
    }
}
