/*
 * Turns a tree of CostItem3 records into XML elements under a parent element the caller supplies.
 * The two recursive writers walk the tree depth-first. An item whose Fbcch is 0 is skipped
 * together with its whole subtree. An item whose Fbcch is 1 gets no element of its own, but its
 * children are still visited. Every other item gets a GLJL element, and its children are nested
 * under that element. AddSimpleFBFX instead writes a flat FBFX element for each direct child that
 * has no ListRcj entries. The class-level counters FormatVersion and SchemaVersion advance once
 * per written element, so the sequence attributes depend on the order of calls across the whole
 * export.
 */
using BeldeDor.WPF.ZaoJia.Models;

using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        //添加简单构件量
        private void AddSimpleChildrenGLJL3(CostItem3 Analysis, XmlDocument xmlDoc, XmlElement pElement)
        {
            // xml stays null whenever this item writes no element, and the recursion below then
            // nests children directly under pElement.
            XmlElement xml = null;
            string strGLJLDM = string.Empty;
            //如果为子目才增加
            if (Analysis.Fbcch != 0)
            {
                // Fbcch 1 marks a pass-through level: no GLJL element is written, but the children
                // loop still runs.
                if (Analysis.Fbcch != 1)
                {
                    //获取父节点
                    xml = xmlDoc.CreateElement("GLJL");
                    pElement.AppendChild(xml);
                    // Takes FormatVersion before the increment at the end of this block, so
                    // consecutive GLJL elements get 5, 6, 7 and so on.
                    xml.SetAttribute("FBFXGCXH", FormatVersion.ToString());
                    xml.SetAttribute("DM", Analysis.Bh);
                    xml.SetAttribute("MC", Analysis.Mc);
                    xml.SetAttribute("QDMS", Analysis.Qdtz);
                    xml.SetAttribute("DW", Analysis.Dw);
                    xml.SetAttribute("GCL", string.Format("{0:f4}", Analysis.Yssl));
                    xml.SetAttribute("SFZCZJ", "False");
                    // When IsZd is false, every per-unit amount is written as "0". Otherwise each
                    // total is divided by GetDivisor: Rgf 250 with Sjgcl 10 gives "25.00", and
                    // Sjgcl 0 gives "250.00".
                    xml.SetAttribute("GJ", Analysis.IsZd ? string.Format("{0:f2}", (Analysis.Rgf / GetDivisor(Analysis))) : "0"); ;
                    xml.SetAttribute("JCL", "0");
                    xml.SetAttribute("JE", Analysis.IsZd ? string.Format("{0:f2}", (Analysis.Zcf / GetDivisor(Analysis))) : "0");
                    xml.SetAttribute("ZJJE", Analysis.IsZd ? string.Format("{0:f2}", (Analysis.Fcf / GetDivisor(Analysis))) : "0");
                    xml.SetAttribute("QTJE", Analysis.IsZd ? string.Format("{0:f2}", (Analysis.Qtgc / GetDivisor(Analysis))) : "0");
                    xml.SetAttribute("JJCS", Analysis.IsZd ? string.Format("{0:f2}", (Analysis.Jjf / GetDivisor(Analysis))) : "0");
                    xml.SetAttribute("ZJDW", "元");
                    xml.SetAttribute("JXCLF", Analysis.IsZd ? string.Format("{0:f2}", (Analysis.Jxf / GetDivisor(Analysis))) : "0"); ;
                    xml.SetAttribute("GLFPJE", Analysis.IsZd ? string.Format("{0:f2}", (Analysis.Glf / GetDivisor(Analysis))) : "0"); ;
                    xml.SetAttribute("LR", Analysis.IsZd ? string.Format("{0:f2}", (Analysis.Lr / GetDivisor(Analysis))) : "0"); ;
                    xml.SetAttribute("SHF", Analysis.IsZd ? string.Format("{0:f2}", (Analysis.Sj / GetDivisor(Analysis))) : "0"); ;
                    // HYJ, JYJ and AQWMSGF are written as stored, not divided by the quantity.
                    xml.SetAttribute("HYJ", Analysis.IsZd ? string.Format("{0:f2}", Analysis.Zhdj) : "0");
                    xml.SetAttribute("JYJ", Analysis.IsZd ? string.Format("{0:f2}", Analysis.Zhhj) : "0");
                    xml.SetAttribute("AQWMSGF", Analysis.IsZd ? string.Format("{0:f2}", Analysis.Zgf) : "0");
                    // Trim is called on Jsgs, so Jsgs must be non-null for every item that reaches
                    // this point.
                    xml.SetAttribute("CLYSJJSF", Analysis.Jsgs.Trim());//计算公式,计算结果
                    xml.SetAttribute("ZGJE", Analysis.IsZd ? "1" : "0");
                    xml.SetAttribute("ZGGJ", Analysis.IsDj ? "1" : "0");
                    xml.SetAttribute("GB", Analysis.Bz);
                    xml.SetAttribute("BZ", Analysis.Bz);
                    FormatVersion++;

                }

                // Children are visited whether or not this item wrote an element, with the parent
                // chosen by the xml null check.
                foreach (CostItem3 child in Analysis.Children)
                {
                    //递归给子节点赋值
                    AddSimpleChildrenGLJL3(child, xmlDoc, xml == null ? pElement : xml);
                }
            }

        }

        private decimal GetDivisor(CostItem3 Analysis)
        {
            // A zero quantity falls back to 1, so the division never fails and the undivided total
            // is exported instead.
            return Analysis.Sjgcl == 0 ? 1 : Analysis.Sjgcl;
        }

        private bool AddSimpleFBFX(XmlDocument xmlDoc, XmlElement pElement, CostItem3 Analysis)
        {
            try
            {
                //获取父节点
                XmlElement xmlFbfxElement = null;

                string sTag = "0";//是否标记为措施费

                // Only direct children are considered, and only those with an empty ListRcj; this
                // method does not recurse into grandchildren.
                var analysislist = Analysis.Children.Where(m => m.ListRcj.Count == 0).ToList();
                foreach (var child in analysislist)
                {
                    //获取父节点
                    xmlFbfxElement = xmlDoc.CreateElement("FBFX");
                    pElement.AppendChild(xmlFbfxElement);
                    // Shares SchemaVersion with the rest of the class; it is read here and
                    // incremented once per FBFX element at the end of the loop body.
                    xmlFbfxElement.SetAttribute("GCGLXH", SchemaVersion.ToString());
                    xmlFbfxElement.SetAttribute("DM", child.Bh);
                    xmlFbfxElement.SetAttribute("MC", child.Mc);
                    xmlFbfxElement.SetAttribute("DW", child.Dw);
                    // GCL, ZHDJ and ZHHJ use plain ToString, so their decimal places and separator
                    // follow the current culture, unlike the fixed two-decimal fields below.
                    xmlFbfxElement.SetAttribute("GCL", child.Yssl.ToString());
                    xmlFbfxElement.SetAttribute("ZHDJ", child.Zhdj.ToString());
                    xmlFbfxElement.SetAttribute("ZHHJ", child.Zhhj.ToString());
                    if (child.ListRcj.Count == 1 && child.ListRcj[0].RcjLb == 2 && (child.ListRcj[0].RcjLbMx == 0 || child.ListRcj[0].RcjLbMx == 1))
                    {
                        sTag = "1";
                    }
                    else if (child.ListRcj.Count == 1 && child.ListRcj[0].RcjLb == 2 && child.ListRcj[0].RcjLbMx == 2)
                    {
                        sTag = "2";
                    }
                    xmlFbfxElement.SetAttribute("SBJF", sTag);
                    xmlFbfxElement.SetAttribute("RGF", string.Format("{0:f2}", child.Rgf));
                    // JCJJCHJ is the sum of three amounts: Fcf 10, Sptjj 2.5 and Sptjc 0.3 are
                    // written as "12.80".
                    xmlFbfxElement.SetAttribute("JCJJCHJ", string.Format("{0:f2}", child.Fcf + child.Sptjj + child.Sptjc));
                    xmlFbfxElement.SetAttribute("ZCF", string.Format("{0:f2}", child.Zcf));
                    xmlFbfxElement.SetAttribute("JXF", string.Format("{0:f2}", child.Jxf));
                    xmlFbfxElement.SetAttribute("SBCLF", string.Format("{0:f2}", child.Sbf));
                    xmlFbfxElement.SetAttribute("QTCL1", string.Format("{0:f2}", child.Qtgc1));
                    xmlFbfxElement.SetAttribute("QTCL2", string.Format("{0:f2}", child.Qtgc2));
                    xmlFbfxElement.SetAttribute("GLF", string.Format("{0:f2}", child.Glf));
                    xmlFbfxElement.SetAttribute("FXJ", string.Format("{0:f2}", child.Gf));
                    xmlFbfxElement.SetAttribute("LR", string.Format("{0:f2}", child.Lr));
                    xmlFbfxElement.SetAttribute("SHWF", string.Format("{0:f2}", child.Sj));
                    xmlFbfxElement.SetAttribute("BZ", child.Bz);

                    SchemaVersion++;
                }
                // Reached only when every selected child was written without an exception.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is reported in a message box that names UnitProjectSerial, and the
                // method returns false. FBFX elements appended before the failure remain in the
                // document, and SchemaVersion keeps its increments.
                MessageBox.Show("报存工程项目出错！" + ex.Message + "\n" + "当前工程项目编号为：" + UnitProjectSerial + "的数据将被过滤!\n", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary> 添加分部分项
        /// 
        /// </summary>
        /// <param name="Analysis"></param>
        /// <param name="xmlDoc"></param>
        /// <param name="pElement"></param>
        private void WriteCostItemsNormalized(CostItem3 Analysis, XmlDocument xmlDoc, XmlElement pElement)
        {
            // As in AddSimpleChildrenGLJL3, a null here means children attach to pElement.
            XmlElement xml = null;
            string strGLJLDM = string.Empty;
            //如果为子目才增加
            if (Analysis.Fbcch != 0)
            {
                if (Analysis.Fbcch != 1)
                {
                    //获取父节点
                    xml = xmlDoc.CreateElement("GLJL");
                    pElement.AppendChild(xml);
                    xml.SetAttribute("FBFXGCXH", FormatVersion.ToString());
                    xml.SetAttribute("DM", Analysis.Bh);
                    xml.SetAttribute("MC", Analysis.Mc);
                    xml.SetAttribute("QDMS", Analysis.Qdtz);
                    xml.SetAttribute("DW", Analysis.Dw);
                    xml.SetAttribute("GCL", string.Format("{0:f4}", Analysis.Yssl));
                    // The format item is applied to a string, which ignores the f4 specifier, so
                    // the attribute is simply "0".
                    xml.SetAttribute("SFZCZJ", string.Format("{0:f4}", "0")); ;
                    // Divides by Sjgcl directly and writes "0" when it is zero. For example, Rgf
                    // 250 with Sjgcl 0 gives "0" here but "250.00" in AddSimpleChildrenGLJL3.
                    // Unlike that method, these amounts do not depend on IsZd.
                    xml.SetAttribute("GJ", Analysis.Sjgcl != 0 ? string.Format("{0:f2}", (Analysis.Rgf / Analysis.Sjgcl)) : "0");
                    xml.SetAttribute("JXCLF", Analysis.Sjgcl != 0 ? string.Format("{0:f2}", (Analysis.Jxf / Analysis.Sjgcl)) : "0");
                    xml.SetAttribute("JCL", "0");
                    xml.SetAttribute("JE", Analysis.Sjgcl != 0 ? string.Format("{0:f2}", (Analysis.Zcf / Analysis.Sjgcl)) : "0");
                    xml.SetAttribute("ZJJE", Analysis.Sjgcl != 0 ? string.Format("{0:f2}", (Analysis.Fcf / Analysis.Sjgcl)) : "0");
                    xml.SetAttribute("QTJE", Analysis.Sjgcl != 0 ? string.Format("{0:f2}", (Analysis.Qtgc / Analysis.Sjgcl)) : "0");
                    xml.SetAttribute("JJCS", Analysis.Sjgcl != 0 ? string.Format("{0:f2}", (Analysis.Jjf / Analysis.Sjgcl)) : "0"); ;
                    xml.SetAttribute("ZJDW", "元");
                    xml.SetAttribute("GLFPJE", Analysis.Sjgcl != 0 ? string.Format("{0:f2}", (Analysis.Glf / Analysis.Sjgcl)) : "0"); ;
                    xml.SetAttribute("LR", Analysis.Sjgcl != 0 ? string.Format("{0:f2}", (Analysis.Lr / Analysis.Sjgcl)) : "0"); ;
                    xml.SetAttribute("SHF", Analysis.Sjgcl != 0 ? string.Format("{0:f2}", (Analysis.Sj / Analysis.Sjgcl)) : "0"); ;
                    // HYJ, JYJ and AQWMSGF are always written from the stored values, and ZGGJ
                    // below is always "1".
                    xml.SetAttribute("HYJ", string.Format("{0:f2}", Analysis.Zhdj));
                    xml.SetAttribute("JYJ", string.Format("{0:f2}", Analysis.Zhhj));
                    xml.SetAttribute("AQWMSGF", string.Format("{0:f2}", Analysis.Zgf));
                    xml.SetAttribute("ZGJE", Analysis.IsZd ? "1" : "0");
                    xml.SetAttribute("ZGGJ", "1");
                    xml.SetAttribute("CLYSJJSF", Analysis.Jsgs);//计算公式,计算结果
                    xml.SetAttribute("GB", Analysis.Bz);
                    xml.SetAttribute("BZ", Analysis.Bz);
                    FormatVersion++;

                    // Labor records are written only when at least one child carries ListRcj
                    // entries. They go under the GLJL element just created and are added after its
                    // attributes are set.
                    if (Analysis.Children.Count > 0 && Analysis.Children.Where(m => m.ListRcj.Count > 0).Any())
                    {
                        // Receives the new element by ref, after FormatVersion has already been
                        // incremented for it.
                        WriteLaborRecords(ref xmlDoc, ref xml, Analysis);

                    }

                }
                // Recursion continues into the children even when WriteLaborRecords has already
                // run for this item.
                foreach (CostItem3 child in Analysis.Children)
                {
                    //递归给子节点赋值
                    WriteCostItemsNormalized(child, xmlDoc, xml == null ? pElement : xml);
                }
            }

        }

        /// <summary>
        /// Returns a new item with Fbcch 2, so both writers will emit a GLJL element for it. Zhhj
        /// is set to 0, and the other fields keep whatever defaults CostItem3 gives them.
        /// </summary>
        private CostItem3 CreateCostItem(string Code, string Bh, string Mc)
        {
            var NGPJZL_JG_ZhytxxRow = new CostItem3();
            NGPJZL_JG_ZhytxxRow.Bh = Bh;
            NGPJZL_JG_ZhytxxRow.Code = Code;
            NGPJZL_JG_ZhytxxRow.Mc = Mc;
            NGPJZL_JG_ZhytxxRow.Fbcch = 2;
            NGPJZL_JG_ZhytxxRow.Zhhj = 0;
            return NGPJZL_JG_ZhytxxRow;
        }
    }
}
