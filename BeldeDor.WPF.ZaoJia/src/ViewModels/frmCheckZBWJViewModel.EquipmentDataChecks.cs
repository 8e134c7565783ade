/*
 * Validates the equipment section of one bid-document node and returns false when any blocking
 * check fails. It reads the Data_Sb child of xn1 and walks its children, which are Sg_Clzb groups
 * of material rows or single Sg_Clztbdj rows. For each row it checks required attributes, the
 * IdSource code format, a non-zero quantity and the decimal places allowed for the unit. Every
 * failure goes to AddErrorRow, tagged with xn1's 项目编码 and 单项工程文件号. The shared existingCodes list
 * gathers each row's IdSource during the walk and is scanned for duplicates at the end.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 招标文件检查模型
    /// </summary>
    public partial class frmCheckZBWJViewModel : ModelBase
    {
        /// <summary>
        /// The node and all its children are expected to carry the attributes read below;
        /// XmlNode.GetNamedItem returns null for a missing attribute, and reading .Value on it
        /// throws instead of adding an error row.
        /// </summary>
        private bool ValidateXmlNode(ref XmlNode xn1)
        {
            XmlNode xnsb;
            XmlNode xnsg;
            XmlNode xntg;
            // Starts true and is only ever set to false, so a single blocking error anywhere makes
            // the whole node fail while every remaining check still runs and reports.
            bool blePass = true;
            xnsb = xn1.SelectSingleNode("Data_Sb");

            // Without a Data_Sb child nothing else is checked, and existingCodes keeps whatever it
            // held before this call.
            if (xnsb == null)
            {
                blePass = false;
                AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Data_Sb", "没有设备，系统自动生成", "", "");
                return blePass;
            }
            else
            {
                // One running row number shared by the rows of every Sg_Clzb group and every
                // Sg_Clztbdj node, so numbering continues across groups instead of restarting at 1
                // for each.
                int sj_SS = 0;

                // Cleared here so the duplicate scan at the end only compares codes from this
                // Data_Sb.
                this.existingCodes.Clear();
                foreach (XmlNode xnitem in xnsb.ChildNodes)
                {
                    xnsg = xnitem;
                    // 招标材料判断
                    if (xnsg.Name == "Sg_Clzb")
                    {
                        // These two checks apply to the group node itself: it needs a name and
                        // must have an empty Code, while its child rows must have one.
                        if (xnsg.Attributes.GetNamedItem("Name").Value == "")
                        {
                            blePass = false;
                            AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "材料不能为空", "", "");
                        }

                        if (xnsg.Attributes.GetNamedItem("Code").Value != "")
                        {
                            blePass = false;
                            AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "不能存在材料编码", xnsg.Attributes.GetNamedItem("Code").Value, "");
                        }

                        foreach (XmlNode xncl in xnsg.ChildNodes)
                        {
                            xntg = xncl;
                            sj_SS = sj_SS + 1;
                            // Added before any check runs, so an empty or malformed IdSource still
                            // takes part in the duplicate scan; two empty values are reported as a
                            // duplicate too.
                            this.existingCodes.Add(xntg.Attributes.GetNamedItem("IdSource").Value);

                            if (xntg.Attributes.GetNamedItem("Code").Value == "")
                            {
                                blePass = false;
                                AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 材料编码不能为空", "", sj_SS.ToString());
                            }

                            if (xntg.Attributes.GetNamedItem("IdSource").Value == "")
                            {
                                blePass = false;
                                AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 编码不能为空", "", "");

                            }

                            long t_Code = 0;

                            // Accepted without further checks when the code has 12 characters and
                            // long.TryParse succeeds, e.g. "012345678901". All other codes go on
                            // to the two fallback rules below.
                            if (!(long.TryParse(xntg.Attributes.GetNamedItem("IdSource").Value, out t_Code) &&
                                        xntg.Attributes.GetNamedItem("IdSource").Value.Length == 12))
                            {

                                // A 12-character code that does not parse is accepted only if its
                                // first character is Q (case-insensitive), e.g. "Q12345678901";
                                // "A12345678901" is reported.
                                if (xntg.Attributes.GetNamedItem("IdSource").Value.Length == 12)
                                {
                                    if (xntg.Attributes.GetNamedItem("IdSource").Value.Left(1).ToUpper() != "Q")
                                    {
                                        blePass = false;
                                        AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 编码" + xntg.Attributes.GetNamedItem("IdSource").Value + "错误", "", "");
                                    }
                                }
                                else
                                {
                                    // Any other length must be exactly 6 with one of the listed
                                    // prefixes: "rcl001" passes because the prefix is upper-cased,
                                    // while "RCL0001" (7 characters) and "ABC001" are reported.
                                    string zCode = xntg.Attributes.GetNamedItem("IdSource").Value.Left(3).ToUpper();
                                    if (!((xntg.Attributes.GetNamedItem("IdSource").Value.Length == 6) &&
                                            ((zCode == "RCL") || (zCode == "ZCL") || (zCode == "ZBC") || (zCode == "RTZ")
                                            || (zCode == "ZTZ") || (zCode == "RXD") || (zCode == "ZGL") || (zCode == "RGL")
                                            || (zCode == "GGL"))))
                                    {
                                        blePass = false;
                                        AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 编码" + xntg.Attributes.GetNamedItem("IdSource").Value + "错误", "", "");
                                    }
                                }
                            }

                            if (xntg.Attributes.GetNamedItem("Name").Value == "")
                            {
                                blePass = false;
                                AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 名称不能为空", "", "");
                            }

                            if (xntg.Attributes.GetNamedItem("Unit").Value == "")
                            {
                                blePass = false;
                                AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 招标价不能为空", "", "");
                            }

                            // Blocking error when the parsed quantity is zero; the same value is
                            // parsed again below for the decimal-place check.
                            if (MathExtension.StringToDecimal(xntg.Attributes.GetNamedItem("Qty").Value) == 0)
                            {
                                blePass = false;
                                AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 设备招标用量不能为空", "请填写设备招标用量", "");
                            }

                            decimal dQty = MathExtension.StringToDecimal(xntg.Attributes.GetNamedItem("Qty").Value);

                            string strUnit = xntg.Attributes.GetNamedItem("Unit").Value;
                            decimal roundweight = dQty;
                            // The unit is lower-cased, so "KG" and "L" match the Latin cases, and
                            // it picks how many decimal places the quantity may have.
                            switch (strUnit.ToLower())
                            {
                                // Count-type units allow up to 3 decimals: Qty 1.2345 with unit 台
                                // rounds to a 3-decimal value that differs from 1.2345, so the row
                                // is reported.
                                case "套":
                                case "台":
                                case "block":
                                case "只":
                                case "pieces":
                                case "双":
                                case "pair":
                                case "千伏安":
                                case "件":
                                    roundweight = MathExtension.Round(dQty, 3);
                                    break;
                                // Length, weight in tonnes and litres allow up to 2 decimals.
                                case "米":
                                case "吨":
                                case "l":
                                    roundweight = MathExtension.Round(dQty, 2);
                                    break;
                                // These units allow whole numbers only: Qty 2.5 with unit kg
                                // rounds to a whole number other than 2.5 and is reported, while 3
                                // passes.
                                case "公斤":
                                case "个":
                                case "kg":
                                    roundweight = MathExtension.Round(dQty, 0);
                                    break;
                                // Units not listed here leave roundweight equal to dQty, so their
                                // quantities are never flagged.
                                default:
                                    break;
                            }
                            // The message is recorded with the original and rounded values, but
                            // blePass is not changed, so too many decimal places do not make the
                            // node fail.
                            if (roundweight != dQty)
                            {
                                AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行小数位不符合规范", dQty.ToString(), roundweight.ToString());
                            }
                        }

                        // Needed because the Sg_Clztbdj test below has an else branch that reports
                        // every other node name; without this, each valid Sg_Clzb group would also
                        // be reported as an unknown node.
                        continue;
                    }

                    // 暂估材料表判断
                    if (xnsg.Name == "Sg_Clztbdj")
                    {
                        // A Sg_Clztbdj node is itself one row, so it gets the same per-row checks
                        // as an Sg_Clzb child, without the group-level Name and Code checks. Its
                        // errors are also tagged Sg_Clzb.
                        sj_SS = sj_SS + 1;
                        this.existingCodes.Add(xnsg.Attributes.GetNamedItem("IdSource").Value);
                        if (xnsg.Attributes.GetNamedItem("Code").Value == "")
                        {
                            blePass = false;
                            AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 材料编码不能为空", "", sj_SS.ToString());
                        }

                        if (xnsg.Attributes.GetNamedItem("IdSource").Value == "")
                        {
                            blePass = false;
                            AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 编码不能为空", "", "");

                        }

                        // Same IdSource rules as for Sg_Clzb rows: 12 characters that parse as a
                        // long, 12 characters starting with Q, or 6 characters with a listed
                        // prefix.
                        long t_Code = 0;

                        if (!(long.TryParse(xnsg.Attributes.GetNamedItem("IdSource").Value, out t_Code) &&
                                    xnsg.Attributes.GetNamedItem("IdSource").Value.Length == 12))
                        {

                            if (xnsg.Attributes.GetNamedItem("IdSource").Value.Length == 12)
                            {
                                if (xnsg.Attributes.GetNamedItem("IdSource").Value.Left(1).ToUpper() != "Q")
                                {
                                    blePass = false;
                                    AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 编码" + xnsg.Attributes.GetNamedItem("IdSource").Value + "错误", "", "");
                                }
                            }
                            else
                            {
                                string zCode = xnsg.Attributes.GetNamedItem("IdSource").Value.Left(3).ToUpper();
                                if (!((xnsg.Attributes.GetNamedItem("IdSource").Value.Length == 6) &&
                                        ((zCode == "RCL") || (zCode == "ZCL") || (zCode == "ZBC") || (zCode == "RTZ")
                                        || (zCode == "ZTZ") || (zCode == "RXD") || (zCode == "ZGL") || (zCode == "RGL")
                                        || (zCode == "GGL"))))
                                {
                                    blePass = false;
                                    AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 编码" + xnsg.Attributes.GetNamedItem("IdSource").Value + "错误", "", "");
                                }
                            }
                        }

                        if (xnsg.Attributes.GetNamedItem("Name").Value == "")
                        {
                            blePass = false;
                            AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 名称不能为空", "", "");
                        }

                        if (xnsg.Attributes.GetNamedItem("Unit").Value == "")
                        {
                            blePass = false;
                            AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 招标价不能为空", "", "");
                        }

                        if (MathExtension.StringToDecimal(xnsg.Attributes.GetNamedItem("Qty").Value) == 0)
                        {
                            blePass = false;
                            AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行 设备招标用量不能为空", "请填写设备招标用量", "");
                        }

                        decimal dQty = MathExtension.StringToDecimal(xnsg.Attributes.GetNamedItem("Qty").Value);

                        string strUnit = xnsg.Attributes.GetNamedItem("Unit").Value;
                        decimal roundweight = dQty;
                        // Same unit-to-decimals table as above; here too a mismatch is recorded
                        // without failing the node.
                        switch (strUnit.ToLower())
                        {
                            case "套":
                            case "台":
                            case "block":
                            case "只":
                            case "pieces":
                            case "双":
                            case "pair":
                            case "千伏安":
                            case "件":
                                roundweight = MathExtension.Round(dQty, 3);
                                break;
                            case "米":
                            case "吨":
                            case "l":
                                roundweight = MathExtension.Round(dQty, 2);
                                break;
                            case "公斤":
                            case "个":
                            case "kg":
                                roundweight = MathExtension.Round(dQty, 0);
                                break;
                            default:
                                break;
                        }
                        if (roundweight != dQty)
                        {
                            AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "第" + sj_SS + "行小数位不符合规范", dQty.ToString(), roundweight.ToString());
                        }
                    }
                    else
                    {
                        // Any child of Data_Sb that is neither Sg_Clzb nor Sg_Clztbdj fails the
                        // node, and its element name is passed along in the error row.
                        blePass = false;
                        AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "非】Sg_SBGG】的设备节点" + xnsg.Attributes.GetNamedItem("Name").Value + "", xnsg.Name, "");
                    }
                }

                // Compares every pair of collected codes once. A value that appears n times yields
                // n(n-1)/2 rows: three copies of the same code give three rows, all with the same
                // message.
                for (int i1 = 0; i1 < existingCodes.Count; i1++)
                {
                    for (int i2 = i1 + 1; i2 < existingCodes.Count; i2++)
                    {
                        if (existingCodes[i1].ToString() == existingCodes[i2].ToString())
                        {
                            blePass = false;
                            AddErrorRow(xn1.Attributes.GetNamedItem("项目编码").Value, xn1.Attributes.GetNamedItem("单项工程文件号").Value, "Sg_Clzb", "编码【" + existingCodes[i1].ToString() + "】存在重复", "", "");
                        }
                    }
                }

                // True only when no blocking check failed; rows added for decimal places alone do
                // not change it.
                return blePass;
            }
        }
    }
}
