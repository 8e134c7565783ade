/*
 * Turns a project's cost items into report rows with sub-rows, plus one project info record. Items
 * come either from a modal selection dialog or from two filtered item collections on the project.
 * Only items that are not Isxm, or whose XmLxCode is "02-1", are kept. Each item adds a header
 * row, then either one row per quantity entry whose Xtsl is zero or below, or a single dash row.
 * Any exception yields null, so callers must handle a null result.
 */
using DataAccess;
using Beldedor.CLPrice.Model;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using BeldeDor.WPF.ZaoJia.Views;
using Newtonsoft.Json.Linq;
using Stimulsoft.Report;
using StringTable;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportData : IReportBuilder<StiReport>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ListAndMeasureReport<CostReportLine> BuildReport(ZaoJia_Property property, string GLmNamePX)
        {
            try
            {
                List<CostItem3> listZM = new List<CostItem3>();
                MessageBoxResult mdRst = ShowMessage("是否排除特殊暂目的工料分析", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.None);
                // On Yes, a modal selection window owned by the report view runs, and its m_listZM
                // replaces the list once the window closes.
                if (mdRst == MessageBoxResult.Yes)
                {
                    ZoneSelectWindow dYXZ = new ZoneSelectWindow(property);
                    dYXZ.Owner = reportView;
                    dYXZ.ShowDialog();
                    listZM = dYXZ.m_listZM;
                }
                else
                {
                    // Takes gDicFbfx items with nonzero Sbsl and a nonzero Yssl or AddSlByZxcs,
                    // unioned with gDicDjCsxm items whose Sbsl and Yssl are both nonzero; Union
                    // drops duplicate items.
                    listZM = property.dwgc_data.gZhys.gDicFbfx.Where(c => c.Sbsl != 0 && (c.Yssl != 0 || c.AddSlByZxcs != 0)).Union(property.dwgc_data.gZhys.gDicDjCsxm.Where(c => c.Sbsl != 0 && c.Yssl != 0)).ToList();
                }
                // Runs after either branch, so items picked in the dialog are filtered too.
                listZM = listZM.Where(c => c.Isxm == false || (c.Isxm == true && c.XmLxCode == "02-1")).ToList();
                ListAndMeasureReport<CostReportLine> res = new ListAndMeasureReport<CostReportLine>();
                RptGcInfo info = new RptGcInfo();
                List<CostReportLine> listdata = new List<CostReportLine>();
                var index = 1;
                foreach (CostItem3 temp in listZM)
                {
                    CostReportLine data = new CostReportLine();
                    data.Xh = temp.Xh;
                    data.Weizhi = temp.Bh;
                    data.Zmmc = temp.Mc;
                    data.Qdtz = temp.Qdtz;
                    data.DW = temp.Dw;
                    data.Zj = temp.Yssl;
                    // Only items whose Fbcch is 0 get a bracketed number that replaces Xh, so the
                    // first two such items become [1] and [2], while other items keep their own
                    // Xh.
                    if (temp.Fbcch==0)
                    {
                        data.Xh = "[" + index+"]";
                        index++;
                    }
                    listdata.Add(data);
                    if (temp.ListGclJss.Any(c => c.Xtsl <= 0))
                    {
                        // The numbering (1), (2) and so on starts again for each item.
                        var SubIndex = 1;
                        foreach (ProjectQuantityItem gljss in temp.ListGclJss.Where(c => c.Xtsl <= 0))
                        {
                            CostReportLine subdata = new CostReportLine();
                            subdata.Xh ="("+ SubIndex++ + ")";
                            subdata.Weizhi = gljss.Wz;
                            subdata.Zmmc = gljss.Jss;
                            subdata.Jssmc = gljss.Mc;
                            subdata.Zj = (gljss.Sl);
                            subdata.Xtsl = gljss.Xtsl;
                            if (gljss.Isxj == true)
                            {
                                subdata.Caogao = "x";
                            }
                            // If both flags are set, this later check wins and Caogao ends as √.
                            if (gljss.IsCaogao == true)
                            {
                                subdata.Caogao = "√";
                            }
                            listdata.Add(subdata);
                        }
                    }
                    else if(temp.Fbcch == 0)
                    {
                        CostReportLine bzdata = new CostReportLine();
                        bzdata.Xh = "—";
                        bzdata.Zmmc = temp.Cysl.ToString("");
                        bzdata.Jssmc = "";
                        bzdata.Zj = temp.Cysl;
                        bzdata.Xtsl = 1;
                        listdata.Add(bzdata);
                    }
                }
                info.Dwgcmc = property.GetValue(StringLookup.GetString(23758), "XMMC");
                res.GcInfo.Add(info);
                res.Data = listdata.ToList();
                return res;
            }
            catch (Exception ex)
            {
                // Any failure, including one inside the dialog, returns null rather than a partial
                // report.
                return null;
            }
        }


    }
}
