/*
 * Looks for a hardware protection lock through the CCNetRockey4ND COM object, or, in a 64-bit
 * process, through an external helper. CheckWLS does the main work. It sets m_HID and g_StrWLSHid
 * and records one opened lock number in HandleWLG. FindWLS builds an identifier from m_HID, and
 * CloseDog closes each recorded number and empties the list. In a 64-bit process every method runs
 * Tmp.bin from the startup folder with "deleteHKEY " and reads values back from that same file as
 * INI data, so the COM object is not touched there.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NetRockey4NDCom;

namespace Beldedor.Lock
{
    public class NetRockey
    {
        #region 加密锁变量
        /// <summary>
        /// 读取INI配置项
        /// </summary>
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Lock numbers that CheckWLS opened successfully; CloseDog passes each one to function 4
        /// and then clears the list.
        /// </summary>
        public static List<ushort> HandleWLG = new List<ushort>();
        /// <summary>
        /// 加密锁标记（幽灵狗HID）
        /// </summary>
        public static string g_StrWLSHid = string.Empty;
        /// <summary>
        /// 静态加密锁标记（明文HID）
        /// </summary>
        private static uint m_HID = 0;
        #endregion 加密锁变量结束

        /// <summary>
        /// 查找幽灵狗
        /// </summary>
        /// <returns>返回标记号</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string FindWLS()
        {
            try
            {
                if (Environment.Is64BitProcess)
                {
                    ExeExec(Application.StartupPath + @"\Tmp.bin", "deleteHKEY ");
                    StringBuilder str = new StringBuilder(255);
                    // The helper has already exited, so the file can be read; a missing key yields
                    // the empty default.
                    GetPrivateProfileString("Tag", @"TagInfo", "", str, 255, Application.StartupPath + @"\Tmp.bin");
                    return str.ToString();
                }

                //检查幽灵狗这个锁!
                CheckWLS();
                // The result is the value 1 and m_HID, each padded to at least four hex digits, so
                // m_HID 0x1A2B gives "00011A2B". The return value of CheckWLS is not checked here,
                // so a failed check leaves m_HID unchanged, which is "00010000" before any
                // success.
                return string.Format("{0:X4}{1:X4}", 1, m_HID);
            }
            catch (Exception ex)
            {
                // Any exception, including a missing COM registration, ends in this dialog and an
                // empty identifier.
                MessageBox.Show("程序异常，请检查是否安装加密锁驱动。\n详细：" + ex.Message + "\n程序缺少加密锁驱动 不能运行，请先安装驱动！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// 检查加密锁存在状态（幽灵狗）
        /// </summary>
        /// <returns>true-正常；false-失败</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static bool CheckWLS()
        {
            try
            {
                if (Environment.Is64BitProcess)
                {
                    ExeExec(Application.StartupPath + @"\Tmp.bin", "deleteHKEY ");
                    StringBuilder str = new StringBuilder(255);
                    GetPrivateProfileString("Tag", @"TagStatus", "", str, 255, Application.StartupPath + @"\Tmp.bin");
                    string strStatus = str.ToString();
                    // An empty TagStatus counts as no lock, and TagID is then not read.
                    if (string.IsNullOrEmpty(strStatus))
                    {
                        return false;
                    }

                    GetPrivateProfileString("Tag", @"TagID", "", str, 255, Application.StartupPath + @"\Tmp.bin");
                    g_StrWLSHid = str.ToString();
                    // Convert.ToBoolean accepts "True" or "False" in any letter case; any other
                    // text throws and falls to the catch, which returns false.
                    return Convert.ToBoolean(strStatus);
                }


                byte[] BufInfo = new byte[1000];
                object Buffer = new Object();
                UInt16 DogNum = 0;
                UInt16 P1 = 0;
                UInt16 P2 = 0;
                UInt16 P3 = 0;
                UInt16 P4 = 0;
                UInt32 HID = 0;
                UInt32 HTAPI32 = 0;
                int nCount = 0;
                UInt32[] DogHandle = new uint[32];

                P1 = 50252;
                P2 = 51448;
                P3 = 0;
                P4 = 0;


                CCNetRockey4ND NetRockeyDog = (CCNetRockey4ND)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("73656329-8F2E-42B9-BF97-A0F25F5C4C58")));
                Buffer = BufInfo;


                UInt64 lRet = NetRockeyDog.NetRockey(1, ref DogNum, ref HID, ref HTAPI32, ref P1, ref P2, ref P3, ref P4, ref Buffer);

                if (lRet != 0)
                {
                    //再检查幽灵狗，N02,N03,N09,N10
                    P1 = 14831;
                    P2 = 29915;
                    P3 = 0;
                    P4 = 0;

                    Buffer = BufInfo;
                    lRet = NetRockeyDog.NetRockey(1, ref DogNum, ref HID, ref HTAPI32, ref P1, ref P2, ref P3, ref P4, ref Buffer);
                    if (lRet != 0)
                    {
                        return false;
                    }
                }

                // The first HID found becomes both the stored number and its eight-digit hex text.
                m_HID = HID;
                g_StrWLSHid = HID.ToString("X8").ToUpper();
                DogHandle[nCount] = HID;
                nCount++;
                UInt64 lRet1 = 0;
                // Function 2 is repeated until it returns nonzero, and each success appends the
                // HID it returns.
                while (lRet1 == 0)
                {
                    lRet1 = NetRockeyDog.NetRockey(2, ref DogNum, ref HID, ref HTAPI32, ref P1, ref P2, ref P3, ref P4, ref Buffer);
                    if (lRet1 == 0)
                    {
                        DogHandle[nCount] = HID;
                        nCount++;
                    }
                }

                // Closes the locks recorded by any earlier successful check before the new HIDs
                // are tried.
                CloseDog();

                // Each collected HID is passed to function 3 in turn; the first zero result stores
                // the DogNum set by that call and returns true at once, so later HIDs are not
                // tried.
                for (int i = 0; i < nCount; i++)
                {

                    HID = DogHandle[i];
                    HTAPI32 = 0;
                    lRet1 = NetRockeyDog.NetRockey(3, ref DogNum, ref HID, ref HTAPI32, ref P1, ref P2, ref P3, ref P4, ref Buffer);

                    if (lRet1 == 0)
                    {
                        HandleWLG.Add(DogNum);
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("程序异常，请检查是否安装加密锁驱动。\n详细：" + ex.Message + "\n程序缺少加密锁驱动 不能运行，请先安装驱动！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 检查加密锁关闭（幽灵狗）
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void CloseDog()
        {
            try
            {
                // In a 64-bit process closing only reruns the helper; HandleWLG is left as it is.
                if (Environment.Is64BitProcess)
                {
                    ExeExec(Application.StartupPath + @"\Tmp.bin", "deleteHKEY ");
                    return;
                }
                byte[] _BufInfo = new byte[1000];
                object _Buffer = new Object();
                UInt16 _DogNum = 0;
                UInt16 _P1 = 0;
                UInt16 _P2 = 0;
                UInt16 _P3 = 0;
                UInt16 _P4 = 0;
                UInt32 _HID = 0;
                UInt32 _HTAPI32 = 0;
                UInt32[] _DogHandle = new uint[32];


                _P1 = 0;
                _P2 = 0;
                _P3 = 0;
                _P4 = 0;


                CCNetRockey4ND _NetRockeyDog = (CCNetRockey4ND)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("73656329-8F2E-42B9-BF97-A0F25F5C4C58")));
                _Buffer = _BufInfo;

                // Each recorded number is sent with function 4. Return codes are ignored, and an
                // exception anywhere is swallowed without clearing the list.
                foreach (UInt16 item in HandleWLG)
                {
                    _DogNum = item;
                    UInt64 _lRet = _NetRockeyDog.NetRockey(4, ref _DogNum, ref _HID, ref _HTAPI32, ref _P1, ref _P2, ref _P3, ref _P4, ref _Buffer); //HID 关闭锁 幽灵狗标识符
                }

                HandleWLG.Clear();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 调用外部程序
        /// </summary>
        /// <param name="o">程序</param>
        /// <param name="s">参数</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static void ExeExec(string o, string s)
        {
            // Starts the program and blocks until it exits, so the file reads that follow see its
            // output.
            Process process = Process.Start(o, s);
            if (!process.HasExited)
                process.WaitForExit();
        }
    }
}
