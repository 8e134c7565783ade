/*
 * Finds encryption locks through SoftKey2K and confirms each one by checking that its EncString
 * answer equals ExEnc.enc11bitRuturn. It then reads a lock number, a two-part ID and a list of
 * 4-character permission codes from each confirmed lock. Check_QDDS (and Check_JS through it)
 * probes up to three lock indexes and stores the device paths it finds in the static m_KeyPath
 * array, which GetZy and ClearDogInfo later walk, so one of those checks has to run first.
 * Permission codes are read in 4-character steps until a "^^^^" entry, then turned into menu names
 * by GetNameList or into REG identifiers by CheckZyRegister, with the soft type 1 or 2 choosing
 * the table. The code treats a 0 result from a SoftKey2K call as success and turns any other
 * result into its own return code, a skipped lock or an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Cryptography;

using Microsoft.Win32;
using Beldedor.Lock;



namespace Beldedor.Lock
{
    /// <summary>
    /// lock check
    /// </summary>
    public static class LockCheck
    {
        /// <summary>
        /// Device paths of the locks found by the last Check_QDDS call, indexed by FindPort index 0
        /// to 2; a slot stays null when no lock answered at that index. The field is null until
        /// Check_QDDS runs, and GetZy and ClearDogInfo call Where on it, which throws
        /// ArgumentNullException if neither check has run yet.
        /// </summary>
        public static string[] m_KeyPath;
        /// <summary>
        /// Locks that passed every check in the last Check_QDDS call, each paired with its trimmed
        /// number; it is cleared at the start of each call and is only used to reorder the result
        /// when more than one lock is found.
        /// </summary>
        private static List<LockInfo> lstLock = new List<LockInfo>();
        /// <summary>
        /// Text that Check_QDDS searches with Contains to choose which lock is moved to the front
        /// when several locks are found.
        /// </summary>
        private static string RegTime = "2018-5-25";
        /// <summary>
        /// Lock检查
        /// </summary>
        /// <returns>返回0表示成功，-1表示查找加密锁失败，-2表示加密锁打开通讯失败，-3表示锁不匹配，-4表示编号错，-5表示获取其它信息失败</returns>
        public static int Check_CLJG(out string lockNum, out string lockId)
        {

            // Only the lock at index 0 is checked, and the method stops at the first failing step,
            // so the return code tells which step failed; both out values start empty so they are
            // defined on every early return.
            string strOutKeyPaths = string.Empty;
            SoftKey2K u = new SoftKey2K();
            lockNum = string.Empty;
            lockId = string.Empty;

            //通过程序框架路径来查询锁


            int ret = u.FindPort(0, ref strOutKeyPaths);
            // A nonzero FindPort result means no lock path was returned for index 0, so nothing
            // else is tried.
            if (ret != 0)
            {
                return -1;
            }


            string encOut = string.Empty;

            //  * 注【此函数的功能】用于加密及解密8Bytes
            //  * 注【此函数的功能】用于加密及解密8Bytes
            int retEnc = u.EncString(ExEnc.enc11bit, ref encOut, strOutKeyPaths);
            // A nonzero EncString result gives -2, and an answer that differs from
            // ExEnc.enc11bitRuturn gives -3; only a lock that passes both goes on to the number
            // read.
            if (retEnc != 0)
                return -2;
            else
            {
                if (!encOut.Equals(ExEnc.enc11bitRuturn))
                {
                    return -3;
                }
            }
            int intLxh = 10;
            // Reads 10 characters from position 1801, the same position and length that Check_QDDS
            // and GetDogBH read; unlike those two, this method returns the number untrimmed.
            if (u.YReadString(ref lockNum, 1801, intLxh, "FFFFFFFFFFFFFFFF", "0000000000000000", strOutKeyPaths) != 0)
            {
                return -4;
            }

            int snum1 = 0;
            int snum2 = 0;
            // By this point lockNum has already been filled, so a caller can receive a lock number
            // together with the -5 result.
            if (u.GetID(ref snum1, ref snum2, strOutKeyPaths) != 0)
            {
                return -5;
            }

            // Each half is written as at least four uppercase hex digits, e.g. snum1 = 255 and
            // snum2 = 16 give "00FF0010"; a negative value prints as eight digits, so the ID can
            // be longer than eight characters.
            lockId = snum1.ToString("X4") + snum2.ToString("X4");
            return 0;
        }

        /// <summary>
        /// Lock检查
        /// </summary>
        /// <returns>返回找到的加密锁编号集合</returns>
        public static List<string> Check_QDDS()
        {
            // Start 5 and length 5 keep the last five of the ten characters read at position 1801.
            return Check_QDDS(5, 5);
        }


        /// <summary>
        /// Probes lock indexes 0 to 2 and keeps every lock that passes the same EncString and
        /// number checks as Check_CLJG. For each kept lock it returns Mid(number, intNum1,
        /// intNum2). A lock that fails any step is skipped instead of ending the scan, so the
        /// result can be empty or hold up to three numbers.
        /// </summary>
        public static List<string> Check_QDDS(int intNum1, int intNum2)
        {
            List<string> lst = new List<string>();
            // A fresh array is made on each call, so paths from an earlier call never survive; its
            // size matches the three indexes probed below.
            m_KeyPath = new string[3];
            string strencKeyPaths = string.Empty;
            SoftKey2K u = new SoftKey2K();
            string keyNum = "";


            // Cleared here so that locks from an earlier call never mix with this call's locks.
            lstLock.Clear();
            for (int i = 0; i < 3; i++)
            {
                // Reset for each index so a failed FindPort cannot leave the previous lock's path
                // in place.
                strencKeyPaths = "";
                //通过程序框架路径来查询锁
                int ret = u.FindPort(i, ref strencKeyPaths);
                if (ret != 0)
                {
                    continue;
                }
                // The path is stored as soon as FindPort succeeds, before the EncString and number
                // checks, so m_KeyPath can also hold the path of a lock that is rejected below.
                m_KeyPath[i] = strencKeyPaths;
                string encOut = string.Empty;

                //  * 注【此函数的功能】用于加密及解密8Bytes
                //  * 注【此函数的功能】用于加密及解密8Bytes
                int retEnc = u.EncString(ExEnc.enc11bit, ref encOut, strencKeyPaths);
                if (retEnc != 0)
                {
                    continue;
                }
                if (!encOut.Equals(ExEnc.enc11bitRuturn))
                {
                    continue;
                }

                if (u.YReadString(ref keyNum, 1801, 10, "FFFFFFFFFFFFFFFF", "0000000000000000", strencKeyPaths) != 0)
                {
                    continue;
                }

                // With the defaults 5 and 5, a number "ABCDEFGHIJ" gives "FGHIJ"; Check_JS passes
                // 4 and 6, which gives "EFGHIJ". Mid treats the start as zero-based and clamps it
                // to the string's length.
                string Key = Mid(keyNum, intNum1, intNum2);
                lst.Add(Key);
                lstLock.Add(new LockInfo() { LockKeypath = strencKeyPaths, LockNum = Key });

            }
            u = null;

            // With zero locks or one lock, the list built above is returned as it is; only when
            // there are several locks is it rebuilt from lstLock, possibly in a new order.
            if (lstLock.Count > 1)
            {
                //主锁head.所有节点都不在主锁的放在List.前面。
                GetZy();
                // Takes the first lock whose ListLockNum has an entry contained in RegTime and
                // moves it to index 0; if no lock matches, the scan order 0, 1, 2 is kept.
                LockInfo firstLock = lstLock.FirstOrDefault(d => d.ListLockNum.Any(t => RegTime.Contains(t)));
                if (firstLock != null)
                {
                    lstLock.Remove(firstLock);
                    lstLock.Insert(0, firstLock);
                }
                // lstLock holds the same trimmed numbers as lst, so rebuilding from it can change
                // only the order of the numbers, not the numbers themselves.
                lst = lstLock.Select(d => d.LockNum).ToList();
            }
            return lst;
        }

        /// <summary>
        /// Lock检查
        /// </summary>
        /// <returns>返回找到的加密锁编号集合</returns>
        public static List<string> Check_JS()
        {
            // Same scan as Check_QDDS(), but six characters starting at index 4 instead of five
            // starting at index 5.
            return Check_QDDS(4, 6);
        }

        /// <summary>
        /// Collects the permission codes of every lock path in m_KeyPath into one list. Each path
        /// is checked again with EncString before its codes are read, and a lock that fails the
        /// check adds nothing.
        /// </summary>
        public static List<string> GetZy()
        {
            List<string> lstResult = new List<string>();
            SoftKey2K u = new SoftKey2K();
            string sHexString = "";

            // Null or blank slots, left where FindPort failed, are skipped.
            foreach (string keyPath in m_KeyPath.Where(d => !string.IsNullOrWhiteSpace(d)))
            {
                string encOut = string.Empty;

                //  * 注【此函数的功能】用于加密及解密8Bytes
                //  * 注【此函数的功能】用于加密及解密8Bytes
                int retEnc = u.EncString(ExEnc.enc11bit, ref encOut, keyPath);
                if (retEnc != 0) continue;

                if (!encOut.Equals(ExEnc.enc11bitRuturn)) continue;

                int intZYWz = 0;//专用读写区.开始位置
                // Reads 4 characters at a time from position 0 to just below 2000, so there are at
                // most 500 reads per lock. A failed read skips only that 4-character slot, a
                // "^^^^" entry ends the scan for this lock, and a code already taken from another
                // lock is not added again.
                while (intZYWz < 2000)
                {
                    if (u.YReadString(ref sHexString, intZYWz, 4, "FFFFFFFFFFFFFFFF", "0000000000000000", keyPath) != 0)
                    {
                        intZYWz = intZYWz + 4;
                        continue;
                    }

                    //判断是否有专用节点字符串.如果有则添加
                    if (lstResult.Contains(sHexString) == false && sHexString != "^^^^")
                    {
                        lstResult.Add(sHexString);
                    }
                    //判断是否已到指定节点
                    if (sHexString == "^^^^") break;
                    intZYWz = intZYWz + 4;
                }

            }

            u = null;
            // Sorted with the default string comparer, so the order does not depend on which lock
            // or position a code came from.
            lstResult.Sort();
            return lstResult;
        }

        /// <summary>
        /// 从锁中读出锁号
        /// </summary>
        /// <returns></returns>
        public static string ReadSuoHaoFromDog(int LngSt, int LngLength)
        {

            // Reads LngLength characters from position LngSt; if the read fails, SsHHMM stays
            // empty and is handled like an all-zero value below.
            string SsHHMM = string.Empty;
            string sHexString = string.Empty;
            //************
            //从锁中读取加密狗的识别码
            int intret;
            int intZYWz;    //专用读写区.开始位置
            //字符分割，加密狗内容Read 开始位置
            intZYWz = LngSt;
            //字符分割，加密狗内容Read 从开始位置，读取的长度
            int intDataLen;
            string sHexString1;


            sHexString1 = "";

            //从next start地址读，length 长度读出
            intDataLen = LngLength;
            sHexString = "";

            SoftKey2K u = new SoftKey2K();
            // An empty string is passed as the device path here, unlike the three-argument
            // overload, which takes DevicePath from the caller.
            intret = u.YReadString(ref sHexString, intZYWz, intDataLen, "FFFFFFFFFFFFFFFF", "0000000000000000", sHexString1);
            if (intret == 0)
            {
                SsHHMM = sHexString;
            }

            // An empty value and an all-zero value both count as unset: "000000" becomes "" after
            // Replace. A new 32-character hex string made from a GUID is then written at position
            // 1901, not at LngSt, and is returned whatever YWriteString returns.
            if (SsHHMM.Replace("0", "") == "")
            {
                SsHHMM = Guid.NewGuid().ToString().Replace("-", "");
                u.YWriteString(SsHHMM, 1901, "FFFFFFFFFFFFFFFF", "0000000000000000", sHexString1);
            }

            return SsHHMM;
        }

        /// <summary>
        /// 去掉后面的０
        /// </summary>
        /// <param name="strInput"></param>
        /// <returns></returns>
        public static string MoveAwayZeroText(string strInput)
        {
            // Walks backwards from the last character and cuts just after the first character that
            // is not "0", e.g. "12300" gives "123". A string of only zeros, or an empty string,
            // comes back unchanged because the loop never finds such a character.
            string strReturn = strInput;
            for (int i = 0; i < strInput.Length; i++)
            {
                if (strInput.Substring(strInput.Length - i - 1, 1) != "0")
                {
                    strReturn = strInput.Substring(0, strInput.Length - i);
                    return strReturn;
                }
            }
            return strReturn;
        }

        /// <summary>
        /// 从指定位置截取指定长度字符串
        /// </summary>
        /// <param name="sSource">源字符串</param>
        /// <param name="iStart">起始点</param>
        /// <param name="iLength">截取长度</param>
        /// <returns></returns>
        public static String Mid(String sSource, int iStart, int iLength)
        {
            // 如果截取长度小于0，返回空。
            if (iLength < 0)
                return ("");

            // 如果情况为：起始点大于源字符串长度，则起始点设置为源字符串最后一个索引处
            int iStart1 = iStart > sSource.Length ? sSource.Length : iStart;
            // 如果情况为：起始点加截取长度要大于源字符串长度，则截取长度，设置为源字符串长度减起始点。否则，截取长度设置为源字符串长度。
            return sSource.Substring(iStart1, ((iStart1 + iLength) > sSource.Length ? (sSource.Length - iStart1) : iLength));
        }

        /// <summary>
        /// 从锁中读出锁号
        /// </summary>
        /// <param name="LngSt"></param>
        /// <param name="LngLength"></param>
        /// <param name="DevicePath"></param>
        /// <returns></returns>
        public static string ReadSuoHaoFromDog(int LngSt, int LngLength, string DevicePath)
        {

            // Does the same read as the two-argument overload, but against the given DevicePath
            // and without writing anything back.
            int intret, intZYWz, intDataLen;
            string sHexString;
            byte[] encOut = new byte[1];
            intZYWz = LngSt;
            intDataLen = LngLength;
            sHexString = string.Empty;
            SoftKey2K u = new SoftKey2K();
            intret = u.YReadString(ref sHexString, intZYWz, intDataLen, "FFFFFFFFFFFFFFFF", "0000000000000000", DevicePath);
            // On failure a modal message box shows the error code and GetInfo's text, and "" is
            // returned, so a caller sees the same result for a failed read as for an empty value.
            if (intret != 0)
            {
                //阅读失败
                MessageBox.Show("系统安全验证失败。\n错误代码 [" + intret.ToString() + "]\n" + GetInfo(intret), "试用版", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return "";
            }

            return sHexString;
        }

        /// <summary>
        /// Dog获取编码
        /// </summary>
        /// <param name="DevicePath">加密锁路径</param>
        /// <param name="IntSoftLx">1为税控，2为常规</param>
        /// <returns></returns>
        public static string GetDogBH(string DevicePath, int IntSoftLx = 1)
        {
            // Reads the same 10 characters at position 1801 as Check_QDDS and trims them the same
            // way. For IntSoftLx 1 the result matches Check_QDDS(), and for any other value it
            // matches Check_JS(). ClearDogInfo compares this result with the number it is given.
            string sHexString = string.Empty;
            int intret;
            int intDataLen = 10;
            SoftKey2K u = new SoftKey2K();
            // The read result is not used; if the read fails, sHexString stays "", and Mid returns
            // "" because both the start and the length clamp to 0.
            intret = u.YReadString(ref sHexString, 1801, intDataLen, "FFFFFFFFFFFFFFFF", "0000000000000000", DevicePath);
            if (IntSoftLx == 1)
            {
                return Mid(sHexString, 5, 5);
            }
            else
            {
                return Mid(sHexString, 4, 6);
            }
        }

        /// <summary>
        /// 计算函数返回值
        /// </summary>
        /// <param name="ret"></param>
        /// <returns></returns>
        public static string GetInfo(int ret)
        {
            // Maps SoftKey2K error codes to messages. -81 and -88 share one text, and so do -93
            // and -94. Any code not listed, including 0, gets the generic failure text.
            string outInfo = string.Empty;
            switch (ret)
            {
                case -82:
                    outInfo = "通讯读写异常。";
                    break;
                case -81:
                    outInfo = "没有计算机没有找到加密锁。";
                    break;
                case -88:
                    outInfo = "没有计算机没有找到加密锁。";
                    break;
                case -92:
                    outInfo = "加密锁操作超长。";
                    break;
                case -93:
                    outInfo = "加密锁操作权限错误。";
                    break;
                case -94:
                    outInfo = "加密锁操作权限错误。";
                    break;
                case -83:
                    outInfo = "加密锁写地址错误。";
                    break;
                case -47:
                    outInfo = "该计算没有安装服务器版本驱动程序。请去下载软加密H6驱动程序（HL0009）。";
                    break;
                default:
                    outInfo = "加密锁信息获取失败。";
                    break;

            }
            return outInfo;
        }

        /// <summary>
        /// WriteSoftKeyInfo 将洗车中心信息写入加密狗指定区域
        /// </summary>
        /// <param name="InString">要写入的字符串信息</param>
        /// <param name="address">要写入数据加密锁中起始位置</param>
        /// <returns></returns>
        public static int YWriteString(string InString, int address, string Path)
        {
            // Returns SoftKey2K's result unchanged, so 0 means success here as it does elsewhere
            // in this class.
            SoftKey2K u = new SoftKey2K();
            return u.YWriteString(InString, address, "FFFFFFFFFFFFFFFF", "0000000000000000", Path);
        }

        /// <summary>
        /// 获取专用节点集合
        /// </summary>
        /// <param name="_keyZyList"></param>
        /// <param name="intSoft"></param>
        /// <returns></returns>
        public static List<string> GetZyNameListList(List<string> _keyZyList, int intSoft)
        {
            // Passes straight through to GetNameList without adding any codes to the list.
            return GetNameList(_keyZyList, intSoft);
        }

        public static List<string> GetWebZyNameList(List<string> _keyZyList, int intSoft)
        {
            // The fixed codes are appended to the caller's list in place, so the caller sees them
            // afterwards and a second call adds them again. Any intSoft other than 1 takes the
            // second set, but GetNameList only has a table for 2.
            if (intSoft == 1)
            {
                string[] tem = { "000B", "000C", "000D", "000E", "000F", "0010" };
                _keyZyList.AddRange(tem);
            }
            else
            {
                string[] tem = { "0011", "0012", "0013", "0014", "0015", "0016", "0017", "0018", "0019" };
                _keyZyList.AddRange(tem);
            }

            return GetNameList(_keyZyList, intSoft);
        }
        /// <summary>
        /// Follows the same pattern as GetWebZyNameList with three newer codes for each soft type;
        /// the else branch again covers every intSoft other than 1.
        /// </summary>
        public static List<string> GetWebZyNameList_New2021(List<string> _keyZyList, int intSoft)
        {
            if (intSoft == 1)
            {
                string[] tem = { "0027", "0028", "0029" };//商户预约+ 预约
                _keyZyList.AddRange(tem);
            }
            else
            {
                string[] tem = { "002A", "002B", "002C" };//商户预约+ 预约
                _keyZyList.AddRange(tem);
            }

            return GetNameList(_keyZyList, intSoft);
        }
        /// <summary>
        /// 判断权限。是否是商戶
        /// </summary>
        /// <param name="_keyZyList"></param>
        /// <param name="intSoft"></param>
        /// <returns></returns>
        public static bool IsHasSjdbZy(List<string> _keyZyList, int intSoft)
        {
            // Soft type 1 looks for "002E" and type 2 looks for "002D"; any other type, or an
            // empty list, gives false.
            switch (intSoft)
            {
                case 1:
                    if (_keyZyList.Contains("002E"))
                    {
                        return true;
                    }
                    break;
                case 2:
                    if (_keyZyList.Contains("002D"))
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// 初始化转换权限
        /// </summary>
        /// <param name="_keyZyList"></param>
        /// <param name="h"></param>
        /// <returns></returns>
        private static List<string> GetNameList(List<string> _keyZyList, int h)
        {
            // The capacity is only a starting size; one code can add several names, so the list
            // may grow past it.
            List<string> result = new List<string>(_keyZyList.Count);
            // Codes are mapped in the order they appear in _keyZyList. A code with no case adds
            // nothing, and so does every code when h is not 1 or 2. Names are not de-duplicated,
            // so "0017" and "0011" together add the same name twice.
            switch (h)
            {
                case 1:
                    foreach (string item in _keyZyList)
                    {
                        switch (item)
                        {
                            case "000B":
                                {
                                    result.AddRange(new string[] { "销售/退货", "收银明细", "挂单管理", "售价修改" });
                                    break;
                                }
                            case "000C":
                                {
                                    result.AddRange(new string[] { "收银查询", "退货查询" });
                                    break;
                                }
                            case "000D":
                                {
                                    result.AddRange(new string[] { "库存查询", "品类统计", "商品库存查询" });
                                    break;
                                }
                            case "000E":
                                {
                                    result.AddRange(new string[] { "员工提成统计" });
                                    break;
                                }
                            case "0010":
                                {
                                    result.AddRange(new string[] { "收银汇总", "销售统计", "利润汇总" });
                                    break;
                                }
                            case "0002":
                                {
                                    result.AddRange(new string[] { "商品报损查询" });
                                    break;
                                }
                            case "0003":
                                {
                                    result.AddRange(new string[] { "两卡互转" });
                                    break;
                                }
                            case "0004":
                                {
                                    result.AddRange(new string[] { "会员作废" });
                                    break;
                                }
                            case "0005":
                                {
                                    result.AddRange(new string[] { "年卡续费" });
                                    break;
                                }
                            case "013A":
                                {
                                    result.AddRange(new string[] { "会员管理" });
                                    break;
                                }
                            case "0027":
                                {
                                    result.AddRange(new string[] { "销售提成统计" });
                                    break;
                                }
                            case "0028":
                                {
                                    result.AddRange(new string[] { "销售查询" });
                                    break;
                                }
                            case "0029":
                                {
                                    result.AddRange(new string[] { "销售汇总" });
                                    break;
                                }
                            case "000F":
                                {
                                    result.AddRange(new string[] { "应用设置" });
                                    break;
                                }
                        }
                    }
                    break;
                // Type 2 uses its own codes for the same names as type 1, e.g. "0014" here and
                // "000E" under type 1 each add the same single name.
                case 2:
                    foreach (string item in _keyZyList)
                    {
                        switch (item)
                        {
                            case "0011":
                                {
                                    result.AddRange(new string[] { "收银明细" });
                                    break;
                                }
                            case "0012":
                                {
                                    result.AddRange(new string[] { "退货查询" });
                                    break;
                                }
                            case "0013":
                                {
                                    result.AddRange(new string[] { "品类统计" });
                                    break;
                                }
                            case "0017":
                                {
                                    result.AddRange(new string[] { "销售/退货", "收银明细", "挂单管理", "售价修改" });
                                    break;
                                }
                            case "0018":
                                {
                                    result.AddRange(new string[] { "收银查询", "退货查询" });
                                    break;
                                }
                            case "0019":
                                {
                                    result.AddRange(new string[] { "库存查询", "品类统计", "商品库存查询" });
                                    break;
                                }
                            case "0014":
                                {
                                    result.AddRange(new string[] { "员工提成统计" });
                                    break;
                                }
                            case "0016":
                                {
                                    result.AddRange(new string[] { "收银汇总", "销售统计", "利润汇总" });
                                    break;
                                }
                            case "0006":
                                {
                                    result.AddRange(new string[] { "商品报损查询" });
                                    break;
                                }
                            case "0007":
                                {
                                    result.AddRange(new string[] { "两卡互转" });
                                    break;
                                }
                            case "000A":
                                {
                                    result.AddRange(new string[] { "会员作废" });
                                    break;
                                }
                            case "0025":
                                {
                                    result.AddRange(new string[] { "年卡续费" });
                                    break;
                                }
                            case "0026":
                                {
                                    result.AddRange(new string[] { "会员管理" });
                                    break;
                                }
                            case "002A":
                                {
                                    result.AddRange(new string[] { "销售提成统计" });
                                    break;
                                }
                            case "002B":
                                {
                                    result.AddRange(new string[] { "销售查询" });
                                    break;
                                }
                            case "002C":
                                {
                                    result.AddRange(new string[] { "销售汇总" });
                                    break;
                                }
                            case "0015":
                                {
                                    result.AddRange(new string[] { "应用设置" });
                                    break;
                                }
                        }
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// 清除狗信息.
        /// </summary>
        public static void ClearDogInfo(string strDogNum, ref bool IsHasClearDog, int IntSoftLx)
        {
            // Works only on the paths in m_KeyPath, so Check_QDDS must have run first. It acts on
            // the first lock whose GetDogBH number equals strDogNum, and it leaves IsHasClearDog
            // as it was when no lock matches.
            SoftKey2K u = new SoftKey2K();
            bool IsClearDog = true;
            foreach (string keyPath in m_KeyPath.Where(d => !string.IsNullOrWhiteSpace(d)))
            {
                string strBhDog = GetDogBH(keyPath, IntSoftLx);
                if (strBhDog == strDogNum)//判断狗序列是否相同
                {
                    //判断狗权限是否设置
                    string sHexString = "";
                    int intZYWz = 0;//专用读写区.开始位置
                    // First pass: reads codes from position 0 up to the "^^^^" entry and refuses
                    // the clear if, for type 1, any code does not start with "0001", or, for any
                    // other type, any code does start with "0001". For example, type 1 with codes
                    // "0001" then "000B" is refused at "000B".
                    while (intZYWz < 2000)
                    {
                        if (u.YReadString(ref sHexString, intZYWz, 4, "FFFFFFFFFFFFFFFF", "0000000000000000", keyPath) != 0)
                        {
                            intZYWz = intZYWz + 4;
                            continue;
                        }
                        //判断权限是否已经设置.
                        if (sHexString == "^^^^")
                        {
                            break;
                        }
                        if (IntSoftLx == 1)
                        {
                            if (YDogType(sHexString) == false)
                            {
                                IsClearDog = false;
                                break;
                            }
                        }
                        else
                        {
                            if (YDogType(sHexString) == true)
                            {
                                IsClearDog = false;//如果权限已经有设置了。那么就不让清零了。
                                break;
                            }
                        }
                        intZYWz = intZYWz + 4;
                    }
                    //设置清除标识
                    sHexString = "";
                    // Set before anything is written, so true means the clearing below goes ahead
                    // for this lock.
                    IsHasClearDog = IsClearDog;

                    if (IsClearDog == false)
                    {
                        return;
                    }
                    //开始位置
                    intZYWz = 0;
                    // Second pass: overwrites each code from position 0 with "^^^^" until it
                    // reaches the existing "^^^^" entry. A failed read skips that slot without
                    // writing, and the write results are not checked.
                    while (intZYWz < 2000)
                    {
                        if (u.YReadString(ref sHexString, intZYWz, 4, "FFFFFFFFFFFFFFFF", "0000000000000000", keyPath) != 0)
                        {
                            intZYWz = intZYWz + 4;
                            continue;
                        }
                        //判断权限是否已经设置.
                        if (sHexString == "^^^^")
                        {
                            break;
                        }
                        u.YWriteString("^^^^", intZYWz, "FFFFFFFFFFFFFFFF", "0000000000000000", keyPath);
                        intZYWz = intZYWz + 4;
                    }
                    // Finally writes a fixed 4-character value, chosen by soft type, at position
                    // 1801, the start of the area GetDogBH reads the lock number from.
                    if (IntSoftLx == 1)
                    {
                        u.YWriteString("SH01", 1801, "FFFFFFFFFFFFFFFF", "0000000000000000", keyPath);
                    }
                    else
                    {
                        u.YWriteString("XGP8", 1801, "FFFFFFFFFFFFFFFF", "0000000000000000", keyPath);
                    }
                    // Only the first lock whose number matches is handled; any other matching lock
                    // is left as it is.
                    break;
                }
            }
        }

        /// <summary>
        /// 判断这个狗的权限类型
        /// </summary>
        /// <param name="sHexString">狗HASH</param>
        private static bool YDogType(string sHexString)
        {
            // True only for codes that begin with "0001"; ClearDogInfo blocks on true for one soft
            // type and on false for the other.
            if (sHexString.StartsWith("0001") == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取专用节点对应的注册项
        /// </summary>
        /// <param name="_keyZyList"></param>
        /// <param name="intSoft"></param>
        /// <returns></returns>
        public static List<string> CheckZyRegister(List<string> _keyZyList, int intSoft)
        {
            // Maps each code to REG identifiers. Several codes share one target, so a type 1 list
            // holding both "000B" and "0027" gives REG01 and REG02 twice, and codes such as "0003"
            // or "013A" add nothing.
            List<string> result = new List<string>();
            switch (intSoft)
            {
                case 1:
                    foreach (string item in _keyZyList)
                    {
                        switch (item)
                        {
                            case "000B":
                            case "0027":
                            case "000F":
                                {
                                    result.AddRange(new string[] { "REG01", "REG02" });
                                    break;
                                }
                            case "000C":
                            case "0028":
                                {
                                    result.AddRange(new string[] { "REG03" });
                                    break;
                                }
                            case "000D":
                            case "0029":
                                {
                                    result.AddRange(new string[] { "REG04" });
                                    break;
                                }
                            case "000E":
                                {
                                    result.AddRange(new string[] { "REG05" });
                                    break;
                                }
                            case "0010":
                                {
                                    result.AddRange(new string[] { "REG06", "REG07", "REG08" });
                                    break;
                                }
                            case "0002":
                                {
                                    result.AddRange(new string[] { "REG09" });
                                    break;
                                }
                            case "0005":
                                {
                                    result.AddRange(new string[] { "REG10", "REG11" });
                                    break;
                                }
                        }
                    }
                    break;
                // Type 2 uses the same targets with its own codes, and any intSoft other than 1 or
                // 2 returns an empty list.
                case 2:
                    foreach (string item in _keyZyList)
                    {
                        switch (item)
                        {
                            case "0011":
                            case "002A":
                            case "0017":
                            case "0015":
                                {
                                    result.AddRange(new string[] { "REG01", "REG02" });
                                    break;
                                }
                            case "0012":
                            case "002B":
                            case "0018":
                                {
                                    result.AddRange(new string[] { "REG03" });
                                    break;
                                }
                            case "0013":
                            case "002C":
                            case "0019":
                                {
                                    result.AddRange(new string[] { "REG04" });
                                    break;
                                }
                            case "0014":
                                {
                                    result.AddRange(new string[] { "REG05" });
                                    break;
                                }
                            case "0016":
                                {
                                    result.AddRange(new string[] { "REG06", "REG07", "REG08" });
                                    break;
                                }
                            case "0006":
                                {
                                    result.AddRange(new string[] { "REG09" });
                                    break;
                                }
                            case "0025":
                                {
                                    result.AddRange(new string[] { "REG10", "REG11" });
                                    break;
                                }
                        }
                    }
                    break;
            }
            return result;
        }
    }
}
