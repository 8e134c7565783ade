using System.Reflection;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.DbDatas
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.DbDatas
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.DbDatas
#else
namespace BeldeDor.WPF.ZaoJia.Models.DbDatas
#endif
{
    /// <summary>
    /// Lazily creates one shared data-access object, loading the factory class by name from this model
    /// assembly (each model assembly builds this file) so the implementation can change without
    /// recompiling callers.
    /// </summary>
    public class DbEntrance
    {
        private static IDekData Global_DekData = null;
        private DbEntrance() { }
        public static IDekData getInstance()
        {
            // Not locked, so two threads racing here could each build an instance.
            if (Global_DekData == null)
            {
                string f_class ="NotEncryptionDb";
                Assembly assembly = typeof(DbEntrance).Assembly;
                IFactory factory = (IFactory)assembly.CreateInstance(typeof(DbEntrance).Namespace + "." + f_class);
                Global_DekData = factory.CreatDbEntity();
            }
            return Global_DekData;
        }
    }
}
