/*
 * Checks three sections of one zbwj.xml item node: the "bw" (表示部位) section, the "fy" (表示费用)
 * section and the "gcl" (工程量清单) section. Each method finds its section under the item and reports
 * a missing section at once. Otherwise it walks every child, checks that required attributes are
 * not empty, and then compares all sename values pairwise for duplicates. Every problem goes to
 * AddErrorRow, labelled with the item's aname and sename and a check category. A method keeps
 * checking after a failure, so one call records all problems for that node, and the bool result
 * only says whether any were found.
 */
#region

using System;
using System.Collections;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common;
using Caliburn.Micro;
using System.Windows;
using BeldeDor.WPF.ConvertData;
using C1.WPF;
using System.Windows.Controls;

#endregion

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZBWJViewModel : BeldeDor.WPF.ZaoJia.Models.ModelBase
    {
        /// <summary>
        /// zbwj.xml中检查表示部位
        /// </summary>
        /// <param name="aNode"></param>
        private bool ValidateElementNodes(ref System.Xml.XmlNode aNode)
        {
            System.Xml.XmlNode xnList = null;
            System.Xml.XmlNode xn = null;

            bool ReturnValue = true;     //检查是否有错误的返回值

            // Only the first "bw" child is examined. If it is absent, one error row is added and
            // the per-child checks are skipped.
            xnList = aNode.SelectSingleNode("bw");
            if (xnList == null)
            {
                ReturnValue = false;
                AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "表示部位检查", "内部没有找到表示部位的元素", "", "");
                return ReturnValue;
            }
            // AL collects each child's sename in document order for the duplicate pass below.
            // Empty values are collected as well, so two empty senames are reported both as empty
            // and as duplicates.
            ArrayList AL = new ArrayList();
            int Index = 0;
            // Every child is read through Attributes, so each child must be an element carrying
            // sename, devname, amount, unit and explain. Otherwise the indexer yields null and the
            // .Value access throws.
            for (int i = 0; i < xnList.ChildNodes.Count; i++)
            {
                xn = xnList.ChildNodes[i];
                // Index always equals i + 1, which gives the 1-based position shown in the
                // messages.
                Index++;
                AL.Add(xn.Attributes["sename"].Value);
                //判断序号是否为空
                if (xn.Attributes["sename"].Value == "")
                {
                    ReturnValue = false;
                    AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "表示部位检查",
                                       "内部的第" + Index + "个序号的属性值不能为空", "", "");
                }

                //判断名称是否为空
                if (xn.Attributes["devname"].Value == "")
                {
                    ReturnValue = false;
                    AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "表示部位检查",
                                       "内部的第" + Index + "个名称的属性值不能为空", "", "");

                }

                //判断数量
                if (xn.Attributes["amount"].Value == "")
                {
                    ReturnValue = false;
                    AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "表示部位检查", "内部的第" + Index + "个数量的属性值不能为空", "", "");
                }

                //判断单位
                if (xn.Attributes["unit"].Value == "")
                {
                    ReturnValue = false;
                    AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "表示部位检查", "内部的第" + Index + "个单位的属性值不能为空", "", "");
                }

                //判断说明
                if (xn.Attributes["explain"].Value == "")
                {
                    ReturnValue = false;
                    AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "表示部位检查", "内部的第" + Index + "个表示部位的说明的属性值不能为空,如果没有可输入0", "", "");
                }
            }
            // This compares each pair once, so a value that appears k times produces k(k-1)/2
            // rows. For example, senames "1", "1", "1" give the pairs (0,1), (0,2) and (1,2),
            // which is three rows all naming "1".
            for (int i = 0; i < AL.Count; i++)
            {
                for (int j = i + 1; j < AL.Count; j++)
                {
                    if (AL[i].ToString() == AL[j].ToString())
                    {
                        ReturnValue = false;
                        AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "表示部位检查", "第" + AL[i].ToString() + "个表示部位序号重复，请修改", "", "");
                    }
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// zbwj.xml中检查表示费用
        /// </summary>
        /// <param name="aNode"></param>
        private bool ValidateTotalAmount(ref System.Xml.XmlNode aNode, double aTotalPrice)
        {
            System.Xml.XmlNode xnList = null;
            System.Xml.XmlNode xn = null;

            bool ReturnValue = true;     //检查是否有错误的返回值
            // This follows the same pattern as ValidateElementNodes. The fee section also feeds a
            // price total that is checked against aTotalPrice after the loop.
            xnList = aNode.SelectSingleNode("fy");
            if (xnList == null)
            {
                ReturnValue = false;
                AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "表示费用检查", "内部没有找到表示费用的元素", "", "");
                return ReturnValue;
            }


            ArrayList AL = new ArrayList();
            int Index = 0;
            // TotalPrice accumulates the specalprice of every child. The sum is taken before the
            // emptiness checks, so children that fail those checks still count toward the total.
            double TotalPrice = 0;
            for (int i = 0; i < xnList.ChildNodes.Count; i++)
            {
                xn = xnList.ChildNodes[i];
                Index++;
                AL.Add(xn.Attributes["sename"].Value);
                // Every child must have a specalprice attribute; its text is converted by
                // HardwareInfo.StringToDouble.
                TotalPrice += HardwareInfo.StringToDouble(xn.Attributes["specalprice"].Value);
                //判断序号是否为空
                if (xn.Attributes["sename"].Value == "")
                {
                    ReturnValue = false;
                    AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "表示费用检查",
                                       "内部的第" + Index + "个序号的属性值不能为空", "", "");
                }

                //判断规格型号是否为空
                if (xn.Attributes["unit"].Value == "")
                {
                    ReturnValue = false;
                    AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "表示费用检查",
                                       "内部的第" + Index + "个规格型号的属性值不能为空", "", "");
                }

            }
            for (int i = 0; i < AL.Count; i++)
            {
                for (int j = i + 1; j < AL.Count; j++)
                {
                    if (AL[i].ToString() == AL[j].ToString())
                    {
                        ReturnValue = false;
                        AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "表示费用检查", "第" + AL[i].ToString() + "个表示费用序号重复，请修改", "", "");
                    }
                }
            }
            // Both sides are rounded to two decimals before comparing, which absorbs small
            // floating-point drift. For example, specalprice values 10.25 and 4.75 sum to 15.00,
            // and an aTotalPrice of 15.004 also rounds to 15.00, so no row is added. An
            // aTotalPrice of 15.01 would be reported.
            if (Math.Round(TotalPrice, 2) != Math.Round(aTotalPrice, 2))
            {
                ReturnValue = false;
                // The row carries the rounded expected total and the unrounded computed sum as its
                // last two values.
                AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "表示费用检查",
                                    "内部费用的总价与总价不符", Math.Round(aTotalPrice, 2).ToString(), TotalPrice.ToString());
            }
            return ReturnValue;
        }

        /// <summary>
        /// zbwj.xml中检查工程量清单费用
        /// </summary>
        /// <param name="aNode"></param>
        private bool ValidateQuantityNodes(ref System.Xml.XmlNode aNode)
        {
            System.Xml.XmlNode xnList = null;
            System.Xml.XmlNode xn = null;

            bool ReturnValue = true;     //检查是否有错误的返回值

            // The quantity-list check mirrors the "bw" check on the "gcl" section. Each child is
            // additionally required to have a non-empty unit, so every child needs sename,
            // devname, unit, amount and explain.
            xnList = aNode.SelectSingleNode("gcl");
            if (xnList == null)
            {
                ReturnValue = false;
                AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "工程量清单检查", "内部没有找到工程量的元素", "", "");
                return ReturnValue;
            }
            ArrayList AL = new ArrayList();
            int Index = 0;
            // As above, a missing required attribute on any child throws rather than producing an
            // error row.
            for (int i = 0; i < xnList.ChildNodes.Count; i++)
            {
                xn = xnList.ChildNodes[i];
                Index++;
                AL.Add(xn.Attributes["sename"].Value);
                //判断序号是否为空
                if (xn.Attributes["sename"].Value == "")
                {
                    ReturnValue = false;
                    AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "工程量清单检查",
                                       "内部的第" + Index + "个序号的属性值不能为空", "", "");
                }

                //判断名称是否为空
                if (xn.Attributes["devname"].Value == "")
                {
                    ReturnValue = false;
                    AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "工程量清单检查",
                                       "内部的第" + Index + "个名称的属性值不能为空", "", "");

                }

                //判断规格型号是否为空
                if (xn.Attributes["unit"].Value == "")
                {
                    ReturnValue = false;
                    AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "工程量清单检查",
                                       "内部的第" + Index + "个规格型号的属性值不能为空", "", "");
                }

                //判断数量
                if (xn.Attributes["amount"].Value == "")
                {
                    ReturnValue = false;
                    AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "工程量清单检查", "内部的第" + Index + "个数量的属性值不能为空", "", "");
                }

                //判断说明
                if (xn.Attributes["explain"].Value == "")
                {
                    ReturnValue = false;
                    AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "工程量清单检查", "内部的第" + Index + "个单位的属性值不能为空", "", "");
                }
            }
            // Duplicate senames are found with the same pairwise scan. Its cost grows with the
            // square of the number of children.
            for (int i = 0; i < AL.Count; i++)
            {
                for (int j = i + 1; j < AL.Count; j++)
                {
                    if (AL[i].ToString() == AL[j].ToString())
                    {
                        ReturnValue = false;
                        AddErrorRow(aNode.Attributes["aname"].Value, aNode.Attributes["sename"].Value, "工程量清单检查", "第" + AL[i].ToString() + "个工程量清单序号重复，请修改", "", "");
                    }
                }
            }
            // The result is false if any check failed, even though all rows for this section have
            // already been recorded.
            return ReturnValue;
        }
    }
}
