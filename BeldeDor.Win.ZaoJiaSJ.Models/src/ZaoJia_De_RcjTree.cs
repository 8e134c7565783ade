/*
 * Holds one node of a resource tree: an int material id, an int division level, a category code, a
 * mix flag, a name, an int resource category and a double sort key. All members are plain
 * auto-properties.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 人材机树(ZaoJia_De_RcjTree)描述:
    /// </summary>
    public class ZaoJia_De_RcjTree
    {
        /// <summary>
        /// get|set:MaterialId,定额(ZaoJia_De_RcjTree)的材料ID属性
        /// </summary>
        public int MaterialId
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DivisionIndex,定额(ZaoJia_De_RcjTree)的分部层次属性
        /// </summary>
        public int DivisionIndex
        {
            // A plain int level with no range enforced; defaults to 0.
            get;
            set;
        }


        /// <summary>
        /// get|set:CategoryCode,定额(ZaoJia_De_RcjTree)的分类编号属性
        /// </summary>
        public string CategoryCode
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:IsPb,定额(ZaoJia_De_RcjTree)的是否配比属性
        /// </summary>
        public bool IsPb
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Name,定额(ZaoJia_De_RcjTree)的名称属性
        /// </summary>
        public string Name
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:RcjCategory,定额(ZaoJia_De_RcjTree)的定额人材机类型(人材机类型)属性
        /// </summary>
        public int RcjCategory
        {
            // An int category code, unlike the string CategoryCode above.
            get;
            set;
        }


        /// <summary>
        /// get|set:SortNo,定额(ZaoJia_De_RcjTree)的顺即序号属性
        /// </summary>
        public double SortNo
        {
            // A double, so nodes can be ordered between others without renumbering.
            get;
            set;
        }

    }
}
