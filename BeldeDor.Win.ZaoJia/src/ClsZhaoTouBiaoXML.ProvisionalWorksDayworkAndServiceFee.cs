/*
 * Reads three cost sections of a unit-project XML node into the lists under dwgc.dwgc_data.gQtxm:
 * professional-works estimates (ZYGCZG), daywork (JRFXZB) and the general contractor service fee
 * (ZCBFWF). Each method selects its section by element name, clears the target list, then appends
 * one object per child element, copying that element's attributes. A missing section or any
 * exception shows a message box and returns false, and the list may be left partly filled. The
 * estimates reader compares its total with the 暂列金额 row of gDicQtxm, so that check only runs if
 * that list was filled beforehand.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb;
using BeldeDor.Win.ConvertDataDb;
using System.Xml;
using BeldeDor.Win.ZaoJiaDb.Common;
using System.Linq;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using System.Runtime.CompilerServices;

namespace BeldeDor.Win.ZaoJia
{
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// Returns true once the section is read, even when the estimate total disagrees with 暂列金额;
        /// that case only shows a notice. dwgc is needed despite its default, because a null dwgc
        /// throws and the catch then returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadProvisionalWorks(ref XmlNode danWeiGCXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode itemNode;
                XmlNode zygczgNode;
                zygczgNode = danWeiGCXML.SelectSingleNode("ZYGCZG");

                // A missing section is reported here and the list is left untouched, since the
                // clear below has not run yet.
                if (zygczgNode == null) { MessageBox.Show("单位工程 - " + this.UnitProjectSerial + " - 专业工程暂估不存在，请检查单位工程！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error); return false; }

                // Clearing first lets a re-read replace the previous contents instead of adding
                // duplicates.
                dwgc.dwgc_data.gQtxm.gDicZygczg.Clear();

                for (int j = 1; j <= zygczgNode.ChildNodes.Count; j++)
                {
                    itemNode = zygczgNode.ChildNodes.Item(j - 1);

                    ZaoJia_GC_Zygczg gc_zygczg = new ZaoJia_GC_Zygczg();
                    // GetNamedItem returns null for an absent attribute, so a child lacking any of
                    // these attributes throws and ends in the catch with only the earlier children
                    // added.
                    gc_zygczg.Xh = itemNode.Attributes.GetNamedItem("Xh").Value;
                    gc_zygczg.Mc = itemNode.Attributes.GetNamedItem("Mc").Value;
                    gc_zygczg.Gcnr = itemNode.Attributes.GetNamedItem("Gcnr").Value;
                    gc_zygczg.Je = itemNode.Attributes.GetNamedItem("Je").Value.StringToDecimal();
                    gc_zygczg.Bz = itemNode.Attributes.GetNamedItem("Bz").Value;
                    dwgc.dwgc_data.gQtxm.gDicZygczg.Add(gc_zygczg);
                }

                // 合计金额
                decimal je = dwgc.dwgc_data.gQtxm.gDicZygczg.Sum(x => x.Je);
                // Example: two estimates of 30000 and 20000 sum to 50000; if the 暂列金额 row holds
                // 60000 the check fires. When no such row exists, FirstOrDefault gives null and
                // the comparison is skipped.
                ZaoJia_GC_Qtxm gc_qtxm = dwgc.dwgc_data.gQtxm.gDicQtxm.FirstOrDefault(x => x.Mc == "暂列金额");
                if (gc_qtxm != null && je != gc_qtxm.Je)
                {
                    // On a mismatch the 暂列金额 amount is copied as text into that row's Jsjc, and
                    // its Je is left unchanged.
                    gc_qtxm.Jsjc = gc_qtxm.Je.ToString();
                    MessageBox.Show($"单位工程 - {dwgc.GetValue("Gcmc", "工程名称")} - 暂估工程金额合计与暂列金额不符！ : {gc_qtxm.Je}", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("抛出异常 : " + ex.Message + "\r\n请检查单位工程  - " + this.UnitProjectSerial + " - 专业工程暂估是否为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Flattens the daywork table into one ordered list. Each JRFXZBT group adds its group row,
        /// then its item rows, then a subtotal row unless it is an estimate group. A grand total
        /// row comes last. The Xmlb values tell these row kinds apart.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetJiRiGong(ref XmlNode DanWeiGCXML, ZaoJia_Property dwgc = null)
        {
            XmlNode jrgNode;
            XmlNode groupNode = null;
            XmlNode itemNode;
            decimal total;
            int category = 0;

            try
            {
                total = 0;
                jrgNode = DanWeiGCXML.SelectSingleNode("JRFXZB");

                if (jrgNode == null)
                {
                    MessageBox.Show("单位工程 - " + this.UnitProjectSerial + " - 计日工不存在，请检查单位工程！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                dwgc.dwgc_data.gQtxm.gDicJrg.Clear();

                for (int jj = 1; jj <= jrgNode.ChildNodes.Count; jj++)
                {
                    // Only JRFXZBT children start a new group. The subtotal step after this block
                    // uses groupNode, which still holds the most recent group.
                    if (jrgNode.ChildNodes.Item(jj - 1).Name == "JRFXZBT")
                    {
                        groupNode = jrgNode.ChildNodes.Item(jj - 1);

                        // 获取大项数据
                        var node = new ZaoJia_GC_Jrg();
                        node.Xh = groupNode.Attributes.GetNamedItem("Xh").Value;
                        node.Mc = groupNode.Attributes.GetNamedItem("Mc").Value;
                        node.Hj = groupNode.Attributes.GetNamedItem("Je").Value.StringToDecimal();
                        // Gclb names the category: labour, material and machinery are numbered 1, 2
                        // and 3, and any other name 0.
                        category = Array.IndexOf(new[] { "人工", "材料", "施工机械" }, groupNode.Attributes.GetNamedItem("Gclb").Value) + 1;

                        // An estimate group's Gclb is not in the category array, so its category
                        // is 0 and its items also get Xmlb 0.
                        if (groupNode.Attributes.GetNamedItem("Gclb").Value == "专业分项有暂估价")
                        {
                            node.Xmlb = 10;
                        }
                        else
                        {
                            node.Xmlb = category + 3;
                        }

                        dwgc.dwgc_data.gQtxm.gDicJrg.Add(node);

                        // 获取小里项目数据
                        for (int m = 1; m <= groupNode.ChildNodes.Count; m++)
                        {
                            // Every child element of a group is read as an item with unit,
                            // quantity, unit price and amount. Hj is taken from the XML as given,
                            // not computed from Sl and Dj.
                            itemNode = groupNode.ChildNodes.Item(m - 1);

                            var item = new ZaoJia_GC_Jrg();
                            item.Xh = itemNode.Attributes.GetNamedItem("Xh").Value;
                            item.Mc = itemNode.Attributes.GetNamedItem("Mc").Value;
                            item.Dw = itemNode.Attributes.GetNamedItem("Dw").Value;
                            item.Sl = itemNode.Attributes.GetNamedItem("Sl").Value.StringToDecimal();
                            item.Dj = itemNode.Attributes.GetNamedItem("Dj").Value.StringToDecimal();
                            item.Hj = itemNode.Attributes.GetNamedItem("Hj").Value.StringToDecimal();
                            item.Xmlb = category;

                            dwgc.dwgc_data.gQtxm.gDicJrg.Add(item);
                        }
                    }

                    // Estimate groups get no subtotal row, but their Je still counts towards the
                    // grand total in the else branch.
                    if (groupNode.Attributes.GetNamedItem("Gclb").Value != "专业分项有暂估价")
                    {
                        // 计日工 - 统计合计
                        var item = new ZaoJia_GC_Jrg();
                        string d2s1 = groupNode.Attributes.GetNamedItem("Gclb").Value;
                        if (d2s1 == "人工" )
                        {
                            item.Mc = "人工项目小计";
                        }
                        else if ( d2s1 == "材料" )
                        {
                            item.Mc = "材料项目小计";
                        }
                        else if (d2s1 == "施工机械" )
                        {
                            item.Mc = "施工机械小计";
                        }
                        else
                        {
                            // Rows added before this point stay in the list when false is
                            // returned.
                            MessageBox.Show("产生错误, 设备名称：" + this.UnitProjectSerial + "! ,不属于人工，材料，施工机械,请检查单位工程。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }


                        item.Hj = groupNode.Attributes.GetNamedItem("Je").Value.StringToDecimal();
                        // The Xmlb codes all come from the same category number: items take it
                        // unchanged, the group row adds 3 and the subtotal adds 6. The value 10
                        // marks an estimate group and 11 the grand total.
                        item.Xmlb = category + 6;

                        dwgc.dwgc_data.gQtxm.gDicJrg.Add(item);

                        // The running total sums the groups' Je attributes, not the item Hj
                        // values. Example: labour 1000, material 500 and an estimate group 300
                        // give a grand total of 1800.
                        total += groupNode.Attributes.GetNamedItem("Je").Value.StringToDecimal();
                    }
                    else
                    {
                        total += groupNode.Attributes.GetNamedItem("Je").Value.StringToDecimal();
                    }
                }

                // 计日工 - 合计金额
                var jrg_hj = new ZaoJia_GC_Jrg();
                // This row is appended after all groups with Xmlb 11, so it is always the last row
                // when the method succeeds.
                jrg_hj.Mc = "小计小计";
                jrg_hj.Hj = total;
                jrg_hj.Xmlb = 11;
                dwgc.dwgc_data.gQtxm.gDicJrg.Add(jrg_hj);

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("抛出异常 : " + ex.Message + "\r\n请检查单位工程  - " + this.UnitProjectSerial + " - 计日工是否为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Fills gDicZcbfwf with one fee row per child of ZCBFWF. A missing section or a missing
        /// attribute returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetZongChengBaoFWF(ref XmlNode DanWeiGCXML, ZaoJia_Property dwgc = null)
        {
            XmlNode zcbfwfNode;
            XmlNode itemNode;

            try
            {
                zcbfwfNode = DanWeiGCXML.SelectSingleNode("ZCBFWF");
                if (zcbfwfNode == null)
                {
                    MessageBox.Show("单位工程 - " + this.UnitProjectSerial + " - 总承包服务费不存在，请检查单位工程！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                dwgc.dwgc_data.gQtxm.gDicZcbfwf.Clear();

                for (int i = 1; i <= zcbfwfNode.ChildNodes.Count; i++)
                {
                    itemNode = zcbfwfNode.ChildNodes.Item(i - 1);

                    var item = new ZaoJia_GC_Zcbfwf();
                    item.Xh = itemNode.Attributes.GetNamedItem("Xh").Value;
                    item.Mc = itemNode.Attributes.GetNamedItem("Mc").Value;
                    item.Xmjz = itemNode.Attributes.GetNamedItem("Xmjz").Value.StringToDecimal();
                    item.Fwnr = itemNode.Attributes.GetNamedItem("Fwnr").Value;
                    item.Jsjc = itemNode.Attributes.GetNamedItem("Jsjc").Value;
                    item.Fl = itemNode.Attributes.GetNamedItem("Fl").Value.StringToDecimal();
                    // Je is read as stored and is not recomputed from Xmjz and Fl, so the list
                    // keeps whatever amounts the XML holds.
                    item.Je = itemNode.Attributes.GetNamedItem("Je").Value.StringToDecimal();

                    dwgc.dwgc_data.gQtxm.gDicZcbfwf.Add(item);
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("抛出异常 : " + ex.Message + "\r\n请检查单位工程  - " + this.UnitProjectSerial + " - 总承包服务费是否为空", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
