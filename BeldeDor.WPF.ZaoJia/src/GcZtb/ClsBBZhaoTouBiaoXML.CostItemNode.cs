/*
 * Builds one Cl element per cost item in an XML bid document: AppendCostItem writes the item's
 * codes, quantities, totals and per-cost-type unit prices as attributes. It then nests a
 * DeerzcjInfos block, with one DeerzcjInfo per child when GcDataInitial.IsLittleQd holds, and a
 * ClshInfos block with one ClshInfo per QdRcj resource. The shared currentLevel counter numbers
 * the Cl elements in call order and advances once per written item. The document must already hold
 * a /UnitProject root with an SJId attribute, since every SourceContentID is mapped from it.
 */
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using System.Linq;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsBBZhaoTouBiaoXML
    {
        /// <summary>
        /// 添加清单
        /// </summary>
        /// <param name="data"></param>
        /// <param name="doc"></param>
        /// <param name="node"></param>
        private void AppendCostItem(ZaoJia_GC_Zhys data, XmlDocument doc, XmlElement node)
        {
            // A null item, or one with Fbcch equal to 0, produces no element and does not advance
            // currentLevel.
            if (data == null)
            {
                return;
            }
            if (data.Fbcch == 0)
            {
                return;
            }

            var sourceID = string.Empty;
            var cl = doc.CreateElement("Cl"); // 节点
            // ID takes the counter's value on entry, because the increment happens only after all
            // item attributes are set.
            cl.SetAttribute("ID", currentLevel.ToString()); // ID
            cl.SetAttribute("Bh", data.Bh); // 编号
            // Items whose parent has Xmlb "0" get "0" as their parent code; otherwise the parent's
            // Bh is used, so data.Parent must be non-null here.
            cl.SetAttribute("SBhForWord", data.Parent.Xmlb == "0" ? "0" : data.Parent.Bh); // 上级编号
            cl.SetAttribute("ClLb", GcDataInitial.IsLittleQd(data, false) ? "1" : "0"); // 0表示清单项，1表示清单
            cl.SetAttribute("Mc", data.Mc); // 名称
            // Dw carries Qdtz while Jldw carries Dw, so the two unit-like attributes come from
            // different fields.
            cl.SetAttribute("Dw", data.Qdtz); // 单位
            cl.SetAttribute("Jldw", data.Dw); // 计量单位
            // Quantities get three decimals and money gets two, using the current culture's
            // separator; for example, Yssl 2.5 becomes "2.500" and Zhdj 12 becomes "12.00".
            cl.SetAttribute("Sl", string.Format("{0:F3}", data.Yssl)); // 数量
            cl.SetAttribute("Dj", string.Format("{0:F2}", data.Zhdj)); // 单价
            cl.SetAttribute("Hj", string.Format("{0:F2}", data.Zhhj)); // 合价
            cl.SetAttribute("ProjectFeaturesValue", data.Bz); // 项目特征
            // SJId is read once per item and reused for the children below; if the root or the
            // attribute is absent, SelectSingleNode or GetNamedItem returns null and the chained
            // access throws.
            sourceID = doc.SelectSingleNode("/UnitProject").Attributes.GetNamedItem("SJId").Value;
            cl.SetAttribute("SourceContentID",
                ClsHFZhaoTouBiaoXML.MapQfidToText(sourceID, data.Qfid)); // 项目明细来源ID
            // Each item-level unit price is the matching total divided by
            // GetQuantityDivisor(data), but only when Sjgcl is nonzero. With Sjgcl 0 the attribute
            // is "0.00" and the divisor is not called. For example, Rgf 300 with a divisor of 3
            // gives "100.00".
            cl.SetAttribute("PersonalUnitPrice",
                data.Sjgcl != 0 ? string.Format("{0:F2}", (data.Rgf / GetQuantityDivisor(data))) : "0.00"); // 人工单价
            cl.SetAttribute("MaterialUnitPrice",
                data.Sjgcl != 0 ? string.Format("{0:F2}", (data.Clf / GetQuantityDivisor(data))) : "0.00"); // 材料单价
            cl.SetAttribute("MachineUnitPrice",
                data.Sjgcl != 0 ? string.Format("{0:F2}", (data.Jxf / GetQuantityDivisor(data))) : "0.00"); // 机械单价
            cl.SetAttribute("SubcontractingMaterialUnitPrice",
                data.Sjgcl != 0 ? string.Format("{0:F2}", (data.Sbf / GetQuantityDivisor(data))) : "0.00"); // 分包材料单价
            cl.SetAttribute("OtherUnitPrice",
                data.Sjgcl != 0 ? string.Format("{0:F2}", (data.Qtgc / GetQuantityDivisor(data))) : "0.00"); // 其他工程单价
            cl.SetAttribute("ManageFeeUnitPrice",
                data.Sjgcl != 0 ? string.Format("{0:F2}", (data.Glf / GetQuantityDivisor(data))) : "0.00"); // 管理费单价
            cl.SetAttribute("EquipmentUnitPrice",
                data.Sjgcl != 0 ? string.Format("{0:F2}", (data.Gf / GetQuantityDivisor(data))) : "0.00"); // 规费单价
            cl.SetAttribute("ProfitUnitPrice",
                data.Sjgcl != 0 ? string.Format("{0:F2}", (data.Lr / GetQuantityDivisor(data))) : "0.00"); // 利润单价
            cl.SetAttribute("TaxUnitPrice",
                data.Sjgcl != 0 ? string.Format("{0:F2}", (data.Sj / GetQuantityDivisor(data))) : "0.00"); // 税金单价
            cl.SetAttribute("BasePrice", string.Format("{0:F2}", data.Zgf)); // 基准价格
            cl.SetAttribute("IsPickup", data.IsZd ? "1" : "0"); // 是否暂定
            // Only an item whose Mc is exactly 暂列金额 gets IsIncludeAppearMarket "1"; any other
            // name, including one with extra spaces, gets "0".
            if (data.Mc == "暂列金额")
            {
                cl.SetAttribute("IsIncludeAppearMarket", "1");
            }
            else
            {
                cl.SetAttribute("IsIncludeAppearMarket", "0");
            }
            cl.SetAttribute("IsProjectFeature", data.IsDj ? "1" : "0"); // 是否主材
            cl.SetAttribute("Minzu", data.Jsgs); // 是否计算工程量
            cl.SetAttribute("Code", data.Code); // 清单编码
            // The counter advances after ID is written, so the next call's ID is one higher; the
            // children written below get no IDs of their own.
            currentLevel++;
            // 定额节点
            var zedrzcjs = doc.CreateElement("DeerzcjInfos"); // 定额认质认价信息
            // The DeerzcjInfos container is created and appended for every item, but it is filled
            // only when IsLittleQd returns true; otherwise it stays empty.
            if (GcDataInitial.IsLittleQd(data, false))
            {
                // The foreach casts each child to ZaoJia_GC_Zhys, so a child of another type would
                // throw InvalidCastException.
                foreach (ZaoJia_GC_Zhys de in data.Children)
                {
                    var de_a = doc.CreateElement("DeerzcjInfo");
                    de_a.SetAttribute("Bh", de.Bh); // 编号
                    de_a.SetAttribute("Mc", de.Mc); // 名称
                    de_a.SetAttribute("Jldw", de.Dw); // 计量单位
                    de_a.SetAttribute("Sl", string.Format("{0:F3}", de.Yssl)); // 数量
                    de_a.SetAttribute("Dj", string.Format("{0:F2}", de.Zhdj)); // 单价
                    de_a.SetAttribute("Hj", string.Format("{0:F2}", de.Zhhj)); // 合价
                    de_a.SetAttribute("SourceContentID", ClsHFZhaoTouBiaoXML.MapQfidToText(sourceID, de.Qfid));
                    // Child prices are written as stored, without the item's divisor.
                    // PersonalUnitPrice and SubcontractingMaterialUnitPrice ignore Sjgcl, while
                    // the other cost fields fall back to "0.00" when the child's Sjgcl is 0.
                    de_a.SetAttribute("PersonalUnitPrice", string.Format("{0:F2}", (de.Rgf))); // 人工单价
                    de_a.SetAttribute("MaterialUnitPrice",
                        de.Sjgcl != 0 ? string.Format("{0:F2}", (de.Clf)) : "0.00"); // 材料单价
                    de_a.SetAttribute("MachineUnitPrice",
                        de.Sjgcl != 0 ? string.Format("{0:F2}", (de.Jxf)) : "0.00"); // 机械单价
                    de_a.SetAttribute("SubcontractingMaterialUnitPrice", string.Format("{0:F2}", de.Sbf)); // 分包材料单价
                    de_a.SetAttribute("OtherUnitPrice",
                        de.Sjgcl != 0 ? string.Format("{0:F2}", (de.Qtgc)) : "0.00"); // 其他工程单价
                    de_a.SetAttribute("ManageFeeUnitPrice",
                        de.Sjgcl != 0 ? string.Format("{0:F2}", (de.Glf)) : "0.00"); // 管理费单价
                    de_a.SetAttribute("EquipmentUnitPrice",
                        de.Sjgcl != 0 ? string.Format("{0:F2}", (de.Gf)) : "0.00"); // 规费单价
                    de_a.SetAttribute("ProfitUnitPrice",
                        de.Sjgcl != 0 ? string.Format("{0:F2}", (de.Lr)) : "0.00"); // 利润单价
                    de_a.SetAttribute("TaxUnitPrice",
                        de.Sjgcl != 0 ? string.Format("{0:F2}", (de.Sj)) : "0.00"); // 税金单价
                    de_a.SetAttribute("BasePrice", string.Format("{0:F2}", de.Zgf)); // 基准价格
                    var deIsZd = "0";
                    var deRcList = 0;
                    // Zmlb "1" forces Rclb 0 before the resource list is inspected.
                    if (de.Zmlb == "1")
                    {
                        deRcList = 0;
                    }
                    else if (de.ListRcj.Where(a => a.RcjLb != 3).ToList().Count != 1)
                    {
                        deRcList = 0;
                    }
                    else
                    {
                        // The preceding check guarantees exactly one resource whose RcjLb is not
                        // 3, so First cannot fail here. If that resource matches none of the
                        // branches, Rclb keeps 0.
                        var deRcj = de.ListRcj.First(a => a.RcjLb != 3);
                        if (deRcj.RcjLb == 1)
                        {
                            deRcList = 1;
                        }
                        else if (deRcj.RcjLb == 2 &&
                                 (deRcj.RcjLbMx == 0 || deRcj.RcjLbMx == 1))
                        {
                            deRcList = 1;
                        }
                        else if (deRcj.RcjLb == 2 && deRcj.RcjLbMx == 2)
                        {
                            deRcList = 2;
                        }
                        else if (deRcj.RcjLb == 3)
                        {
                            deRcList = 3;
                        }
                    }
                    // Rclb is 0 whenever Zmlb is "1" or the count of resources whose RcjLb is not
                    // 3 differs from one; otherwise it follows that single resource, e.g. RcjLb 2
                    // with RcjLbMx 2 gives 2.
                    de_a.SetAttribute("Rclb", deRcList.ToString());
                    // IsPickup requires the whole ListRcj to hold one resource, unlike Rclb, which
                    // ignores RcjLb 3 entries. That resource must be RcjLb 2 with RcjLbMx 0, 1 or
                    // 2 and have IsZg set. A child with one such resource plus an RcjLb 3 entry
                    // gets Rclb 1 but IsPickup "0".
                    if (de.ListRcj.Count == 1 && de.ListRcj[0].RcjLb == 2 &&
                        (de.ListRcj[0].RcjLbMx == 0 || de.ListRcj[0].RcjLbMx == 1 || de.ListRcj[0].RcjLbMx == 2) &&
                        de.ListRcj[0].IsZg)
                    {
                        deIsZd = "1";
                    }
                    de_a.SetAttribute("IsPickup", deIsZd);
                    // Material quantities are added after all attributes are set and before the
                    // DeerzcjInfo is attached to its container.
                    AppendMaterialQuantities(doc, de_a, de);
                    zedrzcjs.AppendChild(de_a);
                }
            }
            cl.AppendChild(zedrzcjs);
            //  人材机信息
            var clsh = doc.CreateElement("ClshInfos"); // 消耗信息
            // One ClshInfo is written per QdRcj entry, in list order, whether or not the item
            // passed the IsLittleQd check.
            foreach (ZaoJia_GC_QdRcj rcj in data.QdRcj)
            {
                var rcj_a = doc.CreateElement("ClshInfo");
                var rcja_IsZd = "0";

                rcj_a.SetAttribute("Dhbh", rcj.ClID); // 编号
                rcj_a.SetAttribute("Xhl", string.Format("{0:F3}", rcj.Sl)); // 数量
                rcj_a.SetAttribute("Dj", string.Format("{0:F2}", rcj.XHj)); // 单价
                rcj_a.SetAttribute("IsPlan", rcj.IsZg ? "1" : "0"); // 是否STJ配合
                // At this level IsPickup is "1" only for RcjLb 2 with RcjLbMx exactly 1, a
                // narrower rule than the one used for children.
                if (rcj.RcjLb == 2 && rcj.RcjLbMx == 1)
                {
                    rcja_IsZd = "1";
                }
                rcj_a.SetAttribute("IsPickup", rcja_IsZd); // 是否暂定
                rcj_a.SetAttribute("TempHold", rcj.IsZycl ? "1" : "0"); // 是否暂留
                clsh.AppendChild(rcj_a);
            }
            cl.AppendChild(clsh);

            // The finished Cl, with DeerzcjInfos before ClshInfos, is attached to the caller's
            // node last, so an exception above leaves the node without a partial Cl.
            node.AppendChild(cl);
        }
    }
}
