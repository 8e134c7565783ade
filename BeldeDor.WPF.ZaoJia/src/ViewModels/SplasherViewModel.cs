/*
 * Declares SplasherViewModel, a class with no members and therefore no state.
 */
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class SplasherViewModel
    {
    }
}
