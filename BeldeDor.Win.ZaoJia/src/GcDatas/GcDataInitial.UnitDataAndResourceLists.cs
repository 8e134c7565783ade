/*
 * Prepares a unit project's pricing data and builds the labour, material and machine summary lists
 * shown for it. InitializeGcData copies the project's pricing method onto the unit and fills fee
 * rates from the pricing library. It then turns the management and profit percentages into
 * fractions on cost records and calls ApplyFeeValues. After that it switches measure formulas and
 * summary rules between bill-based pricing and other methods, and UpdateYgzDejLists sets labour
 * values. The summary helpers return new filtered or sorted lists and do not reorder the stored
 * gDicRcjHz list, and CheckDwgcZzj warns when the last summary row differs from the unit's total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Models.GcDatas;
using BeldeDor.Win.ZaoJiaDb.Common;

namespace BeldeDor.Win.ZaoJia.GcDatas
{    public partial class GcDataInitial
    {
        /// <summary>
        /// 处理工程信息
        /// </summary>
        /// <param name="dataDxs"></param>
        /// <param name="dwgc"></param>
        /// <param name="Sjzh"></param>
        private static void InitializeGcData(XmProject_Data dataDxs, ZaoJia_Property dwgc, string Sjzh)
        {
            int Zylbid = GetZYLBID(dwgc.GetValue(EnumZaoJia.Ztmc, EnumProperty.Zylx));
            // The library entry is looked up by the unit's Jjff value and supplies both GclxdyList
            // and JsffList used below.
            var JsffXX = GlobalZaoJia.gSet.DeData.GetJjff(dwgc.GetValue(EnumZaoJia.Ztmc, EnumProperty.Jjff));//获取价格方法
            // Taken from the first project in gGcList, so that list must not be empty; the value
            // is the EnumJSFF number as a string and is compared the same way further down.
            string JsffZH = dataDxs.gGcList[0].GetValue(EnumGcGeneral.Ztmc, EnumProperty.Jsff);  //工程基本信息

            /*获取取费定额ID*/
            ZaoJia_GC_JjcxList JjcxQf = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(a => a.Mrqf);
            // If no fee entry is flagged Mrqf, the ID stays 0 and the Gclxdy lookup searches for
            // Qfid 0.
            int intQfid = 0;
            if (JjcxQf != null)
            {
                intQfid = JjcxQf.Qfid;
            }
            dwgc.SetValue(EnumZaoJia.Ztmc, EnumProperty.Jsff, JsffZH);
            //查找造价库系统指引下的定额
            Gclxdy NeedGclxdy = JsffXX.GclxdyList.FirstOrDefault(a => a.Qfid == intQfid);
            // Rates are bound only when the library has a Gclxdy for the default fee ID; otherwise
            // every Jjcx keeps its current Fl.
            if (NeedGclxdy != null)
            {
                //动态绑定
                foreach (ZaoJia_GC_JjcxList result in dwgc.dwgc_data.gJjcx.gJjcxList)
                {
                    // First throws if no JsffList entry has an ID whose string equals JsffZH; the
                    // rates are then narrowed to the current fee entry's Qfid.
                    List<JjcxFl> NeedJjcxFl = JsffXX.JsffList.First(a => a.ID.ToString() == JsffZH).JjcxFlList.Where(a => a.Qfid == result.Qfid).ToList();
                    IEnumerable<ZaoJia_GC_Jjcx> Jjcxlist = dwgc.dwgc_data.gJjcx.gJjcx.Where(a => a.Qfid == result.Qfid);
                    foreach (ZaoJia_GC_Jjcx jjcx in Jjcxlist)
                    {
                        // A rate must match both the item name and the fee entry's category name;
                        // unmatched items keep their existing Fl.
                        JjcxFl t = NeedJjcxFl.FirstOrDefault(a => a.Mc == jjcx.Mc && a.LBMC == result.Lbmc);
                        if (t != null)
                        {
                            jjcx.Fl = t.Fl;
                        }
                    }
                }
            }
            //动态绑定结束，现处理综合源数据
            foreach (CostRecord item in dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicDjCsxm).Where(a => a.Fbcch == 0).ToList())
            {
                // Only top-level records (Fbcch 0) from both dictionaries are updated, and Union
                // drops duplicates. Fl holds a percentage, so a rate of 8 becomes 0.08. If no
                // management-rate item exists for the record's Qfid, Glffl is left unchanged, and
                // the profit rate below works the same way.
                ZaoJia_GC_Jjcx t = dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(a => a.Qfid == item.Qfid && a.Mc == "管理费率");
                if (t != null)
                {
                    item.Glffl = t.Fl / 100;
                }
                t = dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(a => a.Qfid == item.Qfid && a.Mc == "利润费率");
                if (t != null)
                {
                    item.Lrfl = t.Fl / 100;
                }
            }
            // Runs after the rate binding and percentage conversion above, so those values are
            // already set; NeedGclxdy is passed even when it is null.
            ApplyFeeValues(dataDxs, dwgc, NeedGclxdy, JsffXX, JsffZH, true, true);
            // Strips the marker from every Fbcch 6 or 7 measure formula, leaving "[]"; only the
            // bill-pricing branch below puts it back, so under other methods the marker stays
            // removed.
            foreach (CostRecord zhys in dwgc.dwgc_data.gZhys.gDicZjCsxm.Where(a => a.Fbcch == 6 || a.Fbcch == 7))
            {
                zhys.Jsjc = zhys.Jsjc.Replace("[振荡其中]", "[]"); //增加这个控制，需要在所有计算后进行
            }
            if (JsffZH == ((int)EnumJSFF.清单计价).ToString())
            {
                // The marker is restored for all Fbcch 7 rows and for Fbcch 6 rows whose Zmlb is
                // not lookup string 1398. Replace acts on every "[]" in the formula, not only
                // those produced above.
                foreach (CostRecord item in dwgc.dwgc_data.gZhys.gDicZjCsxm.Where(a => (a.Fbcch == 6 && a.Zmlb != StringTable.StringLookup.GetString(1398)) || a.Fbcch == 7).ToList())
                {
                    item.Jsjc = item.Jsjc.Replace("[]", "[振荡其中]");
                }


                // ToList takes the matching rows before their Jsyj changes; under bill pricing,
                // zero-tax rules become tax rules.
                foreach (ZaoJia_GC_Dwhz item in dwgc.dwgc_data.gGchz.gDicDwhz.Where(A => A.Jsyj == "STDHTJ_ZERO").ToList())
                {
                    item.Jsyj = "STDHTJ_TAX";
                }
                // Set after the loop, so the row whose Xmlb is lookup string 1422 ends with this
                // rule even if the loop just changed it.
                ZaoJia_GC_Dwhz EndDwhz = dwgc.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(a => a.Xmlb == StringTable.StringLookup.GetString(1422));
                if (EndDwhz != null)
                {
                    EndDwhz.Jsyj = "STDHTJ_NOTAXRECALCULATE";
                }
            }
            else
            {
                ZaoJia_GC_Dwhz ZjshjjCsxm;
                // This mirrors the bill-pricing branch: tax rules become zero-tax rules, and the
                // row for lookup string 1422 is then set to ZERORECALCULATE.
                foreach (ZaoJia_GC_Dwhz item in dwgc.dwgc_data.gGchz.gDicDwhz.Where(A => A.Jsyj == "STDHTJ_TAX").ToList())
                {
                    item.Jsyj = "STDHTJ_ZERO";
                }
                ZjshjjCsxm = dwgc.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(a => a.Xmlb == StringTable.StringLookup.GetString(1422));
                if (ZjshjjCsxm != null)
                {
                    ZjshjjCsxm.Jsyj = "STDHTJ_ZERORECALCULATE";
                }
            }
            //处理单位工程的用工
            UpdateYgzDejLists(dataDxs.gGcList[0].GetValue(EnumGcGeneral.Ztmc, EnumProperty.Jsff), Sjzh, dwgc.dwgc_data.gZhys.gDicDezc, dwgc.dwgc_data.gGchz.gDicRcjHz);
        }

        /// <summary>
        /// 分别设置定额子目和人材机汇总的用工值
        /// </summary>
        /// <param name="JsffZH"></param>
        /// <param name="Sjzh"></param>
        /// <param name="ListDezc"></param>
        /// <param name="ListRcjhz"></param>
        private  static void UpdateYgzDejLists(string JsffZH, string Sjzh, List<ZaoJia_GC_Dezc> ListDezc, List<ZaoJia_GC_RcjHz> ListRcjhz)
        {
            // Bill pricing passes mode 1 to each per-item update and every other method passes
            // mode 2; the summary list below uses the same split.
            if (JsffZH == ((int)EnumJSFF.清单计价).ToString())
            {
                foreach (ZaoJia_GC_Dezc result in ListDezc)
                {
                    GcDataArrange.UpdateDezcYgzDej(JsffZH, Sjzh, result, 1);
                }
            }
            else
            {
                foreach (ZaoJia_GC_Dezc result in ListDezc)
                {
                    GcDataArrange.UpdateDezcYgzDej(JsffZH, Sjzh, result, 2);
                }
            }

            if (JsffZH == ((int)EnumJSFF.清单计价).ToString())
            {
                foreach (ZaoJia_GC_RcjHz result in ListRcjhz)
                {
                    GcDataArrange.UpdateRcjhzYgzDej(JsffZH, Sjzh, result, 1);
                }
            }
            else
            {
                foreach (ZaoJia_GC_RcjHz result in ListRcjhz)
                {
                    GcDataArrange.UpdateRcjhzYgzDej(JsffZH, Sjzh, result, 2);
                }
            }
        }

        /// <summary>
        /// 人材机汇总的排序
        /// </summary>
        /// <param name="Listrcjhz"></param>
        /// <param name="intlx"></param>
        /// <returns></returns>
        public static List<ZaoJia_GC_RcjHz> RcjhzListSort(List<ZaoJia_GC_RcjHz> Listrcjhz, int intlx)
        {
            // A value of 1 sorts by code only, and any other value uses the category sort. For
            // example, within one RcjLb, rows with IsJg true come first, then IsZg true, then
            // RcjLbMx descending, with ties broken by Strbm. LINQ ordering is stable and leaves
            // the input list untouched.
            if (intlx == 1)
            {
                return new List<ZaoJia_GC_RcjHz>(Listrcjhz.OrderBy(a => a.Strbm));
            }
            else
            {
                List<ZaoJia_GC_RcjHz> Newlist = new List<ZaoJia_GC_RcjHz>(from a in Listrcjhz
                                                                          orderby a.RcjLb,
                                                                          a.IsJg descending,
                                                                          a.IsZg descending,
                                                                          a.RcjLbMx descending,
                                                                          a.Strbm
                                                                          select a);
                return Newlist;
            }
        }

        /// <summary>
        /// 按照工程量来选择显示列表
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        public static List<ZaoJia_GC_RcjHz> RcjhzListBySl(ZaoJia_Property dwgc)
        {
            // Zero-quantity rows are added only when Mspgcl is exactly "Y".
            return GetDwgcShowRcjhz(dwgc, dwgc.GetValue(EnumZaoJia.Ztmc, EnumProperty.Mspgcl) == "Y");
        }

        /// <summary>
        ///  获取单位工程工料机汇总
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="IsShowZeroRcj">是否增加0工程量的辅材辅机</param>
        /// <returns></returns>
        public static List<ZaoJia_GC_RcjHz> GetDwgcShowRcjhz(ZaoJia_Property dwgc, bool IsShowZeroRcj)
        {
            List<ZaoJia_GC_RcjHz> ListShow = new List<ZaoJia_GC_RcjHz>();  //显示出来的记录数
            // Rows with a non-zero quantity come first, in stored order.
            ListShow.AddRange(dwgc.dwgc_data.gGchz.gDicRcjHz.Where(a => a.Sl != 0)); //数量不为0

            //如果选择空项补充显示零工程量
            if (IsShowZeroRcj && dwgc.dwgc_data.gGchz.gDicRcjHz.Any(a => a.Sl == 0))
            {

                // A zero-quantity row is kept only if some Dezc passing IsNeedSum matches it on
                // all six fields. Anonymous-type keys compare by property name and value, so the
                // right-hand properties are renamed to match. Zero rows with no match are left
                // out.
                var ListZero = (from a in dwgc.dwgc_data.gGchz.gDicRcjHz
                                join b in dwgc.dwgc_data.gZhys.gDicDezc.Where(GcFuctionHelper.IsNeedSum) on new { a = a.Yspbm, a.Debj, a.Debm, a.IsMainBj, a.BdgclFlag, a.ID } equals new
                                {
                                    a = b.Strfxbm,
                                    Debj = b.Bj,
                                    Debm = b.Bm,
                                    b.IsMainBj,
                                    b.BdgclFlag,
                                    b.ID
                                }
                                where a.Sl == 0
                                select new { a, b }).ToList();//包含显示为0的值

                // One summary row can match several Dezc rows, so Distinct keeps it once; these
                // rows are appended after the non-zero ones.
                ListShow.AddRange(ListZero.Select(a => a.a).Distinct());
            }
            return ListShow;

        }
        /// <summary>
        /// 检查工程中的造价是否和汇总表是否一致，不一致则给出提示
        /// </summary>
        public static void CheckDwgcZzj(ZaoJia_Property dwgc)
        {
            if (dwgc.dwgc_data != null)
            {
                // The last summary row is taken as the unit's total; nothing happens if dwgc_data
                // is null or the list is empty.
                ZaoJia_GC_Dwhz dxzzj = dwgc.dwgc_data.gGchz.gDicDwhz.LastOrDefault();
                if (dxzzj!=null)
                {
                    // An exact comparison. On a mismatch, a warning is shown first and then both
                    // values are written to the log.
                    if (dxzzj.Je != dwgc.Zzj)
                    {
                        ExpMessageBox.Show(null,"工程："+dwgc.Mc+"的造价和单位工程的汇总值不一致",
                        "系统提示！",MessageBoxButtons.OK,MessageBoxIcon.Warning, true, MessageBoxDefaultButton.Button1);
                        GlobalZaoJia.WriteLog("工程："+dwgc.Mc+"的造价："+dxzzj.Je+"和单位工程的造价"+dwgc.Zzj+"不一致");
                    }
                }
            }
        }
    }
}
