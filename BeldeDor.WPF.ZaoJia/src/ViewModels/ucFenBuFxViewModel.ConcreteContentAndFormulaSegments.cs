/*
 * Partial view-model logic that edits the selected distribution row in place. The row's quota
 * names, concrete quantities and combined formulas are rewritten, and the row is then
 * recalculated. ModifyDistribution reads a stored content record for the row and rescales matching
 * rows in the material grid, then triggers a project recalculation. ApplyFormulaSegments parses a
 * bracketed formula into quota codes and factors, applies each segment through the project data
 * operations, and rebuilds the row name with ReplaceIndexMarker or ReplaceLastOccurrences.
 * AddDemcEntry and RefreshDemcList share a pipe-separated name history per quota file, which
 * ListDemc exposes to the view. Edits pass the shared cmd object where one is used, so they can be
 * recorded for undo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 分部分析视图模型类
    /// </summary>
    public partial class ucFenBuFxViewModel: ModelBase, IDisposable
    {
        #region 方法

        /// <summary>
        /// 修改混凝土内容，根据混凝土子目修改混凝土用量
        /// </summary>
        /// <param name="strzhbh">修改的内容</param>
        /// <param name="StrZHMC">修改前的内容</param>
        public void ModifyDistribution(string strzhbh, string StrZHMC)
        {
            if (SelectedItem == null) return;
            #region 取工作内容中的所有混凝土子目，如果存在并且在u8库中存在，修改工程量

            // The quota file id comes from the row's Zybj tag; an empty id or a missing quota file
            // ends the edit with nothing changed.
            var strDebh = SelectedItem.Zybj;
            var strDekid = GetDekID(strDebh);
            if (strDekid == "") return;
            if (!GcDataArrange.IsDeFileExist(strDekid))//定额文件不存在
            {
                return;
            }

            // Only the first content record found for the cleaned row code is used; without one
            // there is nothing to rescale.
            ZaoJia_De_Hhl hhl =
               DbEntrance.getInstance().GetHhl(strDekid, HardwareInfo.MingChengChuLi(SelectedItem.Bh)).FirstOrDefault();
            if (hhl == null) return;
            // Rejects an edited name whose "(" has no later ")", so the bracketed part parsed
            // below is well formed.
            if (strzhbh.IndexOf(@"(", System.StringComparison.Ordinal) >= 0 && ((strzhbh.IndexOf(@")", System.StringComparison.Ordinal) < 0) || (strzhbh.IndexOf(@"(", System.StringComparison.Ordinal) > strzhbh.IndexOf(@")", System.StringComparison.Ordinal))))
            {
                MessageBox.Show(@"名称和选择要匹配!", @"信息提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
          
            var kwArray = new List<string>(); //混凝土子目括号中的内容
            // BlClBh holds the material codes and Bl their stored reference values, both
            // colon-separated and aligned by index. Bl may be at most one entry shorter; the
            // missing last value is rebuilt below.
            var arrBlBh = hhl.BlClBh.Split(':').ToList();
            var arrDe = hhl.Bl.Split(':').ToList();
            if (arrDe.Count < arrBlBh.Count - 1) return;

            if (arrDe.Count>1) //有多截混凝土子目
            {
                //只截取类似（每间隔为15mm以内,40MPa）中的每间隔为15mm以内,40MPa
                if (StrZHMC.IndexOf(@"(", StringComparison.Ordinal) >=0 )
                {
                    // Keeps only the text after the first half-width "(" and then after the first
                    // full-width "（", so only the bracketed specification is split.
                    StrZHMC = StrZHMC.Right(StrZHMC.Length - StrZHMC.IndexOf(@"(", StringComparison.Ordinal)-1);
                }
                if (StrZHMC.IndexOf("（", StringComparison.Ordinal) >= 0)
                {
                    StrZHMC = StrZHMC.Right(StrZHMC.Length - StrZHMC.IndexOf("（", StringComparison.Ordinal) - 1);
                }
                // The segment count in the old name must equal the stored value count, otherwise
                // values could be paired with the wrong material.
                kwArray = StrZHMC.Split(':').ToList();//格式是:m3:20MPa卵石混凝土
                if(arrDe.Count!=kwArray.Count) return;
                //截取前面不是数字或"."的其他字符修改后是D:20
                for (int i = kwArray[0].Length; i > 0; i--)
                {
                    var rg = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9.]*$");
                    if (!rg.IsMatch(kwArray[0].Mid(i-1, 1)) && kwArray[0].Mid(i-1, 1) != "━" )
                    {
                        kwArray[0] = kwArray[0].Right(kwArray[0].Length - i);
                        break;
                    }
                }
                //截取后面不是数字或"."或者MPa其他字符修改后是20卵石混凝土0.8 稳定土垫层应该是MPa稳定土垫层
                for (int i = 1; i <= kwArray[kwArray.Count-1].Length; i++)
                {
                    var rg = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9.]*$");
                    if (!rg.IsMatch(kwArray[kwArray.Count-1].Mid(i-1, 1)) && kwArray[kwArray.Count - 1].Mid(i - 1, 1) != "━")
                    {

                        kwArray[kwArray.Count-1] = kwArray[kwArray.Count-1].Left(i-1);
                        break;
                    }
                }
            }
            else
            {
                // With a single segment, the number comes from the text before a full-width "～". A
                // tilde at position 0 or no tilde leaves kwArray empty, and the count check
                // further down then stops the edit.
                int pos = StrZHMC.IndexOf("～", StringComparison.Ordinal);
                if (pos > 0)
                {
                    kwArray = new List<string>();
                    kwArray.Add(StrZHMC.Left(pos));
                    for (int i = kwArray[0].Length; i > 0; i--)
                    {
                        var rg = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9.]*$");
                        if (!rg.IsMatch(kwArray[0].Substring(i - 1, 1)) && kwArray[0].Substring(i - 1, 1) != "━")
                        {
                            kwArray[0] = kwArray[0].Right(kwArray[0].Length - i);
                            break;
                        }
                    }
                }
            }
            //如果定额说明的含量不等于计算含量 添加名称残缺 C10-12-1 改为 ::~20C50-12-1~~~~~
            if (arrDe.Count < arrBlBh.Count)
            {
                List<string> arrDeTemp = arrDe.ToList();
                arrDe.Clear();
                List<string> kwArrayTemp = kwArray.ToList();
                kwArray.Clear();
                arrDe = arrBlBh.ToList();
                kwArray = arrBlBh.ToList();
                arrDe[arrBlBh.Count - 1] = "~";
                kwArray[arrBlBh.Count - 1] = "~";
                for (int i = 0; i < arrDeTemp.Count; i++)
                {
                    if (i < arrBlBh.Count)
                    {
                        arrDe[i] = arrDeTemp[i];
                    }
                }
                for (int i = 0; i < kwArrayTemp.Count; i++)
                {
                    if (i < arrBlBh.Count)
                    {
                        kwArray[i] = kwArrayTemp[i];
                    }
                }
                for (int k = 0; k < arrBlBh.Count-1; k++)
                {
                    arrDe[arrBlBh.Count - 1] =(BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(arrDe[arrBlBh.Count - 1]) - BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(arrDe[k])).ToString();
                    kwArray[arrBlBh.Count - 1] = (BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(kwArray[arrBlBh.Count - 1]) - BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(kwArray[k])).ToString();
                }
            }


            // Every material code needs a value in kwArray, or the indexed reads in the loop below
            // would fail.
            if (kwArray.Count < arrBlBh.Count) return;
            XianShiGJCL();
            //修改工程量
            bool isFind = false;
            // Each material code is matched against every row of the material grid; a code may
            // match several rows. Each match is recorded in cmd before the edit so it can be
            // undone. Its quantity is Desl × new value ÷ stored value, rounded to the configured
            // precision. For example, Desl 1.015 with 25 over 20 gives 1.26875 before rounding.
            for (int i = 0; i < arrBlBh.Count; i++)
            {
                for (int j = 0; j < gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows.Count; j++)
                {
                    var selDezc = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[j].DataItem as CostItem;
                    if (selDezc.Bh == arrBlBh[i])
                    {
                        if (cmd != null)
                        {
                            cmd.AddData(selDezc, Operate.EDIT);
                        }
                        selDezc.Sl = (selDezc.Desl * BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(kwArray[i]) / BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(arrDe[i])).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                        selDezc.Bzqsl = selDezc.Sl;
                        isFind = true;
                    }
                }
                // If no grid row has matched yet, the edit stops with a message and the row name
                // is left unchanged.
                if (!isFind)
                {
                    MessageBox.Show(@"部分名称不在分楼层定额里面，修改失败!", @"信息提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }

            if (isFind)
            {
                //修改名称
                SelectedItem.Tzbz = "Z";
                SelectedItem.Bh = SelectedItem.Bh.Replace("Z", "") + "Z";
            }
            #endregion
            // The calculation flag is set before CalFenBuValue so the recalculation covers this
            // row. StrHasShow is cleared before the second XianShiGJCL call so the grid display is
            // rebuilt.
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            gongChengViewModel.xmProject_Data.cal.CalFenBuValue(gongChengViewModel.Dwgc_property.GcGuid,SelectedItem);
            StrHasShow = "";
            XianShiGJCL();
        }

        /// <summary>
        /// 通过藏的名称获取显示的名称和特征
        /// </summary>
        public void SplitNameAndSuffix(string StrZHMC, ref string strmc,ref string strtz)
        {
            // strmc falls back to the whole input and strtz is left untouched when there is no
            // "←". Otherwise strmc is the text before the arrow and strtz is the text after it
            // minus the first character that follows the arrow. For example, "ab←cde" gives "ab"
            // and "de".
            strmc = StrZHMC;
            int pos = StrZHMC.IndexOf("←",StringComparison.Ordinal);
            if (pos >= 0)
            {
                strmc = StrZHMC.Left(pos );
                strtz = StrZHMC.Right(StrZHMC.Length - (pos + 1) -1);
            }
        }
        /// <summary>
        /// 往数据库中写咱定额名称内容
        /// </summary>
        /// <param name="zhmc">定额名称</param>
        /// <param name="zybj">用于获取定额文件名的标记</param>
        /// <param name="demc">要添加的自定义名称</param>
        private void AddDemcEntry(string zhmc, string zybj, string demc)
        {
            // The name history is kept only when quota-name editing is enabled in the user
            // settings, and only for an existing quota file.
            if (!GlobalZaoJia.gSet.UserDef.Basic.IsDingEEdit)
                return; //定额名称不修改
            string strDekid = GetDekID(zybj);//获取定额文件名
            if (strDekid == "") return;
            if (!GcDataArrange.IsDeFileExist(strDekid))//定额文件不存在
            {
                return;
            }   
            List<string> arrDe = new List<string>();// 要修改的名称内容
            string strNaeExist = string.Empty;//已经存在的名称内容
            zhmc = HardwareInfo.MingChengChuLi(zhmc);
            strNaeExist = DbEntrance.getInstance().SelectDemc(strDekid, zhmc);
            // The history is one pipe-separated string with a leading "|". When no entry exists
            // yet, the history is started with just this name.
            if ((strNaeExist ?? "").Trim() == "")//如果名称不存在，则直接添加
            {
                DbEntrance.getInstance().UpdateMyDeMc(strDekid,zhmc,"|" + demc);
            }
            else//存在，则判断demc在已有名称的后面
            {
                // Splitting on the leading "|" yields an empty first element, which also counts
                // toward the five-entry limit below. RefreshDemcList filters empty elements out.
                string[] arrNameExist = strNaeExist.Split('|');
                bool isHave = true;
                foreach (var s in arrNameExist)
                {
                    // An exact match anywhere in the history means the name is already stored, so
                    // nothing is written.
                    if (s == demc)//本身内容就和已存在的相同,就不用自定义了
                    {
                        isHave = false;
                    }
                }
                if (isHave)//已存在的名称和要添加的不一样的话
                {
                    // The new name goes to the front. With fewer than five split elements, all old
                    // ones follow. Otherwise only the first four old elements are kept, so the
                    // stored string never exceeds five entries plus separators.
                    if (arrNameExist.Length < 5)//存储的名称不足5个，则往前加
                    {
                        strNaeExist = "|" + demc;
                        foreach (var s in arrNameExist)
                        {
                            strNaeExist += "|" + s;
                        }
                    }
                    else//存储的名称大于等于5个，则只保留前4个，往前加
                    {
                        strNaeExist = "|" + demc + "|" + arrNameExist[0] + "|" + arrNameExist[1] + "|" + arrNameExist[2] + "|" +
                                      arrNameExist[3];
                    }
                    DbEntrance.getInstance().UpdateMyDeMc(strDekid, zhmc, strNaeExist);
                }
            }
            
        }
        /// <summary>
        /// 当前显示的各个u8定额子目的名称集合
        /// </summary>
        public ObservableCollection<string> ListDemc
        {
            get { return demcItems; }
            set
            {
                // Change notification fires only when a different collection instance is assigned.
                // Clear and Add on the current instance notify through the observable collection
                // itself.
                if (demcItems != value)
                {
                    demcItems = value;
                    OnPropertyChanged("ListDemc"); //当属性改变时触发此事件 
                }
            }
        }
        /// <summary>
        /// 修个名称及数据后显示自定义额
        /// </summary>
        /// <param name="zhys">选中行分分项或工作子目</param>
        private void RefreshDemcList(CostItem3 zhys)
        {
            //先清空上次保留的定额名称
            if (ListDemc.Any()) ListDemc.Clear();
            if (!GlobalZaoJia.gSet.UserDef.Basic.IsDingEEdit)
                return; //定额名称不修改
            if (zhys.Bh == "") return;            
            string strDekid = GetDekID(zhys.Zybj);//获取定额文件名
            if (strDekid == "") return;
            if (!GcDataArrange.IsDeFileExist(strDekid))//定额文件不存在
            {
                return;
            }
            List<string> arrDe = new List<string>();// 要修改的名称内容
            string strNaeExist = string.Empty; //已经存在的名称内容
            string strzhmc = HardwareInfo.MingChengChuLi(zhys.Bh);
            strNaeExist = DbEntrance.getInstance().SelectDemc(strDekid, strzhmc); //获取到已经存在的名称
            if ((strNaeExist ?? "").Trim() == "") //不存在
            {
                return;
            }
            //显示已经存在的定额名称集合
            ListDemc = strNaeExist.Split('|').Where(t => t != "").ToObservableCollection();
        }

        /// <summary>
        /// 设置当前分部分析表的父项名称，调用结构工程的方法
        /// </summary>
        /// <param name="zhys"></param>
        public void SetFL_FromQfid(CostItem3 zhys)
        {
            // Empty placeholder rows are skipped so the parent name is only set for real items.
            if (IsEmptyRowOfYss(zhys))
                return;
            GcDataInitial.SetFL_FromQfid(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, zhys, cmd);
        }
        /// <summary>
        /// 根据四个输入组合公式显示添加工作内容
        /// </summary>
        /// <param name="formula">组合公式</param>
        /// <param name="strDekid">定额文件名</param>
        /// <returns></returns>
        private bool ApplyFormulaSegments(string formula, string strDekid)
        {
            string strmc = string.Empty;
            int pos = 0;
            strmc = formula;
            // A formula must contain at least one "[". Text before the first "[" is segment 0, and
            // each later "[" opens another segment.
            if (strmc.IndexOf("[", StringComparison.Ordinal) < 0)
            {
                MessageBox.Show(@"公式不对!", @"信息提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            var arrWrk = strmc.Split('['); //拆分“[[1.00+[0.07]]*[1.00]*[2.45]*[0.30]
            List<string> wrk = new string[arrWrk.Length].ToList();
            List<string> fhf = new string[arrWrk.Length].ToList(); //乘除号
            string strNewMc = string.Empty;
            string wrk1mc = string.Empty;
            string[] wrk1 = null;
            string wrk2mc = string.Empty;
            string[] wrk2 = null;
            for (var i = 0; i < arrWrk.Length; i++)
            {
                if (arrWrk[i].Trim() == "")
                {
                    MessageBox.Show(@"公式不对!", @"信息提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                // Every segment except the last must end with "*" or "/". That character is stored
                // in fhf as the operator joining it to the next segment, and is then cut off.
                if (i < arrWrk.Length - 1)
                {
                    fhf[i] = arrWrk[i].Right(1);
                    arrWrk[i] = arrWrk[i].Left(arrWrk[i].Length - 1);
                    if ((fhf[i] != "*") && (fhf[i] != "/"))
                    {
                        MessageBox.Show(@"公式不对!", @"信息提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }
                }
                arrWrk[i] = arrWrk[i].Replace("]", "");
                // A "×" splits a segment into code and factor, with a factor of "1.00" when there
                // is none. For example, "P/a*[b×0.5]" gives codes "P/a" and "b" with factors
                // "1.00" and "0.5".
                pos = arrWrk[i].IndexOf("×",StringComparison.Ordinal);
                if (pos >= 0 && pos < arrWrk[i].Length)
                {
                    wrk[i] = arrWrk[i].Right(arrWrk[i].Length - pos - 1);
                    arrWrk[i] = arrWrk[i].Left(pos);
                }
                else
                    wrk[i] = "1.00";
                // A "/" in the first code sets the field currentFileName to the prefix up to and
                // including it, here "P/". Later codes without "/" get that prefix, so "b" becomes
                // "P/b". The field persists between calls, so a first code without "/" reuses the
                // prefix from an earlier formula.
                if (i == 0 && (arrWrk[i].IndexOf("/", StringComparison.Ordinal) >= 0))
                {
                    currentFileName = arrWrk[i].Left(arrWrk[i].IndexOf("/",StringComparison.Ordinal) + 1);
                }
                else
                {
                    if (arrWrk[i].IndexOf("/", StringComparison.Ordinal) < 0)
                    {
                        arrWrk[i] = currentFileName + arrWrk[i];
                    }
                }

                if (i > 0)
                {
                    // A segment after a "/" operator gets its factor prefixed with "/" before
                    // being passed to the conversion calls.
                    if (fhf[i - 1] == "/")
                    {
                        wrk[i] = "/" + wrk[i];
                    }
                }
            }

            bool isFirstFind = false;

            // A first code starting with "--" is not looked up. wrk1 then stays null, and no name
            // values are recomputed for later segments.
            if (arrWrk[0].Left(2) == "--")//第一个是自定义编号的直接去找工程量
            {
            }
            else
            {
                var dwgc = DbEntrance.getInstance().DwgjFromDebh(strDekid, arrWrk[0], false).FirstOrDefault();
                if (dwgc != null)
                {
                    // The row's existing dependent records are removed first; if that fails,
                    // nothing is applied and false is returned.
                    if (!gongChengViewModel.gcdataoperrate.ShanChuDYJL_wgcl(gongChengViewModel.Dwgc_property, SelectedItem, cmd))
                    {
                        return false;
                    }
                    //得到选中行是新加的工作子目
                    ApplyRowChange(dwgc, DistributionView.dg_zhys.Selection.Row, 2, strDekid, BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(wrk[0]));
                    //设置名称
                    if (dwgc.Thsl != null && dwgc.Thsl.Contains("●"))
                    {
                        isFirstFind = true;
                        strNewMc = dwgc.Thsl;
                    }
                    else
                        strNewMc = dwgc.Demc;
                    wrk1mc = string.IsNullOrEmpty(dwgc.Thmc) ? "" : dwgc.Thmc;
                    // Thmc holds comma-separated numbers, such as "1.4,0.23", that appear in the
                    // base name and are recomputed per segment.
                    wrk1 = wrk1mc.Split(','); //格式为1.4,0.23
                }
                else
                {
                    return false;
                }
            }
            // The first segment is handled above, so the loop starts at 1. If the formula has only
            // one segment, the loop never runs and Bh, Mc and Zhmc keep their old values.
            for (var i = 1; i < arrWrk.Length; i++) //重新算名称(第一个依赖于自定义的特殊处理，循环从第二个开始
            {
                if (arrWrk[i].Left(2) == "--")//自定义编号的直接去找工程量
                {
                    continue;
                }
                var dwg = DbEntrance.getInstance().DwgjFromDebh(strDekid, arrWrk[i], false).FirstOrDefault();
                if (dwg != null)
                {
                    wrk2mc = string.IsNullOrEmpty(dwg.Thmc) ? "" : dwg.Thmc;
                    wrk2 = wrk2mc.Split(',');
                    //名称都有且计算式不小于名称式
                    if (!string.IsNullOrEmpty(wrk2mc) && wrk1 != null && (!(wrk1.Length < wrk2.Length)))
                    {
                        for (var j = 0; j < wrk2.Length; j++)
                        {
                            wrk2[j] = (BeldeDor.WPF.ZaoJia.Common.Extensions.StringExtension.ToShuZi(wrk1[j]) +
                                       (BeldeDor.WPF.ZaoJia.Common.Extensions.StringExtension.ToShuZi(wrk2[j])*
                                        BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(wrk[i]))).ToString(CultureInfo.InvariantCulture);
                            // jsfsgl counts the occurrences of the same value from j onward.
                            // ReplaceLastOccurrences uses it to pick which occurrence in the name
                            // belongs to position j.
                            var jsfsgl = 1;
                            for (var k = j + 1; k < wrk1.Length; k++)
                            {
                                if (wrk1[j] == wrk1[k])
                                {
                                    jsfsgl++;
                                }
                            }
                            if (isFirstFind)
                            {
                                strNewMc = ReplaceIndexMarker(strNewMc, wrk2[j], j + 1);
                            }
                            else
                            {
                                strNewMc = ReplaceLastOccurrences(strNewMc, wrk1[j], wrk2[j], jsfsgl);
                            }

                            wrk1[j] = wrk2[j];
                        }
                    }
                }
                //添加工作输入
                gongChengViewModel.gcdataoperrate.AddGjItemsWithFactor(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, strDekid, arrWrk[i], SelectedItem, BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(wrk[i]), cmd);
                if (isFirstFind)
                {
                    // Leftover "●" characters from unused markers are removed after each segment,
                    // and the row's code, name and combined name are then updated.
                    strNewMc = strNewMc.Replace("●", "");
                }
                SelectedItem.Bh = formula;
                SelectedItem.Mc = strNewMc;
                SelectedItem.Zhmc = SelectedItem.Mc;
            }
            // The quantity is recomputed from Cysl and the combined coefficient after all segments
            // are applied.
            SelectedItem.Yssl = SelectedItem.Cysl / SelectedItem.Zhxs;
            return true;
        }

        private string ReplaceLastOccurrences(string strmc, string wrkbh1, string wrkbh2, int i)
        {
            string strmcnew="";
            string strwrk = "";
            // When the value text is not in the name, it is converted to an integer and then to
            // its Chinese-numeral form, and that form is searched for instead.
            if (strmc.IndexOf(wrkbh1)<0)
            {
                wrkbh1 = BeldeDor.WPF.ZaoJia.Common.Extensions.StringExtension.ShuZiToZhongWen(BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToInt(wrkbh1));
            }
            if (strmc.IndexOf(wrkbh1) >= 0)
            {
                strwrk = "";
                // Peels off the last i occurrences from the end, then replaces the earliest of
                // them. For example, "A1.4B1.4" with old "1.4", new "1.6" and i of 2 gives
                // "A1.6B1.4". With i of 1 it gives "A1.4B1.6".
                for (int j = 0; j < i; j++)
                {
                    strwrk = strmc.Right(strmc.Length - strmc.LastIndexOf(wrkbh1)) + strwrk;
                    strmc = strmc.Left(strmc.LastIndexOf(wrkbh1));
                }
                strmcnew = strmc + wrkbh2 + strwrk.Right(strwrk.Length - wrkbh1.Length);
            }
            else
            {
                strmcnew = strmc;
            }
            return strmcnew;
        }

        private string ReplaceIndexMarker(string strmc, string wrkbh2, int i)
        {
            // Replaces the numbered marker, so i of 3 replaces "●3●" with the new value.
            strmc = strmc.Replace("●"+i+"●", wrkbh2); 
            return strmc;
        }

        private void AddTruncatedQdEntry(int row, string demc, string strDekid, decimal firstValue, decimal secondValue)
        {
            // Names over 100 characters are shortened after a warning. The cut is at the first "("
            // if it lies within the first 100 characters, otherwise the name is cut to exactly
            // 100.
            if (demc.Length > 100)
            {
                MessageBox.Show((@"定额名称太长会影响程序执行速度，请输入简单名称！"), @"信息提示", MessageBoxButton.OK, MessageBoxImage.Information);
                if (demc.IndexOf(@"(", StringComparison.Ordinal) >= 0 && demc.IndexOf(@"(", StringComparison.Ordinal) < 100)
                {
                    demc = demc.Left(demc.IndexOf(@"(", StringComparison.Ordinal));
                }
                else
                {
                    demc = demc.Left(100);
                }
            }
            // A new row is inserted at the given position first; the list entry is then added for
            // the selected item with the shortened name and both values.
            XinZengJL_YSS(row, 0);
            AddOneQdZhysDlf(SelectedItem, demc, strDekid, firstValue, secondValue);
        }
        #endregion
    }
}
