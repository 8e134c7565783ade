/*
 * Renumbers material IDs (ClID) across the summary and item lists, builds summary records for the
 * special and discounted material items, and writes the "分部分项" section of the bid XML.
 * RebuildSummaryItems numbers the summary rows, marks every item with "Y", then copies real IDs
 * onto items through LINQ joins. One counter, ycljidx, runs through the whole method, so the
 * records it builds get numbers after the existing rows. WriteProjectXml turns the gDicFbfx items
 * and their children into nested elements. On any exception it reports the error and returns
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Windows.Forms;


namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class BidXmlConverter
    {
        #region Method Definitions
        /// <summary>
        /// The counter starts at 1 and each summary row takes the next value, so with three rows in
        /// gDicRcjHz they get "1" to "3" and the first record built below gets "4".
        /// </summary>
        private void RebuildSummaryItems(ZaoJia_Property zaoJia_Data = null)
        {
            int ycljidx = 1;
            foreach (var item in zaoJia_Data.dwgc_data.gGchz.gDicRcjHz)
            {
                item.ClID = (ycljidx++).ToString();
            }
            // "Y" is what an item keeps when none of the joins below finds a matching summary row;
            // a match overwrites it.
            foreach (var item in zaoJia_Data.dwgc_data.gZhys.gDicDezc)
            {
                item.ClID = "Y";
            }
            foreach (var item in zaoJia_Data.dwgc_data.gZhys.gDicQdRcj)
            {
                item.ClID = "Y";
            }

            #region 找到定额主材的材料ClID

            // This is an inner join on code, name, unit, price and category, so an item differing
            // in any one of them keeps "Y". If several summary rows share the same key, the item
            // is assigned once per row and the last one in list order wins.
            var dezcjoinrcj = (from tArm in GcDataInitial.RcjhzListBySl(zaoJia_Data)
                               join zhy in zaoJia_Data.dwgc_data.gZhys.gDicDezc on new { tArm.Bh, tArm.Mc, tArm.Dw, tArm.Xxj, tArm.RcjLbMx } equals new
                               {
                                   Bh = zhy.RcjBh,
                                   Mc = zhy.Mcgg,
                                   Dw = zhy.Dw,
                                   Xxj = zhy.Dej,
                                   RcjLbMx = zhy.Lb,
                               }
                               select new { tArm.ClID, zhy }
                               ).ToList();

            foreach (var item in dezcjoinrcj)
            {
                item.zhy.ClID = item.ClID;
            }
            #endregion

            #region 找到清单人材机的材料ClID

            // Same five-key match as above, applied to the bill item materials.
            var qdrcjjoinrcj = (from tArm in GcDataInitial.RcjhzListBySl(zaoJia_Data)
                                join zhy in zaoJia_Data.dwgc_data.gZhys.gDicQdRcj on new { tArm.Bh, tArm.Mc, tArm.Dw, tArm.Xxj, tArm.RcjLbMx } equals new
                                {
                                    Bh = zhy.RcjBh,
                                    Mc = zhy.Mcgg,
                                    Dw = zhy.Dw,
                                    Xxj = zhy.Dej,
                                    RcjLbMx = zhy.Lb,
                                }
                                select new { tArm.ClID, zhy }
                              ).ToList();

            foreach (var item in qdrcjjoinrcj)
            {
                item.zhy.ClID = item.ClID;
            }
            #endregion

            // The list is emptied so that after this call it holds only the records built below.
            LaborMaterialSummaries.Clear();
            #region 设置特别项材料机械设备费用汇总数据


            // Items flagged IsYt are grouped by code, name and category only, with Sl summed;
            // items with the same Bh, Mc and Lb and Sl 3.5 and 1.25 become one record with Sl
            // 4.75.
            var yitaDEZC = (from ss in zaoJia_Data.dwgc_data.gZhys.gDicDezc where ss.IsYt == true group ss by new { Bh = ss.RcjBh, Mc = ss.Mcgg, RcjLb = ss.Lb } into g select new { g.Key, c_Sl = g.Sum(ss => ss.Sl) }).ToList();

            foreach (var item in yitaDEZC)
            {
                var gg_data = new ZaoJia_GC_RcjHz();
                gg_data.ClID = (ycljidx++).ToString();
                gg_data.Bh = item.Key.Bh;
                gg_data.Mc = item.Key.Mc;
                // With unit "元" and both prices 1, the quantity is the money amount, which is why
                // both totals below are just Sl rounded to two places.
                gg_data.Dw = "元"; //单位
                gg_data.Dej = 1; //定额价
                gg_data.Xxj = 1; //信息价
                gg_data.Sl = item.c_Sl;
                gg_data.DeHj = (item.c_Sl).Round(2);
                gg_data.XHj = (item.c_Sl).Round(2);
                gg_data.IsZycl = false;
                gg_data.IsZg = false;
                gg_data.IsChaiFen = false;
                // RcjLbMx is 0 here, and the join below compares it with zhy.Lb, so only
                // materials whose Lb is 0 receive these ClIDs.
                gg_data.RcjLbMx = 0;
                gg_data.RcjLb = item.Key.RcjLb;
                LaborMaterialSummaries.Add(gg_data);
            }
            // At this point LaborMaterialSummaries holds only the IsYt records just built, and the
            // match ignores unit and price.
            var dezcjoinrcj2 = (from tArm in LaborMaterialSummaries join zhy in zaoJia_Data.dwgc_data.gZhys.gDicDezc on new { tArm.Bh, tArm.Mc, tArm.RcjLbMx } equals new
                                {
                                    Bh = zhy.RcjBh,
                                    Mc = zhy.Mcgg,
                                    RcjLbMx = zhy.Lb,
                                }
                                select new { tArm, zhy }
                               ).ToList();
            // Items that are not IsYt can share code, name and category with a record, so the
            // filter keeps their ClID unchanged.
            foreach (var item in dezcjoinrcj2.Where(ss => ss.zhy.IsYt == true).ToList())
            {
                item.zhy.ClID = item.tArm.ClID;
            }
            #endregion


            #region 设置特别项材料机械设备费用汇总数据 差分优惠的

            // Unlike the block above, unit and both prices are part of the key, so the same
            // material at two different prices gives two records.
            var yitaDEZC_chaifen = (from ss in zaoJia_Data.dwgc_data.gZhys.gDicDezc where ss.IsZgYt == true group ss by new { Bh = ss.RcjBh, Mc = ss.Mcgg, ss.Dw, ss.Dej, ss.Xxj, RcjLb = ss.Lb } into g select new { g.Key, c_Sl = g.Sum(ss => ss.Sl) }).ToList();

            foreach (var item in yitaDEZC_chaifen)
            {
                var gg_data = new ZaoJia_GC_RcjHz();
                gg_data.ClID = (ycljidx++).ToString();
                gg_data.Bh = item.Key.Bh;
                gg_data.Mc = item.Key.Mc;
                gg_data.Dw = item.Key.Dw; //单位
                gg_data.Dej = item.Key.Dej; //定额价
                gg_data.Xxj = item.Key.Xxj; //信息价
                gg_data.Sl = item.c_Sl;
                // Totals use the grouped prices, e.g. Dej 12.5 and Sl 4 give DeHj 50.
                gg_data.DeHj = (gg_data.Dej * gg_data.Sl).Round(2);
                gg_data.XHj = (gg_data.Xxj * gg_data.Sl).Round(2);
                gg_data.IsZycl = false;
                gg_data.IsZg = false;
                gg_data.IsChaiFen = true;
                gg_data.RcjLbMx = 0;
                gg_data.RcjLb = item.Key.RcjLb;
                LaborMaterialSummaries.Add(gg_data);
            }

            // Matches against Xxj, the same price the record was grouped by.
            var dezcjoinrcj3 = (from tArm in LaborMaterialSummaries join zhy in zaoJia_Data.dwgc_data.gZhys.gDicDezc on new { tArm.Bh, tArm.Mc, tArm.Dw, tArm.Dej, tArm.Xxj, tArm.RcjLbMx } equals new
                                {
                                    Bh = zhy.RcjBh,
                                    Mc = zhy.Mcgg,
                                    Dw = zhy.Dw,
                                    Dej = zhy.Dej,
                                    Xxj = zhy.Xxj,
                                    RcjLbMx = zhy.Lb,
                                }
                                select new { tArm, zhy }
                               ).ToList();
            // The list now also holds the IsYt records; they have unit "元" and prices of 1, so
            // they only match an item with exactly those values, and only IsZgYt items are
            // changed.
            foreach (var item in dezcjoinrcj3.Where(ss => ss.zhy.IsZgYt == true).ToList())
            {
                item.zhy.ClID = item.tArm.ClID;
            }
            #endregion
        }
        /// <summary>
        /// 生成ZB.xml
        /// </summary>
        /// <returns>true:成功。false:失败</returns>
        private bool WriteProjectXml(ref XmlDocument doc, ref XmlElement terbl, ZaoJia_Property zaoJia_Data = null)
        {
            // Elements appended before an exception stay in doc, so a false result can leave a
            // partly written section under terbl.
            try
            {
                int xh;
                XmlElement fbfx, fbfxsj, rcj, dez, qdrcj;
                fbfx = null;
                fbfxsj = null;
                rcj = null;
                dez = null;
                qdrcj = null;
                fbfx = doc.CreateElement("分部分项");
                terbl.AppendChild(fbfx);

                XmlElement lastCreateElemnent = fbfx;

                List<ZaoJia_GC_Zhys> zhysList = new List<ZaoJia_GC_Zhys>();

                // Only when an item with this name exists is its subtree handed to CollectChildren
                // with zhysList and then passed to SortYssXh.
                var bdmcodezhys = zaoJia_Data.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(ss => ss.Mc == "漫水桥工程");

                if (bdmcodezhys != null)
                {
                    CollectChildren(bdmcodezhys, zhysList);
                    GcDataInitial.SortYssXh(zhysList, true);
                }

                xh = 0;

                // Only the first item whose Mc equals ProjectCode is skipped, matched by
                // reference; when none matches, the filter compares against null and every
                // non-null item is written.
                var firstdwgczhys = zaoJia_Data.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(ss => ss.Mc == this.ProjectCode);

                foreach (ZaoJia_GC_Zhys model in zaoJia_Data.dwgc_data.gZhys.gDicFbfx.Where(ss => ss != firstdwgczhys))
                {
                    // xh counts written items from 1, so the numbering has no gap where the
                    // skipped item was.
                    xh++;
                    fbfxsj = doc.CreateElement("分部分项数据");
                    fbfx.AppendChild(fbfxsj);
                    fbfxsj.SetAttribute("xh", xh.ToString());
                    fbfxsj.SetAttribute("bh", model.Bh);
                    fbfxsj.SetAttribute("mc", model.Mc);
                    // Totals are written with two decimals, e.g. 1234.5 becomes "1234.50".
                    fbfxsj.SetAttribute("hj", string.Format("{0:0.00}", model.Zhhj));
                    fbfxsj.SetAttribute("qzf", model.Code);
                    fbfxsj.SetAttribute("jsgs", model.Jsgs);
                    fbfxsj.SetAttribute("xmlb", model.Xmlb);
                    fbfxsj.SetAttribute("bz", model.Bz); //备注

                    lastCreateElemnent = fbfxsj;
                    // An item without children gets only its own attributes.
                    if (model.Children.Count > 0)
                    {
                        // Items whose Xmlb equals this looked-up string have their children
                        // written inline; all others are passed to WriteUnitPriceNodes together
                        // with the element just created.
                        if (model.Xmlb == StringTable.StringLookup.GetString(19158))
                        {
                            dez = doc.CreateElement("定额子目");
                            lastCreateElemnent.AppendChild(dez);

                            // Declared outside the loop and set only on a match, so a child whose
                            // Code matches none of the three strings is written with the previous
                            // child's value, or empty if none came before.
                            string qdlxstr = string.Empty;
                            // Children are taken from model.Children.
                            foreach (ZaoJia_GC_Zhys deChild in model.Children)
                            {
                                qdrcj = doc.CreateElement("定额子目数据");
                                dez.AppendChild(qdrcj);
                                qdrcj.SetAttribute("mc", deChild.Mc);
                                qdrcj.SetAttribute("hj", string.Format("{0:0.00}", deChild.Zhhj));
                                string code = deChild.Code;
                                if (code == StringTable.StringLookup.GetString(150846))
                                {
                                    qdlxstr = "lexuan";
                                }
                                else if (code == StringTable.StringLookup.GetString(150854))
                                {
                                    qdlxstr = "jiaohuan";
                                }
                                else if (code == StringTable.StringLookup.GetString(150862))
                                {
                                    qdlxstr = "zidong";
                                }

                                qdrcj.SetAttribute("xmlb", qdlxstr);
                                qdrcj.SetAttribute("bz", deChild.Bz); //备注

                                // Each grandchild becomes a material element under its child
                                // element.
                                foreach (var oChild in deChild.Children)
                                {
                                    rcj = doc.CreateElement("材料机械设备");
                                    qdrcj.AppendChild(rcj);
                                    rcj.SetAttribute("bh", oChild.Bh);
                                    rcj.SetAttribute("mc", oChild.Mc);
                                    rcj.SetAttribute("dw", oChild.Dw);
                                    // Quantity, unit price and total use four decimals, e.g. 2.5
                                    // becomes "2.5000".
                                    rcj.SetAttribute("sl", string.Format("{0:0.0000}", oChild.Yssl));
                                    rcj.SetAttribute("dj", string.Format("{0:0.0000}", oChild.Zhdj));
                                    rcj.SetAttribute("hj", string.Format("{0:0.0000}", oChild.Zhhj));
                                }
                            }
                        }
                        else
                        {
                            WriteUnitPriceNodes(model, doc, lastCreateElemnent);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // The message names the ProjectCode so the failing unit can be found; the caller
                // only sees the false result.
                MessageBox.Show("生成ZB.xml出现错误:" + ex.Message + "单位工程序号:" + this.ProjectCode + "！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion
    }
}
