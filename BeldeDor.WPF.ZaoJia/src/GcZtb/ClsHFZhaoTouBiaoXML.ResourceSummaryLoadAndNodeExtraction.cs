/*
 * Loads a unit project's labour, material and machine summary from an XML node into the summary
 * list of the main property object, and copies flagged rows into the employer-supplied and
 * provisional-material lists. The other methods load a bid XML file and work on a single node from
 * it. Two of them find the unit project's node by matching `UnitProjectCode` and attach a deep
 * copy under a caller's element. The rest copy the node selected by a path into a new document,
 * save it as a template file, or return it. `UnitProjectSerial` appears in messages, and
 * `m_BolChuliSpeCL` controls a unit rewrite.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Windows.Forms;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        /// <summary>
        /// Returns false after showing a message box when the gcrcj child is missing or any step
        /// throws; gZJP_Main must be non-null, because a null reaches the catch block.
        /// </summary>
        private bool GetGcRcjHz(ref XmlNode XmlGcRcjNode, ZaoJia_Property gZJP_Main = null)
        {
            try
            {
                XmlNode GcHzNode = null;
                XmlNode RcjNode = null;
                string StrTempName = string.Empty;

                //根据单位工程编号，读取单位工程人材机
                GcHzNode = XmlGcRcjNode.SelectSingleNode("gcrcj");
                // Only the first gcrcj child of the passed node is read; without it nothing is
                // cleared and the existing summary stays as it was.
                if (GcHzNode == null)
                {
                    MessageBox.Show("读取单位工程序号：" + UnitProjectSerial + "的人材机汇总时出错，退出!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                //先清空单位工程人材机
                gZJP_Main.dwgc_data.gGchz.gDicRcjHz.Clear();

                // The summary is cleared before this loop, so each successful call replaces the
                // list rather than appending to it; a throw partway leaves only the rows read so
                // far.
                for (int i = 1; i <= GcHzNode.ChildNodes.Count; i++)
                {
                    // Every child is treated as a resource row, and each attribute read below must
                    // be present, since a missing one makes .Value throw and ends the whole import
                    // in the catch block.
                    RcjNode = GcHzNode.ChildNodes.Item(i - 1);

                    RcjRecord gRCJ_Temp = new RcjRecord();
                    gRCJ_Temp.ClID = RcjNode.Attributes.GetNamedItem("clid").Value;
                    gRCJ_Temp.Bh = RcjNode.Attributes.GetNamedItem("bh").Value;
                    // With an empty gg the name is mc alone; otherwise mc and gg are joined into
                    // Mc, while Gg still keeps gg by itself.
                    if (RcjNode.Attributes.GetNamedItem("gg").Value == "")
                    {
                        gRCJ_Temp.Mc = RcjNode.Attributes.GetNamedItem("mc").Value;
                    }
                    else
                    {
                        gRCJ_Temp.Mc = RcjNode.Attributes.GetNamedItem("mc").Value + "(" + RcjNode.Attributes.GetNamedItem("gg").Value;
                    }
                    gRCJ_Temp.Gg = RcjNode.Attributes.GetNamedItem("gg").Value;
                    gRCJ_Temp.Dw = RcjNode.Attributes.GetNamedItem("dw").Value;
                    gRCJ_Temp.Dej = RcjNode.Attributes.GetNamedItem("dej").Value.StringToDecimal();
                    // The current price starts equal to the base price dej.
                    gRCJ_Temp.Xxj = gRCJ_Temp.Dej;
                    gRCJ_Temp.Sl = RcjNode.Attributes.GetNamedItem("sl").Value.StringToDecimal();
                    gRCJ_Temp.XHj = RcjNode.Attributes.GetNamedItem("hj").Value.StringToDecimal();
                    // This numeric category is kept only for lb codes the switch below does not
                    // list; codes 1 to 7 overwrite it.
                    gRCJ_Temp.RcjLb = RcjNode.Attributes.GetNamedItem("lb").Value.StringToInt();
                    gRCJ_Temp.Cd = RcjNode.Attributes.GetNamedItem("cd").Value;
                    gRCJ_Temp.Gys = RcjNode.Attributes.GetNamedItem("gys").Value;

                    //工料机标志：1：人工  2：材料  3：机械 
                    string StrType = RcjNode.Attributes.GetNamedItem("lb").Value;
                    // Maps the file's lb code to a category and sub-category; for example lb "3"
                    // with unit "台班" gives RcjLb 3 and RcjLbMx 12, and any other unit gives 11.
                    // Codes 2, 4, 5 and 7 all become category 2 with sub-categories 0, 2, 4 and 1.
                    switch (StrType)
                    {
                        case "1": { gRCJ_Temp.RcjLb = 1; break; }
                        case "2": { gRCJ_Temp.RcjLb = 2; gRCJ_Temp.RcjLbMx = 0; break; }
                        case "5": { gRCJ_Temp.RcjLb = 2; gRCJ_Temp.RcjLbMx = 4; break; }
                        case "3":
                            {
                                gRCJ_Temp.RcjLb = 3;
                                if (gRCJ_Temp.Dw == "台班")
                                {
                                    gRCJ_Temp.RcjLbMx = 12;
                                }
                                else
                                {
                                    gRCJ_Temp.RcjLbMx = 11;
                                }
                                break;
                            }
                        case "4": { gRCJ_Temp.RcjLb = 2; gRCJ_Temp.RcjLbMx = 2; break; }
                        // Code 6 becomes category 3 with sub-category 0, and is marked IsChaiFen
                        // only when its unit is "元".
                        case "6": { gRCJ_Temp.RcjLb = 3; gRCJ_Temp.RcjLbMx = 0; if (gRCJ_Temp.Dw == "元") gRCJ_Temp.IsChaiFen = true; break; }
                        case "7": { gRCJ_Temp.RcjLb = 2; gRCJ_Temp.RcjLbMx = 1; break; }
                    }
                    // When the class flag m_BolChuliSpeCL is set, rows measured in "千块" or "块"
                    // have their unit rewritten to "台班" after classification, so the unit test for
                    // code 3 above saw the original unit.
                    if (gRCJ_Temp.Dw == "千块" || gRCJ_Temp.Dw == "块")
                    {
                        if (m_BolChuliSpeCL == true)
                        {
                            gRCJ_Temp.Dw = "台班";
                        }
                    }

                    //特殊说明处理
                    if (RcjNode.Attributes.GetNamedItem("iszgcl").Value == "1")
                    {
                        gRCJ_Temp.IsZycl = true;
                    }
                    // A row flagged both iszc and iszg is copied into both side lists.
                    if (RcjNode.Attributes.GetNamedItem("iszc").Value == "1")//甲供材料
                    {
                        gRCJ_Temp.IsJg = true;
                        // The side-list entry is added before the row joins the main summary, so a
                        // failure inside it leaves the side list with an entry whose main row is
                        // absent.
                        AddMaterialOrProcessItem(gZJP_Main, RcjNode, 2);
                    }
                    if (RcjNode.Attributes.GetNamedItem("iszg").Value == "1")//暂估材料
                    {
                        gRCJ_Temp.IsZg = true;
                        AddMaterialOrProcessItem(gZJP_Main, RcjNode, 1);
                    }
                    //特殊处理该人材机完

                    //增加新的人材机
                    gZJP_Main.dwgc_data.gGchz.gDicRcjHz.Add(gRCJ_Temp);
                }
                // An empty gcrcj node is valid and leaves an empty summary.
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("导入单位工程时：" + ex.Message + "\r\n读取单位工程" + UnitProjectSerial + "的人材机汇总时出错，退出!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        //插入甲供暂估材料数据
        private void AddMaterialOrProcessItem(ZaoJia_Property gZJP_Main, XmlNode RcjNode, int iType = 1)
        {
            // iType 1 adds a provisional-material record to gDicZgjcl; every other value adds an
            // employer-supplied record to gDicJgcl.
            if (iType == 1)
            {
                GcZgjclRecord gZglclTemp = new GcZgjclRecord();
                // Both branches read the same seven attributes, and any absent one throws into the
                // caller's catch block.
                gZglclTemp.Bh = RcjNode.Attributes.GetNamedItem("yclclmcspecialcode").Value;
                gZglclTemp.Mc = RcjNode.Attributes.GetNamedItem("yclclmctypename").Value;
                gZglclTemp.Gg = RcjNode.Attributes.GetNamedItem("yclclmctytypename").Value;
                gZglclTemp.Dw = RcjNode.Attributes.GetNamedItem("jldw").Value;
                gZglclTemp.Dj = RcjNode.Attributes.GetNamedItem("jysh").Value.StringToDecimal();
                gZglclTemp.Sl = RcjNode.Attributes.GetNamedItem("jlxm").Value.StringToDecimal();
                gZglclTemp.Bz = RcjNode.Attributes.GetNamedItem("jlly").Value;
                gZJP_Main.dwgc_data.gGchz.gDicZgjcl.Add(gZglclTemp);
            }
            else
            {
                EmployerMaterialItem gZglclTemp = new EmployerMaterialItem();
                gZglclTemp.Bh = RcjNode.Attributes.GetNamedItem("yclclmcspecialcode").Value;
                gZglclTemp.Mc = RcjNode.Attributes.GetNamedItem("yclclmctypename").Value;
                gZglclTemp.Gg = RcjNode.Attributes.GetNamedItem("yclclmctytypename").Value;
                gZglclTemp.Dw = RcjNode.Attributes.GetNamedItem("jldw").Value;
                gZglclTemp.Dj = RcjNode.Attributes.GetNamedItem("jysh").Value.StringToDecimal();
                gZglclTemp.Sl = RcjNode.Attributes.GetNamedItem("jlxm").Value.StringToDecimal();
                gZglclTemp.Bz = RcjNode.Attributes.GetNamedItem("jlly").Value;
                gZJP_Main.dwgc_data.gGchz.gDicJgcl.Add(gZglclTemp);
            }
        }

        /// <summary>
        /// 从招标XML文件中找到该单位工程的节点，并导入到传入的根节点下
        /// </summary>
        public bool CreateZBFromXML(string StrXMLFile, ref XmlDocument MainXmL, ref XmlElement rootXML)
        {
            try
            {
                // The copied node is appended under rootXML, so a null target stops the method
                // before the file is opened.
                if (rootXML == null)
                {
                    MessageBox.Show("传入的根节点为空！", "提醒", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                XmlNode NodeGcHz;

                //打开XML文件
                XmlDocument GcInformationXML = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities referenced by
                // the file.
                GcInformationXML.XmlResolver = null;
                GcInformationXML.Load(StrXMLFile);

                XmlNode root = null;
                XmlNode node = null;
                XmlNode node1 = null;

                //根据单位工程编号寻找XML
                bool findGc = false;

                // A file without a root element leaves root null, and the next line throws into
                // the catch block.
                root = GcInformationXML.SelectSingleNode("root");
                // Only children named row0 are searched, in document order, and the first
                // grandchild whose id equals UnitProjectCode is taken.
                for (int i = 1; i <= root.ChildNodes.Count; i++)
                {
                    node = root.ChildNodes.Item(i - 1);
                    if (node.Name == "row0")
                    {
                        for (int j = 1; j <= node.ChildNodes.Count; j++)
                        {
                            node1 = node.ChildNodes.Item(j - 1);
                            // Every row0 child checked before the match must carry an id
                            // attribute, or the lookup throws.
                            if (node1.Attributes.GetNamedItem("id").Value == UnitProjectCode)
                            {
                                findGc = true;
                                break;
                            }
                        }
                    }
                    if (findGc)
                    {
                        break;
                    }
                }
                // When no row0 child matches, the method reports a failure and nothing is
                // appended.
                if (!findGc)
                {
                    MessageBox.Show("读取单位工程序号：" + UnitProjectSerial + "的人材机汇总时出错，退出!", "提醒", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                NodeGcHz = node1;

                if (NodeGcHz == null)
                {
                    MessageBox.Show("读取单位工程序号：" + UnitProjectSerial + "的人材机汇总时出错，退出!", "提醒", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                //对每个节点继续导入子节点
                XmlNode NewNodeRoot = rootXML.OwnerDocument.ImportNode(NodeGcHz, true);
                // The node is first imported into rootXML's own document, because a node from the
                // loaded file cannot be appended to another document directly.
                rootXML.AppendChild(NewNodeRoot);

                //释放用到的XML文档
                GcInformationXML = null;

                return true;
            }
            catch (Exception ex)
            {
                // Load errors such as a missing or malformed file also arrive here and return
                // false.
                MessageBox.Show("导入单位工程时：" + ex.Message + "\r\n读取单位工程序号：" + UnitProjectSerial + "的工程信息表时出错，退出!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 从投标XML文件中找到该单位工程的节点，并导入到传入的根节点下
        /// </summary>
        public bool CreateTBFromXML(string StrXMLFile, ref XmlDocument MainXmL, ref XmlElement rootXML)
        {
            // The lookup and append here are the same as in CreateZBFromXML: the first row0 child
            // whose id equals UnitProjectCode is deep-copied under rootXML.
            try
            {
                if (rootXML == null)
                {
                    MessageBox.Show("传入的根节点为空！", "提醒", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                XmlNode NodeGcHz;

                //打开XML文件
                XmlDocument GcInformationXML = new XmlDocument();
                GcInformationXML.XmlResolver = null;
                GcInformationXML.Load(StrXMLFile);

                XmlNode root = null;
                XmlNode node = null;
                XmlNode node1 = null;

                //根据单位工程编号寻找XML
                bool findGc = false;

                root = GcInformationXML.SelectSingleNode("root");
                for (int i = 1; i <= root.ChildNodes.Count; i++)
                {
                    node = root.ChildNodes.Item(i - 1);
                    if (node.Name == "row0")
                    {
                        for (int j = 1; j <= node.ChildNodes.Count; j++)
                        {
                            node1 = node.ChildNodes.Item(j - 1);
                            if (node1.Attributes.GetNamedItem("id").Value == UnitProjectCode)
                            {
                                findGc = true;
                                break;
                            }
                        }
                    }
                    if (findGc)
                    {
                        break;
                    }
                }
                if (!findGc)
                {
                    MessageBox.Show("读取单位工程序号：" + UnitProjectSerial + "的人材机汇总时出错，退出!", "提醒", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                NodeGcHz = node1;

                if (NodeGcHz == null)
                {
                    MessageBox.Show("读取单位工程序号：" + UnitProjectSerial + "的人材机汇总时出错，退出!", "提醒", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                //对每个节点继续导入子节点
                XmlNode NewNodeRoot = rootXML.OwnerDocument.ImportNode(NodeGcHz, true);
                rootXML.AppendChild(NewNodeRoot);

                //释放用到的XML文档
                GcInformationXML = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("导入单位工程时：" + ex.Message + "\r\n读取单位工程序号：" + UnitProjectSerial + "的工程信息表时出错，退出!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 把某一个节点另存为临时模板XML文件
        /// </summary>
        public bool ZhuanHuanXMLFromXML(string StrXMLFile, string StrNodeName, string StrGuid)
        {
            // There is no try block here, so load or save errors propagate to the caller.
            XmlDocument MainXmL = new XmlDocument();
            XmlDocument OutPutXML = new XmlDocument();

            //先导入XML文件
            XmlNode MainNode = null;
            MainXmL.XmlResolver = null;
            MainXmL.Load(StrXMLFile);

            // StrNodeName is an XPath evaluated from the document node, and only the first match
            // is used; no match returns false without writing a file.
            MainNode = MainXmL.SelectSingleNode(StrNodeName); ;
            if (MainNode == null) return false;

            //创建根节
            XmlDeclaration xmldecl;
            // The output starts with a UTF-8 XML 1.0 declaration.
            xmldecl = OutPutXML.CreateXmlDeclaration("1.0", "utf-8", null);
            OutPutXML.AppendChild(xmldecl);
            XmlElement rootXML = OutPutXML.CreateElement("root");

            //对每个节点继续导入子节点
            XmlNode NewNodeRoot = rootXML.OwnerDocument.ImportNode(MainNode, true);
            // The imported copy becomes the document element itself; the "root" element created
            // above is never attached, so the saved file's top element is the selected node.
            OutPutXML.AppendChild(NewNodeRoot);

            // The file name is StrGuid plus ".xml" under the template folder inside the
            // temporary-data folder of the prefix derived from the startup path.
            string xstrPath = HardwareInfo.getFoldPre(Application.StartupPath) + @"000 临时数据\template\" + StrGuid + ".xml";

            //保存该文件
            OutPutXML.Save(xstrPath);

            // Save overwrites an existing file of the same name, and throws if the template folder
            // is missing.
            return true;
        }

        /// <summary>
        /// 获得某一个节点的XML文档
        /// </summary>
        public static XmlDocument GetXMLDocumentFromXML(string StrXMLFile, string StrNodeName)
        {
            // Builds the same single-node document as ZhuanHuanXMLFromXML, but returns it instead
            // of saving it.
            XmlDocument MainXmL = new XmlDocument();
            XmlDocument OutPutXML = new XmlDocument();

            //先导入XML文件
            XmlNode MainNode = null;
            MainXmL.XmlResolver = null;
            MainXmL.Load(StrXMLFile);

            MainNode = MainXmL.SelectSingleNode(StrNodeName);
            // A path that matches nothing yields null instead of a document.
            if (MainNode == null) return null;

            //创建根节
            XmlDeclaration xmldecl;
            xmldecl = OutPutXML.CreateXmlDeclaration("1.0", "utf-8", null);
            OutPutXML.AppendChild(xmldecl);
            XmlElement rootXML = OutPutXML.CreateElement("root");

            //对每个节点继续导入子节点
            XmlNode NewNodeRoot = rootXML.OwnerDocument.ImportNode(MainNode, true);
            // The selected node is deep-copied as the document element, so the returned document
            // does not depend on the loaded file.
            OutPutXML.AppendChild(NewNodeRoot);

            // The result holds the declaration followed by the copied node.
            return OutPutXML;
        }

        /// <summary>
        /// 获得某一个节点的XML节点
        /// </summary>
        public static XmlNode GetXMLNodeFromXML(string StrXMLFile, string StrNodeName)
        {
            // Unlike the two methods above, no copy is made here.
            XmlDocument MainXmL = new XmlDocument();
            XmlDocument OutPutXML = new XmlDocument();

            //先导入XML文件
            XmlNode MainNode = null;
            MainXmL.XmlResolver = null;
            MainXmL.Load(StrXMLFile);

            MainNode = MainXmL.SelectSingleNode(StrNodeName);
            // Returns null when the XPath matches nothing; a missing file or bad XML throws from
            // Load.
            if (MainNode == null) return null;

            // The returned node still belongs to the loaded document, so a caller must import it
            // before appending it to another document.
            return MainNode;
        }
    }
}
