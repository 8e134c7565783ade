using System;

namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// Pairs a WorkItem with a check state for selection lists. Both setters raise their
    /// notification on every assignment, even an unchanged one.
    /// </summary>
    [Serializable]
    public class SelectableWorkItem : ModelBase
    {
        private bool _isSel;

        private WorkItem _zhys;
        public SelectableWorkItem()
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

        public WorkItem WorkItem
        {
            get { return _zhys; }
            set
            {
                _zhys = value;
                OnPropertyChanged("WorkItem");
            }
        }
    }
}
