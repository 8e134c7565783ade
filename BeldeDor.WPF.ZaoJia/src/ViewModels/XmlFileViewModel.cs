/*
 * Drives an import window that takes a chosen XML package file, shows its header fields in a grid,
 * and can then unpack the package's contents into a new output folder. Browsing sends the file
 * through CreateXml to one of three preview methods, chosen by extension. Each one base64-decodes
 * an embedded archive, or opens the file itself as a ZIP, into a GUID-named folder under the 缓存
 * folder of the application base directory, reads root attributes into fg_FileInfo and deletes the
 * folder again. Output then unpacks the file again with one of four GetNew* methods, also chosen
 * by extension, into a directory named after the save dialog choice. Browsing has to come first,
 * because output relies on the text box path and strJieshouFilePath that it leaves behind.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using System.IO;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.IO;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcZtb;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// XmlImportWindow的视图模型
    /// </summary>
    public class XmlFileViewModel : ModelBase
    {
        /// <summary>
        /// The window this view model drives; every handler reads or writes its controls directly,
        /// so the instance must be the one passed to the constructor.
        /// </summary>
        private Views.XmlImportWindow _frmXmlZTBIView;
        /// <summary>
        /// Set from the second root attribute each time a preview method reads header info, and
        /// used by the output handler as the start of the suggested save name. Before any
        /// successful browse it is null, and string concatenation then treats it as empty.
        /// </summary>
        private string strJieshouFilePath;
        /// <summary>
        /// 构造函数
        /// </summary>
        public XmlFileViewModel(Views.XmlImportWindow _frmXmlZTBIView)
        {
            this._frmXmlZTBIView = _frmXmlZTBIView;
            this.InitEvent();
            // Hooks the handlers before configuring the grid, passing cell-range selection as the
            // grid's selection mode through the SetFgDefault extension.
            this._frmXmlZTBIView.fg_FileInfo.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
        }
        #region 初始化事件
        /// <summary>
        /// Wires the four window events; the view model reacts only through these handlers and has
        /// no other entry point from the view.
        /// </summary>
        private void InitEvent()
        {
            this._frmXmlZTBIView.Loaded += this.Form_ViewLoaded;//窗口加载事件
            this._frmXmlZTBIView.btnBrowsing.Click += this.Button_BrowseClick;//浏览按钮事件
            this._frmXmlZTBIView.btnOutPut.Click += new RoutedEventHandler(this.Button_OutputTOZBFIle);
            this._frmXmlZTBIView.btnGiveUp.Click += this.Button_GiveUp;
        }
        #endregion
        #region 窗口事件
        //窗口加载完成事件
        private void Form_ViewLoaded(object sender, RoutedEventArgs e)
        {
            // Sets only the window's application name when it loads; no data is read at this
            // point.
            this._frmXmlZTBIView.ApplicationName = "文本接收";
        }
        #endregion

        //浏览文件
        private void Button_BrowseClick(object sender, RoutedEventArgs e)
        {
            // Lets the user pick one file and immediately previews it, so the grid always reflects
            // the path shown in the text box or is left as it was on failure.
            Microsoft.Win32.OpenFileDialog op = new Microsoft.Win32.OpenFileDialog();
            op.Filter = "电子投标文件(*.zbs;*.ks;*.xz;*.gws;*.zbjg)|*.zbs;*.ks;*.xz;*.gws;*.zbjg";
            op.Filter += "|应标文件包(*.d2)|*.d2";
            op.Filter += "|电子标书(*.bfp)|*.bfp";
            op.Filter += "|加密工程量清单(*.wsjs)|*.wsjs";
            op.Filter += "|非加密工程量清单(*.wst)|*.wst";
            // FilterIndex is 1-based, so the dialog opens on the first filter group built above.
            op.FilterIndex = 1;
            op.Multiselect = false;
            op.RestoreDirectory = true;
            // The dialog result is ignored; a cancelled dialog is detected below by the
            // still-empty FileName instead.
            op.ShowDialog();
            
            if (string.IsNullOrWhiteSpace(op.FileName))
            {
                return;
            }
            // The path must be written to the text box before CreateXml runs, because CreateXml
            // picks its branch from the text box rather than from its argument.
            this._frmXmlZTBIView.txbFilePath.Text = op.FileName;
            try
            {
                CreateXml(op.FileName);
            }
            catch (Exception)
            {
                // Any exception from parsing, decoding or extraction ends here with the same
                // message text as a non-success result, and the path is cleared so output cannot
                // run on a file that failed to preview.
                MessageBox.Show(StringTable.StringLookup.GetString(89358), @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
                this._frmXmlZTBIView.txbFilePath.Text = null;
            }
        }
        /// <summary>
        /// Dispatches the preview by lower-cased extension into three groups: CreateXML1 handles
        /// six extensions, CreateXML2 handles three and CreateXML3 handles one. The extension
        /// strings all come from the string table.
        /// </summary>
        private void CreateXml(string fileName)
        {
            string str = string.Empty;
            // The extension is lower-cased, so matching is case-insensitive as long as the
            // looked-up strings are lower case.
            string strExt = Path.GetExtension(this._frmXmlZTBIView.txbFilePath.Text).ToLower();
            if (strExt == StringTable.StringLookup.GetString(89204)
                || strExt == StringTable.StringLookup.GetString(89218)
                || strExt == StringTable.StringLookup.GetString(89232)
                || strExt == StringTable.StringLookup.GetString(89246)
                || strExt == StringTable.StringLookup.GetString(89260)
                || strExt == StringTable.StringLookup.GetString(89272))
            {
                str = CreateXML1(fileName);
            }
            else if (strExt == StringTable.StringLookup.GetString(89284)
                || strExt == StringTable.StringLookup.GetString(89298)
                || strExt == StringTable.StringLookup.GetString(89312))
            {
                str = CreateXML2(fileName);
            }
            else if (strExt == StringTable.StringLookup.GetString(89324))
            {
                str = CreateXML3(fileName);
            }
            // Only the exact string "成功" counts as success. An extension outside all three groups
            // leaves str empty, so it is reported the same way as a failed preview.
            if (str != "成功")
            {
                MessageBox.Show(StringTable.StringLookup.GetString(89358), @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
                this._frmXmlZTBIView.txbFilePath.Text = null;
            }
        }
        /// <summary>
        /// Previews a package whose XML holds an archive as base64 text. It selects one of two
        /// XPaths by extension group, decodes and writes the archive to a temp file and extracts
        /// it. It then reads an info XML from the extracted folder and fills four grid rows,
        /// returning "成功" or a failure string.
        /// </summary>
        private string CreateXML1(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // Clearing the resolver stops the loader from fetching external DTDs or entities
            // referenced by the file.
            doc.XmlResolver = null;
            doc.Load(fileName);
            XmlNode node = null;
            string strExt = Path.GetExtension(fileName).ToLower();
            if (strExt == StringTable.StringLookup.GetString(89204)
                || strExt == StringTable.StringLookup.GetString(89232)
                || strExt == StringTable.StringLookup.GetString(89260))
            {
                node = doc.SelectSingleNode(StringTable.StringLookup.GetString(89404));
            }
            else if (strExt == StringTable.StringLookup.GetString(89218)
                || strExt == StringTable.StringLookup.GetString(89246)
                || strExt == StringTable.StringLookup.GetString(89272))
            {
                node = doc.SelectSingleNode(StringTable.StringLookup.GetString(89450));
            }
            // A file whose expected node is missing yields "", which CreateXml turns into the
            // failure message.
            if (node == null) return "";
            string tempFile = string.Empty;
            // The GUID keeps concurrent or repeated previews from colliding in the shared cache
            // folder; tempName is kept separately because the RAR fallback needs the bare name.
            string tempName = Guid.NewGuid() + StringTable.StringLookup.GetString(25310);
            tempFile = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + tempName;
            string str = node.InnerXml;
            // InnerXml has already been copied into str, so the parsed document is dropped and the
            // memory helper called before the base64 decode allocates the byte array.
            doc = null;
            GcFuctionHelper.ReleaseMemory(false);
            // Throws FormatException if the node text is not valid base64; that propagates to the
            // catch in Button_BrowseClick.
            byte[] record = Convert.FromBase64String(str);
            if (!SaveOpen.SaveFileOfBytes(tempFile, record))
            {
                return "无法保存文件！";
            }
            if (!File.Exists(tempFile))
            {
                return "下载文件失败，请重新获取！";
            }
            //第1步：把tempFile解压到出某个目录下
            string DestDir = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + Guid.NewGuid().ToString();
            Helper32 _LabDLL = new Helper32();
            // First attempt: ZIP extraction with a second argument taken from the string table.
            // Success is judged only by whether DestDir exists afterwards, not by a return value.
            _LabDLL.UnZipFile(tempFile, StringTable.StringLookup.GetString(89512), "", DestDir, false);
            if (!Directory.Exists(DestDir))
            {
                // A destination containing "&" is swapped for a GUID folder under 缓存 on drive C
                // before the RAR tool is run; the checks and reads below then use the new path.
                if (DestDir.Contains("&"))
                {
                    DestDir = @"C://缓存//" + Guid.NewGuid().ToString();
                }
                // RAR fallback, given a tool path and a second path both under the base directory,
                // the target folder and the temp file's bare name rather than its full path.
                ClsZhaoTouBiaoXML.unCompressRAR(AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.GetString(89542), DestDir, AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.GetString(17574), tempName);
                // An extraction that produced no top-level files counts as failure; the temp file
                // is left in place in that case.
                if (!Directory.GetFiles(DestDir).Any()) return "";
            }
            // Deleted only after extraction has been checked, since both extractors read from it.
            File.Delete(tempFile);
            //第2步：读取文件信息
            if (!File.Exists(DestDir + StringTable.StringLookup.GetString(89584))) return "下载文件失败，请重新获取！";
            string xmlFile = DestDir + StringTable.StringLookup.GetString(89584);
            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlFile);
            XmlNode root = doc.DocumentElement;
            // Root attributes are indexed without null checks, so a missing attribute throws
            // NullReferenceException and surfaces as the generic failure message.
            string strInfo0 = root.Attributes[StringTable.StringLookup.GetString(89606)].Value;
            string strInfo1 = root.Attributes[StringTable.StringLookup.GetString(89630)].Value;
            // Remembered for Button_OutputTOZBFIle, which builds its suggested file name from it.
            this.strJieshouFilePath = strInfo1;
            XmlNode nodeInfo = doc.SelectSingleNode(StringTable.StringLookup.GetString(89654));
            string strInfo2 = string.Empty;
            string strInfo3 = string.Empty;
            if (nodeInfo != null)
            {
                // Unlike the root attributes, the two attributes of this optional node are read
                // defensively and default to empty strings.
                if (nodeInfo.Attributes != null && nodeInfo.Attributes[StringTable.StringLookup.GetString(87946)] != null)
                {
                    strInfo2 = nodeInfo.Attributes[StringTable.StringLookup.GetString(87946)].Value;
                }
                if (nodeInfo.Attributes != null && nodeInfo.Attributes[StringTable.StringLookup.GetString(81764)] != null)
                {
                    strInfo3 = nodeInfo.Attributes[StringTable.StringLookup.GetString(81764)].Value;
                }
            }
            // Rebuilds the grid from scratch: column 0 holds labels from the string table and
            // column 1 holds the values read above, one row per field.
            this._frmXmlZTBIView.fg_FileInfo.Rows.Clear();
            for (int i = 0; i < 4; i++)
            {
                this._frmXmlZTBIView.fg_FileInfo.Rows.Add(new C1.WPF.FlexGrid.Row());
            }
            this._frmXmlZTBIView.fg_FileInfo[0, 0] = StringTable.StringLookup.GetString(30982);
            this._frmXmlZTBIView.fg_FileInfo[0, 1] = strInfo0;
            this._frmXmlZTBIView.fg_FileInfo[1, 0] = StringTable.StringLookup.GetString(24520);
            this._frmXmlZTBIView.fg_FileInfo[1, 1] = strInfo1;
            this._frmXmlZTBIView.fg_FileInfo[2, 0] = StringTable.StringLookup.GetString(89682);
            this._frmXmlZTBIView.fg_FileInfo[2, 1] = strInfo2;
            this._frmXmlZTBIView.fg_FileInfo[3, 0] = StringTable.StringLookup.GetString(89694);
            this._frmXmlZTBIView.fg_FileInfo[3, 1] = strInfo3;
            // Recursive delete removes the extracted folder entirely; preview leaves nothing
            // behind on success.
            Directory.Delete(DestDir, true);
            return "成功";
        }
        /// <summary>
        /// Previews a package whose embedded payload may be either a ZIP or a plain XML document.
        /// The first bytes of the decoded data decide which it is: a ZIP fills two grid rows from
        /// an info file, and plain XML fills four rows from its own root.
        /// </summary>
        private string CreateXML2(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);
            XmlNode node = null;
            node = doc.SelectSingleNode(StringTable.StringLookup.GetString(89706));
            if (node == null) return "";
            string str = node.InnerXml;
            doc = null;
            GcFuctionHelper.ReleaseMemory(false);
            byte[] record = Convert.FromBase64String(str);
            string tempFile = string.Empty;
            tempFile = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + Guid.NewGuid() + StringTable.StringLookup.GetString(25310);
            if (!SaveOpen.SaveFileOfBytes(tempFile, record))
            {
                return "";
            }
            if (!File.Exists(tempFile)) return "";
            string DestDir = null;
            string xmlFile = null;
            // PanDuanFileType inspects the decoded bytes on disk; true means a ZIP signature,
            // anything else is treated as XML below.
            if (PanDuanFileType(tempFile))
            {
                DestDir = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + Guid.NewGuid().ToString();
                Helper32 _LabDLL = new Helper32();
                _LabDLL.UnZipFile(tempFile, "", "", DestDir, false);
                File.Delete(tempFile);
            }
            else
            {
                File.Delete(tempFile);
                // The same decoded bytes are written again under an XML suffix, so the payload
                // itself is parsed as the info document.
                xmlFile = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + Guid.NewGuid() + StringTable.StringLookup.GetString(89750);
                if (!SaveOpen.SaveFileOfBytes(xmlFile, record)) return "";
            }
            if (DestDir != null)
            {
                // Exactly one of DestDir or xmlFile is non-null at this point, which selects the
                // reader below.
                if (!File.Exists(DestDir + StringTable.StringLookup.GetString(89762))) return "";
                string infoFile = DestDir + StringTable.StringLookup.GetString(89762);
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(infoFile);
                XmlNode root = doc.DocumentElement;
                string strInfo0 = root.Attributes[StringTable.StringLookup.GetString(89784)].Value;
                string strInfo1 = root.Attributes[StringTable.StringLookup.GetString(57376)].Value;
                this.strJieshouFilePath = strInfo1;
                this._frmXmlZTBIView.fg_FileInfo.Rows.Clear();
                // The ZIP variant's info file yields only two fields, so the grid gets two rows.
                for (int i = 0; i < 2; i++)
                {
                    this._frmXmlZTBIView.fg_FileInfo.Rows.Add(new C1.WPF.FlexGrid.Row());
                }
                this._frmXmlZTBIView.fg_FileInfo[0, 0] = StringTable.StringLookup.GetString(30982);
                this._frmXmlZTBIView.fg_FileInfo[0, 1] = strInfo0;
                this._frmXmlZTBIView.fg_FileInfo[1, 0] = StringTable.StringLookup.GetString(24520);
                this._frmXmlZTBIView.fg_FileInfo[1, 1] = strInfo1;
                Directory.Delete(DestDir, true);
            }
            else if (xmlFile != null)
            {
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlFile);
                XmlNode root = doc.DocumentElement;
                // The plain-XML variant carries four fields directly on its root; any missing
                // attribute throws.
                string strInfo0 = root.Attributes[StringTable.StringLookup.GetString(89606)].Value;
                string strInfo1 = root.Attributes[StringTable.StringLookup.GetString(89630)].Value;
                this.strJieshouFilePath = strInfo1;
                string strInfo2 = root.Attributes[StringTable.StringLookup.GetString(89808)].Value;
                string strInfo3 = root.Attributes[StringTable.StringLookup.GetString(89832)].Value;
                this._frmXmlZTBIView.fg_FileInfo.Rows.Clear();
                for (int i = 0; i < 4; i++)
                {
                    this._frmXmlZTBIView.fg_FileInfo.Rows.Add(new C1.WPF.FlexGrid.Row());
                }
                this._frmXmlZTBIView.fg_FileInfo[0, 0] = StringTable.StringLookup.GetString(30982);
                this._frmXmlZTBIView.fg_FileInfo[0, 1] = strInfo0;
                this._frmXmlZTBIView.fg_FileInfo[1, 0] = StringTable.StringLookup.GetString(24520);
                this._frmXmlZTBIView.fg_FileInfo[1, 1] = strInfo1;
                this._frmXmlZTBIView.fg_FileInfo[2, 0] = StringTable.StringLookup.GetString(89682);
                this._frmXmlZTBIView.fg_FileInfo[2, 1] = strInfo2;
                this._frmXmlZTBIView.fg_FileInfo[3, 0] = StringTable.StringLookup.GetString(89694);
                this._frmXmlZTBIView.fg_FileInfo[3, 1] = strInfo3;
                File.Delete(xmlFile);
            }
            doc = null;
            return "成功";
        }
        /// <summary>
        /// Previews a file that is itself a ZIP, without an embedded base64 payload. It extracts
        /// the file, requires a specific info file inside, and fills five grid rows from that
        /// file's root attributes.
        /// </summary>
        private string CreateXML3(string fileName)
        {
            string DestDir = string.Concat(AppDomain.CurrentDomain.BaseDirectory, "//缓存//", Guid.NewGuid());
            // The signature check runs against the chosen file directly, unlike CreateXML1 and
            // CreateXML2, which check a decoded payload.
            if (PanDuanFileType(fileName))
            {
                Helper32 _LabDLL = new Helper32();
                _LabDLL.UnZipFile(fileName, "", "", DestDir, false);
                // The string-table message returned here is never "成功", so CreateXml still reports
                // failure.
                if (!File.Exists(DestDir + StringTable.StringLookup.GetString(89854))) return StringTable.StringLookup.GetString(89872);
            }
            else
            {
                // This branch shows its own message and clears the UI, and its "" result makes
                // CreateXml show a second failure message as well.
                MessageBox.Show("加载中选文件出错，中选文件解压失败！", @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
                this._frmXmlZTBIView.txbFilePath.Text = null;
                this._frmXmlZTBIView.fg_FileInfo.Rows.Clear();
                return "";
            }
            // The same info file found above is loaded; five root attributes are required and any
            // missing one throws.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(DestDir + StringTable.StringLookup.GetString(89854));
            XmlNode root = doc.DocumentElement;
            string strInfo0 = root.Attributes[StringTable.StringLookup.GetString(89606)].Value;
            string strInfo1 = root.Attributes[StringTable.StringLookup.GetString(89630)].Value;
            this.strJieshouFilePath = strInfo1;
            string strInfo2 = root.Attributes[StringTable.StringLookup.GetString(89808)].Value;
            string strInfo3 = root.Attributes[StringTable.StringLookup.GetString(89832)].Value;
            string strInfo4 = root.Attributes[StringTable.StringLookup.GetString(81980)].Value;
            this._frmXmlZTBIView.fg_FileInfo.Rows.Clear();
            for (int i = 0; i < 5; i++)
            {
                this._frmXmlZTBIView.fg_FileInfo.Rows.Add(new C1.WPF.FlexGrid.Row());
            }
            this._frmXmlZTBIView.fg_FileInfo[0, 0] = StringTable.StringLookup.GetString(30982);
            this._frmXmlZTBIView.fg_FileInfo[0, 1] = strInfo0;
            this._frmXmlZTBIView.fg_FileInfo[1, 0] = StringTable.StringLookup.GetString(24520);
            this._frmXmlZTBIView.fg_FileInfo[1, 1] = strInfo1;
            this._frmXmlZTBIView.fg_FileInfo[2, 0] = StringTable.StringLookup.GetString(89682);
            this._frmXmlZTBIView.fg_FileInfo[2, 1] = strInfo2;
            this._frmXmlZTBIView.fg_FileInfo[3, 0] = StringTable.StringLookup.GetString(89694);
            this._frmXmlZTBIView.fg_FileInfo[3, 1] = strInfo3;
            this._frmXmlZTBIView.fg_FileInfo[4, 0] = StringTable.StringLookup.GetString(89960);
            this._frmXmlZTBIView.fg_FileInfo[4, 1] = strInfo4;
            Directory.Delete(DestDir, true);
            return "成功";
        }


        /// <summary>
        /// Cuts the subtree at a fixed XPath out of a package XML into its own document and saves
        /// it in a fresh GUID folder under the cache. It returns the saved path, or "" when the
        /// node is absent or anything throws.
        /// </summary>
        public string GetZBFromXML2014(string StrWSZTBFile, bool Iszb = true)
        {
            try
            {
                string tempPath = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + Guid.NewGuid().ToString();
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }
                // The extraction itself is done by ClsZhaoTouBiaoXML; a null result means the node
                // was not found.
                XmlDocument doc = ClsZhaoTouBiaoXML.GetXMLDocumentFromXML(StrWSZTBFile, "/ZhaoTouBiao/PingBiaoYaoXia/XianShiZhuangBeiXiaXunJia");
                if (doc == null) return "";
                string savePath = string.Empty;
                // Iszb only chooses which string-table file name the saved document gets;
                // GetNewZBFile2014 always passes true.
                if (Iszb == true)
                {
                    savePath = tempPath + StringTable.StringLookup.GetString(91162);
                }
                else
                {
                    savePath = tempPath + StringTable.StringLookup.GetString(90374);
                }
                doc.Save(savePath);
                // The caller owns the returned file and its GUID folder and must move or delete
                // them; GetNewZBFile2014 moves the file and removes the folder.
                return savePath;
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(61144) + ex.Message + StringTable.StringLookup.GetString(90256), @"错误", MessageBoxButton.OK,
                                MessageBoxImage.Error);
                return "";
            }
        }

        /// <summary>
        /// 新判断招投标书文件压缩类型
        /// </summary>
        /// <param name="StrFile">招投标书文件路径</param>
        /// <returns>false表示是普通的rar,true表述是zip</returns>
        public bool PanDuanFileType(string StrFile)
        {
            // Reads the whole file into memory and returns true only when it begins with the ZIP
            // local-header signature; any other content, including RAR or XML, gives false. A file
            // shorter than four bytes makes the indexing below throw.
            bool Iszip = false;
            Stream StrTemp = System.IO.File.OpenRead(StrFile);
            byte[] bteTemp = new byte[StrTemp.Length];
            int intI = 0;
            // Read may return fewer bytes than requested, so the loop keeps reading until the
            // buffer is full.
            while (intI < bteTemp.Length)
            {
                intI += StrTemp.Read(bteTemp, intI, bteTemp.Length - intI);
            }
            // 0x50 0x4B 0x03 0x04 is the standard ZIP local file header signature ("PK" followed
            // by 3 and 4).
            if (bteTemp[0] == 0x50 && bteTemp[1] == 0x4B && bteTemp[2] == 0x03 && bteTemp[3] == 0x04)
            {////表示这是一个zip文件
                Iszip = true;

            }
            StrTemp.Close();
            bteTemp = null;
            return Iszip;
        }


        /// <summary>
        /// Returns true when the file contains the fixed XianShiZhuangBeiXiaXunJia node.
        /// GetNewKZJFile2014 uses it to decide whether a non-ZIP payload can be exported; a file
        /// that is not XML makes Load throw.
        /// </summary>
        public bool CheckHasXMInfo(string StrWSZTBFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(StrWSZTBFile);
            XmlNode node = null;
            node = doc.SelectSingleNode("/ZhaoTouBiao/PingBiaoYaoXia/XianShiZhuangBeiXiaXunJia");
            if (node != null) return true;
            return false;
        }
        /// <summary>
        /// Reads a method code from an attribute and normalises it before extracting both embedded
        /// parts into tempPath. One string-table value and the literal "z" both map to "z", and any
        /// other value, such as "zg", is passed through unchanged. A missing node or attribute
        /// throws.
        /// </summary>
        private void SetListMess(string StrWSZTBFile, string tempPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(StrWSZTBFile);
            XmlNode node = doc.SelectSingleNode(StringTable.StringLookup.GetString(90630));
            string PBWay;
            string PingBiaoMethod = node.Attributes[StringTable.StringLookup.GetString(90660)].Value;
            if (PingBiaoMethod == StringTable.StringLookup.GetString(25422) || PingBiaoMethod == "z")
            {
                PBWay = "z";
            }
            else
            {
                PBWay = PingBiaoMethod;
            }
            // The normalised code is what GetTargetNode branches on.
            getZBFromXML2013(StrWSZTBFile, tempPath, PBWay);
        }
        /// <summary>
        /// Extracts part 1 and then part 2. Each call reparses the file and handles its own errors,
        /// so a failure in the first does not stop the second.
        /// </summary>
        private void getZBFromXML2013(string StrWSZTBFile, string tempPath, string PBWay)
        {
            ExtractPartFromXML(StrWSZTBFile, tempPath, PBWay, 1);
            ExtractPartFromXML(StrWSZTBFile, tempPath, PBWay, 2);
        }
        /// <summary>
        /// Decodes one embedded archive selected by GetTargetNode, extracts it with the same
        /// ZIP-then-RAR fallback as CreateXML1, and moves its top-level files flat into tempPath.
        /// Errors are shown in a message box and swallowed, so the caller cannot tell whether
        /// anything was extracted.
        /// </summary>
        private void ExtractPartFromXML(string StrWSZTBFile, string tempPath, string PBWay, int fileType)
        {
            try
            {
                XmlNode nodeTarget = GetTargetNode(StrWSZTBFile, PBWay, fileType);
                // A missing node is a silent no-op, for example when a package carries only one of
                // the two parts.
                if (nodeTarget == null) return;
                string tempFile = string.Empty;
                string tempName = Guid.NewGuid() + StringTable.StringLookup.GetString(25310);
                tempFile = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + tempName;
                byte[] record = Convert.FromBase64String(nodeTarget.InnerXml);
                if (!SaveOpen.SaveFileOfBytes(tempFile, record)) return;
                if (!File.Exists(tempFile)) return;
                string GUID = Guid.NewGuid().ToString();
                string DestDir = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + GUID;
                Helper32 _LabDLL = new Helper32();
                _LabDLL.UnZipFile(tempFile, StringTable.StringLookup.GetString(89512), "", DestDir, false);
                if (!Directory.Exists(DestDir))
                {
                    if (DestDir.Contains("&"))
                    {
                        DestDir = @"C://缓存//" + Guid.NewGuid().ToString();
                    }
                    ClsZhaoTouBiaoXML.unCompressRAR(AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.GetString(89542), DestDir, AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.GetString(17574), tempName);
                    if (!Directory.GetFiles(DestDir).Any())
                        return;
                }
                string[] filenames = Directory.GetFiles(DestDir);
                foreach (string file in filenames)
                {
                    // Only top-level files are moved; a file name already present in tempPath
                    // makes File.Move throw into the catch below.
                    File.Move(file, tempPath + "//" + Path.GetFileName(file));
                }
                // The non-recursive delete succeeds only on an empty folder, so an archive with
                // subfolders throws here and the error message is shown.
                Directory.Delete(DestDir);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// Maps a part number and method code to the node holding that part. Part 1 uses the _Z
        /// XPath for "z", a string-table XPath for codes other than "z" and "zg", and for "zg"
        /// picks between the two by the extension in the text box. Part 2 uses _Z for "z" and "zg"
        /// and _G otherwise. Any other part number returns null.
        /// </summary>
        private XmlNode GetTargetNode(string StrWSZTBFile, string PBWay, int fileType = 1)
        {
            XmlNode nodeTarget = null;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // The document is parsed afresh on each call, so extracting both parts parses the file
            // twice more on top of SetListMess.
            doc.Load(StrWSZTBFile);
            if (fileType == 1)
            {
                if (PBWay == "z")
                {
                    nodeTarget = doc.SelectSingleNode("/ZhaoTouBiao/YieZhaoBiao/PingBiaoYaoXia_Z");
                }
                else if (PBWay == "zg")
                {
                    // For "zg" the choice depends on the UI text box rather than the file
                    // argument, so this method assumes the window's selected path is the package
                    // being processed.
                    string Extension = Path.GetExtension(this._frmXmlZTBIView.txbFilePath.Text).ToLower();
                    if (Extension == StringTable.StringLookup.GetString(89312))
                    {
                        nodeTarget = doc.SelectSingleNode(StringTable.StringLookup.GetString(90782));
                    }
                    else
                        nodeTarget = doc.SelectSingleNode("/ZhaoTouBiao/YieZhaoBiao/PingBiaoYaoXia_Z");
                }
                else
                {
                    nodeTarget = doc.SelectSingleNode(StringTable.StringLookup.GetString(90782));
                }
            }
            else if (fileType == 2)
            {
                // Part 2 treats "zg" exactly like "z".
                if (PBWay == "z")
                {
                    nodeTarget = doc.SelectSingleNode("/ZhaoTouBiao/YieZhaoBiao/ZhaoTouBiaoTongZhi_Z");
                }
                else if (PBWay == "zg")
                {
                    nodeTarget = doc.SelectSingleNode("/ZhaoTouBiao/YieZhaoBiao/ZhaoTouBiaoTongZhi_Z");
                }
                else
                {
                    nodeTarget = doc.SelectSingleNode("/ZhaoTouBiao/YieZhaoBiao/ZhaoTouBiaoTongZhi_G");
                }
            }
            return nodeTarget;
        }


        /// <summary>
        /// Exports the selected file. It suggests a save name built from strJieshouFilePath, turns
        /// the chosen name minus its extension into a target directory, and dispatches by extension
        /// to one of four GetNew* methods. On "成功" it clears the window and opens the folder.
        /// </summary>
        private void Button_OutputTOZBFIle(object sender, RoutedEventArgs e)
        {
            // Guards against exporting before a successful preview; a failed preview clears the
            // path, which also blocks output here.
            if (string.IsNullOrWhiteSpace(this._frmXmlZTBIView.txbFilePath.Text))
            {
                MessageBox.Show("请先选择招标书解密文件！", @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            // The first extension groups match CreateXml's, but the suggested name suffix uses a
            // separate extension lookup, and every other extension falls to the default suffix.
            string strExt = Path.GetExtension(this._frmXmlZTBIView.txbFilePath.Text).ToLower();
            if (strExt == StringTable.StringLookup.GetString(89204)
                || strExt == StringTable.StringLookup.GetString(89232)
                || strExt == StringTable.StringLookup.GetString(89260))
            {
                sfd.FileName = this.strJieshouFilePath + StringTable.StringLookup.GetString(90014);
            }
            else if (strExt == StringTable.StringLookup.GetString(89218)
                || strExt == StringTable.StringLookup.GetString(89246)
                || strExt == StringTable.StringLookup.GetString(89272))
            {
                sfd.FileName = this.strJieshouFilePath + StringTable.StringLookup.GetString(90030);
            }
            else if (strExt == StringTable.StringLookup.GetString(89998))
            {
                sfd.FileName = this.strJieshouFilePath + StringTable.StringLookup.GetString(90064);
            }
            else
            {
                sfd.FileName = this.strJieshouFilePath + StringTable.StringLookup.GetString(90046);
            }
            ///选择输出目录 

            var result = sfd.ShowDialog();

            string txtSavePath;
            if (result != null && (result.Value && sfd.FileName != ""))
            {
                // Strips only the extension from the chosen name to get the output directory; for
                // example, C:\out\abc.ext becomes C:\out\abc, and a name without an extension is
                // used as is.
                txtSavePath = sfd.FileName.Substring(0, sfd.FileName.Length - Path.GetExtension(sfd.FileName).Length);
                //设置此次的招标文件总目录
            }
            else
            {
                return;
            }
            var ext = "";
            // Unlike CreateXml, the extension looked up from 89312 is routed to its own NBF export
            // rather than grouped with the KZJ pair. An unmatched extension leaves ext empty,
            // which reports failure.
            if (strExt == StringTable.StringLookup.GetString(89204)
                || strExt == StringTable.StringLookup.GetString(89218)
                || strExt == StringTable.StringLookup.GetString(89232)
                || strExt == StringTable.StringLookup.GetString(89246)
                || strExt == StringTable.StringLookup.GetString(89260)
                || strExt == StringTable.StringLookup.GetString(89272))
            {
                ext = GetNewZBFile2014(this._frmXmlZTBIView.txbFilePath.Text, txtSavePath);
            }
            else if (strExt == StringTable.StringLookup.GetString(89284)
                || strExt == StringTable.StringLookup.GetString(89298))
            {
                ext = GetNewKZJFile2014(this._frmXmlZTBIView.txbFilePath.Text, txtSavePath);
            }
            else if (strExt == StringTable.StringLookup.GetString(89324))
            {
                ext = GetNewBFFile2014(this._frmXmlZTBIView.txbFilePath.Text, txtSavePath);
            }
            else if (strExt == StringTable.StringLookup.GetString(89312))
            {
                ext = GetNewNBFFile2014(this._frmXmlZTBIView.txbFilePath.Text, txtSavePath);
            }
            // Failure strings from the GetNew* methods are not shown; the user sees one generic
            // message, and the path and grid are kept so the export can be retried.
            if (ext == "成功")
            {
                MessageBox.Show("文件输出完成！", @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(StringTable.StringLookup.GetString(90098), @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // After success the selection is cleared, so a second export needs a fresh browse.
            this._frmXmlZTBIView.txbFilePath.Text = null;
            this._frmXmlZTBIView.fg_FileInfo.Rows.Clear();
            // Asks the shell to open the new output directory.
            RWIniHelper.ShellExecute(IntPtr.Zero, "open", txtSavePath, "", "", RWIniHelper.ShowCommands.SW_NORMAL);
        }


        /// <summary>
        /// Full export for the six CreateXML1 extensions. It decodes and extracts the archive the
        /// same way CreateXML1 does, then creates FilePath, which must not exist yet. Extracted
        /// files are moved into it, along with a subtree file cut out of the info XML for four of
        /// the extensions, and the cache folder is deleted.
        /// </summary>
        public string GetNewZBFile2014(string strWSZTBFile, string FilePath)
        {
            try
            {

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(strWSZTBFile);
                XmlNode node = null;
                string strExt = Path.GetExtension(strWSZTBFile).ToLower();
                if (strExt == StringTable.StringLookup.GetString(89204)
                    || strExt == StringTable.StringLookup.GetString(89232)
                    || strExt == StringTable.StringLookup.GetString(89260))
                {
                    node = doc.SelectSingleNode(StringTable.StringLookup.GetString(89404));
                }
                else if (strExt == StringTable.StringLookup.GetString(89218)
                    || strExt == StringTable.StringLookup.GetString(89246)
                    || strExt == StringTable.StringLookup.GetString(89272))
                {
                    node = doc.SelectSingleNode(StringTable.StringLookup.GetString(89450));
                }
                if (node == null) return "";
                string tmpFile = string.Empty;
                string tmpName = Guid.NewGuid() + StringTable.StringLookup.GetString(25310);
                tmpFile = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + tmpName;
                string str = node.InnerXml;
                doc = null;
                GcFuctionHelper.ReleaseMemory(false);
                byte[] record = Convert.FromBase64String(str);
                if (!SaveOpen.SaveFileOfBytes(tmpFile, record)) return "无法保存文件！";
                if (!File.Exists(tmpFile)) return "下载文件失败，请重新获取！";
                //第1步：把tempFile解压到出某个目录下
                string DestDir = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + Guid.NewGuid().ToString();
                Helper32 _LabDLL = new Helper32();
                // Same ZIP-then-RAR fallback as CreateXML1, including the replacement of
                // destinations that contain "&".
                _LabDLL.UnZipFile(tmpFile, StringTable.StringLookup.GetString(89512), "", DestDir, false);
                if (!Directory.Exists(DestDir))
                {
                    if (DestDir.Contains("&"))
                    {
                        DestDir = @"C://缓存//" + Guid.NewGuid().ToString();
                    }
                    ClsZhaoTouBiaoXML.unCompressRAR(AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.GetString(89542), DestDir, AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.GetString(17574), tmpName);
                    if (!Directory.GetFiles(DestDir).Any())
                        return "";
                }
                File.Delete(tmpFile);
                //第2步：找到目录下的投标文件，返回文件名
                string file = string.Empty;
                // For two of the extensions, the subtree is saved inside DestDir, so the move loop
                // below carries it to FilePath. The others get it through GetZBFromXML2014 in a
                // separate folder and move it afterwards.
                if (strExt == StringTable.StringLookup.GetString(89260)
                    || strExt == StringTable.StringLookup.GetString(89272))
                {
                    XmlDocument doc1 = ClsZhaoTouBiaoXML.GetXMLDocumentFromXML(DestDir + StringTable.StringLookup.GetString(89584), "/ZhaoTouBiao/PingBiaoYaoXia/XianShiZhuangBeiXiaXunJia");
                    if (doc1 == null) return "";
                    string savePath = string.Empty;
                    savePath = DestDir + StringTable.StringLookup.GetString(90166);
                    doc1.Save(savePath);
                }
                else
                {
                    if (!File.Exists(DestDir + StringTable.StringLookup.GetString(89584))) return "";
                    // An empty return from GetZBFromXML2014 leaves file empty, and the File.Move
                    // further down then throws into the catch.
                    file = GetZBFromXML2014(DestDir + StringTable.StringLookup.GetString(89584), true);
                }
                // An existing target directory is refused rather than merged; the cache folder
                // DestDir is left behind in that case.
                if (!Directory.Exists(FilePath))
                {
                    Directory.CreateDirectory(FilePath);
                }
                else
                {
                    MessageBox.Show("该目录下已存在同名文件夹！", @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return "此目录下已存在该文件";
                }
                // Only top-level files of the extracted folder are moved, keeping their names.
                var filesPath = Directory.GetFiles(DestDir);
                foreach (var a in filesPath)
                {
                    File.Move(a, FilePath + "//" + Path.GetFileName(a));
                }
                // Mirrors the branch at 633, so only the extensions that used GetZBFromXML2014
                // have a separate file and folder to clean up.
                if (strExt != StringTable.StringLookup.GetString(89260)
                    && strExt != StringTable.StringLookup.GetString(89272))
                {
                    File.Move(file, FilePath + "//" + Path.GetFileName(file));
                    // Strips the file name and one separator character to get the GUID folder
                    // GetZBFromXML2014 created; for example, a path ending in \g1\q.xml gives the
                    // folder ending in \g1. The non-recursive delete then needs that folder to be
                    // empty.
                    string DestFile = file.Substring(0, file.Length - Path.GetFileName(file).Length - 1);
                    Directory.Delete(DestFile);
                }

                // Recursive, so anything not moved, such as subfolders of the archive, is removed
                // with the cache folder.
                Directory.Delete(DestDir, true);
                return "成功";
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(61144) + ex.Message + StringTable.StringLookup.GetString(90256), @"错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return "";
            }
        }
        /// <summary>
        /// Export for the two KZJ extensions. A ZIP payload is extracted and one named file inside
        /// is renamed. An XML payload is exported only when it has the XianShiZhuangBeiXiaXunJia
        /// node, which is unpacked or saved into DestDir along with both parts from SetListMess and
        /// the payload itself. Files are then sorted by extension into FilePath and two subfolders.
        /// </summary>
        public string GetNewKZJFile2014(string strWSZTBFile, string FilePath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(strWSZTBFile);
                XmlNode node = null;
                node = doc.SelectSingleNode(StringTable.StringLookup.GetString(90306));
                if (node == null) return "";
                string tmpFile = string.Empty;
                tmpFile = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + Guid.NewGuid() + StringTable.StringLookup.GetString(25310);
                string str = node.InnerXml;
                doc = null;
                GcFuctionHelper.ReleaseMemory(false);
                byte[] record = Convert.FromBase64String(str);
                
                if (!SaveOpen.SaveFileOfBytes(tmpFile, record)) return "";
                if (!File.Exists(tmpFile)) return "";
                //第1步：把tempFile解压到出某个目录下
                string DestDir = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + Guid.NewGuid().ToString();
                string[] filenames;
                // The same decoded bytes go down one of two paths depending on the ZIP signature
                // of the temp file.
                if (PanDuanFileType(tmpFile))
                {
                    Helper32 _LabDLL = new Helper32();
                    _LabDLL.UnZipFile(tmpFile, "", "", DestDir, false);
                    if (!File.Exists(DestDir + StringTable.StringLookup.GetString(90352))) return "";
                    var newFilename = DestDir + StringTable.StringLookup.GetString(90374);
                    var oldFilename = DestDir + StringTable.StringLookup.GetString(90352);
                    // The rename happens inside DestDir before the move loop, so the file reaches
                    // FilePath under the new string-table name.
                    File.Move(oldFilename, newFilename);
                    if (!File.Exists(newFilename)) return "";
                }
                else
                {
                    // The non-ZIP temp file is deleted and the bytes are written again under an
                    // XML suffix, reusing tmpFile for the new path.
                    File.Delete(tmpFile);
                    string GUID ;
                    GUID = Guid.NewGuid() + StringTable.StringLookup.GetString(89750);
                    tmpFile = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + GUID;
                    if (!SaveOpen.SaveFileOfBytes(tmpFile, record)) return "";
                    // Without the node, only a message is shown and nothing is written to DestDir,
                    // so the GetFiles call further down throws on the missing folder and ends in
                    // the outer catch.
                    if (CheckHasXMInfo(tmpFile))
                    {
                        try
                        {
                            if (!Directory.Exists(DestDir))
                            {
                                Directory.CreateDirectory(DestDir);
                            }
                            XmlNode node1 = ClsZhaoTouBiaoXML.GetXMLNodeFromXML(tmpFile, "/ZhaoTouBiao/PingBiaoYaoXia/XianShiZhuangBeiXiaXunJia");
                            if (node1 == null) return "";
                            string gcqd = string.Empty;
                            gcqd = DestDir + StringTable.StringLookup.GetString(90396);
                            // When the node is marked bfp="true" its text is itself a base64
                            // archive, which is written to disk and extracted into DestDir.
                            // Otherwise the node's subtree is saved as an XML file under the same
                            // name.
                            if (node1.Attributes != null && (node1.Attributes["bfp"] != null && (node1.Attributes["bfp"].Value == "true")))
                            {
                                byte[] record1 = Convert.FromBase64String(node1.InnerXml);
                                if (!SaveOpen.SaveFileOfBytes(gcqd, record1)) return "";
                                Helper32 _LabDLL1 = new Helper32();
                                _LabDLL1.UnZipFile(gcqd, StringTable.StringLookup.GetString(89512), "", DestDir, false);
                                File.Delete(gcqd);
                            }
                            else
                            {
                                XmlDocument doc1 = ClsZhaoTouBiaoXML.GetXMLDocumentFromXML(tmpFile, "/ZhaoTouBiao/PingBiaoYaoXia/XianShiZhuangBeiXiaXunJia");
                                if (doc1 == null)
                                    return "";
                                doc1.Save(gcqd);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(61144) + ex.Message + StringTable.StringLookup.GetString(90256), @"错误", MessageBoxButton.OK,
                                            MessageBoxImage.Error);
                            return  "";
                        }
                        // Extracts parts 1 and 2 of the package into DestDir alongside the files
                        // written above.
                        SetListMess(tmpFile, DestDir);
                        // Moving tmpFile into DestDir means the delete below finds nothing;
                        // File.Delete does not throw for a missing file.
                        File.Move(tmpFile, DestDir + StringTable.StringLookup.GetString(90452));
                    }
                    else
                    {
                        MessageBox.Show("文件中无电子招投标书！", @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    
                }
                // In the ZIP branch this removes the original temp archive; in the XML branch
                // tmpFile has already been moved away.
                File.Delete(tmpFile);
                // Creates FilePath and two subfolders named by the string table; an existing
                // FilePath is refused and DestDir stays in the cache.
                if (!Directory.Exists(FilePath))
                {
                    Directory.CreateDirectory(FilePath);
                    string FilePath1 = FilePath + StringTable.StringLookup.GetString(90508);
                    string FilePath2 = FilePath + StringTable.StringLookup.GetString(90528);
                    Directory.CreateDirectory(FilePath1);
                    Directory.CreateDirectory(FilePath2);
                }
                else
                {
                    MessageBox.Show("该目录下已存在同名文件夹！", @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return "";
                }
                // Files with the first looked-up extension go to one subfolder prefix, files with
                // the second go to the other, and everything else goes to FilePath itself. A clash
                // with an existing name throws into the catch.
                filenames = Directory.GetFiles(DestDir);
                foreach (string file in filenames)
                {
                    if (Path.GetExtension(file).ToLower() == StringTable.StringLookup.GetString(90554))
                    {
                        File.Move(file, FilePath + StringTable.StringLookup.GetString(90566) + Path.GetFileName(file));
                    }
                    else if (Path.GetExtension(file).ToLower() == StringTable.StringLookup.GetString(90588))
                    {
                        File.Move(file, FilePath + StringTable.StringLookup.GetString(90602) + Path.GetFileName(file));
                    }
                    else
                    {
                        File.Move(file, FilePath + "//" + Path.GetFileName(file));
                    }
                }

                Directory.Delete(DestDir, true);
                return "成功";
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(61144) + ex.Message + StringTable.StringLookup.GetString(90256), @"错误", MessageBoxButton.OK, MessageBoxImage.Information);
                return "";
            }
        }
        /// <summary>
        /// NBF文件导出
        /// </summary>
        /// <param name="strWSZTBFile"></param>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public string GetNewNBFFile2014(string strWSZTBFile, string FilePath)
        {
            // Export for the NBF extension. A ZIP payload is simply extracted. An XML payload is
            // kept as a file, its part-1 archive is found through the method code and extracted
            // beside it, and its XianShiZhuangBeiXiaXunJia subtree is saved into FilePath. The
            // extracted files are then sorted into FilePath.
            try
            {
                //先获取招标文件包
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(strWSZTBFile);
                XmlNode node = null;
                // Uses the same XPath as CreateXML2, so the preview and the export read the same
                // payload.
                node = doc.SelectSingleNode(StringTable.StringLookup.GetString(89706));

                if (node == null) return "";
                string str = node.InnerXml;
                doc = null;
                GcFuctionHelper.ReleaseMemory(false);
                byte[] record = Convert.FromBase64String(str);
                string tempFile = string.Empty;
                tempFile = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + Guid.NewGuid() + StringTable.StringLookup.GetString(25310);
                if (!SaveOpen.SaveFileOfBytes(tempFile, record)) return "";
                if (!File.Exists(tempFile)) return "";
                //第1步：把tempFile解压到出某个目录下
                string DestDir = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + Guid.NewGuid().ToString();
                string tempPath = null;
                // tempPath stays null for a ZIP payload and is set only on the XML path; the block
                // further down checks it to decide whether the XML itself and its subtree are
                // exported.
                if (PanDuanFileType(tempFile))
                {
                    Helper32 _LabDLL = new Helper32();
                    _LabDLL.UnZipFile(tempFile, "", "", DestDir, false);
                    File.Delete(tempFile);
                }
                else
                {
                    // The payload is kept as XML inside DestDir under the string-table name that
                    // GetNewKZJFile2014 also uses.
                    File.Delete(tempFile);
                    Directory.CreateDirectory(DestDir);
                    if (!Directory.Exists(DestDir)) return "";
                    tempPath = DestDir + StringTable.StringLookup.GetString(90452);
                    if (!SaveOpen.SaveFileOfBytes(tempPath, record)) return "";
                    XmlDocument doc1 = new XmlDocument();
                    doc1.XmlResolver = null;
                    doc1.Load(tempPath);
                    XmlNode node1 = doc1.SelectSingleNode(StringTable.StringLookup.GetString(90630));
                    string type;
                    string sType = node1.Attributes[StringTable.StringLookup.GetString(90660)].Value;
                    // Same normalisation as SetListMess: one string-table value or "z" becomes
                    // "z", and anything else passes through for GetTargetNode.
                    if (sType == StringTable.StringLookup.GetString(25422) || sType == "z")
                    {
                        type = "z";
                    }
                    else
                    {
                        type = sType;
                    }
                    // Only part 1 is extracted here; part 2 is not exported for this file type.
                    node1 = GetTargetNode(tempPath, type, 1);
                    if (node1 != null)
                    {
                        str = node1.InnerXml;
                        node1 = null;
                        GcFuctionHelper.ReleaseMemory(false);
                        byte[] record1 = Convert.FromBase64String(str);
                        string guid = Guid.NewGuid() + StringTable.StringLookup.GetString(25310);
                        // DestDir and guid are joined without a separator, so tempFile2 is written
                        // beside DestDir in the cache folder rather than inside it, and the move
                        // loops do not pick it up.
                        string tempFile2 = DestDir + guid;
                        if (!SaveOpen.SaveFileOfBytes(tempFile2, record1)) return "";
                        if (!File.Exists(tempFile2)) return "";
                        //第1步：把tempFile解压到出某个目录下
                        string GUID = Guid.NewGuid().ToString();
                        string DestDir2 = AppDomain.CurrentDomain.BaseDirectory + "//缓存//" + GUID;
                        Helper32 _LabDLL1 = new Helper32();
                        // Extracted with an empty second argument, unlike CreateXML1, falling back
                        // to RAR when the folder does not appear.
                        _LabDLL1.UnZipFile(tempFile2, "", "", DestDir2, false);
                        if (!Directory.Exists(DestDir2))
                        {
                            if (DestDir2.Contains("&"))
                            {
                                DestDir2 = @"C://缓存//" + Guid.NewGuid().ToString();

                            }
                            // rarDir is taken after any "&" replacement, so GetFiles below and the
                            // move loop read the folder the RAR tool actually wrote to.
                            string rarDir = DestDir2;
                            ClsZhaoTouBiaoXML.unCompressRAR(AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.GetString(89542), rarDir, AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.GetString(17574), guid);
                            if (!Directory.GetFiles(rarDir).Any())
                                return "";
                        }
                        // Moves the part's files flat into DestDir so they are sorted together
                        // with the rest.
                        foreach (string f in Directory.GetFiles(DestDir2))
                        {
                            File.Move(f, DestDir + "//" + Path.GetFileName(f));
                        }
                        Directory.Delete(DestDir2, true);
                    }
                }
                // As in the other exports, an existing FilePath is refused and the cache folder is
                // left behind.
                if (!Directory.Exists(FilePath))
                {
                    Directory.CreateDirectory(FilePath);
                }
                else
                {
                    MessageBox.Show("该目录下已存在同名文件夹！", @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return "";
                }
                // For an XML payload, the subtree is saved into FilePath first, and then the XML
                // itself is moved out of DestDir so the loop below does not move it again.
                if (tempPath != null)
                {
                    XmlDocument doc2 = ClsZhaoTouBiaoXML.GetXMLDocumentFromXML(tempPath, "/ZhaoTouBiao/PingBiaoYaoXia/XianShiZhuangBeiXiaXunJia");
                    if (doc2 == null)
                        return "";
                    string savePath = string.Empty;
                    savePath = FilePath + StringTable.StringLookup.GetString(91140);
                    doc2.Save(savePath);
                    File.Move(tempPath, FilePath + "//" + Path.GetFileName(tempPath));
                }
                // The same three-way routing by extension as in GetNewKZJFile2014.
                var filesPath = Directory.GetFiles(DestDir);
                foreach (var a in filesPath)
                {
                    if (Path.GetExtension(a).ToLower() == StringTable.StringLookup.GetString(90554))
                    {
                        File.Move(a, FilePath + StringTable.StringLookup.GetString(90566) + Path.GetFileName(a));
                    }
                    else if (Path.GetExtension(a).ToLower() == StringTable.StringLookup.GetString(90588))
                    {
                        File.Move(a, FilePath + StringTable.StringLookup.GetString(90602) + Path.GetFileName(a));
                    }
                    else
                    {
                        File.Move(a, FilePath + "//" + Path.GetFileName(a));
                    }
                }
                Directory.Delete(DestDir, true);
                return "成功";
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(61144) + ex.Message + StringTable.StringLookup.GetString(90256), @"错误", MessageBoxButton.OK, MessageBoxImage.Information);
                return "";
            }
        }

        #region 取消接收
        //取消接收
        private void Button_GiveUp(object sender, RoutedEventArgs e)
        {
            // Closes the window without cleaning up; preview methods have already deleted their
            // cache folders on success.
            this._frmXmlZTBIView.Close();
        }
        #endregion

        /// <summary>
        /// Export for the file type CreateXML3 previews: the file itself must be a ZIP containing
        /// the same info file. One named file is renamed to a different string-table name than the
        /// KZJ export uses. Files are sorted into FilePath and the same two subfolders, with the
        /// second subfolder matched on its own extension lookup.
        /// </summary>
        private string GetNewBFFile2014(string strWSZTBFile, string FilePath)
        {
            string DestDir = string.Concat(AppDomain.CurrentDomain.BaseDirectory, "//缓存//", Guid.NewGuid());
            string[] filenames;
            // A non-ZIP file is rejected with a message and the UI is cleared here, and the ""
            // result also makes the output handler show its generic failure message.
            if (PanDuanFileType(strWSZTBFile))
            {
                Helper32 _LabDLL = new Helper32();
                _LabDLL.UnZipFile(strWSZTBFile, "", "", DestDir, false);
                if (!File.Exists(DestDir + StringTable.StringLookup.GetString(89854))) return StringTable.StringLookup.GetString(89872);
            }
            else
            {
                MessageBox.Show("加载中选文件出错，中选文件解压失败！", @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
                this._frmXmlZTBIView.txbFilePath.Text = null;
                this._frmXmlZTBIView.fg_FileInfo.Rows.Clear();
                return "";
            }
            // Requires the same source file as GetNewKZJFile2014; a package without it returns ""
            // and leaves DestDir in the cache.
            if (!File.Exists(DestDir + StringTable.StringLookup.GetString(90352))) return "";
            var newFilename = DestDir + StringTable.StringLookup.GetString(91104);
            var oldFilename = DestDir + StringTable.StringLookup.GetString(90352);
            File.Move(oldFilename, newFilename);
            if (!File.Exists(newFilename)) return "";
            // Unlike the other exports, this method has no try/catch, so an IO error here or in
            // the moves propagates out of the click handler.
            if (!Directory.Exists(FilePath))
            {
                Directory.CreateDirectory(FilePath);
                string FilePath1 = FilePath + StringTable.StringLookup.GetString(90508);
                string FilePath2 = FilePath + StringTable.StringLookup.GetString(90528);
                Directory.CreateDirectory(FilePath1);
                Directory.CreateDirectory(FilePath2);
            }
            else
            {
                MessageBox.Show("该目录下已存在同名文件夹！", @"提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return "";
            }
            filenames = Directory.GetFiles(DestDir);
            foreach (string str1 in filenames)
            {
                // The first extension test is the same as in the other exports; the second uses
                // 91126 instead of 90588.
                if (Path.GetExtension(str1).ToLower() == StringTable.StringLookup.GetString(90554))
                {
                    File.Move(str1, FilePath + StringTable.StringLookup.GetString(90566) + Path.GetFileName(str1));
                }
                else if (Path.GetExtension(str1).ToLower() == StringTable.StringLookup.GetString(91126))
                {
                    File.Move(str1, FilePath + StringTable.StringLookup.GetString(90602) + Path.GetFileName(str1));
                }
                else
                {
                    File.Move(str1, FilePath + @"//" + Path.GetFileName(str1));
                }
            }
            // Recursive delete clears the extracted folder once every top-level file has been
            // moved.
            Directory.Delete(DestDir, true);
            return "成功";
        }
    }
}
