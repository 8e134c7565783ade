/*
 * ComboBox that takes the "FilletComboBox" style as a dynamic resource, draws a transparent
 * background and keeps the strColBidingName string given at construction.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class MyComboBox : ComboBox
    {
        public string strColBidingName { get; set; }

        public MyComboBox(string _strColBidingName)
        {
            this.SetResourceReference(StyleProperty, "FilletComboBox");
            strColBidingName = _strColBidingName;
            this.Background = new SolidColorBrush(Colors.Transparent);
        }
    }
}
