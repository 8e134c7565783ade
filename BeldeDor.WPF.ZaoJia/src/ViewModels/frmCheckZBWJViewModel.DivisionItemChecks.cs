/*
 * Validates a node from a bill-of-quantities XML document and its bill items. Every problem found
 * is recorded through AddErrorRow, tagged with the node's project_id and id attributes.
 * CheckNodeKind accepts the node only when its data_type is one of a fixed set of values.
 * ValidateChildNodes checks each element under content_tzj_bill_items, gathering bill codes into
 * the shared codes list and then comparing them with each other and with the itemBuffer and
 * existingCodes lists. Each method returns false when it has found a problem, though some warnings
 * are logged without changing the result.
 */
using System;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 信息完整性检查ViewModel
    /// </summary>
    public partial class frmCheckZBWJViewModel : ModelBase
    {
#region 分部工程

        /// <summary>
        /// 检查分部工程
        /// </summary>
        /// <param name="_fbfbNode"></param>
        /// <returns></returns>
        private bool CheckNodeKind(ref XmlNode _fbfbNode)
        {
            // The flag stays false unless data_type matches one of the listed cases, so any other
            // value is both reported and rejected.
            bool flag = false;
            string s = _fbfbNode.Attributes.GetNamedItem("data_type").Value;
            switch (s)
            {
                    case "49766":
                    case "267305717":
                    case "251048308":
                    case "317501093":
                    case "299755823":
                    case "281794000":
                    case "301140984":
                    case "285100282":
                    case "66":
                flag = true;
                break;
            default:
                // The offending data_type value is passed along with the error so the report shows
                // what was found.
                AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "fbfb", "分部工程定义的类型错误", _fbfbNode.Attributes.GetNamedItem("data_type").Value, "");
                break;
            }
            return flag;
        }

        /// <summary>
        /// 检查分部分项
        /// </summary>
        /// <param name="_fbfbNode"></param>
        /// <returns></returns>
        private bool ValidateChildNodes(ref XmlNode _fbfbNode)
        {
            XmlNode parentNode00 = null;
            bool flagCheck = true;
            XmlNode xNode0 = null;
            flagCheck = true;
            // Bill items are expected under this one child element, and only its direct children
            // are examined.
            parentNode00 = _fbfbNode.SelectSingleNode("content_tzj_bill_items");
            // Without the container there is nothing to check, so the method reports it and
            // returns false at once.
            if (parentNode00 == null)
            {
                flagCheck = false;
                AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "qdzjf", "未定义清单子节点分部分项", "", "");
                return flagCheck;
            }
            int iNumD0 = 0;
            // codes is a field shared across calls; clearing it here keeps codes from an earlier
            // node out of the duplicate and cross-list checks below.
            codes.Clear();
            for (int j = 0; j < parentNode00.ChildNodes.Count; j++)
            {
                xNode0 = parentNode00.ChildNodes[j];
                // The counter goes up before non-element nodes are skipped, so the row number in
                // messages counts every child node, including any text or comment nodes.
                iNumD0 = iNumD0 + 1;
                if (xNode0.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                //循环的时候进行判断，不符合要求的录入表中，最后提示
                #region 分部分项校验

                codes.Add(xNode0.Attributes.GetNamedItem("bill_code").Value);
                // Each element's bill_code is added to codes before any check, so empty or
                // malformed codes still take part in the duplicate comparison.
                if (xNode0.Attributes.GetNamedItem("bill_name").Value == "")
                {
                    flagCheck = false;
                    AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "qdzjf", "第" + iNumD0 + "行分部分项名称未输入", "", iNumD0.ToString());
                }
                if (xNode0.Attributes.GetNamedItem("bill_code").Value == "")
                {
                    flagCheck = false;
                    AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "qdzjf", "第" + iNumD0 + "行分部分项编码未输入", "", iNumD0.ToString());
                }
                long llbnum = 0;
                // A code of exactly 12 digits passes. For example, "040101001001" passes, while
                // "Q40101001001" has length 12 but fails to parse and goes to the Q-prefix check.
                if ((!long.TryParse(xNode0.Attributes.GetNamedItem("bill_code").Value, out llbnum)) || (!(xNode0.Attributes.GetNamedItem("bill_code").Value.Length == 12)))
                {
                    // A 12-character code that is not all digits is accepted only if its first
                    // character is Q, in either case.
                    if (xNode0.Attributes.GetNamedItem("bill_code").Value.Length == 12)
                    {
                        if (xNode0.Attributes.GetNamedItem("bill_code").Value.Left(1).ToUpper() != "Q")
                        {
                            flagCheck = false;
                            AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "qdzjf", "第" + iNumD0 + "行的工程量清单编码" + xNode0.Attributes.GetNamedItem("bill_code").Value + "错误，请参照样本手册规则", "", "");
                        }
                    }
                    else
                    {
                        string lxgstr = xNode0.Attributes.GetNamedItem("bill_code").Value.Left(3).ToUpper();
                        // Because && binds tighter than ||, this reports an error when the length
                        // is not 6 or the three-letter prefix is not in the list. "SBD001" passes,
                        // "ABC123" fails, and an empty code fails here as well as in the
                        // empty-code check above.
                        if (xNode0.Attributes.GetNamedItem("bill_code").Value.Length != 6 ||
                            lxgstr != "SBD" &&
                            lxgstr != "SBF" &&
                            lxgstr != "SSB" &&
                            lxgstr != "SSH" &&
                            lxgstr != "STD" &&
                            lxgstr != "STF" &&
                            lxgstr != "SCB" &&
                            lxgstr != "SSD" &&
                            lxgstr != "SSF")
                        {
                            flagCheck = false;
                            AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "qdzjf", "第" + iNumD0 + "行的工程量清单编码" + xNode0.Attributes.GetNamedItem("bill_code").Value + "错误，请参照样本手册规则", "", "");
                        }
                    }
                }
                if (xNode0.Attributes.GetNamedItem("is_measure").Value == "")
                {
                    flagCheck = false;
                    AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "qdzjf", "第" + iNumD0 + "行措施项目费用定义错误", "", "");
                }
                if (xNode0.Attributes.GetNamedItem("unit").Value == "")
                {
                    flagCheck = false;
                    AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "qdzjf", "第" + iNumD0 + "行计量单位未输入", "", "");
                }
                // The quantity is parsed by StringToDecimal and kept in dnum; sdw starts equal to
                // it so that units with no rounding rule never trigger the decimal check.
                decimal dnum = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(xNode0.Attributes.GetNamedItem("quantity").Value);
                string zdw = xNode0.Attributes.GetNamedItem("unit").Value;
                decimal sdw = dnum;

                if (xNode0.Attributes.GetNamedItem("unit").Value != "")
                {
                    // A quantity of exactly 1 with a unit set is reported, but flagCheck is not
                    // changed, so this row alone does not make the method return false.
                    if (dnum == 1)
                    {
                        AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "qdzjf", "分部分项第" + iNumD0 + "行工程量填写为1，单位为" + xNode0.Attributes.GetNamedItem("unit").Value + "，不符合验证的要求，请修改工程量", "", "");
                    }
                }


                // Units are lowercased before matching, so "M3" follows the same three-decimal
                // rule as "m3".
                string lss = zdw.ToLower();
                switch (lss)
                {
                    case "m":
                    case "m3":
                        sdw = dnum.Round(3);
                        break;
                    case "km":
                    case "t":
                    case "台":
                    case "kg":
                    case "座":
                    case "台·班":
                    case "台·天":
                    case "个":
                        sdw = dnum.Round(2);
                        break;
                    case "点":
                    case "套":
                    case "组":
                        sdw = dnum.Round(0);
                        break;
                }
                // A quantity with more decimals than its unit allows differs from its rounded
                // value. For example, unit "m3" with 1.2345 becomes a 3-place value that is not
                // equal to it. The error passes both the original and the rounded figure, and it
                // does not set flagCheck.
                if (sdw != dnum)
                {
                    AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "qdzjf", "第" + iNumD0 + "行工程量小数位定义错误", dnum.ToString(), sdw.ToString());
                }

                #endregion
            }
            for (int L1 = 0; L1 < codes.Count; L1++)
            {
                // Each pair is compared once, so a code that occurs three times yields three
                // duplicate error rows, one per pair.
                for (int rt = L1 + 1; rt < codes.Count; rt++)
                {
                    if (codes[L1].ToString() == codes[rt].ToString())
                    {
                        flagCheck = false;
                        AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "qdzjf", "分部分项编码为：" + codes[L1].ToString() + "的工程量清单编码定义存在相同的", "", "");
                    }
                }
                // Each collected code is compared with every entry in itemBuffer, and an error row
                // is added for each equal pair.
                for (int rd = 0; rd < itemBuffer.Count; rd++)
                {
                    if (codes[L1].ToString() == itemBuffer[rd].ToString())
                    {
                        flagCheck = false;
                        AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "qdzjf", "分部分项编码为：" + codes[L1].ToString() + "的记录在人材机总表中找不到", "", "");
                    }

                }
                // The same comparison is made against existingCodes, with its own message.
                for (int bv = 0; bv < existingCodes.Count; bv++)
                {
                    if (codes[L1].ToString() == existingCodes[bv].ToString())
                    {
                        flagCheck = false;
                        AddErrorRow(_fbfbNode.Attributes.GetNamedItem("project_id").Value, _fbfbNode.Attributes.GetNamedItem("id").Value, "qdzjf", "分部分项编码为：" + codes[L1].ToString() + "的记录在定额工程量表中找不到", "", "");

                    }
                }
            }
            // The result is false if any check above set flagCheck to false, even though every row
            // has already been checked and reported.
            return flagCheck;
        }

        #endregion
    }
}
