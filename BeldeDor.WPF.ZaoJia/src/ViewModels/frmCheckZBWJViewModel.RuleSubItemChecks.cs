/*
 * Checks rule definitions held as XML nodes. Each method looks under the node's ZXM child, walks
 * its element children, and reports every problem it finds through AddErrorRow, labelled with the
 * node's MC and ID attributes. ValidateSpecNode requires six sub-item categories to appear exactly
 * once each and passes two BZLv ratios back through its ref arguments. ValidateTotalPrice requires
 * the BZLv values to add up to a given total, and ValidateItemNodes requires a set of attributes
 * on every child. All three return false once any check fails, but they keep going so that one
 * pass lists every error, and all read child attributes through GetAttrValue, which turns a
 * missing attribute into "".
 */
using System;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common;
using System.Xml;
using Beldedor.Lock;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Models;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZBWJViewModel: ModelBase
    {
        /// <summary>
        /// 功能：规则正确性判断
        /// </summary>
        /// <param name="node">XMLNode</param>
        /// <param name="jgbzlv">价格比值率</param>
        /// <param name="rgbzlv">人工比值率</param>
        /// <returns>成功返回true，不成功返回false</returns>
        private bool ValidateSpecNode(ref System.Xml.XmlNode node, ref Double jgbzlv, ref Double rgbzlv)
        {
            System.Xml.XmlNode node_zxm;
            System.Xml.XmlNode node_fxm;
            bool kg = true;

            // A missing ZXM child is the only failure that stops the check early, because none of
            // the later counts can be made without it; the ref ratios are then left as the caller
            // passed them.
            node_zxm = node.SelectSingleNode("ZXM");
            if (node_zxm == null)
            {
                kg = false;
                // Every error row is labelled from the node's MC and ID attributes, which are read
                // directly with no null check, so node is expected to carry both.
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "找不到ZXM节点", "", "");
                return kg;
            }
            // There is one counter per accepted category. After the loop each counter must be
            // exactly 1, and a count of 0 and a count of 2 or more give separate messages.
            int jzs = 0; //价总
            int jrs = 0; //价人
            int jls = 0; //价量
            int rzs = 0; //人总
            int rrs = 0; //人人
            int rls = 0; //人量
            // al collects the ZBLX value of every element child, empty values included, for the
            // pairwise duplicate check after the loop.
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            int i = 0;  //计数

            for (int j = 0; j < node_zxm.ChildNodes.Count; j++)
            {
                node_fxm = node_zxm.ChildNodes[j];
                // i counts every child node, non-element children included, so the position quoted
                // in the messages is the index among all children of ZXM, not among elements only.
                i++;
                // Comments and other non-element children carry no attributes and are skipped.
                if (node_fxm.NodeType != XmlNodeType.Element) continue;
                al.Add(GetAttrValue(node_fxm, "ZBLX"));
                if (GetAttrValue(node_fxm, "ZBLX") == "")
                {
                    kg = false;
                    AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "第" + i + "个子项目无“子项类别”属性或属性值为空", "", "");
                }

                if (GetAttrValue(node_fxm, "Name") == "")
                {
                    kg = false;
                    AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "第" + i + "个子项目无“Name”属性或属性值为空", "", "");
                }
                // An empty ZBLX matches no case label and falls to default, so a child lacking the
                // attribute gets both the empty-value message above and the wrong-category
                // message.
                switch (GetAttrValue(node_fxm, "ZBLX"))
                {
                    case "JLZJ":  //量价总价
                        jzs++;
                        // If more than one JLZJ child exists, the BZLv of the last one is what
                        // reaches the caller, alongside the "more than 1" error; with none, jgbzlv
                        // keeps the caller's value.
                        jgbzlv = HardwareInfo.StringToDouble(GetAttrValue(node_fxm, "BZLv"));
                        break;
                    case "JRZJ": //量价总价（人）
                        jrs++;
                        break;
                    case "JLRG": //量价人工
                        jls++;
                        break;
                    case "RLZJ":
                        rzs++;
                        rgbzlv = HardwareInfo.StringToDouble(GetAttrValue(node_fxm, "BZLv"));
                        break;
                    case "RRZJ":
                        rrs++;
                        break;
                    case "RLRG":
                        rls++;
                        break;
                    // A category of "Name" is accepted without being counted, so it neither
                    // satisfies nor breaks the exactly-once rules.
                    case "Name":
                        break;
                    default:
                        kg = false;
                        AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "“子项类别”属性值" + GetAttrValue(node_fxm, "ZBLX") + "不正确", GetAttrValue(node_fxm, "ZBLX"), "");
                        break;
                }
            }
            // Example: children JLZJ, JLZJ, JRZJ, JLRG, RLZJ, RRZJ, RLRG give jzs = 2, so this
            // reports "more than 1", and the duplicate loop below reports JLZJ once more.
            if (jzs == 0)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "找不到“子项类别”属性值为JLZJ的子项", "", "");
            }
            else if (jzs > 1)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "“子项类别”属性值为JLZJ的子项超过1", "", "");
            }

            if (jrs == 0)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "找不到“子项类别”属性值为JRZJ的子项", "", "");
            }
            else if (jrs > 1)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "“子项类别”属性值为JRZJ的子项超过1", "", "");
            }

            if (jls == 0)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "找不到“子项类别”属性值为JLRG的子项", "", "");
            }
            else if (jls > 1)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "“子项类别”属性值为JLRG的子项超过1", "", "");
            }

            if (rzs == 0)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "找不到“子项类别”属性值为RLZJ的子项", "", "");
            }
            else if (rzs > 1)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "“子项类别”属性值为RLZJ的子项超过1", "", "");
            }

            if (rrs == 0)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "找不到“子项类别”属性值为RRZJ的子项", "", "");
            }
            else if (rrs > 1)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "“子项类别”属性值为RRZJ的子项超过1", "", "");
            }

            if (rls == 0)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "找不到“子项类别”属性值为RLRG的子项", "", "");
            }
            else if (rls > 1)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "“子项类别”属性值为RLRG的子项超过1", "", "");
            }

            //判断重复
            for (int k = 0; k < al.Count; k++)
            {
                // Each pair (k, m) with k < m is compared once. A value that occurs three times is
                // reported three times (pairs 0-1, 0-2, 1-2), and two children that both lack ZBLX
                // are reported as duplicates of "".
                for (int m = (k + 1); m < al.Count; m++)
                {
                    if (al[k].ToString() == al[m].ToString())
                    {
                        kg = false;
                        AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "“子项类别”属性值不能重复" + al[k].ToString() + "，请检查", "", "");
                    }
                }
            }

            // kg is still true only when no check above called AddErrorRow.
            return kg;
        }

        /// <summary>
        /// 功能：规则正确性判断
        /// </summary>
        /// <param name="node">XMLNode</param>
        /// <param name="zbtj">总价调节</param>
        /// <returns>成功返回true，不成功返回false</returns>
        private bool ValidateTotalPrice(ref System.Xml.XmlNode node, Double zbtj)
        {
            System.Xml.XmlNode node_zxm;
            System.Xml.XmlNode node_fxm;
            bool kg = true;

            // The same early exit as in ValidateSpecNode applies when ZXM is missing.
            node_zxm = node.SelectSingleNode("ZXM");
            if (node_zxm == null)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "找不到ZXM节点", "", "");
                return kg;
            }

            // zhi accumulates the BZLv of every element child whatever its ZBLX, so every sub-item
            // counts toward the total.
            Double zhi = 0;
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            int i = 0;  //计数

            for (int j = 0; j < node_zxm.ChildNodes.Count; j++)
            {
                node_fxm = node_zxm.ChildNodes[j];
                i++;
                if (node_fxm.NodeType != XmlNodeType.Element) continue;
                al.Add(GetAttrValue(node_fxm, "ZBLX"));
                // The ratio is added before the attribute checks, so a child that fails them still
                // contributes to the sum.
                zhi = zhi + HardwareInfo.StringToDouble(GetAttrValue(node_fxm, "BZLv"));

                // Unlike ValidateSpecNode, ZBLX values are not limited to a fixed set here; only
                // their presence and uniqueness are checked.
                if (GetAttrValue(node_fxm, "ZBLX") == "")
                {
                    kg = false;
                    AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "第" + i + "个子项目无“子项类别”属性或属性值为空", "", "");
                }
                if (GetAttrValue(node_fxm, "Name") == "")
                {
                    kg = false;
                    AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "第" + i + "个子项目无“Name”属性或属性值为空", "", "");
                }

            }
            //判断重复
            for (int k = 0; k < al.Count; k++)
            {
                for (int m = (k + 1); m < al.Count; m++)
                {
                    if (al[k].ToString() == al[m].ToString())
                    {
                        kg = false;
                        AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "“子项类别”属性值不能重复" + al[k].ToString() + "，请检查", "", "");
                    }
                }
            }

            // Both sides are rounded to two decimals so that floating-point sums compare as
            // intended. For example, BZLv values 0.3, 0.3 and 0.4 may add to 0.9999999999999999,
            // which rounds to 1.00 and matches zbtj = 1.
            if (System.Math.Round(zhi, 2) != System.Math.Round(zbtj, 2))
            {
                kg = false;
                // The message shows the rounded target next to the unrounded sum.
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "总价调节值！=子项比值之和", System.Math.Round(zbtj, 2).ToString(), zhi.ToString());
            }
            return kg;
        }

        /// <summary>
        /// 功能：规则正确性判断
        /// </summary>
        /// <param name="node">XMLNode</param>
        /// <returns>成功返回true，不成功返回false</returns>

        private bool ValidateItemNodes(ref System.Xml.XmlNode node)
        {
            System.Xml.XmlNode node_zxm;
            System.Xml.XmlNode node_fxm;
            bool kg = true;

            // A missing ZXM child again ends the check at once, with a single error row.
            node_zxm = node.SelectSingleNode("ZXM");
            if (node_zxm == null)
            {
                kg = false;
                AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "找不到ZXM节点", "", "");
                return kg;
            }
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            int i = 0;  //计数
            // Every element child must carry non-empty ZBLX, BZLv, Name, UNKNOWN and Formula
            // attributes. Each missing one adds its own error row, so one child can yield up to
            // five.
            for (int j = 0; j < node_zxm.ChildNodes.Count; j++)
            {
                node_fxm = node_zxm.ChildNodes[j];
                i++;
                if (node_fxm.NodeType != XmlNodeType.Element) continue;
                al.Add(GetAttrValue(node_fxm, "ZBLX"));
                if (GetAttrValue(node_fxm, "ZBLX") == "")
                {
                    kg = false;
                    AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "第" + i + "个子项目无“子项类别”属性或属性值为空", "", "");
                }
                // Only the presence of BZLv is checked here; its value is neither parsed nor
                // summed.
                if (GetAttrValue(node_fxm, "BZLv") == "")
                {
                    kg = false;
                    AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "第" + i + "个子项目无“比值率”属性或属性值为空", "", "");
                }
                if (GetAttrValue(node_fxm, "Name") == "")
                {
                    kg = false;
                    AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "第" + i + "个子项目无“Name”属性或属性值为空", "", "");
                }
                if (GetAttrValue(node_fxm, "UNKNOWN") == "")
                {
                    kg = false;
                    AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "第" + i + "个子项目无该属性或属性值为空", "", "");
                }
                if (GetAttrValue(node_fxm, "Formula") == "")
                {
                    kg = false;
                    AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "第" + i + "个子项目无“Formula”属性或属性值为空", "Name", "");
                }
            }
            //判断重复
            for (int k = 0; k < al.Count; k++)
            {
                // Duplicate ZBLX values are reported pairwise, exactly as in the other two
                // methods.
                for (int m = (k + 1); m < al.Count; m++)
                {
                    if (al[k].ToString() == al[m].ToString())
                    {
                        kg = false;
                        AddErrorRow(node.Attributes.GetNamedItem("MC").Value, node.Attributes.GetNamedItem("ID").Value, "规则不正确", "“子项类别”属性值不能重复" + al[k].ToString() + "，请检查", "", "");
                    }
                }
            }

            // The result is false if any child failed any attribute check or any category
            // repeated.
            return kg;
        }

        // Returns the attribute's value, or "" when the node has no attributes or lacks it.
        private static string GetAttrValue(System.Xml.XmlNode n, string name)
        {
            // Attributes is null for node types such as text or comments. The callers skip those
            // nodes anyway, and this guard keeps the helper usable on any node.
            if (n.Attributes == null) return "";
            System.Xml.XmlNode a = n.Attributes.GetNamedItem(name);
            // An attribute present with an empty value and an absent attribute both yield "", so
            // callers cannot tell them apart. That is why their messages say the attribute is
            // missing or empty.
            return a == null ? "" : a.Value;
        }
    }
}
