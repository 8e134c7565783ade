/*
 * Closes, saves and tracks the main window's documents: it saves the active project, closes MDI
 * editing windows and their docking tabs, and keeps ribbon buttons, the status label, the progress
 * bar and the recent-files menu in line with what is open. Tab and document state is shared
 * through two flags: bolClosingTab, set while a tab is closing, and bolSdSave, set during a save.
 * OnFormClosing runs CloseAll and then CloseSoft, and cancels the close if either returns false.
 * CloseMDIChildren and CloseProject release the project held in m_xmpro and then refresh the
 * pages, the menus and the title. ExpActivateMdiChild brings a chosen MDI child to the front by
 * sending a WM_MDINEXT message to the MDI client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb.Models;
using System.IO;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.Win.C1Ribbon;
using C1.Win.C1Command;
using BeldeDor.Win.ZaoJia.OperateViews;
using Launcher;

namespace BeldeDor.Win.ZaoJia
{
    public partial class FrmMain
    {
        #region V2018
        /// <summary>
        /// 释放窗体
        /// </summary>
        /// <param name="formToClose"></param>
        private void UnloadDocument(Frm2018Document formToClose, int IsUnLoadTab=-1)
        {
            // A null form is ignored; otherwise IsUnLoadTab, which defaults to -1, is passed to
            // the form's own UnLoadForm.
            if (formToClose != null)
                formToClose.UnLoadForm(IsUnLoadTab);
        }
        /// <summary>
        /// 设置窗体标题
        /// </summary>
        /// <param name="xmpro"></param>
        public void SetApplicationName(XmProject_Data_Compare xmpro)
        {
            string toptext = string.Empty;
            // The title is the configured version title followed directly by the version text,
            // with no separator between them.
            toptext = GlobalZaoJia.gSet.Version.Title +GlobalZaoJia.gSet.Version.Version;
         
            Text = toptext;


        }
        /// <summary>
        /// 复制文件到 Data
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool BackupFile(string sourceFile, int type)
        {
            try
            {
                // Only type 0 copies anything; any other type returns true without touching the
                // disk.
                if (type == 0)
                {
                    string fileName = Path.GetFileName(sourceFile);
                    string fileExt = Path.GetExtension(sourceFile);
                    // The copy lands in DataDir with "FingerPrint" placed between the file name
                    // and a second copy of its extension, and overwrites any earlier copy. For
                    // example, "D:\p\a.gc" becomes DataDir\a.gcFingerPrint.gc.
                    File.Copy(sourceFile, DirHelper.DataDir + @"\" + fileName + "FingerPrint" + fileExt, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                // A failed copy is only logged, and the caller gets false instead of an exception.
                GlobalZaoJia.WriteLog("复制文件出错！" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="issaveas"></param>
        public void SaveFile(int issaveas)
        {
            try
            {
                if (GlobalZaoJia.gActiveXm != null)
                {
                    XmProject_Data_Compare xmpro = GlobalZaoJia.gActiveXm;
                    if (xmpro == null)
                        return;
                    // bolSdSave marks a user-started save for the whole call, and the finally
                    // block clears it again even when the save fails.
                    this.bolSdSave = true;
                    // The extension is upper-cased so that ".gc" and ".GC" both match. Files with
                    // any other extension skip saving but are still logged as saved below.
                    string ExtName = Path.GetExtension(xmpro.m_path).ToUpper();
                    switch (ExtName)
                    {
                        case ".SJE":
                        case ".GC"://单位工程
                            if (issaveas == 1)
                            {
                                // Save-as passes an empty path, so the overload must get the
                                // target path some other way. No success box is shown on this
                                // branch.
                                if (!SaveFile("", xmpro, true, true, false, true, false, false, null))
                                {
                                    MessageBox.Show("当前的预算书保存失败，可能已经打开，请先关闭原来的文件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                            }
                            else
                            {
                                // A plain save writes back to the project's own path and reports
                                // success only after the overload returns true.
                                if (!SaveFile(xmpro.m_path, xmpro, false, false, false, false, false, false, null))
                                {
                                    MessageBox.Show("当前的预算书保存失败，可能已经打开，请先关闭原来的文件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                                MessageBox.Show(xmpro.m_name + "保存成功!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }

                            break;
                        default:
                            break;
                    }
                    GlobalZaoJia.WriteLog("完成保存工程文件" + xmpro.m_path);
                }
                else
                    System.Windows.Forms.MessageBox.Show("工程未创建！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("保存文件时出错:" + ex.Message + "，请重试或者终止操作！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                this.bolSdSave = false;
            }
        }
        /// <summary>
        /// 取消保存
        /// </summary>
        /// <param name="xmProjectData"></param>
        /// <returns></returns>
        public bool SaveAutoBackup(XmProject_Data_Compare xmProjectData)
        {
            // A missing project, a project with no path, or an unchanged project counts as already
            // handled, so the method returns true without writing anything.
            if (xmProjectData == null)
                return true;
            string filepath = xmProjectData.m_path;
            if (string.IsNullOrEmpty(filepath))
                return true;


            bool ischange = xmProjectData.g_IsChange;
            if (!ischange)//如果工程数据无更改，则无需保存
                return true;
            //先保存上次未保存的文件
            GlobalZaoJia.WriteLog("取消保存，重新保存工程文件" + filepath);
            string sourceFile = Path.GetExtension(filepath);
            // The backup path keeps the folder and base name and appends "Temp", a 14-digit
            // yyyyMMddHHmmss stamp, the original extension, and then the configured project or
            // unit-project extension depending on IsXm. For example, "D:\p\a.gc" becomes
            // "D:\p\aTemp" + stamp + ".gc" + that extension.
            string soureFlie = filepath.Left(filepath.Length - sourceFile.Length) + "Temp" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + sourceFile + (xmProjectData.IsXm ? GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt : GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt);
            // The current bolSdSave value goes through as isSdbf, so a backup made from CloseAll's
            // "No" branch is flagged as happening during a user save.
            return SaveFile(soureFlie, xmProjectData, istishi: false, issaveas: false, isoldfile: false, isZdBf: true, isSdbf: bolSdSave);

        }
        /// <summary>
        /// 刷新工程管理器
        /// </summary>
        public void RefreshProjectManager()
        {
            UpdateStatusPane();//同时刷新状态栏
        }
        /// <summary>
        /// 处理文档页签关闭事件。关闭页签对应的编辑窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDockingTabClosing(object sender, CancelEventArgs e)
        {
            // The page Tag holds the document path that CloseDocumentByPath matches against.
            C1DockingTabPage page = sender as C1DockingTabPage;
            // bolClosingTab stays set until CloseDocumentByPath's finally block. If
            // RefreshMainPages runs while it is set, it does not remove any tab pages.
            bolClosingTab = true;
            // The tab closes only if the matching editing window actually closed, or if there was
            // no such window.
            e.Cancel = !CloseDocumentByPath(page.Tag.ToString());
        }
        /// <summary>
        /// 按文件路径关闭编辑窗口
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        private bool CloseDocumentByPath(string strPath)
        {
            DocumentPathFilter filter = new DocumentPathFilter();
            filter.strPath = strPath;
            try
            {
                // The first MDI child whose path matches the filter is taken; if none matches,
                // nothing is closed and the result is true.
                Form frm = MdiChildren.FirstOrDefault(filter.IsOpenWithPath);
                if (frm != null)
                {
                    Frm2018Document doc = frm as Frm2018Document;
                    doc.Close();
                    // A form that is still not disposed after Close() means its own closing logic
                    // refused, so the tab must stay.
                    if (!doc.IsDisposed)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The flag is cleared here whatever happens, so a failed close cannot leave
                // RefreshMainPages unable to remove tabs.
                bolClosingTab = false;
            }
        }
        /// <summary>
        /// 刷新主界面页签
        /// </summary>
        /// <param name="IsMrDwgcOpen"></param>
        public void RefreshMainPages(bool IsMrDwgcOpen = true)
        {
            Frm2018Document activePage = null;
            if (m_xmpro != null && m_xmpro.m_dwgcpage != null)
            {
                activePage = m_xmpro.m_dwgcpage as Frm2018Document;
            }
            List<C1DockingTabPage> removePages = new List<C1DockingTabPage>();
            // A tagged page with no matching MDI child is stale. The pages are collected first and
            // removed after the loop, because removing from TabPages inside this foreach would
            // break the enumeration.
            foreach (C1DockingTabPage page in WindowTabs.TabPages)
            {
                TabPageMatcher matcher = new TabPageMatcher();
                matcher.tabpage = page;
                if (matcher.tabpage.Tag != null)
                {
                    Form frm = MdiChildren.FirstOrDefault(matcher.IsOpenInTab);
                    if (frm != null)
                    {
                        // Only the page whose form is the current project's unit-project page gets
                        // focus.
                        if (frm.Equals(activePage))
                        {
                            matcher.tabpage.Focus();
                            matcher.tabpage.Select();
                            matcher.tabpage.Show();
                        }
                    }
                    else
                    {
                        removePages.Add(matcher.tabpage);
                    }
                }
            }
            // Stale pages are left in place while a tab close is in progress.
            if (!bolClosingTab)
            {
                foreach (C1DockingTabPage page in removePages)
                {
                    if (WindowTabs.TabPages.Contains(page))
                    {
                        WindowTabs.TabPages.Remove(page);
                    }
                }
            }
            removePages.Clear();
            removePages = null;
            // Tabs show only when the page-display setting is on and at least one MDI child
            // exists.
            if (GlobalZaoJia.gSet.UserDef.Basic.IsPageShow)
            {
                if (MdiChildren.Count() == 0)
                {
                    WindowTabs.Visible = false;
                }
                else
                {
                    WindowTabs.Visible = true;
                }
            }
            else
            {
                WindowTabs.Visible = false;
            }
            // By default, an open project whose IsXm is false hides the tab strip even when the
            // rule above would show it.
            if (IsMrDwgcOpen)
            {
                if (m_xmpro != null && !m_xmpro.IsXm)
                {
                    WindowTabs.Visible = false;
                }
            }
        }
        /// <summary>
        /// 按工程标识定位编辑窗口
        /// </summary>
        /// <param name="strGcGuid"></param>
        public void DingweiMDIWindowFromPage(string strGcGuid)
        {
            GcGuidFilter filter = new GcGuidFilter();
            filter.strGcGuid = strGcGuid;
            // Only the first MDI child matching the GUID is activated; if none matches, the call
            // does nothing.
            Form frm = MdiChildren.FirstOrDefault(filter.IsOpenWithGuid);
            if (frm != null)
            {
                ExpActivateMdiChild(frm as Frm2018Document);
            }
        }
        /// <summary>
        /// 关闭MDIchild编辑窗口
        /// </summary>
        /// <param name="xmpro"></param>
        public void CloseMDIChildren(XmProject_Data_Compare xmpro)
        {
           
            if (xmpro!=null)
            {
                // A project with IsXm false is disposed and the active project cleared. A project
                // with IsXm true stays open, and only the status label is refreshed.
                if (!xmpro.IsXm)
                {
                    xmpro.Dispose();
                    xmpro = null;
                    m_xmpro = null;
                    SetActiveProject(null);
                    RebuildProjectMenus();
                }
                else
                {
                    RefreshProjectManager();
                }
            }

            RefreshMainPages();
            UpdateControlAndStatusPane();
            // The title, open-project info and pages are refreshed in both cases, after m_xmpro
            // may have been cleared.
            SetApplicationName(m_xmpro);
            InitXmproOpenInfo();
        }

        private void CloseProject()
        {
            if (m_xmpro != null)
            {
                m_xmpro.Dispose();
                m_xmpro = null;
                SetActiveProject(null);
                // Clearing DocumentTabPage removes the controls that were showing the disposed
                // project.
                if (DocumentTabPage.Controls.Count > 0)
                {
                    DocumentTabPage.Controls.Clear();
                }
                InitialControlState(false);
                RebuildProjectMenus();
            }
            // Title and open info are reset even when no project was open.
            SetApplicationName(m_xmpro);
            InitXmproOpenInfo();
        }
        public void UpdateControlAndStatusPane()
        {
            UpdateControlsState();
            UpdateStatusPane();
        }
        /// <summary>
        /// 依据当前编辑状态，启用或关闭主菜单中的相关功能按钮
        /// </summary>
        private void UpdateControlsState()
        {
            //RibbonItems
            FilterChangedButton.Enabled = true;
            // Everything is enabled first and then switched off as a block when there is no active
            // project, so no button keeps an earlier state.
            FilterErrorButton.Enabled = true;
            FilterAllButton.Enabled = true;
            SettingsButton.Enabled = true;
            RecentDocsButton.Enabled = true;
            PageSetupButton.Enabled = true;
            PrintSetupButton.Enabled = true;

            if (GlobalZaoJia.gActiveXm == null)
            {
                FilterChangedButton.Enabled = false;
                FilterErrorButton.Enabled = false;
                FilterAllButton.Enabled = false;
                SettingsButton.Enabled = false;
                RecentDocsButton.Enabled = false;
                PageSetupButton.Enabled = false;
                PrintSetupButton.Enabled = false;
            }
            // With page tabs shown, only Close All is offered; without them, only Close Window is.
            if (GlobalZaoJia.gSet.UserDef.Basic.IsPageShow)
            {
                CloseWindowButton.Enabled = false;
                CloseAllButton.Enabled = true;
            }
            else
            {
                CloseWindowButton.Enabled = true;
                CloseAllButton.Enabled = false;
            }
        }
        /// <summary>
        /// 刷新工程管理器状态
        /// </summary>
        public void UpdateStatusPane()
        {
            XmProject_Data_Compare xmpro = GlobalZaoJia.gActiveXm;
            // With no active project, the label keeps whatever text it last had.
            if (xmpro == null)
                return;
            // The label shows the folder that holds the project file, not the file name.
            ChartLabel.Text = Path.GetDirectoryName(xmpro.m_path);
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseForm()
        {
            COPYDATASTRUCT cds;

            cds.dwData = new IntPtr(100);
            cds.lpData = "";
            cds.cbData = 1;
            // The request goes through SendMessage to this form's own handle, with the structure
            // filled in just above.
            SendMessage(base.Handle, 274, 61536, ref cds);
        }
        /// <summary>
        /// 当前工程改变时刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProjectChanged(object sender, EventArgs e)
        {
            // Rebuilds the project menus after the active project is reset from m_xmpro.
            SetActiveProject(m_xmpro);
            RebuildProjectMenus();
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // IsFileOpen guards against re-entry: a close request that arrives while one is
            // already being handled is cancelled.
            if (IsFileOpen)
            {
                e.Cancel = true;
                return;
            }
            try
            {
                IsFileOpen = true;
                // CloseAll and then CloseSoft must both agree; either one returning false keeps
                // the window open.
                if (!CloseAll())
                {
                    e.Cancel = true;
                    return;
                }
                if (!CloseSoft())
                {
                    e.Cancel = true;
                    return;
                }
                ClearMemory();
            }
            catch (Exception ex)
            {
                // After an exception the close is not cancelled, so the window still closes after
                // this message.
                MessageBox.Show("出现异常" + ex.Message + "！程序将退出！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                IsFileOpen = false;
            }
        }
        /// <summary>
        /// 关闭所有
        /// </summary>
        public bool CloseAll()
        {
            // Any open MDI child blocks closing completely; those windows have to be closed first.
            if (MdiChildren.Count() > 0)//判断是否能够关闭
            {
                return false;
            }
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                // FinishEditing commits any grid cell still being edited, so the save below
                // includes it.
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }

            if (m_xmpro != null && m_xmpro.IsXm)//项目工程存在,询问是否保存，保存文件
            {

                //退出对话框
                DialogResult result = DialogResult.Yes;
                // With save-on-exit turned on, the answer is Yes and no question is asked.
                if (GlobalZaoJia.gSet.UserDef.Basic.IsSaveOnExit)
                {
                    result = DialogResult.Yes;
                }
                else
                {
                    result = MessageBox.Show(m_xmpro.m_path + "\n是否保存计项目算文件？", "提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                }

                try
                {
                    bolSdSave = true;
                    switch (result)
                    {

                        case DialogResult.Cancel:
                            return false;
                        case DialogResult.Yes:
                            GlobalZaoJia.WriteLog("执行了工程保存菜单！" + m_xmpro.m_path);
                            // The project is closed only after the save succeeds; a failed save
                            // returns false and keeps the project and the window.
                            if (SaveFile(m_xmpro.m_path, m_xmpro, false, true, false, false, false, false, null))//需要先判断文件是否保存成功
                            {
                                CloseProject();
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        case DialogResult.No:
                            // "No" still writes a timestamped temporary copy when there are
                            // unsaved changes, then updates the list entry for the active project
                            // and closes the project.
                            SaveAutoBackup(m_xmpro);
                            if (GlobalZaoJia.gActiveXm != null)
                            {
                                XiuGaiListItem(GlobalZaoJia.gActiveXm.m_path, GlobalZaoJia.gActiveXm.m_name);

                            }
                            CloseProject();

                            break;

                    }


                }
                catch (Exception ex)
                {
                    MessageBox.Show(@"出现异常" + ex.Message + "。请保存文件为新工程或者处理异常后再关闭窗体。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                finally
                {
                    bolSdSave = false;
                }

            }
            // Reached when there is no project, when IsXm is false, or after the "No" branch. All
            // of these allow closing.
            return true;
        }
        /// <summary>
        /// 关闭软件，是否退出程序
        /// </summary>
        public bool CloseSoft()
        {


            // If project windows remain in LstXm, or another FrmMain is open, only this window
            // closes, with no exit prompt.
            if (GlobalZaoJia.LstXm.Count > 0)//如果还有分窗口则不关闭软件
            {
                return true;
            }
            if (Application.OpenForms.OfType<FrmMain>().Count() > 1)
            {
                return true;
            }

            // IntSoft equal to 1 picks the generic question; any other value names the product
            // title.
            DialogResult aaa = MessageBox.Show(GlobalZaoJia.gSet.Version.IntSoft == 1 ? "确定是否退出软件吗?" : "确认要退出" + GlobalZaoJia.gSet.Version.Title + "吗?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            bool classGSRow = aaa != DialogResult.No;
            if (classGSRow)
            {

                //保存业务状态
                OperateView.SaveRecentFiles();

                //关闭没有的窗口
                List<Form> childs = new List<Form>();

                // Other forms are copied into a list first, because closing them while enumerating
                // Application.OpenForms would change that collection. This window and its MDI
                // children are skipped.
                foreach (Form f in Application.OpenForms)
                {
                    if (Object.Equals(f, this))
                        continue;
                    if (this.MdiChildren.Contains(f))
                        continue;
                    childs.Add(f);
                }
                foreach (Form f in childs)
                {
                    try
                    {
                        f.Close();
                    }
                    catch (Exception ex)
                    {
                        // A form that throws while closing is logged, and shutdown carries on with
                        // the rest.
                        GlobalZaoJia.WriteLog("强制关闭" + f.Name + "时，失败。原因" + ex.Message);
                    }
                }
            }


            // The result is true unless the user answered No.
            return classGSRow;
        }
        /// <summary>
        /// 显示提示信息
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="flag"></param>
        private void ShowNotify(string title, string message, bool flag = false)
        {
            // Passes the call straight to the launcher's notification.
            StartupProgram.ShowNotify(title, message, flag);
        }
        #endregion


        #region V2018
        /// <summary>
        /// 注册文档类
        /// </summary>
        public void InitializeRecentDocumentList()
        {
            if (StartupProgram.AppSettings.RecentDocuments == null)
            {
                // A missing collection is created, so CommandState always gets a list to work
                // with.
                StartupProgram.AppSettings.RecentDocuments = new StringCollection();
            }
            mainRibbon.ApplicationMenu.RightPaneItems.Clear();
            // CommandState fills the ribbon's right pane from the recent-documents list and calls
            // OpenRecentFile when an entry is chosen.
            commandState = new CommandState(
             mainRibbon.ApplicationMenu.RightPaneItems,
             StartupProgram.AppSettings.RecentDocuments,
             new CommandState.OpenDocumentHandler(OpenRecentFile));
        }
        /// <summary>
        /// 打开文件时的应用菜单Item
        /// </summary>
        /// <param name="filePath"></param>
        private void OpenRecentFile(string filePath)
        {
            // A recent entry whose file no longer exists shows a message and opens nothing.
            if (!File.Exists(filePath))
            {
                MessageBox.Show("指定的文件路径已经不存在了" + filePath);
                return;
            }
            OpenFile(filePath);
        }
        /// <summary>
        /// 设置界面进度条
        /// </summary>
        /// <param name="intValue"></param>
        public void SetFrmMainPrgBar(int intValue)
        {
            // Values over 100 are ignored; 0 means finished and restores the normal cursor, and
            // any other value shows the wait cursor.
            if (intValue>100)
                return;
            if (intValue != 0)
            {
                this.Cursor = Cursors.WaitCursor;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
            ProgressBar.Value = intValue;
            // DoEvents lets the bar and cursor repaint while the caller keeps the UI thread busy.
            Application.DoEvents();
        }





        /// <summary>
        /// 激活窗口
        /// </summary>
        /// <param name="childToActivate"></param>
        public void ExpActivateMdiChild(Form childToActivate)
        {
            // Nothing happens when no MDI child is active or the target is already active.
            if (ActiveMdiChild != null)
                if (ActiveMdiChild != childToActivate)
                {
                    MdiClient client = GetMDIClient();
                    int intChildrenCount = this.MdiChildren.Length;
                    Control otherMDIWindow = null;
                    // The target's index in the MDI client's control list decides which neighbour
                    // the message starts from; an index of -1 means it is not a child of this
                    // window.
                    int intFormLocation = client.Controls.IndexOf(childToActivate);
                    if (intFormLocation < 0)
                        throw new InvalidOperationException("要激活的窗口不存在！");
                    // A target at index 0 uses Controls[1] as its neighbour; otherwise the control
                    // just before it is used. For example, index 3 uses Controls[2].
                    if (intFormLocation == 0)
                        otherMDIWindow = client.Controls[1];
                    else
                        otherMDIWindow = client.Controls[intFormLocation - 1];
                    // The direction flag is 1 only when the target is first. WM_MDINEXT then moves
                    // activation from that neighbour to the target.
                    IntPtr tmpIntPtr = new IntPtr((intFormLocation == 0) ? 1 : 0);
                    SendMessage(client.Handle, WM_MDINEXT, otherMDIWindow.Handle, tmpIntPtr);
                }
        }
        #endregion

        /// <summary>
        /// 获取mdi客户窗口
        /// </summary>
        /// <returns></returns>
        public  MdiClient GetMDIClient()
        {
            // Returns the first MdiClient among this form's direct controls.
            foreach (Control ctrl in this.Controls)
            {
                if (ctrl is MdiClient)
                    return (ctrl as MdiClient);
            }
            throw new InvalidOperationException("MDI父窗口没有包含客户区!");
        }
        public void rbtnClear_AppItem_Click()
        {
            mainRibbon.ApplicationMenu.RightPaneItems.Clear();
            // The right pane is cleared and the open windows are refreshed before the list is
            // rebuilt, which clears and refills the pane again.
            commandState.RefreshOpenWindows(this);
            InitializeRecentDocumentList();
        }
        /// <summary>
        /// 开始使用的窗体
        /// </summary>
        public void OpenGuidWindow()
        {
            // The start dialog is modal; the file it picks is opened after it closes, while it has
            // not yet been disposed.
            using (FrmGuidWindow frm = new FrmGuidWindow(this))
            {
                frm.Owner = this;
                frm.ShowDialog();
                //打开文件
                if (!string.IsNullOrEmpty(frm.m_strFilePath))
                {
                    // "OPEN" is not a path: the start page's open button asks for OpenFile() without
                    // a path. An empty value opens nothing.
                    if (frm.m_strFilePath == "OPEN")
                    {
                        OpenFile();
                    }
                    else
                    {
                        OpenFile(frm.m_strFilePath);
                    }


                }
            }
        }

    }
}
