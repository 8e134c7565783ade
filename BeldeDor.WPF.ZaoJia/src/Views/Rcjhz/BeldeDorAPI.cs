/*
 * Fetches price data from a remote price service and returns the deserialized lists to the calling
 * views. Each request is built from a small parameter class, serialized with Newtonsoft, posted
 * through HttpWebRequestUtil, and unwrapped from an envelope; any failure becomes an empty list
 * rather than an exception. The area, period and material calls are signed the same way: an MD5 of
 * the lock number, the current time string and a salt, with that time sent in the body.
 * Get_CLPrice_AreaList finds a lock number that returns areas and caches it in m_strDogNum, and
 * the period and material calls then read that cache through GetDogBh, so areas are normally
 * fetched first.
 */
using Beldedor.CLPrice.Model;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Configuration;
using System.Linq;
using System.Net.NetworkInformation;

namespace BeldeDor.WPF.ZaoJia.Views.Rcjhz
{
    /// <summary>
    /// Every member is static, so the cached lock number and the user info are shared by all
    /// callers in the process.
    /// </summary>
    public class BeldeDorAPI
    {
        /// <summary>
        /// GetMobile reads this shared instance; nothing in this class fills it, so its fields stay
        /// null until other code assigns them.
        /// </summary>
        public static UserInfo userInfo = new UserInfo();

        //定额地区、时期下表框中所在的位置「我的材料、市场信息价」
        public const int MyClIndex = 0;
        public const int XtClIndex = 1;

        #region WEB API 仅此一处 全部用它测试

        // 8010端口 正式服务器               
        public const string WebRootUrl = "http://priceserver.example:8010/HYCL";
        public const string WebGetFileUrl = "http://priceserver.example:8010/attach";
        public const string WebLoginUrl = "http://priceserver.example:8010/HYCL/member/regV1.html";

        public const string CodeValue_KeyGuid_Key_Year = "YOUR_YEAR_KEY_GUID";   //年度key
        public const string CodeValue_KeyGuid_Enc_Year = "YOUR_YEAR_ENC_GUID";   //年度Enc
        public const string CodeValue_KeyGuid_Key_Area = "YOUR_AREA_KEY_GUID";   //地区key
        public const string CodeValue_KeyGuid_Enc_Area = "YOUR_AREA_ENC_GUID";   //地区Enc
        public const string CodeValue_KeyGuid_Key_Period = "YOUR_PERIOD_KEY_GUID";   //时期key
        public const string CodeValue_KeyGuid_Enc_Period = "YOUR_PERIOD_ENC_GUID";   //时期Enc
        public const string CodeValue_KeyGuid_Key_UpLoad_CLBH_Relation = "YOUR_UPLOAD_CLBH_KEY_GUID";   //市场价查询系统上传材料编码 密钥
        public const string CodeValue_KeyGuid_Enc_UpLoad_CLBH_Relation = "YOUR_UPLOAD_CLBH_ENC_GUID";
        public const string CodeValue_KeyGuid_Key_YunZJ = "YOUR_YUNZJ_KEY_GUID";//云造价api参数key
        public const string CodeValue_KeyGuid_Enc_YunZJ = "YOUR_YUNZJ_ENC_GUID";//云造价api参数对应的值

        /// <summary>
        /// 发布系统上传备份测试用的调用
        /// </summary>
        public const string m_WebAPIUrl = "http://priceapi.example/";
        /// <summary>
        /// The three paths below are appended to m_strWebAPIArea_CLPrice, so the area call posts to
        /// the base plus "/api/zjrj/cs/area/v1".
        /// </summary>
        public const string WebAPIVersion = "2.0";
        public const string ClPriceAreaUrl = "/api/zjrj/cs/area/v1";
        public const string ClPricePeriodUrl = "/api/zjrj/cs/period/v1";
        public const string ClPriceClmxUrl = "/api/zjrj/cs/cl/v1";

        /// <summary>
        /// This is settable at run time, and changing it redirects the area, period and material
        /// requests together.
        /// </summary>
        public static string m_strWebAPIArea_CLPrice { get; set; } = "https://priceapi.example/api/areacl/zjrj";
        public static string m_strWebAPIUrl { get; set; }
        /// <summary>
        /// Holds the lock string that last returned a non-empty area list, in the form
        /// ConvertLockBH produced (possibly with the "&amp;code=" prefix). That is why the checks
        /// against App._keyNumList use Contains rather than equality.
        /// </summary>
        public static string m_strDogNum = null;

