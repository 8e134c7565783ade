/*
 * Rebuilds and replaces the labour, material and machine entries of the selected quota item and
 * reapplies its remarks. UndoRemarks parses the remark list held in SelectedItem.Bh and strips the
 * remark marks from the code and name. It then reapplies, through ApplyRemark, every listed remark
 * except the one being cleared. GetSubItemCoefficient reads the factor attached to one sub-code
 * inside a compound code. DblClickPB and the ShuaXin methods find the quota library through
 * GetDekID or FindDekIdByName, record the CostItem in cmd so the edit can be undone, and overwrite
 * its code, name, unit and prices. They then rebuild its linked child rows and reload material
 * names. All of this works on SelectedItem and on the auxiliary grids reached through
 * gongChengViewModel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Resources;
using Beldedor.CLPrice.Model;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Input.Commands;

using C1.WPF.FlexGrid.Editor;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using Action = System.Action;
using Caliburn.Micro;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        #region 属性
        /// <summary>
        /// 清空备注后备注序号重置。
        /// </summary>
        /// <param name="IntBZXH_QX">从什么开始清空。</param>

        [Obfuscation(Feature = "rename", Exclude = false, ApplyToMembers = true, StripAfterObfuscation = true)]
        public void UndoRemarks(int IntBZXH_QX)
        {
            try
            {
                // Items flagged IsShaJiang or IsSpt are refused with a message and left unchanged.
                if (SelectedItem.IsShaJiang || SelectedItem.IsSpt)
                {
                    MessageBox.Show("不允许修改平面暗敷管的备注与名称！", "提示", MessageBoxButton.OK);
                    return;
                }
                var b = 0;
                var strBianZhu = SelectedItem.Bh; //备注
                // The "<<$$>>" marks are dropped and "<>" becomes ">>>>" before splitting on '@'.
                // Element 0 is the text before the first '@', and both loops below skip it by
                // starting at 1.
                strBianZhu = strBianZhu.Replace("<<$$>>", ""); 
                string[] strTemp;
                strTemp = strBianZhu.Replace("<>", ">>>>").Split('@');
                string[,] strBz = null;
                // Row 0 holds each remark's 1-based index and row 1 its factor, so column 0 stays
                // empty. Example: "A@3#1.5@4" gives column 1 = ("3","1.5") and column 2 =
                // ("4","1").
                strBz = new string[2, strTemp.Length];
                for (int i = 1; i < strTemp.Length; i++)
                {
                    // '#' separates the remark index from its factor. A part with no '#' gets the
                    // factor "1".
                    b = strTemp[i].IndexOf("#", StringComparison.Ordinal);
                    if (b >= 0)
                    {
                        strBz[0, i] = strTemp[i].Substring(0, b).StringToDecimal().ToString(CultureInfo.InvariantCulture);
                        strBz[1, i] =
                            strTemp[i].Right(strTemp[i].Length - b - 1).StringToDecimal().ToString(
                                CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        strBz[0, i] = strTemp[i].StringToDecimal().ToString(CultureInfo.InvariantCulture);
                        strBz[1, i] = "1";
                    }
                }
                // The code is passed through MingChengChuLiBz, and the regex removes every
                // "<<$...$>>" segment from the combined name. Mc is kept equal to Zhmc, so the
                // remarks can be applied again to a stripped name.
                SelectedItem.Bh =HardwareInfo.MingChengChuLiBz(SelectedItem.Bh); 
                var reg = new Regex(@"<<\$[^\$]*\$>>");
                SelectedItem.Zhmc = reg.Replace(SelectedItem.Zhmc, "");
                SelectedItem.Mc = SelectedItem.Zhmc;
                var tempSelect = 0; //选择的
                var isFlag = false;  //是否已添加过字符。
                // isFlag tells ApplyRemark whether a remark has already been added in this pass.
                // The first real remark gets false and each later one gets true.
                for (int i = 1; i < strTemp.Length; i++)
                {
                    tempSelect = strBz[0, i].StringToInt(); //选择的
                    // An entry is reapplied only if its index lies within the rows of dg_Bzxz and
                    // is not the one being cleared. Until some remark has been applied, each
                    // skipped entry instead calls ApplyRemark with an empty code and index 0.
                    // Example: clearing 3 from "A@3#1.5@4" calls ApplyRemark("",1.5,false,0)
                    // first. It then calls ApplyRemark with row 4's code, factor 1 and false,
                    // provided the grid has at least 4 rows.
                    if (tempSelect > 0 && tempSelect <= gongChengViewModel.DivisionAuxView.BeizhuView.dg_Bzxz.Rows.Count &&
                        tempSelect != IntBZXH_QX)
                    {
                        // Grid rows are 0-based, so remark index n reads row n-1.
                        var dt =
                            gongChengViewModel.DivisionAuxView.BeizhuView.dg_Bzxz.Rows[tempSelect - 1].DataItem as
                                DeBzItem;
                        ApplyRemark(dt.DeBz.BzBh, strBz[1, i].StringToDecimal(), isFlag, tempSelect);
                        isFlag = true;
                    }
                    if (!isFlag)
                    {
                        ApplyRemark("", strBz[1, i].StringToDecimal(), false, 0);
                    }
                }
             }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 求比如:2,2.5这样的主材份额倍数.
        /// </summary>
        /// <param name="StrFHZMBH"></param>
        /// <param name="StrDJZMBH"></param>
        /// <returns></returns>
        [Obfuscation(Feature = "rename", Exclude = false, ApplyToMembers = true, StripAfterObfuscation = true)]
        public decimal GetSubItemCoefficient(string StrFHZMBH, string StrDJZMBH)
        {
            string[] StrArray;
            var strBZ = new List<string>();
            var strOperate = new List<string>();


            int pos = 0;
            decimal decXS = 0;
            //是否有<>，有的话只取其前面的部分。
            pos = StrFHZMBH.IndexOf("<>", StringComparison.Ordinal) == -1 ? -1 : StrFHZMBH.IndexOf("<>", StringComparison.Ordinal);
            if (pos >= 0)
                StrFHZMBH = StrFHZMBH.Left(pos);
            // Parts are separated by '['. Every part except the last ends with a one-character
            // operator, which is cut off into strOperate.
            StrArray = StrFHZMBH.Split('[');

            strBZ = new string[StrArray.Length].ToList();
            strOperate = new string[StrArray.Length].ToList();
            for (int i = 0; i <= StrArray.Length - 1; i++)
            {
                // A blank part, such as the one between "[[", makes the whole result 0 at once.
                if (string.IsNullOrEmpty(StrArray[i].Trim()))
                {
                    return 0;
                }

                if (i < (StrArray.Length - 1))
                {
                    strOperate[i] = StrArray[i].Right(1);
                    StrArray[i] = StrArray[i].Left(StrArray[i].Length - 1);
                }

                // The remark marks are removed before searching for '#', so they cannot end up
                // inside the code or the factor.
                StrArray[i] = StrArray[i].Replace("<<$$>>", "");
                pos = StrArray[i].IndexOf("#", StringComparison.Ordinal);
                // After '#' comes the part's factor, and before it the sub-code. A part with no
                // '#' gets the factor "1".
                if (pos >= 0 & pos < StrArray[i].Length)
                {
                    strBZ[i] = StrArray[i].Right(StrArray[i].Length - pos - 1);
                    StrArray[i] = StrArray[i].Left(pos);
                }
                else
                {
                    strBZ[i] = "1";
                }

                if (i > 0)
                {
                    // A part that follows a '/' operator gets its factor prefixed with "/".
                    // StringToDecimal receives that text as it stands.
                    if (strOperate[i - 1] == "/")
                    {
                        strBZ[i] = "/" + strBZ[i];
                    }
                }

                // The factor of the first part whose code equals StrDJZMBH is returned, and 0 if
                // none matches. Example: "A1*[B2#2.5" with StrDJZMBH "B2" splits into "A1" (factor
                // 1, operator '*') and "B2" (factor 2.5), and returns 2.5.
                if (StrArray[i] == StrDJZMBH)
                {
                    strBZ[i] = strBZ[i].Replace("<<$$>>", "");
                    decXS = strBZ[i].StringToDecimal();
                    break;
                }
            }
            return decXS;
        }

        /// <summary>
        /// 对定额进行人材机拆分换皮
        /// </summary>
        /// <param name="bzf"></param>
        /// <returns> 1表示后面定额为碰撞出来的定额.2表示有监测没有更换.3标识有监测并且更换了定额.0表示监测不成功.-1表示要进行删除定额操作</returns>
        [Obfuscation(Feature = "rename", Exclude = false, ApplyToMembers = true, StripAfterObfuscation = true)]
        public int RenCaiJiPuanDuan(ZaoJia_De_Bzf bzf)
        {
            // The helper's verdict on bzf.Bh is used, except that a result of 2 is replaced by
            // bzf.Flag whenever that flag is non-zero.
            var isFlag = GcFuctionHelper.RenCaiJiPuanDuan(bzf.Bh);
            if (isFlag == 2 && bzf.Flag != 0)
            {
                isFlag = bzf.Flag;
            }
            return isFlag;
        }

        /// <summary>
        /// 由套用配合比触发的操作。将配合比中的配比全部套到定额子框中。
        /// </summary>
        [Obfuscation(Feature = "rename", Exclude = false, ApplyToMembers = true, StripAfterObfuscation = true)]
        public void DblClickPB()
        {
            // Without a material selected in the auxiliary view, nothing happens and the tab is
            // not switched.
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc == null) return;
            // Items whose Zmlb equals this literal skip the mix update and recalculation, and only
            // switch the tab.
            if (SelectedItem.Zmlb != "氱鲊嶳芫褣悄瑹悙ljE")
            {
                var strBh = gongChengViewModel.DivisionAuxView.vm.SelDjzc.Bh;
                var strMc = gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc;
                var strDw = gongChengViewModel.DivisionAuxView.vm.SelDjzc.Dw;
                var dejTmp = gongChengViewModel.DivisionAuxView.vm.SelDjzc.Dej;
                // This loop scans upward from the selected grid row and the next loop scans
                // downward. Each stops at the first row that is not RcjLb 2 or has RcjID -10, so
                // only the contiguous block of such rows around the selection is touched.
                for (int i = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Row; i >= 0; i--)
                {
                    var dez = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;

                    if (dez.RcjLb != 2 || dez.RcjID == -10)
                    {
                        break;
                    }

                    // Only rows matching the selected material's code, name, unit and price, and
                    // not already under a mix (PbParent null), receive the mix.
                    if (dez.Bh == strBh && dez.Mc == strMc && dez.Dw == strDw && dez.Dej == dejTmp &&
                        dez.PbParent == null)
                    {
                        if (cmd != null)
                        {
                            cmd.AddData(dez, Operate.Modify);
                        }
                        // The "1>" prefix marks the code taken from the selected dg_PB row.
                        // ShuaXinCL removes that prefix before its library lookup.
                        ShuaXinCL(dez,
                                  "1>" +
                                  gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.Rows[
                                      gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.Selection.Row]["gd_pbdjh"].ToString());
                    }
                }

                for (int i = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Row;
                     i < gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows.Count;
                     i++)
                {
                    var dez = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;

                    if (dez.RcjLb != 2 || dez.RcjID == -10)
                    {
                        break;
                    }

                    if (dez.Bh == strBh && dez.Mc == strMc && dez.Dw == strDw && dez.Dej == dejTmp &&
                        dez.PbParent == null)
                    {
                        if (cmd != null)
                        {
                            cmd.AddData(dez, Operate.Modify);
                        }
                        ShuaXinCL(dez,
                                  "1>" +
                                  gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.Rows[
                                      gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.Selection.Row]["gd_pbdjh"].ToString());
                    }
                }
                // gDicIsCal is set before CalDingEValue recomputes SelectedItem. Clearing
                // StrHasShow lets XianShiGJCL redraw the sub-rows.
                gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
                StrHasShow = "";
                XianShiGJCL();
            }
            gongChengViewModel.DivisionAuxView.tabFZ.SelectedIndex = 2;
        }


        /// <summary>
        /// 刷新人材的后的各种数据的变化操作。
        /// </summary>
        /// <param name="dezc"></param>
        /// <param name="StrBianHao"></param>
        /// <returns></returns>
        [Obfuscation(Feature = "rename", Exclude = false, ApplyToMembers = true, StripAfterObfuscation = true)]
        public bool ShuaXinRG(CostItem dezc, string StrBianHao)
        {
            // The library ID comes from the item's Zybj, falling back to the project's
            // gc_GujiaBGLX property. With no ID or no library file the method returns true without
            // changing anything.
            var strDekID = GetDekID(SelectedItem.Zybj);
            if (strDekID == "") strDekID = FindDekIdByName(gongChengViewModel.Dwgc_property.GetValue("gc_xmguid", "gc_GujiaBGLX"));
            if (strDekID == "")
            {
                return true;
            }
            if (GcDataArrange.IsDeFileExist(strDekID) == false) return true;
            if (cmd != null)
            {
                // The item is recorded for undo before any field changes, with NeedCal.不重算 as the
                // recalculation mode.
                cmd.AddData(dezc, Operate.Modify, false, NeedCal.不重算);
            }

            var temprcjmx = Models.DbDatas.DbEntrance.getInstance().GetRcjZm(strDekID, StrBianHao).FirstOrDefault();
            // Only an entry of RcjLb 1 is accepted; any other result, or none, returns false with
            // the item unchanged.
            if (temprcjmx != null && temprcjmx.RcjLb == 1)
            {
                GcDataArrange.SetYgzDej(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, temprcjmx);
                dezc.Bh = temprcjmx.Bm;
                dezc.Mc = temprcjmx.Mc;
                dezc.Dw = temprcjmx.Dw;
                dezc.Dej = temprcjmx.Dj;
                dezc.Xxj = temprcjmx.Dj;
                dezc.Hsdj = temprcjmx.Hsdj;
                dezc.Csdj = temprcjmx.Csdj;
                dezc.Sjfl = temprcjmx.Sjfl;
                dezc.Cbffl = temprcjmx.Cbffl;
                // Desl is zeroed and Bzqsl takes the current Sl, so the new entry keeps the
                // quantity the old one had.
                dezc.Desl = 0;
                dezc.Bzqsl = dezc.Sl;
                // The project-level summary is updated from the changed item after its fields are
                // set.
                GcDataArrange.TZRcjHzFromDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dezc);
            }
            else
            {
                return false;
            }
            LoadMaterialNames(dezc);

            return true;
        }

        /// <summary>
        /// 刷新材料
        /// </summary>
        /// <param name="dezc"></param>
        /// <param name="StrBianHao"></param>
        /// <returns></returns>
        [Obfuscation(Feature = "rename", Exclude = false, ApplyToMembers = true, StripAfterObfuscation = true)]
        public bool ShuaXinCL(CostItem dezc, string StrBianHao, DeRcjDetail dercjmx = null)
        {
            var strDekID = GetDekID(SelectedItem.Zybj);
            if (strDekID == "") strDekID = FindDekIdByName(gongChengViewModel.Dwgc_property.GetValue("gc_xmguid", "gc_GujiaBGLX")); 
            if (strDekID == "")
            {
                return true;
            }
            if (GcDataArrange.IsDeFileExist(strDekID) == false) return true;
            // A code containing '/' is handled as a split item. If the library has it, the old
            // linked rows are removed before the item is overwritten, marked IsChaiFen with PbLb
            // 3, and given fresh split rows. True is returned whether or not a match was found.
            if (StrBianHao.IndexOf("/", StringComparison.Ordinal) >= 0)
            {
                var temppbmx = Models.DbDatas.DbEntrance.getInstance().DwgjFromDebh(strDekID, StrBianHao, false).FirstOrDefault();
                if (temppbmx != null)
                {
                    gongChengViewModel.gcdataoperrate.ShanChuDYJL_GJCL(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem, dezc, cmd);
                    dezc.Bh = temppbmx.Debh;
                    dezc.Mc = temppbmx.Demc;
                    dezc.Dw = temppbmx.Dw;
                    dezc.Dej = temppbmx.DeDj;
                    dezc.Xxj = temppbmx.DeDj;
                    dezc.Desl = 0;
                    dezc.Bzqsl = dezc.Sl;
                    dezc.RcjLbMx = 0;
                    dezc.IsChaiFen = true;
                    dezc.PbLb = 3;
                    gongChengViewModel.gcdataoperrate.AddSplitGjItems(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, strDekID, StrBianHao, SelectedItem, dezc, cmd);
                }
                return true;
            }

            // A detail passed in as dercjmx is used directly and skips the library lookup.
            var tmpRcjmx = dercjmx;
            if (tmpRcjmx == null)
            {
                // The only change this block can make is removing a leading "1>". The length test
                // leads to no action of its own.
                if (StrBianHao.ToUpper().Replace("[", "").Length <= 5 ||
                    StrBianHao.Trim().Left(2) == "1>")
                {
                    if (StrBianHao.Trim().Left(2) == "1>")
                    {
                        StrBianHao = StrBianHao.Substring(2, StrBianHao.Length - 2);
                    }
                }
                var temprcjmxs = Models.DbDatas.DbEntrance.getInstance().GetRcjZm(strDekID, StrBianHao);
                // An entry whose PbLb is not 2, or whose CaiLiaoDec is null, is preferred,
                // otherwise the first entry. An empty result leads to returning false.
                tmpRcjmx = temprcjmxs.FirstOrDefault(p => p.PbLb != 2 || p.CaiLiaoDec == null) ?? temprcjmxs.FirstOrDefault();
            }
            if (tmpRcjmx != null)
            {
                GcDataArrange.SetYgzDej(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, tmpRcjmx);
                // For PbLb 1 the combined name is renamed first and the same-level mix rows and
                // linked rows are deleted. The fields are then overwritten and the mix rows are
                // added again from the library under the new code.
                if (tmpRcjmx.PbLb == 1)
                {
                    SelectedItem.Zhmc= GcFuctionHelper.HuanMingCheng(SelectedItem.Zhmc, tmpRcjmx.Bm, tmpRcjmx);
                    SelectedItem.Mc = SelectedItem.Zhmc;
                gongChengViewModel.gcdataoperrate.ShanChuDYJL_Pbf_SameLevel(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, strDekID, SelectedItem, dezc, cmd);
                    dezc.Bh = tmpRcjmx.Bm;
                    dezc.Mc = tmpRcjmx.Mc;
                    dezc.Dw = tmpRcjmx.Dw;
                    dezc.Dej = tmpRcjmx.Dj;
                    dezc.Xxj = tmpRcjmx.Dj;
                    dezc.Hsdj = tmpRcjmx.Hsdj;
                    dezc.Csdj = tmpRcjmx.Csdj;
                    dezc.Sjfl = tmpRcjmx.Sjfl;
                    dezc.Cbffl = tmpRcjmx.Cbffl;
                    dezc.Desl = 0;
                    dezc.Bzqsl = dezc.Sl;
                    gongChengViewModel.gcdataoperrate.ShanChuDYJL_GJCL(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem, dezc, cmd);
                    gongChengViewModel.gcdataoperrate.AddGjPbItems(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, strDekID, StrBianHao, SelectedItem, dezc, cmd);
                }
                else
                {
                    // For other kinds, the mix record from the mix library is used only to rename
                    // the combined name. Both kinds of linked rows are deleted and the item is
                    // overwritten and reinitialised without adding children.
                    var temprcjmx = Models.DbDatas.DbEntrance.getInstance().GetPbFromPbk(strDekID, tmpRcjmx.Bm).FirstOrDefault();
                    if (temprcjmx != null)
                    {
                        SelectedItem.Zhmc = GcFuctionHelper.HuanMingCheng(SelectedItem.Zhmc, tmpRcjmx.Bm, temprcjmx);
                        SelectedItem.Mc = SelectedItem.Zhmc;
                    }
                    gongChengViewModel.gcdataoperrate.ShanChuDYJL_Pbf_SameLevel(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, strDekID, SelectedItem, dezc, cmd);
                    gongChengViewModel.gcdataoperrate.ShanChuDYJL_GJCL(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem, dezc, cmd);
                    dezc.Bh = tmpRcjmx.Bm;
                    dezc.Mc = tmpRcjmx.Mc;
                    dezc.Dw = tmpRcjmx.Dw;
                    dezc.Dej = tmpRcjmx.Dj;
                    dezc.Xxj = tmpRcjmx.Dj;
                    dezc.Hsdj = tmpRcjmx.Hsdj;
                    dezc.Csdj = tmpRcjmx.Csdj;
                    dezc.Sjfl = tmpRcjmx.Sjfl;
                    dezc.Cbffl = tmpRcjmx.Cbffl;
                    dezc.Desl = 0;
                    dezc.Bzqsl = dezc.Sl;
                    GcDataInitial.InitialSpecLbCl((dezc));
                    GcDataArrange.TZRcjHzFromDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dezc);
                }
            }
            else
            {
                // Nothing usable was found for the code, so the item is left unchanged and false
                // is returned.
                return false;
            }
            LoadMaterialNames(dezc);
            return true;

        }

        /// <summary>
        /// 更换机械。把原有的机械放到节点上去
        /// </summary>
        /// <param name="dezc"></param>
        /// <param name="StrBianHao"></param>
        /// <returns></returns>
        [Obfuscation(Feature = "rename", Exclude = false, ApplyToMembers = true, StripAfterObfuscation = true)]
        public bool ShuaXinJX(CostItem dezc, string StrBianHao)
        {
            var strDekID = GetDekID(SelectedItem.Zybj);
            if (strDekID == "") strDekID = FindDekIdByName(gongChengViewModel.Dwgc_property.GetValue("gc_xmguid", "gc_GujiaBGLX"));
            if (strDekID == "")
            {
                return true;
            }
            if (GcDataArrange.IsDeFileExist(strDekID) == false) return true;
            // Any kind of entry is accepted here, unlike ShuaXinRG, which requires RcjLb 1. A
            // missing entry returns false before anything is changed.
            var temprcjmx = Models.DbDatas.DbEntrance.getInstance().GetRcjZm(strDekID, StrBianHao).FirstOrDefault();
            if (temprcjmx == null) return false;
            GcDataArrange.SetYgzDej(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, temprcjmx);
            dezc.Bh = temprcjmx.Bm;
            dezc.Mc = temprcjmx.Mc;
            dezc.Dw = temprcjmx.Dw;
            dezc.Dej = temprcjmx.Dj;
            dezc.Xxj = temprcjmx.Dj;
            dezc.Hsdj = temprcjmx.Hsdj;
            dezc.Csdj = temprcjmx.Csdj;
            dezc.Sjfl = temprcjmx.Sjfl;
            dezc.Cbffl = temprcjmx.Cbffl;
            dezc.Desl = 0;
            dezc.Bzqsl = dezc.Sl;
            // The item is marked IsChaiFen and reinitialised. Its old machine rows are deleted
            // before AddGjLinkedItems attaches the rows linked to the new code.
            dezc.IsChaiFen = true;
            GcDataInitial.InitialSpecLbCl(dezc);
            gongChengViewModel.gcdataoperrate.ShanChuDYJL_GJJX(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem, dezc, cmd);
            gongChengViewModel.gcdataoperrate.AddGjLinkedItems(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, strDekID, StrBianHao, SelectedItem, dezc, cmd);
            LoadMaterialNames(dezc);
            return true;
        }
        #endregion
    }


}
