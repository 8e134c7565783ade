/*
 * Builds the XML for one unit project inside a tender document. CreateZB checks its inputs, then
 * has CreateDWGCXml append the unit element under the given root. It then fills that element in a
 * fixed order: the standard and fee settings, the item data, the cost summary, the measure
 * features, the provisional material nodes and finally an empty signature element. The unit
 * element goes into objXmlParent, which is passed by ref to every later step, so CreateDWGCXml
 * must run first. Each step returns false after showing a message box instead of throwing, and
 * CreateZB stops at the first false. Nodes already appended by then stay in the document.
 * GetXsdFilePath separately picks a schema file from a file's extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using System.Windows;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Data;
namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    /// 山东标准招投标格式 BeldeDor.WPF.ZaoJia.GcZtb.ClsBBZhaoTouBiaoXML:招投标类
    /// </summary>
    public partial class ClsBBZhaoTouBiaoXML
    {
        /// <summary>
        /// 单位工程文件
        /// </summary>
        public string UnitProjectCode;

        /// <summary>
        /// 单位工程名称
        /// </summary>
        public string StrDWGCMC;

        /// <summary>
        /// 单位工程GUID
        /// </summary>
        public string StrGUID;

        /// <summary>
        /// 单位工程价
        /// </summary>
        public decimal decDWGCHJ;

        public string strProjectName;

        /// <summary>
        /// 专业代号
        /// </summary>
        public string StrZY;

        public string StrXMBH;
        public string StrXMMC;
        public string StrXXMMC;

        /// <summary>
        /// Xml容纳编码xuh
        /// </summary>
        public string UnitProjectCode2;

        /// <summary>
        /// mac地址
        /// </summary>
        public string m_StrMacAddress;

        /// <summary>
        /// 加密狗内部编号
        /// </summary>
        public string m_StrDogNum;

        /// <summary>
        /// 软件名称
        /// </summary>
        public string StrSoftName;
        
        /// <summary>
        /// 招标限价备注（1竣工预算 2 概算 3 预算）
        /// </summary>
        public int m_InttbBzJk = 1;

        /// <summary>
        /// 单项备注变更
        /// </summary>
        public bool SkipSummary = false;

        /// <summary>
        /// 将进项暂差计算到管理费里面
        /// </summary>
        public bool m_BolImportJXZC = true;
        /// <summary>
        /// 计税方式按照设备划分
        /// </summary>
        public bool m_BolSbSjfl = true;
        
        /// <summary>
        /// 日志记录处理异常值
        /// </summary>
        public bool m_BolChuliSpeCL = false;

        /// <summary>
        /// 增值税新标准,对应应纳进项税额增加“调整进项税”
        /// </summary>
        public bool m_BolZzsslNew = true;


        /// <summary>
        /// 文件扩展名称
        /// </summary>
        public string m_strFileExt = string.Empty;

        /// <summary>
        /// 工料分析专用
        /// </summary>
        private bool TrimValues = false;

        private bool bolCreatDezc = true;
        /// <summary>
        /// 工程区域不做修改
        /// </summary>
        public XmProject_Data XmProjectData;

        private List<RcjRecord> generatedRows = new List<RcjRecord>();

        private string currentCode = string.Empty;

        private bool hasCurrentCode = false;

        private int currentLevel = 1;

        private int SectionSerial = 1;

        /// <summary>
        /// Filled from the string table when the instance is created, before the constructor body
        /// runs.
        /// </summary>
        private string ProjectId = StringTable.StringLookup.GetString(155170);

        public bool m_BolJieShouDezc = true;

        private int ParseStage = 1;

        /// <summary>
        /// GetQfName overwrites this on each call, so it holds the name from the most recent
        /// lookup.
        /// </summary>
        private string qfName;

        /// <summary>
        /// The string fields start as empty strings, so CreateDWGCXml writes empty 编码 and 名称
        /// attributes if the caller has not assigned them. Both flags default to their parameter
        /// values: TrimValues to false and bolCreatDezc to true.
        /// </summary>
        public ClsBBZhaoTouBiaoXML(bool _bolKzj = false, bool _bolCreatDezc = true)
        {
            UnitProjectCode = string.Empty;
            StrDWGCMC = string.Empty;
            StrGUID = string.Empty;
            decDWGCHJ = 0;
            strProjectName = string.Empty;
            StrZY = string.Empty;
            StrXMBH = string.Empty;
            StrXMMC = string.Empty;
            StrXXMMC = string.Empty;
            UnitProjectCode2 = string.Empty;
            m_StrMacAddress = string.Empty;
            m_StrDogNum = string.Empty;
            StrSoftName = string.Empty;


            TrimValues = _bolKzj;
            bolCreatDezc = _bolCreatDezc;
        }

        /// <summary>
        /// Returns true only if every step succeeds. MainXmL must already contain the node that
        /// CreatDQBZXml selects to read the project kind, otherwise that step fails.
        /// </summary>
        public bool CreateZB(ref System.Xml.XmlDocument MainXmL, ref System.Xml.XmlElement rootXML, ZaoJia_Property dwgc)
        {
            try
            {
                // Stays null until CreateDWGCXml assigns the new unit element through its ref
                // parameter; every later step appends under it.
                System.Xml.XmlElement objXmlParent = null;

                // Both checks run before any node is created, so a false result here leaves
                // MainXmL unchanged.
                if (rootXML == null)
                {
                    System.Windows.Forms.MessageBox.Show("请指定Xml单位工程根节点!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (dwgc == null)
                {
                    System.Windows.Forms.MessageBox.Show("请制定单位工程模型!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                //单位工程

                if (CreateDWGCXml(ref MainXmL, ref rootXML, ref objXmlParent, 2, dwgc) == false)
                {
                    return false;
                }
                //地区标准
                if (CreatDQBZXml(ref MainXmL, ref objXmlParent, dwgc) == false)
                {
                    return false;
                }


                // Runs between the standard section and the item data, and nothing checks its
                // outcome; an exception from it lands in the catch below.
                RebuildCostRows(dwgc);
                if (Write_XMX_FBF_CLQD_Data(ref MainXmL, ref objXmlParent, 2, dwgc) == false)
                {
                    return false;
                }
                //汇总信息
                if (AppendCostSummary(ref MainXmL, ref objXmlParent, 2, dwgc) == false)
                {
                    return false;
                }
                // Level 1 is passed here and for the provisional materials, while the earlier
                // steps pass 2.
                if (AppendMeasureFeatures(ref MainXmL, ref objXmlParent, 1, dwgc) == false)
                {
                    return false;
                }

                //暂估材料
                if (AppendZgjclNodes(ref MainXmL, ref objXmlParent, 1, dwgc) == false)
                {
                    return false;
                }

                //工程签字栏
                System.Xml.XmlElement childEle = MainXmL.CreateElement(ConstHelper.StringHelper.GetGlobalResourceValueString("strGongChengQianZi", "langStrings"));

                objXmlParent.AppendChild(childEle);

                return true;

            }
            catch (Exception E)
            {

                // The message includes UnitProjectCode2 so the user can tell which unit failed.
                // Any nodes added before the exception remain in MainXmL.
                System.Windows.Forms.MessageBox.Show(ConstHelper.StringHelper.GetGlobalResourceValueString("strCreateXmlWrong", "langStrings") + E.Message + ConstHelper.StringHelper.GetGlobalResourceValueString("strCreateDWGCWrong", "langStrings") + UnitProjectCode2 + ConstHelper.StringHelper.GetGlobalResourceValueString("strCreateCatchInf", "langStrings"),
                               ConstHelper.StringHelper.GetGlobalResourceValueString("warning", "langStrings"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 获取xsd文件路径 StrXMLFile 文件名宽泛  strDesFile 文件名精准
        /// </summary>
        /// <param name="strDesFile"></param>
        /// <returns></returns>
        public static string GetXsdFilePath(string StrXMLFile, string strDesFile)
        {

            // Falls through to a fixed default schema, so an empty path is never returned.
            string strXsdFile = string.Empty;
            // Lowercasing makes the match ignore case; for example "A.ZAOJIA" becomes ".zaojia"
            // and selects the 2007 tender schema.
            string strExt = Path.GetExtension(StrXMLFile).ToLower();
            switch (strExt)
            {
                // These three extensions share the 2007 tender-document schema.
                case ".gczjb":
                case ".jsjsbb":
                case ".gzhtszswz":
                    // The file name is joined to DataDir by plain concatenation, so the path is
                    // valid only if DataDir ends with a directory separator.
                    strXsdFile = Common.Helpers.DirHelper.DataDir + "工程造价招标文件2007GCZJB.xsd";
                    break;
                case ".zaojia":
                    strXsdFile = Common.Helpers.DirHelper.DataDir + "工程造价投标文件2007zaojia.xsd";
                    break;
                // ".qdgf-19" is matched here before the default branch, so it gets the 2019 schema
                // rather than the 2017 one.
                case ".qdgf-19":
                    strXsdFile = Common.Helpers.DirHelper.DataDir + "2019版清单规范GC_Header.xsd";
                    break;
                default:
                    // A string-table value cannot be a case label, so it is compared here first
                    // and shares the zaojia schema.
                    if (strExt == StringTable.StringLookup.GetString(159756))
                        strXsdFile = Common.Helpers.DirHelper.DataDir + "工程造价投标文件2007zaojia.xsd";
                    else if (strExt.EndsWith(".qdgf"))
                        strXsdFile = Common.Helpers.DirHelper.DataDir + "2017版清单规范GC_Header.xsd";
                    else
                    {
                        // Any other extension, including none at all, gets the 2013 schema.
                        strXsdFile = Common.Helpers.DirHelper.DataDir + "工程造价清单特征库编码规范2013.xsd";
                    }
                    break;

            }

            return strXsdFile;

        }


        /// <summary>
        /// 创建单位工程InfoXml
        /// </summary>
        /// <param name="objXmlDoc">主XMl文档</param>
        /// <param name="objXmlParent">主Xml文档父节点</param>
        /// <param name="intlevel">单位工程层次</param>
        /// <returns>成功True 失败False</returns>
        private bool CreateDWGCXml(ref System.Xml.XmlDocument MainXmL, ref System.Xml.XmlElement RootXML, ref System.Xml.XmlElement objXmlParent, int intlevel, ZaoJia_Property dwgc = null)
        {
            try
            {
                // The element is appended to the root before its attributes are set; the ref
                // assignment hands it back to CreateZB.
                objXmlParent = MainXmL.CreateElement(ConstHelper.StringHelper.GetGlobalResourceValueString("strDanHuan", "langStrings"));
                RootXML.AppendChild(objXmlParent);
                objXmlParent.SetAttribute("编码", UnitProjectCode);
                objXmlParent.SetAttribute("名称", StrDWGCMC);
                return true;
            }
            catch (Exception E)
            {
                System.Windows.Forms.MessageBox.Show(ConstHelper.StringHelper.GetGlobalResourceValueString("strCreateXmlWrong", "langStrings") + E.Message + ConstHelper.StringHelper.GetGlobalResourceValueString("strCreateDWGCWrong", "langStrings") + UnitProjectCode2 + ConstHelper.StringHelper.GetGlobalResourceValueString("strCreateCatchPrj", "langStrings"),
                             ConstHelper.StringHelper.GetGlobalResourceValueString("warning", "langStrings"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }

        }


        /// <summary>
        /// 创建地区标准XML
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="objXmlParent"></param>
        /// <returns></returns>
        private bool CreatDQBZXml(ref System.Xml.XmlDocument MainXmL, ref System.Xml.XmlElement objXmlParent, ZaoJia_Property dwgc = null, string strxmlname = "")
        {
            try
            {
                System.Xml.XmlElement childEle1 = null;
                System.Xml.XmlElement childJjcx = null;
                System.Xml.XmlElement childTemp = null;
                System.Xml.XmlElement childJjcxItem = null;
                System.Xml.XmlElement childTempItem = null;
                //------------创建地区标准Element--------------
                childEle1 = MainXmL.CreateElement(ConstHelper.StringHelper.GetGlobalResourceValueString("strBiaoZHSelected", "langStrings"));
                objXmlParent.AppendChild(childEle1);

                childJjcx = MainXmL.CreateElement(StringTable.StringLookup.GetString(160106));
                childEle1.AppendChild(childJjcx);

                // Only items that pass DelegateCache.Instance.IsNotFullPrice are written. An empty
                // result still leaves an empty container element.
                foreach (var item in dwgc.dwgc_data.gJjcx.gJjcx.Where(DelegateCache.Instance.IsNotFullPrice))
                {
                    childJjcxItem = MainXmL.CreateElement(StringTable.StringLookup.GetString(160120));
                    childJjcx.AppendChild(childJjcxItem);
                    childJjcxItem.SetAttribute(ConstHelper.StringHelper.GetGlobalResourceValueString("strFybh", "langStrings"), item.FyBh);
                    childJjcxItem.SetAttribute(ConstHelper.StringHelper.GetGlobalResourceValueString("strMc", "langStrings"), item.FyMc);
                    // The rate goes through a format string from the string table, so the text's
                    // form depends on that string.
                    childJjcxItem.SetAttribute(StringTable.StringLookup.GetString(160146), string.Format(StringTable.StringLookup.GetString(79286), item.Fl));
                    // Looked up again for each item. If the node or attribute is missing, the
                    // resulting NullReferenceException is caught below and the method returns
                    // false.
                    string strKind = MainXmL.SelectSingleNode(StringTable.StringLookup.GetString(64060)).Attributes.GetNamedItem(StringTable.StringLookup.GetString(49240)).Value;
                    // The name depends on both the project kind and the item's Qfid; kinds or ids
                    // with no mapping give an empty attribute value.
                    childJjcxItem.SetAttribute(StringTable.StringLookup.GetString(160154), GetQfName(strKind, item.Qfid));
                }

                //地区标准修改为从工程文件中读取
                childTemp = MainXmL.CreateElement(ConstHelper.StringHelper.GetGlobalResourceValueString("strJCFeiZhXuan", "langStrings"));
                childEle1.AppendChild(childTemp);
                
                foreach (var info in dwgc.dwgc_data.gJjcx.QfList)
                {
                    childTempItem = MainXmL.CreateElement(ConstHelper.StringHelper.GetGlobalResourceValueString("strAreaItem", "langStrings"));
                    childTemp.AppendChild(childTempItem);
                    childTempItem.SetAttribute(ConstHelper.StringHelper.GetGlobalResourceValueString("strFybh", "langStrings"), info.Fybh);
                    childTempItem.SetAttribute(ConstHelper.StringHelper.GetGlobalResourceValueString("strMc", "langStrings"), info.Mc);
                    childTempItem.SetAttribute(ConstHelper.StringHelper.GetGlobalResourceValueString("strMxx", "langStrings"), info.SelectStr);
                }

                return true;

            }
            catch (Exception E)
            {
                // dwgc defaults to null, and calling without it fails on the first dwgc access and
                // ends up here.
                System.Windows.Forms.MessageBox.Show(ConstHelper.StringHelper.GetGlobalResourceValueString("strCreateXmlWrong", "langStrings") + E.Message + ConstHelper.StringHelper.GetGlobalResourceValueString("strCreateDWGCWrong", "langStrings") + UnitProjectCode2 + ConstHelper.StringHelper.GetGlobalResourceValueString("strMaybeProjetWrong", "langStrings"),
                              ConstHelper.StringHelper.GetGlobalResourceValueString("warning", "langStrings"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }
        }


        /// <summary>
        /// 按类别和取费编号获取名称
        /// </summary>
        /// <param name="strKind">类别</param>
        /// <param name="intQfid">取费编号</param>
        /// <returns></returns>
        private string GetQfName(string strKind, int intQfid)
        {
            // Reset first, so an unmatched kind or id returns an empty string rather than the
            // previous call's name.
            qfName = string.Empty;
            // Only the two kinds tested here produce names. The two blocks cannot both match,
            // because strKind equals at most one of the two strings.
            if (strKind == "建筑")
            {
                // Ids missing from this switch, such as 2, 5 or 7, leave qfName empty; for example
                // ("建筑", 12) gives "总价".
                switch (intQfid)
                {
                    case 1: qfName = "建筑"; break;
                    case 3: qfName = "人工费"; break;
                    case 4: qfName = "机械费"; break;
                    case 6: qfName = "单位工程量"; break;
                    case 8: qfName = "总工程量"; break;
                    case 9: qfName = "规费"; break;
                    case 10: qfName = "利润"; break;
                    case 11: qfName = "风险费"; break;
                    case 12: qfName = "总价"; break;
                    case 13: qfName = "材料费"; break;
                    case 14: qfName = "专业"; break;
                    case 15: qfName = "材料费(性)"; break;

                    case 16: qfName = "材料费(量)"; break;

                    case 17: qfName = "材料费(元)"; break;

                    case 18: qfName = "发承包双方确认价(元)"; break;

                    case 19: qfName = "材料费(性)(元)"; break;

                    case 20: qfName = "市场价"; break;

             
                }

            }
            if (strKind == "人工费")
            {
                // Here the ids map to fee-rate labels; for example ("人工费", 6) gives "管理费费率(%)",
                // while ("人工费", 4) falls to default and returns "".
                switch (intQfid)
                {
                    case 1: qfName = "规费费率(%)"; break;
                    case 3: qfName = "人工费费率(%)"; break;
                    case 6: qfName = "管理费费率(%)"; break;
                    case 14: qfName = "措施费费率(%)"; break;
                    case 13: qfName = "材料费费率(%)"; break;
                    case 15: qfName = "利润费率(%)"; break;
                    case 17: qfName = "其他费费率(%)"; break;
                    case 18: qfName = "风险费费率(%)(按取费程序设定的计算基数)"; break;
                    case 20: qfName = "设备费费率(%)"; break;
                    default:
                        break;
                }
            }
            return qfName;
        }

    }

}
