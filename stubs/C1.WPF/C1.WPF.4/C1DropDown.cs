// Stand-in for ComponentOne's drop-down controls (C1.WPF): C1HeaderedContentControl, C1DropDownButton and
// C1DropDown, a header with content that opens and closes. The code treats every C1DropDown as a
// C1DropDownButton, so C1DropDown derives from it here.
using System;
using System.Windows.Controls;

namespace C1.WPF
{
    public class C1HeaderedContentControl : HeaderedContentControl
    {
    }

    public class C1DropDownButton : C1HeaderedContentControl
    {
        private bool _isDropDownOpen;

        /// <summary>Whether the drop-down is open; a change raises IsDropDownOpenChanged.</summary>
        public bool IsDropDownOpen
        {
            get => _isDropDownOpen;
            set
            {
                if (_isDropDownOpen == value) return;
                _isDropDownOpen = value;
                IsDropDownOpenChanged?.Invoke(this, new PropertyChangedEventArgs<bool>(!value, value));
            }
        }

        public event EventHandler<PropertyChangedEventArgs<bool>> IsDropDownOpenChanged;
    }

    public class C1DropDown : C1DropDownButton
    {
    }
}
