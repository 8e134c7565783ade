/*
 * Builds the window around a project and a flag, then creates its view model with the window
 * itself as argument. The view model becomes the binding source, so it can read XmProject and
 * m_bolKzj from the window. The two static path fields are shared by all instances and are not set
 * here.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmShengChengTBWJWSh : RibbonWindow
    {
        public frmShengChengTBWJWShViewModel vm;
        public XmProject_Data XmProject;
        public static string m_strZbTempPath = string.Empty;
        public static string m_strZbPath = string.Empty;
        public bool m_bolKzj = false;

        public frmShengChengTBWJWSh(XmProject_Data _XmProject, bool _bolKzj = false)
        {
            InitializeComponent();
            // Insert code required on object creation below this point.
            XmProject = _XmProject;
            m_bolKzj = _bolKzj;

            // XmProject and m_bolKzj are assigned before this line, so they are already set when
            // the view model is constructed.
            vm = new frmShengChengTBWJWShViewModel(this);
            this.DataContext = vm;
        }
    }
}
