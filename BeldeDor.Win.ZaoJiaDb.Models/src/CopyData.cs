using System;
using System.Collections.Generic;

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
    /// Holds copied rows grouped by a string key. Every dictionary is created in the constructor,
    /// so none starts out null.
    /// </summary>
    [Serializable()]
    public class CopyData
    {
        public Dictionary<string, List<ZaoJia_GC_Zhys>> CopyZhys;

        public Dictionary<string, List<ZaoJia_GC_Dezc>> CopyDezc;

        public Dictionary<string, List<ZaoJia_GC_Gcljss>> CopyGcljss;

        public Dictionary<string, List<ZaoJia_Property>> CopyDwgc;

        public CopyData()
        {
            CopyZhys = new Dictionary<string, List<ZaoJia_GC_Zhys>>();

            CopyDezc = new Dictionary<string, List<ZaoJia_GC_Dezc>>();

            CopyGcljss = new Dictionary<string, List<ZaoJia_GC_Gcljss>>();

            CopyDwgc = new Dictionary<string, List<ZaoJia_Property>>();
        }
    }
}
