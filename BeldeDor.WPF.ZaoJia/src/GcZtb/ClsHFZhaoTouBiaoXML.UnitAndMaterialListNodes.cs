/*
 * Builds parts of a bid XML document from cost data. AppendZhysNode turns one CostItem3 into an
 * ITEM_SINGLE_PROJECT element under a given parent, taking its id from the shared FormatVersion
 * counter and then advancing it. AppendZgjclItems and AppendJpclItems each add one container (FLF
 * or JX) to fun, with one item element per record in the unit project's summary collections; a
 * type of 2 decides whether quantities and totals are written. CollectFeeBearingChildren walks a
 * CostItem3 tree depth-first and collects the descendants whose Fbcch is non-zero. ExtendedMode
 * and UnitProjectSerial are shared fields that also shape the output and its error messages.
 */
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        /// <summary>
        /// 招投标书单位工程信息
        /// </summary>
        /// <param name="pro"></param>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="parentItem"></param>
        private void AppendZhysNode(CostItem3 pro, XmlDocument doc, string name, string path, XmlElement parentItem)
        {
            // A null item adds nothing: parentItem is left untouched and FormatVersion does not
            // advance.
            if (pro == null)
            {
                return;
            }

            // Items with Fbcch of zero are skipped in the same way; CollectFeeBearingChildren
            // applies the same non-zero Fbcch test.
            if (pro.Fbcch == 0)
                return;

            // parentname stays empty and is only passed as the first argument to MapQfidToText for
            // XH_INDEX.
            string parentname = string.Empty;

            XmlElement xmlElement = doc.CreateElement("ITEM_SINGLE_PROJECT");
            // The id is the current FormatVersion, which is incremented only after the element is
            // built, so each appended element gets the next number and skipped items use none.
            xmlElement.SetAttribute("id", FormatVersion.ToString());
            xmlElement.SetAttribute("name", name);
            xmlElement.SetAttribute("path", path);
            // IsMX and XMTZ both depend on Xmlb: a null Xmlb gives "True" and an empty XMTZ,
            // otherwise "False" and the trimmed Xmlb.
            xmlElement.SetAttribute("IsMX", pro.Xmlb == null ? "True" : "False");
            xmlElement.SetAttribute("Title", pro.Mc);
            xmlElement.SetAttribute("XMTZ", pro.Xmlb == null ? string.Empty : pro.Xmlb.Trim());
            xmlElement.SetAttribute("DW", pro.Dw);
            xmlElement.SetAttribute("GCL", string.Format("{0:F2}", pro.Yssl));

            // When IsZd is false, each price attribute that depends on it is the literal "0"
            // rather than a formatted number, and the matching type attributes become "R".
            xmlElement.SetAttribute("zgoldprice", pro.IsZd ? string.Format("{0:F2}", pro.Zhdj) : "0");
            xmlElement.SetAttribute("zboldprice", pro.IsZd ? string.Format("{0:F2}", pro.Zhhj) : "0");
            xmlElement.SetAttribute("BZ", pro.Bz);
            xmlElement.SetAttribute("XH_INDEX", MapQfidToText(parentname, pro.Qfid));

            // Each component price is that fee total divided by GetDivisor(pro), at four decimals;
            // for example, Rgf 120 with a divisor of 3 gives "40.0000".
            xmlElement.SetAttribute("zjoldprice", pro.IsZd ? string.Format("{0:F4}", pro.Rgf / GetDivisor(pro)) : "0");
            xmlElement.SetAttribute("zcoldprice", pro.IsZd ? string.Format("{0:F4}", pro.Clf / GetDivisor(pro)) : "0");
            xmlElement.SetAttribute("zeoldprice", pro.IsZd ? string.Format("{0:F4}", pro.Jxf / GetDivisor(pro)) : "0");
            // The integer 0 formatted with F4 gives "0.0000" whatever the item's values are.
            xmlElement.SetAttribute("zzoldprice", string.Format("{0:F4}", 0));
            xmlElement.SetAttribute("zqoldprice", pro.IsZd ? string.Format("{0:F4}", pro.Qtgc / GetDivisor(pro)) : "0");
            xmlElement.SetAttribute("zf1oldprice", pro.IsZd ? string.Format("{0:F4}", pro.Glf / GetDivisor(pro)) : "0");
            xmlElement.SetAttribute("zf2oldprice", pro.IsZd ? string.Format("{0:F4}", pro.Gf / GetDivisor(pro)) : "0");
            xmlElement.SetAttribute("zf3oldprice", pro.IsZd ? string.Format("{0:F4}", pro.Lr / GetDivisor(pro)) : "0");
            xmlElement.SetAttribute("zf4oldprice", pro.IsZd ? string.Format("{0:F4}", pro.Sj / GetDivisor(pro)) : "0");
            xmlElement.SetAttribute("zgfhj", pro.IsZd ? string.Format("{0:F2}", pro.Zgf) : "0");


            xmlElement.SetAttribute("zgoldpriceType", pro.IsZd ? "U" : "R");
            xmlElement.SetAttribute("zboldpriceType", pro.IsZd ? "U" : "R");

            // Unlike the two type attributes above, this one follows IsDj, not IsZd.
            xmlElement.SetAttribute("zjoldpriceType", pro.IsDj ? "U" : "R");
            xmlElement.SetAttribute("PGSM", pro.Jsgs);
            xmlElement.SetAttribute("CODE", pro.Code);

            FormatVersion++;

            // AC_WZ and SINGLE are appended as empty children, and the finished element is
            // attached to parentItem last.
            XmlElement flfElement = doc.CreateElement("AC_WZ");
            xmlElement.AppendChild(flfElement);
            XmlElement cclf = doc.CreateElement("SINGLE");
            xmlElement.AppendChild(cclf);

            parentItem.AppendChild(xmlElement);
        }

        /// <summary>
        /// (人材机明细)辅料机械
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fun"></param>
        /// <param name="type"></param>
        /// <param name="pro"></param>
        /// <returns></returns>
        private bool AppendZgjclItems(ref XmlDocument doc, ref XmlElement fun, int type, ZaoJia_Property pro = null)
        {
            // Any exception shows a message with the unit project serial and returns false;
            // elements already appended to fun stay in the document.
            try
            {
                XmlElement xmlElement = null;
                XmlElement xmlElement2 = null;
                xmlElement = doc.CreateElement("FLF");
                fun.AppendChild(xmlElement);
                foreach (GcZgjclRecord item in pro.dwgc_data.gGchz.gDicZgjcl)
                {
                    xmlElement2 = doc.CreateElement("FLF_ITEM");
                    xmlElement.AppendChild(xmlElement2);
                    xmlElement2.SetAttribute("no", item.Xh);
                    xmlElement2.SetAttribute("MATID", item.Bh);
                    if (type == 2)
                    {
                        var lhz = GcDataInitial.RcjhzListBySl(pro).FirstOrDefault(q => q.ClID.Equals(item.Bh));

                        if (lhz != null)
                        {
                            xmlElement2.SetAttribute("MATID", lhz.ClID);
                        }
                        else
                        {
                            xmlElement2.SetAttribute("MATID", "-000000000");
                        }
                    }

                    // The condition is true only when type is 2 and ExtendedMode is false: then Bh
                    // and Mc are written as they are, and in every other case they are trimmed, so
                    // " A01 " becomes "A01".
                    xmlElement2.SetAttribute("MATID", !(type != 2 || ExtendedMode) ? item.Bh : item.Bh.Trim());
                    xmlElement2.SetAttribute("NAMES", !(type != 2 || ExtendedMode) ? item.Mc : item.Mc.Trim());
                    xmlElement2.SetAttribute("SPEC", item.Gg);
                    xmlElement2.SetAttribute("UNIT", item.Dw);
                    // QTY and CUSPRICE carry real values only for type 2, otherwise "0"; MAXPRICE
                    // is always written at eight decimals, so 3.5 becomes "3.50000000".
                    xmlElement2.SetAttribute("QTY", type == 2 ? string.Format("{0:F8}", item.Sl) : "0");
                    xmlElement2.SetAttribute("MAXPRICE", string.Format("{0:F8}", item.Dj));
                    xmlElement2.SetAttribute("CUSPRICE", type == 2 ? string.Format("{0:F8}", item.Hj) : "0");
                    xmlElement2.SetAttribute("REMARK", item.Bz);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("保存失败" + ex.Message + "(单位工程序号：" + UnitProjectSerial + ")", "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }
        /// <summary>
        /// (人材机明细)机械
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fun"></param>
        /// <param name="type"></param>
        /// <param name="pro"></param>
        /// <returns></returns>
        private bool AppendJpclItems(ref XmlDocument doc, ref XmlElement fun, int type, ZaoJia_Property pro = null)
        {
            try
            {
                // Works like AppendZgjclItems, but reads gDicJpcl and writes a JX container with
                // JX_ITEM children.
                XmlElement xmlElement = null;
                XmlElement xmlElement2 = null;
                xmlElement = doc.CreateElement("JX");
                fun.AppendChild(xmlElement);
                foreach (CostJpclbItem item in pro.dwgc_data.gGchz.gDicJpcl)
                {
                    xmlElement2 = doc.CreateElement("JX_ITEM");
                    xmlElement.AppendChild(xmlElement2);
                    xmlElement2.SetAttribute("no", item.Xh);
                    xmlElement2.SetAttribute("MATID", item.Bh);
                    if (type == 2 )
                    {
                        var lhz = GcDataInitial.RcjhzListBySl(pro).FirstOrDefault(q => q.ClID.Equals(item.Bh));

                        if (lhz != null)
                        {
                            xmlElement2.SetAttribute("MATID", lhz.ClID);
                        }
                        else
                        {
                            xmlElement2.SetAttribute("MATID", "-000000000");
                        }
                    }

                    // Raw Bh and Mc are kept only when type is 2 and ExtendedMode is false;
                    // otherwise both are trimmed.
                    xmlElement2.SetAttribute("MATID", !(type != 2 || ExtendedMode) ? item.Bh : item.Bh.Trim());
                    xmlElement2.SetAttribute("NAMES", !(type != 2 || ExtendedMode) ? item.Mc : item.Mc.Trim());
                    xmlElement2.SetAttribute("SPEC", item.Gg);
                    xmlElement2.SetAttribute("UNIT", item.Dw);
                    // Only type 2 writes the real quantity and total; other types write "0" for
                    // both, while MAXPRICE is always the unit price at eight decimals.
                    xmlElement2.SetAttribute("QTY", type == 2 ? string.Format("{0:F8}", item.Sl) : "0");
                    xmlElement2.SetAttribute("MAXPRICE", string.Format("{0:F8}", item.Dj));
                    xmlElement2.SetAttribute("CUSPRICE", type == 2 ? string.Format("{0:F8}", item.Hj) : "0");
                    xmlElement2.SetAttribute("REMARK", item.Bz);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors are reported and turned into false in the same way as for the FLF list,
                // and partial JX output remains in the document.
                MessageBox.Show("保存失败" + ex.Message + "(单位工程序号：" + UnitProjectSerial + ")", "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }
        /// <summary>
        /// dwgc树
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="rstList"></param>
        private void CollectFeeBearingChildren(CostItem3 parent, List<CostItem3> rstList)
        {
            // The starting node itself is never added, only its descendants, in depth-first
            // pre-order.
            if (parent.Children.Count > 0)
            {
                foreach (var pro in parent.Children)
                {
                    // A child with zero Fbcch is left out of the list, but its own children are
                    // still visited through the recursive call below, so a non-zero grandchild
                    // under a zero child is still collected.
                    if (pro.Fbcch != 0)
                    {
                        rstList.Add(pro);
                    }
                    CollectFeeBearingChildren(pro, rstList);
                }
            }
        }
    }
}
