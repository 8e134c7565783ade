/*
 * Groups four collections of copied records into one serializable object; each collection maps a
 * string key to a list of one record type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// 剪贴项
    /// </summary>
    [Serializable]
    public class CopyData
    {
        public Dictionary<string, List<ZaoJia_GC_Zhys>> CopyZhys;

        public Dictionary<string, List<ZaoJia_GC_Dezc>> CopyDezc;

        public Dictionary<string, List<ZaoJia_GC_Gcljss>> CopyGcljss;

        /// <summary>
        /// 单位工程
        /// </summary>
        public Dictionary<string,List<ZaoJia_Property>> CopyDwgc;

        /// <summary>
        /// All four dictionaries are created here, so a new instance reads as empty rather than
        /// null. The fields stay public and writable, so callers can still replace them.
        /// </summary>
        public CopyData()
        {
            CopyZhys = new Dictionary<string, List<ZaoJia_GC_Zhys>>();
            CopyDezc = new Dictionary<string, List<ZaoJia_GC_Dezc>>();
            CopyGcljss = new Dictionary<string, List<ZaoJia_GC_Gcljss>>();
            CopyDwgc = new Dictionary<string, List<ZaoJia_Property>>();
        }
    }
}
