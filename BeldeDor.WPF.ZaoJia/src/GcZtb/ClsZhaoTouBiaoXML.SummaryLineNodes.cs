/*
 * Writes the summary section of the bid XML export: a ZWDH element under the given parent, holding
 * one ZJXM row per summary cost item of the unit project. Items with a positive total are kept,
 * any missing fixed summary code is filled in with a zero-total placeholder from CreateItem, and
 * that set is sorted by number; zero-total source items then follow unsorted. The shared
 * sequenceNumber field is reset here and numbers the rows from 1. Any exception is shown in a
 * message box and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    //招投标xml导出类
    public partial class ClsZhaoTouBiaoXML
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool WriteDataToFile(ref XmlDocument xmlDocument, ref XmlElement xmlObject, ZaoJia_Property tmpPro = null)
        {
            try
            {
                XmlElement childXmlElement;
                XmlElement zhongwaiXmlElement;
                string sValue = string.Empty;

                childXmlElement = xmlDocument.CreateElement("ZWDH");
                xmlObject.AppendChild(childXmlElement);

                // The counter is a class field, so it must be reset before each write to restart
                // row numbering at 1.
                sequenceNumber = 1;

                // Only positive-total items take part in the padding and sorting; zero-total
                // source items are appended after the sort.
                List<CostItem3> data = tmpPro.dwgc_data.gZhys.gDicFbfx.Where(t => t.Zhhj > 0).ToList();
                // Each check adds a placeholder only when its code is absent from the
                // positive-total set, so a code already present there is not added twice.
                if (data.All(t => t.Code != "GCTP_GLFGL"))
                {
                    data.Add(CreateItem("GCTP_GLFGL", "B", "工程款"));
                }
                if (data.All(t => t.Code != "GCTP_WZQJ"))
                {
                    data.Add(CreateItem("GCTP_WZQJ", "C", "企业管理费"));
                }
                if (data.All(t => t.Code != "GCTP_WZBY"))
                {
                    data.Add(CreateItem("GCTP_WZBY", "B.1", "措施项目费"));
                }
                if (data.All(t => t.Code != "GCTP_WZZCL"))
                {
                    data.Add(CreateItem("GCTP_WZZCL", "B.2", "单位工程费"));
                }
                if (data.All(t => t.Code != "GCTP_JXZCL"))
                {
                    data.Add(CreateItem("GCTP_JXZCL", "B.3", "其他项目费"));
                }
                if (data.All(t => t.Code != "GCTP_WZFZ"))
                {
                    data.Add(CreateItem("GCTP_WZFZ", "B.4", "税金"));
                }
                if (data.All(t => t.Code != "GCTP_GLF"))
                {
                    data.Add(CreateItem("GCTP_GLF", "B.5", "其他费用"));
                }
                // Sorts on the number string with the default comparer, so for example B, B.1, B.5
                // and C come out in that order.
                data = data.OrderBy(t => t.Bh).ToList();
                // select others
                data.AddRange(tmpPro.dwgc_data.gZhys.gDicFbfx.Where(t => t.Zhhj == 0));

                foreach (CostItem3 zhys in data)
                {
                    zhongwaiXmlElement = xmlDocument.CreateElement("ZJXM");
                    childXmlElement.AppendChild(zhongwaiXmlElement);


                    zhongwaiXmlElement.SetAttribute("Index", sequenceNumber.ToString());
                    zhongwaiXmlElement.SetAttribute("ZiBianHao", "");
                    zhongwaiXmlElement.SetAttribute("XiangMu", zhys.Zhmc);
                    zhongwaiXmlElement.SetAttribute("XMLB", "DanWeiGongCheng");


                    sValue = zhys.Xmlb;

                    // The fixed summary codes replace the item's own Xmlb with a fixed value;
                    // every other code keeps Xmlb.
                    switch (zhys.Code)
                    {
                        case "GCTP_GLFGL":
                            sValue = "19531";
                            break;
                        case "GCTP_WZQJ":
                            sValue = "157206";
                            break;
                        case "GCTP_WZBY":
                            sValue = "157214";
                            break;
                        case "GCTP_WZZCL":
                            sValue = "157222";
                            break;
                        case "GCTP_JXZCL":
                            sValue = "157230";
                            break;
                        case "GCTP_WZFZ":
                            sValue = "157238";
                            break;
                        case "GCTP_GLF":
                            sValue = "82432";
                            break;
                    }

                    // ZiBianHao is filled with the item's number only when the category value lies
                    // from 11 to 17: an Xmlb of "12" gives the Bh, while every fixed value above
                    // falls outside that range and leaves it empty.
                    if (sValue.StringToDecimal() >= 11 && sValue.StringToDecimal() <= 17)
                    {
                        zhongwaiXmlElement.SetAttribute("ZiBianHao", zhys.Bh);
                    }

                    zhongwaiXmlElement.SetAttribute("AccountXMLB", sValue);
                    zhongwaiXmlElement.SetAttribute("BeiZhu", zhys.Bz);

                    sequenceNumber++;
                }

                return true;
            }
            catch (Exception Exc)
            {
                // The message names ProjectNumber so the user can tell which project failed; the
                // method then returns false.
                MessageBox.Show("在导出招投标xml过程中，出现了如下错误：" + Exc.Message + "在导出工程：" + ProjectNumber + "时出现的错误.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private CostItem3 CreateItem(string code, string bh, string name)
        {
            // A placeholder carries its name in both Mc and Zhmc, a zero total and Fbcch 2.
            return new CostItem3
            {
                Bh = bh,
                Code = code,
                Mc = name,
                Zhmc = name,
                Fbcch = 2,
                Zhhj = 0,
            };
        }
    }
}
