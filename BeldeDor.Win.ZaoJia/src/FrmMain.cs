/*
 * Runs the main ribbon window: it builds the ribbon, dock and status-bar controls, routes their
 * clicks to a small set of central handlers, and opens project files. The constructor needs a
 * fixed order: controls first, then theme, quick-access toolbar, recent-document list, click
 * wiring, and the backup timer, which restarts whenever the global backup setting raises
 * BackUpEve. On load the ribbon is minimized and the controls are put in their empty state when no
 * document is shown, and a file named in m_strCommand is opened. Closing the window first closes
 * the MDI children one at a time and stops if any of them stays open. After a file is chosen in
 * the dialog, every property with Lb equal to 3 in the active project whose dwgc_data is still
 * null is deserialized, and the check stops at the first failure.
 */
using C1.Win.C1Command;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJia;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJia.GcDatas;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.ServiceModel.Description;
using System.ComponentModel;

namespace BeldeDor.Win.ZaoJia
{
    public partial class FrmMain : C1.Win.C1Ribbon.C1RibbonForm
    {
        /// <summary>
        /// Read once in OnFormLoad: any value other than an empty string is passed to
        /// OpenFile(string) as the form loads, so it must be set before the form is shown. A null
        /// value also passes that test.
        /// </summary>
        public string m_strCommand = string.Empty;          // 命令参数
        public XmProject_Data_Compare m_xmpro = null;       // 从Zjx_Compare打开后对应项目的对象
        private string DocumentTitle;

        public bool bolSdSave = false;                      // 手动字动保存标致
        private bool bolLostFocus = false;                  // 计时保存标致
        private bool IsFileOpen = false;

        private CommandState commandState;

        #region MDI示例代码

        /// <summary>
        /// Win32 SendMessage with a COPYDATASTRUCT passed by reference, the form used to hand a
        /// block of data to another window. The overload below shares the entry point but takes raw
        /// pointers.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref COPYDATASTRUCT lParam);

        /// <summary>
        /// Win32 message that asks an MDI client window to activate the next or previous child
        /// window. It is meant for the IntPtr overload of SendMessage below.
        /// </summary>
        public const int WM_MDINEXT = 0x0224;
        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        #endregion

        /// <summary>
        /// Exposes the status-bar progress bar so that code outside the form can report progress
        /// without reaching the private field.
        /// </summary>
        public C1.Win.C1Ribbon.RibbonProgressBar m_PgrBarMain { get { return this.ProgressBar; } }

        List<fileinfo> RecentFiles = new List<fileinfo>();

