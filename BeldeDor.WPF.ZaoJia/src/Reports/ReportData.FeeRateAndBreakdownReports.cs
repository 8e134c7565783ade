/*
 * Builds report data sets for the partial ReportData class, one private builder per report. Each
 * builder takes a ZaoJia_Property, adds one project-info header row from that property and the
 * shared projectData, and fills Data with CostItem3 or Sbjsxx rows. The rate builder looks up Fl
 * values in gJjcx, the Fbfx builder copies amounts from gDicFbfx, the equipment builder prices
 * gDicRcjHz rows with one tax rate, and the three chain builders gather gDicFbfx nodes through
 * CollectMarkedDescendants and number them. No builder calls another, but every one reads
 * projectData.gGcList[0], so that list must hold at least one entry.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using Beldedor.Lock;
using Stimulsoft.Report;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportData
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ListAndMeasureReport<CostItem3> BuildJjflReport(ZaoJia_Property zaojiaProp, string prefix)
        {
            // Produces one CostItem3 per entry of gJjcxList. Each column is a rate looked up in
            // gJjcx by the entry's Id and a FyList name.
            var nReportData = new ListAndMeasureReport<CostItem3>();

            // 工程信息
            var rptGcInfoItem = new RptGcInfo
            {
                Dwgcmc = zaojiaProp.GetValue("JSGC", "JSGCMC"),
                Xmmc = projectData.gGcList[0].Mc
            };
            nReportData.GcInfo.Add(rptGcInfoItem);

            // itemlst holds the rate rows and zhList holds the entries they belong to. A rate row
            // is linked to its entry when the row's Qfid equals the entry's Id.
            var itemlst = zaojiaProp.dwgc_data.gJjcx.gJjcx;
            var zhList = zaojiaProp.dwgc_data.gJjcx.gJjcxList;

            var hz = new List<CostItem3>();
            int i = 1;
            // Entries are emitted in gJjcxList order. Xh counts only the entries that are kept, so
            // skipped ones leave no gap in the numbering.
            foreach (var jjflItem in zhList)
            {
                // An entry whose own Qfid is 0 produces no row and does not advance i.
                if (jjflItem.Qfid == 0) continue;
                var tempG = new CostItem3();

                tempG.Mc = jjflItem.Mc;
                tempG.Xh = (i).ToString();
                // Each FyList name is searched separately and the first match wins. A missing rate
                // becomes 0 rather than null.
                var item = itemlst.FirstOrDefault(o => o.Qfid == jjflItem.Id && o.Mc == FyList.Djf);
                tempG.Djf = item == null ? 0 : item.Fl;
                var item2 = itemlst.FirstOrDefault(o => o.Qfid == jjflItem.Id && o.Mc == FyList.Xcf);
                tempG.Xcf = item2 == null ? 0 : item2.Fl;
                var item3 = itemlst.FirstOrDefault(o => o.Qfid == jjflItem.Id && o.Mc == FyList.Ylf);
                tempG.Ylf = item3 == null ? 0 : item3.Fl;
                var item4 = itemlst.FirstOrDefault(o => o.Qfid == jjflItem.Id && o.Mc == FyList.Syf);
                tempG.Syf = item4 == null ? 0 : item4.Fl;
                var item5 = itemlst.FirstOrDefault(o => o.Qfid == jjflItem.Id && o.Mc == FyList.Ybf);
                tempG.Ybf = item5 == null ? 0 : item5.Fl;
                var item6 = itemlst.FirstOrDefault(o => o.Qfid == jjflItem.Id && o.Mc == FyList.Gsf);
                tempG.Gsf = item6 == null ? 0 : item6.Fl;
                var item7 = itemlst.FirstOrDefault(o => o.Qfid == jjflItem.Id && o.Mc == FyList.Zff);
                tempG.Zff = item7 == null ? 0 : item7.Fl;
                var item8 = itemlst.FirstOrDefault(o => o.Qfid == jjflItem.Id && o.Mc == FyList.Glf);
                tempG.Glf = item8 == null ? 0 : item8.Fl;
                var item9 = itemlst.FirstOrDefault(o => o.Qfid == jjflItem.Id && o.Mc == FyList.Gf);
                tempG.Gf = item9 == null ? 0 : item9.Fl;
                // Qtgc1 adds Djf and Xcf to fields that this loop never assigns, so those fields
                // contribute whatever a new CostItem3 holds for them.
                tempG.Qtgc1 = tempG.Djf + tempG.Yjf + tempG.Yef + tempG.Gyf + tempG.Fsf + tempG.Zyf + tempG.Yhf + tempG.Xcf;
                // Gf is recomputed as the sum of five rates, which replaces the Gf value read from
                // gJjcx two lines above. For example, Ylf 2, Syf 1, Ybf 0.5, Zff 0.3 and Gsf 0.2
                // give Gf 4.
                tempG.Gf = tempG.Ylf + tempG.Syf + tempG.Ybf + tempG.Zff + tempG.Gsf;
                hz.Add(tempG);
                i++;
            }
            nReportData.Data = hz;
            return nReportData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ListAndMeasureReport<CostItem3> BuildFbfxReport(ZaoJia_Property zaojiaProp, string prefix)
        {
            // Copies the amount columns of every gDicFbfx node into new CostItem3 rows, numbered
            // from 1 in source order.
            var nReportData = new ListAndMeasureReport<CostItem3>();

            // 工程信息
            var rptGcInfoItem = new RptGcInfo
            {
                Dwgcmc = zaojiaProp.GetValue("JSGC", "JSGCMC"),
                Xmmc = projectData.gGcList[0].Mc
            };
            nReportData.GcInfo.Add(rptGcInfoItem);

            var cek = zaojiaProp.GetValue("JSGC", "JSGCTHFYCX");
            // Keeps only nodes whose Flg has bit value 4 clear. For example, Flg 6 is dropped and
            // Flg 3 is kept.
            var zhList = zaojiaProp.dwgc_data.gZhys.gDicFbfx.Where(o => (o.Flg & 4) == 0);

            var hz = new List<CostItem3>();
            int i = 1;
            foreach (var jjflItem in zhList)
            {
                // A fresh CostItem3 is built for each node, so the zeroing below touches these
                // report rows and not the gDicFbfx nodes.
                var tempG = new CostItem3();

                tempG.Mc = jjflItem.Mc;
                tempG.Xh = (i).ToString();
                tempG.Djf = jjflItem.Djf;
                tempG.Yjf = jjflItem.Yjf;
                tempG.Yef = jjflItem.Yef;
                tempG.Gyf = jjflItem.Gyf;
                tempG.Fsf = jjflItem.Fsf;
                tempG.Yhf = jjflItem.Yhf;
                tempG.Xcf = jjflItem.Xcf;
                tempG.Sff = jjflItem.Sff;
                tempG.Zyf = jjflItem.Zyf;
                tempG.Qtgc1 = jjflItem.Qtgc1;
                tempG.Qtgc2 = jjflItem.Qtgc2;
                tempG.Jbf = jjflItem.Jbf;
                tempG.Yff = jjflItem.Yff;
                tempG.Tqf = jjflItem.Tqf;
                tempG.Qnf = jjflItem.Qnf;
                tempG.Cwf = jjflItem.Cwf;
                tempG.Glf = jjflItem.Glf;
                tempG.Ylf = jjflItem.Ylf;
                tempG.Syf = jjflItem.Syf;
                tempG.Ybf = jjflItem.Ybf;
                tempG.Gsf = jjflItem.Gsf;
                tempG.Zff = jjflItem.Zff;
                tempG.Gf = jjflItem.Gf;
                hz.Add(tempG);
                i++;
            }

            // When ZeroAmounts is set, the rows keep their Mc and Xh but every money column listed
            // here is set to 0. Fzsc, Lr and Sj are cleared as well, even though the loop above
            // does not copy them.
            if (ZeroAmounts)
            {
                foreach (var item in hz)
                {
                    item.Djf = 0;
                    item.Yjf = 0;
                    item.Yef = 0;
                    item.Gyf = 0;
                    item.Fsf = 0;
                    item.Yhf = 0;
                    item.Xcf = 0;
                    item.Sff = 0;
                    item.Zyf = 0;
                    item.Qtgc1 = 0;
                    item.Jbf = 0;
                    item.Yff = 0;
                    item.Tqf = 0;
                    item.Qnf = 0;
                    item.Cwf = 0;
                    item.Glf = 0;
                    item.Gf = 0;


                    item.Ylf = 0;
                    item.Syf = 0;
                    item.Ybf = 0;
                    item.Zff = 0;
                    item.Gsf = 0;
                    item.Fzsc = 0;
                    item.Lr = 0;
                    item.Sj = 0;
                    item.Qtgc1 = 0;
                    item.Qtgc2 = 0;

                    item.Gf = 0;
                    item.Glf = 0;

                }
            }
            nReportData.Data = hz;
            return nReportData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ListAndMeasureReport<Sbjsxx> BuildSbjsReport(ZaoJia_Property zaojiaProp, string prefix)
        {
            CheckedList jjFlList = null;
            // Lists equipment rows from gDicRcjHz. Each row is priced as quantity times Xxj, plus
            // tax at a single rate fl.
            var nReportData = new ListAndMeasureReport<Sbjsxx>();

            // 工程信息
            var rptGcInfoItem = new RptGcInfo
            {
                Dwgcmc = zaojiaProp.GetValue("JSGC", "JSGCMC"),
                Xmmc = projectData.gGcList[0].Mc
            };
            nReportData.GcInfo.Add(rptGcInfoItem);

            var cek = zaojiaProp.GetValue("JSGC", "JSGCTHFYCX");
            // Only rows with a positive Flg are reported. If there are none, the method returns
            // with just the header row and leaves Data as the report was constructed.
            var itemlst = zaojiaProp.dwgc_data.gGchz.gDicRcjHz.Where(o => o.Flg > 0);
            if (!itemlst.Any())
            {
                return nReportData;
            }
            // The tax rate is found in two steps. The JSGCTHFYCX value is mapped through
            // GLOBALSDE.gZhfytxlb.Tho to a Dfid, that picks a gJjcxList entry, and the entry's Id
            // picks a gJjcx rate row.
            jjFlList = zaojiaProp.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(n => n.Dfid == GLOBALSDE.gZhfytxlb.Tho[cek]);
            // If either lookup finds nothing, fl stays 0, and every row's Sj is 0 while Sbf equals
            // Sbgzf.
            decimal fl = 0;
            if (jjFlList != null)
            {
                var item10 = zaojiaProp.dwgc_data.gJjcx.gJjcx.FirstOrDefault(n => n.Qfid == jjFlList.Id);
                if (item10 != null) fl = item10.Fl;
            }



            var hz = new List<Sbjsxx>();
            foreach (var jjflItem in itemlst)
            {
                Sbjsxx tempS = new Sbjsxx();
                tempS.Dh = jjflItem.Bh;
                tempS.Mc = jjflItem.Mc;
                tempS.Gg = jjflItem.Gg;
                tempS.Dw = jjflItem.Dw;
                tempS.Sl = jjflItem.Sl;
                tempS.Jj = jjflItem.Xxj;
                // The De and non-De columns receive identical values from the same inputs. DeSbgzf
                // and Sbgzf are both Sl times Xxj, and Jj and Dj are both Xxj.
                tempS.DeSbgzf = jjflItem.Sl * jjflItem.Xxj;
                tempS.Dj = jjflItem.Xxj;
                tempS.Sbgzf = jjflItem.Sl * jjflItem.Xxj;
                // Tax is the rate times the line amount. For example, Sl
                // 3, Xxj 100 and fl 0.09 give Sbgzf 300, Sj 27 and Sbf 327.
                tempS.Sj = fl * jjflItem.Sl * jjflItem.Xxj;
                // Desbf and Sbf both equal the line amount plus its tax, which is Sbgzf plus Sj.
                tempS.Desbf = fl * jjflItem.Sl * jjflItem.Xxj + jjflItem.Sl * jjflItem.Xxj;
                tempS.Sbf = fl * jjflItem.Sl * jjflItem.Xxj + jjflItem.Sl * jjflItem.Xxj;
                hz.Add(tempS);
            }


            // With ZeroAmounts, only the price and amount columns are cleared. Code, name, spec,
            // unit and quantity stay visible.
            if (ZeroAmounts)
            {
                foreach (var item in hz)
                {
                    item.Jj = 0;
                    item.DeSbgzf = 0;
                    item.Dj = 0;
                    item.Sbgzf = 0;
                    item.Sj = 0;
                    item.Desbf = 0;
                    item.Sbf = 0;

                }
            }

            nReportData.Data = hz;

            return nReportData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ListAndMeasureReport<CostItem3> BuildFirstChainReport(ZaoJia_Property zaojiaProp, string prefix)
        {
            // Starts from the first gDicFbfx node whose Flg equals 2 and gathers rows from it
            // through CollectMarkedDescendants. It then outputs only the rows whose Flg has bit
            // value 1 set.
            var nReportData = new ListAndMeasureReport<CostItem3>();

            // 工程信息
            var rptGcInfoItem = new RptGcInfo
            {
                Dwgcmc = zaojiaProp.GetValue("JSGC", "JSGCMC"),
                Xmmc = projectData.gGcList[0].Mc
            };
            nReportData.GcInfo.Add(rptGcInfoItem);

            var hz = new List<CostItem3>();
            var itemhz = zaojiaProp.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(o => o.Flg == 2);// 分部分项
            if (itemhz != null)
            {
                CollectMarkedDescendants(itemhz, hz);
            }


            // Xh is assigned before the bit filter, so the numbers can have gaps. For example, if
            // three rows are gathered and only the first and third pass the filter, the report
            // shows Xh 1 and 3.
            decimal i = 1;
            foreach (var item in hz)
            {
                item.Xh = i.ToString();
                i++;
            }

            // ToList takes a snapshot of the filtered rows, so Data is a separate list from hz.
            nReportData.Data = hz.Where(o => (o.Flg & 1) == 1).ToList();

            return nReportData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ListAndMeasureReport<CostItem3> BuildSecondChainReport(ZaoJia_Property zaojiaProp, string prefix)
        {
            // Does the same walk as BuildFirstChainReport, but matches the start node against
            // Unitcodetype.分部分项 and reports every gathered row without a bit filter, so Xh runs
            // without gaps.
            var nReportData = new ListAndMeasureReport<CostItem3>();

            // 工程信息
            var rptGcInfoItem = new RptGcInfo
            {
                Dwgcmc = zaojiaProp.GetValue("JSGC", "JSGCMC"),
                Xmmc = projectData.gGcList[0].Mc
            };
            nReportData.GcInfo.Add(rptGcInfoItem);

            var hz = new List<CostItem3>();
            var itemhz = zaojiaProp.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(o => o.Flg == Unitcodetype.分部分项);// 分部分项
            if (itemhz != null)
            {
                CollectMarkedDescendants(itemhz, hz);
            }

            decimal i = 1;
            foreach (var item in hz)
            {
                item.Xh = i.ToString();
                i++;
            }

            nReportData.Data = hz;

            return nReportData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ListAndMeasureReport<CostItem3> BuildChainedReport(ZaoJia_Property zaojiaProp, string prefix)
        {
            // Collects every gDicFbfx node whose Flg matches one of three Unitcodetype values.
            // Each matched node is placed ahead of the rows CollectMarkedDescendants gathers from
            // it.
            var nReportData = new ListAndMeasureReport<CostItem3>();

            // 工程信息
            var rptGcInfoItem = new RptGcInfo
            {
                Dwgcmc = zaojiaProp.GetValue("JSGC", "JSGCMC"),
                Xmmc = projectData.gGcList[0].Mc
            };
            nReportData.GcInfo.Add(rptGcInfoItem);

            var hz = new List<CostItem3>();
            // gDicFbfx is enumerated in order, and hz grows in that same order, with each node
            // followed by its gathered rows.
            var itemlst = zaojiaProp.dwgc_data.gZhys.gDicFbfx.Where(o => (!((o.Flg == 2) && ((o.Flg & 3) == 0))) && 
            ((o.Flg == Unitcodetype.分部分项) || (o.Flg == Unitcodetype.单项工程) || (o.Flg == Unitcodetype.单位工程)));// 分部分项
            foreach (var item in itemlst)
            {
                if (item != null)
                {
                    // The node object itself goes into hz, so the Xh numbering below is written
                    // onto the node held in gDicFbfx.
                    hz.Add(item);
                    CollectMarkedDescendants(item, hz);
                }
            }

            // Numbering is continuous across all matched nodes and their gathered rows. For
            // example, two nodes with two gathered rows each give Xh 1 through 6.
            decimal i = 1;
            foreach (var item in hz)
            {
                item.Xh = i.ToString();
                i++;
            }

            nReportData.Data = hz.ToList();

            return nReportData;
        }
    }
}
