/*
 * Fills the fee-variable table of one unit project, c.dwgc_data.gGchz.gDicQfbl, by setting the
 * Blsz of each entry to a total. Its sources are the line items gDicFbfx, the unit-price measure
 * items gDicDjCsxm, the main-material rows gDicDezc, the resource summary gDicRcjHz, the
 * price-difference rows gDicZgjcl, the measure list gDicZjCsxm and the unit summary gDicDwhz. Most
 * entries are a sum of Hj over rows whose Blbh matches one or more codes. Some entries are built
 * from entries written earlier in the same call, so the order of steps matters. The pricing-method
 * property read through c.GetValue picks one of two branches three times, and the paired branches
 * write the same keys from the same queries. Besides the table, the method writes two properties
 * through c.SetValue and may add one message to listHc.
 */
using System;
using System.Globalization;
using System.Linq;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaSJ.Models;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    /// <summary>
    /// 计算类
    /// </summary>
    public partial class CalZaoJia : ICalculate
    {
        /// <summary>
        /// 计算取费变量的数据
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private string CalculateQfblData(ZaoJia_Property c)
        {
            // Fills the fee-variable table (gDicQfbl) for one unit project from the line items,
            // measure items, main materials, resource summary and price-difference lists. Returns
            // an empty string on success, or the exception message on any failure. Values already
            // written before a failure stay in the table, because nothing is rolled back.
            try
            {
                string sz = string.Empty;
                // sz is the Zybj of the first DeList entry with BQLX == 1. It stays empty when no
                // such entry exists, and that empty value is what the over-100,000 checks below
                // test.
                if (GlobalZaoJia.gSet.DeData.DeList.Any(a => a.BQLX == 1))
                {
                    // Any has already shown that a matching entry exists, so FirstOrDefault
                    // returns it and reading .Zybj cannot hit a null entry. If that entry's Zybj
                    // is null, sz becomes null, and null is not equal to "". For such a project
                    // the over-100,000 checks below never fire.
                    sz = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(w => w.BQLX == 1).Zybj;
                }

                // blzjf is reused as scratch for every sum below, so each value must be stored
                // before the next query overwrites it.
                decimal blzjf;
                // Holds the line-item material total from the 0107CLF and 0107DJCLF codes, which
                // is then reduced by three parts. It is given a value only after the
                // pricing-method branches, just before the subtractions that use it.
                decimal fbfxCl;
                // The measure-item counterpart of fbfxCl. It follows the same three-step
                // subtraction, reading from gDicDjCsxm instead of gDicFbfx.
                decimal csxmCl;

                //第7步：人材机分析合计
                if (c.GetValue(ResourceStrings.Get(20192), ResourceStrings.Get(21858)) ==
                    ((int) EnumJJFF.TZ).ToString())
                {
                    //类别人材机

                    //保留类型：预算直接费
                    blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0107").Sum(s => s.Hj);
                    // When sz is empty and the 0107 total is over 100,000, the rest of this branch
                    // is skipped. Every line-item key below then keeps the value it held before
                    // this call. Example: sz = "" and a total of 100,000.01 takes this path, while
                    // exactly 100,000 does not.
                    if (sz == "" && blzjf > 100000)
                    {
                        // Only the TZ branch writes this property before recording the message.
                        // The non-TZ branch below records the message alone.
                        c.SetValue(ResourceStrings.Get(20192), ResourceStrings.Get(21536), "截留");
                        // The message goes to listHc and the method still returns an empty string,
                        // so callers must check listHc to see this case.
                        listHc.Add(ResourceStrings.Get(285132));
                    }
                    else
                    {
                        //保留类型：直接费
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(132466)].Blsz = blzjf;

                        //保留类型：人工费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0202")
                            .Sum(s => s.Hj);
                        // Each Blsz is overwritten, not added to, so repeated runs give the same
                        // result for the same input.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199684)].Blsz = blzjf;

                        //保留类型：材料费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0203")
                            .Sum(s => s.Hj);
                        // The 199354, 199390 and 199720 values written here and just below are the
                        // three inputs of the 257724 total. All three must be stored before that
                        // sum is formed. The labour value written to 199684 above is not part of
                        // that total.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199354)].Blsz = blzjf;

                        //保留类型：机械费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0204")
                            .Sum(s => s.Hj);
                        // Sum over an empty match gives zero, so a project with no 0204 rows
                        // stores 0 here and the total below still adds up.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199390)].Blsz = blzjf;

                        //保留类型：管理费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0205")
                            .Sum(s => s.Hj);
                        // Example for the 257724 total: materials 30,000, machinery 8,000 and
                        // management 2,000 give 40,000, because each input is read back from the
                        // table after it is written.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199720)].Blsz = blzjf;

                        //保留类型：合计
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(257724)].Blsz =
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199354)].Blsz +
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199390)].Blsz +
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199720)].Blsz;

                        ///定额人材机直接
                        //预算直接费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0107DJ")
                            .Sum(s => s.Hj);
                        // The same 0107DJ sum goes into two keys. The second key is a running
                        // total that the measure-item block below adds to.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199426)].Blsz = blzjf;
                        // This assignment must run before the measure-item block. There the same
                        // key is increased by the measure-item 0107DJ sum, so line items plus
                        // measure items end up in it.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(257760)].Blsz = blzjf;

                        //人工费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0202DJ")
                            .Sum(s => s.Hj);
                        // Each DJ code in this run is summed with an exact equality test. A Blbh
                        // with extra characters around the code is therefore not counted, and a
                        // null Blbh does not throw.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199756)].Blsz = blzjf;

                        //材料费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0203DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199792)].Blsz = blzjf;

                        //发承包材料
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0303DJ")
                            .Sum(s => s.Hj);
                        // The 0303DJ sum is kept in its own key, and none of the totals this
                        // method forms reads that key.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199828)].Blsz = blzjf;

                        //机械费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0204DJ")
                            .Sum(s => s.Hj);
                        // This is the exact-code sum for 0204DJ. The Contains("0204DJ") query
                        // further down matches these rows too, so the same Hj also reaches the
                        // 285510 key.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285176)].Blsz = blzjf;

                        //单独计价的-机上
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0024DJ")
                            .Sum(s => s.Hj);
                        // The first of the three separately priced machine values that the 285288
                        // total adds together.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285204)].Blsz = blzjf;

                        //单独计价的-机上人工费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0024RGFDJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285232)].Blsz = blzjf;

                        //单独计价的-机上材料费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0024CLFDJ")
                            .Sum(s => s.Hj);
                        // Last input of the 285288 total below. Example: 1,000 for 0024DJ, 300 for
                        // 0024RGFDJ and 200 for 0024CLFDJ give 1,500.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285260)].Blsz = blzjf;

                        //合计
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285288)].Blsz =
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285204)].Blsz +
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285232)].Blsz +
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285260)].Blsz;

                        ///其中
                        //人工
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0202DJ" || w.Blbh == "0024RGFDJ")
                            .Sum(s => s.Hj);
                        // One pass sums two codes. Because Blbh is tested for equality, a row
                        // matches at most one of them and is counted once. Example: 0202DJ rows of
                        // 6,000 and 0024RGFDJ rows of 300 store 6,300.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285316)].Blsz = blzjf;
                        //材料
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0203DJ" || w.Blbh == "0024CLFDJ")
                            .Sum(s => s.Hj);
                        // Same two-code pattern as the labour value above: the 0203DJ material sum
                        // plus the 0024CLFDJ separately priced machine-material sum.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285344)].Blsz = blzjf;
                        ///机上5项
                        //四大材料
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "01240103DJ" || w.Blbh == "01240201DJ" ||
                                                                      w.Blbh == "03240101DJ" || w.Blbh == "03240102DJ" ||
                                                                      w.Blbh == "03240205DJ")
                            .Sum(s => s.Hj);
                        // Five exact codes feed one key. A row with any of them adds its Hj once,
                        // and a code outside the five is not counted, even if it differs by a
                        // single character.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285372)].Blsz = blzjf;

                        //汽油
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "01240105DJ" || w.Blbh == "03240203DJ")
                            .Sum(s => s.Hj);
                        // Two codes, one from the 0124 group and one from the 0324 group, are
                        // added into a single key.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285400)].Blsz = blzjf;
                        //柴油
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "03240204DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285426)].Blsz = blzjf;
                        //电
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "01240204DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285454)].Blsz = blzjf;
                        //水
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "01240205DJ")
                            .Sum(s => s.Hj);
                        // This 01240205DJ value becomes the first input of the 285566 machinery
                        // total below, so it must be written before that sum.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285482)].Blsz = blzjf;

                        //其他机上
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh.Contains("0204DJ"))
                            .Sum(s => s.Hj);
                        // Contains matches every Blbh that has 0204DJ anywhere inside it, the
                        // exact 0204DJ code included. Unlike the equality tests, Contains throws
                        // on a null Blbh, and the catch at the end then returns that exception's
                        // message.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285510)].Blsz = blzjf;

                        //分摊的机械进退场
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh.Contains("0504")).Sum(s => s.Hj);
                        // Contains("0504") takes any code with 0504 inside it, whatever comes
                        // before or after. Like the previous query, it throws on a null Blbh.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285538)].Blsz = blzjf;

                        //合计--机械费
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285566)].Blsz =
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285482)].Blsz +
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285510)].Blsz +
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285538)].Blsz;

                        // The machinery total just above adds the 285482 (01240205DJ), 285510 and
                        // 285538 keys. Example: 500 + 9,000 + 700 = 10,200. The 285372, 285400,
                        // 285426 and 285454 keys written earlier are not among its inputs.
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0205DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285594)].Blsz = blzjf;

                        //安全文明施工费合计
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0205GF1DJ")
                            .Sum(s => s.Hj);
                        // The GF-numbered DJ codes are each summed on their own, and this method
                        // forms no total of them.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285622)].Blsz = blzjf;

                        //环境保护费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0205GF2DJ").Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285650)].Blsz = blzjf;
                        //人工费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0205GF3DJ").Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285678)].Blsz = blzjf;

                        // The 0205GF9DJ sum is stored by itself in the 285704 key and nothing
                        // later in this method reads that key.
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0205GF9DJ").Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285704)].Blsz = blzjf;
                    }
                }
                else
                {
                    //类别人材机

                    //保留类型：预算直接费
                    blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0107").Sum(s => s.Hj);
                    // Same over-100,000 check as the TZ branch, but this branch only records the
                    // message and writes no property.
                    if (sz == "" && blzjf > 100000)
                    {
                        // Because no property is written here, a value stored by an earlier TZ run
                        // in that property stays as it was. The line-item keys also keep their
                        // earlier values, as in the TZ branch.
                        listHc.Add(ResourceStrings.Get(285132));
                    }
                    else
                    {
                        //保留类型：直接费
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(132466)].Blsz = blzjf;
                        //保留类型：人工费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0202").Sum(s => s.Hj);
                        // The rest of this branch uses the same codes and keys as the TZ branch,
                        // one for one. A change to one branch needs the same change in the other,
                        // or the result would depend on the pricing method.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199684)].Blsz = blzjf;
                        //保留类型：材料费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0203").Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199354)].Blsz = blzjf;
                        //保留类型：机械费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0204").Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199390)].Blsz = blzjf;
                        //保留类型：管理费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0205").Sum(s => s.Hj);
                        // With the three inputs stored, the 257724 total below is formed the same
                        // way as in the TZ branch. Example: 30,000 + 8,000 + 2,000 = 40,000.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199720)].Blsz = blzjf;
                        //保留类型：合计
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(257724)].Blsz =
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199354)].Blsz +
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199390)].Blsz +
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199720)].Blsz;

                        ///定额人材机直接
                        //预算直接费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0107DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199426)].Blsz = blzjf;
                        // Must stay ahead of the measure-item addition below, for the same reason
                        // as in the TZ branch.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(257760)].Blsz = blzjf;
                        //人工费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0202DJ")
                            .Sum(s => s.Hj);
                        // The remaining assignments mirror the TZ branch. The 285176 key again
                        // gets only the exact 0204DJ code, while the 285510 key further down uses
                        // Contains.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199756)].Blsz = blzjf;
                        //材料费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0203DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199792)].Blsz = blzjf;
                        //发承包材料
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0303DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199828)].Blsz = blzjf;
                        //机械费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0204DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285176)].Blsz = blzjf;
                        //单独计价的-机上
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0024DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285204)].Blsz = blzjf;
                        //单独计价的-机上人工费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0024RGFDJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285232)].Blsz = blzjf;
                        //单独计价的-机上材料费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0024CLFDJ")
                            .Sum(s => s.Hj);
                        // Last input of the 285288 total, as in the TZ branch.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285260)].Blsz = blzjf;
                        //合计
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285288)].Blsz =
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285204)].Blsz +
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285232)].Blsz +
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285260)].Blsz;

                        ///其中
                        //人工
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0202DJ" || w.Blbh == "0024RGFDJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285316)].Blsz = blzjf;
                        //材料
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0203DJ" || w.Blbh == "0024CLFDJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285344)].Blsz = blzjf;
                        ///机上5项
                        //四大材料
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "01240103DJ" || w.Blbh == "01240201DJ" ||
                                                                      w.Blbh == "03240101DJ" || w.Blbh == "03240102DJ" ||
                                                                      w.Blbh == "03240205DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285372)].Blsz = blzjf;
                        //汽油
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "01240105DJ" || w.Blbh == "03240203DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285400)].Blsz = blzjf;
                        //柴油
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "03240204DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285426)].Blsz = blzjf;
                        //电
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "01240204DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285454)].Blsz = blzjf;
                        //水
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "01240205DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285482)].Blsz = blzjf;

                        //其他机上
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh.Contains("0204DJ"))
                            .Sum(s => s.Hj);
                        // Same Contains matching as in the TZ branch, so a null Blbh here also
                        // ends the step through the catch.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285510)].Blsz = blzjf;

                        //分摊的机械进退场
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh.Contains("0504")).Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285538)].Blsz = blzjf;

                        //合计--机械费
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285566)].Blsz =
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285482)].Blsz +
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285510)].Blsz +
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285538)].Blsz;

                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0205DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285594)].Blsz = blzjf;

                        //安全文明施工费合计
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0205GF1DJ").Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285622)].Blsz = blzjf;
                        //环境保护费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0205GF2DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285650)].Blsz = blzjf;
                        //人工费
                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0205GF3DJ")
                            .Sum(s => s.Hj);
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285678)].Blsz = blzjf;

                        blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0205GF9DJ")
                            .Sum(s => s.Hj);
                        // This is the last write of the non-TZ line-item branch. After it both
                        // branches have set the same 31 keys.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285704)].Blsz = blzjf;
                    }
                }

                //单价措施项目
                if (c.GetValue(ResourceStrings.Get(20192), ResourceStrings.Get(21858)) ==
                    ((int) EnumJJFF.TZ).ToString())
                {
                    //保留类型：直接费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0107").Sum(s => s.Hj);
                    // Measure-item keys differ from the line-item keys above, so the two sources
                    // are kept apart except in 257760.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(221560)].Blsz = blzjf;
                    //保留类型：人工费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0202").Sum(s => s.Hj);
                    // The measure-item labour sum goes to the 199702 key and is not part of the
                    // 257742 total below.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199702)].Blsz = blzjf;
                    //保留类型：材料费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0203").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199372)].Blsz = blzjf;
                    //保留类型：机械费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0204").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199408)].Blsz = blzjf;
                    //保留类型：管理费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205").Sum(s => s.Hj);
                    // Last input of the 257742 total below, the measure counterpart of 257724.
                    // Example: 4,000 + 1,500 + 500 = 6,000.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199738)].Blsz = blzjf;
                    //保留类型：合计
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(257742)].Blsz =
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199372)].Blsz +
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199408)].Blsz +
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199738)].Blsz;
                    //预算直接费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0107DJ").Sum(s => s.Hj);
                    // The 199444 key keeps the measure-item 0107DJ sum on its own. The next
                    // statement adds the same value into the running total.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199444)].Blsz = blzjf;
                    // Adds to the value written by the line-item block rather than replacing it.
                    // Example: 120,000 from line items + 15,000 from measure items = 135,000.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(257760)].Blsz =
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(257760)].Blsz + blzjf;
                    //人工费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0202DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199774)].Blsz = blzjf;
                    //材料费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0203DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199810)].Blsz = blzjf;
                    //发承包材料
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0303DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199844)].Blsz = blzjf;
                    //机械费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0204DJ").Sum(s => s.Hj);
                    // The measure branch has no Contains("0204DJ") or Contains("0504") query.
                    // Measure-item machinery is therefore stored only under the exact codes.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285732)].Blsz = blzjf;
                    //单独计价的-机上
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0024DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285760)].Blsz = blzjf;
                    //单独计价的-机上人工费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0024RGFDJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285788)].Blsz = blzjf;
                    //单独计价的-机上材料费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0024CLFDJ").Sum(s => s.Hj);
                    // Last input of the 285844 total below. Example: 800 + 120 + 80 = 1,000.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285816)].Blsz = blzjf;
                    //合计
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285844)].Blsz =
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285760)].Blsz +
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285788)].Blsz +
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285816)].Blsz;
                    //人工
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0202DJ" || w.Blbh == "0024RGFDJ")
                        .Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285872)].Blsz = blzjf;
                    //材料
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0203DJ" || w.Blbh == "0024CLFDJ")
                        .Sum(s => s.Hj);
                    // Measure-item materials plus separately priced machine materials, summed in
                    // one pass with equality tests.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285900)].Blsz = blzjf;
                    //四大材料
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "01240103DJ" || w.Blbh == "01240201DJ" ||
                                                                    w.Blbh == "03240101DJ" || w.Blbh == "03240102DJ" ||
                                                                    w.Blbh == "03240205DJ")
                        .Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285928)].Blsz = blzjf;
                    //汽油
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "01240105DJ" || w.Blbh == "03240203DJ")
                        .Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285956)].Blsz = blzjf;
                    //柴油
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "03240204DJ").Sum(s => s.Hj);
                    // Measure items get the four-material, petrol and diesel keys but no
                    // electricity or water keys.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285982)].Blsz = blzjf;
                    //夜间施工费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205QT1DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286010)].Blsz = blzjf;
                    //二次搬运费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205QT2DJ").Sum(s => s.Hj);
                    // The QT1 and QT2 values are stored but left out of the 286150 total below.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286038)].Blsz = blzjf;
                    //冬雨季施工增加费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205QT3DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286066)].Blsz = blzjf;
                    //工程定位复测费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205QT4DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286094)].Blsz = blzjf;
                    //特殊地区施工增加费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205QT5DJ").Sum(s => s.Hj);
                    // Last input of the 286150 total below. Example: QT3 400, QT4 150 and QT5 50
                    // give 600.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286122)].Blsz = blzjf;
                    // Adds only the last three QT values (QT3, QT4 and QT5); QT1 and QT2 are not
                    // included.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286150)].Blsz =
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286066)].Blsz +
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286094)].Blsz +
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286122)].Blsz;

                    //其中---安全文明施工费/临时设施费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205GF4DJ").Sum(s => s.Hj);
                    // The GF4 to GF8 DJ codes each fill their own key, and no total of them is
                    // formed here.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286178)].Blsz = blzjf;
                    //脚手架费用
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205GF5DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286206)].Blsz = blzjf;
                    //已完工程及设备保护费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205GF6DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286234)].Blsz = blzjf;
                    //施工排污费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205GF7DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286262)].Blsz = blzjf;
                    //特、二级安全施工，文明施工费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205GF8DJ").Sum(s => s.Hj);
                    // This is the last write of the TZ measure branch. It leaves the same key set
                    // that the non-TZ branch fills.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286288)].Blsz = blzjf;
                }
                else
                {
                    //保留类型：直接费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0107").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(221560)].Blsz = blzjf;
                    //保留类型：人工费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0202").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199702)].Blsz = blzjf;
                    //保留类型：材料费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0203").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199372)].Blsz = blzjf;
                    //保留类型：机械费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0204").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199408)].Blsz = blzjf;
                    //保留类型：管理费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199738)].Blsz = blzjf;
                    //保留类型：合计
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(257742)].Blsz =
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199372)].Blsz +
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199408)].Blsz +
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199738)].Blsz;
                    //预算直接费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0107DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199444)].Blsz = blzjf;
                    // Same accumulation into 257760 as in the TZ branch.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(257760)].Blsz =
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(257760)].Blsz + blzjf;
                    //人工费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0202DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199774)].Blsz = blzjf;
                    //材料费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0203DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199810)].Blsz = blzjf;
                    //发承包材料
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0303DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(199844)].Blsz = blzjf;
                    //柴油
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "03240204DJ").Sum(s => s.Hj);
                    // This branch writes the same keys as the TZ branch but in another order. The
                    // 285982 and 286288 keys are each set twice from the same query, so their
                    // final values equal those of the TZ branch.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285982)].Blsz = blzjf;
                    //特、二级安全施工，文明施工费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205GF8DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286288)].Blsz = blzjf;
                    //夜间施工费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205QT1DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286010)].Blsz = blzjf;
                    //机械费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0204DJ").Sum(s => s.Hj);
                    // The exact 0204DJ measure-item sum, as in the TZ branch, stored in the 285732
                    // key.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285732)].Blsz = blzjf;
                    //单独计价的-机上
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0024DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285760)].Blsz = blzjf;
                    //单独计价的-机上人工费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0024RGFDJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285788)].Blsz = blzjf;
                    //单独计价的-机上材料费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0024CLFDJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285816)].Blsz = blzjf;
                    //合计
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285844)].Blsz =
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285760)].Blsz +
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285788)].Blsz +
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285816)].Blsz;
                    //人工
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0202DJ" || w.Blbh == "0024RGFDJ")
                        .Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285872)].Blsz = blzjf;
                    //材料
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0203DJ" || w.Blbh == "0024CLFDJ")
                        .Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285900)].Blsz = blzjf;
                    //四大材料
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "01240103DJ" || w.Blbh == "01240201DJ" ||
                                                                    w.Blbh == "03240101DJ" || w.Blbh == "03240102DJ" ||
                                                                    w.Blbh == "03240205DJ")
                        .Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285928)].Blsz = blzjf;
                    //汽油
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "01240105DJ" || w.Blbh == "03240203DJ")
                        .Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285956)].Blsz = blzjf;
                    //柴油
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "03240204DJ").Sum(s => s.Hj);
                    // Second write to the 285982 key with the same query, so the value does not
                    // change.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(285982)].Blsz = blzjf;
                    //二次搬运费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205QT2DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286038)].Blsz = blzjf;
                    //冬雨季施工增加费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205QT3DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286066)].Blsz = blzjf;
                    //工程定位复测费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205QT4DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286094)].Blsz = blzjf;
                    //特殊地区施工增加费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205QT5DJ").Sum(s => s.Hj);
                    // Last input of the 286150 total, matching the TZ branch's three-term sum.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286122)].Blsz = blzjf;
                    // Same three-term sum as in the TZ branch.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286150)].Blsz =
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286066)].Blsz +
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286094)].Blsz +
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286122)].Blsz;
                    ///其中---安全文明施工费/临时设施费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205GF4DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286178)].Blsz = blzjf;
                    //脚手架费用
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205GF5DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286206)].Blsz = blzjf;
                    //已完工程及设备保护费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205GF6DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286234)].Blsz = blzjf;
                    //施工排污费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205GF7DJ").Sum(s => s.Hj);
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286262)].Blsz = blzjf;
                    //特、二级安全施工，文明施工费
                    blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0205GF8DJ").Sum(s => s.Hj);
                    // Second write to the 286288 key with the same query, so its value is
                    // unchanged.
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286288)].Blsz = blzjf;
                }

                ///保留类型：预算价
                blzjf = c.dwgc_data.gZhys.gDicFbfx.Union(c.dwgc_data.gZhys.gDicDjCsxm)
                    .Where(w => w.Blbh == "0107RGF" || w.Blbh == "0107CLF" || w.Blbh == "0107JXF" ||
                                w.Blbh == "0107SBF" || w.Blbh == "0107AQWMSGF" || w.Blbh == "0107HJBHF" ||
                                w.Blbh == "0107RGF" || w.Blbh == "0107YJSGF" || w.Blbh == "0107KSF" ||
                                w.Blbh == "0107GCDWF" || w.Blbh == "0107GFCQTSR" || w.Blbh == "0107LSSSF" ||
                                w.Blbh == "0107SHSSF" || w.Blbh == "0107GQDSGZJF" || w.Blbh == "0107EJJSF" ||
                                w.Blbh == "0107WBFX" || w.Blbh == "0107WBJSF" || w.Blbh == "0107JJCSF" ||
                                w.Blbh == "0107XDCQR" || w.Blbh == "0107GLFAT_AZF" || w.Blbh == "0107GLFAT_QTF" ||
                                w.Blbh == "0107QYGGLF" || w.Blbh == "0107ZCYSBCF")
                    .Sum(s => s.Hj);
                // Budget-price total over both lists, using the listed 0107 codes.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286316)].Blsz = blzjf;
                //保留类型：预算价_人工费
                blzjf = c.dwgc_data.gZhys.gDicFbfx.Union(c.dwgc_data.gZhys.gDicDjCsxm)
                    .Where(w => w.Blbh == "0107RGF" || w.Blbh == "0107DJRGF")
                    .Sum(s => s.Hj);
                // Union merges the two lists with set semantics. It drops repeated elements by the
                // element type's equality, so an item present in both lists, or twice in one, adds
                // its Hj only once. Example: 0107RGF rows of 3,000 and 0107DJRGF rows of 500 store
                // 3,500.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(265520)].Blsz = blzjf;
                //其他材料
                blzjf = c.dwgc_data.gZhys.gDicFbfx
                    .Where(w => w.Blbh == "0107CLF" || w.Blbh == "0107DJCLF")
                    .Sum(s => s.Hj);
                // Line-item material sum. It is kept in fbfxCl so the parts subtracted below leave
                // the other-material remainder.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286330)].Blsz = blzjf;
                // Starting value for the remainder stored at 286458.
                fbfxCl = blzjf;
                // Same two codes as the line-item query above, read from measure items only. The
                // 286330 and 286350 keys together cover both lists without going through Union.
                blzjf = c.dwgc_data.gZhys.gDicDjCsxm
                    .Where(w => w.Blbh == "0107CLF" || w.Blbh == "0107DJCLF")
                    .Sum(s => s.Hj);
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286350)].Blsz = blzjf;
                // Starting value for the measure-item remainder stored at 286556.
                csxmCl = blzjf;
                //机上人工
                blzjf = c.dwgc_data.gZhys.gDicFbfx.Union(c.dwgc_data.gZhys.gDicDjCsxm)
                    .Where(w => w.Blbh == "0107JXFRGF" || w.Blbh == "0107DJJSRGF")
                    .Sum(s => s.Hj);
                // Machine labour is summed over both lists in one Union. The machine-material
                // queries below are split by list instead, because each one feeds its own
                // remainder.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286370)].Blsz = blzjf;
                //机上材料
                blzjf = c.dwgc_data.gZhys.gDicFbfx
                    .Where(w => w.Blbh == "0107JXFCLF" || w.Blbh == "0107DJJSCLF")
                    .Sum(s => s.Hj);
                // This is the first of the three parts taken from the line-item material total.
                // Its key is written before the subtraction, so the stored part is positive even
                // when the remainder ends up negative.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286386)].Blsz = blzjf;
                // Example: 0107CLF/DJCLF = 5,000, machine material 800, equipment 1,200,
                // main-material transport 300. The remainder is 5,000 − 800 − 1,200 − 300 = 2,700.
                // The result can go negative if the parts exceed the material sum.
                fbfxCl -= blzjf;
                // The second part: 0107SBF rows from line items only.
                blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0107SBF").Sum(s => s.Hj);
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286410)].Blsz = blzjf;
                fbfxCl -= blzjf;
                // The third part: 0107ZCYSBCF rows from line items only.
                blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0107ZCYSBCF").Sum(s => s.Hj);
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286434)].Blsz = blzjf;
                fbfxCl -= blzjf;
                // The remainder is written only after all three subtractions, so this line must
                // stay last in the sequence.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286458)].Blsz = fbfxCl;
                // Measure-item machine material starts the measure subtraction chain. Its key is
                // separate from the line-item 286386 key.
                blzjf = c.dwgc_data.gZhys.gDicDjCsxm
                    .Where(w => w.Blbh == "0107JXFCLF" || w.Blbh == "0107DJJSCLF")
                    .Sum(s => s.Hj);
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286484)].Blsz = blzjf;
                // Same subtraction chain as for line items, applied to the measure-item material
                // sum.
                csxmCl -= blzjf;
                // Second measure-item part, 0107SBF.
                blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0107SBF").Sum(s => s.Hj);
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286508)].Blsz = blzjf;
                csxmCl -= blzjf;
                // Third measure-item part, 0107ZCYSBCF.
                blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0107ZCYSBCF").Sum(s => s.Hj);
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286532)].Blsz = blzjf;
                csxmCl -= blzjf;
                // Written after its three subtractions, like 286458.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286556)].Blsz = csxmCl;
                // The 0107AQWMSGF, 0107HJBHF and 0107LSSSF codes are also in the budget-price
                // query of the 286316 key. Their Hj therefore counts both there and in these three
                // keys.
                blzjf = c.dwgc_data.gZhys.gDicFbfx.Union(c.dwgc_data.gZhys.gDicDjCsxm)
                    .Where(w => w.Blbh == "0107AQWMSGF")
                    .Sum(s => s.Hj);
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286582)].Blsz = blzjf;
                blzjf = c.dwgc_data.gZhys.gDicFbfx.Union(c.dwgc_data.gZhys.gDicDjCsxm)
                    .Where(w => w.Blbh == "0107HJBHF")
                    .Sum(s => s.Hj);
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286604)].Blsz = blzjf;
                blzjf = c.dwgc_data.gZhys.gDicFbfx.Union(c.dwgc_data.gZhys.gDicDjCsxm)
                    .Where(w => w.Blbh == "0107LSSSF")
                    .Sum(s => s.Hj);
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286622)].Blsz = blzjf;
                // These six keys are reset to zero because the loops below only add to them.
                // Without the reset, values from an earlier run would be counted again.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286640)].Blsz = decimal.Zero;
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286664)].Blsz = decimal.Zero;
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286686)].Blsz = decimal.Zero;
                // The 286704, 286728 and 286750 keys are the measure-item counterparts of the
                // 286640, 286664 and 286686 keys. They are reset here together with them.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286704)].Blsz = decimal.Zero;
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286728)].Blsz = decimal.Zero;
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286750)].Blsz = decimal.Zero;

                // The property is read again here and compared as text with the enum's integer
                // written as a string. Any other stored text, including extra spaces, takes the
                // non-TZ branch.
                if (c.GetValue(ResourceStrings.Get(20192), ResourceStrings.Get(21858)) ==
                    ((int) EnumJJFF.TZ).ToString())
                {
                    // Only items with Cxbh "12" and Blbh 0101, 0201 or 0202 are read here. GroupBy
                    // gives at most one group per Blbh.
                    var list1 = c.dwgc_data.gZhys.gDicFbfx
                        .Where(w => w.Cxbh == "12" && (w.Blbh == "0101" || w.Blbh == "0201" || w.Blbh == "0202"))
                        .GroupBy(g => g.Blbh, (k, g) => new { Gzlx = k, hj = g.Sum(s => s.Hj) });
                    // The query runs when the loop enumerates it. At most three groups come out,
                    // one for each code present. Example: 0101 rows of 2,000 and 500 form a single
                    // group with hj 2,500.
                    foreach (var lis in list1)
                    {
                        // A group whose Blbh matches neither of the two resource keys falls into
                        // the last key.
                        if (lis.Gzlx == ResourceStrings.Get(286768))
                        {
                            // Adds rather than assigns, so this relies on the reset to zero done
                            // just before the branch.
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286640)].Blsz += lis.hj;
                        }
                        else if (lis.Gzlx == ResourceStrings.Get(286782))
                        {
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286664)].Blsz += lis.hj;
                        }
                        else
                        {
                            // Any group whose Blbh equals neither resource string ends up here. If
                            // both strings match none of the three codes, all three groups are
                            // added into this key.
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286686)].Blsz += lis.hj;
                        }
                    }
                    // The same split is applied to measure items, which go into a separate set of
                    // three keys.
                    list1 = c.dwgc_data.gZhys.gDicDjCsxm
                        .Where(w => w.Cxbh == "12" && (w.Blbh == "0101" || w.Blbh == "0201" || w.Blbh == "0202"))
                        .GroupBy(g => g.Blbh, (k, g) => new { Gzlx = k, hj = g.Sum(s => s.Hj) });
                    // The measure-item query is enumerated here. It uses the same Cxbh "12" filter
                    // and the same three codes as the line-item loop.
                    foreach (var lis in list1)
                    {
                        if (lis.Gzlx == ResourceStrings.Get(286768))
                        {
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286704)].Blsz += lis.hj;
                        }
                        else if (lis.Gzlx == ResourceStrings.Get(286782))
                        {
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286728)].Blsz += lis.hj;
                        }
                        else
                        {
                            // The measure-item fallback key, filled under the same rule as the
                            // line-item fallback.
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286750)].Blsz += lis.hj;
                        }
                    }
                }
                else
                {
                    // Same grouping as the TZ branch. The two branches fill the same keys the same
                    // way.
                    var list1 = c.dwgc_data.gZhys.gDicFbfx
                        .Where(
                            w => w.Cxbh == "12" && (w.Blbh == "0101" || w.Blbh == "0201" || w.Blbh == "0202"))
                        .GroupBy(g => g.Blbh, (k, g) => new { Gzlx = k, hj = g.Sum(s => s.Hj) });
                    // The addition is written out in full rather than with +=, which gives the
                    // same result as the TZ branch.
                    foreach (var lis in list1)
                    {
                        if (lis.Gzlx == ResourceStrings.Get(286768))
                        {
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286640)].Blsz =
                                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286640)].Blsz + lis.hj;
                        }
                        else if (lis.Gzlx == ResourceStrings.Get(286782))
                        {
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286664)].Blsz =
                                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286664)].Blsz + lis.hj;
                        }
                        else
                        {
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286686)].Blsz =
                                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286686)].Blsz + lis.hj;
                        }
                    }
                    // Same measure-item grouping as in the TZ branch.
                    list1 = c.dwgc_data.gZhys.gDicDjCsxm
                        .Where(w => w.Cxbh == "12" && (w.Blbh == "0101" || w.Blbh == "0201" || w.Blbh == "0202"))
                        .GroupBy(g => g.Blbh, (k, g) => new { Gzlx = k, hj = g.Sum(s => s.Hj) });
                    foreach (var lis in list1)
                    {
                        if (lis.Gzlx == ResourceStrings.Get(286768))
                        {
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286704)].Blsz =
                                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286704)].Blsz + lis.hj;
                        }
                        else if (lis.Gzlx == ResourceStrings.Get(286782))
                        {
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286728)].Blsz =
                                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286728)].Blsz + lis.hj;
                        }
                        else
                        {
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286750)].Blsz =
                                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286750)].Blsz + lis.hj;
                        }
                    }
                }

                //人工费合计按施工规则计算
                blzjf = c.dwgc_data.gZhys.gDicFbfx.Union(c.dwgc_data.gZhys.gDicDjCsxm)
                    .Where(w => w.Blbh == "0101" || w.Blbh == "0201" || w.Blbh == "0202")
                    .Sum(s => s.Hj);
                // No Cxbh filter is applied here. This total covers every 0101, 0201 and 0202 row
                // in both lists, including the Cxbh "12" rows split above, with duplicates removed
                // by Union.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(265494)].Blsz = blzjf;
                // Also stored as a property, as invariant-culture text, so the decimal separator
                // is always "." whatever the system locale. Example: 1234.5 is stored as "1234.5".
                c.SetValue(ResourceStrings.Get(20192), ResourceStrings.Get(286794), blzjf.ToString(CultureInfo.InvariantCulture));
                //预算价人工费
                blzjf = c.dwgc_data.gZhys.gDicFbfx.Where(w => w.Blbh == "0107RGF")
                    .Sum(s => s.Hj);
                // Only line items are summed here; measure items are not included.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286804)].Blsz = blzjf;
                //费用汇总-不计入材料费的合计
                blzjf = c.dwgc_data.gZhys.gDicDjCsxm.Where(w => w.Blbh == "0107BJJ" || w.Blbh == "0107DJRJCLF")
                    .Sum(s => s.Hj);
                // Only measure items are summed here, with two codes in one pass.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286828)].Blsz = blzjf;
                // Reset to zero because the loops below only add to these keys, including the loop
                // for level-1 items.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286852)].Blsz = decimal.Zero;
                // The 286852 and 286876 keys receive quantities from two loops: the grouped rows
                // first, then the level-1 rows.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286876)].Blsz = decimal.Zero;

                // Main-material quantities are grouped by code, specialty, bill number, price,
                // wear rate, bill kind and FlowID. Rows that agree on all of these are merged and
                // their De_QE values are added together.
                var list2 = c.dwgc_data.gZhys.gDicDezc
                    .Where(w => w.De_TypeLb == "0" || w.De_TypeLb == "2")
                    .GroupBy(g => new { g.De_Code, g.DePrice.Zybj, g.Qddh, g.Xxj, g.Zygl, g.DeParent.Qdlb, g.FlowID },
                        (k, g) => new
                        {
                            Key = k,
                            sl = g.Sum(s => s.De_QE)
                        });
                // Both list2 and list are deferred queries, so the grouping runs as this loop
                // starts. A row with a null DePrice or DeParent throws at that point, and the
                // catch returns its message. Rows of other types, such as De_TypeLb "1", are left
                // out.
                foreach (var lis in list2)
                {
                    // Qdlb 0 goes to the first key; every other Qdlb goes to the second.
                    if (lis.Key.Qdlb == 0)
                    {
                        // The running total is rounded after every addition, to PreZgr places.
                        // Example with 2 places: 0.004 + 0.004 adds up to 0.00, not 0.01.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286852)].Blsz =
                            (c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286852)].Blsz + lis.sl)
                            .Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZgr);
                    }
                    else
                    {
                        // Every other Qdlb value adds here, with rounding to PreZgr places after
                        // each addition, as in the Qdlb 0 case.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286876)].Blsz =
                            (c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286876)].Blsz + lis.sl)
                            .Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZgr);
                    }
                }

                //其中定额计劈的2层数据
                var list = c.dwgc_data.gZhys.gDicDezc.Where(w => w.De_Level == 1);
                // The level-1 rows are read without the De_TypeLb filter used for list2. Their
                // quantity comes from GetZcSl(lis, 1) instead of De_QE.
                foreach (var lis in list)
                {
                    // lis.DeParent is read without a null check, so every level-1 row must have a
                    // parent.
                    if (lis.DeParent.Qdlb == 0)
                    {
                        // The sum is rounded after each row, as in the grouped loop, so the order
                        // of rows can change the rounded total.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286852)].Blsz =
                            (c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286852)].Blsz + GetZcSl(lis, 1))
                            .Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZgr);
                    }
                    else
                    {
                        // Level-1 rows whose parent Qdlb is not 0 add their GetZcSl quantity here.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286876)].Blsz =
                            (c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286876)].Blsz + GetZcSl(lis, 1))
                            .Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZgr);
                    }
                }

                // This is the same 0101 summary total that is stored again at 286992 below.
                blzjf = c.dwgc_data.gGchz.gDicRcjHz.Where(w => w.Blbh == "0101").Sum(s => s.Hj);
                // Stores the 0101 total of the resource summary.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(265504)].Blsz = blzjf;
                // Reset to zero because the amount loops below only add to these keys.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286900)].Blsz = decimal.Zero;
                // The amount keys are kept apart from the quantity keys above, so the totals and
                // the quantity sums stay separate.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286926)].Blsz = decimal.Zero;

                // This grouping is built the same way as list2 above, but here it feeds amounts
                // rather than quantities.
                list2 = c.dwgc_data.gZhys.gDicDezc
                    .Where(w => w.De_TypeLb == "0" || w.De_TypeLb == "2")
                    .GroupBy(g => new { g.De_Code, g.DePrice.Zybj, g.Qddh, g.Xxj, g.Zygl, g.DeParent.Qdlb, g.FlowID },
                        (k, g) => new
                        {
                            Key = k,
                            sl = g.Sum(s => s.De_QE)
                        });
                // The regrouped query is enumerated again here. Each group's Xxj is part of the
                // key, so rows with different prices form separate groups, each with its own price
                // × quantity amount.
                foreach (var lis in list2)
                {
                    if (lis.Key.Qdlb == 0)
                    {
                        // Each group's amount is price × quantity, rounded to PreZCXhj places
                        // before it is added. Example with 2 places: 12.345 × 3 = 37.035, which
                        // rounds to 37.04 under the Round extension's rule.
                        decimal zchj = (lis.Key.Xxj * lis.sl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                        // Rounding each group's amount before it is added means that the total is
                        // a sum of rounded amounts. Example with 2 places: 1.005 + 1.005 becomes
                        // 2.02 under half-up rounding rather than 2.01.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286900)].Blsz =
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286900)].Blsz + zchj;
                    }
                    else
                    {
                        decimal zchj = (lis.Key.Xxj * lis.sl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                        // Every other Qdlb value goes to the second amount key, rounded the same
                        // way before it is added.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286926)].Blsz =
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286926)].Blsz + zchj;
                    }
                }

                // Level-1 rows add their own price × GetZcSl quantity, rounded the same way.
                list = c.dwgc_data.gZhys.gDicDezc.Where(w => w.De_Level == 1);
                // GetZcSl(lis, 1) is called again for each level-1 row. The quantity loop above
                // and this amount loop each make their own call.
                foreach (var lis in list)
                {
                    if (lis.DeParent.Qdlb == 0)
                    {
                        // Example: Xxj 10.5 and quantity 2 give 21.00.
                        decimal zchj = (lis.Xxj * GetZcSl(lis, 1)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                        // For level-1 rows the price is taken from the row's own Xxj, not from a
                        // group key.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286900)].Blsz =
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286900)].Blsz + zchj;
                    }
                    else
                    {
                        decimal zchj = (lis.Xxj * GetZcSl(lis, 1)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                        // The amount for rows whose parent Qdlb is not 0, added after rounding to
                        // PreZCXhj places.
                        c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286926)].Blsz =
                            c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286926)].Blsz + zchj;
                    }
                }

                //人材机价差（材料价差+机械价差）
                blzjf = c.dwgc_data.gZhys.gDicFbfx.Union(c.dwgc_data.gZhys.gDicDjCsxm)
                    .Where(w => w.Blbh == "0107RCJJC" || w.Blbh == "0107DJRCJJC")
                    .Sum(s => s.Hj);
                // Price differences over both lists via Union, counting the line-item and measure
                // codes together.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286952)].Blsz = blzjf;

                // The resource-summary totals are copied by Blbh; each key gets one code.
                blzjf = c.dwgc_data.gGchz.gDicRcjHz.Where(w => w.Blbh == "0100").Sum(s => s.Hj);
                // Sum over gDicRcjHz instead of the item lists, so these values depend on the
                // resource summary being filled before this call.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286978)].Blsz = blzjf;
                blzjf = c.dwgc_data.gGchz.gDicRcjHz.Where(w => w.Blbh == "0101").Sum(s => s.Hj);
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(286992)].Blsz = blzjf;
                blzjf = c.dwgc_data.gGchz.gDicRcjHz.Where(w => w.Blbh == "0102").Sum(s => s.Hj);
                // The first assignment of the 287004 key, with the 0102 total. It must come before
                // the 0104 total is added, because that addition reads this value.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(287004)].Blsz = blzjf;
                blzjf = c.dwgc_data.gGchz.gDicRcjHz.Where(w => w.Blbh == "0104").Sum(s => s.Hj);
                // This key holds 0102 plus 0104. Example: 40,000 + 2,500 = 42,500.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(287004)].Blsz =
                    c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(287004)].Blsz + blzjf;
                blzjf = c.dwgc_data.gGchz.gDicRcjHz.Where(w => w.Blbh == "0103").Sum(s => s.Hj);
                // The 0103 total is stored by itself in the 287016 key.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(287016)].Blsz = blzjf;

                //人工费价差
                decimal blzjf1 = c.dwgc_data.gGchz.gDicZgjcl.Sum(s => s.Hj);
                // Both sums run over every gDicZgjcl row with no Blbh filter, one over Hj and one
                // over HjA. The material (0102) and machinery (0103) rows below are therefore
                // counted in these totals as well.
                decimal blzjf2 = c.dwgc_data.gGchz.gDicZgjcl.Sum(s => s.HjA);
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(172678)].Blsz = blzjf1;
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(172696)].Blsz = blzjf2;

                //材料价差（材料价差）
                blzjf = c.dwgc_data.gGchz.gDicZgjcl.Where(w => w.Blbh == "0102").Sum(s => s.Hj);
                // Only gDicZgjcl rows with Blbh 0102 are summed here.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(287032)].Blsz = blzjf;
                //机械价差（机械价差）
                blzjf = c.dwgc_data.gGchz.gDicZgjcl.Where(w => w.Blbh == "0103").Sum(s => s.Hj);
                // Only gDicZgjcl rows with Blbh 0103 are summed here.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(272122)].Blsz = blzjf;

                //暂列金额
                blzjf = c.dwgc_data.gGchz.gDicRcjHz.Where(w => w.Blbh == "0107ZLJE").Sum(s => s.Hj);
                // This is read from the resource summary, not from the item lists, with an exact
                // code.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(287056)].Blsz = blzjf;
                //计日工计价款
                blzjf = c.dwgc_data.gGchz.gDicRcjHz.Where(w => w.Blbh == "0107JRG").Sum(s => s.Hj);
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(287080)].Blsz = blzjf;
                //专业工程暂估价
                blzjf = c.dwgc_data.gZhys.gDicZjCsxm.Where(w => w.Blbh == "01071")
                    .Sum(s => s.Hj);
                // Only gDicZjCsxm rows with exactly "01071" are summed. This is the only query in
                // the method that reads that list.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(287104)].Blsz = blzjf;
                //单位工程主材暂估价
                blzjf = c.dwgc_data.gGchz.gDicDwhz.Where(w => w.Xmbh.Contains("CLZGJ"))
                    .Sum(s => s.Hj);
                // Contains matches any Xmbh with CLZGJ inside it. ZYGCZGJ does not contain CLZGJ,
                // so a row coded ZYGCZGJ is not counted here. A null Xmbh throws, and the catch
                // returns its message.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(287122)].Blsz = blzjf;
                //单位工程专业工程暂估价
                blzjf = c.dwgc_data.gGchz.gDicDwhz.Where(w => w.Xmbh.Contains("ZYGCZGJ"))
                    .Sum(s => s.Hj);
                // The last key written. Because it uses Contains on Xmbh, a row whose Xmbh holds
                // both codes would count in both this key and the one above.
                c.dwgc_data.gGchz.gDicQfbl[ResourceStrings.Get(287134)].Blsz = blzjf;

                // An empty string tells the caller the step succeeded, even when the over-100,000
                // message was added to listHc.
                return "";
            }
            catch (Exception ex)
            {
                // Any exception, including a missing dictionary key, ends the step and its message
                // is returned. Keys written before the failure keep their new values.
                return ex.Message;
            }
        }
    }
}
