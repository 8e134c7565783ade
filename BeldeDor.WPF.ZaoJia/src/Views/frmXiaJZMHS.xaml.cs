/*
 * Code-behind for a ribbon window opened from a project view together with an id. Callers read and
 * write its public fields, and the view model reaches them through the window reference it
 * receives. Some of these fields are not set here, so callers must assign them themselves.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.Converters;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXiaJZMHS.xaml 的交互逻辑
    /// </summary>
    public partial class frmXiaJZMHS : RibbonWindow
    {
        CostItemViewModel vm;
        public ucGongChengView gongchengView = null;
        /// <summary>
        /// Stays null unless a caller assigns it. The constructor does not set this field or intLx.
        /// </summary>
        public CostItem DezcParent = null; 
        public int intYsid;
        public int intLx;
        public string StrNewPB = "";
        public DeRcjDetail pbmx = null;
        public frmXiaJZMHS(ucGongChengView _gongchengView, int _ysid)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
            intYsid = _ysid;
            StrNewPB = "";
            pbmx = null;
            // The gongcheng view and id are stored first, so the view model's constructor can
            // already read them.
            vm = new CostItemViewModel(this);
            this.DataContext = vm;
        }
    }
}
