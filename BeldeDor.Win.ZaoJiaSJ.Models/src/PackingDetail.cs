/*
 * Holds one row of insulation detail data: a quota code and name with its unit, keyed by RecordId,
 * diameter and insulation type, with a thickness band and a decimal quantity. All members are
 * plain auto-properties with no validation, so rows are matched and filtered by code elsewhere.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 保温明细表(PackingDetail)描述:
    /// </summary>
    public class ZaoJia_De_BaoWenMx
    {

        /// <summary>
        /// get|set:RecordId,定额(PackingDetail)的定额库属性
        /// </summary>
        public string RecordId
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:ZhiJing,定额(PackingDetail)的直径属性
        /// </summary>
        public int ZhiJing
        {
            // An int, so only whole values can be stored; a fractional source value must be
            // converted before assignment.
            get;
            set;
        }

        /// <summary>
        /// get|set:PackingType,定额(PackingDetail)的保温类型属性
        /// </summary>
        public string PackingType
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:Debh,定额(PackingDetail)的定额编号属性
        /// </summary>
        public string Debh
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:Demc,定额(PackingDetail)的定额名称属性
        /// </summary>
        public string Demc
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:Unit,定额(PackingDetail)的单位属性
        /// </summary>
        public string Unit
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:ThicknessMin,定额(PackingDetail)的厚度下限属性
        /// </summary>
        public int ThicknessMin
        {
            // ThicknessMin and ThicknessMax are plain ints with no check that the minimum does not
            // exceed the maximum; both default to 0.
            get;
            set;
        }

        /// <summary>
        /// get|set:ThicknessMax,定额(PackingDetail)的厚度上限属性
        /// </summary>
        public int ThicknessMax
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:Quantity,定额(PackingDetail)的数量属性
        /// </summary>
        public decimal Quantity
        {
            // Decimal, defaulting to 0 when unset.
            get;
            set;
        }



    }





}
