/*
 * Scales the unit prices of selected labour, material or machinery summary rows by a user-entered
 * factor, and builds per-unit-project lists of resource usage. ModifyPriceClick reads a formula or
 * percentage, multiplies the Xxj of each unlocked selected row by it and rounds the result. It
 * then pushes each change through GcDataArrange.UpdateRcjXxj and enables Apply. The DePartBySelXm
 * overloads walk tree nodes down to the Item_dwgc level. ReDataByOneDWGC loads a unit's data if
 * needed, sums quantities per resource into ListXmDeRcj, and disposes the data when the unit is
 * not marked open.
 */
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using System;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using C1.WPF;
using C1.WPF.FlexGrid;
using Stimulsoft.Base.Drawing;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucXMGLViewModel : ModelBase, IDisposable
    {
        public void ModifyPriceClick(object obj)
        {
            // Equipment is refused here; the other categories go on to the prompt.
            switch (RcjTreeSel.RcjLb)
            {
                case RcjLeibie.RCJ_RG:
                    break;
                case RcjLeibie.RCJ_CL:
                    break;
                case RcjLeibie.RCJ_SB:
                    MessageBox.Show("暂不支持设备的下浮价格调整,如需调整请修改清单中的单价！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                case RcjLeibie.RCJ_JX:
                    break;
            }

            // The default "1" means accepting the box unchanged leaves prices as they are.
            string gzStr = InputBox.ShowInputBox("请输入下浮公式,如5*0.8 或者 50%", "下浮公式", "1");
            if (gzStr.Length == 0)
                return;

            decimal dValue = new decimal(0);
            // Text such as "50%" goes to StringToDecimal; anything else, such as "5*0.8", is
            // evaluated by Calcengine, giving 4.
            Regex reg = new Regex(@"^\d+\.?\d*%$");
            if (reg.IsMatch(gzStr))
            {
                dValue = gzStr.StringToDecimal();
            }
            else
            {
                Calcengine cal = new Calcengine();
                dValue = cal.Evaluate(gzStr);
            }

            // A zero factor ends the command here, so prices are never multiplied down to zero.
            if (dValue == 0)
                return;

            switch (RcjTreeSel.RcjLb)
            {
                case RcjLeibie.RCJ_RG:
                    {
                        // A negative selection row means nothing is selected, and Apply stays
                        // disabled.
                        if (projectView.dg_rg.Selection.Row < 0) return;
                        foreach (StrcutRcjHz rcjHz in projectView.dg_rg.SelectedItems)
                        {
                            // Locked rows keep their price.
                            if (rcjHz.RcjHz.IsLock) continue;
                            // For example, Xxj 100 with factor 0.8 gives 80, rounded to the
                            // configured PreGLJXxj precision.
                            rcjHz.RcjHz.Xxj = (rcjHz.RcjHz.Xxj * dValue).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
                            GcDataArrange.UpdateRcjXxj(this.projectView.Xmpage.xmProject_Data, null, rcjHz.RcjHz, 0);
                        }
                        break;
                    }
                case RcjLeibie.RCJ_CL:
                    {
                        if (projectView.dg_cl.Selection.Row < 0) return;
                        foreach (StrcutRcjHz rcjHz in projectView.dg_cl.SelectedItems)
                        {
                            if (rcjHz.RcjHz.IsLock) continue;
                            rcjHz.RcjHz.Xxj = (rcjHz.RcjHz.Xxj * dValue).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
                            GcDataArrange.UpdateRcjXxj(this.projectView.Xmpage.xmProject_Data, null, rcjHz.RcjHz, 0);
                        }
                        break;
                    }
                case RcjLeibie.RCJ_JX:
                    {
                        if (projectView.dg_jx.Selection.Row < 0) return;
                        foreach (StrcutRcjHz rcjHz in projectView.dg_jx.SelectedItems)
                        {
                            if (rcjHz.RcjHz.IsLock) continue;
                            rcjHz.RcjHz.Xxj = (rcjHz.RcjHz.Xxj * dValue).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
                            GcDataArrange.UpdateRcjXxj(this.projectView.Xmpage.xmProject_Data, null, rcjHz.RcjHz, 0);
                        }
                        break;
                    }
            }

            // Apply is enabled even when every selected row was locked.
            this.SetApplyEnabled(true);
        }

        #region 取定单价
        public void QuRgzdjClick(object obj)
        {
        }
        #endregion

        /// <summary>
        /// Recurses through child nodes until it reaches unit-project nodes, passing the same
        /// resource list to each.
        /// </summary>
        public void DePartBySelXm(ZaoJia_Property _selXm, IEnumerable<StrcutRcjHz> allrcj)
        {
            if (_selXm.Lb == PropertyLbs.Item_dwgc)
            {
                SetPriceValueBySelXm(_selXm, allrcj);
            }
            else
            {
                for (int jj = 0; jj < _selXm.Items.Count; jj++)
                {
                    DePartBySelXm(_selXm.Items[jj], allrcj);
                }
            }
        }


        /// <summary>
        /// A unit-project node is rebuilt directly; for other nodes, each child is handed to
        /// SelectTreeItem instead of recursing here.
        /// </summary>
        public void DePartBySelXm(ZaoJia_Property _selXm)
        {
            if (_selXm.Lb == PropertyLbs.Item_dwgc)
            {
                ReDataByOneDWGC(_selXm);
            }
            else
                _selXm.Items.ForEach(SelectTreeItem);
        }

        public void ReDataByOneDWGC(ZaoJia_Property dwgc)
        {

            // Unloaded data is deserialized first; if that fails, nothing is added to ListXmDeRcj.
            if (dwgc.dwgc_data == null)
            {
                if (!GcOpenSave.DeserializeDWGC(dwgc, false, false, true))
                {
                    return;
                }
            }

            // Union merges the three item collections into one list, dropping duplicate entries.
            var query = dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicDjCsxm).
                Union(dwgc.dwgc_data.gZhys.gDicZjCsxm).ToList();

            // Each gDicDezc entry is paired with every item sharing its DxId, picking up that
            // item's Ysid and Sl.
            var queryRcj = dwgc.dwgc_data.gZhys.gDicDezc.Join(query, d => d.DxId, g => g.DxId,
                   (d, g) => new { c = d, d.Zhmc, d.Bh, g.Ysid, d.Zybj, g.Sl }).ToList();

            // Rows with the same entry, name, code, Ysid and Zybj are merged with their Sl summed;
            // Sl 2 and 3 give sl 5.
            var query2 = queryRcj.GroupBy(x => new { x.c, x.Zhmc, x.Bh, x.Ysid, x.Zybj }).
                Select(x => new { x.Key, sl = x.Sum(y => y.Sl) }).ToList();

            foreach (var zy in query2)
            {
                Views.ProjectViews.GcItem xmRcj = new Views.ProjectViews.GcItem();
                xmRcj.DetailInfo = zy.Key.c;
                // Finds the matching summary row from the four lists by code, name and unit; it
                // stays null when none matches.
                xmRcj.rcjhz = ListRg.Union(ListCl).Union(ListJx).Union(ListJxCl).FirstOrDefault(r => r.RcjHz != null
                    && r.RcjHz.Bh == zy.Key.c.Bh && r.RcjHz.Mc == zy.Key.c.Mc && r.RcjHz.Dw == zy.Key.c.Dw);
                xmRcj.Ysid = zy.Key.Ysid;
                xmRcj.ProfessionGroup = zy.Key.Zybj;
                xmRcj.Code = zy.Key.Bh;
                xmRcj.ItemName = dwgc.Mc;
                xmRcj.GcGuid = dwgc.GcGuid;

                xmRcj.Demc = zy.Key.Zhmc;
                xmRcj.Quantity = zy.sl;
                // Zero-quantity entries are dropped unless IsNeedSum says they must be kept.
                if (xmRcj.Quantity == 0 && !GcFuctionHelper.IsNeedSum(xmRcj.DetailInfo)) continue;
                // The first item with the same Ysid supplies its parent's details, but only when
                // IsLittleQd accepts that parent.
                var zy1 = query.FirstOrDefault(jjj => jjj.Ysid == zy.Key.Ysid);
                if (zy1 != null)
                {
                    if (GcDataInitial.IsLittleQd(zy1.Parent, false))
                    {
                        xmRcj.MainInfo.Bh = zy1.Parent.Bh;
                        xmRcj.MainInfo.Zhmc = zy1.Parent.Zhmc;
                        xmRcj.MainInfo.Xh = zy1.Parent.Xh;
                        xmRcj.MainInfo.Dw = zy1.Parent.Dw;
                        xmRcj.MainInfo.Yssl = zy1.Parent.Yssl;
                    }
                }

                ListXmDeRcj.Add(xmRcj);
            }

            // Data for a unit that is not open is disposed and cleared after use, so it is loaded
            // again on the next call.
            if (dwgc.IsDwgcOpen == false)
            {
                if (dwgc.dwgc_data != null) dwgc.dwgc_data.Dispose();
                dwgc.dwgc_data = null;
            }
        }
    }
}
