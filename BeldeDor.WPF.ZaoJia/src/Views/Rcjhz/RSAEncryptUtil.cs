/*
 * Builds a signature string: it appends &key= and the key to the content, passes the UTF-8 bytes
 * to Md5.MD5Array, and writes each returned byte as two lowercase hex digits.
 */
using System.Text;

namespace BeldeDor.WPF.ZaoJia.Views.Rcjhz
{
    //解析返回结果的数据
    public class RSAEncryptUtil
    {
        /// <summary>
        /// 对客户端传来的数据加md5密
        /// </summary>
        /// <param name="content">传入数据源字符串，非base64码</param>
        /// <param name="publickey">传入公司的私钥</param>
        /// <returns></returns>
        public static string RSAEncrypt(string content, string publickey)
        {
            string strmd5 = string.Empty;
            string strcontent = content + "&key=" + publickey;
            foreach (byte md5arr in BeldeDor.WPF.ZaoJia.Common.Encrypt.Md5.MD5Array(Encoding.UTF8.GetBytes(strcontent)))
            {
                //append成页面传来的一样的小写字母数字串
                strmd5 += md5arr.ToString("x2"); //注意这里把转化后acii字符转为16进制可读字符
            }
            // Each byte adds exactly two characters, so bytes 10 and 255 give 0aff and the length
            // is twice the byte count.
            return strmd5;
        }
    }
}
