/*
 * Writes the non-total children of a cost item into an XML document as Qdrecord elements, each
 * with amounts formatted to three decimals and a classification code, and can add an empty
 * ArrWorkList element. WriteItems numbers each record from the shared NodeSequence counter, then
 * passes the new element and its item to AppendGroupedSummaries so nested content goes under that
 * record. ResolveItemType maps an item to a type string, either "分项" or a feature code from the
 * global quota list. The writers catch exceptions, report them in a message box and return false
 * instead of rethrowing.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsZhaoTouBiaoXML
    {
        #region 生成ATF_Gc_Xmxx
        /// <summary>
        /// 生成ATF_Gc_Gczprice.xml Gczprice表记录集
        /// </summary>
        /// <param name="a_docWn">xml文件操作</param>
        /// <param name="a_eleFUNCTION_NODE">父节点</param>
        /// <param name="a_zhys">造价_项目小结</param>
        /// <param name="a_qfid">清单父节点id</param>
        /// <returns>true成功，false失败</returns>
        bool WriteItems(ref XmlDocument a_docWn, ref XmlElement a_eleFUNCTION_NODE, CostItem3 a_zhys, int a_qfid)
        {
            try
            {
                XmlElement ele = null;
                string gclx = "2";
                // Children flagged IsHj are skipped, and ToList takes a snapshot of the filtered
                // children before any element is written.
                foreach (CostItem3 i in a_zhys.Children.Where(g => g.IsHj == false).ToList())
                {
                    ///生成节点
                    ele = a_docWn.CreateElement("Qdrecord");
                    a_eleFUNCTION_NODE.AppendChild(ele);
                    // Qdxh is read from NodeSequence before it is incremented, so numbering
                    // continues across calls and across any other writer that shares the counter.
                    ele.SetAttribute("Qdxh", NodeSequence.ToString());
                    ele.SetAttribute("Qdh", i.Bh);
                    ele.SetAttribute("Qdmc", i.Mc);
                    ele.SetAttribute("Qddw", i.Dw);
                    // F3 with the invariant culture, so 1234.5 is written as "1234.500" without group
                    // separators, and the decimal mark is always a point.
                    ele.SetAttribute("Qdsl", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Yssl));
                    ele.SetAttribute("Zhdjf", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Zhdj));
                    ele.SetAttribute("Zhhj", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Zhhj));
                    // The branches are tested in order, so a single RcjLb 2 resource with IsZg set
                    // wins over a matching Qfid: one such resource with RcjLbMx 2 gives "4" even
                    // when Qfid equals a_qfid, RcjLbMx 0 or 1 gives "1", a matching Qfid alone
                    // gives "3", and anything else gives "2".
                    if (i.ListRcj.Count == 1 && i.ListRcj[0].RcjLb == 2 && (i.ListRcj[0].RcjLbMx == 0 || i.ListRcj[0].RcjLbMx == 1) && i.ListRcj[0].IsZg == true)
                    {
                        gclx = "1";
                    }
                    else if (i.ListRcj.Count == 1 && i.ListRcj[0].RcjLb == 2 && i.ListRcj[0].RcjLbMx == 2 && i.ListRcj[0].IsZg == true)
                    {
                        gclx = "4";
                    }
                    else if (i.Qfid == a_qfid)
                    {
                        gclx = "3";
                    }
                    else
                    {
                        gclx = "2";
                    }
                    ele.SetAttribute("Gclx", gclx);
                    ele.SetAttribute("Rgf", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Rgf));
                    // Clf is the sum of three parts, so Fcf 10, Sptjj 2.5 and Sptjc 0.25 are
                    // written as "12.750".
                    ele.SetAttribute("Clf", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Fcf + i.Sptjj + i.Sptjc));
                    ele.SetAttribute("Zcf", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Zcf));
                    ele.SetAttribute("Jxf", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Jxf));
                    ele.SetAttribute("Sbf", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Sbf));
                    ele.SetAttribute("Qt1", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Qtgc1));
                    ele.SetAttribute("Qt2", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Qtgc2));
                    ele.SetAttribute("Glf", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Glf));
                    ele.SetAttribute("Gf", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Gf));
                    ele.SetAttribute("Lr", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Lr));
                    ele.SetAttribute("Sj", string.Format(CultureInfo.InvariantCulture, "{0:F3}", i.Sj));
                    ele.SetAttribute("Memo", i.Bz);
                    ///记录序号
                    NodeSequence++;
                    ///生成节点
                    AppendGroupedSummaries(a_docWn, ele, i);
                }

                // True means every child was written; if an exception stops the loop, the records
                // already appended stay in the document.
                return true;
            }
            catch (Exception ex)
            {
                // The unit project number and the fixed code 198 tell this failure apart from the
                // 630 raised by WritePlaceholder.
                MessageBox.Show("生成XML文件失败： " + ex.Message + " \n单位工程序号：" + ProjectNumber + " ", "Error : 198", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// 获取工料机类型
        /// </summary>
        /// <param name="zhys">造价_项目小结</param>
        /// <returns>工料机类型</returns>
        string ResolveItemType(CostItem3 zhys)
        {
            string type = "";
            // Items of this kind return at once, without a quota lookup.
            if (zhys.Zmlb == "分项")
            {
                type = "分项";
                return type;
            }
            // Finds the first quota whose Did equals the item's Qfid; when none matches, the empty
            // string is returned.
            DeList filter = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(de => de.Did == zhys.Qfid);
            if (filter != null)
            {
                // Lowercasing comes first so the marker is removed whatever its case, e.g.
                // "ABC(DC)" becomes "abc".
                type = filter.Tzz.ToLower().Replace("(dc)", "");
            }
            return type;
        }
        /// <summary>
        /// 生成ATF_Gc_Xmxx.xml Gczprice表下子节点记录集
        /// </summary>
        /// <param name="a_docWn">xml文件操作</param>
        /// <param name="a_eleFUNCTION_NODE">父节点</param>
        /// <param name="a_zhys">造价_项目小结</param>
        /// <returns>true成功，false失败</returns>
        bool WritePlaceholder(ref XmlDocument a_docWn, ref XmlElement a_eleFUNCTION_NODE, CostItem3 a_zhys)
        {
            try
            {
                XmlElement ele = null;
                //生成节点
                ele = a_docWn.CreateElement("ArrWorkList");
                // Only an empty ArrWorkList element is added; a_zhys is not read.
                a_eleFUNCTION_NODE.AppendChild(ele);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("生成XML文件失败： " + ex.Message + " \n单位工程序号：" + ProjectNumber + " ", "Error : 630", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion
    }
}
