/*
 * Builds sections of a tender XML document from the cost item list in
 * Datas.dwgc_data.gZhys.gDicFbfx. One method writes a flat, serially numbered bill of items.
 * Another walks the tree below the first type "A" row and passes each descendant to a writer
 * chosen by mode. A third writes measure elements that carry their child rows as attributes. Each
 * section writer appends one element under xlRoot and returns true; on any exception it shows an
 * error box with UnitProjectCode2 and returns false, so callers must check the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using StringLookup = StringTable.StringLookup;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{


    /// <summary>
    /// 招标书 
    /// </summary>
    public partial class ClsBBZhaoTouBiaoXML
    {
        /// <summary>
        /// 分部工程量清单表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Write_XMX_FBF_CLQD_Data(ref XmlDocument xlDoc, ref XmlElement xlRoot, int parType, ZaoJia_Property Datas = null)
        {
            try
            {
                XmlElement qdmx = null;

                // The section is attached to the root before any rows are built, so an early
                // return or an exception leaves an empty or partly filled "@分部分项" element in the
                // document.
                XmlElement fbgcRoot = xlDoc.CreateElement("@分部分项");
                xlRoot.AppendChild(fbgcRoot);

                #region 遍历数据
                List<CostItem3> listFbfx = new List<CostItem3>();

                // The first row with Xmlb "Z" is the starting point for collection; without one
                // the user is told and the method returns false.
                CostItem3 RootGC = Datas.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(gc => gc.Xmlb == "Z");

                // These shared fields are reset before CollectNonZeroItems runs, so each export
                // starts again from level 1 and serial 1.
                currentLevel = 1;
                SectionSerial = 1;

                if (RootGC != null)
                {
                    CollectNonZeroItems(RootGC, listFbfx);
                    // The sorted order of listFbfx decides the serial numbers written below.
                    GcDataInitial.SortYssXh(listFbfx, true);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("工程项目不存在！", "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false; 
                }

                // A single running serial covers type "A" rows, their children and every other
                // row. For example, an "A" row with two children gets 1, 2 and 3, and the next row
                // gets 4.
                int i = 0;   

                #region 分部分项
                foreach (CostItem3 gc in listFbfx)
                {
                    // A type "A" row writes its own line, then one line for each direct child.
                    // Grandchildren are not visited here.
                    if (gc.Xmlb == "A")
                    {
                        qdmx = xlDoc.CreateElement("@清单项");//@分部分项-@清单项
                        XmlElement xh = xlDoc.CreateElement("@序号");
                        xh.InnerText = (++i).ToString();
                        qdmx.AppendChild(xh);//序号

                        XmlElement bh = xlDoc.CreateElement("@编号");
                        bh.InnerText = gc.Bh;
                        qdmx.AppendChild(bh);//编号

                        XmlElement mc = xlDoc.CreateElement("@名称");
                        mc.InnerText = gc.Mc;
                        qdmx.AppendChild(mc);//名称

                        XmlElement jldw = xlDoc.CreateElement("@计量单位");
                        jldw.InnerText = "A";
                        qdmx.AppendChild(jldw);//计量单位

                        XmlElement sbbz = xlDoc.CreateElement("@设备编号");
                        sbbz.InnerText = gc.Mc;
                        qdmx.AppendChild(sbbz);//设备编号

                        XmlElement jsgs = xlDoc.CreateElement("@技术规范");
                        jsgs.InnerText = gc.Jsgs;
                        qdmx.AppendChild(jsgs);//技术规范   

                        XmlElement sl = xlDoc.CreateElement("@数量");
                        // With parType 2 the quantity is written as "0.00". Otherwise Zhhj is
                        // formatted to two decimals, so 12.5 becomes "12.50".
                        sl.InnerText = parType == 2 ? String.Format("{0:f2}", 0) : String.Format("{0:f2}", gc.Zhhj);
                        qdmx.AppendChild(sl);//数量    

                        XmlElement bz = xlDoc.CreateElement("@备注");
                        bz.InnerText = gc.Bz;
                        qdmx.AppendChild(bz);//备注
                        fbgcRoot.AppendChild(qdmx);

                        // Child lines use the fixed unit "台" and take their number, name, spec and
                        // quantity from the child row.
                        foreach (CostItem3 gc1 in gc.Children)
                        {
                            qdmx = xlDoc.CreateElement("@清单项");
                            XmlElement xh1 = xlDoc.CreateElement("@序号");
                            xh1.InnerText = (++i).ToString();
                            qdmx.AppendChild(xh1);//序号

                            XmlElement bh1 = xlDoc.CreateElement("@编号");
                            bh1.InnerText = gc1.Bh;
                            qdmx.AppendChild(bh1);//编号

                            XmlElement mc1 = xlDoc.CreateElement("@名称");
                            mc1.InnerText = gc1.Mc;
                            qdmx.AppendChild(mc1);//名称

                            XmlElement jldw1 = xlDoc.CreateElement("@计量单位");
                            jldw1.InnerText = "台";
                            qdmx.AppendChild(jldw1);//计量单位

                            XmlElement sbbz1 = xlDoc.CreateElement("@设备编号");
                            sbbz1.InnerText = gc1.Mc;
                            qdmx.AppendChild(sbbz1);//设备编号

                            XmlElement jsgs1 = xlDoc.CreateElement("@技术规范");
                            jsgs1.InnerText = gc1.Jsgs;
                            qdmx.AppendChild(jsgs1);//技术规范   

                            XmlElement sl1 = xlDoc.CreateElement("@数量");
                            sl1.InnerText = parType == 2 ? String.Format("{0:f2}", 0) : String.Format("{0:f2}", gc1.Zhhj);
                            qdmx.AppendChild(sl1);//数量    

                            XmlElement bz1 = xlDoc.CreateElement("@备注");
                            bz1.InnerText = gc.Bz;
                            qdmx.AppendChild(bz1);//备注
                            fbgcRoot.AppendChild(qdmx);
                        }
                    }
                    else
                    {
                        // Every other row gets its unit text by comparing Xmlb with looked-up
                        // strings. Five types map to their own string, one maps to "台", and one
                        // maps to a different lookup entry. Any unmatched type leaves the unit
                        // empty.
                        string jldwDec = "";
                        if (gc.Xmlb == StringLookup.GetString(21844))
                        {
                            jldwDec = StringLookup.GetString(21844);
                        }
                        else if (gc.Xmlb == StringLookup.GetString(21850))
                        {
                            jldwDec = StringLookup.GetString(21850);
                        }
                        else if (gc.Xmlb == StringLookup.GetString(19158))
                        {
                            jldwDec = StringLookup.GetString(19158);
                        }
                        else if (gc.Xmlb == StringLookup.GetString(19164))
                        {
                            jldwDec = StringLookup.GetString(19164);
                        }
                        else if (gc.Xmlb == StringLookup.GetString(21856))
                        {
                            jldwDec = StringLookup.GetString(21856);
                        }
                        else if (gc.Xmlb == StringLookup.GetString(15304))
                        {
                            jldwDec = "台";
                        }
                        else if (gc.Xmlb == StringLookup.GetString(58962))
                        {
                            jldwDec = StringLookup.GetString(21868);
                        }

                        qdmx = xlDoc.CreateElement("@清单项");//@分部分项-@清单项
                        XmlElement xh = xlDoc.CreateElement("@序号");
                        xh.InnerText = (++i).ToString();
                        qdmx.AppendChild(xh);//序号

                        XmlElement bh = xlDoc.CreateElement("@编号");
                        // These rows are written with an empty number, unlike the type "A" lines
                        // above.
                        bh.InnerText = "";
                        qdmx.AppendChild(bh);//编号

                        XmlElement mc = xlDoc.CreateElement("@名称");
                        mc.InnerText = gc.Mc;
                        qdmx.AppendChild(mc);//名称

                        XmlElement jldw = xlDoc.CreateElement("@计量单位");
                        jldw.InnerText = jldwDec;
                        qdmx.AppendChild(jldw);//计量单位

                        XmlElement sbbz = xlDoc.CreateElement("@设备编号");
                        sbbz.InnerText = gc.Mc;
                        qdmx.AppendChild(sbbz);//设备号

                        XmlElement jsgs = xlDoc.CreateElement("@技术规范");
                        jsgs.InnerText = gc.Jsgs;
                        qdmx.AppendChild(jsgs);//技术规范

                        XmlElement sl = xlDoc.CreateElement("@数量");
                        // Rows whose unit equals the 21844 or 19164 entry keep their real Zhhj
                        // even when parType is 2. All other rows follow the parType rule.
                        if (jldwDec == StringLookup.GetString(21844) || jldwDec == StringLookup.GetString(19164))
                        {
                            sl.InnerText = String.Format("{0:f2}", gc.Zhhj);
                        }
                        else
                        {
                            sl.InnerText = parType == 2 ? String.Format("{0:f2}", 0) : String.Format("{0:f2}", gc.Zhhj);
                        }
                        
                        qdmx.AppendChild(sl);//数量

                        XmlElement bz = xlDoc.CreateElement("@备注");
                        bz.InnerText = gc.Bz;
                        qdmx.AppendChild(bz);//备注
                        fbgcRoot.AppendChild(qdmx);//@分部分项
                    }
                    
                }
                #endregion
                #endregion

                return true;

            }
            catch (System.Exception e)
            {
                // The catch reports any failure during the build and turns it into false. Rows
                // already appended stay in the document.
                System.Windows.Forms.MessageBox.Show("导出出现异常:" + e.Message + "。\n单位工程项:" + this.UnitProjectCode2 +"分部工程量清单表", "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AppendCostSummary(ref XmlDocument xlDoc, ref XmlElement xlRoot, int parType, ZaoJia_Property Datas = null)
        {
            try
            {
                // The summary element goes under the root before the tree walk, so it remains in
                // the document even if the walk fails.
                XmlElement summaryRoot = xlDoc.CreateElement(StringLookup.GetString(160438));
                xlRoot.AppendChild(summaryRoot);

                // The walk starts from the first row with Xmlb "A", and parType is passed as the
                // mode. If there is no such row, AppendItemTree returns at once and the section
                // stays empty. ToList gives the walk its own list of the gDicZgjcl records.
                AppendItemTree(Datas.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(gc => gc.Xmlb == "A"), xlDoc, summaryRoot, parType, Datas.dwgc_data.gGchz.gDicZgjcl.ToList());
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("导出出现异常:" + ex.Message + "。\n单位工程项:" + this.UnitProjectCode2 + StringLookup.GetString(156424), "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AppendItemTree(CostItem3 item, XmlDocument xlDoc, XmlElement parent, int mode, List<GcZgjclRecord> GetDicZgjcl)
        {
            // The walk is a depth-first pre-order over Children. The starting item itself is never
            // written. Every descendant is appended under the same parent, so the XML is flat. For
            // example, start A with child B, and B with child C, writes B and then C.
            if (item == null) return;
            if (item.Children.Count > 0)
            {
                foreach (CostItem3 child in item.Children)
                {
                    // Mode 1 uses AppendCostItem and mode 2 uses AppendItemXml with the records.
                    // Any other mode writes nothing, but the recursion still continues.
                    if (mode == 1)
                    {
                        AppendCostItem(child, xlDoc, parent);
                    }
                    if (mode == 2)
                    {
                        AppendItemXml(child, xlDoc, parent, GetDicZgjcl);
                    }
                    AppendItemTree(child, xlDoc, parent, mode, GetDicZgjcl);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AppendMeasureFeatures(ref XmlDocument xlDoc, ref XmlElement xlRoot, int parType, ZaoJia_Property Datas = null)
        {
            try
            {
                // This section is attached to the root only after all measure elements are built,
                // so an exception leaves the root without it.
                XmlElement featuresRoot = xlDoc.CreateElement(StringLookup.GetString(160452));

                // The outer loop runs once for each row whose Xmlb equals the 19158 entry. The
                // inner query does not read group, so the same measure elements are written once
                // per matching group row. If there is no such row, nothing is written.
                foreach (CostItem3 group in Datas.dwgc_data.gZhys.gDicFbfx.Where(gc => gc.Xmlb == StringLookup.GetString(19158)))
                {
                    string unit = string.Empty;
                    // The query keeps only rows with one of three codes, and each matches exactly
                    // one branch below. As a result, unit is set anew for every measure.
                    foreach (CostItem3 measure in Datas.dwgc_data.gZhys.gDicFbfx.Where(gc => gc.Code == StringLookup.GetString(150846) || gc.Code == StringLookup.GetString(150854) || gc.Code == StringLookup.GetString(150862)))
                    {
                        XmlElement measureNode = xlDoc.CreateElement(StringLookup.GetString(160462));
                        measureNode.SetAttribute(StringLookup.GetString(121072), measure.Mc);
                        // With parType 2 the quantity attribute gets the 15304 entry instead of
                        // Zhhj formatted to two decimals.
                        measureNode.SetAttribute("@数量", parType == 2 ? StringLookup.GetString(15304) : String.Format("{0:f2}", measure.Zhhj));

                        if (measure.Code == StringLookup.GetString(150846))
                        {
                            unit = "A";
                        }
                        else if (measure.Code == StringLookup.GetString(150854))
                        {
                            unit = StringLookup.GetString(21844);
                        }
                        else if (measure.Code == StringLookup.GetString(150862))
                        {
                            unit = StringLookup.GetString(21850);
                        }

                        measureNode.SetAttribute("@计量单位", unit);
                        measureNode.SetAttribute("@备注", measure.Bz);

                        // Each child of a measure becomes its own element, with its fields as
                        // attributes. Quantity, unit price and total are formatted with the 79286
                        // format string. With parType 2 only the price and the total are replaced;
                        // Yssl is still written.
                        foreach (CostItem3 child in measure.Children)
                        {
                            XmlElement childNode = xlDoc.CreateElement(StringLookup.GetString(160476));
                            childNode.SetAttribute(StringLookup.GetString(160490), child.Bh);
                            childNode.SetAttribute(StringLookup.GetString(121072), child.Mc);
                            childNode.SetAttribute(StringLookup.GetString(160498), child.Dw);
                            childNode.SetAttribute(StringLookup.GetString(158740), String.Format(StringLookup.GetString(79286), child.Yssl));
                            childNode.SetAttribute(StringLookup.GetString(111620), parType == 2 ? StringLookup.GetString(15304) : String.Format(StringLookup.GetString(79286), child.Zhdj));
                            childNode.SetAttribute(StringLookup.GetString(160506), parType == 2 ? StringLookup.GetString(15304) : String.Format(StringLookup.GetString(79286), child.Zhhj));
                            childNode.SetAttribute("@备注", child.Bz);
                            measureNode.AppendChild(childNode);
                        }

                        featuresRoot.AppendChild(measureNode);
                    }
                }

                xlRoot.AppendChild(featuresRoot);
                return true;
            }
            catch (Exception ex)
            {
                // This is the same error handling as the other writers, with a section name from
                // the lookup table appended to the message.
                System.Windows.Forms.MessageBox.Show("导出出现异常:" + ex.Message + "。\n单位工程项:" + this.UnitProjectCode2 + StringLookup.GetString(160514), "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
