/*
 * Holds program-wide constants and settings in the static ClsCommon class. ClsQiTa holds
 * independent helpers that callers use one at a time: they read the machine's MAC address through
 * WMI or from ipconfig output, look up the host name and first IPv4 address, check an XML file
 * against a schema and point at the failing tag, and re-escape ampersands in an XML file. The
 * other helpers cut a calculation item's name at its first operator, wrap regular-expression
 * matching, parse numbers leniently, and round quantities or convert unit prices by a
 * unit-of-measure string. The instance methods use no fields, and most failures come back as an
 * empty string, zero, false or an exception message.
 */
using System;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using System.Xml;
using BeldeDor.Win.ZaoJia.Common.Encrypt;
using System.Xml.Schema;

namespace BeldeDor.Win.ZaoJia.Common
{
    /// <summary>
    /// 工具类
    /// </summary>
    public static class ClsCommon
    {
        //授权号
        public static string g_StrSuoHao = string.Empty;

        //软件名称
        public static string g_StrSoftName = "";

        //软件锁,true 检测软件锁
        public static bool g_BolRuanJianJS = true;

        //报价编辑界面全局索引
        public const int BEIZHUIndex = 0; //备注索引
        /// <summary>
        /// Each group counts up from zero or one without gaps, and the same numbers repeat across
        /// groups (PEIBIIndex, FLSZIndex and QDIndex are all 1), so a value only has meaning within
        /// its own group.
        /// </summary>
        public const int PEIBIIndex = 1; //配比索引
        public const int DANJIAIndex = 2; //单价索引
        public const int GCLIndex = 3; //工程量索引
        public const int QDTZIndex = 4; //清单特征索引
        public const int ZHIYINIndex = 5; //指引索引
        public const int MBGJIndex = 6; //名称工艺索引
        public const int HUANSUANQK = 7; //换算情况
        //费用设置列表索引
        public const int GCGKIndex = 0; //工程概况索引
        public const int FLSZIndex = 1; //费率设置索引
        public const int FBFXIndex = 2; //分布分项索引
        public const int CSXMIndex = 3; //措施项目索引
        public const int QTXMIndex = 4; //其他项目索引
        public const int RCJHZIndex = 5; //人材机汇总
        public const int GCZJIndex = 6; //工程造价
        //其他项目指列表的索引
        public const int AllQtxmIndex = 1;
        /// <summary>
        /// This group starts at AllQtxmIndex = 1, not 0, and runs to 9.
        /// </summary>
        public const int ZLJEIndex = 2;
        public const int CLZGIndex = 3;
        public const int ZYGCZGIndex = 4;
        public const int FBRGYCLIndex = 5;
        public const int CBRZYCLIndex = 6;
        public const int JRGIndex = 7;
        public const int ZCBFWFIndex = 8;
        public const int SPYQZIndex = 9;
        //取费－》－》取费表界面的索引     
        public const int DEIndex = 0;
        public const int QDIndex = 1;
        public const int CSQDIndex = 2;        
        //报表指标统计图界面的先关索引
        public const int FBJGIndex = 2;
    }

