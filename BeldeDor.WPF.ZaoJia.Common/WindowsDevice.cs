using System;
using System.Runtime.InteropServices;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    /// The Windows device-notification API (user32) that WindowsDeviceNotification registers a window with, so that
    /// the window gets WM_DEVICECHANGE when a USB device is plugged in or pulled out.
    /// </summary>
    public static class WindowsDevice
    {
        public const int DBT_DEVTYP_DEVICEINTERFACE = 5;

        /// <summary>The device interface class of USB devices.</summary>
        public static readonly Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            public short dbcc_name;
        }

        [DllImport("User32.dll", SetLastError = true)]
        public static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr notificationFilter, int flags);
    }
}
