/*
 * Lets the user pick a project entry from the list in the owning window's XmProjectData.gGcList.
 * The constructor wraps each entry in a ZaoJia_Property_Xz that starts unselected and fills gcList
 * with them. It also wires the window's two buttons: one marks the grid's selected rows, the other
 * clears every mark. BtnOk_Click and BtnCance_Click report the outcome back through the window's
 * strGcGuid and m_bolOk fields and then close it.
 */
using System;
using System.Data.SQLite;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using Caliburn.Micro;
using ActiproSoftware.Ribbon;
using ActiproSoftware.Ribbon.Controls;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// View model bound to one frmXuanZeXMDWGC window, which it reads from and writes results into
    /// directly.
    /// </summary>
    public class frmXuanZeXMDWGCViewModel : ModelBase, IDisposable
    {
        #region

        //--一般变量
        public frmXuanZeXMDWGC FrmXuanZeXmdwgc;
        /// <summary>
        /// Backing field for gcList; replacing it through the property raises a change
        /// notification.
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> _gcList;

        #endregion

        /// <summary>
        /// 父窗口对象
        /// </summary>
        /// <param name="_FrmXuanZeXmdwgc"></param>
        public frmXuanZeXMDWGCViewModel(frmXuanZeXMDWGC _FrmXuanZeXmdwgc)
        {
            this.FrmXuanZeXmdwgc = _FrmXuanZeXmdwgc; 

            // The collection must exist before XianshiXmTree runs, because that method only adds
            // to it.
            this.gcList = new ObservableCollection<ZaoJia_Property_Xz>();
            

            /*添加按钮事件*/
            FrmXuanZeXmdwgc.btn_Quyu.Click += Btn_Quyu_Click;
            FrmXuanZeXmdwgc.btn_Quxiao.Click += Btn_Quxiao_Click;

            XianshiXmTree();
        }

        #region Properites 
        public ObservableCollection<ZaoJia_Property_Xz> gcList
        {
            get { return _gcList; }
            set
            {
                if (_gcList != value)
                {
                    _gcList = value;
                    OnPropertyChanged("gcList");
                }
            }
        }


       

        #endregion
        
        #region IDisposable 成员

        public void Dispose()
        {
        }

        #endregion


        #region 数据库操作

        public void XianshiXmTree()
        {
            // Each source entry gets its own wrapper, so gcList keeps the source order and count.
            foreach (ZaoJia_Property gc in FrmXuanZeXmdwgc.XmProjectData.gGcList)
            {
                ZaoJia_Property_Xz m = new ZaoJia_Property_Xz();
                m.IsSelected = false;
                m.ZaoJiaProperty = gc;

                gcList.Add(m);
            }
        }


        #endregion



        #region 事件


        private void Btn_Quxiao_Click(object sender, RoutedEventArgs e)
        {
            // Clears the mark on every wrapper, not only on the rows selected in the grid.
            foreach (ZaoJia_Property_Xz xz in gcList)
            {
                xz.IsSelected = false;
            }
        }

        private void Btn_Quyu_Click(object sender, RoutedEventArgs e)
        {
            // Only rows currently selected in dg_xm are marked; marks set earlier stay as they
            // are.
            foreach (ZaoJia_Property_Xz xz in FrmXuanZeXmdwgc.dg_xm.SelectedItems)
            {
                xz.IsSelected = true;
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void BtnCance_Click()
        {
            // Clearing the GUID without setting m_bolOk leaves the window in its not-confirmed
            // state.
            FrmXuanZeXmdwgc.strGcGuid = "";
            FrmXuanZeXmdwgc.Close();
        }


        /// <summary>
        /// 确定
        /// </summary>
        public void BtnOk_Click()
        {
            // Only mode 1 needs a current row; any other mode confirms and closes without choosing
            // a GUID.
            if (this.FrmXuanZeXmdwgc.m_IntXZStyle == 1)
            {
                // No current row means the window stays open.
                if (FrmXuanZeXmdwgc.dg_xm.Selection.Row < 0) return;
                ZaoJia_Property_Xz row = (FrmXuanZeXmdwgc.dg_xm.Rows[FrmXuanZeXmdwgc.dg_xm.Selection.Row].DataItem as ZaoJia_Property_Xz);
                if(row==null)return ;
                else
                {
                    // Rows with Lb 1 or 2 are rejected with a notice and the window stays open;
                    // any other Lb value is accepted.
                    if (row.ZaoJiaProperty.Lb == 1)
                    {
                        MessageBox.Show("【A】列表－选择工程项目Lb=1表示为列表选择记录！", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    if (row.ZaoJiaProperty.Lb == 2)
                    {
                        MessageBox.Show("【B】定额－选择工程项目Lb=2表示为列表选择记录！", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    FrmXuanZeXmdwgc.strGcGuid = row.ZaoJiaProperty.GcGuid;
                }
            }

            // Reached in mode 1 only after a GUID was stored, or directly in any other mode.
            FrmXuanZeXmdwgc.m_bolOk = true;
            FrmXuanZeXmdwgc.Close();
        }


        #endregion
    }
}
