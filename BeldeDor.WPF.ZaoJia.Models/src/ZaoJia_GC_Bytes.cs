/*
 * A serializable record pairing a GcGuid string with three byte arrays that stay null until
 * assigned. The GcGuid accessors add no checks.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class ZaoJia_GC_Bytes
    {
        private string _GcGuid;
        public string GcGuid
        {
            get { return _GcGuid; }
            set { _GcGuid = value; }
        }
        public byte[] serbyte_dwgc_data;
        public byte[] serbyte_fbfx;
        public byte[] serbyte_dezc;

    }
}
