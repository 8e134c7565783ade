/*
 * Holds a selection flag together with a ZaoJia_De_Dxjx detail and a ZaoJia_GC_RcjHz record. Each
 * setter stores the new value and then passes the property's own name to the base class's
 * OnPropertyChanged.
 */
using BeldeDor.Win.ZaoJiaDb.Models;


namespace SelectionModels
{
    class SelectionModel : BeldeDor.Win.ZaoJiaDb.Models.ModelBase
    {
        private bool _isSel;
        public bool IsSel
        {
            get
            {
                return _isSel;
            }
            set
            {
                _isSel = value;
                // The notification comes after the assignment, so anything that reads IsSel when
                // notified sees the new value. There is no check for an unchanged value, so
                // assigning the same value still notifies.
                base.OnPropertyChanged("IsSel");
            }
        }

        private ZaoJia_De_Dxjx _detail;
        public ZaoJia_De_Dxjx Detail
        {
            get
            {
                return _detail;
            }
            set
            {
                _detail = value;
                base.OnPropertyChanged("Detail");
            }
        }

        private ZaoJia_GC_RcjHz _gcRecord;
        public ZaoJia_GC_RcjHz GcRecord
        {
            get
            {
                return _gcRecord;
            }
            set
            {
                _gcRecord = value;
                base.OnPropertyChanged("GcRecord");
            }
        }
    }
}
