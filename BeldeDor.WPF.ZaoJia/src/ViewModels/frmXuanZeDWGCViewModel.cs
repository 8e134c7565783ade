/*
 * Drives a dialog for choosing items whose Lb equals ZJ_DWGC. The constructor attaches handlers to
 * the view's grid, load, close and button events. On load, readdata fills ListXmtree from the
 * dialog's own project (xmpro). The browse button adds entries from a chosen file, reusing a
 * project already open in GlobalZaoJia.LstXm or otherwise deserializing it. Select-all,
 * select-range and clear only change IsSelected; OK copies each selected entry's UnitProject into
 * the view's SelectedProperties and closes, and closing writes the two name text boxes back.
 */
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using C1.WPF.FlexGrid;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmXuanZeDWGCViewModel : ModelBase
    {
        /// <summary>
        /// The view this model drives; every handler reads and writes its controls and fields
        /// directly.
        /// </summary>
        frmXuanZeDWGC m_FrmX;

        private ObservableCollection<ZaoJia_PropertyXz> listXmtree;

        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            get { return listXmtree; }
            set
            {
                // Notification is raised only when a different collection instance is assigned,
                // not when items are added or removed.
                if (listXmtree != value)
                {
                    listXmtree = value;
                    OnPropertyChanged("ListXmtree");
                }
            }
        }

        public frmXuanZeDWGCViewModel(frmXuanZeDWGC _xzdwgc)
        {
            m_FrmX = _xzdwgc;
            // RowRange selection lets the user select a block of rows, which btn_Quyu_Click then
            // reads from SelectedItems.
            m_FrmX.fgXMTree.SetFgDefault(SelectionMode.RowRange);
            ListXmtree = new ObservableCollection<ZaoJia_PropertyXz>();
            m_FrmX.Loaded += new RoutedEventHandler(M_FrmX_Loaded);
            m_FrmX.btn_All.Click += new RoutedEventHandler(btn_All_Click);
            m_FrmX.btn_Quyu.Click += new RoutedEventHandler(btn_Quyu_Click);
            m_FrmX.btn_Quxiao.Click += new RoutedEventHandler(btn_Quxiao_Click);
            m_FrmX.btn_Ok.Click += new RoutedEventHandler(btn_Ok_Click);
            m_FrmX.btn_Liulan.Click += new RoutedEventHandler(btn_Liulan_Click);
            m_FrmX.Closing += M_FrmX_Closing;
        }

        private void M_FrmX_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_FrmX.m_strDXMC = m_FrmX.txt_DXGCMC.Text;
            m_FrmX.m_strXmmc = m_FrmX.txt_XMMC.Text;
            // Runs on every close, including after OK, so an edited txt_XMMC text is stored as the
            // ZJ_GC "Mc" value of gGcList[0].
            m_FrmX.xmpro.gGcList[0].SetValue("Mc", CL_Property.ZJ_GC, m_FrmX.m_strXmmc);
        }

        private void btn_Liulan_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.FileName = "";
                openFileDialog.Filter = "工程文件或项目文件（*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*"
                    + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "）|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*"
                    + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "";
                openFileDialog.FilterIndex = 2;
                openFileDialog.RestoreDirectory = true;
                openFileDialog.ShowDialog();
                // A cancelled dialog leaves FileName empty, so nothing is read.
                if (openFileDialog.FileName == "")
                    return;

                // 1.如是以打开的文件，则不再打开
                XmProject_Data proDataCopy = null;
                // A file already open is matched by path and its in-memory project is used instead
                // of reading the file again.
                var openXm = GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == openFileDialog.FileName);
                if (openXm != null)
                    proDataCopy = openXm;
                else
                {
                    // 2.若是未打开的，读取文件
                    if (!GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref proDataCopy, false, true, false))
                    {
                        MessageBox.Show("文件类型错误！请选择正确的文件（.jmzj或者.xmzj）", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }

                // For a project file, each ZJ_DWGC item is added as selected unless an entry's
                // UnitProject already equals it under ==.
                if (proDataCopy.IsXm)
                {
                    foreach (var item in proDataCopy.gGcList)
                    {
                        if (item.Lb == (int)CL_GcType.ZJ_DWGC && !ListXmtree.Any(h => h.UnitProject == item))
                        {
                            ZaoJia_PropertyXz zzp = new ZaoJia_PropertyXz();
                            zzp.UnitProject = item;
                            zzp.IsSelected = true;
                            // Xmpro is set to the dialog's own project, not the project the item
                            // came from; ItemName is not set on this path.
                            zzp.Xmpro = m_FrmX.xmpro;
                            ListXmtree.Add(zzp);
                        }
                    }
                }
                else
                {
                    // For a non-project file, the item at index 2 is taken; a list shorter than
                    // three items throws and is reported by the catch below.
                    if (ListXmtree.Any(h => h.UnitProject == proDataCopy.gGcList[2]))
                        return;
                    ZaoJia_PropertyXz zzp = new ZaoJia_PropertyXz();
                    zzp.UnitProject = proDataCopy.gGcList[2];
                    zzp.IsSelected = true;
                    zzp.Xmpro = m_FrmX.xmpro;
                    ListXmtree.Add(zzp);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取数据失败：" + ex.Message + "\r\n请选择正确的文件（.jmzj或者.xmzj）", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        void btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            // Only checked entries are passed on, in list order.
            foreach (var item in ListXmtree.Where(h => h.IsSelected == true))
            {
                ZaoJia_Property zp = new ZaoJia_Property();
                zp = item.UnitProject;
                m_FrmX.SelectedProperties.Add(zp);
            }
            m_FrmX.Close();
        }

        void btn_Quxiao_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in ListXmtree)
            {
                // Unchecks every entry; the grid selection itself is left as is.
                item.IsSelected = false;
            }
        }

        void btn_Quyu_Click(object sender, RoutedEventArgs e)
        {
            // Each selected grid row is cast to ZaoJia_PropertyXz and checked; entries outside the
            // selection keep their current state.
            foreach (ZaoJia_PropertyXz item in m_FrmX.fgXMTree.SelectedItems)
            {
                item.IsSelected = true;
            }
        }

        void btn_All_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in ListXmtree)
            {
                item.IsSelected = true;
            }
        }

        void M_FrmX_Loaded(object sender, RoutedEventArgs e)
        {
            //需要显示当前工程的单位工程树
            m_FrmX.txt_XMMC.Text = m_FrmX.xmpro.gGcList[0].Mc;
            // First throws if the project has no ZJ_DXGC item, and this handler has no try block.
            m_FrmX.txt_DXGCMC.Text = m_FrmX.xmpro.gGcList.First(h => h.Lb == (int)CL_GcType.ZJ_DXGC).Mc;

            readdata();
        }
        /// <summary>
        /// 读取树形控件数据
        /// </summary>
        void readdata()
        {
            try
            {
                m_FrmX.Cursor = System.Windows.Input.Cursors.Wait;
                // Clearing first keeps a repeated load from duplicating entries.
                ListXmtree.Clear();
                string strDxmc = "";
                foreach (var item in m_FrmX.xmpro.gGcList)
                {
                    if (item.Lb == (int)CL_GcType.ZJ_DXGC)
                        strDxmc = item.Mc;
                    if (item.Lb == (int)CL_GcType.ZJ_DWGC)
                    {
                        ZaoJia_PropertyXz zzp = new ZaoJia_PropertyXz();
                        // strDxmc holds the name of the latest ZJ_DXGC item seen earlier in the
                        // list. For [root, ZJ_DXGC "A", ZJ_DWGC "x", ZJ_DWGC "y"], both entries
                        // get ItemName "A"; a ZJ_DWGC item before any ZJ_DXGC keeps its own Mc.
                        zzp.ItemName = strDxmc == "" ? item.Mc : strDxmc;
                        zzp.UnitProject = item;
                        zzp.IsSelected = true;
                        zzp.Xmpro = m_FrmX.xmpro;
                        ListXmtree.Add(zzp);
                    }
                }
                m_FrmX.Cursor = System.Windows.Input.Cursors.Arrow;
            }
            catch (Exception)
            {
                // On failure the cursor is restored and the list keeps whatever entries were added
                // before the exception.
                m_FrmX.Cursor = System.Windows.Input.Cursors.Arrow;
                return;
            }
        }
    }
}
