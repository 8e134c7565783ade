using System.Windows;
using BeldeDor.WPF.ZaoJia.Common;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Models;
using System.Data.SQLite;
using Beldedor.CLPrice.DB;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using C1.Silverlight;
using BeldeDor.WPF.GongLu.Properties;
using C1.WPF.Excel;
using BeldeDor.ConvertData;
using BeldeDor.WPF.ZaoJia.Common.Infastructures;
using System.Windows.Markup;
using System.Xaml;
using Beldedor.CLPrice.Model;
using BeldeDor.WPF.ZaoJia.Common.Events;
using BeldeDor.WPF.ZaoJia.Models.DanWei;
using BeldeDor.WPF.ZaoJia.Common.DTO;
using BeldeDor.WPF.ZaoJia.Views.FeiYong;
using System.Windows.Controls;
using BeldeDor.Model.DB;
using Stimulsoft.Base.Drawing;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.BLL;
using Microsoft.Win32;
using System.Data.SqlClient;
using BeldeDor.Lock.SysLock;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Shen_Pi;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
    }

    /// <summary>
    /// Holds one sub-project's figures for the one-step total investment adjustment: its property
    /// entry, the total it should reach, the total it had before, and its minimum quantity.
    /// </summary>
    public class DwgcInfo
    {
        public ZaoJia_PropertyXz Tzzjdwgc { get; set; }
        public decimal TzzjTo { get; set; }
        /// <summary>
        /// The total before this adjustment, kept next to TzzjTo so both values of one sub-project
        /// stay together.
        /// </summary>
        public decimal TzzjLast_Qw { get; set; }
        /// <summary>
        /// Minimum quantity recorded for this sub-project.
        /// </summary>
        public decimal MinYssl { get; set; }
    }
}
