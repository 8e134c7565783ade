/*
 * Unpacks bid transport XML files into a standalone ProjectTenderInfo XML file, and copies
 * bill-item details from a loaded document into an in-memory project. GetNewZBFile2014 and
 * GetNewKZJFile2014 take a base64 payload from the transport envelope and write it to a GUID-named
 * file under TempFiles. The payload is unzipped with Xceed, or with the bundled UnRAR tool as a
 * fallback, and the result usually goes through ExtractBidFromXml2014, which saves the document
 * into a new temp directory. ChuLiZtbXmlFilePath picks between the two methods by extension, and
 * most steps signal failure with an empty string. ReceiveDetailsFromBid finds one unit by code and
 * updates matching CostItem3 entries, deriving a conversion factor from numeric prefixes on the
 * unit.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;

using Beldedor.CLPrice.Model;

using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;
using C1.WPF;
using BeldeDor.WPF.ConvertData;

using BeldeDor.WPF.ZaoJia.Models;

using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.IO;
using Newtonsoft.Json;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    /// 成都接口相关方法
    /// </summary>
    public partial class BidXmlConverter
    {
        #region "读取新版的2013、2014版的文件数据"

        /// <summary>
        /// 由标外服务获取的数据进行处理
        /// 对象是成都的
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetNewZBFile2014(string StrWSZTBFile)
        {
            // Any exception here, such as malformed XML, invalid base64 or an IO error, is caught
            // below and turned into "", so callers only need to test for an empty string.
            try
            {
                XmlDocument XmlDoc = new XmlDocument();
                //装载Xml
                XmlDoc.Load(StrWSZTBFile);

                //取出FileDataString节点
                XmlNode nodeFileString = null;
                // The extension picks the envelope branch, compared case-insensitively: .zb and
                // .ztb read ResponseInfo/ResponseData, and every other extension (for example
                // .zbcr or .ztbcr) reads RequestInfo/RequestData.
                if (Path.GetExtension(StrWSZTBFile).ToLower() == ".zb" || Path.GetExtension(StrWSZTBFile).ToLower() == ".ztb")
                {
                    nodeFileString = XmlDoc.SelectSingleNode("ProjectServerTransport/ResponseInfo/ResponseData/FileDataString");
                }
                else
                {
                    nodeFileString = XmlDoc.SelectSingleNode("ProjectServerTransport/RequestInfo/RequestData/FileDataString");
                }
                // A missing payload node returns "" before any temp file is created.
                if (nodeFileString == null) return "";

                //建立临时目录，放置FileDataString的解压结果

                string strTempStrpath = string.Empty;
                // The bare file name is kept separately because unCompressRAR receives only the
                // name, while strTempStrpath holds the full path; the GUID keeps concurrent calls
                // from colliding inside TempFiles.
                string strFilName = Guid.NewGuid() + ".10002000";
                strTempStrpath = AppDomain.CurrentDomain.BaseDirectory + "\\TempFiles" + "\\" +strFilName;

                // The base64 text is copied out before the document reference is dropped, so the
                // large DOM can be reclaimed by the ReleaseMemory call.
                string strText = nodeFileString.InnerXml;

                //释放资源
                XmlDoc = null;
                GcFuctionHelper.ReleaseMemory(false);

                // FromBase64String throws FormatException on malformed text, which the catch turns
                // into "".
                byte[] cfile = Convert.FromBase64String(strText);
                if (!SaveOpen.SaveFileOfBytes(strTempStrpath, cfile)) return "";
                // Success is checked twice, through the save result and through the file's actual
                // presence on disk.
                if (!System.IO.File.Exists(strTempStrpath)) return "";

                string strTempPath = AppDomain.CurrentDomain.BaseDirectory + "\\TempFiles" + "\\" + Guid.NewGuid().ToString();

                //Xceed压缩解压缩
                BeldeDor.WPF.ZaoJia.Common.Helpers.XceedZipHelper xceedZip = new BeldeDor.WPF.ZaoJia.Common.Helpers.XceedZipHelper();
                // Success of the zip extraction is judged only by whether the target directory
                // exists afterwards, not by any return value.
                xceedZip.UnZipFile(strTempStrpath, ".zb", "", strTempPath, false);
                if (!System.IO.Directory.Exists(strTempPath))
                {
                    // When no directory appeared, the archive is treated as RAR; a target path
                    // containing a space is replaced by a lookup-string prefix plus a new GUID
                    // before extraction.
                    if (strTempPath.Contains(" "))
                    {
                        strTempPath = StringTable.StringLookup.GetString(89532) + Guid.NewGuid().ToString();
                    }

                    // The call passes the UnRAR and WinRAR locations under the application's Tools
                    // folder, then the output directory and the bare temp file name.
                    unCompressRAR(AppDomain.CurrentDomain.BaseDirectory + "\\Tools\\UnRAR.exe", strTempPath, AppDomain.CurrentDomain.BaseDirectory + "Tools\\WinRAR.exe", strFilName);

                    // An empty output directory means RAR extraction produced nothing; if the
                    // directory was never created, GetFiles throws and the catch returns "".
                    if (!Directory.GetFiles(strTempPath).Any()) return "";
                }
                else
                {
                    //解压文件中是否存在对应的文件
                    if (!System.IO.File.Exists(strTempPath + "\\extract.DAT")) return "";
                    else
                    {
                        // Every extension that unzips successfully ends here, using the default
                        // Iszb = true, so the .ztb and .ztbcr handling below runs only after RAR
                        // extraction.
                        return ExtractBidFromXml2014(strTempPath + "\\extract.DAT");
                    }
                }

                // For .ztb, the document is loaded into memory before the extraction directory is
                // deleted, so deleting the directory does not lose it.
                if (System.IO.Path.GetExtension(StrWSZTBFile).ToLower() == ".ztb")
                {
                    XmlDocument tmpXmlDoc = GetXMLDocumentFromXML(strTempPath + "\\extract.DAT","ProjectTenderInfo");
                    if (tmpXmlDoc == null) return "";

                    string sPath = string.Empty;
                    //删除当前建立的临时目录，重建脚本文件目录
                    try
                    {
                        // Deletion errors are swallowed; a fresh GUID directory is created next
                        // either way, so leftover files cannot clash with the output.
                        System.IO.Directory.Delete(strTempPath, true);
                    }
                    catch { }

                    strTempPath = AppDomain.CurrentDomain.BaseDirectory + "\\TempFiles" + "\\" + Guid.NewGuid().ToString();
                    System.IO.Directory.CreateDirectory(strTempPath);
                    // The output file name comes from a lookup string, and the .ztbcr branch uses
                    // the same one.
                    sPath = strTempPath + StringTable.StringLookup.GetString(90166);
                    tmpXmlDoc.Save(sPath);
                    return sPath;
                }
                // For .ztbcr, the document is saved inside the existing extraction directory. Any
                // other extension is read from extract.DAT as in the zip case.
                if (System.IO.Path.GetExtension(StrWSZTBFile).ToLower() == ".ztbcr")
                {
                    XmlDocument tmpXmlDoc = GetXMLDocumentFromXML(strTempPath + "\\extract.DAT", "ProjectTenderInfo");
                    if (tmpXmlDoc == null) return "";
                    string _strPath = string.Empty;
                    _strPath = strTempPath + StringTable.StringLookup.GetString(90166);
                    tmpXmlDoc.Save(_strPath);
                    return _strPath;
                }
                // A RAR archive without extract.DAT returns "" here rather than failing inside
                // ExtractBidFromXml2014.
                if (!System.IO.File.Exists(strTempPath + "\\extract.DAT")) return "";
                return ExtractBidFromXml2014(strTempPath + "\\extract.DAT");
            }
            catch (Exception ex)
            {
                // MessageBox.Show is modal, so the failing call blocks until the user dismisses
                // the dialog, and only then returns "".
                MessageBox.Show("读取标外工程文件出错：" + ex.Message + "请复制bug并发给管理员，谢谢！", StringTable.StringLookup.GetString(25926), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return "";
            }
        }

        /// <summary>
        /// Follows the same decode-and-save flow as GetNewZBFile2014, but the payload is always
        /// under RequestInfo/RequestData/FileString, and the file's content, not its extension,
        /// decides how it is unpacked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetNewKZJFile2014(string StrWSZTBFile)
        {
            try
            {
                XmlDocument XmlDoc = new XmlDocument();
                //装载Xml
                XmlDoc.Load(StrWSZTBFile);

                //取出FileDataString节点
                XmlNode nodeFileString = null;

                nodeFileString = XmlDoc.SelectSingleNode("ProjectServerTransport/RequestInfo/RequestData/FileString");
                // A missing FileString node returns "" before anything is written.
                if (nodeFileString == null) return "";

                //建立临时目录，放置FileDataString的解压结果
                string strTempStrpath = string.Empty;
                strTempStrpath = AppDomain.CurrentDomain.BaseDirectory + "\\TempFiles" + "\\" + Guid.NewGuid() + ".10002000";

                string strText = nodeFileString.InnerXml;

                //释放资源
                XmlDoc = null;
                GcFuctionHelper.ReleaseMemory(false);

                byte[] cfile = Convert.FromBase64String(strText);
                if (!SaveOpen.SaveFileOfBytes(strTempStrpath, cfile)) return "";
                if (!System.IO.File.Exists(strTempStrpath)) return "";

                string strTempPath = AppDomain.CurrentDomain.BaseDirectory + "\\TempFiles" + "\\" + Guid.NewGuid().ToString();

                //判断是否是总包文件
                if (PanDuanFileType(strTempStrpath))
                {
                    BeldeDor.WPF.ZaoJia.Common.Helpers.XceedZipHelper xceedZip = new BeldeDor.WPF.ZaoJia.Common.Helpers.XceedZipHelper();
                    xceedZip.UnZipFile(strTempStrpath, "", "", strTempPath, false);
                    if (!System.IO.File.Exists(strTempPath + "\\extract.DAT")) return "";
                    string strNewPath = strTempPath + StringTable.StringLookup.GetString(163378);
                    string strOldPath = strTempPath + "\\extract.DAT";
                    // File.Move throws IOException if the target name already exists; the catch
                    // turns that into "".
                    System.IO.File.Move(strOldPath, strNewPath);
                    if (!System.IO.File.Exists(strNewPath)) return "";
                    return strNewPath;
                }
                else
                {
                    // Non-zip content is loaded as XML, and a non-XML payload throws into the
                    // catch. A ProjectTenderInfo root is re-saved with Iszb false; any other XML
                    // is returned as the decoded temp file itself.
                    if (CheckHasXMInfo(strTempStrpath))
                    {
                        string strLS = ExtractBidFromXml2014(strTempStrpath,false);
                        if (!System.IO.File.Exists(strLS)) return "";
                        return strLS;
                    }
                    else
                    {
                        if (!System.IO.File.Exists(strTempStrpath)) return "";
                        return strTempStrpath;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取标外工程文件出错：" + ex.Message + "请复制bug并发给管理员，谢谢！", StringTable.StringLookup.GetString(25926), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return "";
            }
        }


        /// <summary>
        /// 检测是否是zip压缩格式文件
        /// </summary>
        /// <param name="StrFile"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool PanDuanFileType(string StrFile)
        {
            bool blnFileType = false;
            // The whole file is read into memory just to compare its first four bytes with the ZIP
            // local file header signature 0x50 0x4B 0x03 0x04 ("PK\x03\x04").
            System.IO.Stream reader = System.IO.File.OpenRead(StrFile);
            Byte[] filedata = new byte[reader.Length];
            int totalRead = 0;
            // Stream.Read may return fewer bytes than requested, so the loop keeps reading at the
            // running offset until the buffer is full.
            while (totalRead < filedata.Length)
            {
                totalRead += reader.Read(filedata, totalRead, filedata.Length - totalRead);
            }
            // A file shorter than four bytes makes this indexing throw IndexOutOfRangeException;
            // in GetNewKZJFile2014 that reaches its catch and yields "".
            if (filedata[0] == 0x50 && filedata[1] == 0x4b && filedata[2] == 0x03 && filedata[3] == 0x04)
            {
                blnFileType = true;
            }
            reader.Close();
            filedata = null;
            return blnFileType;
        }


        /// <summary>
        /// 获取成都Xml的文档
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <param name="Iszb"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ExtractBidFromXml2014(string StrWSZTBFile,bool Iszb =true)
        {

            try
            {
                // Each call writes into its own new GUID directory, so two outputs never overwrite
                // each other.
                string strFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\TempFiles" + "\\" + Guid.NewGuid().ToString();
                if (!System.IO.Directory.Exists(strFilePath))
                {
                    System.IO.Directory.CreateDirectory(strFilePath);
                }
                XmlDocument tmpXmlDoc = GetXMLDocumentFromXML(StrWSZTBFile, "ProjectTenderInfo");
                // GetXMLDocumentFromXML returning null is the only non-exception failure here, and
                // it yields "".
                if (tmpXmlDoc == null) return "";

                string strPath = string.Empty;
                // Iszb only chooses the output file name from one of two lookup strings. The false
                // name matches the one GetNewKZJFile2014 gives its renamed zip output, so both of
                // its routes return the same file name.
                if (Iszb)
                {
                    strPath = strFilePath + StringTable.StringLookup.GetString(91162);
                }
                else
                    strPath = strFilePath + StringTable.StringLookup.GetString(163378);
                tmpXmlDoc.Save(strPath);
                tmpXmlDoc = null;
                return strPath;
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取标外工程文件出错：" + ex.Message + "请复制bug并发给管理员，谢谢！", StringTable.StringLookup.GetString(25926), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return "";
            }
        }

        /// <summary>
        /// 检查是否有工项信息
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckHasXMInfo(string StrWSZTBFile)
        {
            // Load throws on a missing or non-XML file, and this method does not catch, so the
            // caller's handler decides the outcome.
            XmlDocument XmlDoc = new XmlDocument();
            //装载Xml
            XmlDoc.Load(StrWSZTBFile);
            XmlNode nodeFileString = null;
            // A bare name selected from the document node matches only the root element, so this
            // is true only when the root itself is ProjectTenderInfo.
            nodeFileString = XmlDoc.SelectSingleNode("ProjectTenderInfo");
            if (nodeFileString != null) return true;
            else
                return false;

        }


        /// <summary>
        /// 是否接受报价文件更新到服务器
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsJJBFile2014(string StrWSZTBFile)
        {
            // The .jjb, .jjbcr and .zlb extensions return true without opening the file; any other
            // file is loaded as XML, and load errors propagate to the caller.
            if (Path.GetExtension(StrWSZTBFile).ToLower() == ".jjb"
              || Path.GetExtension(StrWSZTBFile).ToLower() == ".jjbcr"
              || Path.GetExtension(StrWSZTBFile).ToLower() == ".zlb")
            {
                return true;
            }
            else
            {
                XmlDocument XmlDoc = new XmlDocument();
                //装载Xml
                XmlDoc.Load(StrWSZTBFile);

                XmlNode nodeFileString = null;
                //判断是否是新版的CER数据
                //判断是否是老版的
                nodeFileString = XmlDoc.SelectSingleNode(StringTable.StringLookup.GetString(63898));
                if (nodeFileString != null)
                {
                    // Example: edition "3.0" parses to 3 and returns true, while edition "2"
                    // returns true only if the node also carries a providercaption attribute.
                    if (nodeFileString.Attributes != null && nodeFileString.Attributes.GetNamedItem("edition") != null && nodeFileString.Attributes.GetNamedItem("edition").Value.StringToDecimal() >= 3)
                    {
                        //成都定额的CER格式
                        return true;
                    }
                    if (nodeFileString.Attributes != null && nodeFileString.Attributes.GetNamedItem("providercaption") != null)
                    {
                        return true;
                    }
                }
                XmlDoc = null;
                return false;
            }
        }
        #endregion

        #region 【标外服务接口】处理标外XML文件的读取
        /// <summary>
        /// 处理标外的zbxml文件
        /// </summary>
        /// <param name="strfilePath"></param>
        /// <param name="intLx">1:招标文件</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ChuLiZtbXmlFilePath(string strfilePath, int intLx = 1)
        {
            // intLx 1 takes the first branch; any other value takes the second. A path whose
            // extension matches neither list is passed unchanged to the root check.
            string strFile = "";
            strFile = strfilePath;
            string strExt = Path.GetExtension(strfilePath);
            if (intLx == 1)
            {
                if (strExt != null && (strExt.ToLower() == ".zb" || strExt.ToLower() == ".zbcr" || strExt.ToLower() == ".ztb" || strExt.ToLower() == ".ztbcr"))
                {
                    // An empty result stops here, so the root check never tries to load an empty
                    // path.
                    strFile = BidXmlConverter.GetNewZBFile2014(strfilePath);
                    if (strFile == "") return "";
                }
                // Whatever file results, whether original or extracted, is rewritten through
                // ExtractBidFromXml2014 when its root is ProjectTenderInfo, and that new path is
                // returned.
                if (BidXmlConverter.CheckHasXMInfo(strFile))
                {
                    strFile = BidXmlConverter.ExtractBidFromXml2014(strFile,true);
                }
            }
            else
            {
                if (strExt != null && (strExt.ToLower() == ".kzj" || strExt.ToLower() == ".kzjcr"))
                {
                    strFile = BidXmlConverter.GetNewKZJFile2014(strfilePath);
                    if (strFile == "") return "";
                }
                // This branch uses ClsZhaoTouBiaoXML's CheckHasXMInfo, not the one in this class.
                if (ClsZhaoTouBiaoXML.CheckHasXMInfo(strFile))
                {
                    strFile = BidXmlConverter.ExtractBidFromXml2014(strFile,false);
                }
            }
            // When no branch applies, the original path comes back unchanged.
            return strFile;
        }


        #endregion

        /// <summary>
        /// Returns false when the unit code is not found, when it has no QDList, or on any
        /// exception; otherwise it returns true, even if no item matched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ReceiveDetailsFromBid(XmlDocument MainXmL,string StrDWGCBH,ZaoJia_Property dwgc)
        {
            try
            {

                XmlNode DetailXML;
                XmlNode xmlNode;
                XmlNode gcxmlNode = null;
                XmlNode gcxmlNode1 = null;
                XmlNode gcxmlNode3 = null;
                bool FindGc = false;

                //现读取工程信息
                gcxmlNode1 = MainXmL.SelectSingleNode(StringTable.StringLookup.GetString(63898));
                // The loops are 1-based and read Item(i - 1). Breaking out of the outer loop when
                // FindGc is set leaves gcxmlNode3 on the matching unit.
                for (int i = 1; i <= gcxmlNode1.ChildNodes.Count; i++)
                {
                    gcxmlNode = gcxmlNode1.ChildNodes.Item(i - 1);
                    if (gcxmlNode.Name == "Project")
                    {
                        for (int i_1 = 1; i_1 <= gcxmlNode.ChildNodes.Count; i_1++)
                        {
                            gcxmlNode3 = gcxmlNode.ChildNodes.Item(i_1 - 1);
                            // Every child of a Project element needs a ProjectCode attribute;
                            // otherwise Value on null throws, and the catch returns false.
                            if (gcxmlNode3.Attributes.GetNamedItem("ProjectCode").Value == StrDWGCBH)
                            {
                                FindGc = true;
                                break;
                            }
                        }
                    }
                    if (FindGc)
                    {
                        break;
                    }
                }
                if (!FindGc)
                {
                    return false;
                }

                //现读取清单头信息
                xmlNode = gcxmlNode3;
                XmlNode xmlRoot = null;
                XmlNode xmlavvy = null;
                DetailXML = null;

                xmlRoot = xmlNode.SelectSingleNode("QDList");

                if (xmlRoot == null)
                {
                    return false;
                }
                // A ChildType child is a group whose own children are items; any other child of
                // QDList is treated as an item itself. Only one level of grouping is walked.
                for (int i = 1; i <= xmlRoot.ChildNodes.Count; i++)
                {
                    if (xmlRoot.ChildNodes.Item(i - 1).Name == "ChildType")
                    {

                        xmlavvy = xmlRoot.ChildNodes.Item(i - 1);
                        //'取出清单数据

                        for (int i_1 = 1; i_1 <= xmlavvy.ChildNodes.Count; i_1++)
                        {
                            DetailXML = xmlavvy.ChildNodes.Item(i_1 - 1);
                            // Items match on gc_bh equal to ItemCode, and only the first match is
                            // updated; items without a match are skipped.
                            CostItem3 cwq = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.gc_bh ==DetailXML.Attributes.GetNamedItem("ItemCode").Value);
                            if (cwq != null)
                            {
                                // ProjectFeatureDescription, CalculateRule, Name and Unit must be
                                // present or the import throws, while WorkContent is optional and
                                // defaults to "".
                                cwq.Qdtz = Convert.ToString(DetailXML.Attributes.GetNamedItem("ProjectFeatureDescription").Value);
                                cwq.QdGznr = DetailXML.Attributes.GetNamedItem("WorkContent")==null?"": Convert.ToString(DetailXML.Attributes.GetNamedItem("WorkContent").Value);
                                cwq.QdJsgz = Convert.ToString(DetailXML.Attributes.GetNamedItem("CalculateRule").Value);

                                cwq.Mc = Convert.ToString(DetailXML.Attributes.GetNamedItem("Name").Value);
                                cwq.Dw = Convert.ToString(DetailXML.Attributes.GetNamedItem("Unit").Value);
                                // The prefix checks run from shortest to longest, each overwriting
                                // the previous one, so the longest matching prefix wins. Example:
                                // Unit "100m3" first gives Zhxs 10 and Cgdw "0m3", then Zhxs 100,
                                // Cgdw "m3" and Cysl = Yssl × 100.
                                cwq.Cgdw = cwq.Dw;
                                //换算定额的单位
                                if (cwq.Dw.Left(2) == "10")
                                {
                                    cwq.Zhxs = 10;
                                    // Cysl is derived from the item's existing Yssl, which this
                                    // method does not change.
                                    cwq.Cysl = cwq.Yssl * cwq.Zhxs;
                                    cwq.Cgdw = cwq.Dw.Right(cwq.Dw.Length - 2);
                                }
                                // This prefix is compared against a three-character lookup string
                                // and also uses factor 10; a later "100" or longer match still
                                // overrides it.
                                if (cwq.Dw.Left(3) == StringTable.StringLookup.GetString(78922))
                                {
                                    cwq.Zhxs = 10;
                                    cwq.Cysl = cwq.Yssl * cwq.Zhxs;
                                    cwq.Cgdw = cwq.Dw.Right(cwq.Dw.Length - 3);
                                }
                                if (cwq.Dw.Left(3) == "100")
                                {
                                    cwq.Zhxs = 100;
                                    cwq.Cysl = cwq.Yssl * cwq.Zhxs;
                                    cwq.Cgdw = cwq.Dw.Right(cwq.Dw.Length - 3);
                                }
                                if (cwq.Dw.Left(4) == "1000")
                                {
                                    cwq.Zhxs = 1000;
                                    cwq.Cysl = cwq.Yssl * cwq.Zhxs;
                                    cwq.Cgdw = cwq.Dw.Right(cwq.Dw.Length - 4);
                                }
                                if (cwq.Dw.Left(5) == "10000")
                                {
                                    cwq.Zhxs = 10000;
                                    cwq.Cysl = cwq.Yssl * cwq.Zhxs;
                                    cwq.Cgdw = cwq.Dw.Right(cwq.Dw.Length - 5);
                                }


                            }
                        }
                    }
                    else
                    {
                        // Items directly under QDList get the same field copy and unit conversion
                        // as grouped items, so a change to one block must be mirrored in the
                        // other.
                        DetailXML = xmlRoot.ChildNodes.Item(i - 1);
                        CostItem3 cwq = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.gc_bh == DetailXML.Attributes.GetNamedItem("ItemCode").Value);
                        if (cwq != null)
                        {
                            cwq.Qdtz = Convert.ToString(DetailXML.Attributes.GetNamedItem("ProjectFeatureDescription").Value);
                            cwq.QdGznr = DetailXML.Attributes.GetNamedItem("WorkContent") == null ? "" : Convert.ToString(DetailXML.Attributes.GetNamedItem("WorkContent").Value);
                            cwq.QdJsgz = Convert.ToString(DetailXML.Attributes.GetNamedItem("CalculateRule").Value);

                            cwq.Mc = Convert.ToString(DetailXML.Attributes.GetNamedItem("Name").Value);
                            cwq.Dw = Convert.ToString(DetailXML.Attributes.GetNamedItem("Unit").Value);
                            cwq.Cgdw = cwq.Dw;
                            //换算定额的单位
                            if (cwq.Dw.Left(2) == "10")
                            {
                                cwq.Zhxs = 10;
                                cwq.Cysl = cwq.Yssl * cwq.Zhxs;
                                cwq.Cgdw = cwq.Dw.Right(cwq.Dw.Length - 2);
                            }
                            if (cwq.Dw.Left(3) == StringTable.StringLookup.GetString(78922))
                            {
                                cwq.Zhxs = 10;
                                cwq.Cysl = cwq.Yssl * cwq.Zhxs;
                                cwq.Cgdw = cwq.Dw.Right(cwq.Dw.Length - 3);
                            }
                            if (cwq.Dw.Left(3) == "100")
                            {
                                cwq.Zhxs = 100;
                                cwq.Cysl = cwq.Yssl * cwq.Zhxs;
                                cwq.Cgdw = cwq.Dw.Right(cwq.Dw.Length - 3);
                            }
                            if (cwq.Dw.Left(4) == "1000")
                            {
                                cwq.Zhxs = 1000;
                                cwq.Cysl = cwq.Yssl * cwq.Zhxs;
                                cwq.Cgdw = cwq.Dw.Right(cwq.Dw.Length - 4);
                            }
                            if (cwq.Dw.Left(5) == "10000")
                            {
                                cwq.Zhxs = 10000;
                                cwq.Cysl = cwq.Yssl * cwq.Zhxs;
                                cwq.Cgdw = cwq.Dw.Right(cwq.Dw.Length - 5);
                            }


                        }
                    }

                }

                // Reaching here means the unit and its QDList were found, whether or not any item
                // was updated.
                return true;


            }
            catch (Exception ex)
            {
                // Items updated before the exception keep their new values, because the catch only
                // reports the error, logs it and returns false.
                MessageBox.Show("读取标外工程文件出错：" + ex.Message + "。请复制bug,并发给系统管理员，谢谢！", "成都标外口数据导入工程出错", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                GlobalZaoJia.WriteLog("现读取清单头信息出错：" + ex.Message);
                return false;
            }



        }

    }
}
