using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// 剪贴项
    /// </summary>
    [Serializable]
    public class CopyData
    {
        /// <summary>
        /// Each map holds the copied items' list under its text key.
        /// </summary>
        public Dictionary<string, List<CostItem2>> CopyZhys;

        public Dictionary<string, List<ResourceItem>> CopyDezc;

        public Dictionary<string, List<ProjectCalcDetail>> CopyGcljss;

        /// <summary>
        /// 单位工程
        /// </summary>
        public Dictionary<string,List<ZaoJia_Property>> CopyDwgc;

        public CopyData()
        {
            // All four maps start empty rather than null, so callers can add lists straight away.
            CopyZhys = new Dictionary<string, List<CostItem2>>();
            CopyDezc = new Dictionary<string, List<ResourceItem>>();
            CopyGcljss = new Dictionary<string, List<ProjectCalcDetail>>();
            CopyDwgc = new Dictionary<string, List<ZaoJia_Property>>();
        }
    }
}
