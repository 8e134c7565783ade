/*
 * Writes a tree of CostItem3 entries into an XmlDocument as nested elements, with every element
 * and attribute name taken from StringTable.StringLookup by numeric id. Two recursive writers walk
 * a list depth first. Each item whose Fbcch is nonzero gets a fresh GUID and a node of descriptive
 * attributes, then a list element and a cost-column element; the node is attached to the given
 * parent, and the item's children are then written beneath it with that GUID as their parent
 * reference. Cost columns are chosen by matching ten looked-up names against upper-cased CostItem3
 * property names through reflection. WriteCostItemsWithSummary fills column values through
 * BuildCostElement and GetQuantityOrOne and adds per-child column elements from BuildItemElement,
 * while WriteCostItems writes the same columns with a fixed formatted value.
 */
namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    #region 引用

    using BeldeDor.WPF.ZaoJia.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Xml;
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using System.Runtime.CompilerServices;

    #endregion

    /// <summary>
    /// ClsCZZhaoTouBiaoXML 类。
    /// 处理招投标书XML写入
    /// </summary>
    public partial class ClsCZZhaoTouBiaoXML
    {

        #region 【 文本变单价预算 复制父级时调用 】

        /// <summary>
        /// 写入工程子节点
        /// </summary>
        /// <param name="fbitem"></param> 工程
        /// <param name="xmlDoc"></param> 清单表   
        /// <param name="parentElement"></param> 清单子节点
        /// <param name="parentGuid"></param> 父级定额的唯一代号
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteCostItems(List<CostItem3> fbitem, XmlDocument xmlDoc, XmlElement parentElement, string parentGuid = null)
        {
            // 没有数据
            if (fbitem == null)
                return;
            // A null or empty list appends nothing to parentElement. These two checks also end the
            // recursion at leaves whose Children is null or empty.
            if (fbitem.Count == 0)
                return;

            // Only items with a nonzero Fbcch are written. The recursive call sits inside that
            // branch, so the children of a skipped item are never visited either.
            foreach (var item in fbitem)
            {
                // 工程不是字母行
                if (item.Fbcch != 0)
                {
                    // 代号
                    string strGuid = Guid.NewGuid().ToString();

                    // strGuid is used twice: as this node's own id attribute, and as the
                    // parentGuid passed to the recursive call for its children. That is how the
                    // flat GUID attributes rebuild the tree.
                    XmlElement ChildrenN = xmlDoc.CreateElement(StringTable.StringLookup.GetString(156474));

                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(63986), strGuid);
                    // parentGuid is null for top-level items, so their parent attribute has no value.
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156486), parentGuid);
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156506), item.Bh);
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156526), item.Mc);
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156546), item.Dw);
                    // The quantity Yssl goes through the looked-up format string 79286. The child
                    // elements below use the same format for their quantity and for Dej.
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156558), string.Format(StringTable.StringLookup.GetString(79286), item.Yssl));
                    // In this writer, the unit price and total come from Zhdj and Zhhj only when
                    // IsZd is true. Otherwise both attributes get the fixed looked-up string
                    // 15304. WriteCostItemsWithSummary writes the real values in both cases.
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156568), item.IsZd ? string.Format(StringTable.StringLookup.GetString(155602), item.Zhdj) : StringTable.StringLookup.GetString(15304));
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156582), item.IsZd ? string.Format(StringTable.StringLookup.GetString(155602), item.Zhhj) : StringTable.StringLookup.GetString(15304));
                    // The attribute 156592 is added only for IsZd items. For other items it is not
                    // written at all, rather than written empty.
                    if (item.IsZd)
                    {
                        ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156592), StringTable.StringLookup.GetString(21844));
                    }

                    // These two attributes are always present on the node, always with an empty
                    // value.
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156626), "");
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156650), "");
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156668), item.Bz);
                    // The attribute value depends on GcDataInitial.IsLittleQd(item, false). The
                    // same test decides below whether the list element gets any child elements.
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156686), GcDataInitial.IsLittleQd(item, false) ? StringTable.StringLookup.GetString(15304) : StringTable.StringLookup.GetString(21838));
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156706), item.Code);

                    // 获取工程实体中所有的属性
                    var properties = typeof(CostItem3).GetProperties();

                    // 创建费用序列
                    List<string> LieJi = new List<string>();
                    LieJi.Clear();
                    // Only an entry that exactly equals an upper-cased CostItem3 property name
                    // produces a column. An entry with no matching property is ignored, and
                    // Contains lets each property yield at most one column.
                    LieJi.Add(StringTable.StringLookup.GetString(124656));
                    LieJi.Add(StringTable.StringLookup.GetString(124666));
                    LieJi.Add(StringTable.StringLookup.GetString(124676));
                    LieJi.Add(StringTable.StringLookup.GetString(105608));
                    LieJi.Add(StringTable.StringLookup.GetString(156732));
                    LieJi.Add(StringTable.StringLookup.GetString(107006));
                    LieJi.Add(StringTable.StringLookup.GetString(156742));
                    LieJi.Add(StringTable.StringLookup.GetString(120828));
                    LieJi.Add(StringTable.StringLookup.GetString(156750));
                    LieJi.Add(StringTable.StringLookup.GetString(156758));

                    // A list element is created and attached for every written item. It stays
                    // without children unless the item passes the IsLittleQd test and has content
                    // that qualifies.
                    XmlElement ListSN = xmlDoc.CreateElement(StringTable.StringLookup.GetString(156768));
                    ListSN.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());

                    if (GcDataInitial.IsLittleQd(item, false))
                    {
                        // 当项目为小清单输入工程时，加入小清单的材料单价
                        if (item.Jsgs != "")
                        {
                            // This element is added only when Jsgs differs from the empty string.
                            // It records the item's name, Jsgs and total, with the same IsZd
                            // choice for the total as on the node.
                            XmlElement Bwz = xmlDoc.CreateElement(StringTable.StringLookup.GetString(156802));
                            Bwz.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                            Bwz.SetAttribute(StringTable.StringLookup.GetString(15784), item.Mc);
                            Bwz.SetAttribute(StringTable.StringLookup.GetString(156820), item.Jsgs);
                            Bwz.SetAttribute(StringTable.StringLookup.GetString(156582), item.IsZd ? string.Format(StringTable.StringLookup.GetString(155602), item.Zhhj) : StringTable.StringLookup.GetString(15304));
                            ListSN.AppendChild(Bwz);
                        }

                        // A child qualifies only when its ListRcj holds exactly one entry and that
                        // entry has IsZg set. Children with zero or several entries get no element
                        // here, but the recursive call still writes them as full nodes.
                        foreach (CostItem3 v in item.Children)
                        {
                            // 只有一个消耗，并且是消耗就添加
                            if (v.ListRcj.Count == 1 && v.ListRcj[0].IsZg)
                            {
                                // 将子组加进来
                                XmlElement Aiwez = xmlDoc.CreateElement(StringTable.StringLookup.GetString(156840));
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(122038), v.Bh);
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(15784), v.Mc);
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156546), v.Dw);
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156558), string.Format(StringTable.StringLookup.GetString(79286), v.Yssl));
                                // Dej is read from the single ListRcj entry. The Count == 1 check
                                // above is what makes index 0 valid here.
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156852), string.Format(StringTable.StringLookup.GetString(79286), v.ListRcj[0].Dej));
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156874), "");
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156568), string.Format(StringTable.StringLookup.GetString(155602), v.Zhdj));
                                // The choice between strings 15304 and 21838 turns on RcjLbMx ==
                                // 2. The if/else below makes the same choice for the attribute
                                // 156592, so both attributes always agree.
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156886), v.ListRcj[0].RcjLbMx != 2 ? StringTable.StringLookup.GetString(15304) : StringTable.StringLookup.GetString(21838));
                                // The value comes from this.LookupLabel, called with a looked-up
                                // key and the child's Qfid.
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(155478), this.LookupLabel(StringTable.StringLookup.GetString(155502), v.Qfid));
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156912), string.Format(StringTable.StringLookup.GetString(132328), v.Lrfl));
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156936), StringTable.StringLookup.GetString(21874));
                                if (v.ListRcj[0].RcjLbMx == 2)
                                {
                                    Aiwez.SetAttribute(StringTable.StringLookup.GetString(156592), StringTable.StringLookup.GetString(21838));
                                }
                                else
                                {
                                    Aiwez.SetAttribute(StringTable.StringLookup.GetString(156592), StringTable.StringLookup.GetString(15304));
                                }

                                // With asTotals true, each column value is written as stored on
                                // the child, not divided by quantity. The returned element is
                                // nested inside the child element, not directly inside the list
                                // element.
                                XmlElement ListBZ = this.BuildCostElement(xmlDoc, v, LieJi, true);
                                Aiwez.AppendChild(ListBZ);
                                ListSN.AppendChild(Aiwez);
                            }
                        }
                    }
                    
                    // The list element is appended before the column element. So the list always
                    // comes before the columns among the node's children.
                    ChildrenN.AppendChild(ListSN);

                    // Builds the column container inline. It matches properties the same way
                    // BuildCostElement does, but never reads property values.
                    XmlElement ListqW = xmlDoc.CreateElement(StringTable.StringLookup.GetString(156954));
                    ListqW.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());

                    foreach (var prop in properties)
                    {
                        if (LieJi.Contains(prop.Name.ToUpper()))
                        {
                            XmlElement lbMX = xmlDoc.CreateElement(StringTable.StringLookup.GetString(156984));
                            lbMX.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                            lbMX.SetAttribute(StringTable.StringLookup.GetString(157004), prop.Name.ToUpper());
                            // Every column gets the same value: the looked-up format 23700 applied
                            // to the looked-up string 15304. The item's own numbers are not used.
                            lbMX.SetAttribute(StringTable.StringLookup.GetString(156582), string.Format(StringTable.StringLookup.GetString(23700), StringTable.StringLookup.GetString(15304)));
                            ListqW.AppendChild(lbMX);
                        }
                    }

                    ChildrenN.AppendChild(ListqW);

                    // The node is attached to its parent before the recursion. Children are then
                    // appended under ChildrenN, which is already in the tree.
                    parentElement.AppendChild(ChildrenN);

                    // The recursion goes as deep as the Children tree. Each level passes the GUID
                    // it just generated.
                    this.WriteCostItems(item.Children, xmlDoc, ChildrenN, strGuid);
                }
            }
        }

        /// <summary>
        /// 写入工程子节点，并附加子项明细
        /// </summary>
        /// <param name="fbitem"></param> 工程
        /// <param name="xmlDoc"></param> 清单表   
        /// <param name="parentElement"></param> 清单子节点
        /// <param name="parentGuid"></param> 父级定额的唯一代号
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteCostItemsWithSummary(List<CostItem3> fbitem, XmlDocument xmlDoc, XmlElement parentElement, string parentGuid = null, string unitType = null)
        {
            // unitType defaults to null. When it is not supplied, that null reaches the Type
            // attribute set by BuildItemElement.
            if (fbitem == null)
                return;
            if (fbitem.Count == 0)
                return;
            foreach (var item in fbitem)
            {
                // 工程不是字母行
                if (item.Fbcch != 0)
                {
                    // 代号
                    string strGuid = Guid.NewGuid().ToString();

                    XmlElement ChildrenN = xmlDoc.CreateElement(StringTable.StringLookup.GetString(156474));

                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(63986), strGuid);
                    // parentGuid is null for top-level items, so their parent attribute has no value.
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156486), parentGuid);
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156506), item.Bh);
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156526), item.Mc);
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156546), item.Dw);
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156558), string.Format(StringTable.StringLookup.GetString(79286), item.Yssl));
                    // Unlike WriteCostItems, this writer always writes Zhdj and Zhhj, whatever the
                    // value of IsZd.
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156568), string.Format(StringTable.StringLookup.GetString(155602), item.Zhdj));
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156582), string.Format(StringTable.StringLookup.GetString(155602), item.Zhhj));
                    if (item.IsZd)
                    {
                        ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156592), StringTable.StringLookup.GetString(21844));
                    }
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156626), "");
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156650), "");
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156668), item.Bz);
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156686), GcDataInitial.IsLittleQd(item, false) ? StringTable.StringLookup.GetString(15304) : StringTable.StringLookup.GetString(21838));
                    ChildrenN.SetAttribute(StringTable.StringLookup.GetString(156706), item.Code);

                    // 创建费用序列
                    List<string> LieJi = new List<string>();
                    LieJi.Clear();
                    LieJi.Add(StringTable.StringLookup.GetString(124656));
                    LieJi.Add(StringTable.StringLookup.GetString(124666));
                    LieJi.Add(StringTable.StringLookup.GetString(124676));
                    LieJi.Add(StringTable.StringLookup.GetString(105608));
                    LieJi.Add(StringTable.StringLookup.GetString(156732));
                    LieJi.Add(StringTable.StringLookup.GetString(107006));
                    LieJi.Add(StringTable.StringLookup.GetString(156742));
                    LieJi.Add(StringTable.StringLookup.GetString(120828));
                    LieJi.Add(StringTable.StringLookup.GetString(156750));
                    LieJi.Add(StringTable.StringLookup.GetString(156758));

                    XmlElement ListSN = xmlDoc.CreateElement(StringTable.StringLookup.GetString(156768));
                    ListSN.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());

                    if (GcDataInitial.IsLittleQd(item, false))
                    {
                        // 当项目为小清单输入工程时，加入小清单的材料单价
                        if (item.Jsgs != "")
                        {
                            XmlElement Bwz = xmlDoc.CreateElement(StringTable.StringLookup.GetString(156802));
                            Bwz.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                            Bwz.SetAttribute(StringTable.StringLookup.GetString(15784), item.Mc);
                            Bwz.SetAttribute(StringTable.StringLookup.GetString(156820), item.Jsgs);
                            // The total here is also written unconditionally, not gated on IsZd as
                            // in WriteCostItems.
                            Bwz.SetAttribute(StringTable.StringLookup.GetString(156582), string.Format(StringTable.StringLookup.GetString(155602), item.Zhhj));
                            ListSN.AppendChild(Bwz);
                        }

                        foreach (CostItem3 v in item.Children)
                        {
                            // 只有一个消耗，并且是消耗就添加
                            if (v.ListRcj.Count == 1 && v.ListRcj[0].IsZg)
                            {
                                // 将子组加进来
                                XmlElement Aiwez = xmlDoc.CreateElement(StringTable.StringLookup.GetString(156840));
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(122038), v.Bh);
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(15784), v.Mc);
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156546), v.Dw);
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156558), string.Format(StringTable.StringLookup.GetString(79286), v.Yssl));
                                // As in WriteCostItems, the Count == 1 filter makes index 0 of
                                // ListRcj valid.
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156852), string.Format(StringTable.StringLookup.GetString(79286), v.ListRcj[0].Dej));
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156874), "");
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156568), string.Format(StringTable.StringLookup.GetString(155602), v.Zhdj));
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156886), v.ListRcj[0].RcjLbMx != 2 ? StringTable.StringLookup.GetString(15304) : StringTable.StringLookup.GetString(21838));
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(155478), this.LookupLabel(StringTable.StringLookup.GetString(155502), v.Qfid));
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156912), string.Format(StringTable.StringLookup.GetString(132328), v.Lrfl));
                                Aiwez.SetAttribute(StringTable.StringLookup.GetString(156936), StringTable.StringLookup.GetString(21874));
                                if (v.ListRcj[0].RcjLbMx == 2)
                                {
                                    Aiwez.SetAttribute(StringTable.StringLookup.GetString(156592), StringTable.StringLookup.GetString(21838));
                                }
                                else
                                {
                                    Aiwez.SetAttribute(StringTable.StringLookup.GetString(156592), StringTable.StringLookup.GetString(15304));
                                }

                                // asTotals true keeps the child's column values as totals inside
                                // its own element.
                                XmlElement ListBZ = this.BuildCostElement(xmlDoc, v, LieJi, true);
                                Aiwez.AppendChild(ListBZ);
                                ListSN.AppendChild(Aiwez);
                            }
                        }

                        // Every child, whether or not it passed the ListRcj filter above, gets an
                        // extra column element here, appended after all the filtered elements. A
                        // qualifying child therefore adds two entries to the list element.
                        if (item.Children.Count > 0)
                        {
                            foreach (var itemYs in item.Children)
                            {
                                // The child's columns are divided by the child's own quantity, and
                                // unitType is written into its Type attribute.
                                XmlElement ListSNNULL = this.BuildItemElement(xmlDoc, itemYs, LieJi,unitType);
                                ListSN.AppendChild(ListSNNULL);
                            }
                        }
                    }

                    ChildrenN.AppendChild(ListSN);

                    // The item's own columns are divided by the item's quantity, so they come out
                    // as per-unit figures. For example, a column total of 300 on an item with
                    // Sjgcl 3 is written as 100.
                    XmlElement ListqW = this.BuildCostElement(xmlDoc, item, LieJi, false);

                    ChildrenN.AppendChild(ListqW);

                    // The column element goes after the list element, and the node is attached
                    // before its children are written.
                    parentElement.AppendChild(ChildrenN);

                    // Children are written only after this node is attached. They receive this
                    // node's GUID as their parent reference, and the same unitType is passed down
                    // unchanged. A skipped Fbcch 0 row drops its whole subtree.
                    this.WriteCostItemsWithSummary(item.Children, xmlDoc, ChildrenN, strGuid,unitType);
                }
            }
        }

        /// <summary>
        /// Builds an element that is not yet attached. It gets a new GUID and one child per
        /// CostItem3 property whose upper-cased name is in CostList; the caller must append it. The
        /// property array is fetched again on every call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XmlElement BuildCostElement(XmlDocument xmlDoc, CostItem3 item, List<string> CostList, bool asTotals)
        {
            // 获取工程实体中所有的属性
            PropertyInfo[] properties = typeof(CostItem3).GetProperties();

            XmlElement ListqW = xmlDoc.CreateElement(StringTable.StringLookup.GetString(156954));
            ListqW.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());

            foreach (var prop in properties)
            {
                // Only the property name is upper-cased, not the list entries. CostList entries
                // must therefore already be upper case to match anything.
                if (CostList.Contains(prop.Name.ToUpper()))
                {
                    XmlElement lbMX = xmlDoc.CreateElement(StringTable.StringLookup.GetString(156984));
                    lbMX.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                    lbMX.SetAttribute(StringTable.StringLookup.GetString(157004), prop.Name.ToUpper());
                    // The column value is read through reflection, turned into text and parsed
                    // back as a decimal. When asTotals is false it is divided by GetQuantityOrOne,
                    // turning a total into a per-unit figure. For example, a column total of 1200
                    // on an item with quantity 10 gives 120. When asTotals is true the value is divided
                    // by one and stays as it is.
                    lbMX.SetAttribute(StringTable.StringLookup.GetString(156582), string.Format(StringTable.StringLookup.GetString(23700), ((prop.GetValue(item, null).ToString().StringToDecimal()) /(asTotals ? decimal.One : this.GetQuantityOrOne(item)))));

                    // Each column child records the upper-cased property name and the formatted
                    // value. The value is read with GetValue and ToString, so a matching property
                    // that holds null would throw here.
                    ListqW.AppendChild(lbMX);
                }
            }
            // The element was created by xmlDoc but is not in the tree. BuildItemElement and both
            // writers append it themselves.
            return ListqW;
        }

        /// <summary>
        /// 子项的费用列节点：各列按子项数量折成单价，并带上单位工程的类别 unitType（G416 的 Type）。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XmlElement BuildItemElement(XmlDocument xmlDoc, CostItem3 item, List<string> CostList, string unitType)
        {
            // asTotals false divides every column by the child's quantity through
            // GetQuantityOrOne. For example, 900 on a child with Sjgcl 4.5 gives 200.
            XmlElement element = this.BuildCostElement(xmlDoc, item, CostList, false);
            // This attribute name is a literal, unlike the StringTable names used everywhere else.
            // It is set after the columns are built, so the element carries it whatever the
            // columns are.
            element.SetAttribute("Type", unitType);
            return element;
        }

        /// <summary>
        /// 取数量除数，实际工程量为0时取1
        /// </summary>
        private decimal GetQuantityOrOne(CostItem3 item)
        {
            // A quantity of exactly zero becomes 1, so the division in BuildCostElement never
            // divides by zero. For example, a total of 500 on an item with Sjgcl 0 is written as
            // 500. Negative and fractional quantities are returned unchanged and used as divisors.
            return item.Sjgcl == 0M ? 1M : item.Sjgcl;
        }

        #endregion
    }
}
