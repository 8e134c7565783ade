/*
 * Models one apportionment entry with a code, a name and an amount, each kept in a public field
 * and surfaced by a property that notifies through the base class only on a real change; Ysid is a
 * plain auto-property that never notifies.
 */
using System;
using System.ComponentModel.DataAnnotations;   

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// 费摊
    /// </summary>
    [Serializable()]
    public partial class ZaoJia_GC_FtY : ModelBase
    {

        /// <summary>
        /// Writing these public fields directly skips the change notification.
        /// </summary>
        public string CodeStore;
        public string NameStore;
        public decimal AmountStore;


        /// <summary>
        /// 编号
        /// </summary>
        public string Code
        {
            get { return CodeStore; }
            set
            {
                if (CodeStore != value)
                {
                    CodeStore = value;
                    OnPropertyChanged("Bh");
                }
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return NameStore; }
            set
            {
                if (NameStore != value)
                {
                    NameStore = value;
                    OnPropertyChanged("Mc");
                }
            }
        }

        /// <summary>
        /// 金额 费摊金额
        /// </summary>
        public decimal Amount
        {
            get { return AmountStore; }
            set
            {
                // Decimal values compare numerically, so assigning 100.00 over a stored 100
                // neither stores the new scale nor notifies.
                if (AmountStore != value)
                {
                    AmountStore = value;
                    OnPropertyChanged("Amount");
                }
            }
        }

        /// <summary>
        /// 要素类型
        /// </summary>
        public int Ysid { get; set; }
    }
}
