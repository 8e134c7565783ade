/*
 * An empty view model deriving from ModelBase, adding no members.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{ 
    public class frmGongCLJCViewModel : ModelBase
    {
    }
}
