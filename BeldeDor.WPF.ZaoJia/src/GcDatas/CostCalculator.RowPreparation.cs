/*
 * Prepares and checks the rows of one unit project's cost data before or around calculation.
 * ValidateGcData only shows information messages and changes nothing. RecalculateProperty switches
 * the project to the 清单计价法 pricing method, resets and normalises flags, quantities and labels
 * across the fbfx, zjcsxm and djcsxm row lists, runs CalculateQuantities, then removes dezc
 * entries. FixBlankCodeRows asks the user before giving rows with a blank code an Fbcch of 2 and
 * records the change for undo. The string-returning methods use an empty string for "carry on" and
 * any other text as a message that stops the caller's flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using System.Globalization;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    /// 计算造价工程数据
    /// </summary>
    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// Each check only shows an informational box and never blocks. The first two checks report
        /// just the first matching row, numbered from 1 by its index in gDicFbfx.
        /// </summary>
        private void ValidateGcData(ZaoJia_Property dwgc)
        {
            CostItem3 jylCheck = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(DelegateCache.Instance.ContainsDwFlag);

            if (jylCheck != null)
            {
                ExpMessageBox.Show(null, "第" + (dwgc.dwgc_data.gZhys.gDicFbfx.IndexOf(jylCheck) + 1) + "行清单建议汇总章节号不能为空。", "提示", MessageBoxButton.OK, MessageBoxImage.Information, true);
            }

            jylCheck = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(DelegateCache.Instance.HasRateDeviation);

            if (jylCheck != null)
            {
                ExpMessageBox.Show(null, "第" + (dwgc.dwgc_data.gZhys.gDicFbfx.IndexOf(jylCheck) + 1) + StringTable.StringLookup.GetString(168036) + jylCheck.Cysl + StringTable.StringLookup.GetString(168054) + jylCheck.Yssl + StringTable.StringLookup.GetString(168070), "提示", MessageBoxButton.OK, MessageBoxImage.Information, true);
            }

            bool needJc = true;

            // The quantity-expression check below runs only when the matching column setting
            // exists and is visible.
            ColSet cs = GlobalZaoJia.gSet.UserDef.QdxmColSet.FirstOrDefault(DelegateCache.Instance.IsColSetKeyMatch);
            if (cs == null || !cs.Visible)
            {
                needJc = false;
            }


            if (needJc)
            {
                // ToList takes a snapshot, so the expressions are evaluated once per row at this
                // point.
                foreach (CostItem3 clZhys in dwgc.dwgc_data.gZhys.gDicFbfx.Where(DelegateCache.Instance.HasValidGcljss).ToList())
                {
                    decimal jsValue = default(decimal);
                    // When the expression contains the looked-up token, that token is replaced
                    // before evaluation: with the parent's Cysl (invariant culture, so the decimal
                    // point stays a dot) for rows whose Fbcch is 0, and with another looked-up
                    // string otherwise.
                    if (clZhys.Gcljss.IndexOf(StringTable.StringLookup.GetString(15754), StringComparison.Ordinal) >= 0)
                    {
                        jsValue = g_CalEngine.Evaluate(g_CalEngine.ReplaceCalcString(clZhys.Gcljss, StringTable.StringLookup.GetString(15754), clZhys.Fbcch == 0 ? clZhys.Parent.Cysl.ToString(CultureInfo.InvariantCulture) : StringTable.StringLookup.GetString(15304)));
                    }
                    else
                    {
                        jsValue = g_CalEngine.Evaluate(clZhys.Gcljss);
                    }

                    // A row is reported only when both the raw result and the unit-formatted
                    // result differ from Cysl by more than 0.01. For example, a result of 10.005
                    // against Cysl 10.00 differs by 0.005 and passes. The return means only the
                    // first mismatching row is reported.
                    if (Math.Abs(jsValue - clZhys.Cysl) > 0.01m && Math.Abs(GcFuctionHelper.GetGCLFormat(jsValue, clZhys.Cgdw, false) - clZhys.Cysl) > 0.01m)
                    {
                        ExpMessageBox.Show(null, "第" + (dwgc.dwgc_data.gZhys.gDicFbfx.IndexOf(clZhys) + 1) + StringTable.StringLookup.GetString(168088), "提示", MessageBoxButton.OK, MessageBoxImage.Information, true);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns "" on success, the non-empty result of CalculateQuantities, or the message of
        /// any exception. Changes made before an exception are not rolled back.
        /// </summary>
        private string RecalculateProperty(ZaoJia_Property dwgc)
        {
            DezcRemover remover = new DezcRemover();
            remover.Property = dwgc;
            string retStr = string.Empty;

            try
            {
                ExcludedYsidFilter ysidFilter = new ExcludedYsidFilter();
                // For an enum, GetHashCode returns its underlying value, so the setting is stored
                // as that number in text form. FixBlankCodeRows compares against the same text.
                remover.Property.SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(63620), EnumJJFF.清单计价法.GetHashCode().ToString());
                List<CostItem3> bgZhys = remover.Property.dwgc_data.gZhys.gDicFbfx.Where(DelegateCache.Instance.HasQdlb).ToList();
                if (bgZhys.Any())
                {
                    foreach (CostItem3 qdZhys in bgZhys)
                    {
                        qdZhys.Qdlb = 0;
                    }
                }

                // Union removes duplicates and is evaluated lazily. Each later Where walks the
                // three lists again and sees the changes made by the earlier loops, so the order
                // of these steps matters.
                IEnumerable<CostItem3> zhys = remover.Property.dwgc_data.gZhys.gDicFbfx.Union(remover.Property.dwgc_data.gZhys.gDicZjCsxm).Union(remover.Property.dwgc_data.gZhys.gDicDjCsxm);
                List<CostItem3> ysList = remover.Property.dwgc_data.gZhys.gDicFbfx.Select(DelegateCache.Instance.Identity).ToList();
                if (ysList.Any())
                {
                    foreach (CostItem3 ysZhys in ysList)
                    {
                        ysZhys.IsBzj = false;
                    }
                }

                List<CostItem3> allFbfxZhys = zhys.Where(DelegateCache.Instance.IsRemoved).ToList();
                if (allFbfxZhys.Any())
                {
                    foreach (CostItem3 a3 in allFbfxZhys)
                    {
                        a3.Cysl = 0;
                        a3.Yssl = 0;
                    }
                }

                allFbfxZhys = zhys.Where(DelegateCache.Instance.IsCodeChanged).ToList();
                if (allFbfxZhys.Any())
                {
                    foreach (CostItem3 allFbfxZhy in allFbfxZhys)
                    {
                        allFbfxZhy.NewFbcch = allFbfxZhy.Fbcch;
                    }
                }

                // First throws if a matched row has no child passing IsZeroCodeRow, and the catch
                // below then turns that into the returned message.
                allFbfxZhys = zhys.Where(DelegateCache.Instance.HasUnassignedChildren).ToList();

                if (allFbfxZhys.Any())
                {
                    foreach (CostItem3 fbZhys in allFbfxZhys)
                    {
                        fbZhys.Qfid = fbZhys.Children.First(DelegateCache.Instance.IsZeroCodeRow).Qfid;
                    }
                }

                string zmlbStr = string.Empty;

                allFbfxZhys = zhys.Where(DelegateCache.Instance.IsPositiveCode).ToList();

                if (allFbfxZhys.Any())
                {
                    foreach (CostItem3 a8 in allFbfxZhys)
                    {
                        // The label depends on IsLittleQd with false for every row with a positive
                        // code. The loop that follows can overwrite it for rows that have Xmlb.
                        zmlbStr = GcDataInitial.IsLittleQd(a8, false) ? StringTable.StringLookup.GetString(168142) : StringTable.StringLookup.GetString(168136);
                        if (a8.Zmlb != zmlbStr)
                        {
                            a8.Zmlb = zmlbStr;
                            a8.Mc = a8.Mc;
                        }
                        a8.Zmlb = zmlbStr;
                    }

                    foreach (CostItem3 a9 in allFbfxZhys.Where(DelegateCache.Instance.HasXmlb))
                    {
                        // Rows whose Xmlb equals the looked-up value are relabelled alone with
                        // IsLittleQd(…, true). Other rows are relabelled together with their
                        // descendants.
                        if (a9.Xmlb == StringTable.StringLookup.GetString(21838))
                        {
                            a9.Zmlb = GcDataInitial.IsLittleQd(a9, true) ? StringTable.StringLookup.GetString(168142) : StringTable.StringLookup.GetString(168136);
                        }
                        else ApplyLittleQdRecursive(a9);
                    }
                }

                allFbfxZhys = zhys.Where(DelegateCache.Instance.IsZhmcEmpty).ToList();

                if (allFbfxZhys.Any())
                {
                    foreach (CostItem3 a8 in allFbfxZhys)
                    {
                        a8.Zhmc = a8.Mc;
                    }
                }

                string checkStr = string.Empty;
                // Quantities must be calculated before the per-parent ratios below, which read
                // Sjgcl.
                checkStr = CalculateQuantities(remover.Property);
                if (checkStr != "")
                {
                    return checkStr;
                }

                allFbfxZhys = zhys.Where(DelegateCache.Instance.HasZeroCodeChild).ToList();

                if (allFbfxZhys.Any())
                {
                    foreach (CostItem3 a2 in allFbfxZhys.Where(DelegateCache.Instance.IsNotBzj))
                    {
                        foreach (CostItem3 ti in a2.Children)
                        {
                            // This gives each child's quantity per unit of the parent, rounded to
                            // the configured quota precision. For example, a child Sjgcl of 6
                            // under a parent of 3 gives 2. A parent of 0 is treated as 1, so the
                            // ratio would be 6.
                            ti.sjgcl_Qd = (ti.Sjgcl / (a2.Sjgcl == decimal.Zero ? decimal.One : a2.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                        }
                    }
                }

                // Two passes: dezc rows with no owning quota are removed first, then rows not
                // excluded by the Ysid list taken from zero-code dezc rows are removed with
                // RemoveDezc2. Both lists are materialised before removal, so gDicDezc is not
                // changed while it is being enumerated.
                List<CostItem> setHhqList = remover.Property.dwgc_data.gZhys.gDicDezc.Where(DelegateCache.Instance.HasNoDeParent).ToList();
                setHhqList.ForEach(remover.RemoveDezc);

                ysidFilter.ListYsid = zhys.Where(DelegateCache.Instance.IsZeroCodeDezc).Select(DelegateCache.Instance.GetYsidOf).ToList();
                setHhqList = remover.Property.dwgc_data.gZhys.gDicDezc.Where(ysidFilter.IsNotExcluded).ToList();
                setHhqList.ForEach(remover.RemoveDezc2);
            }
            catch (Exception u9)
            {
                return u9.Message;
            }

            return "";
        }

        /// <summary>
        /// This stops at a row whose Fbcch is 0 and does not visit that row's children.
        /// </summary>
        private void ApplyLittleQdRecursive(CostItem3 zhys)
        {
            if (zhys.Fbcch == 0) return;
            zhys.Zmlb = GcDataInitial.IsLittleQd(zhys, true) ? StringTable.StringLookup.GetString(168142) : StringTable.StringLookup.GetString(168136);
            foreach (CostItem3 child in zhys.Children)
            {
                ApplyLittleQdRecursive(child);
            }
        }

        /// <summary>
        /// Runs only under the 清单计价法 setting. It returns "" when nothing changed or the user
        /// declines, and a looked-up message after rows are fixed.
        /// </summary>
        private string FixBlankCodeRows(ZaoJia_Property dwgc)
        {
            if (dwgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(63620)) == EnumJJFF.清单计价法.GetHashCode().ToString())
            {
                IEnumerable<CostItem3> all = dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicZjCsxm).Union(dwgc.dwgc_data.gZhys.gDicDjCsxm);
                List<CostItem3> blankZhys = all.Where(DelegateCache.Instance.IsBlankBh).ToList();
                if (blankZhys.Any())
                {
                    // The prompt names only the first blank row, but a Yes applies to all of them.
                    if (ExpMessageBox.Show(null, StringTable.StringLookup.GetString(168148) + blankZhys[0].Zhmc + StringTable.StringLookup.GetString(168210), "提示", MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
                    {
                        UndoRedoData undoRedo = CreateUndoRedoData();
                        foreach (CostItem3 xZhys in blankZhys)
                        {
                            // The row is added to the undo data before Fbcch changes, so the state
                            // before the edit is what gets kept.
                            if (undoRedo != null) undoRedo.AddData(xZhys, Operate.ModifyCell, false, NeedCal.No);
                            xZhys.Fbcch = 2;
                        }
                        // After the levels change, the parent and child links are rebuilt, and
                        // only then is the new state saved, so a redo restores the rebuilt tree.
                        GcDataArrange.ChuliParentAndChildrenZhys(dwgc);
                        if (undoRedo != null)
                        {
                            undoRedo.SaveNewState();
                            dwgc.ur.InsertInUnDoRedo(undoRedo, StringTable.StringLookup.GetString(168246), "", HuanSuan.ExeEvent);
                        }
                        return StringTable.StringLookup.GetString(167586);
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Returns null when there is no active project or active unit project. Callers then skip
        /// undo recording but still make the edit.
        /// </summary>
        private UndoRedoData CreateUndoRedoData()
        {
            UndoRedoData undoRedo = null;
            if (GlobalZaoJia.gActiveXm != null && GlobalZaoJia.gActiveXm.gActiveDwgc != null)
            {
                undoRedo = new UndoRedoData();
            }
            return undoRedo;
        }
    }
}
