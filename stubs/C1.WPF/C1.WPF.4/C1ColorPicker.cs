// Stand-in for ComponentOne's C1ColorPicker (C1.WPF.Extended): a control that keeps the chosen colour.
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Extended
{
    public class C1ColorPicker : Control
    {
        public Color SelectedColor { get; set; } = Colors.Black;
        public bool ShowAlphaChannel { get; set; } = true;
    }
}
