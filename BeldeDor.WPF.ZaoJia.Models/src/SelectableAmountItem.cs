/*
 * Wraps one ZaoJia_GC_Zlje with a selection flag. Both setters store the value and notify on every
 * assignment, even an unchanged one, unlike the equality-checked setters of the tree rows.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class SelectableAmountItem : ModelBase
    {
        private bool _isSel;

        private ZaoJia_GC_Zlje _zhys;
        public SelectableAmountItem()
        {

        }
        public bool IsSel
        {
            get { return _isSel; }
            set
            {
                _isSel = value;
                OnPropertyChanged("IsSel");
            }
        }

        public ZaoJia_GC_Zlje Amount
        {
            get { return _zhys; }
            set
            {
                _zhys = value;
                OnPropertyChanged("Amount");
            }
        }
    }
}
