/*
 * Runs the main window's commands for tender and bid files: generating, receiving and checking
 * bidding and tender files, encrypting framework files, importing Excel bills, picking materials
 * and machinery, cloud backup and XML viewing. Most commands first need an open project in
 * GlobalZaoJia.gActiveXm. They then call GcOpenSave.WaitLoadData and CalGc(false, ...) on the
 * project and its active unit project before any form opens. The generate and encrypt commands
 * share one choice step: a frmZTBXzDq built for the project supplies ZtbFilter entries, one is
 * matched automatically or picked by the user, and its Level picks the generator form that opens.
 * Most commands end by opening a window owned by mainWindowView, modal except the checking view.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class MainWindowViewModel : ModelBase
    {
        // The keyword of the level-2 (现场招标) tender filter; its text is hidden, so it holds its own name (src/ProgramConstants.cs).
        private const string QD_XCZH = "QD_XCZH";

        /// <summary>
        /// 监理工程师审阅2016年招投标开标记录专用
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenFhxCheckTool()
        {
            // frmSelZtbFiles is shown modally first. After it closes, its m_strZbPath and
            // m_strTbPath hold the chosen bidding and tender file paths, and an empty bidding path
            // ends the command with no message.
            frmSelZtbFiles ztbFiles = new frmSelZtbFiles();
            ztbFiles.Owner = mainWindowView;
            ztbFiles.ShowDialog();
            // bol is passed by reference to both GetZipXmlFile calls, so either call may change
            // it.
            bool bol = true;
            if (string.IsNullOrEmpty(ztbFiles.m_strZbPath))
            {
                return;
            }
            else
            {
                // Contains is ordinal and case-sensitive: "a.zip" matches, "a.ZIP" does not, and
                // ".zip" anywhere in the path counts. A match swaps the path for the file
                // GetZipXmlFile returns, and if that file does not exist the command ends
                // silently.
                if (ztbFiles.m_strZbPath.Contains(".zip"))
                {
                    string nowpath = GcFuctionHelper.GetZipXmlFile(ztbFiles.m_strZbPath, ref bol);
                    if (!File.Exists(nowpath))
                    {
                        return;
                    }

                    // Overwriting the dialog's field means the view below is built from the
                    // extracted file, not the archive.
                    ztbFiles.m_strZbPath = nowpath;

                } //如果招标是zip文件格式需要先解压

                // The tender path is checked only after the bidding archive has been extracted, so
                // an empty tender path ends the command with that extraction already done.
                if (string.IsNullOrEmpty(ztbFiles.m_strTbPath))
                {
                    return;
                }
                else if (ztbFiles.m_strTbPath.Contains(".zip"))
                {
                    string nowpath = GcFuctionHelper.GetZipXmlFile(ztbFiles.m_strTbPath, ref bol);
                    if (!File.Exists(nowpath))
                    {
                        return;
                    }
                    // Both paths now name existing files when they came from archives; plain paths
                    // are passed on without an existence check.
                    ztbFiles.m_strTbPath = nowpath;
                } //如果是投标文件时zip文件格式需要先解压

                // The wait splash is raised before frmCheckZTBFileView is constructed with both
                // resolved paths.
                WaitingDlg.InitSplasher("正在加载文件请稍后......", 1.0, true);
                frmCheckZTBFileView ztbView = new frmCheckZTBFileView(ztbFiles.m_strZbPath, ztbFiles.m_strTbPath);

                ztbView.Owner = this.mainWindowView;
                // Show, not ShowDialog: the checking view stays open without blocking the main
                // window, and this method returns at once.
                ztbView.Show();
            }
        }

        /// <summary>
        /// 选择机械或人工
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenJpclPicker()
        { 
            // Needs both an open project and an active unit project; if either is missing it
            // returns with no message, unlike the generate commands.
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null) return;
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);//等待载入时有意外
            // The unit project is recalculated before the picker reads it.
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            // The project's page must be a ucGongChengView; any other page type ends the command
            // silently.
            ucGongChengView ucView = GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView;
            if (ucView == null) return;
            // Tab index 2 is selected before the picker opens; the assignment is skipped when that
            // tab is already selected.
            if (ucView.Tab_GC.SelectedIndex != 2)
            {
                ucView.Tab_GC.SelectedIndex = 2;
            }
            // This is the same object as ucView, cast again; the picker window receives it.
            var jxGCRGClView = GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView;
            ProcessItemSelectWindow jpcl = new ProcessItemSelectWindow(jxGCRGClView);
            jpcl.Owner = this.mainWindowView;
            jpcl.ShowDialog();
        }
        /// <summary>
        /// 选择主材或设备
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenZgjclPicker()
        {
            // Follows the same steps as OpenJpclPicker but opens frmXuanzeZgcl for the same view.
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null) return;
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);//等待载入时有意外
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            ucGongChengView ucView = GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView;
            if (ucView == null) return;
            if (ucView.Tab_GC.SelectedIndex != 2)
            {
                ucView.Tab_GC.SelectedIndex = 2;
            }
            var jxGCRGClView1 = GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView;
            frmXuanzeZgcl zgcl = new frmXuanzeZgcl(jxGCRGClView1);
            zgcl.Owner = this.mainWindowView;
            zgcl.ShowDialog();
        }
        /// <summary>
        /// ·生成招标文件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CreatZB()
        {
            // Only the project is required here; gActiveDwgc is not checked, unlike in
            // JieShouExcel.
            if (GlobalZaoJia.gActiveXm == null)
            {
                MessageBox.Show("请打开新建或打开项目文件！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);//等待载入时有意外
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            // The selection form is built with "招标" here and with other strings in CreatTb and
            // CreatKZJ; its ListztbFilter is read before the form is ever shown.
            frmZTBXzDq ztbXzDq = new frmZTBXzDq(GlobalZaoJia.gActiveXm, "招标");
            // Reads the 工作类型 value of the first entry in gGcList; indexing [0] needs the list to
            // hold at least one entry.
            var strZtbdq = GlobalZaoJia.gActiveXm.gGcList[0].GetValue("工作类型", "定额");
            // Automatic match: the first filter in list order that is either level 1 with that
            // keyword or level 2 with keyword QD_XCZH. Example: with the order [level 2 QD_XCZH,
            // matching level 1], the level 2 filter wins.
            ZtbFilter ztbFilter = ztbXzDq.ListztbFilter.FirstOrDefault(p => (p.Level == 1 && p.Keyword == strZtbdq) || (p.Level == 2 && p.Keyword == QD_XCZH));
            // No automatic match: the user picks. Cancelling (bolOk false) ends the command;
            // otherwise the first checked filter is used, and if none is checked ztbFilter stays
            // null and no generator opens.
            if (ztbFilter == null)
            {
                ztbXzDq.Owner = this.mainWindowView;
                ztbXzDq.ShowDialog();
                if (!ztbXzDq.bolOk) return;
                ztbFilter = ztbXzDq.ListztbFilter.FirstOrDefault(p => p.IsCheck == true);
            }
            if (ztbFilter != null)
            {
                // The level picks the generator form. Levels 2 to 5 also pass the filter keyword,
                // level 1 passes only the project, and a level outside 1 to 5 opens nothing.
                if (ztbFilter.Level == 1)//清单招标
                {
                    frmShengChengZhBWJWSh zb = new frmShengChengZhBWJWSh(GlobalZaoJia.gActiveXm);
                    zb.Owner = this.mainWindowView;
                    zb.ShowDialog();
                }
                else if (ztbFilter.Level == 4)
                {
                    frmShengChengHFZhBWJWSh hf = new frmShengChengHFZhBWJWSh(GlobalZaoJia.gActiveXm, ztbFilter.Keyword);
                    hf.Owner = this.mainWindowView;
                    hf.ShowDialog();
                }
                else if (ztbFilter.Level == 5)
                {
                    frmShengChengBBZhBWJWSh2023 bb = new frmShengChengBBZhBWJWSh2023(GlobalZaoJia.gActiveXm, ztbFilter.Keyword);
                    bb.Owner = this.mainWindowView;
                    bb.ShowDialog();
                }
                else if (ztbFilter.Level == 3)//为机外
                {
                    frmShengChengWJZBWJ wj = new frmShengChengWJZBWJ(GlobalZaoJia.gActiveXm, ztbFilter.Keyword);
                    wj.Owner = this.mainWindowView;
                    wj.ShowDialog();
                }
                else if (ztbFilter.Level == 2)
                {
                    frmShengChengXCZhBWJWSh xc = new frmShengChengXCZhBWJWSh(GlobalZaoJia.gActiveXm, ztbFilter.Keyword);
                    xc.Owner = this.mainWindowView;
                    xc.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 接收招标招标文件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void JieShouZB()
        {
            // Needs no open project; the receive window gets the main window both as constructor
            // argument and as Owner.
            ReceiveDocumentWindow frmjsZb = new ReceiveDocumentWindow(this.mainWindowView);
            frmjsZb.Owner = this.mainWindowView;
            frmjsZb.ShowDialog();
        }
        /// <summary>
        /// ·生成投标投标文件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CreatTb()
        {
            // Same selection step as CreatZB, built with "投标". Each chosen form gets false as its
            // last argument, while CreatKZJ passes true to the same forms.
            if (GlobalZaoJia.gActiveXm == null)
            {
                MessageBox.Show("请打开新建或打开项目文件！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);//等待载入时有意外
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            frmZTBXzDq ztbXzDq = new frmZTBXzDq(GlobalZaoJia.gActiveXm, "投标");


            var strZtbdq = GlobalZaoJia.gActiveXm.gGcList[0].GetValue("工作类型", "定额");
            ZtbFilter ztbFilter = ztbXzDq.ListztbFilter.FirstOrDefault(p => (p.Level == 1 && p.Keyword == strZtbdq) || (p.Level == 2 && p.Keyword == QD_XCZH));
            if (ztbFilter == null)
            {
                ztbXzDq.Owner = this.mainWindowView;
                ztbXzDq.ShowDialog();
                if (!ztbXzDq.bolOk) return;
                ztbFilter = ztbXzDq.ListztbFilter.FirstOrDefault(p => p.IsCheck == true);
            }
            if (ztbFilter != null) if (ztbFilter != null)
                {
                    // Level 1 passes the project and false; levels 2 to 5 also pass the filter
                    // keyword to their tender form.
                    if (ztbFilter.Level == 1)//清单投标
                    {
                        frmShengChengTBWJWSh tb1 = new frmShengChengTBWJWSh(GlobalZaoJia.gActiveXm, false);
                        tb1.Owner = this.mainWindowView;
                        tb1.ShowDialog();
                    }
                    else if (ztbFilter.Level == 4)
                    {
                        frmShengChengHFTBWJWSh tb1 = new frmShengChengHFTBWJWSh(GlobalZaoJia.gActiveXm, ztbFilter.Keyword, false);
                        tb1.Owner = this.mainWindowView;
                        tb1.ShowDialog();
                    }
                    else if (ztbFilter.Level == 5)
                    {
                        frmShengChengBBTBWJWSh2023 tb1 = new frmShengChengBBTBWJWSh2023(GlobalZaoJia.gActiveXm, ztbFilter.Keyword, false);
                        tb1.Owner = this.mainWindowView;
                        tb1.ShowDialog();
                    }
                    else if (ztbFilter.Level == 2)
                    {
                        frmShengChengXCTBWJWSh tb1 = new frmShengChengXCTBWJWSh(GlobalZaoJia.gActiveXm, ztbFilter.Keyword, false);
                        tb1.Owner = this.mainWindowView;
                        tb1.ShowDialog();
                    }
                    else if (ztbFilter.Level == 3)
                    {
                        frmShengChengWJTBWJ tb1 = new frmShengChengWJTBWJ(GlobalZaoJia.gActiveXm, ztbFilter.Keyword, false);
                        tb1.Owner = this.mainWindowView;
                        tb1.ShowDialog();
                    }
                }

        }

        /// <summary>
        /// ·各地框架文件加密工具
        /// </summary>

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CreatKZJ()
        {
            // Same selection step as CreatZB and CreatTb, built with "框架".
            if (GlobalZaoJia.gActiveXm == null)
            {
                MessageBox.Show("请打开新建或打开项目文件！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);//等待载入时有意外
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            frmZTBXzDq ztbXzDq = new frmZTBXzDq(GlobalZaoJia.gActiveXm, "框架");

            var strZtbdq = GlobalZaoJia.gActiveXm.gGcList[0].GetValue("工作类型", "定额");
            ZtbFilter ztbFilter = ztbXzDq.ListztbFilter.FirstOrDefault(p => (p.Level == 1 && p.Keyword == strZtbdq) || (p.Level == 2 && p.Keyword == QD_XCZH));
            if (ztbFilter == null)
            {
                // 弹出系选择定额的窗体
                ztbXzDq.Owner = this.mainWindowView;
                ztbXzDq.ShowDialog();

                if (!ztbXzDq.bolOk) return;
                ztbFilter = ztbXzDq.ListztbFilter.FirstOrDefault(p => p.IsCheck == true);
            }
            if (ztbFilter != null)
            {
                // Only levels 1 and 5 have their own branch. Any other level opens the 现场 tender
                // form with true when its KzjFilter is non-empty, so a level 3 or 4 filter with
                // KzjFilter set also opens frmShengChengXCTBWJWSh.
                if (ztbFilter.Level == 1)//清单框架
                {
                    frmShengChengTBWJWSh tb1 = new frmShengChengTBWJWSh(GlobalZaoJia.gActiveXm, true);
                    tb1.Owner = this.mainWindowView;
                    tb1.ShowDialog();
                }
                else if (ztbFilter.Level == 5)
                {
                    frmShengChengBBTBWJWSh2023 tb1 = new frmShengChengBBTBWJWSh2023(GlobalZaoJia.gActiveXm, ztbFilter.Keyword, true);
                    tb1.Owner = this.mainWindowView;
                    tb1.ShowDialog();
                }
                else if (!string.IsNullOrEmpty(ztbFilter.KzjFilter))
                {
                    frmShengChengXCTBWJWSh tb1 = new frmShengChengXCTBWJWSh(GlobalZaoJia.gActiveXm, ztbFilter.Keyword, true);
                    tb1.Owner = this.mainWindowView;
                    tb1.ShowDialog();
                }
                else
                {
                    // Reached when the level is neither 1 nor 5 and KzjFilter is null or empty;
                    // nothing is generated.
                    MessageBox.Show("当前框架信息不完整无法进行加密，请检查模板！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Information);

                }
            }
        }


        /// <summary>
        /// ·接收框架文件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void JieShouKzj()
        {
            // Needs no open project; like JieShouZB, the window gets the main window as
            // constructor argument and as Owner.
            frmJieShouTBWJWSh frmJsTb = new frmJieShouTBWJWSh(this.mainWindowView);
            frmJsTb.Owner = this.mainWindowView; frmJsTb.ShowDialog();
        }

        /// <summary>
        /// ·标准格式转Excel-清单清单算量导出
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void JieShouExcel()
        {
            // Unlike the generate commands, this one also requires an active unit project and
            // shows a prompt for each missing piece.
            if (GlobalZaoJia.gActiveXm == null)
            {
                System.Windows.MessageBox.Show("请打开新建或打开项目文件！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else if (GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                MessageBox.Show("请在工程建立后在操作！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);//等待载入时有意外
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            // dwgc is set after construction and before ShowDialog, so the window has its target
            // unit project when it opens.
            frmJieShouExcelQDHDE frmExcelToqdhde = new frmJieShouExcelQDHDE(1,"");
            frmExcelToqdhde.dwgc = GlobalZaoJia.gActiveXm.gActiveDwgc;
            frmExcelToqdhde.Owner = this.mainWindowView;
            frmExcelToqdhde.ShowDialog();
        }
        /// <summary>
        /// Same checks and steps as JieShouExcel, opening frmJieShouExcelQDHDE with the same
        /// constructor arguments. The object initializer sets dwgc and Owner before ShowDialog.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void JieShouExcelFxb()
        {
            if (GlobalZaoJia.gActiveXm == null)
            {
                System.Windows.MessageBox.Show("请打开新建或打开项目文件！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else if (GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                MessageBox.Show("请在工程建立后在操作！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // The sheet's sections, bills and quotas go into the active unit project, as those of
            // JieShouExcel do.
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);//等待载入时有意外
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            frmJieShouExcelQDHDE frmExcelFxb = new frmJieShouExcelQDHDE(1, "") { dwgc = GlobalZaoJia.gActiveXm.gActiveDwgc, Owner = this.mainWindowView };
            frmExcelFxb.ShowDialog();
        }
        /// <summary>
        /// ·云服务器备份
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void btnCloudSave_Click()
        {
            // Backup goes on only when App._keyNumList has an entry and DeData.DeList holds an
            // item with Dm "zxgszjkz"; otherwise a warning ends the command.
            string uesrNo = string.Empty;
            if (App._keyNumList.Any() && GlobalZaoJia.gSet.DeData.DeList.Any(p => (p.Dm == "zxgszjkz")))
            {
                // The user id comes from the first key number. A non-networked dongle prefixes it
                // with "dn" when Version.IntSoft is 1 and "dnn" otherwise, and a networked dongle
                // uses it unchanged. Example: key "123", IntSoft 2, not networked gives "dnn123".
                if (!GlobalZaoJia.gSet.UserDef.Dog.IsNet)
                {
                    if (GlobalZaoJia.gSet.Version.IntSoft == 1)
                    {
                        uesrNo = "dn" + App._keyNumList[0];
                    }
                    else
                    {
                        uesrNo = "dnn" + App._keyNumList[0];
                    }
                }
                else
                {
                    uesrNo = App._keyNumList[0];
                }
            }
            else
            {
                MessageBox.Show("当前备份功能为联网版专属功能，请联系管理员！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // An id equal to a bare prefix means the first key number was empty in the
            // non-networked branch; that case is rejected before the backup window opens.
            if (uesrNo == "dnn" || uesrNo == "dn")
            {
                MessageBox.Show("无法获取服务器Key值，请检查加密锁是否正常！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            frmCloudSave view = new frmCloudSave(mainWindowView, GlobalZaoJia.gActiveXm);
            view.Owner = this.mainWindowView;
            view.ShowDialog();
        }

        /// <summary>
        /// ·WSZTB.xml文件查看
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowZtbXmlViewer_Click()
        {
            // Needs no open project; XmlImportWindow is created without arguments and shown
            // modally.
            XmlImportWindow view = new XmlImportWindow();
            view.Owner = this.mainWindowView;
            view.ShowDialog();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CreatLYGBA()
        {
            // Shows the same prompt as the other commands when no project is open.
            if (GlobalZaoJia.gActiveXm == null)
            {
                System.Windows.MessageBox.Show("请打开新建或打开项目文件！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
        }
    }
}
