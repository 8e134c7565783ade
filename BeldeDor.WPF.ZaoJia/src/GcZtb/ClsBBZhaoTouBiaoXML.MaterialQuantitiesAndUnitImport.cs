/*
 * Builds the material-quantity part of a bid XML for one cost item, and imports one unit project
 * from a bid XML into a ZaoJia_Property. For export, AppendMaterialQuantities splits the item's
 * ListRcj into nine filtered passes, some grouped and summed. Each amount that is nonzero and has
 * a usable material ID goes through AppendMaterial, and the recursive CalcSplitQuantity and
 * CalcLeafQuantity give amounts for the rows that are not grouped. For import, RecZB finds the
 * unit node whose code matches, then runs SetPropertyFromNode, LoadDivisionItems, the price-item
 * imports and, for type 1, ImportSplitItems in that order, stopping at the first false. Import
 * exceptions are shown in a message box and reported as false.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Linq;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsBBZhaoTouBiaoXML
    {
        /// <summary>
        /// 写入人材机数量节点
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="parent"></param>
        /// <param name="item"></param>
        private void AppendMaterialQuantities(XmlDocument doc, XmlElement parent, CostItem3 item)
        {
            // All material elements from the nine passes below go under this one list element; if
            // every row is skipped, an empty list element still stays under parent.
            XmlElement listNode = doc.CreateElement(StringTable.StringLookup.GetString(158674));
            parent.AppendChild(listNode);

            // In this first pass, rows sharing a key are summed into one element with the total
            // quantity. The passes write in a fixed order and nothing merges across passes, so one
            // ClID can appear in more than one element.
            var unparentedGroups = item.ListRcj.Where(DelegateCache.Instance.IsUnparentedLeaf).GroupBy(DelegateCache.Instance.ToAmountPair).Select(DelegateCache.Instance.SumSjslByKeyOne);
            foreach (var group in unparentedGroups)
            {
                if (IsEmptyMaterialId(group.Key.ClID) || group.sl == decimal.Zero)
                    continue;
                AppendMaterial(doc, listNode, group.Key.ClID, group.sl);
            }

            // Rows here are written one by one, not grouped; mode 2 makes the quantity Sjsl
            // rounded through the split chain, without multiplying by DeParent.Sjgcl.
            foreach (CostItem rcj in item.ListRcj.Where(DelegateCache.Instance.IsTypeOneRootItem))
            {
                if (IsEmptyMaterialId(rcj.ClID))
                    continue;
                decimal quantity = CalcSplitQuantity(rcj, 2);
                if (quantity == decimal.Zero)
                    continue;
                AppendMaterial(doc, listNode, rcj.ClID, quantity);
            }

            var leafGroups = item.ListRcj.Where(DelegateCache.Instance.IsTypeTwoLeaf).GroupBy(DelegateCache.Instance.MakeBasicKey).Select(DelegateCache.Instance.SumSjslByKeyTwo);
            foreach (var group in leafGroups)
            {
                if (IsEmptyMaterialId(group.Key.ClID) || group.sl == decimal.Zero)
                    continue;
                AppendMaterial(doc, listNode, group.Key.ClID, group.sl);
            }

            // CalcLeafQuantity returns zero unless every ancestor in the PbParent chain is split
            // and has PbLb 3, so other rows here fall to the zero check and are skipped.
            foreach (CostItem rcj in item.ListRcj.Where(DelegateCache.Instance.IsTypeTwoParentItem))
            {
                if (IsEmptyMaterialId(rcj.ClID))
                    continue;
                decimal quantity = CalcLeafQuantity(rcj, 2);
                if (quantity == decimal.Zero)
                    continue;
                AppendMaterial(doc, listNode, rcj.ClID, quantity);
            }

            var splitGroups = item.ListRcj.Where(DelegateCache.Instance.IsSplitRootWithAmount).GroupBy(DelegateCache.Instance.CreateSplitKeyForAmount).Select(DelegateCache.Instance.SumSjslByKeyThree);
            foreach (var group in splitGroups)
            {
                if (IsEmptyMaterialId(group.Key.ClID) || group.sl == decimal.Zero)
                    continue;
                AppendMaterial(doc, listNode, group.Key.ClID, group.sl);
            }

            var unsplitGroups = item.ListRcj.Where(DelegateCache.Instance.IsUnsplitRoot).GroupBy(DelegateCache.Instance.CreateSplitKeyForRoot).Select(DelegateCache.Instance.SumSjslByKeyFour);
            foreach (var group in unsplitGroups)
            {
                if (IsEmptyMaterialId(group.Key.ClID) || group.sl == decimal.Zero)
                    continue;
                AppendMaterial(doc, listNode, group.Key.ClID, group.sl);
            }

            foreach (CostItem rcj in item.ListRcj.Where(DelegateCache.Instance.IsSplitChild))
            {
                if (IsEmptyMaterialId(rcj.ClID))
                    continue;
                decimal quantity = CalcSplitQuantity(rcj, 2);
                if (quantity == decimal.Zero)
                    continue;
                AppendMaterial(doc, listNode, rcj.ClID, quantity);
            }

            foreach (CostItem rcj in item.ListRcj.Where(DelegateCache.Instance.IsUnsplitChild))
            {
                if (IsEmptyMaterialId(rcj.ClID))
                    continue;
                decimal quantity = CalcSplitQuantity(rcj, 2);
                if (quantity == decimal.Zero)
                    continue;
                AppendMaterial(doc, listNode, rcj.ClID, quantity);
            }

            // Rows here are skipped when Sjsl is zero or the ID is empty, and the amount written
            // is XHj as it stands, not a computed quantity.
            foreach (CostItem rcj in item.ListRcj.Where(DelegateCache.Instance.IsDwSpecial))
            {
                if (IsEmptyMaterialId(rcj.ClID) || rcj.Sjsl == decimal.Zero)
                    continue;
                AppendMaterial(doc, listNode, rcj.ClID, rcj.XHj);
            }
        }

        private bool IsEmptyMaterialId(string clId)
        {
            // Both the empty string and a looked-up placeholder string count as no material; rows
            // with either one are never written.
            return clId == StringTable.StringLookup.GetString(15304) || clId == "";
        }

        private void AppendMaterial(XmlDocument doc, XmlElement listNode, string clId, decimal amount)
        {
            // Each element is given the material ID and the amount formatted with a looked-up
            // format string, so the amount's text form depends on that format.
            XmlElement materialNode = doc.CreateElement(StringTable.StringLookup.GetString(158698));
            listNode.AppendChild(materialNode);
            materialNode.SetAttribute(StringTable.StringLookup.GetString(158726), clId);
            materialNode.SetAttribute(StringTable.StringLookup.GetString(158740), string.Format(StringTable.StringLookup.GetString(79286), amount));
        }

        /// <summary>
        /// 计算拆分人材机数量
        /// </summary>
        /// <param name="item"></param>
        /// <param name="mode">1：乘以定额工程量</param>
        /// <returns></returns>
        private decimal CalcSplitQuantity(CostItem item, int mode = 1)
        {
            // Recursion ends at a row with no PbParent: mode 1 multiplies Sjsl by the quota's
            // Sjgcl, and any other mode uses Sjsl alone; both are rounded to PreZCSl.
            if (item.PbParent == null)
            {
                if (mode == 1)
                    return MathExtension.Round(item.Sjsl * item.DeParent.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                return MathExtension.Round(item.Sjsl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }
            // A parent that is not split gives zero, and that zero carries down to every row
            // beneath it. Example in mode 2: root Sjsl 4 and child Sjsl 0.5 give 4 × 0.5 = 2; in
            // mode 1 with Sjgcl 10 the root gives 40 and the child 20, with rounding after every
            // level.
            if (!item.PbParent.IsChaiFen)
                return decimal.Zero;
            return MathExtension.Round(item.Sjsl * CalcSplitQuantity(item.PbParent, mode), GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
        }

        /// <summary>
        /// 计算配比下级人材机数量
        /// </summary>
        /// <param name="item"></param>
        /// <param name="mode">1：乘以定额工程量</param>
        /// <returns></returns>
        private decimal CalcLeafQuantity(CostItem item, int mode = 1)
        {
            if (item.PbParent == null)
            {
                if (mode == 1)
                    return MathExtension.Round(item.Sjsl * item.DeParent.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                return MathExtension.Round(item.Sjsl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }
            if (!item.PbParent.IsChaiFen)
                return decimal.Zero;
            // Beyond the split check, the parent must also have PbLb 3, and any other PbLb returns
            // zero; both checks repeat at every level up the chain.
            if (item.PbParent.PbLb == 3)
                return MathExtension.Round(item.Sjsl * CalcLeafQuantity(item.PbParent, mode), GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            return decimal.Zero;
        }

        public bool RecZB(XmlDocument MainXmL, string StrDWGCBH, int nType,ZaoJia_Property dwgc,string Dq)
        {
            try
            {
                XmlNode rootNode;
                XmlNode parentNode = null;
                XmlNode childNode = null;
                XmlNode dwNode = null;
                bool bFalg = false;
                // If this path is missing, parentNode is null and the loop throws, which the catch
                // turns into a message and false.
                parentNode = MainXmL.SelectSingleNode("/标书/单位段落信息");
                // Scans each "单个数据" child for a node whose "单项工程编号" attribute equals StrDWGCBH;
                // bFalg stops both loops at the first match and dwNode keeps that node. A node
                // without that attribute throws into the catch.
                for (int i = 1; i <= parentNode.ChildNodes.Count; i++)
                {
                    childNode = parentNode.ChildNodes.Item(i - 1);
                    if (childNode.Name == "单个数据")
                    {
                        for (int j = 1; j <= childNode.ChildNodes.Count; j++)
                        {
                            dwNode = childNode.ChildNodes.Item(j - 1);
                            if (dwNode.Attributes.GetNamedItem("单项工程编号").Value == StrDWGCBH)
                            {
                                bFalg = true;
                                break;
                            }
                        }
                    }
                    if (bFalg)
                        break;
                }
                if (!bFalg)
                {
                    // nType 2 and other values differ only in the message text; both return false
                    // before dwgc is changed.
                    if (nType == 2)
                        System.Windows.Forms.MessageBox.Show("没有匹配到" + UnitProjectCode2 + "单位工程的标书文件，请仔细检查是不是由正确的建设单位发送的标书,如果是则请联系建设单位对方", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    else
                        System.Windows.Forms.MessageBox.Show("没有匹配到" + UnitProjectCode2 + "单位工程的标书文件，导入招标文件", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);

                    return false;
                }
                rootNode = dwNode;
                ParseStage = 1;

                //单位工程信息
                if (!SetPropertyFromNode(ref rootNode, dwgc))
                    return false;
                
                if (!LoadDivisionItems(ref rootNode, nType, dwgc))
                    return false;

                // The two summary dictionaries are emptied after division items load and before
                // any price items are imported, so earlier entries do not remain; a false from
                // LoadDivisionItems returns before this and leaves them as they were.
                dwgc.dwgc_data.gGchz.gDicRcjHz.Clear();
                dwgc.dwgc_data.gGchz.gDicZgjcl.Clear();

                //分部工程
                if (!ImportPriceItems(ref rootNode, nType, dwgc, "分部"))
                    return false;
                // "分部" imports before "定额"; a false from either one stops the import and leaves
                // dwgc partly updated.
                if (!ImportPriceItems(ref rootNode, nType, dwgc, "定额"))
                    return false;

                // Split items are imported only for nType 1.
                if (nType == 1)
                {
                    if (!ImportSplitItems(ref rootNode, dwgc)) return false;
                }

                if (!SkipSummary) //非标准定额
                {
                    ArrangeGcData(dwgc);
                }

                // gDicIsCal is set only after every earlier step has succeeded.
                dwgc.dwgc_data.gDicIsCal = true;
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("错误：" + ex.Message + "\r\n在导入" + UnitProjectCode2 + "单位工程的标书文件时发现标书和对应项目不符，该文件对应项目是:", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// 保存单位工程信息
        /// </summary>
        /// <param name="rootNode"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private bool SetPropertyFromNode(ref XmlNode rootNode, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode childNode = null;
                childNode = rootNode;
                // A null node sets nothing and still returns true.
                if (childNode != null)
                {
                    // All three values go under the same looked-up group key, and the second and
                    // third read the same attribute. If an attribute is missing, GetNamedItem
                    // returns null, and reading Value throws into the catch, which returns false.
                    dwgc.SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(69886), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64122)).Value);
                    dwgc.SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(96920), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64134)).Value);
                    dwgc.SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(23770), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64134)).Value);
                }
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("错误：" + ex.Message + "\r\n在导入" + UnitProjectCode2 + "单位工程的标书文件时发现标书和对应项目不符，该文件对应项目是:", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
