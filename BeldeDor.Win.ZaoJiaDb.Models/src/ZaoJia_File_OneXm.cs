using System;
using System.Collections.Generic;

namespace BeldeDor.Win.ZaoJiaDb.Models
{
    /// <summary>One project of a comparison file, with the bytes of its unit projects.</summary>
    [Serializable]
    public class ZaoJia_File_OneXm
    {
        public ZaoJia_File_OneXm()
        {
            gGcByteList = new List<ZaoJia_GC_Bytes>();
        }

        public XmProject_Data Xmproject { get; set; }

        public List<ZaoJia_GC_Bytes> gGcByteList { get; set; }
    }
}
