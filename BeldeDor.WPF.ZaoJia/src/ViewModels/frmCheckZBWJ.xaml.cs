/*
 * Checks one XML node's "Items" children and returns false if any check fails, reporting each
 * problem through AddErrorRow with the node's code and name. Each child is checked for required
 * attributes and DetailCode format, then sorted by TypeCode into crew ("0001"), resource ("0004")
 * and temp ("0007") counts. The extension of CheckView.m_strXmlPath decides the layout: in
 * .clprice files resource and temp entries sit under a crew item, otherwise they are top-level
 * siblings. After the loop, count limits are enforced and repeated DetailCodes and childIDs are
 * reported. Checks accumulate rather than stop, except when Items is missing.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Xml;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using Newtonsoft.Json;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZBWJViewModel : ModelBase
    {
        /// <summary>
        /// The node is taken by ref but only read here; its "code" and "name" attributes label
        /// every error row. Every child and sub-child is expected to carry ItemNO, DetailCode,
        /// childID, TypeCode and (where read) WorkRate, since each .Value is read without a null
        /// check.
        /// </summary>
        private bool ValidateNode(ref XmlNode node)
        {
            XmlNode items = null;
            bool result = true;
            XmlNode item = null;
            XmlNode subItem = null;
            result = true;
            // Without an Items child only one error row is written and the method returns at once,
            // so none of the count or duplicate checks run.
            items = node.SelectSingleNode("Items");
            if (items == null)
            {
                result = false;
                AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "未配置子项信息信息", "", "");
                return result;
            }
            // After the loop crewCount and resourceCount must each be exactly 1, and tempCount may
            // be 0 or 1.
            int crewCount = 0, resourceCount = 0, tempCount = 0;
            int index = 0;
            // Collects childIDs of resource and temp entries for the repeated-childID check at the
            // end.
            ArrayList arrbarcodetemp = new ArrayList();
            // itemBuffer is a shared field; clearing it keeps DetailCodes from an earlier node out
            // of this node's duplicate check.
            itemBuffer.Clear();
            for (int i = 0; i < items.ChildNodes.Count; i++)
            {
                item = items.ChildNodes[i];
                // index is 1-based and used only in messages, so the third child is reported as
                // item 3.
                index = index + 1;
                // The code is buffered before it is validated, so empty DetailCodes also take part
                // in the duplicate check, and two empty ones are reported as a repeat.
                itemBuffer.Add(item.Attributes.GetNamedItem("DetailCode").Value);
                if (item.Attributes.GetNamedItem("ItemNO").Value == "")
                {
                    result = false;
                    AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "第" + index + "子项:项目序号未配置", "", index.ToString());
                }
                if (item.Attributes.GetNamedItem("DetailCode").Value == "")
                {
                    result = false;
                    AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "第" + index + "子项:追补清单条码未配置", "", index.ToString());
                }
                // Outside .clprice files, items typed 0004 or 0007 skip the format check; in
                // .clprice files every top-level item is checked.
                if (System.IO.Path.GetExtension(CheckView.m_strXmlPath).ToLower() != ".clprice" && (item.Attributes.GetNamedItem("TypeCode").Value == "0004" || item.Attributes.GetNamedItem("TypeCode").Value == "0007"))
                {
                }
                else
                {
                    long parsedCode = 0;
                    // A 12-character code that long.TryParse accepts passes at once, e.g.
                    // "123456789012". TryParse uses integer style, so a leading sign also parses.
                    if (!(long.TryParse(item.Attributes.GetNamedItem("DetailCode").Value, out parsedCode) && (item.Attributes.GetNamedItem("DetailCode").Value.Length == 12)))
                    {
                        // A 12-character code that is not numeric passes only if it starts with Z
                        // in either case: "z12345678901" passes, "A12345678901" is reported.
                        if ((item.Attributes.GetNamedItem("DetailCode").Value.Length == 12))
                        {
                            if ((StringExtension.Left(item.Attributes.GetNamedItem("DetailCode").Value, 1).ToUpper()) != ("Z"))
                            {
                                result = false;
                                AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "第" + index + "子项:追补清单条码“" + item.Attributes.GetNamedItem("DetailCode").Value + "”与系统不符", "", "");
                            }
                        }
                        else
                        {
                            // Any other length must be exactly 6 with its first three characters,
                            // uppercased, equal to one of nine lookup strings; a 5- or 7-character
                            // code fails whatever its prefix.
                            var prefix = StringExtension.Left(item.Attributes.GetNamedItem("DetailCode").Value, 3).ToUpper();
                            if (item.Attributes.GetNamedItem("DetailCode").Value.Length != 6 || (prefix != StringTable.StringLookup.GetString(84544) && prefix != StringTable.StringLookup.GetString(84554) && prefix != StringTable.StringLookup.GetString(84564) && prefix != StringTable.StringLookup.GetString(84574) && prefix != StringTable.StringLookup.GetString(84584) && prefix != StringTable.StringLookup.GetString(84594) && prefix != StringTable.StringLookup.GetString(84604) && prefix != StringTable.StringLookup.GetString(84614) && prefix != StringTable.StringLookup.GetString(84624)))
                            {
                                result = false;
                                AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "第" + index + "子项:追补清单条码“" + item.Attributes.GetNamedItem("DetailCode").Value + "”与系统不符", "", "");
                            }
                        }
                    }
                }
                if (item.Attributes.GetNamedItem("childID").Value == "")
                {
                    result = false;
                    AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "第" + index + "子项:子目编号未配置", "", "");
                }
                // In .clprice mode a top-level item must be crew (0001) or the type from lookup
                // 15304; resource and temp types are only accepted as sub-items of a crew item.
                if (System.IO.Path.GetExtension(CheckView.m_strXmlPath).ToLower() == ".clprice")
                {
                    string typeCode = item.Attributes.GetNamedItem("TypeCode").Value;
                    if (typeCode == ("0001"))
                    {
                        crewCount = crewCount + 1;
                        // The rate must equal exactly 100 after StringToDouble, so a value such as
                        // 99.99 is reported.
                        if (!(HardwareInfo.StringToDouble(item.Attributes.GetNamedItem("WorkRate").Value) == 100))
                        {
                            result = false;
                            AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "工料机汇总标志为人工,且工班消耗定额系数<>100%", item.Attributes.GetNamedItem("WorkRate").Value, StringTable.StringLookup.GetString(61438));
                        }
                        // Cleared for each crew item, so only the sub-items of the last crew item
                        // remain for the repeated-childID check.
                        arrbarcodetemp.Clear();
                        for (int j = 0; j < item.ChildNodes.Count; j++)
                        {
                            subItem = item.ChildNodes[j];
                            arrbarcodetemp.Add(subItem.Attributes.GetNamedItem("childID").Value);
                            var subTypeCode = subItem.Attributes.GetNamedItem("TypeCode").Value;
                            if (subTypeCode == ("0004"))
                            {
                                resourceCount = resourceCount + 1;
                                // Only a rate of exactly 0 is reported; any non-zero value,
                                // negative included, passes.
                                if ((HardwareInfo.StringToDouble(subItem.Attributes.GetNamedItem("WorkRate").Value) == 0))
                                {
                                    result = false;
                                    AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "工料机汇总标志为人工,且人工消耗定额系数=0", subItem.Attributes.GetNamedItem("WorkRate").Value, "");
                                }
                            }
                            else if (subTypeCode == ("0007"))
                            {
                                tempCount = tempCount + 1;
                            }
                            else
                            {
                                // Under a crew item, any sub-item type other than 0004 or 0007 is
                                // an error.
                                result = false;
                                AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "子项:" + subItem.Attributes.GetNamedItem("TypeCode").Value + "定额系数错误\r\n", "", "");
                            }
                        }
                    }
                    else if (typeCode == StringTable.StringLookup.GetString(15304))
                    {
                    }
                    else
                    {
                        // Any top-level type not handled above is reported; the lookup-15304 type
                        // is accepted with no checks and is not counted.
                        result = false;
                        AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "子项:" + item.Attributes.GetNamedItem("TypeCode").Value + "错误\r\n", "", "");
                    }
                }
                else
                {
                    // Here resource and temp entries are top-level siblings of the crew item; the
                    // crew item's own childID is not recorded for the repeat check.
                    string typeCode = item.Attributes.GetNamedItem("TypeCode").Value;
                    if (typeCode == ("0001"))
                    {
                        crewCount = crewCount + 1;
                        if (!(HardwareInfo.StringToDouble(item.Attributes.GetNamedItem("WorkRate").Value) == 100))
                        {
                            result = false;
                            AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "工料机汇总标志为人工,且工班消耗定额系数<>100%", item.Attributes.GetNamedItem("WorkRate").Value, StringTable.StringLookup.GetString(61438));
                        }
                    }
                    else if (typeCode == ("0004"))
                    {
                        arrbarcodetemp.Add(item.Attributes.GetNamedItem("childID").Value);
                        resourceCount = resourceCount + 1;
                        if ((HardwareInfo.StringToDouble(item.Attributes.GetNamedItem("WorkRate").Value) == 0))
                        {
                            result = false;
                            AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "工料机汇总标志为人工,且人工消耗定额系数=0", item.Attributes.GetNamedItem("WorkRate").Value, "");
                        }
                    }
                    else if (typeCode == ("0007"))
                    {
                        arrbarcodetemp.Add(item.Attributes.GetNamedItem("childID").Value);
                        tempCount = tempCount + 1;
                    }
                    else if (typeCode == StringTable.StringLookup.GetString(15304))
                    {
                    }
                    else
                    {
                        result = false;
                        AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "子项:" + item.Attributes.GetNamedItem("TypeCode").Value + "错误\r\n", "", "");
                    }
                }
            }
            // No crew entry and more than one are separate errors, each reported once per node.
            if (crewCount == 0)
            {
                result = false;
                AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "无工班类型数据(人工或普工)", "", "");
            }
            else if (crewCount > 1)
            {
                result = false;
                AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "有多个工班类型数据(人工或普工)", "", "");
            }
            // Same rule for resource entries: exactly one is required.
            if (resourceCount == 0)
            {
                result = false;
                AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "无资源数据(人工或材料)", "", "");
            }
            else if (resourceCount > 1)
            {
                result = false;
                AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "有多个资源数据(人工或材料)", "", "");
            }
            // A temp entry is optional, so only more than one is an error.
            if (tempCount > 1)
            {
                result = false;
                AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "有多个临时工数据", "", "");
            }
            // Each pair is compared once (j starts after i), so three equal codes give three rows:
            // pairs 0-1, 0-2 and 1-2.
            for (int i = 0; i < itemBuffer.Count; i++)
            {
                for (int j = i + 1; j < itemBuffer.Count; j++)
                {
                    if (itemBuffer[i].ToString() == itemBuffer[j].ToString())
                    {
                        result = false;
                        AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "项目治理清单标准条码" + itemBuffer[i].ToString() + "有重复\r\n\r\n", "", "");
                    }
                }
                // The compare against existingCodes starts at 0, so every entry of
                // existingCodes is compared with itemBuffer[i].
                for (int j = 0; j < existingCodes.Count; j++)
                {
                    // existingCodes is a field this method reads but never changes; each match
                    // adds its own row, so a code that equals two entries is reported twice.
                    if (itemBuffer[i].ToString() == existingCodes[j].ToString())
                    {
                        result = false;
                        AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "定额项错误", "项目治理清单标准条码" + itemBuffer[i].ToString() + "有重复\r\n", "", "");
                    }
                }
            }
            // Same pairwise scheme for childIDs, reported under the list-versus-quota category.
            for (int i = 0; i < arrbarcodetemp.Count; i++)
            {
                for (int j = i + 1; j < arrbarcodetemp.Count; j++)
                {
                    if (arrbarcodetemp[i].ToString() == arrbarcodetemp[j].ToString())
                    {
                        result = false;
                        AddErrorRow(node.Attributes.GetNamedItem("code").Value, node.Attributes.GetNamedItem("name").Value, "清单与定额对比错误", "子目名称:" + arrbarcodetemp[i].ToString() + "有重复\r\n", "", "");
                    }
                }
            }
            // True only when no check wrote an error row during this call.
            return result;
        }
    }
}
