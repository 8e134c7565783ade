using Microsoft.Win32;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public class FileAssociation
    {

        /// <summary>
        /// 关联文件名与指定程序
        /// </summary>
        /// <param name="fileFormat">文件格式</param>
        /// <param name="filePath">执行程序路径</param>
        /// <param name="IconPath">文件图标</param>
        /// <param name="RuanJianSuoShu">文件注释</param>
        /// <returns>成功返回true，失败返回false</returns>
        public static bool CreateFileAssociation(string fileFormat, string filePath, string IconPath, string RuanJianSuoShu)
        {
            // Any registry failure, such as missing rights to write under HKEY_CLASSES_ROOT, is
            // caught and reported as false. Keys written before the failure stay in place.
            bool result = true;
            try
            {
                //在指定文件注册表记录
                RegistryKey regKeyFileType = Registry.ClassesRoot.CreateSubKey(RuanJianSuoShu);
                regKeyFileType.SetValue("", RuanJianSuoShu);
                //为指定文件类型添加默认图标
                RegistryKey regKeyIcon = regKeyFileType.CreateSubKey("DefaultIcon");
                regKeyIcon.SetValue("", (IconPath == null ? "" : IconPath));
                RegistryKey regKeyShell = regKeyFileType.CreateSubKey("shell");
                RegistryKey regKeyOpen = regKeyShell.CreateSubKey("open");
                RegistryKey regKeyCommand = regKeyOpen.CreateSubKey("command");
                // The program path is written quoted, so a path containing spaces is not
                // split when the shell runs the command.
                regKeyCommand.SetValue("", "\"" + filePath + "\" \"%1\"");

                //在注册表中注册文件特征字符串 
                RegistryKey regKeyConnect = Registry.ClassesRoot.CreateSubKey(fileFormat);
                regKeyConnect.SetValue("", RuanJianSuoShu);
            }
            catch
            {
                result = false;
            }
            return result;
        }
    }
}
