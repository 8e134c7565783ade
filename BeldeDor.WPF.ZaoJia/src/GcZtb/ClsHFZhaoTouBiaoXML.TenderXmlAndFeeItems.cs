/*
 * Writes a unit project's cost tree into tender XML through XmlDocument, reading item data from
 * CostItem3 nodes and taking every element name, attribute name and format string from
 * StringLookup ids. BuildTenderXml resets the shared FormatVersion and SchemaVersion counters to 1
 * and requires an item whose Fbfx is null. It then writes one element per numbered item, holding
 * either a subtotal block or the children written by AddSimpleChildrenGLJL3. WriteFeeItems walks
 * an item list recursively, nests each item's children under its own element, and numbers elements
 * from FormatVersion, so its numbering depends on that counter's value when it starts. GuChildern
 * walks descendants depth first and passes each one to AppendItem or AppendZhysNode, chosen by a
 * mode flag; BuildTenderXml reports failures in a message box and returns false instead of
 * throwing.
 */
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using StringLookup = StringTable.StringLookup;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        #region 生成XML方法
        /// <summary>
        /// 根据规则生成招投标XML文件，出错返回 false
        /// </summary>
        /// <param name="XmlD"></param>
        /// <param name="root"></param>
        /// <param name="property"></param>
        /// <param name="OrderGroupCode"></param>
        /// <returns></returns>
        private Boolean BuildTenderXml(ref XmlDocument XmlD, ref XmlElement root, ZaoJia_Property property = null, string OrderGroupCode = "")
        {
            // Any exception in the body lands in the catch below and becomes a message box plus
            // false, including the NullReferenceException raised when property is left at its null
            // default.
            try
            {
                //建立文件
                XmlElement xe1 = null;//子节点
                XmlElement xe2 = null;//孙子节点
                XmlElement xesub = null;//子节点--子子节点
                XmlElement xe3 = null;
                XmlElement xe4 = null;

                //單位工程
                xe1 = XmlD.CreateElement(StringLookup.GetString(161744));
                root.AppendChild(xe1);//添加到根节点
                xesub = xe1;

                List<CostItem3> gctmp = new List<CostItem3>();
                // The first item with no Fbfx is a required anchor. Without one the method stops
                // before writing any item, although the unit-project element is already attached
                // to root.
                CostItem3 isNoContainFbfx = property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(p => p.Fbfx == null);

                // Both counters restart at 1 on each build. WriteFeeItems reads and advances
                // FormatVersion, so if it runs after this point, its numbering starts from 1.
                FormatVersion = 1;
                SchemaVersion = 1;
                if (isNoContainFbfx != null)
                {
                    CollectFeeBearingChildren(isNoContainFbfx, gctmp);
                    GcDataInitial.SortYssXh(gctmp, true);
                }
                else
                {
                    // The method shows the error and returns false without throwing, so the caller
                    // must check the result.
                    MessageBox.Show(StringLookup.GetString(160232), StringLookup.GetString(25926), MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                // Items without Bh are skipped. Each remaining item becomes a direct child of the
                // unit-project element, whatever its depth in the cost tree.
                foreach (CostItem3 Item in property.dwgc_data.gZhys.gDicFbfx.Where(p => p.Bh != null))
                {
                    xe2 = XmlD.CreateElement(StringLookup.GetString(84306));
                    xe1.AppendChild(xe2);

                    xe2.SetAttribute(StringLookup.GetString(161756), StringLookup.GetString(15304));
                    xe2.SetAttribute(StringLookup.GetString(43864), Item.Xmlb);
                    xe2.SetAttribute(StringLookup.GetString(25910), Item.Bh);
                    xe2.SetAttribute(StringLookup.GetString(24462), Item.Mc);
                    xe2.SetAttribute(StringLookup.GetString(65666), StringLookup.GetString(15304));
                    // Code and Jsgs are trimmed with no null check, so a null value throws and the
                    // whole build reports failure through the catch.
                    xe2.SetAttribute(StringLookup.GetString(122038), Item.Code.Trim());
                    xe2.SetAttribute(StringLookup.GetString(91648), Item.Jsgs.Trim());
                    // Xmlb is written twice: once raw above, and here trimmed, with null turned
                    // into an empty string.
                    xe2.SetAttribute(StringLookup.GetString(87092), (Item.Xmlb ?? string.Empty).Trim());
                    xe2.SetAttribute(StringLookup.GetString(43792), Item.Bz);

                    xe3 = xe2;
                    // Items without children keep only their attributes.
                    if (Item.Children.Count > 0)
                    {
                        // Sections of this one project category get a subtotal block. Every other
                        // category is written by AddSimpleChildrenGLJL3 instead.
                        if (Item.Xmlb == StringLookup.GetString(19158))
                        {
                            xe4 = XmlD.CreateElement(StringLookup.GetString(87054));

                            xe3.AppendChild(xe4);
                            String flag = string.Empty;
                            // The query runs over the whole list, not over Item's children. Each
                            // Item of this category therefore gets an entry for every subtotal
                            // item in the list.
                            foreach (CostItem3 xs in property.dwgc_data.gZhys.gDicFbfx.Where(p => p.Xmlb == ClsJsonType.XIAOJIXIANG))
                            {
                                XmlElement xmlRoot = XmlD.CreateElement(StringLookup.GetString(161768));
                                xe4.AppendChild(xmlRoot);
                                xmlRoot.SetAttribute(StringLookup.GetString(161756), StringLookup.GetString(15304));
                                xmlRoot.SetAttribute(StringLookup.GetString(24462), xs.Mc);
                                xmlRoot.SetAttribute(StringLookup.GetString(65666), StringLookup.GetString(15304));

                                string code = xs.Code;
                                // The flag is picked from three known codes. For any other code it
                                // keeps the value left by the previous subtotal item, or stays
                                // empty for the first one.
                                if (code == StringLookup.GetString(150846))
                                {
                                    flag = StringLookup.GetString(21838);
                                }
                                else if (code == StringLookup.GetString(150854))
                                {
                                    flag = StringLookup.GetString(21844);
                                }
                                else if (code == StringLookup.GetString(150862))
                                {
                                    flag = StringLookup.GetString(21850);
                                }

                                xmlRoot.SetAttribute(StringLookup.GetString(87092), flag);
                                xmlRoot.SetAttribute(StringLookup.GetString(43792), xs.Bz);

                                // Each child of the subtotal item gets its own entry, with its
                                // quantity formatted through a lookup format string and two fields
                                // set to a fixed lookup value.
                                foreach (CostItem3 Item2 in xs.Children)
                                {
                                    XmlElement xesubxession = XmlD.CreateElement(StringLookup.GetString(161782));

                                    xmlRoot.AppendChild(xesubxession);
                                    xesubxession.SetAttribute(StringLookup.GetString(161756), StringLookup.GetString(15304));
                                    xesubxession.SetAttribute(StringLookup.GetString(57400), Item2.Bh);
                                    xesubxession.SetAttribute(StringLookup.GetString(24462), Item2.Mc);
                                    xesubxession.SetAttribute(StringLookup.GetString(16070), Item2.Dw);
                                    xesubxession.SetAttribute(StringLookup.GetString(52372), String.Format(StringLookup.GetString(79286), Item2.Yssl));
                                    xesubxession.SetAttribute(StringLookup.GetString(25918), StringLookup.GetString(15304));
                                    xesubxession.SetAttribute(StringLookup.GetString(52380), StringLookup.GetString(15304));
                                }
                            }
                        }
                        else
                        {
                            // The children are written under xe3, which is this item's own
                            // element.
                            AddSimpleChildrenGLJL3(Item, XmlD, xe3);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // The message joins the exception text with UnitProjectSerial between lookup
                // strings.
                MessageBox.Show(StringLookup.GetString(13214) + ex.Message + StringLookup.GetString(155516) + UnitProjectSerial + StringLookup.GetString(161796), StringLookup.GetString(25926), MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 生成费用计算
        /// </summary>
        /// <param name="Item"></param>
        /// <param name="aDOC"></param>
        /// <param name="se"></param>
        /// <param name="Dogo"></param>
        private void GuChildern(CostItem3 Item, XmlDocument aDOC, XmlElement se, int Dogo)
        {
            // A null item, or one with no children, ends the recursion.
            if (Item != null)
            {
                if (Item.Children.Count > 0)
                {
                    foreach (CostItem3 Item1 in Item.Children)
                    {
                        // Only Dogo 1 and 2 write anything; other values still walk the whole
                        // subtree but add nothing. The key argument is the child's Bh when the
                        // parent's Mc matches the lookup name, and otherwise the parent's property
                        // rendered with ToString.
                        if (Dogo == 1)
                        {
                            AppendItem(Item1, aDOC, Item1.Bh, Item.Mc == StringLookup.GetString(161860) ? Item1.Bh : Item.property.ToString(), se);
                        }
                        if (Dogo == 2)
                        {
                            AppendZhysNode(Item1, aDOC, Item1.Bh, Item.Mc == StringLookup.GetString(161860) ? Item1.Bh : Item.property.ToString(), se);
                        }
                        // Recursing after each write gives pre-order, so a parent's entry comes
                        // before its descendants'. Every entry goes into the same element se
                        // instead of being nested.
                        GuChildern(Item1, aDOC, se, Dogo);
                    }
                }
            }
        }

        /// <summary>
        /// 分部分项赋值
        /// </summary>
        /// <param name="fbitem"></param>
        /// <param name="aDOC"></param>
        /// <param name="se"></param>
        /// <param name="dogo"></param>
        private void WriteFeeItems(List<CostItem3> fbitem, XmlDocument aDOC, XmlElement se, int dogo)
        {
            // Null and empty lists both end the recursion.
            if (fbitem == null) return;
            if (fbitem.Count == 0) return;
            // temp is passed to MapQfidToText for every item and is never reassigned here.
            string temp = string.Empty;
            // -------------------------分部分项赋值--------------------------
            foreach (CostItem3 item in fbitem)
            {
                XmlElement xsn = aDOC.CreateElement(StringLookup.GetString(160840));
                xsn.SetAttribute(StringLookup.GetString(114282), FormatVersion.ToString());
                xsn.SetAttribute(StringLookup.GetString(160852), item.Xh);
                // Top-level items get a null parent value; all others get their parent's Xh.
                xsn.SetAttribute(StringLookup.GetString(160862), (item.Parent == null) ? null : item.Parent.Xh);
                xsn.SetAttribute(StringLookup.GetString(160876), item.Xmlb == null ? StringLookup.GetString(21844) : StringLookup.GetString(21838));

                xsn.SetAttribute(StringLookup.GetString(160888), item.Mc);
                xsn.SetAttribute(StringLookup.GetString(160900), (item.Xmlb ?? string.Empty).Trim());
                xsn.SetAttribute(StringLookup.GetString(160498), item.Dw);
                xsn.SetAttribute(StringLookup.GetString(158740), String.Format(StringLookup.GetString(79286), item.Yssl));
                bool zixDogo = false;
                // This changes the item itself, and the changes remain after the call. In mode 2,
                // IsZd becomes false and Sbf becomes 0; in any other mode, IsZd becomes true.
                // zixDogo keeps the original IsZd for the two flag attributes further down.
                if (dogo == 2)
                {
                    zixDogo = item.IsZd;
                    item.IsZd = false;
                    item.Sbf = 0;

                }
                else
                {
                    zixDogo = item.IsZd;
                    item.IsZd = true;
                }

                // IsZd was just forced, so mode 2 writes the fixed lookup value for every
                // IsZd-gated price, while other modes write the formatted amounts.
                xsn.SetAttribute(StringLookup.GetString(111620), item.IsZd ? String.Format(StringLookup.GetString(155602), item.Zhdj) : StringLookup.GetString(15304));
                xsn.SetAttribute(StringLookup.GetString(160506), item.IsZd ? String.Format(StringLookup.GetString(155602), item.Zhhj) : StringLookup.GetString(15304));
                xsn.SetAttribute(StringLookup.GetString(160374), item.Bz);
                xsn.SetAttribute(StringLookup.GetString(160912), MapQfidToText(temp, item.Qfid));
                // Component costs are divided by GetDivisor(item) before formatting, while Zhdj,
                // Zhhj and Zgf are written undivided. For example, Rgf 200 with a divisor of 4 is
                // written as 50 through the lookup format.
                xsn.SetAttribute(StringLookup.GetString(124656), item.IsZd ? String.Format(StringLookup.GetString(23700), item.Rgf / GetDivisor(item)) : StringLookup.GetString(15304));
                xsn.SetAttribute(StringLookup.GetString(124666), item.IsZd ? String.Format(StringLookup.GetString(23700), item.Clf / GetDivisor(item)) : StringLookup.GetString(15304));

                xsn.SetAttribute(StringLookup.GetString(124676), item.IsZd ? String.Format(StringLookup.GetString(23700), item.Jxf / GetDivisor(item)) : StringLookup.GetString(15304));
                // Sbf is written in every mode, so mode 2 always shows the zero set above.
                xsn.SetAttribute(StringLookup.GetString(105608), String.Format(StringLookup.GetString(23700), item.Sbf));

                xsn.SetAttribute(StringLookup.GetString(156732), item.IsZd ? String.Format(StringLookup.GetString(23700), item.Qtgc / GetDivisor(item)) : StringLookup.GetString(15304));
                xsn.SetAttribute(StringLookup.GetString(107006), item.IsZd ? String.Format(StringLookup.GetString(23700), item.Glf / GetDivisor(item)) : StringLookup.GetString(15304));
                xsn.SetAttribute(StringLookup.GetString(156742), item.IsZd ? String.Format(StringLookup.GetString(23700), item.Gf / GetDivisor(item)) : StringLookup.GetString(15304));
                xsn.SetAttribute(StringLookup.GetString(120828), item.IsZd ? String.Format(StringLookup.GetString(23700), item.Lr / GetDivisor(item)) : StringLookup.GetString(15304));
                xsn.SetAttribute(StringLookup.GetString(156750), item.IsZd ? String.Format(StringLookup.GetString(23700), item.Sj / GetDivisor(item)) : StringLookup.GetString(15304));
                xsn.SetAttribute(StringLookup.GetString(156758), item.IsZd ? String.Format(StringLookup.GetString(155602), item.Zgf) : StringLookup.GetString(15304));

                // These two attributes use the IsZd value from before it was overwritten.
                xsn.SetAttribute(StringLookup.GetString(160924), zixDogo ? StringLookup.GetString(45172) : StringLookup.GetString(15560));
                xsn.SetAttribute(StringLookup.GetString(160950), zixDogo ? StringLookup.GetString(45172) : StringLookup.GetString(15560));
                xsn.SetAttribute(StringLookup.GetString(160966), item.IsDj ? StringLookup.GetString(45172) : StringLookup.GetString(15560));
                xsn.SetAttribute(StringLookup.GetString(160362), item.Jsgs);
                xsn.SetAttribute(StringLookup.GetString(160978), item.Bz);
                // The counter advances before the children are written, giving pre-order
                // numbering. Starting at 1, with items A (children B and C) followed by D, the
                // numbers are A=1, B=2, C=3, D=4.
                FormatVersion++;

                // Resource entries are written only in mode 1.
                if (dogo == 1)
                {
                    // -------------------------综合工日--------------------------
                    XmlElement zhgongRlist = aDOC.CreateElement(StringLookup.GetString(161038));
                    XmlElement zhgongR;

                    //加载综合工日明细
                    foreach (CostQdRcjItem rcj in item.QdRcj)
                    {
                        zhgongR = aDOC.CreateElement(StringLookup.GetString(161058));
                        string IsZm = StringLookup.GetString(15560);
                        zhgongR.SetAttribute(StringLookup.GetString(158726), rcj.ClID);
                        zhgongR.SetAttribute(StringLookup.GetString(161082), String.Format(StringLookup.GetString(79286), rcj.Sl));
                        zhgongR.SetAttribute(StringLookup.GetString(159688), String.Format(StringLookup.GetString(23700), rcj.XHj));
                        zhgongR.SetAttribute(StringLookup.GetString(160768), rcj.IsZg ? StringLookup.GetString(45172) : StringLookup.GetString(15560));
                        // IsZm is set only for resources with RcjLb 2 and RcjLbMx 1; all others
                        // keep the default lookup value.
                        if (rcj.RcjLb == 2 && rcj.RcjLbMx == 1)
                        {
                            IsZm = StringLookup.GetString(45172);
                        }
                        zhgongR.SetAttribute(StringLookup.GetString(160782), IsZm);
                        zhgongR.SetAttribute(StringLookup.GetString(160752), rcj.IsZycl ? StringLookup.GetString(45172) : StringLookup.GetString(15560));
                        zhgongRlist.AppendChild(zhgongR);
                    }
                    // The list element is attached only when the lookup XPath finds at least one
                    // node inside it; otherwise it is dropped.
                    if (zhgongRlist.SelectNodes(StringLookup.GetString(161890)).Count > 0)
                    {
                        xsn.AppendChild(zhgongRlist);
                    }
                }

                // The item element is attached to se before its children are written. The
                // recursive call then nests the children under this item's element.
                se.AppendChild(xsn);
                WriteFeeItems(item.Children, aDOC, xsn, dogo);
            }
        }
        #endregion
    }
}
