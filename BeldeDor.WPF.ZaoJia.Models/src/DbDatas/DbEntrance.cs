/*
 * Lazily builds one shared IDekData by reflecting a factory class from the Models assembly, then
 * caches what it produces.
 */
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Data.SQLite;
using System.Windows;
namespace BeldeDor.WPF.ZaoJia.Models.DbDatas
{
    /// <summary>
    /// 数据库选择入口
    /// </summary>
    public class DbEntrance
    {
        static IDekData Global_DekData;
        DbEntrance() { }
        public static IDekData getInstance()
        {
            if (null == Global_DekData)
            {
                string dllname = "NotEncryptionDb";
                // The type name is the namespace plus dllname, and that type must implement
                // IFactory and have a parameterless constructor.
                IFactory fac_dekdata = (IFactory)System.Reflection.Assembly.Load("BeldeDor.WPF.ZaoJia.Models").CreateInstance("BeldeDor.WPF.ZaoJia.Models.DbDatas." + dllname);
                Global_DekData = fac_dekdata.CreatDbEntity();
            }
            return Global_DekData;
        }
    }
}
