using System;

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
    /// Serialized data for one sub-project, keyed by GcGuid; the three arrays are opaque payloads
    /// that get deserialized elsewhere.
    /// </summary>
    [Serializable]
    public class ZaoJia_GC_Bytes
    {
        private string _GcGuid;

        public string GcGuid
        {
            get { return _GcGuid; }
            set { _GcGuid = value; }
        }

        /// <summary>
        /// Public fields rather than properties, but binary serialization still includes them.
        /// </summary>
        public byte[] serbyte_dwgc_data;
        public byte[] serbyte_fbfx;
        public byte[] serbyte_dezc;
    }
}
