/*
 * Brings the per-item resource rows (gDicDezc) back in line with the project resource summary
 * (gDicRcjHz), then re-prices parts of that summary. It first copies summary fields onto each
 * matching row, numbers the rows and trims duplicate kg rows. It then compares one stored quantity
 * with the quota library to decide whether kg quantities need a factor of 100. The adjusted rows
 * are passed to GcDataArrange to rebuild item links and the summary. After that, equipment rows
 * may be reclassified, and rows with RcjLbMx 3, 11 or 10, or codes starting with "J", get their
 * prices reset through UpdateRcjXxj; each later step reads what the earlier ones changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.Win.ZaoJia;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Models.GcDatas;
using BeldeDor.Win.ZaoJiaDb.Models.DbDatas;

namespace BeldeDor.Win.ZaoJia
{
    public partial class ClsZhaoTouBiaoXML
    {
        private void RecalculateBidQuantities(ZaoJia_Property zaojiaProperty = null)
        {
            #region 算定额子目后 复,计算定额 人机的配置
            int inPerRow = 1;
            // The join is materialized with ToList, so removing rows from gDicDezc below does not
            // disturb this loop; a removed row is still visited and still receives a RcjID. A row
            // whose Rcj_id matches no summary code is left untouched here.
            var DezcRcj = (from rcjhz in zaojiaProperty.dwgc_data.gGchz.gDicRcjHz
                          join dezc in zaojiaProperty.dwgc_data.gZhys.gDicDezc
                           on rcjhz.Bh equals dezc.Rcj_id
                          select new { Bh = rcjhz.Bh, Mc = rcjhz.Mc, Dw = rcjhz.Dw, Dej = rcjhz.Dej, Xxj = rcjhz.Xxj, RcjLb = rcjhz.RcjLb, RcjLbMx = rcjhz.RcjLbMx, oriRcjListItem = dezc })
                          .ToList();

            foreach (var item in DezcRcj)
            {
                // RcjID numbers the joined rows 1, 2, 3 and so on, in join order.
                item.oriRcjListItem.RcjID = inPerRow++;
                item.oriRcjListItem.Bh = item.Bh;
                item.oriRcjListItem.Mc = item.Mc;
                item.oriRcjListItem.Dw = item.Dw;
                item.oriRcjListItem.Dej = item.Dej;
                item.oriRcjListItem.Xxj = item.Xxj;
                item.oriRcjListItem.RcjLb = item.RcjLb;
                item.oriRcjListItem.RcjLbMx = item.RcjLbMx;
                // Rows of category 3 always end with RcjLbMx 0, whatever the summary holds.
                if (item.oriRcjListItem.RcjLb == 3)
                {
                    item.oriRcjListItem.RcjLbMx = 0;
                }

                // Only the exact spellings "kg" and "Kg" match.
                if (item.Dw == @"kg" || item.Dw == @"Kg")
                {
                    if (m_BolChuliSpeCL)
                        continue;
                    // Every joined pair of a kg resource makes a pass, and a resource with n rows
                    // has at least n pairs, so removal goes on until one row is left; for example,
                    // three rows end as one.
                    int iCount = zaojiaProperty.dwgc_data.gZhys.gDicDezc.Count(t => t.Rcj_id == item.Bh);
                    if (iCount <= 1)
                        continue;

                    var temp = zaojiaProperty.dwgc_data.gZhys.gDicDezc.Where(t => t.Rcj_id == item.Bh).ToList();
                    var firsttemp = temp.Max(t => t.Dej);
                    if (temp.Any(t => t.Dej == 0M))
                        firsttemp = temp.Min(t => t.Dej);
                    var tempdezc = temp.FirstOrDefault(t => t.Dej == firsttemp);
                    // With values 5 and 8 the row with 8 is removed; with 0 and 8 the row with 0
                    // is removed. Only one row per resource is removed on each pass. The search
                    // runs over this resource's rows only, so the first of them with that Dej
                    // value is taken.
                    zaojiaProperty.dwgc_data.gZhys.gDicDezc.Remove(tempdezc);
                }
            }
            #endregion

            #region  按计算书价差->二次调整能影响到计算书结果的那部分内容

            bool islatestDezc = false;

            // Only rows with a resource code and a quantity or quota quantity below 100 are
            // checked.
            var dezctemps = zaojiaProperty.dwgc_data.gZhys.gDicDezc.Where(p => p.Rcj_id != null && (p.Sl < 100 || p.Desl < 100));
            foreach (var firstdezctemp in dezctemps)
            {
                if (firstdezctemp == null)
                    continue;
                // The item is found by matching its Bh to the row's Mc.
                var firsttemp = zaojiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(p => p.Bh == firstdezctemp.Mc);
                if (firsttemp != null)
                {
                    string dek_id = "";
                    dek_id = GcDataArrange.GetDekIDbyZy(StrZY);
                    string strBj = GcDataArrange.GetZyBjByDekID(dek_id);

                    // The library is queried with the processed item name, quantity 1M and 1 as
                    // the last argument, and the same resource is then looked up in its result.
                    var first2 = DbEntrance.getInstance().GetDezc(dek_id, ClsQiTa.MingChengChuLi(firsttemp.Bh), 1M, 1);
                    var firsttemp2 = first2.FirstOrDefault(p => p.Rcj_id == firstdezctemp.Rcj_id);
                    if (firsttemp2 != null)
                    {
                        // The first row that finds its resource in the library decides for all of
                        // them. If, say, a stored Sl of 0.05 times 100 equals the library's 5, the
                        // flag is set; otherwise the loop still stops and the flag stays false.
                        if (firstdezctemp.Sl * 100 == firsttemp2.Sl)
                        {
                            islatestDezc = true;
                        }
                        break;
                    }
                }
            }
            if (islatestDezc)
            {
                var hzrcjDezcList = (from hzrcj in zaojiaProperty.dwgc_data.gGchz.gDicRcjHz
                                     join dezc in zaojiaProperty.dwgc_data.gZhys.gDicDezc
                                   on hzrcj.Bh equals dezc.Rcj_id
                                     select new { Bh = hzrcj.Bh, Mc = hzrcj.Mc, Dw = hzrcj.Dw, Dej = hzrcj.Dej, Xxj = hzrcj.Xxj, RcjLb = hzrcj.RcjLb, RcjLbMx = hzrcj.RcjLb, oriRcjListItem = dezc })
                                  .ToList();
                foreach (var item in hzrcjDezcList)
                {
                    // Only kg rows are scaled, and not when m_BolChuliSpeCL is set; e.g. Sl 0.05
                    // becomes 5, and Desl is scaled the same way. A row that joins several summary
                    // entries with the same code is scaled once per entry.
                    if (item.Dw == @"kg" || item.Dw == @"Kg")
                    {
                        if (m_BolChuliSpeCL)
                            continue;

                        item.oriRcjListItem.Sl = item.oriRcjListItem.Sl * 100;
                        item.oriRcjListItem.Desl = item.oriRcjListItem.Desl*100;
                    }
                }
            }

            if (m_BolImportJXZC)
            {
                string dek_id = ""; string strBj = "";
                dek_id = GcDataArrange.GetDekIDbyZy(StrZY);
                strBj = GcDataArrange.GetZyBjByDekID(dek_id);
            }

            // This runs after the removals and scaling. The item list is the union of the Fbfx and
            // DjCsxm rows, with duplicates dropped by Union.
            GcDataArrange.InitialDezcParentAndChildren(zaojiaProperty, zaojiaProperty.dwgc_data.gZhys.gDicFbfx.Union(zaojiaProperty.dwgc_data.gZhys.gDicDjCsxm).ToList());

            // Receives a copy of the current rows taken with ToList.
            GcDataArrange.TZRcjHzFromDezc(XmProjectData, zaojiaProperty, zaojiaProperty.dwgc_data.gZhys.gDicDezc.ToList(), false);
            if (EquipmentDataClassified)
            {
                string dek_id = "";
                dek_id = GcDataArrange.GetDekIDbyZy(StrZY);
                string strBj = GcDataArrange.GetZyBjByDekID(dek_id);

                // For each summary row, the first library match by code supplies Sjfl after
                // SetYgzDej. With no match, a nonzero Sjfl is kept and only a zero one is
                // initialised.
                foreach (var com in zaojiaProperty.dwgc_data.gGchz.gDicRcjHz)
                {
                    var res = DbEntrance.getInstance().GetRcjZm(dek_id, com.Bh).FirstOrDefault();
                    if (res != null)
                    {
                        GcDataArrange.SetYgzDej(XmProjectData, zaojiaProperty, res);
                        com.Sjfl = res.Sjfl;
                    }
                    else
                    {
                        if (com.Sjfl != 0)
                            continue;
                        GcDataArrange.InitialYgzRcjHzSjfl(XmProjectData, zaojiaProperty, com);
                    }
                }
            }

            var dHzRcjNeedFycs2 = zaojiaProperty.dwgc_data.gGchz.gDicRcjHz.Where(p => p.RcjLbMx == 3 || p.RcjLbMx == 11).ToList();
            foreach (var item in dHzRcjNeedFycs2)
            {
                // Because Xxj is zeroed first, the test below reduces to RcjLbMx 11, and
                // category-3 rows always fall back to Dej.
                item.Xxj = 0;


                #region  特殊化处理
                if (item.RcjLbMx == 11 && item.Xxj == 0)
                {
                    // Each check copies Xxj from the first summary row whose name contains the
                    // given fragment; when several checks match, the last one wins. The source row
                    // gives whatever Xxj it holds at that moment, which depends on whether this
                    // loop has already reset it.
                    if (item.Dw == @"元")
                    {
                        var k = zaojiaProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p=>p.Mc.IndexOf("转吊挂机械设备（不包含运输安拆和保养修理费）台班费用")!=-1);
                        if (k != null)
                            item.Xxj = k.Xxj;
                    }
                    if (item.Mc.IndexOf("电动转吊挂设备", StringComparison.Ordinal) >= 0)
                    {
                        var k = zaojiaProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Mc.IndexOf("电动单梁起重机") >= 0);
                        if (k != null)
                            item.Xxj = k.Xxj;
                    }
                    if (item.Mc.IndexOf("机动转吊挂设备", StringComparison.Ordinal) >= 0)
                    {
                        var k = zaojiaProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Mc.IndexOf("回转吊挂设备") >= 0);
                        if (k != null)
                            item.Xxj = k.Xxj;
                    }
                    if (item.Mc.IndexOf("气动转吊挂设备", StringComparison.Ordinal) >= 0)
                    {
                        var k = zaojiaProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Mc.IndexOf("悬挂挂车") >= 0);
                        if (k != null)
                            item.Xxj = k.Xxj;
                    }
                    if (item.Mc.IndexOf("悬挂挂车（不包含装卸人工）台班费用", StringComparison.Ordinal) >= 0)
                    {
                        var k = zaojiaProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Mc.IndexOf("悬挂挂车（包含装卸人工）") >= 0);
                        if (k != null)
                            item.Xxj = k.Xxj;
                    }
                    if (item.Mc.IndexOf("运输吊挂设备", StringComparison.Ordinal) >= 0)
                    {
                        var k = zaojiaProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Mc.IndexOf("悬挂挂车") >= 0);
                        if (k != null)
                            item.Xxj = k.Xxj;
                    }
                }
                #endregion
                //有市场价，吧原来的设置成市场价
                if (item.Xxj != 0)
                {
                    GcDataArrange.UpdateRcjXxj(XmProjectData, zaojiaProperty, item, 0);
                }
                else
                {
                    // With no price found, Xxj falls back to Dej, e.g. Dej 120 gives Xxj 120; both
                    // branches then update with mode 0.
                    item.Xxj = item.Dej;
                    GcDataArrange.UpdateRcjXxj(XmProjectData, zaojiaProperty, item, 0);
                }

            }

            // A row can be in both lists, e.g. one with a code starting with "J" and RcjLbMx 11,
            // and it is then updated twice.
            var dHzRcjNeedFycs = zaojiaProperty.dwgc_data.gGchz.gDicRcjHz.Where(p => p.Bh.StartsWith("J") || p.RcjLbMx == 10).ToList();
            foreach (var item in dHzRcjNeedFycs)
            {
                // Hsdj and Csdj both take Dej before the update. The last argument is 2 when
                // m_strJsfs equals Math_Words.定额 and 1 otherwise.
                item.Hsdj = item.Dej;
                item.Csdj = item.Dej;
                if (m_strJsfs == Math_Words.定额)
                {
                    GcDataArrange.UpdateRcjXxj(XmProjectData, zaojiaProperty, item, 2);
                }
                else
                {
                    GcDataArrange.UpdateRcjXxj(XmProjectData, zaojiaProperty, item, 1);
                }
            }

            #endregion 按计算书价差->二次调整能影响到计算书结果的那部分内容
        }
    }
}
