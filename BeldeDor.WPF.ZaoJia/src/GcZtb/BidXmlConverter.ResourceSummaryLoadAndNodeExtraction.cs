/*
 * Loads a unit project's resource summary (children of root/ZD_RCJHZ) into RcjRecord rows in
 * gDicRcjHz. Each row is classified by its FLDM code, and rows flagged "Y" in MEMO4 or MEMO3 also
 * go to the employer-supplied or provisional lists through AddMaterialItem. The other methods load
 * a source XML file with no resolver and pull out one node. CreateZBFromXML and CreateTBFromXML
 * import the BdGcJzpList entry matching UnitProjectCode under a caller's element,
 * ZhuanHuanXMLFromXML saves a selected node as a new document, and the two static helpers return a
 * document or the node. Failures surface as message boxes with false, or as null.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class BidXmlConverter
    {
        /// <summary>
        /// Reads root/ZD_RCJHZ under DanWeiGCXML and rebuilds dwgc's summary one child at a time,
        /// in document order. dwgc must be supplied, since its lists are used directly. It returns
        /// false after a message if the node is absent or any read throws. Rows added before a
        /// failing child stay in gDicRcjHz.
        /// </summary>
        private bool LoadRcjSummary(ref XmlNode DanWeiGCXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                //开始加载
                XmlNode dejbdxxNode = null;
                XmlNode dejbdxx_i_n = null;
                string StrMxGuid = string.Empty;

                dejbdxxNode = DanWeiGCXML.SelectSingleNode("root/ZD_RCJHZ");
                if (dejbdxxNode == null)
                {
                    MessageBox.Show("该单位工程序号为" + ProjectCode + "没有发现下承载的工料机汇总~！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }


                // Only gDicRcjHz is cleared here. The provisional and employer-supplied lists
                // filled through AddMaterialItem are appended to as they stand, so repeated loads
                // add to them.
                dwgc.dwgc_data.gGchz.gDicRcjHz.Clear();

                // Every child is read through Attributes. Each GetNamedItem(...).Value below needs
                // that attribute present, even the MEMO flags that are not "Y"; otherwise the
                // outer catch ends the whole load.
                for (int i = 1; i <= dejbdxxNode.ChildNodes.Count; i++)
                {
                    dejbdxx_i_n = dejbdxxNode.ChildNodes.Item(i - 1);

                    #region 读取信息
                    RcjRecord zai = new RcjRecord();
                    zai.ClID = dejbdxx_i_n.Attributes.GetNamedItem("CLDM").Value;
                    zai.Bh = dejbdxx_i_n.Attributes.GetNamedItem("BH").Value;
                    // Name is FBFXMC alone when CLGG is empty, otherwise FBFXMC + "_" + CLGG; for
                    // FBFXMC "A" and CLGG "B" the name is "A_B".
                    if (dejbdxx_i_n.Attributes.GetNamedItem("CLGG").Value == "")
                    {
                        zai.Mc = dejbdxx_i_n.Attributes.GetNamedItem("FBFXMC").Value;
                    }
                    else
                    {
                        zai.Mc = dejbdxx_i_n.Attributes.GetNamedItem("FBFXMC").Value + "_" + dejbdxx_i_n.Attributes.GetNamedItem("CLGG").Value;
                    }
                    zai.Gg = dejbdxx_i_n.Attributes.GetNamedItem("CLGG").Value;
                    zai.Dw = dejbdxx_i_n.Attributes.GetNamedItem("DW").Value;
                    zai.Dej = MathExtension.StringToDecimal(dejbdxx_i_n.Attributes.GetNamedItem("SVDJ").Value);
                    // The base price from SVDJ also seeds Xxj, so both start equal.
                    zai.Xxj = zai.Dej;
                    // Sl comes from GCLDL and XHj from ZCSL; AddMaterialItem takes its quantity
                    // from ZCSL instead.
                    zai.Sl = MathExtension.StringToDecimal(dejbdxx_i_n.Attributes.GetNamedItem("GCLDL").Value);
                    zai.XHj = MathExtension.StringToDecimal(dejbdxx_i_n.Attributes.GetNamedItem("ZCSL").Value);
                    // RcjLb first takes the numeric FLDM value. The switch below overwrites it for
                    // codes "1" to "7", so only other codes keep the parsed number, and RcjLbMx is
                    // set only inside the switch.
                    zai.RcjLb = MathExtension.StringToInt(dejbdxx_i_n.Attributes.GetNamedItem("FLDM").Value);
                    zai.Cd = dejbdxx_i_n.Attributes.GetNamedItem("ZCCD").Value;
                    zai.Gys = dejbdxx_i_n.Attributes.GetNamedItem("MEMO").Value;
                    string StrTypeFld = dejbdxx_i_n.Attributes.GetNamedItem("FLDM").Value;
                    // Mapping: "3" gives RcjLb 1; "5" gives 2/0; "2" gives 2/4; "7" gives 2/2; "6"
                    // gives 2/1; "4" gives 3/0; "1" gives RcjLb 3 with RcjLbMx 12 when the unit is
                    // "10", else 11.
                    switch (StrTypeFld)
                    {
                        case "3":
                            zai.RcjLb = 1;
                            break;
                        case "5":
                            //组成物
                            zai.RcjLb = 2;
                            zai.RcjLbMx = 0;
                            break;
                        case "2":
                            //机械
                            zai.RcjLb = 2;
                            zai.RcjLbMx = 4;
                            break;
                        case "1":
                            //材料
                            zai.RcjLb = 3;
                            // The unit is tested before the "专"/"项" conversion below. FLDM "1"
                            // with unit "专" and m_BolChuliSpeCL true ends as RcjLb 3, RcjLbMx 11,
                            // Dw "10", not RcjLbMx 12.
                            if (zai.Dw == "10")
                            {
                                zai.RcjLbMx = 12;
                            }
                            else
                            {
                                zai.RcjLbMx = 11;
                            }
                            break;
                        case "7":
                            zai.RcjLb = 2;
                            zai.RcjLbMx = 2;
                            break;
                        case "4":
                            //主材
                            zai.RcjLb = 3;
                            zai.RcjLbMx = 0;
                            // IsChaiFen is set only for FLDM "4" rows whose unit text is exactly
                            // "对方另报价".
                            if (zai.Dw == "对方另报价") zai.IsChaiFen = true;
                            break;
                        case "6":
                            //设备
                            zai.RcjLb = 2;
                            zai.RcjLbMx = 1;
                            break;
                    }

                    
                    
                    // The units "专" and "项" become "10" only when the class flag m_BolChuliSpeCL
                    // is true; otherwise they are kept unchanged.
                    if (zai.Dw == "专" || zai.Dw == "项")
                    {
                        if (m_BolChuliSpeCL)
                        {
                            zai.Dw = "10";
                        }
                    }

                    //暂 甲供材料
                    if (dejbdxx_i_n.Attributes.GetNamedItem("MEMO2").Value == "Y")
                    {
                        // MEMO2 "Y" only sets IsZycl; unlike MEMO4 and MEMO3, it adds no row to
                        // another list.
                        zai.IsZycl = true;
                    }
                    // A row with both MEMO4 and MEMO3 set to "Y" is flagged twice and lands in
                    // both side lists, employer-supplied first and provisional second.
                    if (dejbdxx_i_n.Attributes.GetNamedItem("MEMO4").Value == "Y")
                    {
                        zai.IsJg = true;
                        AddMaterialItem(dwgc, dejbdxx_i_n, 2);
                    }
                    if (dejbdxx_i_n.Attributes.GetNamedItem("MEMO3").Value == "Y")
                    {
                        zai.IsZg = true;
                        AddMaterialItem(dwgc, dejbdxx_i_n, 1);
                    }

                    #endregion
               
                    // The summary row is appended after any side-list rows for the same node.
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zai);
                }

                return true;
            }
            catch (Exception err)
            {
                // The message names ProjectCode so the user can tell which unit project failed;
                // the partial summary is left in place.
                MessageBox.Show("读取工料机汇总信息发生异常：" + err.Message + "，单位工程序号为：" + ProjectCode + "的单位工程。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// listType 1 adds a provisional-material row to gDicZgjcl; any other value adds an
        /// employer-supplied row to gDicJgcl. Unlike the summary, this reads the name from CLMC;
        /// the spec and unit come from CLGG and DW, as in the summary.
        /// </summary>
        private void AddMaterialItem(ZaoJia_Property dwgc, XmlNode node, int listType = 1)
        {
            if (listType == 1)
            {
                GcZgjclRecord zaiZGCLB = new GcZgjclRecord();
                zaiZGCLB.Bh = node.Attributes.GetNamedItem("BH").Value;
                zaiZGCLB.Mc = node.Attributes.GetNamedItem("CLMC").Value;
                zaiZGCLB.Gg = node.Attributes.GetNamedItem("CLGG").Value;
                zaiZGCLB.Dw = node.Attributes.GetNamedItem("DW").Value;
                // Both branches copy the same fields. The quantity is read from ZCSL, matching the
                // summary's XHj rather than its Sl.
                zaiZGCLB.Dj = MathExtension.StringToDecimal(node.Attributes.GetNamedItem("SVDJ").Value);
                zaiZGCLB.Sl = MathExtension.StringToDecimal(node.Attributes.GetNamedItem("ZCSL").Value);
                zaiZGCLB.Bz = node.Attributes.GetNamedItem("MEMO").Value;
                dwgc.dwgc_data.gGchz.gDicZgjcl.Add(zaiZGCLB);
            }
            else
            {
                EmployerMaterialItem zaiJGCLB = new EmployerMaterialItem();
                zaiJGCLB.Bh = node.Attributes.GetNamedItem("BH").Value;
                zaiJGCLB.Mc = node.Attributes.GetNamedItem("CLMC").Value;
                zaiJGCLB.Gg = node.Attributes.GetNamedItem("CLGG").Value;
                zaiJGCLB.Dw = node.Attributes.GetNamedItem("DW").Value;
                zaiJGCLB.Dj = MathExtension.StringToDecimal(node.Attributes.GetNamedItem("SVDJ").Value);
                zaiJGCLB.Sl = MathExtension.StringToDecimal(node.Attributes.GetNamedItem("ZCSL").Value);
                zaiJGCLB.Bz = node.Attributes.GetNamedItem("MEMO").Value;
                dwgc.dwgc_data.gGchz.gDicJgcl.Add(zaiJGCLB);
            }
        }
        //从_src.xml生成.xml(将共他数据合生成子标文件)
        public bool CreateZBFromXML(string StrXMLFile, ref XmlDocument MainXmL, ref XmlElement rootXML)
        {
            // Loads StrXMLFile and finds the first BdGcJzpList child whose zgcbh equals
            // UnitProjectCode. A deep copy of that entry is appended under rootXML. It returns
            // false with a warning when rootXML is null or nothing matches, and on any exception.
            try
            {
                //建当前主文件对象
                if (rootXML == null)
                {
                    MessageBox.Show("子标的ROOT节点为空", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                XmlDocument SrcXmlDoc = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities referenced by
                // the file.
                SrcXmlDoc.XmlResolver = null;
                SrcXmlDoc.Load(StrXMLFile);

                //开始加载
                XmlNode MainRootXr = null;
                XmlNode TmpXELem = null;
                XmlNode TmpXELem2 = null;

                bool IsFined = false;

                // If root/SxJztbJsgcInfo is missing this is null, and the loop's ChildNodes access
                // throws into the catch below.
                MainRootXr = SrcXmlDoc.SelectSingleNode("root/SxJztbJsgcInfo");

                // Only children named BdGcJzpList are searched. The inner break plus the IsFined
                // check stop both loops at the first match, so TmpXELem2 holds the matching entry.
                for (int i = 1; i <= MainRootXr.ChildNodes.Count; i++)
                {
                    TmpXELem = MainRootXr.ChildNodes.Item(i - 1);
                    if (TmpXELem.Name == "BdGcJzpList")
                    {
                        for (int j = 1; j <= TmpXELem.ChildNodes.Count; j++)
                        {
                            TmpXELem2 = TmpXELem.ChildNodes.Item(j - 1);
                            // Each entry must carry a zgcbh attribute; one without it throws into
                            // the catch and aborts the search.
                            if (TmpXELem2.Attributes.GetNamedItem("zgcbh").Value == UnitProjectCode)
                            {
                                IsFined = true;
                                break;
                            }
                        }
                    }
                    if (IsFined == true)
                    {
                        break;
                    }
                }

                // After a failed search TmpXELem2 still points at the last entry inspected, so
                // IsFined, not the variable, decides whether a match was found.
                if (IsFined == false)
                {
                    MessageBox.Show("在主的XML资源里面没找到编号为" + ProjectCode + "的工程列表！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (TmpXELem2 == null)
                {
                    MessageBox.Show("在主的XML资源里面没找到编号为" + ProjectCode + "的工程列表！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                //加至子标对象
                XmlNode copyXmlDom = rootXML.OwnerDocument.ImportNode(TmpXELem2,true);
                rootXML.AppendChild(copyXmlDom);

                SrcXmlDoc = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show("生成子文件发生异常：" + err.Message + "，单位工程序号为：" + ProjectCode + "的单位工程。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        //从_src.xml生成.xml(将共他数据合生成子标文件)
        public bool CreateTBFromXML(string StrXMLFile, ref XmlDocument MainXmL, ref XmlElement rootXML)
        {
            // Runs the same steps as CreateZBFromXML with the same inputs and results; the two
            // bodies are separate, so a change to one does not reach the other.
            try
            {
                //建当前主文件对象
                if (rootXML == null)
                {
                    MessageBox.Show("子标的ROOT节点为空", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                XmlDocument SrcXmlDoc = new XmlDocument();
                SrcXmlDoc.XmlResolver = null;
                SrcXmlDoc.Load(StrXMLFile);

                //开始加载
                XmlNode MainRootXr = null;
                XmlNode TmpXELem = null;
                XmlNode TmpXELem2 = null;

                bool IsFined = false;

                MainRootXr = SrcXmlDoc.SelectSingleNode("root/SxJztbJsgcInfo");

                // First BdGcJzpList entry whose zgcbh equals UnitProjectCode wins; later
                // duplicates are ignored.
                for (int i = 1; i <= MainRootXr.ChildNodes.Count; i++)
                {
                    TmpXELem = MainRootXr.ChildNodes.Item(i - 1);
                    if (TmpXELem.Name == "BdGcJzpList")
                    {
                        for (int j = 1; j <= TmpXELem.ChildNodes.Count; j++)
                        {
                            TmpXELem2 = TmpXELem.ChildNodes.Item(j - 1);
                            if (TmpXELem2.Attributes.GetNamedItem("zgcbh").Value == UnitProjectCode)
                            {
                                IsFined = true;
                                break;
                            }
                        }
                    }
                    if (IsFined == true)
                    {
                        break;
                    }
                }

                if (IsFined == false)
                {
                    MessageBox.Show("在主的XML资源里面没找到编号为" + ProjectCode + "的工程列表！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (TmpXELem2 == null)
                {
                    MessageBox.Show("在主的XML资源里面没找到编号为" + ProjectCode + "的工程列表！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                //加至子标对象
                XmlNode copyXmlDom = rootXML.OwnerDocument.ImportNode(TmpXELem2, true);
                rootXML.AppendChild(copyXmlDom);

                SrcXmlDoc = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show("生成子文件发生异常：" + err.Message + "，单位工程序号为：" + ProjectCode + "的单位工程。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        


        //从_src.xml生成.xml(用于载入工作目录)
        public bool ZhuanHuanXMLFromXML(string StrXMLFile, string StrNodeName,string StrGuid)
        {
            // Has no try/catch, so load, parse and save errors reach the caller. It returns false
            // only when StrNodeName selects nothing, and true after the file is written.
            XmlDocument SrcXmlDoc = new XmlDocument();

            //建当前主文件对象
            XmlDocument TmpXmLDom = new XmlDocument();

            //加载源(含各单位工程汇总指标的节点)
            SrcXmlDoc.XmlResolver = null;
            SrcXmlDoc.Load(StrXMLFile);
            XmlNode MainRootXr = null;
            // StrNodeName is an XPath run from the document node; only its first match is used.
            MainRootXr = SrcXmlDoc.SelectSingleNode(StrNodeName);
            if (MainRootXr == null)
            {
                return false;
            }


            //将其赋给OPT对象
            System.Xml.XmlDeclaration xmldecl;
            // XmlDocument.Save writes the file in the encoding named by this declaration, so the
            // output is GB2312 text.
            xmldecl = TmpXmLDom.CreateXmlDeclaration("1.0", "GB2312", null);

            TmpXmLDom.AppendChild(xmldecl);


            // This element is used only to reach TmpXmLDom; it is never appended, so the imported
            // node becomes the document element itself.
            System.Xml.XmlElement root = TmpXmLDom.CreateElement("root");
            XmlNode copyXmlDom = root.OwnerDocument.ImportNode(MainRootXr, true);
            TmpXmLDom.AppendChild(copyXmlDom);

            // The file is zb_con plus StrGuid plus ".xml" in the folder from
            // HardwareInfo.getFoldPre; StrGuid "abc" gives zb_conabc.xml. Save overwrites any
            // existing file.
            string fileName = HardwareInfo.getFoldPre(Application.StartupPath) + @"\zb_con" + StrGuid + ".xml";
            TmpXmLDom.Save(fileName);

            return true;
        }

        //取得子标的文件对象
        public static XmlDocument GetXMLDocumentFromXML(string StrXMLFile,string StrNodeName)
        {
            // Builds the same GB2312-declared copy as ZhuanHuanXMLFromXML but returns it in
            // memory. It gives null when the XPath matches nothing, and load errors propagate.
            XmlDocument SrcXmlDoc = new XmlDocument();

            //建当前主文件对象
            XmlDocument TmpXmLDom = new XmlDocument();

            //加载源(含各单位工程汇总指标的节点)
            SrcXmlDoc.XmlResolver = null;
            SrcXmlDoc.Load(StrXMLFile);
            XmlNode MainRootXr = null;
            MainRootXr = SrcXmlDoc.SelectSingleNode(StrNodeName);
            if (MainRootXr == null)
            {
                return null;
            }


            //将其赋给OPT对象
            System.Xml.XmlDeclaration xmldecl;
            xmldecl = TmpXmLDom.CreateXmlDeclaration("1.0", "GB2312", null);

            TmpXmLDom.AppendChild(xmldecl);


            System.Xml.XmlElement root = TmpXmLDom.CreateElement("root");
            XmlNode copyXmlDom = root.OwnerDocument.ImportNode(MainRootXr, true);
            TmpXmLDom.AppendChild(copyXmlDom);

            // The returned document is independent of the loaded source, so it can be edited or
            // saved without touching StrXMLFile.
            return TmpXmLDom;

        }
        //取得子标的文件节点
        public static XmlNode GetXMLNodeFromXML(string StrXMLFile, string StrNodeName)
        {
            // Returns the first node selected by StrNodeName, or null when there is none. The node
            // still belongs to the loaded source document, so a caller must ImportNode it before
            // appending it elsewhere.
            XmlDocument SrcXmlDoc = new XmlDocument();

            //建当前主文件对象
            XmlDocument TmpXmLDom = new XmlDocument();
            XmlNode MainRootXr = null;
            //加载源(含各单位工程汇总指标的节点)
            SrcXmlDoc.XmlResolver = null;
            SrcXmlDoc.Load(StrXMLFile);
            MainRootXr = SrcXmlDoc.SelectSingleNode(StrNodeName);
            if (MainRootXr == null)
            {
                return null;
            }

            return MainRootXr;

        }
    }
}
