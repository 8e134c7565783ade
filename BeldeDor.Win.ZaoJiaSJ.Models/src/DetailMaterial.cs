/*
 * Carries one material line of a quota item as a plain data holder. Every member is an
 * auto-property with no validation, change notification or serialization attribute, so each value
 * is exactly what a loader or caller assigned, and unset members keep their type defaults: null
 * strings, 0 numbers, false flags. ItemId and ClkID are int identifiers, DekID is a string key,
 * and SortNo is a double ordering key. The last nine decimals form three parallel groups with the
 * same three names, unsuffixed and suffixed 2 and 3.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 定额主材(DetailMaterial)描述:
    /// </summary>
    public class PriceEntry 
    {
        /// <summary>
        /// get|set:Code,定额(DetailMaterial)的编号属性
        /// </summary>
        public string Code
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:ItemId,定额(DetailMaterial)的定额ID属性
        /// </summary>
        public int ItemId
        {
            // An int, while DekID is a string, so a lookup keyed on both must compare each value
            // with its own type.
            get;
            set;
        }


        /// <summary>
        /// get|set:ItemCode,定额(DetailMaterial)的定额编号属性
        /// </summary>
        public string ItemCode
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DekID,定额(DetailMaterial)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:IsCs,定额(DetailMaterial)的IsCs属性
        /// </summary>
        public bool IsCs
        {
            // Defaults to false on a new instance, as do IsChaiFen and IsPb, so a flag the loader
            // never set reads as not set.
            get;
            set;
        }


        /// <summary>
        /// get|set:SortNo,定额(DetailMaterial)的顺即序号属性
        /// </summary>
        public double SortNo
        {
            // A double, so a row can be given an order between two others, such as 1.5 between 1
            // and 2, without renumbering.
            get;
            set;
        }


        /// <summary>
        /// get|set:Quantity,定额(DetailMaterial)的数量属性
        /// </summary>
        public decimal Quantity
        {
            // Decimal keeps values such as 0.1 exact, so summing many lines does not drift the way
            // double arithmetic would.
            get;
            set;
        }


        /// <summary>
        /// get|set:ClkID,定额(DetailMaterial)的材料ID属性
        /// </summary>
        public int ClkID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:UnitPrice,定额(DetailMaterial)的单价属性
        /// </summary>
        public decimal UnitPrice
        {
            // Stored on its own; nothing in this class derives it from, or reconciles it with, the
            // decimal groups at the end.
            get;
            set;
        }


        /// <summary>
        /// get|set:Unit,定额(DetailMaterial)的单位属性
        /// </summary>
        public string Unit
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:FlBh,定额(DetailMaterial)的分类编号属性
        /// </summary>
        public string FlBh
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Gg,定额(DetailMaterial)的规格属性
        /// </summary>
        public string Gg
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Hntqd,定额(DetailMaterial)的砼强度等级属性
        /// </summary>
        public string Hntqd
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:IsChaiFen,定额(DetailMaterial)的是否拆分属性
        /// </summary>
        public bool IsChaiFen
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:IsPb,定额(DetailMaterial)的是否配比属性
        /// </summary>
        public bool IsPb
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Lj,定额(DetailMaterial)的Lj属性
        /// </summary>
        public string Lj
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Name,定额(DetailMaterial)的名称属性
        /// </summary>
        public string Name
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:PbLb,定额(DetailMaterial)的配比类别属性
        /// </summary>
        public int PbLb
        {
            // A non-nullable int, so an unassigned value and an explicit 0 cannot be told apart.
            get;
            set;
        }


        /// <summary>
        /// get|set:PerLB,定额(DetailMaterial)的PerLB属性
        /// </summary>
        public int PerLB
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Phb,定额(DetailMaterial)的配合比属性
        /// </summary>
        public string Phb
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:RcjLb,定额(DetailMaterial)的人材机类型属性
        /// </summary>
        public int RcjLb
        {
            // RcjLb and RcjLbMx are separate int codes with no link between them in this class;
            // both default to 0.
            get;
            set;
        }


        /// <summary>
        /// get|set:RcjLbMx,定额(DetailMaterial)的明细人材机类型属性
        /// </summary>
        public int RcjLbMx
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:ScBj,定额(DetailMaterial)的ScBj属性
        /// </summary>
        public int ScBj
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Sjbh,定额(DetailMaterial)的Sjbh属性
        /// </summary>
        public string Sjbh
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Sls,定额(DetailMaterial)的Sls属性
        /// </summary>
        public string Sls
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Snqd,定额(DetailMaterial)的Snqd属性
        /// </summary>
        public string Snqd
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Tld,定额(DetailMaterial)的Tld属性
        /// </summary>
        public string Tld
        {
            get;
            set;
        }

        /// <summary>
        /// This trio repeats below with suffixes 2 and 3. All nine default to 0, and no code here
        /// copies or derives one group from another, so each must be set on its own.
        /// </summary>
        public decimal Hsdj { get; set; }
        public decimal Sjfl { get; set; }
        public decimal Csdj { get; set; }
        public decimal Hsdj2 { get; set; }
        public decimal Sjfl2 { get; set; }
        public decimal Csdj2 { get; set; }
        public decimal Hsdj3 { get; set; }
        public decimal Sjfl3 { get; set; }
        public decimal Csdj3 { get; set; }
    }
}
