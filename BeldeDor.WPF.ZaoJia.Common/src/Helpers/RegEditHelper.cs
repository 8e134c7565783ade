/*
 * Reads, writes, deletes and tests registry entries under one subkey of SOFTWARE, whose path is
 * fixed per instance by the constructor. Most methods work in HKEY_LOCAL_MACHINE; one read goes to
 * HKEY_CURRENT_USER. Each call opens SOFTWARE and the subkey again, so no key handle is kept
 * between calls.
 */
using System;
using Microsoft.Win32;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    /// 注册表操作类
    /// </summary>
    public class RegEditHelper
    {
        /// <summary>
        /// Subkey path relative to SOFTWARE, used by every method.
        /// </summary>
        private string _onlyKey;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_strOnlyKey">路径</param>
        public RegEditHelper(string _strOnlyKey)
        {
            _onlyKey = string.Empty;
            _onlyKey = _strOnlyKey;
        }
        /// <summary>
        /// 读一个值
        /// </summary>
        /// <param name="name">键名</param>
        /// <returns>键值，不存在时为空</returns>
        public string GetRegistData(string name)
        {
            // Convert.ToString turns a missing value (null) into an empty string, so an absent
            // subkey and an absent value both return empty.
            string registData = string.Empty;

            RegistryKey hklm = Registry.LocalMachine;
            RegistryKey software = hklm.OpenSubKey("SOFTWARE", false);

            if (software != null)
            {
                RegistryKey aimdir = software.OpenSubKey(_onlyKey, false);
                if (aimdir != null) registData = Convert.ToString(aimdir.GetValue(name));
            }

            return registData;
        }

        public string GetRegistData_User(string name)
        {
            string registData = string.Empty;

            RegistryKey hklm = Registry.CurrentUser;
            // Same lookup under HKEY_CURRENT_USER, but both keys are opened writable, which needs
            // write access even though the method only reads.
            RegistryKey software = hklm.OpenSubKey("SOFTWARE", true);

            if (software != null)
            {
                RegistryKey aimdir = software.OpenSubKey(_onlyKey, true);
                if (aimdir != null) registData = Convert.ToString(aimdir.GetValue(name));
            }

            return registData;
        }

        /// <summary>
        /// 写指定注册表
        /// </summary>
        /// <param name="name">路径</param>
        /// <param name="tovalue">值</param>
        public void WTRegedit(string name, string tovalue)
        {
            RegistryKey hklmr = Registry.LocalMachine;
            RegistryKey software = hklmr.OpenSubKey("SOFTWARE", true);
            if (software != null)
            {
                // CreateSubKey opens the subkey or creates it when absent, so the first write
                // works too. Opening SOFTWARE writable needs write rights to HKEY_LOCAL_MACHINE.
                RegistryKey aimdir = software.CreateSubKey(_onlyKey);
                if (aimdir != null) aimdir.SetValue(name, tovalue);
            }
        }
        /// <summary>
        /// 删除键
        /// </summary>
        /// <param name="name">键</param>
        public void DeleteRegist(string name)
        {
            string[] subkeyNames;
            RegistryKey hklm = Registry.LocalMachine;
            RegistryKey software = hklm.OpenSubKey("SOFTWARE", true);
            // An empty name deletes the whole subkey tree; any other name deletes only the child
            // subkey with exactly that name.
            if (name == "")
            {
                if (software != null) software.DeleteSubKeyTree(_onlyKey);
            }
            else
            {
                RegistryKey aimdir = software.OpenSubKey(_onlyKey, true);
                if (aimdir != null)
                {
                    subkeyNames = aimdir.GetSubKeyNames();
                    foreach (string aimKey in subkeyNames)
                    {
                        // The comparison is exact and case-sensitive, so a call with "Data" does
                        // not remove a child named "DATA".
                        if (aimKey == name) aimdir.DeleteSubKeyTree(name);
                    }
                }
            }
        }
        /// <summary>
        /// 测试键是否存在
        /// </summary>
        /// <param name="name">键</param>
        /// <returns>存在true不存在false</returns>
        public bool IsRegeditExit(string name)
        {
            bool _exit = false;
            string[] subkeyNames;
            RegistryKey hklm = Registry.LocalMachine;
            RegistryKey software = hklm.OpenSubKey("SOFTWARE", false);
            if (software != null)
            {
                RegistryKey aimdir = software.OpenSubKey(_onlyKey, false);
                if (aimdir != null)
                {
                    // Only child subkey names are checked, not value names, and the comparison is
                    // case-sensitive.
                    subkeyNames = aimdir.GetSubKeyNames();
                    foreach (string aimKey in subkeyNames)
                    {
                        if (aimKey == name)
                        {
                            _exit = true;
                            return _exit;
                        }
                    }
                }
            }
            return _exit;
        }
    }
}
