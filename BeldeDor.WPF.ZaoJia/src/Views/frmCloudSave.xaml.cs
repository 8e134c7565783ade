/*
 * Sets up the cloud save window, stores the main window and the current project, and binds a
 * frmCloudSaveViewModel that receives this window.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// View interaction logic for the frmCloudSave class.
    /// </summary>
    public partial class frmCloudSave : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        public BeldeDor.WPF.ZaoJia.ViewModels.frmCloudSaveViewModel Vm = null;
        public BeldeDor.WPF.ZaoJia.Views.MainWindowView main = null;
        public XmProject_Data xmpro = null;
        public frmCloudSave(MainWindowView _main, XmProject_Data _xmpro)
        {
            InitializeComponent();
            main = _main;
            xmpro = _xmpro;
            // Without a project there is nothing current to save, so that button stays disabled.
            if (xmpro == null)
                btnSaveDqgc.IsEnabled = false;
            Vm = new ViewModels.frmCloudSaveViewModel(this);
            this.DataContext = Vm;

        }
    }
}
