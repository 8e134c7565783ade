using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views.Func;
using BeldeDor.WPF.ZaoJia.Views.GcJss;

namespace BeldeDor.WPF.ZaoJia.Views.Main
{
    public partial class UnReFunctions : Functions
    {
    }
}
