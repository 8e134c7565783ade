/*
 * Computes a rebate total for a unit project by evaluating fee formulas taken from its
 * pricing-procedure rows (gJjcx). CalculateRebate splits the fee-code list on '+' and picks source
 * rows by type: JPCL items, or five fixed FBFX rows. It reads their amounts by reflection and
 * derives a ratio from each amount and the property named by typecj. JPCL items go through
 * ExpandFormula, which rewrites each listed fee formula into numbers and evaluates it, then adds
 * Qf × quantity × the sum to the running total. The other branches hand matching gJjcx rows to
 * CalculateNestedTotal and scale its result by Yssl.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        /// <summary>
        /// Returns the rebate summed over the rows chosen by type. Rows whose amount is 0 or whose
        /// Qfid is 20 add nothing, and with no rows the result is 0.
        /// </summary>
        private decimal CalculateRebate(ZaoJia_Property unitProject, string ze, string type, string typecj)
        {
            // Example: "A+B(+)+C" becomes "A+B+C" and then the codes A, B and C.
            var sss = ze.Replace("(+)", "").Split('+');
            decimal sumqf = 0;
            if (type == "JPCL")
            {
                foreach (var jpclb in unitProject.dwgc_data.gGchz.gDicJpcl)
                {
                        {
                            // Each JPCL item is tied to its DeParent by matching DeBh in gDicDezc;
                            // the Qfid check and the typecj amount come from that parent.
                            CostItem3 dzc = unitProject.dwgc_data.gZhys.gDicDezc.FirstOrDefault(ccc => ccc.DeBh == jpclb.DeBh).DeParent;
                            //价
                            var pro1 = typeof(CostJpclbItem).GetProperties();
                            //构件数据
                            var pro2 = typeof(CostItem3).GetProperties();
                            //构件数据属性
                            var prop1 = pro1.FirstOrDefault(p => p.Name == "Qf");
                            //构件数据比例属性
                            var prop2 = pro2.FirstOrDefault(p => p.Name == typecj);
                            decimal _all1 = (decimal)prop1.GetValue(jpclb, null);
                            decimal _all2 = 0;
                            // When no CostItem3 property is named typecj, _all2 stays 0 and the
                            // ratio passed on below is 1.
                            if (prop2 != null)
                            {
                                _all2 = (decimal)prop2.GetValue(dzc, null);
                            }
                            if (_all1 != 0)
                            {
                                if (dzc.Qfid == 20)
                                {
                                    continue;
                                }
                                else
                                {
                                    // Ratio example: Qf 200 and a typecj amount of 50 give
                                    // (200+50)/200 = 1.25. ExpandFormula takes the running total
                                    // and returns it increased, so it is assigned rather than
                                    // added.
                                    sumqf = ExpandFormula(unitProject, sss, sumqf, jpclb, "RCJJC", typecj, _all1, _all2 == 0 ? 1 : ((_all1 + _all2) / _all1));
                                }

                            }
                        }
                }
            }
            else if (type == "JZFIXED")
            {
                // Only these five FBFX codes take part in the fixed and cursor branches.
                foreach (var dz in unitProject.dwgc_data.gZhys.gDicFbfx.Where(p => p.DeBh == "FBFX169" || p.DeBh == "FBFX53" || p.DeBh == "FBFX175" || p.DeBh == "FBFX176" || p.DeBh == "FBFX177"))
                {
                        {
                            CostItem3 zc = dz;
                            //构件数据
                            var pro2 = typeof(CostItem3).GetProperties();
                            //构件数据属性
                            var prop1 = pro2.FirstOrDefault(p => p.Name == type);
                            //构件数据比例属性
                            var prop2 = pro2.FirstOrDefault(p => p.Name == typecj);
                            // The amount is read from the CostItem3 property whose name equals
                            // type itself.
                            decimal _all1 = (decimal)prop1.GetValue(zc, null);
                            decimal _all2 = 0;
                            if (prop2 != null)
                            {
                                _all2 = (decimal)prop2.GetValue(zc, null);
                            }
                            // Requiring Jxjj to be nonzero keeps the ratio below from dividing by
                            // zero.
                            if (_all1 != 0 && zc.Qfid != 20 && zc.Jxjj != 0)
                            {
                                List<CostItem2> _zhys = EntityHelper.DeepCopyObjectWithSerializable<List<CostItem2>>(unitProject.dwgc_data.gJjcx.gJjcx.Where(p => p.Qfid == zc.Qfid).ToList());
                                // This branch builds its ratio from Jxjj and Jxjc, not from the
                                // typecj amount, and scales the nested total by Yssl.
                                sumqf += CalculateNestedTotal(_zhys, sss, "JZFIXED", typecj, _all1, zc.Jxjc == 0 ? 1 : ((zc.Jxjj + zc.Jxjc) / zc.Jxjj)) * zc.Yssl;
                            }
                        }
                }
            }
            else
            { //游标
                foreach (var dz in unitProject.dwgc_data.gZhys.gDicFbfx.Where(p => p.DeBh == "FBFX169" || p.DeBh == "FBFX53" || p.DeBh == "FBFX175" || p.DeBh == "FBFX176" || p.DeBh == "FBFX177"))
                {
                        {
                            CostItem3 zc = dz;
                            //构件数据
                            var pro2 = typeof(CostItem3).GetProperties();
                            //构件数据属性
                            var prop1 = pro2.FirstOrDefault(p => p.Name == type);
                            //构件数据比例属性
                            var prop2 = pro2.FirstOrDefault(p => p.Name == typecj);
                            decimal _all1 = (decimal)prop1.GetValue(zc, null);
                            decimal _all2 = 0;
                            if (prop2 != null)
                            {
                                _all2 = (decimal)prop2.GetValue(zc, null);
                            }
                            if (_all1 != 0 && zc.Qfid != 20)
                            {
                                List<CostItem2> _zhys = EntityHelper.DeepCopyObjectWithSerializable<List<CostItem2>>(unitProject.dwgc_data.gJjcx.gJjcx.Where(p => p.Qfid == zc.Qfid).ToList());
                                // Same as the fixed branch, except the ratio comes from the type
                                // and typecj amounts, as in the JPCL branch.
                                sumqf += CalculateNestedTotal(_zhys, sss, type, typecj, _all1, _all2 == 0 ? 1 : ((_all1 + _all2) / _all1)) * zc.Yssl;
                            }
                        }
                }
            }
            return sumqf;
        }
        /// <summary>
        /// Adds one JPCL item's contribution to sumqf and returns it. Only rows listed in ze count,
        /// and each row's formula is evaluated with its codes replaced by numbers.
        /// </summary>
        private decimal ExpandFormula(ZaoJia_Property unitProject, string[] ze, decimal sumqf, CostJpclbItem zhystemp, string type, string typecj, decimal Qf, decimal Jxjj)
        {
            //取值
            var dezcparent = unitProject.dwgc_data.gZhys.gDicDezc.FirstOrDefault(p => p.DeBh == zhystemp.DeBh).DeParent;
            //计价程序中的存在的数据
            var bc = EntityHelper.DeepCopyObjectWithSerializable<List<CostItem2>>(unitProject.dwgc_data.gJjcx.gJjcx.Where(p => p.Qfid == dezcparent.Qfid).ToList());
            // jjcxparnet gets the tree of referenced rows, jjcxparnetend the rows listed in ze,
            // and jjcxparnetzf the rows after rewriting.
            List<CostItem2> jjcxparnet = new List<CostItem2>();
            List<CostItem2> jjcxparnetend = new List<CostItem2>();
            List<CostItem2> jjcxparnetzf = new List<CostItem2>();
            //RCJJC LSCLGLJ 默认值为100
            if (type.Substring(2, 2) == "JJ")
            {
                // Codes whose third and fourth characters are "JJ" get a fixed 100% row, so
                // they always take part in the expansion.
                bc.Add(new CostItem2() { FyBh = type, FyMc = type + "固定值", Sjgs = "", Fl = 100 });
            }
            // Rows follow ze's order, and codes with no row in bc are skipped. The fixed row added
            // above is only picked up if ze itself lists type.
            foreach (var ca in ze)
            {
                var matchedFee = bc.FirstOrDefault(p => p.FyBh == ca);
                if (matchedFee != null)
                {
                    jjcxparnetend.Add(matchedFee);
                }

            }
            jjcxparnet.Clear();
            // The tree starts at the bc row whose FyBh equals the item's DeBh.
            CollectJjcxTree(bc.FirstOrDefault(p => p.FyBh == zhystemp.DeBh), jjcxparnet, bc);
            //分组去重
            var llw = jjcxparnet.GroupBy(p => p.FyBh).Select(p => p.First()).OrderBy(p => p.FyBh.Length).ToList();
            // llw keeps one row per FyBh, shortest codes first, without the starting row.
            llw.RemoveAll(p => p.FyBh == zhystemp.DeBh);
            List<string> arrytext = new List<string>();
            arrytext.Clear();
            jjcxparnetzf.Clear();
            foreach (var s in jjcxparnetend)
            {
                // The two-argument overload expands s against the rows in llw.
                ExpandFormula(s, llw);
                s.Sjgs = s.Sjgs.Replace("·", "*").Replace("＝", "=");
                // The rate is appended as a factor. For example, Fl 3.5 with an empty formula
                // gives "1*0.035".
                if (s.Sjgs == "")
                {
                    s.Sjgs = "1*" + (s.Fl / 100).Round(7);
                }
                else
                {
                    s.Sjgs = s.Sjgs + "*" + (s.Fl / 100).Round(7);
                }
                // Tokens are built by stripping CJK characters, '*' and '=' and splitting on '+'.
                // Tokens from every row are pooled in arrytext and are substituted into every row
                // below.
                foreach (var chan in Regex.Replace(s.Sjgs, @"[\u4e00-\u9fa5]", "").Replace("*", "").Replace("=", "").Split('+').Distinct())
                {
                    if (chan == "2.1期改造工程")
                    {
                        arrytext.Add(s.Sjgs.Substring(s.Sjgs.IndexOf("2.1期改造工程"), chan.Length + 1));
                    }
                    else
                    {
                        arrytext.Add(chan);
                    }

                }
                jjcxparnetzf.Add(s);
            }

            foreach (var fee in jjcxparnetzf)
            {
                // In other rows, a token equal to type becomes 0, one equal to typecj becomes the
                // ratio minus one, and any other becomes 1.
                if (fee.FyBh != type)
                {
                    foreach (var sstext in arrytext)
                    {
                        if (sstext.ToUpper() == type)
                        {
                            fee.Sjgs = fee.Sjgs.Replace(sstext, "0");
                        }
                        else if (sstext.ToUpper() == typecj)
                        {
                            fee.Sjgs = fee.Sjgs.Replace(sstext, (Jxjj - 1).ToString());
                        }
                        else
                        {
                            fee.Sjgs = fee.Sjgs.Replace(sstext, "1");
                        }
                    }
                }
                else
                {
                    // The fixed row evaluates to the ratio itself, for example 1.25.
                    fee.Sjgs = Jxjj.ToString();
                }
                DataTable dt = new DataTable();
                // DataTable.Compute evaluates the remaining arithmetic expression, and its string
                // result is later parsed back to a decimal.
                fee.Sjgs = dt.Compute(fee.Sjgs, null).ToString();
            }
            // Example: Qf 200 and Sl 3 give 600. If the rows evaluate to 1.25 and 0.035, their sum
            // is 1.285, and 771 is added.
            decimal _all = Qf * zhystemp.Sl;
            // The sum uses the computed Sjgs values. The total is item value × quantity × the sum
            // of the evaluated formulas.
            sumqf += (_all * jjcxparnetzf.Select(p => decimal.Parse(p.Sjgs, System.Globalization.NumberStyles.Float)).Sum());
            return sumqf;
        }
    }
}
