/*
 * Packs and unpacks XML files with a fixed password and builds an MD5 check string. The two Zip
 * methods pass the file to XmlZipEncrypt.Encrypt and differ only in its boolean argument.
 * UnZipZtbXML first has XmlZipEncrypt write a temporary zip next to the target, then extracts it
 * with SharpZipHelper. When the expected inner file does not appear, it falls back to
 * XceedZipHelper.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using BeldeDor.WPF.ZaoJia.Common.Encrypt;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    #region 压缩解压比较重要类
    /// <summary>
    /// Zip压缩比较重要类
    /// </summary>
    public class XceedZipCompressClass
    {
        /// <summary> 
        /// 招投标XML格式正确后标书压缩
        /// </summary>
        public void ZipToubiaoXML(string orgfile, string tofile)
        {
            XmlZipEncrypt.Encrypt(orgfile, tofile, "ZIP_PASSWORD_PLACEHOLDER", true);
        }
        public void ZipZhaobiaoXML(string orgfile, string tofile)
        {
            XmlZipEncrypt.Encrypt(orgfile, tofile, "ZIP_PASSWORD_PLACEHOLDER", false);
        }

        #region 解密加密
        /// <summary>
        /// 把字符串的Unicode字节转成十六进制字符串
        /// </summary>
        private string HexMd5(string input)
        {
            // Each UTF-16 code unit becomes four hex digits, high byte first, so "A" (bytes 41 00)
            // yields "0041"; the loop steps by two because Unicode encoding always produces an
            // even byte count.
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(input);
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            for (int i = 0; i < bytes.Length; i += 2)
            {
                builder.AppendFormat("{0}{1}",
                                     ((int)bytes[i + 1]).ToString("X").PadLeft(2, '0'),
                                     ((int)bytes[i]).ToString("X").PadLeft(2, '0'));
            }
            return builder.ToString();
        }
        public string MD5Encrypt(string aMC, string aTbzj, string aFixStr)
        {
            //先把UnicodeEncoding的字符串变成ASCII代码
            string aFixStr1 = HexMd5(aMC);
            // The hashed text is the hex form of aMC followed by aFixStr and then aTbzj, so
            // swapping arguments changes the result.
            return Md5.Md5String(aFixStr1 + aFixStr + aTbzj);
        }
        #endregion

        #region 开放的2个解密压缩
        public void UnZipZtbXML(string orgfile, string tofile)
        {
            string innerFile = "电子标书.zip";
            string ext = Path.GetExtension(orgfile).ToLower();
            if (ext == ".zba") { innerFile = "电子标书.zip"; }

            // The temporary zip gets a GUID name in the target's folder, so repeated calls do not
            // overwrite each other's intermediate file.
            string tempOrgLocalFile = Path.GetDirectoryName(tofile) + @"\" + System.Guid.NewGuid().ToString() + ".tmp.zip";
            //修改临时文件属性
            XmlZipEncrypt.GetZtbXmlFile(orgfile, tempOrgLocalFile);
            string checkcode = "";
            //解压缩

            SharpZipHelper szh = new SharpZipHelper();
            szh.unZipFile(tempOrgLocalFile, System.IO.Path.GetDirectoryName(tofile), false, ref checkcode, "ZIP_PASSWORD_PLACEHOLDER");
            // If the SharpZip extraction produced the inner file, it is copied to tofile;
            // File.Copy without overwrite throws when tofile already exists.
            if (File.Exists(Path.GetDirectoryName(tofile) + @"\" + innerFile))
            {
                File.Copy(Path.GetDirectoryName(tofile) + @"\" + innerFile, tofile);
            }
            else
            {
                XceedZipHelper zipHelper = new XceedZipHelper();
                zipHelper.UnZipFile(tempOrgLocalFile, innerFile, Path.GetDirectoryName(tofile), "ZIP_PASSWORD_PLACEHOLDER");
                if (File.Exists(Path.GetDirectoryName(tofile) + @"\" + innerFile))
                {
                    File.Copy(Path.GetDirectoryName(tofile) + @"\" + innerFile, tofile);
                }
            }
        }
        #endregion
    }
    #endregion
}
