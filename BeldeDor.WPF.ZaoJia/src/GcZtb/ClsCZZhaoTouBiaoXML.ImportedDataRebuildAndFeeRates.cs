/*
 * Rebuilds imported quota-material records from the unit project's resource summary, reprices that
 * summary, and recomputes fee rates for one cost item from its fee ID. RebuildDezcCollections
 * copies summary fields onto matching records and collapses duplicated periodic-material rows. It
 * then checks whether quantities are stored at one hundredth of the database quota and scales them
 * if so, rebuilds links and the summary through GcDataArrange, and finally sets information and
 * tax prices. Both methods change dwgc.dwgc_data in place. SetFL_FromQfid takes the standard rates
 * from GcDataInitial first and may then overwrite the management and profit rates.
 */
namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;

    using BeldeDor.WPF.ZaoJia.Common;
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using BeldeDor.WPF.ZaoJia.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.DbDatas;
    using BeldeDor.WPF.ZaoJia.Models.GcDatas;

    public partial class ClsCZZhaoTouBiaoXML
    {
        #region "输出清单格式的招投标电子标书     -- 按石家庄清单方式设置"

        /// <summary>
        /// Does nothing when UseDefaultPricing is set; otherwise dwgc must be non-null despite its
        /// default, because every step dereferences it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RebuildDezcCollections(ZaoJia_Property dwgc = null)
        {
            // 标准定额算量 
            if (UseDefaultPricing) return;
            // New internal IDs start one past CurrentStep and rise by one for each joined record
            // without a positive RcjID, e.g. CurrentStep 40 gives 41, 42, and so on.
            var iDezcNeibuID = CurrentStep + 1;
            // This is an inner join, so a record with no summary row of the same code is left out,
            // and a summary row joined to several records yields one pair per record.
            var qDezcTemp = from q1 in dwgc.dwgc_data.gGchz.gDicRcjHz
                join id1 in dwgc.dwgc_data.gZhys.gDicDezc on q1.Bh equals id1.Nmxh
                select new {q1.Bh, q1.Mc, q1.Dw, q1.Dej, q1.Xxj, q1.RcjLb, q1.RcjLbMx, c2 = id1};
            // ToList snapshots the pairs so records can be removed from gDicDezc below without
            // breaking this loop; a removed record still appears in the snapshot.
            foreach (var item in qDezcTemp.ToList())
            {
                if (item.c2.RcjID <= 0) item.c2.RcjID = iDezcNeibuID++;
                item.c2.Bh = item.Bh;
                item.c2.Mc = item.Mc;
                item.c2.Dw = item.Dw;
                item.c2.Dej = item.Dej;
                item.c2.Xxj = item.Xxj;
                item.c2.RcjLb = item.RcjLb;
                item.c2.RcjLbMx = item.RcjLbMx;

                // Category 3 entries get PbLb cleared, and their detail category is reset to 0
                // unless a positive RcjID_pb link exists.
                if (item.c2.RcjLb == 3)
                {
                    item.c2.PbLb = 0;
                    if (item.c2.RcjID_pb <= 0)
                    {
                        item.c2.RcjLbMx = 0;
                    }
                }

                //周期性材料市场取定采购标准的调整
                if (item.Dw == "100块" || item.Dw == "1百万")
                {
                    //不处理周期材料
                    if (m_BolChuliSpeCL)
                        continue;

                    // A code that occurs at most once has nothing to merge.
                    if (dwgc.dwgc_data.gZhys.gDicDezc.Count(t => t.Nmxh == item.Bh) <= 1)
                        continue;
                    //用最大单价来替换
                    var needupdate = item;
                    var result = dwgc.dwgc_data.gZhys.gDicDezc.Where(w => w.Nmxh == needupdate.Bh).ToList();
                    // Starts from the highest unit price among the duplicates, e.g. prices 12.5
                    // and 13.0 give 13.0.
                    decimal firsttemp = result.Max(m => m.Dj); //数字排序，获取最大值
                    //文字排序，1是月、4是日，排序按1-4 -12-31，无需额外转换
                    if (result.Any(x => x.Remark1.IsFullEmpty()))
                    {
                        // When any duplicate has an empty Remark1, the price becomes the smallest
                        // Remark1 value as parsed by ParseToDecimalWithZero, replacing the
                        // maximum.
                        firsttemp = result.Min(m => m.Remark1.ParseToDecimalWithZero());
                    }

                    // The first record with this code is dropped and every remaining one takes the
                    // chosen price, so three duplicates become two with equal Dj.
                    var firstdezctemp = dwgc.dwgc_data.gZhys.gDicDezc.FirstOrDefault(l => l.Nmxh == item.Bh);
                    dwgc.dwgc_data.gZhys.gDicDezc.Remove(firstdezctemp);
                    foreach (var restdezc in dwgc.dwgc_data.gZhys.gDicDezc.Where(l => l.Nmxh == item.Bh))
                    {
                        restdezc.Dj = firsttemp;
                    }
                }
            }

            // boltemp records whether quantities look stored at one hundredth of the database
            // quota, and it decides whether the scaling pass below runs.
            var boltemp = false;
            // Candidates are records with Fwcj 1 and quantity at most 10; Where is lazy, so the
            // filter runs as the loop enumerates.
            var firstdezc = dwgc.dwgc_data.gZhys.gDicDezc.Where(t => t.Fwcj == 1 && t.Sl <= 10);
            foreach (var item in firstdezc)
            {
                var firstzhystemp = new {firstdezctemp = item};
                if (firstzhystemp.firstdezctemp != null)
                {
                    // The record's Fwjsj names the bill item whose code is used to look up quota
                    // entries.
                    var firstfbfxtemp = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(l => l.Bh == firstzhystemp.firstdezctemp.Fwjsj); //取得分部分项的子目对应
                    if (firstfbfxtemp != null)
                    {
                        // Quota entries are read from the database by the processed item code, and
                        // the record's Fwjsm then picks the matching entry.
                        var firstdezclisttemp = DbEntrance.getInstance().GetDezc(DefaultTextValue, HardwareInfo.MingChengChuLi(firstfbfxtemp.Bh), 1m, 1); //取得分部分项的对应定额
                        var tempdezc = firstdezclisttemp.FirstOrDefault(l => l.Bh == firstzhystemp.firstdezctemp.Fwjsm);
                        if (tempdezc != null)
                        {
                            if (firstzhystemp.firstdezctemp.Sl*100 == tempdezc.Sl)
                            {
                                boltemp = true; 
                            }
                            // Only the first candidate that resolves to a database entry decides:
                            // record Sl 0.35 against database Sl 35 sets boltemp, 0.35 against
                            // 0.35 leaves it false, and the search stops either way.
                            break;
                        }
                    }
                }
            }

            if (boltemp)
            {
                // The join is rebuilt with the Sl <= 10 filter so only the small quantities
                // covered by the test are scaled.
                qDezcTemp = from q1 in dwgc.dwgc_data.gGchz.gDicRcjHz
                    join id1 in dwgc.dwgc_data.gZhys.gDicDezc on q1.Bh equals id1.Nmxh
                    where id1.Sl <= 10
                    select new { q1.Bh, q1.Mc, q1.Dw, q1.Dej, q1.Xxj, q1.RcjLb, q1.RcjLbMx, c2 = id1 };

                foreach (var item in qDezcTemp.ToList())
                {
                    //周期性材料市场取定采购标准的调整
                    if (item.Dw == "100块" || item.Dw == "1百万")
                    {
                        //不处理周期材料
                        if (m_BolChuliSpeCL)
                            continue;

                        // Sl and Desl are both multiplied by 100 for the periodic units, e.g. 0.35
                        // becomes 35, unless m_BolChuliSpeCL excludes these materials.
                        item.c2.Sl = item.c2.Sl*100;
                        item.c2.Desl = item.c2.Desl*100;
                    }
                }
            }

            // 通过人材机汇总的定额数据 继承到子目的设置        
            // 设置定额的父子关系
            GcDataArrange.InitialDezcParentAndChildren(dwgc, dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicDjCsxm).ToList()); 
            //通过经济子目设置人材机
            GcDataArrange.TZRcjHzFromDezc(XmProjectData, dwgc, dwgc.dwgc_data.gZhys.gDicDezc.ToList(), false);

            //设置人材机的商家分量
            if (m_BolSbSjfl)
            {
                // A database entry for the row's code supplies Sjfl and is passed to SetYgzDej;
                // without one, a nonzero Sjfl already on the row is kept, and only a zero one is
                // initialised.
                foreach (var item in dwgc.dwgc_data.gGchz.gDicRcjHz)
                {
                    var u1 = DbEntrance.getInstance().GetRcjZm(DefaultTextValue, item.Bh).FirstOrDefault();
                    if (u1 != null)
                    {
                        GcDataArrange.SetYgzDej(XmProjectData, dwgc, u1);
                        item.Sjfl = u1.Sjfl;
                    }
                    else
                    {
                        if (item.Sjfl != 0)
                        {
                            continue;
                        }

                        GcDataArrange.InitialYgzRcjHzSjfl(XmProjectData, item);
                    }
                }
            }

            //进行人材机信息的设置
            foreach (var item in dwgc.dwgc_data.gGchz.gDicRcjHz.Where(t => t.RcjLb != 11).ToList())
            {
                // Rows with detail category 11 take Xxj from parameter rows: unit "1元" reads
                // TQ0001, and each name marker reads the first row containing the mapped text. The
                // checks are independent, so a name matching several markers keeps the last match,
                // and a missing source leaves Xxj unchanged.
                if (item.RcjLbMx == 11)
                {
                    //读取取定数据的信息价格
                    if (item.Dw == "1元")
                    {
                        var bltq1 = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Bh == "TQ0001");
                        if (bltq1 != null)
                        {
                            item.Xxj = bltq1.Xxj;
                        }
                    }
                    if (item.Mc.IndexOf("05:安装费", StringComparison.Ordinal) >= 0)
                    {
                        // The install-fee and regulatory-fee markers both read this same source
                        // row.
                        var validxxj = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Mc.IndexOf("211003安装工程费率", StringComparison.Ordinal) >= 0);
                        if (validxxj != null)
                        {
                            item.Xxj = validxxj.Xxj;
                        }
                    }
                    if (item.Mc.IndexOf("06:规费", StringComparison.Ordinal) >= 0)
                    {
                        var validxxj = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Mc.IndexOf("211003安装工程费率", StringComparison.Ordinal) >= 0);
                        if (validxxj != null)
                        {
                            item.Xxj = validxxj.Xxj;
                        }
                    }
                    if (item.Mc.IndexOf("09:报批费", StringComparison.Ordinal) >= 0)
                    {
                        var validrcj = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Mc.IndexOf("211006额定工期内提前竣工奖励", StringComparison.Ordinal) >= 0);
                        if (validrcj != null)
                        {
                            item.Xxj = validrcj.Xxj;
                        }
                    }
                    if (item.Mc.IndexOf("10:考试费", StringComparison.Ordinal) >= 0)
                    {
                        var validrcj = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Mc.IndexOf("211007自确定开工日期起算逾期开工天数", StringComparison.Ordinal) >= 0);
                        if (validrcj != null)
                        {
                            item.Xxj = validrcj.Xxj;
                        }
                    }
                    if (item.Mc.IndexOf("16:民工工伤保险基金", StringComparison.Ordinal) >= 0)
                    {
                        var validcollection = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Mc.IndexOf("220002合同工期数（日）", StringComparison.Ordinal) >= 0);
                        if (validcollection != null)
                        {
                            item.Xxj = validcollection.Xxj;
                        }
                    }
                }
                // A nonzero Xxj is pushed with mode 0; a zero one first sets both tax prices to
                // the quota price and is pushed with mode 1.
                if (item.Xxj != 0)
                {
                    GcDataArrange.UpdateRcjXxj(XmProjectData, dwgc, item, 0);
                }
                else
                {
                    item.Hsdj = item.Dej;
                    item.Csdj = item.Dej;
                    GcDataArrange.UpdateRcjXxj(XmProjectData, dwgc, item, 1);
                }
            }

            //2、更新所有人材机条目的 含税、除税价格为信息价
            foreach (var item in dwgc.dwgc_data.gGchz.gDicRcjHz.Where(t => t.RcjLb != 11))
            {
                // This second pass replaces a zero Xxj with the quota price, so every non-11 row
                // ends with Hsdj and Csdj equal to Xxj; e.g. Dej 8.5 with Xxj 0 ends with all
                // three at 8.5.
                if (item.Xxj == 0)
                {
                    item.Xxj = item.Dej;
                }
                item.Hsdj = item.Xxj;
                item.Csdj = item.Xxj;
                GcDataArrange.UpdateRcjXxj(XmProjectData, dwgc, item, 0);
            }
        }

        /// <summary>
        /// 从取费ID设置费率
        /// </summary>
        /// <param name="xmpro">工程项目</param>
        /// <param name="dwgc">单位工程</param>
        /// <param name="zhys">定额子目</param>
        /// <param name="bolFsFl">是否风速分类</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFL_FromQfid(XmProject_Data xmpro, ZaoJia_Property dwgc, CostItem3 zhys, bool bolFsFl = false)
        {
            // Items with a nonzero Fbcch are skipped and keep their existing rates.
            var tempzhys = zhys;
            if (tempzhys.Fbcch != 0) return;

            // Standard rates are set here first; the wind-speed block below overwrites only Glffl
            // and Lrfl.
            GcDataInitial.SetFL_FromQfid(xmpro, dwgc, tempzhys, null);

            #region "风速分类"
            if (bolFsFl)
            {
                var strJsgs = string.Empty;
                // The pricing program whose code equals the fee ID as text supplies the formula.
                // If none matches, strJsgs stays empty and the labour-only branch is taken;
                // uppercasing makes the marker test case-insensitive.
                var tempJjcx = dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(f => f.Bh == tempzhys.Qfid.ToString());
                if (tempJjcx != null)
                {
                    strJsgs = tempJjcx.Jsgs.ToUpper();
                }

                // The setting is read from the first project entry: "1" rounds rates to 2
                // decimals, and any other value rounds to 4.
                var valuajj = xmpro.gGcList[0].GetValue("XMSMJ1", "FlysfsAjj");
                // A formula containing both AJJ and (RGJ+JXJ) divides by labour plus machinery,
                // e.g. Glf 30, Rgjj 100 and Jxjj 50 give 30/150 = 0.2.
                if (strJsgs.IndexOf("AJJ", StringComparison.Ordinal) >= 0 && strJsgs.IndexOf("(RGJ+JXJ)", StringComparison.Ordinal) >= 0)
                {
                    // Any exception in the division or rounding is swallowed, leaving the earlier
                    // rates; if only the profit line fails, Glffl has already been updated.
                    try
                    {
                        tempzhys.Glffl = (tempzhys.Glf / (tempzhys.Rgjj + tempzhys.Jxjj)).Round(valuajj == "1" ? 2 : 4);
                        tempzhys.Lrfl = (tempzhys.Lr / (tempzhys.Rgjj + tempzhys.Jxjj)).Round(valuajj == "1" ? 2 : 4);
                    }
                    catch{ }
                }
                else
                {
                    try
                    {
                        // Otherwise the rates divide by labour alone, e.g. Glf 30 over Rgjj 100
                        // gives 0.3.
                        tempzhys.Glffl = (tempzhys.Glf / tempzhys.Rgjj).Round(valuajj == "1" ? 2 : 4);
                        tempzhys.Lrfl = (tempzhys.Lr / tempzhys.Rgjj).Round(valuajj == "1" ? 2 : 4);
                    }
                    catch{ }
                }
            }
            #endregion
        }

        #endregion
    }
}
