/*
 * A window that shows project items in the FlexGrid dg_xm and keeps the checkboxes in step across
 * levels. The constructor stores the project data and builds the view model, passing it this
 * window. It then picks a selection style: mode 1 uses cell ranges, and mode 2 uses row ranges,
 * shows two extra buttons and shows the checkbox column. CheckBox_Click reads the grid's selected
 * row and copies the checkbox state down the hierarchy, using the Lb level of that row's
 * ZaoJiaProperty.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXuanZeXMDWGC.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanZeXMDWGC
    {
        /// <summary>
        /// Assigned before the view model is created, so it is already set when the window is
        /// passed to the view model.
        /// </summary>
        public XmProject_Data XmProjectData;
        public string strGcGuid = string.Empty;

        public frmXuanZeXMDWGC(XmProject_Data _XmProjectData, int _Intlx = 1)
        {
            InitializeComponent();
            XmProjectData = _XmProjectData;
            // Created after InitializeComponent, so the window it receives already has its
            // controls.
            vm = new frmXuanZeXMDWGCViewModel(this);
            dg_xm.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            m_IntXZStyle = _Intlx;
            // Only mode 2 changes the defaults; any other value keeps cell-range selection with
            // the buttons and checkbox column as declared in XAML.
            if (_Intlx == 2)
            {
                dg_xm.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
                btn_Quyu.Visibility = System.Windows.Visibility.Visible;
                btn_Quxiao.Visibility = System.Windows.Visibility.Visible;
                dg_xm.Columns["cbColumn"].Visible = true;
            }
            m_bolOk = false;
            // Set last, so bindings resolve against the finished view model.
            this.DataContext = vm;
        }

        public frmXuanZeXMDWGCViewModel vm;
        public int m_IntXZStyle = 1;

        public bool m_bolOk = false;

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (dg_xm.Selection.Row < 0) return;
            // The row comes from the grid's current selection, not from the checkbox that raised
            // the event.
            ZaoJia_Property_Xz obj = dg_xm.Rows[dg_xm.Selection.Row].DataItem as ZaoJia_Property_Xz;
            if (obj == null) return;
            if (obj.ZaoJiaProperty.Lb == 3) return; ///如果为工程则没有全部选的选项
            CheckBox cb = sender as CheckBox;
            if (cb == null) return;
            // Level 1: every entry in vm.gcList takes the checkbox state. A null (indeterminate)
            // IsChecked counts as false.
            if (obj.ZaoJiaProperty.Lb == 1)
            {
                foreach (ZaoJia_Property_Xz item in vm.gcList)
                {
                    item.IsSelected = (cb.IsChecked == true);

                }
            }
            // Level 2: each child in Items is matched with == to an entry in gcList. Children with
            // no matching entry are skipped.
            if (obj.ZaoJiaProperty.Lb == 2)//模块
            {
                foreach (ZaoJia_Property item in obj.ZaoJiaProperty.Items)
                {
                    ZaoJia_Property_Xz mkObj = vm.gcList.FirstOrDefault(h => h.ZaoJiaProperty == item);
                    if (mkObj != null)
                    {
                        mkObj.IsSelected = (cb.IsChecked == true);
                    }

                }
            }
        }
    }
}
