/*
 * Partial view-model members that back the undo/redo controls, run budget calculations, open modal
 * dialogs, and persist the ribbon and theme settings. Setting `redo` copies the undo and redo
 * stacks from the active unit project's `ur` history into bindable collections. The calculation
 * entry points first commit any pending edit in `GlobalZaoJia.ActiveFlexGrid` and
 * `ActivePropertyGrid`, then unload the open project form before calling the project's `cal`
 * engine. `CalculateXmProject` and `PrintReport` load the data of closed unit projects as needed
 * and dispose of it afterwards, so memory is only held for open ones.
 */
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Extensions;
using ActiproSoftware.Windows.Themes;
using Caliburn.Micro;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using Stimulsoft.Report;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class MainWindowViewModel : ModelBase
    {
        /// <summary>
        /// Wraps the `renameCommands` field without raising change notification; the `redo` setter
        /// raises it explicitly after replacing the list.
        /// </summary>
        public ObservableCollection<CmdNamaChange> ListUndo
        {
            get { return renameCommands; }
            set { renameCommands = value; }
        }
        public ObservableCollection<CmdNamaChange> ListRedo
        {
            get { return redoList; }
            set { redoList = value; }
        }
        /// <summary>
        /// The getter is true only when a history exists and its redo stack has at least one entry.
        /// The setter ignores the assigned value and acts as a refresh trigger for the history and
        /// both lists.
        /// </summary>
        public bool redo
        {
            get
            {
                if (UndoRedoHistory != null && UndoRedoHistory._RedoStack.Count > 0)
                    return true;
                else
                    return false;
            }
            set
            {
                // With no active project or no active unit project the history is cleared, but
                // `ListUndo` and `ListRedo` keep whatever they held before.
                if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
                    UndoRedoHistory = null;
                else
                {
                    UndoRedoHistory = GlobalZaoJia.gActiveXm.gActiveDwgc.ur;

                    // Each stack is snapshotted into a new collection, so later pushes to the
                    // stacks are not reflected until `redo` is set again; a null `ur` gives null
                    // lists.
                    ObservableCollection<CmdNamaChange> list1 = UndoRedoHistory == null ? null : UndoRedoHistory._UndoStack.ToObservableCollection<CmdNamaChange>();
                    ListUndo = list1;
                    ObservableCollection<CmdNamaChange> list2 = UndoRedoHistory == null ? null : UndoRedoHistory._RedoStack.ToObservableCollection<CmdNamaChange>();
                    ListRedo = list2;

                    OnPropertyChanged(nameof(ListUndo));
                    OnPropertyChanged(nameof(ListRedo));
                }

                // Raised in both branches so that anything bound to `redo` re-reads the getter.
                OnPropertyChanged(nameof(redo));
            }
        }

        /// <summary>
        /// Requires `UndoRedoHistory` to have been assigned by the `redo` setter, since the undo
        /// stack is enumerated without a null check; each entry's `back` is blanked before the
        /// drop-down shows.
        /// </summary>
        private void OnUndoPreview(object sender, ActiproSoftware.Windows.CancelRoutedEventArgs e)
        {
            // The setter stores this text in `labelText`, which the getter wraps with a prefix and
            // suffix.
            undotxt= "取消上次操作";
            foreach (CmdNamaChange item in UndoRedoHistory._UndoStack)
            {
                item.back = "";
            }
        }
        private void OnRedoPreview(object sender, ActiproSoftware.Windows.CancelRoutedEventArgs e)
        {
            redotxt = "取消上次操作";
            foreach (CmdNamaChange item in UndoRedoHistory._RedoStack)
            {
                item.back = "";
            }
        }
        /// <summary>
        /// `undotxt` and `redotxt` share `labelText`, so setting either changes what both getters
        /// return, though only the property being set raises a notification.
        /// </summary>
        public string undotxt
        {
            get
            {
                return "撤销" + labelText + "操作";
            }
            set { labelText = value; OnPropertyChanged(nameof(undotxt)); }
        }
        public string redotxt
        {
            get { return "恢复" + labelText + "操作";}
            set { labelText = value; OnPropertyChanged(nameof(redotxt)); }
        }

        /// <summary>
        /// 计算施工预算
        /// </summary>
        public void CalGc(bool needTishi = false,XmProject_Data calXm = null , ZaoJia_Property calDwgc = null)
        {
            // Returns at once when `calXm` is null. A null `calDwgc` skips the full calculation
            // but still runs the pass over `gGcList` below.
            try
            {
                if (calXm == null) return;
                //计算界面为其他界面
                if (GlobalZaoJia.ActiveFlexGrid != null)
                {
                    //完成编辑
                    GlobalZaoJia.ActiveFlexGrid.FinishEditing();

                }
                //完成属性界面编辑
                if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
                {
                    // Focusing the property grid is what this code relies on to end its in-place
                    // edit; the flag is cleared so later calls skip this step.
                    GlobalZaoJia.ActivePropertyGrid.Focus();
                    GlobalZaoJia.PropertyGridEditing = false;
                }
                ucGongChengView ucGC = null;
                if (calXm.m_dwgcpage != null)
                {
                    ucGC = calXm.m_dwgcpage as ucGongChengView;
                    if (ucGC != null && ucGC.vm != null && ucGC.vm.Dwgc_property != null)
                    {
                        // Unloads the currently selected tab of the project view before the
                        // calculation runs; a missing `Dwgc_property` is only logged.
                        ucGC.vm.UnLoadForm(ucGC.Tab_GC.SelectedIndex);
                    }
                    else if (ucGC != null && ucGC.vm != null && ucGC.vm.Dwgc_property == null)
                        GlobalZaoJia.WriteLog("计算施工预算有误，未打开工程界面");
                    else
                    {
                        if (ucGC != null)
                            GlobalZaoJia.WriteLog("未知");
                    }

                }
                if (calDwgc != null)
                {
                    // The full calculation runs only when the unit project's `gDicIsCal` flag is
                    // set; `needTishi` is passed through and the second argument is false.
                    if (calDwgc.dwgc_data.gDicIsCal)
                    {
                        calXm.cal.CalAll(calDwgc.GcGuid, false, needTishi);
                    }
                }

                //施工废料
                var res = calXm.gGcList.Where(x => x.GetValue("YJ_GC_IGN") != null).Where(x => x.GetValue("YJ_ZJ_IGN") != null);

                // Only entries with both `YJ_GC_IGN` and `YJ_ZJ_IGN` values and with their data
                // open get `CalGcxxSwitch`.
                foreach (var item in res.Where(x => x.IsDwgcOpen))
                {
                    calXm.cal.CalGcxxSwitch(item.GcGuid);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown and logged but not rethrown, so a caller such as
                // `PrintReport` carries on to open the report.
                ExpMessageBox.Show(mainWindowView, "操作有误，" + ex.Message + "   该操作将不会保存!", "系统提示", MessageBoxButton.OK, MessageBoxImage.Information, true);
                GlobalZaoJia.WriteLog("计算施工预算有误  " + ex.Message);
            }
        }

        /// <summary>
        /// 计算当前工程
        /// </summary>
        public void CalculateProject()
        {
            // Does nothing without an active project and an active unit project. Unlike the other
            // calculation methods it has no try/catch, so exceptions reach the caller.
            if (GlobalZaoJia.gActiveXm != null)
            {
                //计算界面为其他界面
                if (GlobalZaoJia.ActiveFlexGrid != null)
                {
                    //完成编辑
                    GlobalZaoJia.ActiveFlexGrid.FinishEditing();

                }
                //完成属性界面编辑
                if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
                {
                    GlobalZaoJia.ActivePropertyGrid.Focus();
                    GlobalZaoJia.PropertyGridEditing = false;
                }
                if (GlobalZaoJia.gActiveXm.gActiveDwgc != null)
                {
                    ucGongChengView ucGC = null;
                    if (GlobalZaoJia.gActiveXm.m_dwgcpage != null)
                    {
                        ucGC = GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView;
                        if (ucGC != null)
                        {
                            ucGC.vm.UnLoadForm(ucGC.Tab_GC.SelectedIndex);
                        }
                    }

                    // Calculates only the active unit project with both flags true, then reloads
                    // the form with `LoadFormGc` so the view shows the recomputed values.
                    GlobalZaoJia.gActiveXm.cal.CalAll(GlobalZaoJia.gActiveXm.gActiveDwgc.GcGuid, true, true);

                    if (ucGC != null)
                    {
                        ucGC.vm.LoadFormGc();
                    }
                    // Refreshes the status pane after the active project's figures change.
                    UpdateStatusPane();
                }
            }
        }
        /// <summary>
        /// 计算全部项目
        /// </summary>
        public void CalculateXmProject()
        {
            // Calculates every GC and FY unit project of the active project in turn. It drives a
            // progress splash from 10% upward, and any exception is shown in a message box.
            try
            {
                if (GlobalZaoJia.gActiveXm != null)
                {
                    //计算界面为其他界面
                    if (GlobalZaoJia.ActiveFlexGrid != null)
                    {
                        //完成编辑
                        GlobalZaoJia.ActiveFlexGrid.FinishEditing();

                    }
                    //完成属性界面编辑
                    if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
                    {
                        GlobalZaoJia.ActivePropertyGrid.Focus();
                        GlobalZaoJia.PropertyGridEditing = false;
                    }
                    ResetXmTabSelection();
                    //进度条
                    double InAmount = 0;
                    double DQPercent = 10; //当前百分比
                    double CountN = 0;//工程数量
                    // Counts only GC and FY entries. When there are none the method returns before
                    // the splash opens, although the `finally` block still calls `ExitSplasher`.
                    CountN = GlobalZaoJia.gActiveXm.gGcList.Count(x => (x.gc_dwg_type == ZjDataType.GC
                                || x.gc_dwg_type == ZjDataType.FY));
                    if (CountN == 0) return;
                    WaitingDlg.InitSplasher("正在计算系统预算", 10, false);
                    // 86 points of progress are split evenly and rounded to a whole number with a
                    // minimum of 1. For 3 projects 28.67 becomes 29, giving 39, 68 and 97. For 200
                    // projects 0.43 rounds to 0 and is raised to 1.
                    InAmount = 86 / CountN;
                    // `Math.Round` on a decimal rounds halves to even by default; for 4 projects
                    // 21.5 becomes 22.
                    InAmount = double.Parse(Math.Round(decimal.Parse(InAmount.ToString()), 0).ToString());
                    if (InAmount < 1) InAmount = 1;


                    // The flag is set for the loop only when the active project is an `IsXm`
                    // project, and it is reset after the loop.
                    if (GlobalZaoJia.gActiveXm.IsXm) GlobalZaoJia.gActiveXm.cal.g_BolAddTSInfo = true;
                    foreach (ZaoJia_Property D in GlobalZaoJia.gActiveXm.gGcList.Where(x => (x.gc_dwg_type == ZjDataType.GC
                                || x.gc_dwg_type == ZjDataType.FY)))
                    {
                        if (D.dwgc_data == null)
                        {
                            // If a closed unit project cannot be deserialized the whole run stops.
                            // The remaining projects stay uncalculated and `ReleaseMemory` is
                            // skipped.
                            if (!GcOpenSave.DeserializeDWGC(D, false, false, true)) return;

                        }
                        GlobalZaoJia.gActiveXm.cal.CalAll(D.GcGuid, false, false);
                        // A closed unit project is serialized back after calculation and its data
                        // disposed and nulled. This keeps at most one closed project loaded at a
                        // time.
                        if (!D.IsDwgcOpen)
                        {
                            GcOpenSave.SerializeDWGC(GlobalZaoJia.gActiveXm, D, false, false, true);
                            if (D.dwgc_data != null) D.dwgc_data.Dispose();
                            D.dwgc_data = null;
                        }

                        //改变进度条
                        DQPercent = DQPercent + InAmount;
                        // Progress values of 100 or more are not sent to the splash.
                        if (DQPercent >= 100)
                        {
                        }
                        else WaitingDlg.SetProgress(DQPercent);


                    }
                    GlobalZaoJia.gActiveXm.cal.g_BolAddTSInfo = false;
                    GcFuctionHelper.ReleaseMemory(false);
                }
            }
            catch (Exception ex)
            {
                ExpMessageBox.Show(mainWindowView, "操作有误，" + ex.Message + "   该操作将不会保存!", "系统提示", MessageBoxButton.OK, MessageBoxImage.Information, true);

            }
            finally
            {
                // Runs on success, early return and failure alike, so the splash is always asked
                // to close.
                WaitingDlg.ExitSplasher();
            }
        }
        /// <summary>
        /// 新建单位工程
        /// </summary>
        public void NewDw()
        {
            // Opens the new unit project dialog modally, owned by the main window.
            NewDwgcView newdw = new NewDwgcView(mainWindowView, null);
            newdw.Owner = this.mainWindowView;
            newdw.ShowDialog();
        }
        /// <summary>
        /// 新建项目
        /// </summary>
        public void NewXm()
        {

            // A new project starts from the template file in the data directory; if it cannot be
            // deserialized nothing is shown.
            string newPath = DirHelper.DataDir + @"NewTemplate.ceddf";
            XmProject_Data pro = null;
            if (!GcOpenSave.DeserializeXmProject(newPath, ref pro, true, true, false))
                return;
            // Clearing the path marks the loaded template as a new, unsaved project.
            pro.m_path = "";
            if (pro.gGcList.Any(x => x.ParentId != Guid.Empty))
            {
                // Entries with a non-empty `ParentId` are removed, so only top-level entries of
                // the template reach the dialog.
                pro.gGcList.RemoveAll(x => x.ParentId != Guid.Empty);
            }
            NewXmView newdw = new NewXmView(mainWindowView, pro);
            newdw.Owner = this.mainWindowView;
            newdw.ShowDialog();
        }
        /// <summary>
        /// 打开导入备份界面
        /// </summary>
        public void OpenBackupFile()
        {
            
            ImportBackupView ImportBackup = new ImportBackupView(mainWindowView);
            ImportBackup.Owner = this.mainWindowView;
            ImportBackup.ShowDialog();
        }

        /// <summary>
        /// 报表函数
        /// </summary>
        public void PrintReport()
        {
            // Without an active project the user is told to open or create one first.
            if (GlobalZaoJia.gActiveXm == null)
            {
                System.Windows.MessageBox.Show("请先打开或新建一个项目", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;

            }
            ////计算界面为其他界面
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                //完成编辑
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();

            }
            //完成属性界面编辑
            if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
            {
                GlobalZaoJia.ActivePropertyGrid.Focus();
                GlobalZaoJia.PropertyGridEditing = false;
            }
            // Waits for the active project's data to load before calculating, so `CalGc` works on
            // complete data.
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            CalGc(false,GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            ReportView repo = new ReportView();
            repo.Owner = this.mainWindowView;
            repo.ShowInTaskbar = false;
            // Modal, so the cleanup below runs only after the report window closes.
            repo.ShowDialog();

            ////还原非打开工程为占位工程
            foreach (ZaoJia_Property item in GlobalZaoJia.gActiveXm.gGcList.Where(x => !(x.gc_dwg_type > ZjDataType.DZZJXX
               && x.gc_dwg_type < ZjDataType.LAMPBASE)))
            {
                // For entries outside the open range between `DZZJXX` and `LAMPBASE`, data loaded
                // for the report is disposed unless the unit project is open, returning them to
                // placeholders.
                if (!item.IsDwgcOpen)
                {
                    if (item.dwgc_data != null)
                    {
                        item.dwgc_data.Dispose();
                        item.dwgc_data = null;
                    }
                }
            }
            GcFuctionHelper.ReleaseMemory(false);
            // Sets the application-wide backup flag after printing.
            App.g_IsDoBackUp = true;

        }

        /// <summary>
        /// 显示帮助向导
        /// </summary>
        public void ShowGuide()
        {
            GuideWindowView view = new GuideWindowView();
            view.Owner = this.mainWindowView;
            view.ShowDialog();
        }

        #region 选项设置

        /// <summary>
        /// 选项设置
        /// </summary>
        /// <param name="id"></param>
        public void Click_Settings(int id)
        {
            // The id is passed to the settings dialog, which is shown modally over the main
            // window.
            SettingsView set = new SettingsView(id);
            set.Owner = this.mainWindowView;
            set.ShowDialog();
        }


        #endregion


        #region 是否显示功能区
        /// <summary>
        /// 是否显示功能区
        /// </summary>
        public bool MinimizedRibbon
        {
            get
            {
                // Inverted mapping: the property is true when the stored `IsRibbonMin` is false,
                // and the setter stores the negation.
                return !GlobalZaoJia.gSet.UserDef.Basic.IsRibbonMin;
            }
            set
            {
                GlobalZaoJia.gSet.UserDef.Basic.IsRibbonMin = !value;
                // Persists only the `IsRibbonMin` key instead of the whole settings file.
                BeldeDor.WPF.ZaoJia.Models.Settings.getInstance().SaveConfigUserDefBasicSingle("IsRibbonMin");
                OnPropertyChanged(nameof(MinimizedRibbon));
            }
        }
        #endregion


        #region 主题设置
        /// <summary>
        /// 设置主题色彩
        /// </summary>
        /// <param name="theme"></param>
        public void SetTheme(string theme)
        {
            // Null and any unrecognized name both fall back to Office2013; "Metro" maps to
            // `Metro2013`.
            if (theme == null)
            {
                ThemeManager.CurrentTheme = ThemeName.Office2013.ToString();
            }
            else
            {
                switch (theme)
                {
                    case "Metro":
                        ThemeManager.CurrentTheme = ThemeName.Metro2013.ToString();
                        break;
                    case "Office2013LightGray":
                        ThemeManager.CurrentTheme = ThemeName.Office2013LightGray.ToString();
                        break;
                    case "Office2013Silver":
                        ThemeManager.CurrentTheme = ThemeName.Office2013Silver.ToString();
                        break;
                    case "Office2013Dark":
                        ThemeManager.CurrentTheme = ThemeName.Office2013Dark.ToString();
                        break;
                    default:
                        ThemeManager.CurrentTheme = ThemeName.Office2013.ToString();
                        break;
                }
            }
            // The theme actually applied is stored and saved, so an unknown name is persisted as
            // Office2013.
            GlobalZaoJia.gSet.UserDef.Basic.Theme = ThemeManager.CurrentTheme;
            bool isSuc = BeldeDor.WPF.ZaoJia.Models.Settings.getInstance().SaveConfigUserDefBasicSingle("Theme");
        }
        #endregion


        #region 恢复默认设置文件
        /// <summary>
        /// 恢复默认设置文件
        /// </summary>
        public void btnHuiFForm()
        {
            // Each reset step has its own empty catch, so a failure in one does not stop the
            // other. The success message is shown either way; the outer catch only logs what is
            // thrown outside them.
            try
            {

                try
                {

                    RegEditHelper reg = new RegEditHelper(GlobalZaoJia.gSet.Version.Title);
                    // Deletes registry data under a key named by the version title.
                    reg.DeleteRegist("");


                }
                catch { }
                try
                {
                    // Removes the saved settings file from the shared directory; a missing or
                    // locked file is ignored.
                    File.Delete(DirHelper.GongYongDir + @"pass.ceset");
                }
                catch { }

                MessageBox.Show("初始化成功，请重启软件！", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("hufuState  " + ex.Message);

            }
        }
        #endregion

    }
}
