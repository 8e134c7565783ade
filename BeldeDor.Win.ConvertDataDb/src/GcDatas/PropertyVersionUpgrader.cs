/*
 * Upgrades the dwgc_data of one ZaoJia_Property in the same way as the project upgrader, but
 * checks against the app's DwgcDataVersion and has a single step. UpgradeDwgcData returns an empty
 * string on success or when there is no unit data, and a user message otherwise. The below-900
 * step only stamps FileVersion and leaves CheckVersion untouched.
 */
using System;
using System.Windows.Forms;

using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ConvertDataDb.GcDatas
{
    public class PropertyVersionUpgrader
    {
        /// <summary>
        /// 处理单位造价文件数据版本
        /// </summary>
        public string UpgradeDwgcData(ZaoJia_Property dwgc)
        {
            string str = string.Empty;
            try
            {
                int appVersion = 0; //程序版本号
                int fileVersion = 0; //当前文件版本
                // Missing unit data is not an error: the empty result lets the caller carry on.
                if (dwgc.dwgc_data == null) return str;
                appVersion = GlobalZaoJia.g_AppVar.DwgcDataVersion;
                if (dwgc.dwgc_data.m_fileinfo != null)
                {
                    fileVersion = dwgc.dwgc_data.m_fileinfo.FileVersion;
                }
                else
                {
                    return "文件文件中的文件头为空";
                }
                // Unlike the project path, there is no CheckVersion test here; only a FileVersion
                // above the app version is rejected.
                if (appVersion < fileVersion)
                {
                    return "当前文件是一个新版本的文件，请使用新版本打开该文件";
                }
                //====工程文件数据转换===================================================
                if (fileVersion < 900)
                {
                    str = _900GCDwgc_ADD2013_Dwgc(dwgc);
                    if (str != "")
                    {
                        return str;
                    }
                }
                
                return str;
            }
            catch (Exception ex)
            {
                string s = "软件发生异常，系统进行强制恢复。" + ex.Message + "请将文件发给程序员，进行分析";
                MessageBox.Show(s, "系统软件判断", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return s;
            }
        }
        string _900GCDwgc_ADD2013_Dwgc(ZaoJia_Property dwgc)
        {
            try
            {
                string str = string.Empty;
                if(dwgc.dwgc_data == null) return "单位工程数据信息为空";
                // m_fileinfo is not null-checked here; the step relies on UpgradeDwgcData having
                // already returned when it is null.
                dwgc.dwgc_data.m_fileinfo.FileVersion = 900;
                return str;
            }
            catch (Exception ex)
            {
                string s = "软件发生异常，系统进行强制恢复。" + ex.Message + "请将文件发给程序员，进行分析";
                MessageBox.Show(s, "系统软件判断", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return s;
            }
        }
    }
}
