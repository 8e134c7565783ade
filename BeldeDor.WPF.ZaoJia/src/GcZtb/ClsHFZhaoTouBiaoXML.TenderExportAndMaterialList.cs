/*
 * Builds the tender XML for one unit project by chaining section writers under a root element,
 * then appends the summarized labor, material and machine list. CreateTB first checks the root,
 * then calls the header step with xmlElement by reference. Every later writer appends under
 * whatever element that reference then holds. The chain stops at the first writer that returns
 * false. WriteRcjList reads the summary records and cost items from dwgc and overrides some
 * attributes from library nodes already under the parent. Exceptions in either method show an
 * error box carrying UnitProjectSerial and return false.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        #region 创建XML文档
        /// <summary>
        /// Returns true only when every step succeeds. A null rootXML shows a warning and returns
        /// false before the document is touched.
        /// </summary>
        public bool CreateTB(ref XmlDocument MainXmL, ref XmlElement rootXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlElement xmlElement = null;
                if (rootXML == null)
                {
                    System.Windows.Forms.MessageBox.Show("未获取到XML指定节点！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                // This must run first, because xmlElement starts null and the following writers
                // use the element this call leaves in it.
                if (!AppendHeaderElement(ref MainXmL, ref rootXML, ref xmlElement,1, dwgc))
                {
                    return false;
                }
                // The return value of this call is not checked, and it runs before any cost items
                // are written.
                RebuildResourceList(dwgc);
                // Each writer is tried in turn, and the first false return ends CreateTB with
                // false.
                if (!AppendCostItems(ref MainXmL, ref xmlElement, dwgc, ""))
                {
                    return false;
                }
                if (!WriteBiddingSections(ref MainXmL, ref xmlElement, dwgc))
                {
                    return false;
                }
                if (!AppendJpclItems(ref MainXmL, ref xmlElement,2,dwgc))
                {
                    return false;
                }
                if (!WriteRcjList(ref MainXmL, ref xmlElement,dwgc))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // The message tags the failure with CreateTB so it can be told apart from the
                // qdlist message in WriteRcjList.
                System.Windows.Forms.MessageBox.Show("产生计算书XML文档错误！[" + ex.Message + "]" + "[" + UnitProjectSerial + "]" + "[CreateTB]", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }
        /// <summary>
        /// Adds one DwgcCLGyGz element under parent, with a Clcs child for each summary record. It
        /// also sets FormatVersion to 1 as a side effect.
        /// </summary>
        private bool WriteRcjList(ref XmlDocument doc, ref XmlElement parent, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlElement item = null;
                XmlElement childElement = null;
                XmlElement childElement2 = null;
                string value = "False";
                item = doc.CreateElement("DwgcCLGyGz");
                parent.AppendChild(item);
                FormatVersion = 1;
                // Records whose Sl is zero or negative are left out, and the rest are written
                // grouped by RcjLb in ascending order.
                foreach (RcjRecord item2 in (from RcjRecord p in dwgc.dwgc_data.gGchz.gDicRcjHz
                                                   where p.Sl > 0m
                                                   orderby p.RcjLb
                                                   select p).ToList())
                {
                    childElement = doc.CreateElement("Clcs");
                    item.AppendChild(childElement);
                    childElement.SetAttribute("ClID", item2.ClID);
                    childElement.SetAttribute("Bh", item2.Bh);
                    // In ExtendedMode the name, spec and unit are trimmed; otherwise they are
                    // written exactly as stored.
                    childElement.SetAttribute("Mc", ((ExtendedMode) ? item2.Mc.Trim() : item2.Mc));
                    childElement.SetAttribute("Gg", ((ExtendedMode) ? item2.Gg.Trim() : item2.Gg));
                    childElement.SetAttribute("Dw", ((ExtendedMode) ? item2.Dw.Trim() : item2.Dw));
                    // XML attribute names are case-sensitive, so Sf (from Xxj) and SF (from XHj)
                    // are two separate attributes.
                    childElement.SetAttribute("Sf", $"{item2.Xxj}");
                    childElement.SetAttribute("Sl", $"{item2.Sl}");
                    childElement.SetAttribute("SF", $"{item2.XHj}");
                    // Null Cd or Gys becomes an empty string, so these attributes are always
                    // present.
                    childElement.SetAttribute("cd", item2.Cd ?? "");
                    childElement.SetAttribute("gys", item2.Gys ?? "");
                    childElement.SetAttribute("RcjLx", item2.RcjLb.ToString());
                    childElement.SetAttribute("isjg", item2.IsJg ? "True" : "False");
                    childElement.SetAttribute("iszycl", item2.IsZycl ? "True" : "False");
                    childElement.SetAttribute("iszg", item2.IsZg ? "True" : "False");
                    // IsGlcl is True only for RcjLb 2 with RcjLbMx 1. For example, RcjLb 2 with
                    // RcjLbMx 0 gives False.
                    if (item2.RcjLb == 2 && item2.RcjLbMx == 1)
                    {
                        value = "True";
                    }
                    else
                    {
                        value = "False";
                    }
                    childElement.SetAttribute("IsGlcl", value);
                    // For split records, the first cost item with the same ClID anchors a Glcls
                    // block. If no item matches, no block is written.
                    if (item2.IsChaiFen)
                    {
                        CostItem firstdezc = dwgc.dwgc_data.gZhys.gDicDezc.FirstOrDefault((CostItem p) => p.ClID == item2.ClID);
                        if (firstdezc != null)
                        {
                            XmlElement glcls = doc.CreateElement("Glcls");
                            childElement.AppendChild(glcls);
                            // Takes items from the same unit project whose dwnrbh starts
                            // with the first item's dwnrbh.
                            foreach (CostItem item3 in (from CostItem p in dwgc.dwgc_data.gZhys.gDicDezc
                                                              where p.dwgcbh == firstdezc.dwgcbh && p.dwnrbh.StartsWith(firstdezc.dwnrbh)
                                                              select p).ToList())
                            {
                                // Only items whose ClID is "999999" or empty and whose Sl is
                                // nonzero become Glcl entries. For example, ClID "999999" with Sl
                                // 0 is skipped.
                                if ((!(item3.ClID == "999999") && !(item3.ClID == "")) || item3.Sl == Decimal.Zero)
                                {
                                    continue;
                                }
                                childElement2 = doc.CreateElement("Glcl");
                                glcls.AppendChild(childElement2);
                                childElement2.SetAttribute("ClID", item3.ClID);
                                childElement2.SetAttribute("Sl", $"{item3.Sl}");
                            }
                        }
                    }
                    // For Zg records, the first child of parent's CailiaoLibrary whose ClID
                    // matches replaces Bh (with its Ldmc), Mc, Gg and Dw, overwriting any trimmed
                    // values.
                    if (item2.IsZg)
                    {
                        XmlNode xmlNode = null;
                        XmlNode xmlNode2 = null;
                        string value2 = string.Empty;
                        // Only a direct child of parent is searched. If it is missing, the
                        // attributes written above stay unchanged.
                        xmlNode = parent.SelectSingleNode("CailiaoLibrary");
                        if (xmlNode != null)
                        {
                            for (int i = 1; i <= xmlNode.ChildNodes.Count; i++)
                            {
                                xmlNode2 = xmlNode.ChildNodes.Item(i - 1);
                                if (item2.ClID != xmlNode2.Attributes.GetNamedItem("ClID").Value)
                                {
                                    continue;
                                }
                                childElement.SetAttribute("Bh", xmlNode2.Attributes.GetNamedItem("Ldmc").Value);
                                childElement.SetAttribute("Mc", xmlNode2.Attributes.GetNamedItem("Mc").Value);
                                childElement.SetAttribute("Gg", xmlNode2.Attributes.GetNamedItem("Gg").Value);
                                childElement.SetAttribute("Dw", xmlNode2.Attributes.GetNamedItem("Dw").Value);
                                break;
                            }
                        }
                    }
                    // Non-Jp records are finished at this point. Jp records get the same lookup in
                    // JinpinLibrary.
                    if (!item2.IsJp)
                    {
                        continue;
                    }
                    XmlNode xmlNode3 = null;
                    XmlNode xmlNode4 = null;
                    string value3 = string.Empty;
                    // A record that is both Zg and Jp is overwritten twice, so the JinpinLibrary
                    // values are the ones that remain.
                    xmlNode3 = parent.SelectSingleNode("JinpinLibrary");
                    if (xmlNode3 != null)
                    {
                        for (int j = 1; j <= xmlNode3.ChildNodes.Count; j++)
                        {
                            xmlNode4 = xmlNode3.ChildNodes.Item(j - 1);
                            if (item2.ClID != xmlNode4.Attributes.GetNamedItem("ClID").Value)
                            {
                                continue;
                            }
                            childElement.SetAttribute("Bh", xmlNode4.Attributes.GetNamedItem("Ldmc").Value);
                            childElement.SetAttribute("Mc", xmlNode4.Attributes.GetNamedItem("Mc").Value);
                            childElement.SetAttribute("Gg", xmlNode4.Attributes.GetNamedItem("Gg").Value);
                            childElement.SetAttribute("Dw", xmlNode4.Attributes.GetNamedItem("Dw").Value);
                            break;
                        }
                    }
                }
                // Reached after all qualifying records are written, even if no record passed the
                // filter and DwgcCLGyGz is empty.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including a failed attribute lookup in a library node, lands here
                // and returns false.
                System.Windows.Forms.MessageBox.Show("产生计算书XML文档错误！[" + ex.Message + "]" + "[" + UnitProjectSerial + "]" + "[qdlist]", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }
        #endregion
    }
}
