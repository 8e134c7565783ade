/*
 * Describes one unit-price quota entry. It carries the quota code and name, five cost components,
 * a unit price, and links to a sub-group, a work content and related quotas, along with flags,
 * ordering and level fields. The constructor is the only logic: it gives SignId a non-zero
 * starting value. Everything else is a plain auto-property with no notification or validation.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 定额统一工机(UnitPriceItem)描述:
    /// </summary>
    public class ZaoJia_De_Dwgj
    {
        /// <summary>
        /// Sets SignId to -111 so a fresh instance differs from the int default of 0; every other
        /// member starts at its type default. Object initializers run after the constructor, so new
        /// ZaoJia_De_Dwgj { SignId = 5 } ends with 5.
        /// </summary>
        public ZaoJia_De_Dwgj()
        {
            SignId = -111;
        }

        /// <summary>
        /// get|set:BzBh,UnitPriceItem的编号属性
        /// </summary>
        public string BzBh
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Debh,定额(UnitPriceItem)的定额编号属性
        /// </summary>
        public string Debh
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DeClf,定额(UnitPriceItem)的材料费属性
        /// </summary>
        public decimal DeClf
        {
            // DeRgf, DeClf, DeJxf, DeGlf and DeLr sit beside ItemUnitPrice, but nothing here sums
            // them, so ItemUnitPrice holds only what was assigned.
            get;
            set;
        }


        /// <summary>
        /// get|set:ItemUnitPrice,定额(UnitPriceItem)的单价属性
        /// </summary>
        public decimal ItemUnitPrice
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DeGlf,定额(UnitPriceItem)的管理费属性
        /// </summary>
        public decimal DeGlf
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:ItemId,定额(UnitPriceItem)的定额ID属性
        /// </summary>
        public int ItemId
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DeJxf,定额(UnitPriceItem)的机械费属性
        /// </summary>
        public decimal DeJxf
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DekID,定额(UnitPriceItem)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DeLr,定额(UnitPriceItem)的利润属性
        /// </summary>
        public decimal DeLr
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Demc,定额(UnitPriceItem)的名称属性
        /// </summary>
        public string Demc
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DeRgf,定额(UnitPriceItem)的人工费属性
        /// </summary>
        public decimal DeRgf
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Unit,定额(UnitPriceItem)的单位属性
        /// </summary>
        public string Unit
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:SubGroupId,定额(UnitPriceItem)的辅助组属性
        /// </summary>
        public int SubGroupId
        {
            // An int matching by name and type the SubGroupId on SubItemGroup.
            get;
            set;
        }


        /// <summary>
        /// get|set:WorkContentId,定额(UnitPriceItem)的工作内容ID属性
        /// </summary>
        public int WorkContentId
        {
            // An int id alongside the WorkContent text; the class does not resolve one from the
            // other.
            get;
            set;
        }


        /// <summary>
        /// get|set:WorkContent,定额(UnitPriceItem)的工作内容属性
        /// </summary>
        public string WorkContent
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:HasGlde,定额(UnitPriceItem)的是否有关联定额属性
        /// </summary>
        public bool HasGlde
        {
            // Not tied to Glde: either can be set without the other, so code should not assume a
            // true flag means Glde is non-null.
            get;
            set;
        }


        /// <summary>
        /// get|set:HasMbGj,定额(UnitPriceItem)的是否有模板工机属性
        /// </summary>
        public bool HasMbGj
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:IsChaoGao,定额(UnitPriceItem)的是否超高属性
        /// </summary>
        public bool IsChaoGao
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:SignId,定额(UnitPriceItem)的取费ID属性
        /// </summary>
        public int SignId
        {
            // Starts at -111 from the constructor, not at 0.
            get;
            set;
        }


        /// <summary>
        /// get|set:SortNo,定额(UnitPriceItem)的顺即序号属性
        /// </summary>
        public double SortNo
        {
            // A double, so entries can be ordered between others without renumbering.
            get;
            set;
        }


        /// <summary>
        /// get|set:SubItemCode,定额(UnitPriceItem)的章节号属性
        /// </summary>
        public string SubItemCode
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:GroupType,定额(UnitPriceItem)的子目类型属性
        /// </summary>
        public int GroupType
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Glde,定额(UnitPriceItem)的关联定额属性
        /// </summary>
        public string Glde
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:CompositeRatio,定额(UnitPriceItem)的系数属性
        /// </summary>
        public int CompositeRatio
        {
            // An int, so a fractional factor such as 1.5 cannot be held; an explicit cast from
            // decimal truncates it to 1.
            get;
            set;
        }

        /// <summary>
        /// get|set:LevelIndex,定额(UnitPriceItem)的层次属性
        /// </summary>
        public int LevelIndex
        {
            // Defaults to 0 when unset.
            get;
            set;
        }

        /// <summary>
        /// get|set:TypeName,定额(UnitPriceItem)的名称属性
        /// </summary>
        public string TypeName
        {
            get;
            set;
        }
    }
}
