/*
 * Applies a list of quota conversion entries to a cost item and to its resource rows in the
 * auxiliary grids, and classifies entered codes against the active quota library.
 * ApplyExchangeItems takes the list once per Label kind. Remark entries select rows in the remark
 * grid and call ApplyRemark. Price-coefficient and material-swap entries find an anchor row in
 * dg_djzc and edit the rows after it while their RcjLb is 2. Proportion entries rescale quantities
 * and rebuild the item name through GetmcXiShu, and the item then goes to GcDataArrange.ChuliDezc.
 * IsNewJXBH and IsNewPBBH test a code against the library name read from DEK_KEYLY/WBMC.
 */
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Caliburn.Micro;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows;
using Stimulsoft.Report;
using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {

        /// <summary>
        /// 应用定额换算信息
        /// </summary>
        /// <param name="listdehs"></param>
        /// <param name="a"></param>
        private void ApplyExchangeItems(List<global::BeldeDor.WPF.ZaoJia.Views.Qdxm.DeHuanSuan> listdehs, CostItem3 a)
        {
            // Each of the four blocks below takes only the entries of its own Label that have a
            // Result, so one list can drive remark, mix, main-material and content changes in turn.
            if (listdehs.Any(x => x.Label == Names.add403203 && x.Result != null))
            {//备注修正
                // The remark grid is refreshed before the loop so that its rows exist to be
                // selected by index.
                RefreshNoteSelection();
                int intIndex = 0;
                // intIndex counts only the remark entries that have a Result, so it must line up one
                // to one with the rows of the remark grid shown by RefreshNoteSelection.
                foreach (var item in listdehs.Where(x => x.Label == Names.add403203 && x.Result != null))
                {
                    // Result is unboxed as bool, so a non-bool Result throws InvalidCastException.
                    // False entries are skipped but still advance intIndex, so later entries keep
                    // their row positions.
                    if ((bool)item.Result)
                    {
                        var kbTemp = gongChengViewModel.DivisionAuxView.BeizhuView.dg_Bzxz;
                        kbTemp.Select(intIndex, 0);
                        gongChengViewModel.DivisionAuxView.BeizhuView.BZ_TextXS.Text = item.Coefficient.ToString();
                        // The selected grid row plus one is passed, so ApplyRemark gets a
                        // one-based position: selecting index 2 passes 3. The cast of the nullable
                        // Coefficient throws if it has no value.
                        gongChengViewModel.DivisionAnalysisView.vm.ApplyRemark(item.Code, (decimal)item.Coefficient, true, kbTemp.Selection.Row + 1);
                    }
                    intIndex++;
                }
            }

            if (listdehs.Any(x => x.Label == Names.add403102 && x.Result != null))
            {//工价材料
                // The resource grid is shown for the current item before dg_djzc is searched.
                XianShiGJCL();
                foreach (var item in listdehs.Where(x => x.Label == Names.add403102 && x.Result != null))
                {
                    //根据当前定额找到子节点
                    string strEdBh = item.Code;
                    string strEdGc = item.Name;
                    // Only the text before the first space of Result is kept, so "1.2 x" gives
                    // "1.2", which is appended to the label given to ShuaXinCL.
                    string strXj = ((string)item.Result).Split(' ')[0];
                    // The anchor row is found through the PbParent column starting at row 0. A
                    // negative result means there is no anchor, and the entry is skipped.
                    int iFindRow = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.FindRow("PbParent", 0, "PLACEHOLDER", false, true);
                    if (iFindRow < 0)
                    {
                        continue;
                    }
                    for (int i = (iFindRow + 1); i < gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows.Count; i++)
                    {
                        CostItem a1 = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;
                        // Rows after the anchor are scanned only while RcjLb is 2, and the first
                        // row of another kind ends the scan. A row whose DataItem is not a
                        // CostItem leaves a1 null and throws here.
                        if (a1.RcjLb != 2) break;
                        // Only top-level rows (PbParent null) whose code and name both match the
                        // entry are changed.
                        if (a1.Bh == strEdBh && a1.Mc == strEdGc && a1.PbParent == null)
                        {
                            ShuaXinCL(a1, "系数人材机价：" + strXj,null);
                        }
                    }
                }
                // Once the price-coefficient entries are done, the item is marked with Tzbz "#"
                // and the code ends with exactly one "#": "A1" becomes "A1#", and "A#1" becomes
                // "A1#".
                a.Tzbz = "#";
                a.Bh = a.Bh.Replace("#", "") + "#";
            }
            if (listdehs.Any(x => x.Label == Names.add403103 && x.Result != null))
            {//多材料互换
                XianShiGJCL();
                foreach (var item in listdehs.Where(x => x.Label == Names.add403103 && x.Result != null))
                {
                    string strMbBH = item.Code,
                        strMbGCL = item.Name;
                    // The parsed Result becomes both the quota price Dej and Xxj of each matching
                    // row.
                    decimal dbtemp = MathExtension.StringToDecimal(item.Result.ToString());

                    // The row to replace is found by ParentTypeName and TypeName, and its new
                    // identity comes from Code and Name.
                    string strSrcBH = item.ParentTypeName,
                        strSrcGCL = item.TypeName;
                    decimal dbBzxs = item.Coefficient.Value;
                    int iFindRow = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.FindRow("PbParent", 0, "PLACEHOLDER", false, true);
                    if (iFindRow < 0)
                    {
                        continue;
                    }
                    for (int i = (iFindRow + 1); i < gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows.Count; i++)
                    {
                        CostItem a1 = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;
                        if (a1.RcjLb != 2) break;
                        if (a1.Bh == strSrcBH && a1.Mc == strSrcGCL && a1.PbParent == null)
                        {
                            // Matching rows are renamed in place, then SetItemPrice recalculates
                            // them from the new Dej.
                            a1.Bh = strMbBH;
                            a1.Mc = strMbGCL;
                            a1.Dej = dbtemp;
                            a1.Xxj = dbtemp;
                            SetItemPrice(a1, a1.Dej);
                        }
                    }
                }
            }

            if (listdehs.Any(x => x.Label == Names.add403202 && x.Result != null))
            {//材料系数
                XianShiGJCL();
                bool bdj = false;
                var jsep = listdehs.Where(x => x.Label == Names.add403202 && x.Result != null).ToList();
                // dmaxb is the total of all proportion results, so each share is Result / dmaxb ×
                // 100 percent. Results 1 and 3 give dmaxb 4 and shares of 25% and 75%. With a
                // single entry dmaxb is forced to 100, so that Result is read directly as a
                // percentage.
                decimal dmaxb = jsep.Sum(x => MathExtension.StringToDecimal(x.Result.ToString()));
                if (jsep.Count == 1) dmaxb = 100;
                for (int s = 0; s < jsep.Count; s++)
                {
                    // Unlike the anchor scans above, this loop checks every row of dg_djzc and
                    // matches on code alone.
                    for (int i = 0; i < gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows.Count; i++)
                    {
                        var item1 = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;
                        if (item1.Bh == jsep[s].Code)
                        {
                            // When cmd is set, the row is recorded before its quantity changes.
                            if (cmd != null)
                            {
                                cmd.AddData(item1);
                            }
                            decimal dbtemp2 = item1.Sl;
                            // The new quantity is the old quantity × the new share (rounded to 2
                            // places) ÷ OldHs, rounded to the main-material quantity precision. Sl
                            // 10, share 40 and OldHs 50 give 8. An OldHs that converts to zero
                            // divides by zero.
                            item1.Sl = (dbtemp2 * MathExtension.Round(MathExtension.StringToDecimal(jsep[s].Result.ToString()) / dmaxb * 100, 2) / MathExtension.StringToDecimal(jsep[s].OldHs.ToString())).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                            // Bzqsl is kept equal to the rescaled quantity.
                            item1.Bzqsl = item1.Sl;
                            bdj = true;
                        }
                    }
                    // bdj is not reset between entries, so the message appears only while no entry
                    // up to this one has matched any row.
                    if (bdj == false)
                    {
                        MessageBox.Show("原定额中不包含您输入的材料！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                // GetmcXiShu reads a.Zhmc, so Zhmc can be overwritten with the new name only after
                // the call.
                a.Mc = GetmcXiShu(a, jsep, dmaxb);
                a.Zhmc = a.Mc;
            }
            GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, a);
        }
        /// <summary>
        /// 获取名称并根据系数百分比修改
        /// </summary>
        /// <param name="a"></param>
        /// <param name="listhhl"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private string GetmcXiShu(CostItem3 a, List<global::BeldeDor.WPF.ZaoJia.Views.Qdxm.DeHuanSuan> listhhl, decimal b)
        {
            // The first entry's ParentTypeName decides the format. If it contains ':', the name
            // holds a ratio list. Otherwise it holds a single coefficient.
            int iCount = listhhl[0].ParentTypeName.Split(':').Length;  //判断用占比还是用比例
            string strOut = string.Empty;
            if (iCount > 1)//如果用的占比
            {
                string strmc = a.Zhmc;
                //获取混合料名称，并修改占比
                string displace1 = string.Empty;
                string displace2 = string.Empty;
                string displace3 = string.Empty;
                displace1 = strmc;
                // If the name has an ASCII or full-width opening bracket, the prefix ends just
                // after it and the rest is parsed as the ratio. For "Mix(5:95)" the prefix is
                // "Mix(" and the ratio text is "5:95)".
                if (strmc.IndexOf("(", System.StringComparison.Ordinal) >= 0)
                {
                    displace1 = StringExtension.Left(strmc, strmc.IndexOf("(", System.StringComparison.Ordinal) + 1);
                    strmc = StringExtension.Right(strmc, strmc.Length - strmc.IndexOf("(", System.StringComparison.Ordinal) - 1);
                }
                if (strmc.IndexOf("（", System.StringComparison.Ordinal) >= 0)
                {
                    displace1 = StringExtension.Left(strmc, strmc.IndexOf("（", System.StringComparison.Ordinal) + 1);
                    strmc = StringExtension.Right(strmc, strmc.Length - strmc.IndexOf("（", System.StringComparison.Ordinal) - 1);
                }
                List<string> listMc = strmc.Split(':').ToList();
                // The first ratio part is scanned backwards for its last non-numeric character,
                // where digits, signs and '.' count as numeric. If no bracket was found, the text
                // up to that character becomes the prefix.
                for (int i = listMc[0].Length; i > 0; i--)
                {
                    if (!(new Regex(@"^[+-]?\d*[.]?\d*$")).IsMatch(StringExtension.Mid(listMc[0], i - 1, 1)) && StringExtension.Mid(listMc[0], i - 1, 1) != ".")
                    {
                        if (displace1 == strmc)
                        {
                            displace1 = StringExtension.Left(listMc[0], i);
                        }
                        listMc[0] = StringExtension.Right(listMc[0], listMc[0].Length - i);
                        break;
                    }
                }
                // The last part is scanned forwards, and the first non-numeric character and
                // everything after it become the suffix: "95)" gives the suffix ")".
                for (int i = 1; i <= listMc[listMc.Count - 1].Length; i++)
                {
                    if (!(new Regex(@"^[+-]?\d*[.]?\d*$")).IsMatch(StringExtension.Mid(listMc[listMc.Count - 1], i - 1, 1)) && StringExtension.Mid(listMc[listMc.Count - 1], i - 1, 1) != ".")
                    {
                        displace3 = StringExtension.Right(listMc[listMc.Count - 1], listMc[listMc.Count - 1].Length - i + 1);
                        listMc[listMc.Count - 1] = StringExtension.Left(listMc[listMc.Count - 1], i - 1);
                        break;
                    }
                }
                // The new middle part lists each entry's share of b as a percentage, joined with "
                // : " in list order. Results 30 and 70 with b 100 turn "Mix(5:95)" into "Mix(30% :
                // 70%)", with the numbers formatted by MathExtension.Round.
                for (int i = 0; i < listhhl.Count; i++)
                {
                    if (displace2 == "")
                    {
                        displace2 = MathExtension.Round(listhhl[i].Result.ToString().StringToDecimal() / b * 100, 2) + "%";
                    }
                    else
                    {
                        displace2 = displace2 + " : " + MathExtension.Round(listhhl[i].Result.ToString().StringToDecimal() / b * 100, 2) + "%";
                    }
                }
                strOut = displace1 + displace2 + displace3;
            }
            else//如果直接填系数
            {
                int i;
                string strmc = a.Zhmc;
                string displace1 = string.Empty;
                string displace3 = string.Empty;
                // In the coefficient format the name is cut at the first ')'. If there is none, or
                // ')' is the first character, strOut stays empty and an empty string is returned.
                i = strmc.IndexOf(")", StringComparison.Ordinal);  //判断在换算里面的
                if (i > 0)
                {
                    List<string> listMc = new List<string>();
                    listMc.Add(StringExtension.Left(strmc, i));
                    displace3 = StringExtension.Right(strmc, strmc.Length - i);
                    // The numeric run just before ')' is dropped: the prefix runs up to the last
                    // non-numeric character, so "X1.2)" with result 80 and b 100 becomes "X80%)".
                    for (int j = listMc[0].Length; j > 0; j--)
                    {
                        if (!(new Regex(@"^[+-]?\d*[.]?\d*$")).IsMatch(listMc[0].Substring(j - 1, 1)) && listMc[0].Substring(j - 1, 1) != ".")
                        {
                            displace1 = StringExtension.Left(listMc[0], j);
                            break;
                        }
                    }
                    strOut = displace1 + MathExtension.Round(listhhl[0].Result.ToString().StringToDecimal() / b * 100, 2) + "%" + displace3;
                }
            }
            return strOut;
        }
        /// <summary>
        /// 判断输入的编号是否是宽加定额
        /// </summary>
        /// <param name="StrBH"></param>
        /// <returns></returns>
        public bool IsNewJXBH(string StrBH)
        {
            if (StrBH.ToLower().IndexOf("zh") >= 0)
            {
                // The "zh" is stripped in any case, but only when its first occurrence ends the
                // code: "JX123456zh" is tested as "JX123456".
                if (StrBH.ToLower().IndexOf("zh") == StrBH.Length - 2) StrBH = StrBH.Substring(0, StrBH.Length - 2);
            }
            // Both tests need a library selected in CmbDEK; without one the result is false.
            if (gongChengViewModel.QuotaView.CmbDEK.SelectedItem != null)
            {
                if (gongChengViewModel.Dwgc_property.GetValue("DEK_KEYLY", "WBMC").Contains("宽加瓜"))
                {
                    // For a library whose name contains that marker, a code whose first two
                    // characters convert to a number from 11 through 19 qualifies.
                    int dbBh = StringExtension.Left(StrBH, 2).StringToInt();
                    if (dbBh > 10 && dbBh < 20)
                    {
                        return true;
                    }
                }
                if (gongChengViewModel.Dwgc_property.GetValue("DEK_KEYLY", "WBMC") == "公路概算宽加估算定额" || gongChengViewModel.Dwgc_property.GetValue("DEK_KEYLY", "WBMC") == "公路预算定额" || gongChengViewModel.Dwgc_property.GetValue("DEK_KEYLY", "WBMC") == "公路设计概算定额(2007)" || gongChengViewModel.Dwgc_property.GetValue("DEK_KEYLY", "WBMC") == "公路设计概算定额(2018)")
                {
                    // For the four named libraries, a code of exactly eight characters starting
                    // with "JX" or "Jx" qualifies; "jx" does not.
                    if ((StrBH.IndexOf("JX") == 0 || StrBH.IndexOf("Jx") == 0) && StrBH.Length == 8)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 判断输入标月是否是新项目的标月
        /// </summary>
        /// <param name="StrBH"></param>
        /// <returns></returns>
        public bool IsNewPBBH(string StrBH)
        {
            if (gongChengViewModel.QuotaView.CmbDEK.SelectedItem != null)
            {
                if (gongChengViewModel.Dwgc_property.GetValue("DEK_KEYLY", "WBMC").Contains("宽加瓜"))
                {
                    if (StrBH.Length > 4 && StrBH.IndexOf("PB") == 0)
                    {
                        // For a library whose name contains that marker, the two characters after
                        // "PB" must convert to a number from 1 through 6, and "PBCX" itself is
                        // excluded.
                        var iTemp = StringExtension.Mid(StrBH, 2, 2).StringToInt();
                        if (iTemp > 0 && iTemp < 7)
                        {
                            if (StrBH != "PBCX") return true;
                        }
                    }
                }
                  // This test reads the library name through DistributionView's view model rather
                  // than through gongChengViewModel. It accepts codes of exactly eight characters
                  // that start with an uppercase "PB".
                  string strDek= DistributionView.gongchengView.vm.Dwgc_property.GetValue("DEK_KEYLY", "WBMC");
                if (strDek== "公路概算宽加估算定额" || strDek =="公路预算定额" || strDek.Contains("安徽省公路工程概预算定额(2018)") || strDek.Contains("安徽省公路工程概预算定额(2016)") || strDek.Contains("安徽省公路工程概预算定额(2013)") || strDek.Contains("PLACEHOLDER"))
                {
                    if (StrBH.IndexOf("PB") == 0 && StrBH.Length == 8 )
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
