/*
 * Recomputes the quantity-formula rows of one cost combination and writes the resulting total back
 * onto it. CalGcljss first marks which detail rows feed a subtotal. It then walks the rows from
 * top to bottom: it fills in named and row-number references, evaluates each formula, and folds
 * rows into subtotals and section headers. Named values go into a local table as the walk
 * proceeds, so a named reference only sees rows above it. SetProjectData must run before
 * ResetEditFlagOnFeiYongWenJian, which reads the stored project data.
 */
using System;
using System.Linq;

using System.Windows;


using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;

using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using Microsoft.Win32;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        /*--------------------------------------计算部分--------------------------------------*/
        /// <summary>
        /// 计算工程量计算部分
        /// </summary>
        /// <param name="GcGuid">工程的GUID</param>
        /// <param name="zhysitem">当前组合</param>
        /// <returns>成功返回 true 失败返回 false</returns>
        public bool CalGcljss(string GcGuid, CostItem3 zhysitem) //计算工程量计算式
        {
            //先判断是否已从定额选取清单换算里发生量等于人工的调整
            if (zhysitem.Ysid_Gl != 0)
            {
                // A nonzero Ysid_Gl marks a combination converted from a quota-selected list item.
                // Yes clears the marker and recalculates; No returns true without changing
                // anything.
                if (MessageBox.Show("您的该组合是从定额取选取的清单换算过来的，现在发生量等于人工的单元格被调整，是否还继续计算工程量（继续计算可能会导致工程量计算式错乱，请谨慎操作）！"
                    , "温馨提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    zhysitem.Ysid_Gl = 0;
                }
                else
                {
                    return true;
                }
            }

            //检查句部计算是否存在重复的部位 如果有重复部位不能引用
            if (zhysitem.ListGclJss.Where(u => u.Isxj == false && u.Cch == 1 && u.IsCaogao == false).Count() != zhysitem.ListGclJss.Where(u => u.Isxj == false && u.Cch == 1 && u.IsCaogao == false).Select(u => u.Bl).Distinct().Count())
            {
                // This is only a warning. A repeated part name among level 1, non-subtotal,
                // non-draft rows does not stop the calculation.
                MessageBox.Show("您的工程量计算式部位列填写的部位名称有重复值，请检查！", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            //判断行是否加入计算式
            bool isFrist = false;
            // Walking backwards lets a subtotal row flag the level 2 rows above it, and any row
            // whose Cch is not 2 ends that run. Example: header(1), B(2), C(2), subtotal D(2) give
            // B and C IsJiSuan true and D false.
            for (int i = zhysitem.ListGclJss.Count - 1; i >= 0; i--)
            {
                ProjectQuantityItem al = zhysitem.ListGclJss[i];
                if (al.Isxj)
                {
                    isFrist = true;
                }
                //遇到非明细行时重置标志
                if (al.Cch != 2)
                {
                    isFrist = false;
                }
                if (al.Cch == 2 && al.Isxj == false && isFrist == true && al.IsCaogao == false)
                {
                    al.IsJiSuan = true;
                }
                else
                {
                    if (al.Cch == 2)
                    {
                        al.IsJiSuan = false;
                    }
                }
            }

            //测算--加引用
            decimal sumxj = 0;
            string tempstr = string.Empty;
            int xj_index = -1;

            decimal s1 = 0;
            decimal s1_xj = 0;
            string r_bl = string.Empty;
            string[] tempbl = null;
            string[,] bxxx = null;
            string tempxiug = string.Empty;
            string[] tempbls = null;

            int rcount = 0;
            bool bufind = false;
            bool blnew = true;

            sumxj = 0;
            s1_xj = 0;
            xj_index = -1;
            s1 = 0;
            // Slot 0 is never written because rcount is incremented before each store. Column 0
            // holds a part name and column 1 that row's Sl as text.
            bxxx = new string[zhysitem.ListGclJss.Count + 1, 2];
            rcount = 0;
            blnew = true;


            for (int i = 0; i < zhysitem.ListGclJss.Count; i++)
            {
                //解析包含引用的计算式
                ProjectQuantityItem rowitem = zhysitem.ListGclJss[i];


                tempbls = HardwareInfo.RegReturnJiSuanBL(rowitem.Jss, "\\[引用[(].+?[)]\\]");
                if (tempbls.Length != 0)
                {
                    //如果存在引用 循环处理替换成数字
                    for (int tbli = 0; tbli < tempbls.Length; tbli++)
                    {
                        bufind = false;
                        // Searching from the newest entry down means the nearest earlier row with
                        // the name wins, and names compare case-insensitively. The current row
                        // cannot match itself, because it is stored only at the end of its
                        // iteration.
                        for (int bii = rcount; bii >= 0; bii--)
                        {
                            if (!string.IsNullOrEmpty(bxxx[bii, 0]) && tempbls[tbli].ToUpper() == ("[引用(" + bxxx[bii, 0] + ")]").ToUpper())
                            {
                                bufind = true;
                                // The tag is matched as literal text, together with the number an
                                // earlier run put in front of it.
                                tempxiug = @"(?<![\d.])-?[\d.]*" + System.Text.RegularExpressions.Regex.Escape("[引用(" + bxxx[bii, 0] + ")]");
                                // The value is written in front of the tag, which stays in the
                                // formula, so a rerun replaces the old number. Example: with 墙
                                // stored as 10, "2*5.5[引用(墙)]" becomes "2*10[引用(墙)]".
                                rowitem.Jss = HardwareInfo.RegStrReplaceEx(rowitem.Jss, tempxiug, bxxx[bii, 1] + "[引用(" + bxxx[bii, 0].Trim() + ")]");
                                break;
                            }
                        }
                        // blnew limits the missing-reference notice to the first unresolved tag in
                        // the whole call.
                        if (!bufind & blnew)
                        {
                            r_bl = tempbls[tbli].Substring(0, tempbls[tbli].Length - 1);
                            r_bl = r_bl.Substring(2, r_bl.Length - 2);
                            blnew = false;
                            MessageBox.Show("工程量计算式系统是否正在引用部位为“" + r_bl + "”的计算数值，但是计算式里并没有该部位的引用行", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        // The quantity is the evaluated formula times Xtsl, rounded to four
                        // places.
                        rowitem.Sl = ZaoJia.Common.Extensions.MathExtension.Round(g_CalEngine.EvaluateComplex(rowitem.Jss) * rowitem.Xtsl, 4);
                    }
                }

                //计算主项工程量
                if (rowitem.Cch == 2)
                {
                    //如果是小计
                    if (rowitem.Isxj)
                    {
                        // s1_xj holds the sum of IsJiSuan rows since the last subtotal or header.
                        s1_xj = MathExtension.Round(s1_xj, 4);
                        if (rowitem.Jss.Trim() == "")
                        {
                            // A blank subtotal formula is filled with the pending sum, and any
                            // [小计] or [小計] token is replaced with the same text.
                            rowitem.Jss = "  小计=" + s1_xj + "  ";
                        }

                        rowitem.Jss = HardwareInfo.RegStrReplaceEx(rowitem.Jss, @"\[小计\]", "  小计=" + s1_xj + "  ");
                        rowitem.Jss = HardwareInfo.RegStrReplaceEx(rowitem.Jss, @"\[小計\]", "  小计=" + s1_xj + "  ");
                        rowitem.Sl = ZaoJia.Common.Extensions.MathExtension.Round(g_CalEngine.EvaluateComplex(rowitem.Jss) * rowitem.Xtsl, 4);
                        if (!HardwareInfo.HasRegStrReplace(rowitem.Jss, @"\[小計\]"))
                        {
                            MessageBox.Show("第" + (i + 1) + "行小计中的工程量，不是小计的数值，需要手动调整小计的部位类型", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }

                    //解析引用工程量行 b1+[引用(1)]
                    if (rowitem.Jss.IndexOf("[引用", StringComparison.Ordinal) >= 0)
                    {
                        //如果本单元工程量式中包含了引用
                        tempbl = rowitem.Jss.Split('[');
                        // Row-number references are resolved in a copy, so Jss keeps its tags and
                        // only Sl reflects the substituted values.
                        tempstr = rowitem.Jss;
                        for (int jj = 0; jj < tempbl.Length; jj++)
                        {
                            if (tempbl[jj].IndexOf("引用", StringComparison.Ordinal) >= 0)
                            {
                                // Each piece after a '[' that contains 引用 is cut to the 1-based
                                // row number before it. Example: in "2+[3引用]" the text "[3引用" is
                                // replaced by row 3's Sl, say 4.5, giving "2+4.5]" for evaluation.
                                tempbl[jj] = tempbl[jj].Mid(0, tempbl[jj].IndexOf("引用", StringComparison.Ordinal));
                                if ((tempbl[jj].StringToInt() - 1) >= 0)
                                {
                                    // Rows below the current one can be referenced too, but they
                                    // still hold the Sl from before this walk.
                                    ProjectQuantityItem temp11 = zhysitem.ListGclJss[(tempbl[jj]).StringToInt() - 1];
                                    tempstr = tempstr.Replace("[引用" + tempbl[jj] + "引用", temp11.Sl.ToString());
                                }
                            }
                        }
                        rowitem.Sl = ZaoJia.Common.Extensions.MathExtension.Round(g_CalEngine.EvaluateComplex(tempstr) * rowitem.Xtsl, 4);
                    }

                    //工程量累计
                    if (!rowitem.IsCaogao)
                    {
                        // Rows feeding a subtotal go only into s1_xj. The subtotal row then adds
                        // its own quantity to s1 and sumxj, so the detail is not counted twice.
                        // Draft rows are never added.
                        if (!rowitem.IsJiSuan)
                        {
                            s1 += rowitem.Sl;
                            sumxj += rowitem.Sl;
                        }
                        else
                        {
                            s1_xj += rowitem.Sl;
                        }
                    }

                    if (rowitem.Isxj)
                    {
                        s1_xj = 0;
                    }
                }
                else
                {
                    // Any row whose Cch is not 2 acts as a section header. The previous header
                    // receives its section sum, and this row starts a new section.
                    if (xj_index >= 0)
                    {
                        zhysitem.ListGclJss[xj_index].Sl = sumxj;
                    }
                    xj_index = i;
                    sumxj = 0;
                    s1_xj = 0;
                }

                //是否保存该行部位名称
                if (rowitem.Bl.Trim() != "")
                {
                    rcount++;
                    // A header's section sum reaches its Sl only later, so a named header exposes
                    // the Sl it had when reached.
                    bxxx[rcount, 0] = rowitem.Bl.Trim();
                    bxxx[rcount, 1] = rowitem.Sl.ToString();
                }
            }
            // The last section has no following header, so its sum is written here.
            if (xj_index >= 0)
            {
                zhysitem.ListGclJss[xj_index].Sl = sumxj;
            }

            //判断是否是在清单类型中、并且部位类型等于总也不判断
            if (zhysitem.Zybj == "01" || zhysitem.Fbcch == -1)
            {
                // List-type combinations (Zybj "01") and those with Fbcch -1 keep their row
                // results but do not get the totals written onto them.
                return true;
            }

            //进位处理
            s1 = GcFuctionHelper.GetGCLFormat(s1, zhysitem.Cgdw, true);
            // The total is formatted for the unit Cgdw. Yssl is that total divided by Zhxs,
            // rounded to six places, so a Zhxs of zero makes the decimal division throw.
            zhysitem.Cysl = s1;
            zhysitem.Yssl = ZaoJia.Common.Extensions.MathExtension.Round(zhysitem.Cysl / zhysitem.Zhxs, 6);
            zhysitem.Gcljss = string.Empty;

            return true;
        }



        // 设置工程数据
        public void SetProjectData(XmProject_Data xm)
        {
            // Must be called before ResetEditFlagOnFeiYongWenJian, which searches this data.
            pData = xm;
        }

        // 重置费用文件里的组合计算标志EditFlag
        private void ResetEditFlagOnFeiYongWenJian(string gcid)
        {

            // An unknown gcid leaves all flags untouched.
            ZaoJia_Property xm = pData.gGcList.Where(u => u.Id == gcid).FirstOrDefault();
            if (xm == null)
            {
                return;
            }

            //全局数据
            CostItem3 zs = xm.dwgc_data.gZhys.gDicFbfx.Where(u => u.Id.ToString() == Define.FBID).FirstOrDefault();
            // Each of the three collections is searched for its one fixed id from Define. EditFlag
            // is cleared only where that entry exists, and each collection is handled
            // independently.
            if (zs != null)
            {
                zs.EditFlag = 0;
            }

            //措施项目
            zs = xm.dwgc_data.gZhys.gDicZjCsxm.Where(u => u.Id.ToString() == Define.CSID).FirstOrDefault();
            if (zs != null)
            {
                zs.EditFlag = 0;
            }

            //单价构成
            zs = xm.dwgc_data.gZhys.gDicDjCsxm.Where(u => u.Id.ToString() == Define.DJID).FirstOrDefault();
            if (zs != null)
            {
                zs.EditFlag = 0;
            }
        }



    }
}
