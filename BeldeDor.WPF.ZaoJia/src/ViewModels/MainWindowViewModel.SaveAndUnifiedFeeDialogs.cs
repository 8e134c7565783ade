/*
 * Saves the active project and opens a set of modal dialogs that work on it. SaveFile(int) is the
 * menu-level entry point: it chooses a branch by the active project's file extension,
 * recalculates, shows a waiting splash and reports the result. The string-path SaveFile overload
 * does the writing: it can prompt for a path, serializes unit data through
 * GcOpenSave.SerializeDWGC and then the project through SerializeXmProject, updates path, title
 * and recent documents after a save-as, and calls RemoveStaleDataFile. While a save runs the
 * shared isSaving flag is set. Each Open*Dialog method first waits for the active unit's data to
 * load and recalculates, then shows its dialog owned by the main window.
 */
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class MainWindowViewModel : ModelBase
    {
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="issaveas">为1时另存为</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveFile(int issaveas)
        {
            // Only the value 1 means save-as. Any other value is a plain save to the project's
            // current path.
            if (issaveas == 1)
            {
                // Records the save-as request on the view model. This method sets the flag but
                // does not clear it.
                isSaveAsOneSuppressed = true;//是否为 另存为
            }

            try
            {

                if (GlobalZaoJia.gActiveXm != null)
                {
                    XmProject_Data olxm = GlobalZaoJia.gActiveXm;
                    if (olxm == null)
                    {
                        return;
                    }

                    // Set before the branches run. The finally block clears it on every exit,
                    // including early returns and exceptions.
                    isSaving = true;
                    // The upper-cased extension is compared by exact string equality with two
                    // looked-up strings. If it matches neither, nothing is saved, no message is
                    // shown, and the method just clears isSaving.
                    var fileExt = System.IO.Path.GetExtension(olxm.m_path).ToUpper();
                    if (fileExt == StringTable.StringLookup.GetString(144616))
                    {
                        if (issaveas == 1)
                        {
                            // The empty path makes the overload open a save dialog. It is called
                            // with istishi and issaveas true, so the overload shows its own
                            // success message. If the user cancels the dialog the overload returns
                            // true, so no error box appears here.
                            if (!SaveFile("", olxm, true, true, false, true))
                            {
                                MessageBox.Show(StringTable.StringLookup.GetString(81750), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                                isSaving = false;
                                return;
                            }
                        }
                        else
                        {//保存

                            // The project is recalculated here because the overload below gets
                            // isCal = false (its sixth argument). This call is therefore the only
                            // recalculation on this path.
                            CalGc(false, olxm, olxm.gActiveDwgc);
                            // The splash text is built around the project name passed through
                            // Left(20). The splash must be closed on both outcomes before a
                            // message box is shown.
                            WaitingDlg.InitSplasher(StringTable.StringLookup.GetString(144968) + GlobalZaoJia.gActiveXm.m_name.Left(20) + StringTable.StringLookup.GetString(142104), 10);
                            // Arguments: istishi, issaveas, isoldfile, isCal, isZdBf and isSdbf
                            // are false, and bolShowProcess is true. Because istishi is false,
                            // this method shows the result message itself.
                            if (SaveFile(olxm.m_path, olxm, false, false, false, false, false, false, true))
                            {
                                WaitingDlg.ExitSplasher();
                                MessageBox.Show(StringTable.StringLookup.GetString(14692), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                            }
                            else
                            {
                                WaitingDlg.ExitSplasher();
                                MessageBox.Show(StringTable.StringLookup.GetString(81750), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                                isSaving = false;
                                return;
                            }
                        }
                    }
                    else if (fileExt == StringTable.StringLookup.GetString(144632))
                    {
                        if (issaveas == 1)
                        {
                            if (!SaveFile("", olxm, true, true, false, true))
                            {
                                MessageBox.Show(StringTable.StringLookup.GetString(81750), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                                isSaving = false;
                                return;
                            }
                        }
                        else
                        {//保存


                            // When a unit is active, only that unit and the project file are
                            // written. Otherwise this branch behaves like the first extension
                            // branch.
                            if (GlobalZaoJia.gActiveXm.gActiveDwgc != null)
                            {
                                CalGc(false, olxm, olxm.gActiveDwgc);
                                WaitingDlg.InitSplasher(StringTable.StringLookup.GetString(144980), 10);
                                WaitingDlg.InitSplasher(StringTable.StringLookup.GetString(144968) + GlobalZaoJia.gActiveXm.m_name.Left(15) + StringTable.StringLookup.GetString(145014), 10);
                                // The active unit is passed as OnlySaveDwgc, which sends the
                                // overload into its single-unit path.
                                if (SaveFile(olxm.m_path, olxm, false, false, false, false, false, false, true, GlobalZaoJia.gActiveXm.gActiveDwgc))
                                {
                                    WaitingDlg.ExitSplasher();
                                    MessageBox.Show(StringTable.StringLookup.GetString(145036), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);

                                }
                                else
                                {
                                    WaitingDlg.ExitSplasher();
                                    MessageBox.Show(StringTable.StringLookup.GetString(81750), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                                    isSaving = false;
                                    return;
                                }
                            }
                            else
                            {
                                // gActiveDwgc is null in this branch, so CalGc receives a null
                                // unit.
                                CalGc(false, olxm, olxm.gActiveDwgc);
                                WaitingDlg.InitSplasher(StringTable.StringLookup.GetString(144968) + GlobalZaoJia.gActiveXm.m_name.Left(20) + StringTable.StringLookup.GetString(142104), 10);
                                if (SaveFile(olxm.m_path, olxm, false, false, false, false, false, false, true))
                                {
                                    WaitingDlg.ExitSplasher();
                                    MessageBox.Show(StringTable.StringLookup.GetString(14692), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                                }
                                else
                                {
                                    WaitingDlg.ExitSplasher();
                                    MessageBox.Show(StringTable.StringLookup.GetString(81750), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                                    isSaving = false;
                                    return;
                                }
                            }
                        }
                    }
                    isSaving = false;
                }
                else
                    MessageBox.Show(StringTable.StringLookup.GetString(144920));
            }
            catch (Exception ev)
            {
                // The exception message is shown between two looked-up strings. isSaving is still
                // cleared by finally.
                MessageBox.Show(StringTable.StringLookup.GetString(13214) + ev.Message + StringTable.StringLookup.GetString(145066), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }
            finally
            {
                isSaving = false;
            }

        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="StrFilePath">文件路径：为空时弹出保存对话框</param>
        /// <param name="xmprojectdata">项目对象</param>
        /// <param name="istishi">是否提示操作结果：true为提示</param>
        /// <param name="issaveas">是否另存为：true为另存为</param>
        /// <param name="isoldfile">true时用保存路径更新项目的路径和名称</param>
        /// <param name="isCal">是否要计算：true为计算</param>
        /// <param name="isZdBf">是否自动保存：true为自动保存</param>
        /// <param name="bolShowProcess">是否显示保存进度</param>
        /// <param name="OnlySaveDwgc">单独保存的单位工程：不为空时只保存该单位工程及项目文件</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SaveFile(string StrFilePath,XmProject_Data xmprojectdata,bool istishi = false, bool issaveas = false,bool isoldfile = false,bool isCal = true,bool isZdBf = false, bool isSdbf = false, bool bolShowProcess = false, ZaoJia_Property OnlySaveDwgc = null)
        {
            // A null project returns false before any dialog appears or any memory is cleared.
            if (xmprojectdata == null) return false;
            ClearMemory();

            // The dialog is created on every call but is shown only when the path is an empty
            // string.
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            if (StrFilePath == "")
            {
                dlg.InitialDirectory = GcFuctionHelper.GetSystemSavePath();

                // A project that is not IsXm is offered the single-unit extension GcFileExt; a
                // project that is IsXm gets XmFileExt. The filter text is built from looked-up
                // strings with the extension repeated.
                if (!xmprojectdata.IsXm)
                {
                    // On save-as the default file name has a looked-up prefix placed in front of
                    // the project name.
                    if (issaveas)
                        dlg.FileName = StringTable.StringLookup.GetString(145096) + xmprojectdata.m_name;//默认文件名
                    else
                        dlg.FileName = xmprojectdata.m_name;//默认文件名
                    dlg.Filter = StringTable.StringLookup.GetString(48932) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + StringTable.StringLookup.GetString(23454) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;//文件后缀列表
                    dlg.DefaultExt = StringTable.StringLookup.GetString(19244) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
                    dlg.FilterIndex = 1;
                    dlg.RestoreDirectory = true;
                }
                else
                {
                    if (issaveas)
                        dlg.FileName = StringTable.StringLookup.GetString(145096) + xmprojectdata.m_name;//默认文件名
                    else
                        dlg.FileName = xmprojectdata.m_name;//默认文件名
                    dlg.Filter = StringTable.StringLookup.GetString(48932) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + StringTable.StringLookup.GetString(23454) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt ?? "";//文件后缀列表
                    dlg.DefaultExt = StringTable.StringLookup.GetString(19244) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                    dlg.FilterIndex = 1;
                    dlg.RestoreDirectory = true;
                }
                

                // A cancelled dialog or an empty file name returns true. Nothing is written, and
                // callers treat the outcome as success.
                System.Nullable<bool> result = dlg.ShowDialog();
                if (result ==true && dlg.FileName != "")
                {
                    StrFilePath = dlg.FileName;
                }
                else
                {
                    return true;
                }
            }

            if (StrFilePath == "") return false;

            // When isoldfile is set, path and name are changed before serialization. They keep the
            // new values even if writing then fails.
            if (isoldfile)
            {
                xmprojectdata.m_path = StrFilePath;
                xmprojectdata.m_name = System.IO.Path.GetFileName(StrFilePath);
            }

            // isCal defaults to true. Callers that have already run CalGc pass false to avoid a
            // second calculation.
            if (isCal)
            {
                CalGc(false, xmprojectdata, xmprojectdata.gActiveDwgc);
            }
            //序列化造价对象到硬盘文件中

            if (xmprojectdata.IsXm)
            {
                // Partial save: only OnlySaveDwgc is written as a unit file, then the project file
                // is written from a temporarily rebuilt unit list.
                if (OnlySaveDwgc != null)
                {
                    // Auto-save (isZdBf) skips CheckDwgcZzj and passes false for the fourth
                    // SerializeDWGC argument.
                    if (!isZdBf) GcDataInitial.CheckDwgcZzj(OnlySaveDwgc);
                    if (!GcOpenSave.SerializeDWGC(xmprojectdata, OnlySaveDwgc, false, !isZdBf, true))
                    {
                        if (istishi)
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(145106), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                        }

                        return false;
                    }
                    // The selection in the project management view is captured if that view
                    // exists, so it can be assigned back after the list has been cleared and
                    // refilled.
                    ZaoJia_Property gc = null;
                    ucXMGLView ucXM = OperateView.GetUcXmglView(xmprojectdata);
                    if (ucXM != null)
                    {
                        gc = ucXM.vm.SelectedProject;
                    }
                    //至此单位工程文件已经保存,剩下保存项目文件
                    List<ZaoJia_Property> DwgcList = xmprojectdata.gGcList.ToList<ZaoJia_Property>();
                    ObservableCollection<ZaoJia_Property> gcList = new ObservableCollection<ZaoJia_Property>();
                    foreach (ZaoJia_Property olGc in DwgcList)
                    {
                        // Each other open unit that has a zjbf is replaced in the list by that
                        // zjbf. The unit just saved and any unit that is not open go in as they
                        // are. Example: [A open with zjbf A', B closed, C = OnlySaveDwgc] becomes
                        // [A', B, C].
                        if (olGc.IsDwgcOpen && olGc.zjbf != null && !olGc.Equals(OnlySaveDwgc))
                        {
                            gcList.Add(olGc.zjbf);
                        }
                        else
                        {
                            gcList.Add(olGc);
                        }
                    }
                    // The swap changes gGcList in place. UpdateDWGCZJ then recalculates from the
                    // swapped list so the project file is written with matching totals.
                    xmprojectdata.gGcList.Clear();
                    xmprojectdata.gGcList.AddRange(gcList);
                    xmprojectdata.cal.UpdateDWGCZJ();
                    // If this write fails, the original list and selection are put back before
                    // the method returns.
                    if (!GcOpenSave.SerializeXmProject(StrFilePath, xmprojectdata, isZdBf, isSdbf, bolShowProcess))
                    {
                        // On failure the snapshot taken before the swap is restored and
                        // recalculated before returning false.
                        xmprojectdata.gGcList.Clear();
                        xmprojectdata.gGcList.AddRange(DwgcList);
                        xmprojectdata.cal.UpdateDWGCZJ();
                        if (gc != null)
                        {
                            ucXM.vm.SelectedProject = gc;
                        }
                        if (istishi)
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(81750), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                        }
                        return false;
                    }
                    // The success path also restores the original list and recalculation, so the
                    // in-memory project matches its state before the swap.
                    xmprojectdata.gGcList.Clear();
                    xmprojectdata.gGcList.AddRange(DwgcList);
                    xmprojectdata.cal.UpdateDWGCZJ();
                    if (gc != null)
                    {
                        ucXM.vm.SelectedProject = gc;
                    }

                }
                else
                {
                    // Full project save: each item whose Lb is Item_dwgc and whose dwgc_data is
                    // not null is written, and all other items are skipped. The first failure
                    // returns false. Units already written stay written, and the project file is
                    // not written.
                    foreach (var item in xmprojectdata.gGcList)
                    {
                        if (item.Lb == PropertyLbs.Item_dwgc && item.dwgc_data != null)
                        {
                            if (!isZdBf) GcDataInitial.CheckDwgcZzj(item);
                            if (!GcOpenSave.SerializeDWGC(xmprojectdata, item, false, !isZdBf, !isZdBf))
                            {
                                if (istishi)
                                {
                                    MessageBox.Show(StringTable.StringLookup.GetString(145106), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                                }

                                return false;
                            }
                        }
                    }

                    // The project file is written only after every unit file has been written
                    // successfully.
                    if (!GcOpenSave.SerializeXmProject(StrFilePath, xmprojectdata, isZdBf, isSdbf, bolShowProcess))
                    {
                        if (istishi)
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(81750), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                        }

                        return false;
                    }
                }

            }
            else
            {
                // A single-unit file keeps its unit at index 2 of gGcList, so the list needs at
                // least three entries here.
                if (!isZdBf) GcDataInitial.CheckDwgcZzj(xmprojectdata.gGcList[2]);
                // Unlike the project branches, bolShowProcess is passed through to SerializeDWGC
                // here.
                if (!GcOpenSave.SerializeDWGC(xmprojectdata, xmprojectdata.gGcList[2], bolShowProcess, !isZdBf, !isZdBf))
                {
                    if (istishi)
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(145106), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    }

                    return false;
                }
                if (!GcOpenSave.SerializeXmProject(StrFilePath, xmprojectdata, isZdBf, isSdbf, bolShowProcess))
                {
                    if (istishi)
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(81750), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    }

                    return false;
                }
            }

            // An auto-save leaves the change flag set, so the project still counts as changed
            // until a save by the user.
            if (!isZdBf)
            {
                xmprojectdata.g_IsChange = false;
            }

            // On save-as, path and name are updated only after all writing has succeeded. The
            // window title and the recent-document list are then refreshed from the new path.
            if (issaveas == true)
            {
                xmprojectdata.m_path = StrFilePath;
                xmprojectdata.m_name = System.IO.Path.GetFileName(StrFilePath);
                SetApplicationName(xmprojectdata);

                DocumentReferenceGenerator.AddOneRecentDocumentManager(mainWindowView.recentDocumentManager, new Uri(xmprojectdata.m_path), false);

            }

            //移除数据目录下的同名文件
            RemoveStaleDataFile(StrFilePath, xmprojectdata.m_name);

            // Success is reported only when istishi is set. This happens after the stale data file
            // has been handled.
            if (istishi)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(14692), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }

            return true;

        }

        /// <summary>
        /// 设置主窗体Title
        /// </summary>
        /// <param name="xmpro"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetApplicationName(XmProject_Data xmpro)
        {
            // With a null project the title is just the version title and version. Otherwise it is
            // the file name, a looked-up separator, the directory, and another looked-up string,
            // followed by the version title and version.
            string titleName = string.Empty;
            titleName = GlobalZaoJia.gSet.Version.Title + GlobalZaoJia.gSet.Version.Version;
            if (xmpro != null)
            {
                titleName = System.IO.Path.GetFileName(xmpro.m_path) + StringTable.StringLookup.GetString(145128) + System.IO.Path.GetDirectoryName(xmpro.m_path) + StringTable.StringLookup.GetString(145136);

                titleName = titleName + GlobalZaoJia.gSet.Version.Title + GlobalZaoJia.gSet.Version.Version;
            }

            mainWindowView.ApplicationName = titleName;

        }

        /// <summary>
        /// 删除数据目录下的同名文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveStaleDataFile(string savedPath, string fileName)
        {
            try
            {
                // The candidate path is plain concatenation of the data directory, a looked-up
                // string and the file name. No separator is added beyond what those pieces
                // contain.
                string htemp = DirHelper.DataDir + StringTable.StringLookup.GetString(17392);
                htemp += fileName;
                // The file is deleted only if it exists and is not the file just saved. The
                // comparison is exact string equality, so different casing or separators count as
                // different paths.
                if (File.Exists(htemp) && savedPath != htemp)
                {
                    File.Delete(htemp);
                }
            }
            catch (Exception ev)
            {
                // Failures are only logged, so a problem here never changes the result of the
                // save.
                GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(145148) + ev.Message);
            }
        }

        /// <summary>
        /// Opens a modal dialog over the active project after loading the active unit's data and
        /// recalculating. The tab selection is reset before the dialog opens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenBatchEditDialog()
        {
            // Without an active project no dialog is shown.
            if (GlobalZaoJia.gActiveXm == null) return;

            // Order matters: data must be loaded before CalGc can calculate it, and both steps
            // finish before the dialog reads the project.
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            ResetXmTabSelection();
            frmXiangMuPLHSRCJ showzj = new frmXiangMuPLHSRCJ(GlobalZaoJia.gActiveXm);
            showzj.Owner = mainWindowView;
            // ShowDialog blocks until the dialog closes. Owner keeps it centred and modal over the
            // main window.
            showzj.ShowDialog();
        }
        /// <summary>
        /// Same sequence as OpenBatchEditDialog: load, recalculate, reset tab selection, then show
        /// a different modal dialog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenDgcMergeDialog()
        {
            if (GlobalZaoJia.gActiveXm == null) return;

            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            ResetXmTabSelection();
            frmDgcZhc showzj = new frmDgcZhc(GlobalZaoJia.gActiveXm);
            showzj.Owner = mainWindowView;
            showzj.ShowDialog();
        }


        /// <summary>
        /// Same load, recalculate and reset sequence, showing EstimateView for the active project.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenDgcDetailDialog()
        {
            if (GlobalZaoJia.gActiveXm == null) return;

            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            ResetXmTabSelection();
            EstimateView showzj = new EstimateView(GlobalZaoJia.gActiveXm);
            showzj.Owner = mainWindowView;
            showzj.ShowDialog();
        }

        /// <summary>
        /// Unlike the batch and merge dialogs, the unified-fee dialogs do not call
        /// ResetXmTabSelection before opening.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenUnifiedTxflDialog()
        {
            if (GlobalZaoJia.gActiveXm == null) return;
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            frmTongYiTXFL showzj = new frmTongYiTXFL(GlobalZaoJia.gActiveXm);
            showzj.Owner = mainWindowView;
            showzj.ShowDialog();
        }

        /// <summary>
        /// Same load and recalculate steps as OpenUnifiedTxflDialog, then shows TongYiXGCSFL.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenUnifiedCsflDialog()
        {
            if (GlobalZaoJia.gActiveXm == null) return;
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            TongYiXGCSFL showzj = new TongYiXGCSFL(GlobalZaoJia.gActiveXm);
            showzj.Owner = mainWindowView;
            showzj.ShowDialog();
        }

        /// <summary>
        /// Same load and recalculate steps without a tab reset, then shows frmTongYIXGGLFLR.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenUnifiedGlLrDialog()
        {
            if (GlobalZaoJia.gActiveXm == null) return;
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            frmTongYIXGGLFLR showzj = new frmTongYIXGGLFLR(GlobalZaoJia.gActiveXm);
            showzj.Owner = mainWindowView;
            showzj.ShowDialog();
        }

        /// <summary>
        /// Load, recalculate and reset the tab selection, then show frmDGCClhlxf modally over the
        /// main window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenDgcProcessingDialog()
        {
            if (GlobalZaoJia.gActiveXm == null) return;
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            ResetXmTabSelection();
            frmDGCClhlxf showzj = new frmDGCClhlxf(GlobalZaoJia.gActiveXm);
            showzj.Owner = mainWindowView;
            showzj.ShowDialog();
        }

       
    }
}
