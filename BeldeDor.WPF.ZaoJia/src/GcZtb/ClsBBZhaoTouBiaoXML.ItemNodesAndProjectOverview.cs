/*
 * Builds parts of a bid XML document for one unit project. AppendItemXml turns a CostItem3 into an
 * HC01_P_1 element with per-quantity cost breakdowns and, for items that IsLittleQd accepts, a
 * DetailsList of matching child entries. CollectNonZeroItems gathers tree items whose Fbcch is
 * nonzero. ShuoMingXX writes a GCGK block and WriteVerificationXml writes a PROJECT_CODE element.
 * AppendItemXml reads and advances the shared currentLevel field, so sequence numbers follow call
 * order, and it needs the document to already hold a ProjectList_XZ node with a varDefineArray
 * attribute. Both public writers show any exception in a message box and return without
 * rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsBBZhaoTouBiaoXML
    {
        #region  单位工程基本信息和分部清单
        /// <summary>
        /// 生成清单项目节点
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AppendItemXml(CostItem3 item, XmlDocument doc, XmlElement parentElement, List<GcZgjclRecord> GetDicZgjcl)
        {
            if (item == null)
                return;

            // Items with Fbcch equal to 0 produce no element and do not advance currentLevel, so
            // they leave no gap in the JCXH numbering.
            if (item.Fbcch == 0)
                return;

            XmlElement eDes = doc.CreateElement("HC01_P_1");
            // JCXH takes the counter's value before the increment further down. For example, with
            // currentLevel at 5 this item gets "5" and the next appended item gets "6".
            eDes.SetAttribute("JCXH", currentLevel.ToString());//序号
            eDes.SetAttribute("ZD_BH", item.Bh);//编号
            // When the parent's Xmlb is "0", the literal "0" is written instead of the parent's
            // Bh. This assumes item.Parent is set.
            eDes.SetAttribute("FBFXM_BH", item.Parent.Xmlb == "0" ? "0" : item.Parent.Bh);//分部分项名称编号
            eDes.SetAttribute("LXBZ", GcDatas.GcDataInitial.IsLittleQd(item,false) ? "1" : "0");//类型标志
            eDes.SetAttribute("ZD_NAME", item.Mc);//名称
            eDes.SetAttribute("QDMS", item.Qdtz);//清单描述
            eDes.SetAttribute("DW", item.Dw);//单位
            // The f0 format rounds the quantity to a whole number, e.g. Yssl 12.6 is written as
            // "13".
            eDes.SetAttribute("GCZL", String.Format("{0:f0}", item.Yssl));//工程量
            eDes.SetAttribute("ZD_DJ", item.IsZd ? String.Format("{0:f2}", item.Zhdj) : "0.00");//单价(综合单价为主）
            eDes.SetAttribute("ZD_HJ", item.IsZd ? String.Format("{0:f2}", item.Zhhj) : "0.00");//总合价(综合单价为主）
            eDes.SetAttribute("ZD_BZ", item.Bz);//备注
            // The code text passed to MapQfidToText comes from the varDefineArray attribute of the
            // first ProjectList_XZ node anywhere in the document. The same value is reused for
            // every child detail below.
            string XmXX_QFCode = doc.SelectSingleNode(".//ProjectList_XZ").Attributes.GetNamedItem("varDefineArray").Value;
            eDes.SetAttribute("BDGC_QD_BH", ClsHFZhaoTouBiaoXML.MapQfidToText(XmXX_QFCode, item.Qfid));
            
            // Each cost component is divided by the actual quantity to give a per-unit figure,
            // e.g. Rgf 120 with Sjgcl 4 gives "30.0000". GetQuantityDivisor returns 1 for a zero
            // quantity, so the raw total is written instead of dividing by zero. Items that are
            // not IsZd get "0.00".
            eDes.SetAttribute("HC3_XH", item.IsZd ? string.Format("{0:f4}", item.Rgf / this.GetQuantityDivisor(item)) : "0.00");
            eDes.SetAttribute("HC4_XH", item.IsZd ? string.Format("{0:f4}", item.Clf / this.GetQuantityDivisor(item)) : "0.00");
            eDes.SetAttribute("HC5_XH", item.IsZd ? string.Format("{0:f4}", item.Jxf / this.GetQuantityDivisor(item)) : "0.00");
            eDes.SetAttribute("HC5_XH1", item.IsZd ? string.Format("{0:f4}", item.Sbf / this.GetQuantityDivisor(item)) : "0.00");
            eDes.SetAttribute("HC7_XH", item.IsZd ? string.Format("{0:f4}", item.Qtgc / this.GetQuantityDivisor(item)) : "0.00");
            eDes.SetAttribute("HC8_XH", item.IsZd ? string.Format("{0:f4}", item.Glf / this.GetQuantityDivisor(item)) : "0.00");
            eDes.SetAttribute("HC15_XH", item.IsZd ? string.Format("{0:f4}", item.Gf / this.GetQuantityDivisor(item)) : "0.00");
            eDes.SetAttribute("HC16_XH", item.IsZd ? string.Format("{0:f4}", item.Lr / this.GetQuantityDivisor(item)) : "0.00");
            eDes.SetAttribute("HC17_XH", item.IsZd ? string.Format("{0:f4}", item.Sj / this.GetQuantityDivisor(item)) : "0.00");
            // A zero Zgf falls back to the item's Zhhj, so ZGF_JE is nonzero whenever the total
            // is.
            eDes.SetAttribute("ZGF_JE", item.IsZd ? (item.Zgf == 0M ? string.Format("{0:f2}", item.Zhhj) : string.Format("{0:f2}", item.Zgf)) : "0.00");//暂估价
            eDes.SetAttribute("YBL", item.IsZd ? "1" : "0");
            // ZC_LX is "1" only when the name is exactly "ZC".
            if (item.Mc == "ZC")
            {
                eDes.SetAttribute("ZC_LX", "1");
            }
            else
            {
                eDes.SetAttribute("ZC_LX", "0");
            }
            eDes.SetAttribute("SHBZ", item.IsDj ? "1" : "0");
            eDes.SetAttribute("JSGS", item.Jsgs);
            eDes.SetAttribute("ZD_BM", item.Code);
            // Incrementing here, after all attributes are set, is what makes JCXH count only
            // written items.
            this.currentLevel += 1;

            XmlElement eDetailsList = doc.CreateElement("DetailsList");
            // IsLittleQd is evaluated again with the same arguments as for LXBZ, so LXBZ "1" and a
            // filled DetailsList go together. Otherwise DetailsList is still appended, but empty.
            if (GcDatas.GcDataInitial.IsLittleQd(item, false))
            {
                foreach (CostItem3 itemDe in item.Children)
                {
                    // A child is exported only when its Mc equals the Bh of some record in
                    // GetDicZgjcl. The first such record is taken and children without a match are
                    // skipped.
                    GcZgjclRecord itemZgjclb = GetDicZgjcl.FirstOrDefault(c1 => c1.Bh == itemDe.Mc);
                    if (itemZgjclb != null)
                    {
                        XmlElement eDE = doc.CreateElement("Detail_item");
                        eDE.SetAttribute("ZD_BH", itemDe.Bh);//编号
                        eDE.SetAttribute("ZD_NAME", itemDe.Mc);//名称
                        eDE.SetAttribute("DW", itemDe.Dw);//单位
                        eDE.SetAttribute("GCZL", String.Format("{0:f0}", itemDe.Yssl));//工程量
                        eDE.SetAttribute("ZD_DJ", String.Format("{0:f2}", itemDe.Zhdj));//单价
                        eDE.SetAttribute("ZD_HJ", String.Format("{0:f2}", itemDe.Zhhj));//合价
                        eDE.SetAttribute("BDGC_QD_BH", ClsHFZhaoTouBiaoXML.MapQfidToText(XmXX_QFCode, itemDe.Qfid));
                        // Unlike the parent's values, child costs are written as totals, not
                        // divided by quantity. Most of them are written only when the child's
                        // Sjgcl is nonzero.
                        eDE.SetAttribute("HC3_XH", String.Format("{0:f4}", itemDe.Rgf));
                        eDE.SetAttribute("HC4_XH", itemDe.Sjgcl != 0M ? String.Format("{0:f4}", itemDe.Clf) : "0.00");
                        eDE.SetAttribute("HC5_XH", itemDe.Sjgcl != 0M ? String.Format("{0:f4}", itemDe.Jxf) : "0.00");
                        eDE.SetAttribute("HC5_XH1", String.Format("{0:f4}", itemDe.Sbf));
                        eDE.SetAttribute("HC7_XH", itemDe.Sjgcl != 0M ? String.Format("{0:f4}", itemDe.Qtgc) : "0.00");
                        eDE.SetAttribute("HC8_XH", itemDe.Sjgcl != 0M ? String.Format("{0:f4}", itemDe.Glf) : "0.00");
                        eDE.SetAttribute("HC15_XH", itemDe.Sjgcl != 0M ? String.Format("{0:f4}", itemDe.Gf) : "0.00");
                        eDE.SetAttribute("HC16_XH", itemDe.Sjgcl != 0M ? String.Format("{0:f4}", itemDe.Lr) : "0.00");
                        eDE.SetAttribute("HC17_XH", itemDe.Sjgcl != 0M ? String.Format("{0:f4}", itemDe.Sj) : "0.00");
                        eDE.SetAttribute("ZGF_JE", String.Format("{0:f4}", itemDe.Zgf));
                        string zgLB = "0";
                        string zgclLB = "0";
                        // ZG_LB is decided from the child's ListRcj entries with RcjLb 1 or 2. A
                        // Zmlb of "101" keeps "0". Otherwise the type is set only if exactly one
                        // such entry exists: RcjLb 1 gives "1", and RcjLb 2 gives "2" for RcjLbMx
                        // 0 or 1 and "3" for 2. For example, entries with RcjLb 1 and 4 count as
                        // one and give "1", while entries with RcjLb 1 and 2 count as two and
                        // leave "0".
                        if (itemDe.Zmlb == "101")
                        {
                            zgclLB = "0";
                        }
                        else if (itemDe.ListRcj.Where(cr => cr.RcjLb <= 2).ToList().Count == 1)
                        {
                            var rcjSel = itemDe.ListRcj.First(cr => cr.RcjLb <= 2);
                            if (rcjSel.RcjLb == 1)
                            {
                                zgclLB = "1";
                            }
                            else if (rcjSel.RcjLb == 2 && (rcjSel.RcjLbMx == 0 || rcjSel.RcjLbMx == 1))
                            {
                                zgclLB = "2";
                            }
                            else if (rcjSel.RcjLb == 2 && rcjSel.RcjLbMx == 2)
                            {
                                zgclLB = "3";
                            }
                            else if (rcjSel.RcjLb == 3)
                            {
                                zgclLB = "4";
                            }
                        }
                        // YBL becomes "1" only when ListRcj holds exactly one entry, and that
                        // entry has RcjLb 2, RcjLbMx 0 to 2 and IsZg set.
                        if (itemDe.ListRcj.Count == 1 && itemDe.ListRcj[0].RcjLb == 2 && (itemDe.ListRcj[0].RcjLbMx == 0 || itemDe.ListRcj[0].RcjLbMx == 1 || itemDe.ListRcj[0].RcjLbMx == 2) && itemDe.ListRcj[0].IsZg)
                        {
                            zgLB = "1";
                        }
                        // The material-type result goes to ZG_LB and the single-entry flag goes to
                        // YBL.
                        eDE.SetAttribute("ZG_LB", zgclLB);
                        eDE.SetAttribute("YBL", zgLB);

                        // AppendMaterialQuantities receives the detail element before it is
                        // attached to DetailsList.
                        AppendMaterialQuantities(doc, eDE, itemDe);
                        eDetailsList.AppendChild(eDE);
                    }
                }
            }
            eDes.AppendChild(eDetailsList);

            // An empty QD_KT element is always added after DetailsList, so every HC01_P_1 has both
            // children in this order.
            XmlElement eDetailsList1 = doc.CreateElement("QD_KT");
            eDes.AppendChild(eDetailsList1);

            // The finished element is attached to the caller's parent only at the end.
            parentElement.AppendChild(eDes);

        }
        #endregion

        #region 计算
        /// <summary>
        /// 递归收集Fbcch不为0的子项
        /// </summary>
        /// <param name="item">上级项目</param>
        /// <param name="rstList">结果集</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CollectNonZeroItems(CostItem3 item, List<CostItem3> rstList)
        {
            // The walk is depth-first in pre-order and the starting item is never added itself. It
            // descends through children whose Fbcch is 0, so their nonzero descendants are still
            // collected. Results are appended to rstList, so reusing a list across calls
            // accumulates entries.
            if (item.Children.Count > 0)
            {
                foreach (CostItem3 itemch in item.Children)
                {
                    if (itemch.Fbcch != 0)
                    {
                        rstList.Add(itemch);
                    }
                    this.CollectNonZeroItems(itemch, rstList);
                }
            }
        }

        /// <summary>
        /// 取数量除数，实际工程量为0时取1
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private decimal GetQuantityDivisor(CostItem3 item)
        {
            // A zero quantity returns 1, so the division leaves the amount unchanged instead of
            // throwing.
            if (item.Sjgcl == 0M)
                return 1M;
            else
                return item.Sjgcl;
        }
        #endregion

        #region 单位工程概况
        /// <summary>
        /// 单位工程概况
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShuoMingXX(XmlDocument MainXML, XmlNode DanWeiGCXML, ObservableCollection<ZaoJia_Property_Xz> DwgcList)
        {
            try
            {
                // GCGK is appended even when no unit is selected, and it is then empty.
                XmlElement eBiaoDuan = MainXML.CreateElement("GCGK");

                // One ZD_XX node is written per selected unit (IsSelected). Its child values are
                // fixed constants.
                foreach (ZaoJia_Property_Xz itemDwgc in DwgcList.Where(c => c.IsSelected))
                {
                    XmlElement eXx = MainXML.CreateElement("ZD_XX");

                    XmlElement eName = MainXML.CreateElement("QTZD_MC");
                    eName.InnerText = "0";
                    eXx.AppendChild(eName);

                    XmlElement ePropertyCode = MainXML.CreateElement("QTZD_LX");
                    ePropertyCode.InnerText = "0";
                    eXx.AppendChild(ePropertyCode);

                    XmlElement eCanShu = MainXML.CreateElement("QTZD_QD");
                    eCanShu.InnerText = "";
                    eXx.AppendChild(eCanShu);

                    eBiaoDuan.AppendChild(eXx);
                }

                DanWeiGCXML.AppendChild(eBiaoDuan);
            }
            catch (System.Exception ex)
            {
                // The exception is reported with UnitProjectCode2 and swallowed, so the caller
                // cannot tell that GCGK was not appended.
                MessageBox.Show("生成xml文件【" + ex.Message + "】失败，在【" + this.UnitProjectCode2 + "】找到失败原因！", "出错", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        #endregion

        #region 校验
        /// <summary>
        /// 校验
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteVerificationXml(XmlDocument MainXML, XmlNode DanWeiGCXML, string strXmmc, string TBR, string TBRNSSBH)
        {
            try
            {
                XmlElement eCheck = MainXML.CreateElement("PROJECT_CODE");

                string Mac = string.Empty;
                HardwareInfo cQiTa = new HardwareInfo();
                Mac = cQiTa.GetMacAddressByWMI();
                // The second lookup runs only when the first returns an empty string.
                if (Mac == "")
                {
                    Mac = cQiTa.GetMacAddressByDos();
                }
                string sDogNum = "";

                sDogNum = Beldedor.Lock.LockCheck.ReadSuoHaoFromDog(1901, 40);
                // The cleaned value from MoveAwayZeroText feeds both the hashed project code and
                // the SUO_HAO attribute, so the two stay consistent.
                sDogNum = Beldedor.Lock.LockCheck.MoveAwayZeroText(sDogNum);
                string strStart = "zaoj";
                // The concatenation order "zaoj", strXmmc, Mac, then sDogNum determines the
                // GetSoftNum input, so changing it changes PROJECT_CODE for the same inputs.
                string strAll = strStart + strXmmc + Mac + sDogNum;
                strAll = GcFuctionHelper.GetSoftNum(strAll);

                eCheck.SetAttribute("TBR", TBR);
                eCheck.SetAttribute("TBRNSSBH", TBRNSSBH);
                eCheck.SetAttribute("PROJECT_CODE", strAll);
                // RELEASE_CODE is a fixed literal, while SOFT_VERSION comes from the global
                // settings.
                eCheck.SetAttribute("RELEASE_CODE", "2016");
                eCheck.SetAttribute("SOFT_VERSION", GlobalZaoJia.gSet.Version.Version);
                eCheck.SetAttribute("SUO_HAO", sDogNum);
                eCheck.SetAttribute("MAC", Mac);

                // PROJECT_CODE is attached only after every lookup succeeds, so a failure in any
                // step leaves the unit node without it.
                DanWeiGCXML.AppendChild(eCheck);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("生成xml文件【" + ex.Message + "】失败，在【" + this.UnitProjectCode2 + "】找到失败原因！", "出错", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        #endregion
    }
}
