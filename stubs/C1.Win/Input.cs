// Stand-in for the ComponentOne WinForms input controls (C1.Win.C1Input), a library that can't be had here.
// Only the members that the Win parts call, built on the System.Windows.Forms Button, Label, TextBox and
// CheckBox. A typed Value is the control's text converted to its DataType. Visual styles are kept as plain
// values and change nothing.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    public enum VisualStyle { System, Office2007Blue }
    public enum VerticalAlignEnum { Middle }

    internal static class TypedValue
    {
        /// <summary>The text as a value of the type, or DBNull when it doesn't convert.</summary>
        public static object Parse(string text, Type type)
        {
            if (type == null || type == typeof(string)) return text;
            if (string.IsNullOrEmpty(text)) return DBNull.Value;
            try
            {
                if (type == typeof(char)) return text[0];
                return Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
            }
            catch (FormatException) { return DBNull.Value; }
            catch (OverflowException) { return DBNull.Value; }
            catch (InvalidCastException) { return DBNull.Value; }
        }

        public static string Format(object value)
        {
            return value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    public class C1Button : Button, ISupportInitialize
    {
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBaseStyle { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class C1Label : Label, ISupportInitialize
    {
        public C1Label() { AutoSize = false; }

        public Type DataType { get; set; } = typeof(string);
        public bool TextDetached { get; set; }
        public bool EmptyAsNull { get; set; }
        public VisualStyle VisualStyleBaseStyle { get; set; }

        public object Value
        {
            get { return TypedValue.Parse(Text, DataType); }
            set { Text = TypedValue.Format(value); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class C1TextBox : TextBox, ISupportInitialize
    {
        public Type DataType { get; set; } = typeof(string);
        public bool TextDetached { get; set; }
        public VerticalAlignEnum VerticalAlign { get; set; }
        public VisualStyle VisualStyle { get; set; }

        public object Value
        {
            get { return TypedValue.Parse(Text, DataType); }
            set { Text = TypedValue.Format(value); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class C1CheckBox : CheckBox, ISupportInitialize
    {
        public Color BorderColor { get; set; }
        public BorderStyle BorderStyle { get; set; }

        /// <summary>The check state as a value: true, false, or DBNull when indeterminate.</summary>
        public object Value
        {
            get { return CheckState == CheckState.Indeterminate ? DBNull.Value : Checked; }
            set
            {
                if (value == null || value is DBNull) CheckState = ThreeState ? CheckState.Indeterminate : CheckState.Unchecked;
                else Checked = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace C1.Win.C1Input.Enums
{
    /// <summary>The visibility values that the Win parts set on their settings entities.</summary>
    public enum Visibility { Normal, Auto, Show, Hide, Visible, Hidden, Consumed, MyDataFormat, TimeSpan }
}
