/*
 * Builds the unit-project part of a tender XML document from a cost project. CreateZB checks its
 * inputs, then runs a fixed chain of steps that each add elements under the unit element. The
 * chain stops at the first step that returns false, and any exception is reported in a message
 * box. AppendHeaderElement creates the unit element and hands it back by ref, so every later step
 * writes beneath it. AppendDataSection adds the budget section, resets the shared item counters
 * and passes the first top-level item flagged IsZd to WriteItemTree, which recurses over the item
 * tree writing one element per item with per-unit cost breakdowns. GetXsdFilePath separately maps
 * an export file's extension to a schema path.
 */
using Beldedor.Lock;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Data;
using System.Windows.Forms;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    /// 招投标规范标准XML文件转换类
    /// </summary>
    public partial class ClsZhaoTouBiaoXML
    {
        #region 输出招投标XML文件信息
        /// <summary>
        /// 输出招投标招投标文件XML对应的信息
        /// </summary>
        /// <param name="_bolKzj"></param>
        /// <param name="_bolCreatDezc"></param>
        public ClsZhaoTouBiaoXML(bool _bolKzj = false, bool _bolCreatDezc = true)
        {
            // The first flag is kept in TrimValues and the second in shouldCreateDezc; both
            // parameter defaults match the field initialisers, so a call with no arguments leaves
            // both fields at their initial values.
            TrimValues = _bolKzj;
            shouldCreateDezc = _bolCreatDezc;
        }
        
        /// <summary>
        /// 当前单位工程编号
        /// </summary>
        public string ProjectCode2 = string.Empty;
        /// <summary>
        /// 生成招投标XML数据：项目数据信息（C1FlexGrid,虚拟文件dat）
        /// </summary>
        public XmProject_Data XmProjectData;
        /// <summary>
        /// 单位工程全称
        /// </summary>
        public string StrDWGCMC = string.Empty;
        /// <summary>
        /// 单位工程GUID
        /// </summary>
        public string StrGUID = string.Empty;
        /// <summary>
        /// 单位工程合计
        /// </summary>
        public decimal decDWGCHJ = 0;
        /// <summary>
        /// 工程项目名称
        /// </summary>
        public string strProjectName = string.Empty;

        /// <summary>
        /// 专业：对应一级数据
        /// </summary>
        public string StrZY = string.Empty;
        /// <summary>
        /// 项目编号，二级数据
        /// </summary>
        public string StrXMBH = string.Empty;
        /// <summary>
        /// 项目名称，二级数据名称
        /// </summary>
        public string StrXMMC = string.Empty;
        /// <summary>
        /// 项目子名称，二级数据名称
        /// </summary>
        public string StrXXMMC = string.Empty;
        /// <summary>
        /// 当前单位工程序号
        /// </summary>
        public string ProjectNumber = string.Empty;

        /// <summary>
        /// 当前mac地址
        /// </summary>
        public string m_StrMacAddress = string.Empty;
        /// <summary>
        /// 当前加密狗编号
        /// </summary>
        public string m_StrDogNum = string.Empty;
        /// <summary>
        /// 当前造价软件的产品名称
        /// </summary>
        public string StrSoftName = string.Empty;

        /// <summary>
        /// 当前保证金： 1正常，2质量金， 3民工工资保证金
        /// </summary>
        public int m_InttbBzJk = 1;
        /// <summary>
        /// 标准预算标准输出开关
        /// </summary>
        public bool BzdeFlag = false;
        /// <summary>
        /// 是否引进甲乙供材
        /// </summary>
        public bool m_BolImportJXZC = true;
        /// <summary>
        /// 计日工的报价中是否输出设备费
        /// </summary>
        public bool ApplySbSjflFlag = true;
        /// <summary>
        /// 计日工的特殊处理：主要有过载工属性的处理
        /// </summary>
        public bool m_BolChuliSpeCL = false;
        /// <summary>
        /// 造价在云部分，和之前的计算规则不一致，这部分特殊处理：增值税用新算法
        /// </summary>
        public bool m_BolZzsslNew = true;
        /// <summary>
        /// 导出招投标文件XML的类型
        /// </summary>
        public string m_strFileExt = string.Empty;
        /// <summary>
        /// 按照往期：接受对方是否调整报差处理
        /// </summary>
        public bool m_BolJieShouDezc = true;

        private bool isDefaultEnabled = true;

        private bool TrimValues = false;

        private bool shouldCreateDezc = true;

        private List<RcjRecord> SummaryItems = new List<RcjRecord>();

        private string strDefaultText = string.Empty;

        private bool isProcessed = false;

        /// <summary>
        /// 清单序号
        /// </summary>
        private int sequenceNumber = 1;

        /// <summary>
        /// Reset to 1 together with sequenceNumber at the start of each AppendDataSection call.
        /// </summary>
        private int NodeSequence = 1;

        private string ProjectCode = string.Empty;

        private int versionNumber = 1;

        /// <summary>
        /// 单项工程主函数
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="rootXML"></param>
        /// <param name="Dwgc"></param>
        /// <returns></returns>
        public bool CreateZB(ref XmlDocument MainXmL, ref XmlElement rootXML, ZaoJia_Property Dwgc)
        {
            try
            {
                // Stays null until AppendHeaderElement assigns the new unit element through its
                // ref parameter; every later step writes beneath it, so the header step must run
                // first.
                XmlElement xeData = null;   //当前数据

                //XmlData初始化
                if (rootXML == null)
                {
                    // Only rootXML and Dwgc are checked here; if either is null the user is warned
                    // and nothing is appended.
                    MessageBox.Show(StrMessage.ZTB_CreateZB_RootXmlIsNull, StrMessage.ErrorMessageTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (Dwgc == null)
                {
                    MessageBox.Show(StrMessage.ZTB_CreateZB_DanWGCIsNull, StrMessage.ErrorMessageTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }

                //输出单位工程相关属性
                if (!AppendHeaderElement(ref MainXmL, ref rootXML, ref xeData, 2, Dwgc))
                {
                    return false;
                }

                //输出分部分项数据
                if (!AppendDataSection(ref MainXmL, ref xeData, Dwgc))
                {
                    return false;
                }

                // Each remaining step receives the unit element and runs only if the previous one
                // succeeded; a false return ends this unit's export, and elements already appended
                // stay in the document.
                if (!WriteProperty(ref MainXmL, ref xeData, Dwgc))
                {
                    return false;
                }

                if (!GetData(ref MainXmL, ref xeData, Dwgc))
                {
                    return false;
                }

                if (!AppendDetailNodes(ref MainXmL, ref xeData, Dwgc))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ee)
            {
                // Any exception thrown by the steps lands here; ProjectNumber is included in the
                // message so the failing unit can be identified.
                MessageBox.Show(StrMessage.ErrorMessageSimple + ee.Message + StrMessage.ZTB_CreateZB_DanWGCAttr + ProjectNumber + StrMessage.ZTB_CreateZB_Catch,
                       StrMessage.ErrorMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 获取收集数据库相关XSD
        /// </summary>
        /// <param name="StrXMLFile"></param>
        /// <param name="strDesFile"></param>
        /// <returns></returns>
        public static string GetXsdFilePath(string StrXMLFile, string strDesFile)
        {
            string StrXSDFilePath = string.Empty;
            // Lower-casing makes the match case-insensitive, so "Bid.PMX" gives ".pmx".
            string ext = System.IO.Path.GetExtension(StrXMLFile).ToLower();
            switch (ext)
            {
                case ".xml":
                    StrXSDFilePath = DirHelper.DataDir + @"XmlXsdExport.xsd";
                    break;
                case ".pmx":
                    StrXSDFilePath = DirHelper.DataDir + @"PmxXsdExport.xsd";
                    break;
                // .zpmx files use the same schema as .pmx.
                case ".zpmx":
                    StrXSDFilePath = DirHelper.DataDir + @"PmxXsdExport.xsd";
                    break;
            }
            // Any other extension, including none, returns the empty string; a matched path is
            // DataDir with the file name appended directly, with no separator added.
            return StrXSDFilePath;
        }
        #endregion

        /// <summary>
        /// 输出单位工程基本信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="paXE"></param>
        /// <param name="xeGuCh"></param>
        /// <returns></returns>
        private bool AppendHeaderElement(ref XmlDocument Doc, ref XmlElement paXE, ref XmlElement xeGuCh, int InttbBzJk, ZaoJia_Property Dwgc = null)
        {
            try
            {
                //生成招投标XML数据：单位工程
                xeGuCh = Doc.CreateElement(RootTreeNode.Gcdw);
                // The new element is appended before its attributes are set and is returned to the
                // caller through xeGuCh.
                paXE.AppendChild(xeGuCh);
                xeGuCh.SetAttribute(RootTreeNode.Gcdh, ProjectCode2);
                xeGuCh.SetAttribute(RootTreeNode.Gcmc, StrDWGCMC);
                // When InttbBzJk is 2, as CreateZB always passes, the total is written as "0" and
                // the GUID is a newly generated one wrapped in braces; for any other value
                // decDWGCHJ and StrGUID are written.
                xeGuCh.SetAttribute(RootTreeNode.Gcgc, InttbBzJk == 2 ? "0" : decDWGCHJ.ToString());
                xeGuCh.SetAttribute(RootTreeNode.GcXmGuid, InttbBzJk == 2 ? "{" + System.Guid.NewGuid().ToString() + "}" : StrGUID);

                return true;
            }
            catch (Exception ee)
            {
                MessageBox.Show(StrMessage.ErrorMessageSimple + ee.Message + StrMessage.ZTB_CreateZB_DanWGCAttr + ProjectNumber + StrMessage.ZTB_ImportUCGCZB_Catch,
                      StrMessage.ErrorMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 输出分部分项数据XML
        /// </summary>
        /// <returns></returns>
        private bool AppendDataSection(ref XmlDocument Doc, ref XmlElement paXE, ZaoJia_Property Dwgc = null)
        {
            try
            {
                XmlElement xeDezc = null;
                XmlElement xeYssd;
                // The section element is created under the unit element passed in as paXE, and all
                // items are written beneath it.
                xeDezc = Doc.CreateElement(RootTreeNode.Ysd);
                paXE.AppendChild(xeDezc);
                xeYssd = xeDezc;

                // Only the first top-level item with IsZd set is exported; later flagged items are
                // not used here.
                CostItem3 Zhys = Dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.IsZd == true);
                List<CostItem3> list = new List<CostItem3>();

                //清单序号
                sequenceNumber = 1;
                // Both counters are instance fields shared by the recursive writer, so they are
                // reset here for each unit; an instance reused for several units restarts
                // numbering at 1 each time.
                NodeSequence = 1;

                #region 分部√分项工程
                if (Zhys != null)
                {
                    // The flattened list of coded items is sorted by GcDataInitial.SortYssXh
                    // before the tree itself is written.
                    CollectLeafItems(Zhys, list);
                    GcDataInitial.SortYssXh(list, true);
                    WriteItemTree(Zhys, Doc, xeYssd);
                }
                else
                {
                    // With no flagged top-level item, the section element stays appended but
                    // empty, and returning false stops CreateZB.
                    MessageBox.Show(StrMessage.ZTB_ImportUCSetting_C1Error, StrMessage.ErrorMessageTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                #endregion
               

                return true;
            }
            catch (Exception ee)
            {
                MessageBox.Show(StrMessage.ErrorMessageSimple + ee.Message + StrMessage.ZTB_CreateZB_DanWGCAttr + ProjectNumber + StrMessage.ZTB_ImportUCSetting_Catch,
                       StrMessage.ErrorMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// 对方分行扯平
        /// </summary>
        /// <param name="zhys"></param>
        /// <param name="rstList"></param>
        private void CollectLeafItems(CostItem3 zhys, List<CostItem3> rstList)
        {
            // Walks the tree depth first in child order, adding every descendant whose Fbcch is
            // non-zero at any depth, whether or not it has children. The start item itself is
            // never added, and items with Fbcch 0 are left out of the list but still searched. For
            // example, root → A(Fbcch 1) → B(Fbcch 0) → C(Fbcch 2) yields [A, C].
            if (zhys.Children.Count > 0)
            {
                foreach (CostItem3 fbfxBase in zhys.Children)
                {
                    if (fbfxBase.Fbcch != 0)
                    {
                        rstList.Add(fbfxBase);
                    }
                    CollectLeafItems(fbfxBase, rstList);
                }
            }
        }
        /// <summary>
        /// 费用输出，沿袭合同的部分
        /// </summary>
        /// <param name="zhys"></param>
        /// <param name="Doc"></param>
        /// <param name="xeYssdBBB"></param>
        private void WriteItemTree (CostItem3 zhys, XmlDocument Doc, XmlElement xeYssdBBB)
        {

            // Remains null when no element is written for this item, which makes its children
            // attach to the caller's parent instead.
            XmlElement xeData = null;   //当前数据
            string SetflX = string.Empty;
            decimal decSjgcl;

            // An item with Fbcch 0 is skipped together with its entire subtree; an item with Fbcch
            // 1 writes no element of its own, but its children are still written one level up.
            if (zhys.Fbcch != 0)
            {
                if (zhys.Fbcch != 1)
                {
                    xeData = Doc.CreateElement(RootTreeNode.Yssd_BBB);
                    xeYssdBBB.AppendChild(xeData);

                    // sequenceNumber is shared across the recursion and incremented after each
                    // written element, so the numbers follow depth-first order over the whole
                    // section.
                    xeData.SetAttribute(RootTreeNode.Gcdh, sequenceNumber.ToString());
                    xeData.SetAttribute(RootTreeNode.Bh, zhys.Xh);
                    xeData.SetAttribute(RootTreeNode.Fbfxmc, zhys.Bh);
                    xeData.SetAttribute(RootTreeNode.Fbfxmcmc, zhys.Zhmc);
                    // An empty or null unit is written as 元.
                    xeData.SetAttribute(RootTreeNode.Jldw, string.IsNullOrEmpty(zhys.Dw)?"元":zhys.Dw);
                    xeData.SetAttribute(RootTreeNode.Gcl, string.Format(FormatHelper.CalRstNumber, zhys.Yssl));
                    // A zero Yssl is replaced by Sjgcl unless IsLittleQd reports true and Zhhj is
                    // also zero; only that combination keeps the written quantity at 0.
                    if (zhys.Yssl == 0)
                    {
                        if (!GcDataInitial.IsLittleQd(zhys, false) || zhys.Zhhj != 0)
                        {
                            xeData.SetAttribute(RootTreeNode.Gcl, string.Format(FormatHelper.CalRstNumber, zhys.Sjgcl));
                        }
                    }
                    // Unit price and total are written only for IsZd items; every other item gets
                    // "0" here and in each per-unit fee below.
                    xeData.SetAttribute(RootTreeNode.Zdj, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, zhys.Zhdj) : "0");
                    xeData.SetAttribute(RootTreeNode.Zhhj, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, zhys.Zhhj) : "0");
                    xeData.SetAttribute(RootTreeNode.BzFbfxMs, zhys.Bz);

                    // Percent-unit leaves are coded by name first, checked in this order, so a
                    // name containing more than one of the phrases gets the first match's code.
                    // Other items get 2 or 3 when they are leaves or have any child with Fbcch 0
                    // (2 if IsZd), and 1 when every child has a non-zero Fbcch.
                    if (zhys.Dw == "%" && zhys.Children.Count == 0 && zhys.Zhmc.Contains("社会保障费"))
                    {
                        SetflX = "53";
                    }
                    else if (zhys.Dw == "%" && zhys.Children.Count == 0 && zhys.Zhmc.Contains("生育保险"))
                    {
                        SetflX = "52";
                    }
                    else if (zhys.Dw == "%" && zhys.Children.Count == 0 && zhys.Zhmc.Contains("养老、失业保险"))
                    {
                        SetflX = "51";
                    }
                    else if (zhys.Children.Count == 0 || (zhys.Children.Where(o => o.Fbcch == 0).Any()))
                    {
                        if (zhys.IsZd)
                        {
                            SetflX = "2";
                        }
                        else
                        {
                            SetflX = "3";
                        }
                    }
                    else
                    {
                        SetflX = "1";
                    }

                        decSjgcl = zhys.Sjgcl; //放在外围减少计算量
                    // A zero quantity is replaced by 1 for the per-unit division only; the item
                    // keeps its Sjgcl. For example, Rgf 500 with Sjgcl 0 is written as 500 per unit.
                    if (decSjgcl == 0) decSjgcl = 1;
                    xeData.SetAttribute(RootTreeNode.Fllx, SetflX);
                    // Each fee is the item's total divided by its quantity, so Rgf 1200 with Sjgcl
                    // 40 gives 30, formatted with FormatHelper.CalRstNumber.
                    xeData.SetAttribute(RootTreeNode.Fyrgf, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, zhys.Rgf / decSjgcl) : "0");
                    // This attribute sums three amounts before dividing: Fcf 100, Sptjj 20 and
                    // Sptjc 30 over Sjgcl 10 give 15.
                    xeData.SetAttribute(RootTreeNode.Fyhj, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, (zhys.Fcf + zhys.Sptjj + zhys.Sptjc) / decSjgcl) : "0");
                    xeData.SetAttribute(RootTreeNode.Fydwj, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, zhys.Zcf / decSjgcl) : "0");
                    xeData.SetAttribute(RootTreeNode.Fyjxf, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, zhys.Jxf / decSjgcl) : "0");
                    xeData.SetAttribute(RootTreeNode.Fysbf, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, zhys.Sbf / decSjgcl) : "0");
                    xeData.SetAttribute(RootTreeNode.Qtje1, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, zhys.Qtgc1 / decSjgcl) : "0");
                    xeData.SetAttribute(RootTreeNode.Qtje2, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, zhys.Qtgc2 / decSjgcl) : "0");
                    xeData.SetAttribute(RootTreeNode.Fyglf, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, zhys.Glf / decSjgcl) : "0");
                    xeData.SetAttribute(RootTreeNode.Jlf, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, zhys.Gf / decSjgcl) : "0");
                    xeData.SetAttribute(RootTreeNode.Fylr, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, zhys.Lr / decSjgcl) : "0");
                    xeData.SetAttribute(RootTreeNode.Fysj, zhys.IsZd ? string.Format(FormatHelper.CalRstNumber, zhys.Sj / decSjgcl) : "0");
                    sequenceNumber++;
                    // The new element is passed to WriteTopItems before any child is recursed
                    // into, and only when at least one direct child has IsZd set.
                    if (zhys.Children.Count > 0 && zhys.Children.Any(o => o.IsZd == true))
                    {
                        WriteTopItems( Doc, xeData, zhys);
                    }
                }
                // Children are visited in list order, under the new element when one was written
                // and under the caller's parent otherwise.
                foreach (CostItem3 detailedData in zhys.Children)
                {
                    WriteItemTree( detailedData, Doc, xeData == null ? xeYssdBBB : xeData);
                }
            }
        }
    }
}
