/*
 * Reads hardware and system details for display as text: disks, BIOS, video controllers, USB hubs
 * and installed memory come from WMI classes, the CPU name from the registry, and the OS name from
 * Environment.OSVersion. The WMI readers each reuse the same two instance fields, fill them at the
 * start and set them to null before returning. The public IP and location come from an HTTP page
 * fetched on a background thread, which writes its results into the shared static args array
 * instead of returning them. The CallFunctionWithTimeout overloads run a delegate asynchronously
 * and call a completion or timeout callback without blocking the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Text;
using Microsoft.Win32;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    ///     获取电脑硬盘信息，如硬盘序列号，BIOS序列号，当前IP，物理内存数量，显卡型号等
    /// </summary>
    public class SystemInfoHelper
    {
        #region 获取电脑硬盘信息，如硬盘序列号，BIOS序列号
        /// <summary>
        /// Shared by every WMI reader on this instance; each method overwrites both fields and
        /// clears them afterwards, so two calls running at once on one instance would share them.
        /// </summary>
        ManagementClass managementClass;
        ManagementObjectCollection managementObjects;

        public string GetHardDiskInfo()
        {
            managementClass = new ManagementClass("Win32_DiskDrive");
            managementObjects = managementClass.GetInstances();
            string HDid = string.Empty;

            // HDid is replaced, not appended, on each pass, so only the last drive's values are
            // returned; with no drives the result is the empty string.
            foreach (ManagementObject mo in managementObjects)
            {
                // Null property values concatenate as empty text, so a missing field leaves only
                // its label.
                HDid = " Model:" + mo.Properties["Model"].Value +
                       " Serial No.:" + mo.Properties["SerialNumber"].Value +
                       " Type:" + mo.Properties["InterfaceType"].Value +
                       " Index:" + mo.Properties["Index"].Value +
                       " Partitions:" + mo.Properties["Partitions"].Value +
                       " Model" + mo.Properties["DeviceID"].Value +
                       " FirmwareRevision:" + mo.Properties["FirmwareRevision"].Value +
                       " SignatureNo.:" + mo.Properties["Signature"].Value +
                       " PNPDeviceID:" + mo.Properties["PNPDeviceID"].Value +
                       " Manufacturer:" + mo.Properties["Manufacturer"].Value +
                       " SCSITargetId:" + mo.Properties["SCSITargetId"].Value +
                       " TotalHeads:" + mo.Properties["TotalHeads"].Value;
            }
            managementObjects = null;
            managementClass = null;
            return HDid;
        }

        public string GetBIOSInfo()
        {
            managementClass = new ManagementClass("Win32_BIOS");
            managementObjects = managementClass.GetInstances();
            // Starts as null, so a machine with no Win32_BIOS instances gets null rather than an
            // empty string.
            string BIOSid = null;
            foreach (ManagementObject mo in managementObjects)
            {
                BIOSid = " Serial No.:" + mo.Properties["SerialNumber"].Value  + " BIOS Name:" + mo.Properties["Name"].Value;
            }
            managementObjects = null;
            managementClass = null;
            return BIOSid;
        }
        #endregion

        #region 获取IP

        /// <summary>
        /// Static, so all instances share one result slot: index 0 holds the IP, 1 the country and
        /// 2 the city; it holds "N/A", a timeout marker or an error marker until a result arrives.
        /// </summary>
        public static string[] args = new string[3];

        /// <summary>
        /// Returns at once; args is filled later on a pool thread, so callers must read it after
        /// the work finishes or the 2000 ms timeout fires.
        /// </summary>
        public void GetIP()
        {
            args[0] = "N/A";
            args[1] = "N/A";
            args[2] = "N/A";
            // The Action overload is chosen because both GetResult and the timeout callback take
            // no arguments; no completion callback is passed, since GetResult writes args itself.
            CallFunctionWithTimeout(GetResult, 2000, null, GetResultTimeoutCallback);
        }

        /// <summary>
        /// Runs when GetResult has not finished within 2000 ms; GetResult keeps running and can
        /// still overwrite these values if it completes later.
        /// </summary>
        public void GetResultTimeoutCallback()
        {
            args[0] = "超时";
            args[1] = "超时";
            args[2] = "超时";
        }

        public void GetResult()
        {
            try
            {
                WebRequest request = WebRequest.Create("http://1111.ip138.com/ic.asp");
                // The 1000 ms request timeout sits inside the outer 2000 ms wait, so a hung
                // request normally fails here and sets the error markers before the outer timeout.
                request.Timeout = 1000;
                Stream s = request.GetResponse().GetResponseStream();
                StreamReader sr = new StreamReader(s, Encoding.Default);
                string all = sr.ReadToEnd();

                // The IP is taken from just after a fixed marker up to the next "]"; if the marker
                // is absent IndexOf gives -1, start becomes 8, and a bad range usually makes
                // Substring throw, which lands in the catch.
                int start = all.IndexOf("您的IP地址是：[", StringComparison.Ordinal) + 9;
                int end = all.IndexOf("]", start, StringComparison.Ordinal);
                string ip = all.Substring(start, end - start);

                // The location text runs from after its marker to the next "</center>", and is
                // expected to be country and city separated by a space.
                start = all.IndexOf("来自：", StringComparison.Ordinal) + 3;
                end = all.IndexOf("</center>", start, StringComparison.Ordinal);
                string currentPlace = all.Substring(start, end - start);

                string country = currentPlace.Split(' ')[0];
                // A location with no space has no element 1, which throws and sets all three slots
                // to the error marker.
                string city = currentPlace.Split(' ')[1];
                sr.Close();
                s.Close();
                // The args slots are written only after parsing succeeds, so a failure never
                // leaves a mix of new and old values.
                args[0] = ip;
                args[1] = country;
                args[2] = city;
            }
            catch
            {
                args[0] = "错误";
                args[1] = "错误";
                args[2] = "错误";
            }
        }

        #endregion

        #region 获取显卡信息

        public string GetVideoCardInfo()
        {
            managementClass = new ManagementClass("Win32_VideoController");
            managementObjects = managementClass.GetInstances();
            String strNetWorkInterface = string.Empty;

            // Text from every controller is appended in one string; AdapterDACType is the only
            // entry without a trailing ";", so it marks the end of that controller's fields.
            foreach (ManagementObject mo in managementObjects)
            {
                // Fields appear in the order the WMI property collection yields them, not the
                // order of the checks below.
                foreach (PropertyData property in mo.Properties)
                {
                    if (property.Name.Equals("AdapterRAM"))
                    {
                        strNetWorkInterface += "显存:" + property.Value + ";";
                    }
                    else if (property.Name.Equals("Caption"))
                    {
                        strNetWorkInterface += "显卡名称:" + property.Value + ";";
                    }
                    else if (property.Name.Equals("DriverVersion"))
                    {
                        strNetWorkInterface += "驱动版本号:" + property.Value + ";";
                    }
                    else if (property.Name.Equals("VideoProcessor"))
                    {
                        strNetWorkInterface += "GPU芯片:" + property.Value + ";";
                    }
                    else if (property.Name.Equals("AdapterDACType"))
                    {
                        strNetWorkInterface += "显卡芯片类型:" + property.Value;
                    }
                }
            }
            managementObjects = null;
            managementClass = null;

            return strNetWorkInterface;
        }

        #endregion

        #region 获取USB信息

        public string GetUSBInfo()
        {
            managementClass = new ManagementClass("Win32_USBHub");
            managementObjects = managementClass.GetInstances();
            String strNetWorkInterface = string.Empty;

            // Works like the video reader: all hubs go into one string and Manufacturer is the
            // entry without a trailing ";".
            foreach (ManagementObject mo in managementObjects)
            {
                foreach (PropertyData property in mo.Properties)
                {
                    if (property.Name.Equals("Caption"))
                    {
                        strNetWorkInterface += "名称:" + property.Value + ";";
                    }
                    else if (property.Name.Equals("DeviceID"))
                    {
                        strNetWorkInterface += "设备ID:" + property.Value + ";";
                    }
                    else if (property.Name.Equals("Description"))
                    {
                        strNetWorkInterface += "描述:" + property.Value + ";";
                    }
                    else if (property.Name.Equals("Manufacturer"))
                    {
                        strNetWorkInterface += "制造商:" + property.Value;
                    }
                }
            }
            managementObjects = null;
            managementClass = null;
            return strNetWorkInterface;
        }

        #endregion //获取USB信息

        #region 获取CPU信息

        /// <summary>
        /// Returns a two-element array: element 0 is the processor name (empty on failure) and
        /// element 1 is the subkey count under CentralProcessor as text.
        /// </summary>
        public string[] GetCPUInfo()
        {
            string[] cpuStringArray = new string[2];
            string strCpu = "";
            // The "4" stays as the count whenever the registry read throws before SubKeyCount is
            // read.
            string cpuCoreNumInfo = "4";
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("HARDWARE\\DESCRIPTION\\System\\CentralProcessor");
                // Only subkey "0" is read for the name; a missing key or value throws a null
                // reference, which the catch absorbs.
                strCpu = key.OpenSubKey("0").GetValue("ProcessorNameString")
                    .ToString();
                cpuCoreNumInfo = key.SubKeyCount.ToString();
            }
            catch (Exception exception)
            {
            }
            finally
            {
                // Filling the array in finally means the caller always gets both slots, whether or
                // not the registry read succeeded.
                cpuStringArray[0] = strCpu;
                cpuStringArray[1] = cpuCoreNumInfo;
            }
            return cpuStringArray;
        }

        #endregion

        //获取操作系统的名称
        public string GetSysVer()
        {
            var osVersionInfo = Environment.OSVersion.Version;
            string sysVer = "";
            // Matches Major and Minor pairs to names; for example 6.1 gives Windows 7, any major
            // 10 gives Windows 10, and any other pair is shown as its raw numbers.
            if (osVersionInfo.Major == 5 && osVersionInfo.Minor == 1)
                sysVer = "Windows XP";
            else if (osVersionInfo.Major == 5 && osVersionInfo.Minor == 2)
                sysVer = "Windows Server 2003";
            else if (osVersionInfo.Major == 6 && osVersionInfo.Minor == 0)
                sysVer = "Windows Vista或者Windows Server 2008";
            else if (osVersionInfo.Major == 6 && osVersionInfo.Minor == 1)
                sysVer = "Windows 7";
            else if (osVersionInfo.Major == 6 && osVersionInfo.Minor == 2)
                sysVer = "Windows 8";
            else if (osVersionInfo.Major == 6 && osVersionInfo.Minor == 3)
                sysVer = "Windows 8.1";
            else if (osVersionInfo.Major == 10)
                sysVer = "Windows 10";
            else if (osVersionInfo.Major == 5 && osVersionInfo.Minor == 0)
                sysVer = "Windows 2000";
            else
                sysVer = "主版本号:" + osVersionInfo.Major + ",副版本:" + osVersionInfo.Minor;
            return sysVer;
        }
        public string GetMemoryInfo()
        {
            try
            {
                // This local variable hides the instance field of the same name, so this method
                // does not touch the shared WMI fields.
                ManagementClass managementClass = new ManagementClass("Win32_PhysicalMemory");
                ulong totalCapacity = 0;
                StringBuilder sbRet = new StringBuilder("");
                foreach (ManagementObject mo in managementClass.GetInstances())
                {
                    // Modules whose capacity value is null are skipped instead of being counted as
                    // zero.
                    if (mo[Str.aS("藏蓓芌芄苒艌药薄蕈苗莌芆莌蕀淈藴蔼蓒蕜芆芌邶苄艌药薄蕈苗莌芆莌蕀淈藴蔼蓒")] == null)
                        continue;
                    ulong line = (ulong)mo[Str.aS("藏蓓芌芄苒艌药薄蕈苗莌芆莌蕀淈藴蔼蓒蕜芆芌邶苄艌药薄蕈苗莌芆莌蕀淈藴蔼蓒")];
                    // Converts bytes to MiB by dividing by 1024 twice; for example 8589934592
                    // bytes becomes 8192. Each module is truncated separately before summing.
                    line = line / 1024 / 1024;
                    totalCapacity = totalCapacity + line;
                }
                // The total is in MiB as a decimal string; any exception, including a failed cast,
                // returns "0" instead.
                return totalCapacity.ToString();
            }
            catch
            {
                return "0";
            }
        }

        /// <summary>
        /// Binds the argument into a parameterless lambda and forwards it to the Action overload,
        /// so the timeout logic lives in one place.
        /// </summary>
        public static void CallFunctionWithTimeout<T>(Action<T> function, T arg, int timeout, Action callback, Action timeoutCallback)
        {
            // The null check runs on the caller's thread, so a missing function throws at once
            // rather than failing on a background thread.
            if (function == null)
                throw new ArgumentNullException(Str.aS("薴草艠艊艗艐艗艔薑草艠艊艗艐艗艔葐草艠艊艗艐艗艔萐草艠艊艗艐艗艔閐草艠艊艗艐艗艔"));
            CallFunctionWithTimeout(() => function(arg), timeout, callback, timeoutCallback);
        }

        public static void CallFunctionWithTimeout<T1, T2>(Action<T1, T2> function, T1 arg1, T2 arg2, int timeout, Action callback, Action timeoutCallback)
        {
            if (function == null)
                throw new ArgumentNullException(Str.aS("薴草艠艊艗艐艗艔薑草艠艊艗艐艗艔葐草艠艊艗艐艗艔萐草艠艊艗艐艗艔閐草艠艊艗艐艗艔"));
            CallFunctionWithTimeout(() => function(arg1, arg2), timeout, callback, timeoutCallback);
        }

        public static void CallFunctionWithTimeout(Action function, int timeout, Action callback, Action timeoutCallback)
        {
            if (function == null)
                throw new ArgumentNullException(Str.aS("薴草艠艊艗艐艗艔薑草艠艊艗艐艗艔葐草艠艊艗艐艗艔萐草艠艊艗艐艗艔閐草艠艊艗艐艗艔"));
            // The wait runs inside this outer delegate so the caller is not blocked; two pool
            // threads are used, one waiting and one running the function.
            Action fun = () =>
            {
                var async = function.BeginInvoke(null, null);
                // WaitOne returns false when timeout milliseconds pass first; the function is not
                // cancelled and keeps running after the timeout callback fires.
                if (async.AsyncWaitHandle.WaitOne(timeout, false))
                {
                    if (callback != null)
                        callback();
                }
                else
                {
                    Trace.WriteLine(string.Format(Str.gD("艿孷学孞学孭學存嵵孚孏孭孏嵱孳學嵳孫嵛孶孴孛孩孩嵅孶孫孳孊孧嵻孧"), function.Method.Name));
                    if (timeoutCallback != null)
                        timeoutCallback();
                }
            };
            // Fire and forget: the outer delegate's result is never collected, and callers learn
            // the outcome only through the callbacks.
            fun.BeginInvoke(null, null);
        }

        /// <summary>
        /// Forwards to the Func&lt;TResult&gt; overload, so the result of the call reaches the
        /// completion callback.
        /// </summary>
        public static void CallFunctionWithTimeout<T, TResult>(Func<T, TResult> function, T arg, int timeout, Action<TResult> callback, Action timeoutCallback)
        {
            if (function == null)
                throw new ArgumentNullException(Str.aS("薴草艠艊艗艐艗艔薑草艠艊艗艐艗艔葐草艠艊艗艐艗艔萐草艠艊艗艐艗艔閐草艠艊艗艐艗艔"));
            CallFunctionWithTimeout(() => function(arg), timeout, callback, timeoutCallback);
        }

        public static void CallFunctionWithTimeout<T1, T2, TResult>(Func<T1, T2, TResult> function, T1 arg1, T2 arg2, int timeout, Action<TResult> callback, Action timeoutCallback)
        {
            if (function == null)
                throw new ArgumentNullException(Str.aS("薴草艠艊艗艐艗艔薑草艠艊艗艐艗艔葐草艠艊艗艐艗艔萐草艠艊艗艐艗艔閐草艠艊艗艐艗艔"));
            CallFunctionWithTimeout(() => function(arg1, arg2), timeout, callback, timeoutCallback);
        }

        public static void CallFunctionWithTimeout<TResult>(Func<TResult> function, int timeout, Action<TResult> callback, Action timeoutCallback)
        {
            if (function == null)
                throw new ArgumentNullException(Str.aS("薴草艠艊艗艐艗艔薑草艠艊艗艐艗艔葐草艠艊艗艐艗艔萐草艠艊艗艐艗艔閐草艠艊艗艐艗艔"));
            Action fun = () =>
            {
                var async = function.BeginInvoke(null, null);
                if (async.AsyncWaitHandle.WaitOne(timeout, false))
                {
                    if (callback != null)
                        callback(function.EndInvoke(async));
                }
                else
                {
                    Trace.WriteLine(string.Format(Str.gD("艿孷学孞学孭學存嵵孚孏孭孏嵱孳學嵳孫嵛孶孴孛孩孩嵅孶孫孳孊孧嵻孧"), function.Method.Name));
                    if (timeoutCallback != null)
                        timeoutCallback();
                }
            };
            fun.BeginInvoke(null, null);
        }
    }
}
