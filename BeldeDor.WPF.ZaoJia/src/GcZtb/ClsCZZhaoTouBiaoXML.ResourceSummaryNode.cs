/*
 * Builds one detached XML subtree for a unit project from its resource summary records merged with
 * RcjHzItems, and returns it under a root tagged with keyid. Records with at least one nonzero
 * amount are split by their Gclb category into renCaiJiSetInfo and jiXieSetCombInfo, and machinery
 * records are written a third time with per-row detail from gDicJxysj. That detail comes from
 * reflecting over ZaoJia_GC_Jxysj properties and matching them to the CodeList of the ZtbList
 * entry titled "机械台班". Every created element passes through CustomData before it is appended. Any
 * failure shows a message box and returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Models;
using MessageBox = System.Windows.MessageBox;
namespace BeldeDor.WPF.ZaoJia.GcZtb
{

    public partial class ClsCZZhaoTouBiaoXML
    {
        /// <summary>
        /// 人材机汇总
        /// </summary>
        public XmlNode BuildBidNode(string keyid, ref XmlDocument MainXmL, ZaoJia_Property dwgc = null, List<ZtbList> ZtbList = null)
        {
            // Every step sits inside this try, so the caller gets either the complete subtree or
            // null, never a partly built node. A null dwgc or ZtbList (both default to null)
            // throws here and ends in the catch.
            try
            {
                // Elements are created through MainXmL, so they belong to that document and can be
                // inserted only into it. The root takes keyid as UID, while every child gets a
                // fresh Guid, so repeated calls give different child UIDs.
                XmlElement SGTiXXX = MainXmL.CreateElement("sgTiXXXInfo");
                SGTiXXX.SetAttribute("UID", keyid);
                SGTiXXX.SetAttribute("type", "GcList");
                SGTiXXX.SetAttribute("Name", dwgc.Mc);
                SGTiXXX.SetAttribute("ShowType", "Normal");
                SGTiXXX.SetAttribute("ShowValueName", "PriceText");

                XmlElement renCaiJiSet = MainXmL.CreateElement("renCaiJiSetInfo");
                renCaiJiSet.SetAttribute("UID", Guid.NewGuid().ToString());
                // Each element, here and below, passes through CustomData with false before its
                // children are added or it is appended.
                CustomData(MainXmL, renCaiJiSet, false);

                // Union merges both sources and drops duplicates as RcjRecord equality defines
                // them. Where keeps records outside the four listed categories that have any
                // nonzero amount. ToList runs the query once before the loop starts.
                foreach (RcjRecord item in dwgc.dwgc_data.gGchz.gDicRcjHz.Union(RcjHzItems)
                    .Where(m => m.Gclb != "设备" && m.Gclb != "机械" && m.Gclb != "配比材料" && m.Gclb != "暂列金额"
                    && (Math.Abs(m.Hjbx) > 0 || Math.Abs(m.Hjje) > 0 || Math.Abs(Convert.ToDecimal(m.Xhl)) > 0 || Math.Abs(Convert.ToDecimal(m.Hsl)) > 0 || Math.Abs(Convert.ToDecimal(m.Dj)) > 0 || Math.Abs(Convert.ToDecimal(m.Dj)) > 0 || Math.Abs(Convert.ToDecimal(m.Hsdj)) > 0)
                   ).ToList())
                {
                    XmlElement renCaiJi = MainXmL.CreateElement("renCaiJiInfo");
                    renCaiJi.SetAttribute("UID", Guid.NewGuid().ToString());
                    renCaiJi.SetAttribute("Code", item.Bh);
                    renCaiJi.SetAttribute("Name", item.Mc);
                    renCaiJi.SetAttribute("Speci", "");
                    renCaiJi.SetAttribute("Unit", item.Dw);
                    // The f8 format gives eight fixed decimals, e.g. 12.5 becomes "12.50000000",
                    // using the current culture's decimal separator. Quant takes Xxj, Price takes
                    // Dej, TaxPrice takes Sl, PriceText takes XHj and TaxPriceText takes DeHj, the
                    // same mapping used in the two loops below.
                    renCaiJi.SetAttribute("Quant", string.Format("{0:f8}", item.Xxj));
                    renCaiJi.SetAttribute("Price", string.Format("{0:f8}", item.Dej));
                    renCaiJi.SetAttribute("TaxPrice", string.Format("{0:f8}", item.Sl));
                    renCaiJi.SetAttribute("PriceText", string.Format("{0:f8}", item.XHj));
                    renCaiJi.SetAttribute("TaxPriceText", string.Format("{0:f8}", item.DeHj));
                    renCaiJi.SetAttribute("ShowValueName", "PriceText");
                    CustomData(MainXmL, renCaiJi, false);
                    renCaiJiSet.AppendChild(renCaiJi);
                }
                // Appended even when no record passed the filter, so the root always holds this
                // set, possibly empty.
                SGTiXXX.AppendChild(renCaiJiSet);


                XmlElement jiXieSetComb = MainXmL.CreateElement("jiXieSetCombInfo");
                jiXieSetComb.SetAttribute("UID", Guid.NewGuid().ToString());
                CustomData(MainXmL, jiXieSetComb, false);

                // The category test is the exact complement of the one above, so every record with
                // a nonzero amount lands in exactly one of the two sets.
                foreach (RcjRecord item in dwgc.dwgc_data.gGchz.gDicRcjHz.Union(RcjHzItems)
                    .Where(m => (m.Gclb == "设备" || m.Gclb == "机械" || m.Gclb == "配比材料" || m.Gclb == "暂列金额")
                    && (Math.Abs(m.Hjbx) > 0 || Math.Abs(m.Hjje) > 0 || Math.Abs(Convert.ToDecimal(m.Xhl)) > 0 || Math.Abs(Convert.ToDecimal(m.Hsl)) > 0 || Math.Abs(Convert.ToDecimal(m.Dj)) > 0 || Math.Abs(Convert.ToDecimal(m.Dj)) > 0 || Math.Abs(Convert.ToDecimal(m.Hsdj)) > 0)
                   ).ToList())
                {
                    XmlElement jiXieSet = MainXmL.CreateElement("jiXieSetInfo");
                    jiXieSet.SetAttribute("UID", Guid.NewGuid().ToString());
                    jiXieSet.SetAttribute("Code", item.Bh);
                    jiXieSet.SetAttribute("Name", item.Mc);
                    jiXieSet.SetAttribute("Speci", "");
                    jiXieSet.SetAttribute("Unit", item.Dw);
                    jiXieSet.SetAttribute("Quant", string.Format("{0:f8}", item.Xxj));
                    jiXieSet.SetAttribute("Price", string.Format("{0:f8}", item.Dej));
                    jiXieSet.SetAttribute("TaxPrice", string.Format("{0:f8}", item.Sl));
                    jiXieSet.SetAttribute("PriceText", string.Format("{0:f8}", item.XHj));
                    jiXieSet.SetAttribute("TaxPriceText", string.Format("{0:f8}", item.DeHj));
                    jiXieSet.SetAttribute("ShowValueName", "PriceText");
                    // Unlike renCaiJiInfo, these elements carry fixed "false" flags plus extra
                    // attributes whose names and values come from StringTable lookups.
                    jiXieSet.SetAttribute("IsSetPrice", "false");
                    jiXieSet.SetAttribute(StringTable.StringLookup.GetString(157590), "false");
                    jiXieSet.SetAttribute(StringTable.StringLookup.GetString(157612), "false");
                    jiXieSet.SetAttribute(StringTable.StringLookup.GetString(157632), "false");
                    jiXieSet.SetAttribute(StringTable.StringLookup.GetString(157648), "false");
                    jiXieSet.SetAttribute(StringTable.StringLookup.GetString(157670), StringTable.StringLookup.GetString(157708));
                    CustomData(MainXmL, jiXieSet, false);
                    jiXieSetComb.AppendChild(jiXieSet);
                }
                SGTiXXX.AppendChild(jiXieSetComb);


                // This third section takes only "机械" records, so those records appear both here
                // and in jiXieSetCombInfo. The element names come from lookups.
                XmlElement jiXieTaiBanSetComb = MainXmL.CreateElement(StringTable.StringLookup.GetString(157720));
                jiXieTaiBanSetComb.SetAttribute("UID", Guid.NewGuid().ToString());
                CustomData(MainXmL, jiXieTaiBanSetComb, false);

                foreach (RcjRecord item in dwgc.dwgc_data.gGchz.gDicRcjHz.Union(RcjHzItems)
                    .Where(m => m.Gclb == "机械"
                    && (Math.Abs(m.Hjbx) > 0 || Math.Abs(m.Hjje) > 0 || Math.Abs(Convert.ToDecimal(m.Xhl)) > 0 || Math.Abs(Convert.ToDecimal(m.Hsl)) > 0 || Math.Abs(Convert.ToDecimal(m.Dj)) > 0 || Math.Abs(Convert.ToDecimal(m.Hsdj)) > 0)
                   ).ToList())
                {
                    XmlElement jiXieTaiBan = MainXmL.CreateElement(StringTable.StringLookup.GetString(157734));
                    jiXieTaiBan.SetAttribute("UID", Guid.NewGuid().ToString());
                    jiXieTaiBan.SetAttribute("Code", item.Bh);
                    jiXieTaiBan.SetAttribute("Name", item.Mc);
                    jiXieTaiBan.SetAttribute("Speci", "");
                    jiXieTaiBan.SetAttribute("Unit", item.Dw);
                    jiXieTaiBan.SetAttribute("Quant", string.Format("{0:f8}", item.Xxj));
                    jiXieTaiBan.SetAttribute("Price", string.Format("{0:f8}", item.Dej));
                    jiXieTaiBan.SetAttribute("TaxPrice", string.Format("{0:f8}", item.Sl));
                    jiXieTaiBan.SetAttribute("PriceText", string.Format("{0:f8}", item.XHj));
                    jiXieTaiBan.SetAttribute("TaxPriceText", string.Format("{0:f8}", item.DeHj));
                    jiXieTaiBan.SetAttribute("ShowValueName", "PriceText");
                    CustomData(MainXmL, jiXieTaiBan, false);

                    // Rows of gDicJxysj whose Bh equals the record's code each add one fixedCost
                    // and one variableCost child. A record with no matching row leaves jiXieTaiBan
                    // with attributes only.
                    foreach (ZaoJia_GC_Jxysj jxysj in dwgc.dwgc_data.gGchz.gDicJxysj.Where(u => u.Bh == item.Bh).ToList())
                    {
                        // The public properties are read by name below, so that property values
                        // can be pulled from jxysj through reflection.
                        PropertyInfo[] properties = typeof(ZaoJia_GC_Jxysj).GetProperties();

                        XmlElement fixedCost = MainXmL.CreateElement(StringTable.StringLookup.GetString(157746));
                        fixedCost.SetAttribute("UID", Guid.NewGuid().ToString());
                        fixedCost.SetAttribute(StringTable.StringLookup.GetString(157768), string.Format("{0:f8}", jxysj.Bbhj));
                        // The value comes from dwgc.GetValue with two fixed looked-up keys, so
                        // every row of this project gets the same value.
                        fixedCost.SetAttribute(StringTable.StringLookup.GetString(157796), dwgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(139004)));
                        CustomData(MainXmL, fixedCost, false);

                        // The join pairs a property with each CodeList item whose Name up to the
                        // first '_' equals the property name, e.g. item "Abc_2" matches property
                        // "Abc". It keeps only items with Lb "1". Items without a matching
                        // property drop out, and several items matching one property each add an
                        // element. If no ZtbList entry has that title, FirstOrDefault yields null
                        // and the access throws into the catch.
                        foreach (var code in (from pr in properties
                                              join ci in ZtbList.FirstOrDefault(u => u.Title == "机械台班").CodeList.ToList()
                                              on new { Name = pr.Name } equals new { Name = ci.Name.Split('_')[0] }
                                              where ci.Lb == "1"
                                              select new { pr, ci.Bm }).ToList())
                        {
                            XmlElement fixedCostItem = MainXmL.CreateElement(StringTable.StringLookup.GetString(157818));
                            fixedCostItem.SetAttribute("UID", Guid.NewGuid().ToString());
                            fixedCostItem.SetAttribute(StringTable.StringLookup.GetString(157848), code.Bm);
                            // Bm from the code item becomes one attribute, and the reflected
                            // property value, formatted with a looked-up format string, becomes
                            // the other.
                            fixedCostItem.SetAttribute(StringTable.StringLookup.GetString(156582), string.Format(StringTable.StringLookup.GetString(23700), code.pr.GetValue(jxysj, null)));
                            CustomData(MainXmL, fixedCostItem, false);
                            fixedCost.AppendChild(fixedCostItem);
                        }
                        jiXieTaiBan.AppendChild(fixedCost);

                        XmlElement variableCost = MainXmL.CreateElement(StringTable.StringLookup.GetString(157874));
                        variableCost.SetAttribute("UID", Guid.NewGuid().ToString());
                        // This group totals KbHj, whereas the group above totals Bbhj.
                        variableCost.SetAttribute(StringTable.StringLookup.GetString(157902), string.Format("{0:f8}", jxysj.KbHj));
                        CustomData(MainXmL, variableCost, false);

                        // This is the same property-to-code join as above, but it keeps only items
                        // with Lb "3".
                        foreach (var code in (from pr in properties
                                              join ci in ZtbList.FirstOrDefault(u => u.Title == "机械台班").CodeList.ToList()
                                              on new { Name = pr.Name } equals new { Name = ci.Name.Split('_')[0] }
                                              where ci.Lb == "3"
                                              select new { pr, ci.Bm }).ToList())
                        {
                            XmlElement variableCostItem = MainXmL.CreateElement(StringTable.StringLookup.GetString(157936));
                            variableCostItem.SetAttribute("UID", Guid.NewGuid().ToString());
                            variableCostItem.SetAttribute(StringTable.StringLookup.GetString(157972), code.Bm);
                            variableCostItem.SetAttribute(StringTable.StringLookup.GetString(158004), string.Format(StringTable.StringLookup.GetString(23700), code.pr.GetValue(jxysj, null)));
                            CustomData(MainXmL, variableCostItem, false);
                            variableCost.AppendChild(variableCostItem);
                        }
                        jiXieTaiBan.AppendChild(variableCost);
                    }
                    // Appended only after all matching gDicJxysj rows have added their children.
                    jiXieTaiBanSetComb.AppendChild(jiXieTaiBan);
                }
                SGTiXXX.AppendChild(jiXieTaiBanSetComb);
                // The root is returned unattached, so the caller must insert it into MainXmL
                // itself.
                return SGTiXXX;
            }
            catch (Exception ex)
            {
                // The message carries the exception text and UnitProjectNo. The null return means
                // callers must check the result before appending it.
                System.Windows.Forms.MessageBox.Show("人材机汇总：" + ex.Message + "，当前单位工程：" + UnitProjectNo + "部分人材机数据未填入，可联系软件维护人员或 wechat：support_contact01 ", "问题反馈", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }
        }
    }

}
