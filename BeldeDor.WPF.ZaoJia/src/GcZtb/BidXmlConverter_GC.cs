/*
 * Writes a unit project's bid data into XML and into its property object. AppendSummaryNodes makes
 * nine passes over zhys.ListRcj, each filtered by a DelegateCache predicate, and adds one Rclj
 * element with a ClID and a two-decimal Sl for each group or row that survives. Four passes take
 * grouped sums from DelegateCache; four take row quantities from ComputeQuantity or
 * ComputeLeafQuantity, which walk the PbParent chain recursively; one writes XHj directly. RecZB
 * finds the matching DWGC node under /GjclFl/tbs, copies its attributes with ApplyNodeAttributes,
 * then runs the loaders in a fixed order. RecZB and ApplyNodeAttributes catch any exception, show
 * it in a message box and return false.
 */
using System;
using System.Linq;
using System.Windows;
using ZuoJia = BeldeDor.WPF.ZaoJia.Models;
using ZuoJia_Common = BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Xml;

/// <summary>
/// 造价工程投标报价数据接口
/// </summary>
namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class BidXmlConverter
    {
        /// <summary>
        /// 获取单位工程投标报价用到的所有数据
        /// </summary>
        private void AppendSummaryNodes(XmlDocument xmlDoc, XmlElement targetparentnode, CostItem3 zhys)
        {
            // One rcljNode variable is reused for every Rclj element across all passes.
            XmlElement rcljNode = null;
            XmlElement rcljgzsNode = null;

            // Rcljgzs is appended before any row is checked, so it stays in the document as an
            // empty element when every pass skips everything.
            rcljgzsNode = xmlDoc.CreateElement("Rcljgzs");
            targetparentnode.AppendChild(rcljgzsNode);

            // Passes append to the same parent in the order written and nothing merges them, so
            // one ClID can appear in several Rclj elements.
            foreach (var item in zhys.ListRcj.Where(DelegateCache.Instance.IsTopLevelLeaf).GroupBy(DelegateCache.Instance.ToDezcKey).Select(DelegateCache.Instance.ToSjslGroupSum))
            {
                // A group is dropped when its ClID is the excluded literal or empty, or when its
                // summed quantity is exactly zero.
                if (item.Key.ClID == "假偬" || item.Key.ClID == "" || item.sl == 0)
                {
                    continue;
                }

                rcljNode = xmlDoc.CreateElement("Rclj");
                rcljgzsNode.AppendChild(rcljNode);

                rcljNode.SetAttribute("ClID", item.Key.ClID);
                // f2 formats the decimal to two places with the current culture, so a nonzero sum
                // such as 0.004 passes the zero test and is written as 0.00.
                rcljNode.SetAttribute("Sl", string.Format("{0:f2}", item.sl));
            }
            var _Rcljgz = zhys.ListRcj.Where(DelegateCache.Instance.IsLevelOneNeedsSplit);
            foreach (CostItem item in _Rcljgz)
            {
                if (item.ClID == "假偬" || item.ClID == "") { continue; }
                // Tag 2 makes the root of the PbParent chain use its own Sjsl without multiplying
                // by DeParent.Sjgcl.
                decimal sl = ComputeQuantity(item, 2);
                if (sl == 0) { continue; }
                rcljNode = xmlDoc.CreateElement("Rclj");
                rcljgzsNode.AppendChild(rcljNode);
                rcljNode.SetAttribute("ClID", item.ClID);
                rcljNode.SetAttribute("Sl", string.Format("{0:f2}", sl));
            }

            foreach (var item in zhys.ListRcj.Where(DelegateCache.Instance.IsLevelTwoLeaf).GroupBy(DelegateCache.Instance.ToDezcKeyForSum).Select(DelegateCache.Instance.ToSjslGroupSumTwo))
            {
                if (item.Key.ClID == "假偬" || item.Key.ClID == "" || item.sl == 0)
                {
                    continue;
                }

                rcljNode = xmlDoc.CreateElement("Rclj");
                rcljgzsNode.AppendChild(rcljNode);

                rcljNode.SetAttribute("ClID", item.Key.ClID);
                rcljNode.SetAttribute("Sl", string.Format("{0:f2}", item.sl));
            }
            _Rcljgz = zhys.ListRcj.Where(DelegateCache.Instance.IsLevelTwoParentOrSplit);
            foreach (CostItem item in _Rcljgz)
            {
                if (item.ClID == "假偬" || item.ClID == "") { continue; }
                // ComputeLeafQuantity returns 0 unless every split ancestor has PbLb 3, and such
                // rows are dropped by the zero test below.
                decimal sl = ComputeLeafQuantity(item, 2);
                if (sl == 0) { continue; }
                rcljNode = xmlDoc.CreateElement("Rclj");
                rcljgzsNode.AppendChild(rcljNode);
                rcljNode.SetAttribute("ClID", item.ClID);
                rcljNode.SetAttribute("Sl", string.Format("{0:f2}", sl));
            }

            foreach (var item in zhys.ListRcj.Where(DelegateCache.Instance.IsSplitLeafWithAmount).GroupBy(DelegateCache.Instance.ToDezcKeyWithSplit).Select(DelegateCache.Instance.ToSplitGroupSum))
            {
                if (item.Key.ClID == "假偬" || item.Key.ClID == "" || item.sl == 0)
                {
                    continue;
                }

                rcljNode = xmlDoc.CreateElement("Rclj");
                rcljgzsNode.AppendChild(rcljNode);

                rcljNode.SetAttribute("ClID", item.Key.ClID);
                rcljNode.SetAttribute("Sl", string.Format("{0:f2}", item.sl));
            }

            foreach (var item in zhys.ListRcj.Where(DelegateCache.Instance.IsNonSplitLeaf).GroupBy(DelegateCache.Instance.ToDezcKeyWithFlag).Select(DelegateCache.Instance.ToNonSplitGroupSum))
            {
                if (item.Key.ClID == "假偬" || item.Key.ClID == "" || item.sl == 0)
                {
                    continue;
                }

                rcljNode = xmlDoc.CreateElement("Rclj");
                rcljgzsNode.AppendChild(rcljNode);

                rcljNode.SetAttribute("ClID", item.Key.ClID);
                rcljNode.SetAttribute("Sl", string.Format("{0:f2}", item.sl));
            }
            _Rcljgz = zhys.ListRcj.Where(DelegateCache.Instance.IsSplitChildLeaf);
            foreach (CostItem item in _Rcljgz)
            {
                if (item.ClID == "假偬" || item.ClID == "") { continue; }
                decimal sl = ComputeQuantity(item, 2);
                if (sl == 0) { continue; }
                rcljNode = xmlDoc.CreateElement("Rclj");
                rcljgzsNode.AppendChild(rcljNode);
                rcljNode.SetAttribute("ClID", item.ClID);
                rcljNode.SetAttribute("Sl", string.Format("{0:f2}", sl));
            }

            _Rcljgz = zhys.ListRcj.Where(DelegateCache.Instance.IsNonSplitChildLeaf);
            foreach (CostItem item in _Rcljgz)
            {
                if (item.ClID == "假偬" || item.ClID == "") { continue; }
                decimal sl = ComputeQuantity(item, 2);
                if (sl == 0) { continue; }
                rcljNode = xmlDoc.CreateElement("Rclj");
                rcljgzsNode.AppendChild(rcljNode);
                rcljNode.SetAttribute("ClID", item.ClID);
                rcljNode.SetAttribute("Sl", string.Format("{0:f2}", sl));
            }

            // These rows are not grouped, and the zero test uses Sjsl while the written Sl comes
            // from XHj.
            foreach (CostItem item in zhys.ListRcj.Where(DelegateCache.Instance.IsDezcWdOrSpecial))
            {
                if (item.ClID == "假偬" || item.ClID == "" || item.Sjsl == 0)
                {
                    continue;
                }

                rcljNode = xmlDoc.CreateElement("Rclj");
                rcljgzsNode.AppendChild(rcljNode);

                rcljNode.SetAttribute("ClID", item.ClID);
                rcljNode.SetAttribute("Sl", string.Format("{0:f2}", item.XHj));
            }
        }
        /// <summary>
        /// 获取实际数量
        /// </summary>
        private decimal ComputeQuantity(CostItem Base, int tag = 1)
        {
            decimal sl = 0;
            // With no PbParent the item is the chain root. Tag 1 scales Sjsl by DeParent.Sjgcl,
            // and any other tag uses Sjsl alone. For example, Sjsl 0.5 with Sjgcl 10 gives
            // Round(5) for tag 1 and Round(0.5) for tag 2.
            if (Base.PbParent == null)
            {
                if (tag == 1)
                {
                    return ZuoJia_Common.MathExtension.Round(Base.Sjsl * Base.DeParent.Sjgcl, ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
                else
                {
                    return ZuoJia_Common.MathExtension.Round(Base.Sjsl, ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
            }
            else if (Base.PbParent != null)
            {
                // Each level checks its parent's IsChaiFen, so the result is 0 unless every
                // ancestor, the root included, is marked IsChaiFen.
                if (!Base.PbParent.IsChaiFen)
                {
                    return 0;
                }
                else
                {
                    // The parent is computed with the same tag and then multiplied. A child with
                    // Sjsl 1.5 under a split root with Sjsl 2 and tag 2 gives Round(1.5 ×
                    // Round(2)), which is 3 before rounding. Rounding is applied at every level.
                    return ZuoJia_Common.MathExtension.Round(Base.Sjsl * ComputeQuantity(Base.PbParent, tag), ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
            }

            return sl;
        }
        /// <summary>
        /// 新获取实际数量
        /// </summary>
        private decimal ComputeLeafQuantity(CostItem Base, int tag = 1)
        {
            decimal sl = 0;
            if (Base.PbParent == null)
            {
                if (tag == 1)
                {
                    return ZuoJia_Common.MathExtension.Round(Base.Sjsl * Base.DeParent.Sjgcl, ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
                else
                {
                    return ZuoJia_Common.MathExtension.Round(Base.Sjsl, ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
            }
            else if (Base.PbParent != null)
            {
                // Matches ComputeQuantity for a root and for a non-split parent.
                if (!Base.PbParent.IsChaiFen)
                {
                    return 0;
                }
                else
                {
                    // Each split parent must also have PbLb 3. A child under a split parent with
                    // PbLb 2 returns 0 here, while ComputeQuantity would return Sjsl times the
                    // parent's quantity.
                    if (Base.PbParent.PbLb == 3)
                    {
                        return ZuoJia_Common.MathExtension.Round(Base.Sjsl * ComputeLeafQuantity(Base.PbParent, tag), ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            return sl;
        }

        /// <summary>
        /// 记录当前单位工程相关的招投标数据到投标书中
        /// </summary>
        /// <param name="nType">0:投标报价数据;1:最高限价数据</param>
        public bool RecZB(XmlDocument MainXmL, string StrDWGCBH, int nType, ZuoJia.ZaoJia_Property dwgc)
        {
            XmlNode oNode_StrDWGCBH;
            XmlNode oNode_TBS = null;
            XmlNode oNode_TBS_Wjzgc = null;
            XmlNode oNode_TBS_DWGC = null;
            bool bExist = false;

            try
            {
                #region 判断是否已经打开当前单位工程

                // If there is no tbs node this is null, and the Count below throws. The catch at
                // the end of the method reports that error.
                oNode_TBS = MainXmL.SelectSingleNode("/GjclFl/tbs");

                // The loop counts from 1 and reads Item(itbs - 1), so every child of tbs is
                // visited; only children named Wjzgc are searched.
                for (int itbs = 1; itbs <= oNode_TBS.ChildNodes.Count; itbs++)
                {
                    oNode_TBS_Wjzgc = oNode_TBS.ChildNodes.Item(itbs - 1);

                    if (oNode_TBS_Wjzgc.Name == "Wjzgc")
                    {
                        for (int idwgc = 1; idwgc <= oNode_TBS_Wjzgc.ChildNodes.Count; idwgc++)
                        {
                            oNode_TBS_DWGC = oNode_TBS_Wjzgc.ChildNodes.Item(idwgc - 1);

                            // A DWGC child without a DWGCBH attribute makes GetNamedItem return
                            // null. Reading Value then throws, and the catch below reports it.
                            if (oNode_TBS_DWGC.Attributes.GetNamedItem("DWGCBH").Value == StrDWGCBH)
                            {
                                bExist = true;
                                break;
                            }
                        }
                    }
                    // The inner break only leaves the idwgc loop. This check leaves the outer loop
                    // too, so oNode_TBS_DWGC still holds the matched node afterwards.
                    if (bExist)
                        break;
                }

                if (!bExist)
                {
                    // Both messages show ProjectCode, not StrDWGCBH. nType 2 picks the
                    // basic-information wording, and every other value picks the indicator
                    // wording.
                    if (nType == 2)
                    {
                        System.Windows.Forms.MessageBox.Show("您还没有打开单位工程:" + ProjectCode + "，无法导入此单位工程基本信息。", "温馨提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("您还没有打开单位工程:" + ProjectCode + "，无法导入此单位工程指标信息。", "温馨提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }

                    return false;
                }

                #endregion 判断是否已经打开当前单位工程

                #region 记录单位工程的基本信息【单位名称】

                // The matched DWGC node is passed by ref to each loader that follows, and
                // ExportLevel is set to 1 before any of them runs.
                oNode_StrDWGCBH = oNode_TBS_DWGC;

                ExportLevel = 1;

                // A false return here stops the method before any indicator data is loaded.
                if (!ApplyNodeAttributes(ref oNode_StrDWGCBH, dwgc))//dwgc
                    return false;

                #endregion 记录单位工程的基本信息【单位名称】

                #region 记录当前单位工程指标信息
                // The order is fixed: items, then provisional materials, then equipment; the first step that
                // returns false stops the rest.
                if (!LoadDivisionItems(ref oNode_StrDWGCBH, nType, dwgc))//dwgc
                    return false;
                if (!LoadProvisionalMaterials(ref oNode_StrDWGCBH, dwgc))//dwgc
                    return false;
                if (!LoadEquipmentItems(ref oNode_StrDWGCBH, dwgc))//dwgc
                    return false;

                // Only nType 1 adds the labour, material and machine summary.
                if (nType == 1)//最高投标限价带人材机信息
                    if (!LoadRcjSummary(ref oNode_StrDWGCBH, dwgc))//dwgc
                        return false;
                // These two steps run only after every loader has succeeded. gDicIsCal is set to
                // true even when SkipRebuild skips RefreshGcData.
                if (!SkipRebuild) RefreshGcData(dwgc);
                dwgc.dwgc_data.gDicIsCal = true;
                #endregion 记录当前单位工程指标信息
                return true;
            }
            catch (Exception exp)
            {
                // Exceptions thrown inside the loaders or RefreshGcData also reach this handler,
                // which reports the failure under ProjectCode.
                System.Windows.Forms.MessageBox.Show("记录招投标数据失败，错误原因：" + exp.Message + "。\r\n "
                    + "单位工程序号为：" + ProjectCode + "，招投标数据失败。", "温馨提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                return false;
            }
        }

        /// <summary>
        /// 记录单位工程的基本信息						
        /// 【单位名称】
        /// </summary>
        private bool ApplyNodeAttributes(ref XmlNode oNode_StrDWGCBH, ZuoJia.ZaoJia_Property dwgc = null)
        {
            // dwgc defaults to null but is used without a check. A null dwgc with a non-null node
            // throws, and the catch reports it.
            try
            {
                XmlNode oNode_DWJBXX;

                oNode_DWJBXX = oNode_StrDWGCBH;

                // A null node writes nothing and still returns true.
                if (oNode_DWJBXX != null)
                {
                    // DWGCBH is copied as it is. The DWGCMC attribute value is written to both
                    // DWGCXH and DWMC. A missing attribute throws when Value is read.
                    dwgc.SetValue("DWGC_DWJBXX", "DWGCBH", oNode_DWJBXX.Attributes.GetNamedItem("DWGCBH").Value);
                    dwgc.SetValue("DWGC_DWJBXX", "DWGCXH", oNode_DWJBXX.Attributes.GetNamedItem("DWGCMC").Value);
                    dwgc.SetValue("DWGC_DWJBXX", "DWMC", oNode_DWJBXX.Attributes.GetNamedItem("DWGCMC").Value);
                }

                return true;
            }
            catch (Exception exp)
            {
                // Shows the same message as RecZB's handler and returns false, so RecZB stops
                // before the loaders run.
                System.Windows.Forms.MessageBox.Show("记录招投标数据失败，错误原因：" + exp.Message + "。\r\n "
                     + "单位工程序号为：" + ProjectCode + "，招投标数据失败。", "温馨提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                return false;
            }
        }
    }
}
