/*
 * Declares an empty part of a partial view-model class and a plain data holder pairing one
 * ZaoJia_PropertyXz value with three decimal figures; neither contains any logic.
 */
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Models;
using System.Data.SQLite;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using C1.Silverlight;
using C1.WPF.Excel;
using System.Windows.Markup;
using System.Xaml;
using Beldedor.CLPrice.Model;
using System.Windows.Controls;
using Stimulsoft.Base.Drawing;
using BeldeDor.WPF.ZaoJia.Views;
using Microsoft.Win32;
using System.Data.SqlClient;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
    }

    /// <summary>
    /// Every property is a plain auto-property with no validation, so Tzzjdwgc starts as null and
    /// each decimal starts at 0 until a caller sets it.
    /// </summary>
    public class DwgcInfo
    {
        public ZaoJia_PropertyXz Tzzjdwgc { get; set; }
        public decimal TzzjTo { get; set; }
        public decimal TzzjLast_Qw { get; set; }
        public decimal MinYssl { get; set; }
    }
}
