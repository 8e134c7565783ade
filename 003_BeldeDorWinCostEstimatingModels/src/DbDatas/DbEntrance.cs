using System.Reflection;

namespace BeldeDor.Win.CostEstimating.Models.DbDatas
{
    /// <summary>
    /// Lazily creates one shared data-access object, loading the factory class by name from another
    /// assembly so the implementation can change without recompiling callers.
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
                Assembly assembly = Assembly.Load("BeldeDor.Win.ZaoJiaSJ.Models");
                IFactory factory = (IFactory)assembly.CreateInstance("BeldeDor.Win.CostEstimating.Models.DbDatas." + f_class);
                Global_DekData = factory.CreatDbEntity();
            }
            return Global_DekData;
        }
    }
}
