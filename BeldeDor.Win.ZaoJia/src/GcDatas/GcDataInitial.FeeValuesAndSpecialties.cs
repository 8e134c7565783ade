/*
 * Sets the rate (Fl) on a unit project's cost rows from the pricing method whose ZH equals the
 * given code, and holds small helpers for project setup, lookup names and the EnumZYLB enum.
 * ApplyFeeValues drives the work. When isInitialzhys is set, it runs ApplyCsdyValues over the
 * gZhys rows for CsDy and then for CsDyQt, so the second pass overwrites what the first set, and
 * then re-applies three category rates. When isInitialfl is set, it fills gGchz row rates from the
 * "工程量表" list, sets the 人工费 row and ends with SetDwhzFl. Every lookup of the method uses First, so
 * a JsffZH with no matching entry throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public partial class GcDataInitial
    {
        /// <summary>
        /// 填充每类数据
        /// </summary>
        /// <param name="ZaojiaXm">总数据</param>
        /// <param name="zaojia">指定工程或项目</param>
        private static void ApplyFeeValues(XmProject_Data ZaojiaXm, ZaoJia_Property zaojia, Gclxdy gclxdy,
            Jjff jjff, string JsffZH, bool isInitialzhys = true,
            bool isInitialfl = true)
        {
            #region 执行压缩系数

            #region 计算造价出来的 -------增加辅料

            if (isInitialzhys)
            {
                if (gclxdy != null)
                {
                    // Rates are matched against CsDy first; the CsDyQt call repeats the same
                    // matching with the other key and replaces the rate on every row it matches.
                    ApplyCsdyValues(zaojia, gclxdy, jjff, JsffZH, gclxdy.CsDy);

                    //其它
                    if (!String.IsNullOrEmpty(gclxdy.CsDyQt))
                    {
                        ApplyCsdyValues(zaojia, gclxdy, jjff, JsffZH, gclxdy.CsDyQt);
                    }

                    // Only entries with an empty ZylbStr count here, the same filter
                    // ApplyCsdyValues uses for its general match.
                    var flList =
                        jjff.JsffList.First(f => f.ZH == JsffZH)
                            .CsFlList.Where(c => string.IsNullOrEmpty(c.ZylbStr)).ToList();

                    if (flList.Any())
                    {
                        //造价表压缩系数
                        foreach (var result in zaojia.dwgc_data.gZhys.gDicZjCsxm.Where(m => !m.Zmlb.Equals("人工费")))
                        {
                            // Only the three categories below take their own row's rate; every
                            // other row keeps the rate that ApplyCsdyValues set.
                            if (result.Zmlb == "材料费(Element)")
                            {
                                //正常的匹配材料费(基价)
                                var flitem = flList.FirstOrDefault(f => f.ZhXm == "材料费(Element)");
                                if (flitem != null)
                                {
                                    result.Fl = flitem.Fl;
                                }
                            }
                            if (result.Zmlb == "机械费(Element)")
                            {
                                //正常匹配机械费用
                                var flitem = flList.FirstOrDefault(f => f.ZhXm == "机械费(Element)");
                                // When no entry is named 机械费(Element), the rate of the 机械费(价差)
                                // entry is used instead; with neither entry, the row keeps the
                                // rate set earlier.
                                if (flitem == null)
                                {
                                    flitem = flList.FirstOrDefault(f => f.ZhXm == "机械费(价差)");
                                }
                                if (flitem != null)
                                {
                                    result.Fl = flitem.Fl;
                                }
                            }
                            if (result.Zmlb == "炉内烘干")
                            {
                                var flitem = flList.FirstOrDefault(f => f.ZhXm == "炉内烘干");
                                if (flitem != null)
                                {
                                    result.Fl = flitem.Fl;
                                }
                            }
                        }
                    }
                }
            }

            #endregion

            #region 只计算 人工开始

            if (isInitialfl)
            {
                if (gclxdy != null)
                {
                    // Each non-人工费 row takes the rate of the entry whose ZhXm equals the row's
                    // Zmlb; rows with no such entry keep their rate, and an empty list changes
                    // nothing.
                    var flList =
                       jjff.JsffList.First(f => f.ZH == JsffZH).GfFlList["工程量表"]
                           .Where(c => string.IsNullOrEmpty(c.ZylbStr)).ToList();

                    if (flList.Any())
                    {
                        foreach (var result in zaojia.dwgc_data.gGchz.gDicDwhz.Where(m => !m.Zmlb.Equals("人工费")))
                        {
                            var flitem = flList.FirstOrDefault(f => f.ZhXm == result.Zmlb);
                            if (flitem != null)
                            {
                                result.Fl = flitem.Fl;
                            }
                        }
                    }
                }
                //人工费开始


                var grufei = jjff.JsffList.First(f => f.ZH == JsffZH).GfFlList["工程量表"]
                           .Where(c => !string.IsNullOrEmpty(c.ZylbStr)).ToList();

                // The labour rate comes from entries with a non-empty ZylbStr, the opposite filter
                // to the list above, and this step runs even when gclxdy is null.
                var fl = grufei.FirstOrDefault(f => f.ZhXm == "人工费(Element)");
                if (fl != null)
                {
                    // Only the first row whose Zmlb is 人工费 receives the rate.
                    var gcfl = zaojia.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(f => f.Zmlb == "人工费");
                    if (gcfl != null)
                    {
                        gcfl.Fl = fl.Fl;
                    }
                }


                //计价取费中的费用信息
                SetDwhzFl(ZaojiaXm, zaojia);

            }
            #endregion

            #endregion
        }



        /// <summary>
        /// For the general match, an entry whose ZhXm equals the row's Zmmc wins over one equal to
        /// its Zmlb, which wins over any entry with that CkFl. A row with no match keeps its rate.
        /// Three named rows may then override that rate by matching CkFl against the project type
        /// gclxdy.Gclx.
        /// </summary>
        private static void ApplyCsdyValues(ZaoJia_Property zaojia, Gclxdy gclxdy, Jjff jjff, string JsffZH, string strCsdy)
        {
            #region 执行压缩系数

            if (gclxdy != null)
            {

                var flList =
                    jjff.JsffList.First(f => f.ZH == JsffZH)
                        .CsFlList.Where(c => string.IsNullOrEmpty(c.ZylbStr)).ToList();
                // With no entries lacking a ZylbStr, nothing changes, not even the special cases
                // below, although they search the whole CsFlList.
                if (flList.Any())
                {
                    //造价表压缩系数
                    foreach (var result in zaojia.dwgc_data.gZhys.gDicZjCsxm)
                    {
                        // Rows whose Zmlb is 人工费(Element) keep their rate and skip the special
                        // cases too.
                        if (result.Zmlb == "人工费(Element)") continue;
                        //执行标准

                        var jjflitem = flList.FirstOrDefault(f => f.CkFl == strCsdy && f.ZhXm == result.Zmmc) ?? flList.FirstOrDefault(f => f.CkFl == strCsdy && f.ZhXm == result.Zmlb) ??
                                      flList.FirstOrDefault(
                                          f => f.CkFl == strCsdy);

                        if (jjflitem != null)
                        {
                            //多费率的取中间值
                            if (jjflitem.IsDuoFl && jjflitem.CkFl.IndexOf("~", StringComparison.Ordinal) >= 0)
                            {
                                // The multi-rate branch needs both IsDuoFl and a tilde in CkFl;
                                // the rate is the piece after the first tilde, so "1.5~2~2.5"
                                // gives 2 and "1~3" gives 3.
                                result.Fl = jjflitem.CkFl.Split('~')[1].StringToDecimal();
                            }
                            else
                            {
                                result.Fl = jjflitem.Fl;
                            }
                        }

                        // For the row named by string table entry 66584, the search spans all of
                        // CsFlList regardless of ZylbStr. An exact ZhXm match beats a ZhXm that
                        // merely contains the name, and continue ends this row's handling once a
                        // rate is assigned.
                        if (result.Zhmc == StringTable.StringLookup.GetString(66584))
                        {
                            // Example: if GclxdyList holds types A, A and B and the current type
                            // is A, otherGclx is [B], so entries whose CkFl is B are excluded.
                            var otherGclx = jjff.GclxdyList.Select(g => g.Gclx).Where(g => g != gclxdy.Gclx).Distinct().ToList();

                            var classFlList = jjff.JsffList.First(f => f.ZH == JsffZH).CsFlList
                                .Where(c => c.ZhXm == result.Zhmc && !otherGclx.Contains(c.CkFl)).ToList();
                            if (classFlList.Any())
                            {
                                AssignFeeValue(result, classFlList[0]);
                                continue;
                            }

                            classFlList = jjff.JsffList.First(f => f.ZH == JsffZH).CsFlList
                                .Where(c => c.ZhXm.Contains(result.Zhmc) && !otherGclx.Contains(c.CkFl)).ToList();
                            if (classFlList.Any())
                            {
                                AssignFeeValue(result, classFlList[0]);
                                continue;
                            }
                        }

                        if (result.Zhmc == StringTable.StringLookup.GetString(66606))
                        {
                            // When the project type contains string table entry 66622, an entry
                            // whose CkFl merely contains the type is accepted before the exact
                            // match below is tried.
                            if (gclxdy.Gclx.Contains(StringTable.StringLookup.GetString(66622)))
                            {
                                var containsList = jjff.JsffList.First(f => f.ZH == JsffZH).CsFlList
                                    .Where(c => c.CkFl.Contains(gclxdy.Gclx)).ToList();
                                if (containsList.Any())
                                {
                                    AssignFeeValue(result, containsList[0]);
                                    continue;
                                }
                            }

                            var gclxList = jjff.JsffList.First(f => f.ZH == JsffZH).CsFlList
                                .Where(c => c.CkFl == gclxdy.Gclx).ToList();
                            if (gclxList.Any())
                            {
                                AssignFeeValue(result, gclxList[0]);
                                continue;
                            }
                        }

                        if (result.Zhmc == StringTable.StringLookup.GetString(66636))
                        {
                            // This last special case compares CkFl with the project type trimmed
                            // of surrounding whitespace; being the final step, it needs no
                            // continue.
                            var trimList = jjff.JsffList.First(f => f.ZH == JsffZH).CsFlList
                                .Where(c => c.CkFl == gclxdy.Gclx.Trim()).ToList();
                            if (trimList.Any())
                            {
                                AssignFeeValue(result, trimList[0]);
                            }
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Shares the multi-rate rule with ApplyCsdyValues: for example, an entry with IsDuoFl set
        /// and CkFl "3~4~5" gives 4, while any other entry gives its Fl.
        /// </summary>
        private static void AssignFeeValue(CostRecord gcZhys, CsFl csfl)
        {
            //多费率的取中间值
            if (csfl.IsDuoFl && csfl.CkFl.IndexOf("~", StringComparison.Ordinal) >= 0)
            {
                gcZhys.Fl = csfl.CkFl.Split('~')[1].StringToDecimal();
            }
            else
            {
                gcZhys.Fl = csfl.Fl;
            }
        }
        /// <summary>
        /// Builds the names to try for a code, in order: the code, the code with 拆 appended, then a
        /// fixed 拆 name for each listed phrase it contains. Example: "安装费换热器管式常压甲" is cut to
        /// "安装费换热器管式常压", giving that name, "安装费换热器管式常压拆" and "常压拆", because the shortened code
        /// still contains 常压. A null code throws on Contains.
        /// </summary>
        private static List<string> BuildLookupCandidates(string code)
        {
            var listDefault = new List<string>();
            if (code.Contains("安装费换热器管式常压"))
            {
                code = "安装费换热器管式常压";
            }
            listDefault.Add(code);
            listDefault.Add(code + "拆");
            if (code.Contains("带搅拌器"))
            {
                listDefault.Add("带搅拌器拆");
            }
            if (code.Contains("常压"))
            {
                listDefault.Add("常压拆");
            }
            if (code.Contains("不带气动机构"))
            {
                listDefault.Add("不带气动机构拆");
            }
            return listDefault;
        }

        /// <summary>
        /// Any text containing 变压器### collapses to the single key 安装费变压器; other text is returned
        /// unchanged, and null throws.
        /// </summary>
        private static string NormalizeKeyword(string str)
        {
            if (str.Contains("变压器###"))
            {
                return "安装费变压器";
            }
            return str;
        }

        /// <summary>
        /// 新建项目后，初始化项目的数据
        /// </summary>
        /// <param name="xmproject"></param>
        public static void NewXmInitial(XmProject_Data xmproject)
        {
            // Copies the preparer and checker names from the first project named 拟补编制信息表 to the
            // first named 总概算格式. When the source is absent, both names stay empty, so the target
            // still receives "编制人 " and an empty checker name. When the target is absent, nothing
            // is written.
            ZaoJia_Property zaojiaCsxm;

            string ZBR = string.Empty;
            string CheckerName = String.Empty;

            //获取拟补编制信息表
            zaojiaCsxm = xmproject.gGcList.FirstOrDefault(f => f.Mc == "拟补编制信息表");
            if (zaojiaCsxm != null)
            {
                ZBR = zaojiaCsxm.GetValue("编制说明", "编制人姓名");
                CheckerName = zaojiaCsxm.GetValue("编制说明", "审核人姓名");
            }

            zaojiaCsxm = xmproject.gGcList.FirstOrDefault(f => f.Mc == "总概算格式");
            if (zaojiaCsxm != null)
            {
                zaojiaCsxm.SetValue("编制说明", "编制人姓名", "编制人 " + ZBR);
                zaojiaCsxm.SetValue("编制说明", "审核人姓名", CheckerName);
            }
        }

        /// <summary>
        /// 获取专业类别对应的ID， 专业类别需要在纯数据库查询，此处为了不让在数据库查询而写出
        /// </summary>
        public static int GetZYLBID(string strzylb)
        {

            int iZYDM = 0;

            // Enum.Parse is case-sensitive and throws ArgumentException for a name EnumZYLB lacks.
            // It also accepts a numeric string such as "3", returning 3 whether or not that value
            // is defined.
            iZYDM = (int)Enum.Parse(typeof(EnumZYLB), strzylb);

            return iZYDM;
        }

        public static string GetZYLBById(int zyid)
        {
            // The format string comes from string table entry 66736. Enum.Format throws
            // FormatException for an invalid format, and ArgumentException when the value's type
            // differs from the enum's underlying type.
            string strzylb = Enum.Format(typeof(EnumZYLB), zyid, StringTable.StringLookup.GetString(66736));
            return strzylb;
        }
    }
}
