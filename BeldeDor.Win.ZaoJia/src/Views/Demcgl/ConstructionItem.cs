/*
 * Holds a single auto-property, Demc, and has no behaviour of its own.
 */
using BeldeDor.Win.ZaoJiaDb.Models;



namespace BeldeDor.Win.ZaoJia.Views.Demcgl
{
    public class ConstructionItem
    {
         /// <summary>
         /// 定额名称
         /// </summary>
        public string Demc
        {
            get;
            set;
        }
    }
 

}
