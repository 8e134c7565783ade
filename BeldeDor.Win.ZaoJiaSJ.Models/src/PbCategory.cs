/*
 * Holds one mix-category node per DekID, with a name, a double sort key and an int level. All
 * members are plain auto-properties.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 配比类别(PbCategory)描述:
    /// </summary>
    public class QuotaCategory 
    {


        /// <summary>
        /// get|set:DekID,定额(PbCategory)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Category,定额(PbCategory)的类别属性
        /// </summary>
        public string Category
        {
            // A string here, while PbItem.Category and the PbLb fields elsewhere are ints, so
            // matching them needs a conversion.
            get;
            set;
        }


        /// <summary>
        /// get|set:Name,定额(PbCategory)的名称属性
        /// </summary>
        public string Name
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:SortNo,定额(PbCategory)的顺即序号属性
        /// </summary>
        public double SortNo
        {
            // A double, so entries can be ordered between others without renumbering.
            get;
            set;
        }


        /// <summary>
        /// get|set:LevelIndex,定额(PbCategory)的层次属性
        /// </summary>
        public int LevelIndex
        {
            get;
            set;
        }

    }
}
