/*
 * Holds one link from a quota item, identified by ItemId and the string DekID, to a machine with
 * its code, name, unit and quoted unit price. All members are plain auto-properties with no
 * notification or validation.
 */
using System.ComponentModel.DataAnnotations;
    


namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 机械定额到机械(DirectItem)描述:
    /// </summary>
    public class ZaoJia_De_Dxjx
    {


        /// <summary>
        /// get|set:ItemId,定额(DirectItem)的定额ID属性
        /// </summary>
        public int ItemId
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DekID,定额(DirectItem)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DynamicRule,定额(DirectItem)的对应机械属性
        /// </summary>
        public string DynamicRule
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:MachineCode,定额(DirectItem)的机械编号属性
        /// </summary>
        public string MachineCode
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:MachineName,定额(DirectItem)的机械名称属性
        /// </summary>
        public string MachineName
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Unit,定额(DirectItem)的单位属性
        /// </summary>
        public string Unit
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:QuoteUnitPrice,定额(DirectItem)的投标单价属性
        /// </summary>
        public decimal QuoteUnitPrice
        {
            // Decimal, defaulting to 0, so a price that was never loaded reads the same as a real
            // zero price.
            get;
            set;
        }


    }





}
