/*
 * Builds and maintains the pricing-program data of a unit project (ZaoJia_Property) inside
 * GcDataInitial. GetJscxDic maps each writable CostRecord property named by a pricing-program
 * entry to the writable decimal or string properties whose codes appear in that entry's formula,
 * ordered by ResetJscxListSort. ChangeDwgcJsffOrZzssl is the entry point for changing a unit's
 * calculation method or labour category: it loads the unit's data if needed, runs InitializeGcData
 * and/or UpdateZzsslWithMode, clears the global copy buffers for this project, recalculates, and
 * writes back and releases the data of units that are not open. SetDwhzFl, run at the end of
 * UpdateZzsslWithMode, sets the Fl of one named Dwhz row to 9, 10 or 11 from the project's Jsff
 * setting; CheckDwgcSjfl only reports a mismatch with that same mapping.
 */
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Models.GcDatas;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public partial class GcDataInitial
    {
        /// <summary>
        /// 对Jscx排序，以便需要填的部分在对应的前后
        /// </summary>
        /// <param name="listjscx"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Jscx> ResetJscxListSort(List<Jscx> listjscx)
        {
            // Items are placed one by one: an item whose Jsgs equals one already placed goes
            // before the first such item; otherwise it goes after the last placed item whose Jsgs
            // contains its Jsgs; otherwise it is appended.
            List<Jscx> liststr = new List<Jscx>();
            foreach (Jscx jscx in listjscx)
            {
                // Equal Jsgs are inserted before the first match, so items sharing one Jsgs come
                // out in reverse input order: A, B, C with the same Jsgs give C, B, A.
                Jscx jscxbefore = liststr.FirstOrDefault(item => item.Jsgs == jscx.Jsgs);
                if (jscxbefore != null)
                    liststr.Insert(liststr.IndexOf(jscxbefore), jscx);
                else
                {
                    // Ordinal, case-sensitive substring test: a placed Jsgs of "A+B" contains "B",
                    // so an item with Jsgs "B" lands right after it.
                    Jscx jscxafter = liststr.LastOrDefault(item => item.Jsgs.IndexOf(jscx.Jsgs, StringComparison.Ordinal) >= 0);
                    if (jscxafter != null)
                        liststr.Insert(liststr.IndexOf(jscxafter) + 1, jscx);
                    else
                        liststr.Add(jscx);
                }
            }
            // The input list is left unchanged; a new list is returned.
            return liststr;
        }
        /// <summary>
        /// 对List<string>（配置基类中bl外的属性名）排序，以便需要填的部分在对应的前后
        /// </summary>
        /// <param name="liststr"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> ResetListBlSort(List<string> liststr)
        {
            // Same placement rule as ResetJscxListSort, applied to the strings themselves.
            // Example: AB, B, X, AB gives [AB], then B after AB ([AB, B]), X appended ([AB, B,
            // X]), and the second AB before the first ([AB, AB, B, X]).
            List<string> listfin = new List<string>();
            foreach (string jscx in liststr)
            {
                string jscxbefore = listfin.FirstOrDefault(item => item == jscx);
                if (jscxbefore != null)
                    listfin.Insert(listfin.IndexOf(jscxbefore), jscx);
                else
                {
                    string jscxafter = listfin.LastOrDefault(item => item.IndexOf(jscx, StringComparison.Ordinal) >= 0);
                    if (jscxafter != null)
                        listfin.Insert(listfin.IndexOf(jscxafter) + 1, jscx);
                    else
                        listfin.Add(jscx);
                }
            }
            return listfin;
        }
        /// <summary>
        /// 根据计价程序生成字典，键为Zhys中对应的属性，值为公式中引用的Jscx列表
        /// </summary>
        /// <param name="jjcxlist"></param>
        /// <param name="dicjscx"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetJscxDic(List<ZaoJia_GC_Jjcx> jjcxlist, Dictionary<PropertyInfo, List<Jscx>> dicjscx)
        {
            // The public properties of CostRecord are read once and serve both as targets, matched
            // by the entry's Bh, and as formula operands.
            PropertyInfo[] infos = typeof(CostRecord).GetProperties();
            foreach (ZaoJia_GC_Jjcx gcjjcx in jjcxlist)
            {
                // Upper-casing the formula and each code below makes the code search
                // case-insensitive, while property names are still matched to Bh with exact case.
                string jsgs = gcjjcx.Sjgs.ToUpper();
                PropertyInfo jsinfo = infos.FirstOrDefault(item => item.Name == gcjjcx.Bh);
                // Entries whose Bh names no settable CostRecord property are skipped and get no
                // dictionary key.
                if (jsinfo != null && jsinfo.CanWrite)
                {
                    List<Jscx> listjscx = new List<Jscx>();
                    // Both global code lists are scanned in full for each entry; a code counts as
                    // referenced when it occurs anywhere in the formula text, so a code that is a
                    // substring of a longer code in the formula also matches.
                    foreach (JjcxBl result in GlobalZaoJia.gSet.DeData.JjcxBlList)
                    {
                        PropertyInfo rsinfo = infos.FirstOrDefault(item => item.Name == result.Bh);
                        if (rsinfo != null && jsgs.IndexOf(result.Bh.ToUpper(), StringComparison.Ordinal) >= 0 && rsinfo.CanWrite)
                        {
                            // Only exact decimal and string properties are kept; ToString of a
                            // nullable decimal is not "System.Decimal", so such properties fall
                            // through the switch.
                            string strpropertytypesimple = rsinfo.PropertyType.ToString();
                            switch (strpropertytypesimple)
                            {
                                case "System.Decimal":
                                case "System.String":
                                    {
                                        Jscx jscx = new Jscx();
                                        jscx.Info = rsinfo;
                                        // Every Jscx of one entry stores the full upper-cased
                                        // formula, not the matched code.
                                        jscx.Jsgs = jsgs;
                                        listjscx.Add(jscx);
                                        break;
                                    }
                            }
                        }
                    }
                    // Second pass with the same rules over the fee-code list; a code present in
                    // both lists produces two Jscx for the same property.
                    foreach (JjcxFydm result in GlobalZaoJia.gSet.DeData.JjcxFydmList)
                    {
                        PropertyInfo rsinfo = infos.FirstOrDefault(item => item.Name == result.Bh);
                        if (rsinfo != null && jsgs.IndexOf(result.Bh.ToUpper(), StringComparison.Ordinal) >= 0 && rsinfo.CanWrite)
                        {
                            string strpropertytypesimple = rsinfo.PropertyType.ToString();
                            switch (strpropertytypesimple)
                            {
                                case "System.Decimal":
                                case "System.String":
                                    {
                                        Jscx jscx = new Jscx();
                                        jscx.Info = rsinfo;
                                        jscx.Jsgs = jsgs;
                                        listjscx.Add(jscx);
                                    }
                                    break;
                            }
                        }
                    }
                    // All Jscx in this list carry the same Jsgs, so the ordering step reverses the
                    // list.
                    listjscx = ResetJscxListSort(listjscx);
                    // Dictionary.Add throws if the property is already a key, so each Bh may
                    // appear only once across jjcxlist and whatever the passed dictionary already
                    // holds.
                    dicjscx.Add(jsinfo, listjscx);
                }
            }
        }
        /// <summary>
        /// 检查是取费方式的单位工程的单位负类型是否符合要求
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckDwgcSjfl(XmProject_Data xmpro, ZaoJia_Property dwgc)
        {
            // Runs only when the first project entry's Jglx setting equals the numeric value of
            // EnumJSFF.人工费 written as a string.
            if (xmpro.gGcList[0].GetValue("所有", "Jglx") ==
                    ((int)EnumJSFF.人工费).ToString())
            {
                // Looks up the summary row by its exact name; when the unit has no such row
                // nothing is checked.
                ZaoJia_GC_Dwhz zaoJia_GC_Dwhz = dwgc.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(item => item.Dwmc == "Z国家规定的450日历天");
                if (zaoJia_GC_Dwhz != null)
                {
                    // The expected Fl is 9 for this Jsff value, 10 for the next one, and 11 for
                    // any other value, matching SetDwhzFl.
                    if (xmpro.gGcList[0].GetValue("所有", "Jsff") == "市结算审计")
                    {
                        // Only a message is shown here; Fl itself is assigned in SetDwhzFl.
                        if (zaoJia_GC_Dwhz.Fl != 9)
                            System.Windows.Forms.MessageBox.Show("“" + dwgc.Mc + "”的中“国家规定的450日历天”的单位负类型为" + zaoJia_GC_Dwhz.Fl + "，已经被修正为9", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    else if (xmpro.gGcList[0].GetValue("所有", "Jsff") == "省结算审计")
                    {
                        if (zaoJia_GC_Dwhz.Fl != 10)
                            System.Windows.Forms.MessageBox.Show("“" + dwgc.Mc + "”的中“国家规定的450日历天”的单位负类型为" + zaoJia_GC_Dwhz.Fl + "，已经被修正为10", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    else
                    {
                        if (zaoJia_GC_Dwhz.Fl != 11)
                            System.Windows.Forms.MessageBox.Show("“" + dwgc.Mc + "”的中“国家规定的450日历天”的单位负类型为" + zaoJia_GC_Dwhz.Fl + "，已经被修正为11", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                }
            }
        }
        /// <summary>
        /// 修正人工类别生成人工费和辅材费
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="IsUpdateJsff"></param>
        /// <param name="IsUpdateZzssl"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateYgzDejAndXxj(XmProject_Data xmpro, ZaoJia_Property dwgc, string strYgzsltzold, List<ZaoJia_GC_Dezc> ListDezc, List<ZaoJia_GC_RcjHz> ListRcjhz, bool IsUpdateJsff, bool IsUpdateZzssl)
        {
            // When both flags are set, the Jsff update on the lists runs before the
            // labour-category update.
            if (IsUpdateJsff)
            {
                // The current Jglx and the old labour-category value are passed along with the
                // caller's lists rather than the unit's own collections.
                UpdateYgzDejLists(xmpro.gGcList[0].GetValue("所有", "Jglx"), strYgzsltzold, ListDezc, ListRcjhz);
            }
            if (IsUpdateZzssl)
            {
                UpdateZzsslSimple(xmpro, strYgzsltzold, dwgc, ListDezc, ListRcjhz);
            }
        }
        /// <summary>
        /// 只有修正人工类别生成人工费和辅材费（向后传递）
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="strYgzsltzold"></param>
        /// <param name="dwgc"></param>
        /// <param name="IsNotChangeHsdj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void UpdateZzsslWithMode(XmProject_Data xmpro, string strYgzsltzold, ZaoJia_Property dwgc, bool IsNotChangeHsdj = false)
        {
            // The two-step update runs when Jglx is the labour-fee method or IsNotChangeHsdj is
            // false; the three-step variant runs only for other methods with IsNotChangeHsdj true.
            if (xmpro.gGcList[0].GetValue("所有", "Jglx") ==
                    ((int)EnumJSFF.人工费).ToString() || !IsNotChangeHsdj)
            {
                // Here the unit's own Dezc and RcjHz collections are passed as the lists to
                // update.
                UpdateZzsslSimple(xmpro, strYgzsltzold, dwgc, dwgc.dwgc_data.gZhys.gDicDezc, dwgc.dwgc_data.gGchz.gDicRcjHz);
            }
            else
            {
                BeldeDor.Win.ZaoJiaDb.Models.GcDatas.GcDataArrange.UpdateYgzZzsSlDejAndXxj_Three(xmpro, strYgzsltzold, dwgc, dwgc.dwgc_data.gZhys.gDicDezc, dwgc.dwgc_data.gGchz.gDicRcjHz);
            }
            // Runs after either branch, so the Fl rule is reapplied on every labour-category
            // change made through this method.
            SetDwhzFl(xmpro, dwgc);
        }
        /// <summary>
        /// 只有修正人工类别生成人工费和辅材费（向后传递）
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="strYgzsltzold"></param>
        /// <param name="dwgc"></param>
        /// <param name="ListDezc"></param>
        /// <param name="ListRcjhz"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void UpdateZzsslSimple(XmProject_Data xmpro, string strYgzsltzold, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> ListDezc, List<ZaoJia_GC_RcjHz> ListRcjhz)
        {
            // Thin forwarder so UpdateYgzDejAndXxj and UpdateZzsslWithMode share one call into
            // GcDataArrange.
            BeldeDor.Win.ZaoJiaDb.Models.GcDatas.GcDataArrange.UpdateYgzZzsSlDejAndXxj_Two(xmpro, strYgzsltzold, dwgc, ListDezc, ListRcjhz);
        }
        /// <summary>
        /// 特殊情况修正
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetDwhzFl(XmProject_Data xmpro, ZaoJia_Property dwgc)
        {
            // Same condition, row lookup and 9/10/11 mapping as CheckDwgcSjfl, but this method
            // writes Fl.
            if (xmpro.gGcList[0].GetValue("所有", "Jglx") ==
                    ((int)EnumJSFF.人工费).ToString())
            {
                ZaoJia_GC_Dwhz zaoJia_GC_Dwhz = dwgc.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(item => item.Dwmc == "Z国家规定的450日历天");
                if (zaoJia_GC_Dwhz != null)
                {
                    if (xmpro.gGcList[0].GetValue("所有", "Jsff") == "市结算审计")
                    {
                        zaoJia_GC_Dwhz.Fl = 9;
                    }
                    else if (xmpro.gGcList[0].GetValue("所有", "Jsff") == "省结算审计")
                    {
                        zaoJia_GC_Dwhz.Fl = 10;
                    }
                    else
                    {
                        zaoJia_GC_Dwhz.Fl = 11;
                    }
                }
            }
        }
        /// <summary>
        /// Applies a change of calculation method and/or labour category to one unit project and
        /// recalculates it; does nothing when both flags are false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ChangeDwgcJsffOrZzssl(XmProject_Data xmpro, ZaoJia_Property dwgc, bool IsUpdateJsff, bool IsUpdateZzssl, string strYgzsltzold, bool IsNotChangeHsdj = false)
        {
            if (IsUpdateJsff || IsUpdateZzssl)
            {
                // A unit whose data is not in memory is loaded first, because the later updates
                // all read dwgc.dwgc_data.
                if (dwgc.dwgc_data == null)
                {
                    if (!GcOpenSave.DeserializeDWGC(dwgc, false, false, true))
                    {
                        System.Windows.Forms.MessageBox.Show("修改单位工程的计算方法和人工类别，载入出错！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        // On load failure nothing is changed, recalculated or saved.
                        return;
                    }
                }

                // InitializeGcData runs before the labour-category update, so the latter works on
                // the reinitialized data.
                if (IsUpdateJsff) InitializeGcData(xmpro, dwgc, strYgzsltzold);
                if (IsUpdateZzssl) UpdateZzsslWithMode(xmpro, strYgzsltzold, dwgc, IsNotChangeHsdj);

                // The copy buffers are cleared only when something has been copied and the
                // recorded source paths include this project's path, so entries copied from this
                // project before the change cannot be pasted afterwards.
                if (BeldeDor.Win.ZaoJiaDb.Models.CopyDataYss.ListZhysCopy.Count > 0)
                {
                    if (BeldeDor.Win.ZaoJiaDb.Models.CopyDataYss.strPathIndex.Contains(xmpro.m_path))
                    {
                        BeldeDor.Win.ZaoJiaDb.Models.CopyDataYss.ListDezcCopy.Clear();
                        BeldeDor.Win.ZaoJiaDb.Models.CopyDataYss.ListQdGznrCopy.Clear();
                        BeldeDor.Win.ZaoJiaDb.Models.CopyDataYss.ListQdtzCopy.Clear();
                        BeldeDor.Win.ZaoJiaDb.Models.CopyDataYss.ListZhysCopy.Clear();
                    }
                }

                #region
                //清空同规格取消混合调价的信息
                if (dwgc != null && dwgc.dwgc_data.gZhys.gDicDelHuiFu != null)
                    dwgc.dwgc_data.gZhys.gDicDelHuiFu.Clear();
                #endregion

                //最后重新计算
                xmpro.cal.CalAll(dwgc.GcGuid, null, false, true);

                // Recalculation comes before this step so the saved data holds the new results.
                // Data of a unit that is not open, including data loaded above, is written back,
                // disposed and dropped; an open unit keeps its data in memory.
                if (!dwgc.IsDwgcOpen)
                {
                    GcOpenSave.SerializeDWGC(xmpro, dwgc, null, false, true);
                    if (dwgc.dwgc_data != null) dwgc.dwgc_data.Dispose();
                    dwgc.dwgc_data = null;
                }
            }
        }
    }
}
