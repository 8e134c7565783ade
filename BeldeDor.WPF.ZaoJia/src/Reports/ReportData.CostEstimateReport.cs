/*
 * Builds a cost-estimate report from project data by comparing each breakdown item's stored
 * sub-components with the standard components read from a local quota library. The method fills
 * one header record, then walks the breakdown items with Sblb '1' or '4'. For each item it emits a
 * priced item row, then rows for components replaced, added or deducted relative to the standard.
 * Standard components come from DbEntrance and are adjusted through GcDataArrange.SetYgzDej with
 * the class field projectData before any comparison. Three note strings (yzhmc, yghmc, ywbmc)
 * build each row's Bz text and are reset after every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.Report;
using System.ComponentModel.Composition;
using Stimulsoft.Report;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportData : DataAccess.IReportBuilder<StiReport>
    {
        /// <summary>
        /// rptType is not read in this body. The result holds a single GcInfo header record and a
        /// flat row list in which each numbered item row is followed by its unnumbered component
        /// rows.
        /// </summary>
        ListAndMeasureReport<CostItem3> BuildGcReport(ZaoJia_Property oXMData, String rptType)
        {
            ListAndMeasureReport<CostItem3> reportResult = new ListAndMeasureReport<CostItem3>();

            // Both header fields come from the ZaoJiaGc group of project properties, the Cgzj and
            // Mc attributes respectively.
            RptGcInfo gcInfo1 = new RptGcInfo();
            gcInfo1.Dwgcmc = oXMData.GetValue(EnumGcPropname.ZaoJiaGc.ToString(), EnumShuxing.Cgzj.ToString());
            gcInfo1.Jsdw = oXMData.GetValue(EnumGcPropname.ZaoJiaGc.ToString(), EnumShuxing.Mc.ToString());
            reportResult.GcInfo.Add(gcInfo1);

            // Rows are added here in output order, so each item row precedes its component rows.
            List<CostItem3> Zhyslist = new List<CostItem3>();

            // Note buffers, one per component level: 1 for labour/material/machine, 2 for rate, 3
            // for composite. Each is appended to and then cleared once a row takes its text.
            String yzhmc = "";
            String yghmc = "";
            String ywbmc = "";

            // Serial number for item rows only. Component rows leave Xh unset.
            int jsIndex = 1;
            // Only breakdown items whose Sblb is '1' or '4' are reported. Other categories produce
            // no rows.
            var FbfxList = from t in oXMData.dwgc_data.gZhys.gDicFbfx where t.Sblb == '1' || t.Sblb == '4' select t;
            foreach (var tmp in FbfxList)
            {
                var itemde = tmp;
                CostItem3 gTemp = new CostItem3();
                gTemp.Xh = jsIndex.ToString();
                gTemp.Zhmc =itemde.Zhmc;
                gTemp.Zybj = itemde.Zybj;
                gTemp.Zmlb = itemde.Zmlb;
                gTemp.Bh = itemde.Bh;
                gTemp.Dw = itemde.Dw;
                gTemp.Zhdj =itemde.Jbzjf;
                gTemp.Zybj = itemde.Zybj;

                // The quota library is resolved from the item's Zybj. Items with no library, or
                // whose library file is absent on this machine, are skipped before any row is
                // added.
                string dekmc = GcDataArrange.GetDekIDByZybj(itemde.Zybj);
                if (dekmc == "") //没掐定额
                {
                    continue;
                }
                if (GcDataArrange.IsDeFileExist(dekmc) == false)//定额在本机上不存在，无法读取
                {
                    continue;
                }
                // Looks up the standard unit-price record by library and the item code Bh (passed
                // through HardwareInfo.MingChengChuLi). Only the first match is used.
                var resulteg = (from t in DbEntrance.getInstance(). DwgjFromDebh(dekmc, HardwareInfo.MingChengChuLi(itemde.Bh), false) select t).FirstOrDefault();
                // If no price record is found, Zhhj keeps its default, and the later recalculation
                // is also skipped.
                if (resulteg != null)
                {
                    gTemp.Zhhj = resulteg.DeDj;
                }
                // The item row is added before its component rows so that they follow it in the
                // list.
                Zhyslist.Add(gTemp);
                // This query is deferred: it is re-run against gDicDezc each time listss is built
                // below. It selects the project's stored sub-components of this item.
                var dezcOf1List = from t in oXMData.dwgc_data.gZhys.gDicDezc where t.ParentBH == itemde.Bh select t;

                // Fetches the standard component list of the same code for a base quantity of 1.
                // This gives the per-unit reference that stored entries are compared with.
                List<CostItem> dezcResult = DbEntrance.getInstance()
                     .GetDezc(dekmc, HardwareInfo.MingChengChuLi(itemde.Bh), 1m, 1);
                // Adjusts the standard components using project settings before they are priced or
                // compared. This has to run before JisuanJxOrPbDej and the matching below, which
                // both read dezcResult.
                GcDataArrange.SetYgzDej(projectData, oXMData, dezcResult, true);
                // Reads the Rgf property of the first entry in projectData.gGcList, so that list
                // must not be empty. When it equals the text of the 整单核算 calculation mode, the
                // item total is recalculated from the adjusted components instead of using DeDj.
                if (resulteg != null && projectData.gGcList[0].GetValue(EnumGcPropname.Gc.ToString(),
                    EnumShuxing.Rgf.ToString()) == EnumJSFF.整单核算.GetHashCode().ToString())
                {
                    gTemp.Zhhj = projectData.cal.JisuanJxOrPbDej(dezcResult, 2, resulteg.Qtffl); 
                }
                // Deferred filter over dezcResult keeping component levels 1, 2 and 3. It is
                // evaluated again in the new-items query further down.
                var resultdwgj = dezcResult.Where(t => t.RcjLb == 1 || t.RcjLb == 2 || t.RcjLb == 3);

                foreach (var result in resultdwgj)
                {
                    // Stored entries are matched to a standard component when their Mc contains
                    // the standard Mc and Gclx is "1". The first match is treated as a replacement
                    // and any further matches as additions.
                    var listss = ((from t in dezcOf1List where t.Mc.Contains(result.Mc) && t.Gclx == "1" select t)).ToList();
                    switch (result.RcjLb)
                    {
                        #region 包含级别是人材机
                        case 1:
                            for (int j = 0; j < listss.Count; j++)
                            {
                                CostItem3 tt = new CostItem3();
                                tt.Zhmc = listss[j].Mc;
                                tt.Zybj = "";
                                tt.Zmlb = "";
                                tt.Bh = listss[j].Bh;
                                tt.Dw = listss[j].Dw;
                                tt.Zhdj = listss[j].Xxj;
                                tt.Zhhj = listss[j].Dej;
                                // Cysl carries the standard quantity and Yssl the stored actual
                                // quantity, so each row shows both sides.
                                tt.Cysl = result.Sl;
                                tt.Yssl = listss[j].Sjsl;
                                // For the first match, a row is written only if it differs from
                                // the standard. A `continue` drops the already-built tt without
                                // adding it.
                                if (j == 0) //属于量差
                                {
                                    // Equal names with amounts (price times quantity) within 0.01
                                    // count as unchanged. Example: stored 10 × 2 = 20 against
                                    // standard 10.005 × 2 = 20.01 differs by 0.01, so no row is
                                    // written.
                                    if (Math.Abs(listss[j].Dej * listss[j].Sjsl - result.Dej * result.Sl) <= 0.01M &&
                                            listss[j].Mc == result.Mc)
                                    {
                                        continue;
                                    }
                                    // For components measured in 套, equal quantities are also
                                    // treated as unchanged, whatever the price.
                                    if (result.Dw == "套" && result.Sl == listss[j].Sjsl)
                                    {
                                        continue;
                                    }
                                    // Only the differing parts are appended. Example: same name,
                                    // standard price 12 against stored 10, same quantity gives
                                    // "替换A单价12:10".
                                    if (yzhmc != "") yzhmc += ";";
                                    yzhmc += "替换" + listss[j].Mc;
                                    if (listss[j].Mc != result.Mc) yzhmc += "为" + result.Mc + ":" + listss[j].Mc;
                                    if (listss[j].Dej != result.Dej) yzhmc += "单价" + result.Dej + ":" + listss[j].Dej;
                                    if (listss[j].Sjsl != result.Sl) yzhmc += "含量" + result.Sl + ":" + listss[j].Sjsl;
                                }
                                else
                                {
                                    // Second and later matches are always reported as additions
                                    // with their stored price and quantity.
                                    if (yzhmc != "") yzhmc += ";";
                                    yzhmc += "增加:" + listss[j].Mc;
                                    yzhmc += "单价" + listss[j].Dej;
                                    yzhmc += "含量" + listss[j].Sjsl;
                                }
                                // The note is attached to the row and then cleared, so each row
                                // carries only its own text.
                                tt.Bz = yzhmc;
                                Zhyslist.Add(tt);
                                yzhmc = "";
                            }
                            break;
                        #endregion
                        #region 包含级别为费率
                        // Same flow as level 1, but the note wording marks fees, and Sl/Sjsl are
                        // labelled as a rate.
                        case 2:
                            for (int j = 0; j < listss.Count; j++)
                            {
                                CostItem3 tt = new CostItem3();
                                tt.Zhmc = listss[j].Mc;
                                tt.Zybj = "";
                                tt.Zmlb = "";
                                tt.Bh = listss[j].Bh;
                                tt.Dw = listss[j].Dw;
                                tt.Zhdj = listss[j].Xxj;
                                tt.Zhhj = listss[j].Dej;
                                tt.Cysl = result.Sl;
                                tt.Yssl = listss[j].Sjsl;
                                if (j == 0)
                                {
                                    if (Math.Abs(listss[j].Dej * listss[j].Sjsl - result.Dej * result.Sl) <= 0.01M  &&
                                            listss[j].Mc == result.Mc)
                                    {
                                        continue;
                                    }
                                    // As at level 1, equal amounts with equal names, or equal 套
                                    // quantities, suppress the first match's row.
                                    if (result.Dw == "套" && result.Sl == listss[j].Sjsl) continue;
                                    if (yghmc != "") yghmc += ";";
                                    yghmc += "替换费用" + listss[j].Mc;
                                    if (listss[j].Mc != result.Mc) yghmc += "为" + result.Mc + ":" + listss[j].Mc;
                                    if (listss[j].Dej != result.Dej) yghmc += "单价" + result.Dej + ":" + listss[j].Dej;
                                    if (listss[j].Sjsl != result.Sl) yghmc += "费率" + result.Sl + ":" + listss[j].Sjsl;
                                }
                                else
                                {
                                    if (yghmc != "") yghmc += ";";
                                    yghmc += "增加费用:" + listss[j].Mc;
                                    yghmc += "单价" + listss[j].Dej;
                                    yghmc += "费率" + listss[j].Sjsl;
                                }
                                tt.Bz = yghmc;
                                Zhyslist.Add(tt);
                                yghmc = "";
                            }
                            break;
                        #endregion
                        #region 级别为组合
                        // Same flow again, with note wording for composite materials. Quantities
                        // are labelled as a rate here too.
                        case 3:
                            for (int j = 0; j < listss.Count; j++)
                            {
                                CostItem3 tt = new CostItem3();
                                tt.Zhmc = listss[j].Mc;
                                tt.Zybj = "";
                                tt.Zmlb = "";
                                tt.Bh = listss[j].Bh;
                                tt.Dw = listss[j].Dw;
                                tt.Zhdj = listss[j].Xxj;
                                tt.Zhhj = listss[j].Dej;
                                tt.Cysl = result.Sl;
                                tt.Yssl = listss[j].Sjsl;
                                if (j == 0)
                                {
                                    if (Math.Abs(listss[j].Dej * listss[j].Sjsl - result.Dej * result.Sl) <= 0.01M  &&
                                            listss[j].Mc == result.Mc)
                                    {
                                        continue;
                                    }
                                    if (result.Dw == "套" && result.Sl == listss[j].Sjsl) continue;
                                    if (ywbmc != "") ywbmc += ";";
                                    ywbmc += "替换组合材料" + listss[j].Mc;
                                    if (listss[j].Mc != result.Mc) ywbmc += "为" + result.Mc + ":" + listss[j].Mc;
                                    if (listss[j].Dej != result.Dej) ywbmc += "单价" + result.Dej + ":" + listss[j].Dej;
                                    if (listss[j].Sjsl != result.Sl) ywbmc += "费率" + result.Sl + ":" + listss[j].Sjsl;
                                }
                                else
                                {
                                    if (ywbmc != "") ywbmc += ";";
                                    ywbmc += "增加组合材料:" + listss[j].Mc;
                                    ywbmc += "单价" + listss[j].Dej;
                                    ywbmc += "费率" + listss[j].Sjsl;
                                }
                                tt.Bz = ywbmc;
                                Zhyslist.Add(tt);
                                ywbmc = "";
                            }
                            break;
                        #endregion
                    }
                    #region 扣除新增部分
                    // A standard component with any stored match is not deducted. Only components
                    // with no name match in the stored entries get a deduction row.
                    if (listss.Any()) continue;
 
                    // The component is in the standard but absent from the stored data, so a row
                    // is written with Yssl 0 and the standard quantity in Cysl.
                    switch (result.RcjLb)
                    {
                        #region 包含级别是人材机
                        case 1:
                            CostItem3 tt1 = new CostItem3();
                            tt1.Zhmc = result.Mc;
                            tt1.Zybj = "";
                            tt1.Zmlb = "";
                            tt1.Bh = result.Bh;
                            tt1.Dw = result.Dw;
                            tt1.Zhdj = result.Xxj;
                            tt1.Zhhj = result.Dej;
                            tt1.Cysl = result.Sl;
                            tt1.Yssl = 0;
                            if (yzhmc != "") yzhmc += ";";
                            yzhmc += "扣除" + result.Mc;
                            yzhmc += "单价" + result.Dej;
                            // Quantities in deduction and addition notes use six decimals. For
                            // example 0.5 prints as 0.500000, while the replacement notes above
                            // print the raw decimal.
                            yzhmc += "含量" + result.Sl.ToString("F6");
                            tt1.Bz = yzhmc;
                            Zhyslist.Add(tt1);
                            yzhmc = "";
                            break;
                        #endregion
                        #region 包含级别为费率
                        case 2:
                            CostItem3 tt2 = new CostItem3();
                            tt2.Zhmc = result.Mc;
                            tt2.Zybj = "";
                            tt2.Zmlb = "";
                            tt2.Bh = result.Bh;
                            tt2.Dw = result.Dw;
                            tt2.Zhdj = result.Xxj;
                            tt2.Zhhj = result.Dej;
                            tt2.Cysl = result.Sl;
                            tt2.Yssl = 0;
                            if (yghmc != "") yghmc += ";";
                            yghmc += "扣除" + result.Mc;
                            yghmc += "单价" + result.Dej;
                            yghmc += "费率" + result.Sl.ToString("F6");
                            tt2.Bz = yghmc;
                            Zhyslist.Add(tt2);
                            yghmc = "";
                            break;
                        #endregion
                        #region 级别为组合
                        case 3:
                            CostItem3 fzm = new CostItem3();
                            fzm.Zhmc = result.Mc;
                            fzm.Zybj = "";
                            fzm.Zmlb = "";
                            fzm.Bh = result.Bh;
                            fzm.Dw = result.Dw;
                            fzm.Zhdj = result.Xxj;
                            fzm.Zhhj = result.Dej;
                            fzm.Cysl = result.Sl;
                            fzm.Yssl = 0;
                            if (ywbmc != "") ywbmc += ";";
                            // The composite deduction note keeps the rate label for its quantity,
                            // matching the other level-3 notes.
                            ywbmc += "扣除组合材料" + result.Mc;
                            ywbmc += "单价" + result.Dej;
                            ywbmc += "费率" + result.Sl.ToString("F6");
                            fzm.Bz = ywbmc;
                            Zhyslist.Add(fzm);
                            ywbmc = "";
                            break;
                        #endregion
                    }
                    #endregion

                }
                #region 新增的定额子目；
                // Gathers the stored sub-components of this item again (Gclx "1") to find entries
                // that have no standard counterpart.
                var resultdezcinList = oXMData.dwgc_data.gZhys.gDicDezc.Where(t => t.ParentBH == itemde.Bh && t.Gclx == "1").ToList();

                // An entry counts as new when no standard component of level 1–3 has the same Bh.
                // This matches by code, while the comparison above matched by name containment, so
                // one entry can appear in both sections.
                foreach (var xinzeng in from t in resultdezcinList
                                        let matched = resultdwgj.Where(r => r.Bh == t.Bh)
                                        where matched.FirstOrDefault() == null
                                        select t)
                {
                    switch (xinzeng.RcjLb)
                    {
                        #region 包含级别是人材机
                        case 1:
                            CostItem3 tt1 = new CostItem3();
                            tt1.Zhmc = xinzeng.Mc;
                            tt1.Zybj = "";
                            tt1.Zmlb = "";
                            tt1.Bh = xinzeng.Bh;
                            tt1.Dw = xinzeng.Dw;
                            tt1.Zhdj = xinzeng.Xxj;
                            tt1.Zhhj = xinzeng.Dej;
                            // New entries have no standard quantity, so Cysl is 0 and Yssl is the
                            // stored Sjsl.
                            tt1.Cysl = 0;
                            tt1.Yssl = xinzeng.Sjsl;
                            if (yzhmc != "") yzhmc += ";";
                            yzhmc += "增加:" + xinzeng.Mc;
                            yzhmc += "单价" + xinzeng.Dej;
                            yzhmc += "含量" + xinzeng.Sjsl.ToString("F6");
                            tt1.Bz = yzhmc;
                            Zhyslist.Add(tt1);
                            yzhmc = "";
                            break;
                        #endregion
                        #region 包含级别为费率
                        case 2:
                            CostItem3 tt2 = new CostItem3();
                            tt2.Zhmc = xinzeng.Mc;
                            tt2.Zybj = "";
                            tt2.Zmlb = "";
                            tt2.Bh = xinzeng.Bh;
                            tt2.Dw = xinzeng.Dw;
                            tt2.Zhdj = xinzeng.Xxj;
                            tt2.Zhhj = xinzeng.Dej;
                            tt2.Cysl = 0;
                            tt2.Yssl = xinzeng.Sjsl;
                            if (yghmc != "") yghmc += ";";
                            yghmc += "增加费用:" + xinzeng.Mc;
                            yghmc += "单价" + xinzeng.Dej;
                            yghmc += "费率" + xinzeng.Sjsl.ToString("F6");
                            tt2.Bz = yghmc;
                            Zhyslist.Add(tt2);
                            yghmc = "";
                            break;
                        #endregion
                        #region 级别为组合
                        case 3:
                            CostItem3 tt3 = new CostItem3();
                            tt3.Zhmc = xinzeng.Mc;
                            tt3.Zybj = "";
                            tt3.Zmlb = "";
                            tt3.Bh = xinzeng.Bh;
                            tt3.Dw = xinzeng.Dw;
                            tt3.Zhdj = xinzeng.Xxj;
                            tt3.Zhhj = xinzeng.Dej;
                            tt3.Cysl = 0;
                            tt3.Yssl = xinzeng.Sjsl;
                            if (ywbmc != "") ywbmc += ";";
                            ywbmc += "增加组合材料:" + xinzeng.Mc;
                            ywbmc += "单价" + xinzeng.Dej;
                            ywbmc += "费率" + xinzeng.Sjsl.ToString("F6");
                            tt3.Bz = ywbmc;
                            Zhyslist.Add(tt3);
                            ywbmc = "";
                            break;
                        #endregion
                    }

                }
                #endregion
                // Incremented only for items that reached this point. Skipped items do not consume
                // a serial number, so Xh stays contiguous.
                jsIndex++;
            }
            // The report gets its own list copy of the accumulated rows.
            reportResult.Data = Zhyslist.ToList();
            return reportResult;
        }
    }
}
