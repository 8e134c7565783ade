/*
 * Converts a source MDB database into the application's own project files, and checks beforehand
 * that the database can be opened. The conversion reads the database into project data, then
 * writes one unit's data and the project file in turn. The check treats a missing file as
 * convertible and otherwise tries a real connection. A helper strips middle dots from keywords.
 */
using System;
using System.Windows;
using BeldeDor.Interface;
using System.Data.OleDb;
using System.IO;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ConvertData;

namespace BeldeDor.Interface.GcDatas
{
    /// <summary>
    /// 转造价数据类
    /// </summary>
    public static class ConvertMDB_AllFunction
    {
        /// <summary>
        /// 转换概算数据
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        public static string convert_MDB13(string strFilePath, string strReturnPath)
        {
            #region "转造价的概算的MDB的数据"

            // Fresh project data is handed to the converter, which fills it while reading the MDB.
            XmProject_Data xpData = new XmProject_Data(true);
            Convert13GC_MDB convMdb = new Convert13GC_MDB(strFilePath, xpData);
            //1.读取MDB数据
            string strMDB = convMdb.Convert13GC();
            // Takes the converter's project data afterwards, so the saved result is whatever the
            // converter holds.
            xpData = convMdb.projectData;
            // An empty string means success; any other text is an error message that is shown and
            // returned.
            if (strMDB != "")
            {
                MessageBox.Show(strMDB, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return strMDB;
            }
            else
            {
                // Index 2 is used directly, so the project needs at least three entries or this
                // throws.
                xpData.gGcList[2].dwgc_data.gDicIsCal = true;
                BeldeDor.WPF.ConvertData.GcDatas.GcOpenSaveInterface.SerializeDWGC_Inter(xpData, xpData.gGcList[2], false,false,true);

                // The unit data is released only after it has been serialized, so the project file
                // is then saved without it.
                xpData.gGcList[2].dwgc_data.Dispose();
                xpData.gGcList[2].dwgc_data = null;
                // Returns the empty string on success.
                BeldeDor.WPF.ConvertData.GcDatas.GcOpenSaveInterface.SerializeXmProject_Inter(strReturnPath, xpData, false, false, false);
                return strMDB;
            }
            #endregion
        }
        /// <summary>
        /// 判断数据库是否migh
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public static bool CheckAccessInstall(string strPath,string strInstallPath)
        {
            // A missing file needs no driver check, so conversion is allowed.
            if (!File.Exists(strPath))
            {
                //表示文件不存在，可以转换
                return true;
            }
            else
            { 
             
                //判断数据库是否安装
                OledbHelper olDb = new OledbHelper();
                OleDbConnection conns = null;

                // A null connection is taken as a sign that the database driver cannot open the
                // file with the shared password.
                conns = olDb.OpenConnection(strPath, Convert13GC_MDB.PubStrShuJuKuMiMa, conns);
                if (conns == null)
                {
                    // The dialog offers only OK, so the installer is launched whatever the user
                    // clicks.
                    ExpMessageBox.Show(null, "转换数据库必须安装数据库驱动，是否弹出安装文件进行安装？", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation, true, MessageBoxResult.None, MessageBoxOptions.None);
                    if (File.Exists(strInstallPath))
                    {
                        // Starts the installer only if its file exists; false is returned either
                        // way.
                        RWIniHelper.ShellExecute(IntPtr.Zero, "open", strInstallPath, "", "", RWIniHelper.ShowCommands.SW_SHOWNORMAL);
                    }

                    return false;
                }
                else
                {
                    // The test connection is closed at once because it is opened only to prove the
                    // driver works.
                    conns.Close();
                    conns.Dispose();
                    olDb = null;
                    return true;
                }
            }
        }
        /// <summary>
        /// 从犹道导出的关键字有一些字符替换一下
        /// </summary>
        /// <returns></returns>
        public static string ChuliGJZ(string StrGJZ)
        {
            // Removes every middle dot, so "A·B" becomes "AB"; a null keyword throws.
            return StrGJZ.Replace("·","");
        }
       

    }
}
