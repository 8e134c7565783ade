/*
 * Holds one work-content text keyed by DekID and an int id.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 工作内容(WorkContent)描述:
    /// </summary>
    public class WorkContent
    {


        /// <summary>
        /// get|set:DekID,定额(WorkContent)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:WorkContentId,定额(WorkContent)的工作内容ID属性
        /// </summary>
        public int WorkContentId
        {
            // Shares its name and int type with WorkContentId on ZaoJia_De_Dwgj.
            get;
            set;
        }


        /// <summary>
        /// get|set:WorkContentText,定额(WorkContent)的工作内容属性
        /// </summary>
        public string WorkContentText
        {
            get;
            set;
        }


    }
}
