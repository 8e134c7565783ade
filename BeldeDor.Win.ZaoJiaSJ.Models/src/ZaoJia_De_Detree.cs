/*
 * Holds one node of a quota tree: a library key, a quota code, an int division level, a double
 * sort key, and a chapter code and name. It derives from ModelBase, but every member is a plain
 * auto-property that raises no notification.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 定额树(ZaoJia_De_Detree)描述:
    /// </summary>
    public class ZaoJia_De_Detree : ModelBase
    {


        /// <summary>
        /// get|set:DekID,定额(ZaoJia_De_Detree)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Debh,定额(ZaoJia_De_Detree)的定额编号属性
        /// </summary>
        public string Debh
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DivisionIndex,定额(ZaoJia_De_Detree)的分部层次属性
        /// </summary>
        public int DivisionIndex
        {
            // A plain int with no range enforced; defaults to 0.
            get;
            set;
        }


        /// <summary>
        /// get|set:SortNo,定额(ZaoJia_De_Detree)的顺即序号属性
        /// </summary>
        public double SortNo
        {
            // A double, so nodes can be ordered between others without renumbering.
            get;
            set;
        }


        /// <summary>
        /// get|set:SubItemCode,定额(ZaoJia_De_Detree)的章节号属性
        /// </summary>
        public string SubItemCode
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:SubName,定额(ZaoJia_De_Detree)的章节名称属性
        /// </summary>
        public string SubName
        {
            get;
            set;
        }


    }
}
