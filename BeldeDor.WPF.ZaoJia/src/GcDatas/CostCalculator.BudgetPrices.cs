/*
 * Works out the budget prices of two composite resources for a unit project: machinery transport
 * cost, from quota sub-items and their prices, and material transport cost, from freight rows,
 * material quotas and transport quotas. Each method reads prices from the unit project's quota and
 * resource-summary collections and fills intermediate fields on the calculation object it is
 * given. It sums them into Ysj, passes that through Round with the PreZCXhj precision setting,
 * writes it into the matching summary row and hands that row to GcDataArrange.UpdateRcjXxj. Each
 * returns that row, or null when no row's Bm matches, in which case nothing is written back. A
 * helper maps three lookup strings to codes 1 to 3 and parses any other value as an integer.
 */
using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    /// 造价计算
    /// </summary>
    public partial class CostCalculator : ICalculate
    {
        #region 计算工程量计算表数据


        /// <summary>
        /// 计算机械运输费
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ZaoJia_GC_RcjHz CalJxysj(ZaoJia_Property dwgc, ZaoJia_GC_Jxysj calJxysj)
        {
            // xgFl is read from the project's property values with two lookup keys and converted
            // to decimal; it later scales only the Bbhj part, never KbHj.
            var xgFl = dwgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(139004)).StringToDecimal();
            //获取定额子目
            var jxzc = dwgc.dwgc_data.gZhys.gDicDezc.FirstOrDefault(u => u.Bm == calJxysj.ZyJxysj);
            // When no quota item has Bm equal to ZyJxysj, every price field on calJxysj keeps the
            // value it came in with, and the totals below are still computed from those values.
            if (jxzc != null)
            {
                // Children are the items whose Pbm equals the matched item's Bm; if two children
                // fall into the same group, the later one in enumeration order overwrites the
                // earlier price.
                var dwgcJxzcList = dwgc.dwgc_data.gZhys.gDicDezc.Where(u => u.Pbm == jxzc.Bm);
                foreach (var jxzcd in dwgcJxzcList)
                {
                    // One lookup substring is removed from the child's name, and the result is
                    // compared against groups of lookup strings; each group chooses which price
                    // field receives this child's Xxj, and a name matching no group is ignored.
                    var jjlx = jxzcd.Mc.Replace(StringTable.StringLookup.GetString(170478), "");
                    if (jjlx == StringTable.StringLookup.GetString(170492) || jjlx == StringTable.StringLookup.GetString(170502)
                        || jjlx == StringTable.StringLookup.GetString(170522) || jjlx == StringTable.StringLookup.GetString(170538))
                    {
                        calJxysj.DxlfXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(170550) || jjlx == StringTable.StringLookup.GetString(170560)
                        || jjlx == StringTable.StringLookup.GetString(170580))
                    {
                        calJxysj.ZjfXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(170594) || jjlx == StringTable.StringLookup.GetString(170604)
                        || jjlx == StringTable.StringLookup.GetString(170624) || jjlx == StringTable.StringLookup.GetString(170642))
                    {
                        calJxysj.JcxlfXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(170656) || jjlx == StringTable.StringLookup.GetString(170670)
                        || jjlx == StringTable.StringLookup.GetString(170694) || jjlx == StringTable.StringLookup.GetString(170708))
                    {
                        calJxysj.AcfzxlfXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(170732) || jjlx == StringTable.StringLookup.GetString(170742)
                        || jjlx == StringTable.StringLookup.GetString(139404) || jjlx == StringTable.StringLookup.GetString(170760))
                    {
                        // The third key in this group is the same one that ParseCode maps to 1 and
                        // that CalClYsj uses to pick rows that take the Fzsc surcharge.
                        calJxysj.JxgXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(170772) || jjlx == StringTable.StringLookup.GetString(170782))
                    {
                        calJxysj.TrqXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(170802) || jjlx == StringTable.StringLookup.GetString(170810))
                    {
                        calJxysj.MqXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(170828) || jjlx == StringTable.StringLookup.GetString(170836))
                    {
                        calJxysj.ZyXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(159564) || jjlx == StringTable.StringLookup.GetString(170854))
                    {
                        calJxysj.QyXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(159556) || jjlx == StringTable.StringLookup.GetString(170872))
                    {
                        calJxysj.CyXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(159572) || jjlx == StringTable.StringLookup.GetString(170890))
                    {
                        calJxysj.MeiXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(159550) || jjlx == StringTable.StringLookup.GetString(170906))
                    {
                        calJxysj.DianXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(61090) || jjlx == StringTable.StringLookup.GetString(170922))
                    {
                        calJxysj.ShuiXxj = jxzcd.Xxj;
                    }
                    else if (jjlx == StringTable.StringLookup.GetString(170938) || jjlx == StringTable.StringLookup.GetString(170946))
                    {
                        calJxysj.MuchaiXxj = jxzcd.Xxj;
                    }
                }
            }
            // bzxs is simply xgFl, so a rate of zero makes Bbhj zero while KbHj still counts
            // toward Ysj.
            var bzxs = xgFl;
            //计算
            calJxysj.Bbhj = (calJxysj.Zjf * calJxysj.ZjfXxj + calJxysj.Dxlf * calJxysj.DxlfXxj + calJxysj.JcxlfXxj * calJxysj.Jcxlf
                             + calJxysj.Acfzxlf * calJxysj.AcfzxlfXxj + calJxysj.Bbfy) * bzxs;
            calJxysj.KbHj = calJxysj.Jxg * calJxysj.JxgXxj + calJxysj.Trq * calJxysj.TrqXxj + calJxysj.Mq * calJxysj.MqXxj +
                            calJxysj.Zy * calJxysj.ZyXxj + calJxysj.Qy * calJxysj.QyXxj + calJxysj.Cy * calJxysj.CyXxj + calJxysj.Mei * calJxysj.MeiXxj
                            + calJxysj.Dian * calJxysj.DianXxj + calJxysj.Shui * calJxysj.ShuiXxj + calJxysj.Muchai * calJxysj.MuchaiXxj;
            // Example: Bbhj parts summing to 200 with bzxs 1.1 give Bbhj 220; with KbHj 30, Ysj is
            // 250.
            calJxysj.Ysj = calJxysj.Bbhj + calJxysj.KbHj;
            // The result goes to the summary row whose Bm equals RcjJxysj; when none exists, the
            // computed values stay only on calJxysj and null is returned.
            var rcj = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(u => u.Bm == calJxysj.RcjJxysj);
            if (rcj != null)
            {
                rcj.Xxj = calJxysj.Ysj.Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                //计算后同步人材机汇总表数据
                GcDataArrange.UpdateRcjXxj(pData, dwgc, rcj, 0);
            }
            return rcj;
        }

        /// <summary>
        /// 计算材料运输费
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ZaoJia_GC_RcjHz CalClYsj(ZaoJia_Property dwgc, ZaoJia_GC_Clysj calclYsj)
        {
            // Yzf is always zeroed, but Yj is zeroed only when ListYzf has rows; with an empty
            // list, Yj keeps its incoming value and still enters Ysj.
            calclYsj.Yzf = 0;
            if (calclYsj.ListYzf.Any())
            {
                calclYsj.Yzf = 0;
                calclYsj.Yj = 0;
            }

            // hj accumulates Zxcs over all freight rows and feeds the Zxsh term of Ysj.
            decimal hj = 0;
            foreach (var clYzf in calclYsj.ListYzf)
            {
                // ClYj and Yunjia are cleared only when their own quota lists are non-empty, so a
                // row without quotas keeps its previous value and still adds to Yj or Yzf.
                if (clYzf.ListZcde.Any())
                {
                    clYzf.ClYj = 0;
                }
                if (clYzf.ListZbysde.Any())
                {
                    clYzf.Yunjia = 0;
                }

                foreach (var clZcde in clYzf.ListZcde)
                {
                    // Joins the quota's resource rows to the summary on Zcbm = Bm, skipping rows
                    // whose Lx is "编制期补差", and ToList fixes that set before Csj is overwritten
                    // with the summary price Xxj; rows left out keep their old Csj but are still
                    // summed below.
                    var zcclrcjs = (from rcjHz in dwgc.dwgc_data.gGchz.gDicRcjHz
                                    join de in clZcde.ListZcrcj
                                        on rcjHz.Bm equals de.Zcbm
                                    where de.Lx != "编制期补差"
                                    select new
                                    {
                                        rcjHz.Xxj,
                                        c2 = de
                                    }).ToList();
                    foreach (var zcclrcj in zcclrcjs)
                    {
                        zcclrcj.c2.Csj = zcclrcj.Xxj;
                    }

                    foreach (var de in clZcde.ListZcrcj)
                    {
                        if (de.Lx == StringTable.StringLookup.GetString(139404))
                        {
                            // Only this row type takes the Fzsc surcharge on top of Gysg, as in
                            // the transport quota loop below.
                            clYzf.ClYj += de.Csj * de.Tzxh * clZcde.Sl * clZcde.Qz * (decimal.One + clZcde.Fzsc / 100 + clZcde.Gysg / 100);
                        }
                        else
                        {
                            // Example: Csj 10, Tzxh 2, Sl 5, Qz 1 and Gysg 2 add 10 × 2 × 5 × 1 ×
                            // 1.02 = 102 to ClYj.
                            clYzf.ClYj += de.Csj * de.Tzxh * clZcde.Sl * clZcde.Qz * (decimal.One + clZcde.Gysg / 100);
                        }
                    }
                }

                foreach (var zbysde in clYzf.ListZbysde)
                {
                    // Same price refresh as for material quotas, applied to the transport quota's
                    // resource rows.
                    var zbysclrcjs = (from rcjHz in dwgc.dwgc_data.gGchz.gDicRcjHz
                                      join de in zbysde.ListZcrcj
                                          on rcjHz.Bm equals de.Zcbm
                                      where de.Lx != "编制期补差"
                                      select new
                                      {
                                          rcjHz.Xxj,
                                          c2 = de
                                      }).ToList();
                    foreach (var zbysclrcj in zbysclrcjs)
                    {
                        zbysclrcj.c2.Csj = zbysclrcj.Xxj;
                    }

                    foreach (var de in zbysde.ListZcrcj)
                    {
                        if (de.Lx == StringTable.StringLookup.GetString(139404))
                        {
                            // The transport quota cost is divided by Yunju to give a per-distance
                            // price, and Yunfei multiplies it back by Yunju. A Yunju of zero is
                            // treated as one here, which avoids division by zero. Unlike the
                            // material branch, no Qz factor is applied.
                            clYzf.Yunjia += de.Csj * de.Tzxh * zbysde.Sl * (decimal.One + zbysde.Fzsc / 100 + zbysde.Gysg / 100) / (clYzf.Yunju == Decimal.Zero ? decimal.One : clYzf.Yunju);
                        }
                        else
                        {
                            clYzf.Yunjia += de.Csj * de.Tzxh * zbysde.Sl * (decimal.One + zbysde.Gysg / 100) / (clYzf.Yunju == Decimal.Zero ? decimal.One : clYzf.Yunju);
                        }
                    }
                }
                hj += clYzf.Zxcs;
                // Example: Yunjia 2, Yunju 10, Yfzj 5, Zxcs 1, Zxdj 3, Qtfy 0 and Dwmz 1 give
                // Yunfei = 2 × 10 × 1.05 + 3 = 24.
                clYzf.Yunfei = (clYzf.Yunjia * clYzf.Yunju * (1 + clYzf.Yfzj / 100) + clYzf.Zxcs * clYzf.Zxdj + clYzf.Qtfy) * calclYsj.Dwmz;
                // Both freight and material price are weighted by the row's Qz before being added
                // to the totals.
                calclYsj.Yzf += clYzf.Yunfei * clYzf.Qz;
                calclYsj.Yj += clYzf.ClYj * clYzf.Qz;
            }
            // Yj + Yzf is raised by Yssh percent plus (hj − 1) × Zxsh percent, then by Cgbgfl
            // percent, and Hs is subtracted. An hj of zero or less counts as one, which cancels
            // the Zxsh term. Example: total 100, Yssh 1, hj 2, Zxsh 0.5, Cgbgfl 2 and Hs 0 give
            // 100 × 1.015 × 1.02 = 103.53.
            calclYsj.Ysj = ((calclYsj.Yj + calclYsj.Yzf) * (decimal.One + calclYsj.Yssh / 100 + ((hj > Decimal.Zero ? hj : decimal.One) - decimal.One) * calclYsj.Zxsh / 100) * (decimal.One + calclYsj.Cgbgfl / 100) - calclYsj.Hs);
            // The write-back targets the summary row whose Bm equals RcjClysj; when none matches,
            // null is returned and only calclYsj holds the results.
            var rcj = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(u => u.Bm == calclYsj.RcjClysj);
            if (rcj != null)
            {
                rcj.Xxj = calclYsj.Ysj.Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                //计算后同步人材机汇总表数据
                GcDataArrange.UpdateRcjXxj(pData, dwgc, rcj, 0);
            }

            return rcj;
        }

     
        #endregion

        /// <summary>
        /// Returns 1, 2 or 3 when the value equals one of three lookup strings, checked in that
        /// order, and otherwise leaves the conversion to StringToInt.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int ParseCode(string value)
        {
            string code = value;
            if (code == StringTable.StringLookup.GetString(139404))
                return 1;
            if (code == StringTable.StringLookup.GetString(77162))
                return 2;
            if (code == StringTable.StringLookup.GetString(139412))
                return 3;
            return value.StringToInt();
        }
    }
}
