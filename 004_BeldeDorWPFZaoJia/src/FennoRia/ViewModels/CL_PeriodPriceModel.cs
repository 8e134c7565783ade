using System;
using BeldeDor.WPF.ZaoJia.Models;
using System.Diagnostics;

namespace FennoRia.ViewModels
{
    /// <summary>
    /// Holds one material's price row for one area and period. Only CLType and IsSelected raise
    /// change notifications; the other properties change silently, so a bound view will not refresh
    /// if code sets them later.
    /// </summary>
    public class CL_PeriodPriceModel : ModelBase
    {
        #region
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int num;
        /// <summary>
        /// Row number for display or ordering. It is a plain int, so an unset row reads as 0, not
        /// null.
        /// </summary>
        public int RowID
        {
            get
            {
                return this.num;
            }
            set
            {
                this.num = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text01;
        /// <summary>
        /// Identifier strings such as this are stored exactly as given. No format check is done,
        /// and null is allowed.
        /// </summary>
        public string PriceRowGuid
        {
            get
            {
                return this.text01;
            }
            set
            {
                this.text01 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text02;
        public string AreaGuid
        {
            get
            {
                return this.text02;
            }
            set
            {
                this.text02 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text03;
        /// <summary>
        /// Year and Month are strings, not numbers, so sorting them compares text. For example,
        /// "10" sorts before "9".
        /// </summary>
        public string YearFlag
        {
            get
            {
                return this.text03;
            }
            set
            {
                this.text03 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text04;
        public string AreaName
        {
            get
            {
                return this.text04;
            }
            set
            {
                this.text04 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text05;
        public string PeriodGuid
        {
            get
            {
                return this.text05;
            }
            set
            {
                this.text05 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text06;
        public string Title
        {
            get
            {
                return this.text06;
            }
            set
            {
                this.text06 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text07;
        public string Month
        {
            get
            {
                return this.text07;
            }
            set
            {
                this.text07 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text08;
        public string FLGuid
        {
            get
            {
                return this.text08;
            }
            set
            {
                this.text08 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text09;
        public string FLCode
        {
            get
            {
                return this.text09;
            }
            set
            {
                this.text09 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text10;
        public string CLGuid
        {
            get
            {
                return this.text10;
            }
            set
            {
                this.text10 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text11;
        public string CLBase_Guid
        {
            get
            {
                return this.text11;
            }
            set
            {
                this.text11 = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text12;
        public string ClCategoryCode
        {
            get
            {
                return this.text12;
            }
            set
            {
                this.text12 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text13;
        public string CLName
        {
            get
            {
                return this.text13;
            }
            set
            {
                this.text13 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text14;
        public string SpecModel
        {
            get
            {
                return this.text14;
            }
            set
            {
                this.text14 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text15;
        public string CLKey
        {
            get
            {
                return this.text15;
            }
            set
            {
                this.text15 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text16;
        public string Unit
        {
            get
            {
                return this.text16;
            }
            set
            {
                this.text16 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text17;
        public string Remark
        {
            get
            {
                return this.text17;
            }
            set
            {
                this.text17 = value;
            }
        }



        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text18;
        public string Version
        {
            get
            {
                return this.text18;
            }
            set
            {
                this.text18 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text19;
        public string CustomBH
        {
            get
            {
                return this.text19;
            }
            set
            {
                this.text19 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dateTime;
        /// <summary>
        /// Null means no update time was recorded, which is different from DateTime.MinValue.
        /// </summary>
        public DateTime? UpdateTime
        {
            get
            {
                return this.dateTime;
            }
            set
            {
                this.dateTime = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? dec01;
        /// <summary>
        /// The three prices are nullable so that a missing price stays apart from a real price of
        /// 0. Read them with a null check, or use GetValueOrDefault only where 0 is an acceptable
        /// meaning.
        /// </summary>
        public decimal? GuidePrice
        {
            get
            {
                return this.dec01;
            }
            set
            {
                this.dec01 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? dec02;
        public decimal? SupplyPrice
        {
            get
            {
                return this.dec02;
            }
            set
            {
                this.dec02 = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? dec03;
        /// <summary>
        /// Holds the price without tax, kept next to GuidePrice and SupplyPrice. No tax figure is
        /// worked out here.
        /// </summary>
        public decimal? UnTaxPrice
        {
            get
            {
                return this.dec03;
            }
            set
            {
                this.dec03 = value;
            }
        }




        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? intt;
        /// <summary>
        /// Null means no sort order was given. Code that sorts on this must choose where null rows
        /// go.
        /// </summary>
        public int? SortSQ
        {
            get
            {
                return this.intt;
            }
            set
            {
                this.intt = value;
            }
        }
        string _cLType;
        public string CLType
        {
            get
            {
                return _cLType;
            }
            set
            {
                // The equality check stops a notification when the value set is the same, so
                // bindings are not refreshed for no change.
                if (_cLType != value)
                {
                    _cLType = value;
                    this.OnPropertyChanged(() => this.CLType);
                }
            }
        }
        #endregion
        #region 模板材料相关字段

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool _isNoticed;
        /// <summary>
        /// Setting this raises no notification, so a bound view shows a new value only after it
        /// reads the property again.
        /// </summary>
        public bool IsNoticed
        {
            get { return _isNoticed; }
            set { _isNoticed = value; }
        }
        bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Returning early on the same value stops repeated notifications, for example when
                // selection bindings write back the value they just received.
                if (this._isSelected == value) return;
                this._isSelected = value;
                OnPropertyChanged(() => this.IsSelected);
            }
        }
        #endregion

    }
}
