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
    /// Saved container for a project and its sub-project byte payloads; [Serializable] lets the
    /// whole graph go through binary serialization.
    /// </summary>
    [Serializable]
    public class ZaoJia_File
    {
        public ZaoJia_File()
        {
            // The list starts empty so callers can add to it at once, while Xmproject stays null
            // until it is assigned.
            gGcByteList = new List<ZaoJia_GC_Bytes>();
#if ZAOJIADB
            XmprojectList = new List<ZaoJia_File_OneXm>();
#endif
        }
#if ZAOJIADB

        /// <summary>
        /// A comparison file holds the comparison set and, for each of its projects, the project
        /// with the bytes of its unit projects.
        /// </summary>
        public XmProject_Data_Compare xmprocompare { get; set; }

        public List<ZaoJia_File_OneXm> XmprojectList { get; set; }
#endif

        private XmProject_Data _Xmproject;

        public XmProject_Data Xmproject
        {
            get { return _Xmproject; }
            set { _Xmproject = value; }
        }

        private List<ZaoJia_GC_Bytes> _GcByteList;

        /// <summary>
        /// The setter accepts null, which would replace the initial empty list.
        /// </summary>
        public List<ZaoJia_GC_Bytes> gGcByteList
        {
            get { return _GcByteList; }
            set { _GcByteList = value; }
        }
    }
}
