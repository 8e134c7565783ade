/*
 * Holds one row of a cost apportionment as bindable values. Each notifying property keeps its
 * value in a public field and raises a change notification through the base class only when the
 * new value differs from the stored one. The three auto-properties at the end carry plain data and
 * never notify.
 */
using System;
using System.ComponentModel.DataAnnotations;   

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable()]
    public partial class ZaoJia_GC_FtMb : ModelBase
    {
        /// <summary>
        /// These storage fields are public, so assigning CodeStore or any other field directly
        /// changes what the property returns without raising a notification for bound views.
        /// </summary>
        public string CodeStore;
        public string NameStore;
        public decimal ApportionRatioStore;
        public decimal BudgetAmountStore;
        public decimal ApportionAmountStore;
        public decimal SubtotalAmountStore;
        public decimal TotalAmountStore;

        /// <summary>
        /// 编号
        /// </summary>
        public string Code
        {
            get { return CodeStore; }
            set
            {
                // Strings compare by value, so reassigning an equal string does nothing, but a
                // stored null and an empty string count as different, so switching between them
                // stores and notifies.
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
        /// 费摊比例
        /// </summary>
        public decimal ApportionRatio
        {
            get { return ApportionRatioStore; }
            set
            {
                // Decimals compare by numeric value, so setting 0.50 when 0.5 is stored counts as
                // no change: the stored scale stays 0.5 and nothing is raised.
                if (ApportionRatioStore != value)
                {
                    ApportionRatioStore = value;
                    OnPropertyChanged("ApportionRatio");
                }
            }
        }

        /// <summary>
        /// 要素金额
        /// </summary>
        public decimal BudgetAmount
        {
            get { return BudgetAmountStore; }
            set
            {
                if (BudgetAmountStore != value)
                {
                    BudgetAmountStore = value;
                    OnPropertyChanged("BudgetAmount");
                }
            }
        }

        /// <summary>
        /// 费摊金额
        /// </summary>
        public decimal ApportionAmount
        {
            get { return ApportionAmountStore; }
            set
            {
                if (ApportionAmountStore != value)
                {
                    ApportionAmountStore = value;
                    OnPropertyChanged("ApportionAmount");
                }
            }
        }


        /// <summary>
        /// Subtotal and total are only stored; nothing here derives them from BudgetAmount,
        /// ApportionAmount or ApportionRatio, so each must be set on its own.
        /// </summary>
        public decimal SubtotalAmount
        {
            get { return SubtotalAmountStore; }
            set
            {
                if (SubtotalAmountStore != value)
                {
                    SubtotalAmountStore = value;
                    OnPropertyChanged("SubtotalAmount");
                }
            }
        }

        /// <summary>
        /// 总价
        /// </summary>
        public decimal TotalAmount
        {
            get { return TotalAmountStore; }
            set
            {
                if (TotalAmountStore != value)
                {
                    TotalAmountStore = value;
                    OnPropertyChanged("TotalAmount");
                }
            }
        }

        /// <summary>
        /// 要素类型id
        /// </summary>
        public int Ysid { get; set; }

        /// <summary>
        /// 要素数量
        /// </summary>
        public decimal BudgetQuantity { get; set; }
          
        /// <summary>
        /// 综合单价
        /// </summary>
        public decimal CompositeUnitPrice { get; set; }


    }
}
