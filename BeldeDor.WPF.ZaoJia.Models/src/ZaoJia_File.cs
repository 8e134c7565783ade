/*
 * A serializable container for one XmProject_Data and a list of ZaoJia_GC_Bytes. The constructor
 * creates the list empty, and Xmproject starts null.
 */
using System;
using System.Collections.Generic;


namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class ZaoJia_File
    {
        public XmProject_Data Xmproject { get; set; }
        public List<ZaoJia_GC_Bytes> gGcByteList { get; set; }
        public ZaoJia_File()
        {
            gGcByteList = new List<ZaoJia_GC_Bytes>();
        }
    }
}
