/*
 * Imports one unit project from a bid XML document into a ZaoJia_Property. RecZB finds the unit
 * project node whose identifying attribute equals the requested number. It then runs
 * ReadUnitProjectInfo, LoadRcjItems and ImportDivisionQuantities on that node in that order,
 * stopping at the first false, and calls ApplyBidInvitationData only when BzdeFlag is off.
 * LoadFeeItems walks fee-item nodes recursively, and LoadAcceptanceDezc and AddMainMaterialDezc
 * attach CostItem rows to a CostItem3. Each CostItem3 created here takes the next value of the
 * shared dwgc.dwgc_data.Ysid counter, and its CostItem rows copy that Ysid to link back to it.
 */
using System;
using System.Windows;
using System.Xml;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using Beldedor.CLPrice.Model;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsZhaoTouBiaoXML
    {
        #region 招标投标XML
        /// <summary>
        /// 招标投标XML
        /// </summary>
        /// <param name="MainXmL">XML文件</param>
        /// <param name="StrDWGCBH">编号</param>
        /// <param name="nType">类型</param>
        /// <param name="dwgc">工程类</param>
        /// <returns>是否成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RecZB(XmlDocument MainXmL, string StrDWGCBH, int nType, ZaoJia_Property dwgc)
        {
            // Any exception from the lookup or the import steps ends up in the catch below, which
            // shows it with ProjectNumber and returns false.
            try
            {
                XmlNode b = null;//单位工程树节点
                XmlNode c = null;//单位工程树节点子一级
                XmlNode d = null;//单位工程树节点子二级
                bool blnFind = false;
                // SelectSingleNode returns null when nothing matches, so the ChildNodes access
                // below would throw and be handled by the catch.
                b = MainXmL.SelectSingleNode(StringTable.StringLookup.GetString(63804));
                // The 1-based counter with Item(i - 1) visits every child in document order. Only
                // children with the matching element name are searched for the unit project.
                for (int i = 1; i <= b.ChildNodes.Count; i++)
                {
                    c = b.ChildNodes.Item(i - 1);
                    if (c.Name == StringTable.StringLookup.GetString(63822))
                    {
                        for (int j = 1; j <= c.ChildNodes.Count; j++)
                        {
                            d = c.ChildNodes.Item(j - 1);
                            // GetNamedItem returns null for a missing attribute, so a child
                            // without it throws here rather than being skipped.
                            if (d.Attributes.GetNamedItem(StringTable.StringLookup.GetString(63866)).Value == StrDWGCBH)
                            {
                                blnFind = true;
                                // This break leaves only the inner loop. The check below also
                                // leaves the outer loop, so d stays on the matched node and a
                                // later group cannot overwrite it.
                                break;
                            }
                        }
                    }
                    if (blnFind == true)
                    {
                        break;
                    }
                }
                // When nothing matched, d may still hold the last node visited, so the flag
                // decides and not d.
                if (blnFind == false)
                {
                    // nType 2 picks a different message suffix. Both branches warn and return
                    // false.
                    if (nType == 2)
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(161312) + ProjectNumber + StringTable.StringLookup.GetString(161330), StringTable.StringLookup.GetString(13110), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(161312) + ProjectNumber + StringTable.StringLookup.GetString(161392), StringTable.StringLookup.GetString(13110), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    return false;
                }

                // The node is passed by ref to each step, so a step that reassigns it changes the
                // node the next step receives.
                var node = d;
                // The first step that returns false stops the import, and values written by
                // earlier steps stay in dwgc.
                if (ReadUnitProjectInfo(ref node, dwgc) == false)
                {
                    return false;
                }
                if (LoadRcjItems(ref node, dwgc) == false)
                    return false;
                if (ImportDivisionQuantities(ref node, nType, dwgc) == false)
                {
                    return false;
                }
                // With BzdeFlag set, the bid invitation data is not applied.
                if (!BzdeFlag)
                    ApplyBidInvitationData(dwgc);

                // gDicIsCal is set only after every step has succeeded.
                dwgc.dwgc_data.gDicIsCal = true;
                return true;
            }
            catch (Exception er)
            {
                // The message adds ProjectNumber to the exception text.
                MessageBox.Show(StringTable.StringLookup.GetString(61144) + er.Message + StringTable.StringLookup.GetString(158812) + ProjectNumber + StringTable.StringLookup.GetString(158828), StringTable.StringLookup.GetString(25926), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion
        #region 工程基本信息处理
        /// <summary>
        /// 工程基本信息处理
        /// </summary>
        /// <param name="node">单位工程节点</param>
        /// <param name="dwgc">工程类</param>
        /// <returns>是否成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadUnitProjectInfo(ref XmlNode node, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode d = null;
                d = node;
                // A null node writes nothing but still returns true.
                if (d != null)
                {

                    // All three values go under the same group key. The first is the attribute
                    // RecZB matched on, and the second and third keys both receive the same other
                    // attribute.
                    dwgc.SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(69886), d.Attributes.GetNamedItem(StringTable.StringLookup.GetString(63866)).Value);
                    dwgc.SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(96920), d.Attributes.GetNamedItem(StringTable.StringLookup.GetString(63854)).Value);
                    dwgc.SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(23770), d.Attributes.GetNamedItem(StringTable.StringLookup.GetString(63854)).Value);
                }
                return true;
            }
            catch (Exception er)
            {
                // A missing attribute throws and is reported here as a false result.
                MessageBox.Show(StringTable.StringLookup.GetString(61144) + er.Message + StringTable.StringLookup.GetString(158812) + ProjectNumber + StringTable.StringLookup.GetString(158952), StringTable.StringLookup.GetString(25926), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion
        #region 费用项目处理
        /// <summary>
        /// 费用项目处理
        /// </summary>
        /// <param name="xmlNode">XML节点</param>
        /// <param name="dwgc">工程类</param>
        /// <param name="nDpth">节点层数比如子级为1</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadFeeItems(XmlNode xmlNode, ZaoJia_Property dwgc = null, int nDpth = 2)
        {
            XmlNode b = null;//费用项目一级
            XmlNode c = null;//费用项目二级
            // A node with no children returns at once, which ends the recursion at leaf nodes.
            if (xmlNode.ChildNodes.Count < 1) return;
            // Children are recorded one level deeper, so with the default of 2 the direct children
            // of xmlNode get Fbcch 2 and their children get 3.
            var nDpth1 = nDpth + 1;
            for (int i = 1; i <= xmlNode.ChildNodes.Count; i++)
            {
                // Only children with this element name become fee items. Other children are
                // skipped here, though acceptance children are read below when m_BolJieShouDezc is
                // set.
                if (xmlNode.ChildNodes.Item(i - 1).Name == StringTable.StringLookup.GetString(166214))
                {
                    b = xmlNode.ChildNodes.Item(i - 1);
                    CostItem3 zhys = new CostItem3();
                    // The counter is incremented before it is assigned, so if Ysid was 10 this
                    // item gets 11.
                    dwgc.dwgc_data.Ysid++;
                    zhys.Ysid = dwgc.dwgc_data.Ysid;
                    zhys.Bh = b.Attributes.GetNamedItem(StringTable.StringLookup.GetString(78306)).Value;
                    zhys.Mc = b.Attributes.GetNamedItem(StringTable.StringLookup.GetString(78316)).Value;
                    zhys.Zhmc = zhys.Mc;
                    zhys.Dw = b.Attributes.GetNamedItem(StringTable.StringLookup.GetString(67764)).Value;
                    zhys.Yssl = b.Attributes.GetNamedItem(StringTable.StringLookup.GetString(78328)).Value.StringToDecimal();
                    zhys.Zhdj = b.Attributes.GetNamedItem(StringTable.StringLookup.GetString(78366)).Value.StringToDecimal();
                    zhys.Zhhj = b.Attributes.GetNamedItem(StringTable.StringLookup.GetString(79652)).Value.StringToDecimal();
                    zhys.Qdlb = 0;
                    zhys.Bz = b.Attributes.GetNamedItem(StringTable.StringLookup.GetString(34374)).Value;
                    zhys.Fbcch = nDpth;
                    // The item is added before the recursion below, so the list holds each parent
                    // ahead of its descendants.
                    dwgc.dwgc_data.gZhys.gDicFbfx.Add(zhys);
                    // Only a leaf with this unit and a nonzero total gets its total copied as text
                    // into Jsgs, so a Zhhj of 150.5 becomes "150.5".
                    if (zhys.Dw == StringTable.StringLookup.GetString(79278) && b.ChildNodes.Count == 0 && zhys.Zhhj != 0)
                    {
                        zhys.Jsgs = zhys.Zhhj.ToString();
                    }
                    //是否锁定
                    if (b.Attributes.GetNamedItem(StringTable.StringLookup.GetString(162226)).Value == StringTable.StringLookup.GetString(44696))
                    {
                        // The attribute tested for the lock is the same one stored as Jsjc on the
                        // next line.
                        zhys.IsZd = true;
                    }
                    //计算基础
                    zhys.Jsjc = b.Attributes.GetNamedItem(StringTable.StringLookup.GetString(162226)).Value;
                    // The recursion runs before the acceptance loop, so b's nested fee items come
                    // before its acceptance entries in the list.
                    LoadFeeItems(b, dwgc, nDpth1);
                    // Acceptance entries are read only when m_BolJieShouDezc is true. Otherwise
                    // these children are ignored.
                    if (m_BolJieShouDezc == true)
                    {
                        //质量验收
                        for (int j = 1; j <= b.ChildNodes.Count; j++)
                        {
                            if (b.ChildNodes.Item(j - 1).Name == StringTable.StringLookup.GetString(162200))
                            {
                                c = b.ChildNodes.Item(j - 1);
                                CostItem3 zhys1 = new CostItem3();
                                dwgc.dwgc_data.Ysid++;
                                zhys1.Ysid = dwgc.dwgc_data.Ysid;
                                zhys1.Bh = c.Attributes.GetNamedItem(StringTable.StringLookup.GetString(77876)).Value;
                                zhys1.Mc = c.Attributes.GetNamedItem(StringTable.StringLookup.GetString(162214)).Value;
                                zhys1.Zhmc = zhys1.Mc;
                                zhys1.Dw = c.Attributes.GetNamedItem(StringTable.StringLookup.GetString(67764)).Value;
                                zhys1.Yssl = c.Attributes.GetNamedItem(StringTable.StringLookup.GetString(78328)).Value.StringToDecimal();
                                zhys1.Qdlb = 0;
                                zhys1.Bz = c.Attributes.GetNamedItem(StringTable.StringLookup.GetString(34374)).Value;
                                // Acceptance entries always get Fbcch 0, not the current depth.
                                zhys1.Fbcch = 0;
                                //计算基础
                                zhys1.Jsjc = c.Attributes.GetNamedItem(StringTable.StringLookup.GetString(162226)).Value;
                                dwgc.dwgc_data.gZhys.gDicFbfx.Add(zhys1);
                                // The entry is already in the list with its Ysid, so the sub-items
                                // added next link to it.
                                LoadAcceptanceDezc(dwgc, c, zhys1);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region 质量验收处理
        /// <summary>
        /// 质量验收处理
        /// </summary>
        /// <param name="dwgc">工程类</param>
        /// <param name="xmlNodeDJ">xml节点</param>
        /// <param name="zhyse">质量验收</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadAcceptanceDezc(ZaoJia_Property dwgc, XmlNode xmlNodeDJ, CostItem3 zhyse)
        {
            XmlNode d = null;//定额子项
            var gcDataOperate = new ZaoJia.Models.GcDatas.GcDataOperate();
            // With BzdeFlag set and a non-empty ProjectCode, sub-items come from the database and
            // the XML children are not read.
            if (BzdeFlag && !string.IsNullOrEmpty(ProjectCode))
            {
                gcDataOperate.AddGjItemsFromDb(XmProjectData, dwgc, ProjectCode, HardwareInfo.MingChengChuLi(zhyse.Bh), zhyse, 1, null);
            }
            else
            {
                if (xmlNodeDJ != null)
                {
                    // Every non-null child becomes a CostItem whatever its element name. There is
                    // no try here, so a missing attribute throws to the caller.
                    for (int i = 1; i <= xmlNodeDJ.ChildNodes.Count; i++)
                    {
                        d = xmlNodeDJ.ChildNodes.Item(i - 1);
                        if (d != null)
                        {
                            CostItem dezc = new CostItem();
                            dezc.Ysid = zhyse.Ysid;
                            dezc.ClID = d.Attributes.GetNamedItem(StringTable.StringLookup.GetString(166676)).Value;
                            // When m_InttbBzJk is 1, or Yssl is zero, the file amount is stored as
                            // it stands, with no division by Yssl.
                            if (m_InttbBzJk == 1 || zhyse.Yssl == 0)
                            {
                                dezc.Sl = d.Attributes.GetNamedItem(StringTable.StringLookup.GetString(166766)).Value.StringToDecimal();
                            }
                            else
                            {
                                // When m_InttbBzJk is not 1, the file amount is turned into a
                                // per-unit amount by dividing by the acceptance entry's Yssl and
                                // rounding to PreZCSl places. For example, 12 over a Yssl of 4
                                // gives 3.
                                dezc.Sl = decimal.Round(d.Attributes.GetNamedItem(StringTable.StringLookup.GetString(166766)).Value.StringToDecimal() / zhyse.Yssl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                            }
                            // Desl starts equal to Sl.
                            dezc.Desl = dezc.Sl;
                            dwgc.dwgc_data.gZhys.gDicDezc.Add(dezc);
                        }
                    }
                }
            }
        }
        #endregion

        #region 主材定额处理
        /// <summary>
        /// 主材定额处理
        /// </summary>
        /// <param name="dwgc">工程类</param>
        /// <param name="zhyse">质量验收</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddMainMaterialDezc(ZaoJia_Property dwgc, CostItem3 zhyse)
        {
            // The matcher carries zhyse. The stricter MatchesBhAndMc is tried first, and
            // ContainsBhAndMc is used only when that finds nothing.
            var matcher = new BhMcMatcher();
            matcher.zhysde = zhyse;
            RcjRecord shizjHz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(matcher.MatchesBhAndMc);
            if (shizjHz == null)
            {
                shizjHz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(matcher.ContainsBhAndMc);
            }
            // When neither match finds a record, no CostItem is added.
            if (shizjHz != null)
            {
                CostItem dezc = new CostItem();
                dezc.Ysid = matcher.zhysde.Ysid;
                dezc.ClID = shizjHz.ClID;
                // The quantity is fixed at 1 rather than read from the matched record.
                dezc.Sl = 1;
                dezc.Desl = dezc.Sl;
                dwgc.dwgc_data.gZhys.gDicDezc.Add(dezc);
            }
        }
        #endregion
    }
}
