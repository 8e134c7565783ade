/*
 * Imports one unit project from an XML node into a ZaoJia_Property and the shared project data.
 * RecZB is the entry point. It first reads the header attributes, which maps the pricing-basis
 * text to a two-digit code and sets the project category once per instance. It then runs the bill,
 * measure, quota, data-sheet and unit-works imports in a fixed order, and these steps share two
 * running counters. Instance fields carry context such as the unit serial used in error messages,
 * and constructor arguments set private behaviour flags. Failures are shown in a message box and
 * reported as false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Xml;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// XML文件操作库
    /// </summary>
    public partial class ClsZhaoTouBiaoXML
    {
        public string UnitProjectCode;//单位工程编号
        public string UnitProjectName;//单位工程名称
        public string strProjectName;//已经去掉招投标文件后缀的项目名称
        public string StrZY;//专业名称
        public string StrXMBH;//项目编号
        public string StrXMMC;//项目名称
        public string StrXXMMC;//项目名称
        public string UnitProjectSerial;//单位工程序号
        public string m_StrMacAddress;//硬件加密Mac码
        public string m_StrDogNum;//加密狗号
        public string StrSoftName;//软件全称
        /// <summary>
        /// Starts at 1 in the constructor.
        /// </summary>
        public int m_InttbBzJk;//按接口执行那个标准库的标记值
        public bool IncludeQuotaItems;   // 使用了标准的IEC文件，不需要进行打印前后处理
        public bool m_BolImportJXZC;//是否导入阶段造价
        public bool EquipmentDataClassified;// 设备与辅材
        public bool m_BolChuliSpeCL;// 是否重新处理个别材料
        public bool m_BolZzsslNew;// 是否属于新增加免税项
        public bool UseTenderFileBackupA;// 投标文件Bei A处理标识
        private bool UseAltQuantity;//是否计算工程量公式
        private bool IsControlPriceMode;//是否带空值校验
        private bool m_BolCreatDezc; //是否创建定额计算式
        /// <summary>
        /// The constructor leaves this null, so it must be assigned before SetProjectCategory runs,
        /// which writes to its first project entry.
        /// </summary>
        public ZaoJiaDb.Models.XmProject_Data XmProjectData;
        private List<ZaoJia_GC_RcjHz> ResourceSummaries; //人材机汇总信息
        public string m_strJsfs;//计算方式（清单计价、定额计价）
        /// <summary>
        /// Guards SetProjectCategory so the category is written at most once per instance.
        /// </summary>
        private bool HasSetProjectCategory = false;
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public ClsZhaoTouBiaoXML(bool _bolJsGs = true, bool _bolKzj = false, bool _bolCreatDezc = true)
        {
            UnitProjectCode = string.Empty;
            UnitProjectName = string.Empty;
            strProjectName = string.Empty;
            StrZY = string.Empty;
            StrXMBH = string.Empty;
            StrXMMC = string.Empty;
            StrXXMMC = string.Empty;
            UnitProjectSerial = string.Empty;
            m_StrMacAddress = string.Empty;
            m_StrDogNum = string.Empty;
            StrSoftName = string.Empty;
            m_InttbBzJk = 1;
            IncludeQuotaItems = false;
            m_BolImportJXZC = true;
            EquipmentDataClassified = true;
            m_BolChuliSpeCL = false;
            m_BolZzsslNew = true;
            UseTenderFileBackupA = false;
            // The three optional arguments only feed these private flags. The public fields above
            // get fixed defaults and are meant to be overwritten by the caller.
            UseAltQuantity = _bolJsGs;
            IsControlPriceMode = _bolKzj;
            m_BolCreatDezc = _bolCreatDezc;
            ResourceSummaries = new List<ZaoJia_GC_RcjHz>();
            m_strJsfs = string.Empty;
        }

        /// <summary>
        /// 获取计算数量
        /// </summary>
        private decimal ComputeItemQuantity(ZaoJiaDb.Models.ZaoJia_GC_Dezc PreC, int iType = 1)
        {
            decimal dCalSL = 0;
            // Without a parent component, the quantity is scaled by the owning quota's engineering
            // quantity when iType is 1, and left unscaled otherwise. For example, Sjsl 2 and
            // DeParent.Sjgcl 3 give 6, rounded to the PreZCSl precision.
            if (PreC.PbParent == null)
            {
                if (iType == 1)
                {
                    return (PreC.Sjsl * PreC.DeParent.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
                else
                {
                    return (PreC.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
            }
            if (PreC.PbParent != null)
            {
                //只供清单增加换算组成物换算时使用
                if (PreC.PbParent.IsChaiFen == false)
                    return 0;

                // Recurses up the parent chain and multiplies in each level's Sjsl, rounding at
                // every level. For example, a child Sjsl of 0.5 under a parent with Sjsl 2 and
                // Sjgcl 3 (iType 1) gives 0.5 × 6 = 3.
                return (PreC.Sjsl * ComputeItemQuantity(PreC.PbParent, iType)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }

            return dCalSL;
        }

        /// <summary>
        /// 接收招标文件
        /// </summary>
        /// <param name="nType">
        /// 1表示是招标文件
        /// 2表示是备案文件
        /// 3表示备案比对时对招标文件进行处理
        /// </param>
        public bool RecZB(XmlNode TempXML, int nType, ZaoJia_Property dwgc)
        {
            try
            {
                XmlNode nTemp = TempXML;
                #region 开始接收单位工程基本文件信息
                if (!ReadNodeAttributes(ref nTemp, dwgc))
                {
                    return false;
                }
                #endregion

                // Both counters start at 100 and are passed by reference through the three item
                // imports, so numbering continues from one step into the next instead of
                // restarting.
                long lCzCount = 100;
                long lBzCount = 100;
                // The steps run in this order, and nTemp is passed by reference, so each step
                // works on whatever node the previous step left. The first step to fail stops the
                // import with false.
                if (!ImportBillItems(ref lCzCount, ref lBzCount, ref nTemp, nType, dwgc))
                {
                    return false;
                }
                if (!ImportMeasureItems(ref lCzCount, ref lBzCount, ref nTemp, nType, dwgc))
                {
                    return false;
                }
                if (!ImportQuotaItems(ref lCzCount, ref lBzCount, ref nTemp, nType, dwgc))
                {
                    return false;
                }
                if (!ImportDataSheet(ref nTemp, nType, dwgc))
                {
                    return false;
                }
                if (!ImportUnitWorks(ref nTemp, dwgc))
                {
                    return false;
                }
                // The resource-summary load applies only to tender files (nType 1) that do not use
                // the standard quota items.
                if (nType == 1)
                {
                    if (!IncludeQuotaItems)
                    {
                        if (!LoadRcjSummary(ref nTemp, dwgc)) return false;
                    }
                }
                if (nType == 1)
                {
                    // Flags the unit for recalculation only when a tender file was imported.
                    dwgc.dwgc_data.gDicIsCal = true;
                }
                return true;
            }
            catch (Exception ee)
            {
                // Any exception from the steps above ends up here. The unit serial is included so
                // the user can tell which unit failed.
                MessageBox.Show("[方法：RecZB]" + ee.Message + "单位工程序号：" + UnitProjectSerial + "导入XML文件失败", "提示",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

        }

        /// <summary>
        /// 读取单位工程基本信息
        /// </summary>
        private bool ReadNodeAttributes(ref XmlNode nTemp, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode nDwgc = null;
                nDwgc = nTemp;
                // A null node returns true without writing anything.
                if (nDwgc != null)
                {
                    // A missing attribute makes GetNamedItem return null, and the resulting
                    // exception is caught below as a read failure.
                    dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Bh", nDwgc.Attributes.GetNamedItem("编号").Value);
                    dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Mc", nDwgc.Attributes.GetNamedItem("名称").Value);
                    dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Zy", StrZY);
                    string strJjyj = nDwgc.Attributes.GetNamedItem("计价依据").Value;
                    // Maps the pricing-basis text to codes 01 through 11. Text that matches no
                    // case leaves Dwgc_Jjfs unchanged.
                    switch (strJjyj)
                    {
                        case "清单计价":
                            dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Jjfs", "01");
                            break;
                        case "未发生变更":
                            dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Jjfs", "02");
                            break;
                        case "定额计价":
                            dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Jjfs", "03");
                            break;
                        case "综合单价":
                            dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Jjfs", "04");
                            break;
                        case "工料单价":
                            dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Jjfs", "05");
                            break;
                        case "全费用":
                            dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Jjfs", "06");
                            break;
                        case "费率":
                            dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Jjfs", "07");
                            break;
                        case "控制价":
                            dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Jjfs", "08");
                            break;
                        case "投标价":
                            dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Jjfs", "09");
                            break;
                        case "招标价":
                            dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Jjfs", "10");
                            break;
                        case "结算价":
                            dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Jjfs", "11");
                            break;
                    }
                    // The calculation method is set to 清单计价 whatever pricing basis the node
                    // declares.
                    m_strJsfs = "清单计价";
                    dwgc.SetValue(CSNames.DwgcDataAlical, "Dwgc_Jsfs", m_strJsfs);
                    SetProjectCategory(nTemp, dwgc);
                }
                return true;
            }
            catch (Exception ee)
            {
                MessageBox.Show("[方法：RecZB]" + ee.Message + "单位工程序号：" + UnitProjectSerial + "读取单位工程信息失败", "提示",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 处理双波浪线部分
        /// </summary>
        private void SetProjectCategory(XmlNode nTemp, ZaoJia_Property dwgc = null)
        {
            // Only the first successful call per instance does any work.
            if (HasSetProjectCategory) return;
            XmlNode nDblSlash = null;
            XmlNode nTemp2 = null;
            nDblSlash = nTemp.SelectSingleNode("./主要材料或设备部分/双波浪线部分");
            // When the node is missing, the method returns before setting the guard flag, so a
            // later call will search again.
            if (nDblSlash == null)  //没有找到
            {
                MessageBox.Show("双波浪线部分节点不存在或读取错误，单位工程序号" + UnitProjectSerial + "将不会导入备案文件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Only the first child whose ChangeType is 未发生变更 decides the category, and the loop
            // stops after it. If no child matches, nothing is written but the flag is still set.
            for (int iTemp = 1; iTemp <= nDblSlash.ChildNodes.Count; iTemp++)
            {
                nTemp2 = nDblSlash.ChildNodes.Item(iTemp - 1);
                if (nTemp2.Attributes.GetNamedItem("ChangeType").Value == "未发生变更")
                {
                    // WZLB 10 selects 主要设备 and 11 selects 主要辅材. Any other number, including one
                    // that parses to something else, falls through to 其他材料.
                    if (nTemp2.Attributes.GetNamedItem("WZLB").Value.StringToDecimal() == 10)
                    {
                        XmProjectData.gGcList[0].SetValue(ZaoJiaDb.Models.XmProject_Data.I_GcSx.Ibsb, ZaoJiaDb.Models.XmProject_Data.I_BsbSx.IbSfTjFc, "主要设备");
                    }
                    else if (nTemp2.Attributes.GetNamedItem("WZLB").Value.StringToDecimal() == 11)
                    {
                        XmProjectData.gGcList[0].SetValue(ZaoJiaDb.Models.XmProject_Data.I_GcSx.Ibsb, ZaoJiaDb.Models.XmProject_Data.I_BsbSx.IbSfTjFc, "主要辅材");
                    }
                    else
                    {
                        XmProjectData.gGcList[0].SetValue(ZaoJiaDb.Models.XmProject_Data.I_GcSx.Ibsb, ZaoJiaDb.Models.XmProject_Data.I_BsbSx.IbSfTjFc, "其他材料");
                    }
                    break;
                }

            }
            HasSetProjectCategory = true;
        }
    }
}
