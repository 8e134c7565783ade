/*
 * Bindable item for a dropdown list, pairing a cost record with a display label, an index and
 * selection, Bengsong and open-state flags, each raising change notices through ModelBase.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;

namespace BeldeDor.WPF.ZaoJia.Views.Dropdowns
{
    public class DropdownItem : ModelBase
    {
        private CostItem3 zhys;

        public CostItem3 Data
        {
            get { return zhys; }
            // Every setter except isdropdownopen raises its notice on each assignment, even when
            // the value is unchanged.
            set { zhys = value; OnPropertyChanged("Data"); }
        }

        private string csqdWz;

        public string Label
        {
            get { return csqdWz; }
            set { csqdWz = value; OnPropertyChanged("Label"); }
        }

        bool isSel;



        public bool IsSelected
        {
            get { return isSel; }
            set
            {
                isSel = value;
                OnPropertyChanged("IsSelected");
            }
        }

        bool isBengsong;

        public bool IsBengsong
        {
            get { return isBengsong; }
            set
            {
                isBengsong = value;
                OnPropertyChanged("IsBengsong");
            }
        }

        int ysidcs;

        public int Index
        {
            get { return ysidcs; }
            set { ysidcs = value; OnPropertyChanged("Index"); }
        }

        bool isDropdownOpen;

        /// <summary>
        /// Raises a notice only on a real change, so setting the same open state again fires no
        /// notification.
        /// </summary>
        public bool isdropdownopen
        {
            get { return isDropdownOpen; }
            set
            {
                if (isDropdownOpen != value)
                {
                    isDropdownOpen = value;
                    OnPropertyChanged("isdropdownopen");
                }
            }
        }


    }
}
