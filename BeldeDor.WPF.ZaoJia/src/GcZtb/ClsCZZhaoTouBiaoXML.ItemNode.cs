/*
 * Builds one XML subtree for a unit project and returns it without inserting it into MainXmL.
 * BuildItemNode creates a G209 element keyed by keyid. It attaches a G210 element filled from
 * property groups on dwgc's grandparent, then a G211 element with the calculation mode and fee
 * settings. It then calls AppendCategoryNodes, which adds a G212 element filled by
 * WriteCostItemsWithSummary or WriteCostItems. The type argument drives both steps: 2 switches the
 * G210 source group and, with 1, picks the cost category. An exception in either method shows a
 * message box, and the method returns null or false.
 */
using System;
using System.Linq;
using System.Xml;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ConvertData;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsCZZhaoTouBiaoXML
    {
        /// <summary>
        /// The caller must append the returned element itself. DanWeiGCXML needs a G416 child with
        /// a Type attribute, whose value is passed on to the category writer.
        /// </summary>
        public XmlNode BuildItemNode(string keyid, ref XmlDocument MainXmL, XmlNode DanWeiGCXML, int type, ZaoJia_Property dwgc = null)
        {
            try
            {
                //G209
                XmlElement O209El_XiMuGC = null;
                //G210
                XmlElement O209El_XiMuKZ = null;
                //G211
                XmlElement O210El_Zjfs = null;
                // Each element is created by MainXmL so it can later be appended under nodes of
                // that same document.
                O209El_XiMuGC = MainXmL.CreateElement("G209");
                O209El_XiMuGC.SetAttribute("XiMuGCGuid", keyid);
                O209El_XiMuGC.SetAttribute("WXID", dwgc.GetValue("Gcxz", "工程性质"));
                O209El_XiMuGC.SetAttribute("LXID", string.Format("{0}", dwgc.Zzj));


                ///工程信息
                O209El_XiMuKZ = MainXmL.CreateElement("G210");

                // Child elements get fresh GUIDs instead of keyid, so two calls with the same
                // keyid still give distinct child IDs.
                O209El_XiMuKZ.SetAttribute("XiMuGCGuid", System.Guid.NewGuid().ToString());
                O209El_XiMuKZ.SetAttribute("GCMC", dwgc.Parent.Parent.GetValue("Xmxx", "工程名称"));
                O209El_XiMuKZ.SetAttribute("GCDZ", dwgc.Parent.Parent.GetValue("Jsxx", "建设地点"));
                // With type 2 the values come from the "Xmxx" group, and with any other value from
                // "Tjxx". The attribute names and order are the same in both branches.
                if (type == 2)
                {
                    O209El_XiMuKZ.SetAttribute("JZMJ", dwgc.Parent.Parent.GetValue("Xmxx", "总建筑面积"));
                    O209El_XiMuKZ.SetAttribute("GCGK", dwgc.Parent.Parent.GetValue("Xmxx", "工程概况"));
                    O209El_XiMuKZ.SetAttribute("JXGCFW", dwgc.Parent.Parent.GetValue("Xmxx", "建筑规模"));
                    // The date attributes take the current local date in yyyy-MM-dd form at build
                    // time, not a stored value.
                    O209El_XiMuKZ.SetAttribute("GCBCYQ", System.DateTime.Now.ToString("yyyy-MM-dd"));
                    O209El_XiMuKZ.SetAttribute("JHXKZSJH", "");
                    O209El_XiMuKZ.SetAttribute("GCZJ", dwgc.Parent.Parent.GetValue("Xmxx", "总造价"));
                    O209El_XiMuKZ.SetAttribute("JSZB", dwgc.Parent.Parent.GetValue("Xmxx", "技术指标"));
                    O209El_XiMuKZ.SetAttribute("BJRQ", System.DateTime.Now.ToString("yyyy-MM-dd"));
                    O209El_XiMuKZ.SetAttribute("BJSJ", "");
                    O209El_XiMuKZ.SetAttribute("BGRQ", dwgc.Parent.Parent.GetValue("Xmxx", "编制单位"));
                    O209El_XiMuKZ.SetAttribute("SGYQ", dwgc.Parent.Parent.GetValue("Xmxx", "编制日期"));
                    O209El_XiMuKZ.SetAttribute("JGJGYQ", System.DateTime.Now.ToString("yyyy-MM-dd"));
                }
                else
                {
                    O209El_XiMuKZ.SetAttribute("JZMJ", dwgc.Parent.Parent.GetValue("Tjxx", "总建筑面积"));
                    O209El_XiMuKZ.SetAttribute("GCGK", dwgc.Parent.Parent.GetValue("Tjxx", "工程概况"));
                    O209El_XiMuKZ.SetAttribute("JXGCFW", dwgc.Parent.Parent.GetValue("Tjxx", "建筑规模"));
                    O209El_XiMuKZ.SetAttribute("GCBCYQ", System.DateTime.Now.ToString("yyyy-MM-dd"));
                    O209El_XiMuKZ.SetAttribute("JHXKZSJH", "");
                    O209El_XiMuKZ.SetAttribute("GCZJ", dwgc.Parent.Parent.GetValue("Tjxx", "总造价"));
                    O209El_XiMuKZ.SetAttribute("JSZB", dwgc.Parent.Parent.GetValue("Tjxx", "技术指标"));
                    O209El_XiMuKZ.SetAttribute("BJRQ", System.DateTime.Now.ToString("yyyy-MM-dd"));
                    O209El_XiMuKZ.SetAttribute("BJSJ", "");
                    O209El_XiMuKZ.SetAttribute("BGRQ", dwgc.Parent.Parent.GetValue("Tjxx", "编制单位"));
                    O209El_XiMuKZ.SetAttribute("SGYQ", dwgc.Parent.Parent.GetValue("Tjxx", "编制日期"));
                    O209El_XiMuKZ.SetAttribute("JGJGYQ", System.DateTime.Now.ToString("yyyy-MM-dd"));
                }
                // These three attributes are written empty whichever branch ran.
                O209El_XiMuKZ.SetAttribute("GCWCRQ", "");
                O209El_XiMuKZ.SetAttribute("GCBACS", "");
                O209El_XiMuKZ.SetAttribute("BZ", "");

                O209El_XiMuGC.AppendChild(O209El_XiMuKZ);

                O210El_Zjfs = MainXmL.CreateElement("G211");
                O210El_Zjfs.SetAttribute("XiMuGCGuid", System.Guid.NewGuid().ToString());
                O210El_Zjfs.SetAttribute("BY1", "专业");
                // The value is expected as "start~end". For example, "100~500" gives BY2 "100" and
                // BY3 "500". Text that does not split into exactly two parts, such as "100" or
                // "1~2~3", leaves both attributes empty.
                string strJZMJ = dwgc.Parent.Parent.GetValue("Jsxx", "建筑面积单位");
                string[] arrNeiRong = strJZMJ.Split('~');
                string strMJQS = string.Empty;
                string strMJJS = string.Empty;
                if (arrNeiRong.Length == 2)
                {
                    strMJQS = arrNeiRong[0];
                    strMJJS = arrNeiRong[1];
                }
                O210El_Zjfs.SetAttribute("BY2", strMJQS);
                O210El_Zjfs.SetAttribute("BY3", strMJJS);
                String _Type = String.Empty;
                string strSJFANGSHI = string.Empty;
                if (dwgc != null)
                {
                    // Only the exact text "定额模式" yields "0". Any other value, including an empty
                    // one, gives "1".
                    string strJSMS = dwgc.GetValue("Gcxz", "计算模式");

                    if (strJSMS == "定额模式")
                    {
                        _Type = "0";
                    }
                    else
                    {
                        _Type = "1";
                    }
                    string strSHIGONGFAN = dwgc.GetValue("Gcxz", "计费程序");
                    // Maps the fee program label to a code from 0 to 4. Three spellings of the
                    // third class all map to "2". A label that matches no case leaves ZJFS as an
                    // empty string.
                    switch (strSHIGONGFAN)
                    {
                        case "1.一类工程":
                            strSJFANGSHI = "0";
                            break;

                        case "2.二类工程":
                            strSJFANGSHI = "1";
                            break;

                        case "三类工程":
                        case "3类工程":
                        case "3.三类工程":
                            strSJFANGSHI = "2";
                            break;

                        case "4.措施工程":
                            strSJFANGSHI = "3";
                            break;

                        case "5.其他工程":
                            strSJFANGSHI = "4";
                            break;
                    }
                }
                O210El_Zjfs.SetAttribute("BY4", _Type);
                // These attributes are always written as fixed "0" values, whatever the project
                // data is.
                O210El_Zjfs.SetAttribute("BY5", "0");
                O210El_Zjfs.SetAttribute("ZJFS", strSJFANGSHI);
                O210El_Zjfs.SetAttribute("BY9", "0");
                O210El_Zjfs.SetAttribute("BGFS", "0");
                O210El_Zjfs.SetAttribute("BY6", dwgc.GetValue("Gcxz", "人材机计价费"));
                O210El_Zjfs.SetAttribute("BY7", dwgc.GetValue("Gcxz", "企业管理费"));
                O210El_Zjfs.SetAttribute("BY8", dwgc.GetValue("Gcxz", "利润"));
                O210El_Zjfs.SetAttribute("BY10", "0");
                O210El_Zjfs.SetAttribute("BY14", "0");
                O210El_Zjfs.SetAttribute("BY15", "0");
                O210El_Zjfs.SetAttribute("BY16", "0");
                O210El_Zjfs.SetAttribute("BY17", "0");
                O210El_Zjfs.SetAttribute("BY11", dwgc.GetValue("Gcxz", "安全生产费"));
                O210El_Zjfs.SetAttribute("BY12", dwgc.GetValue("Gcxz", "各阶段文明施工费"));
                O210El_Zjfs.SetAttribute("BY18", Guid.NewGuid().ToString());
                O210El_Zjfs.SetAttribute("Name", "ZiShiZhaoTouBiaoGC");

                O209El_XiMuGC.AppendChild(O210El_Zjfs);

                // If G416 or its Type attribute is missing, the null dereference is caught below
                // and the whole item is dropped. If AppendCategoryNodes fails, it shows its own
                // message and G209 is still returned without a G212.
                AppendCategoryNodes(MainXmL, O209El_XiMuGC, type, dwgc, DanWeiGCXML.SelectSingleNode("G416").Attributes.GetNamedItem("Type").Value);
                return O209El_XiMuGC;
            }
            catch (Exception ex)
            {
                // The message includes UnitProjectNo, so the user can tell which unit project was
                // skipped. Returning null signals that no node exists for it.
                System.Windows.Forms.MessageBox.Show("获取子单位工程信息错误:" + ex.Message + "单位工程号:" + UnitProjectNo + "\n该条工程概预算信息导出失败!", "GC Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Builds a G212 element whose GUID is shared with the writer methods through _Guid. Type 1
        /// writes the civil works category with a summary, and type 2 writes the installation
        /// category. Any other type appends an empty G212.
        /// </summary>
        private bool AppendCategoryNodes(XmlDocument MainXmL, XmlElement item, int type, ZaoJia_Property dwgc = null, string strType = null)
        {
            try
            {
                string _Guid = System.Guid.NewGuid().ToString();
                XmlElement XIMUXXList = MainXmL.CreateElement("G212");
                XIMUXXList.SetAttribute("XiMuGCGuid", _Guid);
                if (type == 1)
                {
                    // FirstOrDefault returns null when no top-level entry has this caption. The
                    // Children access then throws, and the catch returns false.
                    WriteCostItemsWithSummary(dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Caption == "土建部分").Children, MainXmL, XIMUXXList, _Guid, strType);
                };
                if (type == 2)
                {
                    WriteCostItems(dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Caption == "水电安装工程").Children, MainXmL, XIMUXXList, _Guid);
                };
                // Appended even when no items were written, so G209 always gets a G212 once this
                // line is reached.
                item.AppendChild(XIMUXXList);
                return true;
            }
            catch (Exception ex)
            {
                // Returns false after telling the user. The G212 is not appended in that case.
                System.Windows.Forms.MessageBox.Show("获取子单位工程信息错误:" + ex.Message + "单位工程号:" + UnitProjectNo + "\n该条工程费率信息导出失败!", "GC Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
