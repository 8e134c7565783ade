/*
 * Holds one bindable fee-rate row. It has a CheckedList of categories, two decimal rates and a
 * selection flag, and raises OnPropertyChanged from ModelBase when Gclx, Glfl, Lrfl or IsSel is
 * set so bound views refresh. Gclb keeps no value of its own: it reads and writes the category
 * inside the current Gclx.
 */
using System.Windows;
using System.Windows.Controls;


using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;



namespace BeldeDor.WPF.ZaoJia.Views.FeeRates
{
    public class FlRowItem : ModelBase
    {
        private decimal _Glfl;
        private decimal _Lrfl;
        private bool _IsSel;
        private CheckedList _Gclx;

        public FlRowItem()
        {
            // A CheckedList is created here so Gclb can be used right after construction; setting
            // Gclx to null later makes Gclb throw.
            Gclx = new CheckedList();
        }

        public CheckedList Gclx
        {
            get { return _Gclx; }
            set
            {
                _Gclx = value;
                OnPropertyChanged("Gclx");
            }
        }
        /// <summary>The category of Gclx under the name the grid's edit handlers compare.</summary>
        public string Gclb
        {
            get { return Gclx.Gclb; }
            // Writing Gclb changes the shared Gclx object and raises no change notification from
            // this row.
            set { Gclx.Gclb = value; }
        }
        public decimal Glfl
        {
            get { return _Glfl; }
            set
            {
                _Glfl = value;
                OnPropertyChanged("Glfl");
            }
        }
        public decimal Lrfl
        {
            get { return _Lrfl; }
            set
            {
                _Lrfl = value;
                OnPropertyChanged("Lrfl");
            }
        }

        public bool IsSel
        {
            get { return _IsSel; }
            set
            {
                _IsSel = value;
                OnPropertyChanged("IsSel");
            }
        }

        /// <summary>
        /// Qfid is a plain auto-property, so bound views are not notified when it changes.
        /// </summary>
        public int Qfid { get; set; }
    }
}
