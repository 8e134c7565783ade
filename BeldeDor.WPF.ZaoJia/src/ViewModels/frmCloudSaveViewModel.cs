/*
 * Lets the user keep project files in a per-user folder of an UpYun cloud bucket: list them,
 * upload them (including the project currently open), download them and delete them. The
 * constructor derives the remote folder name from the first dongle key, creates the UpYun client
 * and attaches the window's event handlers. Loading the window fills ListFileInfo from the remote
 * folder listing. Upload, delete and download then keep that collection in step with the bucket.
 * Uploads and downloads run on a background delegate and reach the window only through
 * Dispatcher.Invoke, so both threads share the collection and the progress bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Net;
using System.IO;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// View model for the frmCloudSave window. It holds a direct reference to the view and drives
    /// its controls itself instead of relying only on bindings.
    /// </summary>
    public class frmCloudSaveViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The window passed to the constructor. Every handler reads and writes its grid, buttons
        /// and progress bar through this field.
        /// </summary>
        private frmCloudSave _frmCloudSave;
        /// <summary>
        /// Public base URL of the bucket folder, always ending in "/". Downloads build strIP +
        /// username + "/" + the stored full name and fetch it over plain HTTP.
        /// </summary>
        private string strIP = new Uri(UpYun.Folder).AbsoluteUri + "/";
        /// <summary>
        /// Compared in megabytes against the combined size of the files already listed plus the
        /// files being uploaded.
        /// </summary>
        private double dblYfSize = GlobalZaoJia.gSet.UserDef.Basic.CloudSaveCapacity; //云存储账号最多可用的容量（单位：兆）
        private string _username;
        /// <summary>
        /// Name of the remote subfolder, set once in the constructor. Every readDir, writeFile and
        /// deleteFile path is "/" + username + "/" + name.
        /// </summary>
        private string username
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
            }
        }
        /// <summary>
        /// UpYun SDK client used for listing, writing and deleting. It stays null if the
        /// constructor returns early because there is no key.
        /// </summary>
        private UpYun upyun;
        
        /// <summary>
        /// Backing list of remote files shown in the grid. Its display names come from the part
        /// before "@@", and its full names are the real remote names.
        /// </summary>
        private ObservableCollection<FilesInfo> _ListFileInfo;

        public ObservableCollection<FilesInfo> ListFileInfo
        {
            get
            {
                return _ListFileInfo;
            }

            // Raises PropertyChanged only when a different collection instance is assigned. Clear,
            // Add and Remove on the same instance are reported by the collection itself.
            set
            {
                if (_ListFileInfo == value)
                    return;
                _ListFileInfo = value;
                OnPropertyChanged("ListFileInfo");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
       
      
        /// <summary>
        /// Copies nothing and checks the event for subscribers before raising it, so it is safe to
        /// call when nothing is bound.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Builds the remote folder name from App._keyNumList[0]. For a non-network dongle the key
        /// gets a prefix chosen by IntSoft. For example, key "123" with IntSoft 1 gives
        /// "BeldeDor_GL_Free_HP123", and any other IntSoft gives "FyNGFree123". A network dongle
        /// uses the key unchanged.
        /// </summary>
        public frmCloudSaveViewModel(frmCloudSave _view)
        {
            _frmCloudSave = _view;
            if (App._keyNumList.Any())
            {
                if (!GlobalZaoJia.gSet.UserDef.Dog.IsNet)
                {
                    if (GlobalZaoJia.gSet.Version.IntSoft == 1)
                    {
                        username = "BeldeDor_GL_Free_HP" + App._keyNumList[0];
                    }
                    else
                    {
                        username = "FyNGFree" + App._keyNumList[0];
                    }
                }
                else
                {
                    username = App._keyNumList[0];
                }
            }
            else
            {
                // With no key, a warning is shown and the constructor stops here. The client, the
                // collection and the event handlers are then never set up, so the window's buttons
                // do nothing.
                MessageBox.Show("您的加密锁为空，无法获取账号！", "友情提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Sets the capacity group box caption; nothing in this class writes the used or free
            // amount into it.
            _frmCloudSave.groupYcc.Header = "存储容量：";
            //实例化sdk类 
            upyun = new UpYun("your-bucket", "your-operator", "your-password");
            // The collection must exist before RegisterEventHandler, because the Loaded handler
            // clears and refills it.
            this.ListFileInfo = new ObservableCollection<FilesInfo>();
            // SetFgDefault is an extension method on the FlexGrid. Row-range selection is what
            // lets several files be picked for bulk delete or folder download.
            _frmCloudSave.fg_FileInfo.SetFgDefault(SelectionMode.RowRange);
            // Attaching handlers last means Loaded, and so the first DirScan, can only run after
            // username and upyun are assigned.
            RegisterEventHandler();
        }

        /// <summary>
        /// Runs each time the window loads. It re-enables the upload-current-project button, which
        /// SaveDqgc disables, and reloads the remote listing synchronously on the UI thread.
        /// </summary>
        private void frmCloudSave_Loaded(object sender, RoutedEventArgs e)
        {
            _frmCloudSave.btnSaveDqgc.IsEnabled = true;
            DirScan();//初始化文件列表
        }

        /// <summary>
        /// 云上传
        /// </summary>
        private void _frmCloudSave_btnUpLoad_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The same extension list appears twice. The second entry adds *.*, so choosing it
            // shows every file.
            openFileDialog.Filter = "工程文件|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "|所有文件|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ";*.*";
            openFileDialog.FilterIndex = 0;
            openFileDialog.Multiselect = true;
            openFileDialog.RestoreDirectory = true;
            // The dialog's return value is ignored. When the user cancels, FileName stays empty
            // and the next line exits.
            openFileDialog.ShowDialog();
            if (string.IsNullOrWhiteSpace(openFileDialog.FileName)) return;
            string[] FileNames = openFileDialog.FileNames;
            UpYunUploadHandle(FileNames);
        }
        /// <summary>
        /// Uploads each given path under a unique remote name and adds a list entry for each
        /// successful write. The whole body runs on a thread-pool thread through
        /// Action.BeginInvoke, so control changes and list changes are marshalled with
        /// Dispatcher.Invoke.
        /// </summary>
        private void UpYunUploadHandle(string[] strFilePathArr)
        {
            new Action(delegate ()
            {
                //进度条并没有实际含义 
                _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                {
                    _frmCloudSave.pgbProgressBar.Value = 0;
                }));

                //防止没有上传文件
                bool blUpLoadSuccessed = false;

                _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                {
                    // Exit stays disabled while the upload runs. Every return path below
                    // re-enables it.
                    _frmCloudSave.btnExit.IsEnabled = false;
                    _frmCloudSave.pgbProgressBar.Value = 10;
                }));

                // Size check. Example: two local files of 3 MB each give 6, and listed files
                // totalling 95 MB with a 100 MB limit give 101 ≥ 100, so the upload is refused. A
                // total exactly equal to the limit is refused as well.
                double dblSize = 0;
                foreach (var item in strFilePathArr)
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(item);
                    dblSize += fi.Length / 1024d / 1024d;
                }
                // Uses the sizes in the listing, which DirScan computed from bytes / 1,000,000.
                // The local sizes above use 1024 × 1024.
                double dblUpSize = ListFileInfo.Sum(h => h.DblSize);
                if (dblSize + dblUpSize >= dblYfSize)
                {
                    MessageBox.Show("您可使用的容量为" + dblYfSize + "M,本次上传后将超出" + dblYfSize + "M,故无法上传请升级网盘！", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                    {
                        _frmCloudSave.btnExit.IsEnabled = true;
                        _frmCloudSave.pgbProgressBar.Value = 0;
                    }));
                    return;
                }

                _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                {
                    _frmCloudSave.pgbProgressBar.Value = 30;
                }));

                // Starting count for the Index values of new entries. ReSetXh renumbers everything
                // afterwards anyway.
                int count = ListFileInfo.Count;
                foreach (var item in strFilePathArr)
                {
                    string strpath = Path.GetFileName(item);
                    // A file name containing any of the configured name markers, or the fixed
                    // template word, needs confirmation. If confirmed, those substrings are
                    // removed from the display name before the duplicate check and the upload.
                    if (!string.IsNullOrEmpty(strpath) && (strpath.Contains(GlobalZaoJia.gSet.SoftInfo.BasicInfo.NameTrail) || strpath.Contains(GlobalZaoJia.gSet.SoftInfo.BasicInfo.NameTrail1) || strpath.Contains(GlobalZaoJia.gSet.SoftInfo.BasicInfo.NameTrail2) || strpath.Contains("温度计模板")))
                    {
                        if (MessageBox.Show("文件【" + strpath + "】是文件类型，或者扩展名不符合规范，确认上传吗？", "友情提示", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.No)
                        {
                            continue;
                        }
                        strpath = strpath.Replace(GlobalZaoJia.gSet.SoftInfo.BasicInfo.NameTrail, "");
                        strpath = strpath.Replace(GlobalZaoJia.gSet.SoftInfo.BasicInfo.NameTrail1, "");
                        strpath = strpath.Replace(GlobalZaoJia.gSet.SoftInfo.BasicInfo.NameTrail2, "");
                        strpath = strpath.Replace("温度计模板", "");
                    }
                    // Duplicates are matched on the display name, not the remote name. Because
                    // each upload gets a fresh GUID, the old remote object has to be deleted
                    // explicitly, or both copies would stay.
                    var firstfile = ListFileInfo.FirstOrDefault(h => h.StrFileName == strpath);
                    if (firstfile != null)
                    {
                        if (MessageBox.Show("文件【" + strpath + "】已经存在云盘中，确认覆盖吗？", "友情提示", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.No)
                        {
                            continue;
                        }
                        //先删除
                        if (!upyun.deleteFile("/" + username + "/" + firstfile.StrFileFullName))
                        {
                            MessageBox.Show("文件【" + strpath + "】覆盖失败！", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                            continue;
                        }
                        _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                        {
                            // Removing from the bound collection must happen on the UI thread,
                            // hence the Invoke.
                            ListFileInfo.Remove(firstfile);
                        }));
                    }
                    // Remote name is the display name + "@@" + a new GUID. DirScan splits on "@@"
                    // to recover the display name, so a display name that itself contains "@@"
                    // would be cut short there.
                    string strFullName = strpath + "@@" + Guid.NewGuid();
                    FileStream fsData = null;
                    BinaryReader brData2 = null;
                    try
                    {
                        fsData = new FileStream(item, FileMode.Open, FileAccess.Read);
                        brData2 = new BinaryReader(fsData);
                        // The whole file is read into memory and sent in one writeFile call. The
                        // length is cast to int.
                        byte[] data = brData2.ReadBytes((int)fsData.Length);
                        //上传
                        blUpLoadSuccessed = upyun.writeFile("/" + username + "/" + strFullName, data, true);
                    }
                    catch (Exception e)
                    {
                        _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                        {
                            _frmCloudSave.pgbProgressBar.Value = 0;
                        }));
                        MessageBox.Show("文件上传失败：" + e.Message, "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                        {
                            _frmCloudSave.btnExit.IsEnabled = true;
                            _frmCloudSave.pgbProgressBar.Value = 0;
                        }));
                        return;
                    }
                    finally
                    {
                        if (fsData != null)
                        {
                            fsData.Close();
                        }
                        if (brData2 != null)
                        {
                            brData2.Close();
                        }
                    }
                    _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                    {
                        // Fixed step per file using integer division. For 3 files, 70 / 3 = 23, so
                        // after the 30 set earlier the bar reaches 99 before the final 100.
                        _frmCloudSave.pgbProgressBar.Value += (double)Math.Floor((decimal)(70 / strFilePathArr.Length));
                    }));
                    if (blUpLoadSuccessed) _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                    {
                        // The entry's size is recomputed from the local file in 1024 × 1024
                        // megabytes, rounded to 2 decimals.
                        ListFileInfo.Add(new FilesInfo()
                        {
                            Index = ++count,
                            StrFileName = strpath,
                            StrFileFullName = strFullName,
                            DblSize = (double)Math.Round((decimal)(new System.IO.FileInfo(item).Length) / 1024 / 1024, 2)
                        });
                    }));
                }
                // Runs on the background thread. It only assigns Index values and does not add or
                // remove items.
                ReSetXh();
                if (blUpLoadSuccessed)
                {
                    _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                    {
                        _frmCloudSave.btnExit.IsEnabled = true;
                        _frmCloudSave.pgbProgressBar.Value = 100;
                    }));
                    MessageBox.Show("文件上传成功", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                    {
                        _frmCloudSave.btnExit.IsEnabled = true;
                        _frmCloudSave.pgbProgressBar.Value = 100;
                    }));
                }
            }).BeginInvoke(null, null);
        }
        /// <summary>
        /// 选中删除
        /// </summary>
        private void _frmCloudSave_btnDeleteSelected_Click(object sender, RoutedEventArgs e)
        {
            // Deletes each selected file remotely and removes it from the list only when
            // deleteFile returns true. A failed delete leaves the row in place without any
            // message.
            if (_frmCloudSave.fg_FileInfo.SelectedItems.Count > 0)
            {
                if (MessageBox.Show("确认要删除这些文件吗？", "友情提示", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    foreach (FilesInfo fi in _frmCloudSave.fg_FileInfo.SelectedItems)
                    {
                        if (upyun.deleteFile("/" + username + "/" + fi.StrFileFullName))
                            ListFileInfo.Remove(fi);
                    }
                }
                // Renumbering also runs when the user answers No, which leaves the numbers
                // unchanged.
                ReSetXh();
            }
            else MessageBox.Show("您还未选择要删除的文件", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        /// <summary>
        /// Renumbers Index from 1 in collection order. Removals elsewhere leave gaps that this
        /// closes.
        /// </summary>
        private void ReSetXh()
        {
            int i = 1;
            foreach (var item in ListFileInfo)
            {
                item.Index = i++;
            }
        }
        /// <summary>
        /// btndown下载
        /// </summary>
        private void _frmCloudSave_btnDown_Click(object sender, RoutedEventArgs e)
        {            
            //用于加了解是否下载过文件
            bool blDownLoadSuccessed = false;
            string strUrl = null;
            _frmCloudSave.pgbProgressBar.Value = 0;
            try
            {
                SaveFileDialog SaveFileDialog = new SaveFileDialog();

                // SelectedItem is null when nothing is selected, so this check covers both the
                // single and the multiple case.
                if (_frmCloudSave.fg_FileInfo.SelectedItem == null)
                {
                    MessageBox.Show("您还未选择文件", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                //如果选中文件数大于1，则只能下载到文件夹下
                else
                {
                    // Default name shown in the dialog; the multi-select branch keeps it as the
                    // target folder name.
                    SaveFileDialog.FileName = "新建文件夹";

                    SaveFileDialog.FilterIndex = 0;
                    SaveFileDialog.RestoreDirectory = true;
                    //只下载到单选文件到文件夹的功能实现
                    if (_frmCloudSave.fg_FileInfo.SelectedItems.Count == 1)
                    {
                        if (_frmCloudSave.fg_FileInfo.SelectedItem is FilesInfo SelectedItem)
                            SaveFileDialog.FileName = SelectedItem.StrFileName.GetInvalidPath();
                        SaveFileDialog.Filter = "工程文件|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" +
                               GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "|所有文件|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ";*.*";
                        if (SaveFileDialog.ShowDialog() == true)
                        {
                            _frmCloudSave.pgbProgressBar.Value = 30;
                            // The chosen path is captured from the dialog inside the delegate,
                            // after ShowDialog has returned on the UI thread.
                            new Action(() =>
                            {
                                string FilePath = SaveFileDialog.FileName;

                                _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                {
                                    _frmCloudSave.pgbProgressBar.Value = 60;
                                  }));

                                List<FilesInfo> selectedFiles = null;
                                _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                {
                                    // The selection is copied into a list on the UI thread so the
                                    // loop below does not read the grid from the background
                                    // thread.
                                    selectedFiles = _frmCloudSave.fg_FileInfo.SelectedItems.Cast<FilesInfo>().ToList();
                                }));
                                {
                                    foreach (FilesInfo item in selectedFiles)
                                    {
                                        _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                        {
                                            // Step = 90 / count / 2 in integer arithmetic, applied
                                            // twice per file. For 1 file that is 45 twice; for 4
                                            // files, 90 / 4 = 22 and 22 / 2 = 11.
                                            _frmCloudSave.pgbProgressBar.Value += (double)Math.Floor((decimal)(90 / _frmCloudSave.fg_FileInfo.SelectedItems.Count / 2));//设置进度 
                                        }));
                                        try
                                        {
                                            strUrl = strIP + username + "/" + item.StrFileFullName;
                                            WebClient webClient = new WebClient();
                                            // Every item in this branch downloads to the same
                                            // chosen path. The branch is entered only when exactly
                                            // one row is selected.
                                            webClient.DownloadFile(strUrl, FilePath);
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed download ends the background work after
                                            // resetting the bar, and no success message follows.
                                            MessageBox.Show("下载失败：" + ex.Message, "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                                            _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                            {
                                                _frmCloudSave.pgbProgressBar.Value = 0;
                                            }));
                                            return;
                                        }
                                        blDownLoadSuccessed = true;
                                        _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                        {
                                            _frmCloudSave.pgbProgressBar.Value += (double)Math.Floor((decimal)(90 / _frmCloudSave.fg_FileInfo.SelectedItems.Count / 2));//设置进度 
                                        }));
                                    }
                                }

                                if (blDownLoadSuccessed)
                                {
                                    _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                    {
                                        _frmCloudSave.pgbProgressBar.Value = 100;
                                    }));
                                    MessageBox.Show("文件下载成功", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                                }

                            }).BeginInvoke(null, null);
                        }
                    }
                    //多选文件下载到文件夹里
                    else
                    {
                        // Several rows selected: the dialog's file name is used as a folder path.
                        if (SaveFileDialog.ShowDialog() == true)
                        {
                            _frmCloudSave.pgbProgressBar.Value = 30;
                            new Action(() =>
                            {
                                string FilePath = SaveFileDialog.FileName;
                                //查看是否之前已经存在文件夹
                                if (Directory.Exists(FilePath))
                                {
                                    if (MessageBox.Show("文件夹内原有数据将被覆盖，继续执行吗？", "友情提示", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                                    {
                                        try
                                        {
                                            //删除原有文件
                                            Directory.Delete(FilePath, true);
                                            //重新创建文件夹
                                            Directory.CreateDirectory(FilePath);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    else
                                    {
                                        _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                        {
                                            _frmCloudSave.pgbProgressBar.Value = 100;
                                        }));
                                        return;
                                    }
                                }else
                                {
                                    Directory.CreateDirectory(FilePath);
                                }

                                _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                {
                                    _frmCloudSave.pgbProgressBar.Value = 60;
                                }));

                                List<FilesInfo> selectedFiles = null;
                                _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                {
                                    selectedFiles = _frmCloudSave.fg_FileInfo.SelectedItems.Cast<FilesInfo>().ToList();
                                }));
                                {
                                    foreach (FilesInfo item in selectedFiles)
                                    {
                                        //查看是否文件已经存在打开的文件夹中
                                        if (System.IO.File.Exists(FilePath + "\\" + item.StrFileName))
                                        {
                                            MessageBox.Show("文件【" + item.StrFileName + "】已存在于文件夹内,跳过下载！", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                                        }
                                        else
                                        {
                                            _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                            {
                                                _frmCloudSave.pgbProgressBar.Value += (double)Math.Floor((decimal)(90 / _frmCloudSave.fg_FileInfo.SelectedItems.Count / 2));
                                            }));

                                            try
                                            {
                                                strUrl = strIP + username + "/" + item.StrFileFullName;
                                                WebClient webClient = new WebClient();
                                                // Saved under the display name, which drops the "@@"
                                                // + GUID part of the remote name.
                                                webClient.DownloadFile(strUrl, FilePath + "\\" + item.StrFileName);
                                            }
                                            catch (Exception ex)
                                            {
                                                MessageBox.Show("下载失败：" + ex.Message, "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                                                _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                                {
                                                    _frmCloudSave.pgbProgressBar.Value = 0;
                                                }));
                                                return;
                                            }
                                            //下载成功
                                            blDownLoadSuccessed = true;
                                            _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                            {
                                                _frmCloudSave.pgbProgressBar.Value += (double)Math.Floor((decimal)(90 / _frmCloudSave.fg_FileInfo.SelectedItems.Count / 2));
                                            }));
                                        }
                                    }
                                }

                                if (blDownLoadSuccessed)
                                {
                                    _frmCloudSave.Dispatcher.Invoke(new Action(() =>
                                    {
                                        _frmCloudSave.pgbProgressBar.Value = 100;
                                    }));
                                    MessageBox.Show("文件下载成功", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                                    //download打开文件夹
                                    RWIniHelper.ShellExecute(IntPtr.Zero, "open", FilePath, "", "", RWIniHelper.ShowCommands.SW_SHOWNORMAL);

                                }

                            }).BeginInvoke(null, null);
                        }
                    }

                }
            }
            catch (Exception ee)
            {
                MessageBox.Show("下载失败：" + ee.Message, "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// Called once from the constructor. Calling it again would attach every handler twice.
        /// </summary>
        private void RegisterEventHandler()
        {
            _frmCloudSave.Loaded += frmCloudSave_Loaded;
            _frmCloudSave.btnUpLoad.Click += _frmCloudSave_btnUpLoad_Click;
            _frmCloudSave.btnDownLoad.Click += _frmCloudSave_btnDown_Click;
            _frmCloudSave.btnDeleteSelected.Click += _frmCloudSave_btnDeleteSelected_Click;
            _frmCloudSave.btnExit.Click += _frmCloudSave_btnExit_Click;
            _frmCloudSave.btnSaveDqgc.Click += SaveDqgc;
        }
        /// <summary>
        /// Closes the view. Exit is disabled during uploads, so it cannot be used then.
        /// </summary>
        private void _frmCloudSave_btnExit_Click(object sender, RoutedEventArgs e)
        {
            _frmCloudSave.Close();
        }
        /// <summary>
        /// 显示云端已经存的文件列表
        /// </summary>
        private void DirScan()
        {
            try
            {
                ListFileInfo.Clear();
                //获取文件存储列表
                ArrayList itemList = upyun.readDir("/" + username + "/");
                int count = 1;
                foreach (FolderItem item in itemList)
                {
                    ListFileInfo.Add(new FilesInfo()
                    {
                        Index = count++,
                        StrFileFullName = item.filename,
                        StrFileName = item.filename.Split(new[] { "@@" }, StringSplitOptions.None)[0],
                        DblSize = (double)Math.Round(((decimal)item.size / (decimal)1000000), 2)
                    });
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 上传当前工程文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SaveDqgc(object sender, RoutedEventArgs e)
        {
            // Without an open project there is nothing to save, so the call does nothing.
            if (_frmCloudSave.xmpro == null)
                return;
            string[] FileNames = new string[1];
            // A new GUID-named folder under the root temp directory keeps the saved copy from
            // clashing with earlier ones. The file keeps the project's own name, so that name
            // becomes the remote display name.
            string strGongChengFile = DirHelper.RootDir + "云盘临时工程\\" + Guid.NewGuid().ToString();
            Directory.CreateDirectory(strGongChengFile);
            strGongChengFile = strGongChengFile + "\\" + _frmCloudSave.xmpro.m_name;

            // SaveFile on the main window's view model writes the project to the temp path. If it
            // returns false, the upload is skipped.
            if (!_frmCloudSave.main.vm.SaveFile(strGongChengFile, _frmCloudSave.xmpro, false, false, false, true, false, false, false,null))
                return;
            FileNames[0] = strGongChengFile;
            UpYunUploadHandle(FileNames);
            // Disabled right after the upload starts in the background, which blocks a second
            // click. frmCloudSave_Loaded is what enables it again.
            _frmCloudSave.btnSaveDqgc.IsEnabled = false;
        }
    }
}
