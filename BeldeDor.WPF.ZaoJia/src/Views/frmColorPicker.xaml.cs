/*
 * Modal color dialog that borrows one static C1ColorPicker shared by every window instance.
 * ShowColorPicker places the picker in the new window's grid and preselects the passed color
 * string. It returns the chosen color's string form on confirm, or an empty string otherwise.
 * Window_Closed detaches the picker so the next call can add it again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.Extended;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmColorPicker.xaml 的交互逻辑
    /// </summary>
    public partial class frmColorPicker : RibbonWindow
    {
        public static C1.WPF.Extended.C1ColorPicker Picker = new C1ColorPicker();
        public frmColorPicker()
        {
            this.InitializeComponent();
        }

        public static string ShowColorPicker(string color)
        {
            frmColorPicker frm = new frmColorPicker()
            {
                Owner = Application.Current.MainWindow,
            };
            try
            {

                Picker.ShowAlphaChannel = false;

                Picker.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 0, 5, 0));
                Picker.SetValue(Grid.ColumnProperty, 1);
                frm.gird.Children.Add(Picker);
            }
            catch (Exception)
            {

            }
            // An invalid non-empty string makes ConvertFromString throw; an empty one keeps the
            // previous selection, since the picker is shared between calls.
            if (!string.IsNullOrEmpty(color))
                Picker.SelectedColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(color);


            return frm.ShowDialog() == true ? Picker.SelectedColor.ToString() : "";
        }

        private void btnupdate_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // A WPF element can have only one parent, so the shared picker must leave this grid
            // before another window adds it.
            gird.Children.Remove(Picker);
        }
    }
}
