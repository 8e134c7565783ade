/*
 * Builds parts of the tender-return XML from a unit project's cost-item tree, appending every new
 * element under a node the caller supplies. One writer emits the single-project hierarchy as F1
 * rows under FBFX, with either F2/F3/F4 detail or a delegated listing. Another emits an F1 row per
 * named bill item with its composition class and flags, then a sibling F2 list of resource
 * summaries. A third appends an empty FBSX node, and a helper turns a quota's feature markup into
 * lowercase list markup. Each writer returns true, or on any exception shows a message box
 * carrying UnitProjectSerial and returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BeldeDor.WPF.ConvertData;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using System.Windows.Forms; 
using BeldeDor.WPF.ZaoJia.GcDatas;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        /// <summary>
        /// 保存返回招标文件信息
        /// </summary>
        /// <param name="xmlDocMaster"></param>
        /// <param name="node"></param>
        /// <param name="ZaoJiaData"></param>
        /// <returns></returns>
        private bool WriteBiddingSections(ref XmlDocument xmlDocMaster, ref XmlElement node, ZaoJia_Property ZaoJiaData = null)
        {
            try
            {
              
                // The element variables are reused across iterations; elementTr tracks the current
                // F1 row so that nested F2 or delegated content lands under it.
                XmlElement element = null;
                XmlElement elementChild = null;
                XmlElement elementChildTwo = null;
                XmlElement elementTr = null;
                XmlElement elementTd = null;

                // FBFX is attached to node before any row is built, so it stays in the document
                // even if a later step throws and the method returns false.
                element = xmlDocMaster.CreateElement("FBFX");
                node.AppendChild(element);
                elementTr = element;
                List<CostItem3> ListFBFX = new List<CostItem3>();
                CostItem3 fbfx = ZaoJiaData.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(fb => fb.Code == "FBFX");
                if (fbfx!=null)
{
                CollectFeeBearingChildren(fbfx, ListFBFX);//重新排序
                GcDataInitial.SortYssXh(ListFBFX, true);
}

                int index = 0;
                // head is the first item whose Xmlb is "单项工程"; the loop takes that item plus every
                // item whose Pid equals its Bh. With no such item nothing matches, because a
                // non-null item never equals a null head, so FBFX stays empty.
                var head = ZaoJiaData.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(fb => fb.Xmlb == "单项工程");
                foreach (CostItem3 zhys in ZaoJiaData.dwgc_data.gZhys.gDicFbfx.Where(z => z == head || (head != null && z.Pid == head.Bh)))
                {
                    // XH is a 1-based counter in iteration order, independent of Bh: the first
                    // matched item gets "1", the next "2", and so on.
                    index++;
                    elementChild = xmlDocMaster.CreateElement("F1");
                    element.AppendChild(elementChild);
                    elementChild.SetAttribute("XH", index.ToString());
                    elementChild.SetAttribute("BH", "JSGCBH");
                    elementChild.SetAttribute("BM", zhys.Bh);
                    elementChild.SetAttribute("MC", zhys.Mc);
                    // {0:F2} rounds to two decimals, so a Zhhj of 1234.567 gives "1234.57".
                    elementChild.SetAttribute("JE", string.Format("{0:F2}", zhys.Zhhj)); 
                    elementChild.SetAttribute("CODE", zhys.Code);
                    elementChild.SetAttribute("JSGS", zhys.Jsgs);
                    elementChild.SetAttribute("XMLB", zhys.Xmlb);
                    elementChild.SetAttribute("BZ", zhys.Bz);
                    elementTr = elementChild;

                    // Items with no children get only their F1 row.
                    if (zhys.Children.Count > 0)
                    {
                        // Items of category "05" get one F2 block; all others are handed to
                        // WriteCostItemsNormalized with their F1 row as parent.
                        if(zhys.Xmlb=="05")
                        {
                            elementChildTwo = xmlDocMaster.CreateElement("F2");
                            elementTr.AppendChild(elementChildTwo);

                            string JSBS="";
                            // The F3 entries come from the whole gDicFbfx list, not from
                            // zhys.Children, so every category-05 item receives the same set of
                            // ZZJ, BGJ and GCBFB rows.
                            foreach (CostItem3 child in ZaoJiaData.dwgc_data.gZhys.gDicFbfx.Where(c => c.Code == "ZZJ" || c.Code == "BGJ" || c.Code == "GCBFB"))
                            {
                                elementTd = xmlDocMaster.CreateElement("F3");
                                elementChildTwo.AppendChild(elementTd);
                                elementTd.SetAttribute("BH", "JSGCBH");
                                elementTd.SetAttribute("MC", child.Mc);
                                elementTd.SetAttribute("JE", string.Format("{0:F2}", child.Zhhj));

                                // The filter admits only these three codes, so the switch always
                                // sets JSBS: ZZJ gives "01", BGJ "02", GCBFB "03".
                                switch (child.Code)
                                {

                                    case "ZZJ":
                                        JSBS = "01";
                                        break;
                                    case "BGJ":
                                        JSBS = "02";
                                        break;
                                    case "GCBFB":
                                        JSBS = "03";
                                        break;
                                }
                                elementTd.SetAttribute("XMLB", JSBS);
                                elementTd.SetAttribute("BZ", child.Bz);

                                // Each child of the fee row becomes an F4 line carrying its
                                // number, name, unit, quantity, composite unit price and amount,
                                // with all numbers at two decimals.
                                foreach (CostItem3 zhxmmx in child.Children)    //组建项目 单项工程返回子级 单项工程>直接项目>工程表
                                {

                                    XmlElement gcb_tr = xmlDocMaster.CreateElement("F4");
                                    elementTd.AppendChild(gcb_tr);
                                    gcb_tr.SetAttribute("XH", zhxmmx.Bh);
                                    gcb_tr.SetAttribute("MC", zhxmmx.Mc);
                                    gcb_tr.SetAttribute("DW", zhxmmx.Dw);
                                    gcb_tr.SetAttribute("SL",string.Format("{0:F2}",zhxmmx.Yssl));
                                    gcb_tr.SetAttribute("ZHDJ",string.Format("{0:F2}",zhxmmx.Zhdj));
                                    gcb_tr.SetAttribute("ZHJE",string.Format("{0:F2}",zhxmmx.Zhhj));
                                }
                            }

                        }
                        else
                        {
                            WriteCostItemsNormalized(zhys, xmlDocMaster, elementTr);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // The message text is the same across these writers, so UnitProjectSerial is the
                // only value that identifies the failing unit project; the caller sees only the
                // false result.
                MessageBox.Show("生成[返回招标文件XML]数据出错!" + ex.Message + "\r\n出错识别码:" + this.UnitProjectSerial + ".防错详情：工程量清单特征描述超过255个字符",
                "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        //保存分部分项
        private bool WriteLaborRecords(ref XmlDocument xmlDocMaster, ref XmlElement node, CostItem3 ZaoJiaData)
        {
            try
            {
                XmlElement element = null;
                XmlElement elementTd = null;

                // Rows here are the direct children of the given item rather than a project
                // hierarchy.
                element = xmlDocMaster.CreateElement("FBFX");
                node.AppendChild(element);

                string ZHLB = "01";//01/构成项目实体组价/02/措施项目组价/03/费用组价/04/安装乙供设备费组价/05/甲供设备价格组价
                // Children lacking either Bh or Mc are skipped and produce no row.
                foreach (CostItem3 z in ZaoJiaData.Children.Where(c => !string.IsNullOrEmpty(c.Bh) && !string.IsNullOrEmpty(c.Mc)).ToList())
                {
                    // SFZG is reset to "0" for every row and becomes "1" only through the check
                    // below.
                    string SFZG = "0";
                    elementTd = xmlDocMaster.CreateElement("F1");
                    element.AppendChild(elementTd);


                    elementTd.SetAttribute("BH", "JSGCBH");
                    elementTd.SetAttribute("QDBH", z.Bh);
                    elementTd.SetAttribute("MC", z.Mc);
                    elementTd.SetAttribute("DW", z.Dw);
                    elementTd.SetAttribute("SL", string.Format("{0:F2}", z.Sjgcl));
                    elementTd.SetAttribute("ZHDJ", string.Format("{0:F2}", z.Zhdj));
                    elementTd.SetAttribute("ZHJE", string.Format("{0:F2}", z.Zhhj));
                    elementTd.SetAttribute("CLF", string.Format("{0:F2}", z.Zcf));
                    elementTd.SetAttribute("FCF", string.Format("{0:F2}", z.Fcf)); 
                    elementTd.SetAttribute("QTGC", string.Format("{0:F2}", z.Qtgc));
                    elementTd.SetAttribute("RGF", string.Format("{0:F2}", z.Rgf)); 
                    elementTd.SetAttribute("ZCF", string.Format("{0:F2}", z.Clf));
                    elementTd.SetAttribute("ZXXM", string.Format("{0:F2}", z.Jxf));
                    elementTd.SetAttribute("QTGC", string.Format("{0:F2}", z.Qtgc));
                    elementTd.SetAttribute("ZJF", string.Format("{0:F2}", z.Glf));
                    elementTd.SetAttribute("ZEE", string.Format("{0:F2}", z.Lr));
                    elementTd.SetAttribute("ZFF", string.Format("{0:F2}", z.Sj));


                    // Items in "构成项目实体组价" are always "01"; for the rest, the resource list decides
                    // the class.
                    if (z.Zmlb== "构成项目实体组价")
                    {
                        ZHLB = "01";
                    }
                    else
                    {
                        // When the item does not have exactly one top-level resource entry (Parent
                        // null), it counts as "01"; zero or two top-level entries both yield "01".
                        if (z.ListRcj.Where(tt => tt.Parent == null).ToList().Count != 1)
                        {
                            ZHLB = "01";
                        }
                        else if (z.ListRcj[0].RcjLb == 1)
                        {
                            // The first list entry decides the class: RcjLb 1 gives "02", RcjLb 2
                            // with RcjLbMx 0 or 1 gives "03", RcjLb 2 with RcjLbMx 2 gives "04",
                            // and RcjLb 3 gives "05".
                            ZHLB = "02";
                        }
                        else if (z.ListRcj[0].RcjLb == 2 && (z.ListRcj[0].RcjLbMx == 0 || z.ListRcj[0].RcjLbMx == 1))
                        {
                            ZHLB = "03";
                        }
                        else if (z.ListRcj[0].RcjLb == 2 && z.ListRcj[0].RcjLbMx == 2)
                        {
                            ZHLB = "04";
                        }
                        else if (z.ListRcj[0].RcjLb == 3)
                        {
                            ZHLB = "05";
                        }
                    }

                    elementTd.SetAttribute("ZHLB", ZHLB);

                    // The row is flagged when its list holds exactly one entry, of RcjLb 2 with
                    // RcjLbMx 0, 1 or 2 and IsZg set; this count covers all entries, not only
                    // top-level ones.
                    if (z.ListRcj.Count == 1 && z.ListRcj[0].RcjLb == 2 && (z.ListRcj[0].RcjLbMx == 0 || z.ListRcj[0].RcjLbMx == 1 || z.ListRcj[0].RcjLbMx == 2) && z.ListRcj[0].IsZg)
                    {
                        SFZG = "1";
                    }
                    elementTd.SetAttribute("SFZG", SFZG);
                    // WriteGroupedCostEntries writes the per-row detail under this F1 after the
                    // row's own attributes are set.
                    WriteGroupedCostEntries(xmlDocMaster, elementTd, z);
                }

                // The resource summary F2 is appended to node itself, as a sibling of FBFX, and
                // lists every QdRcj entry of the given item.
                XmlElement gclfbfx_qlrcj = xmlDocMaster.CreateElement("F2");
                node.AppendChild(gclfbfx_qlrcj);
                foreach (CostQdRcjItem rcj in ZaoJiaData.QdRcj)
                {
                    XmlElement gclfbfx_rcj = xmlDocMaster.CreateElement("F3");
                    gclfbfx_qlrcj.AppendChild(gclfbfx_rcj);
                    string ZHZL = "0";
                    gclfbfx_rcj.SetAttribute("ID", rcj.ClID);
                    gclfbfx_rcj.SetAttribute("SL",string.Format("{0:F2}",rcj.Sl));
                    gclfbfx_rcj.SetAttribute("JE",string.Format("{0:F2}",rcj.XHj));
                    // RGZB and SMJGC are "1" only when IsZg and IsZycl are true, otherwise "0";
                    // ZHZL is "1" only for RcjLb 2 with RcjLbMx 1.
                    gclfbfx_rcj.SetAttribute("RGZB",rcj.IsZg==true?"1":"0");
                    if (rcj.RcjLb == 2 && rcj.RcjLbMx == 1)
                    {
                        ZHZL = "1";
                    }
                    gclfbfx_rcj.SetAttribute("ZHZL",ZHZL);
                    gclfbfx_rcj.SetAttribute("SMJGC",rcj.IsZycl==true?"1":"0");
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("生成[返回招标文件XML]数据出错!" + ex.Message + "\r\n出错识别码:" + this.UnitProjectSerial + ".防错详情：工程量清单特征描述超过255个字符",
                "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        /// <summary>
        /// 获取项目特征
        /// </summary>
        /// <param name="zhys"></param>
        /// <returns></returns>
        private string GetDeTypeCode(CostItem3 zhys)
        {
            // "0" is returned when the item is not a supplementary fee item and no quota in
            // GlobalZaoJia.gSet.DeData.DeList has an Id equal to the item's Pid.
            string str = "0";
            if (zhys.Zmlb == "工程量清单补充费项")
            {
                // Supplementary fee items return the category text itself instead of feature
                // markup.
                str="工程量清单补充费项";
                return str;
            }
            var deList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(p => p.Id == zhys.Pid);
            if (deList != null)
                str = deList.Tzz.ToLower().Replace("div","ul");

            return str;
        }

        //分部分项工程特殊属性
        private bool WriteNoteNode(ref XmlDocument xmlDocMaster, ref XmlElement node, CostItem3 ZaoJiaData)
        {
            try
            {
                XmlElement element = null;

                // Only an empty FBSX element is appended; ZaoJiaData is not read, so the output is
                // the same for any item.
                element = xmlDocMaster.CreateElement("FBSX");
                node.AppendChild(element);

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("生成[返回招标文件XML]数据出错!" + ex.Message + "\r\n出错识别码:" + this.UnitProjectSerial + ".防错详情：工程量清单特征描述超过255个字符",
                "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }
    }
}
