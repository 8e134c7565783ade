/*
 * Brings a loaded cost-estimate project up to the running application's version by passing it
 * through a chain of numbered upgrade steps. ProjectBanBenSJ2013 first refuses files that need a
 * newer application, were saved by a newer application, or are older than 836. It then calls, in
 * ascending order, each UpGradeNNNSet method whose number is above the file's starting version.
 * Each step edits the property lists held in the project's gGcList entries and then writes its own
 * number into FileVersion and CheckVersion, so the file info records how far the upgrade got.
 * Every method returns an empty string for success and a message text for failure, and shows that
 * message in a box when it catches an exception.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ConvertData.GcDatas
{
    /// <summary>
    /// 工程版本升级
    /// </summary>
    public class VersionUpgrader
    {
        /// <summary>
        /// 版本转换。
        /// </summary>
        /// <param name="xmProjectData">概预算项目Model</param>
        public string ProjectBanBenSJ2013(XmProject_Data xmProjectData, bool bolShowProcess)
        {
            // The outer try covers the version checks and the step calls. An exception that no
            // step catches, such as one from reading the application version, is shown in a box
            // and returned as the failure text.
            try
            {
                // intFileVersion is read once and never refreshed. Every later guard therefore
                // compares against the starting version, even though each step overwrites
                // m_fileinfo.FileVersion as it completes.
                int intAppVersion = 0, intFileVersion = 0;
                string strReturn = string.Empty;
                intAppVersion = GlobalZaoJia.g_AppVar.Version;
                // Without file info no version check is possible, so the method returns a refusal
                // before touching any project data.
                if (xmProjectData.m_fileinfo != null)
                {
                    intFileVersion = xmProjectData.m_fileinfo.FileVersion;
                }
                else
                {
                    return "项目缺少版本信息！项目无法加载！";
                }

                // CheckVersion is tested before FileVersion. For example, with application version
                // 852 and CheckVersion 853, the project is refused even if its FileVersion is
                // lower than 852.
                int checkVersion = xmProjectData.m_fileinfo.CheckVersion;
                if (checkVersion > intAppVersion)//加载项目的版本要求大于应用载入体系的版本，不允许加载项目数据
                {
                    return "项目要求的应用程序版本大于目前程序版本，不能打开该文件，请升级该程序！";
                }
                else
                {
                    // This is reached only when CheckVersion is acceptable. It still refuses a
                    // file saved at a higher version than the application: application 850 with
                    // file 851 returns this message.
                    if (intAppVersion < intFileVersion)
                    {
                        return "项目是使用本软件的高版本载入，项目版本中级于应用程序版本，不能打开该文件，请升级该程序！";
                    }
                }

                //20171223小于版本836的已经不能打开了。
                if (intFileVersion < 836)
                {
                    // Files below 836 cannot be carried forward by this chain. The method returns
                    // a message that points the user to a separate upgrade plugin, and no data is
                    // changed.
                    return "项目版本号小于软件可支持版本号，请使用插件《MeldeLia.WPF.Zj2013GongCheng.Plugin.Upgrade》升级！不能打开该文件，具体见提示信息！";
                }

                //20180131增加费用图表属性
                if (intFileVersion < 837)
                {
                    // The guards are separate ifs, not else-ifs, so the steps build on each other.
                    // A file at 836 runs all sixteen steps from 837 to 852 in order, and a file at
                    // 845 runs only 846 through 852.
                    strReturn = UpGrade837Set(xmProjectData);
                    // A non-empty result stops the chain at once. FileVersion keeps the number of
                    // the last step that succeeded, so a later load can resume from that step.
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20180903增加智慧机械臂开启平台类型和接口路径设置。
                if (intFileVersion < 838)
                {
                    // Steps 838 to 844 change no project data and only advance the version stamp.
                    // They still run in sequence, so the stamp moves through each number.
                    strReturn = UpGrade838Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211修改智慧机械臂数据联接
                if (intFileVersion < 839)
                {
                    strReturn = UpGrade839Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211优化系统默认设置信息
                if (intFileVersion < 840)
                {
                    strReturn = UpGrade840Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211增加阙值设置
                if (intFileVersion < 841)
                {
                    strReturn = UpGrade841Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211增加收集系统调试信息
                if (intFileVersion < 842)
                {
                    strReturn = UpGrade842Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211增加《智慧机械臂》启用页面
                if (intFileVersion < 843)
                {
                    strReturn = UpGrade843Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211增加《智慧机械臂》机器人名称自动填写
                if (intFileVersion < 844)
                {
                    strReturn = UpGrade844Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211增加系统背景色修改
                if (intFileVersion < 845)
                {
                    // Step 845 is the only step in the chain that modifies existing properties
                    // rather than adding new ones.
                    strReturn = UpGrade845Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211增加子窗体右键菜单键可见性属性
                if (intFileVersion < 846)
                {
                    strReturn = UpGrade846Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211增加单工程时 项目 ===》 工程 界面属性可见性
                if (intFileVersion < 847)
                {
                    // Step 847 must run before step 852, because 852 places its new entry after
                    // the xs21 property that 847 inserts.
                    strReturn = UpGrade847Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211增加线路工程新增阙值界面属性可见性
                if (intFileVersion < 848)
                {
                    strReturn = UpGrade848Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211增加《智慧机械臂》增加机器位置属性
                if (intFileVersion < 849)
                {
                    strReturn = UpGrade849Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }

                //20181211增加智慧机械臂 外部数据传递，导出功能前置地址属性。
                if (intFileVersion < 850)
                {
                    strReturn = UpGrade850Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211增加系统选项：打开工程今日实时同步天气数据属性
                if (intFileVersion < 851)
                {
                    // Step 851 works on the SYS list of Lb 1 entries, whereas the nearby steps
                    // work on the DTJL list of Lb 3 entries.
                    strReturn = UpGrade851Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                //20181211增加智慧开发平台：下载功能默认路径属性
                if (intFileVersion < 852)
                {
                    strReturn = UpGrade852Set(xmProjectData);
                    if (strReturn != "")
                    {
                        return strReturn;
                    }
                }
                    
                // This point is reached when every applicable step returned an empty string. It is
                // also reached when the file is already at 852 or higher but within the
                // application version: with file 852 and application 852, no step runs and the
                // result is empty.
                return strReturn;
            }
            catch (Exception w)
            {
                // The same text is both shown and returned, so the caller sees a non-empty result
                // and treats the load as failed.
                string strErr = "版本升级出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }

        #region 版本升级

        #region 版本设置为837，增加费用图表属性
        /// <summary>
        /// 增加费用图表属性
        /// </summary>
        private string UpGrade837Set(XmProject_Data xmProjectData)
        {
            // Any exception from a DTJL lookup or from Add lands in the catch below. The version
            // stamp is then skipped and the step reports failure.
            try
            {
                string strReturn = string.Empty;
                _Property m_prop;
                //增加费用图表属性
                foreach (ZaoJia_Property zj_p in xmProjectData.gGcList)
                {
                    // Only gGcList entries whose Lb is 3 receive the three chart-related
                    // properties. All other entries are left untouched.
                    if (zj_p.Lb == 3)
                    {
                        //增加图标属性
                        m_prop = new _Property();
                        // Each new property gets Lb 0 and IsShow false, so it is stored but
                        // hidden. The values are an empty string for xs16, "1" for xs17 and "0"
                        // for xs18.
                        m_prop.Bm = "xs16";
                        m_prop.Mc = "是否显示图表";
                        m_prop.Value = "";
                        m_prop.Lb = 0;
                        m_prop.IsShow = false;
                        // Add appends to the end of the DTJL list, so the three new codes follow
                        // every existing property in the order xs16, xs17, xs18.
                        zj_p.DicProperty["DTJL"].Add(m_prop);

                        //增加区域属性
                        m_prop = new _Property();
                        m_prop.Bm = "xs17";
                        m_prop.Mc = "土建区域选择";
                        m_prop.Value = "1";
                        m_prop.Lb = 0;
                        m_prop.IsShow = false;
                        zj_p.DicProperty["DTJL"].Add(m_prop);

                        //增加静态动态属性
                        m_prop = new _Property();
                        m_prop.Bm = "xs18";
                        m_prop.Mc = "静态动态";
                        m_prop.Value = "0";
                        m_prop.Lb = 0;
                        m_prop.IsShow = false;
                        zj_p.DicProperty["DTJL"].Add(m_prop);
                    }
                }

                // The stamp is written only after every entry has been processed. If the loop
                // throws, the file keeps its earlier version, but any properties already appended
                // stay in place.
                xmProjectData.m_fileinfo.FileVersion = 837;
                xmProjectData.m_fileinfo.CheckVersion = 837;
                return "";
            }
            catch (Exception w)
            {
                // This text is returned to ProjectBanBenSJ2013, which passes it straight back to
                // its caller without running later steps.
                string strErr = "增加费用图表属性出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为838，增加智慧机械臂开启平台类型和接口路径设置。
        /// <summary>
        /// 增加智慧机械臂开启平台类型和接口路径设置。
        /// </summary>
        private string UpGrade838Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;
       

                // No project data changes in this step. Setting both numbers to 838 is what lets a
                // later load skip this step.
                xmProjectData.m_fileinfo.FileVersion = 838;
                xmProjectData.m_fileinfo.CheckVersion = 838;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加智慧机械臂开启平台类型和接口路径设置出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为839，修改智慧机械臂数据联接
        /// <summary>
        /// 修改智慧机械臂数据联接
        /// </summary>
        private string UpGrade839Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;


                // Only the version stamp changes here. CheckVersion is raised together with
                // FileVersion, so an application below 839 will refuse the file from now on.
                xmProjectData.m_fileinfo.FileVersion = 839;
                xmProjectData.m_fileinfo.CheckVersion = 839;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加智慧机械臂开启平台类型和接口路径设置出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为840，增加优化系统默认设置信息
        /// <summary>
        /// 增加优化系统默认设置信息
        /// </summary>
        private string UpGrade840Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;


                // Only the version stamp changes here, moving the file from 839 to 840.
                xmProjectData.m_fileinfo.FileVersion = 840;
                xmProjectData.m_fileinfo.CheckVersion = 840;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加优化系统默认设置信息出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为841，增加阙值设置
        /// <summary>
        /// 增加阙值设置
        /// </summary>
        private string UpGrade841Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;


                // Only the version stamp changes here, moving the file to 841.
                xmProjectData.m_fileinfo.FileVersion = 841;
                xmProjectData.m_fileinfo.CheckVersion = 841;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加阙值设置出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为842，增加核对是否开启开发人员调试模式
        /// <summary>
        /// 增加核对是否开启开发人员调试模式
        /// </summary>
        private string UpGrade842Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;


                // Only the version stamp changes here, moving the file to 842.
                xmProjectData.m_fileinfo.FileVersion = 842;
                xmProjectData.m_fileinfo.CheckVersion = 842;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加核对是否开启开发人员调试模式出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为843，增加智慧机械臂启用页面
        /// <summary>
        /// 增加智慧机械臂启用页面
        /// </summary>
        private string UpGrade843Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;


                // Only the version stamp changes here, moving the file to 843.
                xmProjectData.m_fileinfo.FileVersion = 843;
                xmProjectData.m_fileinfo.CheckVersion = 843;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加优化系统默认设置信息出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为844，增加智慧机械臂机器人名称自动填写
        /// <summary>
        /// 增加智慧机械臂机器人名称自动填写
        /// </summary>
        private string UpGrade844Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;


                // Only the version stamp changes here, moving the file to 844. This is the last
                // stamp-only step before the data changes in 845.
                xmProjectData.m_fileinfo.FileVersion = 844;
                xmProjectData.m_fileinfo.CheckVersion = 844;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加智慧机械臂机器人名称自动填写出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为845，增加系统背景色修改
        /// <summary>
        /// 增加系统背景色修改
        /// </summary>
        private string UpGrade845Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;

                // Only gGcList entries with Lb 1 are changed. For each of them, matching
                // properties in four named lists get their Lb set to 4.
                foreach (ZaoJia_Property zj_p in xmProjectData.gGcList)
                {
                    if (zj_p.Lb == 1)
                    {
                        // Bm codes are matched exactly through List.Contains. Codes not listed,
                        // such as xs4 and xs19, keep their current Lb.
                        List<string> liststr = new List<string>() {//工程和子工程
                                                                "xs1",//总预算工程名称,
                                                                "xs2",//工程编号, 
                                                                "xs3",//工程名称, 
                                                                "xs5",//工程类别, 
                                                                "xs6",//定额编号, 
                                                                "xs7",//取费标准, 
                                                                "xs8",//分数, 
                                                                "xs9",//单位工程价格升降系数, 
                                                                "xs10",//升降系数, 
                                                                "xs11",//人材机编号, 
                                                                "xs12",//费用计算规则, 
                                                                "xs13",//施工天数, 
                                                                "xs14",//住宿面积, 
                                                                "xs15",//吃饭人数, 
                                                                "xs16",//费用计算规则edit_JSGZ, 
                                                                "xs17",//计算基数, 
                                                                "xs18",//公式编辑, 
                                                                "xs20",//线路名称, 
                                                                "xs21",//长度 
                                                              };

                        //获得当前属性。
                        IEnumerable<_Property> _Propertys = zj_p.DicProperty["DTJL"].Where(h => liststr.Contains(h.Bm));
                        // Where is evaluated lazily by this foreach. Setting Lb does not affect
                        // the filter, which tests Bm, so every matching property is visited once.
                        foreach (_Property item in _Propertys)
                        {
                            item.Lb = 4;
                        }

                        //获得属于预算公共代码集合属性值更新公共代码
                        _Propertys = zj_p.DicProperty["YSGL"].Where(h => liststr.Contains(h.Bm));
                        // The same code list is applied to YSGL. Each of the four lists must be
                        // present on every Lb 1 entry, or the exception aborts the step and the
                        // file stays at 844.
                        foreach (_Property item in _Propertys)
                        {
                            item.Lb = 4;
                        }
                        //获得属于预算公共代码集合属性值更新公共代码
                        _Propertys = zj_p.DicProperty["DCMB"].Where(h => liststr.Contains(h.Bm));
                        // DCMB gets the same treatment: every listed code found there is set to Lb
                        // 4.
                        foreach (_Property item in _Propertys)
                        {
                            item.Lb = 4;
                        }
                        //获得属于预算公共代码集合属性值更新公共代码
                        _Propertys = zj_p.DicProperty["ZDY"].Where(h => liststr.Contains(h.Bm));
                        // ZDY is the last of the four lists; its matching properties are set to Lb
                        // 4 as well.
                        foreach (_Property item in _Propertys)
                        {
                            item.Lb = 4;
                        }

                    }
                }

                // The stamp follows all four lists of all Lb 1 entries. A failure partway through
                // leaves some properties already set to 4 while the version still reads 844.
                xmProjectData.m_fileinfo.FileVersion = 845;
                xmProjectData.m_fileinfo.CheckVersion = 845;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加系统背景色修改出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为846，增加子窗体右键菜单可见性属性
        /// <summary>
        /// 增加子窗体右键菜单可见性属性
        /// </summary>
        private string UpGrade846Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;




                // No project data changes in this step; only the stamp advances to 846.
                xmProjectData.m_fileinfo.FileVersion = 846;
                xmProjectData.m_fileinfo.CheckVersion = 846;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加子窗体右键菜单可见性属性出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为847，增加单工程时项目显示改为工程
        /// <summary>
        /// 增加单工程时项目显示改为工程
        /// </summary>
        private string UpGrade847Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;

                _Property m_prop;
                foreach (ZaoJia_Property zj_p in xmProjectData.gGcList)
                {
                    // The new xs21 property is added only to Lb 3 entries, and it is visible
                    // because IsShow is true.
                    if (zj_p.Lb == 3)
                    {
               
                        //增加属性
                        m_prop = new _Property();
                        m_prop.Bm = "xs21";
                        m_prop.Mc = "项目名称对应工程名称（单工程时）";
                        m_prop.Value = "工程名称";
                        m_prop.Lb = 2;
                        m_prop.IsShow = true;
                        // The new property is inserted directly after the first DTJL item whose Bm
                        // is xs1. If xs1 sits at index 4, the new entry takes index 5 and the
                        // later items shift down by one. FirstOrDefault returns null when no xs1
                        // exists.
                        zj_p.DicProperty["DTJL"].Insert(zj_p.DicProperty["DTJL"].IndexOf(zj_p.DicProperty["DTJL"].FirstOrDefault(h => h.Bm == "xs1")) + 1, m_prop);
                    }
                }


                // Stamping 847 marks that xs21 now exists, which step 852 relies on when it
                // positions its own property.
                xmProjectData.m_fileinfo.FileVersion = 847;
                xmProjectData.m_fileinfo.CheckVersion = 847;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加单工程时项目显示改为工程出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为848，增加线路工程单工程下点击该工程后要求界面属性可见性
        /// <summary>
        /// 增加线路工程新增阙值界面属性可见性
        /// </summary>
        private string UpGrade848Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;

                // Only the version stamp changes here, moving the file to 848.
                xmProjectData.m_fileinfo.FileVersion = 848;
                xmProjectData.m_fileinfo.CheckVersion = 848;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加线路工程单工程下点击该工程后要求界面属性可见性出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为849，增加智慧机械臂增加机器位置属性
        /// <summary>
        /// 智慧机械臂增加机器位置属性
        /// </summary>
        private string UpGrade849Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;

                // Only the version stamp changes here, moving the file to 849.
                xmProjectData.m_fileinfo.FileVersion = 849;
                xmProjectData.m_fileinfo.CheckVersion = 849;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加线路工程单工程下点击该工程后要求界面属性可见性出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为850，增加智慧机械臂 外部数据传递，导出功能前置地址属性。
        /// <summary>
        /// 智慧机械臂增加智慧机械臂 外部数据传递，导出功能前置地址属性。
        /// </summary>
        private string UpGrade850Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;
                // Only the version stamp changes here, moving the file to 850, the last stamp-only
                // step.
                xmProjectData.m_fileinfo.FileVersion = 850;
                xmProjectData.m_fileinfo.CheckVersion = 850;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加智慧机械臂 外部数据传递，导出功能前置地址属性。出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为851，增加系统选项：打开工程今日实时同步天气数据属性
        /// <summary>
        /// 系统选项：打开工程今日实时同步天气数据属性。
        /// </summary>
        private string UpGrade851Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;

                _Property m_prop;
                foreach (ZaoJia_Property zj_p in xmProjectData.gGcList)
                {
                    // Unlike 847 and 852, this step targets Lb 1 entries and their SYS list.
                    if (zj_p.Lb == 1)
                    {
                        //增加属性
                        m_prop = new _Property();
                        m_prop.Bm = "xs23";
                        m_prop.Mc = "打开工程今日实时同步天气数据";
                        m_prop.Value = "";
                        m_prop.Lb = 2;
                        m_prop.IsShow = true;
                        // The new xs23 property goes immediately after the first SYS item whose Bm
                        // is xs22. With xs22 at index 7, the new property lands at index 8.
                        zj_p.DicProperty["SYS"].Insert(zj_p.DicProperty["SYS"].IndexOf(zj_p.DicProperty["SYS"].FirstOrDefault(h => h.Bm == "xs22")) + 1, m_prop);
                    }
                }

                // Once 851 is stamped, a reload skips this step, so xs23 is not inserted a second
                // time into SYS.
                xmProjectData.m_fileinfo.FileVersion = 851;
                xmProjectData.m_fileinfo.CheckVersion = 851;
                return "";
            }
            catch (Exception w)
            {
                string strErr = "增加系统选项：打开工程今日实时同步天气数据属性。出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion

        #region 版本设置为852，系统增加智慧开发平台：下载功能默认路径属性
        /// <summary>
        /// 智慧开发平台：下载功能默认路径属性。
        /// </summary>
        private string UpGrade852Set(XmProject_Data xmProjectData)
        {
            try
            {
                string strReturn = string.Empty;

                _Property m_prop;
                foreach (ZaoJia_Property zj_p in xmProjectData.gGcList)
                {
                    // Lb 3 entries receive a visible download-path property, with the default
                    // value "默认路径".
                    if (zj_p.Lb == 3)
                    {
                        //增加属性
                        m_prop = new _Property();
                        m_prop.Bm = "xs23";
                        m_prop.Mc = "下载功能默认路径";
                        m_prop.Value = "默认路径";
                        m_prop.Lb = 2;
                        m_prop.IsShow = true;
                        // The new property is placed after the first DTJL item whose Bm is xs21.
                        // For a file upgraded through 847 and then this step, DTJL therefore reads
                        // xs1, xs21, xs23 in a row. This xs23 lives in DTJL and is separate from
                        // the xs23 that 851 adds to SYS.
                        zj_p.DicProperty["DTJL"].Insert(zj_p.DicProperty["DTJL"].IndexOf(zj_p.DicProperty["DTJL"].FirstOrDefault(h => h.Bm == "xs21")) + 1, m_prop);
                    }
                }

                // 852 is the highest step in the chain, so a file stamped here needs no further
                // upgrade from ProjectBanBenSJ2013.
                xmProjectData.m_fileinfo.FileVersion = 852;
                xmProjectData.m_fileinfo.CheckVersion = 852;
                return "";
            }
            catch (Exception w)
            {
                // On failure the file stays at 851 and the chain stops. The caller receives this
                // text as the result of ProjectBanBenSJ2013.
                string strErr = "增加智慧开发平台：下载功能默认路径属性。出现异常，错误信息：" + w.Message + "，请查看日志！";
                System.Windows.MessageBox.Show(strErr, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strErr;
            }
        }
        #endregion
        #endregion
    }


}
