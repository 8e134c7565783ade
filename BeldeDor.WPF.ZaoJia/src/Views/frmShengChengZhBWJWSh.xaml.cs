/*
 * Stores the given project and creates its view model with the window itself as argument. The view
 * model is set as the DataContext, so bindings resolve against it. Exit simply closes the window.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Stimulsoft.Base;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ConvertData;
using System.Data.OleDb;

namespace BeldeDor.WPF.ZaoJia.Views
{
	public partial class frmShengChengZhBWJWSh : RibbonWindow
	{
        public XmProject_Data XmProject = null;
        public frmShengChengZhBWJWShViewModel vm;

		public frmShengChengZhBWJWSh(XmProject_Data _XmProject)
		{
			InitializeComponent();
			// Insert code required on object creation below this point.
            XmProject = _XmProject;
            // XmProject is set first, so the view model can read it from the window it receives.
            vm = new frmShengChengZhBWJWShViewModel(this);
            this.DataContext = vm;
		}

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
	}
}
