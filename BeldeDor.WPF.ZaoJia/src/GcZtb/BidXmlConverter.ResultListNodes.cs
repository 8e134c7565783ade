/*
 * Writes parts of a bid XML document from a cost item's data. Each method appends elements to a
 * parent node of an XmlDocument, both supplied by the caller. AppendBidItemNodes adds a
 * ResultsList of item elements for the item's 零星 children, then a sibling ResultsList_Signal
 * holding one node per QdRcj entry. AppendPlaceholderNode adds a single element, and
 * GetTransportMode reads a transport label from the global DeData list. Both appending methods
 * report failure with a message box carrying ProjectCode and return false instead of throwing.
 */
using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows.Forms;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    ///  项车招投标XML
    /// </summary>
    public partial class BidXmlConverter
    {
        /// <summary>
        /// 项车清单人工输出
        /// </summary>
        /// <param name="SwWss"></param>
        /// <param name="indata"></param>
        /// <returns></returns>
        private bool AppendBidItemNodes(ref XmlDocument SwWss, ref XmlElement indata, CostItem3 zhys)
        {
            // Appends to indata in a fixed order, ResultsList first and then ResultsList_Signal,
            // so they appear as consecutive children in that order. Each element is attached
            // before its attributes are set, so if an exception occurs part way, the nodes written
            // so far stay in the document when false is returned.
            try
            {
                XmlElement myElement = null;
                XmlElement itemElement = null;

                myElement = SwWss.CreateElement("ResultsList");
                indata.AppendChild(myElement);

                #region XML自定义处理函数
                string Rcjflbm = "LX";
                // Only children whose Zmlb equals "零星" are written, and ToList takes a snapshot of
                // them before the loop runs.
                foreach (var item in zhys.Children.Where(s => s.Zmlb == "零星").ToList())
                {
                    string Transportationform_Day = "0";

                    itemElement = SwWss.CreateElement("item");
                    myElement.AppendChild(itemElement);
                    itemElement.SetAttribute("itemnum", item.Bh);
                    itemElement.SetAttribute("itemdesc", item.Mc);
                    itemElement.SetAttribute("itemunit", item.Dw);
                    // Quantities use four decimals and money values two, so 12.5 becomes "12.5000"
                    // here and "12.50" in the rate attributes. string.Format follows the current
                    // culture, so the decimal separator depends on it.
                    itemElement.SetAttribute("itemweight", string.Format("{0:F4}", item.Sjgcl));
                    itemElement.SetAttribute("unitrate", string.Format("{0:F2}", item.Zhdj));
                    itemElement.SetAttribute("totalrate", string.Format("{0:F2}", item.Zhhj));
                    itemElement.SetAttribute("wagerate", string.Format("{0:F2}", item.Rgf));
                    itemElement.SetAttribute("materialrate", string.Format("{0:F2}", item.Clf));
                    itemElement.SetAttribute("machinerate", string.Format("{0:F2}", item.Jxf));
                    itemElement.SetAttribute("instrumentrate", string.Format("{0:F2}", item.Sbf));
                    itemElement.SetAttribute("otherfarerate", string.Format("{0:F2}", item.Qtgc));
                    itemElement.SetAttribute("mgmtrate", string.Format("{0:F2}", item.Glf));
                    itemElement.SetAttribute("taxrate", string.Format("{0:F2}", item.Gf));
                    itemElement.SetAttribute("profitrate", string.Format("{0:F2}", item.Lr));
                    itemElement.SetAttribute("taxfee", string.Format("{0:F2}", item.Sj));

                    #region 人材机类别

                    // Chooses the category code: 零星 gives LX. Otherwise, when exactly one resource
                    // has RcjLb 1, the first resource decides: type 1 gives RG, type 2 with detail
                    // 0 or 1 gives CL, type 2 with detail 2 gives YB and type 3 gives JX. Any
                    // other case gives LX. Every item the loop admits is 零星, so this first test
                    // holds for each of them.
                    if (item.Zmlb == "零星")
                    {
                        Rcjflbm = "LX";
                    }                    

                    else if (item.ListRcj.Where(s => s.RcjLb == 1).ToList().Count == 1)
                    {
                        if (item.ListRcj[0].RcjLb == 1)
                        {
                            Rcjflbm = "RG";
                        }                      

                        else if (item.ListRcj[0].RcjLb == 2 && (item.ListRcj[0].RcjLbMx == 0|| item.ListRcj[0].RcjLbMx == 1))
                        {
                            Rcjflbm = "CL";
                        }                      

                        else if (item.ListRcj[0].RcjLb == 2 && item.ListRcj[0].RcjLbMx == 2)
                        {
                            Rcjflbm = "YB";
                        }                      

                        else if (item.ListRcj[0].RcjLb == 3)
                        {
                            Rcjflbm = "JX";
                        }

                    }



                    else
                    {
                        Rcjflbm = "LX";
                    }
                    #endregion

                    itemElement.SetAttribute("RCJFLBM", Rcjflbm);

                    // The flag is "1" only when the item has exactly one resource, that resource
                    // is type 2 with detail 0, 1 or 2, and its IsZg is set. A single type-2,
                    // detail-2 resource with IsZg false still yields "0".
                    if (item.ListRcj.Count == 1 && item.ListRcj[0].RcjLb == 2
                        && (item.ListRcj[0].RcjLbMx == 0 || item.ListRcj[0].RcjLbMx == 1 || item.ListRcj[0].RcjLbMx == 2)
                        && item.ListRcj[0].IsZg)
                    {
                        Transportationform_Day = "1";
                    }

                    itemElement.SetAttribute("Transportationform_Day", Transportationform_Day);

                    AppendSummaryNodes(SwWss, itemElement, item);
                }

                #endregion

                // Created as a sibling of ResultsList under indata, not inside it.
                XmlElement GcQdztGckj_Element = SwWss.CreateElement("ResultsList_Signal");

                indata.AppendChild(GcQdztGckj_Element);

                foreach (CostQdRcjItem item in zhys.QdRcj)
                {
                    myElement = SwWss.CreateElement("ResultsList_SignalSon");

                    GcQdztGckj_Element.AppendChild(myElement);
                    string Transportationform_Day = "0";

                    myElement.SetAttribute("mattercoding", item.ClID);
                    // innerprice takes Sl with four decimals, while markprice takes XHj with two.
                    myElement.SetAttribute("innerprice", string.Format("{0:F4}", item.Sl));
                    myElement.SetAttribute("markprice", string.Format("{0:F2}", item.XHj));
                    myElement.SetAttribute("IsZhengGuang", item.IsZg ? "1" : "0");

                    // Unlike the item loop, this flag depends only on type 2 with detail 1; IsZg
                    // is written separately as IsZhengGuang.
                    if (item.RcjLb == 2 && item.RcjLbMx == 1)
                    {
                        Transportationform_Day = "1";
                    }

                    myElement.SetAttribute("Transportationform_Day", Transportationform_Day);
                    myElement.SetAttribute("IsOwn", item.IsZycl ? "1" : "0");

                }
                return true;
            }
            catch (Exception ddd)
            {
                // ProjectCode identifies the failing unit in the message, and the dialog blocks
                // until it is dismissed.
                MessageBox.Show("保存时错误信息：\r\n" + ddd.Message + "\n\r\n单位\\分部\\分项编号:"+ ProjectCode +"\n项车清单数据XM文件生成失败。", "招投标XML", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        ///获取运输方式
        /// </summary>
        /// <param name="zhys"></param>
        /// <returns></returns>
        private string GetTransportMode(CostItem3 zhys)
        {
            // A 机械化施工 item returns that label directly. Otherwise the first DeList entry whose
            // Gljd equals the item's Bh supplies Tzz, lower-cased with the text 运输方式： removed, so
            // "运输方式：汽车" becomes "汽车". With no match the result is an empty string.
            string result = "";
            if (zhys.Zmlb == "机械化施工")
            {
                result = "机械化施工";
                return result;
            }

            var buju = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(s => s.Gljd == zhys.Bh);
            if (buju != null)
            {
                result = buju.Tzz.ToLower().Replace("运输方式：", "");
            }
            return result;
        }

        /// <summary>
        /// ///项车总价 人工材机XML 总价子目 措施
        /// </summary>
        /// <param name="SwWss"></param> <param name="indata"></param>
        /// <returns></returns>
        private bool AppendPlaceholderNode(ref XmlDocument SwWss, ref XmlElement indata, CostItem3 zhys)
        {
            try
            {
                XmlElement myElement = null;
                // Adds a single element with no attributes or children, and success returns true.
                myElement = SwWss.CreateElement("单位工程单价表");
                indata.AppendChild(myElement);

                return true;
            }
            catch (Exception ddd)
            {
                MessageBox.Show("保存时错误信息：\r\n" + ddd.Message + "\n\r\n单位\\分部\\分项编号:" + ProjectCode + "\n项车总价表XM文件生成失败。", "招投标XML", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
