/*
 * Prices the selected bill items of one project in stages, changing each CostItem3 in place and
 * reporting the outcome as a string. First, each gJjcx group is flagged by whether the selection
 * touches it, and the touched items get formula values and a rounded total. Next, main items (type
 * "I") have a reflected set of fee properties reset, accumulated and rounded. A project setting
 * then picks one of two modes for derived items, apportionment entries ("Mb" amounts, "Y" zeroing)
 * and L/J items, and independent-fee items get their material prices. CalculateCosts and
 * CalculateFormulas finish the run; an empty result means success, anything else is a warning or
 * exception message.
 */
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using StringTable;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        // <summary>
        // 计算工程
        // </summary>
        private string CalculateCost(ZaoJia_Property item, List<CostItem3> ListSelZhys, bool IsIncludeClf = true)
        {
            // Items are changed in place as the method goes, so if a step throws, the changes made
            // before it stay on the items.
            try
            {
                //计算解解除机械
                foreach (CheckedList jjcx in item.dwgc_data.gJjcx.gJjcxList)
                {
                    // The flag is cleared first so that only groups matching the current selection
                    // end up flagged; a group whose index list matches no selected Xuhao stays
                    // false.
                    jjcx.IsSelected = false;
                    //当前解解除机械选中的子目
                    var sellistzhys = ListSelZhys.Where(x => jjcx.Listjjcxindex.Contains(x.Xuhao)).ToList();
                    if (sellistzhys.Any())
                    {

                        //设置解解除机械选中
                        jjcx.IsSelected = true;

                        // Keys are CostItem3 properties and values are the matching gJjcx entries,
                        // filled in xuhao order by LoadJscxDictionary and then shared by every
                        // selected item of this group.
                        Dictionary<System.Reflection.PropertyInfo, List<Jscx>> dicprojjcx = new Dictionary<System.Reflection.PropertyInfo, List<Jscx>>();
                        var Listjjcx = item.dwgc_data.gJjcx.gJjcx.Where(x => jjcx.Listjjcxindex.Contains(x.xuhao)).OrderBy(x => x.xuhao).ToList();

                        LoadJscxDictionary(Listjjcx, dicprojjcx);

                        foreach (var zhys in sellistzhys)
                        {
                            // Formula values are applied first because the next line's total uses
                            // the Zhdj left on the item, rounded to the PreDeGLJ precision.
                            ApplyFormulaValues(dicprojjcx, zhys, Listjjcx);

                            //获取组价之后的价格
                            zhys.Zhhj = MathExtension.Round(zhys.Zhdj * zhys.Yssl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                        }
                    }
                }

                //第一步自动计算所有主项
                var lsln = ListSelZhys.Where(x => x.ZimuType == "I").Select(x => x.Xuhao).Distinct().ToList();  //选中子目的主项集合

                List<string> listqdjscx = new List<string>();
                // Fee codes of every gJjcx entry whose index list holds a selected main item's
                // Xuhao are collected in upper case, so a property must have an upper-case name to
                // match them later.
                foreach (int item1 in lsln)
                {
                    List<string> listqdjscx11 = item.dwgc_data.gJjcx.gJjcx.Where(x => x.Listjjcxindex.Contains(item1)).Select(x => x.FyBh.ToUpper()).ToList();
                    listqdjscx.AddRange(listqdjscx11);
                }

                // A fixed set of extra names from the string table is always added to the
                // main-item codes before filtering.
                listqdjscx.Add(StringLookup.GetString(124656));
                listqdjscx.Add(StringLookup.GetString(168332));
                listqdjscx.Add(StringLookup.GetString(168342));
                listqdjscx.Add(StringLookup.GetString(105608));
                listqdjscx.Add(StringLookup.GetString(168352));
                listqdjscx.Add(StringLookup.GetString(168370));
                listqdjscx.Add(StringLookup.GetString(168384));
                listqdjscx.Add(StringLookup.GetString(105512));
                listqdjscx.Add(StringLookup.GetString(105524));
                listqdjscx.Add(StringLookup.GetString(105246));
                listqdjscx.Add(StringLookup.GetString(105258));
                listqdjscx.Add(StringLookup.GetString(168394));
                listqdjscx.Add(StringLookup.GetString(168408));
                listqdjscx.Add(StringLookup.GetString(105584));
                listqdjscx.Add(StringLookup.GetString(105596));
                listqdjscx.Add(StringLookup.GetString(168422));
                listqdjscx.Add(StringLookup.GetString(168434));
                listqdjscx.Add(StringLookup.GetString(105560));
                listqdjscx.Add(StringLookup.GetString(105572));
                // Entries that are empty or contain "0=" are dropped, and the following Distinct
                // removes codes gathered from several main items.
                listqdjscx.RemoveAll(x => x == "" || x.Contains("0="));

                listqdjscx = listqdjscx.Distinct().ToList();

                System.Reflection.PropertyInfo[] p = typeof(CostItem3).GetProperties();

                // Matching uses List.Contains, which is exact and case-sensitive, so only
                // CostItem3 properties whose names equal a collected code are processed.
                List<System.Reflection.PropertyInfo> SelectProps = p.Where(x => listqdjscx.Contains(x.Name)).ToList();

                List<CostItem3> fillgclistzhys = ListSelZhys.Where(x => x.ZimuType == "I").ToList();
                if (fillgclistzhys.Any())
                {
                    foreach (var zhys in fillgclistzhys)
                    {
                        ResetProperties(zhys, SelectProps);
                        // Each main item passes through the three helpers in this order, only over
                        // the selected properties, and is given as both arguments of the
                        // accumulation step.
                        AccumulateProperties(zhys, zhys, SelectProps);
                        RoundProperties(zhys, SelectProps);
                    }

                }

                
                // A single project setting read through GetValue picks the mode; the other mode
                // skips repricing of derived items and uses a different L/J cost helper.
                if (item.GetValue(StringLookup.GetString(23758), StringLookup.GetString(133968)) == StringLookup.GetString(133980))
                {
                    var listFc = ListSelZhys.Where(x => x.ZimuType != "I" && x.ZimuType != "L").ToList();
                    if (listFc.Any())
                    {
                        foreach (var zhys in listFc)
                        {
                            // Each child's Zhdj × Sjgcl is rounded before summing; with two
                            // children at 1.005 × 2 and precision 2, each product 2.01 is kept and
                            // the sum is 4.02.
                            var feitudiff = zhys.Children.Sum(x => MathExtension.Round(x.Zhdj * x.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ));

                            zhys.Zhhj = feitudiff * (zhys.Yssl == 0 ? 1 : zhys.Yssl) / (zhys.Sjgcl == 0 ? 1 : zhys.Sjgcl);
                            // With a sum of 100, Sjgcl 3 and precision 2, Zhdj = 33.33 and Zhhj =
                            // 99.99; when Sjgcl is 0, Zhdj takes the whole sum and the final total
                            // is 0.
                            zhys.Zhdj = zhys.Sjgcl == 0 ? feitudiff : MathExtension.Round(feitudiff / zhys.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            zhys.Zhhj = MathExtension.Round(zhys.Zhdj * zhys.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

                            // The total kept here is the value before any later adjustment and
                            // serves as the basis for UpdateDeviationRate.
                            zhys.Zhhj_Before = zhys.Zhhj;

                            UpdateDeviationRate(zhys);
                        }
                    }

                    if (item.dwgc_data.gZhys.gDicFtmx.Any())
                    {

                        // Entries from every "Mb" group are flattened, so an item whose Ysid
                        // appears in several entries receives the sum of all their Ftje.
                        var fentanMb = item.dwgc_data.gZhys.gDicFtmx.Where(x => x.Ft_Type == "Mb").SelectMany(x => x.ListFtmb, (x, y) => y).ToList();

                        listFc = ListSelZhys.Where(x => fentanMb.Any(y => y.Ysid == x.Ysid)).ToList();
                        if (listFc.Any())
                        {
                            foreach (var zhys in listFc)
                            {
                                // Unlike the earlier derived-item loop, child products are summed
                                // without rounding, and the apportioned amount is added before the
                                // unit price is derived.
                                var feitudiff = zhys.Children.Sum(x => x.Zhdj * x.Sjgcl);
                                var ftje = fentanMb.Where(x => x.Ysid == zhys.Ysid).Sum(x => x.Ftje);
                                feitudiff += ftje;
                                zhys.Txf = ftje;
                                zhys.Zhhj = feitudiff * (zhys.Yssl == 0 ? 1 : zhys.Yssl) / (zhys.Sjgcl == 0 ? 1 : zhys.Sjgcl);
                                zhys.Zhdj = zhys.Sjgcl == 0 ? feitudiff : MathExtension.Round(feitudiff / zhys.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                                zhys.Zhhj = MathExtension.Round(zhys.Zhdj * zhys.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                                UpdateDeviationRate(zhys);
                            }
                        }

                        // Items matched by a "Y" entry are flagged and zeroed, overriding any
                        // price set for them above.
                        var fentanY = item.dwgc_data.gZhys.gDicFtmx.Where(x => x.Ft_Type == "Y").SelectMany(x => x.ListFtY, (x, y) => y).ToList();

                        listFc = ListSelZhys.Where(x => fentanY.Any(y => y.Ysid == x.Ysid)).ToList();
                        if (listFc.Any())
                        {
                            foreach (var zhys in listFc)
                            {
                                zhys.IsTxy = true;
                                zhys.Txf = decimal.Zero;
                                zhys.Zhdj = decimal.Zero;
                                zhys.Zhhj = decimal.Zero;
                                UpdateDeviationRate(zhys);
                            }
                        }
                    }
                    // L and J items are excluded only when either flag is true. With DHjDj 250,
                    // Sjgcl 4 and Yssl 2, Zhdj = 62.5 and Zhhj = 250 × 2 / 4 = 125, left
                    // unrounded.
                    listFc = ListSelZhys.Where(x => (x.ZimuType == "L" || x.ZimuType == "J") && x.IsDelYgf != true && x.IsIncludeYgf != true).ToList();
                    if (listFc.Any())
                    {
                        foreach (var zhys in listFc)
                        {
                            decimal DHjDj = CalculateTotalAmount(zhys);
                            zhys.Zhdj = MathExtension.Round(DHjDj / (zhys.Sjgcl == 0 ? 1 : zhys.Sjgcl), 2);
                            zhys.Zhhj = (DHjDj * (zhys.Yssl == 0 ? 1 : zhys.Yssl) / (zhys.Sjgcl == 0 ? 1 : zhys.Sjgcl));

                            UpdateDeviationRate(zhys);

                        }
                    }

                }
                else
                {
                    // In this mode "Mb" entries only record the apportioned amount in Txf; Zhdj
                    // and Zhhj are not recomputed from it.
                    if (item.dwgc_data.gZhys.gDicFtmx.Any())
                    {
                        var fentanMb = item.dwgc_data.gZhys.gDicFtmx.Where(x => x.Ft_Type == "Mb").SelectMany(x => x.ListFtmb, (x, y) => y).ToList();
                        var listFc = ListSelZhys.Where(x => fentanMb.Any(y => y.Ysid == x.Ysid)).ToList();

                        if (listFc.Any())
                        {
                            foreach (var zhys in listFc)
                            {
                                var ftje = fentanMb.Where(x => x.Ysid == zhys.Ysid).Sum(x => x.Ftje);
                                zhys.Txf = ftje;
                            }
                        }

                        var fentanY = item.dwgc_data.gZhys.gDicFtmx.Where(x => x.Ft_Type == "Y").SelectMany(x => x.ListFtY, (x, y) => y).ToList();

                        listFc = ListSelZhys.Where(x => fentanY.Any(y => y.Ysid == x.Ysid)).ToList();
                        if (listFc.Any())
                        {
                            foreach (var zhys in listFc)
                            {
                                zhys.IsTxy = true;  //是否加入统筹金额，导出隐藏填写
                                zhys.Txf = decimal.Zero;
                                zhys.Zhdj = decimal.Zero;
                                zhys.Zhhj = decimal.Zero;

                                UpdateDeviationRate(zhys);
                            }
                        }
                    }

                    // Here every L and J item is priced regardless of the two flags, with a zero
                    // Sjgcl or Yssl treated as 1, and the unrounded total is also stored as
                    // Zhhj_Before.
                    var listCal = ListSelZhys.Where(x => (x.ZimuType == "L" || x.ZimuType == "J"));
                    if (listCal.Any())
                    {
                        foreach (var zhys in listCal)
                        {
                            decimal DHjDj = CalculateTaxAdjustedCost(zhys);

                            zhys.Zhdj = MathExtension.Round(DHjDj / (zhys.Sjgcl == 0 ? 1 : zhys.Sjgcl), 2);
                            zhys.Zhhj = DHjDj * (zhys.Yssl == 0 ? 1 : zhys.Yssl) / (zhys.Sjgcl == 0 ? 1 : zhys.Sjgcl);
                            zhys.Zhhj_Before = zhys.Zhhj;
                            UpdateDeviationRate(zhys);
                        }
                    }
                }

                //计算独立费
                var listdlf = ListSelZhys.Where(x => x.ZimuType == "X" && x.IsDlf == true).ToList();

                if (listdlf.Any())
                {
                    foreach (var zhys in listdlf)
                    {
                        zhys.DeZcDj = decimal.Zero;
                        zhys.DeZcHj = zhys.Zcf;
                        // Only the first resource row with Dez_Need 1 and code "3" supplies the
                        // unit price; without one, DeZcDj stays zero while DeZcHj still takes Zcf.
                        var dez = zhys.ListRcj.FirstOrDefault(x => x.Dez_Need == 1 && x.Dez_Code == "3");

                        if (dez != null)
                        {
                            zhys.DeZcDj = dez.Xxj;
                        }
                    }
                }

                // The project-wide pass runs only after all item values above are set; a non-empty
                // result is both shown as a warning and logged, and formulas are then not
                // evaluated.
                var reslt = CalculateCosts(item);
                if (reslt != "")
                {
                    Warnings.Add(StringLookup.GetString(13214) + reslt + StringLookup.GetString(168446));
                    GlobalZaoJia.WriteLog(StringLookup.GetString(13214) + reslt + StringLookup.GetString(168446));
                    return reslt;
                }

                CalculateFormulas(item);



                return "";

            }
            catch (Exception ex)
            {
                // Any exception turns into its message, so callers see it the same way as a
                // failure reported by CalculateCosts.
                return ex.Message;

            }

        }


    }
}
