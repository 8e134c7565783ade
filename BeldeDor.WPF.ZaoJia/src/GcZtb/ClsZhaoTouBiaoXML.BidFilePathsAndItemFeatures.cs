/*
 * Pulls tender and control-price documents out of XML files, where they are stored as
 * Base64-encoded archives, and writes them as files in new GUID-named folders under the
 * application base directory. ChuLiZtbXmlFilePath is the entry point: based on the extension and
 * intLx, it calls GetNewZBFile2014 or GetNewKZJFile2014, which decode the Base64 text to a .zip
 * file and unpack it. When the unpacked XML has a projectAppInfo_20 node, GetZBFromXML2014 saves
 * that node to its own file. Most failures are reported in a message box and returned as an empty
 * path, so callers must test for "". JieShouQdtzMcFromZb is separate: it copies item features from
 * an already loaded XmlDocument into the matching entries of the unit project's gDicFbfx list.
 */
using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    /// 招投标XML处理
    /// </summary>
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// 获得新的招标文件
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static string GetNewZBFile2014(string StrWSZTBFile)
        {
            // Any exception in the steps below, such as a load failure, invalid Base64 or a
            // missing folder, is caught at the end, shown in a message box and turned into an
            // empty result.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(StrWSZTBFile);
                XmlNode _BZInfoNode = null;
                // Extensions are compared in lower case. Only .htzb and .dwdm read the
                // policyAttach node; every other extension, including .bjdm and .jjbb, reads
                // bidFile. SelectSingleNode takes only the first match.
                if (Path.GetExtension(StrWSZTBFile).ToLower() == ".htzb" || Path.GetExtension(StrWSZTBFile).ToLower() == ".dwdm") //招标文件
                {
                    _BZInfoNode = doc.SelectSingleNode("/dwnp/projectAppInfo/awardInfo/policyAttach");
                }
                else
                {
                    _BZInfoNode = doc.SelectSingleNode("/dwnp/projectAppInfo/awardInfo/fileList/fileInfo/bidFile");
                }
                // A missing node returns "" before any file or folder has been created.
                if (_BZInfoNode == null) return "";
                string PathDirs = string.Empty;
                // The bare file name is kept apart from the full path because unCompressRAR is
                // given it below.
                string ZipPath = Guid.NewGuid() + ".zip";
                PathDirs = AppDomain.CurrentDomain.BaseDirectory + "\\" + ZipPath;
                string _strBase64 = _BZInfoNode.InnerXml;
                // The parsed document is dropped, and ReleaseMemory called, after the Base64 text
                // has been copied out and before the decoded byte array is allocated.
                doc = null;
                BeldeDor.WPF.ZaoJia.GcDatas.GcFuctionHelper.ReleaseMemory();
                byte[] File_Byte = System.Convert.FromBase64String(_strBase64);
                if (BeldeDor.WPF.ZaoJia.Common.IO.SaveOpen.SaveFileOfBytes(PathDirs, File_Byte) == false) return "";

                if (File.Exists(PathDirs) == false) return "";
                string R_strFileDirs = AppDomain.CurrentDomain.BaseDirectory + "\\" + Guid.NewGuid().ToString();

                XceedZipHelper r = new XceedZipHelper();
                // Asks the zip helper to extract the entry "921429.htzb" into a new GUID-named
                // folder. Whether that folder exists afterwards decides which branch runs next.
                r.UnZipFile(PathDirs, "921429.htzb", R_strFileDirs, "");
                // No folder means the zip route produced nothing, so the RAR route is tried with
                // the same archive name.
                if (Directory.Exists(R_strFileDirs) != true)
                {
                    if (R_strFileDirs.Contains("@"))
                    {
                        R_strFileDirs = "c://Guid" + Guid.NewGuid();
                    }
                    unCompressRAR(AppDomain.CurrentDomain.BaseDirectory + "UnRAR.dll", R_strFileDirs, AppDomain.CurrentDomain.BaseDirectory + "SAMPLE.RAR", ZipPath);
                    // If RAR extraction created no folder, GetFiles throws
                    // DirectoryNotFoundException, and the outer catch returns "".
                    if (Directory.GetFiles(R_strFileDirs).Any() == false) return "";
                }
                else
                {
                    // The zip route always ends here, so the .dwdm and .bjdm handling below runs
                    // only after a RAR extraction.
                    if (File.Exists(R_strFileDirs + "\\921429.htzb") != true) return "";
                    return GetZBFromXML2014(R_strFileDirs + "\\921429.htzb");
                }

                // For .dwdm, the projectAppInfo_20 section is taken from the extracted file and
                // the extraction folder is deleted, with failures ignored. The section is then
                // saved as LS.htzb in a second fresh folder.
                if (Path.GetExtension(StrWSZTBFile).ToLower() == ".dwdm")
                {
                    XmlDocument SaveOPportunity = GetXMLDocumentFromXML(R_strFileDirs + "\\921429.htzb", "/dwnp/projectAppInfo_20");
                    if (SaveOPportunity == null) return "";
                    string StrLsPath = string.Empty;
                    try
                    {
                        Directory.Delete(R_strFileDirs, true);
                    }
                    catch
                    {

                    }
                    R_strFileDirs = AppDomain.CurrentDomain.BaseDirectory + "\\" + Guid.NewGuid().ToString();
                    Directory.CreateDirectory(R_strFileDirs);
                    StrLsPath = R_strFileDirs + "\\LS.htzb";
                    SaveOPportunity.Save(StrLsPath);
                    return StrLsPath;

                }
                else if (Path.GetExtension(StrWSZTBFile).ToLower() == ".bjdm")
                {
                    // For .bjdm, the same section is saved as LS.htzb next to the extracted file,
                    // and the folder is not deleted.
                    XmlDocument SaveTicket = GetXMLDocumentFromXML(R_strFileDirs + "\\921429.htzb", "/dwnp/projectAppInfo_20");
                    if (SaveTicket == null) return "";
                    string StrLsPath = string.Empty;
                    StrLsPath = R_strFileDirs + "\\LS.htzb";
                    SaveTicket.Save(StrLsPath);
                    return StrLsPath;
                }
                // Any other extension that reached the RAR route, for example .htzb or .jjbb,
                // yields "".
                return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取电子投标书XML发生错误:" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return "";
            }

        }
        /// <summary>
        /// 获得新的控制价文件
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static string GetNewKZJFile2014(string StrWSZTBFile)
        {
            // Follows the same decode-to-temp-zip steps as GetNewZBFile2014, but reads the
            // controlpriceInfo node. It then branches on the decoded file's first bytes instead of
            // on the input extension.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(StrWSZTBFile);
                XmlNode _BZInfoNode = null;//Base64
                _BZInfoNode = doc.SelectSingleNode("/dwnp/projectAppInfo/controlpriceInfo");
                if (_BZInfoNode == null) return "";
                string PathDirs = string.Empty;
                PathDirs = AppDomain.CurrentDomain.BaseDirectory + "\\" + Guid.NewGuid() + ".zip";
                string _strBase64 = _BZInfoNode.InnerXml;

                doc = null;
                BeldeDor.WPF.ZaoJia.GcDatas.GcFuctionHelper.ReleaseMemory();
                byte[] File_Byte = System.Convert.FromBase64String(_strBase64);
                //将字节流转为文件。生成压缩文件zip
                if (BeldeDor.WPF.ZaoJia.Common.IO.SaveOpen.SaveFileOfBytes(PathDirs, File_Byte) == false) return "";
                if (File.Exists(PathDirs) == false) return "";

                //依然解压缩文件
                string R_strFileDirs = AppDomain.CurrentDomain.BaseDirectory + "\\" + Guid.NewGuid().ToString();
                // A ZIP signature sends the file to extraction. Otherwise the decoded bytes are
                // treated as XML, and a non-XML payload makes CheckHasXMInfo throw into the catch
                // below.
                if (PanDuanFileType(PathDirs) == true)//压缩包
                {

                    XceedZipHelper r = new XceedZipHelper();
                    r.UnZipFile(PathDirs, "", R_strFileDirs, "");
                    // The archive must contain 000.pkzb. It is renamed to 131215154237.pkzb, the
                    // same name GetZBFromXML2014 uses when Iszb is false.
                    if (File.Exists(R_strFileDirs + "\\000.pkzb") != true) return "";

                    string R_strFileDirs2 = R_strFileDirs + "\\131215154237.pkzb";
                    string ls = R_strFileDirs + "\\000.pkzb";
                    File.Move(ls, R_strFileDirs2);
                    if (File.Exists(R_strFileDirs2) != true) return "";
                    return R_strFileDirs2;
                }
                else
                {
                    // An XML payload with a projectAppInfo_20 node gets that section saved as a
                    // separate .pkzb file.
                    if (CheckHasXMInfo(PathDirs) == true)
                    {
                        string R_str = GetZBFromXML2014(PathDirs, false);
                        if (File.Exists(R_str) != true) return "";
                        return R_str;
                    }
                    else
                    {
                        // An XML payload without that node is returned as the decoded file itself,
                        // still under its GUID .zip name.
                        if (File.Exists(PathDirs) != true) return "";
                        return PathDirs;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取新控制价XML发生错误:" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return "";
            }


        }
        /// <summary>
        /// 判断文件属于什么类型
        /// </summary>
        /// <param name="StrFile"></param>
        /// <returns></returns>
        public static bool PanDuanFileType(string StrFile)
        {
            // Reads the whole file into memory. The loop repeats because Stream.Read may return
            // fewer bytes than requested.
            bool BlsPkzb = false;
            Stream iStream = System.IO.File.OpenRead(StrFile);
            Byte[] buffer = new Byte[iStream.Length];
            int offset = 0;
            while (offset < buffer.Length)
            {
                offset += iStream.Read(buffer, offset, buffer.Length - offset);
            }

            // An empty file, or one shorter than four bytes, throws IndexOutOfRangeException here.
            // From GetNewKZJFile2014, that exception is caught and turned into a message and "".
            if ((char)buffer[0] == 'P' && (char)buffer[1] == 'K' && (char)buffer[2] == (char)3 && (char)buffer[3] == (char)4)//压缩包//转化进制为50 4B 03 04
            {
                BlsPkzb = true;
            }
            iStream.Close();
            buffer = null;
            return BlsPkzb;

        }
        /// <summary>
        /// 根据XML文件获得招标文件
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <param name="Iszb"></param>
        /// <returns></returns>
        public static string GetZBFromXML2014(string StrWSZTBFile, bool Iszb = true)
        {
            // Each call creates a new GUID-named folder, even when it later returns "".
            try
            {
                string StrPathDirs = AppDomain.CurrentDomain.BaseDirectory + "\\" + Guid.NewGuid().ToString();
                if (Directory.Exists(StrPathDirs) != true)
                {
                    Directory.CreateDirectory(StrPathDirs);//创建临时数据目录
                }
                // The returned document is saved whole. A null result returns "" and leaves the
                // empty folder in place.
                XmlDocument _MainXML = GetXMLDocumentFromXML(StrWSZTBFile, "/dwnp/projectAppInfo_20");
                if (_MainXML == null) return "";
                string FullPath = string.Empty;
                // Iszb picks the output file name. True gives 921429.htzb for the tender route;
                // false gives 131215154237.pkzb for the control-price route.
                if (Iszb == true)
                {
                    FullPath = StrPathDirs + "\\" + "921429.htzb";
                }
                else
                {
                    FullPath = StrPathDirs + "\\131215154237.pkzb";
                }
                _MainXML.Save(FullPath);
                _MainXML = null;
                return FullPath;
            }
            catch (Exception ex)
            {
                MessageBox.Show("根据XML文件获得招标文件发生异常:" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return "";
            }

        }
        /// <summary>
        /// 检查XML是否有基本信息
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static bool CheckHasXMInfo(string StrWSZTBFile)
        {
            // The file must be well-formed XML. Load throws otherwise, and this method has no
            // catch, so the exception reaches the caller.
            XmlDocument doc = new XmlDocument();
            doc.Load(StrWSZTBFile);
            XmlNode _BZInfoNode = null;
            _BZInfoNode = doc.SelectSingleNode("/dwnp/projectAppInfo_20");
            if (_BZInfoNode != null) return true;
            else return false;
        }
        /// <summary>
        /// 是否为报价单文件
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static bool IsJJBFile2014(string StrWSZTBFile)
        {
            // The three extensions return true without opening the file. Other files are loaded as
            // XML, and a load failure throws to the caller.
            if (Path.GetExtension(StrWSZTBFile).ToLower() == ".htzb" || Path.GetExtension(StrWSZTBFile).ToLower() ==
                ".dwdm" || Path.GetExtension(StrWSZTBFile).ToLower() == ".bjdm")
            {
                return true;
            }
            else
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(StrWSZTBFile);
                XmlNode _BZInfoNode = null;
                _BZInfoNode = doc.SelectSingleNode("/dwnp/projectAppInfo/profile");
                if (_BZInfoNode != null)
                {
                    // format_ver is converted with StringToDecimal and compared with 3. A missing
                    // attribute skips this test.
                    if (_BZInfoNode.Attributes != null && _BZInfoNode.Attributes.GetNamedItem("format_ver") != null && BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(_BZInfoNode.Attributes.GetNamedItem("format_ver").Value) >= 3)//3.0.3 有《控制价》
                    {
                        return true;
                    }
                    // The mere presence of a ctrlItemInfo attribute also counts, whatever its
                    // value. A missing profile node gives false.
                    if (_BZInfoNode.Attributes != null && _BZInfoNode.Attributes.GetNamedItem("ctrlItemInfo") != null)
                    {
                        return true;
                    }
                }
                doc = null;
                return false;
            }
        }
        /// <summary>
        /// 处理招投标XML文件的路径
        /// </summary>
        /// <param name="strfilePath"></param>
        /// <param name="intLx"></param>
        /// <returns></returns>
        public static string ChuLiZtbXmlFilePath(string strfilePath, int intLx = 1)
        {
            // Without any conversion, the input path is returned unchanged, except that a file
            // with a projectAppInfo_20 node is replaced by the extracted section.
            string ZhaoBiaoFilePath = "";
            ZhaoBiaoFilePath = strfilePath;
            string _extFileType = Path.GetExtension(strfilePath);
            // intLx 1 is the tender route, and any other value is the control-price route. For
            // example, "a.jjbb" with intLx 1 goes to GetNewZBFile2014, which reads its bidFile
            // node.
            if (intLx == 1)
            {
                if (_extFileType != null && (_extFileType.ToLower() == ".htzb" ||
                          _extFileType.ToLower() == ".jjbb" ||
                          _extFileType.ToLower() == ".dwdm" || _extFileType.ToLower() == ".bjdm"))
                {
                    ZhaoBiaoFilePath = GetNewZBFile2014(strfilePath);
                    if (ZhaoBiaoFilePath == "") return "";
                }
                // The conversion result, or the original path when no conversion ran, is checked
                // again. An XML file holding projectAppInfo_20 is reduced to that section.
                if (CheckHasXMInfo(ZhaoBiaoFilePath))
                {
                    //读取XML文件中的压缩包文件
                    ZhaoBiaoFilePath = GetZBFromXML2014(ZhaoBiaoFilePath, true);
                }
            }
            else
            {
                // Only .bjdm and .pkbz trigger the control-price conversion. .bjdm is also
                // accepted on the tender route.
                if (_extFileType != null && (_extFileType.ToLower() == ".bjdm" || _extFileType.ToLower() == ".pkbz"))
                {
                    ZhaoBiaoFilePath = GetNewKZJFile2014(strfilePath);
                    if (ZhaoBiaoFilePath == "") return "";
                }
                if (CheckHasXMInfo(ZhaoBiaoFilePath))
                {
                    //读取XML文件中的压缩包文件
                    ZhaoBiaoFilePath = GetZBFromXML2014(ZhaoBiaoFilePath, false);
                }
            }
            return ZhaoBiaoFilePath;
        }
        /// <summary>
        /// 接受清单特征
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="StrDWGCBH"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        public static bool JieShouQdtzMcFromZb(XmlDocument MainXmL, string StrDWGCBH, ZaoJia_Property dwgc)
        {
            // Any exception below, including a null dereference on a missing node or required
            // attribute, is caught, shown, logged and returned as false.
            try
            {
                ////////////////////////////////////////////查找是否存在当前单位工程//////////////////////////

                XmlNode _NodeAwardInfo = MainXmL.SelectSingleNode("/dwnp/projectAppInfo/profile");
                XmlNode _NodePolicyattach = null;
                XmlNode _NodePolicy = null;
                XmlNode _NodeSinglecivilproject = null;
                bool IsHasRow = false;
                // Scans the fileInfo children of profile for the first node whose id attribute
                // equals StrDWGCBH. Every child of fileInfo must have an id attribute, or the
                // lookup throws.
                for (int i = 1; i <= _NodeAwardInfo.ChildNodes.Count; i++)
                {
                    _NodePolicyattach = _NodeAwardInfo.ChildNodes.Item(i - 1);
                    if (_NodePolicyattach.Name == "fileInfo")
                    {
                        for (int j = 1; j <= _NodePolicyattach.ChildNodes.Count; j++)
                        {
                            _NodePolicy = _NodePolicyattach.ChildNodes.Item(j - 1);
                            if (_NodePolicy.Attributes.GetNamedItem("id").Value == StrDWGCBH)
                            {
                                IsHasRow = true;
                                break;
                            }
                        }
                    }
                    if (IsHasRow)
                    {
                        break;
                    }
                }
                if (!IsHasRow)
                {
                    return false;
                    //没有找到当前单位工程
                }

                #region 定义变量
                _NodeSinglecivilproject = _NodePolicy;
                XmlNode _NodeBillItemInformation = null;
                XmlNode _NodeWorkTypeInformation = null;
                XmlNode DetailXML = null;
                XmlNode _NodePriceInformation = null;
                XmlNode _NodeQuantityInformation = null;
                XmlNode _NodeUnitPriceInformation = null;
                XmlNode _NodeUnitCalculatesQuantity = null;
                #endregion



                // The matched unit project must have a bidFileInfo child, or the method returns
                // false without changing any item.
                _NodeBillItemInformation = _NodeSinglecivilproject.SelectSingleNode("bidFileInfo");
                if (_NodeBillItemInformation == null)
                {
                    return false;

                    //没有找到清单节点
                }

                // Children of bidFileInfo are either bankInfo groups, whose children are item
                // nodes, or item nodes placed directly. Both kinds go through the same field
                // copying.
                for (int i = 1; i <= _NodeBillItemInformation.ChildNodes.Count; i++)
                {
                    if (_NodeBillItemInformation.ChildNodes.Item(i - 1).Name == "bankInfo")
                    {

                        _NodeWorkTypeInformation = _NodeBillItemInformation.ChildNodes.Item(i - 1);

                        for (int j = 1; j <= _NodeWorkTypeInformation.ChildNodes.Count; j++)
                        {
                            DetailXML = _NodeWorkTypeInformation.ChildNodes.Item(j - 1);
                            // Matches by comparing each item's Id, as a string, with
                            // fvg_offerdetails_id. The first match wins, and items with no match
                            // are skipped.
                            ZaoJia_GC_Zhys dr = (from v in dwgc.dwgc_data.gZhys.gDicFbfx where v.Id.ToString() == DetailXML.Attributes.GetNamedItem("fvg_offerdetails_id").Value select v).FirstOrDefault();
                            if (dr == null) continue;
                            // feautr, countrule, name and unit must be present, or the whole
                            // method fails into the catch. A missing workcontent becomes "".
                            dr.Qdtz = DetailXML.Attributes.GetNamedItem("feautr").Value;
                            dr.QdGznr = DetailXML.Attributes.GetNamedItem("workcontent") == null ? "" : DetailXML.Attributes.GetNamedItem("workcontent").Value;
                            dr.QdJsgz = DetailXML.Attributes.GetNamedItem("countrule").Value;
                            dr.Mc = DetailXML.Attributes.GetNamedItem("name").Value;
                            dr.Dw = DetailXML.Attributes.GetNamedItem("unit").Value;


                            // The unit's power-of-ten prefix sets the conversion factor Zhxs and
                            // the quantity Cysl = Yssl × Zhxs, and Cgdw receives the rest of the
                            // unit string. The checks run in order and a later match overwrites an
                            // earlier one. Reading Left and Right as leading and trailing
                            // characters, "10^3m3" first gives Zhxs 10, then 100, then 1000, which
                            // leaves Cysl = Yssl × 1000 and Cgdw "m3".
                            dr.Cgdw = dr.Dw;
                            if (dr.Dw.Left(2) == "10")
                            {
                                dr.Zhxs = 10;
                                dr.Cysl = (dr.Yssl) * dr.Zhxs;
                                dr.Cgdw = dr.Dw.Right(dr.Dw.Length - 2);
                            }
                            // "100m" matches this test after the "10" test, so it ends with Zhxs
                            // 100 and Cgdw "m".
                            if (dr.Dw.Left(3) == "100")
                            {
                                dr.Zhxs = 100;
                                dr.Cysl = (dr.Yssl) * dr.Zhxs;
                                dr.Cgdw = dr.Dw.Right(dr.Dw.Length - 3);
                            }
                            if (dr.Dw.Left(3) == "10^")
                            {
                                dr.Zhxs = 100;
                                dr.Cysl = (dr.Yssl) * dr.Zhxs;
                                dr.Cgdw = dr.Dw.Right(dr.Dw.Length - 3);
                            }
                            if (dr.Dw.Left(4) == "10^3")
                            {
                                dr.Zhxs = 1000;
                                dr.Cysl = (dr.Yssl) * dr.Zhxs;
                                dr.Cgdw = dr.Dw.Right(dr.Dw.Length - 4);
                            }
                            if (dr.Dw.Left(4) == "10^4")
                            {
                                dr.Zhxs = 10000;
                                dr.Cysl = (dr.Yssl) * dr.Zhxs;
                                dr.Cgdw = dr.Dw.Right(dr.Dw.Length - 4);
                            }
                        }
                    }
                    else
                    {
                        // A direct child of bidFileInfo is handled as a single item node. It must
                        // have fvg_offerdetails_id or the lookup throws.
                        DetailXML = _NodeBillItemInformation.ChildNodes.Item(i - 1);

                        ZaoJia_GC_Zhys dr = (from v in dwgc.dwgc_data.gZhys.gDicFbfx where v.Id.ToString() == DetailXML.Attributes.GetNamedItem("fvg_offerdetails_id").Value select v).FirstOrDefault();
                        if (dr == null) continue;
                        dr.Qdtz = DetailXML.Attributes.GetNamedItem("feautr").Value;
                        dr.QdGznr = DetailXML.Attributes.GetNamedItem("workcontent") == null ? "" : DetailXML.Attributes.GetNamedItem("workcontent").Value;
                        dr.QdJsgz = DetailXML.Attributes.GetNamedItem("countrule").Value;
                        dr.Mc = DetailXML.Attributes.GetNamedItem("name").Value;
                        dr.Dw = DetailXML.Attributes.GetNamedItem("unit").Value;



                        // The same prefix rules as in the bankInfo branch apply. A unit with no
                        // matching prefix keeps its earlier Zhxs and Cysl, and only Cgdw is reset
                        // to the full unit.
                        dr.Cgdw = dr.Dw;
                        if (dr.Dw.Left(2) == "10")
                        {
                            dr.Zhxs = 10;
                            dr.Cysl = (dr.Yssl) * dr.Zhxs;
                            dr.Cgdw = dr.Dw.Right(dr.Dw.Length - 2);
                        }
                        if (dr.Dw.Left(3) == "100")
                        {
                            dr.Zhxs = 100;
                            dr.Cysl = (dr.Yssl) * dr.Zhxs;
                            dr.Cgdw = dr.Dw.Right(dr.Dw.Length - 3);
                        }
                        if (dr.Dw.Left(3) == "10^")
                        {
                            dr.Zhxs = 100;
                            dr.Cysl = (dr.Yssl) * dr.Zhxs;
                            dr.Cgdw = dr.Dw.Right(dr.Dw.Length - 3);
                        }
                        if (dr.Dw.Left(4) == "10^3")
                        {
                            dr.Zhxs = 1000;
                            dr.Cysl = (dr.Yssl) * dr.Zhxs;
                            dr.Cgdw = dr.Dw.Right(dr.Dw.Length - 4);
                        }
                        if (dr.Dw.Left(4) == "10^4")
                        {
                            dr.Zhxs = 10000;
                            dr.Cysl = (dr.Yssl) * dr.Zhxs;
                            dr.Cgdw = dr.Dw.Right(dr.Dw.Length - 4);
                        }
                    }
                }
                // True means the unit project and its bidFileInfo node were found, even if no item
                // matched.
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("接受主材信息发生错误:" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The log line names JieShouMCFromZB, not this method's name, so search for that
                // text when tracing these errors.
                BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.WriteLog("ClsZhaoTouBiaoXML->JieShouMCFromZB" + ex.Message);
                return false;
            }
        }

    }
}
