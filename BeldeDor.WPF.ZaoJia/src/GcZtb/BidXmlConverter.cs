/*
 * Builds the part of a tender XML document that describes one unit project. CreateZB checks its
 * arguments, then runs a chain of stages that each return false to stop the chain. The first
 * stage, AppendProjectInfoNode, creates a "dwgc" element under the given root and hands it back
 * through a ref parameter, so it must run before the stages that receive that element.
 * AppendCostItemSection writes the fee categories and the displayed fee list under a "dwgccommon"
 * child. Exceptions are caught, shown in a message box and reported as false, never rethrown.
 * GetXsdFilePath separately maps a file extension to a schema path under the data directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /*
     * 描述：
     *      招标文件专用
     *      实现生成指定的XML文件，主要的内容有：
     *      1、单位工程的相关信息
     *      2、单位工程相关的费率
     *      3、其他相关信息等
     */
    public partial class BidXmlConverter
    {
       
        /// <summary>
        /// UnitProjectCode and UnitProjectName become the bh and mc attributes of the dwgc element,
        /// so the caller must set them before CreateZB; left as empty strings they produce empty
        /// attributes.
        /// </summary>
        public string UnitProjectCode = string.Empty;                 //单位工程编号
        public string UnitProjectName = string.Empty;                 //单位工程名称
        public string StrGUID=string.Empty;
        public decimal UnitProjectTotal = 0;                           //单位工程合计
        public string strProjectName = string.Empty;
        public string StrZY = string.Empty;                     //专业
        public string StrXMBH = string.Empty;
        public string StrXMMC = string.Empty;
        public string StrXXMMC=string.Empty;                    //项目名称
        /// <summary>
        /// ProjectCode appears in the error message text of each method in this code; the dwgc
        /// element takes UnitProjectCode instead.
        /// </summary>
        public string ProjectCode = string.Empty;               //工程编号序号
        public string m_StrMacAddress=string.Empty;
        public string m_StrDogNum=string.Empty;                 //加密狗编号
        public string StrSoftName=string.Empty;                 //软件名称
        public int m_InttbBzJk = 1;
        public bool SkipRebuild = false;
        public bool m_BolImportJXZC = true;
        public bool ApplySjfl = true;
        public bool m_BolChuliSpeCL = false;
        public bool m_BolZzsslNew = true;
        public string m_strFileExt = string.Empty;              //文件类型
        //----------------------------------------
        //数据
        public BeldeDor.WPF.ZaoJia.Models.XmProject_Data XmProjectData;  //输出文件所依赖的数据信息    

        
        //------------------------------------------
        private bool ExtendedMode;                //是否扩展Insert节点以及insert节点下的信息
        private bool CreateDataRows;

        private System.Collections.Generic.List<RcjRecord> LaborMaterialSummaries = new System.Collections.Generic.List<RcjRecord>();
        private string m_strmac = "";
        private bool IsReadOnlyMode=false;
        private int ExportStep = 1;
        private int ExportIndex = 1;
        private string DefaultCatalogCode = string.Empty;
        public bool m_BolJieShouDezc = true;
        private int ExportLevel = 1;

#pragma warning disable
        /// <summary>
        /// The constructor only stores two flags, ExtendedMode from the first argument (default
        /// false) and CreateDataRows from the second (default true); every other field keeps its
        /// initializer until the caller assigns it.
        /// </summary>
        public BidXmlConverter(bool _bolKzj = false, bool _bolCreatDezc = true)
        {
            this.ExtendedMode = _bolKzj;
            this.CreateDataRows = _bolCreatDezc;
        }
#pragma warning restore


        /// <summary>
        /// 开始生成招投标Xml文件
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="rootXML"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
#pragma warning disable
        public bool CreateZB(ref System.Xml.XmlDocument MainXmL, ref System.Xml.XmlElement rootXML, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property dwgc)
        {
            // The outer try catches anything a stage throws without catching it itself, so
            // CreateZB reports every failure as false plus a message box.
            try
            {
                // xmldocHuizonggw stays null until AppendProjectInfoNode assigns it through ref;
                // each later stage receives it only after that assignment.
                System.Xml.XmlElement xmldocHuizonggw = null;

                // A null root is rejected here because AppendProjectInfoNode calls AppendChild on
                // it.
                if (rootXML == null)
                {
                    System.Windows.Forms.MessageBox.Show("XML文件结构产生错误，没有找到相应的Element元素", "退出工程造价客户端", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return false;
                }
                // A null dwgc is rejected here because AppendCostItemSection reads dwgc.dwgc_data
                // and would throw.
                if (dwgc == null)
                {
                    System.Windows.Forms.MessageBox.Show("XML文件结构产生错误，给定单位工程造价文件为空", "退出工程造价客户端", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return false;
                }



                // The && of the early returns stops the chain at the first stage that returns
                // false, but elements already appended stay in MainXmL, so a false result can
                // leave a partly built dwgc node. The literal 2 is passed as _intZZSYJ2011.
                if (!AppendProjectInfoNode(ref MainXmL, ref rootXML, ref xmldocHuizonggw, 2, dwgc)) return false;
                if (!AppendCostItemSection(ref MainXmL, ref xmldocHuizonggw, dwgc)) return false;
                if (!WriteZhysNodes(ref MainXmL, ref xmldocHuizonggw, dwgc)) return false;
                if (!WriteZgjclItems(ref MainXmL, ref xmldocHuizonggw, 1, dwgc)) return false;
                if (!WriteJpclItems(ref MainXmL, ref xmldocHuizonggw, 1, dwgc)) return false; 
                return true;
            }
            catch (System.Exception ex)
            {
                // The message quotes ProjectCode, not UnitProjectCode, and ends with the
                // instruction to contact the responsible staff.
                System.Windows.Forms.MessageBox.Show("生成单位工程文件对象错误：" + ex.Message + "\n" + "了解单位工程编号:" + ProjectCode + ";请联系相关人员", "退出工程造价客户端", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
#pragma warning restore
        /// <summary>
        /// 根据下载的文件类型来确定
        /// </summary>
        /// <param name="StrXMLFile"></param>
        /// <param name="strDesFile"></param>
        /// <returns></returns>
        public static string GetXsdFilePath(string StrXMLFile, string strDesFile)
        {
            string strXsdPath = string.Empty;
            // The extension is lowercased, so "bid.XML1" gives ".xml1" and selects ZaoJia1.xsd.
            // GetExtension keeps the leading dot and returns an empty string when there is no
            // extension; a null StrXMLFile makes it return null, and ToLower then throws.
            string strEx = System.IO.Path.GetExtension(StrXMLFile).ToLower();
            switch (strEx)
            {
                case ".xml1":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia1.xsd";
                    break;
                case ".xml":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia.xsd";
                    break;
                case ".xml3":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia3.xsd";
                    break;
                case ".xml4":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia4.xsd";
                    break;
                case ".xml6":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia6.xsd";
                    break;
                case "XHZB":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia.xsd";
                    break;
                case "XSZB":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia.xsd";
                    break;
                case ".bjgczjwj":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia.xsd";
                    break;
                case ".xml8":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia8.xsd";
                    break;
                case ".xml9":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia9.xsd";
                    break;
                case ".xml10":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia10.xsd";
                    break;
                case ".xml11":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia11.xsd";
                    break;
                case ".xml12":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia12.xsd";
                    break;
                case ".xml13":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia13.xsd";
                    break;
                case ".xml14":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia14.xsd";
                    break;
                case ".xml15":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia15.xsd";
                    break;
                case ".xml16":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia16.xsd";
                    break;
                case ".xml17":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia17.xsd";
                    break;
                case ".xml18":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia18.xsd";
                    break;
                case ".xml19":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia19.xsd";
                    break;
                case ".xml20":
                    strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia20.xsd";
                    break;
            }
            // A matched case returns at once; only unmatched extensions reach the fallback below.
            if (!string.IsNullOrEmpty(strXsdPath))
                return strXsdPath;
            // Both branches build the same path, so any unmatched extension ends at ZaoJia.xsd.
            // For example "bid.txt" gives ".txt", matches no case and returns DataDir plus
            // "Xsd\\ZaoJia.xsd".
            if (strEx.EndsWith("XHZB"))
            {
                strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia.xsd";
            }
            else
            {
                strXsdPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Xsd\\ZaoJia.xsd";
            }


            return strXsdPath;
        }

        /// <summary>
        /// 写单位工程对象,并将文件关联到根结点元素下
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="rootXML"></param>
        /// <param name="xmldocDwgc"></param>
        /// <param name="_intZZSYJ2011"></param>
        /// <returns></returns>
        private bool AppendProjectInfoNode(ref System.Xml.XmlDocument MainXmL, ref System.Xml.XmlElement rootXML,
            ref System.Xml.XmlElement xmldocDwgc, int _intZZSYJ2011, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property dwgc = null)
        {
            try
            {
                // The new element is appended to the root before its attributes are set; it is the
                // same object, so the output is identical. The element is also written to the ref
                // parameter, and that is how CreateZB receives it.
                xmldocDwgc = MainXmL.CreateElement("dwgc");
                rootXML.AppendChild(xmldocDwgc);
                xmldocDwgc.SetAttribute("bh", this.UnitProjectCode);
                xmldocDwgc.SetAttribute("mc", this.UnitProjectName);
                return true;
            }
            catch (System.Exception ex)
            {
                // Errors are turned into false here, so CreateZB's own catch never sees them from
                // this stage.
                System.Windows.Forms.MessageBox.Show("生成单位工程文件对象错误：" + ex.Message + "\n" + "了解单位工程编号:" + ProjectCode + ";请联系相关人员", "退出工程造价客户端", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// 写取费类别及显示的取费列表
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="xmldocDwgc"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private bool AppendCostItemSection(ref System.Xml.XmlDocument MainXmL, ref System.Xml.XmlElement xmldocDwgc, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property dwgc = null)
        {
            try
            {
                // Each local is reused for every iteration, and after each append it points to the
                // newest child.
                System.Xml.XmlElement xmldocCommonitem = null;
                System.Xml.XmlElement xmldocEnc = null;
                System.Xml.XmlElement xmldocEnc1 = null;
                System.Xml.XmlElement xmldocQFLb = null;
                System.Xml.XmlElement xmldocQFLb1 = null;

                string strTYPE = string.Empty;

                #region 取费规则
                //设置取费规则
                xmldocCommonitem = MainXmL.CreateElement("dwgccommon");
                // dwgccommon becomes a child of the dwgc element built by AppendProjectInfoNode,
                // and holds both qflbs and qflb_shows.
                xmldocDwgc.AppendChild(xmldocCommonitem);

                xmldocEnc = MainXmL.CreateElement("qflbs");
                xmldocCommonitem.AppendChild(xmldocEnc);

                //添加所有可用的取费类别
                foreach (var dg in dwgc.dwgc_data.gJjcx.gJjcx.Where(m => ((m.Qfid != 2) && (m.Qfid != 5) && (m.Qfid != 7) && (m.Qfid != -1) && (m.Qfid != 999))))
                {
                    xmldocEnc1 = MainXmL.CreateElement("qflb");
                    xmldocEnc.AppendChild(xmldocEnc1);
                    xmldocEnc1.SetAttribute("fybh", dg.FyBh);
                    xmldocEnc1.SetAttribute("fymc", dg.FyMc);
                    // F2 always writes two decimals, for example 3.5 becomes "3.50". Because no
                    // format provider is given, the current culture decides the decimal separator.
                    xmldocEnc1.SetAttribute("fl", string.Format("{0:F2}", dg.Fl));
                    // The switch maps Qfid to a letter, for example 1 to "A", 3 to "B" and 20 to
                    // "S". strTYPE is declared outside the loop and never reset, so an id with no
                    // case writes the previous row's letter, or an empty string if it is the first
                    // row.
                    switch (dg.Qfid)
                    {
                        case 1:
                            strTYPE = "A";
                            break;
                        case 3:
                            strTYPE = "B";
                            break;
                        case 4:
                            strTYPE = "C";
                            break;
                        case 6:
                            strTYPE = "E";
                            break;
                        case 8:
                            strTYPE = "G";
                            break;
                        case 9:
                            strTYPE = "H";
                            break;
                        case 10:
                            strTYPE = "I";
                            break;
                        case 11:
                            strTYPE = "J";
                            break;
                        case 12:
                            strTYPE = "K";
                            break;
                        case 13:
                            strTYPE = "L";
                            break;
                        case 14:
                            strTYPE = "M";
                            break;
                        case 15:
                            strTYPE = "N";
                            break;
                        case 16:
                            strTYPE = "O";
                            break;
                        case 17:
                            strTYPE = "P";
                            break;
                        case 18:
                            strTYPE = "Q";
                            break;
                        case 19:
                            strTYPE = "R";
                            break;
                        case 20:
                            strTYPE = "S";
                            break;
                    }
                    // The type attribute is set after the switch, so it always gets the value
                    // strTYPE holds at that moment.
                    xmldocEnc1.SetAttribute("type", strTYPE);
                }

                // qflb_shows is appended after qflbs, so it follows the category list inside
                // dwgccommon.
                xmldocQFLb = MainXmL.CreateElement("qflb_shows");
                xmldocCommonitem.AppendChild(xmldocQFLb);

                // Unlike the category loop, every QfList entry is written with no filter. Its
                // fybh, mc and selectstr attributes are copied as given.
                foreach (var dg in dwgc.dwgc_data.gJjcx.QfList)
                {
                    xmldocQFLb1 = MainXmL.CreateElement("qflb_show");
                    xmldocQFLb.AppendChild(xmldocQFLb1);
                    xmldocQFLb1.SetAttribute("fybh", dg.Fybh);
                    xmldocQFLb1.SetAttribute("mc", dg.Mc);
                    xmldocQFLb1.SetAttribute("selectstr", dg.SelectStr);
                }
                #endregion
                return true;
            }
            catch (System.Exception ex)
            {
                // Failures in either loop, such as a null dwgc.dwgc_data or gJjcx, end here as
                // false with the same message used by the other stages.
                System.Windows.Forms.MessageBox.Show("生成单位工程文件对象错误：" + ex.Message + "\n" + "了解单位工程编号:" + ProjectCode + ";请联系相关人员", "退出工程造价客户端", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
    }

}
