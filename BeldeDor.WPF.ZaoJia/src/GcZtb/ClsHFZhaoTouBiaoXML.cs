/*
 * Writes one unit project's bid data into an XmlDocument as a gc_dwgc element with its child
 * sections, and picks a schema file path from a file's extension. CreateZB is the entry point: it
 * checks the root element and the project, appends the gc_dwgc header, then the fee sections, then
 * the BuildTenderXml and AppendJpclItems steps. It passes the new gc_dwgc element to each step by
 * ref. Each step catches its own exception, shows a message box and returns false, and CreateZB
 * stops at the first false. The header's id and name come from public fields set on the instance,
 * and UnitProjectSerial names the unit project in every exception message.
 */
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        /// <summary>
        /// Written as the dwgc_id attribute of gc_dwgc. It is read when the header is built, so it
        /// must be set before CreateZB is called.
        /// </summary>
        public string UnitProjectCode = string.Empty;
        /// <summary>
        /// Written as the dwgc_name attribute of gc_dwgc, read at the same point as
        /// UnitProjectCode.
        /// </summary>
        public string StrDWGCMC = string.Empty;
        public string StrGUID = string.Empty;

        public decimal decDWGCHJ=0;
        public string strProjectName = string.Empty;
        public string StrZY = string.Empty;
        public string StrXMBH = string.Empty;
        public string StrXMMC = string.Empty;
        public string StrXXMMC = string.Empty;
        /// <summary>
        /// Names the unit project in the exception message boxes. An unset value leaves that part
        /// of the message blank.
        /// </summary>
        public string UnitProjectSerial = string.Empty;

        public string m_StrMacAddress = string.Empty;
        public string m_StrDogNum = string.Empty;
        
        public string StrSoftName = string.Empty;

        public int m_InttbBzJk = 1;

        public bool SkipRecalculation = false;

        public bool m_BolImportJXZC = true;

        public bool m_BolSbSjfl = true;

        public bool m_BolChuliSpeCL = false;

        public bool m_BolZzsslNew = true;

        public string m_strFileExt = string.Empty;

        /// <summary>
        /// Starts false and is overwritten by the constructor's _bolKzj argument.
        /// </summary>
        private bool ExtendedMode = false;

        /// <summary>
        /// Starts true and is overwritten by the constructor's _bolCreatDezc argument.
        /// </summary>
        private bool CreateDezcEnabled = true;

        public XmProject_Data XmProjectData = null;
        private List<RcjRecord> m_ListRcjHz = new List<RcjRecord>();
        private string ExtraText = string.Empty;

        private bool HasChanges = false;

        private int FormatVersion = 1;

        private int SchemaVersion = 1;

        /// <summary>
        /// Filled by a string-table lookup when the instance is built. Field initializers run
        /// before the constructor body.
        /// </summary>
        private string ProjectCode = StringTable.StringLookup.GetString(155170);
        
        public bool m_BolJieShouDezc = true;

        private int ExportLevel = 1;

        /// <summary>
        /// Both arguments default to the field initializers' values, so a call with no arguments
        /// leaves ExtendedMode false and CreateDezcEnabled true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClsHFZhaoTouBiaoXML(bool _bolKzj = false, bool _bolCreatDezc = true)
        {
            ExtendedMode = _bolKzj;
            CreateDezcEnabled = _bolCreatDezc;
        }

        /// <summary>
        /// 创建子节点数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CreateZB(ref XmlDocument MainXmL, ref XmlElement rootXML, ZaoJia_Property dwgc)
        {
            // The steps run in a fixed order. CdwgcXML stays null until AppendHeaderElement sets
            // it through ref, and every later step appends under it. A step moved ahead of the
            // header would get a null parent.
            try
            {
                XmlElement CdwgcXML = null;
                // Null input is caught here before any step runs. Either case shows a warning and
                // returns false without adding anything to MainXmL.
                if (rootXML == null)
                {
                    System.Windows.Forms.MessageBox.Show("根节点为空，不能操作！", "数据错误！", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return false;
                }

                if (dwgc == null)
                {
                    System.Windows.Forms.MessageBox.Show("当前查找不到单位工程，不能操作！", "数据错误！", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return false;
                }
                // The header step creates gc_dwgc under rootXML and hands it back in CdwgcXML.
                if (!AppendHeaderElement(ref MainXmL, ref rootXML, ref CdwgcXML, 2, dwgc))
                    return false;
                // A failed step has already shown its own message, so a false is only passed on.
                // Elements that earlier steps appended stay in MainXmL.
                if (!AppendCostItems(ref MainXmL, ref CdwgcXML, dwgc, ""))
                    return false;
                if (!BuildTenderXml(ref MainXmL, ref CdwgcXML, dwgc, ""))
                    return false;
                if (!AppendJpclItems(ref MainXmL, ref CdwgcXML, 1, dwgc))
                    return false;

                return true;

            }
            catch (Exception ex)
            {
                // Reached only by an exception outside the steps' own handlers.
                System.Windows.Forms.MessageBox.Show("出现在如下错误：" + ex.Message + "，单位工程：" + UnitProjectSerial + " ,请截图联系开发人员。", "错误信息", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

        }

        /// <summary>
        /// Lower-cases the extension first, so .CZJA and .czja are matched alike. Every case and
        /// both fallback branches build the same gc_data30.xsd path under DataDir, so a non-empty
        /// path is returned for any name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetXsdFilePath(string StrXMLFile,string strDesFile)
        {
            string strXsdPath = string.Empty;
          
            string a = System.IO.Path.GetExtension(StrXMLFile).ToLower();

            switch (a)
            {
                case ".czja":
                case ".tzja":
                case ".gzja":
                    strXsdPath = DirHelper.DataDir + "//gcztb//gc_data30.xsd";
                    break;
                case ".sotz":
                case ".gltz":
                    strXsdPath = DirHelper.DataDir + "//gcztb//gc_data30.xsd";
                    break;
                case ".czjb":
                    strXsdPath = DirHelper.DataDir + "//gcztb//gc_data30.xsd";
                    break;
            }

            if (!string.IsNullOrEmpty(strXsdPath))
                return strXsdPath;
            else
            {
                // Checks the end of the lower-cased extension, so any extension ending in czjz
                // takes this branch.
                if (a.EndsWith("czjz"))
                {
                    strXsdPath = DirHelper.DataDir + "//gcztb//gc_data30.xsd";
                }
                else
                {
                    strXsdPath = DirHelper.DataDir + "//gcztb//gc_data30.xsd";
                }
                return strXsdPath;
            }
        }
    
        /// <summary>
        /// 创建单位工程
        /// </summary>
        /// <param name="doc">xmldocument</param>
        /// <param name="root">根节点</param>
        /// <param name="unitElement">单位工程节点</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AppendHeaderElement(ref XmlDocument doc, ref XmlElement root, ref XmlElement unitElement, int level, ZaoJia_Property project = null)
        {
            try
            {
                // The element is handed back through ref so the caller can append later sections
                // under it. It is attached to root before its attributes are set.
                unitElement =  doc.CreateElement("gc_dwgc");
                root.AppendChild(unitElement);
                unitElement.SetAttribute("dwgc_id", UnitProjectCode);
                unitElement.SetAttribute("dwgc_name", StrDWGCMC);
                // fl_id is written empty on every call.
                unitElement.SetAttribute("fl_id", "");

                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("出现在如下错误：" + ex.Message + "，单位工程：" + UnitProjectSerial + " ,请截图联系开发人员。", "错误信息", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// 创建节间差系
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AppendCostItems(ref XmlDocument doc, ref XmlElement parent, ZaoJia_Property project = null, string extra = "")
        {
            try
            {
                XmlElement xmlDocument = null;
                XmlElement dwgjJjcx = null;
                XmlElement dwgjQfflList = null;
                XmlElement dwgjJjcxItem = null;
                XmlElement dwgjQfflListItem = null;
                string tmpStr = string.Empty;

                // Builds gc_dwgj under parent with two children, in order: gc_jjcx for the
                // filtered fee lines, then gc_fflist for the QfList entries.
                xmlDocument = doc.CreateElement("gc_dwgj");
                parent.AppendChild(xmlDocument);

                dwgjJjcx = doc.CreateElement("gc_jjcx");
                xmlDocument.AppendChild(dwgjJjcx);
                // Lines whose rate is exactly 100 are skipped. Decimal equality ignores scale, so
                // a rate stored as 100.00 is also skipped, while 99.99 is written as 99.99.
                foreach (CostItem2 item in project.dwgc_data.gJjcx.gJjcx.Where(PredicateCache.Instance.IsNotFullRate))
                {
                    dwgjJjcxItem = doc.CreateElement("jjcx_data");
                    dwgjJjcx.AppendChild(dwgjJjcxItem);
                    dwgjJjcxItem.SetAttribute("fyderorszcdm", item.FyBh);
                    dwgjJjcxItem.SetAttribute("fyderorszcmc", item.FyMc);
                    // Fl is written with at most two decimal places.
                    dwgjJjcxItem.SetAttribute("fyderorszcfl", string.Format("{0:0.##}", item.Fl));

                   // tmpStr is reset for each item, so a Qfid missing from this switch, such as
                   // 2, 5 or 7, writes the empty string.
                   tmpStr = string.Empty;
                   // Matches MapQfidToText case for case. Qfid 11 and 19 both give QYGLF44, so the
                   // written code alone does not tell them apart.
                   switch (item.Qfid)
                    {
                        case 1://直接费
                            tmpStr = "1IWPBS2Y7J55";
                            break;
                        case 3://人材费
                            tmpStr = "LE55";
                            break;
                        case 4://综合费
                            tmpStr = "LE6E3";
                            break;
                        case 6://人工量
                            tmpStr = "zexg16PU755";
                            break;
                        case 8://机械费
                            tmpStr = "BUZE44";
                            break;
                        case 9://主材费
                           tmpStr = "Z1JGW2PY044";
                            break;
                        case 10://辅材费
                            tmpStr = "NWTLGWFW044";
                            break;
                        case 11://企业管理费
                            tmpStr = "QYGLF44"; 
                            break;
                        case 12://利润
                            tmpStr = "LR4";
                            break;
                        case 13://安全文明费
                            tmpStr = "AQWMSGF77"; 
                            break;
                        case 14://规费
                           tmpStr = "GF44";
                            break;
                        case 15://安全文明费
                            tmpStr = "AQWMSGFDS3E";
                            break;
                        case 16://措施费
                            tmpStr = "CSF4J";
                            break;
                        case 17://人工费
                            tmpStr = "00RGF4J";
                            break;
                        case 18://机械费
                            tmpStr = "1IJXF4JJ";
                            break;
                        case 19://企业管理费
                            tmpStr = "QYGLF44";
                            break;
                        case 20:
                            tmpStr = "[[73]](rgcsgzd_gankcsgwfltz_ZN)";
                            break;
                    }
                    // Written even when empty, so each jjcx_data element carries all four
                    // attributes.
                    dwgjJjcxItem.SetAttribute("fyderorszclx", tmpStr);
                }

                dwgjQfflList = doc.CreateElement("gc_fflist");
                xmlDocument.AppendChild(dwgjQfflList);
                // No filter is applied here. Each QfList entry becomes one qffllist_data element,
                // with SelectStr written as it is.
                foreach (ZaoJia_GC_QfflList item in project.dwgc_data.gJjcx.QfList)
                {
                    dwgjQfflListItem = doc.CreateElement("qffllist_data");
                    dwgjQfflList.AppendChild(dwgjQfflListItem);
                    dwgjQfflListItem.SetAttribute("fyderorszcdm", item.Fybh);
                    dwgjQfflListItem.SetAttribute("fyderorszcmc", item.Mc);
                    dwgjQfflListItem.SetAttribute("fyderorszcsfqf", item.SelectStr);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Same handling as the other steps, so CreateZB sees only a false.
                System.Windows.Forms.MessageBox.Show("出现在如下错误：" + ex.Message + "，单位工程：" + UnitProjectSerial + " *_*  ", "错误信息", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 根据取费编号返回费用类型代码
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string MapQfidToText(string text, int qfid)
        {
            // Returns text unchanged when qfid has no case, so the caller chooses the fallback.
            // MapQfidToText("", 2) gives "", and MapQfidToText("x", 12) gives "LR4". It reads no
            // instance state.
            switch (qfid)
            {
                case 1:
                    text = "1IWPBS2Y7J55";
                    break;
                case 3:
                    text = "LE55";
                    break;
                case 4:
                    text = "LE6E3";
                    break;
                case 6:
                    text = "zexg16PU755";
                    break;
                case 8:
                    text = "BUZE44";
                    break;
                case 9:
                    text = "Z1JGW2PY044";
                    break;
                case 10:
                    text = "NWTLGWFW044";
                    break;
                case 11:
                    text = "QYGLF44";
                    break;
                case 12:
                    text = "LR4";
                    break;
                case 13:
                    text = "AQWMSGF77";
                    break;
                case 14:
                    text = "GF44";
                    break;
                case 15:
                    text = "AQWMSGFDS3E";
                    break;
                case 16:
                    text = "CSF4J";
                    break;
                case 17:
                    text = "00RGF4J";
                    break;
                case 18:
                    text = "1IJXF4JJ";
                    break;
                case 19:
                    text = "QYGLF44";
                    break;
                case 20:
                    text = "[[73]](rgcsgzd_gankcsgwfltz_ZN)";
                    break;
            }
            return text;
        }

        /// <summary>
        /// The predicates the writers above pass to Where, one shared instance.
        /// </summary>
        private sealed class PredicateCache
        {
            /// <summary>
            /// Created once, when the type is first used, and shared by every call. The class holds
            /// no other fields, so sharing the instance needs no locking.
            /// </summary>
            public static readonly PredicateCache Instance = new PredicateCache();

            // A fee line at 100 % is left out of the exported fee list, as in the other bid writers.
            internal bool IsNotFullRate(CostItem2 h) => h.Fl != 100m;
        }
    }
}
