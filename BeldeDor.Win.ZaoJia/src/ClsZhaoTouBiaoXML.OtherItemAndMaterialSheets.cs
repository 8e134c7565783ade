/*
 * Loads one unit project's other-items list, its listed-item rows and three material tables from
 * XML into the collections on a ZaoJia_Property. Each reader finds a named direct child section,
 * shows a stop dialog and returns false if it is absent, clears its target list and then maps each
 * child's attributes onto a new row in document order. GetOtherItems also sets calculation bases
 * by category, rebuilds the row tree with BuildItemTree and renumbers rows. GetZLJE checks its
 * total against the 分部分项 row in the other-items list, so other items must be loaded first.
 * Exceptions end in a dialog naming UnitProjectSerial and a false result.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using System.Windows.Forms;
using ActiproSoftware.Windows.Extensions;

namespace BeldeDor.Win.ZaoJia
{
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// Imports the other-item rows as level-2 rows (Cch == 2) appended after any existing rows.
        /// dwgc is used without a null check, so a call that omits it reaches the catch block and
        /// returns false.
        /// </summary>
        private bool GetOtherItems(ref XmlNode DanWeiGCXML, int iOrder, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode oNode_Qtxm = null;
                XmlNode oNode = null;
                string _XMLB = string.Empty;
                oNode_Qtxm = DanWeiGCXML.SelectSingleNode("其它项目");
                if (oNode_Qtxm == null)
                {
                    MessageBox.Show("错误清单格式，缺少【其它项目】=" + UnitProjectSerial + "。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
                // Only level-2 rows are removed, so level-1 and level-3 rows already in the list
                // survive, and a reload replaces the imported rows without duplicating them.
                dwgc.dwgc_data.gQtxm.gDicQtxm.RemoveAll(z => z.Cch == 2);
                // These hold the 1-based positions of the 施工取费 and 执行政府指导价 rows; 0 means the
                // category was not seen. If a category occurs twice, the later position wins.
                Int32 xh_jscll = 0, xh_zgjclf = 0;
                // j is the 1-based position in the section and becomes Jsxh. Every child node must
                // carry every attribute read below, because a missing one makes GetNamedItem
                // return null and the access throws into the catch block.
                for (Int32 j = 1; j <= oNode_Qtxm.ChildNodes.Count; j++)
                {
                    oNode = oNode_Qtxm.ChildNodes.Item(j - 1);
                    string xmlb = oNode.Attributes.GetNamedItem("项目类别").Value;
                    ZaoJia_GC_Qtxm oItemNew = new ZaoJia_GC_Qtxm();
                    oItemNew.Xh = oNode.Attributes.GetNamedItem("序号").Value;
                    oItemNew.Mc = oNode.Attributes.GetNamedItem("名称").Value;
                    // When UseAltQuantity is set, the unit is left blank instead of being read
                    // from the 单位 attribute.
                    if (UseAltQuantity)
                    {
                        oItemNew.Dw = "";
                    }
                    else
                    {
                        oItemNew.Dw = oNode.Attributes.GetNamedItem("单位").Value;
                    }
                    oItemNew.Je = oNode.Attributes.GetNamedItem("计算结果").Value.StringToDecimal();
                    oItemNew.Xmlb = xmlb;
                    oItemNew.Bz = oNode.Attributes.GetNamedItem("备注").Value;
                    oItemNew.Jsxh = j;
                    // The category selects the calculation basis: most categories get a fixed
                    // token in braces, two get an empty basis, and any other category keeps the
                    // raw 计算结果 text as its basis.
                    switch (xmlb)
                    {
                        case "施工取费(不含税)":
                            oItemNew.Jsjc = "{施工取费}";
                            break;
                        case "施工取费":
                            oItemNew.Jsjc = "";
                            xh_jscll = j;
                            break;
                        case "总承包管理":
                            oItemNew.Jsjc = "";
                            break;
                        case "执行政府指导价":
                            oItemNew.Jsjc = "{指导价}";
                            xh_zgjclf = j;
                            break;
                        case "人工费":
                            oItemNew.Jsjc = "{人工费}";
                            break;
                        case "材料费":
                            oItemNew.Jsjc = "{材料费用}";
                            break;
                        default:
                            oItemNew.Jsjc = oNode.Attributes.GetNamedItem("计算结果").Value;
                            break;
                    }
                    // The level marker set here is what the next import's RemoveAll and
                    // BuildItemTree rely on.
                    oItemNew.Cch = 2;
                    dwgc.dwgc_data.gQtxm.gDicQtxm.Add(oItemNew);
                }
                // New rows sit at the end of the list, so each one attaches under the last level-1
                // row in the list, if there is one.
                BuildItemTree(dwgc);

                // Position fixing applies only when both categories were found.
                if (xh_zgjclf > 0 && xh_jscll > 0)
                {
                    // If 施工取费 comes first, the two rows swap Jsxh values. For example, with 施工取费
                    // at 2 and 指导价 at 5, 施工取费 gets Jsxh 5 and basis "{施工费5}", and 指导价 gets Jsxh 2.
                    // FirstOrDefault searches the whole list, not only level-2 rows.
                    if (xh_jscll < xh_zgjclf)
                    {
                        ZaoJia_GC_Qtxm oTemp = dwgc.dwgc_data.gQtxm.gDicQtxm.FirstOrDefault(z => z.Xmlb.Equals("施工取费"));
                        if (oTemp != null)
                        {
                            oTemp.Jsxh = xh_zgjclf;
                            oTemp.Jsjc = "{施工费" + xh_zgjclf + "}";
                        }
                        oTemp = dwgc.dwgc_data.gQtxm.gDicQtxm.FirstOrDefault(z => z.Xmlb.Equals("执行政府指导价"));
                        if (oTemp != null)
                        {
                            oTemp.Jsxh = xh_jscll;
                        }
                    }
                    else
                    {
                        // Here 指导价 already comes first, for example at 3 with 施工取费 at 6. Only the
                        // basis changes, to "{施工费3}", and Jsxh stays 6.
                        ZaoJia_GC_Qtxm oTemp = dwgc.dwgc_data.gQtxm.gDicQtxm.FirstOrDefault(z => z.Xmlb.Equals("施工取费"));
                        if (oTemp != null)
                        {
                            oTemp.Jsjc = "{施工费" + xh_zgjclf + "}";
                        }
                    }
                }

                // Level-2 rows are renumbered 1, 2, 3… in list order whatever their Xh, so three
                // rows get Sjxh 1, 2 and 3.
                int SJXH = 1;
                foreach (ZaoJia_GC_Qtxm oItem in dwgc.dwgc_data.gQtxm.gDicQtxm.Where(z => z.Cch == 2))
                {
                    oItem.Sjxh = SJXH++;
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("异常:" + ex.Message + "\r\n出错单位工程:" + UnitProjectSerial + "。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
        }

        /// <summary>
        /// 维系其它项目清单的父子关系
        /// </summary>
        /// <param name="dwgc"></param>
        private void BuildItemTree(ZaoJia_Property dwgc)
        {
            ZaoJia_GC_Qtxm oHuizong = null;
            ZaoJia_GC_Qtxm oZhuda = null;
            ZaoJia_GC_Qtxm oFeimao = null;
            // All links are cleared first, so a repeated call does not add the same child twice.
            foreach (ZaoJia_GC_Qtxm oItem in dwgc.dwgc_data.gQtxm.gDicQtxm)
            {
                oItem.Parent = null;
                oItem.Items.Clear();
            }
            // A single pass in list order tracks the latest level-1 and level-2 rows. Level 2 goes
            // under the latest level 1. Level 3 goes under the latest level 2 since that level 1,
            // or under the level 1 itself if there is none. Rows seen before any level-1 row get
            // no parent.
            foreach (ZaoJia_GC_Qtxm oItem in dwgc.dwgc_data.gQtxm.gDicQtxm)
            {
                if (oItem.Cch == 1)
                {
                    // A new level-1 row forgets the previous level-2 row, so a following level-3
                    // row cannot attach to the previous group.
                    oHuizong = oItem;
                    oZhuda = null;
                    oFeimao = null;
                }
                if (oItem.Cch == 2)
                {
                    oZhuda = oItem;
                    oFeimao = null;
                    if (oHuizong != null)
                    {
                        oItem.Parent = oHuizong;
                        oHuizong.Items.Add(oItem);
                    }
                }
                if (oItem.Cch == 3)
                {
                    oFeimao = oItem;
                    if (oZhuda != null)
                    {
                        oItem.Parent = oZhuda;
                        oZhuda.Items.Add(oItem);
                    }
                    else if (oHuizong != null)
                    {
                        oItem.Parent = oHuizong;
                        oHuizong.Items.Add(oItem);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces gDicZlje with the rows of the 分部分项 section, taking each amount from 小计, and
        /// then compares their total with the 分部分项 other-item row.
        /// </summary>
        public bool GetZLJE(ref XmlNode DanWeiGCXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode oNode_Zlje = null;
                XmlNode oNode = null;
                string _XMLB = string.Empty;

                oNode_Zlje = DanWeiGCXML.SelectSingleNode("分部分项");

                if (oNode_Zlje == null)
                {
                    MessageBox.Show("错误清单格式，缺少【分部分项】=" + UnitProjectSerial + "。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
                // The list is fully cleared, unlike the other-items import, so only rows from this
                // section remain.
                dwgc.dwgc_data.gQtxm.gDicZlje.Clear();
                for (int j = 1; j <= oNode_Zlje.ChildNodes.Count; j++)
                {
                    oNode = oNode_Zlje.ChildNodes.Item(j - 1);
                    ZaoJia_GC_Zlje oItem = new ZaoJia_GC_Zlje();
                    oItem.Xh = oNode.Attributes.GetNamedItem("序号").Value;
                    oItem.Mc = oNode.Attributes.GetNamedItem("名称").Value;
                    oItem.Dw = oNode.Attributes.GetNamedItem("单位").Value;
                    oItem.Je = oNode.Attributes.GetNamedItem("小计").Value.StringToDecimal();
                    oItem.Bz = oNode.Attributes.GetNamedItem("备注").Value;
                    dwgc.dwgc_data.gQtxm.gDicZlje.Add(oItem);
                }

                // An empty section sums to 0. The comparison looks at the first other-item row
                // whose category is 分部分项.
                decimal decZHJE = dwgc.dwgc_data.gQtxm.gDicZlje.Sum(z => z.Je);
                ZaoJia_GC_Qtxm oTempRow2 = dwgc.dwgc_data.gQtxm.gDicQtxm.FirstOrDefault(z => z.Xmlb.Equals("分部分项"));
                // On a mismatch the row keeps its own amount, its basis becomes that amount as
                // text, and a dialog reports it. For example, rows of 100 and 250 sum to 350;
                // against a row Je of 400 the basis becomes "400". The method still returns true.
                if (oTempRow2 != null && decZHJE != oTempRow2.Je)
                {
                    oTempRow2.Jsjc = oTempRow2.Je.ToString();
                    MessageBox.Show(@"贴心提示:
【分部分项】费用得由【分部分项增列费用】累计计算而得，""" + dwgc.GetValue("42", "99") + @"""增列费用累计等于""" + oTempRow2.Je, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("异常:" + ex.Message + "\r\n出错单位工程:" + UnitProjectSerial + "。增列费用错误。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
        }

        /// <summary>
        /// Replaces gGchz.gDicZgjcl with the rows of 政策性价格材料明细表, one per child node in document
        /// order, with price and quantity converted by StringToDecimal.
        /// </summary>
        public bool GetProvisionalMaterials(ref XmlNode DanWeiGCXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode oNode_Zhgj = null;
                XmlNode oNode = null;
                string _XMLB = string.Empty;

                oNode_Zhgj = DanWeiGCXML.SelectSingleNode("政策性价格材料明细表");
                if (oNode_Zhgj == null)
                {
                    MessageBox.Show("错误清单格式，缺少【政策性价格材料明细表】=" + UnitProjectSerial + "。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
                // The target list is cleared before reading, so an exception partway through
                // leaves only the rows added before it.
                dwgc.dwgc_data.gGchz.gDicZgjcl.Clear();
                for (int j = 1; j <= oNode_Zhgj.ChildNodes.Count; j++)
                {
                    oNode = oNode_Zhgj.ChildNodes.Item(j - 1);
                    ZaoJia_GC_Zgjclb oItem = new ZaoJia_GC_Zgjclb();
                    oItem.Xh = oNode.Attributes.GetNamedItem("序号").Value;
                    oItem.Bh = oNode.Attributes.GetNamedItem("编号").Value;
                    oItem.Mc = oNode.Attributes.GetNamedItem("名称").Value;
                    oItem.Gg = oNode.Attributes.GetNamedItem("规格").Value;
                    oItem.Dw = oNode.Attributes.GetNamedItem("单位").Value;
                    oItem.Dj = oNode.Attributes.GetNamedItem("单价").Value.StringToDecimal();
                    oItem.Sl = oNode.Attributes.GetNamedItem("数量").Value.StringToDecimal();
                    oItem.Bz = oNode.Attributes.GetNamedItem("备注").Value;
                    dwgc.dwgc_data.gGchz.gDicZgjcl.Add(oItem);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("异常:" + ex.Message + "\r\n出错单位工程:" + UnitProjectSerial + "。政策性价格材料明细表。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
        }

        /// <summary>
        /// Replaces gGchz.gDicJgcl with the rows of 暂估价材料明细表. These rows also carry the delivery
        /// mode and delivery place as plain text.
        /// </summary>
        public bool GetJGCL(ref XmlNode DanWeiGCXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode oNode_Jgcl = null;
                XmlNode oNode = null;
                string _XMLB = string.Empty;

                oNode_Jgcl = DanWeiGCXML.SelectSingleNode("暂估价材料明细表");
                if (oNode_Jgcl == null)
                {
                    MessageBox.Show("错误清单格式，缺少【暂估价材料明细表】=" + UnitProjectSerial + "。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
                // Clearing first means a reload replaces earlier rows instead of appending to
                // them.
                dwgc.dwgc_data.gGchz.gDicJgcl.Clear();
                for (int j = 1; j <= oNode_Jgcl.ChildNodes.Count; j++)
                {
                    oNode = oNode_Jgcl.ChildNodes.Item(j - 1);
                    ZaoJia_GC_Jgclb oItem = new ZaoJia_GC_Jgclb();
                    oItem.Xh = oNode.Attributes.GetNamedItem("序号").Value;
                    oItem.Bh = oNode.Attributes.GetNamedItem("编号").Value;
                    oItem.Mc = oNode.Attributes.GetNamedItem("名称").Value;
                    oItem.Gg = oNode.Attributes.GetNamedItem("规格").Value;
                    oItem.Dw = oNode.Attributes.GetNamedItem("单位").Value;
                    oItem.Dj = oNode.Attributes.GetNamedItem("单价").Value.StringToDecimal();
                    oItem.Sl = oNode.Attributes.GetNamedItem("数量").Value.StringToDecimal();
                    oItem.DeliveryMode = oNode.Attributes.GetNamedItem("交货方式").Value;
                    oItem.DeliveryPlace = oNode.Attributes.GetNamedItem("交付地点").Value;
                    oItem.Bz = oNode.Attributes.GetNamedItem("备注").Value;
                    dwgc.dwgc_data.gGchz.gDicJgcl.Add(oItem);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("异常:" + ex.Message + "\r\n出错单位工程:" + UnitProjectSerial + "。暂估价材料明细表。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
        }

        /// <summary>
        /// Replaces gGchz.gCetzb with the rows of 甲供材料表. Each row holds a carry-over unit price, a
        /// bid unit price and a coefficient, each converted by StringToDecimal.
        /// </summary>
        public bool GetCBRGYCL(ref XmlNode DanWeiGCXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode oNode_CbrgycL = null;
                XmlNode oNode = null;
                string _XMLB = string.Empty;

                oNode_CbrgycL = DanWeiGCXML.SelectSingleNode("甲供材料表");
                if (oNode_CbrgycL == null)
                {
                    MessageBox.Show("错误清单格式，缺少【甲供材料表】=" + UnitProjectSerial + "。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
                // As with the other tables, the list is emptied before reading, and any row
                // missing one of the attributes below stops the load in the catch block.
                dwgc.dwgc_data.gGchz.gCetzb.Clear();
                for (int j = 1; j <= oNode_CbrgycL.ChildNodes.Count; j++)
                {
                    oNode = oNode_CbrgycL.ChildNodes.Item(j - 1);
                    ZaoJia_GC_Cetzb oItem = new ZaoJia_GC_Cetzb();
                    oItem.Xh = oNode.Attributes.GetNamedItem("序号").Value;
                    oItem.Bh = oNode.Attributes.GetNamedItem("编号").Value;
                    oItem.Mc = oNode.Attributes.GetNamedItem("名称").Value;
                    oItem.Gg = oNode.Attributes.GetNamedItem("规格").Value;
                    oItem.Dw = oNode.Attributes.GetNamedItem("单位").Value;
                    oItem.JzDj = oNode.Attributes.GetNamedItem("结转单价").Value.StringToDecimal();
                    oItem.Sl = oNode.Attributes.GetNamedItem("数量").Value.StringToDecimal();
                    oItem.TbDj = oNode.Attributes.GetNamedItem("投标单价").Value.StringToDecimal();
                    oItem.Fxxs = oNode.Attributes.GetNamedItem("分项系数").Value.StringToDecimal();
                    oItem.Bz = oNode.Attributes.GetNamedItem("备注").Value;
                    dwgc.dwgc_data.gGchz.gCetzb.Add(oItem);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("异常:" + ex.Message + "\r\n出错单位工程:" + UnitProjectSerial + "。甲供材料表。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

        }
    }
}
