/*
 * Recomputes the quantity fields of a cost property's item collections and offers two small
 * helpers, one testing for blank rows and one padding short concrete grade strings.
 * CalculateQuantities works in a fixed order: it resets the part-item factors, derives sub-item
 * amounts from the consumption index row that shares their Fbcch, computes template rows, pushes
 * summed deduction quantities onto their target rows, then scales labour, material and machine
 * rows. Later steps read values written by earlier ones, so reordering changes results. The
 * string-returning methods give an empty string on success and a message on failure.
 */
using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// 父项赋值
        /// 【防止父节点的数据随意修改】
        /// </summary>
        /// <param name="property"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CalculateQuantities(ZaoJia_Property property)
        {
            // Any exception in the steps below is logged and its message returned, so the property
            // may be left partly updated.
            try
            {
                GcDataArrange.ChuliParentAndChildrenZhys(property);
                bool isyBj = pData.gGcList[0].GetValue("Ssjsfs", "F_Oencoding4_HiddenValue") == EnumBZLX.黑沐白龙标四定450.ToString()
                    && property.GetValue("ZjFbfx", "Fbx_QdgcType") == "单位工程";//是否是白龙标
                //1.分部分项
                foreach (var item in property.dwgc_data.gZhys.gDicFbfx)
                {
                    // Each part item's Sjgcl starts at 1 before the later steps multiply it.
                    item.Sjgcl = 1;
                    //【白龙标】不考虑小型工程项目中，也有非定额子目项目，需要考虑计算
                    if (item.Fbcch == 0 && item.Parent.Yssl == 0 && isyBj && GcDataInitial.IsLittleQd(item.Parent, false))
                    {
                        item.Sjgcl = 0;
                    }
                }
                // Deferred query: each Where below enumerates it again and sees the values written
                // by earlier steps. Union skips items equal to one it has already yielded.
                var jczhys = (from s in property.dwgc_data.gZhys.gDicFbfx
                              select s)
                              .Union(property.dwgc_data.gZhys.gDicZjCsxm)
                              .Union(property.dwgc_data.gZhys.gDicDjCsxm);
                //1.1子目
                var allzm = jczhys.Where(s => s.Zhlb == (int)EnumZhlb.子目).ToList();
                if (allzm.Any())
                {
                    foreach (var resultmx in allzm)
                    {
                        // Only the first consumption index row with the same Fbcch is used.
                        var source = jczhys.Where(s => s.Zhlb == (int)EnumZhlb.消耗量指标 && s.Fbcch == resultmx.Fbcch)
                            .FirstOrDefault();//取材料
                        if (source != null)
                        {
                            // A zero Sjgcl divisor is treated as 1. Example: source Sjgcl 1,
                            // source Yssl 10, Glxs 2 and own Sjgcl 1 give Yssl 20 before rounding.
                            resultmx.Yssl = (source.Sjgcl * source.Yssl * resultmx.Glxs / (resultmx.Sjgcl == 0 ? 1 : resultmx.Sjgcl))
                                .Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);//计算预算量
                            // Same amount times Zhxs, always rounded to 4 places rather than the
                            // configured precision.
                            resultmx.Cysl = (source.Sjgcl * source.Yssl * resultmx.Glxs / (resultmx.Sjgcl == 0 ? 1 : resultmx.Sjgcl) * resultmx.Zhxs)
                                .Round(4);//计算成员量
                        }
                        resultmx.Mc = resultmx.Zhmc;
                    }
                }

                //2.模板干架
                var allmbgj = property.dwgc_data.gZhys.gDicMbGj.Where(s => s.Zhlb == (int)EnumZhlb.子目).ToList();
                if (allmbgj.Any())
                {
                    foreach (var resultmx in allmbgj)
                    {
                        // Zeroed first, so a row whose Fkid matches nothing ends at 0.
                        resultmx.Gcl = 0;
                        var source = jczhys.Where(s => s.Id == resultmx.Fkid).FirstOrDefault();//金额
                        if (source != null)
                        {
                            resultmx.Gcl = source.Yssl * source.Sjgcl;
                        }
                        // If no row matches Fkid0, Gcl stays the unscaled, unrounded product from
                        // the step above.
                        source = jczhys.Where(s => s.Id == resultmx.Fkid0).FirstOrDefault();//除系数
                        if (source != null)
                        {
                            resultmx.Gcl = (resultmx.Gcl * resultmx.Xs / (source.Sjgcl == 0 ? 1 : source.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                        }
                    }
                }
                // Deduction rows are summed per Fzhdid. For example, two rows with Gcl 3 and 2
                // give 5 for their target.
                var datas = property.dwgc_data.gZhys.gDicMbGj.Where(s => s.Zhlb == (int)EnumZhlb.扣减).GroupBy(s => s.Fzhdid)
                        .Select(s => new
                        {
                            fzhdid = s.Key,
                            gcl = s.Sum(i => i.Gcl)
                        });
                //3.赋值给明细
                foreach (var resultmx in datas)
                {
                    var source = jczhys.Where(s => s.Id == resultmx.fzhdid).FirstOrDefault();
                    if (source != null)
                    {
                        // This overwrites the target's Yssl outright, and Cysl is rebuilt from it.
                        source.Yssl = resultmx.gcl;
                        source.Cysl = (source.Yssl * source.Zhxs).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeCySl);
                    }
                }
                //4.工料机(到这一步 只处理子目直接录入的工料机)
                allzm = jczhys.Where(s => s.Fbcch == 0 && s.Zhlb >= (int)EnumZhlb.人工 && s.Zhlb <= (int)EnumZhlb.机械).ToList();
                if (allzm.Any())
                {
                    foreach (var resultmx in allzm)
                    {
                        // Directly entered resource rows become factor times amount. For example,
                        // Sjgcl 1 and Yssl 3.5 give 3.5.
                        resultmx.Sjgcl = (resultmx.Sjgcl * resultmx.Yssl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                    }
                }
                //消耗量指标
                allzm = jczhys.Where(s => s.Fbcch > 0 && s.Zhlb >= (int)EnumZhlb.消耗量指标 && s.Zhlb <= (int)EnumZhlb.消耗量指标).ToList();
                if (allzm.Any())
                {
                    foreach (var resultmx in allzm)
                    {
                        resultmx.Sjgcl = (resultmx.Sjgcl * resultmx.Yssl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                    }
                }
                //换算工料机
                allzm = jczhys.Where(s => s.Fbcch > 0 && s.Zhlb > (int)EnumZhlb.消耗量指标).ToList();
                if (allzm.Any())
                {
                    foreach (var resultmx in allzm)
                    {
                        // Multiplying by one leaves the value unchanged; only the rounding has an
                        // effect.
                        resultmx.Sjgcl = (decimal.One * resultmx.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                    }
                }

                if (isyBj)
                {
                    //白龙标 暂估工料机计算含量为0
                    allzm = jczhys.Where(s => s.Zhlb == (int)EnumZhlb.暂估工料机).ToList();
                    if (allzm.Any())
                    {
                        foreach (var resultmx in allzm)
                        {
                            // Runs last, so it overrides any value set above for these rows.
                            resultmx.Sjgcl = decimal.Zero;
                        }
                    }
                }
                // An empty string tells the caller the calculation succeeded.
                return "";
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("造价计算发生异常：" + ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// 判断一行一是不是空行
        /// </summary>
        /// <param name="zhys"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsEmptyRowOfYss(CostItem3 zhys)
        {
            // Only exact empty strings count. A null Bh or Zhmc makes the row non-empty.
            if (zhys.Bh == "" && zhys.Zhmc == "")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same return convention as CalculateQuantities.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CheckProperty(ZaoJia_Property property)
        {
            try
            {
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

       
        /// <summary>
        /// 商砼数据处理方法
        /// </summary>
        /// <param name="grade"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatConcreteGrade(string grade)
        {
            try
            {
                string p = string.Empty;
                // A length of 1 gets "C1" prepended, so "5" gives "C15". A length of 2 gets "C2",
                // so "50" gives "C250". A length of 3 is returned unchanged. Any other length
                // yields an empty string.
                switch (grade.Length)
                {
                    case 1:
                        p = "C1" + grade;
                        break;
                    case 2:
                        p = "C2" + grade;
                        break;
                    case 3:
                        p = grade;
                        break;
                }
                return p;
            }
            catch
            {
                // A null grade throws on Length and ends up here.
                return "";
            }
        }
    }
}