        #endregion

        #region 工具方法

        /// <summary>
        /// 获取日出计划主页获取用户信息的json
        /// </summary>
        /// <param name="UserInfoJson"></param>
        /// <returns></returns>
        private static ProtocalEntity<T> GetProcalEntityFromJson<T>(string UserInfoJson) where T : class
        {
            // Malformed JSON throws inside DeserializeObject and is swallowed, leaving result
            // null. A null result is replaced by an empty entity, so callers never get null and
            // only need to null-check ReturnValue.
            ProtocalEntity<T> result = null;
            try
            {
                result = JsonConvert.DeserializeObject<ProtocalEntity<T>>(UserInfoJson);
            }
            catch (Exception) { }
            return result ?? new ProtocalEntity<T>();
        }

        /// <summary>
        /// 获取日出计划主页获取用户信息的Root
        /// </summary>
        /// <param name="UserInfoJson"></param>
        /// <returns></returns>
        private static Root<T> GetProcalEntityFromJson_New<T>(string UserInfoJson) where T : class
        {
            // Same pattern for the Root envelope: bad or null input yields a Root whose data is
            // null, and callers turn that into an empty list.
            Root<T> result = null;
            try
            {
                result = JsonConvert.DeserializeObject<Root<T>>(UserInfoJson);
            }
            catch (Exception) { }
            return result ?? new Root<T>();
        }


