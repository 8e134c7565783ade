/*
 * An empty view model that adds nothing to ModelBase.
 */
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class NewXmViewModel : ModelBase
    {
    }
}
