/*
 * Wraps one ZaoJia_GC_Zygczg with a selection flag. Both setters notify on every assignment, even
 * an unchanged value, and the wrapped row is announced as WorkItem.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class SelectableWorkItem : ModelBase
    {
        private bool _isSel;

        private ZaoJia_GC_Zygczg _zhys;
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

        public ZaoJia_GC_Zygczg WorkItem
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
