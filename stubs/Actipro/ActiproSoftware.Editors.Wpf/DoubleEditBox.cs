// Stand-in for ActiproSoftware.Windows.Controls.Editors.DoubleEditBox (Actipro Editors for WPF): an edit
// box for a number. It keeps the value and its text in step; there is no text box drawn.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Editors
{
    public class DoubleEditBox : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(DoubleEditBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(DoubleEditBox),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        private bool syncing;

        /// <summary>The number, or null when the box is empty.</summary>
        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>The value as text. Text that is not a number leaves the value unchanged.</summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>Selects the first group of the text so that typing replaces it; with no text box drawn, this focuses the box.</summary>
        public void SelectFirstGroup()
        {
            Focus();
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (DoubleEditBox)d;
            if (box.syncing) return;
            box.syncing = true;
            try
            {
                var value = (double?)e.NewValue;
                box.Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty;
            }
            finally { box.syncing = false; }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (DoubleEditBox)d;
            if (box.syncing) return;
            box.syncing = true;
            try
            {
                string text = (string)e.NewValue;
                double parsed;
                if (string.IsNullOrWhiteSpace(text))
                    box.Value = null;
                else if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed))
                    box.Value = parsed;
            }
            finally { box.syncing = false; }
        }
    }
}
