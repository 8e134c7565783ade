/*
 * Builds two summary sections of an XML export from one project's data: material rows split by
 * their ifUsed flag into two container elements, then a labour, material and machine summary whose
 * split rows can carry a list of their component materials. Each method creates a container
 * element, adds one child element per qualifying item with values set as prefixed attributes,
 * appends the container to the root node and returns true. Any exception, including one from a
 * null m_ppt, is caught, shown in a message box, and turned into a false return.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsBBZhaoTouBiaoXML
    {
        /// <summary>
        /// Items with ifUsed true go under ARY_CONE_NODE_SXCLHZ and items with ifUsed false under
        /// ARY_CONE_NODE_JXCLHZ. The two loops write the same attributes, except that the second
        /// section has no cl_gg. Numbers use string.Format with the current culture, so the decimal
        /// separator follows that culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AppendZgjclNodes(ref XmlDocument m_XMLDoc, ref XmlElement m_XMLRootNode, int ibb, ZaoJia_Property m_ppt = null)
        {
            try
            {
                var _node0 = m_XMLDoc.CreateElement("ARY_CONE_NODE_SXCLHZ");
                foreach (var item in m_ppt.dwgc_data.gGchz.gDicZgjcl.Where(q => q.ifUsed == true).ToList())
                {
                    var _node1 = m_XMLDoc.CreateElement("ARY_CONE_NODE_SXCLMX");
                    _node0.AppendChild(_node1);
                    _node1.SetAttribute("object:xuhao", item.Xh);
                    // RcjhzListBySl is called again for every item. The first row whose SysID
                    // equals the item's RcjSysID supplies cl_id, and an item with no match gets an
                    // empty cl_id.
                    var _rcjhz = GcDataInitial.RcjhzListBySl(m_ppt).FirstOrDefault(q => q.SysID == item.RcjSysID);
                    if (_rcjhz != null)
                    {
                        _node1.SetAttribute("object:cl_id", _rcjhz.ClID);
                    }
                    else
                    {
                        _node1.SetAttribute("object:cl_id", "");
                    }
                    // Code and name stay as stored only when ibb is 2 and TrimValues is false;
                    // otherwise they are trimmed. For example, " A01 " stays " A01 " with ibb 2,
                    // but becomes "A01" with ibb 1. A null value throws inside Trim and ends in
                    // the catch branch.
                    _node1.SetAttribute("object:cl_bh", (ibb == 2 && TrimValues == false) ? item.Bh : item.Bh.Trim());
                    _node1.SetAttribute("object:cl_mc", (ibb == 2 && TrimValues == false) ? item.Mc : item.Mc.Trim());
                    _node1.SetAttribute("object:cl_gg", item.Gg);
                    _node1.SetAttribute("object:cl_dw", item.Dw);
                    // Quantity keeps four decimals and price and total keep two, so 2.5 becomes
                    // "2.5000" and 3.14159 becomes "3.14".
                    _node1.SetAttribute("object:cl_sl", string.Format("{0:0.0000}", item.Sl));
                    _node1.SetAttribute("object:cl_dj", string.Format("{0:0.00}", item.Dj));
                    _node1.SetAttribute("object:cl_hj", string.Format("{0:0.00}", item.Hj));
                    _node1.SetAttribute("object:cl_bz", item.Bz);
                    _node0.AppendChild(_node1);
                }
                m_XMLRootNode.AppendChild(_node0);

                var _node2 = m_XMLDoc.CreateElement("ARY_CONE_NODE_JXCLHZ");
                foreach (var item in m_ppt.dwgc_data.gGchz.gDicZgjcl.Where(q => q.ifUsed == false).ToList())
                {
                    var _node3 = m_XMLDoc.CreateElement("ARY_CONE_NODE_JXCLMX");
                    _node2.AppendChild(_node3);
                    _node3.SetAttribute("object:xuhao", item.Xh);
                    var _rcjhz = GcDataInitial.RcjhzListBySl(m_ppt).FirstOrDefault(q => q.SysID == item.RcjSysID);
                    if (_rcjhz != null)
                    {
                        _node3.SetAttribute("object:cl_id", _rcjhz.ClID);
                    }
                    else
                    {
                        _node3.SetAttribute("object:cl_id", "");
                    }
                    _node3.SetAttribute("object:cl_bh", (ibb == 2 && TrimValues == false) ? item.Bh : item.Bh.Trim());
                    _node3.SetAttribute("object:cl_mc", (ibb == 2 && TrimValues == false) ? item.Mc : item.Mc.Trim());
                    _node3.SetAttribute("object:cl_dw", item.Dw);
                    _node3.SetAttribute("object:cl_sl", string.Format("{0:0.0000}", item.Sl));
                    _node3.SetAttribute("object:cl_dj", string.Format("{0:0.00}", item.Dj));
                    _node3.SetAttribute("object:cl_hj", string.Format("{0:0.00}", item.Hj));
                    _node3.SetAttribute("object:cl_bz", item.Bz);
                    _node2.AppendChild(_node3);
                }
                // If the second loop throws, the first container is already attached to the root
                // and stays there when false is returned.
                m_XMLRootNode.AppendChild(_node2);

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("加入主材及暂估材料信息节到行货XML文件时,发生异常 " + ex.Message + "\r\n文件每个数据子单位工程序号 " + UnitProjectCode2 + "不再加入工程量清单文件！",
                       "温馨提示：",
                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Only rows flagged IsYongGong or with GouCheng above zero are written. OrderBy sorts them
        /// by RcjLb, keeping the stored order within each category. Bh is always written untrimmed,
        /// while name, spec and unit are trimmed when TrimValues is true. Each boolean flag is
        /// written as "true" or as an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AppendRcjHzNodes(ref XmlDocument m_XMLDoc, ref XmlElement m_XMLRootNode, ZaoJia_Property m_ppt = null)
        {
            try
            {
                var _node4 = m_XMLDoc.CreateElement("ARY_CONE_NODE_RCJHZ");
                var _tagetIsZycl = "";
                currentLevel = 1;
                var _rcjhzList = m_ppt.dwgc_data.gGchz.gDicRcjHz;
                foreach (var item in m_ppt.dwgc_data.gGchz.gDicRcjHz.Where(q => q.IsYongGong == true || q.GouCheng > 0).OrderBy(q => q.RcjLb).ToList())
                {
                    var _node5 = m_XMLDoc.CreateElement("ARY_CONE_NODE_RCJHZMX");
                    _node4.AppendChild(_node5);
                    _node5.SetAttribute("object:cl_id", item.ClID);
                    _node5.SetAttribute("object:cl_bh", item.Bh);
                    _node5.SetAttribute("object:cl_mc", (!TrimValues) ? item.Mc : item.Mc.Trim());
                    _node5.SetAttribute("object:cl_gg", (!TrimValues) ? item.Gg : item.Gg.Trim());
                    _node5.SetAttribute("object:cl_dw", (!TrimValues) ? item.Dw : item.Dw.Trim());
                    _node5.SetAttribute("object:cl_dj", string.Format("{0:0.00}", item.Xxj));
                    _node5.SetAttribute("object:cl_sl", string.Format("{0:0.0000}", item.Sl));
                    _node5.SetAttribute("object:cl_hj", string.Format("{0:0.00}", item.XHj));
                    // A null Cd is written as an empty string rather than omitting the attribute.
                    _node5.SetAttribute("object:cl_cd", item.Cd ?? "");
                    _node5.SetAttribute("object:rcjlb", item.RcjLb.ToString());
                    _node5.SetAttribute("object:isjg", (item.IsJg == true) ? "true" : "");
                    _node5.SetAttribute("object:iszycl", (item.IsZycl == true) ? "true" : "");
                    _node5.SetAttribute("object:iszghj", (item.IsZg == true) ? "true" : "");
                    // sfzybf is "true" only for the pair RcjLb 2 with RcjLbMx 1. RcjLb 2 with
                    // RcjLbMx 3, or RcjLb 1 with RcjLbMx 1, gives "".
                    if (item.RcjLb == 2 && item.RcjLbMx == 1)
                    {
                        _tagetIsZycl = "true";
                    }
                    else
                    {
                        _tagetIsZycl = "";
                    }
                    _node5.SetAttribute("object:sfzybf", _tagetIsZycl);
                    // For a split row, the first Dezc entry whose RcClSysID equals the row's SysID
                    // is taken as the parent. Only its direct children, one level down and
                    // pointing to it through ByFatherSysid, are listed; deeper levels are not
                    // visited.
                    if (item.IsChaiFen == true)
                    {
                        var _firstdezc = m_ppt.dwgc_data.gZhys.gDicDezc.FirstOrDefault(q => q.RcClSysID == item.SysID);
                        if (_firstdezc != null)
                        {
                            var _node7 = m_XMLDoc.CreateElement("object:MX_DZCZHMX");
                            var _child1dezcs = m_ppt.dwgc_data.gZhys.gDicDezc.Where(q => q.Level == _firstdezc.Level + 1 && q.ByFatherSysid == _firstdezc.SysID).ToList();
                            foreach (var item1 in _child1dezcs)
                            {
                                // A child is skipped when it has no usable material id ("-1" or
                                // empty) or its quantity Sjsl is zero.
                                if (item1.ClID == "-1" || item1.ClID == "") continue;
                                if (item1.Sjsl == 0) continue;
                                var _node8 = m_XMLDoc.CreateElement("object:DZCMX");
                                _node8.SetAttribute("object:cl_id", item1.ClID);
                                _node8.SetAttribute("object:cl_sl", string.Format("{0:0.0000}", item1.Sjsl));
                                _node7.AppendChild(_node8);
                            }
                            // The wrapper is attached only when at least one child passed the
                            // filters, so a split row whose children were all skipped gets no
                            // empty MX_DZCZHMX element.
                            if (_node7.ChildNodes.Count > 0)
                            {
                                _node5.AppendChild(_node7);
                            }
                        }
                    }
                }

                m_XMLRootNode.AppendChild(_node4);

                return true;
            }
            catch (Exception ex)
            {
                // As in the material method, the message names UnitProjectCode2, and nothing from
                // this section reaches the root because the container is appended only after the
                // loop.
                MessageBox.Show("加入人材机信息节到行货XML文件时,发生异常 " + ex.Message + "\r\n文件每个数据子单位工程序号 " + UnitProjectCode2 + "不再加入工程量清单文件！",
                       "温馨提示：",
                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
