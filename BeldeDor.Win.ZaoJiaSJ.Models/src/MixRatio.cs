/*
 * Holds one mix-ratio entry that links a ratio to a material code and to a quota identified by
 * Debh, ItemId and DekID. All members are plain auto-properties.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 混合料(MixRatio)描述:
    /// </summary>
    public class ConversionRatio 
    {
		
        /// <summary>
        /// get|set:Ratio,MixRatio的比例属性
        /// </summary>
        public string Ratio
        {
            // The ratio is text, so any arithmetic must parse it first; null or empty values are
            // passed along unchanged.
            get;
            set;
        }


        /// <summary>
        /// get|set:RatioMaterialCode,MixRatio的比例材料编号属性
        /// </summary>
        public string RatioMaterialCode
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Debh,MixRatio的编号属性
        /// </summary>
        public string Debh
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:ItemId,MixRatio的定额ID属性
        /// </summary>
        public int ItemId
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DekID,MixRatio的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }

    }

}
