/*
 * Folds a list of cost line items into the project's resource summary list gDicRcjHz. With
 * ListType 1, quantities are merged directly. With any other ListType, the rows are handed to
 * GcDataArrange for pricing and summary. In the merge path, rows flagged IsGfzc are skipped and
 * the rest go through ten filters by RcjLb (1, 2 or 3), RcjLbMx, IsZhicai and IsChaiFen, run in
 * order against the same shared list, so a record created by an earlier region can receive
 * quantity in a later one. Regions 1, 3, 5, 6 and 9 group rows and sum Sjsl, while the others take
 * rows one by one through ComputeRoundedQuantity. Each group or row either adds to the first
 * matching record's Sl or appends a new record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
  public partial class CostCalculator : ICalculate
  {
    //按人材机类别将定额子材合并到人材机汇总
    void MergeDezcIntoRcj(ZaoJia_Property gcProperty, List<CostItem> ListDezc, int ListType)
    {
      // Only the value 1 takes the merge path; every other ListType, including 0 or negatives,
      // goes to the join path below.
      if (ListType == 1)
      {
        #region 1 类别为1的先合并
        // Grouping by code, name, unit, Dej and Xxj sums Sjsl per distinct priced material, e.g.
        // two rows of the same code at Xxj 5 with Sjsl 2 and 3 give one group with sl 5.
        var result = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 1 && m.IsChaiFen == false).GroupBy(m => new { m.Bh, m.Mc, m.Dw, m.Dej, m.Xxj }).Select(mg => new { mg.Key, sl = mg.Sum(o => o.Sjsl) });
        foreach (var it in result)
        {
          // The lookup ignores Mc, Dw and Dej, so two groups sharing Bh and Xxj but differing in
          // name or unit end in one record that keeps the first group's name and unit.
          RcjRecord itRcjHz = gcProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(o => (o.Bh == it.Key.Bh) && (o.Csdj == it.Key.Xxj) && (o.Hsdj == it.Key.Xxj) && (o.Sjfl == 0) && (o.RcjLb == 1));
          if (itRcjHz == null)
          {
            // New category 1 records take Xxj as both Csdj and Hsdj and Sjfl 0, which is exactly
            // what the lookup above and the one in region 2 test for.
            RcjRecord NewRcjHz = new RcjRecord();
            NewRcjHz.Bh = it.Key.Bh;
            NewRcjHz.Mc = it.Key.Mc;
            NewRcjHz.Dw = it.Key.Dw;
            NewRcjHz.Dej = it.Key.Dej;
            NewRcjHz.Xxj = it.Key.Xxj;
            NewRcjHz.Sjfl = 0;
            NewRcjHz.Csdj = it.Key.Xxj;
            NewRcjHz.Hsdj = it.Key.Xxj;
            NewRcjHz.RcjLb = 1;
            NewRcjHz.Sl = it.sl;
            gcProperty.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjHz);
          }
          else
          {
            // Adding rather than assigning lets a record already present in the summary before
            // this call keep its earlier quantity.
            itRcjHz.Sl = itRcjHz.Sl + it.sl;
          }
        }
        #endregion

        #region 2 类别为1的拆分后合并
        // Split rows are not grouped here; each row is looked up and added on its own.
        var listYesLb1_IsFc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 1 && m.IsChaiFen == true);
        foreach (var it in listYesLb1_IsFc)
        {
          // Same criteria as region 1, so split and unsplit rows of one code and price share a
          // single record; region 1 runs first and usually creates it.
          RcjRecord itRcjHz = gcProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(o => (o.Bh == it.Bh) && (o.Csdj == it.Xxj) && (o.Hsdj == it.Xxj) && (o.Sjfl == 0) && (o.RcjLb == it.RcjLb));
          if (itRcjHz == null)
          {
            RcjRecord NewRcjHz = new RcjRecord();
            NewRcjHz.Bh = it.Bh;
            NewRcjHz.Mc = it.Mc;
            NewRcjHz.Dw = it.Dw;
            NewRcjHz.Dej = it.Dej;
            NewRcjHz.Xxj = it.Xxj;
            NewRcjHz.Csdj = it.Xxj;
            NewRcjHz.Hsdj = it.Xxj;
            NewRcjHz.Sjfl = 0;
            NewRcjHz.RcjLb = it.RcjLb;
            // The quantity comes from ComputeRoundedQuantity(it, 1) rather than the raw Sjsl used
            // by the grouped regions.
            NewRcjHz.Sl = ComputeRoundedQuantity(it, 1);
            gcProperty.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjHz);
          }
          else
          {
            itRcjHz.Sl = itRcjHz.Sl + ComputeRoundedQuantity(it, 1);
          }
        }
        #endregion

        #region 3 混凝土和砂浆类的先合并
        // Here the group key carries all price fields, Sjfl, Cbffl and RcjLbMx, because the lookup
        // below tests them and a new record copies them.
        var listYesLb_IsHzAndSj = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 2 && m.IsChaiFen == false).GroupBy(m => new { m.Bh, m.Mc, m.Dw, m.Dej, m.Xxj, m.Csdj, m.Hsdj, m.Sjfl, m.Cbffl, m.RcjLbMx }).Select(mg => new { mg.Key, sl = mg.Sum(o => o.Sjsl) });
        foreach (var it in listYesLb_IsHzAndSj)
        {
          // RcjLbMx is part of the match, so the same code under different detail categories stays
          // in separate records.
          RcjRecord itRcjHz = gcProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(o => (o.Bh == it.Key.Bh) && (o.Csdj == it.Key.Csdj) && (o.Hsdj == it.Key.Hsdj) && (o.Sjfl == it.Key.Sjfl) && (o.RcjLb == 2) && (o.RcjLbMx == it.Key.RcjLbMx));
          if (itRcjHz == null)
          {
            RcjRecord NewRcjHz = new RcjRecord();
            NewRcjHz.Bh = it.Key.Bh;
            NewRcjHz.Mc = it.Key.Mc;
            NewRcjHz.Dw = it.Key.Dw;
            NewRcjHz.Dej = it.Key.Dej;
            NewRcjHz.Xxj = it.Key.Xxj;
            NewRcjHz.Csdj = it.Key.Csdj;
            NewRcjHz.Hsdj = it.Key.Hsdj;
            NewRcjHz.Sjfl = it.Key.Sjfl;
            NewRcjHz.Cbffl = it.Key.Cbffl;
            NewRcjHz.RcjLb = 2;
            NewRcjHz.RcjLbMx = it.Key.RcjLbMx;
            NewRcjHz.Sl = it.sl;
            // Only records created in regions 3 and 4 set IsZycl; a matched existing record keeps
            // whatever IsZycl it had.
            NewRcjHz.IsZycl = true;
            gcProperty.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjHz);
          }
          else
          {
            itRcjHz.Sl = itRcjHz.Sl + it.sl;
          }
        }
        #endregion

        #region 4 混凝土拆分和砂浆拆分的后合并
        // Split rows of category 2 use the same lookup as region 3, so they merge into the grouped
        // records when prices, Sjfl and RcjLbMx agree.
        var listYuanYesLb_IsHzAndSj = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 2 && m.IsChaiFen == true);
        foreach (var it in listYuanYesLb_IsHzAndSj)
        {
          // A match reuses the existing record without calling UpdateRcjXxj; only newly created
          // records get that update.
          RcjRecord itRcjHz = gcProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(o => (o.Bh == it.Bh) && (o.Csdj == it.Csdj) && (o.Hsdj == it.Hsdj) && (o.Sjfl == it.Sjfl) && (o.RcjLb == it.RcjLb) && (o.RcjLbMx == it.RcjLbMx));
          if (itRcjHz == null)
          {
            RcjRecord NewRcjHz = new RcjRecord();
            NewRcjHz.Bh = it.Bh;
            NewRcjHz.Mc = it.Mc;
            NewRcjHz.Dw = it.Dw;
            NewRcjHz.Dej = it.Dej;
            NewRcjHz.Xxj = it.Xxj;
            NewRcjHz.Csdj = it.Csdj;
            NewRcjHz.Hsdj = it.Hsdj;
            NewRcjHz.Sjfl = it.Sjfl;
            NewRcjHz.Cbffl = it.Cbffl;
            NewRcjHz.RcjLb = it.RcjLb;
            NewRcjHz.RcjLbMx = it.RcjLbMx;
            NewRcjHz.Sl = ComputeRoundedQuantity(it, 1);
            NewRcjHz.IsZycl = true;
            //只要是自选材料,则合价需要强制更新
            GcDataArrange.UpdateRcjXxj(pData, gcProperty, NewRcjHz, 0);
            // UpdateRcjXxj runs before Add, so the record enters the list already updated.
            gcProperty.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjHz);
          }
          else
          {
            // Quantity is added per split row, so n rows of one material make n additions to the
            // same record.
            itRcjHz.Sl = itRcjHz.Sl + ComputeRoundedQuantity(it, 1);
          }
        }
        #endregion

        #region 5 类别为3的拆分后合并
        // The group key includes IsChaiFen, which is always true for these rows, so it only
        // carries the flag onto the new record.
        var listYesLb3_IsFc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 3 && m.RcjLbMx == 0 && m.IsZhicai == false && m.IsChaiFen == true).GroupBy(m => new { m.Bh, m.Mc, m.Dw, m.Dej, m.Xxj, m.Csdj, m.Hsdj, m.Sjfl, m.Cbffl, m.IsChaiFen }).Select(mg => new { mg.Key, sl = mg.Sum(o => o.Sjsl) });
        foreach (var it in listYesLb3_IsFc)
        {
          // No price fields are matched, so groups of one code and Sjfl at different prices share
          // one record, and the last group's prices overwrite it: groups at Xxj 10 (sl 2) then Xxj
          // 12 (sl 3) leave one record at Xxj 12 with Sl 5.
          RcjRecord itRcjHz = gcProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(o => (o.Bh == it.Key.Bh) && (o.Sjfl == it.Key.Sjfl) && (o.RcjLb == 3) && (o.RcjLbMx == 0) && (o.IsChaiFen == it.Key.IsChaiFen));
          if (itRcjHz == null)
          {
            RcjRecord NewRcjHz = new RcjRecord();
            NewRcjHz.Bh = it.Key.Bh;
            NewRcjHz.Mc = it.Key.Mc;
            NewRcjHz.Dw = it.Key.Dw;
            NewRcjHz.Dej = it.Key.Dej;
            NewRcjHz.Xxj = it.Key.Xxj;
            NewRcjHz.Csdj = it.Key.Csdj;
            NewRcjHz.Hsdj = it.Key.Hsdj;
            NewRcjHz.Sjfl = it.Key.Sjfl;
            NewRcjHz.Cbffl = it.Key.Cbffl;
            NewRcjHz.IsChaiFen = it.Key.IsChaiFen;
            NewRcjHz.RcjLb = 3;
            NewRcjHz.RcjLbMx = 0;
            NewRcjHz.Sl = it.sl;
            gcProperty.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjHz);
          }
          else
          {
            //再次确认价格不会变化
            itRcjHz.Xxj = it.Key.Xxj;
            itRcjHz.Hsdj = it.Key.Hsdj;
            itRcjHz.Csdj = it.Key.Csdj;
            itRcjHz.Sl = itRcjHz.Sl + it.sl;
          }
        }
        #endregion

        #region 6 类别为3的不拆分直接合并
        // Rows with RcjLbMx below 0 fall into neither this filter nor region 5, 7 or 8, so
        // non-IsZhicai category 3 rows with negative RcjLbMx are not merged.
        var listYesLb3_NoFc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 3 && m.RcjLbMx == 0 && m.IsZhicai == false && m.IsChaiFen == false).GroupBy(m => new { m.Bh, m.Mc, m.Dw, m.Dej, m.Xxj, m.Csdj, m.Hsdj, m.Sjfl, m.Cbffl, m.IsChaiFen }).Select(mg => new { mg.Key, sl = mg.Sum(o => o.Sjsl) });
        foreach (var it in listYesLb3_NoFc)
        {
          // Matching on IsChaiFen false keeps these unsplit records apart from region 5's split
          // records of the same code, and prices are matched here, so a price change opens a new
          // record.
          RcjRecord itRcjHz = gcProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(o => (o.Bh == it.Key.Bh) && (o.Csdj == it.Key.Csdj) && (o.Hsdj == it.Key.Hsdj) && (o.Sjfl == it.Key.Sjfl) && (o.RcjLb == 3) && (o.RcjLbMx == 0) && (o.IsChaiFen == it.Key.IsChaiFen));
          if (itRcjHz == null)
          {
            RcjRecord NewRcjHz = new RcjRecord();
            NewRcjHz.Bh = it.Key.Bh;
            NewRcjHz.Mc = it.Key.Mc;
            NewRcjHz.Dw = it.Key.Dw;
            NewRcjHz.Dej = it.Key.Dej;
            NewRcjHz.Xxj = it.Key.Xxj;
            NewRcjHz.Csdj = it.Key.Csdj;
            NewRcjHz.Hsdj = it.Key.Hsdj;
            NewRcjHz.Sjfl = it.Key.Sjfl;
            NewRcjHz.Cbffl = it.Key.Cbffl;
            NewRcjHz.RcjLb = 3;
            NewRcjHz.RcjLbMx = 0;
            NewRcjHz.IsChaiFen = it.Key.IsChaiFen;
            NewRcjHz.Sl = it.sl;
            gcProperty.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjHz);
          }
          else
          {
            itRcjHz.Sl = itRcjHz.Sl + it.sl;
          }
        }
        #endregion

        #region 7 类别为3的(精细子类别)拆分后合并
        // Detail-category split rows are taken one by one, with no grouping.
        var listYesLbMx_YesLb3_IsFc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 3 && m.RcjLbMx > 0 && m.IsZhicai == false && m.IsChaiFen == true);
        foreach (var it in listYesLbMx_YesLb3_IsFc)
        {
          // As in region 5, the match ignores prices, so a later row with the same Bh, Sjfl and
          // RcjLbMx lands in the same record.
          RcjRecord itRcjHz = gcProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(o => (o.Bh == it.Bh) && (o.Sjfl == it.Sjfl) && (o.RcjLb == it.RcjLb) && (o.RcjLbMx == it.RcjLbMx) && (o.IsChaiFen == it.IsChaiFen));
          if (itRcjHz == null)
          {
            RcjRecord NewRcjHz = new RcjRecord();
            NewRcjHz.Bh = it.Bh;
            NewRcjHz.Mc = it.Mc;
            NewRcjHz.Dw = it.Dw;
            NewRcjHz.Dej = it.Dej;
            NewRcjHz.Xxj = it.Xxj;
            NewRcjHz.Csdj = it.Csdj;
            NewRcjHz.Hsdj = it.Hsdj;
            NewRcjHz.Sjfl = it.Sjfl;
            NewRcjHz.Cbffl = it.Cbffl;
            NewRcjHz.IsChaiFen = it.IsChaiFen;
            NewRcjHz.RcjLb = it.RcjLb;
            NewRcjHz.RcjLbMx = it.RcjLbMx;
            NewRcjHz.Sl = ComputeRoundedQuantity(it, 1);
            gcProperty.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjHz);
          }
          else
          {
            // The matched record's prices are replaced by this row's, so after the loop it shows
            // the prices of the last row merged into it.
            itRcjHz.Xxj = it.Xxj;
            itRcjHz.Csdj = it.Csdj;
            itRcjHz.Hsdj = it.Hsdj;
            itRcjHz.Sl = itRcjHz.Sl + ComputeRoundedQuantity(it, 1);
          }
        }
        #endregion

        #region 8 类别为3的(精细子类别)不拆分直接合并
        // These rows are not grouped even though unsplit, so each adds its own rounded quantity.
        var listYesLbMx_YesLb3_NoFc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 3 && m.RcjLbMx > 0 && m.IsZhicai == false && m.IsChaiFen == false);
        foreach (var it in listYesLbMx_YesLb3_NoFc)
        {
          // Prices and IsChaiFen false are matched, keeping these records apart from region 7's
          // split records.
          RcjRecord itRcjHz = gcProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(o => (o.Bh == it.Bh) && (o.Csdj == it.Csdj) && (o.Hsdj == it.Hsdj) && (o.Sjfl == it.Sjfl) && (o.RcjLb == it.RcjLb) && (o.RcjLbMx == it.RcjLbMx) && (o.IsChaiFen == it.IsChaiFen));
          if (itRcjHz == null)
          {
            RcjRecord NewRcjHz = new RcjRecord();
            NewRcjHz.Bh = it.Bh;
            NewRcjHz.Mc = it.Mc;
            NewRcjHz.Dw = it.Dw;
            NewRcjHz.Dej = it.Dej;
            NewRcjHz.Xxj = it.Xxj;
            NewRcjHz.Csdj = it.Csdj;
            NewRcjHz.Hsdj = it.Hsdj;
            NewRcjHz.Sjfl = it.Sjfl;
            NewRcjHz.Cbffl = it.Cbffl;
            NewRcjHz.RcjLb = it.RcjLb;
            NewRcjHz.RcjLbMx = it.RcjLbMx;
            NewRcjHz.IsChaiFen = it.IsChaiFen;
            NewRcjHz.Sl = ComputeRoundedQuantity(it, 1);
            gcProperty.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjHz);
          }
          else
          {
            itRcjHz.Sl = itRcjHz.Sl + ComputeRoundedQuantity(it, 1);
          }
        }
        #endregion

        #region 9 设备相关的自材不拆分直接合并
        // IsZhicai rows are not filtered on RcjLbMx, so any detail category, including 0 or
        // negative, is merged here.
        var listYesLbSb3 = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 3 && m.IsZhicai == true && m.IsChaiFen == false).GroupBy(m => new { m.Bh, m.Mc, m.Dw, m.Dej, m.Xxj, m.Csdj, m.Hsdj, m.Sjfl, m.Cbffl, m.RcjLbMx }).Select(mg => new { mg.Key, sl = mg.Sum(o => o.Sjsl) });
        foreach (var it in listYesLbSb3)
        {
          // IsChaiFen is always matched as false, and new records are stored with IsChaiFen false.
          RcjRecord itRcjHz = gcProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(o => (o.Bh == it.Key.Bh) && (o.Csdj == it.Key.Csdj) && (o.Hsdj == it.Key.Hsdj) && (o.Sjfl == it.Key.Sjfl) && (o.RcjLb == 3) && (o.RcjLbMx == it.Key.RcjLbMx) && (o.IsChaiFen == false));
          if (itRcjHz == null)
          {
            RcjRecord NewRcjHz = new RcjRecord();
            NewRcjHz.Bh = it.Key.Bh;
            NewRcjHz.Mc = it.Key.Mc;
            NewRcjHz.Dw = it.Key.Dw;
            NewRcjHz.Dej = it.Key.Dej;
            NewRcjHz.Xxj = it.Key.Xxj;
            NewRcjHz.Csdj = it.Key.Csdj;
            NewRcjHz.Hsdj = it.Key.Hsdj;
            NewRcjHz.Sjfl = it.Key.Sjfl;
            NewRcjHz.Cbffl = it.Key.Cbffl;
            NewRcjHz.IsChaiFen = false;
            NewRcjHz.RcjLb = 3;
            NewRcjHz.RcjLbMx = it.Key.RcjLbMx;
            NewRcjHz.Sl = it.sl;
            gcProperty.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjHz);
          }
          else
          {
            itRcjHz.Sl = itRcjHz.Sl + it.sl;
          }
        }
        #endregion

        #region 10 设备相关的自材拆分后合并
        // Split IsZhicai rows are added row by row into the same records region 9 produces.
        var listYesLbSb3_IsFc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 3 && m.IsZhicai == true && m.IsChaiFen == true);
        foreach (var it in listYesLbSb3_IsFc)
        {
          // Matching IsChaiFen false for split rows is what lets them merge with region 9; the
          // join key comment relies on this.
          RcjRecord itRcjHz = gcProperty.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(o => (o.Bh == it.Bh) && (o.Csdj == it.Csdj) && (o.Hsdj == it.Hsdj) && (o.Sjfl == it.Sjfl) && (o.RcjLb == it.RcjLb) && (o.RcjLbMx == it.RcjLbMx) && (o.IsChaiFen == false));
          if (itRcjHz == null)
          {
            RcjRecord NewRcjHz = new RcjRecord();
            NewRcjHz.Bh = it.Bh;
            NewRcjHz.Mc = it.Mc;
            NewRcjHz.Dw = it.Dw;
            NewRcjHz.Dej = it.Dej;
            NewRcjHz.Xxj = it.Xxj;
            NewRcjHz.Csdj = it.Csdj;
            NewRcjHz.Hsdj = it.Hsdj;
            NewRcjHz.Sjfl = it.Sjfl;
            NewRcjHz.Cbffl = it.Cbffl;
            // Stored as unsplit, so a later run of regions 9 or 10 finds this record again.
            NewRcjHz.IsChaiFen = false;
            NewRcjHz.RcjLb = it.RcjLb;
            NewRcjHz.RcjLbMx = it.RcjLbMx;
            NewRcjHz.Sl = ComputeRoundedQuantity(it, 1);
            gcProperty.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjHz);
          }
          else
          {
            itRcjHz.Sl = itRcjHz.Sl + ComputeRoundedQuantity(it, 1);
          }
        }
        #endregion
      }
      else
      {
        // Rows are collected with the same ten filters and in the same order as the merge path,
        // with no grouping, so each qualifying row appears once.
        List<CostItem> joindezc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 1 && m.IsChaiFen == false).ToList();
        List<CostItem> tempdezc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 1 && m.IsChaiFen == true).ToList();
        joindezc.AddRange(tempdezc);
        tempdezc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 2 && m.IsChaiFen == false).ToList();
        joindezc.AddRange(tempdezc);
        tempdezc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 2 && m.IsChaiFen == true).ToList();
        joindezc.AddRange(tempdezc);
        tempdezc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 3 && m.RcjLbMx == 0 && m.IsZhicai == false && m.IsChaiFen == true).ToList();
        joindezc.AddRange(tempdezc);
        tempdezc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 3 && m.RcjLbMx == 0 && m.IsZhicai == false && m.IsChaiFen == false).ToList();
        joindezc.AddRange(tempdezc);
        tempdezc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 3 && m.RcjLbMx > 0 && m.IsZhicai == false && m.IsChaiFen == true).ToList();
        joindezc.AddRange(tempdezc);
        tempdezc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 3 && m.RcjLbMx > 0 && m.IsZhicai == false && m.IsChaiFen == false).ToList();
        joindezc.AddRange(tempdezc);
        // Like region 9, IsZhicai rows are taken regardless of RcjLbMx.
        tempdezc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 3 && m.IsZhicai == true && m.IsChaiFen == false).ToList();
        joindezc.AddRange(tempdezc);
        tempdezc = ListDezc.Where(m => m.IsGfzc == false && m.RcjLb == 3 && m.IsZhicai == true && m.IsChaiFen == true).ToList();
        joindezc.AddRange(tempdezc);

        // The join key is code, name, unit, Xxj, IsChaiFen, RcjLb and RcjLbMx. Split rows key as
        // unsplit except category 3 rows that are not IsZhicai, as the merge branch stores their
        // records. A row joins once for every matching summary record, so duplicate records can
        // raise joinlist.Count.
        var joinlist = joindezc.Join(gcProperty.dwgc_data.gGchz.gDicRcjHz, o => new { o.Bh, o.Mc, o.Dw, o.Xxj, IsChaiFen = o.IsChaiFen && o.RcjLb == 3 && !o.IsZhicai, o.RcjLb, o.RcjLbMx }, i => new { i.Bh, i.Mc, i.Dw, i.Xxj, i.IsChaiFen, i.RcjLb, i.RcjLbMx }, (o, i) => new { Dezc = o }).ToList();

        // When every row has at least one match, nothing is done and every row is taken to be
        // in the summary.
        if (joindezc.Count != joinlist.Select(o => o.Dezc).Distinct().Count())
        {
          //之前的定额就不走自动批量修改了
          var listremovedezc = joinlist.Select(o => o.Dezc).ToList<CostItem>();
          // A copy is made so that RemoveAll leaves joindezc intact.
          List<CostItem> listdezc = joindezc.ToList<CostItem>();
          // What is left are the rows with no summary record under the join key; only these are
          // repriced and summarized.
          listdezc.RemoveAll(o => listremovedezc.Contains(o));

          // Each remaining row is changed in place, so the caller's CostItem objects carry the new
          // Sjfl, price and XHj.
          foreach (CostItem obj in listdezc)
          {
            // Sjfl is set up only when it is still 0, so a row whose Sjfl is already set keeps it.
            if (obj.Sjfl == 0)
              GcDataArrange.InitialYgzDezcSjfl(pData, obj);
            // The price update runs before XHj is computed, so XHj uses whatever Xxj this call
            // leaves.
            GcDataArrange.UpdateOneDezcYgzdj(pData, gcProperty, obj, 0);
            // XHj is Xxj times Sjsl, rounded with the PreZCXhj precision setting, e.g. Xxj 12.5
            // and Sjsl 3 give 37.5 before rounding.
            obj.XHj = MathExtension.Round(obj.Xxj * obj.Sjsl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
          }

          // The repriced rows are passed on as a batch with the flag true, so SummaryRcjHz sees
          // all of them together.
          GcDataArrange.SummaryRcjHz(pData, gcProperty, listdezc, true);
        }
      }
    }
  }
}
