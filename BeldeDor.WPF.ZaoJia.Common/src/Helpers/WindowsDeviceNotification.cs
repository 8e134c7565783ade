using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public class WindowsDeviceNotification
    {
        /// <summary>
        /// Registers the window for USB device interface arrival and removal notices, delivered as
        /// WM_DEVICECHANGE. The zero flags argument marks WindowHandle as a window handle, so it
        /// must be a live window.
        /// </summary>
        public static void RegisterDeviceNotification(IntPtr WindowHandle)
        {
            WindowsDevice.DEV_BROADCAST_DEVICEINTERFACE DevBroadcastDeviceInterface = new WindowsDevice.DEV_BROADCAST_DEVICEINTERFACE();
            // The API reads dbcc_size to learn the structure length, so it takes the marshalled
            // size.
            int DevBroadcastDeviceInterfaceSize = Marshal.SizeOf(DevBroadcastDeviceInterface);

            // Set the four parameters inside the structure
            DevBroadcastDeviceInterface.dbcc_size = DevBroadcastDeviceInterfaceSize;
            DevBroadcastDeviceInterface.dbcc_devicetype = WindowsDevice.DBT_DEVTYP_DEVICEINTERFACE;
            DevBroadcastDeviceInterface.dbcc_reserved = 0;
            DevBroadcastDeviceInterface.dbcc_classguid = WindowsDevice.GUID_DEVINTERFACE_USB_DEVICE;

            // The dbch_name field is ignored when calling RegisterDeviceNotification
            DevBroadcastDeviceInterface.dbcc_name = 0;

            // Allocate memory for the buffer that stores the DEV_BROADCAST_DEVICEINTERFACE structure
            IntPtr DevBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(DevBroadcastDeviceInterfaceSize);

            // Copy the DEV_BROADCAST_DEVICEINTERFACE structure to the buffer.
            // The True parameter tells the marshaller to call any destructors on the old data
            Marshal.StructureToPtr(DevBroadcastDeviceInterface, DevBroadcastDeviceInterfaceBuffer, true);

            // Register for device notifications
            IntPtr handle = WindowsDevice.RegisterDeviceNotification(WindowHandle, DevBroadcastDeviceInterfaceBuffer, 0);

            // Zero means registration failed. Otherwise the returned handle is not kept.
            if (handle == IntPtr.Zero)
            {
                MessageBox.Show("error");
            }
        }
    }
}