        /// <summary>
        /// The fields below are the ribbon, toolbar, dock and status-bar controls that the
        /// constructor and LoadRibbonHandlers work with.
        /// </summary>
        private C1ToolBar MainToolBar = null;
        private System.ComponentModel.IContainer Components = null;
        private C1.Win.C1Command.C1CommandDock CommandDock;
        private C1.Win.C1Command.C1DockingTabPage DocumentTabPage;
        private C1.Win.C1Ribbon.RibbonTab FileTab;
        private C1.Win.C1Ribbon.RibbonGroup FileGroup;
        private C1.Win.C1Ribbon.RibbonMenu FileMenu;
        private C1.Win.C1Ribbon.RibbonButton NewButton;
        private C1.Win.C1Ribbon.RibbonButton OpenButton;
        private C1.Win.C1Ribbon.RibbonMenu EditMenu;
        private C1.Win.C1Ribbon.RibbonButton CutButton;
        private C1.Win.C1Ribbon.RibbonButton CopyButton;
        private C1.Win.C1Ribbon.RibbonButton PasteButton;
        private C1.Win.C1Ribbon.RibbonButton UndoButton;
        private C1.Win.C1Ribbon.RibbonButton RedoButton;
        private C1.Win.C1Ribbon.RibbonButton PrintButton;
        private C1.Win.C1Ribbon.RibbonButton PrintPreviewButton;
        private C1.Win.C1Ribbon.RibbonButton FindButton;
        private C1.Win.C1Ribbon.RibbonButton ReplaceButton;
        private C1.Win.C1Ribbon.RibbonButton SelectAllButton;
        private C1.Win.C1Ribbon.RibbonMenu ViewMenu;
        private C1.Win.C1Ribbon.RibbonButton ZoomInButton;
        private C1.Win.C1Ribbon.RibbonButton ZoomOutButton;
        private C1.Win.C1Ribbon.RibbonButton ActualSizeButton;
        private C1.Win.C1Ribbon.RibbonButton FitWidthButton;
        private C1.Win.C1Ribbon.RibbonGroup BarsGroup;
        private C1.Win.C1Ribbon.RibbonButton ToolbarButton;
        private C1.Win.C1Ribbon.RibbonButton StatusBarButton;
        private C1.Win.C1Ribbon.RibbonGroup WindowGroup;
        private C1.Win.C1Ribbon.RibbonButton CascadeButton;
        private C1.Win.C1Ribbon.RibbonButton TileHorizontalButton;
        private C1.Win.C1Ribbon.RibbonButton AboutButton;
        private C1.Win.C1Ribbon.RibbonTab HelpTab;
        private C1.Win.C1Ribbon.RibbonGroup HelpGroup;
        private C1.Win.C1Ribbon.RibbonButton ManualButton;
        private C1.Win.C1Ribbon.RibbonGroup SupportGroup;
        private C1.Win.C1Ribbon.RibbonButton ContactButton;
        private C1.Win.C1Ribbon.RibbonTab ToolsTab;
        private C1.Win.C1Ribbon.RibbonGroup ToolsGroup;
        private C1.Win.C1Ribbon.RibbonGroup OptionsGroup;
        private C1.Win.C1Ribbon.RibbonGroup ReportGroup;
        private C1.Win.C1Ribbon.RibbonMenu ReportMenu;
        private C1.Win.C1Ribbon.RibbonGroup ExportGroup;
        private C1.Win.C1Ribbon.RibbonButton ExportButton;
        private C1.Win.C1Ribbon.RibbonTab ProjectTab;
        private C1.Win.C1Ribbon.RibbonGroup ProjectGroup;
        private C1.Win.C1Ribbon.RibbonButton NewProjectButton;
        private C1.Win.C1Ribbon.RibbonButton OpenProjectButton;
        private C1.Win.C1Ribbon.RibbonButton SaveProjectButton;
        private C1.Win.C1Ribbon.RibbonButton CloseProjectButton;
        private C1.Win.C1Ribbon.RibbonGroup ProjectTreeGroup;
        private C1.Win.C1Ribbon.RibbonButton ExpandAllButton;
        private C1.Win.C1Ribbon.RibbonButton CollapseAllButton;
        private C1.Win.C1Ribbon.RibbonTab DataTab;
        private C1.Win.C1Ribbon.RibbonGroup DataGroup;
        private C1.Win.C1Ribbon.RibbonTab ComparisonTab;
        private C1.Win.C1Ribbon.RibbonGroup ComparisonGroup;
        private C1.Win.C1Ribbon.RibbonButton CompareButton;
        private C1.Win.C1Ribbon.RibbonGroup ResultGroup;
        private C1.Win.C1Ribbon.RibbonButton ViewResultButton;
        private C1.Win.C1Ribbon.RibbonButton PrintResultButton;
        private C1.Win.C1Ribbon.RibbonGroup FilterGroup;
        private C1.Win.C1Ribbon.RibbonButton FilterAllButton;
        private C1.Win.C1Ribbon.RibbonButton FilterChangedButton;
        private C1.Win.C1Ribbon.RibbonButton FilterErrorButton;
        private C1.Win.C1Ribbon.RibbonButton FilterClearButton;
        private C1.Win.C1Ribbon.RibbonGroup SettingsGroup;
        private C1.Win.C1Ribbon.RibbonButton SettingsButton;
        private C1.Win.C1Ribbon.RibbonBottomToolBar BottomToolBar;
        private C1.Win.C1Ribbon.RibbonTopToolBar TopToolBar;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ConfigToolBar;
        private C1.Win.C1Ribbon.RibbonApplicationMenu ApplicationMenu;
        private C1.Win.C1Ribbon.C1Ribbon mainRibbon;
        private C1.Win.C1Ribbon.RibbonButton NewDocButton;
        private C1.Win.C1Ribbon.RibbonSeparator Separator1;
        private C1.Win.C1Ribbon.RibbonButton SaveButton;
        private C1.Win.C1Ribbon.RibbonButton SaveAsButton;
        private C1.Win.C1Ribbon.RibbonSeparator Separator2;
        private C1.Win.C1Ribbon.RibbonButton PageSetupButton;
        private C1.Win.C1Ribbon.RibbonButton PrintSetupButton;
        private C1.Win.C1Ribbon.RibbonSeparator Separator3;
        private C1.Win.C1Ribbon.RibbonButton RecentDocsButton;
        private C1.Win.C1Ribbon.RibbonSeparator Separator4;
        private C1.Win.C1Ribbon.RibbonButton OptionsButton;
        private C1.Win.C1Ribbon.RibbonSeparator Separator5;
        private C1.Win.C1Ribbon.RibbonButton ExitButton;
        private C1.Win.C1Ribbon.RibbonSplitButton RecentSplitButton;
        private C1.Win.C1Ribbon.RibbonButton RecentFile1Button;
        private C1.Win.C1Ribbon.RibbonButton RecentFile2Button;
        private C1.Win.C1Ribbon.RibbonButton RecentFile3Button;
        private C1.Win.C1Ribbon.RibbonMenu LanguageMenu;
        private C1.Win.C1Ribbon.RibbonToggleButton ChineseToggle;
        private C1.Win.C1Ribbon.RibbonToggleButton EnglishToggle;
        private C1.Win.C1Ribbon.RibbonToggleButton JapaneseToggle;
        private C1.Win.C1Ribbon.RibbonToggleButton KoreanToggle;
        private C1.Win.C1Ribbon.RibbonToggleButton GermanToggle;
        private C1.Win.C1Ribbon.RibbonToggleButton FrenchToggle;
        private C1.Win.C1Ribbon.RibbonToggleButton SpanishToggle;
        private C1.Win.C1Ribbon.RibbonToggleButton RussianToggle;
        /// <summary>
        /// The same instance that m_PgrBarMain returns.
        /// </summary>
        private C1.Win.C1Ribbon.RibbonProgressBar ProgressBar;
        private C1.Win.C1Ribbon.C1StatusBar StatusBar;
        private C1.Win.C1Ribbon.RibbonLabel StatusLabel1;
        private C1.Win.C1Ribbon.RibbonSeparator Separator6;
        private C1.Win.C1Ribbon.RibbonLabel StatusLabel2;
        private C1.Win.C1Ribbon.RibbonSeparator Separator7;
        private C1.Win.C1Ribbon.RibbonLabel StatusLabel3;
        private C1.Win.C1Ribbon.RibbonSeparator Separator8;
        private C1.Win.C1Ribbon.RibbonLabel StatusLabel4;
        private C1.Win.C1Ribbon.RibbonSeparator Separator9;
        private C1.Win.C1Ribbon.RibbonLabel StatusLabel5;
        private C1.Win.C1Command.C1DockingTab DocumentTabs;
        private System.Windows.Forms.Timer RefreshTimer;
        private C1.Win.C1Ribbon.RibbonQat QuickAccessToolbar;
        /// <summary>
        /// Its SelectedIndexChanged event is wired at the end of LoadRibbonHandlers, so picking a
        /// tab brings the matching MDI window forward.
        /// </summary>
        private C1.Win.C1Command.C1DockingTab WindowTabs;
        private C1.Win.C1Ribbon.RibbonSeparator Separator10;
        private C1.Win.C1Ribbon.RibbonButton CloseWindowButton;
        private C1.Win.C1Ribbon.RibbonButton CloseAllButton;
        private C1.Win.C1Command.C1CommandDock SideDock;
        private C1.Win.C1Ribbon.RibbonMenu WindowMenu;
        private C1.Win.C1Ribbon.RibbonButton TileVerticalButton;
        private C1.Win.C1Ribbon.RibbonButton ArrangeIconsButton;
        private C1.Win.C1Ribbon.RibbonMenu ToolMenu;
        private C1.Win.C1Ribbon.RibbonButton ToolButton1;
        private C1.Win.C1Ribbon.RibbonButton ToolButton2;
        private C1.Win.C1Ribbon.RibbonMenu ChartMenu;
        private C1.Win.C1Ribbon.RibbonButton ChartButton1;
        private C1.Win.C1Ribbon.RibbonButton ChartButton2;
        private C1.Win.C1Ribbon.RibbonButton ChartButton3;
        private C1.Win.C1Ribbon.RibbonLabel ChartLabel;
        private C1.Win.C1Ribbon.RibbonButton ChartButton4;
        private C1.Win.C1Ribbon.RibbonButton ChartButton5;
        private C1.Win.C1Ribbon.RibbonButton ChartButton6;
        private C1.Win.C1Ribbon.RibbonButton ChartButton7;
        private C1.Win.C1Ribbon.RibbonButton ChartButton8;
        private C1.Win.C1Ribbon.RibbonButton ChartButton9;
        private C1.Win.C1Ribbon.RibbonButton ChartButton10;
        private C1.Win.C1Ribbon.RibbonButton ChartButton11;
        private C1.Win.C1Ribbon.RibbonTab ViewTab;
        private C1.Win.C1Ribbon.RibbonGroup ViewTabGroup;
        private C1.Win.C1Ribbon.RibbonButton ViewTabButton;
        private C1.Win.C1Ribbon.RibbonGroup LayoutGroup;
        private C1.Win.C1Ribbon.RibbonButton LayoutButton;
        private C1.Win.C1Ribbon.RibbonGroup DisplayGroup;
        private C1.Win.C1Ribbon.RibbonButton DisplayButton;
        private C1.Win.C1Ribbon.RibbonGroup ShowGroup;
        private C1.Win.C1Ribbon.RibbonGroup FormatGroup;
        private C1.Win.C1Ribbon.RibbonCheckBox LargeIconsCheck;
        private C1.Win.C1Ribbon.RibbonCheckBox ShowRulerCheck;
        private C1.Win.C1Ribbon.RibbonMenu FormatMenu;
        private C1.Win.C1Ribbon.RibbonButton FontButton;
        private C1.Win.C1Ribbon.RibbonButton ColorButton;
        private C1.Win.C1Ribbon.RibbonButton BoldButton;
        private C1.Win.C1Ribbon.RibbonButton ItalicButton;
        private C1.Win.C1Ribbon.RibbonTab OptionsTab;
        private C1.Win.C1Ribbon.RibbonGroup OptionsTabGroup;
        private C1.Win.C1Ribbon.RibbonCheckBox AutoSaveCheck;
        private C1.Win.C1Ribbon.RibbonCheckBox BackupCheck;
        private C1.Win.C1Ribbon.RibbonCheckBox SpellCheck;
        private C1.Win.C1Ribbon.RibbonCheckBox ShowStatusCheck;
        private C1.Win.C1Ribbon.RibbonCheckBox ConfirmExitCheck;
        private C1.Win.C1Ribbon.RibbonCheckBox CompactModeCheck;
        private C1.Win.C1Ribbon.RibbonCheckBox DebugCheck;
        private C1.Win.C1Ribbon.RibbonLabel OptionLabel1;
        private C1.Win.C1Ribbon.RibbonLabel OptionLabel2;
        private C1.Win.C1Ribbon.RibbonGroup LanguageGroup;
        private C1.Win.C1Ribbon.RibbonCheckBox EnglishCheck;
        private C1.Win.C1Ribbon.RibbonGroup ThemeGroup;
        private C1.Win.C1Ribbon.RibbonCheckBox ThemeLightCheck;
        private C1.Win.C1Ribbon.RibbonCheckBox ThemeDarkCheck;
        private C1.Win.C1Ribbon.RibbonCheckBox ThemeBlueCheck;
        private C1.Win.C1Ribbon.RibbonCheckBox ThemeGreenCheck;
        private C1.Win.C1Ribbon.RibbonCheckBox ThemeGrayCheck;
        private C1.Win.C1Ribbon.RibbonCheckBox ThemeClassicCheck;

