/*
 * Writes cost items from CostItem3 trees and a ZaoJia_Property into an XmlDocument as
 * attribute-only elements, each tagged with a work-type code chosen from the item's resources,
 * unit, name or Code. WriteTopItems writes a flat list of child items numbered by NodeSequence.
 * WriteDetailItems walks a CostItem3 tree recursively, nesting elements and numbering them with
 * sequenceNumber. WriteProperty lists the gDicFbfx items and resets sequenceNumber to 1 first; the
 * other two methods never reset either counter, so numbering continues from the value left by
 * earlier calls. WriteTopItems and WriteProperty catch any exception, show an error box with
 * ProjectNumber and return false, leaving any elements already appended in place; WriteDetailItems
 * has no catch, so its exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Models;
using System.Linq;
using System.Windows.Forms;
using BeldeDor.WPF.ZaoJia.GcDatas;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// 分包量价xml
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlPart"></param>
        /// <param name="gZhys"></param>
        /// <returns></returns>
        private bool WriteTopItems(XmlDocument xmlDoc, XmlElement xmlPart, CostItem3 gZhys)
        {
            try
            {
                XmlElement xmlElement_Ztb = null;
                // Each item starts from A.0.2.7; only the two single-resource cases below replace
                // it for that item.
                string strCode = "A.0.2.7";
                // Items flagged IsZd are skipped entirely: they get no element and do not advance
                // NodeSequence.
                List<CostItem3> ListZhys_Fbtz = gZhys.Children.Where(item => !item.IsZd).ToList();
                foreach (CostItem3 Fbtz in ListZhys_Fbtz)
                {
                    // The element is appended before its attributes are set, so an exception
                    // partway through leaves a partly filled element in the document.
                    xmlElement_Ztb = xmlDoc.CreateElement(@"第八工程量价表");
                    xmlPart.AppendChild(xmlElement_Ztb);
                    strCode = "A.0.2.7";
                    xmlElement_Ztb.SetAttribute("序号", NodeSequence.ToString());
                    xmlElement_Ztb.SetAttribute("编号", Fbtz.Bh);
                    xmlElement_Ztb.SetAttribute("名称", Fbtz.Mc);
                    xmlElement_Ztb.SetAttribute("单位", Fbtz.Dw);
                    // Quantity, unit price and total use default ToString, so their decimals are
                    // not fixed, unlike the fee attributes below, which all use two decimals.
                    xmlElement_Ztb.SetAttribute("工程量", Fbtz.Yssl.ToString());
                    xmlElement_Ztb.SetAttribute("工程单价", Fbtz.Zhdj.ToString());
                    xmlElement_Ztb.SetAttribute("工程合价", Fbtz.Zhhj.ToString());

                    // Both overrides need exactly one resource with RcjLb 2: RcjLbMx 0 or 1 gives
                    // A.0.2.6, RcjLbMx 2 gives A.0.2.8, while two resources or a single resource
                    // with RcjLb 1 keep A.0.2.7.
                    if (Fbtz.ListRcj.Count == 1 && Fbtz.ListRcj[0].RcjLb == 2 && (Fbtz.ListRcj[0].RcjLbMx == 0 || Fbtz.ListRcj[0].RcjLbMx == 1))
                    {
                        strCode = "A.0.2.6";
                    }
                    else if (Fbtz.ListRcj.Count == 1 && Fbtz.ListRcj[0].RcjLb == 2 && Fbtz.ListRcj[0].RcjLbMx == 2)
                    {
                        strCode = "A.0.2.8";
                    }
                    xmlElement_Ztb.SetAttribute("工种代码", strCode);
                    xmlElement_Ztb.SetAttribute("人工费", string.Format("{0:F2}", Fbtz.Rgf));
                    // The machine fee is the sum of Fcf, Sptjj and Sptjc rather than one field;
                    // Jxf goes separately to the depreciation attribute.
                    xmlElement_Ztb.SetAttribute("机械费", string.Format("{0:F2}", Fbtz.Fcf + Fbtz.Sptjj+ Fbtz.Sptjc));
                    xmlElement_Ztb.SetAttribute("辅材费", string.Format("{0:F2}", Fbtz.Zcf));
                    xmlElement_Ztb.SetAttribute("机械折旧费", string.Format("{0:F2}", Fbtz.Jxf));
                    xmlElement_Ztb.SetAttribute("设备费", string.Format("{0:F2}", Fbtz.Sbf));
                    xmlElement_Ztb.SetAttribute("其他工程费1", string.Format("{0:F2}", Fbtz.Qtgc1));
                    xmlElement_Ztb.SetAttribute("其他工程费2", string.Format("{0:F2}", Fbtz.Qtgc2));
                    xmlElement_Ztb.SetAttribute("管理费", string.Format("{0:F2}", Fbtz.Glf));
                    xmlElement_Ztb.SetAttribute("规费", string.Format("{0:F2}", Fbtz.Gf));
                    xmlElement_Ztb.SetAttribute("利润", string.Format("{0:F2}", Fbtz.Lr));
                    xmlElement_Ztb.SetAttribute("税费", string.Format("{0:F2}", Fbtz.Sj));
                    xmlElement_Ztb.SetAttribute("备注", Fbtz.Bz);
                    NodeSequence++;
                }
                return true;
            }
            catch (Exception ex1)
            {
                System.Windows.Forms.MessageBox.Show("错误：" + ex1.Message + "\r\n工程项目序号：" + ProjectNumber + "\r\n【量价表xml】数据生成错误，工程不能生成XML，请进行检查！！！", "导出", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 量价xml
        /// </summary>
        /// <param name="qdgzZhys"></param>
        /// <param name="xmldoc"></param>
        /// <param name="xmlPart"></param>
        /// <param name="num"></param>
        private void WriteDetailItems(CostItem3 qdgzZhys, XmlDocument xmldoc, XmlElement xmlPart, int num)
        {
            XmlElement xmlElement_Ztb = null;
            string strCode = string.Empty;

            // ratioSl is only read inside the element branch, where it is first replaced by Sjgcl.
            decimal ratioSl;
            ratioSl = 0;
            // Fbcch 0 stops the walk: no element for this item, and its children are not visited.
            // Fbcch 1 writes no element but still visits the children, which then attach directly
            // to xmlPart.
            if (qdgzZhys.Fbcch != 0)
            {
                if (qdgzZhys.Fbcch != 1)
                {
                    xmlElement_Ztb = xmldoc.CreateElement(@"第五工程量价表");
                    xmlPart.AppendChild(xmlElement_Ztb);
                    xmlElement_Ztb.SetAttribute("序号", sequenceNumber.ToString());
                    xmlElement_Ztb.SetAttribute("编号", qdgzZhys.Xh);
                    xmlElement_Ztb.SetAttribute("定额子目序号", qdgzZhys.Bh);
                    xmlElement_Ztb.SetAttribute("定额子目名称", qdgzZhys.Zhmc);
                    xmlElement_Ztb.SetAttribute("单位", qdgzZhys.Dw);
                    // This format and the unit price and total formats below leave a trailing
                    // space after the two decimals; the fee attributes have none.
                    xmlElement_Ztb.SetAttribute("工程量", string.Format("{0:F2} ", qdgzZhys.Yssl));
                    // With TrimValues set, an empty unit becomes 项. A zero Yssl is replaced by
                    // Sjgcl unless IsLittleQd reports the item and its total is also zero.
                    if (TrimValues)
                    {
                        if (string.IsNullOrEmpty(qdgzZhys.Dw))
                        {
                            xmlElement_Ztb.SetAttribute("单位", "项");
                        }

                        if (qdgzZhys.Yssl == 0)
                        {
                            if (!GcDataInitial.IsLittleQd(qdgzZhys, false) || qdgzZhys.Zhhj != 0)
                            {
                                xmlElement_Ztb.SetAttribute("工程量", string.Format("{0:F2} ", qdgzZhys.Sjgcl));
                            }
                        }
                    }
                    xmlElement_Ztb.SetAttribute("工程单价", string.Format("{0:F2} ", qdgzZhys.Zhdj));
                    xmlElement_Ztb.SetAttribute("工程合价", string.Format("{0:F2} ", qdgzZhys.Zhhj));
                    xmlElement_Ztb.SetAttribute("备注", qdgzZhys.Bz);

                    // The three name checks run in order, so a 元 leaf whose name contains both 利润
                    // and 规费 gets A.0.1.9. Items that have children or another unit fall through
                    // to the checks below.
                    if (qdgzZhys.Dw == "元" && qdgzZhys.Children.Count == 0 && qdgzZhys.Zhmc.Contains("利润"))
                    {
                        strCode = "A.0.1.9";
                    }
                    else if (qdgzZhys.Dw == "元" && qdgzZhys.Children.Count == 0 && qdgzZhys.Zhmc.Contains("规费"))
                    {
                        strCode = "A.0.1.8";
                    }
                    else if (qdgzZhys.Dw == "元" && qdgzZhys.Children.Count == 0 && qdgzZhys.Zhmc.Contains("措施建设费"))
                    {
                        strCode = "A.0.1.7";
                    }
                    else if (qdgzZhys.Children.Count == 0 || qdgzZhys.Children.Where(t => t.IsZd == false).Any())
                    {
                        if (qdgzZhys.IsZd)
                        {
                            strCode = "A.0.3.3";
                        }
                        else
                        {                                                   
                            strCode = "A.0.1.3";
                        }                        
                    }
                    else
                    {
                        strCode = "A.0.2.6";
                    }

                    // Fees are written per unit of Sjgcl. A zero Sjgcl becomes 1, so the division
                    // cannot fail and the fees are written as totals. For example, Rgf 150 with
                    // Sjgcl 3 gives 人工费 50.00.
                    ratioSl = qdgzZhys.Sjgcl;
                    if (ratioSl == 0)
                        ratioSl = 1;
                    xmlElement_Ztb.SetAttribute("工种代码", strCode);
                    xmlElement_Ztb.SetAttribute("人工费", string.Format("{0:F2}", qdgzZhys.Rgf / ratioSl));
                    xmlElement_Ztb.SetAttribute("辅材费", string.Format("{0:F2}", qdgzZhys.Zcf / ratioSl));
                    xmlElement_Ztb.SetAttribute("机械费", string.Format("{0:F2}", (qdgzZhys.Fcf + qdgzZhys.Sptjj + qdgzZhys.Sptjc) / ratioSl));
                    xmlElement_Ztb.SetAttribute("机械折旧费", string.Format("{0:F2}", qdgzZhys.Jxf / ratioSl));
                    xmlElement_Ztb.SetAttribute("设备费", string.Format("{0:F2}", qdgzZhys.Sbf / ratioSl));
                    xmlElement_Ztb.SetAttribute("其他工程费1", string.Format("{0:F2}", qdgzZhys.Qtgc1 / ratioSl));
                    xmlElement_Ztb.SetAttribute("其他工程费2", string.Format("{0:F2}", qdgzZhys.Qtgc2 / ratioSl));
                    xmlElement_Ztb.SetAttribute("管理费", string.Format("{0:F2}", qdgzZhys.Glf / ratioSl));
                    xmlElement_Ztb.SetAttribute("规费", string.Format("{0:F2}", qdgzZhys.Gf / ratioSl));
                    xmlElement_Ztb.SetAttribute("利润", string.Format("{0:F2}", qdgzZhys.Lr / ratioSl));
                    xmlElement_Ztb.SetAttribute("税费", string.Format("{0:F2}", qdgzZhys.Sj / ratioSl));
                    // The counter advances before the recursive calls below, so this item's number
                    // is smaller than those of the descendants they write.
                    sequenceNumber++;
                    // WriteItems receives this element and num only when at least one child has an
                    // Fbcch other than 1.
                    if (qdgzZhys.Children.Count > 0 && qdgzZhys.Children.Where(t => t.Fbcch != 1).Any())
                    {
                        WriteItems(ref xmldoc, ref xmlElement_Ztb, qdgzZhys, num);
                    }
                }
                // Every child is visited whatever the check above decided. Its elements nest under
                // this item's element, or under xmlPart when this item wrote none.
                foreach (var item in qdgzZhys.Children)
                {
                    WriteDetailItems(item, xmldoc, xmlElement_Ztb == null ? xmlPart : xmlElement_Ztb, num);
                }
            }
        }

        /// <summary>
        /// 创建清单计价XML文档
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlPart"></param>
        /// <param name="gDataZhys"></param>
        /// <returns></returns>
        private bool WriteProperty(ref XmlDocument xmlDoc, ref XmlElement xmlPart, ZaoJia_Property gDataZhys = null)
        {
            try
            {
                XmlElement xmlElement_Qdsl = null;
                XmlElement xmlElement_SlQd = null;
                XmlElement xmlElement_SlWz = null;
                string strCode = string.Empty;

                // A single 第六清单数量表 container holds every row written by this method.
                xmlElement_Qdsl = xmlDoc.CreateElement(@"第六清单数量表");
                xmlPart.AppendChild(xmlElement_Qdsl);

                sequenceNumber = 1;
                // gDataZhys defaults to null but must be supplied, since a null throws on this
                // access and ends in the catch block below. IsZd items are skipped and do not use
                // up a number.
                foreach (CostItem3 qdgcZhys in gDataZhys.dwgc_data.gZhys.gDicFbfx.Where(item => !item.IsZd))
                {
                    xmlElement_SlQd = xmlDoc.CreateElement(@"清单数量表");
                    xmlElement_Qdsl.AppendChild(xmlElement_SlQd);
                    xmlElement_SlQd.SetAttribute("序号", sequenceNumber.ToString());
                    xmlElement_SlQd.SetAttribute("名称", qdgcZhys.Zhmc);
                    // Xmlb is checked before Code, so a 工料机分解 item gets an empty code even when
                    // its Code is E01 or E02.
                    if (qdgcZhys.Xmlb == "工料机分解")
                    {
                        strCode = "";
                    }
                    else if (qdgcZhys.Code == "E01")
                    {
                        strCode = "A.0.2.6";
                    }
                    else if (qdgcZhys.Code == "E02")
                    {
                        strCode = "A.0.2.8";
                    }
                    else
                    {
                        strCode = "A.0.2.7";
                    }
                    xmlElement_SlQd.SetAttribute("工种代码", strCode);
                    // Price fields are written as empty strings here and in the child rows below;
                    // only names, units, codes and quantities are filled.
                    xmlElement_SlQd.SetAttribute("工程合价", "");
                    sequenceNumber++;
                    // Only E01, E02 and E03 items list their children. The child code follows the
                    // parent's code: A.0.2.6 maps to A.4.2.1 and A.0.2.8 to A.4.2.2. E03 parents,
                    // and 工料机分解 parents whose code is empty, get A.4.2.3.
                    if (qdgcZhys.Code == "E01" || qdgcZhys.Code == "E02" || qdgcZhys.Code == "E03")
                    {
                        for (var k = 0; k < qdgcZhys.Children.Count; k++)
                        {
                            string DwtzDwCode = string.Empty;
                            xmlElement_SlWz = xmlDoc.CreateElement(@"分部整棚措施表");
                            xmlElement_SlQd.AppendChild(xmlElement_SlWz);
                            xmlElement_SlWz.SetAttribute("编号", qdgcZhys.Children[k].Bh);
                            xmlElement_SlWz.SetAttribute("名称", qdgcZhys.Children[k].Zhmc);
                            xmlElement_SlWz.SetAttribute("单位", qdgcZhys.Children[k].Dw);
                            if (strCode == "A.0.2.6")
                            {
                                DwtzDwCode = "A.4.2.1";
                            }
                            else if (strCode == "A.0.2.8")
                            {
                                DwtzDwCode = "A.4.2.2";
                            }
                            else
                            {
                                DwtzDwCode = "A.4.2.3";
                            }
                            xmlElement_SlWz.SetAttribute("工种代码", DwtzDwCode);
                            // The child quantity uses default ToString, so its decimals are not
                            // fixed, unlike the two-decimal quantities in WriteDetailItems.
                            xmlElement_SlWz.SetAttribute("工程量", qdgcZhys.Children[k].Yssl.ToString());
                            xmlElement_SlWz.SetAttribute("工程单价", "");
                            xmlElement_SlWz.SetAttribute("工程合价", "");
                        }
                    }
                }
                return true;
            }
            catch (Exception ex1)
            {
                System.Windows.Forms.MessageBox.Show("错误：" + ex1.Message + "\r\n工程项目序号：" + ProjectNumber + "\r\n【清单数量表】数据生成错误，工程不能生成XML，请进行检查！！！", "导出", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
