/*
 * Holds one auxiliary group entry: a library key, an int group id and its text.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 辅组(SubItemGroup)描述:
    /// </summary>
    public class SubItemGroup
    {


        /// <summary>
        /// get|set:DekID,定额(SubItemGroup)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:SubGroupId,定额(SubItemGroup)的辅助组属性
        /// </summary>
        public int SubGroupId
        {
            // Shares its name and int type with SubGroupId on ZaoJia_De_Dwgj.
            get;
            set;
        }


        /// <summary>
        /// get|set:SubGroupText,定额(SubItemGroup)的辅助组文本属性
        /// </summary>
        public string SubGroupText
        {
            get;
            set;
        }


    }





}
