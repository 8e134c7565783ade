/*
 * Groups apportionment entries and their detail rows into one sheet with a source text and a
 * validity flag, all exposed as notifying properties. The constructor gives every new sheet two
 * empty collections and marks it valid, so ListFty and ListFtMb are non-null until someone assigns
 * null.
 */
using System;
using System.ComponentModel.DataAnnotations;   
using System.Collections.ObjectModel;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable()]
    public partial class ZaoJia_GC_Ftmx : ModelBase
    {    
        public String _FentanFs;
        public bool IsValidStore;
        #region 属性

        private ObservableCollection<ZaoJia_GC_FtY> _ListFty;

        private ObservableCollection<ZaoJia_GC_FtMb> _ListFtMb;
        /// <summary>
        /// 费摊方式来源
        /// </summary>
        public String FentanFs
        {
            get { return _FentanFs; }
            set
            {
                if (_FentanFs != value)
                {
                    _FentanFs = value;
                    OnPropertyChanged("FentanFs");
                }
            }
        }

        public bool IsValid
        {
            get { return IsValidStore; }
            set
            {
                if (IsValidStore != value)
                {
                    IsValidStore = value;
                    OnPropertyChanged("IsValid");
                }
            }
        }

        public ObservableCollection<ZaoJia_GC_FtY> ListFty
        {
            get { return _ListFty; }
            set 
            {
                // The collection type has no equality override, so this compares references:
                // assigning the same instance does nothing, and adds or removes inside the list
                // are announced by the collection itself, not by this property.
                if (_ListFty != value)
                {
                    _ListFty = value;
                    OnPropertyChanged("ListFty");
                }
            }
        }

        public ObservableCollection<ZaoJia_GC_FtMb> ListFtMb
        {
            get { return _ListFtMb; }
            set 
            {
                if (_ListFtMb != value)
                {
                    _ListFtMb = value;
                    OnPropertyChanged("ListFtMb");
                }
            }
        }
        #endregion

        public ZaoJia_GC_Ftmx()
        {
            ListFty = new ObservableCollection<ZaoJia_GC_FtY>();
            ListFtMb = new ObservableCollection<ZaoJia_GC_FtMb>();
            // IsValidStore starts as false, so this assignment changes the value and raises
            // IsValid during construction.
            IsValid = true;
        }
    }
}
