/*
 * Keeps a list of unit projects taken from one or more project files, shown in the view's tree
 * grid, and lets the user add or remove them. AddFile picks a file, rejects a path already listed,
 * reuses a project already loaded in GlobalZaoJia.LstXm or parses it from disk, and checks it
 * against the first listed entry. LoadProjectItems then wraps each open unit project in a
 * ZaoJia_PropertyXz row. DeleteFile removes the selected rows, and both add and delete end by
 * calling RebuildRcjLists. ResetProject clears the list and reloads it from the view's own
 * project.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.GcDatas;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class CostTreeViewModel : ModelBase
    {
        #region Fields


        #endregion Fields

        #region Properties

        /// <summary>
        /// 人材机类型集合
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListRg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return pendingItems; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Compared by reference, so assigning the same collection raises no notice;
                // changes inside the collection are announced by ObservableCollection itself.
                if (pendingItems != value)
                {
                    pendingItems = value;
                    OnPropertyChanged("ListRg");
                }
            }
        }
        /// <summary>
        /// 人材机类型集合
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListCl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return clItemsCache; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (clItemsCache != value)
                {
                    clItemsCache = value;
                    OnPropertyChanged("ListCl");
                }
            }
        }
        /// <summary>
        /// 人材机类型集合
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListJx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return jxItemsCache; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (jxItemsCache != value)
                {
                    jxItemsCache = value;
                    OnPropertyChanged("ListJx");
                }
            }
        }
        /// <summary>
        /// 人材机类型集合
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListJxCl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return jxClItemsCache; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (jxClItemsCache != value)
                {
                    jxClItemsCache = value;
                    OnPropertyChanged("ListJxCl");
                }
            }
        }
        /// <summary>
        /// 当前项目列表
        /// </summary>        
        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return projectTreeCache; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (projectTreeCache != value)
                {
                    projectTreeCache = value;
                    OnPropertyChanged("ListXmtree");
                }
            }
        }

        #endregion Properties
        /// <summary>
        /// 删除单位工程
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteFile()
        {
            try
            {
                // Ends quietly, without the confirm box, when the list is empty or the grid has no
                // selected row (Row below 0).
                if (ListXmtree.Count < 1)
                    return;
                if (view.fgXMTree.Selection.Row < 0)
                    return;
                if (System.Windows.MessageBox.Show("确定删除所选工程？", "提示", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                {
                    return;
                }
                // Copies the selection into a separate list first, so the removal loop does not
                // enumerate the grid's selection while the collection bound to it is changing.
                List<ZaoJia_PropertyXz> deltempGclist = view.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(x => x).ToList();
                foreach (ZaoJia_PropertyXz delone in deltempGclist)
                {
                    ListXmtree.Remove(delone);
                }
                // Runs only after all selected rows are gone, so the lists are rebuilt once from
                // what is left.
                RebuildRcjLists();
            }
            catch (Exception ex)
            {
                // Any exception is only reported; rows removed before the failure stay removed.
                System.Windows.MessageBox.Show("删除选中单位工程时出错：" + ex.Message + "！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }

        }
        /// <summary>
        /// 添加单位工程
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddFile()
        {
            try
            {
                var dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.FileName = "";
                // Builds a filter of the form "description (*.a;*.b)|*.a;*.b", so both extensions
                // from the global settings appear together under one filter entry.
                dlg.Filter = "项目文件 (*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                dlg.RestoreDirectory = true;
                if (dlg.ShowDialog() == true)
                {
                    string strpath = dlg.FileName;
                    if (strpath == "")
                        return;
                    // Duplicate detection is an exact string match on the path, so the same file
                    // reached through a differently written path string is not caught.
                    foreach (ZaoJia_PropertyXz x in ListXmtree)
                    {
                        if (x.Xmpro.m_path == strpath)
                        {
                            System.Windows.MessageBox.Show("已经存在“" + x.Xmpro.m_path + "”！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            return;
                        }
                    }
                    //检索已经加载项目中是否有项目
                    XmProject_Data tempxmpro = null;
                    // A project already loaded elsewhere is reused as the same object, so the file
                    // is not parsed a second time.
                    XmProject_Data tempPro = GlobalZaoJia.LstXm.FirstOrDefault(x => x.m_path == strpath);
                    if (tempPro != null)
                        tempxmpro = tempPro;
                    else
                    {
                        // Parses the file only when it was not found above; on failure a message
                        // is shown and nothing is added.
                        if (!GcOpenSave.DeserializeXmProject(strpath, ref tempxmpro, false, true, false))
                        {
                            System.Windows.MessageBox.Show("文件解析失败！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            return;
                        }
                    }

                    // The first row's project is the reference, so the check runs only once at
                    // least one row exists; if it fails, the method returns without adding
                    // anything.
                    if (ListXmtree.Count > 0)
                    {
                        if (!GcFuctionHelper.CheckFileSameInfo(ListXmtree[0].Xmpro, tempxmpro))
                        {
                            return;
                        }
                    }
                    LoadProjectItems(tempxmpro);
                    // Forces the grid to redraw with the new rows before the lists are rebuilt.
                    view.fgXMTree.Invalidate();
                    RebuildRcjLists();

                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("添加项目时出错：" + ex.Message + "！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// 加载工程数据
        /// </summary>
        /// <param name="newxmpro"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadProjectItems(XmProject_Data newxmpro)
        {
            // A null project adds nothing, which also covers ResetProject when the view has no
            // project.
            if (newxmpro == null) return;
            // Only unit projects flagged as open become rows; closed ones are skipped entirely.
            List<ZaoJia_Property> tempwjgclistnews = newxmpro.gGcList.Where(p => p.IsDwgcOpen).ToList();
            foreach (ZaoJia_Property newgc in tempwjgclistnews)
            {
                // Repeats the open flag from the filter; the deciding test is that dwgc_data
                // exists. Units without it still get a row but skip the backup and serialization
                // steps.
                if (newgc.IsDwgcOpen && newgc.dwgc_data != null)
                {
                    // Creates the byte backup when it is missing, so the restore step below has
                    // data to copy from.
                    if (newgc.zjbf == null || newgc.zjbf.serbyte_dwgc_data == null)
                    {
                        GcDataInitial.GcPropertyBf(newgc);
                    }
                    if (newgc.ur != null)
                    {
                        newgc.ur.Clear();
                    }
                    // Runs after the undo data in ur has been cleared.
                    GcOpenSave.SerializeDWGC(newxmpro, newgc, false, false, true);
                }
                ZaoJia_PropertyXz oneXz = new ZaoJia_PropertyXz();
                oneXz.UnitProject = newgc;
                oneXz.IsSelected = true;
                oneXz.Xmpro = newxmpro;
                // Holds a clone of the unit project (called with false) rather than the unit
                // itself, so edits made through the row start from a copy.
                oneXz.CurrentProperty = oneXz.UnitProject.Clone(false);
                ListXmtree.Add(oneXz);
                if (newgc.IsDwgcOpen && newgc.dwgc_data != null)
                {
                    // Runs after the row is added, copying the backed-up cost summary data back
                    // into the unit project.
                    if (newgc.zjbf != null && newgc.zjbf.serbyte_dwgc_data != null)
                    {
                        //将费用汇总数据还原
                        GcDataInitial.GcByteDataCopy(newgc.zjbf, newgc, false);
                    }
                }
            }
        }

        /// <summary>
        /// 刷新工程
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetProject()
        {

            // Drops every row, including rows from other added files, before reloading only the
            // view's current project; RebuildRcjLists is not called here.
            ListXmtree.Clear();
            //添加当前选中项目
            LoadProjectItems(view.xmpro);
        }

    }
}
