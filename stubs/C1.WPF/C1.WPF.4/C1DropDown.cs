// Stand-in for ComponentOne's drop-down controls (C1.WPF): C1HeaderedContentControl, C1DropDownButton and
// C1DropDown, a header with content that opens and closes. The code treats every C1DropDown as a
// C1DropDownButton, so C1DropDown derives from it here.
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
    public class C1HeaderedContentControl : HeaderedContentControl
    {
    }

    public class C1DropDownButton : C1HeaderedContentControl
    {
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            "IsDropDownOpen", typeof(bool), typeof(C1DropDownButton), new FrameworkPropertyMetadata(false,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((C1DropDownButton)d).IsDropDownOpenChanged?.Invoke(d, new PropertyChangedEventArgs<bool>((bool)e.OldValue, (bool)e.NewValue))));

        /// <summary>Whether the drop-down is open; a change raises IsDropDownOpenChanged.</summary>
        public bool IsDropDownOpen
        {
            get => (bool)GetValue(IsDropDownOpenProperty);
            set => SetValue(IsDropDownOpenProperty, value);
        }

        public event EventHandler<PropertyChangedEventArgs<bool>> IsDropDownOpenChanged;
    }

    public class C1DropDown : C1DropDownButton
    {
    }
}
