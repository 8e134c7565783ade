/*
 * Builds the data for the unit project summary report from a ZaoJia_Property. The result holds one
 * project-info row with the project name, one totals row carrying Zzj and Zgj, and a flat list of
 * summary rows. Each fee entry in gDicDwhz with a non-empty name becomes a numbered row. Three
 * categories also add fixed sub-rows right after their parent row, taking amounts from gDicQfbl by
 * name or from the other-items list gDicQtxm.
 */
using BeldeDor.Win.ZaoJia.Models;
using BeldeDor.Win.ZaoJiaSJ.Models;
using BeldeDor.Win.ZaoJiaSJ.Models.Report;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeDor.Win.ZaoJia.Reports
{
    public partial class ReportData : RPTBase<StiReport>
    {

        // 单位工程汇总表（09青）（13专）
        Dwhz_13tb<RptDwhz> bindDwhzTb13(ZaoJia_Property m, String sPickledFilePath)
        {
            Dwhz_13tb<RptDwhz> ret = new Dwhz_13tb<RptDwhz>();
            RptGcInfo info = new RptGcInfo();
            RptHj hj = new RptHj();
            info.Dwgcmc = m.GetValue("工程名称", "0");
            ret.GcInfo.Add(info);
            hj.Zzj = m.Zzj;
            hj.Zgj = m.Zgj;
            // Entries with a null or empty FyMc are dropped before numbering, so they use up no
            // index.
            var items = m.dwgc_data.gGchz.gDicDwhz.Where(x => x.FyMc != null && x.FyMc.Length > 0);
            var lstItems = new List<RptDwhz>();
            // Counts position among the kept entries, numbering parent rows 1, 2, 3 in enumeration
            // order; it goes up once per entry, not once per sub-row.
            int iIndex = 1;
            foreach (var item in items)
            {
                if (item.Xmlb != "其他项目") hj.Hjmc += iIndex + ",";

                RptDwhz m1 = new RptDwhz();
                m1.Xh = iIndex.ToString();
                m1.Mc = item.FyMc;
                m1.Je = item.Je;
                // Only these three categories give the parent row a Zgj, taken from the Blsz of a
                // gDicQfbl entry. The management-fee category reads the 人工费 entry, and the
                // other-items category reuses the 安全文明施工费 entry; all other rows leave Zgj unset.
                if (item.Xmlb == "企业管理费项目") m1.Zgj = m.dwgc_data.gGchz.gDicQfbl["人工费"].Blsz;
                else if (item.Xmlb == "安全文明施工费") m1.Zgj = m.dwgc_data.gGchz.gDicQfbl["安全文明施工费"].Blsz;
                else if (item.Xmlb == "其他项目") m1.Zgj = m.dwgc_data.gGchz.gDicQfbl["安全文明施工费"].Blsz;
                lstItems.Add(m1);
                //如果是企业管理费项目，添加下级
                if (item.Xmlb == "企业管理费项目")
                {
                    // Sub-rows have fixed labels 2.1 to 2.4 that do not follow iIndex. They are
                    // added directly after their parent, so they appear beneath it in the report.
                    RptDwhz m2 = new RptDwhz();
                    m2.Xh = "2.1";
                    m2.Mc = "企业管理费";
                    m2.Je = m.dwgc_data.gGchz.gDicQfbl["企业管理费"].Blsz;
                    lstItems.Add(m2);
                    m2 = new RptDwhz();
                    m2.Xh = "2.2";
                    m2.Mc = "利润";
                    // The profit row adds three gDicQfbl entries together; for example, Blsz
                    // values of 5, 1 and 0.5 give 6.5.
                    m2.Je = m.dwgc_data.gGchz.gDicQfbl["利润"].Blsz + m.dwgc_data.gGchz.gDicQfbl["职工福利费"].Blsz + m.dwgc_data.gGchz.gDicQfbl["职工教育经费"].Blsz;
                    lstItems.Add(m2);
                    m2 = new RptDwhz();
                    m2.Xh = "2.3";
                    m2.Mc = "规费";
                    m2.Je = m.dwgc_data.gGchz.gDicQfbl["规费"].Blsz;
                    lstItems.Add(m2);
                    m2 = new RptDwhz();
                    m2.Xh = "2.3.1";
                    m2.Mc = "工程排污费";
                    m2.Je = m.dwgc_data.gGchz.gDicQfbl["工程排污费"].Blsz;
                    lstItems.Add(m2);
                    m2 = new RptDwhz();
                    m2.Xh = "2.4";
                    m2.Mc = "其他费用";
                    m2.Je = m.dwgc_data.gGchz.gDicQfbl["其他费用"].Blsz;
                    lstItems.Add(m2);
                }
                else if (item.Xmlb == "安全文明施工费")
                {
                    RptDwhz m2 = new RptDwhz();
                    m2.Xh = "3.1";
                    m2.Mc = "安全防护、文明施工费";
                    m2.Je = m.dwgc_data.gGchz.gDicQfbl["安全防护、文明施工费"].Blsz;
                    // In this group, only the first sub-row also copies Zgj from the 安全文明施工费
                    // entry.
                    m2.Zgj = m.dwgc_data.gGchz.gDicQfbl["安全文明施工费"].Blsz;
                    lstItems.Add(m2);
                    m2 = new RptDwhz();
                    m2.Xh = "3.2";
                    m2.Mc = "临时设施费";
                    m2.Je = m.dwgc_data.gGchz.gDicQfbl["临时设施费"].Blsz;
                    lstItems.Add(m2);
                    m2 = new RptDwhz();
                    m2.Xh = "3.2.1";
                    m2.Mc = "已安装由甲方单独计费的临时设施费";
                    m2.Je = m.dwgc_data.gGchz.gDicQfbl["甲方单独计费临时设施费"].Blsz;
                    lstItems.Add(m2);
                }
                else if (item.Xmlb == "其他项目")
                {
                    RptDwhz m2 = new RptDwhz();
                    m2.Xh = "4.1";
                    m2.Mc = "甲供材料费";
                    // FirstOrDefault takes the first other-item whose dmmc matches. When none
                    // matches, Je keeps its default value instead of failing; the same holds for
                    // the three lookups below.
                    var sjfy = m.dwgc_data.gQtxm.gDicQtxm.FirstOrDefault(x => x.dmmc == "材料费");
                    if (sjfy != null)
                        m2.Je = sjfy.Je;
                    lstItems.Add(m2);
                    m2 = new RptDwhz();
                    m2.Xh = "4.2";
                    m2.Mc = "甲供设备费";
                    var pt = m.dwgc_data.gQtxm.gDicQtxm.FirstOrDefault(x => x.dmmc == "设备费");
                    if (pt != null)
                        m2.Je = pt.Je;
                    lstItems.Add(m2);
                    m2 = new RptDwhz();
                    m2.Xh = "4.3";
                    m2.Mc = "施工暂列金额";
                    var cn = m.dwgc_data.gQtxm.gDicQtxm.FirstOrDefault(x => x.dmmc == "施工暂列金额");
                    if (cn != null)
                        m2.Je = cn.Je;
                    lstItems.Add(m2);
                    m2 = new RptDwhz();
                    m2.Xh = "4.4";
                    m2.Mc = "2020人工费标准调整";
                    var gs = m.dwgc_data.gQtxm.gDicQtxm.FirstOrDefault(x => x.dmmc == "2020人工费标准调整");
                    if (gs != null)
                        m2.Je = gs.Je;
                    lstItems.Add(m2);
                }
                iIndex++;
            }
            hj.Hjmc = "";
            ret.Hj.Add(hj);
            // ToList copies the collected rows into a new list, which becomes Data.
            ret.Data = lstItems.ToList();
            return ret;
        }
    }
}