        public FrmMain()
        {
            // Must come first, because every step after it reads or changes controls, starting
            // with AboutButton.
            InitializeComponent();

            // When IntSoft is 2, the form icon is set through OperateView and the About button
            // shows a different image at both large and small sizes. For any other value the
            // images are left as they are.
            if (GlobalZaoJia.gSet.Version.IntSoft == 2)
            {
                OperateView.SetFormIco(this);
                this.AboutButton.LargeImage = BeldeDor.Win.ZaoJia.Properties.Resources._2015_11_08_16_57_57_633;
                this.AboutButton.SmallImage = BeldeDor.Win.ZaoJia.Properties.Resources._2015_11_08_16_57_57_633;
            }
            // The setup steps run in this order, and handlers are attached only after the theme,
            // quick-access toolbar and recent-document list are loaded. The last call refreshes
            // the controls and status pane from the resulting state.
            C1DockChanged();
            LoadThemeMenu();
            ApplyQatSettings();
            InitializeRecentDocumentList();
            LoadRibbonHandlers();
            // Called once now to start the timer, then again each time the global BackUpEve event
            // is raised, so a change to the backup setting restarts the timer.
            RestartBackupTimer();
            GlobalZaoJia.gSet.UserDef.Save.BackUpEve += RestartBackupTimer;
            SetApplicationName(null);
            UpdateControlAndStatusPane();
        }

