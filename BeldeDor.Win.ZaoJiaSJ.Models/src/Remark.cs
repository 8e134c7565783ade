/*
 * Holds one remark entry with a code, text, type name and RecordId. It derives from ModelBase, but
 * its members are plain auto-properties that raise no notification.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 备注(Remark)描述:
    /// </summary>
    public class ZaoJia_De_Bz : ModelBase
    {


        /// <summary>
        /// get|set:RemarkCode,定额(Remark)的编号属性
        /// </summary>
        public string RemarkCode
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:RemarkText,定额(Remark)的说明属性
        /// </summary>
        public string RemarkText
        {
            // Free text; null when unset.
            get;
            set;
        }


 
        /// <summary>
        /// get|set:TypeName,定额(Remark)的名称属性
        /// </summary>
        public string TypeName
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:RecordId,定额(Remark)的定额库属性
        /// </summary>
        public string RecordId
        {
            get;
            set;
        }

    }





}
