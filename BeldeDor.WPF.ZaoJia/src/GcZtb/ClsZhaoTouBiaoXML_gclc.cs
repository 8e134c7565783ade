/*
 * Writes filtered labour, material and machine records into an XML document as one "dwgclrcj"
 * element, with one "gclrcj" child per record. Both methods apply the same filter to
 * pZaoJia_Property.dwgc_data.gGchz.gDicRcjHz and map RcjLb/RcjLbMx to the same Chinese category
 * label. They differ in where xh and dej come from. Both read the class's sequenceNumber field,
 * TrimValues flag and ProjectNumber, and report failure through a message box and a false return.
 */
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using BeldeDor.WPF.ZaoJia.Common;
//================= 工程量清单 =================================
namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// Numbers rows 1, 2, 3… in filter order through the shared sequenceNumber field and takes
        /// dej from Dej. The container is appended to root before any row is added, so with no
        /// matching records root still gains an empty dwgclrcj element.
        /// </summary>
        private bool AppendDetailNodes(ref XmlDocument xmlDoc, ref XmlElement root, ZaoJia_Property pZaoJia_Property = null)
        {
            try
            {
                XmlElement element1 = null;
                XmlElement element2 = null;
                //------------------------------------------------
                //生成工料机汇总表的节点元素
                element1 = xmlDoc.CreateElement("dwgclrcj");
                root.AppendChild(element1);
                //----20210517汇总表内部序号与计算书对应修改-序号为全部数量-----------------------------------------------------
                sequenceNumber = 1;
                string strRcjLb = "";
                // Only records whose three flag strings are exactly "1", "0" and "0" and whose
                // RcjLb is 1, 2 or 3 are written. Any other RcjLb value is dropped here, so the
                // label chain below never sees it.
                foreach (RcjRecord item in pZaoJia_Property.dwgc_data.gGchz.gDicRcjHz.Where(a => a.GetGclrcjbbforsortQdcl == "1" && a.GetGclrcjbbforGclcsortQdcl == "0" && a.GetgclcXmjgbb == "0" && (a.RcjLb == 1 || a.RcjLb == 2 || a.RcjLb == 3)))
                {
                    element2 = xmlDoc.CreateElement("gclrcj");
                    element1.AppendChild(element2);
                    // Default label: an RcjLb of 2 with an RcjLbMx outside 0, 1, 2 and 4 (for
                    // example 3) falls through every branch and keeps this value.
                    strRcjLb = "材料";
                    if (item.RcjLb == 1)
                    {
                        strRcjLb = "人工";
                    }
                    else if (item.RcjLb == 2 && item.RcjLbMx == 0)
                    {
                        strRcjLb = "材料";
                    }
                    else if (item.RcjLb == 2 && item.RcjLbMx == 1)
                    {
                        strRcjLb = "主材";
                    }
                    else if (item.RcjLb == 2 && item.RcjLbMx == 2)
                    {
                        strRcjLb = "设备";
                    }
                    else if (item.RcjLb == 2 && item.RcjLbMx == 4)
                    {
                        strRcjLb = "未计价材料";
                    }
                    else if (item.RcjLb == 3 && item.RcjLbMx == 0)//机械
                    {
                        strRcjLb = "机械";
                    }
                    else if (item.RcjLb == 3 && item.RcjLbMx != 0)//仪器
                    {
                        strRcjLb = "仪器";
                    }


                    // sequenceNumber is reset to 1 before the loop, so for three matching records
                    // xh reads "1", "2", "3" regardless of Bh or ClID.
                    element2.SetAttribute("xh", sequenceNumber.ToString());
                    element2.SetAttribute("bh", item.Bh);
                    // With TrimValues set, Mc, Gg and Dw lose surrounding whitespace; a null value
                    // there throws and ends the method through the catch below.
                    element2.SetAttribute("mc", TrimValues ? item.Mc.Trim() : item.Mc);
                    element2.SetAttribute("gg", TrimValues ? item.Gg.Trim() : item.Gg);
                    element2.SetAttribute("dw", TrimValues ? item.Dw.Trim() : item.Dw);
                    // Quantity is written with four decimals and unit price with two, so 3 becomes
                    // "3.0000" and 12.5 becomes "12.50".
                    element2.SetAttribute("sl", string.Format("{0:0.0000}", item.Sl));
                    element2.SetAttribute("dej", string.Format("{0:0.00}", item.Dej));
                    element2.SetAttribute("lb", strRcjLb);
                    element2.SetAttribute("IsZycl", item.IsZycl ? "人工" : "");
                    element2.SetAttribute("IsJg", item.IsJg ? "人工" : "");
                    element2.SetAttribute("IsZg", item.IsZg ? "人工" : "");
                    element2.SetAttribute("bz", item.Bz);
                    sequenceNumber += 1;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure shows the error with ProjectNumber and returns false. Elements
                // already appended stay in root, so the document keeps a partial table.
                MessageBox.Show("生成工料机汇总表失败" + ex.Message + "\r结构图序号：" + ProjectNumber + "！", "华夏神飞系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Emits the same filtered rows and labels as AppendDetailNodes, but xh carries each
        /// record's ClID and dej carries Xxj instead of Dej.
        /// </summary>
        private bool AppendItemNodes(ref XmlDocument xmlDoc, ref XmlElement root, ZaoJia_Property pZaoJia_Property = null)
        {
            try
            {
                XmlElement element1 = null;
                XmlElement element2 = null;

                string strRcjLb = "";

                element1 = xmlDoc.CreateElement("dwgclrcj");
                root.AppendChild
                    (element1);
                sequenceNumber = 1;
                // The filter result is copied to a list before the loop, so the set of rows is
                // fixed when iteration begins.
                foreach (RcjRecord item in System.Linq.Enumerable.ToList(pZaoJia_Property.dwgc_data.gGchz.gDicRcjHz.Where(a => a.GetGclrcjbbforsortQdcl == "1" && a.GetGclrcjbbforGclcsortQdcl == "0" && a.GetgclcXmjgbb == "0" && (a.RcjLb == 1 || a.RcjLb == 2 || a.RcjLb == 3))))
                {
                    element2 = xmlDoc.CreateElement("gclrcj");
                    element1.AppendChild(element2);
                    // The row number comes from the record itself, so gaps or repeats in ClID
                    // appear unchanged in xh.
                    element2.SetAttribute("xh", item.ClID);
                    element2.SetAttribute("bh", item.Bh);
                    element2.SetAttribute("mc", TrimValues ? item.Mc.Trim() : item.Mc);
                    element2.SetAttribute("gg", TrimValues ? item.Gg.Trim() : item.Gg);
                    element2.SetAttribute("dw", TrimValues ? item.Dw.Trim() : item.Dw);
                    element2.SetAttribute("sl", string.Format("{0:0.0000}", item.Sl));
                    // The price attribute keeps the dej name, although its value here is Xxj,
                    // formatted to two decimals.
                    element2.SetAttribute("dej", string.Format("{0:0.00}", item.Xxj));

                    #region
                    // Same mapping as AppendDetailNodes, including the 材料 fallback for RcjLb 2
                    // subtypes not listed below.
                    strRcjLb = "材料";
                    if (item.RcjLb == 1)
                    {
                        strRcjLb = "人工";
                    }
                    else if (item.RcjLb == 2 && item.RcjLbMx == 0)
                    {
                        strRcjLb = "材料";
                    }
                    else if (item.RcjLb == 2 && item.RcjLbMx == 1)
                    {
                        strRcjLb = "主材";
                    }
                    else if (item.RcjLb == 2 && item.RcjLbMx == 2)
                    {
                        strRcjLb = "设备";
                    }
                    else if (item.RcjLb == 2 && item.RcjLbMx == 4)
                    {
                        strRcjLb = "未计价材料";
                    }
                    else if (item.RcjLb == 3 && item.RcjLbMx == 0)//机械
                    {
                        strRcjLb = "机械";
                    }
                    else if (item.RcjLb == 3 && item.RcjLbMx != 0)//仪器
                    {
                        strRcjLb = "仪器";
                    }

                    #endregion
                    element2.SetAttribute("lb", strRcjLb);
                    element2.SetAttribute("IsZycl", item.IsZycl ? "人工" : "");
                    element2.SetAttribute("IsJg", item.IsJg ? "人工" : "");
                    element2.SetAttribute("IsZg", item.IsZg ? "人工" : "");
                    element2.SetAttribute("bz", item.Bz);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Same failure handling as above: message with ProjectNumber, partial elements
                // left in root, false returned.
                MessageBox.Show("生成工料机汇总表失败" + ex.Message + "\r结构图序号：" + ProjectNumber + "！", "华夏神飞系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

    }
}
