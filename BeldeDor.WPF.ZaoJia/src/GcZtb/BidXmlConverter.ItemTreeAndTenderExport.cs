/*
 * Builds parts of a tender XML document from a tree of CostItem3 nodes. CreatZc and
 * WriteUnitPriceNodes walk the tree recursively and write one "项目" element per node whose Fbcch is
 * neither 0 nor 1, numbering them with the shared ExportStep counter. WriteDetailItems writes
 * fee-procedure elements for selected children, numbered with ExportIndex. CreateTB runs the
 * section writers in a fixed order, stops at the first one that returns false, and reports any
 * exception in a message box that includes ProjectCode.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using BeldeDor.WPF.ZaoJia.Models;
using System.Xml;
using Caliburn.Micro;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;



namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class BidXmlConverter
    {
        /// <summary>
        /// A node with Fbcch 0 is skipped together with its whole subtree. A node with Fbcch 1
        /// writes nothing, but its children still hang off pElement. Any other node writes an
        /// element, and its children nest under that element. Cost fields are divided by the
        /// quantity divisor only when IsZd is true; otherwise each one is a single space. For
        /// example, Rgf 300 and Sjgcl 3 give 单价 "100.00".
        /// </summary>
        private void CreatZc(CostItem3 zc, XmlDocument xmlDoc, XmlElement pElement)
        {
            XmlElement element = null;
            string param = string.Empty;
            if (zc.Fbcch != 0)
            {
                if (zc.Fbcch != 1)
                {
                    element = xmlDoc.CreateElement("项目");
                    pElement.AppendChild(element);

                    element.SetAttribute("序号", ExportStep.ToString());
                    element.SetAttribute("项目编码", zc.Bh);
                    element.SetAttribute("项目名称", zc.Mc);
                    element.SetAttribute("施工用项", zc.Qdtz);
                    element.SetAttribute("计量单位", zc.Dw);
                    element.SetAttribute("工程量", string.Format("{0}", zc.Yssl));
                    element.SetAttribute("总价措施项目标记", " ");
                    element.SetAttribute("单价", zc.IsZd ? string.Format("{0:f2}", (zc.Rgf) / GetQuantityDivisor(zc)) : " ");
                    // 合价 is the per-unit sum of Fcf, Sptjj and Sptjc, not a single field.
                    element.SetAttribute("合价", zc.IsZd ? string.Format("{0:f2}", (zc.Fcf + zc.Sptjj + zc.Sptjc) / GetQuantityDivisor(zc)) : " ");
                    element.SetAttribute("材料费", zc.IsZd ? string.Format("{0:f2}", (zc.Jxf) / GetQuantityDivisor(zc)) : " ");
                    element.SetAttribute("机械费", zc.IsZd ? string.Format("{0:f2}", (zc.Sbf) / GetQuantityDivisor(zc)) : " ");
                    element.SetAttribute("其他工程费", zc.IsZd ? string.Format("{0:f2}", (zc.Qtgc) / GetQuantityDivisor(zc)) : " ");
                    element.SetAttribute("管理费", zc.IsZd ? string.Format("{0:f2}", (zc.Glf) / GetQuantityDivisor(zc)) : " ");
                    element.SetAttribute("规费", zc.IsZd ? string.Format("{0:f2}", (zc.Gf) / GetQuantityDivisor(zc)) : " ");
                    element.SetAttribute("利润", zc.IsZd ? string.Format("{0:f2}", (zc.Lr) / GetQuantityDivisor(zc)) : " ");
                    element.SetAttribute("税金", zc.IsZd ? string.Format("{0:f2}", (zc.Sj) / GetQuantityDivisor(zc)) : " ");
                    // Market and provisional values are written with six decimals and are not
                    // divided by the quantity.
                    element.SetAttribute("市场单价", zc.IsZd ? string.Format("{0:f6}", zc.Zhdj) : " ");
                    element.SetAttribute("市场价合计", zc.IsZd ? string.Format("{0:f6}", zc.Zhhj) : " ");
                    element.SetAttribute("暂估价", zc.IsZd ? string.Format("{0:f6}", zc.Zgf) : " ");
                    element.SetAttribute("项目特点指引", zc.IsZd ? "1" : "0");
                    element.SetAttribute("计算程式指引", zc.IsDj ? "1" : "0");
                    // Jsgs is trimmed here. WriteUnitPriceNodes writes it untrimmed.
                    element.SetAttribute("计税分类", zc.Jsgs.Trim());
                    element.SetAttribute("计价方式", zc.Bz);
                    element.SetAttribute("工作内容", zc.Bz);


                    // The counter moves only when an element was written, so sequence numbers stay
                    // gapless across the recursion and continue across calls that share
                    // ExportStep.
                    ExportStep++;
                }




                foreach (var ChildrenItem in zc.Children)
                {
                    // If this node wrote no element, as for Fbcch 1, its children are attached to
                    // the same parent.
                    CreatZc(ChildrenItem, xmlDoc, element == null ? pElement : element);
                }

            }


        }
        /// <summary>
        /// Returns Sjgcl, or 1 when Sjgcl is zero, so callers can divide without a
        /// DivideByZeroException. With Sjgcl 0, the per-unit fields equal the undivided totals.
        /// </summary>
        private decimal GetQuantityDivisor(CostItem3 dw)
        {
            if (dw.Sjgcl == 0) return 1;

            return dw.Sjgcl;

        }


        /// <summary>
        /// Only direct children are examined, not deeper descendants. An element is written for
        /// each child that has exactly one ListRcj entry with RcjLb 2. Returns true on success. On
        /// an exception it shows a message and returns false, and any elements already appended
        /// stay in the document.
        /// </summary>
        private bool WriteDetailItems(XmlDocument xmlDoc, XmlElement pElement, CostItem3 zc)
        {
            try
            {

                XmlElement element = null;
                // type is declared outside the loop. A child whose RcjLbMx is not 0, 1 or 2
                // therefore gets the previous child's value, or an empty string if it is the first
                // child.
                string type = "";
                foreach (var childItem in zc.Children.Where(x => x.ListRcj.Count == 1 && x.ListRcj[0].RcjLb == 2).ToList())
                {
                    element = xmlDoc.CreateElement("计价取费程序");
                    pElement.AppendChild(element);

                    element.SetAttribute("序号", ExportIndex.ToString());
                    element.SetAttribute("项目编码", childItem.Bh);
                    element.SetAttribute("项目名称", childItem.Mc);
                    element.SetAttribute("单位", childItem.Dw);
                    element.SetAttribute("数量", childItem.Yssl.ToString());
                    // These values use default ToString formatting, unlike the two-decimal money
                    // fields below.
                    element.SetAttribute("暂估单价", childItem.Zhdj.ToString());
                    element.SetAttribute("暂估合价", childItem.Zhhj.ToString());


                    // The filter has already ensured one entry with RcjLb 2, so only RcjLbMx
                    // decides the value: 0 or 1 gives "1", and 2 gives "5".
                    if (childItem.ListRcj.Count == 1 && childItem.ListRcj[0].RcjLb == 2 && (childItem.ListRcj[0].RcjLbMx == 0 || childItem.ListRcj[0].RcjLbMx == 1))
                    {
                        type = "1";
                    }
                    else if (childItem.ListRcj.Count == 1 && childItem.ListRcj[0].RcjLb == 2 && childItem.ListRcj[0].RcjLbMx == 2)
                    {
                        type = "5";
                    }

                    element.SetAttribute("费用类型1", type);
                    element.SetAttribute("金额", string.Format("{0:f2}", childItem.Rgf));
                    element.SetAttribute("标准人工费", string.Format("{0:f2}", (childItem.Fcf + childItem.Sptjj + childItem.Sptjc)));
                    element.SetAttribute("标准材料费", string.Format("{0:f2}", childItem.Zcf));
                    element.SetAttribute("甲材费", string.Format("{0:f2}", childItem.Jxf));
                    element.SetAttribute("乙材费", string.Format("{0:f2}", childItem.Sbf));
                    element.SetAttribute("乙设费", string.Format("{0:f2}", childItem.Qtgc1));
                    element.SetAttribute("乙供费", string.Format("{0:f2}", childItem.Qtgc2));
                    element.SetAttribute("单价中间差", string.Format("{0:f2}", childItem.Glf));
                    element.SetAttribute("单价中费交税", string.Format("{0:f2}", childItem.Gf));
                    element.SetAttribute("单价中利润", string.Format("{0:f2}", childItem.Lr));
                    element.SetAttribute("单价中可抵扣税金", string.Format("{0:f2}", childItem.Sj));
                    element.SetAttribute("工作内容", childItem.Bz);

                    // ExportIndex is separate from ExportStep, so these rows are numbered
                    // independently of the item elements.
                    ExportIndex++;

                }

                return true;
            }
            catch (Exception ex)
            {

                MessageBox.Show("生成招标投标XML错误:" + ex.Message + "\n分部工程序号:" + ProjectCode + ".", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

        }



        /// <summary>
        /// Uses the same skip and nesting rules as CreatZc, with these differences. It divides by
        /// Sjgcl directly and writes a space when Sjgcl is zero, instead of falling back to 1. It
        /// uses Clf for 合价. It always writes the market fields and fixes 计算程式指引 at "1".
        /// </summary>
        private void WriteUnitPriceNodes(CostItem3 zc, XmlDocument xmlDoc, XmlElement pElement)
        {
            XmlElement element = null;
            string param = string.Empty;
            if (zc.Fbcch != 0)
            {
                if (zc.Fbcch != 1)
                {
                    element = xmlDoc.CreateElement("项目");
                    pElement.AppendChild(element);

                    element.SetAttribute("序号", ExportStep.ToString());
                    element.SetAttribute("项目编码", zc.Bh);
                    element.SetAttribute("项目名称", zc.Mc);
                    element.SetAttribute("施工用项", zc.Qdtz);
                    element.SetAttribute("计量单位", zc.Dw);
                    element.SetAttribute("工程量", string.Format("{0}", zc.Yssl));
                    element.SetAttribute("总价措施项目标记", string.Format("{0}", " "));
                    // With Sjgcl 4 and Rgf 10, 单价 becomes "2.50". With Sjgcl 0, every per-unit
                    // field is a space.
                    element.SetAttribute("单价", zc.Sjgcl != 0 ? string.Format("{0:f2}", (zc.Rgf) / zc.Sjgcl) : " ");
                    element.SetAttribute("合价", zc.Sjgcl != 0 ? string.Format("{0:f2}", (zc.Clf) / zc.Sjgcl) : " ");
                    element.SetAttribute("材料费", zc.Sjgcl != 0 ? string.Format("{0:f2}", (zc.Jxf) / zc.Sjgcl) : " ");
                    element.SetAttribute("机械费", zc.Sjgcl != 0 ? string.Format("{0:f2}", (zc.Sbf) / zc.Sjgcl) : " ");
                    element.SetAttribute("其他工程费", zc.Sjgcl != 0 ? string.Format("{0:f2}", (zc.Qtgc) / zc.Sjgcl) : " ");
                    element.SetAttribute("管理费", zc.Sjgcl != 0 ? string.Format("{0:f2}", (zc.Glf) / zc.Sjgcl) : " ");
                    element.SetAttribute("规费", zc.Sjgcl != 0 ? string.Format("{0:f2}", (zc.Gf) / zc.Sjgcl) : " ");
                    element.SetAttribute("利润", zc.Sjgcl != 0 ? string.Format("{0:f2}", (zc.Lr) / zc.Sjgcl) : " ");
                    element.SetAttribute("税金", zc.Sjgcl != 0 ? string.Format("{0:f2}", (zc.Sj) / zc.Sjgcl) : " ");
                    element.SetAttribute("市场单价", string.Format("{0:f6}", zc.Zhdj));
                    element.SetAttribute("市场价合计", string.Format("{0:f6}", zc.Zhhj));
                    element.SetAttribute("暂估价", string.Format("{0:f6}", zc.Zgf));


                    element.SetAttribute("项目特点指引", zc.IsZd ? "1" : "0");
                    element.SetAttribute("计算程式指引", "1");
                    element.SetAttribute("计税分类", zc.Jsgs);
                    // 计价方式 is written as an empty string here, whereas CreatZc writes Bz.
                    element.SetAttribute("计价方式", "");
                    element.SetAttribute("工作内容", zc.Bz);



                    ExportStep++;

                    // Children with Fbcch 0 are handed to AppendBidItemNodes under this element.
                    // The recursion below returns immediately for those children, so this method
                    // does not write them a second time.
                    if (zc.Children.Count > 0 && zc.Children.Where(x => x.Fbcch == 0).Any())
                    {
                        AppendBidItemNodes(ref xmlDoc, ref element, zc);
                    }

                }




                foreach (var ChildrenItem in zc.Children)
                {
                    // Every child is visited. Level-1 children are flattened into the current
                    // parent because they create no element of their own.
                    WriteUnitPriceNodes(ChildrenItem, xmlDoc, element == null ? pElement : element);
                }

            }


        }


        /// <summary>
        /// Makes a detached node with Fbcch 2, which the walkers above would write as an item
        /// element. Zhhj starts at zero, and the caller must attach the node to a tree itself.
        /// </summary>
        private CostItem3 CreatZbXm(string code,string bh,string mc)
        {

            return new CostItem3()
            {
                Bh = bh,
                Code = code,
                Mc = mc,
                Fbcch = 2,
                Zhhj=0

            };
        }



        /// <summary>
        /// Returns false when the root is missing, when any step returns false, or when an
        /// exception is thrown. Elements that earlier steps already wrote are not removed.
        /// </summary>
        public bool CreateTB(ref XmlDocument MainXmL, ref XmlElement rootXML, ZaoJia_Property dwgc=null)
        {
            try
            {
                // element is passed by ref from step to step, so each writer works on whatever
                // node the previous steps left in it.
                XmlElement element = null;

                // Without the root there is nowhere to attach the project node, so the export
                // stops before any writer runs.
                if (rootXML == null)
                {
                    MessageBox.Show("找不到项目XML根节点(zhaobiao),程序将退出.", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (!AppendProjectInfoNode(ref MainXmL, ref rootXML, ref element,1,dwgc))
                {
                    return false;
                }
                   
                // Runs after the project info node and before the cost item section is written.
                // Its result is not checked.
                RebuildSummaryItems(dwgc);
                if (!AppendCostItemSection(ref MainXmL, ref element, dwgc))
                {
                    return false;
                }

                if (!WriteProjectXml(ref MainXmL, ref element, dwgc))
                {
                    return false;
                }

                // Writers run strictly in sequence, and a false from any of them skips all later
                // sections.
                if (!WriteZgjclItems(ref MainXmL, ref element,2, dwgc))
                {
                    return false;
                }


                if (!WriteJpclItems(ref MainXmL, ref element, 2, dwgc))
                {
                    return false;
                }


                if (!BuildRcjXml(ref MainXmL, ref element, dwgc))
                {
                    return false;
                }


                return true;
            }
            catch (Exception ex)
            {
                // The message includes ProjectCode, the same context that WriteDetailItems
                // reports.
                MessageBox.Show("生成招标投标XML错误:" + ex.Message + "\n分部工程序号:" + ProjectCode + ".", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }


    }
}
