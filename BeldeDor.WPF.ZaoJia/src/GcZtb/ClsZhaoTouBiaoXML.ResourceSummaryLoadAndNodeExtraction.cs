/*
 * Reads tender XML data into the program's in-memory model. LoadRcjItems walks the children of a
 * resource summary node and builds one RcjRecord per child from its attributes, with a category
 * code mapped to RcjLb and RcjLbMx, and adds each record to Param.dwgc_data.gGchz.gDicRcjHz.
 * Flagged items are also copied into gDicJgcl or gDicZgjcl through AddClItem. CreateZBFromXML and
 * CreateTBFromXML load a file, find the section entry whose "标段编号" equals ProjectCode2, and
 * deep-copy it under rootXML. The last three methods pull a named node out of a file, then save it
 * as a new document, return it as a new document, or return the node itself. Failures in the
 * import paths are shown in a message box and reported as false.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// Returns true once every child has been converted. It returns false after a message box
        /// when the summary node is missing or any step throws. Param must be supplied: with null,
        /// the first Clear throws, and the catch reports it.
        /// </summary>
        private bool LoadRcjItems(
            ref XmlNode XmlNodeRcjfb
            , ZaoJia_Property Param = null
            )
        {
            try
            {
                XmlNode XmlNodeRcjfbRoot = null;
                XmlNode XmlNodeRcjfb_Node = null;
                string StrLbBh = string.Empty;

                ArrayList CollDirYjhz = new ArrayList();

                // With a plain name, SelectSingleNode matches a direct child element of
                // XmlNodeRcjfb with that name, not a descendant at any depth.
                XmlNodeRcjfbRoot = XmlNodeRcjfb.SelectSingleNode("工程日材机汇总表");
                if (XmlNodeRcjfbRoot == null)
                {
                    System.Windows.Forms.MessageBox.Show("在一个标段的数据中读取日材机汇总表时出现错误" + ProjectNumber + "，此标段数据将无法被全额导入！", "错误消息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // The lists are cleared only after the root was found, so a missing root leaves
                // earlier contents intact. A successful call replaces the lists rather than
                // appending to them.
                Param.dwgc_data.gGchz.gDicRcjHz.Clear();
                Param.dwgc_data.gGchz.gDicJgcl.Clear();
                Param.dwgc_data.gGchz.gDicZgjcl.Clear();

                // Each child must carry every attribute read below. A missing one makes
                // GetNamedItem return null, and .Value then throws. That ends the load through the
                // catch, and the records added so far stay in the lists.
                for (int intRow = 1; intRow <= XmlNodeRcjfbRoot.ChildNodes.Count; intRow++)
                {
                    XmlNodeRcjfb_Node = XmlNodeRcjfbRoot.ChildNodes.Item(intRow - 1);
                    RcjRecord RcjfbTh = new RcjRecord();
                    RcjfbTh.ClID = XmlNodeRcjfb_Node.Attributes.GetNamedItem("材料ID").Value;
                    RcjfbTh.Bh = XmlNodeRcjfb_Node.Attributes.GetNamedItem("编号").Value;
                    // With a non-empty spec, Mc joins the name and the spec with a full-width
                    // comma: name "A" and spec "B" give "A，B". Gg still holds the spec alone.
                    if (XmlNodeRcjfb_Node.Attributes.GetNamedItem("规格").Value == "")
                    {
                        RcjfbTh.Mc = XmlNodeRcjfb_Node.Attributes.GetNamedItem("名称").Value;
                    }
                    else
                    {
                        RcjfbTh.Mc = XmlNodeRcjfb_Node.Attributes.GetNamedItem("名称").Value + "，" + XmlNodeRcjfb_Node.Attributes.GetNamedItem("规格").Value;
                    }
                    RcjfbTh.Gg = XmlNodeRcjfb_Node.Attributes.GetNamedItem("规格").Value;
                    RcjfbTh.Dw = XmlNodeRcjfb_Node.Attributes.GetNamedItem("单位").Value;
                    RcjfbTh.Dej = XmlNodeRcjfb_Node.Attributes.GetNamedItem("单价").Value.StringToDecimal();
                    // Xxj starts equal to Dej, and Sl and XHj both start from the same "数量" value.
                    RcjfbTh.Xxj = RcjfbTh.Dej;
                    RcjfbTh.Sl = XmlNodeRcjfb_Node.Attributes.GetNamedItem("数量").Value.StringToDecimal();
                    RcjfbTh.XHj = XmlNodeRcjfb_Node.Attributes.GetNamedItem("数量").Value.StringToDecimal();
                    // RcjLb is first set from the parsed code. The switch then overrides it for
                    // codes "1" to "7", matched as raw strings. Any other code keeps the parsed
                    // value and leaves RcjLbMx at whatever the new record holds.
                    RcjfbTh.RcjLb = XmlNodeRcjfb_Node.Attributes.GetNamedItem("材机类别").Value.StringToInt();
                    RcjfbTh.Bz = XmlNodeRcjfb_Node.Attributes.GetNamedItem("备注").Value;
                    switch (XmlNodeRcjfb_Node.Attributes.GetNamedItem("材机类别").Value)
                    {
                        case "1":
                            RcjfbTh.RcjLb = 1;
                            break;
                        case "2":
                            RcjfbTh.RcjLb = 2;
                            RcjfbTh.RcjLbMx = 0;
                            break;
                        case "5":
                            RcjfbTh.RcjLb = 2;
                            RcjfbTh.RcjLbMx = 4;
                            break;
                        // Code "3" splits on unit: with unit "台班" the record gets RcjLb 3 and
                        // RcjLbMx 12, and with any other unit it gets 3 and 11.
                        case "3":
                            RcjfbTh.RcjLb = 3;
                            if (RcjfbTh.Dw == "台班")
                            {
                                RcjfbTh.RcjLbMx = 12;
                            }
                            else
                            {
                                RcjfbTh.RcjLbMx = 11;
                            }
                            break;
                        case "4":
                            RcjfbTh.RcjLb = 2;
                            RcjfbTh.RcjLbMx = 2;
                            break;
                        case "6":
                            RcjfbTh.RcjLb = 3;
                            RcjfbTh.RcjLbMx = 0;
                            // Only code "6" with unit "元" sets IsChaiFen; code "6" with any other
                            // unit just gets 3 and 0.
                            if (RcjfbTh.Dw == "元") RcjfbTh.IsChaiFen = true;
                            break;
                        case "7":
                            RcjfbTh.RcjLb = 2;
                            RcjfbTh.RcjLbMx = 1;
                            break;
                    }
                    // This rewrite runs after the switch. A code "3" item with unit "TKM" has
                    // already received RcjLbMx 11, and keeps it when m_BolChuliSpeCL turns its
                    // unit into "台班".
                    if (RcjfbTh.Dw == "TKM" || RcjfbTh.Dw == "十公里")
                    {
                        if (m_BolChuliSpeCL)
                        {
                            RcjfbTh.Dw = "台班";
                        }
                    }
                    // The "是否暂估材料" flag drives both IsZycl here and IsZg below, together with the
                    // gDicZgjcl entry.
                    if (XmlNodeRcjfb_Node.Attributes.GetNamedItem("是否暂估材料").Value == "1")
                    {
                        RcjfbTh.IsZycl = true;
                    }
                    // An item with both flags set to "1" gets an entry in both side lists as well
                    // as its main record.
                    if (XmlNodeRcjfb_Node.Attributes.GetNamedItem("是否甲供材料").Value == "1")
                    {
                        RcjfbTh.IsJg = true;
                        // The side entry is added before the main record, so an exception inside
                        // AddClItem leaves that item out of gDicRcjHz.
                        AddClItem(Param, XmlNodeRcjfb_Node, 2);
                    }
                    if (XmlNodeRcjfb_Node.Attributes.GetNamedItem("是否暂估材料").Value == "1")
                    {
                        RcjfbTh.IsZg = true;
                        AddClItem(Param, XmlNodeRcjfb_Node, 1);
                    }
                    Param.dwgc_data.gGchz.gDicRcjHz.Add(RcjfbTh);
                }
                return true;
            }
            catch (Exception Er)
            {
                System.Windows.Forms.MessageBox.Show("在处理数据时发现错误" + Er.Message + "，" + ProjectNumber + "的数据可能不会被完整的导入！", "错误消息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// IntFlag 1 adds a GcZgjclRecord to gDicZgjcl, and any other value adds an
        /// EmployerMaterialItem to gDicJgcl. Mc here is the bare name without the spec, unlike the
        /// main record. There is no catch here, so errors reach the caller's.
        /// </summary>
        private void AddClItem(ZaoJia_Property _zaojia_Property, XmlNode _XmlElement, int IntFlag = 1)
        {
            if (IntFlag == 1)
            {
                GcZgjclRecord zaojia_GC_Zgjclb = new GcZgjclRecord();
                zaojia_GC_Zgjclb.Bh = _XmlElement.Attributes.GetNamedItem("编号").Value;
                zaojia_GC_Zgjclb.Mc = _XmlElement.Attributes.GetNamedItem("名称").Value;
                zaojia_GC_Zgjclb.Gg = _XmlElement.Attributes.GetNamedItem("规格").Value;
                zaojia_GC_Zgjclb.Dw = _XmlElement.Attributes.GetNamedItem("单位").Value;
                zaojia_GC_Zgjclb.Dj = _XmlElement.Attributes.GetNamedItem("单价").Value.StringToDecimal();
                zaojia_GC_Zgjclb.Sl = _XmlElement.Attributes.GetNamedItem("数量").Value.StringToDecimal();
                zaojia_GC_Zgjclb.Bz = _XmlElement.Attributes.GetNamedItem("备注").Value;
                _zaojia_Property.dwgc_data.gGchz.gDicZgjcl.Add(zaojia_GC_Zgjclb);
            }
            else
            {
                EmployerMaterialItem zaojia_GC_Jgclb = new EmployerMaterialItem();
                zaojia_GC_Jgclb.Bh = _XmlElement.Attributes.GetNamedItem("编号").Value;
                zaojia_GC_Jgclb.Mc = _XmlElement.Attributes.GetNamedItem("名称").Value;
                zaojia_GC_Jgclb.Gg = _XmlElement.Attributes.GetNamedItem("规格").Value;
                zaojia_GC_Jgclb.Dw = _XmlElement.Attributes.GetNamedItem("单位").Value;
                zaojia_GC_Jgclb.Dj = _XmlElement.Attributes.GetNamedItem("单价").Value.StringToDecimal();
                zaojia_GC_Jgclb.Sl = _XmlElement.Attributes.GetNamedItem("数量").Value.StringToDecimal();
                zaojia_GC_Jgclb.Bz = _XmlElement.Attributes.GetNamedItem("备注").Value;
                _zaojia_Property.dwgc_data.gGchz.gDicJgcl.Add(zaojia_GC_Jgclb);
            }
        }

        /// <summary>
        /// rootXML must already exist. Each successful call appends another deep copy of the
        /// matched section, so calling twice with the same file adds it twice.
        /// </summary>
        public bool CreateZBFromXML(string StrXMLFile, ref XmlDocument MainXmL, ref XmlElement rootXML)
        {
            try
            {
                if (rootXML == null)
                {
                    System.Windows.Forms.MessageBox.Show("未获取标段的项目结构，请先加载列表表格后再进行导入！", "提示消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                XmlDocument TmpDoc = new XmlDocument();
                // With the resolver cleared, loading fetches no external DTDs or entities named by
                // the file.
                TmpDoc.XmlResolver = null;
                TmpDoc.Load(StrXMLFile);

                XmlNode XmlNodeChild = null;
                XmlNode XmlNodeChildChild = null;
                XmlNode XmlAppended = null;
                bool bolFind = false;

                // On a document, SelectSingleNode with a plain name matches the root element only.
                // If the root has another name, the result is null, and the ChildNodes access
                // below throws into the catch.
                XmlNodeChild = TmpDoc.SelectSingleNode("工程设置");
                for (int FrntRow = 1; FrntRow <= XmlNodeChild.ChildNodes.Count; FrntRow++)
                {
                    XmlNodeChildChild = XmlNodeChild.ChildNodes.Item(FrntRow - 1);
                    if (XmlNodeChildChild.Name == "标段列表")
                    {
                        for (int BckRow = 1; BckRow <= XmlNodeChildChild.ChildNodes.Count; BckRow++)
                        {
                            XmlAppended = XmlNodeChildChild.ChildNodes.Item(BckRow - 1);
                            // Each child of "标段列表" must have a "标段编号" attribute, or .Value on null
                            // throws. The inner break leaves XmlAppended on the match, and the
                            // outer check stops the scan of the remaining "工程设置" children.
                            if (XmlAppended.Attributes.GetNamedItem("标段编号").Value == ProjectCode2)
                            {
                                bolFind = true;
                                break;
                            }
                        }
                    }
                    if (bolFind)
                    {
                        break;
                    }
                }
                // bolFind is tested rather than XmlAppended, because after a failed scan
                // XmlAppended still points at the last entry inspected.
                if (!bolFind)
                {
                    System.Windows.Forms.MessageBox.Show("无法读取标段文件，请检查" + ProjectNumber + "的数据导入格式！", "提示消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                XmlNode tmpElement = XmlAppended;
                if (tmpElement == null)
                {
                    System.Windows.Forms.MessageBox.Show("无法读取标段文件，请检查" + ProjectNumber + "的数据导入格式！", "提示消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                // ImportNode with deep set copies the whole subtree into rootXML's document; the
                // node from TmpDoc cannot be appended there directly.
                XmlNode ImpNode = rootXML.OwnerDocument.ImportNode(tmpElement, true);
                rootXML.AppendChild(ImpNode);

                TmpDoc = null;
                return true;

            }
            catch (Exception Er)
            {
                System.Windows.Forms.MessageBox.Show("在处理数据时发现错误" + Er.Message + "，" + ProjectNumber + "的数据可能不会被完整的导入！", "错误消息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Uses the same lookup, import and append as CreateZBFromXML; only the warning texts
        /// differ.
        /// </summary>
        public bool CreateTBFromXML(string StrXMLFile, ref XmlDocument MainXmL, ref XmlElement rootXML)
        {
            try
            {
                if (rootXML == null)
                {
                    System.Windows.Forms.MessageBox.Show("未获取标段的量价信息，请先加载标段后再进行导入！", "提示消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                XmlDocument TmpDoc = new XmlDocument();
                TmpDoc.XmlResolver = null;
                TmpDoc.Load(StrXMLFile);

                XmlNode XmlNodeChild = null;
                XmlNode XmlNodeChildChild = null;
                XmlNode XmlAppended = null;
                bool bolFind = false;

                XmlNodeChild = TmpDoc.SelectSingleNode("工程设置");
                for (int FrntRow = 1; FrntRow <= XmlNodeChild.ChildNodes.Count; FrntRow++)
                {
                    XmlNodeChildChild = XmlNodeChild.ChildNodes.Item(FrntRow - 1);
                    if (XmlNodeChildChild.Name == "标段列表")
                    {
                        for (int BckRow = 1; BckRow <= XmlNodeChildChild.ChildNodes.Count; BckRow++)
                        {
                            XmlAppended = XmlNodeChildChild.ChildNodes.Item(BckRow - 1);
                            if (XmlAppended.Attributes.GetNamedItem("标段编号").Value == ProjectCode2)
                            {
                                bolFind = true;
                                break;
                            }
                        }
                    }
                    if (bolFind)
                    {
                        break;
                    }
                }
                if (!bolFind)
                {
                    System.Windows.Forms.MessageBox.Show("未获取标段的量价信息，请先加载标段后再进行导入！" + "请检查" + ProjectNumber + "的数据个格式，确保标段内容是编辑好的！", "提示消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                XmlNode tmpElement = XmlAppended;
                if (tmpElement == null)
                {
                    System.Windows.Forms.MessageBox.Show("未获取标段的量价信息，请先加载标段后再进行导入！" + "请检查" + ProjectNumber + "的数据个格式，确保标段内容是编辑好的！", "提示消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                XmlNode ImpNode = rootXML.OwnerDocument.ImportNode(tmpElement, true);
                rootXML.AppendChild(ImpNode);
                TmpDoc = null;
                return true;
            }
            catch (Exception Er)
            {
                System.Windows.Forms.MessageBox.Show("在处理数据时发现错误" + Er.Message + "，" + ProjectNumber + "的数据可能不会被完整的导入！", "错误消息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Nothing is caught here, so a missing or malformed file throws to the caller. StrNodeName
        /// is an XPath evaluated against the whole loaded document. The result is false only when
        /// that path matches nothing.
        /// </summary>
        public bool ZhuanHuanXMLFromXML(string StrXMLFile, string StrNodeName, string StrGuid)
        {
            XmlDocument TmpDoc = new XmlDocument();
            XmlDocument NewDoc = new XmlDocument();
            XmlNode TmpNode = null;
            TmpDoc.XmlResolver = null;
            TmpDoc.Load(StrXMLFile);
            TmpNode = TmpDoc.SelectSingleNode(StrNodeName);
            if (TmpNode == null)
            {
                return false;
            }
            XmlDeclaration del;
            // Save(string) writes with the encoding named in this declaration.
            del = NewDoc.CreateXmlDeclaration("1.0", "GBK", null);

            NewDoc.AppendChild(del);
            XmlElement rootXml = NewDoc.CreateElement("indata");
            // The imported copy, not the "indata" element, becomes NewDoc's document element.
            XmlNode ImpNode = rootXml.OwnerDocument.ImportNode(TmpNode, true);
            NewDoc.AppendChild(ImpNode);
            // The file name is the folder prefix from getFoldPre, then "Temp", StrGuid and ".xml".
            // Save overwrites any file already at that path.
            string FilPath = HardwareInfo.getFoldPre(Application.StartupPath) + "Temp" + StrGuid + ".xml";
            NewDoc.Save(FilPath);
            return true;
        }

        /// <summary>
        /// Builds the same document as ZhuanHuanXMLFromXML, but returns it instead of saving it. It
        /// returns null when the path matches nothing and lets load errors propagate.
        /// </summary>
        public static XmlDocument GetXMLDocumentFromXML(string StrXMLFile, string StrNodeName)
        {
            XmlDocument TmpDoc = new XmlDocument();
            XmlDocument NewDoc = new XmlDocument();
            XmlNode TmpNode = null;
            TmpDoc.XmlResolver = null;
            TmpDoc.Load(StrXMLFile);
            TmpNode = TmpDoc.SelectSingleNode(StrNodeName);
            if (TmpNode == null)
            {
                return null;
            }
            XmlDeclaration del;
            del = NewDoc.CreateXmlDeclaration("1.0", "GBK", null);

            NewDoc.AppendChild(del);
            XmlElement rootXml = NewDoc.CreateElement("indata");
            XmlNode ImpNode = rootXml.OwnerDocument.ImportNode(TmpNode, true);
            NewDoc.AppendChild(ImpNode);
            return NewDoc;
        }

        /// <summary>
        /// The returned node still belongs to the loaded file's document. To attach it elsewhere, a
        /// caller must first import it with ImportNode, as CreateZBFromXML does.
        /// </summary>
        public static XmlNode GetXMLNodeFromXML(string StrXMLFile, string StrNodeName)
        {
            XmlDocument TmpDoc = new XmlDocument();
            XmlDocument NewDoc = new XmlDocument();
            XmlNode TmpNode = null;
            TmpDoc.XmlResolver = null;
            TmpDoc.Load(StrXMLFile);
            TmpNode = TmpDoc.SelectSingleNode(StrNodeName);
            if (TmpNode == null)
            {
                return null;
            }
            return TmpNode;
        }
    }
}
