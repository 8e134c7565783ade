/*
 * Static WinForms helpers for finding open main and report forms, theming and high-DPI scaling,
 * user grid fonts, recent-file and ribbon settings, and building and styling C1FlexGrid report
 * headers. The static constructor reads a DPI flag once from Config.ini; that flag and the handle
 * list are shared by every later RibbonStyleChanged call. Report headers are built by
 * HuizhiGridBt, which loads the g_DecCel threshold, clears merges, then runs SetCommon and then
 * SetJSZB. Each of those calls SetJbgcBt to append columns and fill header rows from row 3 down,
 * and SetJSZB ends by merging equal header cells. SetStyleOneRowCol later colours cells using the
 * g_DecCel value that HuizhiGridBt stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.IO;
using BeldeDor.Win.ZaoJiaDb.Models;
using System.Runtime;
using BeldeDor.Win.ZaoJia.Common;
using System.Reflection;
using System.Xml;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using System.Collections.Specialized;
using BeldeDor.Win.ConvertDataDb;
using C1.Win.C1Input;
using C1.Win.C1Themes;

namespace BeldeDor.Win.ZaoJia.OperateViews
{
    /// <summary>
    /// 作业文件窗体调入
    /// </summary>
    public static class OperateView
    {
        /// <summary>两工程合计行的名称 (hidden text: its own name)</summary>
        public const string LIANG_GONG_CHENG = "LIANG_GONG_CHENG";
        /// <summary>
        /// When true, RibbonStyleChanged keeps the scale factor at 1 and skips all grid font
        /// refreshing and column widening; it is set once by the static constructor.
        /// </summary>
        public static bool m_IsNormalSetDPI ; //是否非高分屏
        /// <summary>
        /// Each key is a grid's window handle text joined with its control name, so a grid's column
        /// widths are multiplied by the DPI factor only the first time it is themed. Entries are
        /// only ever added, so the guard holds for the life of the process.
        /// </summary>
        public static List<string> m_ListHandle; //已经设置过DPI的控件
        /// <summary>
        /// 静态构造
        /// </summary>
        static OperateView()
        {
            m_IsNormalSetDPI = false;
            m_ListHandle = new List<string>();
            //先获取系统盘符固有值
            var strset = RWIniHelper.ReadValue("Version", "SystemDrive", Path.Combine(DirHelper.RootDir, "Config.ini"));
            // The flag comes from key SystemDrive in section Version of Config.ini under
            // DirHelper.RootDir. A static constructor runs once per process, so editing the ini
            // takes effect only after a restart.
            m_IsNormalSetDPI = MathExtension.StringToBool(strset); 
        }
        /// <summary>
        /// 获取计划调整窗体
        /// </summary>
        /// <param name="Xmpro"></param>
        /// <returns></returns>
        public static FrmMain GetMainWindowView(XmProject_Data_Compare Xmpro)
        {
            // Returns the first open FrmMain whose loaded project compares equal to Xmpro with ==,
            // or null when no such form is open.
            return (from h in Application.OpenForms.OfType<FrmMain>() where h.m_xmpro != null && h.m_xmpro == Xmpro select h).FirstOrDefault();
        }
        /// <summary>
        /// 获取计划调整窗体
        /// </summary>
        /// <param name="strfilepath"></param>
        /// <returns></returns>
        public static FrmMain GetMainWindowView(string strfilepath) 
        {
            // Paths are compared with string ==, which is ordinal and case-sensitive, so the same
            // file written with different case or separators will not match.
            return (from h in Application.OpenForms.OfType<FrmMain>() where h.m_xmpro != null && h.m_xmpro.m_path == strfilepath select h).FirstOrDefault();
        }
        /// <summary>
        ///  获取报告查看窗体
        /// </summary>
        /// <param name="Xmpro"></param>
        /// <returns></returns>
        public static Frm2018Document GetDocument2018(XmProject_Data_Compare Xmpro)
        {
            // A null project returns null at once instead of scanning the forms.
            if (Xmpro == null) return null;
            // The scan runs only when at least one FrmMain has a project loaded; it then checks
            // every MDI child of every open FrmMain.
            if (Application.OpenForms.OfType<FrmMain>().Any(h => h.m_xmpro != null))
            {
                foreach (var item in Application.OpenForms.OfType<FrmMain>())
                {
                    foreach (var child in item.MdiChildren)
                    {
                        if (child is Frm2018Document)
                        {
                            Frm2018Document docpro = child as Frm2018Document;
                            // The first report window whose project Equals Xmpro is returned;
                            // later matches in other main windows are never reached.
                            if (docpro.xmProject_Data.Equals(Xmpro))
                            {
                                return docpro ;
                            }
                            
                        }
                    }
                }

            }
            // Reached when no open report window holds this project.
            return null;
        }
        /// <summary>
        /// 保存文件窗体最后一次功能分析项目查看方式
        /// </summary>
        public static void SaveDwgcViewFbfxExpandRow(Frm2018Document frmdoc)
        {
        }
        /// <summary>
        /// 应用Ribbon样式
        /// </summary>
        public static void RibbonStyleChanged(Control formset)
        {
            //设置字体以适应高分屏，原理先设置小字体，再设置大字体
            float dpiX = 1; //dpi x的大小
            // The factor is screen DPI over 96, so a 144 DPI screen gives 1.5 and a 96 DPI screen
            // gives 1.
            if (!m_IsNormalSetDPI)
            {
                dpiX = GetDpiX();
            }
            try
            {
                // A new theme controller is created on every call and only used to push the
                // application theme onto controls.
                var c1ThemeControllerMain = new C1.Win.C1Themes.C1ThemeController();
                // The delegate is declared as null first so the lambda body can refer to itself
                // and recurse into child controls.
                Action<Control> setTheme = null;
                setTheme = c =>
                {
                    if (C1.Win.C1Themes.C1ThemeController.IsObjectThemeable(c))
                    {
                        // Grids are kept out of the theme controller; instead their font is set
                        // one step at a time, first two points smaller and then back to the
                        // original size, so the grid recalculates its layout at the current DPI.
                        if (c is C1.Win.C1FlexGrid.C1FlexGrid)
                        {
                            if (!m_IsNormalSetDPI)
                            {
                                var oldSize = c.Font.Size;
                                c.Font = new Font(c.Font.Name, oldSize - 2); //减少字号
                                c.Font = new Font(c.Font.Name, oldSize); //增加字号
                                //重设字段宽度，原始宽度大于0的字段才需要设置
                                if (!m_ListHandle.Contains(c.Handle.ToString() + c.Name))
                                {
                                    foreach (C1.Win.C1FlexGrid.Column item in ((C1.Win.C1FlexGrid.C1FlexGrid)c as C1.Win.C1FlexGrid.C1FlexGrid).Cols)
                                    {
                                        // Only fixed-width columns are multiplied; star-sized
                                        // columns share the remaining space themselves. For
                                        // example a 100 pixel column at factor 1.5 becomes 150.
                                        if (string.IsNullOrEmpty(item.StarWidth))
                                        {
                                            item.Width = (int)(item.Width * dpiX);
                                        }
                                    }
                                    m_ListHandle.Add(c.Handle.ToString() + c.Name);
                                }
                            }
                        }
                        else
                        {
                            // Every other themeable control receives the theme that is current for
                            // the application.
                            c1ThemeControllerMain.SetTheme(c, C1.Win.C1Themes.C1ThemeController.ApplicationTheme);
                        }
                    }

                    //call recursively
                    foreach (Control child in c.Controls)
                        setTheme(child);
                };
                // The walk covers the whole control tree; controls that are not themeable are
                // still descended into, so nested grids and panels are reached.
                setTheme(formset);

            }
            catch (Exception ex)
            {
                // Any exception stops the walk and is only logged, so part of the form may already
                // be themed when it returns.
                GlobalZaoJia.WriteLog("RibbonStyleChanged：" + ex.Message);
            }
        }
        /// <summary>
        /// 获取dpix
        /// </summary>
        /// <returns></returns>
        public static float GetDpiX()
        {
            float dpiX = 1; //dpi x的大小
            // A Graphics made from a zero window handle measures the desktop, so the result is the
            // screen's DPI and not that of any particular form.
            using (Graphics graphics32 = Graphics.FromHwnd(IntPtr.Zero))
            {
                // For example a screen at 120 DPI yields 1.25.
                dpiX = graphics32.DpiX / 96; //实际logpixelx
            }
            return dpiX;
        }
        /// <summary>
        /// 获取dpiy
        /// </summary>
        /// <returns></returns>
        public static float GetDpiY()
        {
            float dpiX = 1; //dpi x的大小
            using (Graphics graphics32 = Graphics.FromHwnd(IntPtr.Zero))
            {
                dpiX = graphics32.DpiX / 96; //实际logpixelx
            }
            return dpiX;
        }
        /// <summary>
        /// 设置控件字体
        /// </summary>
        public static void SetFormControlsFont(Control formset)
        {
            // The style starts as Regular and gains Italic, Bold and Underline for each flag set
            // in the user font; italic plus bold gives Italic | Bold.
            var fontsy = FontStyle.Regular;
            if (GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Italic)
            {
                fontsy = fontsy | FontStyle.Italic;
            }
            if (GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Bold)
            {
                fontsy = fontsy | FontStyle.Bold;
            }
            if (GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Underline)
            {
                fontsy = fontsy | FontStyle.Underline;
            }
            Action<Control> setTheme = null;
            setTheme = c =>
            {
                // Only C1FlexGrid controls get the user font name, size and style; other controls
                // keep their font but are still searched for nested grids.
                if (c is C1.Win.C1FlexGrid.C1FlexGrid)
                {
                    c.Font = new Font(GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Name, GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Size, fontsy);
                }
                foreach (Control child in c.Controls)
                    setTheme(child);
            };
            setTheme(formset);
        }
        /// <summary>
        /// 设置窗口控件字体及样式
        /// </summary>
        /// <param name="formset"></param>
        public static void SetFormControlsStyle(this Form formset)
        {
            // Theming and DPI scaling run first; the name check below only writes a log line and
            // never stops the form from being used.
            RibbonStyleChanged(formset);
            // The prefix test is lower-cased, so names starting with XZ, Xz or GC pass as well.
            if (!(formset.Name.ToLower().StartsWith("xz") || formset.Name.ToLower().StartsWith("gc")))
            {
                GlobalZaoJia.WriteLog("窗口名与文件名不一致:" + formset.Text);
            }
        }
        /// <summary>
        /// 设置图标
        /// </summary>
        /// <param name="form"></param>
        public static void SetFormIco(this Form form)
        {
            // A value of 1 selects the sanjiao1 icon; every other value selects ExpTAIYA, the same
            // split GetCloudZjShowName uses for its display name.
            if(GlobalZaoJia.gSet.Version.IntSoft == 1)
            {
                form.Icon = global::BeldeDor.Win.ZaoJia.Properties.Resources.sanjiao1;
            }
            else
            {
                form.Icon = global::BeldeDor.Win.ZaoJia.Properties.Resources.ExpTAIYA;
            }
            
        }
        /// <summary>
        /// 将 通过string 获取颜色可以设置任意颜色 red.getcolorfromstring
        /// </summary>
        /// <returns></returns>
        public static Color GetColorFromStrinig(string AttrName)
        {
            // Null or empty input returns the default Color value, which is the same as
            // Color.Empty.
            if (string.IsNullOrEmpty(AttrName)) return new Color();
            // This array is discarded at once; the Split result on the next line replaces it.
            string[] avalue = new string[4];
            avalue = AttrName.Split(',');
            // Exactly four comma parts are read in A, R, G, B order, so "255,255,0,0" is opaque
            // red. Any other count, including three-part text, is handed to
            // ColorTranslator.FromHtml, which reads forms such as "#FF0000" or a known colour name
            // like "Red".
            if (avalue.Count() == 4)
            {
                return Color.FromArgb(MathExtension.StringToInt(avalue[0]), MathExtension.StringToInt(avalue[1]), MathExtension.StringToInt(avalue[2]), MathExtension.StringToInt(avalue[3]));
            }
            return ColorTranslator.FromHtml(AttrName);
        }
        /// <summary>
        /// 重设网格的滚动条
        /// </summary>
        public static void SetGridScrollProperty(C1.Win.C1FlexGrid.C1FlexGrid flexgrid,bool IsReset,TreeStyleFlags Flags = TreeStyleFlags.Symbols | TreeStyleFlags.Lines,bool isShowGrid= true)
        {
            // IsReset true restores both scrollbars and the given tree style, which by default
            // shows symbols and lines; false removes scrollbars and tree lines. Visibility is
            // changed only when isShowGrid is true; otherwise it is left as it is in both cases.
            if (IsReset)
            {
                flexgrid.ScrollBars = ScrollBars.Both;
                flexgrid.Tree.Style = Flags;
                if(isShowGrid) flexgrid.Visible = true;
            }
            else
            {
                if (isShowGrid) flexgrid.Visible = false ;
                flexgrid.ScrollBars = ScrollBars.None ;
                flexgrid.Tree.Style = TreeStyleFlags.None;
            }
        }
        /// <summary>
        ///  设置obj类型以获得值
        /// </summary>
        /// <param name="oSource"></param>
        /// <param name="PropertyName"></param>
        public static void SetObjData<T>(T oSource, string PropertyName, string strValue)
        {
            // A null source is ignored rather than treated as an error.
            if (oSource == null)
                return;
            PropertyInfo[] properties = oSource.GetType().GetProperties();
            // The property name is matched ignoring case under the current culture, and the first
            // match wins; an unknown name makes the call do nothing.
            var oPt = properties.FirstOrDefault(h => string.Equals(h.Name, PropertyName, StringComparison.CurrentCultureIgnoreCase));
            if (oPt != null)
            {
                // Converting the text into the property's type is left to EntityHelper.SetValue.
                EntityHelper.SetValue(oSource, oPt, strValue); 
            }
        }
        /// <summary>
        /// 获取最近使用过的文件列表
        /// </summary>
        public static void GetRecentFiles()
        {
            try
            {
                // The list lives in Setting.xml under DirHelper.GongYongDir; each RecentFiles
                // child becomes one "Path|Time" string, the same format SaveRecentFiles splits on
                // '|'.
                var filename = Path.Combine(DirHelper.GongYongDir, "Setting.xml");
                var j = new XmlHelper(filename,false);
                var rootNode = j.GetNode("RecentFiles") as XmlElement;
                // The collection is replaced, not appended to, so entries held in memory before
                // this call are dropped.
                Launcher.StartupProgram.AppSettings.RecentDocuments = new StringCollection();
                foreach (XmlElement item in rootNode.ChildNodes)
                {
                    Launcher.StartupProgram.AppSettings.RecentDocuments.Add(item.GetAttribute("Path").ToString() + "|" + item.GetAttribute("Time").ToString());
                }
                j = null;
                var strget = string.Empty;
                var str = new StringBuilder(255);
                // The three ribbon keys are read from Config.ini in the application base directory
                // through the Win32 profile API with a 255-character buffer. An empty result means
                // the key is missing, and the current setting is then left as it was.
                DllAPIHelp.GetPrivateProfileString("RibbonShow", "IsQATBelowRibbon", "", str, 255, AppDomain.CurrentDomain.BaseDirectory + "Config.ini");
                strget = str.ToString();
                if (!string.IsNullOrEmpty(strget))
                {
                    Launcher.StartupProgram.AppSettings.QatBelowRibbon = MathExtension.StringToBool(strget);
                }
                // The same buffer is reused; each call overwrites what the previous one wrote into
                // it.
                DllAPIHelp.GetPrivateProfileString("RibbonShow", "IsMinimiseRibbon", "", str, 255, AppDomain.CurrentDomain.BaseDirectory + "Config.ini");
                strget = str.ToString();
                if (!string.IsNullOrEmpty(strget))
                {
                    Launcher.StartupProgram.AppSettings.MinimiseRibbon = MathExtension.StringToBool(strget);
                }
                DllAPIHelp.GetPrivateProfileString("RibbonShow", "C1VisualStyle", "", str, 255, AppDomain.CurrentDomain.BaseDirectory + "Config.ini");
                strget = str.ToString();
                if (!string.IsNullOrEmpty(strget))
                {
                    Launcher.StartupProgram.AppSettings.C1VisualStyle = strget;
                }
                str = null;
            }
            catch (Exception ex)
            {
                // A failure at any step ends the load and is only logged, so settings after the
                // failing step keep their previous values.
                GlobalZaoJia.WriteLog("GetRecentFiles error:" + ex.Message);
            }
        }
        /// <summary>
        /// 保存最近使用过的文件列表
        /// </summary>
        public static void SaveRecentFiles()
        {
            try
            {
                var filename = Path.Combine(DirHelper.GongYongDir, "Setting.xml");
                var j = new XmlHelper(filename,false);
                var rootNode = j.GetNode("RecentFiles") as XmlElement;


                //先删除所有节点
                rootNode.RemoveAll();
                //再加回
                string v = string.Empty;
                // Every saved entry is written as an element with this name under RecentFiles, the
                // node GetRecentFiles reads back.
                v = "RecentFile";
                // The counter grows for every entry looked at, including skipped ones.
                int i = 0;
                foreach (var item in Launcher.StartupProgram.AppSettings.RecentDocuments)
                {
                    // The break fires once the counter passes 20, so at most 21 entries (counts 0
                    // to 20) are examined and at most that many can be saved.
                    if (i > 20)
                    {
                        break;
                    }
                    // Entries lacking a '|' separator, or whose file no longer exists on disk, are
                    // dropped from the saved list but still count toward the limit.
                    var pt = item.Split('|').ToList();
                    if (pt.Count > 1)
                    {
                        if (File.Exists(pt[0]))
                        {
                            var node1 = j.CreateElement(rootNode, v);
                            node1.SetAttribute("Path", pt[0]);
                            node1.SetAttribute("Time", pt[1]);
                        }
                    }
                    i++;
                }
                // The XML is written out only after the whole list has been rebuilt; the ribbon
                // settings are then stored under the same section and keys that GetRecentFiles
                // reads.
                j.save(false);
                j = null;
                // Booleans are stored as the text bool.ToString produces, such as "True".
                DllAPIHelp.WritePrivateProfileString("RibbonShow", "IsQATBelowRibbon", Launcher.StartupProgram.AppSettings.QatBelowRibbon.ToString(), AppDomain.CurrentDomain.BaseDirectory + "Config.ini");
                DllAPIHelp.WritePrivateProfileString("RibbonShow", "IsMinimiseRibbon", Launcher.StartupProgram.AppSettings.MinimiseRibbon.ToString(), AppDomain.CurrentDomain.BaseDirectory + "Config.ini");
                DllAPIHelp.WritePrivateProfileString("RibbonShow", "C1VisualStyle", Launcher.StartupProgram.AppSettings.C1VisualStyle, AppDomain.CurrentDomain.BaseDirectory + "Config.ini");
            }
            catch (Exception ex)
            {
                // A failure is only logged; if it happens before the save, the earlier Setting.xml
                // stays on disk.
                GlobalZaoJia.WriteLog("SaveRecentFiles error:" + ex.Message);
            }

        }
        /// <summary>
        /// 匹配导出工程变更
        /// </summary>
        /// <param name="FgZGCL">第一个区域</param>
        /// <param name="FgCL">甲方区域</param>
        /// <param name="bolCbrcl">是否串标含量</param>
        public static void BiaoJiZGJCL(C1.Win.C1FlexGrid.C1FlexGrid FgZGCL, C1.Win.C1FlexGrid.C1FlexGrid FgCL, bool bolCbrcl = false)
        {
            //把已有的颜色恢复
            for (int i = 1; i < FgCL.Rows.Count; i++)
            {
                // Row styles are cleared from row 1 on, so marks left by an earlier call are
                // removed before rows are matched again; row 0 is left alone.
                FgCL.Rows[i].StyleNew.Clear();
            }
            // Bold is always added, and italic and underline follow the user font, so a matched
            // row stands out from ordinary rows even when the user font is not bold.
            var regularyzk = FontStyle.Regular;//字体样式 常规
            if (GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Italic)//是
            {
                regularyzk = regularyzk | FontStyle.Italic;
            }
            regularyzk = regularyzk | FontStyle.Bold; //都会加粗
            if (GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Underline) //是
            {
                regularyzk = regularyzk | FontStyle.Underline;
            }
            // A FgCL row matches a FgZGCL row when its vcDwgcGcbh equals FgZGCL's vcDwgcGcbh,
            // followed by "-" and vcDwgcZgbh when that is not empty, and both vcDwgcJxbDm and
            // vcDwgcJsbDm are equal. For example Gcbh "A01" with Zgbh "2" must equal "A01-2", and
            // with an empty Zgbh just "A01".
            if (bolCbrcl)//串标实现方式
            {
                for (int i = 1; i < FgCL.Rows.Count; i++)
                {
                    for (int j = 1; j < FgZGCL.Rows.Count; j++)
                    {
                        try
                        {
                            // JxbDm and JsbDm are compared with object.Equals on the cell values,
                            // so the two grids must hold them as the same type; a string "1" does
                            // not equal an int 1. Any exception for a pair, such as a missing
                            // column or null cell, is swallowed and that pair simply does not
                            // match.
                            if (FgCL.GetData(i, FgCL.Cols["vcDwgcGcbh"].Index).ToString() ==
                            FgZGCL.GetData(j, FgZGCL.Cols["vcDwgcGcbh"].Index) + ((FgZGCL.GetData(j, FgZGCL.Cols["vcDwgcZgbh"].Index)).ToString() == ""
                                ? "" : "-" + FgZGCL.GetData(j, FgZGCL.Cols["vcDwgcZgbh"].Index)) &&
                            FgZGCL.GetData(j, FgZGCL.Cols["vcDwgcJxbDm"].Index).Equals(FgCL.GetData(i, FgCL.Cols["vcDwgcJxbDm"].Index)) &&
                            FgZGCL.GetData(j, FgZGCL.Cols["vcDwgcJsbDm"].Index).Equals(FgCL.GetData(i, FgCL.Cols["vcDwgcJsbDm"].Index)))
                            {

                                // The row keeps its style's font name and size and only takes the
                                // new style; the inner loop then stops at the first match.
                                FgCL.Rows[i].StyleNew.Font = new Font(FgCL.Rows[i].StyleNew.Font.Name,FgCL.Rows[i].StyleNew.Font.Size, regularyzk); //把粗体保留
                                break; //防止一早级里有2个一样的数据存在 一对多的情况
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            else //汇总表计算方式
            {
                for (int i = 1; i < FgCL.Rows.Count; i++)
                {
                    for (int j = 1; j < FgZGCL.Rows.Count; j++)
                    {
                        try
                        {
                            // This branch adds one more condition: FgZGCL's mnwDwgcGczj must equal
                            // FgCL's mnwDwgcHjjzfwgczj after both are converted to decimal.
                            if (FgCL.GetData(i, FgCL.Cols["vcDwgcGcbh"].Index).ToString() ==
                            FgZGCL.GetData(j, FgZGCL.Cols["vcDwgcGcbh"].Index) + ((FgZGCL.GetData(j, FgZGCL.Cols["vcDwgcZgbh"].Index)).ToString() == ""
                                ? "" : "-" + FgZGCL.GetData(j, FgZGCL.Cols["vcDwgcZgbh"].Index)) &&
                            FgZGCL.GetData(j, FgZGCL.Cols["vcDwgcJxbDm"].Index).Equals(FgCL.GetData(i, FgCL.Cols["vcDwgcJxbDm"].Index)) &&
                            FgZGCL.GetData(j, FgZGCL.Cols["vcDwgcJsbDm"].Index).Equals(FgCL.GetData(i, FgCL.Cols["vcDwgcJsbDm"].Index))
                           && FgZGCL.GetData(j, FgZGCL.Cols["mnwDwgcGczj"].Index).ToString().StringToDecimal() == FgCL.GetData(i, FgCL.Cols["mnwDwgcHjjzfwgczj"].Index).ToString().StringToDecimal())
                            {

                                // Same marking as the other branch; each FgCL row is checked
                                // against FgZGCL rows until its first match, so the cost grows
                                // with the product of the two row counts.
                                FgCL.Rows[i].StyleNew.Font = new Font(FgCL.Rows[i].StyleNew.Font.Name, FgCL.Rows[i].StyleNew.Font.Size, regularyzk);
                                break; //防止一早级里有2个一样的数据存在
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }
        /// <summary>
        /// 获取父窗体
        /// </summary>
        /// <param name="controltemp"></param>
        /// <returns></returns>
        public static Form GetParentForm(Control controltemp)
        {
            // The walk follows Parent upward and returns the nearest Form, including the control
            // itself when it is a Form, or null when no Form is found above it.
            if (controltemp == null)
                return null;
            if (controltemp is Form)
                return controltemp as Form;
            // An MDI child is itself a Form, so for controls inside it the child form is returned
            // and not the MDI parent.
            return GetParentForm(controltemp.Parent); 
        }
        /// <summary>
        /// 获取工程云造价显示名
        /// </summary>
        public static string GetCloudZjShowName
        {
            get
            {
                // Same IntSoft test as SetFormIco: 1 selects the first name and every other value
                // the second.
                if(GlobalZaoJia.gSet.Version.IntSoft == 1)
                {
                    return "工程智能审核系统";
                }
                else
                {
                    return "工程云造价系统";
                }
               
            }
        }
        /// <summary>
        /// 通过 正负0 方式获取标识
        /// </summary>
        /// <param name="decJe"></param>
        /// <returns></returns>
        public static decimal GetPclZero(decimal decJe)
        {
            // Works like Math.Sign but returns a decimal: 0 for zero, -1 for any negative amount
            // and 1 for any positive one.
            if (decJe == 0) return 0;
            else if (decJe < 0)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// 指定单元格设置填色
        /// </summary>
        /// <param name="c1FlexGrid1"></param>
        /// <param name="rowduibi"></param>
        /// <param name="strGcIndex"></param>
        /// <param name="cellstyleFs"></param>
        /// <param name="styleZero"></param>
        /// <param name="styleZs"></param>
        public static void SetStyleOneRowCol(this C1.Win.C1FlexGrid.C1FlexGrid c1FlexGrid1, int rowduibi, string strGcIndex, C1.Win.C1FlexGrid.CellStyle cellstyleFs, C1.Win.C1FlexGrid.CellStyle styleZero, C1.Win.C1FlexGrid.CellStyle styleZs)
        {
           // The six column names share the suffix strGcIndex, so "2" gives mnwCzsjb2, mnwBxsjb2,
           // mnwYhsjb2, mnwArrCzsjb2, mnwArrBxsjb2 and mnwArrYhsjb2.
           var listcs= new string[] {"mnwCzsjb" + strGcIndex, "mnwBxsjb" + strGcIndex , "mnwYhsjb" + strGcIndex
            , "mnwArrCzsjb" + strGcIndex, "mnwArrBxsjb" + strGcIndex, "mnwArrYhsjb" + strGcIndex };
            foreach (var item in listcs)
            {
                // Missing columns and null cells are skipped, so one row can be styled on grids
                // that hold only some of these columns.
                if (!c1FlexGrid1.Cols.Contains(item)) continue;
                if (c1FlexGrid1[rowduibi, item] == null) continue;
                decimal val = c1FlexGrid1[rowduibi, item].ToString().StringToDecimal();
                SetColor(rowduibi, item, val);
            }
            // The local function captures c1FlexGrid1, and b, c and d are the row, column name and
            // cell value.
            void SetColor(int b, string c, decimal d)
            {
                // Columns whose names contain Yhsjb, both the plain and the Arr ones, use a band
                // of g_DecCel / 100 around zero. With the default 15 the band is 0.15: -0.1 gets
                // styleZero, -0.2 gets cellstyleFs and 0.2 gets styleZs.
                if (c.Contains("Yhsjb"))
                {
                    if (d < 0 && d < -GlobalZaoJia.g_DecCel / 100)
                    {
                        c1FlexGrid1.SetCellStyle(b, c, cellstyleFs);
                    }
                    else if (d > 0 && d > GlobalZaoJia.g_DecCel / 100)
                    {
                        c1FlexGrid1.SetCellStyle(b, c, styleZs);
                    }
                    else
                    {
                        c1FlexGrid1.SetCellStyle(b, c, styleZero);
                    }

                }
                else
                {
                    // The other columns use the plain sign: below zero cellstyleFs, above zero
                    // styleZs, exactly zero styleZero.
                    if (d < 0)
                    {
                        c1FlexGrid1.SetCellStyle(b, c, cellstyleFs);
                    }
                    else if (d > 0)
                    {
                        c1FlexGrid1.SetCellStyle(b, c, styleZs);
                    }
                    else
                    {
                        c1FlexGrid1.SetCellStyle(b, c, styleZero);
                    }
                }
            }
        }
        /// <summary>
        /// 合并所有表头行和列
        /// </summary>
        /// <param name="c1FlexGrid1"></param>
        /// <param name="intRowsBt">表头行数</param>
        public static void MergeAllBtRowsCols(C1.Win.C1FlexGrid.C1FlexGrid c1FlexGrid1, int intRowsBt)
        {
            // Header rows begin at row 3 because row 1 holds the report title and row 2 the
            // project caption set in SetJbgcBt.
            int intRowsDt = 3;
            // One regular user font is shared by every merged range made here.
            Font regularmh = new Font(GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Name, GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Size, FontStyle.Regular); ;
            string strprev = string.Empty;
            //先竖向合并表头
            int nRBt = intRowsBt + intRowsDt;
            // Both passes start at column 1, so column 0 is never merged.
            int NColCount = c1FlexGrid1.Cols.Count;
            for (int i = 1; i < NColCount; i++)
            {
                // Zero means no open run; that is safe because a run starts at row 3 or later.
                int nRowBegin = 0;
                string strPreValue = null;

                for (int j = intRowsDt; j < nRBt; j++)
                {
                    string strv = string.Empty;

                    // Null cells are read as empty text, so neighbouring blank cells also form
                    // runs and get merged.
                    if (c1FlexGrid1[j, i] != null)
                        strv = c1FlexGrid1[j, i].ToString();

                    // A cell equal to the one above opens a run at the row above. For example rows
                    // 3 to 5 holding "A", "A", "B" merge rows 3 and 4. The j > 1 test always holds
                    // since j starts at 3.
                    if (strv == strPreValue && j > 1)
                    {
                        //纵向合并的开始记录
                        if (nRowBegin == 0)
                            nRowBegin = j - 1;
                    }
                    else
                    {
                        // A change of value closes the open run, which ends on the previous row.
                        if (nRowBegin > 0)
                        {
                            CellRange range = c1FlexGrid1.GetCellRange(nRowBegin, i, j - 1, i);
                            range.StyleNew.Font = regularmh;
                            range.StyleNew.TextAlign = TextAlignEnum.CenterCenter;
                            c1FlexGrid1.MergedRanges.Add(range);
                            nRowBegin = 0;
                        }
                    }
                    strPreValue = strv;
                }
                // A run still open after the last header row is closed at that row.
                if (nRowBegin > 0)
                {
                    CellRange range = c1FlexGrid1.GetCellRange(nRowBegin, i, nRBt - 1, i);
                    range.StyleNew.Font = regularmh;
                    range.StyleNew.TextAlign = TextAlignEnum.CenterCenter;
                    c1FlexGrid1.MergedRanges.Add(range);
                }
            }
            //横向合并数据行
            for (int j = intRowsDt; j < nRBt; j++)
            {
                // As in the first pass, zero means no open run; starts are at column 1 or later
                // because of the i > 1 test.
                int nColBegin = 0;
                string strPreValue = null;
                for (int i = 1; i < NColCount; i++)
                {
                    string strv = string.Empty;
                    if (c1FlexGrid1[j, i] != null)
                        strv = c1FlexGrid1[j, i].ToString();
                    // Equal neighbours in a row open a run at the column to the left; three
                    // columns reading "金额" side by side become one cell.
                    if (strv == strPreValue && i > 1)
                    {
                        if (nColBegin == 0)
                            nColBegin = i - 1;
                    }
                    else
                    {
                        if (nColBegin > 0)
                        {
                            CellRange range = c1FlexGrid1.GetCellRange(j, nColBegin, j, i - 1);
                            range.StyleNew.Font = regularmh;
                            range.StyleNew.TextAlign = TextAlignEnum.CenterCenter;
                            c1FlexGrid1.MergedRanges.Add(range);
                            nColBegin = 0;
                        }
                    }
                    strPreValue = strv;

                }
                // A run still open at the last column is closed there.
                if (nColBegin > 0)
                {
                    CellRange range = c1FlexGrid1.GetCellRange(j, nColBegin, j, NColCount - 1);
                    range.StyleNew.Font = regularmh;
                    range.StyleNew.TextAlign = TextAlignEnum.CenterCenter;
                    c1FlexGrid1.MergedRanges.Add(range);
                }
            }
        }
        /// <summary>
        /// 绘制gridbt
        /// </summary>
        /// <param name="c1FlexGrid1"></param>
        /// <param name="_fileList">主窗体关联的文件列表</param>
        /// <param name="strReportKey">gc 单位工程 ，汇总表</param>
        public static void HuizhiGridBt(this C1FlexGrid c1FlexGrid1, List<fileinfo> _fileList, string strReportKey, string strReportNameShow)
        {
            //先加载%差距小数
            GlobalZaoJia.g_DecCel = 15;//如果没有加载你比例，只让这个默认值
            // The threshold defaults to 15 and is replaced by the absolute value of
            // SystemConsole/CelBlue in Config.ini when that key is set, so "-20" gives 20.
            // SetStyleOneRowCol later divides it by 100.
            var strCel = string.Empty;
            StringBuilder str1 = new StringBuilder(255);
            DllAPIHelp.GetPrivateProfileString("SystemConsole", "CelBlue", "", str1, 255, AppDomain.CurrentDomain.BaseDirectory + "Config.ini");
            strCel = str1.ToString();
            if (!string.IsNullOrEmpty(strCel))
            {
                GlobalZaoJia.g_DecCel = Math.Abs(strCel.StringToDecimal());
            }
            str1 = null;
            // Clearing first keeps a rebuild from stacking new merges on old ones.
            c1FlexGrid1.MergedRanges.Clear();
            // The order matters: SetCommon shrinks the grid to one column and adds the base
            // columns, and SetJSZB then appends the remaining columns after them.
            SetCommon(c1FlexGrid1, _fileList, strReportKey, strReportNameShow);
            SetJSZB(c1FlexGrid1,_fileList , strReportKey);
            //设置标头
            Font regular = new Font(GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Name, 15, FontStyle.Bold);
            //合并第一行
            c1FlexGrid1.Rows[1].Height = 50;
            // Row 1 is merged across every column from 1 on and made 50 pixels tall for the report
            // title. This must come after SetJSZB, when the column count is final.
            CellRange range = c1FlexGrid1.GetCellRange(1, 1, 1, c1FlexGrid1.Cols.Count - 1);
            range.StyleNew.TextAlign = TextAlignEnum.CenterCenter ;
            range.StyleNew.Font = regular;
            c1FlexGrid1.MergedRanges.Add(range);
            c1FlexGrid1[1, 1] = strReportNameShow;
        }
        /// <summary>
        /// 前三列
        /// </summary>
        /// <param name="c1FlexGrid1"></param>
        /// <param name="_fileList"></param>
        private static void SetCommon(C1.Win.C1FlexGrid.C1FlexGrid c1FlexGrid1,  List<fileinfo> _fileList, string strReportKey, string strReportNameShow)
        {
            //固定三列
            var listone = GlobalZaoJia.gSet.UserDef.QdxmColSet.Where(h => h.ReportName == strReportKey).ToList();
            c1FlexGrid1.Cols.Count = 1;
            //得到表头字段
            List<ColSet> listtittle = listone.Where(h => h.Key.EndsWith("1")).ToList();
            //得到表头行数 
            int intRowsBt = listone.Select(h => h.Name.Split('|').Count()).Max();
            // QdxmColSet must hold at least one entry for strReportKey, because Max over an empty
            // sequence throws. The header row count is the largest number of '|' parts in any
            // column name, so "A|B|C" means three rows. Only keys ending in "1" are added here,
            // and the same number of columns is frozen afterwards.
            SetJbgcBt(c1FlexGrid1, _fileList, listtittle, intRowsBt, strReportKey);
            //固定列
            c1FlexGrid1.Cols.Frozen = listtittle.Count;
        }
        /// <summary>
        /// 计算指标栏 
        /// </summary>
        /// <param name="c1FlexGrid1"></param>
        /// <param name="_fileList"></param>
        /// <param name="strReportKey"></param>
        private static void SetJSZB(C1.Win.C1FlexGrid.C1FlexGrid c1FlexGrid1, List<fileinfo> _fileList, string strReportKey)
        {
            //汇总表
            var listone = GlobalZaoJia.gSet.UserDef.QdxmColSet.Where(h => h.ReportName == strReportKey).ToList();
            var listgc = _fileList.ToList();
            // This resets the count to one plus the number of base columns, which is exactly what
            // SetCommon left, so the base columns survive and anything beyond them is dropped
            // before new columns are appended.
            c1FlexGrid1.Cols.Count = listone.Count(h => h.Key.EndsWith("1")) + 1;
            //得到表头行数
            int intRowsBt = listone.Select(h => h.Name.Split('|').Count()).Max();
            //得到表头字段
            List<ColSet> listtittle = listone.Where(h => (!h.Name.Contains("文件名") || BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToInt(h.Key.Right(1)) <= listgc.Count)
            && !h.Key.EndsWith("1")).ToList(); //去除所有基本栏判断
            // A per-file column (its header names the file, "文件名") is kept only when its key ends
            // in a digit no greater than the file count: with 3 files, keys ending in 2 and 3 stay
            // and one ending in 4 is dropped. Keys ending in "1" are the base columns.
            SetJbgcBt(c1FlexGrid1, _fileList, listtittle, intRowsBt, strReportKey);
            //合并表头及数据行
            MergeAllBtRowsCols(c1FlexGrid1, intRowsBt);
        }
        /// <summary>
        /// 主窗体关联的文件集合
        /// </summary>
        /// <param name="_fileList"></param>
        /// <param name="listoneGc">表头数据</param>
        /// <param name="c">表头行数</param>
        private static void SetJbgcBt(C1FlexGrid c1FlexGrid1, List<fileinfo> _fileList, List<ColSet> listoneGc, int c, string strReportKey)
        {
            // Rows 1 and 2 are kept for the title and project caption, so header text starts at
            // row 3.
            int intRowsDt = 3;
            // This is the index of the first column appended by this call; it then advances by one
            // for each ColSet.
            int nColCount = c1FlexGrid1.Cols.Count;
            c1FlexGrid1.Cols.Count = c1FlexGrid1.Cols.Count + listoneGc.Count;
            var regular = new Font(GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Name, GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Size, FontStyle.Regular);//
            var str = string.Empty;
            // For the "gc" report the caption uses the first project entry of the first file
            // flagged xmcz, falling back to the first file that has ZaojiaProperty.
            if (strReportKey == "gc")
            {
                //如果只存在一个工程的情况 其非出错 创建日期 才有效
                var filetemp = _fileList.FirstOrDefault(h => h.xmcz);
                if (filetemp == null) filetemp = _fileList.FirstOrDefault(h => h.ZaojiaProperty != null);
                str = "工程名称:" + filetemp.xmproda.gGcList[0].Mc;
            }
            else
            {
                //汇总表情况
                var filetemp = _fileList.FirstOrDefault(h => h.xmcz && h.ZaojiaProperty != null);//第一个是
                // Other reports prefer a file that is both flagged xmcz and has ZaojiaProperty,
                // then any file with ZaojiaProperty; with neither, the caption stays empty.
                if (filetemp == null) filetemp = _fileList.FirstOrDefault(h => h.ZaojiaProperty != null);//第一个不是
                if (filetemp != null) str = "工程项目:" + filetemp.ZaojiaProperty.Mc;
            }
            // This runs only when base columns already exist, that is on the call from SetJSZB,
            // since SetCommon calls this with only column 0 present. Row 2 then gets one merged
            // caption over the base columns and a second, empty merged range over the columns just
            // appended.
            if (nColCount > 1)
            {
                c1FlexGrid1.Rows[2].Height = 30;
                CellRange range = c1FlexGrid1.GetCellRange(2, 1, 2, nColCount - 1);
                range.StyleNew.TextAlign = TextAlignEnum.LeftCenter;
                range.StyleNew.Font = regular;
                c1FlexGrid1.MergedRanges.Add(range);
                c1FlexGrid1[2, 1] = str;
                // 如果是工程列表，还需要在最右边显示 占位符标题 
                range = c1FlexGrid1.GetCellRange(2, nColCount, 2, c1FlexGrid1.Cols.Count - 1);
                range.StyleNew.TextAlign = TextAlignEnum.LeftCenter;
                range.StyleNew.Font = regular;
                c1FlexGrid1.MergedRanges.Add(range);
            }

            var strgc = string.Empty;//工程项目名称专用
            //表头若为10行，以11行为基准.
            foreach (var item in listoneGc)
            {
                //构建表头 前两列赋值
                c1FlexGrid1.Cols[nColCount].Name = item.Key;//该列可以被识别为哪个功能
                // The column is named before SetColWidth runs because that method looks columns up
                // by name.
                c1FlexGrid1.Cols[nColCount].Visible = item.Visible;//该列是否可视

                //构建表头3行栏数据以及大小
                SetColWidth(c1FlexGrid1, item.Key);

                //获取工程名称标识
                if (item.Key.StartsWith("ProjectNameIndex"))
                {
                    // The key is remembered so that a later TotalIndex column in the same call can
                    // give this column a fixed width.
                    strgc = item.Key;
                }
                if (item.Name.Contains("|")) //自动按照前后 赋值过去
                {

                    var listst = item.Name.Split('|').ToList();
                    // The parts are written top to bottom only when their number equals the header
                    // row count; a name with fewer parts leaves its header cells empty.
                    if (c == listst.Count)
                    {
                        for (int k = 0; k < c; k++)
                        {
                            c1FlexGrid1[intRowsDt + k, nColCount] = listst[k];
                            c1FlexGrid1.Rows[intRowsDt + k].Height = 30;
                            //如果是文件名 进行区别化处理
                            if (listst[k] == "文件名")
                            {
                                c1FlexGrid1.Rows[intRowsDt + k].Height = 40;
                                // The last character of the key picks the file as a 1-based
                                // position, so a key ending in "2" shows the second file's xmlx,
                                // with " 出错 " appended when that file is flagged xmcz. Only one
                                // character is read, so positions 1 to 9 can be named.
                                var filetemp = _fileList.FirstOrDefault(h => MathExtension.StringToInt(item.Key.Right(1)) == _fileList.IndexOf(h) + 1);
                                if (filetemp != null)
                                {
                                    if (filetemp.xmcz)
                                    {
                                        c1FlexGrid1[intRowsDt + k, nColCount] = filetemp.xmlx + " 出错 ";
                                    }
                                    else
                                    {
                                        c1FlexGrid1[intRowsDt + k, nColCount] = filetemp.xmlx;
                                    }
                                }
                            }
                        }
                        // The bottom header cell of the column is registered as a one-cell range
                        // so it can carry the regular font and centred text.
                        CellRange range = c1FlexGrid1.GetCellRange(intRowsDt + c - 1, nColCount, intRowsDt + c - 1, nColCount);
                        range.StyleNew.Font = regular;
                        range.StyleNew.TextAlign = TextAlignEnum.CenterCenter;
                        c1FlexGrid1.MergedRanges.Add(range);
                    }
                }
                else //强制写入一样的
                {
                    // A name without '|' is written into every header row; MergeAllBtRowsCols
                    // later joins these equal cells into one tall cell.
                    for (int k = 0; k < c; k++)
                    {
                        c1FlexGrid1[intRowsDt + k, nColCount] = item.Name;
                    }
                }
                //左对齐
                if (item.Key.StartsWith("TotalIndex"))
                {
                    // Once a TotalIndex column is reached, a ProjectNameIndex column seen earlier
                    // in this call gets a fixed 150 pixel width and loses its star sizing, leaving
                    // TotalIndex to take the spare space.
                    c1FlexGrid1.Cols[nColCount].StyleNew.TextAlign = TextAlignEnum.LeftCenter;
                    if (!string.IsNullOrEmpty(strgc))
                    {
                        c1FlexGrid1.Cols[strgc].Width = 150;
                        c1FlexGrid1.Cols[strgc].StarWidth = "";//工程项目名称 自动加宽
                    }

                }
                //右对齐
                if (item.Key.Contains("mnw")) c1FlexGrid1.Cols[nColCount].Format = "#,##0.00";//货币格式金额
                else if (item.Key.Contains("Czsjb") || item.Key.Contains("Bxsjb") || item.Key.Contains("Yhsjb"))
                { c1FlexGrid1.Cols[nColCount].Format = "#,##0.00"; }
                //居中
                if (item.Key.StartsWith("GcIndex") || item.Key.StartsWith("vcJbgcSjdwMc") || item.Key.StartsWith("vcd") || item.Key.StartsWith("num")) c1FlexGrid1.Cols[nColCount].StyleNew.TextAlign = TextAlignEnum.CenterCenter;

                // Keys containing mnw, Czsjb, Bxsjb or Yhsjb above get a two-decimal thousands
                // format. Project name and total columns end up left-aligned even if an earlier
                // rule centred them.
                if (item.Key.StartsWith("ProjectNameIndex") || item.Key.StartsWith("TotalIndex")) //向左对齐1
                {
                    c1FlexGrid1.Cols[nColCount].StyleNew.TextAlign = TextAlignEnum.LeftCenter;
                }
                // Moves on to the next appended column.
                nColCount++;
            }
        }
        /// <summary>
        /// 设置 导出列宽度像素
        /// </summary>
        /// <param name="c1FlexGrid1"></param>
        /// <param name="strKey"></param>
        private static void SetColWidth(C1.Win.C1FlexGrid.C1FlexGrid c1FlexGrid1,  string strKey)
        {
            // Widths are in pixels and chosen by key prefix; when several prefixes match, the last
            // assignment wins. Keys matching none keep the grid's default width.
            if (strKey.StartsWith("vcd")) c1FlexGrid1.Cols[strKey].Width = 70;
            if (strKey.StartsWith("GcIndex")) c1FlexGrid1.Cols[strKey].Width = 50; //造价家搜索工程编号
            if (strKey.StartsWith("vcJbgcSjdwMc")) c1FlexGrid1.Cols[strKey].Width = 120;
            // Project name and total columns are star-sized so they fill the space left over, but
            // never narrower than their minimum width.
            if (strKey.StartsWith("ProjectNameIndex"))
            {
                c1FlexGrid1.Cols[strKey].MinWidth = 150;
                c1FlexGrid1.Cols[strKey].StarWidth = "*";
            } //不让该列或行被拖动尺寸,设置自适应填满剩余区域
            if (strKey.StartsWith("TotalIndex"))
            {
                c1FlexGrid1.Cols[strKey].MinWidth = 163;
                c1FlexGrid1.Cols[strKey].StarWidth = "*";
            } //不让该列或行被拖动尺寸,设置自适应填满剩余区域
            if (strKey.StartsWith("num")) c1FlexGrid1.Cols[strKey].Width = 60;
            if (strKey.StartsWith("vcDwgc") || strKey.StartsWith("cbzsjg")) c1FlexGrid1.Cols[strKey].Width = 100;
            // A key such as mnwArrYhsjb2 matches here and gets 100; the Arr rule below applies
            // only to keys that begin with Arr.
            if (strKey.StartsWith("Bxsjb") || strKey.StartsWith("mnwYhsjb") || strKey.StartsWith("mnwArrYhsjb")) c1FlexGrid1.Cols[strKey].Width = 100;
            if (strKey.StartsWith("Arr")) c1FlexGrid1.Cols[strKey].Width = 160;
        }
        /// <summary>
        /// 获取增减描述
        /// </summary>
        /// <param name="strXmlx"></param>
        public static string GetAddDeleteFlag(this string strXmlx)
        {
            // The match is exact and case-sensitive; any other value, including null, returns an
            // empty string.
            switch (strXmlx)
            {
                case "Add":
                    return "增项";
                case "Del":
                    return "减项";
                case "Repeat":
                    return "重复项";
                case "Empty":
                    return "取消项";
            }
            return "";
        }
        /// <summary>
        /// 获取造价家 删减用的 起始字符
        /// </summary>
        /// <param name="strXmlx"></param>
        /// <returns></returns>
        public static string IsGetCheckBoxValue(string strHideSet, string strXmlx)
        {
            // The two parts are simply joined; a null part is treated as empty by string
            // concatenation.
            return strHideSet + strXmlx;
        }
        /// <summary>
        /// 获取特殊的 标注自动栏符号 传入变量为工程名称
        /// </summary>
        public static string GetJdAutoRowsStr(string strNr)
        {
            // strNr must not be null. Every ☆ becomes 汇总 and every ★ becomes 合计.
            strNr = strNr.Replace("☆", "汇总");
            strNr = strNr.Replace("★", "合计");
            return strNr;
        }

        /// <summary>
        /// 修改列 自定义数据栏 index 从0开始写入完整的下标
        /// </summary>
        /// <param name="c1FlexGrid1"></param>
        public static void UpdateColsIndex(this C1FlexGrid c1FlexGrid1)
        {
            //设置第一列 省级批复项 居中
            c1FlexGrid1.Cols[0].TextAlign = TextAlignEnum.CenterCenter;
            // The letter counter is separate from the column index so skipped columns do not use
            // up a letter.
            int intUpdate = 0;
            for (int i = 1; i < c1FlexGrid1.Cols.Count; i++)
            {
                // Columns whose names contain GcIndex get no letter, so if column 1 is GcIndex,
                // columns 2 and 3 are lettered A and B.
                if (c1FlexGrid1.Cols[i].Name.Contains("GcIndex")) continue;
                // The letter goes into row 0, the fixed header row, centred.
                c1FlexGrid1.Rows[0][i] = GetColumnLetter(intUpdate);
                c1FlexGrid1.Cols[i].TextAlignFixed = TextAlignEnum.CenterCenter;
                intUpdate++;
            }
        }
        /// <summary>
        /// 列的函数 从0开始算起
        /// </summary>
        /// <param name="columnNumber"></param>
        /// <returns></returns>
        internal static string GetColumnLetter(int columnNumber)
        {
            return GetColumnLetter(columnNumber, string.Empty);
        }
        /// <summary>
        ///  列的函数 从0开始算起
        /// </summary>
        /// <param name="columnNumber"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private static string GetColumnLetter(int columnNumber, string columnName)
        {
            // Converts a zero-based index to spreadsheet-style letters: 0 is A, 25 is Z and 26 is
            // AA. For 27: 27 mod 26 is 1, giving B; 27 / 26 - 1 is 0, which gives A in front, so
            // AB; the next step gives -1 and stops.
            int dividend = columnNumber % 26;
            // Character code 65 is 'A', so each remainder from 0 to 25 maps to one letter, added
            // to the front of the letters built so far.
            columnName = (char)(65 + dividend) + columnName;
            // Subtracting one after the division makes the scheme have no zero digit: 702 gives A,
            // then 26 gives A, then 0 gives A, so AAA.
            columnNumber = columnNumber / 26 - 1;
            if (columnNumber < 0)
            {
                return columnName;
            }
            return GetColumnLetter(columnNumber, columnName);

        }
        /// <summary>
        /// 更新合计行为自动行
        /// </summary>
        public static void UpdateHjRow(this C1FlexGrid c1FlexGrid1, int lastrow)
        {
            // The label sits in column 1 and is merged across column 1 up to the frozen column
            // count, centred.
            c1FlexGrid1[lastrow, 1] = "合计";
            CellRange range = c1FlexGrid1.GetCellRange(lastrow, 1, lastrow, c1FlexGrid1.Cols.Frozen);
            range.StyleNew.TextAlign = TextAlignEnum.CenterCenter;
            c1FlexGrid1.MergedRanges.Add(range);
            //合计合并最后单元格
            for (int i = c1FlexGrid1.Cols.Frozen + 1; i < c1FlexGrid1.Cols.Count; i++)
            {
                // Only cells holding null get "/"; cells that already hold any value, an empty
                // string included, are left as they are.
                if (c1FlexGrid1.Rows[lastrow][i] == null)
                {
                    c1FlexGrid1.Rows[lastrow][i] = "/";
                    // A one-cell range is added so the "/" carries its own centred style.
                    CellRange range1 = c1FlexGrid1.GetCellRange(lastrow, i, lastrow, i);
                    range1.StyleNew.TextAlign = TextAlignEnum.CenterCenter;
                    c1FlexGrid1.MergedRanges.Add(range1);
                }
            }
        }
        /// <summary>
        /// gridview idex重置解决隐藏后的识别报错  筛选后导出成excel
        /// </summary>
        /// <param name="c1FlexGrid1"></param>
        /// <param name="filepathname">为xlsx结尾的</param>
        /// <returns></returns>
        public static bool SavetoExcel(this C1.Win.C1FlexGrid.C1FlexGrid c1FlexGrid1, string filepathname)
        {
            var oldfrozen = c1FlexGrid1.Cols.Frozen;//保存原有的gridfrozen值(因为Frozen值改变时，画面会立即刷新出来，所以需要在调用结束时把原有值置回)

            try
            {
                //冻结数量=可见数量
                var nowfixedcount = 0;//当前固定列数量
                // Only visible columns among the frozen ones are counted; with three frozen
                // columns and one hidden the new value is 2, which matches the layout that a
                // visible-only export writes.
                for (int i = 1; i <= c1FlexGrid1.Cols.Frozen; i++)
                {
                    if (c1FlexGrid1.Cols[i].Visible)
                    {
                        nowfixedcount++;
                    }
                }
                c1FlexGrid1.Cols.Frozen = nowfixedcount;
                // Hidden columns are left out of the workbook and merged ranges are kept in it.
                c1FlexGrid1.SaveGrid(filepathname, FileFormatEnum.Excel, FileFlags.VisibleOnly | FileFlags.SaveMergedRanges);
                //Frozen值置回
                c1FlexGrid1.Cols.Frozen = oldfrozen;
                return true;
            }
            catch (Exception ex)
            {
                // Any failure during the export shows a warning box with the exception message and
                // returns false; the finally block restores the frozen count in both outcomes.
                MessageBox.Show(ex.Message + "文件可能正在被应用软件使用", "警告", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            finally
            {
                //Frozen值置回
                c1FlexGrid1.Cols.Frozen = oldfrozen;
            }
        }

    }
}
