/*
 * Holds one painting detail row keyed by DekID, usage and paint type. It carries two paint codes,
 * each with a matching decimal quantity, plus a quota name and unit. All members are plain
 * auto-properties with no notification or validation.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 油漆明细表(PaintDetail)描述:
    /// </summary>
    public class PipelineDetail
    {

        /// <summary>
        /// get|set:DekID,定额(PaintDetail)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:YongChu,定额(PaintDetail)的用处属性
        /// </summary>
        public string YongChu
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:PaintType,定额(PaintDetail)的油漆类型属性
        /// </summary>
        public string PaintType
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:PaintCode1,定额(PaintDetail)的油漆编号1属性
        /// </summary>
        public string PaintCode1
        {
            // Pairs with Quantity1, as PaintCode2 pairs with Quantity2; nothing here requires the
            // second pair to be filled.
            get;
            set;
        }


        /// <summary>
        /// get|set:PaintCode2,定额(PaintDetail)的油漆编号2属性
        /// </summary>
        public string PaintCode2
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Demc,定额(PaintDetail)的定额名称属性
        /// </summary>
        public string Demc
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Unit,定额(PaintDetail)的单位属性
        /// </summary>
        public string Unit
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Quantity1,定额(PaintDetail)的数量1属性
        /// </summary>
        public decimal Quantity1
        {
            // Both quantities default to 0, so an unused second pair reads as a zero amount, not
            // as absent.
            get;
            set;
        }


        /// <summary>
        /// get|set:Quantity2,定额(PaintDetail)的数量2属性
        /// </summary>
        public decimal Quantity2
        {
            get;
            set;
        }



    }





}
