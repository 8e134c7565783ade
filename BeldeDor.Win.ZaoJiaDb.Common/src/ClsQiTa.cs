// WPF build (no WINFORMS, compiled by the WPF common): only the hardware IDs, as part of its HardwareInfo.
#if WINFORMS
namespace BeldeDor.Win.ZaoJiaDb.Common
#else
namespace BeldeDor.WPF.ZaoJia.Common
#endif
{
#if WINFORMS
    using C1.Win.C1FlexGrid;
#endif
    using BeldeDor.WPF.ZaoJia.Common.Encrypt;
#if WINFORMS
    using BeldeDor.Win.ZaoJia.Common.Extensions;
#endif
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Management;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;


#if WINFORMS
    public class ClsQiTa
#else
    public partial class HardwareInfo
#endif
    {
#if WINFORMS
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetMacAddressByWMI()
        {
            string address = "";
            try
            {
                ObjectQuery queryObject = new ObjectQuery("SELECT * FROM Win32_NetworkAdapterConfiguration");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(queryObject);
                ManagementObjectCollection moc = searcher.Get();
                foreach (ManagementObject mo in moc)
                {
                    if (mo["IPEnabled"].ToString().ToUpper() == "TRUE")
                    {
                        address = mo["MacAddress"].ToString();
                        break;
                    }
                }
            }
            catch
            {
            }
            // Colons are stripped, so "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E", the same form
            // GetMacAddressByDos returns.
            address = address.Replace(":", "").Trim();
            return address;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetMacAddressByDos()
        {
            string mac = "";
            Process process = null;
            StreamReader sr = null;
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo("ipconfig");
                startInfo.FileName = "ipconfig.exe";
                startInfo.Arguments = "/all";
                startInfo.CreateNoWindow = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardInput = true;
                startInfo.UseShellExecute = false;
                process = Process.Start(startInfo);
                sr = process.StandardOutput;
                string line = sr.ReadLine();
                while (!sr.EndOfStream)
                {
                    // Matches both English and Chinese ipconfig labels, so the result does not
                    // depend on the OS display language.
                    if (!((line.ToLower().IndexOf("physical address") >= 0) || (line.ToLower().IndexOf("物理地址") >= 0)))
                    {
                        line = sr.ReadLine();
                        continue;
                    }
                    // The value starts two characters after the first colon, so "   Physical
                    // Address. . . : 00-1A-2B" gives "00-1A-2B". An empty value keeps the search
                    // going.
                    int i = line.IndexOf(":");
                    i += 2;
                    mac = line.Substring(i);
                    mac = mac.Replace('-', ':').Trim();
                    if (!string.IsNullOrEmpty(mac))
                    {
                        break;
                    }
                    line = sr.ReadLine();
                }
            }
            catch
            {
            }
            finally
            {
                if (process != null)
                {
                    process.Close();
                }
                if (sr != null)
                {
                    sr.Close();
                }
            }
            // Dashes were turned into colons above, and both are removed here, leaving bare hex
            // digits.
            mac = mac.Replace(":", "").Trim();
            return mac;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLocalIP()
        {
            // Returns the first IPv4 address only. On failure the exception message is returned in
            // place of an address.
            try
            {
                string HostName = Dns.GetHostName();
                IPHostEntry IpEntry = Dns.GetHostEntry(HostName);
                for (int i = 0; i < IpEntry.AddressList.Length; i++)
                {
                    if (IpEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                    {
                        return IpEntry.AddressList[i].ToString();
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLocalName()
        {
            try
            {
                return Dns.GetHostName();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

#endif
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetHardDiskID()
        {
            try
            {
                string HDid = "";
                // Reads only the volume serial of drive C:. Any failure returns the fixed text
                // "HDDSN" rather than throwing.
                ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"C:\"");
                HDid = disk.Properties["VolumeSerialNumber"].Value.ToString();
                disk = null;
                return HDid.Trim();
            }
            catch (Exception)
            {
                return "HDDSN";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetBaseBoard()
        {
            try
            {
                ManagementClass mc = new ManagementClass("Win32_BaseBoard");
                ManagementObjectCollection moc2 = mc.GetInstances();
                String strid = null;
                // Only the first board instance is used. strid stays null when WMI returns no
                // instances.
                foreach (ManagementObject mo in moc2)
                {
                    strid = mo.Properties["SerialNumber"].Value.ToString();
                    break;
                }
                return strid;
            }
            catch
            {
                return "";
            }
            finally
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCpuID()
        {
            try
            {
                string cpuInfo = "";
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc2 = mc.GetInstances();
                // Each pass overwrites cpuInfo, so on a machine with several processors the last
                // one's ID is returned.
                foreach (ManagementObject mo in moc2)
                {
                    cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
                }
                moc2 = null;
                mc = null;
                return cpuInfo;
            }
            catch
            {
                return "";
            }
            finally
            {
            }
        }

#if WINFORMS
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool JiaoYanXML(string xmlFile, string schemaFile, ref string StrError)
        {
            bool bol = true;
            try
            {
                XmlSchemaSet schemaSet = new XmlSchemaSet();
                // A null namespace makes the set use the schema's own targetNamespace.
                schemaSet.Add(null, schemaFile);
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = schemaSet;
                using (XmlReader reader = XmlReader.Create(xmlFile, settings))
                {
                    // Validation happens only as the reader advances, so the file must be read to
                    // the end. With no handler set, the first schema error throws.
                    while (reader.Read()) { }
                }
            }
            catch (Exception ex)
            {
                bol = false;
                StrError = ex.Message;

                var validationError = ex as XmlSchemaValidationException;
                if (validationError == null)
                    return false;
                // The file is read again only for schema errors, to append the tag around the
                // reported position after "【". LineNumber is 1-based, hence the -1. Single-line
                // files get no snippet.
                string[] lines = File.ReadAllLines(xmlFile);
                if (lines.Length > 1)
                {
                    if (!(validationError.LineNumber > lines.Length))
                    {
                        string errorLine = lines[validationError.LineNumber - 1];
                        int tagStart = errorLine.Left(validationError.LinePosition + 1).LastIndexOf("<", StringComparison.Ordinal);
                        string tagText = errorLine;
                        tagText = errorLine.Right(errorLine.Length - tagStart);
                        tagText = tagText.Left(tagText.IndexOf(">", StringComparison.Ordinal) + 1);
                        StrError = StrError + "【" + tagText;
                    }
                }
                else
                {

                }
            }
            return bol;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getMd5Hash(string argInput)
        {
            return Md5.MDString(argInput).ToUpper();
        }

        /// <summary>
        /// Every "ANSI" anywhere in the document text is replaced, not only the one in the
        /// declaration. The file is rewritten only if one was found. Returns false only when
        /// loading or writing throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ChangeXMLDanYinHao(string StrXMLFile)
        {
            try
            {
                string mytextCN = string.Empty;
                XmlDocument xmldoc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                xmldoc.XmlResolver = null;
                // A declaration naming "ANSI" cannot be loaded from the file directly, so such a
                // file is read as text in the system code page and loaded from that string.
                string rawText = File.ReadAllText(StrXMLFile, Encoding.Default);
                int declarationEnd = rawText.IndexOf("?>");
                if (declarationEnd > 0 && rawText.IndexOf("ANSI", 0, declarationEnd) >= 0)
                {
                    xmldoc.LoadXml(rawText);
                }
                else
                {
                    xmldoc.Load(StrXMLFile);
                }
                int ansiIndex = xmldoc.InnerXml.IndexOf("ANSI");
                bool hasAnsi;
                if (ansiIndex == -1)
                {
                    hasAnsi = false;
                }
                else
                {
                    hasAnsi = true;
                }
                if (hasAnsi)
                {
                    mytextCN = xmldoc.InnerXml.Replace("ANSI", "UTF-8");
                    // Encoding.UTF8 writes a byte-order mark, and a trailing blank line is added
                    // after the XML.
                    StreamWriter writer = new StreamWriter(StrXMLFile, false, Encoding.UTF8);
                    writer.WriteLine(mytextCN);
                    writer.WriteLine();
                    writer.Close();
                    writer.Dispose();
                }
                xmldoc = null;
                return true;
            }
            catch
            {
                return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetGridDefault(C1FlexGrid fg,SelectionModeEnum selecionmode= SelectionModeEnum.Row)
        {
            fg.SetGridDefault(selecionmode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getFoldPre(string path)
        {
            // "C:\a\b.xml" gives "C:\a". A path without a backslash makes Substring throw
            // ArgumentOutOfRangeException.
            return path.Substring(0, path.LastIndexOf("\\"));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ExpRound(string Str, int IntWS)
        {
            // Builds expression text only, with no escaping: ("A+B", 2) gives "ROUND(A+B,2)".
            Str = "ROUND(" + Str + "," + IntWS + ")";
            return Str;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MingChengChuLi(string strInput)
        {
            try
            {
                var removeStr = "<fj>";
                int eqIndex = -1;
                int fullEqIndex = -1;
                int parenIndex = -1;
                int fullParenIndex = -1;
                int cutIndex = -1;
                string mingCheng = string.Empty;
                string lastChar = string.Empty;
                strInput = strInput.Replace(removeStr, "");
                eqIndex = strInput.IndexOf("=");
                fullEqIndex = strInput.IndexOf("＝");

                // An ASCII '=' loses to a full-width '＝' that comes earlier. When no ASCII '='
                // exists, the full-width position (possibly -1) is used.
                if (fullEqIndex < eqIndex && fullEqIndex >= 0 || eqIndex == -1)
                {
                    eqIndex = fullEqIndex;
                }
                parenIndex = strInput.IndexOf("(");
                fullParenIndex = strInput.IndexOf("（");
                cutIndex = eqIndex;

                // cutIndex <= 0 treats a cut point at index 0 as absent. So "=abc" is returned whole
                // instead of being cut to empty.
                if (cutIndex > parenIndex && parenIndex >= 0 || cutIndex <= 0)
                {
                    cutIndex = parenIndex;
                }
                if (cutIndex > fullParenIndex & fullParenIndex >= 0 || cutIndex <= 0)
                {
                    cutIndex = fullParenIndex;
                }
                if (cutIndex < 0)
                {
                    mingCheng = strInput;
                }
                else
                {
                    mingCheng = strInput.Substring(0, cutIndex);
                }
                if (!string.IsNullOrEmpty(mingCheng))
                {
                    lastChar = mingCheng.Substring(mingCheng.Length - 1, 1);
                }
                if (lastChar.Length >= 1)
                {
                    if (lastChar == "-" || lastChar == "")
                    {
                        mingCheng = mingCheng.Substring(0, mingCheng.Length - 1);
                    }
                }
                return mingCheng.Trim();
            }
            catch
            {
                // strInput has already had "<fj>" removed by now, so the stripped text is
                // returned.
                return strInput;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MingChengChuLiBz(string strInput)
        {
            try
            {
                var removeStr = "<fj>";
                int eqIndex = -1;
                int fullEqIndex = -1;
                string mingCheng = string.Empty;
                string lastChar = string.Empty;
                strInput = strInput.Replace(removeStr, "");
                eqIndex = strInput.IndexOf("=");
                fullEqIndex = strInput.IndexOf("＝");

                if (fullEqIndex < eqIndex && fullEqIndex >= 0 || eqIndex == -1)
                {
                    eqIndex = fullEqIndex;
                }
                if (eqIndex < 0)
                {
                    mingCheng = strInput;
                }
                else
                {
                    mingCheng = strInput.Substring(0, eqIndex);
                }
                if (!string.IsNullOrEmpty(mingCheng))
                {
                    lastChar = mingCheng.Substring(mingCheng.Length - 1, 1);
                }
                if (lastChar.Length >= 1)
                {
                    if (lastChar == "-" || lastChar == "")
                    {
                        mingCheng = mingCheng.Substring(0, mingCheng.Length - 1);
                    }
                }
                return mingCheng.Trim();
            }
            catch
            {
                return strInput;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] RegReturnJiSuanBL(string StrJSS, string strPattern)
        {
            string[] StrReturn;
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(strPattern);
            int i = 0;
            System.Text.RegularExpressions.MatchCollection matchs = regex.Matches(StrJSS);
            StrReturn = new string[matchs.Count];
            foreach (System.Text.RegularExpressions.Match match in matchs)
            {
                StrReturn[i] = match.ToString();
                i++;
            }
            return StrReturn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RegStrReplaceEx(string s, string Pattern, string Replace)
        {
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(Pattern);
            if (r.IsMatch(s))
                return r.Replace(s, Replace);
            else
                return s;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasRegStrReplace(string s, string Pattern)
        {
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(Pattern);
            if (r.IsMatch(s))
                return true;
            else
                return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetDwZhxs(string strDw)
        {
            int IDw = 0;
            int i = 0;
            if (strDw == "")
            {
                IDw = 0;
            }
            else
            {
                if (strDw.Left(1) == "-")
                {
                    strDw = strDw.Right(strDw.Length - 1);
                }
                for (int j = 0; j < strDw.Length; j++)
                {
                    // Digits and '.' both count as part of the prefix, so "1.5m" passes "1.5" to
                    // StringToInt.
                    var zzs = System.Text.RegularExpressions.Regex.IsMatch(strDw.Substring(j, 1), @"[\d.]");
                    if (!zzs)
                    {
                        i = j;
                        break;
                    }
                    else
                    {
                        i = j + 1;
                    }
                }
                if (i == 0)
                {
                    IDw = 0;
                }
                else
                {
                    IDw = strDw.Left(i).StringToInt();
                }
            }
            if (IDw == 0)
                IDw = 1;
            return IDw;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double StringToDouble(string StrIn)
        {
            var a = 0.0;
            // Parses with the current culture. Null, empty or unparseable input gives 0, which
            // cannot be told apart from a real 0.
            double.TryParse(StrIn, out a);
            return a;
        }
#endif
    }
}
