/*
 * Reads the bill-of-quantities list under a unit-project XML node into the unit project's
 * cost-record list, then fills derived fields and sets the default row in its Jjcx list.
 * ImportBillItems walks the children of qdgcGclist. A 维护人信息 child becomes a header record followed
 * by its own bill items, and any other child is read directly as a bill item. When BzID is 1, each
 * bill item's 组价条目列表 entries are added right after it. Every record takes its Ysid from the shared
 * counter in dwgc_data, so ids rise in document order; Fbfxgs and a final normalising pass run
 * only after all nodes are read.
 */
using System;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Models.GcDatas;
namespace BeldeDor.Win.ZaoJia
{
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// Returns true when the whole list was read, and false when qdgcGclist is absent or any
        /// step throws; each failure is also shown in a message box. LngXh is raised by one for
        /// each composing entry read, so the caller sees its starting value plus that count. The
        /// record list inside dwgc is changed in place.
        /// </summary>
        private bool ImportBillItems(ref long LngXh, ref long LngXh1, ref XmlNode Node, int BzID, ZaoJia_Property dwgc = null)
        {
            // If a required attribute is missing, GetNamedItem returns null and reading .Value
            // throws. The catch below reports it, but records added before the failure stay in the
            // list.
            try
            {
                string contChildSubsystem = "";
                XmlNode XmlSubsystemNode = null;
                XmlNode XmlItemNode = null;
                XmlNode XmlWorkNode = null;
                XmlNode XmlMaterialNode = null;
                XmlNode XmlYjNode = null;

                // The list node is looked up as a direct child of Node; without it nothing is read
                // or removed.
                XmlSubsystemNode = Node.SelectSingleNode("qdgcGclist");
                if ((XmlSubsystemNode == null))
                {
                    MessageBox.Show("工程量清单文件中无清单信息节点 " + UnitProjectSerial + "!", "错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                contChildSubsystem = "";
                // contChildSubsystem is the id looked up from the StrZY field, and StrZy is the
                // label looked up back from that id; the final pass writes both onto records.
                contChildSubsystem = GcDataArrange.GetDekIDbyZy(StrZY);
                string StrZy = GcDataArrange.GetZyBjByDekID(contChildSubsystem);
                // Removes every record that carries a code before reading, so the import replaces
                // coded rows; records whose Bh is null are kept and take part in the final pass.
                dwgc.dwgc_data.gZhys.gDicFbfx.RemoveAll(n => n.Bh != null);
                // The loop is 1-based and reads Item(i - 1), so each child is visited once, in
                // document order.
                for (int i = 1; i <= XmlSubsystemNode.ChildNodes.Count; i++)
                {
                    // A 维护人信息 child is a group: it yields one header record, and each of its
                    // children is read as a bill item.
                    if (XmlSubsystemNode.ChildNodes.Item(i - 1).Name == "维护人信息")
                    {
                        XmlItemNode = XmlSubsystemNode.ChildNodes.Item(i - 1);
                        CostRecord objZhys = new CostRecord();
                        // The shared counter is raised before each record is built, so ids are
                        // unique within dwgc_data and follow insertion order.
                        dwgc.dwgc_data.Ysid = dwgc.dwgc_data.Ysid + 1;
                        objZhys.Ysid = dwgc.dwgc_data.Ysid;
                        objZhys.Xh = XmlItemNode.Attributes.GetNamedItem("编号").Value;
                        objZhys.Mc = XmlItemNode.Attributes.GetNamedItem("单位名称").Value;
                        objZhys.Zhmc = objZhys.Mc;
                        objZhys.Qdlb = 0;
                        objZhys.Bz = XmlItemNode.Attributes.GetNamedItem("备注").Value;
                        // Fbcch marks the record kind that later code tests: 2 for this header, 5
                        // for bill items and 0 for composing entries.
                        objZhys.Fbcch = 2;
                        dwgc.dwgc_data.gZhys.gDicFbfx.Add(objZhys);
                        for (int j = 1; j <= XmlItemNode.ChildNodes.Count; j++)
                        {
                            XmlWorkNode = XmlItemNode.ChildNodes.Item(j - 1);
                            objZhys = new CostRecord();
                            dwgc.dwgc_data.Ysid = dwgc.dwgc_data.Ysid + 1;
                            objZhys.Ysid = dwgc.dwgc_data.Ysid;
                            objZhys.Fbcch = 5;

                            objZhys.Xh = XmlWorkNode.Attributes.GetNamedItem("编号").Value;
                            objZhys.Bh = XmlWorkNode.Attributes.GetNamedItem("清单编码").Value;
                            objZhys.Mc = XmlWorkNode.Attributes.GetNamedItem("单位名称").Value;
                            objZhys.Qdtz = XmlWorkNode.Attributes.GetNamedItem("清单特征").Value;
                            // 清单工作内容 is the only optional attribute here and becomes an empty
                            // string when absent; every other missing attribute throws.
                            objZhys.QdGznr = XmlWorkNode.Attributes.GetNamedItem("清单工作内容") == null ? "" : XmlWorkNode.Attributes.GetNamedItem("清单工作内容").Value;
                            objZhys.QdJsgz = XmlWorkNode.Attributes.GetNamedItem("清单计算规则").Value;
                            objZhys.Dw = XmlWorkNode.Attributes.GetNamedItem("单位").Value;
                            objZhys.Yssl = MathExtension.StringToDecimal(XmlWorkNode.Attributes.GetNamedItem("工程量").Value);
                            objZhys.Zhdj = MathExtension.StringToDecimal(XmlWorkNode.Attributes.GetNamedItem("单价").Value);
                            objZhys.Zhhj = MathExtension.StringToDecimal(XmlWorkNode.Attributes.GetNamedItem("合计").Value);
                            // The attribute indexer also gives null when the attribute is absent,
                            // so a missing 暂估除税合价 throws as well.
                            objZhys.Zghj = MathExtension.StringToDecimal(XmlWorkNode.Attributes["暂估除税合价"].Value);
                            objZhys.Zhxs = 1;
                            objZhys.Qdlb = 0;
                            objZhys.Bz = XmlWorkNode.Attributes.GetNamedItem("备注").Value;
                            dwgc.dwgc_data.gZhys.gDicFbfx.Add(objZhys);
                            // Composing entries are imported only when BzID is 1; otherwise only
                            // the bill items are kept.
                            if (BzID == 1)
                            {
                                XmlMaterialNode = XmlWorkNode.SelectSingleNode("组价条目列表");
                                if (((XmlMaterialNode != null)))
                                {
                                    for (int k = 1; k <= XmlMaterialNode.ChildNodes.Count; k++)
                                    {
                                        // LngXh counts every composing entry read across all bill
                                        // items, since it is passed by reference.
                                        LngXh = LngXh + 1;
                                        XmlYjNode = XmlMaterialNode.ChildNodes.Item(k - 1);
                                        CostRecord objZy = new CostRecord();
                                        dwgc.dwgc_data.Ysid = dwgc.dwgc_data.Ysid + 1;
                                        objZy.Ysid = dwgc.dwgc_data.Ysid;

                                        objZy.Bh = XmlYjNode.Attributes.GetNamedItem("编码").Value;
                                        objZy.Mc = XmlYjNode.Attributes.GetNamedItem("单位名称").Value;
                                        objZy.Zhmc = objZy.Mc;
                                        objZy.Dw = XmlYjNode.Attributes.GetNamedItem("单位").Value;
                                        objZy.Rgf = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("人工费").Value);
                                        objZy.Jxf = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("机械费").Value);
                                        objZy.Glf = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("管理费").Value);
                                        objZy.Lr = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("利润").Value);
                                        // A composing entry's quantity is its per-unit figure
                                        // times the parent bill quantity. For example, 消耗量 0.5
                                        // with a parent 工程量 of 20 gives Yssl 10. UseAltQuantity
                                        // chooses whether 消耗量 or 工程量 supplies that figure.
                                        if (UseAltQuantity == true )
                                        {
                                            objZy.Yssl = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("消耗量").Value) * objZhys.Yssl;
                                        }
                                        else
                                        {
                                           
                                            objZy.Yssl = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("工程量").Value) * objZhys.Yssl;
                                        }
                                        objZy.Zhxs = 1;
                                        objZy.Qdlb = 0;
                                        objZy.Fbcch = 0;
                                        dwgc.dwgc_data.gZhys.gDicFbfx.Add(objZy);
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // Any child not named 维护人信息 is read as a bill item itself, with the same
                        // attributes as the grouped case above.
                        XmlWorkNode = XmlSubsystemNode.ChildNodes.Item(i - 1);
                        CostRecord objZhyss = new CostRecord();
                        dwgc.dwgc_data.Ysid = dwgc.dwgc_data.Ysid + 1;
                        objZhyss.Fbcch = 5;
                        objZhyss.Ysid = dwgc.dwgc_data.Ysid;

                        objZhyss.Xh = XmlWorkNode.Attributes.GetNamedItem("编号").Value;
                        objZhyss.Bh = XmlWorkNode.Attributes.GetNamedItem("清单编码").Value;
                        objZhyss.Mc = XmlWorkNode.Attributes.GetNamedItem("单位名称").Value;
                        objZhyss.Qdtz = XmlWorkNode.Attributes.GetNamedItem("清单特征").Value;
                        objZhyss.QdGznr = XmlWorkNode.Attributes.GetNamedItem("清单工作内容") == null ? "" : XmlWorkNode.Attributes.GetNamedItem("清单工作内容").Value;
                        objZhyss.QdJsgz = XmlWorkNode.Attributes.GetNamedItem("清单计算规则").Value;
                        objZhyss.Dw = XmlWorkNode.Attributes.GetNamedItem("单位").Value;
                        objZhyss.Yssl = MathExtension.StringToDecimal( XmlWorkNode.Attributes.GetNamedItem("工程量").Value);
                        objZhyss.Zhdj = MathExtension.StringToDecimal(XmlWorkNode.Attributes.GetNamedItem("单价").Value);
                        objZhyss.Zhhj = MathExtension.StringToDecimal(XmlWorkNode.Attributes.GetNamedItem("合计").Value);
                        objZhyss.Zghj = MathExtension.StringToDecimal(XmlWorkNode.Attributes["暂估除税合价"].Value);
                        objZhyss.Zhxs = 1;
                        objZhyss.Qdlb = 0;
                        objZhyss.Bz = XmlWorkNode.Attributes.GetNamedItem("备注").Value;
                        dwgc.dwgc_data.gZhys.gDicFbfx.Add(objZhyss);
                        if (BzID == 1)
                        {
                            XmlMaterialNode = XmlWorkNode.SelectSingleNode("组价条目列表");
                            if ((XmlMaterialNode != null))
                            {
                                for (int k = 1; k <= XmlMaterialNode.ChildNodes.Count; k++)
                                {
                                    LngXh = LngXh + 1;
                                    XmlYjNode = XmlMaterialNode.ChildNodes.Item(k - 1);
                                    CostRecord objZy = new CostRecord();
                                    dwgc.dwgc_data.Ysid = dwgc.dwgc_data.Ysid + 1;
                                    objZy.Ysid = dwgc.dwgc_data.Ysid;

                                    objZy.Bh = XmlYjNode.Attributes.GetNamedItem("编码").Value;
                                    objZy.Mc = XmlYjNode.Attributes.GetNamedItem("单位名称").Value;
                                    objZy.Zhmc = objZy.Mc;
                                    objZy.Dw = XmlYjNode.Attributes.GetNamedItem("单位").Value;
                                    objZy.Rgf = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("人工费").Value);
                                    objZy.Jxf = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("机械费").Value);
                                    objZy.Glf = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("管理费").Value);
                                    objZy.Lr = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("利润").Value);
                                    // In this branch, composing entries also take their unit price
                                    // and total from the XML.
                                    objZy.Zhdj = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("单价").Value);
                                    objZy.Zhhj = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("合计").Value);
                                    if (UseAltQuantity == true)
                                    {
                                        objZy.Yssl = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("消耗量").Value) * objZhyss.Yssl;
                                    }
                                    else
                                    {
                                        objZy.Yssl = MathExtension.StringToDecimal(XmlYjNode.Attributes.GetNamedItem("工程量").Value) * objZhyss.Yssl;
                                    }
                                    objZy.Zhxs = 1;
                                    objZy.Qdlb = 0;
                                    objZy.Fbcch = 0;
                                    dwgc.dwgc_data.gZhys.gDicFbfx.Add(objZy);
                                }
                            }
                        }
                    }
                }
                // Fbfxgs reads the first coded record, so it must run after the list is filled.
                Fbfxgs(dwgc);
                // This pass covers every record in the list, including the uncoded ones kept by
                // the removal above.
                foreach (CostRecord item in dwgc.dwgc_data.gZhys.gDicFbfx)
                {
                    if (item.Fbcch == 5)
                    {
                        item.Zybj = StrZy;
                        item.QdtzEnable = false;
                    }
                    // The default is factor 1 with Cysl equal to Yssl and Cgdw equal to Dw. For
                    // example, Yssl 12.5 gives Cysl 12.5.
                    item.Zhxs = 1;
                    item.Cysl = item.Yssl * item.Zhxs;
                    item.Cgdw = item.Dw;
                    // The prefix checks run one after another, and each match overwrites Zhxs,
                    // Cysl and Cgdw, so the last match wins. Cysl becomes Yssl times the factor,
                    // for example 2 × 100 = 200. Cgdw is Dw with the compared number of leading
                    // characters removed.
                    if (StringExtension.Left(item.Dw, 2) == "× 10")
                    {
                        item.Zhxs = 10;
                        item.Cysl = item.Yssl * item.Zhxs;
                        item.Cgdw = StringExtension.Right(item.Dw, item.Dw.Length - 2);
                    }
                    if (StringExtension.Left(item.Dw, 3) == "× 10")
                    {
                        item.Zhxs = 10;
                        item.Cysl = item.Yssl * item.Zhxs;
                        item.Cgdw = StringExtension.Right(item.Dw, item.Dw.Length - 3);
                    }
                    if (StringExtension.Left(item.Dw, 3) == "× 100")
                    {
                        item.Zhxs = 100;
                        item.Cysl = item.Yssl * item.Zhxs;
                        item.Cgdw = StringExtension.Right(item.Dw, item.Dw.Length - 3);
                    }
                    if (StringExtension.Left(item.Dw, 4) == "× 1000")
                    {
                        item.Zhxs = 1000;
                        item.Cysl = item.Yssl * item.Zhxs;
                        item.Cgdw = StringExtension.Right(item.Dw, item.Dw.Length - 4);
                    }
                    if (StringExtension.Left(item.Dw, 5) == "× 10000")
                    {
                        item.Zhxs = 10000;
                        item.Cysl = item.Yssl * item.Zhxs;
                        item.Cgdw = StringExtension.Right(item.Dw, item.Dw.Length - 5);
                    }
                    // Composing entries take the id and label worked out at the start, and their
                    // Zmlb is chosen from the code prefix.
                    if (item.Fbcch == 0)
                    {
                        item.DekID = contChildSubsystem;
                        item.Zybj = StrZy;
                        // A code starting with "00" marks the entry as 未装订 and clears its Zybj;
                        // any other code gives 每日数量.
                        if (StringExtension.Left(item.Bh, 2) == "00")
                        {
                            item.Zmlb = "未装订";
                            item.Zybj = "";
                        }
                        else
                        {
                            item.Zmlb = "每日数量";
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // The exception text is shown with the unit-project serial, and false tells the
                // caller the import did not finish.
                MessageBox.Show("节点：" + e.Message + " 工程量清单文件中无清单信息节点 " + UnitProjectSerial + "!", "错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }
        /// <summary>
        /// Sets the Mrqf flag on the unit project's Jjcx rows from the code of the first imported
        /// bill record, leaving at most one row flagged.
        /// </summary>
        private void Fbfxgs( ZaoJia_Property dwgc)
        {
            // The property value must be exactly the string "false"; any other value leaves every
            // flag as it was.
            if (dwgc.GetValue("Property", "ApproachJJCXList") == "false")
            {
                // If no record carries a code, nothing is changed.
                var obj = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(n => n.Bh != null);
                if (obj != null)
                {
                    // All flags are cleared first, so only the row chosen below ends up set.
                    foreach (var item in dwgc.dwgc_data.gJjcx.gJjcxList)
                    {
                        item.Mrqf = false;
                    }
                    // A first code starting with "00" selects 钢筋工程, and any other code selects
                    // 分部分项工程.
                    if (obj.Bh.StartsWith("00"))
                    {
                        var rowjj = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(n => n.Name == "钢筋工程");
                        if (rowjj != null)
                        {
                            rowjj.Mrqf = true;
                        }

                    }
                    else
                    {
                        var rowjj = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(n => n.Name == "分部分项工程");
                        if (rowjj != null)
                        {
                            rowjj.Mrqf = true;
                        }
                    }
                    // If the chosen row does not exist, nothing is flagged, so 其他 is used as the
                    // fallback; when that row is also missing, every flag stays false.
                    if (dwgc.dwgc_data.gJjcx.gJjcxList.All(n => n.Mrqf == false))
                    {
                        var rowjj = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(n => n.Name == "其他");
                        if (rowjj != null)
                        {
                            rowjj.Mrqf = true;
                        }
                    }
                }
            }
        }
    }
}