        /// <summary>
        /// Hashtable转换成json对象集 可序列化和仅Value序列化
        /// </summary>
        /// <param name="HashT"></param>
        /// <returns></returns>
        private static string HashtableToJson(Hashtable HashT ,bool bJson=false)
        {
            // Without bJson, produces bare comma-joined pairs with no braces and unquoted values.
            // For example, keys a=1 and b=x give "a":1,"b":x. Each key is cast to string by the
            // loop, so keys must be strings, and entries with an empty key or null value are
            // skipped.
            if (!bJson)
            {
                var msg = "";

                if (HashT == null || !(HashT.Count > 0))
                    return msg;

                foreach (string k in HashT.Keys)
                {
                    if (string.IsNullOrEmpty(k) || HashT[k] == null)
                        continue;

                    msg += string.Format(@"""{0}"":{1},", k, HashT[k] == null ? "" : HashT[k]);
                }

                // Drops the trailing comma; if every entry was skipped the result is an empty
                // string.
                msg = msg.Length > 0 ? msg.Substring(0, msg.Length - 1) : "";
                return msg;
            }
            else
            {
                // With bJson, the whole table is serialized as a proper JSON object, and list
                // values become JSON arrays.
                return Newtonsoft.Json.JsonConvert.SerializeObject(HashT);
            }
        }

        /// <summary>
        /// 从本机中找到参数设置保存过的加密锁
        /// </summary>
        /// <returns></returns>
        public static string GetDogBh()
        {
            // With no locks detected this returns "" immediately, even when IntSoft is 2, because
            // the v2 override below is never reached.
            if (App._keyNumList.Count == 0)
                return "";

            string dogBh = string.Empty;
            // The cached lock is reused only while it still contains one of the currently detected
            // lock numbers, so removing that lock invalidates the cache without clearing it.
            if (!string.IsNullOrEmpty(m_strDogNum) &&
                App._keyNumList.Any(a => m_strDogNum.Contains(a)))
            {
                dogBh = m_strDogNum;
                return dogBh;
            }

            if (App._keyNumList.Any())
            {
                // On a cache miss only the first detected lock is used, formatted by
                // ConvertLockBH. The cache is not updated here.
                dogBh = ConvertLockBH(App._keyNumList[0]);
            }

            // 派生锁适配v2下载包
            if (GlobalZaoJia.gSet.Version.IntSoft == 2)
            {
                // For IntSoft 2 the configured serial replaces whatever was chosen above, but only
                // on the cache-miss path.
                dogBh = Config.LockSn;
            }

            return dogBh;
        }

        /// <summary>
        /// 判断是否联网并格式化锁编号
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string ConvertLockBH(string str)
        {
            // When the dog is not networked the number gets the "&code=" prefix, so "123" becomes
            // "&code=123". Networked locks pass through unchanged. The result is what gets signed
            // and sent as lockbh.
            string lockBh = null;
            if (!GlobalZaoJia.gSet.UserDef.Dog.IsNet)
            {
                lockBh = "&code=" + str;
            }
            else
            {
                lockBh = str;
            }
            return lockBh;
        }

        #endregion

        #region 造价小程序用到的API

        /// <summary>
        /// 获取清单序号
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<QDDetail> Get_UserQDDetail_List(List<string> list)
        {
            try
            {
                // BLLParam is the JSON of this table, for example {"ids":["a","b"]}. It is nested
                // as a string inside the serialized In_Param, so it is encoded twice.
                var Parm = new Hashtable();
                Parm["ids"] = list;

                var RSA = RSAEncryptUtil.RSAEncrypt("YOUR_RSA_CONTENT", "YOUR_RSA_KEY");
                BeldeDorAPI.In_Param _param = new BeldeDorAPI.In_Param()
                {
                    Version = "4",
                    LoginID = "YOUR_LOGIN_ID",
                    KeyGuid = "YOUR_KEY_GUID",
                    RSAGuid = RSA,
                    BLLParam = HashtableToJson(Parm, true)
                };

                // The base URL comes from the WebAPIUrl connection string in app config. If that
                // entry is absent, the indexer returns null and the resulting exception is caught
                // below.
                string API = ConfigurationManager.ConnectionStrings["WebAPIUrl"].ConnectionString + "/api/WebReturn";
                var DataUpload = JsonConvert.SerializeObject(_param);

                // The payload goes as a form-style body "~Data=" followed by the JSON. Item3 of
                // the returned tuple is taken as the response text.
                string Parmsxx = "~Data=" + DataUpload;
                string ret = HttpWebRequestUtil.Post(API, Parmsxx).Item3;
                ProtocalEntity<List<QDDetail>> pe = GetProcalEntityFromJson<List<QDDetail>>(ret);
                // Only ReturnValue is read; StatusCode and ErrorInfo are not checked, so a service
                // error and an empty result both yield an empty list.
                return pe.ReturnValue ?? new List<QDDetail>();
            }
            catch (Exception ex)
            {
                return new List<QDDetail>();
            }
        }

        /// <summary>
        /// 获取本机网卡地址的MD5值
        /// </summary>
        /// <returns></returns>
        public static string GetMacAdress()
        {
            string strMd5 = string.Empty;
            string strMac = string.Empty;
            HardwareInfo info = new HardwareInfo();
            // WMI is tried first, and the DOS-based lookup is used only when WMI returns an empty
            // string. The caller receives the MD5 of the address, not the raw address.
            strMac = info.GetMacAddressByWMI();
            if (strMac == "")
            {
                strMac = info.GetMacAddressByDos();
            }
            strMd5 = BeldeDor.WPF.ZaoJia.Common.Encrypt.Md5.Md5String(strMac);
            return strMd5;
        }

        /// <summary>
        /// 获取日出分享码
        /// </summary>
        /// <param name="strmobile"></param>
        /// <param name="strTime"></param>
        /// <returns></returns>
        public static string GetSoftKey(string strmobile, string strTime)
        {
            string combined = string.Empty;

            // The order matters: the service must rebuild mobile + time + salt identically to
            // verify the hash. The price calls pass a lock number as the first argument, and the
            // time must be the exact string sent alongside.
            combined = strmobile + strTime + "YOUR_SOFT_KEY_SALT";

            string softKey = BeldeDor.WPF.ZaoJia.Common.Encrypt.Md5.Md5String(combined);

            return softKey;
        }

        /// <summary>
        /// 获取当前用户手机号
        /// </summary>
        /// <returns></returns>
        public static string GetMobile()
        {
            string mobile = string.Empty;
            // Returns whatever the shared userInfo holds, which is null if it was never set.
            mobile = userInfo.mobile;
            return mobile;
        }

        /// <summary>
        /// 获取年度列表数据
        /// </summary>
        /// <returns></returns>
        public static List<string> GetYearList()
        {
            try
            {
                List<string> YearList = new List<string>();
                // No request is made: the list runs from the current year down to 2020 inclusive,
                // newest first. If the current year is N, the list is N, N-1, ..., 2020, and it is
                // empty if N is below 2020.
                string eYear = "2020";
                // The year is obtained by formatting with a trailing "年" and splitting on it; the
                // first part holds the digits.
                var TimeStr1 = DateTime.Now.ToString("yyyy年");
                var TimeStr2 = TimeStr1.Split('年');
                string sYear = TimeStr2[0];
                int firstYear = eYear.StringToInt();
                int thisYear = sYear.StringToInt();
                for (int i = thisYear; i >= firstYear; i--)
                {
                    YearList.Add(i.ToString());
                }
                return YearList;
            }
            catch (Exception)
            {
                GlobalZaoJia.WriteLog("年度列表 调用接口失败！");
                return new List<string>();
            }
        }

        /// <summary>
        /// 获取地区列表
        /// </summary>
        /// <returns></returns>
        public static List<CL_AreaCodeModel> Get_CLPrice_AreaList()
        {
            try
            {
                string Keys = null;
                // The v2 path signs with Config.LockSn directly and does not store it in
                // m_strDogNum, and it skips the per-lock search below.
                if (GlobalZaoJia.gSet.Version.IntSoft == 2)
                {
                    Keys = Config.LockSn;
                    return GetCLPrica_AreaList(Keys);
                }

                // On a cache miss, each non-empty lock is tried in order. The first one that
                // returns at least one area is cached in converted form and its list returned. If
                // none returns areas, the cache is left unchanged and an empty list comes back.
                if (string.IsNullOrEmpty(m_strDogNum) || !App._keyNumList.Any(a => m_strDogNum.Contains(a)))
                {
                    foreach (var item in App._keyNumList)
                    {
                        if (string.IsNullOrEmpty(item))
                            continue;

                        Keys = ConvertLockBH(item);
                        List<CL_AreaCodeModel> list = GetCLPrica_AreaList(Keys);
                        if (list.Any())
                        {
                            m_strDogNum = Keys;
                            return list;
                        }
                    }
                }
                else
                {
                    // On a cache hit, only the cached lock is queried; an empty answer is returned
                    // as is, with no retry on other locks.
                    return GetCLPrica_AreaList(m_strDogNum);
                }


                return new List<CL_AreaCodeModel>();
            }
            catch (Exception)
            {
                GlobalZaoJia.WriteLog("市场信息价地区 调用接口失败！");
                return new List<CL_AreaCodeModel>();
            }
        }

        /// <summary>
        /// 获取市场信息价地区列表
        /// </summary>
        /// <returns></returns>
        private static List<CL_AreaCodeModel> GetCLPrica_AreaList(string Sn)
        {
            try
            {
                // The same time string is both hashed into key and sent as time, so they must not
                // be formatted separately.
                string time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string key = GetSoftKey(Sn, time);

                // mobile and tokenguid are left unset and serialize as null; the service is
                // identified only by lockbh, key and time.
                BeldeDorAPI.Area_Param _param = new BeldeDorAPI.Area_Param()
                {
                    lockbh = Sn,
                    key = key,
                    time = time,
                };

                string strUrl = m_strWebAPIArea_CLPrice + ClPriceAreaUrl;
                string postDataStr = JsonConvert.SerializeObject(_param);
                string ret = HttpWebRequestUtil.MyPost(strUrl, postDataStr);
                Root<List<CL_AreaCodeModel>> pe = GetProcalEntityFromJson_New<List<CL_AreaCodeModel>>(ret);
                return pe.data ?? new List<CL_AreaCodeModel>();
            }
            catch (Exception)
            {
                GlobalZaoJia.WriteLog("市场信息价地区 调用接口失败！");
                return new List<CL_AreaCodeModel>();
            }
        }

        /// <summary>
        /// 获取市场信息价期详情列表
        /// </summary>
        /// <returns></returns>
        public static List<CL_PricePeriodModel> Get_CLPrice_PeriodList(string YearFlag, string AreaGuid)
        {
            // Empty inputs return an empty list without contacting the service.
            if (string.IsNullOrEmpty(YearFlag) || string.IsNullOrEmpty(AreaGuid))
                return new List<CL_PricePeriodModel>();

            try
            {
                // GetDogBh reuses the lock cached by the area call if it is still present,
                // otherwise it takes the first detected lock. Without any lock no request is sent.
                string lockbh = GetDogBh();
                if (string.IsNullOrEmpty(lockbh))
                {
                    return new List<CL_PricePeriodModel>();
                }
                string time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string key = GetSoftKey(lockbh, time);

                BeldeDorAPI.Period_Param _param = new BeldeDorAPI.Period_Param()
                {
                    year = YearFlag,
                    areaguid = AreaGuid,
                    lockbh = lockbh,
                    key = key,
                    time = time,
                };

                // Same signing and envelope handling as the area request, with year and area guid
                // added to the body.
                string strUrl = m_strWebAPIArea_CLPrice + ClPricePeriodUrl;
                string postDataStr = JsonConvert.SerializeObject(_param);
                string ret = HttpWebRequestUtil.MyPost(strUrl, postDataStr);
                Root<List<CL_PricePeriodModel>> pe = GetProcalEntityFromJson_New<List<CL_PricePeriodModel>>(ret);
                return pe.data ?? new List<CL_PricePeriodModel>();
            }
            catch (Exception)
            {
                GlobalZaoJia.WriteLog("市场信息价期详情列表 调用接口失败！");
                return new List<CL_PricePeriodModel>();
            }
        }

        /// <summary>
        /// 获取市场信息价材料列表
        /// </summary>
        /// <returns></returns>
        public static List<CL_PriceModel> Get_CLPriceList(string PeriodGuid)
        {
            // An empty period guid returns an empty list without a request.
            if (string.IsNullOrEmpty(PeriodGuid))
                return new List<CL_PriceModel>();

            try
            {
                string lockbh = GetDogBh();
                if (string.IsNullOrEmpty(lockbh))
                {
                    return new List<CL_PriceModel>();
                }
                string time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); //传入当前时间
                string key = GetSoftKey(lockbh, time);

                BeldeDorAPI.CL_Param _param = new BeldeDorAPI.CL_Param()
                {
                    periodguid = PeriodGuid,
                    lockbh = lockbh,
                    key = key,
                    time = time,
                };

                string strUrl = m_strWebAPIArea_CLPrice + ClPriceClmxUrl;
                string postDataStr = JsonConvert.SerializeObject(_param);
                string ret = HttpWebRequestUtil.MyPost(strUrl, postDataStr);
                Root<List<CL_PriceModel>> pe = GetProcalEntityFromJson_New<List<CL_PriceModel>>(ret);
                if (pe.data != null)
                {
                    // Records whose recordType is "cl" have CLBM blanked in place before the list
                    // is returned; other record types keep their CLBM.
                    foreach (var item in pe.data.Where(h => h.recordType == "cl"))
                    {
                        item.CLBM = "";
                    }
                }
                return pe.data ?? new List<CL_PriceModel>();
            }
            catch (Exception)
            {
                GlobalZaoJia.WriteLog("市场信息价材料列表 调用接口失败！");
                return new List<CL_PriceModel>();
            }
        }

        #endregion

        #region 接口参数与返回实体

        /// <summary>
        /// 接口调用参数
        /// </summary>
        public class In_Param
        {
            /// <summary>
            /// Serialized with these exact property names as the outer JSON of the /api/WebReturn
            /// request. Renaming a property changes the wire format.
            /// </summary>
            public string Version { get; set; }
            public string LoginID { get; set; }
            public string KeyGuid { get; set; }
            public string RSAGuid { get; set; }
            public string BLLParam { get; set; }
        }

        /// <summary>
        /// 获取用户信息的
        /// </summary>
        public class ProtocalEntity<T> where T : class
        {
            /// <summary>
            /// Envelope of the /api/WebReturn response; the caller in this class reads only
            /// ReturnValue.
            /// </summary>
            public string StatusCode { get; set; }
            public string StatusDesc { get; set; }
            public string ErrorInfo { get; set; }
            public T ReturnValue { get; set; }
        }

        /// <summary>
        /// 定义状态码
        /// </summary>
        public class ProtocalStatus
        {
            public const string m_Status_200 = "200";

            public const string m_Status_401 = "401";

            public const string m_Status_500 = "500";
            
        }

        /// <summary>
        /// 头信息
        /// </summary>
        public class UserInfo
        {
            /// <summary>
            /// Data holder behind the static userInfo field; only mobile is read in this class, by
            /// GetMobile.
            /// </summary>
            public Int64 rowID { get; set; }
            /// <summary>
            /// 用户唯一编码，删除、修改用户依据该guid操作。保存时该guid要求唯一且不可用空。
            /// </summary>
            public string userGuid { get; set; }
            /// <summary>
            /// 用户姓名
            /// </summary>
            public string username { get; set; }
            /// <summary>
            /// 用户手机号
            /// </summary>
            public string mobile { get; set; }
            /// <summary>
            /// 用户密码
            /// </summary>
            public string password { get; set; }
            /// <summary>
            /// 性别
            /// </summary>
            public string sex { get; set; }
            /// <summary>
            /// 用户生日
            /// </summary>
            public string birthday { get; set; }
            /// <summary>
            /// 公司名称，要求传进来公司名称是格式化后的。
            /// 如果格式化后一致，那么公司名称就会被格式化后的替换掉；不同，则不改变。
            /// </summary>
            public string companyName { get; set; }
            /// <summary>
            /// 锁编号
            /// </summary>
            public string lockBH { get; set; }
            /// <summary>
            /// 锁内容，手机加密锁是加密过的随机数，第三方授权是加密前的内容
            /// </summary>
            public string lockContent { get; set; }
            /// <summary>
            /// 用户状态，取值包括：
            /// lockable 锁需要授权
            /// locked   锁已经授权，用户是可用状态，锁对应的用户正常得到授权并体验 
            /// unlock  用户被锁停用，用户是不可用状态！
            /// </summary>
            public string userStatus { get; set; }
            /// <summary>
            /// 交易结束日期，以月份分界三旬日【3、8、12】，计算公式如：2019-08-08
            /// 使用账号前均从注册时间开始计算，跟网站套餐服务一致
            /// </summary>
            public DateTime? regDate { get; set; }
            /// <summary>
            /// 最后登录日期
            /// </summary>
            public DateTime? lastLoginTime { get; set; }
            /// <summary>
            /// 最后登录IP
            /// </summary>
            public string lastLoginIP { get; set; }
            /// <summary>
            /// 登录令牌，登录成功后返回的有效guid。在调用查询接口的时候，http request header中传入token，更加安全。
            /// </summary>
            public string tokenguid { get; set; }
            /// <summary>
            /// TotalScore
            /// </summary>
            public string totalScore { get; set; }
            /// <summary>
            /// DeadLine加密锁授权的截止日期
            /// </summary>
            public DateTime? deadline { get; set; }
            /// <summary>
            /// scorelist
            /// </summary>
            public string scoreList { get; set; }
            /// <summary>
            /// orderlist
            /// </summary>
            public string orderList { get; set; }
        }

        /// <summary>
        /// Body of the area request. The property names become the JSON keys verbatim, so they must
        /// match what the service expects.
        /// </summary>
        public class Area_Param
        {
            public string lockbh { get; set; }
            public string mobile { get; set; }
            public string tokenguid { get; set; }
            public string key { get; set; }
            public string time { get; set; }
        }

        /// <summary>
        /// Body of the period request; year and areaguid are the values passed to
        /// Get_CLPrice_PeriodList, sent unchanged.
        /// </summary>
        public class Period_Param
        {
            public string lockbh { get; set; }
            public string year { get; set; }
            public string areaguid { get; set; }
            public string mobile { get; set; }
            public string tokenguid { get; set; }
            public string key { get; set; }
            public string time { get; set; }
        }
        /// <summary>
        /// Body of the material request; periodguid selects which period's prices are returned.
        /// </summary>
        public class CL_Param
        {
            public string lockbh { get; set; }
            public string periodguid { get; set; }
            public string mobile { get; set; }
            public string tokenguid { get; set; }
            public string key { get; set; }
            public string time { get; set; }
        }
        /// <summary>
        /// Envelope of the price service responses. Callers read only data and ignore code and
        /// message, so an error response appears as an empty list.
        /// </summary>
        public class Root<T> where T : class
        {
            public string code { get; set; }

            public string message { get; set; }

            public T data { get; set; }
        }

        #endregion
    }
}
