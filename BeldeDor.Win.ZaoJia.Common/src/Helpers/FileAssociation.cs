/*
 * Registers a file type in HKEY_CLASSES_ROOT. A ProgID key named by RuanJianSuoShu gets a
 * DefaultIcon and a shell\open\command entry, and the extension key is then pointed at that
 * ProgID. Any exception, for example from lacking rights to write the registry, turns into a false
 * return.
 */
using Microsoft.Win32;


namespace BeldeDor.Win.ZaoJia.Common.Helpers
{
    /// <summary>
    /// 文件图标关联助手
    /// </summary>
    public class FileAssociation
    {
        /// <summary>
        /// 创建文件关联
        /// </summary>
        /// <param name="fileFormat">文件扩展名</param>
        /// <param name="IconPath">图标路径</param>
        /// <param name="filePath">打开文件方式的程序（以双引号包住程序路径，如果不需要加请传Null）</param>
        /// <returns>是否关联成功</returns>
        public static bool CreateFileAssociation(string fileFormat, string filePath, string IconPath, string RuanJianSuoShu)
        {
            bool success = true;
            try
            {
                RegistryKey key = Registry.ClassesRoot.CreateSubKey(RuanJianSuoShu);
                key.SetValue("", RuanJianSuoShu);

                RegistryKey icon = key.CreateSubKey("DefaultIcon");
                icon.SetValue("", IconPath ?? "");

                key = key.CreateSubKey("shell");
                key = key.CreateSubKey("open");
                key = key.CreateSubKey("command");
                // Windows replaces %1 with the opened file's path; filePath must already carry its
                // own quotes if it contains spaces.
                key.SetValue("", filePath + " \"%1\"");

                // The extension is linked to the ProgID last, so it is only redirected once the
                // ProgID keys are written.
                key = Registry.ClassesRoot.CreateSubKey(fileFormat);
                key.SetValue("", RuanJianSuoShu);
            }
            catch
            {
                success = false;
            }
            return success;
        }
    }
}
