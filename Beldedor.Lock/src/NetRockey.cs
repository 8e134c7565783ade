/*
 * Finds a network Rockey lock, records its hardware ID and which lock kinds answer, and keeps the
 * results in static fields that other code reads. CheckWLS takes one of two routes. A 64-bit
 * process runs RockeyShell.exe and reads the outcome from RockeyHid.ini, while a 32-bit process
 * talks to the lock directly through the NetRockey4ND COM object. Handles gained on the 32-bit
 * route go into HandleWLG, which CloseDog later walks with command 4 and then empties. FindWLS
 * formats the ID that CheckWLS stored, so CheckWLS must run first for it to hold a value.
 */
namespace Beldedor.Lock
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    public class NetRockey
    {
        /// <summary>
        /// Handles that succeeded with command 3 in CheckWLS, each stored once; CloseDog consumes
        /// and clears them.
        /// </summary>
        public static List<ushort> HandleWLG = new List<ushort>();
        /// <summary>
        /// Hardware ID as text, empty until CheckWLS sets it. On the 32-bit route it is the
        /// uppercase hex of the first lock found; on the 64-bit route it is the raw WebLockHID
        /// value from the INI.
        /// </summary>
        public static string g_StrWLSHid = string.Empty;
        private static uint StrWLSHid = 0;
        /// <summary>
        /// Both flags are reset to false at the start of each CheckWLS call and set only by that
        /// call.
        /// </summary>
        public static bool g_IsOldWebDog = false;
        public static bool g_IsNew2021WebDog = false;

        /// <summary>
        /// Reads a key from an INI file into retVal, writing the given default when the key is
        /// missing; callers pass an empty default and test the result with IsNullOrEmpty.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        public static string FindWLS()
        {
            try
            {
                // Id.WLS receives 1 and the stored ID as format arguments; a format error lands in
                // the catch, which shows a message and returns an empty string.
                string findWLS = string.Format(Id.WLS, 1, g_StrWLSHid);

                return findWLS;
            }
            catch (Exception e)
            {
                MessageBox.Show("错误：" + e.Message + "。\n", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }

        public static bool CheckWLS()
        {
            try
            {
                if (System.Environment.Is64BitProcess)
                {
                    g_IsNew2021WebDog = false;
                    g_IsOldWebDog = false;

                    // The helper is started with "Hidden" and waited on, so RockeyHid.ini is
                    // written before the keys below are read.
                    UpdateINI(Application.StartupPath + "\\RockeyShell.exe", "Hidden");

                    StringBuilder temp = new StringBuilder(255);
                    GetPrivateProfileString("Lock", "LockInstalled", "", temp, 255, Application.StartupPath + "\\RockeyHid.ini");
                    string str_Result = temp.ToString();

                    // A missing or empty LockInstalled key means no lock, so false is returned
                    // before the other keys are read.
                    if (string.IsNullOrEmpty(str_Result))
                    {
                        return false;
                    }
                    GetPrivateProfileString("Lock", "WebLockEnableNew", "", temp, 255, Application.StartupPath + "\\RockeyHid.ini");
                    str_Result = temp.ToString();
                    if (!string.IsNullOrEmpty(str_Result))
                    {
                        // bool.Parse accepts only "true" or "false", case-insensitive; any other
                        // text throws, and the outer catch shows the message and returns false.
                        g_IsNew2021WebDog = bool.Parse(str_Result);
                    }

                    GetPrivateProfileString("Lock", "WebLockEnableOld", "", temp, 255, Application.StartupPath + "\\RockeyHid.ini");
                    str_Result = temp.ToString();
                    if (!string.IsNullOrEmpty(str_Result))
                    {
                        g_IsOldWebDog = bool.Parse(str_Result);
                    }

                    GetPrivateProfileString("Lock", "WebLockHID", "", temp, 255, Application.StartupPath + "\\RockeyHid.ini");
                    g_StrWLSHid = temp.ToString();

                    return bool.Parse(str_Result);
                }
                else
                {
                    // The 32-bit route rebuilds the handle list and both flags from scratch on
                    // each call.
                    HandleWLG.Clear();

                    g_IsNew2021WebDog = false;
                    g_IsOldWebDog = false;
                    byte[] TestData = new byte[1000];
                    object TestBuff = new object();
                    ushort rekey_handle = 0;
                    ushort lp1 = 0;
                    ushort lp2 = 0;
                    ushort p3 = 0;
                    ushort p4 = 0;
                    uint lp5 = 0;
                    uint lp6 = 0;
                    int n = 0;
                    uint[] WLSHid = new uint[32];

                    lp1 = 0xC44C;
                    lp2 = 0xC8F8;
                    p3 = 0;
                    p4 = 0;
                    //获取设备数量
                    NetRockey4NDCom.CCNetRockey4ND obj = (NetRockey4NDCom.CCNetRockey4ND)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("2454DF4F-ACB7-4C90-AC97-A76DCE96C2A4")));
                    TestBuff = TestData;

                    //验证密钥
                    ulong nResult = obj.NetRockey(1, ref rekey_handle, ref lp5, ref lp6, ref lp1, ref lp2, ref p3, ref p4, ref TestBuff);

                    // If command 1 fails with the first constant pair in lp1 and lp2, the second
                    // pair is tried with the same buffer; if both fail, false is returned.
                    if (nResult != 0)
                    {
                        lp1 = 0x39EF;
                        lp2 = 0x74DB;
                        p3 = 0;
                        p4 = 0;
                        TestBuff = TestData;
                        nResult = obj.NetRockey(1, ref rekey_handle, ref lp5, ref lp6, ref lp1, ref lp2, ref p3, ref p4, ref TestBuff);

                        if (nResult != 0)
                        {
                            return false;
                        }
                    }

                    // After a successful command 1, lp5 holds the first ID. It is kept raw in
                    // StrWLSHid and as hex text; for example, 0x1A2B becomes "1A2B".
                    StrWLSHid = lp5;
                    g_StrWLSHid = StrWLSHid.ToString("X").ToUpper();
                    WLSHid[n] = StrWLSHid;
                    n++;
                    nResult = 0;
                    // Command 2 repeats until it returns nonzero, and each success adds another
                    // lp5 to WLSHid. The array holds 32 IDs, so a 33rd would throw into the catch.
                    while (nResult == 0)
                    {
                        nResult = obj.NetRockey(2, ref rekey_handle, ref lp5, ref lp6, ref lp1, ref lp2, ref p3, ref p4, ref TestBuff);
                        if (nResult == 0)
                        {
                            WLSHid[n] = lp5;
                            n++;
                        }
                    }
                    // HandleWLG was emptied on entry, so this call sends command 4 to no handle at
                    // this point.
                    CloseDog();
                    // For each ID, command 3 is tried with lp6 = 0 until some ID succeeds, setting
                    // g_IsOldWebDog, and with lp6 = 3 until some ID succeeds, setting
                    // g_IsNew2021WebDog.
                    for (int i = 0; i < n; i++)
                    {
                        // lp5 and lp6 are reset on each pass because the call can change them
                        // through ref.
                        lp5 = WLSHid[i];
                        lp6 = 0;
                        if (!g_IsOldWebDog)
                        {
                            nResult = obj.NetRockey(3, ref rekey_handle, ref lp5, ref lp6, ref lp1, ref lp2, ref p3, ref p4, ref TestBuff);
                            if (nResult == 0)
                            {
                                g_IsOldWebDog = true;
                                if (!HandleWLG.Contains(rekey_handle)) HandleWLG.Add(rekey_handle);
                            }
                        }
                        lp6 = 3;
                        if (!g_IsNew2021WebDog)
                        {
                            nResult = obj.NetRockey(3, ref rekey_handle, ref lp5, ref lp6, ref lp1, ref lp2, ref p3, ref p4, ref TestBuff);
                            if (nResult == 0)
                            {
                                g_IsNew2021WebDog = true;
                                if (!HandleWLG.Contains(rekey_handle)) HandleWLG.Add(rekey_handle);
                            }
                        }
                    }

                    // Either lock kind answering counts as found.
                    if (g_IsOldWebDog || g_IsNew2021WebDog)
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("错误：" + e.Message + "。\n", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        public static void CloseDog(bool Is64Sys = false)
        {
            try
            {
                if (System.Environment.Is64BitProcess)
                {
                    // In a 64-bit process, closing is left entirely to the helper run with
                    // "HiddenClose"; HandleWLG is not touched.
                    UpdateINI(Application.StartupPath + "\\RockeyShell.exe", "HiddenClose");
                }
                else
                {
                    // When Is64Sys is set, CheckWLS runs first to refill HandleWLG before it is
                    // walked. CheckWLS calls CloseDog without this flag, so the two do not
                    // recurse.
                    if (Is64Sys)
                    {
                        CheckWLS();
                    }
                    byte[] TestData = new byte[1000];
                    object TestBuff = new object();
                    ushort rekey_handle = 0;
                    ushort lp1 = 0;
                    ushort lp2 = 0;
                    ushort p3 = 0;
                    ushort p4 = 0;
                    uint lp5 = 0;
                    uint lp6 = 0;
                    uint[] WLSHid = new uint[32];

                    lp1 = 0;
                    lp2 = 0;
                    p3 = 0;
                    p4 = 0;
                    NetRockey4NDCom.CCNetRockey4ND obj = (NetRockey4NDCom.CCNetRockey4ND)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("2454DF4F-ACB7-4C90-AC97-A76DCE96C2A4")));
                    TestBuff = TestData;

                    foreach (ushort h in HandleWLG)
                    {
                        rekey_handle = h;
                        ulong nResult = obj.NetRockey(4, ref rekey_handle, ref lp5, ref lp6, ref lp1, ref lp2, ref p3, ref p4, ref TestBuff);
                    }
                    // The list is cleared after the loop so a later close does not send command 4
                    // to the same handles again. Every exception in this method is swallowed, so
                    // callers get no sign of failure.
                    HandleWLG.Clear();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts the executable with the given argument and blocks until it exits, so anything the
        /// process writes is finished before the caller continues.
        /// </summary>
        private static void UpdateINI(string FileStartupPath, string Extension)
        {
            Process p = Process.Start(FileStartupPath, Extension);
            if (!p.HasExited) p.WaitForExit();
        }
    }
}
