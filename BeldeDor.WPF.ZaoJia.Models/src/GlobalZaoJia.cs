using System.Collections.Generic;
#if WPF
using System.Windows;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using C1.WPF.FlexGrid;
#else
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
#endif

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// 全局
    /// </summary>
    public static class GlobalZaoJia
    {
        public static XtSet gSet;

#if ZAOJIADB
        // The WinForms program keeps its open files as comparison sets, each holding projects.
        public static List<XmProject_Data_Compare> LstXm;
        public static string infoTitle = "提示";
        public static decimal g_DecCel;
#else
        public static List<XmProject_Data> LstXm;
        // Names the WPF program reads besides: texts of its own (hidden strings: each its own name), the
        // separator of multi-line cell texts, the bill-quantity-changed flag and the precision switch.
        public static string MessageTitle = "";
        public static string MenuType = "MenuType";
        public static string zjHbtYse = "zjHbtYse";
        public static string CrLf = "\r\n";
        public static bool g_BolQdgclXg;
        public static class stringLs
        {
            public const string CLDE_ZC_FZ = "CLDE_ZC_FZ";
            public const string CLDE_ZC_GYJS = "CLDE_ZC_GYJS";
        }
        public static class gDataZCPlus
        {
            public static bool gIsMax30Precision;
        }
#endif
        public static QyCloud g_QyCloud = new QyCloud();

#if ZAOJIADB
        private static XmProject_Data_Compare _gActiveXm;
#else
        private static XmProject_Data _gActiveXm;
#endif

        public static C1FlexGrid ActiveFlexGrid;

        public static PropertyGrid ActivePropertyGrid;

        public static bool PropertyGridEditing;

        public static ApplicationVar g_AppVar;//界面栏目设置

        public static bool g_IsShowDwgcOnXmPage;//工程类型贯通显示设置

        public static CopyDataYss g_CopyDataZhys;//暂合预算复制项目工程量，主意设置属性时触发 

        public static CopyData g_CopyDataDezc;// 费用编辑复制项目，主意设置属性时调用 

        public static CopyData g_CopyDataGcljss;//工程量计算式复制,主意设置属性时调用 

        public static CopyData g_CopyDataDwgc;//单位工程复制，主意设置属性时调用

        public static bool IsListItemEdited;//是否清单工程量限额

        /// <summary>
        /// This stays zero until some caller assigns a window handle.
        /// </summary>
        public static System.IntPtr CurrentMainWindowHandle = System.IntPtr.Zero;

        public static string gPassword = string.Empty;

#if ZAOJIADB
        public static XmProject_Data_Compare gActiveXm
#else
        public static XmProject_Data gActiveXm
#endif
        {
            get { return _gActiveXm; }

            set
            {
                // This compares by reference, so an Equals override cannot block a switch.
                // Assigning the already active project again does not call OnActiveXm.
                if (_gActiveXm == value) return;
                _gActiveXm = value;
                // Setting null clears the active project and calls nothing.
                if (_gActiveXm != null)
                    _gActiveXm.OnActiveXm();
            }
        }

        /// <summary>
        /// g_CopyDataZhys is not created here and stays null until assigned. IsListItemEdited
        /// starts as true.
        /// </summary>
        static GlobalZaoJia()
        {
            gSet = new XtSet();
            g_CopyDataDezc = new CopyData();
            g_CopyDataGcljss = new CopyData();
            g_CopyDataDwgc = new CopyData();
#if ZAOJIADB
            LstXm = new List<XmProject_Data_Compare>();
#else
            LstXm = new List<XmProject_Data>();
#endif
            ActiveFlexGrid = null;
            ActivePropertyGrid = null;
            PropertyGridEditing = false;
            g_AppVar = new ApplicationVar();
            g_IsShowDwgcOnXmPage = false;
            IsListItemEdited = true;
        }

        /// <summary>
        /// 记录错误日志
        /// </summary>
        /// <param name="str">日志内容</param>
        public static void WriteLog(string str)
        {
            BeldeDor.WPF.ZaoJia.Common.IO.SaveOpen.getInstance().WriteLog(str);
        }
    }
}
