/*
 * Reads a project's resource-summary rows from XML into the in-memory summary list, and turns a
 * bid data file into a usable temporary file on disk. GetNewKZJFile2014 decodes the base64 content
 * of the file's root node into a temp file under T_LinShi. PanDuanFileType then decides whether
 * that file is an archive to unzip, or XML that CheckHasXMInfo and GetZBFromXML2014 re-extract.
 * GetZBFromXML2014 gets its XML from GetXMLDocumentFromXML and its file name from BuildOutputPath.
 * IsJJBFile2014 and GetFileVersion2014 read version attributes from a JBY_INFO root. Failures show
 * a message box and return false or an empty string instead of throwing.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using System.Linq;

namespace BeldeDor.Win.ZaoJia
{
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// 读取Xml节点中的资源汇总信息
        /// </summary>
        /// <param name="xmlnodeHz">汇总节点</param>
        /// <param name="m_ZaoJiaProperty">工程属性</param>
        /// <returns>读取是否成功</returns>
        private bool LoadRcjSummary(ref XmlNode xmlnodeHz, ZaoJia_Property m_ZaoJiaProperty = null)
        {
            try
            {
                XmlNode noderow = null;
                XmlNode nodecell = null;
                string rcjcode = string.Empty;
                ArrayList _List = new ArrayList();

                // The table node is looked up only as a direct child of xmlnodeHz, so the caller
                // must pass the summary node itself rather than the document.
                noderow = xmlnodeHz.SelectSingleNode("资源汇总表");
                if (noderow == null)
                {
                    MessageBox.Show("汇总文件中获取资源汇总表节点病告错误一！" + UnitProjectSerial + "\r", "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                // The list is cleared before any row is parsed. If a later row fails, the rows
                // added before it stay in the list while the method still returns false.
                m_ZaoJiaProperty.dwgc_data.gGchz.gDicRcjHz.Clear();

                // The 1-based counter is shifted back by one for ChildNodes.Item, so every child
                // node is visited exactly once, in document order, each becoming one summary
                // entry.
                for (int loopIndex = 1; loopIndex <= (noderow.ChildNodes.Count); loopIndex++) //读取Xml中的工程汇总信息
                {
                    nodecell = noderow.ChildNodes.Item(loopIndex - 1);

                    ZaoJia_GC_RcjHz tmpZaoJia_GC_RcjHz = new ZaoJia_GC_RcjHz();
                    // Every attribute read here assumes the attribute exists. A missing one makes
                    // GetNamedItem return null, the .Value access throws, and the catch block
                    // reports the error and returns false.
                    tmpZaoJia_GC_RcjHz.ClID = (nodecell.Attributes.GetNamedItem("资源代号").Value);
                    tmpZaoJia_GC_RcjHz.Bh = (nodecell.Attributes.GetNamedItem("编号").Value);

                    // The model attribute is appended to the name with a hyphen only when it is
                    // non-empty. For example, name "A" with model "B" gives "A-B", while an empty
                    // model leaves just "A". Gg is always cleared, since the model now lives in
                    // Mc.
                    if (nodecell.Attributes.GetNamedItem("型号").Value == "")
                    {
                        tmpZaoJia_GC_RcjHz.Mc = (nodecell.Attributes.GetNamedItem("名称").Value);
                    }
                    else
                    {
                        tmpZaoJia_GC_RcjHz.Mc = (nodecell.Attributes.GetNamedItem("名称").Value) + "-" + (nodecell.Attributes.GetNamedItem("型号").Value);
                    }
                    tmpZaoJia_GC_RcjHz.Gg = "";
                    tmpZaoJia_GC_RcjHz.Dw = (nodecell.Attributes.GetNamedItem("单位").Value);
                    // Both Dej and Xxj are filled from the same budget unit price attribute, so
                    // the two prices start out equal for every row.
                    tmpZaoJia_GC_RcjHz.Dej = (nodecell.Attributes.GetNamedItem("预算单价").Value).StringToDecimal();//定额价
                    tmpZaoJia_GC_RcjHz.Xxj = (nodecell.Attributes.GetNamedItem("预算单价").Value).StringToDecimal();//信息价
                    tmpZaoJia_GC_RcjHz.Sl = (nodecell.Attributes.GetNamedItem("数量").Value).StringToDecimal();
                    tmpZaoJia_GC_RcjHz.XHj = (nodecell.Attributes.GetNamedItem("合价").Value).StringToDecimal();
                    tmpZaoJia_GC_RcjHz.RcjLb = (nodecell.Attributes.GetNamedItem("资源类型").Value).StringToInt();
                    tmpZaoJia_GC_RcjHz.Cd = (nodecell.Attributes.GetNamedItem("超定额造价").Value).ToString();
                    tmpZaoJia_GC_RcjHz.Gys = (nodecell.Attributes.GetNamedItem("供应商").Value).ToString();
                  
                    // When the unit holds either of the two marker values and m_BolChuliSpeCL is
                    // set, the row is rewritten as a money item with both prices set to 1. This
                    // happens before the machinery check below, so such a row with RcjLb 3 ends up
                    // with RcjLbMx 12.
                    if (tmpZaoJia_GC_RcjHz.Dw == "远程下载JBY" || tmpZaoJia_GC_RcjHz.Dw == "远程下载JSSHJBY")
                    {
                        if (m_BolChuliSpeCL)
                        {
                            tmpZaoJia_GC_RcjHz.Dw = "金额";
                            tmpZaoJia_GC_RcjHz.Dej = 1;
                            tmpZaoJia_GC_RcjHz.Xxj = 1;
                        }
                    }
                    // These checks run in sequence and later ones overwrite RcjLbMx. A row flagged
                    // both ways ends with 2, and the machinery rule further down can replace
                    // either value.
                    if (nodecell.Attributes.GetNamedItem("是否细碎").Value.ToLower() == "true") //是否细碎材料
                    {
                        tmpZaoJia_GC_RcjHz.RcjLbMx = 1;
                    }
                    if (nodecell.Attributes.GetNamedItem("是否周转").Value.ToLower() == "true") //是否周转材料
                    {
                        tmpZaoJia_GC_RcjHz.RcjLbMx = 2;
                    }
                    // IsZycl is set by this third flag or by RcjLb being 2. Neither check ever
                    // resets it to false.
                    if (nodecell.Attributes.GetNamedItem("是否周转材料").Value.ToLower() == "true")
                    {
                        tmpZaoJia_GC_RcjHz.IsZycl = true;
                    }
                    if (tmpZaoJia_GC_RcjHz.RcjLb == 2)
                    {
                        tmpZaoJia_GC_RcjHz.IsZycl = true;
                    }
                    if (tmpZaoJia_GC_RcjHz.RcjLb == 3) //机械
                    {
                        // For machinery rows only: a unit of "台班" keeps whatever RcjLbMx the flags
                        // gave, a money unit gives 12, and any other unit, such as a volume unit,
                        // gives 11.
                        if (tmpZaoJia_GC_RcjHz.Dw != "台班")
                        {
                            if (tmpZaoJia_GC_RcjHz.Dw == "金额")
                            {
                                tmpZaoJia_GC_RcjHz.RcjLbMx = 12;
                            }
                            else
                            {
                                tmpZaoJia_GC_RcjHz.RcjLbMx = 11;
                            }
                        }

                    }


                    m_ZaoJiaProperty.dwgc_data.gGchz.gDicRcjHz.Add(tmpZaoJia_GC_RcjHz);
                }

                return true;
            }
            catch (System.Exception m)
            {
                MessageBox.Show("bidFilePath文件读取失败！" + m.Message + "\r" + UnitProjectSerial + "\r", "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }
        /// <summary>
        /// 根据Xml文件读取节点生成新Xml文件
        /// </summary>
        /// <param name="StrXMLFile">Xml文件路径</param>
        /// <param name="StrNodeName">节点名称</param>
        /// <returns></returns>
        public static XmlDocument GetXMLDocumentFromXML(string StrXMLFile, string StrNodeName)
        {
            XmlDocument originalDocument = new XmlDocument();
            // Setting XmlResolver to null stops the loader from resolving external resources such
            // as DTDs referenced by the file.
            originalDocument.XmlResolver = null;
            XmlDocument m_Document = new XmlDocument();
            XmlNode thisNode = null;
            originalDocument.Load(StrXMLFile);
            // StrNodeName is an XPath evaluated from the document, so for a single name it only
            // matches the root element. A miss returns null to the caller.
            thisNode = originalDocument.SelectSingleNode(StrNodeName);
            if (thisNode == null) return null;
            XmlDeclaration newXmlDec = m_Document.CreateXmlDeclaration("1.0", "utf-8", null);
            m_Document.AppendChild(newXmlDec);
            XmlElement newRoot = m_Document.CreateElement("适合于鄂市建量第2号文施行的数据文件");
            // The selected node is deep-copied into the new document and appended right after the
            // declaration, so it becomes the new document's root element. newRoot is only used to
            // reach the owner document for the import.
            XmlNode newNode = newRoot.OwnerDocument.ImportNode(thisNode, true);
            m_Document.AppendChild(newNode);
            return m_Document;
        }
        public static string GetNewKZJFile2014(string StrWSZTBFile)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(StrWSZTBFile);

                XmlNode node = null;

                // The file is expected to hold a single root element whose inner content is base64
                // text. Any other root makes the method return an empty string.
                node = xmldoc.SelectSingleNode("适合于鄂市建量第2号文施行的数据文件");
                if (node == null)
                    return "";
                string _FilePath = string.Empty;
                // Each call writes to a fresh GUID-named .k2014 file, so repeated calls never
                // overwrite each other's output. These files are not deleted here.
                _FilePath = AppDomain.CurrentDomain.BaseDirectory + "\\T_LinShi\\" + Guid.NewGuid() + ".k2014";

                //将节点内容解码，并保存到路径_FilePath中
                string s = node.InnerXml;
                // The parsed document is released before the base64 string is decoded, so the
                // document and the decoded byte array are not both held at once.
                xmldoc = null;
                GcFuctionHelper.ReleaseMemory(false);
                byte[] btyteArray = Convert.FromBase64String(s);
                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "\\T_LinShi");
                if (!BeldeDor.WPF.ZaoJia.Common.IO.SaveOpen.SaveFileOfBytes(_FilePath, btyteArray)) return "";
                if (!File.Exists(_FilePath))
                    return "";
                string _unZipPath = AppDomain.CurrentDomain.BaseDirectory + "\\T_LinShi\\" + Guid.NewGuid().ToString();

                // An archive is unzipped into its own GUID folder and must contain the entry
                // qapf.zbk.bak. That entry is renamed to xhj_jcb, which is the same name
                // BuildOutputPath produces for a non-bid file without special flags.
                if (PanDuanFileType(_FilePath))
                {
                    Helper32 util = new Helper32();
                    util.UnZipFile(_FilePath, "", "", _unZipPath, false);
                    if (!File.Exists(_unZipPath + "\\" + "qapf.zbk.bak"))
                        return "";
                    string _xmlNewFile = _unZipPath + "\\" + "xhj_jcb";
                    string _OldFile = _unZipPath + "\\" + "qapf.zbk.bak";
                    File.Move(_OldFile, _xmlNewFile);
                    if (!File.Exists(_xmlNewFile))
                        return "";
                    return _xmlNewFile;

                }
                else
                {
                    // A non-archive that has a GCGLDom root is re-extracted with Iszb false. Any
                    // other decoded file is returned as it stands.
                    if (CheckHasXMInfo(_FilePath))
                    {
                        string _xmlNewFile = GetZBFromXML2014(_FilePath, false);
                        if (!File.Exists(_xmlNewFile))
                            return "";
                        return _xmlNewFile;
                    }
                    else
                    {
                        if (!File.Exists(_FilePath))
                            return "";
                        return _FilePath;
                    }
                }
            }
            catch (System.Exception m)
            {
                MessageBox.Show("bidFilePath文件读取失败！" + m.Message + "\r", "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return "";
            }



        }

        /// <summary>
        /// 判断一个文件的类型
        /// </summary>
        /// <param name="StrFile"></param>
        /// <returns></returns>
        public static bool PanDuanFileType(string StrFile)
        {
            bool result = false;
            // The whole file is read into memory, even though only the first four bytes are
            // inspected. The loop repeats Read because a single call may return fewer bytes than
            // requested.
            Stream a = File.OpenRead(StrFile);
            byte[] fileBytes = new byte[a.Length];
            int num = 0;
            while (num < fileBytes.Length)
            {
                num += a.Read(fileBytes, num, fileBytes.Length - num);
            }
            // These four bytes are the ZIP local file header signature ("PK", 3, 4). A file
            // shorter than four bytes throws IndexOutOfRangeException here, and that is not caught
            // in this method.
            if (fileBytes[0] == 80 && fileBytes[1] == 75 && fileBytes[2] == 3 && fileBytes[3] == 4)//判断是否是压缩文件
            {
                result = true;
            }
            a.Close();
            fileBytes = null;
            return result;
        }

        /// <summary>
        /// 旧版存储的旧文件名.zbk.标书
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <param name="Iszb"></param>
        /// <returns></returns>
        public static string GetZBFromXML2014(string StrWSZTBFile, bool Iszb = true)
        {
            try
            {
                // Every call creates its own GUID-named output folder under T_LinShi.
                string XMLpath = AppDomain.CurrentDomain.BaseDirectory + "\\T_LinShi\\" + Guid.NewGuid().ToString();

                if (!Directory.Exists(XMLpath))
                {
                    Directory.CreateDirectory(XMLpath);
                }
                XmlDocument xmldoc = GetXMLDocumentFromXML(StrWSZTBFile, "GCGLDom");
                if (xmldoc == null)
                    return "";

                string _FilePath = string.Empty;
                var addDGRCJ = true;
                var isSpecialDWRE = false;
                var isSHABY = false;
                // Because GetXMLDocumentFromXML makes GCGLDom the root, this path finds a JBY_INFO
                // child under it. If that node is absent, all three flags keep their defaults, so
                // the whole extracted document is saved.
                XmlNode node = xmldoc.SelectSingleNode("GCGLDom/JBY_INFO");
                if (node != null)
                {
                    // A JBY_INFO without TLBJJB switches to copying a companion file from the
                    // source folder instead of saving the extracted XML. The other two attributes
                    // only turn their flags on when present.
                    if (node.Attributes != null && node.Attributes.GetNamedItem("TLBJJB") == null) addDGRCJ = false;
                    if (node.Attributes != null && node.Attributes.GetNamedItem("RcjChange3_7") != null) isSpecialDWRE = true;
                    if (node.Attributes != null && node.Attributes.GetNamedItem("YSCalcType") != null) isSHABY = true;
                }

                string strExtession = ".标";


                if (!addDGRCJ)
                {
                    DirectoryInfo HzFolder = new DirectoryInfo(Path.GetDirectoryName(StrWSZTBFile));
                    // The first companion tried is any file with the ".标" extension, compared
                    // case-insensitively. The first entry GetFiles returns is copied as xhjjxm
                    // plus its own extension, and the flags play no part in its name.
                    List<FileInfo> ZYHZFiles = HzFolder.GetFiles().Where(x => x.Extension.ToLower().Equals(strExtession)).ToList();
                    if (ZYHZFiles.Any())
                    {
                        _FilePath = XMLpath + "\\xhjjxm" + Path.GetExtension(ZYHZFiles[0].FullName);
                        File.Copy(ZYHZFiles[0].FullName, _FilePath, true);
                        return _FilePath;
                    }
                    string StrXMLHZPath = string.Empty;
                    // Next come files whose names start with "zyhzb". If none exist, the search
                    // falls back to names ending in "zyhz.xml". In both cases the first entry
                    // GetFiles returns is used.
                    ZYHZFiles = HzFolder.GetFiles().Where(x => x.Name.ToLower().StartsWith("zyhzb")).ToList();
                    if (ZYHZFiles.Any())
                    {

                    }
                    else
                    {
                        ZYHZFiles = HzFolder.GetFiles().Where(x => x.Name.ToLower().EndsWith("zyhz.xml")).ToList();
                    }
                    if (ZYHZFiles.Any())
                    {
                        StrXMLHZPath = ZYHZFiles[0].FullName;
                        XmlDocument xmldocHZ = new XmlDocument();
                        xmldocHZ.XmlResolver = null;
                        xmldocHZ.Load(StrXMLHZPath);
                        // The companion's flags are OR-ed onto those already read from the source
                        // file. It is copied only when its root is JBY_INFO; otherwise the method
                        // returns an empty string.
                        node = xmldocHZ.SelectSingleNode("JBY_INFO");
                        if (node != null)
                        {
                            if (node.Attributes != null && node.Attributes.GetNamedItem("RcjChange3_7") != null) isSpecialDWRE = true;
                            if (node.Attributes != null && node.Attributes.GetNamedItem("YSCalcType") != null) isSHABY = true;
                            _FilePath = BuildOutputPath(Iszb, isSHABY, isSpecialDWRE, XMLpath);
                            File.Copy(StrXMLHZPath, _FilePath, true);
                            return _FilePath;
                        }
                    }

                    return "";
                }

                _FilePath = BuildOutputPath(Iszb, isSHABY, isSpecialDWRE, XMLpath);
                xmldoc.Save(_FilePath);
                xmldoc = null;

                return _FilePath;
            }
            catch (System.Exception m)
            {
                MessageBox.Show("bidFilePath文件读取失败！" + m.Message + "\r", "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return "";
            }
        }

        /// <summary>
        /// The file name is chosen as follows. For a bid file, isCalcType gives xhjjHz.0001,
        /// otherwise zb.0001, or wszbz.0001 when isSpecial is set. For a non-bid file, isCalcType
        /// gives xhjjj.0001, otherwise xhj_jcb, or a1b2c3 when isSpecial is set. isCalcType takes
        /// precedence over isSpecial.
        /// </summary>
        private static string BuildOutputPath(bool isZb, bool isCalcType, bool isSpecial, string folder)
        {
            string _FilePath = string.Empty;
            if (isZb)
            {
                if (isCalcType)
                {
                    _FilePath = folder + "\\xhjjHz.0001";
                }
                else
                {
                    _FilePath = folder + "\\zb.0001";
                    if (isSpecial) _FilePath = folder + "\\wszbz.0001";
                }
            }
            else
            {
                if (isCalcType)
                {
                    _FilePath = folder + "\\xhjjj.0001";
                }
                else
                {
                    _FilePath = folder + "\\xhj_jcb";
                    if (isSpecial) _FilePath = folder + "\\a1b2c3";
                }
            }

            return _FilePath;
        }

        /// <summary>
        /// 文件中是否含有下载信息的标识
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static bool CheckHasXMInfo(string StrWSZTBFile)
        {
            try
            {
                // The ExpXmlReader attempt comes first. Only if it throws is the file parsed again
                // with XmlDocument, and an exception from that second load propagates to the
                // caller.
                ExpXmlReader mDocument = new ExpXmlReader(StrWSZTBFile);
                ExpXmlNode node = mDocument.SelectSingleNode("GCGLDom");
                if (node != null) return true;
            }
            catch
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(StrWSZTBFile);

                XmlNode node = null;

                node = xmldoc.SelectSingleNode("GCGLDom");
                if (node != null)
                {
                    xmldoc = null;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 文件是否存在标识
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static bool IsJJBFile2014(string StrWSZTBFile)
        {
            // These three extensions count as a match on their own, compared case-insensitively,
            // before the file is even opened.
            if (Path.GetExtension(StrWSZTBFile).ToLower() == ".k2014" || Path.GetExtension(StrWSZTBFile).ToLower() == ".c2010" ||
                Path.GetExtension(StrWSZTBFile).ToLower() == ".n2015") return true;
            try
            {
                ExpXmlReader xmldoc = new ExpXmlReader(StrWSZTBFile);
                ExpXmlNode node = xmldoc.SelectSingleNode("JBY_INFO");
                if (node != null)
                {
                    // TLBJJB is compared as a decimal, so "3" or "3.1" match while "2" does not. A
                    // file below that threshold still matches if it carries a Version2016
                    // attribute.
                    if (node.NodeValue.Keys.Contains("TLBJJB") && node.NodeValue["TLBJJB"].StringToDecimal() >= 3)
                    {
                        return true;
                    }
                    else
                    {
                        if (node.NodeValue.Keys.Contains("Version2016"))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
                // The fallback repeats the same two attribute checks with XmlDocument. An
                // exception from this load propagates to the caller.
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(StrWSZTBFile);

                XmlNode node = null;

                node = xmldoc.SelectSingleNode("JBY_INFO");
                if (node != null)
                {
                    if (node.Attributes != null && node.Attributes.GetNamedItem("TLBJJB") != null && node.Attributes.GetNamedItem("TLBJJB").Value.StringToDecimal() >= 3)
                    {
                        return true;
                    }
                    else
                    {
                        if (node.Attributes != null && node.Attributes.GetNamedItem("Version2016") != null)
                        {
                            return true;
                        }
                    }
                }
                xmldoc = null;
            }
            return false;
        }
        /// <summary>
        /// 获取版本
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static string GetFileVersion2014(string StrWSZTBFile)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(StrWSZTBFile);

                XmlNode node = null;

                node = xmldoc.SelectSingleNode("JBY_INFO");
                if (node != null)
                {
                    // TLBJJB takes priority over GLBJBB, and whichever is found is returned
                    // verbatim. A missing root, missing attributes or any load error all yield
                    // "2010".
                    if (node.Attributes != null && node.Attributes.GetNamedItem("TLBJJB") != null)
                    {
                        return node.Attributes.GetNamedItem("TLBJJB").Value;
                    }
                    else
                    {
                        if (node.Attributes != null && node.Attributes.GetNamedItem("GLBJBB") != null)
                        {
                            return node.Attributes.GetNamedItem("GLBJBB").Value;
                        }
                    }
                }
                xmldoc = null;
                return "2010";
            }
            catch
            {
                return "2010";
            }
        }
    }
}
