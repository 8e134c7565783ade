using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
#if WINFORMS
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
#else
using DialogResult = System.Windows.MessageBoxResult;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButtons = System.Windows.MessageBoxButton;
using MessageBoxIcon = System.Windows.MessageBoxImage;
#endif
using BeldeDor.WPF.ZaoJia.Common.Encrypt;
#if WINFORMS
using BeldeDor.Win.ZaoJia.Common.Extensions;
#else
using BeldeDor.WPF.ZaoJia.Common.Extensions;
#endif
using ICSharpCode.SharpZipLib.Zip;
using System.Xml;
using System.Xml.Schema;

// WPF build (no WINFORMS): the WPF common's HardwareInfo, as the WPF program names it.
#if WINFORMS
namespace BeldeDor.Win.ZaoJia.Common
#else
namespace BeldeDor.WPF.ZaoJia.Common
#endif
{
    /// <summary>
    /// 其它
    /// </summary>
#if WINFORMS
    public class ClsQiTa
#else
    public partial class HardwareInfo
#endif
    {
        /// <summary>
        /// The bill kind (Qdlb) of a project bill item: 1 (项目清单), 0 being a measure bill.
        /// </summary>
        public const int IsQingdan = 1;

        #region 硬件相关函数...端口列表 CPU编码 TCP连接 硬盘编码
        /// <summary>
        /// 获到主机的本地名字
        /// </summary>
        /// <returns>return MAC地址,枚举网卡</returns>
        public string GetMacAddressByWMI()
        {
            // Stays empty when no adapter has IP enabled or the WMI query fails, since errors are
            // swallowed.
            string MacAddress = "";
            try
            {
                ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection queryCollection = query.Get();
                // Takes only the first adapter with IP enabled; any others are ignored.
                foreach (ManagementObject mo in queryCollection)
                {
                    // WMI returns a boolean here, so ToString gives "True", and the case is raised
                    // before comparing.
                    if (mo["IPEnabled"].ToString().ToUpper() == "TRUE")
                    {
                        MacAddress = mo["MacAddress"].ToString();
                        break;
                    }
                }
            }
            catch
            { }
            // Colons are stripped, so the result is bare hex digits, the same form
            // GetMacAddressByDos returns.
            MacAddress = MacAddress.Replace(":", "").Trim();
            return MacAddress;
        }
        /// <summary>
        /// 获取mac地址
        /// </summary>
        /// <returns></returns>
        public string GetMacAddressByDos()
        {
            string MacAddress = "";
            Process cmdProcess = null;
            StreamReader reader = null;
            try
            {

                ProcessStartInfo start = new ProcessStartInfo("cmd");
                start.FileName = "ipconfig";
                start.Arguments = "/all";
                start.CreateNoWindow = true;
                start.RedirectStandardOutput = true;
                start.RedirectStandardInput = true;
                start.UseShellExecute = false;

                cmdProcess = Process.Start(start);
                reader = cmdProcess.StandardOutput;
                // The first line is read before the loop, so each pass tests the line read on the
                // pass before.
                string Lines = reader.ReadLine();
                while (!reader.EndOfStream)
                {
                    // Matches both the Chinese and the English label, because ipconfig output
                    // follows the system language.
                    if (Lines.ToLower().IndexOf("物理地址") >= 0 || Lines.ToLower().IndexOf("physical address") >= 0)
                    {
                        int i = Lines.IndexOf(":");
                        // Skips the colon and the space after it, so the value starts at the first
                        // hex digit.
                        i += 2;
                        MacAddress = Lines.Substring(i);
                        // Dashes become colons here and all colons are removed at the end, so
                        // "00-1A-2B" ends up as "001A2B".
                        MacAddress = MacAddress.Replace('-', ':');
                        break;
                    }
                    Lines = reader.ReadLine();
                }
            }
            catch
            { }
            finally
            {
                if (cmdProcess != null)
                {
                    // Waits for ipconfig to finish before releasing it; the reader is closed after
                    // the process.
                    if (reader != null)
                    {
                        reader.ReadToEnd();
                    }
                    cmdProcess.WaitForExit();
                    cmdProcess.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                }
            }
            MacAddress = MacAddress.Replace(":", "").Trim();
            return MacAddress;
        }
        /// <summary>
        /// 获取本地ip
        /// </summary>
        /// <returns></returns>
        public string GetLocalIP()
        {
            try
            {
                string HostName = Dns.GetHostName(); //得到主机名
                IPHostEntry IpEntry = Dns.GetHostEntry(HostName);
                // Returns the first IPv4 address in the host entry; IPv6 addresses are skipped.
                for (int i = 0; i < IpEntry.AddressList.Length; i++)
                {
                    //从IP地址列表中筛选出IPv4类型的IP地址
                    //AddressFamily.InterNetwork表示此IP为IPv4,
                    //AddressFamily.InterNetworkV6表示此地址为IPv6类型
                    if (IpEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                    {
                        return IpEntry.AddressList[i].ToString();
                    }
                }
                // Returns an empty string when the host has no IPv4 address.
                return "";
            }
            catch (Exception ex)
            {
                // On failure the exception text is returned in place of an address, so callers get
                // a non-empty string either way.
                return ex.Message;
            }
        }
        /// <summary>
        /// 获得本地名称方法
        /// </summary>
        /// <returns>获得本地名称方法</returns>
        public string GetLocalName()
        {
            try
            {
                string HostName = Dns.GetHostName(); //得到主机名					
                return HostName;
            }
            catch (Exception ex)
            {
                // On failure the exception text is returned in place of the host name.
                return ex.Message;
            }
        }
        #endregion
        /// <summary>
        /// 校验xml文件格式
        /// </summary>
        /// <param name="xmlFile">XML文件名</param>
        /// <param name="schemaFile">架构文件名</param>
        /// <param name="StrError">出错时候的错误信息</param>
        /// <returns></returns>
        public static bool JiaoYanXML(string xmlFile, string schemaFile, ref string StrError)
        {
            bool bolRtn = true;//运行成功
            try
            {
                XmlSchemaSet sc = new XmlSchemaSet();
                sc.Add(null, schemaFile);
                XmlReaderSettings sett = new XmlReaderSettings();
                sett.ValidationType = ValidationType.Schema;
                sett.Schemas = sc;
                // Validation runs only while the document is read, so the whole file is read and
                // the nodes are discarded.
                using (XmlReader reader = XmlReader.Create(xmlFile, sett))
                {
                    while (reader.Read())
                    { }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a missing file or a bad schema, gives false with its
                // message in StrError.
                bolRtn = false;//格式校验不通过！需要询问用户是否继续入库！      
                StrError = ex.Message;
                XmlSchemaValidationException xmlex = ex as XmlSchemaValidationException;
                // Only schema errors carry a position, so other errors keep just the message.
                if (xmlex == null) return false;
                string[] lines = File.ReadAllLines(xmlFile);
                if (lines.Length > 1)
                {
                    if (xmlex.LineNumber <= lines.Length)
                    {
                        // LineNumber is 1-based, so it is shifted by one to index the array.
                        string str = lines[xmlex.LineNumber - 1];
                        // Finds the last '<' at or before the error column, which is the start of
                        // the offending tag.
                        int jindex = str.Left(xmlex.LinePosition + 1).LastIndexOf("<", StringComparison.Ordinal);
                        string et1 = str;
                        et1 = str.Right(str.Length - jindex);
                        // Cuts from that '<' through the next '>'. For the line `<a><b x="1"/>`
                        // with the error on b, the result is `<b x="1"/>`.
                        et1 = et1.Left(et1.IndexOf(">", StringComparison.Ordinal) + 1);
                        StrError += "。错误节点信息为：" + et1;
                    }
                }
            }
            return bolRtn;//格式校验通过
        }
        public static string getMd5Hash(string argInput)
        {
            return Md5.MDString(argInput).ToUpper();
        }
        /// <summary>
        /// 转换XML文件中的&quot;为'
        /// </summary>
        /// <param name="StrXMLFile">路径文件名</param>
        /// <returns>是否转换成功</returns>
        public bool ChangeXMLDanYinHao(string StrXMLFile)
        {
            try
            {
                string newStr = string.Empty; //要更改后保存的XML数据
                bool ServerD; //是否需要修改字符“&quot;”               
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, no external DTDs or entities are fetched while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(StrXMLFile);
                //判断是否该XML文件是否包含数据
                int Dfind = xmlDoc.InnerXml.IndexOf("&quot;");
                // The file is rewritten only when the markup contains &quot;.
                if (Dfind == (-1))
                {
                    ServerD = false;
                }
                else
                {
                    ServerD = true;
                }
                //开始修改
                if (ServerD)
                {
                    // Every &quot; in the markup, in attributes as well as text, becomes a single
                    // quote.
                    newStr = xmlDoc.InnerXml.Replace("&quot;", "'");
                    // Overwrites the file as UTF-8 and adds a blank line after the markup.
                    StreamWriter sw = new StreamWriter(StrXMLFile, false, Encoding.UTF8);
                    sw.WriteLine(newStr);
                    sw.WriteLine();
                    sw.Close();
                    sw.Dispose();
                }
                xmlDoc = null;
                // Also returns true when nothing needed changing; false only when loading or
                // writing throws.
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// C1FlexGrid控件基本属性设置
        /// </summary>
        /// <param name="fg">需设置的表格</param>
        /// <param name="selecionmode">定义框选区域</param>
#if WINFORMS
        public static void SetGridDefault(C1FlexGrid fg, SelectionModeEnum selecionmode = SelectionModeEnum.Row)
        {
            fg.SetGridDefault(selecionmode);
        }
#endif
        /// <summary>
        /// 获取上一级文件夹路径
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>上一级文件夹路径</returns>
        public static string getFoldPre(string path)
        {
            // Drops the last backslash and what follows it, e.g. @"C:\a\b.xml" gives @"C:\a".
            return path.Substring(0, path.LastIndexOf(@"\"));
        }

        /// <summary>
        /// 返回值为Left（jrexpr,ExpRound(,4)-1）+输入数值
        /// </summary>
        /// <param name="Str">表达式</param>
        /// <param name="IntWS">小数点后位数</param>
        /// <returns></returns>
        public static string ExpRound(string Str, int IntWS)
        {
            // Builds expression text and does not evaluate it, e.g. ("X", 2) gives
            // "Left(X,ExpRound(2,4)-1)".
            Str = @"Left(" + Str + ",ExpRound(" + IntWS + @",4)-1)";
            return Str;
        }
        /// <summary>
        /// 名称处理代码
        /// </summary>
        /// <param name="strInput">输入</param>
        /// <returns>输出</returns>
        public static string MingChengChuLi(string strInput)
        {
            try
            {
                int intDash = -1;
                int intLineDash = -1;
                int intStar = -1;
                int intBracket = -1;
                int intEnd = -1;
                string strOut = string.Empty;
                string strlast = string.Empty;
                // All spaces are removed before searching, so the returned name has no inner
                // spaces either.
                strInput = strInput.Replace(" ", "");
                intDash = strInput.IndexOf("-");
                intLineDash = strInput.IndexOf("─");
                // Takes whichever of "-" and "─" comes first, using "─" when there is no "-".
                if (intLineDash < intDash && intLineDash >= 0 || intDash == -1)
                {
                    intDash = intLineDash;
                }
                intStar = strInput.IndexOf("*");
                intBracket = strInput.IndexOf("（");
                intEnd = intDash;
                // The cut point becomes the earliest of the dash, "*" and full-width "（". A result
                // of 0 or -1 is replaced by the next candidate, so a separator at index 0 does not
                // empty the name.
                if (intEnd > intStar & intStar >= 0 || intEnd <= 0)
                {
                    intEnd = intStar;
                }
                if (intEnd > intBracket & intBracket >= 0 || intEnd <= 0)
                {
                    intEnd = intBracket;
                }
                // With no separator found, the whole string is kept. For example, "钢管-DN20" gives
                // "钢管".
                if (intEnd >= 0)
                {
                    strOut = strInput.Substring(0, intEnd);
                }
                else
                {
                    strOut = strInput;
                }
                if (!string.IsNullOrEmpty(strOut))
                {
                    strlast = strOut.Substring(strOut.Length - 1, 1);
                }
                if (strlast.Length >= 1)
                {
                    // A trailing "+" or "-" left after the cut is dropped, but only one character.
                    if (strlast == "+" || strlast == "-")
                    {
                        strOut = strOut.Substring(0, strOut.Length - 1);
                    }
                }
                return strOut.Trim();
            }
            catch
            {
                // Returns the space-stripped input when anything throws; a null input is returned
                // as null.
                return strInput;
            }

        }
        /// <summary>
        /// 名称处理代码,从规格中去掉破折号、连接符和*
        /// </summary>
        /// <param name="strInput">输入</param>
        /// <returns>输出</returns>
        public static string MingChengChuLiBz(string strInput)
        {
            try
            {
                int intDash = -1;
                int intLineDash = -1;
                int intEnd = -1;
                string strOut = string.Empty;
                string strlast = string.Empty;
                strInput = strInput.Replace(" ", "");
                intDash = strInput.IndexOf("-");
                intLineDash = strInput.IndexOf("─");
                // Same dash choice as MingChengChuLi, but "*" and "（" do not end the name here.
                if (intLineDash < intDash && intLineDash >= 0 || intDash == -1)
                {
                    intDash = intLineDash;
                }
                intEnd = intDash;
                // Unlike MingChengChuLi, a dash at index 0 gives an empty result.
                if (intEnd >= 0)
                {
                    strOut = strInput.Substring(0, intEnd);
                }
                else
                {
                    strOut = strInput;
                }
                if (!string.IsNullOrEmpty(strOut))
                {
                    strlast = strOut.Substring(strOut.Length - 1, 1);
                }
                if (strlast.Length >= 1)
                {
                    if (strlast == "+" || strlast == "-")
                    {
                        strOut = strOut.Substring(0, strOut.Length - 1);
                    }
                }
                return strOut.Trim();
            }
            catch
            {
                return strInput;
            }

        }
        /// <summary>
        /// 对字符串按照正则表达式进行匹配
        /// </summary>
        /// <param name="StrJSS">输入的字符串</param>
        /// <param name="strPattern">用于匹配的正则表达式</param>
        /// <returns></returns>
        public static string[] RegReturnJiSuanBL(string StrJSS, string strPattern)
        {
            string[] bd;

            Regex r = new Regex(strPattern);
            int count = 0;
            MatchCollection mc = r.Matches(StrJSS);
            // One entry per match, in match order; no matches gives an empty array.
            bd = new string[mc.Count];

            foreach (var v in mc)
            {
                bd[count] = v.ToString();
                count++;
            }
            return bd;
        }

        /// <summary>
        /// Returns the same input string when the pattern does not match.
        /// </summary>
        public static string RegStrReplaceEx(string s, string Pattern, string Replace)
        {
            Regex r = new Regex(Pattern);
            if (r.IsMatch(s))
            {
                return r.Replace(s, Replace);
            }
            else
            {
                return s;
            }

        }

        public static bool HasRegStrReplace(string s, string Pattern)
        {
            Regex r = new Regex(Pattern);
            if (r.IsMatch(s))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Text that does not parse, and null, give 0.
        /// </summary>
        public static int StingToInt(string StrIN)
        {
            try
            {
                int i32Out = 0;
                int.TryParse(StrIN, out i32Out);
                return i32Out;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// 计算工程量时进行调整，两个小数问题
        /// </summary>
        /// <param name="decgcl"></param>
        /// <param name="strcgdw"></param>
        /// <param name="bolTs"></param>
        /// <returns></returns>
        public static decimal GetGCLFormat(decimal decgcl, string strcgdw, bool bolTs = true)
        {
            // Units not listed below keep 6 decimal places.
            decimal decRTN = decgcl.Round(6);
            // The unit is lower-cased before matching, so "M" is treated like "m".
            switch (strcgdw.ToLower())
            {
                case "单位1":
                case "单位2":
                    decRTN = decgcl.Round(3);
                    break;
                case "单位3":
                case "平方米":
                case "米":
                case "单位4":
                case "单位5":
                case "m":
                case "单位6":
                case "单位7":
                    decRTN = decgcl.Round(2);
                    break;
                case "株":
                case "端":
                case "根":
                case "台":
                case "单位8":
                case "套":
                case "枚":
                    //根据用户规则取整数or6位小数
                    DialogResult res = DialogResult.Yes;
                    // Whole-number quantities of count units are kept without any prompt.
                    if (decgcl == Math.Floor(decgcl))
                        decRTN = decgcl.Round(0);
                    else
                    {
                        // With bolTs false there is no prompt and the answer is taken as Yes.
                        if (bolTs)
                        {
                            res = MessageBox.Show("工程量数值" + strcgdw + "不是整数是否按照向上取整的原则修改成整数?", "计价软件",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        }
                        switch (res)
                        {
                            case DialogResult.Yes:
                                // The original case is compared here; for "枚" any fraction rounds
                                // up, e.g. 2.1 gives 3.
                                if (strcgdw == "枚")
                                {
                                    if (decgcl > Math.Floor(decgcl))
                                    {
                                        decRTN = Math.Floor(decgcl) + 1;
                                    }
                                    else
                                    {
                                        decRTN = Math.Floor(decgcl);
                                    }
                                }
                                else
                                {
                                    decRTN = Math.Ceiling(decgcl);
                                }
                                break;
                            case DialogResult.No:
                                // Declining keeps the value at 6 decimal places.
                                decRTN = decgcl.Round(6);
                                break;
                        }

                    }
                    break;
            }
            return decRTN;
        }
        /// <summary>
        /// 返回计算单价（规定用于单价法）计算项目工程量Or清单工程量的工程量单位换算系数
        /// </summary>
        /// <param name="strZdjDw">综单价工程量单位</param>
        /// <param name="strGcclDw">需要调整为的工程量单位</param>
        /// <param name="decZdj">为除以系数后的单价</param>
        /// <returns></returns>
        public static decimal GetXxj(string strZdjDw, string strGcclDw, decimal decZdj)
        {
            // Both units are lower-cased so that "M" and "m" match the same case.
            strZdjDw = strZdjDw.ToLower();
            strGcclDw = strGcclDw.ToLower();
            if (strZdjDw == strGcclDw)
                return decZdj;
            // Converts a unit price between the listed unit pairs. For example, 5000 per 单位1
            // becomes 5 per 单位6.
            switch (strZdjDw)
            {
                case "单位1":
                case "单位2":
                    if (strGcclDw == "单位6" || strGcclDw == "单位7" || strGcclDw == "单位9")
                        return decZdj / 1000;
                    break;
                case "单位6":
                case "单位7":
                case "单位9":
                    if (strGcclDw == "单位1" || strGcclDw == "单位2")
                        return decZdj * 1000;
                    break;
                case "单位10":
                    if (strGcclDw == "单位11")
                        return decZdj / 100;
                    break;
                case "单位11":
                    if (strGcclDw == "单位10")
                        return decZdj * 100;
                    break;
                case "单位12":
                case "单位13":
                case "公里":
                    if (strGcclDw == "m" || strGcclDw == "米")
                        return decZdj / 1000;
                    if (strGcclDw == "百米")
                        return decZdj / 10;
                    break;
                case "m":
                case "米":
                    if (strGcclDw == "单位12" || strGcclDw == "单位13" || strGcclDw == "公里")
                        return decZdj * 1000;
                    if (strGcclDw == "百米")
                        return decZdj * 100;
                    break;
                case "百米":
                    if (strGcclDw == "米")
                        return decZdj / 100;
                    break;
                default:
                    break;

            }
            // Any pair not listed returns the price unchanged.
            return decZdj;
        }
        /// <summary>
        /// 返回定额单位中基数是多少
        /// </summary>
        /// <param name="strDw">定额单位</param>
        /// <returns>基数数据</returns>
        public static int GetDwZhxs(string strDw)
        {
            int Int = 0;
            int intStrIndexEnd = 0;

            // Empty gives 1 through the check at the end; null is not handled and throws.
            if (strDw == "")
            {
                Int = 0;
            }
            else
            {
                //假如字符串的第一个字符是负号的话 
                if ((strDw.Left(1) == "-"))
                {
                    strDw = strDw.Right(strDw.Length - 1);
                }

                // Counts the leading digits, e.g. "100m3" gives 3, so the base is 100.
                for (int i = 0; i < strDw.Length; i++)
                {
                    if (!(new Regex(@"^\d$").IsMatch(strDw.Substring(i, 1))))
                    {
                        intStrIndexEnd = i;
                        break;
                    }
                    else
                    {
                        intStrIndexEnd = (i + 1);
                    }
                }

                if (intStrIndexEnd == 0)
                {
                    Int = 0;
                }
                else
                {
                    Int = StringExtension.Left(strDw, intStrIndexEnd).StringToInt();
                }
            }

            // The base is never 0; a unit with no leading digits, such as "m", gives 1, so callers
            // can divide by it.
            if (Int == 0) Int = 1;
            return Int;
        }

        public static double StringToDouble(string StrIn)
        {
            double dr = 0;
            // Text that does not parse gives 0.
            double.TryParse(StrIn, out dr);
            return dr;
        }
    }
}