        //动态添加工具栏切换子项目
        private void LoadRibbonHandlers()
        {
            // The File, Edit and View menus go through WireMenuItems, which sends each tagged
            // button to GetActiveModleToRibbonItem_Click.
            WireMenuItems(this.FileMenu);
            WireMenuItems(this.EditMenu);
            WireMenuItems(this.ViewMenu);

            // Visits every item of every group of every ribbon tab. Combo boxes go to
            // ctb_SelectedIndexChanged, and check boxes and buttons go to RibbonButton_Click. The
            // check-box test comes before the button test, so a check box never reaches the button
            // branch.
            foreach (C1.Win.C1Ribbon.RibbonTab tab in this.mainRibbon.Tabs)
            {
                foreach (C1.Win.C1Ribbon.RibbonGroup gro in tab.Groups)
                {
                    foreach (C1.Win.C1Ribbon.RibbonItem item in gro.Items)
                    {
                        if (item is C1.Win.C1Ribbon.RibbonComboBox)
                        {
                            (item as C1.Win.C1Ribbon.RibbonComboBox).SelectedIndexChanged += (x, y) =>
                            {
                                this.ctb_SelectedIndexChanged(item, null);
                            };
                        }
                        else if (item is C1.Win.C1Ribbon.RibbonCheckBox)
                        {
                            (item as C1.Win.C1Ribbon.RibbonCheckBox).Click += (x, y) =>
                            {
                                this.RibbonButton_Click(item, null);
                            };
                        }
                        else if (item is C1.Win.C1Ribbon.RibbonButton)
                        {
                            (item as C1.Win.C1Ribbon.RibbonButton).Click += (x, y) =>
                            {
                                this.RibbonButton_Click(item, null);
                            };
                        }
                        // Not joined to the else-if chain above, so every item is tested. A menu's
                        // child buttons get GetActiveModleToRibbonItem_Click in addition to any
                        // handler the menu itself received. Child items that are not buttons are
                        // ignored.
                        if (item is C1.Win.C1Ribbon.RibbonMenu)
                        {
                            foreach (C1.Win.C1Ribbon.RibbonItem menuitem in (item as C1.Win.C1Ribbon.RibbonMenu).Items)
                            {
                                if (menuitem is C1.Win.C1Ribbon.RibbonButton)
                                {
                                    (menuitem as C1.Win.C1Ribbon.RibbonButton).Click += (x, y) =>
                                    {
                                        this.GetActiveModleToRibbonItem_Click(menuitem, null);
                                    };
                                }

                            }
                        }
                    }
                }
            }

            // Buttons in the application menu's left pane, and the child buttons of any split
            // button there, all go to ApplicationMenu_Click. The split-button test is a separate
            // if, so it is checked for every item.
            foreach (C1.Win.C1Ribbon.RibbonItem item in this.mainRibbon.ApplicationMenu.LeftPaneItems)
            {
                if (item is C1.Win.C1Ribbon.RibbonButton)
                {
                    (item as C1.Win.C1Ribbon.RibbonButton).Click += (x, y) =>
                     {
                         this.ApplicationMenu_Click(item, null);
                     };
                }
                if (item is C1.Win.C1Ribbon.RibbonSplitButton)
                {
                    foreach (C1.Win.C1Ribbon.RibbonItem menuitem in (item as C1.Win.C1Ribbon.RibbonSplitButton).Items)
                    {
                        if (menuitem is C1.Win.C1Ribbon.RibbonButton)
                        {
                            (menuitem as C1.Win.C1Ribbon.RibbonButton).Click += (x, y) =>
                            {
                                this.ApplicationMenu_Click(menuitem, null);
                            };
                        }

                    }
                }
            }

            // Adds a handler for the split button's own click. If the split button sits in the
            // left pane, its child buttons were already wired by the loop above.
            this.RecentSplitButton.Click += OnRecentSplitButtonClick;

            // Only top-level buttons in the bottom pane are wired. Nested items there get no
            // handler.
            foreach (C1.Win.C1Ribbon.RibbonItem item in this.mainRibbon.ApplicationMenu.BottomPaneItems)
            {
                if (item is C1.Win.C1Ribbon.RibbonButton)
                {
                    (item as C1.Win.C1Ribbon.RibbonButton).Click += (x, y) =>
                    {
                        this.ApplicationMenu_Click(item, null);
                    };
                }
            }


            // Every button on the config toolbar, and every button inside a menu on it, goes to
            // SetAppearanceStyle with the clicked item as sender.
            foreach (C1.Win.C1Ribbon.RibbonItem item in this.ConfigToolBar.Items)
            {
                if (item is C1.Win.C1Ribbon.RibbonButton)
                {
                    (item as C1.Win.C1Ribbon.RibbonButton).Click += (x, y) =>
                    {
                        this.SetAppearanceStyle(item, null);
                    };
                }
                else if (item is C1.Win.C1Ribbon.RibbonMenu)
                {
                    foreach (C1.Win.C1Ribbon.RibbonItem menuitem in (item as C1.Win.C1Ribbon.RibbonMenu).Items)
                    {
                        if (menuitem is C1.Win.C1Ribbon.RibbonButton)
                        {
                            (menuitem as C1.Win.C1Ribbon.RibbonButton).Click += (x, y) =>
                            {
                                this.SetAppearanceStyle(menuitem, null);
                            };
                        }

                    }
                }
            }
            // Attached last, after all ribbon items are wired.
            this.WindowTabs.SelectedIndexChanged += OnDockTabChanged;
        }

