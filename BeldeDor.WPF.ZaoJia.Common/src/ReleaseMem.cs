/*
 * Helps the garbage collector reclaim WPF UI by cutting references. DestoryMem walks a logical
 * tree depth-first. It clears DataContext on controls and detaches each control from a
 * ContentControl parent. For user controls, it also nulls reflected members typed as a framework
 * element or dispatcher. RefreshMemory forces full collections and can ask Windows to trim the
 * working set, while DestoryMem only removes references and frees nothing by itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace BeldeDor.WPF.ZaoJia.Common
{
    /// <summary>
    /// 释放内存，极大提示程序运行速度
    /// </summary>
    public class ReleaseMem
    {
        /// <summary>
        /// 释放内存
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="minSize"></param>
        /// <param name="maxSize"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr hwnd,
            int minSize, int maxSize);
        /// <summary>
        /// 销毁内存引用，使垃圾收集器有效释放内存，注意wpf中未真彻底回收
        /// </summary>
        /// <param name="DepObj"></param>
        public static void DestoryMem(DependencyObject DepObj, int deep = 0)
        {
            // The root is called with deep 0, so levels 0 through 20 are processed (21 levels) and
            // anything deeper is left untouched.
            if (deep > 20)//递归层次保护
            {
                return;
            }
            if (DepObj is Control)
            {
                Control ctl = DepObj as Control;
                ctl.DataContext = null;
                // Parent is the logical parent; when it is a ContentControl, clearing its Content
                // detaches this control from it.
                ContentControl ctlParent = ctl.Parent as ContentControl;
                if (ctlParent != null)
                {
                    ctlParent.Content = null;
                }
            }
            //wpf target .net 4.0 has't memory leaks,use Framework 4.0 or 4.5 must do this code
            if (DepObj is UserControl)
            {
                DestoryUserControlMemLeaks(DepObj as UserControl);
            }
            //必须递归，要不有可能导至无法回收
            System.Collections.IEnumerable childrens = System.Windows.LogicalTreeHelper.GetChildren(DepObj);
            foreach (var item in childrens)
            {
                // Logical children can be plain objects, such as strings of text content; only
                // DependencyObjects can be recursed into.
                if (!(item is DependencyObject))
                {
                    continue;
                }
                else
                {
                    DestoryMem(item as DependencyObject, deep + 1);
                }
            }
        }
        /// <summary>
        /// .net4.0框架兼容处理
        /// </summary>
        /// <param name="b"></param>
        private static void DestoryUserControlMemLeaks(FrameworkElement b)
        {
            if (b == null)
            {
                return;
            }
            b.DataContext = null;
            Type _type = b.GetType();
            //property
            PropertyInfo[] props = _type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            // Only members declared on the concrete runtime class are touched; inherited
            // properties are excluded by the DeclaringType filter.
            foreach (PropertyInfo prop in props.Where(o => o.DeclaringType == _type))
            {
                if (!prop.CanWrite)
                {
                    continue;
                }
                string fieldNameType = prop.PropertyType.FullName;
                // Matching is by substring of the declared type's full name, so a property typed
                // FrameworkElement matches. A property typed Button does not, since its full name
                // is System.Windows.Controls.Button.
                if (!fieldNameType.Contains("System.Windows.FrameworkElement") && !fieldNameType.Contains("System.Windows.Threading.Dispatcher") && !fieldNameType.Contains("System.Windows.Threading.DispatcherObject"))
                {
                    continue;
                }
                prop.SetValue(b, null, null);
            }

            //fields
            FieldInfo[] fs = _type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            // Unlike the property pass, non-public fields are included, and there is no
            // writability check.
            foreach (FieldInfo field in fs.Where(o => o.DeclaringType == _type))
            {
                //判断类型及名字
                string fieldNameType = field.FieldType.FullName;
                if (!fieldNameType.Contains("System.Windows.FrameworkElement") && !fieldNameType.Contains("System.Windows.Threading.Dispatcher") && !fieldNameType.Contains("System.Windows.Threading.DispatcherObject"))
                {
                    continue;
                }
                field.SetValue(b, null);
            }
        }
        /// <summary>
        /// 强制垃圾回收器进入工作状态,下面方法有一定几率导至程序崩溃
        /// </summary>
        public static void RefreshMemory(bool isApi = false)
        {
            // Collect, wait for finalizers, then collect again: objects released by the finalizers
            // that just ran are reclaimed by the second pass.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            // Passing -1 for both sizes asks Windows to remove as many pages as possible from the
            // working set. This runs only when isApi is true on an NT platform.
            if (isApi && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                //直接使用和调试使用，不要写其他系统中，否则有可能会导致工作集极端小，极易导致崩溃
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
            }
        }
    }
}