    /// <summary>
    /// 新增造价软件一般用户,对mac进行校验
    /// </summary>
    public class ClsQiTa
    {
        /// <summary>
        /// 获取mac地址 使用WMI.已测试可用
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetMacAddressByWMI()
        {
            // This stays empty unless an IP-enabled adapter is found, so any failure inside the
            // try gives an empty string.
            string macAddress = "";
            try
            {
                ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection queryCollection = query.Get();
                foreach (ManagementObject mo in queryCollection)
                {
                    // Adapters are taken in the order WMI returns them, and the first with
                    // IPEnabled true wins. A missing IPEnabled or MacAddress value throws on
                    // ToString, and the empty catch turns that into an empty result.
                    if (mo["IPEnabled"].ToString().ToUpper() == "TRUE")
                    {
                        macAddress = mo["MacAddress"].ToString();
                        break;
                    }
                }
            }
            catch
            {
            }
            //去除中间的：冒号
            macAddress = macAddress.Replace(":", "").Trim();
            // For example, AA:BB:CC:DD:EE:FF comes back as AABBCCDDEEFF.
            return macAddress;
        }
        /// <summary>
        /// 获取mac地址，使用cmd命令。已测试可用。在 windows Server 2003 算机 上也可以用 获取网卡MAC
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetMacAddressByDos()
        {
            string macAddress = "";
            Process p = null;
            StreamReader reader = null;
            try
            {
                // Runs ipconfig /all in a hidden console and reads its redirected output line by
                // line. Standard input is redirected but never written.
                ProcessStartInfo start = new ProcessStartInfo("cmd.exe");
                start.FileName = "cmd.exe";
                start.Arguments = "/c ipconfig /all";
                start.CreateNoWindow = true;
                start.RedirectStandardOutput = true;
                start.RedirectStandardInput = true;
                start.UseShellExecute = false;
                p = Process.Start(start);
                reader = p.StandardOutput;
                // The first line is read before the loop, and the loop stops as soon as the stream
                // reports its end, so each pass tests the line read on the pass before.
                string line = reader.ReadLine();
                while (!reader.EndOfStream)
                {
                    // Both the English and the Chinese label are matched, because ipconfig output
                    // follows the system language. Lower-casing only matters for the English
                    // label.
                    if ((line.ToLower().IndexOf("physical address") >= 0) || (line.ToLower().IndexOf("物理地址") >= 0))
                    {
                        // The value starts two characters after the first colon, which skips ": ".
                        // For example, "Physical Address. . . : AA-BB-CC-DD-EE-FF" gives
                        // AA-BB-CC-DD-EE-FF; its dashes become colons here and are removed at the
                        // end.
                        int macIndex = line.IndexOf(":");
                        macIndex = macIndex + 2;
                        macAddress = line.Substring(macIndex);
                        macAddress = macAddress.Replace('-', ':');
                        break;
                    }
                    line = reader.ReadLine();
                }
            }
            catch
            {
            }
            finally
            {
                // Reading the rest of the output before WaitForExit keeps ipconfig from blocking
                // on a full output pipe, which would make the wait hang.
                if (p != null)
                {
                    if (reader != null)
                    {
                        reader.ReadToEnd();
                    }
                    p.WaitForExit();
                    p.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                }
            }
            // Same clean-up as the WMI method, so both return bare hex digits, or an empty string
            // when no matching line was found or the process failed.
            macAddress = macAddress.Replace(":", "").Trim();
            return macAddress;
        }
        /// <summary>
        /// 获取本机 局域网 本机IP 当返回字符串为Null 或者 以 超时（time out）字符结尾，捕捉到异常返回时
        /// 表示本机没有使用局域网，或者通过局域网访问internet是处于 欠连接状态 简单来说就是没有网络。但是不影响本地的使用
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLocalIP()
        {
            try
            {
                // Resolves the machine's own host name through DNS and returns the first IPv4
                // entry, skipping any IPv6 addresses listed before it.
                string HostName = Dns.GetHostName(); //得到主机名
                IPHostEntry IpEntry = Dns.GetHostEntry(HostName);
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
                // A host with no IPv4 address at all gives an empty string.
                return "";
            }
            catch (Exception ex)
            {
                // A lookup failure returns the exception text instead of an address, so callers
                // must tell an address from an error message by its content.
                return ex.Message;
            }

        }
        /// <summary>
        /// 获得本机电脑名称
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLocalName()
        {
            try
            {
                string HostName = Dns.GetHostName(); //得到主机名
                return HostName;
            }
            catch (Exception ex)
            {
                // As in GetLocalIP, a failure returns the exception message in place of the host
                // name.
                return ex.Message;
            }
        }



