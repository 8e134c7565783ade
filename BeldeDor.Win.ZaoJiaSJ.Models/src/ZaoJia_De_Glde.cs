/*
 * Holds one link from a quota, identified by its int ItemId and DekID, to a related quota. The
 * link has a flag, an order, a type name and a prefix. All members are plain auto-properties.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 关联定额(ZaoJia_De_Glde)描述:
    /// </summary>
    public class ZaoJia_De_Glde
    {


        /// <summary>
        /// get|set:ItemId,定额(ZaoJia_De_Glde)的定额ID属性
        /// </summary>
        public int ItemId
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DekID,定额(ZaoJia_De_Glde)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:ItemName,定额(ZaoJia_De_Glde)的定额名属性
        /// </summary>
        public string ItemName
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:RelationFlag,定额(ZaoJia_De_Glde)的关联标志属性
        /// </summary>
        public int RelationFlag
        {
            // A plain int with no range enforced; defaults to 0.
            get;
            set;
        }


        /// <summary>
        /// get|set:RelatedItemId,定额(ZaoJia_De_Glde)的关联定额属性
        /// </summary>
        public string RelatedItemId
        {
            // A string, while ItemId is an int, so a value such as "12" must be parsed before it
            // can match ItemId 12.
            get;
            set;
        }


        /// <summary>
        /// get|set:RelationOrder,定额(ZaoJia_De_Glde)的关联顺序属性
        /// </summary>
        public int RelationOrder
        {
            // An int, so ordering uses whole steps only; defaults to 0.
            get;
            set;
        }


        /// <summary>
        /// get|set:TypeName,定额(ZaoJia_De_Glde)的名称属性
        /// </summary>
        public string TypeName
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:TypePrefix,定额(ZaoJia_De_Glde)的前缀属性
        /// </summary>
        public string TypePrefix
        {
            get;
            set;
        }


    }
}
