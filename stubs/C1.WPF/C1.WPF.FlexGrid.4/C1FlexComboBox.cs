// Stand-in for ComponentOne FlexGrid's C1FlexComboBox (C1.WPF.FlexGrid): the text box the grid edits a cell
// with; a plain WPF TextBox.
using System.Windows.Controls;

namespace C1.WPF.FlexGrid
{
    public class C1FlexComboBox : TextBox
    {
    }
}
