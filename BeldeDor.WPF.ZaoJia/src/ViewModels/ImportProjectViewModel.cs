/*
 * Lets the user open a project or unit-work file, list the records of one of two kinds from it
 * (chosen by the window's m_intLx, 1 or 2) in a checkbox grid, and copy the checked ones as new
 * records into the current unit work. On Loaded the size of the target collection is stored in
 * m_count and the matching grid is shown. Each copy click appends blank records filled from the
 * checked rows, re-sorts the collection, recalculates and sets m_IsChange. When the window closes,
 * every record at index m_count or later is put into urdata and pushed as one undo/redo step.
 */
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Func;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ImportProjectViewModel : ModelBase
    {
        #region 变量
        /// <summary>
        /// The window whose controls and events are wired here; it also supplies the mode m_intLx
        /// and, through gongchengView, the unit work that receives the copied records.
        /// </summary>
        private ProjectPickWindow mView;
        /// <summary>
        /// Replaced by a new instance on every copy click that has checked rows, so Closing fills
        /// only the last one; it is still null until such a click, but m_IsChange is also still
        /// false then, so Closing never reads it.
        /// </summary>
        private UndoRedoData urdata;
        /// <summary>
        /// Becomes true only inside a copy loop, that is, only after at least one record was
        /// appended.
        /// </summary>
        private bool m_IsChange = false;
        /// <summary>
        /// Size of the target collection when the window loaded; Closing treats each index from
        /// here on as inserted. Example: 5 records at load, then 2 copied, gives 7, and Closing
        /// records indices 5 and 6.
        /// </summary>
        private int m_count = 0;

        private ObservableCollection<ZaoJia_GC_ZljeXZ> m_listZlje;
        private XmProject_Data m_activeXmData;
        private ObservableCollection<ZaoJia_GC_ZygczgXZ> m_listZygczgj;

        /// <summary>
        /// Rows of the first grid: each wrapper pairs an IsSel checkbox flag with a record from the
        /// loaded file.
        /// </summary>
        public ObservableCollection<ZaoJia_GC_ZljeXZ> ListZlje
        {
            get => m_listZlje;
            set
            {
                if (m_listZlje != value)
                {
                    m_listZlje = value;
                    OnPropertyChanged("ListZlje");
                }
            }
        }
        /// <summary>
        /// Rows of the second grid, built the same way as ListZlje but for gDicZygczg records.
        /// </summary>
        public ObservableCollection<ZaoJia_GC_ZygczgXZ> ZygczgItems
        {
            get => m_listZygczgj;
            set
            {
                if (m_listZygczgj != value)
                {
                    m_listZygczgj = value;
                    OnPropertyChanged("ListZygczgj");
                }
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Wires every window event; the grids stay empty until a file is picked with btn_Wgc.
        /// </summary>
        public ImportProjectViewModel(ProjectPickWindow _jswgc)
        {
             mView = _jswgc;
             // Captured once here; its cal object performs the recalculation after each copy.
             m_activeXmData = GlobalZaoJia.gActiveXm;
            mView.dg_zlje.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            mView.dg_zygczgj.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            ListZlje = new ObservableCollection<ZaoJia_GC_ZljeXZ>();
            // BindableCollection derives from ObservableCollection, so it fits this property's
            // type.
            ZygczgItems = new BindableCollection<ZaoJia_GC_ZygczgXZ>();
            // The mode is read when the window loads; if m_intLx is neither 1 nor 2, the title and
            // visibility stay unchanged and m_count stays 0.
            mView.Loaded += (a, b) =>
            {
                if (mView.m_intLx == 1)//载量基础
                {
                    m_count = mView.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicZlje.Count;

                    mView.ApplicationName = "载量基础匹配方式";
                    mView.dg_zlje.Visibility = System.Windows.Visibility.Visible;
                    mView.dg_zygczgj.Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (mView.m_intLx == 2)//专业工程暂估价
                {
                    m_count = mView.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicZygczg.Count;

                    mView.ApplicationName = "专业工程暂估价";
                    mView.dg_zlje.Visibility = System.Windows.Visibility.Collapsed;
                    mView.dg_zygczgj.Visibility = System.Windows.Visibility.Visible;
                }

            };
            //关闭窗体保存数据
            mView.Closing += (a, b) =>
            {
                try
                {
                    // Nothing is written to undo/redo unless a copy click actually appended
                    // records.
                    if (m_IsChange)
                    {                       
                        if (mView.m_intLx == 1)//载量基础
                        {      

                            // Walks from the load-time count to the current end, so records from
                            // several copy clicks end up in one undo step.
                            for (int i = m_count; i < mView.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicZlje.Count; i++)
                            {
                                ZaoJia_GC_Zlje zlje = mView.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicZlje[i];
                                urdata.AddData(zlje, Operate.Insert);
                            }                                
                            // The state is saved only after all inserted records are added, then
                            // the whole set is registered with its description text.
                            urdata.SaveNewState();
                            mView.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(urdata, "增加载量基础匹配计算",
                                    "", HuanSuan.DataToWork);
                        }
                        else if (mView.m_intLx == 2)
                        {

                            for (int i = m_count; i < mView.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicZygczg.Count; i++)
                            {
                                ZaoJia_GC_Zygczg zygczg = mView.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicZygczg[i];
                                urdata.AddData(zygczg, Operate.Insert);
                            }
                            urdata.SaveNewState();
                            mView.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(urdata, "插入专业工程暂估价",
                                    "", HuanSuan.DataToWork);
                        }
                    }
                }
                catch (Exception) { }
            };
            //复制为新
            mView.btn_FuZh.Click += (a, b) =>
            {
                try
                {
                    if (mView.m_intLx == 1)//载量基础
                    {
                        // With no checked row the click returns before urdata is replaced or
                        // anything is recalculated.
                        if (ListZlje.ToList().Where(p => p.IsSel).ToList().Count < 1) return;
                        QtxmFunctions func = new QtxmFunctions();
                        urdata = new UndoRedoData();
                        foreach (var item in ListZlje.ToList().Where(p => p.IsSel).ToList())
                        {
                            // The record starts from the blank template, so Items, Sjxh, Xh and
                            // Xmlb keep their template values and only the six fields below come
                            // from the source row.
                            ZaoJia_GC_Zlje item_zlje = SetValue_Zlje();
                            item_zlje.Mc = item.Zlje.Mc;
                            item_zlje.Dw = item.Zlje.Dw;
                            item_zlje.Jsgs = item.Zlje.Jsgs;
                            item_zlje.Fl = item.Zlje.Fl;
                            item_zlje.Bz = item.Zlje.Bz;
                            item_zlje.Je = item.Zlje.Je;

                            mView.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicZlje.Add(item_zlje);
                            // Re-sorted after each append, so positions in the collection can
                            // change between additions.
                            func.SortZlje(mView.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicZlje);

                            m_IsChange = true;
                        }
                        // Recalculation runs once after the loop rather than once per record; this
                        // branch passes 1 and the second mode passes 4.
                        m_activeXmData.cal.CalQtxmSwitch(mView.gongchengView.vm.Dwgc_property.GcGuid, 1);
                        mView.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    }
                    else if (mView.m_intLx == 2)//专业工程暂估价
                    {
                        if (ZygczgItems.ToList().Where(p => p.IsSel).ToList().Count < 1) return;
                        QtxmFunctions func = new QtxmFunctions();
                        urdata = new UndoRedoData();
                        // Same flow as the first mode, but five fields are copied and there is no
                        // Dw or Fl.
                        foreach (var item in ZygczgItems.ToList().Where(p => p.IsSel).ToList())
                        {
                            ZaoJia_GC_Zygczg item_zygczg = SetValue_Zygczg();
                            item_zygczg.Mc = item.Zygczgj.Mc;
                            item_zygczg.Gcnr = item.Zygczgj.Gcnr;
                            item_zygczg.Jsgs = item.Zygczgj.Jsgs;
                            item_zygczg.Bz = item.Zygczgj.Bz;
                            item_zygczg.Je = item.Zygczgj.Je;

                            mView.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicZygczg.Add(item_zygczg);
                            func.SortZygczg(mView.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicZygczg);

                            m_IsChange = true;
                        }
                        m_activeXmData.cal.CalQtxmSwitch(mView.gongchengView.vm.Dwgc_property.GcGuid, 4);
                        mView.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    }
                }
                catch (Exception) { }
            };
            //退出
            mView.btn_Exit.Click += (a, b) =>
            {
                mView.Close();
            };
            //清除选择
            mView.btn_Qx.Click += (a, b) =>
            {
                try
                {
                    if (mView.m_intLx == 1)//载量基础
                    {
                        if (ListZlje.Count < 1) return;
                        // Only rows highlighted in the grid are unchecked; checked rows outside
                        // the highlight keep their flag.
                        foreach (ZaoJia_GC_ZljeXZ item in mView.dg_zlje.SelectedItems)
                        {
                            item.IsSel = false;
                        }
                    }
                    else if (mView.m_intLx == 2)//专业工程暂估价
                    {
                        if (ZygczgItems.Count < 1) return;
                        foreach (ZaoJia_GC_ZygczgXZ item in mView.dg_zygczgj.SelectedItems)
                        {
                            item.IsSel = false;
                        }
                    }
                }
                catch (Exception) { }
            };
            //选择选中行
            mView.btn_Xz.Click += (a, b) =>
            {
                if (mView.m_intLx == 1)//载量基础
                {
                    // A negative row means nothing is highlighted, so there is nothing to check.
                    if(mView.dg_zlje.Selection.Row<0) return;
                    foreach (ZaoJia_GC_ZljeXZ item in mView.dg_zlje.SelectedItems)
                    {
                        item.IsSel = true;
                    }
                }
                else if (mView.m_intLx == 2)//专业工程暂估价
                {
                    if (mView.dg_zygczgj.Selection.Row < 0) return;
                    foreach (ZaoJia_GC_ZygczgXZ item in mView.dg_zygczgj.SelectedItems)
                    {
                        item.IsSel = true;
                    }
                }
            };
            //只读
            mView.dg_zlje.BeginningEdit += (a, b) =>
            {
                // Cancels editing in every column except the one bound to IsSel, which leaves the
                // grid read-only apart from the checkbox; the bounds checks skip events that fall
                // outside the row or column range.
                C1.WPF.FlexGrid.C1FlexGrid flex = a as C1.WPF.FlexGrid.C1FlexGrid;
                if (b.Row < flex.Rows.Count && b.Row >= 0)
                {
                    if (b.Column < flex.Columns.Count && b.Column >= 0)
                    {
                        string bindName = flex.Columns[b.Column].BoundPropertyName;
                        if (bindName != "IsSel")//若是双击选择和不选择这一列，不影响其编辑性。
                        {
                            b.Cancel = true;
                        }
                    }
                }
            };
            // Same read-only rule for the second grid.
            mView.dg_zygczgj.BeginningEdit += (a, b) =>
            {
                C1.WPF.FlexGrid.C1FlexGrid flex = a as C1.WPF.FlexGrid.C1FlexGrid;
                if (b.Row < flex.Rows.Count && b.Row >= 0)
                {
                    if (b.Column < flex.Columns.Count && b.Column >= 0)
                    {
                        string bindName = flex.Columns[b.Column].BoundPropertyName;
                        if (bindName != "IsSel")//若是双击选择和不选择这一列，不影响其编辑性。
                        {
                            b.Cancel = true;
                        }
                    }
                }
            };
            //载入文件
            mView.btn_Wgc.Click += (a, b) =>
            {
                try
                {
                    Microsoft.Win32.OpenFileDialog openFileDialog;
                    openFileDialog = new Microsoft.Win32.OpenFileDialog();
                    openFileDialog.FileName = "";
                    // A single filter entry that accepts both the unit-work and the project file
                    // extensions from the settings.
                    openFileDialog.Filter = "ZaoJia Files(*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt
                        + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                    openFileDialog.FilterIndex = 2;
                    openFileDialog.RestoreDirectory = true;
                    openFileDialog.ShowDialog();
                    // The dialog result is not checked; an empty FileName is what marks a
                    // cancelled dialog.
                    if (openFileDialog.FileName == "") return;
                    //项目文件数据
                    XmProject_Data xmdata = null;
                    //单位工程数据
                    ZaoJia_Property dwgcdata = null;
                    //获取文件类型
                    var xms = GlobalZaoJia.LstXm.FirstOrDefault(p => p.m_path == openFileDialog.FileName);

                    if (xms != null)
                        xmdata = xms;
                    else
                    {
                        // If deserialization returns false, an information message is shown and
                        // loading stops.
                        if (!GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref xmdata, false, true, false))
                        {
                            MessageBox.Show("该文件已打开，请先将载量基础数据保存到该项目在载入，谢谢！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }

                    // For a project file the user picks one unit work in a dialog; an empty guid
                    // means no choice was made.
                    if (xmdata.IsXm)
                    {
                        frmXuanZeXMDWGC frmxzdwgc = new frmXuanZeXMDWGC(xmdata, 1);
                        frmxzdwgc.Owner = mView;
                        frmxzdwgc.ShowDialog();
                        if (string.IsNullOrEmpty(frmxzdwgc.strGcGuid)) return;
                        dwgcdata = xmdata.gGcList.FirstOrDefault(p => p.GcGuid == frmxzdwgc.strGcGuid);
                        if (dwgcdata == null) return;

                        // A null dwgc_data means the unit work's body is not loaded yet;
                        // DeserializeDWGC fills it, and a failure ends the load without a message.
                        if (dwgcdata.dwgc_data == null)
                        {
                            if (!GcOpenSave.DeserializeDWGC(dwgcdata, false, false, true))
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Files that are not projects always take the entry at index 2 of gGcList.
                        dwgcdata = xmdata.gGcList[2];
                        if (dwgcdata.dwgc_data == null)
                        {
                            if (!GcOpenSave.DeserializeDWGC(dwgcdata, false, false, true))
                            {
                                return;
                            }
                        }

                    }
                    // Only a unit work that was found and loaded fills the grid, and the label
                    // then shows the file path.
                    if (dwgcdata != null)
                    {
                        GetShuJu(dwgcdata);
                        mView.txt_Wgc.Content = "文件路径："+ xmdata.m_path;
                    }
                }
                catch (Exception ex)
                {
                    // Any error during the load is reported with the exception's message and
                    // leaves the grids as they were.
                    MessageBox.Show("打开预制件出错：" + ex.Message + "\n\n请检查预制件是否正确，谢谢！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            };
        }
        #endregion

        #region Methods

        //载入被选择的那一条记录
        private void GetShuJu(ZaoJia_Property dwgcdata)
        {
            try
            {
                if (mView.m_intLx == 1)//载量基础
                {
                    if (ListZlje != null) ListZlje.Clear();
                    foreach (ZaoJia_GC_Zlje item in dwgcdata.dwgc_data.gQtxm.gDicZlje)
                    {
                        ZaoJia_GC_ZljeXZ list = new ZaoJia_GC_ZljeXZ();
                        list.IsSel = false;
                        list.Zlje = item;
                        ListZlje.Add(list);
                    }
                    if (mView.dg_zlje.Rows.Count > 0)
                    {
                        // When rows exist, the first row is selected at column 2, so btn_Xz has a
                        // selection to work with right away.
                        mView.dg_zlje.Select(0, 2);//选择某行
                    }
                }
                else if (mView.m_intLx == 2)//专业工程暂估价
                {
                    // The second mode rebuilds ZygczgItems from gDicZygczg in the same way.
                    if (ZygczgItems != null) ZygczgItems.Clear();
                    foreach (ZaoJia_GC_Zygczg item in dwgcdata.dwgc_data.gQtxm.gDicZygczg)
                    {
                        ZaoJia_GC_ZygczgXZ list = new ZaoJia_GC_ZygczgXZ();
                        list.IsSel = false;
                        list.Zygczgj = item;
                        ZygczgItems.Add(list);
                    }
                    if (mView.dg_zygczgj.Rows.Count > 0)
                    {
                        mView.dg_zygczgj.Select(0, 2);//选择某行
                    }
                }
            }
            catch (Exception) { }

        }

        //返回预制件组织结构类
        public ZaoJia_GC_Zygczg SetValue_Zygczg()
        {
            // Builds a blank record of the second kind with an empty child list, zero amount and
            // Xmlb 2; the copy button then overwrites the content fields.
            ZaoJia_GC_Zygczg item_zygczg = new ZaoJia_GC_Zygczg
            {
                Items = new System.Collections.Generic.List<ZaoJia_GC_Zygczg>(),
                Sjxh = 0,
                Xh = "",
                Mc = "",
                Gcnr = "",
                Jsgs = "",
                Bz = "",
                Je = 0,
                Xmlb = 2
            };
            return item_zygczg;
        }
        //返回预制件组织结构类
        public ZaoJia_GC_Zlje SetValue_Zlje()
        {
            // Builds a blank record of the first kind; unlike the other template it also sets Dw
            // and starts Fl at 100, both of which the copy button overwrites from the source row.
            ZaoJia_GC_Zlje item_zlje = new ZaoJia_GC_Zlje
            {
                Items = new System.Collections.Generic.List<ZaoJia_GC_Zlje>(),
                Sjxh = 0,
                Xh = "",
                Mc = "",
                Dw = "",
                Jsgs = "",
                Fl = 100,
                Bz = "",
                Je = 0,
                Xmlb = 2
            };
            return item_zlje;
        }
        #endregion
    }
}
