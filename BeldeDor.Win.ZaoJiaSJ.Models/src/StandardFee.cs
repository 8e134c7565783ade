/*
 * Holds one standard fee row linking Code and StandardCode within a DekID to a unit, an int flag,
 * a category, a name, a decimal quantity and a SubCode. All members are plain auto-properties with
 * no validation.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 组价表_BZ辅(StandardFee)描述:
    /// </summary>
    public class ZaoJia_De_Bzf
    {


        /// <summary>
        /// get|set:Code,定额(StandardFee)的编号属性
        /// </summary>
        public string Code
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:StandardCode,定额(StandardFee)的编号属性
        /// </summary>
        public string StandardCode
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DekID,定额(StandardFee)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Unit,定额(StandardFee)的单位属性
        /// </summary>
        public string Unit
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Flag,定额(StandardFee)的标志属性
        /// </summary>
        public int Flag
        {
            // A plain int with no range enforced here; defaults to 0.
            get;
            set;
        }


        /// <summary>
        /// get|set:Category,定额(StandardFee)的类别属性
        /// </summary>
        public string Category
        {
            // A string category, unlike the int Category on PbItem.
            get;
            set;
        }


        /// <summary>
        /// get|set:Name,定额(StandardFee)的名称属性
        /// </summary>
        public string Name
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Quantity,定额(StandardFee)的数量属性
        /// </summary>
        public decimal Quantity
        {
            // Decimal, defaulting to 0 when unset.
            get;
            set;
        }


        /// <summary>
        /// get|set:SubCode,定额(StandardFee)的子编号属性
        /// </summary>
        public string SubCode
        {
            // Free text; null when unset.
            get;
            set;
        }


    }





}