        //给工具菜单及其分类菜单添加事件
        private void WireMenuItems(C1.Win.C1Ribbon.RibbonMenu menu)
        {
            // Only buttons are looked at. Separators and other item types in the menu are skipped
            // without notice.
            foreach (C1.Win.C1Ribbon.RibbonItem itembutton in (menu as C1.Win.C1Ribbon.RibbonMenu).Items)
            {
                if (itembutton is C1.Win.C1Ribbon.RibbonButton)
                {
                    // A button with a Tag gets a click handler. A button without one gets no
                    // handler, and a message box naming it is shown right away. Because this runs
                    // from the constructor, that box appears before the main window is visible.
                    if ((itembutton as C1.Win.C1Ribbon.RibbonButton).Tag != null)
                    {
                        (itembutton as C1.Win.C1Ribbon.RibbonButton).Click += (x, y) =>
                         {
                             GetActiveModleToRibbonItem_Click((itembutton as C1.Win.C1Ribbon.RibbonButton), null);
                         };
                    }
                    else
                    {
                        MessageBox.Show((itembutton as C1.Win.C1Ribbon.RibbonButton).Text + "功能Tag未设置", "功能菜单错误提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }
        private void OnFormLoad(object sender, EventArgs e)
        {
            // The ribbon state is applied before the control-state check, so it holds even when no
            // document is shown.
            ApplyRibbonMinimized();
            // No child control on the document tab page means nothing is open yet, so the controls
            // are put into their closed state with InitialControlState(false).
            if (!(this.DocumentTabPage.Controls.Count > 0))
            {
                InitialControlState(false);
            }
            // Runs after the control state is set, so a file passed through m_strCommand opens
            // with the form already initialized.
            if (m_strCommand != "")
                OpenFile(m_strCommand);
        }

        private void OnDockTabChanged(object sender, EventArgs e)
        {
            C1.Win.C1Command.C1DockingTab ctb = sender as C1.Win.C1Command.C1DockingTab;
            // SelectedIndex is negative when no tab is selected, for example after the last one
            // closes. In that case nothing is activated.
            if (ctb.SelectedIndex < 0)
                return;
            // The selected tab's Tag is turned into a string and passed to
            // DingweiMDIWindowFromPage to find the matching MDI window. A tab with a null Tag
            // would throw here.
            DingweiMDIWindowFromPage(ctb.SelectedTab.Tag.ToString());
        }
        /// <summary>
        /// 窗口消息
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0112: //0x0112是window消息:WM_SYSCOMMAND,SC_CLOSE是关闭按钮消息
                    {
                        switch (m.WParam.ToInt32())
                        {
                            case 0xF060: //解决ALT+F4快捷键
                                {
                                    // Closes the active MDI child again and again until none is
                                    // left. Closing one child makes another active, so
                                    // ActiveMdiChild is read again after each close.
                                    Form childFrm = this.ActiveMdiChild;
                                    while (childFrm != null)
                                    {
                                        childFrm.Close();
                                        // A closed, non-modal MDI child is disposed. If it is
                                        // still not disposed, its closing was cancelled, so the
                                        // method returns without passing the message on and the
                                        // main window stays open.
                                        if (!childFrm.IsDisposed)
                                        {
                                            return;
                                        }
                                        childFrm = this.ActiveMdiChild;
                                    }
                                }
                                break;
                        }
                        break;
                    }
            }
            // Every other message reaches the base handler. So does SC_CLOSE once no MDI child is
            // left, and that is when the main window closes.
            base.WndProc(ref m);
        }
        /// <summary>
        /// 初始打开项目
        /// </summary>
        public void OpenFile()
        {
            System.Windows.Forms.OpenFileDialog openFile = new OpenFileDialog();
            // The dialog starts in the folder from GcFuctionHelper.GetSystemSavePath, and
            // RestoreDirectory puts the process's current folder back after the dialog closes.
            openFile.InitialDirectory = GcFuctionHelper.GetSystemSavePath();
            openFile.FileName = "";
            // Both filter entries are built from the same GcFileExt extension, so either entry
            // shows the same files.
            openFile.Filter = "ZaojiaZjx(zjx)文件|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + "|ZaojiaClient(zjs)文件|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
            openFile.Multiselect = false; // 多选
            openFile.RestoreDirectory = true;
            // The result of ShowDialog is not checked. A cancel is detected instead by FileName
            // still being the empty string set just above.
            openFile.ShowDialog(); // 弹出打开文件对话框
            if (openFile.FileName == "") return;

            // The chosen path goes to the OpenFile(string) overload, which is also used for a path
            // from m_strCommand.
            OpenFile(openFile.FileName);
            openFile.Dispose();
            openFile = null;

            //判断数据的完整性
            if (GlobalZaoJia.gActiveXm != null)
            {
                // Goes through each XmProject_Data in the active project and each property in its
                // gGcList.
                foreach (BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data d in GlobalZaoJia.gActiveXm.ListXmpro)
                {
                    foreach (ZaoJia_Property p in d.gGcList)
                    {
                        // Only properties with Lb equal to 3 are checked, and only those whose
                        // dwgc_data is still null are deserialized. Properties that already hold
                        // data are left alone.
                        if (p.Lb == 3)
                        {
                            if (p.dwgc_data == null)
                            {
                                // The first failed deserialization shows the message and returns,
                                // so the properties after it are not checked.
                                if (!GcOpenSave.DeserializeDWGC(p, false, false, true))
                                {
                                    System.Windows.Forms.MessageBox.Show("子版下数据打开失败", "功能菜单错误提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                            }
                        }

                    }
                }
            }
        }
    }
}
