/*
 * Holds one component line of a mix: a material code and int id, an int category, the mix code and
 * a decimal quantity. All members are plain auto-properties.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 配比辅表(PbItem)描述:
    /// </summary>
    public class PbItem 
    {


        /// <summary>
        /// get|set:MaterialCode,定额(PbItem)的材料编号属性
        /// </summary>
        public string MaterialCode
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:MaterialId,定额(PbItem)的材料ID属性
        /// </summary>
        public int MaterialId
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Category,定额(PbItem)的类别属性
        /// </summary>
        public int Category
        {
            // An int, while QuotaCategory.Category is a string, so joining the two needs a
            // conversion.
            get;
            set;
        }


        /// <summary>
        /// get|set:PbCode,定额(PbItem)的配比编号属性
        /// </summary>
        public string PbCode
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Quantity,定额(PbItem)的数量属性
        /// </summary>
        public decimal Quantity
        {
            // Decimal, defaulting to 0 when unset.
            get;
            set;
        }


    }
}
