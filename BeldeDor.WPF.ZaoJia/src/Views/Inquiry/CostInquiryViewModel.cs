/*
 * Holds the cost breakdown for an inquiry view as a set of CostItem2 slots, plus a few plain
 * scalar values. Each CostItem2 property is backed by a private field. Its setter stores a new
 * value only when it differs from the current one by the `!=` operator. It then passes a short
 * name to the inherited OnPropertyChanged, and that name differs from the property's own name. The
 * string, int and decimal properties are auto-properties that never call OnPropertyChanged, and
 * nothing here derives totals from the items.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Inquiry
{
    /// <summary>
    /// Derives from ModelBase only to reach OnPropertyChanged; the class holds data and runs no
    /// calculation or command logic of its own.
    /// </summary>
    public class CostInquiryViewModel : ModelBase
    {
        /// <summary>
        /// Backing fields for the non-category items, read and written only through their matching
        /// properties below. They start as null until a caller assigns them.
        /// </summary>
        private CostItem2 _inquiryManagement;
        private CostItem2 _inquiryRecord;
        private CostItem2 _estimateItem;
        private CostItem2 _summaryItem;
        private CostItem2 _subtotalFirst;
        private CostItem2 _subtotalSecond;
        private CostItem2 _safetyItem;
        private CostItem2 _otherFeeItem;
        private CostItem2 _taxItem;
        private CostItem2 _managementItem;
        /// <summary>
        /// Backing fields for the numbered category items, one per property from FirstCategory to
        /// TwentyFirstCategory. Each stays null until set.
        /// </summary>
        private CostItem2 _firstCategory;
        private CostItem2 _secondCategory;
        private CostItem2 _thirdCategory;
        private CostItem2 _fourthCategory;
        private CostItem2 _fifthCategory;
        private CostItem2 _sixthCategory;
        private CostItem2 _seventhCategory;
        private CostItem2 _eighthCategory;
        private CostItem2 _ninthCategory;
        private CostItem2 _tenthCategory;
        private CostItem2 _eleventhCategory;
        private CostItem2 _twelfthCategory;
        private CostItem2 _thirteenthCategory;
        private CostItem2 _fourteenthCategory;
        private CostItem2 _fifteenthCategory;
        private CostItem2 _sixteenthCategory;
        private CostItem2 _seventeenthCategory;
        private CostItem2 _eighteenthCategory;
        private CostItem2 _nineteenthCategory;
        private CostItem2 _twentiethCategory;
        private CostItem2 _twentyFirstCategory;

        /// <summary>
        /// The category properties all share one pattern: get returns the field, set guards,
        /// stores, then notifies. When adding another slot, copy the field, the guard and the
        /// notification name together, because the name is the only link to listeners.
        /// </summary>
        public CostItem2 FirstCategory
        {
            get => this._firstCategory;
            set
            {
                // The guard skips the store and the notification when the same value is assigned
                // again. For example, setting FirstCategory to the item it already holds, or null
                // while it is still null, raises nothing. Null itself is accepted.
                if (this._firstCategory != value)
                {
                    this._firstCategory = value;
                    // The change is announced as "Djf", not "FirstCategory". Anything reacting to
                    // property-name notifications must listen for "Djf" to see this property
                    // change.
                    OnPropertyChanged("Djf");
                }
            }
        }

        public CostItem2 SecondCategory
        {
            get => this._secondCategory;
            set
            {
                if (this._secondCategory != value)
                {
                    this._secondCategory = value;
                    // Announced as "Yjf"; like every notification in this class, it uses its own
                    // short name rather than the property name.
                    OnPropertyChanged("Yjf");
                }
            }
        }

        public CostItem2 ThirdCategory
        {
            get => this._thirdCategory;
            set
            {
                if (this._thirdCategory != value)
                {
                    this._thirdCategory = value;
                    OnPropertyChanged("Yef");
                }
            }
        }

        public CostItem2 FourthCategory
        {
            get => this._fourthCategory;
            set
            {
                if (this._fourthCategory != value)
                {
                    this._fourthCategory = value;
                    OnPropertyChanged("Gyf");
                }
            }
        }

        public CostItem2 FifthCategory
        {
            get => this._fifthCategory;
            set
            {
                if (this._fifthCategory != value)
                {
                    this._fifthCategory = value;
                    OnPropertyChanged("Fsf");
                }
            }
        }

        public CostItem2 SixthCategory
        {
            get => this._sixthCategory;
            set
            {
                if (this._sixthCategory != value)
                {
                    this._sixthCategory = value;
                    OnPropertyChanged("Yhf");
                }
            }
        }

        public CostItem2 SeventhCategory
        {
            get => this._seventhCategory;
            set
            {
                if (this._seventhCategory != value)
                {
                    this._seventhCategory = value;
                    OnPropertyChanged("Xcf");
                }
            }
        }

        public CostItem2 EighthCategory
        {
            get => this._eighthCategory;
            set
            {
                if (this._eighthCategory != value)
                {
                    this._eighthCategory = value;
                    OnPropertyChanged("Zyf");
                }
            }
        }

        public CostItem2 NinthCategory
        {
            get => this._ninthCategory;
            set
            {
                if (this._ninthCategory != value)
                {
                    this._ninthCategory = value;
                    OnPropertyChanged("Sff");
                }
            }
        }

        public CostItem2 TenthCategory
        {
            get => this._tenthCategory;
            set
            {
                if (this._tenthCategory != value)
                {
                    this._tenthCategory = value;
                    OnPropertyChanged("Ylf");
                }
            }
        }

        public CostItem2 EleventhCategory
        {
            get => this._eleventhCategory;
            set
            {
                if (this._eleventhCategory != value)
                {
                    this._eleventhCategory = value;
                    OnPropertyChanged("Syf");
                }
            }
        }

        public CostItem2 TwelfthCategory
        {
            get => this._twelfthCategory;
            set
            {
                if (this._twelfthCategory != value)
                {
                    this._twelfthCategory = value;
                    OnPropertyChanged("Ybf");
                }
            }
        }

        public CostItem2 ThirteenthCategory
        {
            get => this._thirteenthCategory;
            set
            {
                if (this._thirteenthCategory != value)
                {
                    this._thirteenthCategory = value;
                    OnPropertyChanged("Zff");
                }
            }
        }

        public CostItem2 FourteenthCategory
        {
            get => this._fourteenthCategory;
            set
            {
                if (this._fourteenthCategory != value)
                {
                    this._fourteenthCategory = value;
                    OnPropertyChanged("Gsf");
                }
            }
        }

        public CostItem2 FifteenthCategory
        {
            get => this._fifteenthCategory;
            set
            {
                if (this._fifteenthCategory != value)
                {
                    this._fifteenthCategory = value;
                    OnPropertyChanged("Jbf");
                }
            }
        }

        public CostItem2 SixteenthCategory
        {
            get => this._sixteenthCategory;
            set
            {
                if (this._sixteenthCategory != value)
                {
                    this._sixteenthCategory = value;
                    OnPropertyChanged("Yff");
                }
            }
        }

        public CostItem2 SeventeenthCategory
        {
            get => this._seventeenthCategory;
            set
            {
                if (this._seventeenthCategory != value)
                {
                    this._seventeenthCategory = value;
                    OnPropertyChanged("Tqf");
                }
            }
        }

        public CostItem2 EighteenthCategory
        {
            get => this._eighteenthCategory;
            set
            {
                if (this._eighteenthCategory != value)
                {
                    this._eighteenthCategory = value;
                    OnPropertyChanged("Qnf");
                }
            }
        }

        public CostItem2 NineteenthCategory
        {
            get => this._nineteenthCategory;
            set
            {
                if (this._nineteenthCategory != value)
                {
                    this._nineteenthCategory = value;
                    OnPropertyChanged("Cwf");
                }
            }
        }

        public CostItem2 TwentiethCategory
        {
            get => this._twentiethCategory;
            set
            {
                if (this._twentiethCategory != value)
                {
                    this._twentiethCategory = value;
                    // Announced under a four-letter name, "Fzsc", unlike most category
                    // notifications, which use three letters ending in "f".
                    OnPropertyChanged("Fzsc");
                }
            }
        }

        public CostItem2 TwentyFirstCategory
        {
            get => this._twentyFirstCategory;
            set
            {
                if (this._twentyFirstCategory != value)
                {
                    this._twentyFirstCategory = value;
                    // This is the last numbered category; its notification name "Sj" must stay
                    // unique so listeners can tell it apart from the others.
                    OnPropertyChanged("Sj");
                }
            }
        }

        /// <summary>
        /// The inquiry-level items start here. They use the same guard and notify pattern as the
        /// categories, with longer notification names such as "JjcxGlf".
        /// </summary>
        public CostItem2 InquiryManagement
        {
            get => this._inquiryManagement;
            set
            {
                if (this._inquiryManagement != value)
                {
                    this._inquiryManagement = value;
                    OnPropertyChanged("JjcxGlf");
                }
            }

        }
        public CostItem2 InquiryRecord
        {
            get => this._inquiryRecord;
            set
            {
                if (this._inquiryRecord != value)
                {
                    this._inquiryRecord = value;
                    OnPropertyChanged("JjcxLr");
                }
            }
        }

        /// <summary>
        /// Announced as "Lxgcf". Assigning a different item here does not touch SubtotalFirst,
        /// SubtotalSecond or TotalCost; callers must update those themselves.
        /// </summary>
        public CostItem2 SummaryItem
        {
            get => this._summaryItem;
            set
            {
                if (this._summaryItem != value)
                {
                    this._summaryItem = value;
                    OnPropertyChanged("Lxgcf");
                }
            }
        }

        public CostItem2 SubtotalFirst
        {
            get => this._subtotalFirst;
            set
            {
                if (this._subtotalFirst != value)
                {
                    this._subtotalFirst = value;
                    OnPropertyChanged("Dyjsgzjf");
                }
            }
        }

        public CostItem2 SubtotalSecond
        {
            get => this._subtotalSecond;
            set
            {
                if (this._subtotalSecond != value)
                {
                    this._subtotalSecond = value;
                    OnPropertyChanged("Yjsgzjf");
                }
            }
        }

        /// <summary>
        /// The safety, other-fee, tax and management items below are independent slots. Setting one
        /// never changes another, and each has its own notification name.
        /// </summary>
        public CostItem2 SafetyItem
        {
            get => this._safetyItem;
            set
            {
                if (this._safetyItem != value)
                {
                    this._safetyItem = value;
                    OnPropertyChanged("Aqwmlzcsf");
                }
            }
        }

        public CostItem2 OtherFeeItem
        {
            get => this._otherFeeItem;
            set
            {
                if (this._otherFeeItem != value)
                {
                    this._otherFeeItem = value;
                    OnPropertyChanged("Qtzjfqtf");
                }
            }
        }

        public CostItem2 TaxItem
        {
            get => this._taxItem;
            set
            {
                if (this._taxItem != value)
                {
                    this._taxItem = value;
                    OnPropertyChanged("Lsssf");
                }
            }
        }

        public CostItem2 ManagementItem
        {
            get => this._managementItem;
            set
            {
                if (this._managementItem != value)
                {
                    this._managementItem = value;
                    OnPropertyChanged("Xcglf");
                }
            }
        }

        /// <summary>
        /// Announced as "Jjf"; its backing field _estimateItem is declared with the other
        /// non-category fields.
        /// </summary>
        public CostItem2 EstimateItem
        {
            get => this._estimateItem;
            set
            {
                if (this._estimateItem != value)
                {
                    this._estimateItem = value;
                    OnPropertyChanged("Jjf");
                }
            }
        }
        /// <summary>
        /// Unlike the other item properties, this one has no private field. It reads and writes the
        /// public auto-property PrimaryItemStore.
        /// </summary>
        public CostItem2 PrimaryItem
        {
            get => this.PrimaryItemStore;
            set
            {
                // Assigning PrimaryItemStore directly changes the value returned here without this
                // guard running, so no "Lr" notification is raised. Code that needs listeners
                // updated must assign through PrimaryItem.
                if (this.PrimaryItemStore != value)
                {
                    this.PrimaryItemStore = value;
                    OnPropertyChanged("Lr");
                }
            }
        }
        /// <summary>
        /// The plain auto-properties below raise no notification when set. A bound view sees a new
        /// value only if it reads the property again for some other reason.
        /// </summary>
        public string Label { get; set; }

        public int Qfid { get; set; }

        /// <summary>
        /// Set by callers; no code in this class calculates it from the item properties, so it can
        /// differ from them until a caller updates it.
        /// </summary>
        public decimal TotalCost { get; set; }

        public decimal GeneralFee { get; set; }

        /// <summary>
        /// A decimal with no range check; whatever scale the caller stores, such as 0.05 or 5, is
        /// kept exactly as given.
        /// </summary>
        public decimal ManagementFeeRate { get; set; }
        /// <summary>
        /// Public storage behind PrimaryItem. Writing it directly keeps the value but skips both
        /// the change guard and the notification.
        /// </summary>
        public CostItem2 PrimaryItemStore { get; set; }
    }
}
