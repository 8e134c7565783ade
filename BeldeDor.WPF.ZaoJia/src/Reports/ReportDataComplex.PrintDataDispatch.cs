/*
 * Builds the print data for one composite report, chosen by the exact report key in
 * model.ReportGuid. Each call fills one RptGcInfo header record and one PrintData, then adds the
 * header to pd.GcInfo. The bid-document form keys only copy header fields from the first entry of
 * projectData.gGcList. The table keys also set the project name from that first entry and the unit
 * name from gc. They then hand off to one of the partial class's row builders and store its result
 * in pd.Data. Two keys also add the class's report member to pd.Hj as a summary after their rows
 * are built.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using DataAccess;


namespace BeldeDor.WPF.ZaoJia.Reports
{
    //复合报表
    public partial class ReportDataComplex : IReportBuilder<PrintData>
    {
        /// <summary>
        /// gc supplies the unit-level name and is passed to the row builders. Project-wide header
        /// values are always read from projectData.gGcList[0], so that list must hold at least one
        /// entry before any case that indexes it runs.
        /// </summary>
        public PrintData ReportZbData(ZaoJia.Models.ZaoJia_Property gc, ReportModel model)
        {
            // pd is returned for every key. A key that matches no case leaves Data and Hj as the
            // PrintData constructor set them.
            PrintData pd = new PrintData();
            // rt is created before the switch and added to pd.GcInfo after it, so exactly one
            // header record is produced per call, even when no case matched and every field is
            // left at its default.
            RptGcInfo rt = new RptGcInfo();

            // C# string switches compare ordinally, so the key must match a case label character
            // for character, including full-width punctuation and suffixes such as "-1". A null
            // ReportGuid matches no case and falls through to the unfilled header.
            switch (model.ReportGuid)
            {
                // The form cases from here through the bid-authorisation case set no pd.Data.
                // Their output is only the header record, read from the D_Z and D_T sections of
                // the first project entry by a Chinese key through GetValue.
                case "报名表":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Zb_Zbr = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "招标人");
                        rt.Zzj = projectData.gGcList[0].Zzj;
                        // Zzj_Ucase is produced from the ToString text of Zzj, so it uses the
                        // current culture's default formatting of that value before
                        // ConvertToChinese runs.
                        rt.Zzj_Ucase = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.ConvertToChinese(projectData.gGcList[0].Zzj.ToString());
                        rt.Fhr = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "法人代表姓名");
                        rt.Zb_Bzr = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "委托代理人姓名");
                        // The stored date string is passed through DateConvert rather than copied,
                        // so Zb_BzRq carries the converted form and not the raw section text.
                        rt.Zb_BzRq = ZaoJia.Common.Extensions.StringExtension.DateConvert(projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "授权委托日期"));
                        break;
                    }
                // This case reads the bidder name, legal representative, agent unit and
                // authorisation date from the D_T section. The tender party and amount still come
                // from D_Z and Zzj, as in the previous case.
                case "投标报价表":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Zb_Zbr = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "招标人");
                        rt.Tbr = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_T, "投标人名称");
                        rt.Zzj = projectData.gGcList[0].Zzj;
                        rt.Zzj_Ucase = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.ConvertToChinese(projectData.gGcList[0].Zzj.ToString());
                        // Fhr is read here from D_T under the key "法人代表". The previous case reads
                        // it from D_Z under "法人代表姓名", so each form reads Fhr from a different
                        // section and key.
                        rt.Fhr = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_T, "法人代表");

                        rt.Bzdw = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_T, "委托代理人工作单位");
                        rt.Tb_BzRq = ZaoJia.Common.Extensions.StringExtension.DateConvert(projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_T, "授权委托日期"));
                        break;
                    }
                // This is the only form case that reads from gc rather than the first project
                // entry for its name and bidder.
                case "招投标授权书":
                    {
                        rt.Xmmc = gc.Mc;

                        // Gcxx_Section.D_T is used here instead of Zb_Section.D_T. GetValue is
                        // therefore looked up on gc's own section set, while the remaining fields
                        // still come from gGcList[0].
                        rt.Qzzh = gc.GetValue(Gcxx_Section.D_T, "投标人名称");
                        rt.Zb_Bzr = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "委托代理人姓名");
                        rt.Zb_Fhr = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "法人代表姓名");
                        rt.Zb_Bzrdw = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "委托代理人工作单位");
                        rt.Zb_BzRq = ZaoJia.Common.Extensions.StringExtension.DateConvert(projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "授权委托日期"));
                        break;
                    }
                case "法定代表人委托授权书":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Qzzh = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_T, "投标人名称");
                        rt.Bzr = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "委托代理人姓名");
                        rt.Fhr = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "法人代表姓名");
                        rt.Bzdw = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "委托代理人工作单位");
                        rt.Bzrq = ZaoJia.Common.Extensions.StringExtension.DateConvert(projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "授权委托日期"));
                        break;
                    }
                // This case copies one descriptive text for the bidder: it takes the bidder value
                // from the D_T section and keeps the first matching Zsm entry.
                case "生产经营业绩一览表":
                    {

                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;

                        // filter carries the target value into MatchesTargetLb, which is used as
                        // the Where predicate over the first project entry's Zsm items.
                        TargetLbFilter filter = new TargetLbFilter();
                        filter.TargetLb = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_T, "投标人");
                        // The match list is materialised before the Any check so that the indexed
                        // read below sees the same filtered result.
                        List<ZaoJia_GC_Zsm> ZsmList = projectData.gGcList[0].Zsm.Where(filter.MatchesTargetLb).ToList();
                        // If no Zsm entry matches, rt.Zsm is left unset. If several match, only
                        // the first in list order is used.
                        if (ZsmList.Any())
                        {
                            rt.Zsm = ZsmList[0].Nr;
                        }

                        break;
                    }
                // This case reads the bidder name from D_T and the agent, representative, unit and
                // date from D_Z, into the same fields as the delegation form above.
                case "企业类似项目业绩表":
                    {
                        rt.Dwgcmc = gc.Mc;
                        rt.Qzzh = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_T, "投标人名称");
                        rt.Bzr = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "委托代理人姓名");
                        rt.Fhr = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "法人代表姓名");
                        rt.Bzdw = projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "委托代理人工作单位");
                        rt.Bzrq = ZaoJia.Common.Extensions.StringExtension.DateConvert(projectData.gGcList[0].GetValue(ZaoJia.Models.Model.Zb_Section.D_Z, "授权委托日期"));
                        break;
                    }
                case "企业情况":
                    {
                        // From here on each case sets Xmmc from the first project entry and Dwgcmc
                        // from gc before building rows. A builder that receives rt can therefore
                        // read or extend these two values.
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        // OfType<object>() turns the builder's typed sequence into a List<object>
                        // for pd.Data, and drops any null elements on the way.
                        // BuildBillSectionsWithExclusions is shared by six keys in this switch, so
                        // a change to it affects all of them.
                        pd.Data = BuildBillSectionsWithExclusions(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "公司年度业绩情况":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        // After the rows are built, report is added to pd.Hj as the summary line.
                        // Because the add follows the builder call, pd.Hj gets report as it stands
                        // once this builder has returned.
                        pd.Data = BuildReportRows(gc, rt, model).OfType<object>().ToList();
                        //汇总
                        pd.Hj.Add(report);
                        break;
                    }
                case "企业承建项目":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildReportRows4(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                // This builder and the next one receive only gc and model, not rt. The header
                // values set just above are therefore not available to them and only reach the
                // output through pd.GcInfo.
                case "夏骏章图铁案说明书":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildQbdLists(gc, model).OfType<object>().ToList();
                        break;
                    }
                case "夏骏章图铁案细分单价表":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildChaifenRows(gc, model).OfType<object>().ToList();
                        break;
                    }
                // This key shares BuildReportRows4 with the contracted-projects key, so both
                // produce the same row layout.
                case "织讯投标清单报价工程量计算":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildReportRows4(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "织讯标材从量从价汇总表":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        // This key reuses BuildReportRows but does not add a summary to pd.Hj,
                        // unlike the annual-performance key.
                        pd.Data = BuildReportRows(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                // GetRcjhzList is used only by this key. Like the other builders here, it gets gc,
                // rt and model.
                case "材料暂估表":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = GetRcjhzList(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "织讯安措费":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        // BuildReportRows5 is shared with the "市政" key further down.
                        pd.Data = BuildReportRows5(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "陈志人材料门窗表":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = GetJxcList(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                // The three review-sheet keys each use a different builder (BuildReportRows3,
                // BuildCostReportRows and BuildSubItemColumns), so their row shapes are
                // independent of each other.
                case "上海康年商务标审查意见单_资源":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildReportRows3(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "上海康年商务标审查意见单_建工":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildCostReportRows(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "上海康年商务标审查意见单_电气":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildSubItemColumns(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "新投_上海宋庄9-1室外管网":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildBillSectionsWithExclusions(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "新投_上海宋庄11-1室内给水":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildBillSectionsWithExclusions(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "新投_上海宋庄11-2室外管网":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        // Among the outdoor-pipe-network keys, each one picks its own builder. The
                        // "-1" and "-2" suffixes select different methods, not variants of one
                        // method.
                        pd.Data = BuildBillSectionsWithSplitLines(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "新投_上海宋庄17-1室外管网":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = GetDifGclqdb(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "新投_上海宋庄17-2室外管网":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildSummarySheets(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "新投_新安镇北管网工程清单-1":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        // The two keys for this pipe-network project split the output: the "-1"
                        // key builds bill rows with BuildGbdzyxmQdRows and the "-2" key builds
                        // resource rows with BuildGbdzyxmRcjRows.
                        pd.Data = BuildGbdzyxmQdRows(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "新投_新安镇北管网工程清单-2":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildGbdzyxmRcjRows(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "入口动迁":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildZygljyReportRows(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "泵站管理房":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildFbfxReportRows(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "灾毁复建":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildReportRows2(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "给水管网":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildItemRows(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                // Both scheme-description keys build their rows with BuildSplitRows.
                case "投标方案说明_资源":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildSplitRows(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "投标方案说明_航天二院":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildSplitRows(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "体育中心室外广场和室内评估":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildUnitPriceRows(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "自来水":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildItemRowsWithExtras(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "管道工程算量":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildBreakdownRows(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "一路三泵":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildProjectSummary(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                // Both custom keys build their rows with BuildComparisonReport.
                case "自编1":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildComparisonReport(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "自编2":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildComparisonReport(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "市政":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildReportRows5(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "市政2":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildBillSectionsWithExclusions(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                // These two keys both route to BuildBillSectionsWithExclusions, the same builder
                // as the enterprise-situation, "市政2" and two of the outdoor-pipe-network keys.
                case "分部分项1":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildBillSectionsWithExclusions(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "分部分项2":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        pd.Data = BuildBillSectionsWithExclusions(gc, rt, model).OfType<object>().ToList();
                        break;
                    }
                case "土建":
                    {
                        rt.Xmmc = projectData.gGcList[0].Mc;
                        rt.Dwgcmc = gc.Mc;
                        // BuildReportRowsAlternate is the only builder besides BuildReportRows
                        // whose key also appends report to pd.Hj afterwards, so report is read
                        // only after this builder has run.
                        pd.Data = BuildReportRowsAlternate(gc, rt, model).OfType<object>().ToList();
                        pd.Hj.Add(report);
                        break;
                    }
            }
            // rt is added once, after the switch, so its fields hold the values set by whichever
            // case ran.
            pd.GcInfo.Add(rt);
            return pd;
        }
    }
}
