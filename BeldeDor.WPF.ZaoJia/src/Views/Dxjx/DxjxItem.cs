/*
 * Selectable list entry that pairs a DxjxRecord with an RcjRecord. Each setter stores the value
 * and calls OnPropertyChanged with the property's own name, even when the new value equals the old
 * one, so the string must match the property name for bindings to notice.
 */
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Dxjx
{
    public class DxjxItem : ModelBase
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
                OnPropertyChanged("IsSel");
            }
        }
        private DxjxRecord _dxjx;
        public DxjxRecord Dxjx
        {
            get
            {
                return _dxjx;
            }
            set
            {
                _dxjx = value;
                OnPropertyChanged("Dxjx");
            }
        }
        private RcjRecord _rcjHz;
        public RcjRecord RcjHz
        {
            get
            {
                return _rcjHz;
            }
            set
            {
                _rcjHz = value;
                OnPropertyChanged("RcjHz");
            }
        }
    }
}
