/*
 * Holds one split sub-item: a code and name, an int quota id with its library key, a decimal unit
 * coefficient, a split flag and a double sort key. All members are plain auto-properties.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 分摊子目(SplitItem)描述:
    /// </summary>
    public class SplitItem
    {


        /// <summary>
        /// get|set:Code,定额(SplitItem)的编号属性
        /// </summary>
        public string Code
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DeID,定额(SplitItem)的定额ID属性
        /// </summary>
        public int DeID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DekID,定额(SplitItem)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:UnitCoefficient,定额(SplitItem)的单位系数属性
        /// </summary>
        public decimal UnitCoefficient
        {
            // Decimal, defaulting to 0, so an unset coefficient reads as zero, not as 1.
            get;
            set;
        }


        /// <summary>
        /// get|set:IsSplit,定额(SplitItem)的是否分摊属性
        /// </summary>
        public bool IsSplit
        {
            // Defaults to false on a new instance.
            get;
            set;
        }


        /// <summary>
        /// get|set:Name,定额(SplitItem)的名称属性
        /// </summary>
        public string Name
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:SortNo,定额(SplitItem)的顺即序号属性
        /// </summary>
        public double SortNo
        {
            // A double, so rows can be ordered between others without renumbering.
            get;
            set;
        }


    }





}
