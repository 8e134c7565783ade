// Stand-in for ComponentOne's C1Separator (C1.WPF): a plain WPF separator.
using System.Windows.Controls;

namespace C1.WPF
{
    public class C1Separator : Separator
    {
    }
}
