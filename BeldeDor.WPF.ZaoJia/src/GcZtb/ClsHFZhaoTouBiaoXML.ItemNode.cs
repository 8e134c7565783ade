/*
 * Builds one XML "定额" element from a cost item and appends it to a caller-supplied parent element.
 * The element carries the item's own attributes, a "人材机" child and a "清单明细" child. "人材机" holds one
 * "定额组合" per child item, each with its resource lines, but only when GcDataInitial.IsLittleQd
 * accepts the item. "清单明细" holds one entry per QdRcj line. Each call takes its sequence number
 * from the shared FormatVersion counter and then advances it, so the order of calls sets the XUHAO
 * numbering.
 */
using System;
using System.Windows;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    /// 徽风招投标XML
    /// </summary>
    public partial class ClsHFZhaoTouBiaoXML
    {
        //工程项目
        private void AppendItem(CostItem3 zhys, XmlDocument _xmlDoc, string bh, string strC, XmlElement Items)
        {
            // A null item, or one whose Fbcch is zero, adds nothing and leaves FormatVersion
            // unchanged.
            if (zhys == null) return;
            if (zhys.Fbcch == 0) return;
            // Qdid stays empty here and is passed to MapQfidToText for both the item and its child
            // rows.
            string Qdid = string.Empty;

            XmlElement Item = _xmlDoc.CreateElement("定额");
            // The sequence number comes from the shared counter: if FormatVersion is 5, this
            // element gets "5" and the next emitted item gets "6".
            Item.SetAttribute("XUHAO", FormatVersion.ToString());
            Item.SetAttribute("DEBH", bh);
            Item.SetAttribute("DENAME", strC);
            // MERGERFLG is "1" whenever Xmlb is non-null, even if it is empty or whitespace;
            // MERGERTYPE holds the trimmed Xmlb.
            Item.SetAttribute("MERGERFLG", zhys.Xmlb == null ? "0" : "1");
            Item.SetAttribute("DECODE2", zhys.Mc);
            Item.SetAttribute("MERGERTYPE", zhys.Xmlb == null ? "" : zhys.Xmlb.Trim());
            Item.SetAttribute("Unit", zhys.Dw);
            // "{0:f2}" rounds to two decimals using the current culture, e.g. 3.456 becomes
            // "3.46".
            Item.SetAttribute("YUSUAN", string.Format("{0:f2}", zhys.Yssl));
            Item.SetAttribute("FBZHDJ", string.Format("{0:f2}", zhys.Zhdj));
            Item.SetAttribute("HSZHDJ", string.Format("{0:f2}", zhys.Zhhj));
            Item.SetAttribute("TZSM", zhys.Bz);
            Item.SetAttribute("QDID", MapQfidToText(Qdid, zhys.Qfid));
            // Per-unit fees are divided by GetDivisor only when Sjgcl is nonzero; otherwise the
            // attribute is empty and GetDivisor is not called. Note the mapping below: Glf goes to
            // RGFH, Gf to CLFH, Lr to GLFH and Sj to SYFH.
            Item.SetAttribute("RGF", zhys.Sjgcl != 0 ? string.Format("{0:f2}", zhys.Rgf / GetDivisor(zhys)) : "");
            Item.SetAttribute("CLF", zhys.Sjgcl != 0 ? string.Format("{0:f2}", zhys.Clf / GetDivisor(zhys)) : "");
            Item.SetAttribute("JXF", zhys.Sjgcl != 0 ? string.Format("{0:f2}", zhys.Jxf / GetDivisor(zhys)) : "");
            // SBF is written undivided and even when Sjgcl is zero.
            Item.SetAttribute("SBF", string.Format("{0:f2}", zhys.Sbf));
            Item.SetAttribute("QTF", zhys.Sjgcl != 0 ? string.Format("{0:f2}", zhys.Qtgc / GetDivisor(zhys)) : "");
            Item.SetAttribute("RGFH", zhys.Sjgcl != 0 ? string.Format("{0:f2}", zhys.Glf / GetDivisor(zhys)) : "");
            Item.SetAttribute("CLFH", zhys.Sjgcl != 0 ? string.Format("{0:f2}", zhys.Gf / GetDivisor(zhys)) : "");
            Item.SetAttribute("GLFH", zhys.Sjgcl != 0 ? string.Format("{0:f2}", zhys.Lr / GetDivisor(zhys)) : "");
            Item.SetAttribute("SYFH", zhys.Sjgcl != 0 ? string.Format("{0:f2}", zhys.Sj / GetDivisor(zhys)) : "");
            // ZJF and ZBLBBZ are filled only when IsZd is true, otherwise both are empty.
            Item.SetAttribute("ZJF", zhys.IsZd == true ? string.Format("{0:f2}", zhys.Zgf) : "");
            Item.SetAttribute("ZBLBBZ", zhys.IsZd == true ? "按单位工程" : "");
            Item.SetAttribute("RGFPRICETYPE", "");
            Item.SetAttribute("QXLBBZ", zhys.IsDj == true ? "按单位工程" : "");
            Item.SetAttribute("JSGS", zhys.Jsgs);
            Item.SetAttribute("CODE2", zhys.Code);
            // The counter advances once per parent element; child rows below carry no XUHAO.
            FormatVersion += 1;

            #region 人材机
            // This container is appended even when empty, i.e. whenever IsLittleQd rejects the
            // item.
            XmlElement Items1 = _xmlDoc.CreateElement("人材机");
            if (GcDataInitial.IsLittleQd(zhys, false)) //小清单
            {
                foreach (CostItem3 chidan in zhys.Children)
                {
                    XmlElement Item1 = _xmlDoc.CreateElement("定额组合");
                    Item1.SetAttribute("DEBH", chidan.Bh);
                    Item1.SetAttribute("DECODE2", chidan.Mc);
                    Item1.SetAttribute("Unit", chidan.Dw);
                    Item1.SetAttribute("YUSUAN", string.Format("{0:f2}", chidan.Yssl));
                    Item1.SetAttribute("FBZHDJ", string.Format("{0:f2}", chidan.Zhdj));
                    Item1.SetAttribute("HSZHDJ", string.Format("{0:f2}", chidan.Zhhj));
                    Item1.SetAttribute("QDID", MapQfidToText(Qdid, chidan.Qfid));
                    Item1.SetAttribute("RGF", chidan.Sjgcl != 0 ? string.Format("{0:f2}", chidan.Rgf / GetDivisor(chidan)) : "");
                    Item1.SetAttribute("CLF", chidan.Sjgcl != 0 ? string.Format("{0:f2}", chidan.Clf / GetDivisor(chidan)) : "");
                    Item1.SetAttribute("JXF", chidan.Sjgcl != 0 ? string.Format("{0:f2}", chidan.Jxf / GetDivisor(chidan)) : "");
                    Item1.SetAttribute("SBF", string.Format("{0:f2}", chidan.Sbf));
                    Item1.SetAttribute("QTF", chidan.Sjgcl != 0 ? string.Format("{0:f2}", chidan.Qtgc / GetDivisor(chidan)) : "");
                    Item1.SetAttribute("RGFH", chidan.Sjgcl != 0 ? string.Format("{0:f2}", chidan.Glf / GetDivisor(chidan)) : "");
                    Item1.SetAttribute("CLFH", chidan.Sjgcl != 0 ? string.Format("{0:f2}", chidan.Gf / GetDivisor(chidan)) : "");
                    Item1.SetAttribute("GLFH", chidan.Sjgcl != 0 ? string.Format("{0:f2}", chidan.Lr / GetDivisor(chidan)) : "");
                    Item1.SetAttribute("SYFH", chidan.Sjgcl != 0 ? string.Format("{0:f2}", chidan.Sj / GetDivisor(chidan)) : "");
                    Item1.SetAttribute("ZJF", chidan.IsZd == true ? string.Format("{0:f2}", chidan.Zgf) : "");
                    // Child rows always get RGFBZ "1", and they omit the parent-only attributes
                    // such as TZSM, JSGS and CODE2.
                    Item1.SetAttribute("RGFBZ", "1");
                    Item1.SetAttribute("ZBLBBZ", chidan.IsZd == true ? "按单位工程" : "");

                    XmlElement RCJItems1 = _xmlDoc.CreateElement("人材机");
                    // Each resource of a child row exports only its material ID and quantity.
                    foreach (CostItem dezc in chidan.ListRcj)
                    {
                        XmlElement RCJItem = _xmlDoc.CreateElement("定额组合人材机");
                        RCJItem.SetAttribute("RCJID", dezc.ClID);
                        RCJItem.SetAttribute("YUSUAN", string.Format("{0:f2}", dezc.Sl));
                        RCJItems1.AppendChild(RCJItem);
                    }
                    Item1.AppendChild(RCJItems1);
                    Items1.AppendChild(Item1);
                }
            }
            Item.AppendChild(Items1);
            #endregion 人材机

            #region 清单明细
            XmlElement QDmxItems = _xmlDoc.CreateElement("清单明细");
            // Bill resource lines are exported for every item, whether or not it passed the
            // IsLittleQd check.
            foreach (CostQdRcjItem qdrcj in zhys.QdRcj)
            {
                XmlElement QDmxItem = _xmlDoc.CreateElement("清单明细项");
                string BZ = string.Empty;
                QDmxItem.SetAttribute("RCJID", qdrcj.ClID);
                QDmxItem.SetAttribute("YUSUAN", string.Format("{0:f2}", qdrcj.Sl));
                QDmxItem.SetAttribute("PRICE", string.Format("{0:f2}", qdrcj.XHj));
                QDmxItem.SetAttribute("ZXYlFLAG", qdrcj.IsZg == true ? "1" : "0");
                // LBBZ is "1" only when RcjLb is 2 and RcjLbMx is 1; every other combination
                // leaves it empty.
                if (qdrcj.RcjLb == 2 && qdrcj.RcjLbMx == 1) { BZ = "1"; }
                QDmxItem.SetAttribute("LBBZ", BZ);
                QDmxItem.SetAttribute("CSLFLAG", qdrcj.IsZycl == true ? "1" : "0");


                QDmxItems.AppendChild(QDmxItem);
            }
            Item.AppendChild(QDmxItems);
            #endregion

            // The item is attached to the parent only after both child sections are complete.
            Items.AppendChild(Item);
        }
    }
}
