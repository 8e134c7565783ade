/*
 * Writes the cost-item list and two material lists into an XmlDocument, each under its own new
 * element appended to oParent. WriteZhysNodes looks in gDicFbfx for the first item whose Fbcch is
 * 0 and gathers and sorts its descendants; if there is none, it shows a message and returns false.
 * It then writes one element for every item whose Fbcch is 0, nesting either a list built from the
 * items whose Fbcch is null or whatever CreatZc produces. WriteZgjclItems and WriteJpclItems write
 * one element per record, and their attributes depend on itype and ExtendedMode. All three methods
 * catch any exception, show its message together with ProjectCode, and return false; elements
 * already appended stay in the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows.Forms;
using BeldeDor.WPF.ZaoJia.GcDatas;
using System.Runtime.CompilerServices;
using StringTable;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class BidXmlConverter
    {
        /// <summary>
        /// 分部分项及措施项目
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean WriteZhysNodes(ref XmlDocument odc, ref XmlElement oParent, ZaoJia_Property _project = null)
        {
            try
            {
                XmlElement xeBegin;
                XmlElement xe;
                XmlElement oP;
                XmlElement oRself;
                XmlElement oCp1;
                XmlElement oCp2;

                // The container is attached to oParent before any item is read, so a later failure
                // or early return leaves it in the tree, possibly empty.
                xeBegin = odc.CreateElement(StringLookup.GetString(161744));
                oParent.AppendChild(xeBegin);
                oP = xeBegin;
                List<CostItem3> RstList = new List<CostItem3>();
                // FirstOrDefault with IsZhysXmlbPrimary picks the first item in enumeration order
                // whose Fbcch equals 0; later such items are not used for this step.
                CostItem3 fenbufenxiang = _project.dwgc_data.gZhys.gDicFbfx.FirstOrDefault<CostItem3>(IsZhysXmlbPrimary);

                // Both fields are reset to 1 here, before the list is collected and any item is
                // written.
                ExportStep = 1;
                ExportIndex = 1;

                if (fenbufenxiang != null)
                {
                    // Adds every descendant of the chosen item whose Fbcch is non-zero to RstList,
                    // in depth-first order, and SortYssXh then receives that list.
                    CollectChildren(fenbufenxiang, RstList);
                    GcDataInitial.SortYssXh(RstList, true);
                }
                else
                {
                    MessageBox.Show(StringLookup.GetString(160232), StringLookup.GetString(25926), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }


                // The filter is the same test on Fbcch equal to 0, so the item chosen above also
                // gets its own element in this loop.
                foreach (CostItem3 Fbfx_Item in _project.dwgc_data.gZhys.gDicFbfx.Where<CostItem3>(IsZhysXmlbOther))
                {
                    xe = odc.CreateElement(StringLookup.GetString(84306));
                    xeBegin.AppendChild(xe);
                    xe.SetAttribute(StringLookup.GetString(43864), Fbfx_Item.Xmlb);
                    xe.SetAttribute(StringLookup.GetString(25910), Fbfx_Item.Bh);
                    xe.SetAttribute(StringLookup.GetString(15784), Fbfx_Item.Mc);
                    xe.SetAttribute(StringLookup.GetString(65666), StringLookup.GetString(15304));
                    // Code and Jsgs are trimmed, so a null value throws here. That ends the whole
                    // method through the catch below.
                    xe.SetAttribute(StringLookup.GetString(122038), Fbfx_Item.Code.Trim());
                    xe.SetAttribute(StringLookup.GetString(91648), Fbfx_Item.Jsgs.Trim());
                    // The null check here keeps Trim from throwing when Xmlb is null, while the
                    // attribute written above takes Xmlb as it is.
                    xe.SetAttribute(StringLookup.GetString(87092), (Fbfx_Item.Xmlb ?? string.Empty).Trim());
                    xe.SetAttribute(StringLookup.GetString(43792), Fbfx_Item.Bz);
                    oRself = xe;
                    // Items without children get only their own attributes and no nested elements.
                    if (Fbfx_Item.Children.Count > 0)
                    {
                        // String equality is ordinal, and a null Xmlb never matches. In this
                        // branch the item's own children are not written; the nested list comes
                        // from every item in gDicFbfx that passes IsZhysCodeSpecial.
                        if (Fbfx_Item.Xmlb == StringLookup.GetString(19158))
                        {
                            oCp1 = odc.CreateElement(StringLookup.GetString(87054));
                            oRself.AppendChild(oCp1);
                            // Declared outside the loop, so an item whose Code matches none of the
                            // three values keeps the previous item's value, or the empty string
                            // for the first item.
                            String strCPFH = String.Empty;

                            foreach (CostItem3 CSF in _project.dwgc_data.gZhys.gDicFbfx.Where<CostItem3>(IsZhysCodeSpecial))
                            {
                                oCp2 = odc.CreateElement(StringLookup.GetString(161768));
                                oCp1.AppendChild(oCp2);
                                oCp2.SetAttribute(StringLookup.GetString(15784), CSF.Mc);
                                oCp2.SetAttribute(StringLookup.GetString(65666), StringLookup.GetString(15304));

                                String strCode = CSF.Code;
                                // Each of the three code values maps to one fixed looked-up
                                // string, which is written as the attribute below.
                                if (strCode == StringLookup.GetString(150846))
                                {
                                    strCPFH = StringLookup.GetString(21838);
                                }
                                else if (strCode == StringLookup.GetString(150854))
                                {
                                    strCPFH = StringLookup.GetString(21844);
                                }
                                else if (strCode == StringLookup.GetString(150862))
                                {
                                    strCPFH = StringLookup.GetString(21850);
                                }

                                oCp2.SetAttribute(StringLookup.GetString(87092), strCPFH);
                                oCp2.SetAttribute(StringLookup.GetString(43792), CSF.Bz);

                                // One element is written per child of the matched item, and its
                                // quantity is formatted with a looked-up format string. Two
                                // further attributes always get the same fixed looked-up value.
                                foreach (var item in CSF.Children)
                                {
                                    XmlElement oX = odc.CreateElement(StringLookup.GetString(161782));
                                    oCp2.AppendChild(oX);
                                    oX.SetAttribute(StringLookup.GetString(57400), item.Bh);
                                    oX.SetAttribute(StringLookup.GetString(15784), item.Mc);
                                    oX.SetAttribute(StringLookup.GetString(16070), item.Dw);
                                    oX.SetAttribute(StringLookup.GetString(52372), String.Format(StringLookup.GetString(79286), item.Yssl));
                                    oX.SetAttribute(StringLookup.GetString(25918), StringLookup.GetString(15304));
                                    oX.SetAttribute(StringLookup.GetString(52380), StringLookup.GetString(15304));
                                }
                            }
                        }
                        else
                        {
                            // All other item categories with children are written by CreatZc
                            // under the item's element.
                            CreatZc(Fbfx_Item, odc, oRself);
                        }
                    }
                }

                // Reached only when every item was written without an exception.
                return true;
            }
            catch (Exception ex)
            {
                // The message joins fixed text, the exception message and ProjectCode, then shows
                // it in a modal box, so the method waits for the user before returning false.
                MessageBox.Show(StringLookup.GetString(13214) + ex.Message + StringLookup.GetString(155516) + ProjectCode + StringLookup.GetString(161796), StringLookup.GetString(25926), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean WriteZgjclItems(ref XmlDocument odc, ref XmlElement oParent, int itype, ZaoJia_Property _project = null)
        {
            try
            {
                XmlElement xeBegin;
                XmlElement xeClHz;
                xeBegin = odc.CreateElement(StringLookup.GetString(161916));
                oParent.AppendChild(xeBegin);
                foreach (GcZgjclRecord ZgjItem in _project.dwgc_data.gGchz.gDicZgjcl)
                {
                    xeClHz = odc.CreateElement(StringLookup.GetString(161928));
                    xeBegin.AppendChild(xeClHz);
                    // This ID attribute first gets Bh; when itype is 2 the same attribute name is
                    // set again below, which replaces the value.
                    xeClHz.SetAttribute(StringLookup.GetString(43864), ZgjItem.Xh);
                    xeClHz.SetAttribute(StringLookup.GetString(161944), ZgjItem.Bh);

                    if (itype == 2)
                    {
                        // For itype 2, RcjhzListBySl is called for each record. The first entry
                        // whose Bh equals the record's Bh supplies ClID; if none matches, a fixed
                        // looked-up string is written instead.
                        RcjRecord item_rcjhz = GcDataInitial.RcjhzListBySl(_project).FirstOrDefault<RcjRecord>(rcj => rcj.Bh == ZgjItem.Bh);
                        if (item_rcjhz != null)
                        {
                            xeClHz.SetAttribute(StringLookup.GetString(161944), item_rcjhz.ClID);
                        }
                        else
                        {
                            xeClHz.SetAttribute(StringLookup.GetString(161944), StringLookup.GetString(58962));
                        }
                    }

                    // Bh and Mc are trimmed unless itype is 2 and ExtendedMode is false. For
                    // example, " A1 " stays " A1 " in that case and becomes "A1" otherwise; a null
                    // value throws only when trimming.
                    xeClHz.SetAttribute(StringLookup.GetString(25910), (itype == 2 && ExtendedMode == false) ? ZgjItem.Bh : ZgjItem.Bh.Trim());
                    xeClHz.SetAttribute(StringLookup.GetString(24462), (itype == 2 && ExtendedMode == false) ? ZgjItem.Mc : ZgjItem.Mc.Trim());
                    xeClHz.SetAttribute(StringLookup.GetString(161958), ZgjItem.Gg);
                    xeClHz.SetAttribute(StringLookup.GetString(16070), ZgjItem.Dw);
                    // Quantity and total are written only for itype 2; any other itype writes the
                    // fixed looked-up value for both, while the unit price is always formatted.
                    xeClHz.SetAttribute(StringLookup.GetString(52372), itype == 2 ? String.Format(StringLookup.GetString(79286), ZgjItem.Sl) : StringLookup.GetString(15304));
                    xeClHz.SetAttribute(StringLookup.GetString(25918), String.Format(StringLookup.GetString(155602), ZgjItem.Dj));
                    xeClHz.SetAttribute(StringLookup.GetString(52380), itype == 2 ? String.Format(StringLookup.GetString(155602), ZgjItem.Hj) : StringLookup.GetString(15304));
                    xeClHz.SetAttribute(StringLookup.GetString(43792), ZgjItem.Bz);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringLookup.GetString(13214) + ex.Message + StringLookup.GetString(155516) + ProjectCode + StringLookup.GetString(161970), StringLookup.GetString(25926), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean WriteJpclItems(ref XmlDocument odc, ref XmlElement oParent, int itype, ZaoJia_Property _project = null)
        {
            try
            {
                XmlElement xeBegin;
                XmlElement xeClHz;
                xeBegin = odc.CreateElement(StringLookup.GetString(162026));
                oParent.AppendChild(xeBegin);
                foreach (CostJpclbItem JpclbItem in _project.dwgc_data.gGchz.gDicJpcl)
                {
                    xeClHz = odc.CreateElement(StringLookup.GetString(162038));
                    xeBegin.AppendChild(xeClHz);
                    xeClHz.SetAttribute(StringLookup.GetString(43864), JpclbItem.Xh);
                    xeClHz.SetAttribute(StringLookup.GetString(161944), JpclbItem.Bh);
                    if (itype == 2)
                    {
                        // Unlike the list above, the lookup here matches the entry's Bh against
                        // ZgcBh, not against this record's own Bh.
                        RcjRecord item_rcjhz = GcDataInitial.RcjhzListBySl(_project).FirstOrDefault<RcjRecord>(rcj => rcj.Bh == JpclbItem.ZgcBh);
                        if (item_rcjhz != null)
                        {
                            xeClHz.SetAttribute(StringLookup.GetString(161944), item_rcjhz.ClID);
                        }
                        else
                        {
                            xeClHz.SetAttribute(StringLookup.GetString(161944), StringLookup.GetString(58962));
                        }
                    }

                    // Same rule as in WriteZgjclItems: trimming is skipped only when itype is 2
                    // and ExtendedMode is false.
                    xeClHz.SetAttribute(StringLookup.GetString(25910), (itype == 2 && ExtendedMode == false) ? JpclbItem.Bh : JpclbItem.Bh.Trim());
                    xeClHz.SetAttribute(StringLookup.GetString(24462), (itype == 2 && ExtendedMode == false) ? JpclbItem.Mc : JpclbItem.Mc.Trim());
                    xeClHz.SetAttribute(StringLookup.GetString(161958), JpclbItem.Gg);
                    xeClHz.SetAttribute(StringLookup.GetString(16070), JpclbItem.Dw);
                    // Only itype 2 writes the real quantity and total; every other itype gets the
                    // fixed looked-up value.
                    xeClHz.SetAttribute(StringLookup.GetString(52372), itype == 2 ? String.Format(StringLookup.GetString(79286), JpclbItem.Sl) : StringLookup.GetString(15304));
                    xeClHz.SetAttribute(StringLookup.GetString(25918), String.Format(StringLookup.GetString(155602), JpclbItem.Dj));
                    xeClHz.SetAttribute(StringLookup.GetString(52380), itype == 2 ? String.Format(StringLookup.GetString(155602), JpclbItem.Hj) : StringLookup.GetString(15304));
                    xeClHz.SetAttribute(StringLookup.GetString(43792), JpclbItem.Bz);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringLookup.GetString(13214) + ex.Message + StringLookup.GetString(155516) + ProjectCode + StringLookup.GetString(162054), StringLookup.GetString(25926), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectChildren(CostItem3 Fbfxz, List<CostItem3> rstList)
        {
            // A null Children collection throws here, which surfaces through the caller's catch.
            if (Fbfxz.Children.Count > 0)
            {
                foreach (CostItem3 child in Fbfxz.Children)
                {
                    // A child with Fbcch 0 is skipped but still searched below. For example, A
                    // (Fbcch 1) containing B (Fbcch 0) containing C (Fbcch 2) yields [A, C].
                    if (child.Fbcch != 0)
                    {
                        rstList.Add(child);
                    }
                    CollectChildren(child, rstList);
                }
            }
        }

        /// <summary>
        /// Both this predicate and IsZhysXmlbOther test Fbcch against 0, so they select the same
        /// items.
        /// </summary>
        bool IsZhysXmlbPrimary(CostItem3 S)
        {
            return S.Fbcch == 0;
        }

        bool IsZhysXmlbOther(CostItem3 S)
        {
            return S.Fbcch == 0;
        }

        /// <summary>
        /// Selects items whose Fbcch holds no value; these supply the nested list written for the
        /// matching category above.
        /// </summary>
        bool IsZhysCodeSpecial(CostItem3 SS)
        {
            return SS.Fbcch == null;
        }
    }
}
