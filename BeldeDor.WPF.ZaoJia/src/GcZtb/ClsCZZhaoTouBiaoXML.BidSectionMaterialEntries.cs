/*
 * Builds one container element under the given parent and fills it with child entries taken from
 * the cost item's ListRcj records. Seven passes run in a fixed order, over records flagged 技术标,
 * 商务标, 评标 or 含量批量材料. Every pass skips ClID "80010010" or an empty ClID, skips zero amounts, and
 * writes the ClID and an amount as two attributes. All element and attribute names come from
 * PMisc.GetLangItemValue lookups. Passes never merge their output, so one record can appear in
 * several entries.
 */
using System.Linq;
using System.Xml;
using System.Runtime.CompilerServices;


using BeldeDor.WPF.ZaoJia.Models;

using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsCZZhaoTouBiaoXML
    {
        /// <summary>
        /// Returns nothing; callers see the result only through the container appended to roots.
        /// </summary>
        void AppendCostItems(XmlDocument doc, XmlElement roots, CostItem3 zhyss)
        {
            XmlElement root5 = null;
            XmlElement root52 = null;

            // The container is created and attached before any pass runs, so it stays in the
            // output as an empty element when every record is skipped.
            root52 = doc.CreateElement(PMisc.GetLangItemValue("ZZCZFXB27"));
            roots.AppendChild(root52);


            // Groups technical records by ClID, 单价 and 系数, and sums 数量 × 单价. 系数 is a key but is
            // not used in the sum, so records that differ only in 系数 give separate entries.
            // Example: two records with the same ClID, price 5 and quantities 2 and 3 give one
            // entry of 25.
            var query1 =
            from p in zhyss.ListRcj
            where ((p.技术标 == true))
            group p by new { p.ClID, p.单价, p.系数 } into g
            select new { key = g.Key, sl = g.Sum(p => p.数量 * (decimal)p.单价) };

            foreach (var item in query1)
            {
                if ((item.key.ClID == "80010010") || (item.key.ClID == "")) { continue; }
                if (item.sl == 0) { continue; }


                root5 = doc.CreateElement(PMisc.GetLangItemValue("ZZCZFXB30"));
                root52.AppendChild(root5);

                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB64"), item.key.ClID);
                // A "{0}" format writes the decimal with the current culture's number formatting.
                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB23"), string.Format("{0}", item.sl));
            }



            var query2 = (from p in zhyss.ListRcj
                          where ((p.技术标 == true))
                          select p);
            foreach (var item in query2)
            {
                if ((item.ClID == "80010010") || (item.ClID == "")) { continue; }

                // The per-record amount comes from CalcQuantity with argument 2; a zero result is
                // skipped like the grouped pass.
                decimal quantity = CalcQuantity(item, 2);
                if (quantity == 0) { continue; }

                root5 = doc.CreateElement(PMisc.GetLangItemValue("ZZCZFXB30"));
                root52.AppendChild(root5);

                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB64"), item.ClID);
                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB23"), string.Format("{0}", quantity));
            }

            // Business records use the unit price minus its tax share, scaled by 系数: 单价 − 单价 ×
            // (r/100)/(r/100+1) × 系数. Example: price 113, rate 13 and 系数 1 gives 113 − 13 = 100
            // per unit, so quantity 2 gives 200. 税率 is not a key, so records with different rates
            // but the same key are summed together.
            var query1gfei =
              from p in zhyss.ListRcj
              where ((p.商务标 == true))
              group p by new { p.ClID, p.单价, p.系数 } into g
              select new { key = g.Key, sl = g.Sum(p => p.数量 * ((decimal)p.单价 - (decimal)p.单价 * ((decimal)p.税率 / 100 / ((decimal)p.税率 / 100 + 1)) * (decimal)p.系数)) };
            foreach (var item in query1gfei)
            {
                if ((item.key.ClID == "80010010") || (item.key.ClID == "")) { continue; }

                if (item.sl == 0) { continue; }


                root5 = doc.CreateElement(PMisc.GetLangItemValue("ZZCZFXB30"));
                root52.AppendChild(root5);



                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB64"), item.key.ClID);
                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB23"), string.Format("{0}", item.sl));
            }


            var query2gfei = (from p in zhyss.ListRcj
                              where ((p.商务标 == true))
                              select p);
            foreach (var item in query2gfei)
            {
                if ((item.ClID == "80010010") || (item.ClID == "")) { continue; }
                // Business records use CalcFilteredQuantity rather than CalcQuantity for their
                // per-record amount.
                decimal quantity = CalcFilteredQuantity(item, 2);
                if (quantity == 0) { continue; }

                root5 = doc.CreateElement(PMisc.GetLangItemValue("ZZCZFXB30"));
                root52.AppendChild(root5);

                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB64"), item.ClID);
                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB23"), string.Format("{0}", quantity));
            }

            // Evaluation records are grouped by ClID and 其它费用, and the sum is 数量 × 其它费用.
            var query1qt =
              from p in zhyss.ListRcj
              where ((p.评标 == true))
              group p by new { p.ClID, p.其它费用 } into g
              select new { key = g.Key, sl = g.Sum(p => p.数量 * (decimal)p.其它费用) };

            foreach (var item in query1qt)
            {
                if ((item.key.ClID == "80010010") || (item.key.ClID == "")) { continue; }
                if (item.sl == 0) { continue; }


                root5 = doc.CreateElement(PMisc.GetLangItemValue("ZZCZFXB30"));
                root52.AppendChild(root5);

                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB64"), item.key.ClID);
                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB23"), string.Format("{0}", item.sl));
            }

            // 利润 and 数量 are also keys here. The sum is 数量 × 其它费用 × 利润 / 100, and the product and
            // division run in the fields' own type before the conversion to decimal. Example: 数量
            // 4, 其它费用 50 and 利润 10 give 4 × 5 = 20.
            var query1qtbbb =
               from p in zhyss.ListRcj
               where ((p.评标 == true))
               group p by new { p.ClID, p.利润, p.其它费用, p.数量 } into g
               select new { key = g.Key, sl = g.Sum(p => p.数量 * (decimal)(p.其它费用 * p.利润 / 100)) };

            foreach (var item in query1qtbbb)
            {
                if ((item.key.ClID == "80010010") || (item.key.ClID == "")) { continue; }
                if (item.sl == 0) { continue; }


                root5 = doc.CreateElement(PMisc.GetLangItemValue("ZZCZFXB30"));
                root52.AppendChild(root5);

                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB64"), item.key.ClID);
                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB23"), string.Format("{0}", item.sl));
            }



            var query2qt = (from p in zhyss.ListRcj
                            where ((p.评标 == true))
                            select p);
            foreach (var item in query2qt)
            {
                if ((item.ClID == "80010010") || (item.ClID == "")) { continue; }

                decimal quantity = CalcQuantity(item, 2);
                if (quantity == 0) { continue; }

                root5 = doc.CreateElement(PMisc.GetLangItemValue("ZZCZFXB30"));
                root52.AppendChild(root5);

                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB64"), item.ClID);
                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB23"), string.Format("{0}", quantity));
            }

            // Same filter and calculation as the pass above, so each qualifying 评标 record yields a
            // second identical entry.
            var query2qt2 = (from p in zhyss.ListRcj
                             where ((p.评标 == true))
                             select p);
            foreach (var item in query2qt2)
            {
                if ((item.ClID == "80010010") || (item.ClID == "")) { continue; }

                decimal quantity = CalcQuantity(item, 2);
                if (quantity == 0) { continue; }

                root5 = doc.CreateElement(PMisc.GetLangItemValue("ZZCZFXB30"));
                root52.AppendChild(root5);

                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB64"), item.ClID);
                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB23"), string.Format("{0}", quantity));
            }


            // Batch-quantity records are not grouped and need no calculation helper.
            var query34qt3 = (from p in zhyss.ListRcj
                              where ((p.含量批量材料 == true))
                              select p);
            foreach (var item in query34qt3)
            {
                if ((item.ClID == "80010010") || (item.ClID == "")) { continue; }

                // Sjsl is used only for the zero check, while the written amount is XHj. A record
                // with zero Sjsl is skipped even when its XHj is non-zero.
                decimal quantity = item.Sjsl;
                if (quantity == 0) { continue; }

                root5 = doc.CreateElement(PMisc.GetLangItemValue("ZZCZFXB30"));
                root52.AppendChild(root5);

                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB64"), item.ClID);
                root5.SetAttribute(PMisc.GetLangItemValue("ZZCZFXB23"), string.Format("{0}", item.XHj));
            }
        }

    }
}
