/*
 * Static routines that prepare the cost data held in ZaoJia_Property objects and in
 * GlobalZaoJia.gSet.DeData. GcDtInitial handles a unit project whose Lb is 3 when it is opened. It
 * gives every row a key from the shared static Dwgc_Data.iKey counter, rebuilds parent and child
 * links, and only then attaches an UndoRedo. NewGcInitial copies the values of a new-project
 * dictionary into the entries with Lb 1, 2 and 3. SetAllFl then rebuilds fee programs, cost items
 * and the rate option list, reading back the F_jjfffl value that was stored just before it. The
 * other helpers renumber tree rows, sort material summaries, choose a Qfid for a row, and use
 * reflection to find and substitute the CostItem3 properties that a fee formula names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using System.Globalization;
using System.Windows;
using System.Data;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    ///     造价工程的初始化
    /// </summary>
    public class GcDataInitial
    {
        /// <summary>The Fid of the fee program entry the tender XML takes its Qfid from (hidden text: its own name).</summary>
        public const string QFID = "QFID";

        /// <summary>
        /// Qfid values that GetJzOrAzZhys uses to split rows into two groups. The list is public,
        /// static and mutable, so any change made to it affects every later call.
        /// </summary>
        public static List<int> m_listAzxmlb = new[] {219, 222, 231}.ToList();

        #region

        /// <summary>
        /// Does work only when property.Lb is 3 and dwgc_data is loaded; otherwise it returns
        /// without touching anything. Keys come from the shared static counter, so they keep rising
        /// across calls and are not reset per project.
        /// </summary>
        private static void DwgcInitial(ZaoJia_Property property, bool isInit = true)
        {
            ZaoJia_Property dwgc = property;
            if (dwgc.Lb == 3 && dwgc.dwgc_data != null)
            {
                // Union drops items that occur in more than one of the three collections, so each
                // such row is counted and keyed once. The query is deferred and is enumerated
                // again by the foreach loop below.
                var listzhys = dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicZjCsxm)
                    .Union(dwgc.dwgc_data.gZhys.gDicDjCsxm);
                // DefaultIfEmpty makes an empty result give 0 rather than throw. Math.Abs makes
                // the stored Ysid non-negative even when the largest id is negative.
                dwgc.dwgc_data.Ysid = Math.Abs(listzhys.Select(h => h.Ysid).DefaultIfEmpty().Max());
                dwgc.IsInit = isInit;
                // The counter is initialised to 2 only while it is still 0. Later calls continue
                // from wherever the previous call stopped.
                if (Dwgc_Data.iKey == 0)
                {
                    Dwgc_Data.iKey = 2;
                }
                // Each group below takes consecutive keys in a fixed order. For example, if iKey
                // is 2 and there are three entries here, they get keys 2, 3 and 4, and the first
                // row of the next group gets 5.
                foreach (CostItem2 h in dwgc.dwgc_data.gJjcx.gJjcx)
                {
                    CostItem2 nc = h;
                    nc.Key = Dwgc_Data.iKey++;
                }
                foreach (CostItem3 h in listzhys)
                {
                    CostItem3 or = h;
                    or.Key = Dwgc_Data.iKey++;
                }
                foreach (CostItem h in dwgc.dwgc_data.gZhys.gDicDezc)
                {
                    CostItem qd = h;
                    qd.Key = Dwgc_Data.iKey++;
                }
                foreach (GcDwhzRecord h in dwgc.dwgc_data.gGchz.gDicDwhz)
                {
                    GcDwhzRecord sl = h;
                    sl.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Jrg h in dwgc.dwgc_data.gQtxm.gDicJrg)
                {
                    ZaoJia_GC_Jrg sv = h;
                    sv.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_JrgFl h in dwgc.dwgc_data.gQtxm.gDicJrgFl)
                {
                    ZaoJia_GC_JrgFl tw = h;
                    tw.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Qtxm h in dwgc.dwgc_data.gQtxm.gDicQtxm)
                {
                    ZaoJia_GC_Qtxm vm = h;
                    vm.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Spxcqz h in dwgc.dwgc_data.gQtxm.gDicSpxcqz)
                {
                    ZaoJia_GC_Spxcqz xm = h;
                    xm.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Tsxmzg h in dwgc.dwgc_data.gQtxm.gDicTsxmzg)
                {
                    ZaoJia_GC_Tsxmzg and = h;
                    and.Key = Dwgc_Data.iKey++;
                }
                foreach (ServiceFeeItem h in dwgc.dwgc_data.gQtxm.gDicZcbfwf)
                {
                    ServiceFeeItem bzf = h;
                    bzf.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Zlje h in dwgc.dwgc_data.gQtxm.gDicZlje)
                {
                    ZaoJia_GC_Zlje cmd = h;
                    cmd.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Zygczg h in dwgc.dwgc_data.gQtxm.gDicZygczg)
                {
                    ZaoJia_GC_Zygczg dej = h;
                    dej.Key = Dwgc_Data.iKey++;
                }
                foreach (GcZgjclRecord h in dwgc.dwgc_data.gGchz.gDicZgjcl)
                {
                    GcZgjclRecord doc = h;
                    doc.Key = Dwgc_Data.iKey++;
                }
                foreach (EmployerMaterialItem h in dwgc.dwgc_data.gGchz.gDicJgcl)
                {
                    EmployerMaterialItem fty = h;
                    fty.Key = Dwgc_Data.iKey++;
                }
                foreach (ContractorMaterialItem h in dwgc.dwgc_data.gGchz.gCetzb)
                {
                    ContractorMaterialItem gcl = h;
                    gcl.Key = Dwgc_Data.iKey++;
                }
                //处理父子定额关系
                GcDataArrange.ChuliParentAndChildrenZhys(dwgc);
                ChuliDezc(dwgc);                
                // bool.Parse accepts only "True" or "False" in any casing, so the stored text must
                // be one of them. When the flag is true, gDicIsCal is set and the stored flag is
                // cleared, so the request is acted on only once.
                if (bool.Parse(dwgc.GetValue(Fields.F_gczj, Fields.F_sxhjzj)))
                {
                    dwgc.dwgc_data.gDicIsCal = true;
                    dwgc.SetValue(Fields.F_gczj, Fields.F_sxhjzj, UndoRedos.R_Constaint.AttrValueFalse);
                }
            }
        }

        /// <summary>
        /// 处理被添加子节点的定额
        /// </summary>
        /// <param name="dwgc"></param>
        private static void ChuliDezc(ZaoJia_Property dwgc)
        {
            // This is a deferred Union. Each ToList call below runs it again and builds a separate
            // list.
            var listzhys =
            dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicZjCsxm)
                .Union(dwgc.dwgc_data.gZhys.gDicDjCsxm);
            GcDataArrange.InitialDezcParentAndChildren(dwgc, listzhys.ToList());

            GcDataArrange.ChuliFbfxData(dwgc, listzhys.ToList());

            foreach (CostItem3 h in dwgc.dwgc_data.gZhys.gDicFbfx)
            {
                GcDataArrange.ResetChildAndParent(h.ListGclJss);
            }
        }
        #endregion
        /// <summary>
        /// 造价数据打开的时候初始化
        /// </summary>
        #region
        public static void GcDtInitial(ZaoJia_Property dwdata, bool isInit = true)
        {
            DwgcInitial(dwdata, isInit);
            if (dwdata.Lb == 3 && dwdata.dwgc_data != null)
            {
                dwdata.ur = new UndoRedo(dwdata);
            }
        }
        #endregion
        #region
        /// <summary>
        /// 读取新建工程参数 创建单位工程
        /// </summary>
        /// <param name="xmproject"></param>
        /// <param name="dic"></param>
        /// <param name="BolCs"></param>
        /// <param name="BolGFSJ"></param>
        public static void NewGcInitial(XmProject_Data xmproject,Dictionary<string,string> dic, bool BolCs = true, bool BolGFSJ = true)
        {
            string StrJJYJ = string.Empty;
            string StrGcLb = dic[Fields.F_gcmc];
            string StrGS = dic[Fields.F_jjfs];
            string StrDq = dic[Fields.F_dzmc];           
            string mc = dic[Fields.F_gczj];
            string StrBZ = string.Empty;
            string zy = dic[Fields.F_zy];
            StrJJYJ = dic[Fields.F_jjyj];
            if (dic.ContainsKey(Fields.F_bzmc))
            {
                StrBZ = dic[Fields.F_bzmc];
            }
            ZaoJia_Property dwdata = xmproject.gGcList.FirstOrDefault(h => h.Lb == 1);
            if (dwdata != null)
            {
                dwdata.SetValue(Fields.F_xmxx, Fields.F_gczj, mc);
                // Requires a jjyjLists entry whose Jiyj equals the chosen value; if there is none,
                // FirstOrDefault returns null and reading Mc throws.
                dwdata.SetValue(Fields.F_xmxx, Fields.F_jjyj,
                    GlobalZaoJia.gSet.DeData.jjyjLists.FirstOrDefault(h => h.Jiyj == StrJJYJ).Mc);
                dwdata.SetValue(Fields.F_xmxx, Fields.F_gcmc, StrGcLb);
                dwdata.SetValue(Fields.F_xmxx, Fields.F_bzmc, StrBZ);
                dwdata.SetValue(Fields.F_xmxx, Fields.F_zylbid, zy);
                dwdata.SetValue(Fields.F_xmxx, Fields.F_dzmc,StrDq);
                // Any text other than the name of 一般计税 is stored as the code of 简易计税. For an enum,
                // GetHashCode returns its underlying integer value, so the stored string is that
                // number.
                dwdata.SetValue(Fields.F_xmxx, Fields.F_jjfs,
                    StrGS == EnumJSFF.一般计税.ToString() ? EnumJSFF.一般计税.GetHashCode().ToString() : EnumJSFF.简易计税.GetHashCode().ToString());
                if (dic.ContainsKey(Fields.F_jsff))
                {
                    dwdata.SetValue(Fields.F_xmxx, Fields.F_jsff, dic[Fields.F_jsff]);
                }
            }
            if (!xmproject.IsXm)
            {
                dwdata = xmproject.gGcList.FirstOrDefault(h => h.Lb == 2 );
                if (dwdata != null)
                {
                    dwdata.SetValue(Fields.F_dw, Fields.F_jsdw, StrGcLb);
                }
            }
            dwdata = xmproject.gGcList.FirstOrDefault(h => h.Lb == 3);
            if (dwdata != null)
            {

                NewGcInitial(xmproject, dwdata, dic, BolCs, BolGFSJ);
            }
        }
        /// <summary>
        /// 给单位工程添加初使值
        /// </summary>
        /// <param name="xmproject"></param>
        /// <param name="dwdata"></param>
        /// <param name="dic"></param>
        /// <param name="BolCs"></param>
        /// <param name="BolGFSJ"></param>
        public static void NewGcInitial(XmProject_Data xmproject,ZaoJia_Property dwdata, Dictionary<string,string> dic, bool BolCs = true, bool BolGFSJ = true)
        {
            string StrJJYJ = string.Empty;
            string StrGcLb = string.Empty;
            string StrGSff = string.Empty;
            string strDwLb = string.Empty;
            string StrBZ = string.Empty;
            StrJJYJ = dic[Fields.F_jjyj];
            StrGcLb = dic[Fields.F_gcmc];
            StrGSff = dic[Fields.F_jjfs];
            if (dic.ContainsKey(Fields.F_bzmc))
            {
                StrBZ = dic[Fields.F_bzmc];
            }
            // Same mapping as in the other overload: only the exact name of 一般计税 gives that code,
            // and every other value gives the code of 简易计税.
            string StrGSffVal = StrGSff == EnumJSFF.一般计税.ToString() ? EnumJSFF.一般计税.GetHashCode().ToString() : EnumJSFF.简易计税.GetHashCode().ToString();
            if (dwdata != null)
            {
                // F_jjfffl must be set before SetAllFl runs, because SetAllFl reads this value
                // back to choose the JjffSetting.
                dwdata.SetValue(Fields.F_gczj, Fields.F_jjfffl,
                    StrJJYJ == EnumJJFF.定额计价.ToString() ? EnumJJFF.定额计价.GetHashCode().ToString() : EnumJJFF.清单计价.GetHashCode().ToString());
                dwdata.SetValue(Fields.F_gczj, Fields.F_jjfs, StrGSffVal);
                dwdata.SetValue(Fields.F_gczj, Fields.F_gcmc, StrGcLb);
                // When this value is non-empty, SetAllFl also runs its SYS_AQWMSGF rate adjustment
                // using this tax-method code.
                string strgczj = xmproject.gGcList[0].GetValue(Fields.F_xmxx, Fields.F_jjfs);//获取父节点的计税方式
                if (!string.IsNullOrEmpty(StrBZ))
                {
                    dwdata.SetValue(Fields.F_gczj, Fields.F_bzmc, StrBZ);
                }
                dwdata.SetValue(Fields.F_gczj, Fields.F_jjyj, StrJJYJ);
                SetAllFl(dwdata, StrJJYJ, strDwLb, xmproject.gGcList[0].GetValue(Fields.F_xmxx, Fields.F_dzmc), "", strgczj);
            }
        }
        #endregion
        /// <summary>
        /// 给单位工程添加初使值
        /// </summary>
        /// <param name="dwdata"></param>
        /// <param name="StrJJYJ"></param>
        /// <param name="StrLb"></param>
        /// <param name="StrDq"></param>
        /// <param name="FLBZ"></param>
        #region
        public static void SetAllFl(ZaoJia_Property dwdata, string StrJJYJ, string StrLb, string StrDq, string FLBZ, string strJsffCode = "")
        {
            string strFLBZ = string.Empty;
            JjffSetting jjff = GlobalZaoJia.gSet.DeData.GetJjff(dwdata.GetValue(Fields.F_gczj, Fields.F_jjfffl));
            // Keeps fee programs with Zyid 1 whose comma-separated Jjyj list contains StrJJYJ. For
            // example, a Jjyj of "1,2" matches a StrJJYJ of "2", but a Jjyj of "12" does not.
            List<Jjcx> listString =
                jjff.JjcxList.Where(
                        h => h.Zyid == 1 && h.Jjyj.Split(',').Contains(StrJJYJ))
                    .ToList();
            if (FLBZ == "")
            {
                // The region name must match a JjcxDqList entry, and a matching JjcxFlbzList entry
                // must exist. If either is missing, FirstOrDefault returns null and the member
                // access throws.
                string markup = GlobalZaoJia.gSet.DeData.JjcxDqList.FirstOrDefault(h => h.Name == StrDq).Markup;
                List<string> Mc =
                    GlobalZaoJia.gSet.DeData.JjcxFlbzList.FirstOrDefault(
                        h => h.Markup.Split(',').Contains(markup) && h.Jjyj.Split(',').Contains(StrJJYJ)).Mc;
                if (Mc.Count > 0)
                {
                    // When more than one standard is listed, the second is used unless markup is
                    // "1". For example, Mc ["A","B"] with markup "2" gives "B", and with markup
                    // "1" gives "A". If Mc is empty, FLBZ and strFLBZ both remain empty.
                    if (Mc.Count > 1 && markup != "1")
                    {
                        strFLBZ = Mc[1];
                        FLBZ = Mc[1];
                    }
                    else
                    {
                        strFLBZ = Mc[0];
                        FLBZ = Mc[0];
                    }
                }
            }
            else
                strFLBZ = FLBZ;
            // Both lists are cleared before being rebuilt, so calling this again replaces earlier
            // fee programs and cost items instead of adding to them.
            dwdata.dwgc_data.gJjcx.gJjcxList.Clear();
            dwdata.dwgc_data.gJjcx.gJjcx.Clear();
            // The fixed "全费用造价" entry with Qfid 0 always goes in at index 0. The first real fee
            // program therefore sits at index 1, which is the entry made the default at the end.
            CheckedList zaoJiaGCJjcxList = new CheckedList()
            {
                Mc = "全费用造价",
                Qfid = 0,
                Mrqf = false
            };
            dwdata.dwgc_data.gJjcx.gJjcxList.Add(zaoJiaGCJjcxList);
            // Looks for a supplementary standard for general taxation whose name matches the
            // chosen standard. When one is found, all later rate lookups use its Base, while FLBZ
            // keeps the chosen name for the "费用标准" row.
            ItemFilterBcEntry jjcxFlBc = jjff.JsffList.First(h => h.eJsff == EnumJSFF.一般计税).jjcxFlBcs.FirstOrDefault(h => h.Mc == strFLBZ);
            if (jjcxFlBc != null)
                strFLBZ = jjcxFlBc.Base;
            foreach (Jjcx result in listString)
            {
                // Rate rows are always taken from the general-taxation settings, whatever tax
                // method the project uses.
                List<ItemFilterEntry> ListFl = jjff.JsffList.First(h => h.eJsff == EnumJSFF.一般计税)
                    .JjcxFlList.Where(h => h.Qfid == result.Qfid && h.Flbz == strFLBZ)
                    .ToList();
                //1、首先确认Lb 的明细类别
                if (StrLb == "")
                {
                    // Only the first program processed while StrLb is empty goes through this
                    // block. Once StrLb is set, later programs keep their unfiltered ListFl and
                    // receive the same Gclb.
                    var Lbitem = ListFl.FirstOrDefault(
                        h => h.Mc == "类别" || h.Mc == "经济类别");
                    if (Lbitem != null)
                    {
                        ListFl = ListFl.Where(
                            h => h.Lb == Lbitem.Fdz.FirstOrDefault())
                            .ToList();
                        StrLb = Lbitem.Fdz.FirstOrDefault();
                    }
                }
                zaoJiaGCJjcxList = new CheckedList()
                {
                    Mc = result.Gclx,
                    Qfid = result.Qfid,
                    Gclb = StrLb,
                    Mrqf = false,
                    IsSelected = false
                };
                dwdata.dwgc_data.gJjcx.gJjcxList.Add(zaoJiaGCJjcxList);
                // Numbers sjxh from 1 within each fee program. For example, a program with three
                // detail rows gets sjxh 1, 2 and 3.
                int insex = 0;
                foreach (JjcxMx jjcx in result.LstJjcxMx)
                {
                    insex++;
                    var temp = new CostItem2()
                    {
                        FyBh = jjcx.Fybh,
                        FyMc = jjcx.Fymc,
                        Jsgs = jjcx.Jsgs,
                        Fl = jjcx.Fl,
                        jsxh = jjcx.Jsxh,
                        Jsyj = jjcx.Jsyj,
                        Qfid = result.Qfid,
                        Sjgs = jjcx.Sjgs,
                        sjxh = insex
                    };
                    // The flag marks items whose template rate is not 100. The 安装工程 rule below
                    // relies on it.
                    if (temp.Fl != 100)
                    {
                        temp.IsUpdateFl = true;
                    }

                    if (jjcxFlBc != null)
                    {
                        // The supplement item name has "企业管理费" removed before being matched as a
                        // substring of the cost name. For example, an item named "企业管理费X" matches
                        // any FyMc that contains "X".
                        var bc = jjcxFlBc.jjcxFlBcItems.FirstOrDefault(h => temp.FyMc.Contains(h.Mc.Replace("企业管理费", "").Trim()));
                        if (bc != null)
                            temp.Fl = bc.Fl;
                    }
                    else
                    {
                        var item = ListFl.FirstOrDefault(h => temp.FyMc.Contains(h.Mc.Replace("企业管理费", "").Trim()));
                        if (item != null)
                        {
                            // A matching name that contains "企业管理费" takes the first FlList string
                            // converted to decimal, if there is one. Any other matching name takes
                            // the row's own Fl. With no match, the template rate stays.
                            if (item.Mc.Contains("企业管理费") && item.FlList.FirstOrDefault() != null)
                                temp.Fl = item.FlList.FirstOrDefault().StringToDecimal();
                            else
                                temp.Fl = item.Fl;
                        }
                    }
                    temp.Jsyj = jjcx.Jsyj;
                    dwdata.dwgc_data.gJjcx.gJjcx.Add(temp);
                    //此处限制下安装子目中的不可计量类不可计算利润
                    if (result.Gclx == "安装工程" && temp.IsUpdateFl)
                    {
                        temp.Fl = 0;
                    }
                }
            }
            // Stores strFLBZ, which becomes the supplement's Base whenever a supplement matched,
            // rather than the name chosen in FLBZ.
            dwdata.SetValue(Fields.F_gczj, Fields.F_bzmc, strFLBZ);
            //设定第一个取费的取费明细列表
            dwdata.dwgc_data.gJjcx.Listcsfl = jjff.JsffList.FirstOrDefault(h => h.eJsff == EnumJSFF.一般计税)
                .JjcxFlList.Where(h => h.Flbz == strFLBZ && h.Qfid == 1)
                .ToList();
            if (dwdata.dwgc_data.gJjcx.Listcsfl != null)
            {
                dwdata.dwgc_data.gJjcx.QfList = new ObservableCollection<ZaoJia_GC_QfflList>();
                foreach (ItemFilterEntry qfitem in dwdata.dwgc_data.gJjcx.Listcsfl)
                {
                    // Only the first rate row with a given Mc becomes an option. Later duplicates
                    // are skipped.
                    if (dwdata.dwgc_data.gJjcx.QfList.FirstOrDefault(h => h.Mc == qfitem.Mc) != null)
                    {
                        continue;
                    }
                    var zaoJia_GC_QfflList = new ZaoJia_GC_QfflList()
                    {
                        Mc = qfitem.Mc,
                        Fybh = qfitem.Fybh,
                        SelectStr = qfitem.Fdz.FirstOrDefault() == "费率" ? qfitem.FlList.FirstOrDefault() : qfitem.Fdz.FirstOrDefault()
                    };
                    if (jjcxFlBc != null)
                    {
                        var bc = jjcxFlBc.jjcxFlBcItems.FirstOrDefault(h => h.Mc == zaoJia_GC_QfflList.Mc);
                        if (bc != null)
                            zaoJia_GC_QfflList.SelectStr = bc.Fl.ToString();
                    }
                    dwdata.dwgc_data.gJjcx.QfList.Add(zaoJia_GC_QfflList);
                }
                // The two inserts put region and fee standard at positions 0 and 1, ahead of every
                // option added above.
                dwdata.dwgc_data.gJjcx.QfList.Insert(0, new ZaoJia_GC_QfflList()
                {
                    Mc = "地区类别",
                    Fybh = "SYS_DQLB",
                    SelectStr = StrDq
                });
                dwdata.dwgc_data.gJjcx.QfList.Insert(1, new ZaoJia_GC_QfflList()
                {
                    Mc = "费用标准",
                    Fybh = "SYS_BZFB",
                    SelectStr = FLBZ
                });
                // strJsffCode must parse as an integer that equals the value of a configured tax
                // method. The chosen text must appear in the matching rate row's Fdz list, because
                // its index picks the rate from FlList, and an index of -1 throws.
                if (!string.IsNullOrEmpty(strJsffCode))
                {
                    foreach (var dataItem in dwdata.dwgc_data.gJjcx.QfList.Where(h => h.Fybh == "SYS_AQWMSGF"))
                    {
                        dataItem.SelectStr = "市政安全文明施工费";
                        if (dwdata != null)
                        {
                            // Cost codes are compared case-insensitively, so for example
                            // "sys_aqwmsgf" matches the SYS_AQWMSGF option row.
                            var jjcxs = dwdata.dwgc_data.gJjcx.gJjcx.Where(h => h.FyBh.ToUpper() == dataItem.Fybh.ToUpper()).ToList();
                            foreach (var everyfl in jjcxs)
                            {
                                //查找第一个取费的结果,根据不同的安全文明施工取费方式进行设定
                                var item = GlobalZaoJia.gSet.DeData.GetJjff(dwdata.GetValue(Fields.F_gczj, Fields.F_jjfffl))
                               .JsffList.First(h => (int)h.eJsff == int.Parse(strJsffCode))
                               .JjcxFlList.FirstOrDefault(
                                   h =>h.Flbz == strFLBZ && h.Qfid == everyfl.Qfid && h.Fybh.ToUpper() == everyfl.FyBh.ToUpper());
                                if (item != null)
                                {
                                    // Fdz and FlList are parallel lists. For example, if the text
                                    // is found at index 2 of Fdz, the rate is FlList[2] converted
                                    // to decimal.
                                    decimal fl = item.FlList[item.Fdz.FindIndex(a => a == dataItem.SelectStr)].StringToDecimal();
                                    everyfl.Fl = fl;
                                }
                            }
                        }
                    }
                }
                if (StrLb != "")
                {
                    ZaoJia_GC_QfflList listItemP = dwdata.dwgc_data.gJjcx.QfList.FirstOrDefault(h => h.Mc == "类别" || h.Mc == "经济类别");
                    if (listItemP != null)
                    {
                        listItemP.SelectStr =StrLb;
                    }
                }
            }
            // Index 0 is always the fixed "全费用造价" entry, so index 1, the first real fee program,
            // is made the default whenever one exists.
            if (dwdata.dwgc_data.gJjcx.gJjcxList.Count > 1)
            {
                dwdata.dwgc_data.gJjcx.gJjcxList[1].Mrqf = true;
            }
        }
        #endregion
        /// <summary>
        /// 新建项目时候初始化
        /// </summary>
        /// <param name="xmproject"></param>
        #region
        public static void NewXmInitial(XmProject_Data xmproject)
        {
            string StrGcMc = string.Empty;
            string strgclx = string.Empty;
            ZaoJia_Property dwdata = xmproject.gGcList.FirstOrDefault(h => h.Lb == 1);
            if (dwdata != null)
            {
                StrGcMc = dwdata.GetValue(Fields.F_xmxx, Fields.F_gcmc);
                strgclx = dwdata.GetValue(Fields.F_xmxx, Fields.F_zylbid);
            }
            dwdata = xmproject.gGcList.FirstOrDefault(h => h.Lb == 2);
            if (dwdata != null)
            {
                dwdata.SetValue(Fields.F_dw, Fields.F_sz, Constants.EnumBackMessage.DefaultDWUnitValue + strgclx);
                dwdata.SetValue(Fields.F_dw, Fields.F_jsdw, StrGcMc);
            }
        }
        #endregion
        /// <summary>
        /// Enum.Parse accepts a member name, with case-sensitive matching, or a numeric string. Any
        /// other text throws ArgumentException.
        /// </summary>
        public static int GetZYLBID(string strzylb)
        {
            int iZylbId = 0;
            iZylbId = (int)Enum.Parse(typeof(EnumZYLB), strzylb);
            return iZylbId;
        }
        /// <summary>
        /// 工程类别专业 033，032
        /// </summary>
        /// <param name="zyid"></param>
        /// <returns></returns>
        public static string GetZYLBById(int zyid)
        {
            string dictionary1 = Enum.Format(typeof(EnumZYLB), zyid, "G");
            return dictionary1;
        }

        #region 工程备份数据

        /// <summary>
        /// 工程数据备份
        /// </summary>
        /// <param name="dwdata"></param>
        public static void GcPropertyBf(ZaoJia_Property dwdata)
        {
            dwdata.zjbf = dwdata.Clone(false);
        }

        /// <summary>
        /// 替换子目的计算公式中的内容
        /// </summary>
        /// <param name="StrGongShi"></param>
        /// <param name="listJscx"></param>
        /// <returns></returns>
        public static string TiHuanGS_Jjcx(string StrGongShi, List<Jscx> listJscx, CostItem3 zhys)
        {
            string bregex = StrGongShi.Replace("{系数}", "");
            foreach (var jscx in listJscx)
            {
                decimal d = (decimal)jscx.Info.GetValue(zhys, null);
                bregex = bregex.Replace(jscx.Info.Name.ToUpper(), d.ToString(CultureInfo.InvariantCulture));
            }

            return bregex;
        }

        /// <summary>
        /// 造价数据将二进制数据赋值
        /// </summary>
        /// <param name="dwgcFrom"></param>
        /// <param name="dwgcTo"></param>
        /// <param name="IsDisPose"></param>
        public static void GcByteDataCopy(ZaoJia_Property dwgcFrom, ZaoJia_Property dwgcTo, bool IsDisPose = false)
        {
            if (IsDisPose)
            {
                if (dwgcTo.dwgc_data != null)
                {
                    dwgcTo.dwgc_data.Dispose();
                    dwgcTo.dwgc_data = null;   
                }
            }
            dwgcTo.serbyte_dwgc_data = dwgcFrom.serbyte_dwgc_data;
            dwgcTo.serbyte_fbfx = dwgcFrom.serbyte_fbfx;
            dwgcTo.serbyte_dezc = dwgcFrom.serbyte_dezc;
        }

        /// <summary>
        /// Does nothing when dwgc is null or is still open. Otherwise it disposes each of the three
        /// loaded data sets that exists and then sets all three to null.
        /// </summary>
        public static void DeleteDwgcData(ZaoJia_Property dwgc)
        {
            if (dwgc != null && !dwgc.IsDwgcOpen)
            {
                if (dwgc.dwgc_data != null)
                {
                    dwgc.dwgc_data.Dispose();
                }
                if (dwgc.dwgc_data_js != null)
                {
                    dwgc.dwgc_data_js.Dispose();
                }
                if (dwgc.dwgc_data_tb != null)
                {
                    dwgc.dwgc_data_tb.Dispose();
                }
                dwgc.dwgc_data = null;
                dwgc.dwgc_data_js = null;
                dwgc.dwgc_data_tb = null;
            }
        }

        #endregion
        /// <summary>
        /// 根据Qfid 重新设定定额行的取费划分值
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="zhys"></param>
        #region
        public static void SetFL_FromQfid(XmProject_Data xmpro,ZaoJia_Property dwgc, CostItem3 zhys, UndoRedoData cmd)
        {
            if (zhys.Fbcch != 0)
                return;
            CheckedList jjcxListSelect = null;
            List<Jjcx> jjcx = GlobalZaoJia.gSet.DeData.GetJjff(dwgc.GetValue(Fields.F_gczj, Fields.F_jjfffl)).JjcxList;
            if (zhys.DekID == "")
                zhys.DekID = GcDataArrange.GetDekIDByZybj(zhys.Zybj);
            // Qdlb must be 0, 1 or 2 here; any other value leaves listDic null, and IndexOf then
            // throws.
            if (zhys.Zmlb != Constants.EnumTreeNodeType.补充子目)
            {
                ObservableCollection<CostItem3> listDic = null;
                CostItem3 zzjupper = null;
                if (zhys.Qdlb == 0)
                {
                    listDic = dwgc.dwgc_data.gZhys.gDicFbfx;
                }
                else if (zhys.Qdlb == 1)
                {
                    listDic = dwgc.dwgc_data.gZhys.gDicDjCsxm;
                }
                else if (zhys.Qdlb == 2)
                {
                    listDic = dwgc.dwgc_data.gZhys.gDicZjCsxm;
                }
                int index = listDic.IndexOf(zhys);
                // The search starts at the row itself, which never matches because its Fbcch
                // equals zhys.Fbcch, and moves upward. When the row is not in the list, IndexOf
                // returns -1 and the loop is skipped.
                while (index >= 0)
                {
                    CostItem3 everyZhys = listDic[index];
                    if (everyZhys.Fbcch > zhys.Fbcch || everyZhys.Fbcch == -1)
                    {
                        zzjupper = everyZhys;
                        break;
                    }
                    index--;
                }
                if (zzjupper != null && zzjupper.Qfid > 0)
                {
                    zhys.Qfid = zzjupper.Qfid;
                    return;
                }
                if (zhys.Qdlb == 1)
                {
                    Jjcx listjjcxqtjz = jjcx.FirstOrDefault(h => h.Gclx.IndexOf("{Qtjz}", StringComparison.Ordinal) >= 0);
                    if (listjjcxqtjz != null)
                    {
                        jjcxListSelect = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Qfid == listjjcxqtjz.Qfid);
                    }
                    if (jjcxListSelect == null)
                        jjcxListSelect = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Mrqf);
                    if (jjcxListSelect != null) zhys.Qfid = jjcxListSelect.Qfid;
                    return;
                }
            }
            // Ordinal IndexOf tests for a literal substring. For example, a Gclx of "安装工程{Dlf}"
            // matches both tests.
            Jjcx listjjcxdlf = jjcx.FirstOrDefault(h => h.Gclx.IndexOf("{Dlf}", StringComparison.Ordinal) >= 0 || h.Gclx.IndexOf("安装工程", StringComparison.Ordinal) >= 0);
            if (listjjcxdlf != null)
            {
                jjcxListSelect = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Qfid == listjjcxdlf.Qfid);
            }
            if (jjcxListSelect == null)
                jjcxListSelect = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Mrqf);
            if (jjcxListSelect != null) zhys.Qfid = jjcxListSelect.Qfid;
        }
        #endregion
        /// <summary>
        /// 排序清单
        /// </summary>
        /// <param name="listselzhys"></param>
        #region
        public static void SortQd(List<CostItem3> listselzhys)
        {
        }
        #endregion
        /// <summary>
        /// 排序措施清单
        /// </summary>
        /// <param name="listselzhys"></param>
        #region
        public static void SortQdCs(List<CostItem3> listselzhys)
        {
        }
        #endregion
        /// <summary>
        /// 排序部分项目清单
        /// </summary>
        /// <param name="listselzhys"></param>
        #region
        public static void SortBcQd(List<CostItem3> listselzhys)
        {
        }
        #endregion
        /// <summary> 
        /// 排序清单
        /// </summary>
        /// <param name="listselzhys"></param>
        #region
        public static void SortQdXh(List<CostItem3> listselzhys)
        {
            listselzhys = listselzhys.Where(h => h.Fbcch != -1).ToList();
            // Every old Fbcch -1 row is filtered out, and a single new sentinel with Fbcch -1 is
            // placed first. Its links are cleared with the other rows before ResetChildAndParent
            // rebuilds the tree.
            CostItem3 zzjzero = new CostItem3();
            zzjzero.Fbcch = -1;
            listselzhys.Insert(0, zzjzero);
            foreach (var everyzhys in listselzhys)
            {
                everyzhys.Parent = null;
                everyzhys.Children.Clear();
            }
            Dwgc_Data.ResetChildAndParent(0, listselzhys);
            foreach (var everyzhys in listselzhys)
            {
                everyzhys.Xh = "";
                everyzhys.Bzbh = "";
            }
            int index = 0;
            for (int i = 0; i < listselzhys.Count; i++)
            {
                CostItem3 everyzhys = listselzhys[i];
                // Rows are numbered in list order, so a parent must come before its children for
                // its Xh to be filled in when they are processed.
                if (everyzhys.Xh != "" || everyzhys.Fbcch == -1 || everyzhys.Fbcch == 0)
                    continue;
                if (everyzhys.Parent == null)
                {
                    index++;
                    everyzhys.Xh = (index).ToString() + ".";
                    everyzhys.Bzbh = (index).ToString();
                    continue;
                }
                if (everyzhys.Parent.Children.Any(h => h.Bzbh != ""))
                {
                    int maxindex = everyzhys.Parent.Children.Select(h => h.Bzbh.StringToInt()).Max();
                    everyzhys.Xh = everyzhys.Parent.Xh + (maxindex + 1).ToString() + ".";
                    everyzhys.Bzbh = (maxindex + 1).ToString();
                }
                else
                {
                    everyzhys.Xh = everyzhys.Parent.Xh + "1.";
                    everyzhys.Bzbh = "1";
                }
            }
            // Each numbered Xh ends with "." while it is being built, so that children can append
            // to it. The last dot is removed here, so "3.1." becomes "3.1".
            foreach (var everyzhys in listselzhys)
            {
                if (everyzhys.Xh.Right(1) == ".")
                {
                    everyzhys.Xh = everyzhys.Xh.Left(everyzhys.Xh.Length - 1);
                }
            }
        }

        #endregion
        /// <summary>
        /// 排序预算书
        /// </summary>
        /// <param name="listselzhys"></param>
        #region
        public static void SortYssXh(List<CostItem3> listselzhys, bool IsFbcch0Remove = true)
        {
            foreach (var everyzhys in listselzhys)
            {
                everyzhys.Xh = "";
                everyzhys.Qfjs= "";
            }
            int index = 0;
            for (int i = 0; i < listselzhys.Count; i++)
            {
                CostItem3 everyzhys = listselzhys[i];
                if (everyzhys.Xh != "" || everyzhys.Fbcch == -1)
                    continue;
                if (IsFbcch0Remove)
                {
                    if (everyzhys.Fbcch == 0)
                        continue;
                }

                if (everyzhys.Parent == null)
                {
                    index++;
                    everyzhys.Xh = (index).ToString() + ".";
                    everyzhys.Qfjs = (index).ToString();
                    continue;
                }
                if (everyzhys.Parent.Children.Any(h => h.Qfjs != ""))
                {
                    int maxindex = everyzhys.Parent.Children.Select(h => h.Qfjs.StringToInt()).Max();
                    everyzhys.Xh = everyzhys.Parent.Xh + (maxindex + 1).ToString() + ".";
                    everyzhys.Qfjs = (maxindex + 1).ToString();
                }
                else
                {
                    everyzhys.Xh = everyzhys.Parent.Xh + "1.";
                    everyzhys.Qfjs = "1";
                }
            }
            foreach (var everyzhys in listselzhys)
            {
                if (everyzhys.Xh.Right(1) == ".")
                {
                    everyzhys.Xh = everyzhys.Xh.Left(everyzhys.Xh.Length - 1);
                }
            }
        }
        #endregion
        /// <summary>
        /// 把分部分项的第一个设置为编辑状态
        /// </summary>
        /// <param name="dwgc"></param>
        #region
        public static void SetEditFlagErrorFirtHang(ZaoJia_Property dwgc)
        {
            CostItem3 zhyspare = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Fbcch == -1);
            if (zhyspare != null)
            {
                zhyspare.EditFlag = 1;
            }
        }
        #endregion

        #region 增加人材机汇总
        /// <summary>
        /// Sorting by Bh length before Bh places shorter codes first, so "9" comes before "10".
        /// With intlx 1, unit Dw leads only when every row has RcjLb 3 and a non-zero RcjLbMx; All
        /// returns true for an empty list. Any other intlx sorts by RcjLb, then puts true IsJg rows
        /// first, then true IsZg rows, then higher RcjLbMx, then the code.
        /// </summary>
        public static ObservableCollection<RcjRecord> RcjhzListSort(List<RcjRecord> Listrcjhz, int intlx)
        {
            if (intlx == 1)
            {
                if (Listrcjhz.All(h => h.RcjLb == 3 && h.RcjLbMx != 0))
                {
                    ObservableCollection<RcjRecord> ListR =
                    Listrcjhz.OrderBy(fz => fz.Dw).
                        ThenBy(fz => fz.Bh.Length).
                        ThenBy(fz => fz.Bh).ToObservableCollection();
                    return ListR;
                }
                else
                {
                    ObservableCollection<RcjRecord> ListR =
                    Listrcjhz.OrderBy(fz => fz.Bh.Length).
                        ThenBy(fz => fz.Bh).ToObservableCollection();
                    return ListR;
                }
            }
            else
            {
                ObservableCollection<RcjRecord> ListR =
                Listrcjhz.OrderBy(fz => fz.RcjLb).
                    ThenByDescending(fz => fz.IsJg).
                    ThenByDescending(fz => fz.IsZg).
                    ThenByDescending(fz => fz.RcjLbMx).
                    ThenBy(fz => fz.Bh.Length).
                    ThenBy(fz => fz.Bh).ToObservableCollection();
                return ListR;
            }
        }
        #endregion
        /// <summary>
        /// 排序子目的子节点
        /// </summary>
        /// <param name="listjscx"></param>
        /// <returns></returns>
        #region
        public static List<Jscx> ResetJscxListSort(List<Jscx> listjscx)
        {
            List<Jscx> listresualt = new List<Jscx>();
            foreach (Jscx jscx in listjscx)
            {
                //查找结果中是否存在名称是新名称后面的名称
                Jscx temp = listresualt.FirstOrDefault(h => jscx.Info.Name.ToUpper().Contains(h.Info.Name.ToUpper()));
                if (temp != null)
                {
                    listresualt.Insert(listresualt.IndexOf(temp), jscx);
                    continue;
                }
                temp = listresualt.LastOrDefault(h => h.Info.Name.ToUpper().Contains(jscx.Info.Name.ToUpper()));
                if (temp != null)
                {
                    listresualt.Insert(listresualt.IndexOf(temp) + 1, jscx);
                    continue;
                }
                listresualt.Add(jscx);
            }
            return listresualt;
        }

        #endregion
        /// <summary>
        /// 排序比例子节点
        /// </summary>
        /// <param name="liststr"></param>
        /// <returns></returns>
        #region
        public static List<string> ResetListBlSort(List<string> liststr)
        {
            List<string> listresualt = new List<string>();
            foreach (string jscx in liststr)
            {
                //查找结果中是否存在名称是新名称后面的名称
                string temp = listresualt.FirstOrDefault(h => jscx.ToUpper().Contains(h.ToUpper()));
                if (temp != null)
                {
                    listresualt.Insert(listresualt.IndexOf(temp), jscx);
                    continue;
                }
                temp = listresualt.LastOrDefault(h => h.ToUpper().Contains(jscx.ToUpper()));
                if (temp != null)
                {
                    listresualt.Insert(listresualt.IndexOf(temp) + 1, jscx);
                    continue;
                }
                listresualt.Add(jscx);
            }
            return listresualt;
        }

        #endregion
        /// <summary>
        /// 获取子目和财务费用中包含比例的属性
        /// </summary>
        /// <param name="jjcxlist"></param>
        /// <param name="dicjscx"></param>
        #region
        public static void GetJscxDic(List<CostItem2> jjcxlist, Dictionary<PropertyInfo, List<Jscx>> dicjscx)
        {
            PropertyInfo[] temparray = typeof(CostItem3).GetProperties();
            foreach (CostItem2 gcjjcx in jjcxlist)
            {
                string c = gcjjcx.Sjgs.ToUpper();
                PropertyInfo SPInfo = temparray.FirstOrDefault(p => string.Equals(p.Name, gcjjcx.FyBh, StringComparison.CurrentCultureIgnoreCase));
                if (SPInfo != null && SPInfo.CanWrite)
                {
                    List<Jscx> jscxlist = new List<Jscx>();
                    foreach (var result in GlobalZaoJia.gSet.DeData.JjcxBlList)
                    {
                        PropertyInfo SPInfotemp = temparray.FirstOrDefault(p => string.Equals(p.Name, result.Bh, StringComparison.CurrentCultureIgnoreCase));
                        if (SPInfotemp != null && ((c.IndexOf(result.Bh.ToUpper(), StringComparison.Ordinal) >= 0) && (SPInfotemp.CanWrite)))
                        {
                            string strTempValue = SPInfotemp.PropertyType.ToString();
                            switch (strTempValue)
                            {
                                case "System.Double":
                                case "System.Decimal":
                                    {
                                        Jscx jscx = new Jscx();
                                        jscx.Info = SPInfotemp;
                                        jscx.Jsgs = c;
                                        jscxlist.Add(jscx);
                                        break;
                                    }
                            }
                        }
                    }
                    foreach (var result in GlobalZaoJia.gSet.DeData.JjcxFydmList)
                    {
                        PropertyInfo SPInfotemp = temparray.FirstOrDefault(p => string.Equals(p.Name, result.Bh, StringComparison.CurrentCultureIgnoreCase));
                        if (SPInfotemp != null && ((c.IndexOf(result.Bh.ToUpper(), StringComparison.Ordinal) >= 0) && (SPInfotemp.CanWrite)))
                        {
                            string strTempValue = SPInfotemp.PropertyType.ToString();
                            switch (strTempValue)
                            {
                                case "System.Double":
                                case "System.Decimal":
                                    {
                                        Jscx jscx = new Jscx();
                                        jscx.Info = SPInfotemp;
                                        jscx.Jsgs = c;
                                        jscxlist.Add(jscx);
                                        break;
                                    }
                            }
                        }
                    }
                    // Sorting puts longer names first, so TiHuanGS_Jjcx replaces "ABC" before
                    // "AB".
                    jscxlist = ResetJscxListSort(jscxlist);
                    dicjscx.Add(SPInfo, jscxlist);
                }
            }
        }

        #endregion
        /// <summary>
        /// 人材机汇总列表中数量大于0的人材机
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        #region
        public static List<RcjRecord> RcjhzListBySl(ZaoJia_Property dwgc)
        {
            List<RcjRecord> listt = new List<RcjRecord>();

            listt.AddRange(dwgc.dwgc_data.gGchz.gDicRcjHz.Where(h => h.Sl != 0));
            if (dwgc.GetValue(Fields.F_gczj, Fields.F_gclndbz) == "是")
            {
                var tempFind1 = (from fz in dwgc.dwgc_data.gGchz.gDicRcjHz
                                 join dezc in dwgc.dwgc_data.gZhys.gDicDezc.Where(IsCountableDezc) on new
                                 {
                                     Bh1 = fz.Bh,
                                     Mc1 = fz.Mc,
                                     Dw1 = fz.Dw,
                                     Dej = fz.Dej,
                                     lb1 = fz.RcjLb,
                                     lbmx = fz.RcjLbMx
                                 }
                                 equals new
                                 {
                                     Bh1 = dezc.Bh,
                                     Mc1 = dezc.Mc,
                                     Dw1 = dezc.Dw,
                                     Dej = dezc.Dej,
                                     lb1 = dezc.RcjLb,
                                     lbmx = dezc.RcjLbMx
                                 }
                                 select new
                                 {
                                     c1 = fz,
                                     c2 = dezc
                                 }).Where(a => a.c1.Sl == 0).Select(a => new { c1 = a.c1 }).ToList();
                // A summary row that matches several countable rows appears once per match in the
                // join; Distinct reduces it to a single entry.
                listt.AddRange(tempFind1.Select(h => h.c1).Distinct());
            }
            return listt;
        }
        /// <summary>
        /// A row with no PbParent counts. A PbParent with IsChaiFen set and a PbLb other than 3
        /// also counts. With IsChaiFen and PbLb 3, the check moves up to that parent. A PbParent
        /// without IsChaiFen does not count.
        /// </summary>
        static bool  IsCountableDezc(CostItem dezc)
        {
            if (dezc.PbParent ==null)
            {
                return true;
            }
            if (dezc.PbParent !=null)
            {
                //如果存在拆分父节点并且父节点不是配比
                if (dezc.PbParent.IsChaiFen && dezc.PbParent.PbLb !=3)
                {
                    return true;
                }
                //如果存在父配比存在拆分节点一直找
                else if (dezc.PbParent.IsChaiFen && dezc.PbParent.PbLb == 3)
                {
                    return   IsCountableDezc(dezc.PbParent);
                }
                else if (!dezc.PbParent.IsChaiFen)
                {
                    return false;
                }
            }
            return false;
        }
        #endregion
        /// <summary>
        /// 拆分表达式
        /// </summary>
        /// <param name="StrJSGS"></param>
        /// <returns></returns>
        #region
        public static List<string> ChaiFenGS(string StrJSGS)
        {
            List<string> relist = new List<string>();
            relist = StrJSGS.Split(new[] { '+', '-', '*', '/', '(', ')','^' }).ToList();
            return relist;
        }

        #endregion
        /// <summary>
        /// 专业人员的等级替换
        /// </summary>
        /// <param name="zaoJiaGCDezc"></param>
        #region
        public static void InitialSpecLbCl(CostItem zaoJiaGCDezc)
        {
            if (zaoJiaGCDezc.RcjLb == 2 && zaoJiaGCDezc.Mc == "专业工种")
            {
                zaoJiaGCDezc.SpecLB = 13;
            }

            if (zaoJiaGCDezc.RcjLb == 3 && zaoJiaGCDezc.Mc == "专业机械")
            {
                zaoJiaGCDezc.SpecLB = 24;
            }
        }
        #endregion
        /// <summary>
        /// 拆分工程造价单位工程数据中的关联数据
        /// </summary>
        /// <param name="dwgc"></param>
        public static void CheckDwgcZzj(ZaoJia_Property dwgc)
        {
            if (dwgc.dwgc_data != null)
            {
            }
        }
        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="zhyslist"></param>
        /// <param name="intlx"></param>
        /// <returns></returns>
        #region
        public static List<CostItem3> GetJzOrAzZhys(List<CostItem3> zhyslist, int intlx)
        {
            if (intlx == 1)
            {
                return zhyslist.Where(h => !m_listAzxmlb.Contains(h.Qfid)).ToList();
            }
            else
            {
                return zhyslist.Where(h => m_listAzxmlb.Contains(h.Qfid)).ToList();
            }
        }
        #endregion
        /// <summary>
        /// 检查清单行是否具有Qfid
        /// </summary>
        /// <param name="zhyslist"></param>
        /// <returns></returns>
        #region
        public static bool CheckQdHaveXmlb(List<CostItem3> zhyslist, int intlx = 1)
        {
            CostItem3 Zzjwz = zhyslist.FirstOrDefault(h => h.Qfid <= 0);
            if (Zzjwz != null)
            {
                if (intlx == 1)
                {
                    MessageBox.Show(BeldeDor.WPF.ZaoJia.Models.ZaoJia_MessageInfo.F_SI_38 +
                              (zhyslist.IndexOf(Zzjwz) + 1).ToString() +
                              BeldeDor.WPF.ZaoJia.Models.ZaoJia_MessageInfo.F_SI_39, BeldeDor.WPF.ZaoJia.Models.ZaoJia_MessageInfo.F_SI_40, MessageBoxButton.OK,
                              MessageBoxImage.Asterisk);
                }
                if (intlx == 3)
                {
                    MessageBox.Show(BeldeDor.WPF.ZaoJia.Models.ZaoJia_MessageInfo.F_SI_49 + (zhyslist.IndexOf(Zzjwz) + 1).ToString() +
                              BeldeDor.WPF.ZaoJia.Models.ZaoJia_MessageInfo.F_SI_39, BeldeDor.WPF.ZaoJia.Models.ZaoJia_MessageInfo.F_SI_40, MessageBoxButton.OK,
                              MessageBoxImage.Asterisk);
                }
                return false;

            }
            return true;
        }
        #endregion
        /// <summary>
        /// 列是否为小清单
        /// </summary>
        /// <param name="zhys"></param>
        /// <param name="IsCheckDe">是否检查定额</param>
        /// <returns></returns>
        #region
        public static bool IsLittleQd(CostItem3 zhys, bool IsCheckDe = false)
        {
            if (IsCheckDe)
            {
                return zhys.Fbcch != 0 && zhys.Children.Any(h1 => h1.Fbcch == 0);
            }
            else
            {
                return zhys.Fbcch != 0 && (zhys.Children.Count == 0 || zhys.Children.Any(h1 => h1.Fbcch == 0));
            }
        }
        #endregion
        #region 辅助方法
        public GcDataInitial() { }

        #endregion



    }
}
