/*
 * Opens, saves and backs up project files for the main window. Opening checks the global list of
 * loaded projects, may load from a temp copy left after an abnormal close, and reads ".SJE" files
 * through GcOpenSave. The loaded project goes into either this window or a new FrmMain, gets its
 * own document tab, and is registered in GlobalZaoJia.LstXm and as the active project. Saving
 * first writes each unit with Lb 3 that has data, then writes the whole project. A timer writes
 * timestamped ".bak" copies into the Bak folder and trims the oldest ones. The bolSdSave flag is
 * set during save-all so that a timer tick in the meantime skips its backup.
 */
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJia.ProgressBar;
using BeldeDor.Win.ZaoJia.Properties;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ConvertDataDb;
using C1.Win.C1Command;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BeldeDor.WPF.ZaoJia.Common.Encrypt;


namespace BeldeDor.Win.ZaoJia
{
    public partial class FrmMain
    {
        /// <summary>
        /// 打开工程文件并并关联右侧的树
        /// </summary>
        public void OpenFile(string strFilePathDes)
        {
            // StrFilePath may be switched to the temp copy below, while strFilePathDes keeps the
            // path the user asked for. After loading, the project is given that path back.
            string StrFilePath = strFilePathDes;
            string strFileName = Path.GetFileName(StrFilePath);
            // An empty path does nothing and shows no message.
            if (StrFilePath != "")    //打开文件
            {
                #region 打开前判断文件是否已经存在
                // Uses ordinal string equality on m_path, so the same file written with different
                // case or slashes is not seen as already open.
                var xmexist = BeldeDor.Win.ZaoJiaDb.Models.GlobalZaoJia.LstXm.Any(w => w.m_path == StrFilePath);
                if (xmexist)
                {
                    // When the file is already loaded, its window is brought forward instead of
                    // loading a second copy.
                    ActivateExistingWindow(StrFilePath);
                    return;
                }
                #endregion





                #region 预处理判断打开临时备份文件

                // The temp copy is matched by file name only. For example, opening D:\a\x.SJE
                // looks for DataDir + "Temp/x.SJE".
                string tempfile = DirHelper.DataDir + "Temp/";
                tempfile += strFileName;

                bool isfile = false;
                // The second condition stops the prompt when the user opens the temp file itself.
                if (File.Exists(tempfile) && strFilePathDes != tempfile)
                {
                    isfile = MessageBox.Show("上次非正常关闭,发现临时备份文件,是否打开临时备份文件?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes;
                    if (isfile)
                    {
                        StrFilePath = tempfile;
                    }
                }

                #endregion


                try
                {
                    #region

                    //是否需要分页面

                    var ismdchild = false;
                    FrmMain frm;
                    // This window is reused only when it has no MDI children and no project.
                    // Otherwise a new FrmMain receives the project and is shown after its document
                    // is added.
                    if (MdiChildren.Any() || m_xmpro != null)
                    {
                        frm = new FrmMain();
                        ismdchild = true;
                    }
                    else
                    {
                        frm = this;
                        if (frm.WindowState == FormWindowState.Minimized) frm.WindowState = FormWindowState.Maximized;
                    }





                    // The progress values 5, 10, 56, 63 and 70 mark fixed stages. The finally
                    // block resets the bar to 0 on every exit, early returns included.
                    SetFrmMainPrgBar(5);

                    var xmpro = new XmProject_Data_Compare();
                    // The extension is upper-cased, so ".sje" is accepted as well as ".SJE".
                    var ext = Path.GetExtension(StrFilePath).ToUpper();
                    switch (ext)
                    {
                        case ".SJE":
                            {
                                SetFrmMainPrgBar(10);
                                bool flag = GcOpenSave.DeserializeXmProject_Compare(StrFilePath, ref xmpro, true, true,null);
                                //当打开文件出错时
                                if (!flag)
                                {
                                    return;
                                }
                                SetFrmMainPrgBar(56);
                                // Projects with IsXm set are refused here, so this path only loads
                                // the other kind.
                                if (xmpro.IsXm)
                                {
                                    ShowXmFileNotSupported();
                                    return;
                                }
                            }
                            break;
                        default:
                            {
                                MessageBox.Show("目前该版本暂不支持！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                    }

                    // After loading from the temp copy, the real path is restored. The recent-file
                    // list, later saves and the log then use the user's file, not the temp one.
                    if (isfile)
                    {
                        StrFilePath = strFilePathDes;
                        xmpro.m_path = strFilePathDes;
                    }

                    BackupFile(StrFilePath, 0);


                    SetFrmMainPrgBar(63);
                    // The tab and the document form are added to frm, which may be the new window
                    // rather than this one.
                    frm.OpenFrmDocument(xmpro);





                    SetFrmMainPrgBar(70);
                    if (ismdchild)
                    {
                        frm.Show();
                        frm.Activate();
                    }

                    // Subscription, window title, m_xmpro and the active project are all set on
                    // frm, so a newly created window owns the project.
                    xmpro.MyActiveXmEvent += frm.MyActiveXmEvent;
                    frm.SetApplicationName(xmpro);
                    frm.m_xmpro = xmpro;
                    frm.SetActiveProject(xmpro);
                    frm.InitXmproOpenInfo();

                    //记录最近打开的文件
                    commandState.AddOrMoveToTop(xmpro.m_path);
                    // The recent-file list and the window list are refreshed on this window, even
                    // when the project went to a new one.
                    commandState.RefreshOpenWindows(this);

                    //修改全局
                    BeldeDor.Win.ZaoJiaDb.Models.GlobalZaoJia.LstXm.Add(xmpro);
                    BeldeDor.Win.ZaoJiaDb.Models.GlobalZaoJia.WriteLog("打开图形文件：" + strFilePathDes);

                    // The temp copy is deleted even if the user declined to open it, so it is
                    // offered only once.
                    if (File.Exists(tempfile) && strFilePathDes != tempfile)
                    {
                        File.Delete(tempfile);
                    }


                    RebuildProjectMenus();

                    frm.RefreshMainPages(true);

                    #endregion
                }
                catch (Exception ex)
                {
                    // Only the stack trace is logged; the user sees the exception message.
                    BeldeDor.Win.ZaoJiaDb.Models.GlobalZaoJia.WriteLog("文件打开报错：" + ex.StackTrace);
                    ExpMessageBox.Show(this, "文件打开错误，错误描述为：" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, true, MessageBoxDefaultButton.Button1);
                }
                finally
                {
                    SetFrmMainPrgBar(0);
                }
            }
        }

        /// <summary>
        /// 检查是否可以切换(比对汇总是否修改过)
        /// </summary>
        /// <param name="xmpro"></param>
        /// <returns></returns>
        private bool ConfirmUnsavedProperties(XmProject_Data xmpro)
        {
            // The prompt appears only when some item has Lb 3 and Ssbb "比对". The names listed come
            // from items with Ssbb "比对数据", so the list can be empty.
            var dwgc = xmpro.gGcList.FirstOrDefault(w => w.Lb == 3 && w.Ssbb == "比对");
            if (dwgc != null)
            {
                #region 提示是否要打开该文件
                string dshz = "";
                foreach (var zaoJia_Property in xmpro.gGcList.Where(w => w.Lb == 3 && w.Ssbb == "比对数据"))
                {
                    dshz += zaoJia_Property.Mc + "\r\n";
                }

                GlobalZaoJia.WriteLog("待比对数据文件,文件为\r\n" + dshz + "文件路径:" + xmpro.m_path);

                // No is the default button. Only an explicit No returns false; every other path
                // returns true.
                if (
                    MessageBox.Show("获取定额需要执行比对软件,待比对数据文件,文件为\r\n" + dshz + "是否要继续获取定额?", "提示",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) ==
                    DialogResult.No)
                {
                    return false;
                }

                #endregion
            }
            return true;
        }

        /// <summary>
        /// 将选中工程设置为活动工程
        /// </summary>
        /// <param name="xmpro"></param>
        private void SetActiveProject(XmProject_Data_Compare xmpro)
        {
            // Sets the global active project first, so the controls and status pane refresh
            // against it.
            BeldeDor.Win.ZaoJiaDb.Models.GlobalZaoJia.gActiveXm = xmpro;
            this.UpdateControlAndStatusPane();
        }

        /// <summary>
        /// 单独打开预算文件
        /// </summary>
        void ShowXmFileNotSupported()
        {
            ExpMessageBox.Show(this, "无法单独打开预算文件,请打开工程文件.'新建'->'工程文件'->'从文件创建'", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, true, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// 激活已经打开该文件的窗口
        /// </summary>
        /// <param name="filePath"></param>
        private void ActivateExistingWindow(string filePath)
        {
            // If no window is found for the path, nothing happens.
            FrmMain frm = OperateView.GetMainWindowView(filePath);
            if (frm != null)
            {
                if (frm.WindowState == FormWindowState.Minimized) frm.WindowState = FormWindowState.Maximized;
                frm.Activate();
                // The caller reaches this only after finding the path in LstXm, so FirstOrDefault
                // finds a match there.
                if (GlobalZaoJia.LstXm.FirstOrDefault(w => w.m_path == filePath).IsXm)
                {
                    frm.DocumentTabs.SlideShowPage(0);
                }
            }
        }

        /// <summary>
        /// 根据是否为项目文件设置界面
        /// </summary>
        /// <param name="Isxm"></param>
        public void InitialControlState(bool Isxm)
        {
            // The command dock is visible only for IsXm projects.
            if (Isxm)
            {
                CommandDock.Visible = true;
            }
            else
            {
                CommandDock.Visible = false;
            }
        }

        /// <summary>
        /// 打开新的tab页面
        /// </summary>
        /// <param name="xmpro"></param>
        public void OpenFrmDocument(XmProject_Data_Compare xmpro)
        {
            // The tab's Tag holds the project path, which links the tab to its project. Closing
            // the tab runs OnDockingTabClosing.
            var tbPage = new C1DockingTabPage();
            // The tab icon depends on whether Version.IntSoft equals 1.
            tbPage.Image = BeldeDor.Win.ZaoJiaDb.Models.GlobalZaoJia.gSet.Version.IntSoft == 1 ?  Resources.SeaTagImage : Resources.ClouTagImage;
            tbPage.Tag = xmpro.m_path;
            tbPage.Text = xmpro.m_name;
            tbPage.ToolTipText = xmpro.m_name;
            tbPage.Closing += OnDockingTabClosing;
            this.WindowTabs.TabPages.Add(tbPage);

            // The document form is a maximized MDI child of this window and receives the project
            // it shows.
            Frm2018Document frm = new Frm2018Document(this, xmpro);
            frm.Text = xmpro.m_name;
            frm.WindowState = FormWindowState.Maximized;
            frm.MdiParent = this;
            frm.Show();

            GcFuctionHelper.CheckDwgcOpenNum();
        }
        /// <summary>
        /// 根据相应的工程文件状态设置界面
        /// </summary>
        /// <param name="prop"></param>
        private void ActiveXmState(ZaoJia_Property prop)
        {
            if (prop.dwgc_data != null)
            {
                // Takes the Blsz of the "当前单位" entry and looks for the fbfx row with the same
                // Blsz. For example, Blsz 100 with that row's Zhhj 90 logs the "not calculated"
                // note.
                var dshzqfblcounts = prop.dwgc_data.gGchz.gDicQfbl["当前单位"].Blsz;
                var zhay = prop.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(w => w.Blsz == dshzqfblcounts);
                if (zhay != null)
                {
                    if (zhay.Zhhj != dshzqfblcounts && !prop.dwgc_data.gDicIsCal)
                    {
                        GlobalZaoJia.WriteLog(prop.Mc + "未计算,请及时计算工程!");
                        // Setting gDicIsCal stops the same note from being logged again on later
                        // activations.
                        prop.dwgc_data.gDicIsCal = true;
                    }
                }
            }
        }

        #region MyActiveXm


        /// <summary>
        /// 激活工程文件
        /// </summary>
        /// <param name="xmpro"></param>
        public void OpenOneXm(XmProject_Data xmpro)
        {
        }

        /// <summary>
        /// 活动事件
        /// </summary>
        /// <param name="xmProject_Data"></param>
        public void MyActiveXmEvent(XmProject_Data_Compare xmProject_Data)
        {
        }
        #endregion



        #region 文件保存相关方法

        /// <summary>
        /// 保存所有文件
        /// </summary>
        public void SaveAllFile()
        {
            try
            {
                // Stays true for the whole loop so that OnBackupTimerTick skips its backup. The
                // finally block clears it even after the early return on failure.
                bolSdSave = true;
                #region 所有打开的MIDI窗口
                // The count ignores windows titled "更多工具", but the loop walks every FrmMain.
                // Windows without a project are skipped by the m_xmpro check.
                if (System.Windows.Forms.Application.OpenForms.OfType<FrmMain>().Where(w=>w.Text != "更多工具").Count() > 0)
                {
                    foreach (FrmMain frm in Application.OpenForms.OfType<FrmMain>())
                    {
                        if (frm.m_xmpro != null)
                        {
                            // Saves each window's project to its own path without prompting, with
                            // isCal true and isSdbf true. The first failure stops the loop;
                            // projects saved before it stay saved.
                            bool result = SaveFile(frm.m_xmpro.m_path, frm.m_xmpro, false, false,false,true,false,this.bolSdSave);
                            if (result == false)
                            {
                                ExpMessageBox.Show(null, "工程文件保存失败.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, true, MessageBoxDefaultButton.Button1);
                                return;
                            }
                        }
                    }
                    // One success message is shown after all projects are saved.
                    MessageBox.Show("文件保存成功.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else MessageBox.Show("可能未打开文件或打开的为结果文档,无法保存文件.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                #endregion
                bolSdSave = false;
            }
            catch (Exception)
            {
                MessageBox.Show("保存失败.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                this.bolSdSave = false;
            }
        }

        /// <summary>
        /// 由于SaveAll(Document another)无法及时更新工程文件,只能做一个临时备份保存
        /// </summary>
        public void UpdateBackup(string filename)
        {
            var di1 = Directory.CreateDirectory(DirHelper.DataDir + "Bak");
            // Counts every file in Bak whose name starts with the given name, so backups of a
            // project whose name extends this one are counted too. Bak is created when missing.
            var fileInfo = di1.GetFiles(filename + "*", SearchOption.TopDirectoryOnly).Where(w => w != null).ToList();
            // Nothing is deleted until the matching backups reach BackupNum. For example, with
            // BackupNum 5 and five backups, the oldest is removed, and the tick then writes a new
            // one, giving five again.
            if (fileInfo.Count < GlobalZaoJia.gSet.UserDef.Save.BackupNum) return;

            //remove oldest file when folder is full
            var rem = from p in fileInfo
                      where p.LastWriteTime == fileInfo.Min(f => f.LastWriteTime)
                      select p;
            // Every file sharing the oldest LastWriteTime is deleted, so a tie removes more than
            // one.
            foreach (var t in rem)
            {
                t.Delete();
            }
        }


        /// <summary>
        /// 自动备份设置
        /// </summary>
        private void RestartBackupTimer()
        {
            // Converts minutes to milliseconds, so 10 gives 600000.
            int nInterval = GlobalZaoJia.gSet.UserDef.Save.BackupTime * 60 * 1000;
            // When IsBackup is false, the timer is left as it is.
            if (GlobalZaoJia.gSet.UserDef.Save.IsBackup)
            {
                RefreshTimer.Interval = nInterval;
                // Stopping before starting makes the new interval count from now.
                RefreshTimer.Stop();
                RefreshTimer.Start();
            }
        }



        /// <summary>
        /// 备份计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackupTimerTick(object sender, EventArgs e)
        {
            // An interval of exactly 1 makes the tick do nothing.
            if (RefreshTimer.Interval == 1) return;

            if (m_xmpro != null)
            {
                // Skips the backup while a save-all is running, so the two saves do not overlap.
                if (bolSdSave)
                {
                    GlobalZaoJia.WriteLog("定时保存退出.bolSdSave为真,关闭程序还是"+this.m_xmpro.m_path);
                    return;
                }
                XmProject_Data_Compare pro = this.m_xmpro;
                string oldname = string.Empty;
                string newname = string.Empty;
                //原始文件名
                if(GlobalZaoJia.LstXm.Count(w=>w.m_name == pro.m_name)> 1)
                {
                    newname = Md5.Md5String(pro.m_path);
                }
                oldname = newname + pro.m_name;

                // Trims before writing, so the count stays at BackupNum after the new file is
                // added.
                UpdateBackup(oldname);

                string targetPath = DirHelper.DataDir + "Bak/";



                // Builds a name such as Bak/x.SJE.<yyyy-MM-dd-HH-mm-ss>.<ext>.bak. The extension
                // is XmFileExt for IsXm projects and GcFileExt for the rest.
                string filename = targetPath + oldname + "." + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + (pro.IsXm ? "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt : "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt) + ".bak";

                // Saves with isCal false and isZdBf true, so there is no progress bar and no
                // prompt. The project's path and change flag are left as they were.
                SaveFile(filename, pro, false, false,false,false,true,this.bolSdSave);
                ClearMemory();

                // The check reads the disk instead of SaveFile's result and warns when the backup
                // file is missing.
                if (!File.Exists(filename))
                {
                    MessageBox.Show("换成文件隐藏可能被杀毒软件清除.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }


        #endregion



        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="StrFilePath">文件名</param>
        /// <param name="istishi">是否提示</param>
        /// <param name="issaveas">另存为</param>
        /// <param name="isoldfile">是否是原文件</param>
        /// <param name="isZdBf">是否是自动备份</param>
        /// <param name="isSdbf">是否是手动保存</param>
        /// <returns></returns>
        public bool SaveFile(string StrFilePath, XmProject_Data_Compare xmprojectdata, bool istishi = false, bool issaveas = false, bool isoldfile = false,bool isCal = true, bool isZdBf = false, bool isSdbf = false,ExpProgressBar WaitingDlg = null)
        {
            // Without a project nothing is saved and false is returned.
            if (xmprojectdata == null) return false;
            // An empty path asks for one. The dialog suggests the project name and filters on the
            // IsXm or Gc extension.
            if (StrFilePath == "")
            {
                System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                dlg.InitialDirectory = GcFuctionHelper.GetSystemSavePath();
                if (!xmprojectdata.IsXm)
                {
                    if (issaveas) dlg.FileName = "" + xmprojectdata.m_name;
                    else dlg.FileName = xmprojectdata.m_name;
                    dlg.Filter = "工程文件(*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
                    dlg.DefaultExt = "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
                    dlg.FilterIndex = 1;
                    dlg.RestoreDirectory = true;
                }
                else
                {
                    if (issaveas) dlg.FileName = "" + xmprojectdata.m_name;
                    else dlg.FileName = xmprojectdata.m_name;
                    dlg.Filter = "图纸工程文件(*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                    dlg.DefaultExt = "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                    dlg.FilterIndex = 1;
                    dlg.RestoreDirectory = true;
                }
                DialogResult drResult = dlg.ShowDialog();
                // Cancelling returns true, so callers treat it as no failure.
                if (drResult == DialogResult.OK && dlg.FileName != "")
                {
                    StrFilePath = dlg.FileName;
                }
                else
                {
                    return true;
                }
                dlg.Dispose();
                dlg = null;
            }
            if (StrFilePath == "") return false;

            // With isoldfile, the project takes the new path and name before it is written.
            if (isoldfile)
            {
                xmprojectdata.m_path = StrFilePath;
                xmprojectdata.m_name = Path.GetFileName(StrFilePath);
            }



            //保存的进度条显示
            int process = 10;
            // With isZdBf every progress bar update is skipped, here and below.
            if (!isZdBf)
            {
                SetFrmMainPrgBar(process);
            }



            // Each unit with Lb 3 and data is written before the project file, adding 10 to the
            // progress each time. For example, three units give 20, 30 and 40. The first failure
            // returns false, and the project file is then not written.
            foreach (XmProject_Data xmproj in xmprojectdata.ListXmpro)
            {
                foreach (ZaoJia_Property zp in xmproj.gGcList)
                {
                    if (zp.Lb == 3 && zp.dwgc_data != null)
                    {
                        if (!isZdBf)
                        {
                            process += 10;
                            SetFrmMainPrgBar(process);
                        }
                        if (!GcOpenSave.SerializeDWGC(xmproj,zp,null, !isZdBf, !isZdBf))
                        {
                            if (istishi)
                            {
                                MessageBox.Show("预算要点保存失败，下次再试.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            if (!isZdBf)
                            {
                                SetFrmMainPrgBar(0);
                            }
                            return false;
                        }
                    }
                }
            }

            // Writes the whole project to StrFilePath. On failure, the units already written stay
            // on disk.
            if (!GcOpenSave.SerializeXmProject_Compare(StrFilePath, xmprojectdata, isZdBf, isSdbf,WaitingDlg))
            {
                if (istishi)
                {
                    MessageBox.Show("文件保存失败，下次再试.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                if (!isZdBf)
                {
                    SetFrmMainPrgBar(0);
                }
                return false;
            }

            if (!isZdBf)
            {
                process += 5;
                SetFrmMainPrgBar(process);
            }
            // Only non-backup saves clear g_IsChange, so a timed backup leaves the project marked
            // as changed.
            if (!isZdBf)
            {
                xmprojectdata.g_IsChange = false;
            }
            // Save-as makes the new file the project's path and name and updates the window title.
            if (issaveas)
            {
                xmprojectdata.m_path = StrFilePath;
                xmprojectdata.m_name = Path.GetFileName(StrFilePath);
                SetApplicationName(xmprojectdata);
            }
            if (!isZdBf)
            {
                SetFrmMainPrgBar(99);
            }

            //删除多余的文件
            RemoveDuoYuFile(StrFilePath, xmprojectdata.m_name);

            if (istishi)
            {
                MessageBox.Show("文件保存成功.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            ClearMemory();
            if (!isZdBf)
            {
                SetFrmMainPrgBar(0);
            }

            return true;
        }

        /// <summary>
        /// 删除之前文件时可能产生的多余的文件
        /// </summary>
        /// <param name="savedPath">工程文件路径</param>
        /// <param name="fileName"></param>
        private void RemoveDuoYuFile(string savedPath, string fileName)
        {
            try
            {
                string copyFilePath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "Temp/";
                copyFilePath += fileName;
                if (File.Exists(copyFilePath) && savedPath != copyFilePath)
                {
                    File.Delete(copyFilePath);
                }
            }
            catch (Exception e)
            {
                // A failed delete is only logged and does not fail the save.
                GlobalZaoJia.WriteLog("RemoveDuoYuFile:" + e.Message);
            }
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        public void ClearMemory()
        {
            // Memory release is handed to GcFuctionHelper with false. Both SaveFile and the backup
            // tick call this after writing.
            GcFuctionHelper.ReleaseMemory(false);
        }
    }
}
