/*
 * Drives one main window's document lifecycle: opening project files into docked pages, periodic
 * backup of the open projects, and saving them all. The constructor wires window and dock-site
 * events and creates a disabled thread-pool timer. ConfigureBackupTimer arms that timer from the
 * user's save settings and re-runs whenever those settings raise BackUpEve. Each tick of
 * BackupOpenDocuments prunes old copies through UpdateBackup and then writes a new one through
 * SaveFile. OpenFile either reuses this window or creates a new one, deserializes the chosen file
 * into an XmProject_Data, builds its tab and document window, and registers the project in
 * GlobalZaoJia.LstXm, which is also how repeat opens of the same path are detected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ActiproSoftware.Windows.Controls.Docking;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Microsoft.Win32;
using System.Threading;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using ActiproSoftware.Windows.Media;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Views.Main;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows.Controls;
using ActiproSoftware.Text.Implementation;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class MainWindowViewModel : ModelBase
    {
        /// <summary>
        /// Folder of the file last picked in the open dialog, taken as the text before the final
        /// backslash of the chosen path.
        /// </summary>
        private String lastOpenDirectory = null;    // 上次打开的目录

        MainWindowView mainWindowView;

        public XMPageView XMView;

        public UndoRedo UndoRedoHistory;

        String labelText;
        /// <summary>
        /// Created disabled in the constructor; its callback runs on a thread-pool thread, so every
        /// access to the view from the callback goes through the Dispatcher.
        /// </summary>
        private System.Threading.Timer backupTimer = null;

        /// <summary>
        /// Only assigned in ConfigureBackupTimer, which the constructor calls before the timer can
        /// fire, so every backup tick and UpdateBackup sees a set value.
        /// </summary>
        String backupDirectory;

        /// <summary>
        /// isSaving is true while SaveAllFile runs and is passed into SaveFile by both saving and
        /// backups; isSaveAsOneSuppressed makes the next SaveFileAsOne call do nothing except clear
        /// the flag.
        /// </summary>
        private bool isSaving, isSaveAsOneSuppressed = false;

        private ObservableCollection<CmdNamaChange> renameCommands;

        private ObservableCollection<CmdNamaChange> redoList;

        public MainWindowViewModel(MainWindowView mainWindowView)  
        {
            // All state is reset here because each opened project beyond the first gets its own
            // window and its own view model.
            lastOpenDirectory = null;
            isSaving = false;
            isSaveAsOneSuppressed = false;
            this.mainWindowView = mainWindowView;

            // 跟随最近活动窗口，置于最高层
            this.mainWindowView.Activated += new EventHandler(OnActiveDocumentChanged);
            this.mainWindowView.MouseEnter += new MouseEventHandler(OnMainWindowMouseEnter);
            this.mainWindowView.dockSite.WindowActivated += new EventHandler<DockingWindowEventArgs>(OnDockingWindowActivated);
            this.mainWindowView.dockSite.WindowClosing += new EventHandler<DockingWindowEventArgs>(OnDocumentWindowClosing);

            this.mainWindowView.dockSite.WindowClosed += new EventHandler<DockingWindowEventArgs>(OnDocumentWindowClosed);
            this.mainWindowView.PreviewKeyDown += new KeyEventHandler(HandleShortcutKeys);
            // A due time of -1 creates the timer stopped; the empty string is the state object
            // handed to BackupOpenDocuments.
            backupTimer = new System.Threading.Timer(new TimerCallback(BackupOpenDocuments), "", -1, 0);
            ConfigureBackupTimer();
            // Changing the backup settings re-arms or stops this window's timer without a restart.
            GlobalZaoJia.gSet.UserDef.Save.BackUpEve += ConfigureBackupTimer;

            // The undo/redo function table is static, so it is created once and shared by every
            // window's view model.
            if (UndoRedo.m_fun == null)
            {
                UndoRedo.m_fun = new UnReFunctions();
            }

            EnableAllButtons();

            mainWindowView.txtVersion.Content = GlobalZaoJia.gSet.Version.Version;
        }

        #region 跟随最最近活动窗口，置于最上层
        private void OnMainWindowMouseEnter(object sender, MouseEventArgs e)
        {
            // Whenever the mouse enters this window, its native handle becomes the global current
            // main-window handle.
            GlobalZaoJia.CurrentMainWindowHandle = new WindowInteropHelper(mainWindowView).Handle;
        }
        #endregion

        #region   更新备份间隔
        private void ConfigureBackupTimer()
        {

            backupDirectory = DirHelper.DataDir + "\\autoSave\\";   // 自动保存后台目录
            // The setting is in minutes and is converted to milliseconds, e.g. BackupTime 10 gives
            // 10 * 60 * 1000 = 600000 ms for both the first delay and the period.
            int time = GlobalZaoJia.gSet.UserDef.Save.BackupTime * 60 * 1000; // 备份时间间隔，从设置参数中获取

            if (GlobalZaoJia.gSet.UserDef.Save.IsBackup)   // 备份是否开启，从设置参数中获取
            {
                backupTimer.Change(time, time);  //开启定时
            }
            else
                backupTimer.Change(-1, time);    // 关闭定时
        }
        #endregion

        #region 更新备份
        private void BackupOpenDocuments(Object stateInfo)
        {
            try
            {
                // A global switch can suppress backups for a tick without touching the timer.
                if (App.g_IsDoBackUp == false) return;
   
                foreach (DocumentWindow item in mainWindowView.dockSite.Documents)
                {
                    XmProject_Data xmProjectData = null;
                    // GetXm reads from a UI element, so it has to run on the dispatcher thread
                    // rather than on the timer thread.
                    mainWindowView.Dispatcher.Invoke(delegate()
                    {
                        xmProjectData = ((XMPageView)item.Content).GetXm();
                    });

                    // A document whose page holds no project is skipped and gets no backup.
                    if (xmProjectData == null) continue;

                    // Pruning runs before the new backup is written, so the count check in
                    // UpdateBackup does not include the copy about to be made.
                    UpdateBackup(xmProjectData.m_name);


                    // Name is project name, "-", a 14-digit time stamp, then the project or unit
                    // extension plus ".bak", e.g. name "Demo" with extension ext gives "Demo-<14
                    // digits>.ext.bak", the shape UpdateBackup's 14-'?' pattern matches.
                    String directory = backupDirectory + xmProjectData.m_name + "-" + DateTime.Now.ToString("yyyyMMddhhmmss") +
                        (xmProjectData.IsXm ? "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ".bak" : "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ".bak");

                    string strnr1 = string.Empty, strnr2 = string.Empty;

                    // The write is judged only by whether the file exists afterwards, not by
                    // SaveFile's return value.
                    SaveFile(directory, xmProjectData, false, false, false, false, true, isSaving, false, null);

                    ClearMemory();

                    if (File.Exists(directory))
                    {
                        DateTime dt = File.GetCreationTime(directory);
                        strnr1 = "自动保存成功：" + xmProjectData.m_name;
                        strnr2 = dt.ToShortTimeString();
                        // Status labels belong to the UI thread, so the success text and the
                        // file's creation time are posted through the Dispatcher.
                        mainWindowView.Dispatcher.Invoke(delegate()
                        {
                            mainWindowView.txtWarnning.Content = strnr1;
                            mainWindowView.txtWarnningTime.Content = strnr2;
                        });
                    }
                    else
                    {
                        // This message box is raised on the timer thread, not the UI thread.
                        MessageBox.Show("自动保存失败!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        DateTime dt = DateTime.Now;
                        strnr1 = "自动保存失败：" + xmProjectData.m_name;
                        strnr2 = dt.ToShortTimeString();
                        mainWindowView.Dispatcher.Invoke(delegate()
                        {
                            mainWindowView.txtWarnning.Content = strnr1;
                            mainWindowView.txtWarnningTime.Content = strnr2;
                        });
                    }
                }
            }
            catch (Exception)
            {
                // Any exception ends the whole tick, so later documents are not backed up on that
                // pass; only a fixed text is logged.
                GlobalZaoJia.WriteLog("备份出错!");
            }          
        }
        #endregion

        #region   修改备份文件数
        /// <summary>
        /// 备份文件名称都为 项目工程名称-时间.扩展名.bak  搜索备份文件夹下工程名称为  filename+"-时间.*.bak" 多餘備份數的刪除
        /// </summary>
        public void UpdateBackup(string filename)
        {

            // 获得进行过备份的文件夹的所有文件
            DirectoryInfo dyInfo = Directory.CreateDirectory(backupDirectory);
            // The folder is created when missing. Only files whose extension is exactly ".bak"
            // and whose name is the given name, "-" and a 14-character time stamp are considered.
            List<System.IO.FileInfo> items = dyInfo.GetFiles((filename + "-??????????????.*.bak"), SearchOption.TopDirectoryOnly).Where(p => p.Extension == ".bak").ToList();

            // While fewer backups than BackupNum exist, nothing is deleted.
            if (items.Count < GlobalZaoJia.gSet.UserDef.Save.BackupNum)
            {
                return;
            }

            // Deletes every file at index Count - BackupNum + 1 or later, in the order GetFiles
            // returned them, e.g. BackupNum 5 and 7 files gives 7 - 5 + 1 = 3, so indexes 3 to 6
            // (four files) go and three remain.
            IEnumerable<System.IO.FileInfo> info = (from item in items where items.IndexOf(item) >= (items.Count - GlobalZaoJia.gSet.UserDef.Save.BackupNum + 1) select item);

            foreach (System.IO.FileInfo item in info)
            {
                // 删除超过时效的备份
                item.Delete();
            }
        }
        #endregion

        #region  复制备份文件
        /// <summary>
        /// Copies the opened file into the auto-save folder; only type 0 copies, and any other type
        /// returns true at once.
        /// </summary>
        private bool CopyToDataDirectory(String strDataFilepath, XmProject_Data project, Int32 type)
        {
            try
            {
                if (type == 0)
                {
                    string strFilenameDes = Path.GetFileName(strDataFilepath);
                    string strExtDes = Path.GetExtension(strDataFilepath);

                    // Existing copies are overwritten, so there is one such copy per file name,
                    // e.g. "Demo.szjc" becomes "Demo.szjc_PPP_.szjc.bak".
                    File.Copy(strDataFilepath, DirHelper.DataDir + "\\autoSave\\" + strFilenameDes + "_PPP_" + strExtDes + ".bak", true);  // 复制.szjc文件到后台备份文件夹下一份

                }
                return true;

            }
            catch (Exception e)
            {
                GlobalZaoJia.WriteLog("备份文件szjb:  " + e.Message);
                // Failure is logged and reported as false; OpenFile ignores the result, so a
                // failed copy does not stop loading.
                return false;
            }
        }
        #endregion

        #region  打开文件
        public void OpenFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = GcFuctionHelper.GetSystemSavePath();
            openFileDialog.FileName = "";
            // One filter entry accepts both the unit-project and project extensions taken from the
            // software settings.
            openFileDialog.Filter = "工程文件(*." + (GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt) + ";*." + (GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt) + "" + ")|*." + (GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt) + ";*." + (GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt);
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.ShowDialog();
            // An empty name after the dialog closes means nothing was chosen.
            if (openFileDialog.FileName == "") return;
            // E.g. "D:\\work\\a.szjc" leaves "D:\\work".
            lastOpenDirectory = openFileDialog.FileName.Substring(0, openFileDialog.FileName.LastIndexOf('\\'));
            this.OpenFile(openFileDialog.FileName);

        }

        public void OpenFile(string strFilePathDes)
        {
            string filePath = strFilePathDes;
            String filename = Path.GetFileName(filePath);
            // An empty path does nothing; duplicates are found by comparing m_path with every
            // project already in LstXm.
            if (filePath != "")
            {
                // 同文件不再重复打开
                if (GlobalZaoJia.LstXm.Any(p => p.m_path == filePath))
                {
                    // A file that is already open is not loaded again; its window is brought
                    // forward instead.
                    ActivateMainWindow(filePath);
                }
                else
                {
                    // 检查是否存在未保存的恢复文件
                    string strFilePathTmp = DirHelper.DataDir + "\\遠方咨詢算量备份\\";
                    // A leftover file with the same name in this folder is offered as recovered
                    // content.
                    strFilePathTmp += filename;
                    bool IsExist = false;
                    // The prompt is skipped when the recovery file itself is the file being
                    // opened.
                    if (File.Exists(strFilePathTmp) && strFilePathDes != strFilePathTmp)
                    {
                        IsExist = MessageBox.Show("检测到未保存的文件，是否恢复文件内容？\n选择是将自动恢复最近保存的文件内容\n \n选择否将重启该工程项目", "檢測到異常退出文件", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
                        if (IsExist)
                        {
                            // On Yes the recovery file is deserialized in place of the requested
                            // one; the requested path is restored after loading so later saves go
                            // to the original location.
                            filePath = strFilePathTmp;
                        }
                    }

                    // 设置tabItem名称和宽度
                    C1.WPF.C1TabItem curTabItem = new C1.WPF.C1TabItem
                    {
                        MinWidth = 200,
                        MaxWidth = 200,
                        Tag = filename,   // 添加TabItem标记
                    };
                    // Names longer than 11 characters are cut for the tab, e.g. a 15-character
                    // name shows its first 11 plus "...".
                    if (filename.Length > 11) curTabItem.Header = filename.Substring(0, 11) + "...";
                    else curTabItem.Header = filename;
                    try
                    {
                        Stopwatch sw_Add = new Stopwatch();
                        sw_Add.Start();
                        bool isNew = false;
                        MainWindowView mainWindowView1;
                        // A window that already has documents is left alone: the project opens in
                        // a new MainWindowView, which becomes the application's main window and
                        // gets its own recent-files binding.
                        if (mainWindowView.dockSite.HasDocuments)
                        {
                            //新建空白文件
                            mainWindowView1 = new MainWindowView();
                            System.Windows.Application.Current.MainWindow = mainWindowView1;

                            // 绑定该对象用于最近文件菜单
                            DocumentReferenceGenerator.BindRecentDocumentManager(mainWindowView1.recentDocumentManager);

                            isNew = true;
                        }
                        else
                        {
                            System.Windows.Application.Current.MainWindow = mainWindowView;
                            mainWindowView1 = mainWindowView;
                            // When the current window is reused, a minimized window is restored by
                            // maximizing it.
                            if (mainWindowView1.WindowState == WindowState.Minimized) mainWindowView1.WindowState = WindowState.Maximized;
                        }
                        XmProject_Data xmprojectdata = new XmProject_Data(true);
                        mainWindowView1.vm.XMView = new XMPageView(mainWindowView1, xmprojectdata);
                        // The icon depends on the IntSoft version setting; the page view just
                        // created becomes the document's content.
                        DocumentWindow window = new DocumentWindow(mainWindowView1.dockSite, "", filename, new BitmapImage(new Uri(GlobalZaoJia.gSet.Version.IntSoft == 1 ? "pack://application:,,,/ZaoJia;component/ZaoJia_Res/zadzgj.png" : "pack://application:,,,/ZaoJia;component/ZaoJia_Res/ZaoJiaSoft.png", UriKind.Absolute)), mainWindowView1.vm.XMView);

                        bool bolZGQ = false;

                        bool bolloadDwgc = false;
                        // Upper-casing the extension lets ".szjc" and ".SZJC" take the same
                        // branch.
                        String ext = Path.GetExtension(filePath).ToUpper();

                        switch (ext)
                        {
                            // The branch that loads the file as a single project: the file is read
                            // first, then the element at index 2 of gGcList is loaded, made active
                            // and marked open before the view loads it.
                            case ".SZJC":   // 工程项目
                                //显示工程界面
                                WaitingDlg.InitSplasher("1. 打开项目文件：  " + BeldeDor.WPF.ZaoJia.Common.Extensions.StringExtension.Left(filename, 20) + "...", 10, false);

                                var ucGongChengView = new ucGongChengView(mainWindowView1);
                                curTabItem.Content = ucGongChengView;
                                Debug.Print("szjc 生成ucGongChengView用时：" + sw_Add.ElapsedMilliseconds + "ms");

                                //工程项目工程量数据加载
                                if (GcOpenSave.DeserializeXmProject(filePath, ref xmprojectdata, true, true, true) == false)
                                {
                                    // A failed read returns here, before the window is shown, the
                                    // project is added to LstXm or the document is docked.
                                    return;
                                }
                                if (IsExist)
                                {
                                    filePath = strFilePathDes;
                                    xmprojectdata.m_path = strFilePathDes;
                                }
                                // For this extension, content that reports IsXm sets bolZGQ, which
                                // later shows the notice.
                                if (xmprojectdata.IsXm) bolZGQ = true;

                                CopyToDataDirectory(filePath, null, 0);
                                WaitingDlg.SetProgress(56);

                                // The data at index 2 of gGcList is deserialized separately after
                                // the project file itself.
                                if (GcOpenSave.DeserializeDWGC(xmprojectdata.gGcList[2], false, true, true) == false)
                                {
                                    return;
                                }
                                xmprojectdata.gActiveDwgc = xmprojectdata.gGcList[2];
                                xmprojectdata.gGcList[2].IsDwgcOpen = true;    // 单位工程已打开
                                GcDataInitial.CheckDwgcZzj(xmprojectdata.gGcList[2]);
                                WaitingDlg.SetProgress(63);
                                Debug.Print("生成DeserializeDWGC用时：" + sw_Add.ElapsedMilliseconds + "ms");
                                // Records that the index-2 data was loaded, which enables the
                                // threaded data load further down.
                                bolloadDwgc = true;

                                ucGongChengView.vm.xmProject_Data = xmprojectdata;
                                mainWindowView1.vm.XMView.xmProject_Data = xmprojectdata;

                                ucGongChengView.vm.LoadingProject(xmprojectdata.gGcList[2]);
                                Debug.Print("LoadingProject 用时：" + sw_Add.ElapsedMilliseconds + "ms");

                                // The tab is added only after loading succeeds, so a failed load
                                // leaves no empty tab.
                                mainWindowView1.vm.XMView.tabControl.Items.Add(curTabItem);
                                mainWindowView1.vm.XMView.tabControl.ShowSingleTab = false;

                                DocumentReferenceGenerator.AddOneRecentDocumentManager(mainWindowView1.recentDocumentManager, new Uri(xmprojectdata.m_path), false);
                                break;
                            case ".SZJM":   // 项目管理
                                //显示项目管理界面
                                WaitingDlg.InitSplasher("1. 打开项目文件：  " + BeldeDor.WPF.ZaoJia.Common.Extensions.StringExtension.Left(filename, 20) + "...", 10, false);

                                var ucXMGLView = new ucXMGLView(mainWindowView1.vm.XMView);
                                curTabItem.Content = ucXMGLView;
                                // This page's tab cannot be closed by the user.
                                curTabItem.CanUserClose = false;
                                WaitingDlg.SetProgress(20);

                                if (GcOpenSave.DeserializeXmProject(filePath, ref xmprojectdata, true, true, true) == false)
                                {
                                    return;
                                }
                                if (IsExist)
                                {
                                    filePath = strFilePathDes;
                                    xmprojectdata.m_path = strFilePathDes;
                                }
                                // Here the notice is shown for the opposite case: content that
                                // does not report IsXm.
                                if (!xmprojectdata.IsXm) bolZGQ = true;

                                CopyToDataDirectory(filePath, null, 0);
                                WaitingDlg.SetProgress(54);
                                mainWindowView1.vm.XMView.xmProject_Data = xmprojectdata;
                                ucXMGLView.vm.LoadingProject();

                                mainWindowView1.vm.XMView.tabControl.Items.Add(curTabItem);
                                ucXMGLView.vm.AllTabItems.Add(curTabItem);
                                DocumentReferenceGenerator.AddOneRecentDocumentManager(mainWindowView1.recentDocumentManager, new Uri(xmprojectdata.m_path), false);
                                break;
                            default:
                                // An unknown extension only shows this message and closes the
                                // splash; the code after the switch still runs.
                                MessageBox.Show("后缀名称未知!");
                                WaitingDlg.ExitSplasher();
                                break;
                        }

                        // A newly created window is shown only after its content has been loaded.
                        if (isNew)
                        {
                            mainWindowView1.Show();
                            mainWindowView1.Activate();
                        }
                        if (bolZGQ)
                        {
                            ExpMessageBox.Show(mainWindowView, "歷程中不存在工程項目!", "提示", MessageBoxButton.OK, MessageBoxImage.Information, true, MessageBoxResult.None);
                        }

                        // 增加工程文件发生变化时的事件处理
                        xmprojectdata.MyActiveXmEvent += new XmProject_Data.ActiveXmEvent(mainWindowView1.vm.MyActiveXmEvent);

                        // 工程项目根据文件类型进行界面适应性处理
                        if (xmprojectdata.IsXm == false)
                        {
                            // Non-project (IsXm false) content loads its index-2 data through
                            // GcOpenSave on a thread, only when that data was deserialized above.
                            if (bolloadDwgc) GcOpenSave.LoadDwgcDataByTread(xmprojectdata, xmprojectdata.gGcList[2], 1);
                            ucGongChengView ucXM = curTabItem.Content as ucGongChengView;
                            if (ucXM != null)
                            {
                                // 当前设置为活动工程数据界面
                                xmprojectdata.m_dwgcpage = ucXM;

                                ucXM.vm.SetDwgcEvent(xmprojectdata.gGcList[2]);
                                ucXM.vm.HideSummaryTabs();
                            }


                        }
                        Debug.Print("生成ucGongChengView用时：" + sw_Add.ElapsedMilliseconds + "ms");
                        // 在数据加载后创建这个文件子目录
                        var thd = new Thread(_CreateFileBakDir);
                        thd.Start();
                        if (File.Exists(strFilePathTmp) && strFilePathDes != strFilePathTmp)
                        {
                            // The recovery file is deleted whether the user chose to restore it or
                            // not, so the prompt is not repeated on the next open.
                            File.Delete(strFilePathTmp);  // 如果自动恢复当前打开的文件将新建的备份文件删除
                        }

                        // Registering the project here is what makes a second OpenFile of the same
                        // path activate the window instead.
                        GlobalZaoJia.LstXm.Add(xmprojectdata);
                        Debug.Print("生成LstXm用时：" + sw_Add.ElapsedMilliseconds + "ms");

                        window.BorderThickness = new Thickness(0);
                        window.Dock();
                        window.Activate();
                        RebuildWindowMenus();
                        // A worker waits until the project view has loaded, then closes the splash.
                        new Thread(new OpenProjectContext { mainWindowView1 = mainWindowView1, sw_Add = sw_Add, xmprojectdata = xmprojectdata, bolloadDwgc = bolloadDwgc }.OnProjectLoaded).Start();
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged and shown with the main window as owner; anything
                        // already registered stays as it is.
                        GlobalZaoJia.WriteLog("open " + ex.Message);
                        ExpMessageBox.Show(mainWindowView, "发生错误：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Information, true, MessageBoxResult.None);
                    }
                }
            }
        }


        private void _CreateFileBakDir()   // 在数据加载后创建这个文件子目录
        {
            // The folder path is kept in the labelText field.
            labelText = DirHelper.DataDir + "\\遠方咨詢算量備份\\";
            IOHelper.CheckOrCreateDir(labelText);
        }
        #endregion

        #region   文件保存
        public void SaveAllFile()
        {
            try
            {
                isSaving = true;
                // With no documents open, only the no-changes message is shown.
                if (mainWindowView.dockSite.Documents.Count() > 0)
                {
                    foreach (DocumentWindow item in mainWindowView.dockSite.Documents)
                    {
                        XmProject_Data xmProjectData = null;
                        mainWindowView.Dispatcher.Invoke(delegate()
                        {
                            xmProjectData = ((XMPageView)item.Content).GetXm();
                        });

                        // Each project is saved to its own m_path; the first failure shows a
                        // message and returns, so the remaining documents are not saved.
                        if (SaveFile(xmProjectData.m_path, xmProjectData, false, false, false, true, false, isSaving, false, null) == false)
                        {
                            ExpMessageBox.Show(null, "保存失败!", "提示", MessageBoxButton.OK, MessageBoxImage.Information, true, MessageBoxResult.None);
                            return;
                        }
                    }
                    // Success is reported once, after every document has saved.
                    MessageBox.Show("保存成功!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else MessageBox.Show("该项目没有任何变更!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                isSaving = false;
            }
            catch (Exception)
            {
                MessageBox.Show("保存发生错误!", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                // Resetting in finally keeps isSaving from staying true after an exception or the
                // early return.
                isSaving = false;
            }
        }

        public void SaveFileAsOne()
        {
            // A suppressed call only clears the flag, so it skips exactly one save.
            if (isSaveAsOneSuppressed)
                isSaveAsOneSuppressed = false;
            else
            {
                // The save itself runs through the SaveFile overload that takes an integer, with
                // argument 1.
                SaveFile(1);
                isSaveAsOneSuppressed = false;
            }
        }


        #endregion

    }
}
