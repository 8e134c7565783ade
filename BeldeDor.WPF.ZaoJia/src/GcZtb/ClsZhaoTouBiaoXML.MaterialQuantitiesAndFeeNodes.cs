/*
 * Builds two parts of the bid XML from the cost model. AppendGroupedSummaries walks a summary's
 * ListRcj in eight passes, each picked by a DelegateCache predicate, and appends one Cl element
 * with bh and sl per written line or per group. Lines without a place in a parent tree are summed
 * by key, while lines in a PbParent chain get their quantity from ComputeSettledQuantity or its
 * stricter variant, which multiply down the chain. AppendPropertyTree writes a Jcfy element with
 * one Fx per selected fee item, plus Dkxm children for three fee codes, numbering Fx through the
 * class-level sequenceNumber. Both write into a document and parent element supplied by the
 * caller, and every compared code, unit or category text comes from StringTable lookups.
 */
namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using BeldeDor.WPF.ZaoJia.Models;

    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// Cl elements appear in pass order: level-one groups, level-one tree lines, level-two
        /// groups, level-two tree lines, level-three split roots, unsplit roots, split children,
        /// unsplit children, then the unit-selected lines. The first seven predicates exclude the
        /// two special units and are disjoint among themselves, so a line is written at most once.
        /// Lines that match no predicate are not written, such as split RcjLb 1 or 2 lines that
        /// have a parent or children, or RcjLb 3 lines with a nonzero RcjLbMx.
        /// </summary>
        private void AppendGroupedSummaries(XmlDocument document, XmlElement parentElement, CostItem3 summary)
        {
            XmlElement xmlElement = null;
            // Groups by ClID together with Dej and Xxj, so one ClID with two different Dej or Xxj
            // values yields two Cl elements with the same bh. The summed Sjsl is written
            // unrounded, unlike the per-line passes. Example: two lines with ClID X and equal Dej
            // and Xxj, with Sjsl 3 and 2, give one Cl with sl 5.
            var levelOneLeafGroups = summary.ListRcj
                .Where(DelegateCache.Instance.IsLeafLevelOne)
                .GroupBy(DelegateCache.Instance.CreateClIdAmountKey)
                .Select(DelegateCache.Instance.SumClIdAmountGroup);
            foreach (var summed in levelOneLeafGroups)
            {
                // Groups whose ClID equals lookup 15304 or is empty, or whose sum is zero, produce
                // no element; a sum can also be zero when positive and negative Sjsl cancel.
                if (summed.Key.ClID == StringTable.StringLookup.GetString(15304) || summed.Key.ClID == "" || summed.sl == decimal.Zero)
                {
                    continue;
                }
                xmlElement = document.CreateElement("Cl");
                parentElement.AppendChild(xmlElement);
                xmlElement.SetAttribute("bh", summed.Key.ClID);
                // The sl text comes from decimal formatting under the current culture, and a
                // decimal keeps its scale, so a sum of 5.00 is written as 5.00.
                xmlElement.SetAttribute("sl", $"{summed.sl}");
            }
            // Level-one lines that are not split themselves but have a parent or children; each
            // one is written on its own, with its quantity traced up its parent chain.
            var levelOneContainers = summary.ListRcj.Where(DelegateCache.Instance.IsLevelOneContainer);
            foreach (var row in levelOneContainers)
            {
                if (row.ClID == StringTable.StringLookup.GetString(15304) || row.ClID == "")
                {
                    continue;
                }
                // Mode 2 makes a root contribute its own Sjsl rather than Sjsl times the
                // DeParent's Sjgcl. A line whose parent is not split gets zero and is skipped
                // below; a line with children but no parent gets its rounded Sjsl.
                decimal quantity = ComputeSettledQuantity(row, 2);
                if (quantity == decimal.Zero)
                {
                    continue;
                }
                xmlElement = document.CreateElement("Cl");
                parentElement.AppendChild(xmlElement);
                xmlElement.SetAttribute("bh", row.ClID);
                xmlElement.SetAttribute("sl", $"{quantity}");
            }
            // Same grouping and skip rules as the level-one pass, applied to RcjLb 2 lines.
            var levelTwoLeafGroups = summary.ListRcj
                .Where(DelegateCache.Instance.IsLevelTwoLeaf)
                .GroupBy(DelegateCache.Instance.CreateClIdAmountKeyAlt)
                .Select(DelegateCache.Instance.SumClIdAmountGroupAlt);
            foreach (var summed in levelTwoLeafGroups)
            {
                if (summed.Key.ClID == StringTable.StringLookup.GetString(15304) || summed.Key.ClID == "" || summed.sl == decimal.Zero)
                {
                    continue;
                }
                xmlElement = document.CreateElement("Cl");
                parentElement.AppendChild(xmlElement);
                xmlElement.SetAttribute("bh", summed.Key.ClID);
                xmlElement.SetAttribute("sl", $"{summed.sl}");
            }
            var levelTwoContainers = summary.ListRcj.Where(DelegateCache.Instance.IsLevelTwoContainer);
            foreach (var row in levelTwoContainers)
            {
                if (row.ClID == StringTable.StringLookup.GetString(15304) || row.ClID == "")
                {
                    continue;
                }
                // The strict variant also returns zero unless every ancestor above this line is
                // split and has PbLb 3.
                decimal quantity = ComputeSettledQuantityStrict(row, 2);
                if (quantity == decimal.Zero)
                {
                    continue;
                }
                xmlElement = document.CreateElement("Cl");
                parentElement.AppendChild(xmlElement);
                xmlElement.SetAttribute("bh", row.ClID);
                xmlElement.SetAttribute("sl", $"{quantity}");
            }
            // Split level-three roots are summed by the same key. Unsplit roots follow in their
            // own pass, so a ClID present in both sets appears in two Cl elements.
            var chaiFenRootGroups = summary.ListRcj
                .Where(DelegateCache.Instance.IsLevelThreeRootChaiFen)
                .GroupBy(DelegateCache.Instance.CreateClIdChaiFenKey)
                .Select(DelegateCache.Instance.SumChaiFenGroup);
            foreach (var summed in chaiFenRootGroups)
            {
                if (summed.Key.ClID == StringTable.StringLookup.GetString(15304) || summed.Key.ClID == "" || summed.sl == decimal.Zero)
                {
                    continue;
                }
                xmlElement = document.CreateElement("Cl");
                parentElement.AppendChild(xmlElement);
                xmlElement.SetAttribute("bh", summed.Key.ClID);
                xmlElement.SetAttribute("sl", $"{summed.sl}");
            }
            var nonChaiFenRootGroups = summary.ListRcj
                .Where(DelegateCache.Instance.IsLevelThreeRootNonChaiFen)
                .GroupBy(DelegateCache.Instance.CreateClIdChaiFenKeyAlt)
                .Select(DelegateCache.Instance.SumChaiFenGroupAlt);
            foreach (var summed in nonChaiFenRootGroups)
            {
                if (summed.Key.ClID == StringTable.StringLookup.GetString(15304) || summed.Key.ClID == "" || summed.sl == decimal.Zero)
                {
                    continue;
                }
                xmlElement = document.CreateElement("Cl");
                parentElement.AppendChild(xmlElement);
                xmlElement.SetAttribute("bh", summed.Key.ClID);
                xmlElement.SetAttribute("sl", $"{summed.sl}");
            }
            var chaiFenChildren = summary.ListRcj.Where(DelegateCache.Instance.IsLevelThreeChildChaiFen);
            foreach (var row in chaiFenChildren)
            {
                if (row.ClID == StringTable.StringLookup.GetString(15304) || row.ClID == "")
                {
                    continue;
                }
                // A split child's quantity is its Sjsl times its parent's settled quantity, and it
                // falls to zero if the parent is not split.
                decimal quantity = ComputeSettledQuantity(row, 2);
                if (quantity == decimal.Zero)
                {
                    continue;
                }
                xmlElement = document.CreateElement("Cl");
                parentElement.AppendChild(xmlElement);
                xmlElement.SetAttribute("bh", row.ClID);
                xmlElement.SetAttribute("sl", $"{quantity}");
            }
            var nonChaiFenChildren = summary.ListRcj.Where(DelegateCache.Instance.IsLevelThreeChildNonChaiFen);
            foreach (var row in nonChaiFenChildren)
            {
                if (row.ClID == StringTable.StringLookup.GetString(15304) || row.ClID == "")
                {
                    continue;
                }
                decimal quantity = ComputeSettledQuantity(row, 2);
                if (quantity == decimal.Zero)
                {
                    continue;
                }
                xmlElement = document.CreateElement("Cl");
                parentElement.AppendChild(xmlElement);
                xmlElement.SetAttribute("bh", row.ClID);
                xmlElement.SetAttribute("sl", $"{quantity}");
            }
            // Selected by unit alone, whatever RcjLb is. These lines are written ungrouped; the
            // skip test checks Sjsl, while the written sl is XHj.
            var dwExcludedRows = summary.ListRcj.Where(DelegateCache.Instance.IsDwExcluded);
            foreach (var row in dwExcludedRows)
            {
                if (row.ClID == StringTable.StringLookup.GetString(15304) || row.ClID == "" || row.Sjsl == decimal.Zero)
                {
                    continue;
                }
                xmlElement = document.CreateElement("Cl");
                parentElement.AppendChild(xmlElement);
                xmlElement.SetAttribute("bh", row.ClID);
                xmlElement.SetAttribute("sl", $"{row.XHj}");
            }
        }

        /// <summary>
        /// A root gives Sjsl, times its DeParent's Sjgcl when mode is 1, rounded to PreZCSl. A
        /// child gives zero if its parent is not split; otherwise it gives its Sjsl times the
        /// parent's settled quantity, rounded again at each level. Example in mode 2: a root with
        /// Sjsl 4 and a child with Sjsl 0.5 give 2. In mode 1 with Sjgcl 10, the root gives 40 and
        /// the child 20. The recursion follows PbParent and ends at the first line without a
        /// parent.
        /// </summary>
        private decimal ComputeSettledQuantity(CostItem item, int mode = 1)
        {
            if (item.PbParent == null)
            {
                if (mode == 1)
                {
                    return MathExtension.Round(item.Sjsl * item.DeParent.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
                return MathExtension.Round(item.Sjsl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }
            if (!item.PbParent.IsChaiFen)
            {
                return decimal.Zero;
            }
            return MathExtension.Round(item.Sjsl * ComputeSettledQuantity(item.PbParent, mode), GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
        }

        /// <summary>
        /// Works like ComputeSettledQuantity, except that each parent also needs PbLb 3, and any
        /// other PbLb gives zero. The check repeats at every level of the chain. Mode 1 at the root
        /// reads DeParent.Sjgcl.
        /// </summary>
        private decimal ComputeSettledQuantityStrict(CostItem item, int mode = 1)
        {
            if (item.PbParent == null)
            {
                if (mode == 1)
                {
                    return MathExtension.Round(item.Sjsl * item.DeParent.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
                return MathExtension.Round(item.Sjsl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }
            if (!item.PbParent.IsChaiFen)
            {
                return decimal.Zero;
            }
            if (item.PbParent.PbLb == 3)
            {
                return MathExtension.Round(item.Sjsl * ComputeSettledQuantityStrict(item.PbParent, mode), GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }
            return decimal.Zero;
        }

        /// <summary>
        /// Any exception while building is caught, shown in a message box with ProjectNumber, and
        /// turned into false. Elements appended before the failure stay in the document. Returns
        /// true once every selected fee item is written.
        /// </summary>
        private bool AppendPropertyTree(ref XmlDocument document, ref XmlElement parentElement, ZaoJia_Property property = null)
        {
            try
            {
                XmlElement jcfyElement = null;
                XmlElement fxElement = null;
                XmlElement dkxmElement = null;
                jcfyElement = document.CreateElement("Jcfy");
                parentElement.AppendChild(jcfyElement);
                // Resets the class-level counter, so FxID runs 1, 2, 3 within this Jcfy in the
                // order in which gDicFbfx enumerates the selected items.
                sequenceNumber = 1;
                var feeItems = property.dwgc_data.gZhys.gDicFbfx.Where(DelegateCache.Instance.IsCodeInReportSet);
                foreach (var feeItem in feeItems)
                {
                    string bzlb = "";
                    fxElement = document.CreateElement("Fx");
                    jcfyElement.AppendChild(fxElement);
                    fxElement.SetAttribute("FxID", sequenceNumber.ToString());
                    fxElement.SetAttribute("Name", feeItem.Zhmc);
                    // The Xmlb test comes first, so an item that matches both Xmlb and one of the
                    // codes takes the 15304 text. Given the IsCodeInReportSet filter, the last
                    // branch only receives items with code 150862.
                    if (feeItem.Xmlb == StringTable.StringLookup.GetString(19158))
                    {
                        bzlb = StringTable.StringLookup.GetString(15304);
                    }
                    else if (feeItem.Code == StringTable.StringLookup.GetString(150846))
                    {
                        bzlb = StringTable.StringLookup.GetString(21838);
                    }
                    else if (feeItem.Code == StringTable.StringLookup.GetString(150854))
                    {
                        bzlb = StringTable.StringLookup.GetString(21844);
                    }
                    else
                    {
                        bzlb = StringTable.StringLookup.GetString(21850);
                    }
                    fxElement.SetAttribute("Bzlb", bzlb);
                    fxElement.SetAttribute("Jcyf", string.Format("{0}", feeItem.Zhhj));
                    // Incremented before the skip below, so every Fx takes a number whether or not
                    // it gets Dkxm children.
                    sequenceNumber++;
                    // Only the three coded items get Dkxm rows; an item selected by Xmlb alone
                    // ends with its bare Fx element.
                    if (feeItem.Code != StringTable.StringLookup.GetString(150846)
                        && feeItem.Code != StringTable.StringLookup.GetString(150854)
                        && feeItem.Code != StringTable.StringLookup.GetString(150862))
                    {
                        continue;
                    }
                    for (int j = 0; j < feeItem.Children.Count; j++)
                    {
                        string childBzlb = "";
                        dkxmElement = document.CreateElement("Dkxm");
                        fxElement.AppendChild(dkxmElement);
                        dkxmElement.SetAttribute("Id", feeItem.Children[j].Bh);
                        dkxmElement.SetAttribute("Name", feeItem.Children[j].Zhmc);
                        dkxmElement.SetAttribute("Unit", feeItem.Children[j].Dw);
                        // The child Bzlb is mapped from the parent's: 21838 maps to 19158, 21844
                        // to 19164, and anything else, including a parent matched by Xmlb, to
                        // 21856.
                        if (bzlb == StringTable.StringLookup.GetString(21838))
                        {
                            childBzlb = StringTable.StringLookup.GetString(19158);
                        }
                        else if (bzlb == StringTable.StringLookup.GetString(21844))
                        {
                            childBzlb = StringTable.StringLookup.GetString(19164);
                        }
                        else
                        {
                            childBzlb = StringTable.StringLookup.GetString(21856);
                        }
                        dkxmElement.SetAttribute("Bzlb", childBzlb);
                        // Sl, Dj and Jcyf come from Yssl, Zhdj and Zhhj, formatted under the
                        // current culture.
                        dkxmElement.SetAttribute("Sl", string.Format("{0}", feeItem.Children[j].Yssl));
                        dkxmElement.SetAttribute("Dj", string.Format("{0}", feeItem.Children[j].Zhdj));
                        dkxmElement.SetAttribute("Jcyf", string.Format("{0}", feeItem.Children[j].Zhhj));
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("保存投标价格错误" + ex.Message + "单位工程标识号:" + ProjectNumber + "\n请联系软件技术支持。", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        /// <summary>
        /// The delegates the writers above pass to Where, GroupBy and Select, one shared instance.
        /// </summary>
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Created once at type initialization; every method group the writers pass to LINQ
            /// binds to this same object.
            /// </summary>
            public static readonly DelegateCache Instance = new DelegateCache();

            // The material-quantity passes of the bid writer: labour (1) and material (2) lines without a parent or
            // children are grouped by ClID and price and their Sjsl summed, the other unsplit labour and material
            // lines are written one by one; machine lines (3, no sub-category) are grouped when they are roots and
            // written one by one when they hang under a parent, split and unsplit lines apart; lines in the two
            // special units form the last pass. The classification is the one CostCalculator.DelegateCacheLevelSubtotals uses for the same lines.
            internal bool IsLeafLevelOne(CostItem dezc) => dezc.RcjLb == 1 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null && dezc.Children == null;

            /// <summary>
            /// The container predicates take unsplit lines that have a parent or have children;
            /// lines with neither go to the leaf predicates.
            /// </summary>
            internal bool IsLevelOneContainer(CostItem dezc) => dezc.RcjLb == 1 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && !dezc.IsChaiFen && (dezc.PbParent != null || dezc.Children != null);

            internal bool IsLevelTwoLeaf(CostItem dezc) => dezc.RcjLb == 2 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null && dezc.Children == null;

            internal bool IsLevelTwoContainer(CostItem dezc) => dezc.RcjLb == 2 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && !dezc.IsChaiFen && (dezc.PbParent != null || dezc.Children != null);

            /// <summary>
            /// The level-three predicates also require RcjLbMx 0 and divide the lines four ways by
            /// PbParent and IsChaiFen.
            /// </summary>
            internal bool IsLevelThreeRootChaiFen(CostItem dezc) => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null && dezc.IsChaiFen;

            internal bool IsLevelThreeRootNonChaiFen(CostItem dezc) => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null && !dezc.IsChaiFen;

            internal bool IsLevelThreeChildChaiFen(CostItem dezc) => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent != null && dezc.IsChaiFen;

            internal bool IsLevelThreeChildNonChaiFen(CostItem dezc) => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent != null && !dezc.IsChaiFen;

            /// <summary>
            /// This is the only predicate that ignores RcjLb. Every other one excludes these two
            /// units, so no line matches both this predicate and another.
            /// </summary>
            internal bool IsDwExcluded(CostItem dezc) => dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182);

            /// <summary>
            /// All four key builders make the same key from ClID, Dej and Xxj, so every grouped
            /// pass merges lines the same way. The merging relies on GroupKey3 comparing equal by
            /// value.
            /// </summary>
            internal GroupKey3<string, decimal, decimal> CreateClIdAmountKey(CostItem dezc) => new GroupKey3<string, decimal, decimal>(dezc.ClID, dezc.Dej, dezc.Xxj);

            internal GroupKey3<string, decimal, decimal> CreateClIdAmountKeyAlt(CostItem dezc) => new GroupKey3<string, decimal, decimal>(dezc.ClID, dezc.Dej, dezc.Xxj);

            internal GroupKey3<string, decimal, decimal> CreateClIdChaiFenKey(CostItem dezc) => new GroupKey3<string, decimal, decimal>(dezc.ClID, dezc.Dej, dezc.Xxj);

            internal GroupKey3<string, decimal, decimal> CreateClIdChaiFenKeyAlt(CostItem dezc) => new GroupKey3<string, decimal, decimal>(dezc.ClID, dezc.Dej, dezc.Xxj);

            /// <summary>
            /// All four summers add Sjsl across the group without rounding, keeping full decimal
            /// precision.
            /// </summary>
            internal GroupSum2<GroupKey3<string, decimal, decimal>, decimal> SumClIdAmountGroup(IGrouping<GroupKey3<string, decimal, decimal>, CostItem> g) => new GroupSum2<GroupKey3<string, decimal, decimal>, decimal>(g.Key, g.Sum(h => h.Sjsl));

            internal GroupSum2<GroupKey3<string, decimal, decimal>, decimal> SumClIdAmountGroupAlt(IGrouping<GroupKey3<string, decimal, decimal>, CostItem> g) => new GroupSum2<GroupKey3<string, decimal, decimal>, decimal>(g.Key, g.Sum(h => h.Sjsl));

            internal GroupSum2<GroupKey3<string, decimal, decimal>, decimal> SumChaiFenGroup(IGrouping<GroupKey3<string, decimal, decimal>, CostItem> g) => new GroupSum2<GroupKey3<string, decimal, decimal>, decimal>(g.Key, g.Sum(h => h.Sjsl));

            internal GroupSum2<GroupKey3<string, decimal, decimal>, decimal> SumChaiFenGroupAlt(IGrouping<GroupKey3<string, decimal, decimal>, CostItem> g) => new GroupSum2<GroupKey3<string, decimal, decimal>, decimal>(g.Key, g.Sum(h => h.Sjsl));

            /// <summary>
            /// The fee items of the Jcfy element: the Xmlb-marked item and the three listed fee codes,
            /// the rows AppendPropertyTree gives a Bzlb of their own.
            /// </summary>
            internal bool IsCodeInReportSet(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(19158)
                || h.Code == StringTable.StringLookup.GetString(150846)
                || h.Code == StringTable.StringLookup.GetString(150854)
                || h.Code == StringTable.StringLookup.GetString(150862);
        }
    }
}
