/*
 * Unpacks tender files whose XML holds a base64-encoded archive, writing each payload into new
 * GUID-named folders under the application's tmp directory and returning the path of the extracted
 * document, or "" on failure. ChuLiZtbXmlFilePath chooses by extension and intLx between
 * GetNewZBFile2014 and GetNewKZJFile2014. Both decode the embedded node to a temporary .zip and
 * unpack it, or read it as XML. Any document that still carries a gengcxmdata/wszt node is
 * re-saved through GetZBFromXML2014. PanDuanFileType, CheckHasXMInfo and IsJJBFile2014 are the
 * checks that pick these paths. JieShouQdtzMcFromZb separately copies bill-item attributes from a
 * tender XML into the matching items of a project's gDicFbfx list.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.IO;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        /// <summary>
        /// 获取2014版mooc文件中庄标文件
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static string GetNewZBFile2014(string StrWSZTBFile)
        {
            // Loads the file, picks the payload node by extension (prjzb for .gczt/.msztb, wszt
            // otherwise), decodes it to a temp .zip, then extracts it with Xceed or, if that
            // yields no folder, with Rar.exe. Xceed output is handed to GetZBFromXML2014. RAR
            // output is re-saved as a .gsjj1 only for .msztb and .hzbs. Every failure path returns
            // "".
            try
            {
                //打开 2014版mooc xml  //gengcxmdata.dwgcs.dwgc ,找到标段编号
                XmlDocument ListXmlDoc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities named in the
                // file.
                ListXmlDoc.XmlResolver = null;
                ListXmlDoc.Load(StrWSZTBFile);
                XmlNode childWsNode = null;

                //判断当前文件是否为 gczt/msztb文件
                if (Path.GetExtension(StrWSZTBFile).ToLower() == ".gczt" ||
                    Path.GetExtension(StrWSZTBFile).ToLower() == ".msztb")
                {
                    //gc2014版本
                    childWsNode = ListXmlDoc.SelectSingleNode("gengcxmdata/dwgcs/dwgc/prjzb");
                }
                else
                {
                    //xj2010 版本
                    childWsNode = ListXmlDoc.SelectSingleNode("gengcxmdata/dwgcs/dwgc/wszt");
                }

                //节点为空返回空字符串
                if (childWsNode == null) return "";

                string strSavepath = string.Empty;
                // The bare archive name is kept separately because the RAR fallback below is given
                // this name rather than the full path.
                string guid = Guid.NewGuid() + ".zip";
                strSavepath = AppDomain.CurrentDomain.BaseDirectory + "tmp\\" + guid;

                //读取节点内数据并保存到文件           
                string strNr = childWsNode.InnerXml;
                // Dropping the document reference before ReleaseMemory and decoding leaves only
                // the InnerXml string alive while the byte array is allocated.
                ListXmlDoc = null;

                GcFuctionHelper.ReleaseMemory(false);

                // A payload that is not valid base64 throws FormatException here, which the catch
                // below turns into a message box and "".
                Byte[] bytes = Convert.FromBase64String(strNr);
                if (!SaveOpen.SaveFileOfBytes(strSavepath, bytes))
                    return "";

                // Checked again after a successful save, so a writer that reports success without
                // producing the file still yields "".
                if (!File.Exists(strSavepath))
                    return "";

                string StrFolder = AppDomain.CurrentDomain.BaseDirectory + "tmp\\" + Guid.NewGuid().ToString();

                //提取压缩包内的zip
                XceedZipHelper shellz = new XceedZipHelper();
                // Whether Xceed succeeded is judged only by whether StrFolder exists afterwards;
                // its return value is not used.
                shellz.UnZipFile(strSavepath, "recycle.bin", "", StrFolder, false); //获得了文件夹
                if (!Directory.Exists(StrFolder))
                {
                    // A folder path containing '#' is replaced by a relative tmp path before the
                    // RAR fallback runs.
                    if (StrFolder.Contains("#"))
                    {
                        StrFolder = "tmp\\" + Guid.NewGuid().ToString();
                    }

                    //解压并创建
                    unCompressRAR(AppDomain.CurrentDomain.BaseDirectory + "Rar.exe",
                        StrFolder, AppDomain.CurrentDomain.BaseDirectory + "Rar.txt", guid);

                    // An extraction folder with no files counts as failure.
                    if (!Directory.GetFiles(StrFolder).Any())
                        return "";
                }
                else
                {
                    //判断是否有XM.XML文件.没有的情况下就是招标书
                    if (!File.Exists(StrFolder + "\\Data.xml"))
                        return "";

                    //xj2010 版本
                    return GetZBFromXML2014(StrFolder + "\\" + "Data.xml", true);
                }

                //gc2014版本
                if (Path.GetExtension(StrWSZTBFile).ToLower() == ".msztb")
                {
                    // Only content extracted by the RAR fallback reaches this point; a .msztb
                    // payload must have a Data.xml holding gengcxmdata/wszt.
                    XmlDocument ListXmlDocs = GetXMLDocumentFromXML(StrFolder + "\\" + "Data.xml", "gengcxmdata/wszt");
                    if (ListXmlDocs == null) return ""; //没找到关键数据
                    string strfilepath = string.Empty;

                    //解压的gsjj文件删掉
                    try
                    {
                        // The extracted folder is removed before the list is written elsewhere; a
                        // delete error is swallowed so a locked file does not abort the read.
                        Directory.Delete(StrFolder, true);
                    }
                    catch
                    {
                        //忽略删除错误
                    }

                    //重建文件目录
                    StrFolder = AppDomain.CurrentDomain.BaseDirectory + "tmp\\" + Guid.NewGuid().ToString();
                    Directory.CreateDirectory(StrFolder);
                    // The output file name is fixed, so each call gets its own GUID folder to
                    // avoid collisions.
                    strfilepath = StrFolder + "\\" + "招标文件清单.gsjj1";

                    ListXmlDocs.Save(strfilepath);
                    return strfilepath;
                }
                else if (Path.GetExtension(StrWSZTBFile).ToLower() == ".hzbs")
                {
                    // Unlike the .msztb branch, .hzbs keeps the extraction folder and writes the
                    // list next to Data.xml.
                    XmlDocument ListXmlDocs = GetXMLDocumentFromXML(StrFolder + "\\" + "Data.xml", "gengcxmdata/wszt");
                    if (ListXmlDocs == null) return ""; //没找到关键数据
                    string strfilepath = string.Empty;
                    strfilepath = StrFolder + "\\" + "招标文件清单.gsjj1";

                    ListXmlDocs.Save(strfilepath);

                    return strfilepath;
                }

                // Reached by .gczt and any other extension whose payload needed the RAR fallback;
                // for example, a .gczt that Xceed could not open ends here with "".
                return "";
            }
            catch (Exception ex)
            {//弹出错误
                // Exceptions from loading, decoding, extraction or saving are shown in a modal box
                // and return the same "" as the other failures, so callers cannot tell them apart.
                System.Windows.Forms.MessageBox.Show("读取文件出现异常:" + ex.Message + StringTable.StringLookup.GetString(90256), "启程", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return "";
            }

        }

        /// <summary>
        /// 获取2014版mooc文件中回执文件
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static string GetNewKZJFile2014(string StrWSZTBFile)
        {
            // Reads the gengcxmdata/hzbs/hzb node, decodes it to a temp .zip, and picks one of
            // three results. A real ZIP is unpacked and its 投标文件.hzbs is renamed to 投标回执.hzbs. XML
            // with a wszt node is re-saved through GetZBFromXML2014. Anything else is returned as
            // the decoded file itself.
            try
            {
                //打开 2014版mooc xml  //gengcxmdata.dwgcs.dwgc ,找到标段编号
                XmlDocument ListXmlDoc = new XmlDocument();
                ListXmlDoc.XmlResolver = null;
                ListXmlDoc.Load(StrWSZTBFile);
                XmlNode childWsNode = null;

                //gc2014版本
                childWsNode = ListXmlDoc.SelectSingleNode("gengcxmdata/hzbs/hzb");

                //节点为空返回空字符串
                if (childWsNode == null) return "";

                string strSavepath = string.Empty;
                strSavepath = AppDomain.CurrentDomain.BaseDirectory + "tmp\\" + Guid.NewGuid() + ".zip";

                //读取节点内数据并保存到文件           
                string strNr = childWsNode.InnerXml;
                ListXmlDoc = null;

                GcFuctionHelper.ReleaseMemory(false);

                Byte[] bytes = Convert.FromBase64String(strNr);
                if (!SaveOpen.SaveFileOfBytes(strSavepath, bytes))
                    return "";

                if (!File.Exists(strSavepath))
                    return "";

                string StrFolder = AppDomain.CurrentDomain.BaseDirectory + "tmp\\" + Guid.NewGuid().ToString();
                // The branch depends on the ZIP signature of the decoded bytes, not on the node or
                // on the source file's extension.
                if (PanDuanFileType(strSavepath))
                {

                    //提取压缩包内的zip
                    XceedZipHelper shellz = new XceedZipHelper();

                    // Same extraction call as in GetNewZBFile2014 but with an empty second
                    // argument.
                    shellz.UnZipFile(strSavepath, "", "", StrFolder, false);

                    // Without 投标文件.hzbs in the archive there is nothing to rename, so the result
                    // is "".
                    if (!File.Exists(StrFolder + "\\" + "投标文件.hzbs"))
                        return "";

                    string strhzbspath = StrFolder + "\\" + "投标回执.hzbs";
                    string strjjbpath = StrFolder + "\\" + "投标文件.hzbs";

                    // File.Move throws if the target exists, which only happens when the archive
                    // itself holds a 投标回执.hzbs; the catch then returns "".
                    File.Move(strjjbpath, strhzbspath);


                    if (!File.Exists(strhzbspath))
                        return "";
                    return strhzbspath;
                }
                else
                {
                    // Non-ZIP bytes are loaded as XML by CheckHasXMInfo; bytes that are not XML
                    // throw and end in the catch with "".
                    if (CheckHasXMInfo(strSavepath))
                    {
                        // With Iszb false, the wszt content is written as 投标回执.hzbs in another new
                        // tmp folder.
                        string hzbsPath = GetZBFromXML2014(strSavepath, false);
                        if (!File.Exists(hzbsPath))
                            return "";
                        return hzbsPath;
                    }
                    else
                    {
                        if (!File.Exists(strSavepath))
                            return "";
                        // The raw decoded bytes are returned as they are, still under the .zip
                        // name.
                        return strSavepath;
                    }
                }
            }
            catch (Exception ex)
            {//弹出错误
                System.Windows.Forms.MessageBox.Show("读取文件出现异常:" + ex.Message + StringTable.StringLookup.GetString(90256), "启程", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return "";
            }
        }

        /// <summary>
        /// 判断一个文件是否为Zip
        /// </summary>
        /// <param name="StrFile"></param>
        /// <returns></returns>
        public static bool PanDuanFileType(string StrFile)
        {

            // Reads the whole file into memory, although only its first four bytes are compared.
            bool isZipFile = false;

            // OpenRead throws for a missing file; there is no try here, so the error goes to the
            // caller.
            Stream stream = System.IO.File.OpenRead(StrFile);

            byte[] b = new byte[stream.Length];

            int readLen = 0;

            while (readLen < b.Length)

            {

                // Read may return fewer bytes than asked for, so the loop keeps reading until the
                // buffer is full.
                readLen += stream.Read(b, readLen, b.Length - readLen);
            }

            //读取zip 前4字节

            if (b[0] == 0x50 && b[1] == 0x4B && b[2] == 0x03 && b[3] == 0x04)
            {

                // 50 4B 03 04 is the ZIP local-file-header signature ("PK\3\4"). A file shorter
                // than four bytes throws IndexOutOfRangeException at the check above.
                isZipFile = true;
            }
            stream.Close();
            b = null;
            return isZipFile;
        }

        /// <summary>
        /// 从 2014版 mooc打开的文件中获取 招标文件内涵
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static string GetZBFromXML2014(string StrWSZTBFile, bool Iszb = true)
        {
            // Extracts the gengcxmdata/wszt content with GetXMLDocumentFromXML and saves it into a
            // new tmp GUID folder. Iszb only chooses the file name: Data.xml when true, 投标回执.hzbs
            // when false; the content is the same.
            try
            {
                string GUID = Guid.NewGuid().ToString();
                string strTmpFilePath = AppDomain.CurrentDomain.BaseDirectory + "tmp\\" + GUID;
                if (!Directory.Exists(strTmpFilePath))
                {
                    // A fresh folder is created on every call and is not removed here.
                    Directory.CreateDirectory(strTmpFilePath);
                }

                XmlDocument ListXmlDoc = GetXMLDocumentFromXML(StrWSZTBFile, "gengcxmdata/wszt");
                if (ListXmlDoc == null) return "";  //没找到关键数据

                string strSavepath = string.Empty;
                if (Iszb)
                {
                    strSavepath = strTmpFilePath + "\\" + "Data.xml";
                }
                else
                {
                    strSavepath = strTmpFilePath + "\\" + "投标回执.hzbs";
                }
                // A save failure goes to the catch, which shows the message and returns "".
                ListXmlDoc.Save(strSavepath);

                ListXmlDoc = null;

                return strSavepath;
            }
            catch (Exception ex)
            {//弹出错误
                System.Windows.Forms.MessageBox.Show("读取文件出现异常:" + ex.Message + StringTable.StringLookup.GetString(90256), "启程", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return "";
            }

        }

        /// <summary>
        /// 判断是否有XMInfo
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static bool CheckHasXMInfo(string StrWSZTBFile)
        {
            //打开 xj2010/gc2014版 xml 找到标段编号
            XmlDocument ListXmlDoc = new XmlDocument();
            // There is no try, so a missing or non-XML file throws to the caller. Only the
            // presence of gengcxmdata/wszt is tested, not its content.
            ListXmlDoc.XmlResolver = null;
            ListXmlDoc.Load(StrWSZTBFile);
            XmlNode childWsNode = null;

            childWsNode = ListXmlDoc.SelectSingleNode("gengcxmdata/wszt");

            if (childWsNode != null)
                return true;
            return false;
        }
        /// <summary>
        /// 是否为gsjj1还是gczt文件
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static bool IsJJBFile2014(string StrWSZTBFile)
        {
            //单纯的gczt文件
            if (Path.GetExtension(StrWSZTBFile).ToLower() == ".gczt"
                || Path.GetExtension(StrWSZTBFile).ToLower() == ".msztb"
                || Path.GetExtension(StrWSZTBFile).ToLower() == StringTable.StringLookup.GetString(163428))
                return true;

            //打开 xj2010/gc2014版 xml 找到标段编号
            XmlDocument ListXmlDoc = new XmlDocument();
            // Files whose extension did not match above must be XML; load errors propagate because
            // this method has no try.
            ListXmlDoc.XmlResolver = null;
            ListXmlDoc.Load(StrWSZTBFile);
            XmlNode childWsNode = null;
            childWsNode = ListXmlDoc.SelectSingleNode("gengcxmdata/dwgcs");

            if (childWsNode != null)
            {
                // vsn is parsed with StringToDecimal; "3" or "3.5" returns true, "2.9" does not,
                // and it then falls through to the xmbh test.
                if (childWsNode.Attributes != null &&
                    childWsNode.Attributes.GetNamedItem("vsn") != null
                    && childWsNode.Attributes.GetNamedItem("vsn").Value.StringToDecimal() >= 3)
                {
                    return true;
                }
                // A dwgcs with an xmbh attribute counts as a match whatever its vsn.
                if (childWsNode.Attributes != null
                    && childWsNode.Attributes.GetNamedItem("xmbh") != null)
                {
                    return true;
                }
            }
            ListXmlDoc = null;
            return false;
        }

        /// <summary>
        /// 处理zt/zb/kzj文件的路径
        /// </summary>
        /// <param name="strfilePath"></param>
        /// <param name="intLx"></param>
        /// <returns></returns>
        public static string ChuLiZtbXmlFilePath(string strfilePath, int intLx = 1)
        {
            // When intLx is 1, tender extensions are unpacked with GetNewZBFile2014. Any other
            // intLx unpacks .gsjj1/.jjbs with GetNewKZJFile2014. In both cases, a result still
            // holding gengcxmdata/wszt is extracted again by GetZBFromXML2014. For example,
            // "a.gczt" with intLx 1 first becomes the unpacked path, then a new Data.xml if that
            // file carries wszt.
            string strResult = "";
            strResult = strfilePath;

            // GetExtension returns "" for a path without an extension and null only for a null
            // path, hence the null test below.
            string fileType = Path.GetExtension(strfilePath);

            //招标 转为
            if (intLx == 1)
            {
                //如是2013标准
                if (fileType != null &&
                    (fileType.ToLower() == ".gczt" || fileType.ToLower() == ".zbs" || fileType.ToLower() == ".msztb" || fileType.ToLower() == ".hzbs"))
                {
                    strResult = GetNewZBFile2014(strfilePath);
                    // "" means unpacking failed; returning here keeps CheckHasXMInfo from loading
                    // an empty path.
                    if (strResult == "")
                        return "";
                }

                //旧标准
                if (CheckHasXMInfo(strResult))
                {
                    //gc2014版本
                    strResult = GetZBFromXML2014(strResult, true);
                }
            }
            else
            {
                //如是2013标准
                if (fileType != null && (fileType.ToLower() == ".gsjj1" || fileType.ToLower() == ".jjbs"))
                {
                    // This branch is taken for every intLx other than 1, for example 0 or 2.
                    strResult = GetNewKZJFile2014(strfilePath);
                    if (strResult == "")
                        return "";
                }

                //旧标准
                if (ClsZhaoTouBiaoXML.CheckHasXMInfo(strResult))
                {
                    //gc2014版本
                    strResult = GetZBFromXML2014(strResult, false);
                }
            }
            // A path whose extension matched neither list and has no wszt node comes back
            // unchanged. A non-XML file throws from the CheckHasXMInfo calls, which are not
            // guarded here.
            return strResult;
        }


        /// <summary>
        /// 监理/开户行保函等保证金相关信息提出
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="StrDWGCBH"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        public static bool JieShouQdtzMcFromZb(XmlDocument MainXmL, string StrDWGCBH, ZaoJia_Property dwgc)
        {
            // Finds the child of a dwgc element whose bh equals StrDWGCBH, then walks its wlqd
            // list, treating both sec groups and direct children as items. Every item whose bh
            // matches an entry in dwgc's gDicFbfx overwrites that entry's list fields and unit
            // scaling. Any exception is reported and gives false; entries updated before the error
            // keep their new values.
            try
            {
                //找到对应的dwgc
                XmlNode mNode, ChildNode, WszNode = null;
                XmlNode A_Node = null;
                XmlNode B_Node = null;
                XmlNode C_Node = null;
                bool blnasd = false;
                // If gengcxmdata/dwgcs is missing, WszNode is null and the loop below throws,
                // which leads to the error box and false.
                WszNode = MainXmL.SelectSingleNode("gengcxmdata/dwgcs");
                // The 1-based counters read Item(a - 1), so every child from index 0 to Count - 1
                // is visited.
                for (int a = 1; a <= WszNode.ChildNodes.Count; a++)
                {
                    C_Node = WszNode.ChildNodes.Item(a - 1);
                    if (C_Node.Name == "dwgc")
                    {
                        for (int d = 1; d <= C_Node.ChildNodes.Count; d++)
                        {
                            B_Node = C_Node.ChildNodes.Item(d - 1);
                            // The bh tested belongs to a child of the dwgc element, not to dwgc
                            // itself; a child without bh throws here.
                            if (B_Node.Attributes.GetNamedItem("bh").Value == StrDWGCBH)
                            {
                                blnasd = true;
                                break;
                            }
                        }
                    }

                    // The inner break only ends the search within one dwgc; this flag also stops
                    // the outer loop at the first match.
                    if (blnasd)
                    {
                        break;
                    }
                }
                if (!blnasd)
                {
                    return false;
                }

                // B_Node still holds the matched child because both loops stopped right after the
                // match.
                mNode = B_Node;

                XmlNode A_Node1 = null;
                XmlNode B_Node1 = null;
                XmlNode DetailXML = null;
                XmlNode C_Node1 = null;
                XmlNode D_Node1 = null;
                XmlNode E_Node1 = null;

                // Without a wlqd child there is nothing to copy, and the method reports false.
                A_Node1 = mNode.SelectSingleNode("wlqd");
                if (A_Node1 == null)
                {
                    return false;
                }
                //遍历形成费用节点
                for (int e = 1; e <= A_Node1.ChildNodes.Count; e++)
                {
                    // A sec element is a group whose children are the items; any other child of
                    // wlqd is treated as an item itself below.
                    if (A_Node1.ChildNodes.Item(e - 1).Name == "sec")
                    {
                        B_Node1 = A_Node1.ChildNodes.Item(e - 1);
                        for (int i = 1; i <= B_Node1.ChildNodes.Count; i++)
                        {
                            DetailXML = B_Node1.ChildNodes.Item(i - 1);
                            // FirstOrDefault updates only the first entry with that Bh; items
                            // whose bh is not in the list are skipped silently.
                            if (
                                dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Bh == DetailXML.Attributes.GetNamedItem("bh").Value) !=
                                null)
                            {
                                //费用分析子目
                                var zhys = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Bh == DetailXML.Attributes.GetNamedItem("bh").Value);
                                // mc, gznr, bch and dw are required and their absence throws;
                                // qdgznr is optional and becomes "".
                                zhys.Qdtz = DetailXML.Attributes.GetNamedItem("mc").Value;
                                zhys.QdGznr = DetailXML.Attributes.GetNamedItem("qdgznr") == null ? "" : DetailXML.Attributes.GetNamedItem("qdgznr").Value;
                                zhys.QdJsgz = DetailXML.Attributes.GetNamedItem("gznr").Value; // 计算规则
                                zhys.Mc = DetailXML.Attributes.GetNamedItem("bch").Value;
                                //计算消耗量系数
                                zhys.Dw = DetailXML.Attributes.GetNamedItem("dw").Value;
                                // Cgdw starts as the full unit and is only shortened when one of
                                // the numeric prefixes below matches.
                                zhys.Cgdw = zhys.Dw;
                                // Dw prefixes are tested in order 10, 100, 200, 1000, 10000, and
                                // each later match overwrites the earlier one, so the longest
                                // matching prefix wins. For "1000m3", Zhxs ends at 1000 and Cgdw
                                // at "m3"; for "100m", Zhxs is 100 and Cgdw is "m".
                                if (zhys.Dw.Left(2) == "10")
                                {
                                    zhys.Zhxs = 10;
                                    zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                                    zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 2);
                                }
                                if (zhys.Dw.Left(3) == "100")
                                {
                                    zhys.Zhxs = 100;
                                    zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                                    zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 3);
                                }
                                if (zhys.Dw.Left(3) == "200")
                                {
                                    zhys.Zhxs = 100;
                                    zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                                    zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 3);
                                }
                                if (zhys.Dw.Left(4) == "1000")
                                {
                                    zhys.Zhxs = 1000;
                                    zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                                    zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 4);
                                }
                                if (zhys.Dw.Left(5) == "10000")
                                {
                                    zhys.Zhxs = 10000;
                                    zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                                    zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 5);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A direct child of wlqd is handled with the same copy and scaling as a
                        // sec item.
                        DetailXML = A_Node1.ChildNodes.Item(e - 1);
                        //是否有相同的bh的对象//做修改
                        if (dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Bh == DetailXML.Attributes.GetNamedItem("bh").Value) !=
                            null)
                        {
                            //费用分析子目
                            var zhys = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Bh == DetailXML.Attributes.GetNamedItem("bh").Value);
                            zhys.Qdtz = DetailXML.Attributes.GetNamedItem("mc").Value;
                            zhys.QdGznr = DetailXML.Attributes.GetNamedItem("qdgznr") == null ? "" : DetailXML.Attributes.GetNamedItem("qdgznr").Value;
                            zhys.QdJsgz = DetailXML.Attributes.GetNamedItem("gznr").Value; // 计算规则
                            zhys.Mc = DetailXML.Attributes.GetNamedItem("bch").Value;
                            //计算消耗量系数
                            zhys.Dw = DetailXML.Attributes.GetNamedItem("dw").Value;
                            zhys.Cgdw = zhys.Dw;
                            // Same prefix scaling as in the sec branch; for example, Dw "100m2"
                            // with Yssl 2 gives Zhxs 100, Cysl 200 and Cgdw "m2".
                            if (zhys.Dw.Left(2) == "10")
                            {
                                zhys.Zhxs = 10;
                                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                                zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 2);
                            }
                            if (zhys.Dw.Left(3) == "100")
                            {
                                zhys.Zhxs = 100;
                                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                                zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 3);
                            }
                            if (zhys.Dw.Left(3) == "200")
                            {
                                zhys.Zhxs = 100;
                                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                                zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 3);
                            }
                            if (zhys.Dw.Left(4) == "1000")
                            {
                                zhys.Zhxs = 1000;
                                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                                zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 4);
                            }
                            if (zhys.Dw.Left(5) == "10000")
                            {
                                zhys.Zhxs = 10000;
                                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                                zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 5);
                            }
                        }
                    }
                }


                // Returns true even when no item matched any entry in gDicFbfx.
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("读取文件出现异常:" + ex.Message +
                                "出标单位提供资料中监理/开户行保函等保证金相关信息提出失败!",
                    "启程", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                // The failure is also logged, so it is recorded after the message box is closed.
                GlobalZaoJia.WriteLog("出标单位提供资料中监理/开户行保函等保证金相关信息提出失败" + ex.Message);
                return false;
            }
        }

    }
}
