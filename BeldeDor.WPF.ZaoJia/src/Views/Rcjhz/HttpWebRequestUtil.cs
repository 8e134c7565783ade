/*
 * Sends HTTP requests with HttpWebRequest and returns the response body compacted onto one line.
 * Post and Get take pre-encoded name=value pairs and join them with &. They report the outcome as
 * a tuple of success flag, error message and body. MyPost sends a JSON string and returns either
 * the body or the error text. Exceptions raised while sending or reading are caught and turned
 * into a failure result. In all three methods the response is decoded as UTF-8 and has its line
 * breaks removed.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;

namespace BeldeDor.WPF.ZaoJia.Views.Rcjhz
{
    /// <summary>
    /// 调用http web请求类
    /// </summary>
    /// <remarks>2017.01.17</remarks>    
    public class HttpWebRequestUtil
    {
        /// <summary>
        /// Timeout in milliseconds, used only by Get; 3000 means three seconds. The field is
        /// static, so changing it affects every later Get call.
        /// </summary>
        public static int m_nTimeLen = 3000;

        /// <summary>
        /// post方式发送http web请求
        /// </summary>
        /// <param name="Url">请求的地址，表单提交的地址</param>
        /// <param name="Paras">转编码后表单参数,如“id=zhangsan&amp;name=lisi&amp;title=asfdasdfsdf&amp;category_name=人工智能”</param>
        /// <returns>string</returns>
        /// 调用：string strPostRes = ZaoJiaControl.HttpWebRequestUtil.Post(webServiceUrl, paraStr);
        public static Tuple<bool, string, string> Post(string Url, params string[] Paras)
        {
            string strPostRes = "";
            // With no pairs nothing is sent, and the result is false with the message 没有参数！ and an
            // empty body.
            if (Paras.Length == 0)
            {
                return Tuple.Create<bool, string, string>(false, "没有参数！", "");
            }
            else
            {
                string strParam = "";
                foreach (string strpara in Paras)
                {
                    // Each pair is followed by &, and the trailing & is cut off on the next line.
                    // For example, a=1 and b=2 give a=1&b=2. Pairs are not encoded here, so
                    // callers must pass them already encoded.
                    strParam = strParam + strpara + "&";
                }
                strParam = strParam.Substring(0, strParam.Length - 1);
                try
                {
                    #region 编码转换，方法很重要，注意其中的编码格式差异
                    byte[] postData = Encoding.UTF8.GetBytes(strParam);//把表单数据存放于postdata字节数组中
                    //将字节数组转换为符合提交要求的字符串，如果直接拿字节数组进行下一步编码格式转换，会导致接口无法接收；也会发现使用UTF8格式，每个字符占3个字节
                    //  参考：http://www.sohu.com/a/256675138_464033
                    #endregion

                    #region 创建表单请求，定义相关的属性参数

                    HttpWebRequest httpWebRequest;
                    httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);//参数就是提交的表单地址

                    httpWebRequest.Method = "POST";//指定为POST请求方式
                    httpWebRequest.ContentType = "application/x-www-form-urlencoded";//表单类型，这里与普通网页提交表单类型一致：设置内容类型，可以设置大写，小写无效
                    // ContentLength is the byte count of the UTF-8 data, not the character count.
                    // It has to be set before the request stream is opened.
                    httpWebRequest.ContentLength = postData.Length;

                    //新建http请求的输入流，把转换好格式的表单数据写入到输入流中，从而完成http请求的发送
                    System.IO.Stream inputstream = httpWebRequest.GetRequestStream();
                    inputstream.Write(postData, 0, postData.Length);
                    inputstream.Close();

                    #endregion

                    #region 解析返回的结果

                    // GetResponse throws WebException for error statuses such as 404 or 500, so
                    // those end in the catch block with a false result instead of a body.
                    HttpWebResponse HttpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    // The body is read as UTF-8 whatever charset the server declares.
                    StreamReader streamReader = new StreamReader(HttpWebResponse.GetResponseStream(), Encoding.UTF8);
                    strPostRes = streamReader.ReadToEnd();
                    // Line breaks are removed; spaces inside returned values are kept.
                    strPostRes = strPostRes.Replace("\r\n", "").Replace("\n", "");

                    int nStatuscode = (int)HttpWebResponse.StatusCode;//返回结果的状态码，判断是否http post正确，ok为200

                    //关闭受限资源，释放内存
                    streamReader.Close();
                    #endregion

                    return Tuple.Create<bool, string, string>(true, "", strPostRes);
                }
                catch (Exception ex)
                {
                    string strInfo = ex.Message;
                    // The inner exception's message is appended after 内层：, so the failure text
                    // carries both levels of the error.
                    strInfo = strInfo + (ex.InnerException != null ? ("内层：" + ex.InnerException.Message) : "");
                    return Tuple.Create<bool, string, string>(false, strInfo, "");
                }
            }
        }

        /// <summary>
        /// get方式发送http web请求
        /// </summary>
        /// <param name="Url">请求的地址</param>
        /// <param name="Paras">转编码后参数,如“id=zhangsan&amp;name=lisi&amp;title=asfdasdfsdf&amp;category_name=人工智能”</param>
        /// <returns>string</returns>
        /// 调用：var getRes = ZaoJiaControl.HttpWebRequestUtil.Get(webServiceUrl, paraStr);
        public static Tuple<bool, string, string> Get(string Url, params string[] Paras)
        {
            string strGetRes = "";
            // Pairs are added only when the URL has no query yet. For example, a base URL u with
            // id=1 and n=2 becomes u?id=1&n=2. A URL that already contains ? is sent as it is, and
            // Paras are ignored.
            if (!Url.Contains("?") && Paras.Length != 0)
            {
                string strParam = "";
                foreach (string strpara in Paras)
                {
                    strParam = strParam + strpara + "&";
                }
                strParam = strParam.Substring(0, strParam.Length - 1);
                Url = Url + "?" + strParam;
            }
            try
            {
                #region 创建请求，定义相关的属性参数

                HttpWebRequest httpWebRequest;
                httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);//参数就是请求的地址
                // Only Get sets a timeout; Post and MyPost keep the request's default.
                httpWebRequest.Timeout = m_nTimeLen;
                httpWebRequest.Method = "GET";//指定为GET请求方式

                #endregion

                #region 解析返回的结果

                HttpWebResponse HttpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(HttpWebResponse.GetResponseStream(), Encoding.UTF8);
                strGetRes = streamReader.ReadToEnd();
                // The same compaction as Post: line breaks are removed from the body.
                strGetRes = strGetRes.Replace("\r\n", "").Replace("\n", "");
                int nStatuscode = (int)HttpWebResponse.StatusCode;//返回结果的状态码，判断是否http get正确，ok为200

                //关闭受限资源，释放内存
                streamReader.Close();
                #endregion

                return Tuple.Create<bool, string, string>(true, "", strGetRes);
            }
            catch (Exception ex)
            {
                string strInfo = ex.Message;
                strInfo = strInfo + (ex.InnerException != null ? ("内层：" + ex.InnerException.Message) : "");
                return Tuple.Create<bool, string, string>(false, strInfo, "");
            }
        }


        /// <summary>
        /// post方式发送http web请求
        /// </summary>
        /// <param name="Url">接口服务地址</param>
        /// <param name="strJson">发送的参数</param>
        public static string MyPost(string Url, string strJson)
        {
            string strPostRes = "";

            try
            {
                #region 编码转换，方法很重要，注意其中的编码格式差异
                // The JSON string is sent as given, as UTF-8 bytes with the application/json
                // content type.
                byte[] postData = Encoding.UTF8.GetBytes(strJson);//把表单数据存放于postdata字节数组中
                //将字节数组转换为符合提交要求的字符串，如果直接拿字节数组进行下一步编码格式转换，会导致接口无法接收；也会发现使用UTF8格式，每个字符占3个字节
                //  参考：http://www.sohu.com/a/256675138_464033
                #endregion

                #region 创建表单请求，定义相关的属性参数

                HttpWebRequest httpWebRequest;
                httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);//参数就是提交的表单地址

                httpWebRequest.Method = "POST";//指定为POST请求方式
                httpWebRequest.ContentType = "application/json";//内容类型为json
                httpWebRequest.ContentLength = postData.Length;

                //新建http请求的输入流，把转换好格式的表单数据写入到输入流中，从而完成http请求的发送
                System.IO.Stream inputstream = httpWebRequest.GetRequestStream();
                inputstream.Write(postData, 0, postData.Length);
                inputstream.Close();

                #endregion

                #region 解析返回的结果

                HttpWebResponse HttpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(HttpWebResponse.GetResponseStream(), Encoding.UTF8);
                strPostRes = streamReader.ReadToEnd();
                strPostRes = strPostRes.Replace("\r\n", "").Replace("\n", "");

                int nStatuscode = (int)HttpWebResponse.StatusCode;//返回结果的状态码，判断是否http post正确，ok为200

                //关闭受限资源，释放内存
                streamReader.Close();
                #endregion

                // On success the body, with its line breaks removed, is returned.
                return strPostRes;
            }
            catch (Exception ex)
            {
                string strInfo = ex.Message;
                strInfo = strInfo + (ex.InnerException != null ? ("内层：" + ex.InnerException.Message) : "");
                // On failure the exception text, with any inner message, is returned in place of
                // the body.
                return strInfo;
            }
        }
    }
}
