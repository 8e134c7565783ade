/*
 * Helper steps for CostCalculator that work over a tree of CostItem3 items, where Fbcch == 0 marks
 * a leaf item and other items total up their Children by recursion. Several methods read and write
 * decimal fields by reflection through PropertyInfo lists, so one routine can sum, clear or round
 * any chosen set of fields. Formula fields are filled by taking a Jscx formula, putting the item's
 * current field values into it, evaluating it with g_CalEngine and, if needed, scaling it by a
 * percentage. AccumulateProperties adds onto whatever the target already holds, so ResetProperties
 * must clear the target first to get a fresh sum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Reflection;
using System.Data;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
namespace BeldeDor.WPF.ZaoJia.GcDatas
{
   public partial class CostCalculator: ICalculate
    {
       private void UpdateDeviationRate(CostItem3 zhys)
       {
          
           // Cleared first so an item with no control price shows no deviation instead of an old
           // value.
           zhys.KzjBl = 0;
           if (zhys.KzjDj != 0)
           {
               // Percentage gap between Zhdj and KzjDj, e.g. Zhdj 110 and KzjDj 100 give
               // (110-100)/100*100 = 10.
               zhys.KzjBl = (zhys.Zhdj - zhys.KzjDj) / zhys.KzjDj*100;

               zhys.KzjBl = zhys.KzjBl.Round( GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
           }

       }
  
       private decimal SumFieldCost(CostItem3 zhys,string strblname)
       {
           var strF1name = strblname;

            // A leaf reads the named field and multiplies it by its quantity; any other item adds
            // up its children's results.
            if (zhys.Fbcch == 0)
            {
                decimal valueF1 = 0;//1法任意费率
                var plist = typeof(CostItem3).GetProperties();
                var bl = plist.FirstOrDefault(a => a.Name == strF1name);
                // If the name matches no property, or the property is read-only, the value stays
                // 0.
                if (bl != null && bl.CanWrite)
                {
                    string typename = bl.PropertyType.ToString();

                    // Only decimal-typed properties are read; any other type leaves the value at
                    // 0.
                    switch (typename)
                    {
                        case "System.Decimal":
                        case "System.Decimal?":                 
                            valueF1 = (decimal)bl.GetValue(zhys,null);
                            break;                       
                    }

                }
                // E.g. a field of 2.5 with Sjgcl 4 gives 10, rounded to the PreDeGLJ precision.
                return (valueF1 * zhys.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
            }
            else
            {
                decimal totalF1 = 0;
                foreach (var child in zhys.Children)
                {
                    totalF1 += SumFieldCost(child, strF1name);
                }
                // Each child result is already rounded, and the sum is not rounded again.
                return totalF1;
            }
       }
       
       private void LoadJscxDictionary(List<CostItem2> jjcxlist, Dictionary<PropertyInfo, List<Jscx>> dicjscx )
       {   
           GcDataInitial.GetJscxDic(jjcxlist, dicjscx); 
       }
       private void ApplyFormulaValues(Dictionary<PropertyInfo,List<Jscx>>dicjscx,CostItem3 zhys, List<CostItem2>jjcxlist)
       {
           bool bHasSameName = false;
           // If the counts differ, matching by position is not reliable, so items are matched by
           // property name instead.
           bHasSameName = dicjscx.Count == jjcxlist.Count ? false : true;
           string strgs = null;
           int i = 0;
           foreach (var result in dicjscx)
           {
               // A property with no Jscx entries is set to 0.
               if (result.Value.Count == 0)
               {
                   result.Key.SetValue(zhys, 0m, null);
               }
               else
               {
               // Only the first entry's formula is used, but every entry's value is put into it.
               strgs = result.Value[0].Jsgs;

               strgs = SubstituteFormulaValues(strgs, result.Value, zhys);//先处理公式
               CostItem2 item =null;
               if (bHasSameName)
               {
                   item = jjcxlist.FirstOrDefault(a => a.Name == result.Key.Name);//根据名称匹配
               }
               else
               {
                   // Matching by position assumes the dictionary enumerates in the same order as
                   // jjcxlist.
                   item = jjcxlist[i];
                   
               }
               // Fl is a percentage: with no match, or with 100, the raw result is stored
               // unrounded; otherwise e.g. 200 with Fl 50 gives 100, rounded.
               if (item == null || item.Fl == 100)//分量
               {
                   result.Key.SetValue(zhys, g_CalEngine.Evaluate(strgs), null);
               }
               else
               {
                   result.Key.SetValue(zhys, (g_CalEngine.Evaluate(strgs) * item.Fl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ), null);
               }
               }

               // Advances for empty entries too, so positions stay aligned with jjcxlist.
               i++;
           }
       }
       
       private string SubstituteFormulaValues(string formula,List<Jscx> listJscx,CostItem3 zhys)
       {
          // Brackets are removed, then each upper-cased field name is replaced in plain text, in
          // list order, by its value.
          string result = formula.Replace("[", "").Replace("]", "");
           foreach (var jscx in listJscx)
           {
               decimal value = (decimal)jscx.Info.GetValue(zhys, null);
               // Invariant culture keeps '.' as the decimal sign so the engine can parse the value
               // whatever the locale.
               result = result.Replace(jscx.Info.Name.ToUpper(), value.ToString(System.Globalization.CultureInfo.InvariantCulture));
           }
           return result;
       }
       /// <summary>
       /// 合计单价
       /// </summary>
       /// <param name="zhys"></param>
       /// <returns>总计</returns>
       private decimal CalculateTotalAmount(CostItem3  zhys)
       {
                //综合单价
                if (zhys.Children.Any(p => p.IsComp))
                {
           // Checked before the leaf rule: any composite child makes the total quantity times the
           // composite unit price.
           return (zhys.Sjgcl * zhys.Zhdj).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                }
            //分部分项和措施项目
           if (zhys.Fbcch == 0)
           {
               return 0;
           }
       

           //清单算法
           if (zhys.Children.Count == 0)
                {
                    return (zhys.Sjgcl * zhys.Zhdj).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                }
                else
                {
            decimal totalsum = 0;
            foreach (var jj in zhys.Children)
                    {
                        // A node with children returns the sum of its children, each computed by
                        // these same rules.
                        totalsum += CalculateTotalAmount(jj);
                    }
                return totalsum;
                }
      
          
       }
        /// <summary>
        /// 自身专业金额
        /// </summary>
        /// <param name="zhys"></param>
        /// <returns></returns>
       private decimal CalculateTaxAdjustedCost(CostItem3 zhys)
       {
           decimal totalsum = 0;
           // Txf counts only on non-leaf items that have no formula of their own.
           if (zhys.Fbcch != 0 && zhys.Txf != 0&&string.IsNullOrEmpty(zhys.Jsgs))
           {
               totalsum += zhys.Txf;
           }
           // Reads Parent, so a leaf must have one; leaves under a special-fee parent add nothing.
           if (zhys.Fbcch == 0&&zhys.Parent.IsTxy)//是特项费项目不汇总
           {
               
               return 0;
           }
           if (zhys.Fbcch == 0)
           {
               // Here totalsum is always 0, since the Txf step needs Fbcch != 0.
               return totalsum + (zhys.Sjgcl * zhys.Zhdj).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
           }
           foreach (var jj in zhys.Children)
           {
               totalsum += CalculateTaxAdjustedCost(jj);
           }
           return totalsum;
       }
        /// <summary>
        ///汇总价格部
        /// </summary>
        /// <param name="zhys">汇总结果</param>
        /// <param name="parent">被汇总的项</param>
       private void AccumulateProperties(CostItem3 zhys, CostItem3 parent, List<PropertyInfo> listpro)
       {
           // zhys is the target and parent is the item being summed: a leaf adds field × Sjgcl,
           // e.g. 3 × 5 adds 15; any other item recurses.
           if (parent.Fbcch == 0)
           {

               foreach (var pro in listpro)//列出非构成总价的字段循环
               {
                   decimal parenttotal = (decimal)pro.GetValue(zhys, null);

                   decimal zhystotal = (decimal)pro.GetValue(parent, null);//汇总此数据

                   parenttotal += zhystotal * parent.Sjgcl;//汇总
                   pro.SetValue(zhys, parenttotal, null);
               }
           }
           else
           {
               foreach (var jj in parent.Children)
               {
                   AccumulateProperties(zhys, jj, listpro);
               }
           }

       }
        /// <summary>
        /// 清空价格部汇总
        /// </summary>
        /// <param name="zhys"></param>
       private void ResetProperties(CostItem3 zhys, List<PropertyInfo> listpro)
       {
           foreach (var pro in listpro)
           {
               decimal zero = 0;
               // Passed as a decimal so SetValue matches decimal properties.
               pro.SetValue(zhys, zero, null);
           }
       }
       /// <summary>
       /// 保留2位数
       /// </summary>
       /// <param name="zhys"></param>
       /// <param name="listpro"></param>
       private void RoundProperties(CostItem3 zhys, List<PropertyInfo> listpro)
       {
           foreach (var pro in listpro)
           {
               decimal value = (decimal)pro.GetValue(zhys, null);
               // Always rounds to two places, whatever the precision setting.
               value = value.Round(2); 
               pro.SetValue(zhys, value, null);
           }
       }
       //非分部分项，措施费和子项中有非分部分项，措施费的就不累加
        private void ValidateDataItems(ZaoJia_Property project)
        {
            // Flags leaves and items marked by Tx, IsZjzdf or Zjzdf; one warning is added if any
            // such item exists.
            List<CostItem3> listFbfxCsf=project.dwgc_data.gZhys.gDicFbfx.Where(a=>a.Fbcch==0||a.Tx==1||a.IsZjzdf||a.Zjzdf==1).ToList();
            if (listFbfxCsf.Any())
            {
                Warnings.Add("项目下存在非分部分项，措施费用重新计算金额是否计算金额，是否计算量请务必检查");
            }
        }
    }
}
