/*
 * Builds a ribbon window that binds to a frmShengChengHFZhBWJWShViewModel. The constructor creates
 * the view model from the window and the _strDiQu string. The window holds the project data and
 * closes itself on cancel.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    ///     frmShengChengHFZhBWJWSh.xaml 的交互逻辑
    /// </summary>
    public partial class frmShengChengHFZhBWJWSh: RibbonWindow
    {
        public XmProject_Data XmProject;

        public frmShengChengHFZhBWJWShViewModel vm;

        private string _dq = string.Empty;

        public frmShengChengHFZhBWJWSh(XmProject_Data _XmProject, string _strDiQu)
        {
            InitializeComponent();
            this.XmProject = _XmProject;

            this._dq = _strDiQu;

            // XmProject is assigned above, so a view model that reads it through this window
            // reference sees it set.
            vm = new frmShengChengHFZhBWJWShViewModel(this, this._dq);

            base.DataContext = vm;
        }

  

        /// <summary>
        /// Closes the window directly, without going through the view model.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
