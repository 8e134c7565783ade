/*
 * Builds a ribbon window that binds to a frmShengChengWJTBWJViewModel. The constructor creates the
 * view model from the window and the _strDiQu string. The window keeps the project data and a
 * flag, and holds two static path strings.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    ///     frmShengChengWJTBWJ.xaml 的交互逻辑
    /// </summary>
    public partial class frmShengChengWJTBWJ: RibbonWindow
    {
        public frmShengChengWJTBWJViewModel vm;

        public XmProject_Data XmProject;


        /// <summary>
        /// Being static, these two paths are shared by every instance of this window rather than
        /// held per window.
        /// </summary>
        public static string m_strZbTempPath = string.Empty;

        public static string m_strZbPath = string.Empty;

        /// <summary>
        /// Set from the optional constructor argument, so it stays false when a caller omits it.
        /// </summary>
        public bool m_bolKzj = false;

        private string _dq = string.Empty;

        public frmShengChengWJTBWJ(XmProject_Data _XmProject, string _strDiQu, bool _bolKzj = false)
        {
            InitializeComponent();
            this.XmProject = _XmProject;

            this.m_bolKzj = _bolKzj;

            this._dq = _strDiQu;

            // DataContext is set only after the view model exists, so bindings resolve against it.
            vm = new frmShengChengWJTBWJViewModel(this, this._dq);

            base.DataContext = vm;
        }



    }
}
