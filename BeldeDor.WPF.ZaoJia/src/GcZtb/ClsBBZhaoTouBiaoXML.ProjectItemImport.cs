/*
 * Turns tender XML nodes into rows of a flat cost-item list, m_property.dwgc_data.gZhys.gDicFbfx.
 * Every row takes its Ysid from one counter on dwgc_data, which is incremented before each use.
 * Levels are not nested objects but Fbcch values: 1000 for top items, 0 for quantity rows, and the
 * caller's floor and floor+1 for group headers and their materials. Child rows are added straight
 * after their parent, so a row's place in the list ties it to that parent. ImportItemWithChildren
 * also hands each quantity row to AddDecompositionItems, whose rows then follow it.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Drawing.Printing;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsBBZhaoTouBiaoXML
    {      
        /// <summary>
        /// Builds a single top-level row from one item node's attributes, with no child rows.
        /// </summary>
        private void ImportSimpleItem(XmlNode xmlNodeProj, ZaoJia_Property m_property = null)
        {
            CostItem3 zhysModel;
            zhysModel = new CostItem3();
            // The counter is incremented before it is read, so a counter at 41 gives this row 42,
            // and the next row made by any method here gets 43.
            m_property.dwgc_data.Ysid++;
            zhysModel.Ysid = m_property.dwgc_data.Ysid;
            zhysModel.Bzbh = xmlNodeProj.Attributes.GetNamedItem("ID").Value;
            zhysModel.Bh = xmlNodeProj.Attributes.GetNamedItem("Name").Value;
            zhysModel.Mc = xmlNodeProj.Attributes.GetNamedItem("CName").Value;
            zhysModel.Zhmc = zhysModel.Mc;
            // Qdtz is the only optional attribute. Every other GetNamedItem result is dereferenced
            // directly, and GetNamedItem returns null for an absent attribute, so a missing ID,
            // Unit, IsManual or similar throws NullReferenceException.
            if (xmlNodeProj.Attributes.GetNamedItem("Qdtz") != null)
                zhysModel.Qdtz = xmlNodeProj.Attributes.GetNamedItem("Qdtz").Value;
            zhysModel.Dw = xmlNodeProj.Attributes.GetNamedItem("Unit").Value;
            zhysModel.Yssl = xmlNodeProj.Attributes.GetNamedItem("DWGCAmount").Value.StringToDecimal();
            zhysModel.Zhdj = xmlNodeProj.Attributes.GetNamedItem("SPriceTotalStr").Value.StringToDecimal();
            zhysModel.Zhhj = xmlNodeProj.Attributes.GetNamedItem("SPriceNoContainStr").Value.StringToDecimal();
            zhysModel.Bz = xmlNodeProj.Attributes.GetNamedItem("Remark").Value;
            zhysModel.IsZd = xmlNodeProj.Attributes.GetNamedItem("IsManual").Value.StringToBool();
            zhysModel.IsDj = xmlNodeProj.Attributes.GetNamedItem("IsChange").Value.StringToBool();
            zhysModel.Qdlb = 0;
            // A manually priced item with a nonzero price keeps that price as its formula text.
            // For example, Zhdj 12.5 gives Jsgs "12.5", formatted with the current culture. A zero
            // price leaves Jsgs unset.
            if (zhysModel.IsZd && zhysModel.Zhdj != decimal.Zero)
            {
                zhysModel.Jsgs = zhysModel.Zhdj.ToString();
            }
            // Only Bh values 01 to 05, 08 and 09 are given a Code. Any other value, including 06
            // and 07, leaves Code as CostItem3 initialises it.
            switch (zhysModel.Bh)
            {
                case "01":
                    {
                        zhysModel.Code = "A1";
                    }
                    break;
                case "02":
                    {
                        zhysModel.Code = "A2";
                    }
                    break;
                case "03":
                    {
                        zhysModel.Code = "A3";
                    }
                    break;
                case "04":
                    {
                        zhysModel.Code = "A4";
                    }
                    break;
                case "05":
                    {
                        zhysModel.Code = "A5";
                    }
                    break;
                case "08":
                    {
                        zhysModel.Code = "A8";
                    } break;
                case "09":
                    {
                        zhysModel.Code = "A9";
                    }
                    break;
            }

            // 1000 marks this row as top level, above the floor-numbered rows from
            // ImportNestedGroups.
            zhysModel.Fbcch = 1000;
            m_property.dwgc_data.gZhys.gDicFbfx.Add(zhysModel);
        }

        /// <summary>
        /// Builds the same top-level row as ImportSimpleItem, then optionally its GCLGS quantity
        /// rows. index and spySheet affect only the JE check and the decomposition step.
        /// </summary>
        private void ImportItemWithChildren(XmlNode xmlNodeProj, XmlNode spySheet, int index, ZaoJia_Property m_property = null)
        {
            CostItem3 zhysModel;
            zhysModel = new CostItem3();
            m_property.dwgc_data.Ysid++;
            zhysModel.Ysid = m_property.dwgc_data.Ysid;
            zhysModel.Bzbh = xmlNodeProj.Attributes.GetNamedItem("ID").Value;
            zhysModel.Bh = xmlNodeProj.Attributes.GetNamedItem("Name").Value;
            zhysModel.Mc = xmlNodeProj.Attributes.GetNamedItem("CName").Value;
            zhysModel.Zhmc = zhysModel.Mc;
            if (xmlNodeProj.Attributes.GetNamedItem("Qdtz") != null)
                zhysModel.Qdtz = xmlNodeProj.Attributes.GetNamedItem("Qdtz").Value;
            zhysModel.Dw = xmlNodeProj.Attributes.GetNamedItem("Unit").Value;
            zhysModel.Yssl = xmlNodeProj.Attributes.GetNamedItem("DWGCAmount").Value.StringToDecimal();
            zhysModel.Zhdj = xmlNodeProj.Attributes.GetNamedItem("SPriceTotalStr").Value.StringToDecimal();
            zhysModel.Zhhj = xmlNodeProj.Attributes.GetNamedItem("SPriceNoContainStr").Value.StringToDecimal();
            zhysModel.Bz = xmlNodeProj.Attributes.GetNamedItem("Remark").Value;
            zhysModel.IsZd = xmlNodeProj.Attributes.GetNamedItem("IsManual").Value.StringToBool();
            zhysModel.IsDj = xmlNodeProj.Attributes.GetNamedItem("IsChange").Value.StringToBool();
            // Because && short-circuits, JE is read only when index is 1. The price becomes the
            // formula when JE is "2" and GCLGSs is absent or empty. A GCLGSs holding only
            // non-GCLGS children counts as non-empty here, even though the loop below adds nothing
            // for it.
            if (index == 1 && xmlNodeProj.Attributes.GetNamedItem("JE").Value == "2" && (xmlNodeProj.SelectSingleNode("GCLGSs") == null || xmlNodeProj.SelectSingleNode("GCLGSs").ChildNodes.Count==0))
            {
                zhysModel.Jsgs = zhysModel.Zhdj.ToString();
            }
            zhysModel.Qdlb = 0;
            // Runs after the JE check and writes the same Zhdj text, so an item matching both
            // conditions ends up with the same Jsgs.
            if (zhysModel.IsZd && zhysModel.Zhdj != decimal.Zero)
            {
                zhysModel.Jsgs = zhysModel.Zhdj.ToString();
            }
            switch (zhysModel.Bh)
            {
                case "01":
                    {
                        zhysModel.Code = "A1";
                    }
                    break;
                case "02":
                    {
                        zhysModel.Code = "A2";
                    }
                    break;
                case "03":
                    {
                        zhysModel.Code = "A3";
                    }
                    break;
                case "04":
                    {
                        zhysModel.Code = "A4";
                    }
                    break;
                case "05":
                    {
                        zhysModel.Code = "A5";
                    }
                    break;
                case "08":
                    {
                        zhysModel.Code = "A8";
                    } break;
                case "09":
                    {
                        zhysModel.Code = "A9";
                    }
                    break;
            }

            zhysModel.Fbcch = 1000;
            m_property.dwgc_data.gZhys.gDicFbfx.Add(zhysModel);

            // With the flag off, the item is imported exactly as ImportSimpleItem would import it.
            if (m_BolJieShouDezc == true)
            {
                XmlNode nGCLGSs = xmlNodeProj.SelectSingleNode("GCLGSs");
                if (nGCLGSs != null && nGCLGSs.ChildNodes != null)
                {
                    // The counter is 1-based and indexes with j-1. Children named other than
                    // GCLGS, such as comment nodes, are skipped without taking a Ysid.
                    for (int j = 1; j <= nGCLGSs.ChildNodes.Count; j++)
                    {
                        if (nGCLGSs.ChildNodes.Item(j - 1).Name == "GCLGS")
                        {
                            XmlNode XmlNodeMat = nGCLGSs.ChildNodes.Item(j - 1);
                            CostItem3 modelMat = null;
                            modelMat = new CostItem3();
                            // Quantity rows carry only their code, name, unit and amount. No Bzbh,
                            // prices or Code are set.
                            m_property.dwgc_data.Ysid++;
                            modelMat.Ysid = m_property.dwgc_data.Ysid;
                            modelMat.Bh = XmlNodeMat.Attributes.GetNamedItem("Name").Value;
                            modelMat.Mc = XmlNodeMat.Attributes.GetNamedItem("CName").Value;
                            modelMat.Zhmc = modelMat.Mc;
                            modelMat.Dw = XmlNodeMat.Attributes.GetNamedItem("Unit").Value;
                            modelMat.Yssl = XmlNodeMat.Attributes.GetNamedItem("DWGCAmount").Value.StringToDecimal();
                            modelMat.Qdlb = 0;
                            // Fbcch 0 separates these quantity rows from the 1000-level item they
                            // follow.
                            modelMat.Fbcch = 0;
                            m_property.dwgc_data.gZhys.gDicFbfx.Add(modelMat);
                            // Called after the Add, so any rows the decomposition adds come after
                            // this quantity row and before the next GCLGS row.
                            AddDecompositionItems(m_property, XmlNodeMat, spySheet, modelMat);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads GLJSS groups under xmlNode. Each child of a GLJSS becomes a header row at level
        /// floor, and each of that child's own children becomes a material row at floor+1.
        /// </summary>
        private void ImportNestedGroups(XmlNode xmlNode, ZaoJia_Property m_property = null,int floor = 2)
        {
            XmlNode xmlNodeL1 = null;
            XmlNode xmlNodeL2 = null;
            XmlNode xmlNodeMat = null;

            // No children means no rows and no Ysid consumed.
            if (xmlNode.ChildNodes.Count < 1)
                return;
            // With the default floor 2, headers get Fbcch 2 and their materials get Fbcch 3.
            int floorZC = floor + 1;
            for (int i = 1; i <= xmlNode.ChildNodes.Count; i++)
            {
                // Only GLJSS children are read; siblings with other names are ignored.
                if (xmlNode.ChildNodes.Item(i - 1).Name == "GLJSS")
                {
                    xmlNodeL1 = xmlNode.ChildNodes.Item(i - 1);
                    string strQdlb = string.Empty;
                    for (int j = 1; j <= xmlNodeL1.ChildNodes.Count; j++)
                    {
                        // Unlike the GLJSS level, this loop does not check names. Each child is
                        // read as an element that must carry CName, JG, QDLB and Remark.
                        xmlNodeL2 = xmlNodeL1.ChildNodes.Item(j - 1);
                        CostItem3 modelL1 = new CostItem3();
                        m_property.dwgc_data.Ysid++;
                        modelL1.Ysid = m_property.dwgc_data.Ysid;
                        modelL1.Mc = xmlNodeL2.Attributes.GetNamedItem("CName").Value;
                        modelL1.Zhmc = modelL1.Mc;
                        // JG fills both the unit price and the total, so for headers Zhdj always
                        // equals Zhhj.
                        modelL1.Zhdj = xmlNodeL2.Attributes.GetNamedItem("JG").Value.StringToDecimal();
                        modelL1.Zhhj = xmlNodeL2.Attributes.GetNamedItem("JG").Value.StringToDecimal();
                        // QDLB only chooses the Code below and is not stored on the row; Qdlb
                        // stays as CostItem3 initialises it.
                        strQdlb = xmlNodeL2.Attributes.GetNamedItem("QDLB").Value;
                        modelL1.Bz = xmlNodeL2.Attributes.GetNamedItem("Remark").Value;
                        modelL1.Fbcch = floor;
                        // QDLB values other than 1, 2 or 3 leave Code unset.
                        switch (strQdlb)
                        {
                            case "1":
                                {
                                    modelL1.Code = "A2-Z-1";
                                }
                                break;
                            case "2":
                                {
                                    modelL1.Code = "A2-Z-2";
                                }
                                break;
                            case "3":
                                {
                                    modelL1.Code = "A2-Z-3";
                                }
                                break;
                        }
                        m_property.dwgc_data.gZhys.gDicFbfx.Add(modelL1);
                        //子节点处理
                        for (int k = 1; k <= xmlNodeL2.ChildNodes.Count; k++)
                        {
                            // Every grandchild is taken as a material, whatever its name.
                            xmlNodeMat = xmlNodeL2.ChildNodes.Item(k - 1);
                            // The variable is reused for a new object. The header was already
                            // added to the list, so it stays there unchanged.
                            modelL1 = new CostItem3();
                            m_property.dwgc_data.Ysid++;
                            modelL1.Ysid = m_property.dwgc_data.Ysid;
                            modelL1.Bh = xmlNodeMat.Attributes.GetNamedItem("ID").Value;
                            modelL1.Mc = xmlNodeMat.Attributes.GetNamedItem("CName").Value;
                            modelL1.Zhmc = modelL1.Mc;
                            modelL1.Dw = xmlNodeMat.Attributes.GetNamedItem("Unit").Value;
                            modelL1.Yssl = xmlNodeMat.Attributes.GetNamedItem("DWGCAmount").Value.StringToDecimal();
                            // The second amount field starts equal to the imported amount.
                            modelL1.Cysl = modelL1.Yssl;
                            modelL1.Zhdj = xmlNodeMat.Attributes.GetNamedItem("SPriceTotalStr").Value.StringToDecimal();
                            modelL1.Zhhj = xmlNodeMat.Attributes.GetNamedItem("SPriceNoContainStr").Value.StringToDecimal();
                            // Material rows always get their price as formula text, even when it
                            // is zero, unlike the conditional rule in the other two methods.
                            modelL1.Jsgs = modelL1.Zhdj.ToString();
                            modelL1.Fbcch = floorZC;
                            m_property.dwgc_data.gZhys.gDicFbfx.Add(modelL1);
                        }
                    }
                }
            }
        }
    }
}
