using System;

namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// Pairs an AmountItem with a check state for selection lists. Both setters raise their
    /// notification on every assignment, even an unchanged one.
    /// </summary>
    [Serializable]
    public class SelectableAmountItem : ModelBase
    {
        private bool _isSel;

        private AmountItem _zhys;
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

        public AmountItem Amount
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
