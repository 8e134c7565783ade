/*
 * Holds one labour, material or machine resource row keyed by MaterialId and DekID, with price,
 * unit, classification and mix flags. All members are plain auto-properties with no notification
 * or validation. Its members largely match those of PriceEntry, but the names differ in places:
 * Specification, Suppliers, UnitPriceCode, Code and RcjId appear only here. Copying between the
 * two types therefore has to map members by hand. The nine decimals at the end form three parallel
 * groups, unsuffixed and suffixed 2 and 3.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 人材机对应表(参考格式)(RcjDetail)描述:
    /// </summary>
    public class ZaoJia_De_RcjMx
    {


        /// <summary>
        /// get|set:MaterialId,定额(RcjDetail)的材料ID属性
        /// </summary>
        public int MaterialId
        {
            // Kept apart from RcjId at the end; no code here sets one from the other, and both
            // default to 0.
            get;
            set;
        }


        /// <summary>
        /// get|set:DekID,定额(RcjDetail)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:UnitPrice,定额(RcjDetail)的单价属性
        /// </summary>
        public decimal UnitPrice
        {
            // Decimal, stored independently of the suffixed price groups below.
            get;
            set;
        }


        /// <summary>
        /// get|set:Unit,定额(RcjDetail)的单位属性
        /// </summary>
        public string Unit
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:FlBh,定额(RcjDetail)的分类编号属性
        /// </summary>
        public string FlBh
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Specification,定额(RcjDetail)的规格属性
        /// </summary>
        public string Specification
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Hntqd,定额(RcjDetail)的砼强度等级属性
        /// </summary>
        public string Hntqd
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:IsPb,定额(RcjDetail)的是否配比属性
        /// </summary>
        public bool IsPb
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Lj,定额(RcjDetail)的Lj属性
        /// </summary>
        public string Lj
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Name,定额(RcjDetail)的名称属性
        /// </summary>
        public string Name
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:PbLb,定额(RcjDetail)的配比类别属性
        /// </summary>
        public int PbLb
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:PerLB,定额(RcjDetail)的PerLB属性
        /// </summary>
        public int PerLB
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Phb,定额(RcjDetail)的配合比属性
        /// </summary>
        public string Phb
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:RcjLb,定额(RcjDetail)的定额人材机类型(人材机类型)属性
        /// </summary>
        public int RcjLb
        {
            // RcjLb and RcjLbMx are separate int codes; nothing here keeps them consistent, and
            // both default to 0.
            get;
            set;
        }


        /// <summary>
        /// get|set:RcjLbMx,定额(RcjDetail)的定额明细人材机类型属性
        /// </summary>
        public int RcjLbMx
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:ScBj,定额(RcjDetail)的ScBj属性
        /// </summary>
        public int ScBj
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Sjbh,定额(RcjDetail)的Sjbh属性
        /// </summary>
        public string Sjbh
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Suppliers,定额(RcjDetail)的Suppliers属性
        /// </summary>
        public string Suppliers
        {
            // Free text with no format imposed by this class.
            get;
            set;
        }


        /// <summary>
        /// get|set:Snqd,定额(RcjDetail)的Snqd属性
        /// </summary>
        public string Snqd
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Tld,定额(RcjDetail)的Tld属性
        /// </summary>
        public string Tld
        {
            get;
            set;
        }
        /// <summary>
        /// A string code kept beside the decimal UnitPrice; nothing in this class keeps the two in
        /// step.
        /// </summary>
        public string UnitPriceCode { get; set; }

        /// <summary>
        /// get|set:IsChaiFen,定额(RcjDetail)的是否拆分属性
        /// </summary>
        public bool IsChaiFen { get; set; }
        /// <summary>
        /// get|set:Code,定额(RcjDetail)的编码属性
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// This trio repeats below with suffixes 2 and 3. All nine default to 0, and no code here
        /// derives one group from another.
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
        /// <summary>
        /// An int identifier separate from MaterialId; defaults to 0 until assigned.
        /// </summary>
        public int RcjId { get; set; }
    }
}
