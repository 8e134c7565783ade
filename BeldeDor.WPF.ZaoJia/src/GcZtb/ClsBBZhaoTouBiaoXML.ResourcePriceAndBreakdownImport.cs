/*
 * Reads resource price lists and breakdowns from a unit-project node of a tender XML file into the
 * collections of a `ZaoJia_Property`. `ImportPriceItems` and `ImportSplitItems` fill the resource
 * summary `gDicRcjHz`; `ImportPriceItems` also fills `gDicZgjcl`. `AddDecompositionItems` adds
 * composition rows for a measure item to `gDicDezc`, and `AddSplitChildren` adds splicing child
 * rows under each of them. `AddFallbackDecomposition` searches the records already in `gDicRcjHz`,
 * so resources must be imported before it runs. The instance state in use is `m_BolChuliSpeCL`
 * (unit rewriting), `ParseStage` (splicing group counter) and `UnitProjectCode2` (error messages).
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using System;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsBBZhaoTouBiaoXML
    {
        /// <summary>
        /// 解析单位工程人材机委托价。
        /// </summary>
        /// <param name="unitNode">XML节点操作类。</param>
        /// <param name="nType">人材机类别。</param>
        /// <param name="dwgc">当前工程量计算规则。</param>
        /// <param name="sectionName">添加类型。</param>
        /// <returns></returns>
        private bool ImportPriceItems(ref XmlNode unitNode, int nType, ZaoJia_Property dwgc = null, string sectionName = null)
        {
            // `GetNamedItem` returns null for an absent attribute, so reading `.Value` throws and
            // control jumps to the catch block; items read before that stay in the collections.
            try
            {
                XmlNode ele = null;
                XmlNode item = null;
                bool sfsb = false;

                // Every record from the `PriceOut` section gets `IsSb` true; records from any
                // other section get false.
                if (sectionName == "PriceOut")
                {
                    sfsb = true;
                }

                // A missing section is not treated as an error: the method returns true and adds
                // nothing.
                ele = unitNode.SelectSingleNode(sectionName);
                if (ele == null)
                {
                    return true;
                }

                for (int i = 1; i <= ele.ChildNodes.Count; i++)
                {
                    item = ele.ChildNodes.Item(i - 1);
                    // Each child node produces two records from the same attributes: a
                    // `GcZgjclRecord` for `gDicZgjcl` and an `RcjRecord` for `gDicRcjHz`.
                    GcZgjclRecord model = new GcZgjclRecord();
                    model.Xh = item.Attributes.GetNamedItem("Xh").Value;
                    model.Bh = item.Attributes.GetNamedItem("Code").Value;
                    model.Mc = item.Attributes.GetNamedItem("Name").Value;

                    // `Specification` is read only for the `Machines` section, so other sections
                    // do not need that attribute and leave `Gg` unset.
                    if (sectionName == "Machines")
                    {
                        model.Gg = item.Attributes.GetNamedItem("Specification").Value;
                    }
                    model.Dw = item.Attributes.GetNamedItem("Unit").Value;
                    model.Dj = item.Attributes.GetNamedItem("BasePrice").Value.StringToDecimal();
                    model.Sl = item.Attributes.GetNamedItem("Quantity").Value.StringToDecimal();
                    model.Hj = item.Attributes.GetNamedItem("SumPrice").Value.StringToDecimal();
                    model.Bz = item.Attributes.GetNamedItem("Remark").Value;
                    model.IsSb = sfsb;

                    // The records go into the collections of `dwgc`, so a non-null `dwgc` must be
                    // passed despite its null default.
                    dwgc.dwgc_data.gGchz.gDicZgjcl.Add(model);

                    RcjRecord fModel = new RcjRecord();
                    fModel.ClID = item.Attributes.GetNamedItem("Id").Value;
                    fModel.Bh = item.Attributes.GetNamedItem("Code").Value;

                    if (sectionName == "Machines")
                    {
                        fModel.Gg = item.Attributes.GetNamedItem("Specification").Value;

                        // A non-empty specification is appended to the name after "@": name "A"
                        // with specification "B" gives "A@B"; an empty specification leaves the
                        // plain name.
                        if (item.Attributes.GetNamedItem("Specification").Value == "")
                        {
                            fModel.Mc = item.Attributes.GetNamedItem("Name").Value;
                        }
                        else
                        {
                            fModel.Mc = item.Attributes.GetNamedItem("Name").Value + "@" + item.Attributes.GetNamedItem("Specification").Value;
                        }
                    }
                    else
                    {
                        fModel.Mc = item.Attributes.GetNamedItem("Name").Value;
                    }

                    fModel.Dw = item.Attributes.GetNamedItem("Unit").Value;
                    fModel.Dej = item.Attributes.GetNamedItem("BasePrice").Value.StringToDecimal();
                    // `Xxj` starts out equal to the `BasePrice` value read into `Dej`.
                    fModel.Xxj = fModel.Dej;
                    fModel.Sl = item.Attributes.GetNamedItem("Quantity").Value.StringToDecimal();
                    fModel.XHj = item.Attributes.GetNamedItem("SumPrice").Value.StringToDecimal();
                    // Both branches set `RcjLb` to 2; only the non-`Machines` branch also sets
                    // `RcjLbMx` to 2, so machine records keep the value `RcjLbMx` starts with.
                    if (sectionName == "Machines")
                    {
                        fModel.RcjLb = 2;
                    }
                    else
                    {
                        fModel.RcjLb = 2;
                        fModel.RcjLbMx = 2;
                    }

                    // The units 台班 and 台時 are both stored as 台時 only when `m_BolChuliSpeCL` is
                    // set; all other units are kept as read.
                    if (fModel.Dw == "台班" || fModel.Dw == "台時")
                    {
                        if (m_BolChuliSpeCL)
                        {
                            fModel.Dw = "台時";
                        }
                    }
                    // `IsZg` is true for every record this method adds to `gDicRcjHz`.
                    fModel.IsZg = true;

                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(fModel);
                }

                return true;
            }
            catch (Exception ex)
            {
                // The error is reported and false returned; records added before the failure are
                // not removed.
                MessageBox.Show("解析分部分项节点出错：" + ex.Message + "\r\n当前单位工程序号：" + UnitProjectCode2 + "【委托定额和清单才包含该节点】", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 解析单位工程人材机含量。
        /// </summary>
        /// <param name="unitNode">XML节点操作类</param>
        /// <param name="dwgc">当前工程量计算规则。</param>
        /// <returns></returns>
        private bool ImportSplitItems(ref XmlNode unitNode, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode ele = null;
                XmlNode item = null;
                string strRcjrGClbText = string.Empty;

                // Unlike a missing price section, a missing `Resources` node is an error: a
                // message is shown and false returned.
                ele = unitNode.SelectSingleNode("Resources");
                if (ele == null)
                {
                    MessageBox.Show("解析单位工程：" + UnitProjectCode2 + " 人材机信息失败——当前单位工程未定义人材机节点。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Each child must carry every attribute read below, including `Type`, `Source` and
                // the four flag attributes; a missing one ends the import in the catch block.
                for (int i = 1; i <= ele.ChildNodes.Count; i++)
                {
                    item = ele.ChildNodes.Item(i - 1);
                    RcjRecord model = new RcjRecord();
                    model.ClID = item.Attributes.GetNamedItem("Id").Value;
                    model.Bh = item.Attributes.GetNamedItem("Code").Value;


                    if (item.Attributes.GetNamedItem("Specification").Value == "")
                    {
                        model.Mc = item.Attributes.GetNamedItem("Name").Value;
                    }
                    else
                    {
                        model.Mc = item.Attributes.GetNamedItem("Name").Value + "@" + item.Attributes.GetNamedItem("Specification").Value;
                    }
                    model.Gg = item.Attributes.GetNamedItem("Specification").Value;
                    model.Dw = item.Attributes.GetNamedItem("Unit").Value;
                    model.Dej = item.Attributes.GetNamedItem("BasePrice").Value.StringToDecimal();
                    model.Xxj = model.Dej;
                    model.Sl = item.Attributes.GetNamedItem("Quantity").Value.StringToDecimal();
                    model.XHj = item.Attributes.GetNamedItem("SumPrice").Value.StringToDecimal();
                    // `RcjLb` first takes the numeric `Type`; the switch then remaps three codes
                    // ("101" to 1, "102" to 2 with `RcjLbMx` 0, "104" to 3) and leaves any other
                    // code as parsed.
                    model.RcjLb = item.Attributes.GetNamedItem("Type").Value.StringToInt();
                    model.Cd = item.Attributes.GetNamedItem("Source").Value;

                    switch (item.Attributes.GetNamedItem("Type").Value)
                    {
                        case "101":
                            model.RcjLb = 1;
                            break;
                        case "102":
                            model.RcjLb = 2;
                            model.RcjLbMx = 0;
                            break;
                        case "104":
                            model.RcjLb = 3;
                            break;
                    }

                    // The XPath is evaluated under the `Resources` node and matches on `Id`. A hit
                    // makes the record category 3, with `RcjLbMx` 12 for the unit 台時 and 11
                    // otherwise. The unit test uses `Dw` before the 台班→台時 rewrite below, so a 台班
                    // resource gets 11 even when its unit is then rewritten.
                    var sfzg = ele.SelectSingleNode("Machines/Machine[@ResourceId='" + model.ClID + "']");
                    if (sfzg != null)
                    {
                        model.RcjLb = 3;
                        if (model.Dw == "台時")
                        {
                            model.RcjLbMx = 12;
                        }
                        else
                        {
                            model.RcjLbMx = 11;
                        }
                    }
                    if (model.Dw == "台班" || model.Dw == "台時")
                    {
                        if (m_BolChuliSpeCL)
                        {
                            model.Dw = "台時";
                        }
                    }

                    // Flags are set only for the exact text "true"; any other value leaves them
                    // false.
                    if (item.Attributes.GetNamedItem("IsMainMaterial").Value == "true")
                    {
                        model.IsJg = true;
                    }
                    if (item.Attributes.GetNamedItem("IsMainMachine").Value == "true")
                    {
                        model.IsZycl = true;
                    }
                    // For a control item, the `Fee` lookup runs under the unit node and matches on
                    // `Code` (`Bh`), not `Id`. A match reclassifies the record as 2/2. `IsZg` is
                    // set whether or not a fee matches.
                    if (item.Attributes.GetNamedItem("IsControlItem").Value == "true")
                    {
                        if (unitNode.SelectSingleNode("Fees/Fee[@ResourceId='" + model.Bh + "']") != null)
                        {
                            model.RcjLb = 2;
                            model.RcjLbMx = 2;
                        }
                        model.IsZg = true;
                    }
                    // This check comes last, so it overrides every earlier classification: a
                    // resource listed under `Machines` that is also `IsFee` ends as `RcjLb` 2,
                    // `RcjLbMx` 1.
                    if (item.Attributes.GetNamedItem("IsFee").Value == "true")
                    {
                        model.RcjLb = 2;
                        model.RcjLbMx = 1;
                    }
                    // Only records whose category is nonzero after all the rules above reach
                    // `gDicRcjHz`.
                    if (model.RcjLb == 0)
                    {//不符合工料机的数据不要
                    }
                    else
                        dwgc.dwgc_data.gGchz.gDicRcjHz.Add(model);
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("解析单位工程人材机信息出错：" + ex.Message + "\r\n当前单位工程序号：" + UnitProjectCode2 + "【工料机文件节点】", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 解析分部分项的明细节点
        /// </summary>
        /// <param name="dwgc">单位工程实例</param>
        /// <param name="measureNode">对应的措施节点</param>
        /// <param name="globalInfoNode">全局信息节点</param>
        /// <param name="zhys">对应的措施项对象</param>
        private void AddDecompositionItems(ZaoJia_Property dwgc, XmlNode measureNode, XmlNode globalInfoNode, CostItem3 zhys)
        {
            XmlNode node = null;
            XmlNode node1 = null;
            GcDataOperate gcOperate = new GcDataOperate();
            // With `SkipSummary` set and a `ProjectId` present, the XML compositions are not read;
            // `GcDataOperate.AddGjItemsFromDb` is called instead, with the item code passed
            // through `HardwareInfo.MingChengChuLi` and a quantity of one.
            if (SkipSummary && !string.IsNullOrEmpty(ProjectId))
            {
                gcOperate.AddGjItemsFromDb(XmProjectData, dwgc, ProjectId, HardwareInfo.MingChengChuLi(zhys.Bh), zhys, Decimal.One, null);
            }
            else
            {
                // Each child of `FixedPriceCompositions` becomes a `CostItem` linked to the
                // measure item through its `Ysid`.
                node = measureNode.SelectSingleNode("FixedPriceCompositions");
                if (node != null)
                {
                    for (int i = 1; i <= node.ChildNodes.Count; i++)
                    {
                        node1 = node.ChildNodes.Item(i - 1);
                        if (node1 != null)
                        {
                            CostItem fModel = new CostItem();
                            fModel.Ysid = zhys.Ysid;
                            fModel.ClID = node1.Attributes.GetNamedItem("CpsItemId").Value;
                            // When m_InttbBzJk is 1, or the item quantity is zero, RcjQty is taken
                            // as it stands, so no division by the item quantity happens.
                            if (m_InttbBzJk == 1 || zhys.Yssl == 0)
                            {
                                fModel.Sl = node1.Attributes.GetNamedItem("RcjQty").Value.StringToDecimal();
                            }
                            else
                            {
                                // Dividing by zhys.Yssl converts the file's total resource quantity
                                // into a per-unit content, rounded to the configured
                                // material-quantity precision. For example, a quantity of 12 with
                                // Yssl 4 stores 3. A zero Yssl never reaches this branch.
                                fModel.Sl = Decimal.Round(node1.Attributes.GetNamedItem("RcjQty").Value.StringToDecimal() / zhys.Yssl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                            }
                            // `Desl` keeps a copy of the quantity as computed above.
                            fModel.Desl = fModel.Sl;

                            dwgc.dwgc_data.gZhys.gDicDezc.Add(fModel);
                            // The row is added before its splicing children, so in `gDicDezc` the
                            // children follow their parent.
                            AddSplitChildren(dwgc, fModel, globalInfoNode, fModel.ClID);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 拼补定额处理
        /// </summary>
        private void AddSplitChildren(ZaoJia_Property curDwgc, CostItem subDez, XmlNode nodeGlobalInfo, string bh)
        {
            // The splicing rule is found in the global info node by matching `ResourceId` to the
            // composition's `CpsItemId`.
            XmlNode node = nodeGlobalInfo.SelectSingleNode("SplicingRule[@ResourceId='" + bh + "']");
            XmlNode cont = nodeGlobalInfo.SelectSingleNode("PieceGroup");
            // Without a rule that has child nodes, the parent row is left unchanged and no
            // children are added.
            if (node != null && node.ChildNodes.Count > 0)
            {
                // `ParseStage` is a counter shared across the whole import and gives each splicing
                // group a new number. If it was 4, the parent gets `RcjID` 5 and each child gets
                // `RcjID_pb` 5, which ties them together.
                ParseStage++;
                subDez.IsChaiFen = true;
                subDez.PbLb = 1;
                subDez.RcjID = ParseStage;
                // Rows come from the grandchildren of the rule node. Their `RcjQty` is stored as
                // read, without the division by the item quantity that parent rows may get.
                foreach (XmlNode selNode in node.ChildNodes)
                {
                    foreach (XmlNode childNode in selNode.ChildNodes)
                    {
                        CostItem model = new CostItem();
                        model.Ysid = subDez.Ysid;
                        model.IsFu = true;
                        model.RcjID_pb = ParseStage;

                        model.ClID = childNode.Attributes.GetNamedItem("CpsItemId").Value;
                        model.Sl = childNode.Attributes.GetNamedItem("RcjQty").Value.StringToDecimal();
                        model.Desl = model.Sl;
                        curDwgc.dwgc_data.gZhys.gDicDezc.Add(model);
                    }
                }
            }
        }

        /// <summary>
        /// 按措施项匹配人材机，添加数量为1的组成。
        /// </summary>
        /// <param name="dwgc">单位工程实例</param>
        /// <param name="zhys">措施项对象</param>
        private void AddFallbackDecomposition(ZaoJia_Property dwgc, CostItem3 zhys)
        {
            // The matcher holds the measure item. The first predicate is tried over `gDicRcjHz` in
            // collection order; the second is used only when the first finds no record.
            ZhysKeyMatcher matcher = new ZhysKeyMatcher();
            matcher.zhysde = zhys;
            var linqZhj2 = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(new Func<RcjRecord, bool>(matcher.MatchesBhAndMc));
            if (linqZhj2 == null)
            {
                linqZhj2 = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(new Func<RcjRecord, bool>(matcher.ContainsBhAndMc));
            }
            // When neither predicate finds a record, nothing is added. Otherwise one composition
            // row links the measure item's `Ysid` to the found `ClID` with quantity 1.
            if (linqZhj2 != null)
            {
                CostItem szqReg1 = new CostItem();
                szqReg1.Ysid = matcher.zhysde.Ysid;
                szqReg1.ClID = linqZhj2.ClID;
                szqReg1.Sl = Decimal.One;
                szqReg1.Desl = szqReg1.Sl;
                dwgc.dwgc_data.gZhys.gDicDezc.Add(szqReg1);
            }
        }
    }
}
