/*
 * Holds one row of period price data as plain properties: identifiers and text as strings, a
 * nullable update time, three nullable decimal prices and a nullable sort number. Most setters
 * just store the value. Only CLType and IsSelected compare the new value with the old one and call
 * OnPropertyChanged, and only when it differs. Every backing field except _cLType and _isSelected
 * is hidden from the debugger's variable windows.
 */
using System;
using BeldeDor.WPF.ZaoJia.Models;
using System.Diagnostics;

namespace FennoRia.ViewModels
{
    public class CL_PeriodPriceModel : ModelBase
    {
        #region
        /// <summary>
        /// The attribute keeps this field out of debugger displays, so only RowID shows there. The
        /// same holds for each field down to _sortSQ and for _isNoticed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _rowID;
        /// <summary>
        /// This is a non-nullable int, so an unset row reads 0, unlike SortSQ, which stays null
        /// until assigned.
        /// </summary>
        public int RowID
        {
            get
            {
                return this._rowID;
            }
            set
            {
                this._rowID = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _priceRowGuid;
        /// <summary>
        /// String properties start as null. No setter here trims, validates or calls
        /// OnPropertyChanged, so a change is stored silently.
        /// </summary>
        public string PriceRowGuid
        {
            get
            {
                return this._priceRowGuid;
            }
            set
            {
                this._priceRowGuid = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _areaGuid;
        /// <summary>
        /// AreaGuid and AreaName are stored separately, and setting one never updates the other.
        /// </summary>
        public string AreaGuid
        {
            get
            {
                return this._areaGuid;
            }
            set
            {
                this._areaGuid = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _yearFlag;
        public string YearFlag
        {
            get
            {
                return this._yearFlag;
            }
            set
            {
                this._yearFlag = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _areaName;
        public string AreaName
        {
            get
            {
                return this._areaName;
            }
            set
            {
                this._areaName = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _periodGuid;
        /// <summary>
        /// PeriodGuid is plain text, so any string is accepted without being parsed as a Guid.
        /// </summary>
        public string PeriodGuid
        {
            get
            {
                return this._periodGuid;
            }
            set
            {
                this._periodGuid = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _title;
        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _month;
        /// <summary>
        /// Month is a string, so no month range is checked: for example, "13" is stored as given.
        /// </summary>
        public string Month
        {
            get
            {
                return this._month;
            }
            set
            {
                this._month = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _fLGuid;
        public string FLGuid
        {
            get
            {
                return this._fLGuid;
            }
            set
            {
                this._fLGuid = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _fLCode;
        public string FLCode
        {
            get
            {
                return this._fLCode;
            }
            set
            {
                this._fLCode = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cLGuid;
        public string CLGuid
        {
            get
            {
                return this._cLGuid;
            }
            set
            {
                this._cLGuid = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cLBase_Guid;
        /// <summary>
        /// CLBase_Guid is kept independently of CLGuid, and assigning either leaves the other
        /// unchanged.
        /// </summary>
        public string CLBase_Guid
        {
            get
            {
                return this._cLBase_Guid;
            }
            set
            {
                this._cLBase_Guid = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _clCategoryCode;
        public string ClCategoryCode
        {
            get
            {
                return this._clCategoryCode;
            }
            set
            {
                this._clCategoryCode = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cLName;
        public string CLName
        {
            get
            {
                return this._cLName;
            }
            set
            {
                this._cLName = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _specModel;
        public string SpecModel
        {
            get
            {
                return this._specModel;
            }
            set
            {
                this._specModel = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cLKey;
        /// <summary>
        /// Nothing here derives CLKey from the name, spec or code fields. It holds only what is
        /// assigned.
        /// </summary>
        public string CLKey
        {
            get
            {
                return this._cLKey;
            }
            set
            {
                this._cLKey = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _unit;
        public string Unit
        {
            get
            {
                return this._unit;
            }
            set
            {
                this._unit = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _remark;
        public string Remark
        {
            get
            {
                return this._remark;
            }
            set
            {
                this._remark = value;
            }
        }



        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _version;
        public string Version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _customBH;
        public string CustomBH
        {
            get
            {
                return this._customBH;
            }
            set
            {
                this._customBH = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _updateTime;
        /// <summary>
        /// Null means no time is recorded. Nothing sets it automatically when other properties
        /// change.
        /// </summary>
        public DateTime? UpdateTime
        {
            get
            {
                return this._updateTime;
            }
            set
            {
                this._updateTime = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _guidePrice;
        /// <summary>
        /// The price is nullable, so a missing price stays null instead of reading 0. The three
        /// prices are stored independently: setting GuidePrice leaves SupplyPrice and UnTaxPrice
        /// unchanged, and none is computed from another.
        /// </summary>
        public decimal? GuidePrice
        {
            get
            {
                return this._guidePrice;
            }
            set
            {
                this._guidePrice = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _supplyPrice;
        public decimal? SupplyPrice
        {
            get
            {
                return this._supplyPrice;
            }
            set
            {
                this._supplyPrice = value;
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _unTaxPrice;
        public decimal? UnTaxPrice
        {
            get
            {
                return this._unTaxPrice;
            }
            set
            {
                this._unTaxPrice = value;
            }
        }




        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _sortSQ;
        /// <summary>
        /// Null keeps "no sort position" distinct from position 0.
        /// </summary>
        public int? SortSQ
        {
            get
            {
                return this._sortSQ;
            }
            set
            {
                this._sortSQ = value;
            }
        }
        /// <summary>
        /// Unlike the fields above, this one carries no DebuggerBrowsable attribute, so it still
        /// appears in the debugger.
        /// </summary>
        string _cLType;
        /// <summary>
        /// The setter uses string value equality and calls OnPropertyChanged only on a real change.
        /// Assigning "A" when the value is already "A" does nothing, while going from null to "A"
        /// notifies. The property is named through a lambda, not a string literal.
        /// </summary>
        public string CLType
        {
            get
            {
                return _cLType;
            }
            set
            {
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
        /// The setter stores silently and never calls OnPropertyChanged, so unlike IsSelected a
        /// change here is not announced.
        /// </summary>
        public bool IsNoticed
        {
            get { return _isNoticed; }
            set { _isNoticed = value; }
        }
        bool _isSelected;
        /// <summary>
        /// The value starts false. The early return makes a repeated assignment of the same value a
        /// no-op, so only a true/false flip calls OnPropertyChanged.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (this._isSelected == value) return;
                this._isSelected = value;
                OnPropertyChanged(() => this.IsSelected);
            }
        }
        #endregion

    }
}
