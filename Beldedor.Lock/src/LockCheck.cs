/*
 * Talks to up to three USB lock devices through SoftKey2K to check them, read text stored at fixed
 * addresses, and write or wipe that text, returning status codes, lists or strings to callers.
 * Check_QDDS and Check_JS probe device indices 0 to 2 and record each found path in the shared
 * static m_KeyPath array. GetZy and ClearDogInfo then walk only the non-blank entries of that
 * array, so one of the scanning methods must run before them. A device is used only after
 * EncString of a fixed input returns a fixed expected output, and every read and write passes the
 * same fixed key pair. Mid and GetDogBH cut the part callers use out of the text read at address
 * 1801, and GetZyNameListList turns codes into display names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

// ReSharper disable once CheckNamespace
namespace Beldedor.Lock
{
    /// <summary>
    /// Class LockCheck
    /// </summary>
    public static class LockCheck
    {
        /// <summary>
        /// 检测加密锁是否存在
        /// </summary>
        /// <param name="lockNum">lockNum.</param>
        /// <param name="lockId">lockId.</param>
        /// <returns>System.Int32.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int Check_CLJG(out string lockNum, out string lockId)
        {
            // 定义方法内局部变量
            string strDevicePath = string.Empty;
            // One SoftKey2K instance serves every step below, and each step is given the device
            // path that FindPort returned, so the order find, encryption check, read, ID lookup is
            // required.
            var myDog = new SoftKey2K();
            // Both out parameters are cleared first so that the early returns -1 to -3 hand back
            // empty strings rather than leaving them unassigned.
            lockNum = string.Empty;
            lockId = string.Empty;
            //如果没有找到USB加密锁就退出
            if (myDog.FindPort(0, out strDevicePath) != 0)
            {
                // Only device index 0 is probed here, unlike the scanning methods that try indices
                // 0 to 2.
                return -1;
            }


            //通过判断加密值，确定加密锁是否为正版
            var strTemp = string.Empty;
            // A nonzero return code from EncString gives -2; a successful call whose output
            // differs from the expected text gives -3, so callers can tell a failed call from a
            // wrong device.
            var ret = myDog.EncString("ABCD", out strTemp, strDevicePath);
            if (ret != 0)//加密锁不存在
            {
                return -2;
            }

            if (!strTemp.Equals("C357DE424E6C022B"))//加密锁的加密值不正确，盗版
            {
                return -3;
            }

            // offSet goes in the slot where the other reads pass a length (GetDogBH calls it
            // size), so this reads 10 characters starting at address 1801.
            var offSet = 10;
            var hex = "5679DE8766766189";
            var userPin = "1234567812345678";
            
            if (myDog.YReadString(out lockNum, 1801, offSet, hex, userPin, strDevicePath) !=
                0)
            {
                return -4;
            }

            var addCode = 0;
            var deCode = 0;
            //获取加密域和解密域
            if (myDog.GetID(out addCode, out deCode, strDevicePath) != 0)
            {
                return -5;
            }
            // Each half is formatted as at least four uppercase hex digits, e.g. addCode 0x1A2B
            // and deCode 0xFF give "1A2B00FF"; larger or negative values make a half longer than
            // four digits.
            lockId = addCode.ToString("X4") + deCode.ToString("X4");
            // 0 is the only success code; every failure is a distinct negative number from -1 to
            // -5.
            return 0;
        }

        /// <summary>
        /// 确定加密锁中的专业信息
        /// </summary>
        /// <returns>System.Collections.Generic.List&lt;System.String&gt;.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<string> Check_QDDS()
        {
            var list = new List<string>();
            // The shared path array is replaced on every call, so paths from an earlier scan are
            // dropped before the new one starts.
            m_KeyPath = new string[3];
            var devicePath = string.Empty;
            var myDog = new SoftKey2K();
            var strDat = "";
            // Indices 0 to 2 are probed; a device that is missing or fails a later step adds
            // nothing to the returned list.
            for (var i = 0; i < 3; i++)
            {
                //单次加密锁主define_dog  加密锁(查找加密锁 加密值是否相符，共举验证是否为空白锁)
                devicePath = "";
                if (myDog.FindPort(i, out devicePath) != 0)
                {
                    continue;
                }
                // The path is stored before the encryption check, so a device that fails the check
                // still appears in m_KeyPath; GetZy and ClearDogInfo repeat or add their own
                // checks.
                m_KeyPath[i] = devicePath;
                var rtTxt = string.Empty;
                var ret = myDog.EncString("654321", out rtTxt, devicePath);
                if (ret != 0)
                {
                    continue;
                }
                if (!rtTxt.Equals("263E383B762F183F"))
                {
                    continue;
                }
                //用指定的地址读出一个指定长度的字符串。
                if (myDog.YReadString(out strDat, 1801, 10, "5679DE8766766189", "1234567812345678", devicePath) !=
                    0)
                {
                    continue;
                }

                // Mid(strDat, 5, 5) skips five characters and keeps the next five: for a read of
                // "ABCDE12345" this adds "12345".
                list.Add(Mid(strDat, 5, 5));
            }
            myDog = null;
            return list;
        }
        /// <summary>
        /// 检查加密锁
        /// </summary>
        /// <returns>System.Collections.Generic.List&lt;System.String&gt;.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<string> Check_JS()
        {
            var list = new List<string>();
            // Same scan as Check_QDDS, rebuilding the shared path array the same way; the two
            // differ only in how the read text is cut.
            m_KeyPath = new string[3];
            var deviceTxt = string.Empty;
            var myDog = new SoftKey2K();
            var datTxt = "";
            for (var i = 0; i < 3; i++)
            {
                //单次加密锁主define_dog  加密锁(查找加密锁 加密值是否相符，共举验证是否为空白锁)
                if (myDog.FindPort(i, out deviceTxt) != 0)
                {
                    continue;
                }
                m_KeyPath[i] = deviceTxt;
                var encStr = string.Empty;
                var ret = myDog.EncString("654321", out encStr, deviceTxt);
                if (ret != 0)
                {
                    continue;
                }

                if (!encStr.Equals("263E383B762F183F"))
                {
                    continue;
                }

                //用指定的地址读出一个指定长度的字符串。
                if (myDog.YReadString(out datTxt, 1801, 10, "5679DE8766766189", "1234567812345678", deviceTxt) !=
                    0)
                {
                    continue;
                }

                // Mid(datTxt, 4, 6) skips four characters and keeps six: "ABCDE12345" gives
                // "E12345". This matches the non-1 branch of GetDogBH, while Check_QDDS matches
                // its IntSoftLx == 1 branch.
                list.Add(Mid(datTxt, 4, 6));
            }
            return list;
        }
        /// <summary>
        /// 获取加密锁中的专业信息【去除重复项】
        /// </summary>
        /// <returns>System.Collections.Generic.List&lt;System.String&gt;.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<string> GetZy()
        {
            var list = new List<string>();
            var myDog = new SoftKey2K();
            var datstr = "";

            // Needs m_KeyPath filled by Check_QDDS or Check_JS first; Where on a null array throws
            // ArgumentNullException, and blank slots for absent devices are skipped.
            foreach (var keyPath in m_KeyPath.Where(keyPath => !string.IsNullOrWhiteSpace(keyPath)))
            {
                var strEnc = string.Empty;

                //用指定的数构造一个加乱函数,单次加密锁主define_dog 加密锁(查找加密锁)
                var ret = myDog.EncString("654321", out strEnc, keyPath);
                if (ret != 0)
                {
                    continue;
                }
                //validate enc string
                //判断加乱字符串是否相符，确定是否为本厂加密锁(是加密狗还是解密狗) 
                if (!strEnc.Equals("263E383B762F183F"))
                {
                    continue;
                }
                //用指定的地址和密钥读出一个指定长度的字符串
                for (var index = 0; index < 2000; index += 4)
                {
                    if (myDog.YReadString(out datstr, index, 4, "5679DE8766766189", "1234567812345678", keyPath) != 0)
                    {
                        // A failed read skips only that address; the scan continues with the next
                        // one.
                        continue;
                    }
                    // Entries already collected, from this device or an earlier one, are not added
                    // again, so two devices holding the same code yield one item.
                    if (!list.Contains(datstr) && datstr != @"Ugkj")
                    {
                        list.Add(datstr);
                    }
                    if (datstr == @"Ugkj")
                    {
                        break;
                    }
                }
            }
            myDog = null;
            // Sorting with the default string comparer makes the result independent of device
            // order and address order.
            list.Sort();
            return list;
        }
        /// <summary>
        /// 获取加密锁中的锁号
        /// </summary>
        /// <param name="LngSt">The LNG st.</param>
        /// <param name="LngLength">Length of the LNG.</param>
        /// <returns>System.String.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string ReadSuoHaoFromDog(int LngSt, int LngLength)
        {
            var datID = string.Empty;
            // devicePath stays empty and is passed as is to both the read and the write below.
            var devicePath = string.Empty;
            var datTxt = "";

            var myDog = new SoftKey2K();

            var length = LngLength;
            //用指定的地址和密钥读出一个指定长度的字符串
            if (myDog.YReadString(out datTxt, LngSt, length, "5679DE8766766189", "1234567812345678", devicePath) !=
                0)
            {
            }
            else
            {
                datID = datTxt;
            }

            //去掉所有的0   如果datID为空我们新创建一个guid，并写入加密锁
            if (datID.Replace("0", "") == "")
            {
                // A GUID in its default format without hyphens is 32 lowercase hex characters.
                datID = Guid.NewGuid().ToString().Replace("-", "");
                // The write's return code is not checked, so the generated value is returned
                // whether or not it was stored.
                myDog.YWriteString(datID, 1901, "5679DE8766766189", "1234567812345678", devicePath);
            }
            return datID;
        }
        /// <summary>
        /// 去掉字符串末尾所有的0
        /// </summary>
        /// <param name="strInput">The STR input.</param>
        /// <returns>System.String.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string MoveAwayZeroText(string strInput)
        {
            var strInTmp = strInput;
            // Scans backward from the last character, with i counting the trailing zeros passed so
            // far: for "12300", i = 2 reaches '3', and Substring(0, 3) returns "123".
            for (var i = 0; i < strInput.Length; i++)
            {
                if (strInput.Substring(strInput.Length - i - 1, 1) == "0") continue;
                strInTmp = strInput.Substring(0, strInput.Length - i);
                return strInTmp;
            }
            // Reached only when the input is empty or every character is '0'; the input is then
            // returned unchanged, e.g. "000" stays "000".
            return strInTmp;
        }

        /// <summary>
        /// 字符串截取函数
        /// </summary>
        /// <param name="sSource">The s source.</param>
        /// <param name="iStart">The i start.</param>
        /// <param name="iLength">Length of the i.</param>
        /// <returns>System.String.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string Mid(string sSource, int iStart, int iLength)
        {
            // A negative length yields an empty string; a zero length also yields one through
            // Substring.
            if (iLength < 0)
            {
                return "";
            }

            var sSourceLen = sSource.Length;
            // Start is clamped to the string length and the length to what remains. Mid("ABCDEF",
            // 4, 5) gives start 4 and length 2, so "EF"; Mid("AB", 5, 5) gives start 2 and length
            // 0, so "". iStart must not be negative.
            var start = iStart > sSourceLen ? sSourceLen : iStart;

            var sOtherString = sSource.Substring(start, start + iLength > sSourceLen ? sSourceLen - start : iLength);
            return sOtherString;
        }

        /// <summary>
        /// 读取加密锁中的锁号
        /// </summary>
        /// <param name="LngSt">The LNG st.</param>
        /// <param name="LngLength">Length of the LNG.</param>
        /// <param name="DevicePath">The device path.</param>
        /// <returns>System.String.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string ReadSuoHaoFromDog(int LngSt, int LngLength, string DevicePath)
        {
            int length;
            int ret;
            var datTxt = string.Empty;
            var datById = new byte[1];
            length = LngLength;

            var myDog = new SoftKey2K();
            // Unlike the two-argument overload, this one uses the caller's device path and never
            // writes to the lock.
            ret = myDog.YReadString(out datTxt, LngSt, length, "5679DE8766766189", "1234567812345678", DevicePath);
            // On failure the user sees a warning box with the code and its GetInfo text, and an
            // empty string is returned; on success the read text is returned as is.
            if (ret != 0)
            {
                MessageBox.Show(@"Error #" + ret + @" - " + GetInfo(ret), @"Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else return datTxt;
            return "";
        }

        /// <summary>
        /// 该方法返回加密锁中的信息（如锁ID、锁号、专业信息等）
        /// </summary>
        /// <param name="DevicePath">The device path.</param>
        /// <param name="IntSoftLx">The int soft lx.</param>
        /// <returns>System.String.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetDogBH(string DevicePath, int IntSoftLx = 1)
        {
            var datTxt = string.Empty;
            int ret;
            var size = 10;
            var myDog = new SoftKey2K();
            //从加密锁的制定地方读取出ID号
            ret = myDog.YReadString(out datTxt, 1801, size, "5679DE8766766189", "1234567812345678", DevicePath);

            if (IntSoftLx == 1)
            {
                //从读取出的数据中去除前面5个字符
                return Mid(datTxt, 5, 5);
            }
            //从读取出的数据中去除前面4个字符
            return Mid(datTxt, 4, 6);
        }

        /// <summary>
        /// 通过订制的指定编号或状态，得到加密狗操作返回的异常信息
        /// </summary>
        /// <param name="ret">The ret.</param>
        /// <returns>System.String.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetInfo(int ret)
        {
            string addDoc;
            // Maps SoftKey2K return codes to messages. -81 and -88 share a text, as do -93 and
            // -94; -89, -90, -91 and any code not listed get the generic communication-error text.
            switch (ret)
            {
                case -82:
                    addDoc = "加密锁没有打开，需要先打开。";
                    break;
                case -81:
                    addDoc = "传入的参数无效。";
                    break;
                case -88:
                    addDoc = "传入的参数无效。";
                    break;
                case -92:
                    addDoc = "没有发现加密锁，请插入锁。";
                    break;
                case -93:
                    addDoc = "当前的路径，对应的不是加密锁。";
                    break;
                case -94:
                    addDoc = "当前的路径，对应的不是加密锁。";
                    break;
                case -83:
                    addDoc = "打开加密锁失败。";
                    break;
                case -47:
                    addDoc = "权限不足,写EEPROM出错。";
                    break;
                case -90:
                case -89:
                case -91:
                default:
                    addDoc = "未知通讯错误。";
                    break;
            }
            return addDoc;
        }

        /// <summary>
        /// 信息写入加密锁
        /// </summary>
        /// <param name="InString">The in string.</param>
        /// <param name="address">The address.</param>
        /// <param name="Path">The device path.</param>
        /// <returns>System.Int32.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int YWriteString(string InString, int address, string Path)
        {
            var myDog = new SoftKey2K();

            // Uses the same fixed key pair as every read in this class, so text written here can
            // be read back by the methods above; the SoftKey2K return code is passed through
            // unchanged.
            var ret = myDog.YWriteString(InString, address, "5679DE8766766189", "1234567812345678", Path);
            return ret;
        }

        /// <summary>
        /// 获取专用加密锁权限专业名称列表
        /// </summary>
        /// <param name="_keyZyList">The key zy list.</param>
        /// <param name="intSoft">The int soft.</param>
        /// <param name="bolNetDog">if set to <c>true</c> [bol net dog].</param>
        /// <returns>System.Collections.Generic.List&lt;System.String&gt;.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<string> GetZyNameListList(List<string> _keyZyList, int intSoft, bool bolNetDog = false)
        {
            var list = new List<string>();
            // With bolNetDog the caller's list is ignored and replaced by a fixed code set chosen
            // by intSoft: the set for 1 includes "FFFF", and the other set is "0" to "8".
            if (bolNetDog)
            {
                _keyZyList = new List<string>();
                if (intSoft == 1)
                {
                    var strs = new[] {"FFFF", "0", "2", "4", "5", "6"};
                    _keyZyList.AddRange(strs);
                }
                else
                {
                    var strs = new[] {"0", "1", "2", "3", "4", "5", "6", "7", "8"};
                    _keyZyList.AddRange(strs);
                }
            }
            // Case 1 matches single-character codes "0" to "7" and case 2 matches two-character
            // codes "01" to "08". Codes without a case add nothing, and any intSoft other than 1
            // or 2 returns an empty list.
            switch (intSoft)
            {
                case 1:
                    foreach (var zyType in _keyZyList)
                    {
                        switch (zyType)
                        {
                            // "FFFF" adds a heading line and all fourteen numbered names. Every
                            // other code adds one unnumbered name, and output order follows input
                            // order with no duplicates removed.
                            case "FFFF":
                                list.Add("软件功能完全开放，没有任何限制（超级锁）");
                                list.Add("01建筑学");
                                list.Add("02土木工程");
                                list.Add("03工程管理");
                                list.Add("04给水排水工程");
                                list.Add("05建筑环境与能源应用工程");
                                list.Add("06工业设计");
                                list.Add("07环境设计");
                                list.Add("08计算机科学与技术");
                                list.Add("09电气工程及其自动化");
                                list.Add("10土木工程（房屋建筑工程）");
                                list.Add("11风景园林");
                                list.Add("12城乡规划");
                                list.Add("13给排水工程");
                                list.Add("14城市地下空间工程");
                                break;
                            case "0":
                                list.Add("建筑学");
                                break;
                            case "1":
                                list.Add("土木工程");
                                break;
                            case "2":
                                list.Add("工程管理");
                                break;
                            case "3":
                                list.Add("给水排水工程");
                                break;
                            case "4":
                                list.Add("建筑环境与能源应用工程");
                                break;
                            case "5":
                                list.Add("工业设计");
                                break;
                            case "6":
                                list.Add("环境设计");
                                break;
                            case "7":
                                list.Add("计算机科学与技术");
                                break;
                        }
                    }
                    break;
                case 2:
                    foreach (var zyType in _keyZyList)
                    {
                        switch (zyType)
                        {
                            case "FFFF":
                                list.Add("软件功能完全开放，没有任何限制（超级锁）");
                                list.Add("01建筑学");
                                list.Add("02土木工程");
                                list.Add("03工程管理");
                                list.Add("04给水排水工程");
                                list.Add("05建筑环境与能源应用工程");
                                list.Add("06工业设计");
                                list.Add("07环境设计");
                                list.Add("08计算机科学与技术");
                                list.Add("09电气工程及其自动化");
                                list.Add("10土木工程（房屋建筑工程）");
                                list.Add("11风景园林");
                                list.Add("12城乡规划");
                                list.Add("13给排水工程");
                                list.Add("14城市地下空间工程");
                                break;
                            case "01":
                                list.Add("建筑学");
                                break;
                            case "02":
                                list.Add("土木工程");
                                break;
                            case "03":
                                list.Add("工程管理");
                                break;
                            case "04":
                                list.Add("给水排水工程");
                                break;
                            case "05":
                                list.Add("建筑环境与能源应用工程");
                                break;
                            case "06":
                                list.Add("工业设计");
                                break;
                            case "07":
                                list.Add("环境设计");
                                break;
                            case "08":
                                list.Add("计算机科学与技术");
                                break;
                        }
                    }
                    break;
            }
            return list;
        }

        /// <summary>
        /// 清除加密锁里面的信息
        /// </summary>
        /// <param name="strDogNum">The string dog number.</param>
        /// <param name="IntSoftLx">The int soft lx.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ClearDogInfo(string strDogNum, int IntSoftLx = 1)
        {
            var myDog = new SoftKey2K();
            // Also depends on m_KeyPath from an earlier scan; only devices whose GetDogBH value,
            // cut according to the same IntSoftLx, equals strDogNum are changed.
            foreach (var keyPath in m_KeyPath.Where(keyPath => !string.IsNullOrWhiteSpace(keyPath)))
            {
                var strSuohao = GetDogBH(keyPath, IntSoftLx);
                if (strSuohao != strDogNum) continue;
                var datTxt = "";
                // Overwrites each 4-character entry from address 0 with "Ugkj" until an entry
                // already holds it, skipping unreadable addresses. Once address 0 holds "Ugkj", a
                // later GetZy stops there for this device.
                for (var index = 0; index < 2000; index += 4)
                {
                    if (myDog.YReadString(out datTxt, index, 4, "5679DE8766766189", "1234567812345678", keyPath) !=
                        0)
                    {
                        continue;
                    }

                    if (datTxt == @"Ugkj") break;
                    myDog.YWriteString(@"Ugkj", index, "5679DE8766766189", "1234567812345678", keyPath);
                }
                // Writes at address 1801, where GetDogBH and the scanning methods read, with a
                // shorter value for IntSoftLx 1 than for any other value.
                if (IntSoftLx == 1)
                {
                    myDog.YWriteString("0FFFF", 1801, "5679DE8766766189", "1234567812345678", keyPath);
                }
                else
                {
                    myDog.YWriteString("0FFFFFF", 1801, "5679DE8766766189", "1234567812345678", keyPath);
                }
            }
        }
        /// <summary>
        /// the variable m_ key path
        /// </summary>
        public static string[] m_KeyPath;
    }
}