        /// <summary>
        /// 校验xml与xsd是否格式匹配
        /// </summary>
        /// <param name="xmlFile"></param>
        /// <param name="schemaFile"></param>
        /// <param name="StrError"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool JiaoYanXML(string xmlFile, string schemaFile, ref string StrError)
        {
            // This stays true only if the whole file is read without any exception.
            bool isValid = true;
            try
            {
                XmlSchemaSet sc = new XmlSchemaSet();
                // The null target namespace means the namespace is taken from the schema file
                // itself.
                sc.Add(null, schemaFile);
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = sc;
                // With no ValidationEventHandler set, the first schema violation is thrown as an
                // XmlSchemaValidationException during Read, so checking stops at the first error.
                using (XmlReader reader = XmlReader.Create(xmlFile, settings))
                {
                    // The loop only moves the reader through every node; the validation happens as
                    // a side effect of each Read.
                    while (reader.Read())
                    {
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                //返回错误 
                isValid = false;
                // Any failure, including a missing file or a malformed schema, puts its message in
                // StrError, and the method returns false.
                StrError = ex.Message;
                XmlSchemaValidationException ve = ex as XmlSchemaValidationException;
                // Only schema violations carry a line and position; every other exception returns
                // here without the extra detail.
                if (ve == null)
                {
                    return false;
                }
                string[] lines = File.ReadAllLines(xmlFile);
                // A file of a single line returns without the detail, and the reported line must
                // exist within the file.
                if (lines.Length > 1)
                {
                    if (ve.LineNumber > lines.Length)
                    {
                        return false;
                    }
                    // LineNumber counts from 1, hence the minus one.
                    string left1 = lines[ve.LineNumber - 1];

                    // n is the last '<' within the prefix that Left returns for LinePosition + 1
                    // characters, so it marks the start of the tag in which the error position
                    // falls.
                    int n = left1.Left(ve.LinePosition + 1).LastIndexOf("<", StringComparison.Ordinal);
                    //获取此行 第一个 < 的位置
                    string right = left1;
                    // Keeps the line from that '<' up to and including the first space. A line
                    // such as  <Item Code="A1"> with its error on that element adds "<Item " to
                    // the message.
                    right = left1.Right(left1.Length - n);
                    right = right.Left(right.IndexOf(" ", StringComparison.Ordinal) + 1);

                    StrError += "\r\n" + right;
                }
                else
                {
                    return false;
                }
            }
            return isValid;
        }

        /// <summary>
        /// 获取一个字符串的md5码
        /// </summary>
        /// <param name="argInput">输入值,不是加密的中文字符串.而是加密后的中文字符串</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getMd5Hash(string argInput)
        {
            // Upper-cases whatever Md5.MDString returns, so hashes compare equal whatever case
            // that method produces.
            return Md5.MDString(argInput).ToUpper();
        }
        /// <summary>
        /// 修改xml中有问题的“&amp;”字符
        /// </summary>
        /// <param name="StrXMLFile">XML名称以路径</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ChangeXMLDanYinHao(string StrXMLFile)
        {
            try
            {
                string StrXML = string.Empty;
                bool bolIsSerialize;
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the load from fetching external DTDs or entities that the
                // file refers to.
                doc.XmlResolver = null;
                doc.Load(StrXMLFile);
                // InnerXml is the reserialized document, so every escaped ampersand in text shows
                // up here as "&amp;".
                int i = doc.InnerXml.IndexOf("&amp;");
                if (i == -1)
                {
                    bolIsSerialize = false;
                }
                else
                {
                    bolIsSerialize = true;
                }
                if (bolIsSerialize == true)
                {
                    // Doubling the escape means that on the next load the text reads as the
                    // literal "&amp;" instead of a single '&'.
                    StrXML = doc.InnerXml.Replace("&amp;", "&amp;amp;");
                    // The file is rewritten only when an escaped ampersand was found. It is
                    // overwritten as UTF-8 with the reserialized markup and an extra line break.
                    // Calling this again on a processed file escapes each ampersand once more,
                    // because the check only looks for "&amp;".
                    StreamWriter sw = new StreamWriter(StrXMLFile, false, Encoding.UTF8);
                    sw.WriteLine(StrXML);
                    sw.WriteLine();
                    sw.Close();
                    sw.Dispose();
                }
                doc = null;
                // True means the file loaded and was rewritten if needed; it does not say whether
                // anything changed. Any load or write failure returns false.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 设置表格默认属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetGridDefault(C1.Win.C1FlexGrid.C1FlexGrid fg, C1.Win.C1FlexGrid.SelectionModeEnum selecionmode = C1.Win.C1FlexGrid.SelectionModeEnum.Row)
        {
            // Forwards to the SetGridDefault extension on the grid. The selection mode defaults to
            // whole-row selection.
            fg.SetGridDefault(selecionmode);
        }



        /// <summary>
        /// 根据一个完整文件名路径，得到D:\\新建\\新建文本文档.txt前面的文件夹路径。得到这个D:\\新建
        /// </summary>
        /// <param name="path"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String getFoldPre(string path)
        {
            // Cuts at the last backslash, so C:\a\b\c.txt gives C:\a\b. A path with no backslash
            // makes Substring throw.
            return path.Substring(0, path.LastIndexOf(@"\"));
        }
        /// <summary>
        /// 解析为财务四舍五入的表达式
        /// </summary>
        /// <param name="Str">被处理的字符串</param>
        /// <param name="IntWS">保存的位数</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ExpRound(string Str, int IntWS)
        {
            // Only builds text, and nothing is evaluated here: ExpRound("A*B", 2) returns
            // "Round(A*B,2)".
            Str = @"Round" + "(" + Str + "," + IntWS + ")";
            return Str;
        }

        /// <summary>
        /// 计算项名称处理数据方法
        /// </summary>
        /// <param name="strInput">输入的名称字符串</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MingChengChuLi(string strInput)
        {
            try
            {
                int i = -1, j = -1, k = -1, p = -1, q = -1;
                string Str = string.Empty;
                string StrQ = string.Empty;
                // Line breaks are removed first, so a name split over several lines is cut as one
                // string.
                strInput = strInput.Replace("\n", "");
                // i becomes the earlier of "||" and "+", or whichever of the two exists. It is -1
                // when neither occurs.
                i = strInput.IndexOf("||");
                j = strInput.IndexOf("+");
                if (((j < i && j >= 0) || i == -1))
                {
                    i = j;
                }
                k = strInput.IndexOf("-");
                p = strInput.IndexOf("*");
                q = i;
                // q moves to '-' or '*' when one of them comes earlier, or when q is 0 or -1, so a
                // separator at position 0 does not count. "+5" ends with q = -1 and the whole
                // string is returned, "a-b+c" cuts at 1 to give "a", and "人工费+材料费" cuts at 3 to
                // give "人工费".
                if ((((q > k && k >= 0) || q <= 0))) q = k;
                if ((((q > p && p >= 0) || q <= 0))) q = p;
                if (q >= 0)
                {
                    Str = strInput.Substring(0, q);
                }
                else
                {
                    Str = strInput;
                }

                if (!string.IsNullOrEmpty(Str))
                {
                    // One trailing '|' or '\' left before the cut is dropped. For example, "a\||b"
                    // is cut at the "||" to "a\" and ends as "a".
                    StrQ = Str.Substring(Str.Length - 1, 1);
                }
                if (StrQ.Length >= 1)
                {
                    if (StrQ == "|" || StrQ == @"\")
                    {
                        Str = Str.Substring(0, Str.Length - 1);
                    }
                }
                return Str.Trim();
            }
            catch
            {
                // On any failure, including a null input, the input is returned instead of a
                // trimmed name.
                return strInput;
            }
        }
        /// <summary>
        /// 计算项名称处理数据方法.只处理 | 节点
        /// </summary>
        /// <param name="strInput">输入的名称字符串</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MingChengChuLiBz(string strInput)
        {
            try
            {
                // Makes the same cut as MingChengChuLi, but only at "||" or "+"; '-' and '*' are
                // ignored.
                int i = -1, j = -1, k = -1;

                string Str = string.Empty;
                string StrQ = string.Empty;
                strInput = strInput.Replace("\n", "");
                i = strInput.IndexOf("||");
                j = strInput.IndexOf("+");
                if (((j < i && j >= 0) || i == -1))
                {
                    i = j;
                }
                k = i;
                // Unlike MingChengChuLi, a separator at position 0 is kept, so "+5" returns an
                // empty string, while "a-b+c" cuts at the '+' to give "a-b".
                if (k >= 0)
                {
                    Str = strInput.Substring(0, k);
                }
                else
                {
                    Str = strInput;
                }

                if (!string.IsNullOrEmpty(Str))
                {
                    StrQ = Str.Substring(Str.Length - 1, 1);
                }
                if (StrQ.Length >= 1)
                {
                    if (StrQ == "|" || StrQ == @"\")
                    {
                        Str = Str.Substring(0, Str.Length - 1);
                    }
                }
                return Str.Trim();
            }
            catch
            {
                // Same fallback as MingChengChuLi.
                return strInput;
            }
        }

        /// <summary>
        /// 计算书中使用
        /// </summary>
        /// <param name="StrJSS"></param>
        /// <param name="strPattern">正则表达式</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] RegReturnJiSuanBL(string StrJSS, string strPattern)
        {
            string[] arrStrZBBH; //定义数组

            //正则表达式
            Regex r = new Regex(strPattern); // 定义一个Regex对象实例
            //实例化Matches对象
            int i = 0; //索引
            MatchCollection myMatchCollection = r.Matches(StrJSS); //在字符串中匹配            

            // The result has one entry per match, in order of position, and is an empty array, not
            // null, when nothing matches.
            arrStrZBBH = new string[myMatchCollection.Count]; //获取符合此规则的正则数量，用来定义二维数组，把String字符串放到数组中

            foreach (Match myMatch in myMatchCollection)
            {
                arrStrZBBH[i] = myMatch.ToString(); //把符合规则的字符串方法数组，得到正则匹配的二维数组            
                i++; //数组索引+1
            } //在字符串中的匹配的数组中循环           
            return arrStrZBBH;
        }

        /// <summary>
        /// 用正则表达式进行替换字符串值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RegStrReplaceEx(string s, string Pattern, string Replace)
        {
            Regex regex = new Regex(Pattern);
            // Replace substitutes every match and honours $ group references in the replacement
            // text. With no match, the original string is returned.
            if (regex.IsMatch(s))
            {
                return regex.Replace(s, Replace);
            }
            return s;
        }
        /// <summary>
        /// 用正则表达式判断字符串是否包含
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasRegStrReplace(string s, string Pattern)
        {
            // Despite the name, this only tests whether the pattern matches anywhere in s.
            Regex regex = new Regex(Pattern);
            if (regex.IsMatch(s))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// string 转换为 int方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int StingToInt(string StrIN)
        {
            try
            {
                int intout = 0;
                // TryParse leaves 0 for text that is not an integer, is out of range or is null,
                // so a failure cannot be told apart from a parsed "0".
                int.TryParse(StrIN, out intout);
                return intout;
            }
            catch (Exception)
            {
                return 0;
            }
        }



        /// <summary>
        /// 获取工程量
        /// </summary>
        /// <param name="decgcl">原始工程量</param>
        /// <param name="strcgdw">材料计量单位</param>
        /// <param name="bolTs">弹出提示框</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal GetGCLFormat(decimal decgcl, string strcgdw, bool bolTs=true)
        {
            // Units not listed below keep this six-place rounding through the Round extension.
            decimal decOut = decgcl.Round(6);
            // Matching is on the lower-cased unit, so "T" or "100KG" fall into the same cases as
            // "t" and "100kg".
            switch (strcgdw.ToLower())
            {
                case "t":
                case "100kg":
                    decOut = decgcl.Round(3);
                    break;
                case "100m2":
                case "10m2":
                case "m":
                case "m100":
                case "m10":
                case "m2":
                case "kg":
                case "10kg":
                    decOut = decgcl.Round(2);
                    break;
                case "块":
                case "根":
                case "套":
                case "10套":
                case "100套":
                case "100个":
                case "个":
                    // Count units accept a whole number as it is; a fractional count needs a
                    // decision.
                    if (decgcl == Math.Floor(decgcl))
                    {
                        decOut = decgcl.Round(0);
                    }
                    else
                    {
                        // Yes is the default when bolTs is false, so the silent path always takes
                        // the rounding branch.
                        DialogResult kk = DialogResult.Yes;
                        if (bolTs)
                        {
                            kk = MessageBox.Show(@"单位：[ " + strcgdw + @" ] 是为整数，含有小数点，此项是否提交？" + "\r\n" + @"如果选择是，那么获得的材料单位是不计算此行数据，若选择否：正常计算", @"彩旗提示提示：", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        }
                        switch (kk)
                        {
                            case DialogResult.Yes:
                                // "个" always rounds up, so 2.3 becomes 3, while the other count
                                // units go through Round(0).
                                if (strcgdw == "个")
                                {
                                    if (decgcl > Math.Floor(decgcl))
                                    {
                                        decOut = Math.Floor(decgcl) + decimal.One;
                                    }
                                    else
                                    {
                                        decOut = Math.Floor(decgcl);
                                    }
                                }
                                else
                                {
                                    decOut = decgcl.Round(0);
                                }

                                break;
                            case DialogResult.No:
                                // Choosing No keeps the six-place value, the same as for units not
                                // listed.
                                decOut = decgcl.Round(6);
                                break;
                        }
                    }

                    break;
            }
            return decOut;
        }


        /// <summary>
        /// 计算使用:主材单价单位 vs Gclcg.Cgdw
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal GetXxj(string strZdjDw, string strGcclDw, decimal decZdj)
        {
            // Both units are lower-cased first, and identical units return the price unchanged.
            // Any pair not handled below also falls through to the unchanged price.
            strZdjDw = strZdjDw.ToLower();
            strGcclDw = strGcclDw.ToLower();
            if (strZdjDw == strGcclDw)
            {
                return decZdj;
            }
            switch (strZdjDw)
            {
                case "t":
                case "100kg":
                    // "100kg" against "kg" divides by 100, so 500 becomes 5. The wider test below
                    // divides by 1000 for "t", or for "100kg" against "10kg" or "元".
                    if (strZdjDw == "100kg" && strGcclDw == "kg")
                    {
                        return decZdj / 100;
                    }
                    if (strGcclDw == "kg" || strGcclDw == "10kg" || strGcclDw == "元")
                    {
                        return decZdj / 1000;
                    }
                    break;
                case "kg":
                case "10kg":
                case "元":
                    // "kg" against "100kg" multiplies by 100. Otherwise a price against "t" or
                    // "100kg" is multiplied by 1000.
                    if (strZdjDw == "kg" && strGcclDw == "100kg")
                    {
                        return decZdj * 100;
                    }
                    if (strGcclDw == "t" || strGcclDw == "100kg")
                    {
                        return decZdj * 1000;
                    }
                    break;
                // "100m" and "10m" convert into each other by a factor of 10.
                case "100m":
                    if (strGcclDw == "10m")
                    {
                        return decZdj / 10;
                    }
                    break;
                case "10m":
                    if (strGcclDw == "100m")
                    {
                        return decZdj * 10;
                    }
                    break;
                // These three units divide by 1000 against "m2" or "m" and by 10 against "m3". The
                // "m2" and "m" case below does the reverse.
                case "m2100":
                case "m210":
                case "10n":
                    if (strGcclDw == "m2" || strGcclDw == "m")
                    {
                        return decZdj / 1000;
                    }
                    if (strGcclDw == "m3")
                    {
                        return decZdj / 10;
                    }
                    break;
                case "m2":
                case "m":
                    if (strGcclDw == "m2100" || strGcclDw == "m210" || strGcclDw == "10n")
                    {
                        return decZdj * 1000;
                    }
                    if (strGcclDw == "m3")
                    {
                        return decZdj * 100;
                    }
                    break;
                // "m3" converts only against "m", dividing by 100.
                case "m3":
                    if (strGcclDw == "m")
                    {
                        return decZdj / 100;
                    }
                    break;
            }
            return decZdj;
        }
        /// <summary>
        /// 计算材料四舍五入的使用。换单位使用
        /// </summary>
        /// <param name="strDw"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetDwZhxs(string strDw)
        {
            // Reads the leading number of a unit string as a conversion factor. "100kg" gives 100
            // and "10m2" gives 10, each through the StringToInt extension, while a unit with no
            // leading digits, such as "kg", gives 1.
            int intout = 0;
            int i = 0;
            if (strDw == "")
            {
                intout = 0;
            }
            else
            {
                // One leading zero is dropped before the digits are counted.
                if (strDw.Left(1) == "0")
                {
                    strDw = strDw.Right(strDw.Length - 1);
                }
                for (int j = 0; j < strDw.Length; j++)
                {
                    // Each character is tested on its own, so the run counts digits and dots. i
                    // ends as the length of that leading run, or as the full length when every
                    // character qualifies.
                    if (!(new Regex(@"^[0-9]*\.?[0-9]*$")).IsMatch(strDw.Substring(j, 1)))
                    {
                        i = j;
                        break;
                    }
                    i = j + 1;
                }
                if (i == 0)
                {
                    intout = 0;
                }
                else
                {
                    intout = strDw.Left(i).StringToInt();
                }
            }


            // Zero is never returned: an empty unit, a unit with no leading digits, or a run that
            // parses to 0 all give 1, so callers always get a non-zero factor.
            if (intout == 0) intout = 1;
            return intout;
        }

        /// <summary>
        /// string 转换为 Double方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double StringToDouble(string StrIn)
        {
            // double.TryParse uses the current culture here. Any failure, including null, gives
            // 0.0.
            double douout = 0.0;
            double.TryParse(StrIn, out douout);
            return douout;
        }

    }
}
