namespace BeldeDor.Win.ZaoJia
{
    public partial class FrmMain : C1.Win.C1Ribbon.C1RibbonForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.Components = new System.ComponentModel.Container();
            C1.Win.C1Ribbon.RibbonToggleGroup toggleGroup;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.ChineseToggle = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.EnglishToggle = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.JapaneseToggle = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.KoreanToggle = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.rbtnPurOrder = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.FrenchToggle = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.SpanishToggle = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.RussianToggle = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.CommandDock = new C1.Win.C1Command.C1CommandDock();
            this.DocumentTabs = new C1.Win.C1Command.C1DockingTab();
            this.DocumentTabPage = new C1.Win.C1Command.C1DockingTabPage();
            this.FileTab = new C1.Win.C1Ribbon.RibbonTab();
            this.FileGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.FileMenu = new C1.Win.C1Ribbon.RibbonMenu();
            this.NewButton = new C1.Win.C1Ribbon.RibbonButton();
            this.rbtnContactAdd = new C1.Win.C1Ribbon.RibbonButton();
            this.EditMenu = new C1.Win.C1Ribbon.RibbonMenu();
            this.CutButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ChartButton7 = new C1.Win.C1Ribbon.RibbonButton();
            this.CopyButton = new C1.Win.C1Ribbon.RibbonButton();
            this.PasteButton = new C1.Win.C1Ribbon.RibbonButton();
            this.UndoButton = new C1.Win.C1Ribbon.RibbonButton();
            this.RedoButton = new C1.Win.C1Ribbon.RibbonButton();
            this.PrintButton = new C1.Win.C1Ribbon.RibbonButton();
            this.PrintPreviewButton = new C1.Win.C1Ribbon.RibbonButton();
            this.FindButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ReplaceButton = new C1.Win.C1Ribbon.RibbonButton();
            this.SelectAllButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ViewMenu = new C1.Win.C1Ribbon.RibbonMenu();
            this.rbtnPurOrderNew = new C1.Win.C1Ribbon.RibbonButton();
            this.ChartButton3 = new C1.Win.C1Ribbon.RibbonButton();
            this.ZoomOutButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ActualSizeButton = new C1.Win.C1Ribbon.RibbonButton();
            this.FitWidthButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ChartButton4 = new C1.Win.C1Ribbon.RibbonButton();
            this.rgrpVStocks = new C1.Win.C1Ribbon.RibbonGroup();
            this.ToolbarButton = new C1.Win.C1Ribbon.RibbonButton();
            this.StatusBarButton = new C1.Win.C1Ribbon.RibbonButton();
            this.WindowGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.CascadeButton = new C1.Win.C1Ribbon.RibbonButton();
            this.TileHorizontalButton = new C1.Win.C1Ribbon.RibbonButton();
            this.AboutButton = new C1.Win.C1Ribbon.RibbonButton();
            this.HelpTab = new C1.Win.C1Ribbon.RibbonTab();
            this.HelpGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.ManualButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ChartButton10 = new C1.Win.C1Ribbon.RibbonButton();
            this.ChartButton11 = new C1.Win.C1Ribbon.RibbonButton();
            this.SupportGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.ContactButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ToolsTab = new C1.Win.C1Ribbon.RibbonTab();
            this.ToolsGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.WindowMenu = new C1.Win.C1Ribbon.RibbonMenu();
            this.TileVerticalButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ArrangeIconsButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ToolMenu = new C1.Win.C1Ribbon.RibbonMenu();
            this.ToolButton1 = new C1.Win.C1Ribbon.RibbonButton();
            this.ToolButton2 = new C1.Win.C1Ribbon.RibbonButton();
            this.ChartMenu = new C1.Win.C1Ribbon.RibbonMenu();
            this.ChartButton1 = new C1.Win.C1Ribbon.RibbonButton();
            this.ChartButton2 = new C1.Win.C1Ribbon.RibbonButton();
            this.Separator10 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.CloseWindowButton = new C1.Win.C1Ribbon.RibbonButton();
            this.CloseAllButton = new C1.Win.C1Ribbon.RibbonButton();
            this.OptionsGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.LanguageMenu = new C1.Win.C1Ribbon.RibbonMenu();
            this.ReportGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.ReportMenu = new C1.Win.C1Ribbon.RibbonMenu();
            this.ExportGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.ExportButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ChartButton5 = new C1.Win.C1Ribbon.RibbonButton();
            this.ProjectTab = new C1.Win.C1Ribbon.RibbonTab();
            this.ProjectGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.NewProjectButton = new C1.Win.C1Ribbon.RibbonButton();
            this.OpenProjectButton = new C1.Win.C1Ribbon.RibbonButton();
            this.SaveProjectButton = new C1.Win.C1Ribbon.RibbonButton();
            this.CloseProjectButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ProjectTreeGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.ExpandAllButton = new C1.Win.C1Ribbon.RibbonButton();
            this.CollapseAllButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ChartButton6 = new C1.Win.C1Ribbon.RibbonButton();
            this.DataTab = new C1.Win.C1Ribbon.RibbonTab();
            this.DataGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.ChartButton9 = new C1.Win.C1Ribbon.RibbonButton();
            this.ChartButton8 = new C1.Win.C1Ribbon.RibbonButton();
            this.ComparisonTab = new C1.Win.C1Ribbon.RibbonTab();
            this.ComparisonGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.CompareButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ResultGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.OpenButton = new C1.Win.C1Ribbon.RibbonButton();
            this.PrintResultButton = new C1.Win.C1Ribbon.RibbonButton();
            this.FilterGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.FilterAllButton = new C1.Win.C1Ribbon.RibbonButton();
            this.FilterChangedButton = new C1.Win.C1Ribbon.RibbonButton();
            this.FilterErrorButton = new C1.Win.C1Ribbon.RibbonButton();
            this.FilterClearButton = new C1.Win.C1Ribbon.RibbonButton();
            this.SettingsGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.SettingsButton = new C1.Win.C1Ribbon.RibbonButton();
            this.BottomToolBar = new C1.Win.C1Ribbon.RibbonBottomToolBar();
            this.TopToolBar = new C1.Win.C1Ribbon.RibbonTopToolBar();
            this.ConfigToolBar = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.ApplicationMenu = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.RecentFile2Button = new C1.Win.C1Ribbon.RibbonButton();
            this.txtMInput = new C1.Win.C1Ribbon.RibbonButton();
            this.NewDocButton = new C1.Win.C1Ribbon.RibbonButton();
            this.Separator1 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.SaveButton = new C1.Win.C1Ribbon.RibbonButton();
            this.SaveAsButton = new C1.Win.C1Ribbon.RibbonButton();
            this.Separator2 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.PageSetupButton = new C1.Win.C1Ribbon.RibbonButton();
            this.PrintSetupButton = new C1.Win.C1Ribbon.RibbonButton();
            this.RecentSplitButton = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.RecentFile1Button = new C1.Win.C1Ribbon.RibbonButton();
            this.Separator3 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.RecentDocsButton = new C1.Win.C1Ribbon.RibbonButton();
            this.Separator4 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.OptionsButton = new C1.Win.C1Ribbon.RibbonButton();
            this.Separator5 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ExitButton = new C1.Win.C1Ribbon.RibbonButton();
            this.QuickAccessToolbar = new C1.Win.C1Ribbon.RibbonQat();
            this.mainRibbon = new C1.Win.C1Ribbon.C1Ribbon();
            this.ViewTab = new C1.Win.C1Ribbon.RibbonTab();
            this.ViewTabGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.ViewTabButton = new C1.Win.C1Ribbon.RibbonButton();
            this.FormatMenu = new C1.Win.C1Ribbon.RibbonMenu();
            this.FontButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ColorButton = new C1.Win.C1Ribbon.RibbonButton();
            this.BoldButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ItalicButton = new C1.Win.C1Ribbon.RibbonButton();
            this.LayoutGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.LayoutButton = new C1.Win.C1Ribbon.RibbonButton();
            this.DisplayGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.DisplayButton = new C1.Win.C1Ribbon.RibbonButton();
            this.FormatGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.LargeIconsCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ShowRulerCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.LanguageGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.EnglishCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ShowGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.OptionLabel1 = new C1.Win.C1Ribbon.RibbonLabel();
            this.rlabel2 = new C1.Win.C1Ribbon.RibbonLabel();
            this.OptionsTab = new C1.Win.C1Ribbon.RibbonTab();
            this.OptionsTabGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.chbtn1 = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.BackupCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.SpellCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ShowStatusCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ConfirmExitCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.CompactModeCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.DebugCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ThemeGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.ThemeLightCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ThemeDarkCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ThemeBlueCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ThemeGreenCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ProgressBar = new C1.Win.C1Ribbon.RibbonProgressBar();
            this.StatusBar = new C1.Win.C1Ribbon.C1StatusBar();
            this.ChartLabel = new C1.Win.C1Ribbon.RibbonLabel();
            this.StatusLabel1 = new C1.Win.C1Ribbon.RibbonLabel();
            this.Separator6 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.StatusLabel2 = new C1.Win.C1Ribbon.RibbonLabel();
            this.Separator7 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.StatusLabel4 = new C1.Win.C1Ribbon.RibbonLabel();
            this.Separator9 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.StatusLabel3 = new C1.Win.C1Ribbon.RibbonLabel();
            this.Separator8 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.StatusLabel5 = new C1.Win.C1Ribbon.RibbonLabel();
            this.RefreshTimer = new System.Windows.Forms.Timer(this.Components);
            this.WindowTabs = new C1.Win.C1Command.C1DockingTab();
            this.SideDock = new C1.Win.C1Command.C1CommandDock();
            this.ThemeClassicCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ThemeGrayCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            toggleGroup = new C1.Win.C1Ribbon.RibbonToggleGroup();
            ((System.ComponentModel.ISupportInitialize)(this.CommandDock)).BeginInit();
            this.CommandDock.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DocumentTabs)).BeginInit();
            this.DocumentTabs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainRibbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WindowTabs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SideDock)).BeginInit();
            this.SuspendLayout();
            // 
            // toggleGroup
            // 
            toggleGroup.Items.Add(this.ChineseToggle);
            toggleGroup.Items.Add(this.EnglishToggle);
            toggleGroup.Items.Add(this.JapaneseToggle);
            toggleGroup.Items.Add(this.KoreanToggle);
            toggleGroup.Items.Add(this.rbtnPurOrder);
            toggleGroup.Items.Add(this.FrenchToggle);
            toggleGroup.Items.Add(this.SpanishToggle);
            toggleGroup.Items.Add(this.RussianToggle);
            toggleGroup.Name = "ToggleGroup";
            // 
            // ChineseToggle
            // 
            this.ChineseToggle.Name = "rbtnContact";
            this.ChineseToggle.Text = "新建往来单位";
            // 
            // EnglishToggle
            // 
            this.EnglishToggle.Name = "rbtnVwContact";
            this.EnglishToggle.Text = "往来单位列表";
            // 
            // JapaneseToggle
            // 
            this.JapaneseToggle.Name = "rbtnVwProduct";
            this.JapaneseToggle.Text = "商品列表";
            // 
            // KoreanToggle
            // 
            this.KoreanToggle.Name = "rbtnProduct";
            this.KoreanToggle.Text = "新建商品";
            // 
            // rbtnPurOrder
            // 
            this.rbtnPurOrder.Name = "rbtnPurOrder";
            this.rbtnPurOrder.Text = "新建采购单";
            // 
            // FrenchToggle
            // 
            this.FrenchToggle.Name = "rbtnSaleInvoice";
            this.FrenchToggle.Text = "新发票";
            // 
            // SpanishToggle
            // 
            this.SpanishToggle.Name = "rbtnPurInvoice";
            this.SpanishToggle.Text = "新应付发票";
            this.SpanishToggle.Visible = false;
            // 
            // RussianToggle
            // 
            this.RussianToggle.Name = "rbtnStock";
            this.RussianToggle.Text = "新建出入库";
            // 
            // CommandDock
            // 
            this.CommandDock.Controls.Add(this.DocumentTabs);
            this.CommandDock.Dock = System.Windows.Forms.DockStyle.Right;
            this.CommandDock.Id = 2;
            this.CommandDock.Location = new System.Drawing.Point(734, 0);
            this.CommandDock.Name = "c1CommandDock1";
            this.CommandDock.Size = new System.Drawing.Size(320, 602);
            // 
            // DocumentTabs
            // 
            this.DocumentTabs.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.DocumentTabs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DocumentTabs.CanAutoHide = true;
            this.DocumentTabs.Controls.Add(this.DocumentTabPage);
            this.DocumentTabs.Location = new System.Drawing.Point(0, 0);
            this.DocumentTabs.Name = "c1DockTab1";
            this.DocumentTabs.ShowCaption = true;
            this.DocumentTabs.ShowSingleTab = false;
            this.DocumentTabs.Size = new System.Drawing.Size(320, 602);
            this.DocumentTabs.TabIndex = 1;
            this.DocumentTabs.TabSizeMode = C1.Win.C1Command.TabSizeModeEnum.Fixed;
            this.DocumentTabs.TabsSpacing = 5;
            this.DocumentTabs.TabStyle = C1.Win.C1Command.TabStyleEnum.Office2007;
            this.DocumentTabs.VisualStyle = C1.Win.C1Command.VisualStyle.Office2010Blue;
            this.DocumentTabs.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // DocumentTabPage
            // 
            this.DocumentTabPage.CaptionVisible = true;
            this.DocumentTabPage.Location = new System.Drawing.Point(3, 0);
            this.DocumentTabPage.Name = "c1SidePanel1";
            this.DocumentTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.DocumentTabPage.Size = new System.Drawing.Size(317, 601);
            this.DocumentTabPage.TabIndex = 0;
            this.DocumentTabPage.Text = "会 计";
            // 
            // FileTab
            // 
            this.FileTab.Groups.Add(this.FileGroup);
            this.FileTab.Groups.Add(this.rgrpVStocks);
            this.FileTab.Groups.Add(this.WindowGroup);
            this.FileTab.Name = "rtablCommon";
            this.FileTab.Text = "常用";
            // 
            // FileGroup
            // 
            this.FileGroup.Items.Add(this.FileMenu);
            this.FileGroup.Items.Add(this.EditMenu);
            this.FileGroup.Items.Add(this.ViewMenu);
            this.FileGroup.Items.Add(this.ChartButton4);
            this.FileGroup.Name = "rgrpContact";
            this.FileGroup.Text = "新建";
            // 
            // FileMenu
            // 
            this.FileMenu.Items.Add(this.NewButton);
            this.FileMenu.Items.Add(this.rbtnContactAdd);
            this.FileMenu.LargeImage = ((System.Drawing.Image)(BeldeDor.Win.ZaoJia.Properties.Resources.往来单位));
            this.FileMenu.Name = "rmtnCtr";
            this.FileMenu.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.add_5;
            this.FileMenu.Text = "新建往来单位";
            this.FileMenu.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.FileMenu.ToolTip = "新建往来单位";
            // 
            // NewButton
            // 
            this.NewButton.Name = "rbtnContactNew";
            this.NewButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("rbtnContactNew.SmallImage")));
            this.NewButton.Tag = "往来单位";
            this.NewButton.Text = "新建往来单位";
            this.NewButton.ToolTip = "新建往来单位";
            // 
            // rbtnContactAdd
            // 
            this.rbtnContactAdd.Name = "rbtnContactAdd";
            this.rbtnContactAdd.SmallImage = ((System.Drawing.Image)(resources.GetObject("rbtnContactAdd.SmallImage")));
            this.rbtnContactAdd.Tag = "客户";
            this.rbtnContactAdd.Text = "新增客户";
            this.rbtnContactAdd.ToolTip = "新增客户";
            // 
            // EditMenu
            // 
            this.EditMenu.Items.Add(this.CutButton);
            this.EditMenu.Items.Add(this.ChartButton7);
            this.EditMenu.Items.Add(this.CopyButton);
            this.EditMenu.Items.Add(this.PasteButton);
            this.EditMenu.Items.Add(this.UndoButton);
            this.EditMenu.Items.Add(this.RedoButton);
            this.EditMenu.Items.Add(this.PrintButton);
            this.EditMenu.Items.Add(this.PrintPreviewButton);
            this.EditMenu.Items.Add(this.FindButton);
            this.EditMenu.Items.Add(this.ReplaceButton);
            this.EditMenu.Items.Add(this.SelectAllButton);
            this.EditMenu.LargeImage = ((System.Drawing.Image)(BeldeDor.Win.ZaoJia.Properties.Resources.movestock));
            this.EditMenu.Name = "rmtnStock";
            this.EditMenu.SmallImage = ((System.Drawing.Image)(BeldeDor.Win.ZaoJia.Properties.Resources.商品服务));
            this.EditMenu.Text = "商品";
            this.EditMenu.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.EditMenu.ToolTip = "商品";
            this.EditMenu.Visible = false;
            // 
            // CutButton
            // 
            this.CutButton.Name = "btnVwStock";
            this.CutButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnVwStock.SmallImage")));
            this.CutButton.Tag = "库存余额";
            this.CutButton.Text = "库存余额";
            this.CutButton.ToolTip = "库存余额";
            // 
            // ChartButton7
            // 
            this.ChartButton7.Name = "btnVwProductColorSize";
            this.ChartButton7.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.列表;
            this.ChartButton7.Tag = "商品列表";
            this.ChartButton7.Text = "商品列表";
            this.ChartButton7.ToolTip = "商品列表";
            // 
            // CopyButton
            // 
            this.CopyButton.Name = "btnVwProduct";
            this.CopyButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnVwProduct.SmallImage")));
            this.CopyButton.Tag = "商品管理";
            this.CopyButton.Text = "商品管理";
            this.CopyButton.ToolTip = "商品管理";
            // 
            // PasteButton
            // 
            this.PasteButton.Name = "btnProductNew";
            this.PasteButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnProductNew.SmallImage")));
            this.PasteButton.Tag = "商品";
            this.PasteButton.Text = "新单品";
            this.PasteButton.ToolTip = "新单品";
            // 
            // UndoButton
            // 
            this.UndoButton.Name = "btnBulkSpuAdd";
            this.UndoButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnBulkSpuAdd.SmallImage")));
            this.UndoButton.Tag = "批量商品";
            this.UndoButton.Text = "批量新建商品";
            this.UndoButton.ToolTip = "批量新建商品";
            // 
            // RedoButton
            // 
            this.RedoButton.Name = "btnSpuAdd";
            this.RedoButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnSpuAdd.SmallImage")));
            this.RedoButton.Tag = "商品款";
            this.RedoButton.Text = "新增商品款";
            this.RedoButton.ToolTip = "新增商品款";
            // 
            // PrintButton
            // 
            this.PrintButton.Name = "btnStockAdd";
            this.PrintButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnStockAdd.SmallImage")));
            this.PrintButton.Tag = "出入库";
            this.PrintButton.Text = "出入库";
            this.PrintButton.ToolTip = "出入库";
            // 
            // PrintPreviewButton
            // 
            this.PrintPreviewButton.Name = "btnStockInAdd";
            this.PrintPreviewButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnStockInAdd.SmallImage")));
            this.PrintPreviewButton.Tag = "入库";
            this.PrintPreviewButton.Text = "新入库单";
            this.PrintPreviewButton.ToolTip = "新入库单";
            // 
            // FindButton
            // 
            this.FindButton.Name = "btnStockOutAdd";
            this.FindButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnStockOutAdd.SmallImage")));
            this.FindButton.Tag = "出库";
            this.FindButton.Text = "新出库单";
            this.FindButton.ToolTip = "新出库单";
            // 
            // ReplaceButton
            // 
            this.ReplaceButton.Name = "btnStockTransferAdd";
            this.ReplaceButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnStockTransferAdd.SmallImage")));
            this.ReplaceButton.Tag = "调拨";
            this.ReplaceButton.Text = "新建调拨单";
            this.ReplaceButton.ToolTip = "新建调拨单";
            // 
            // SelectAllButton
            // 
            this.SelectAllButton.Name = "btnStockAdjustOpenAdd";
            this.SelectAllButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnStockAdjustOpenAdd.SmallImage")));
            this.SelectAllButton.Tag = "期初";
            this.SelectAllButton.Text = "新期初";
            this.SelectAllButton.ToolTip = "新期初";
            // 
            // ViewMenu
            // 
            this.ViewMenu.Items.Add(this.rbtnPurOrderNew);
            this.ViewMenu.Items.Add(this.ChartButton3);
            this.ViewMenu.Items.Add(this.ZoomOutButton);
            this.ViewMenu.Items.Add(this.ActualSizeButton);
            this.ViewMenu.Items.Add(this.FitWidthButton);
            this.ViewMenu.LargeImage = ((System.Drawing.Image)(BeldeDor.Win.ZaoJia.Properties.Resources.采购));
            this.ViewMenu.Name = "rmnuV";
            this.ViewMenu.SmallImage = ((System.Drawing.Image)(BeldeDor.Win.ZaoJia.Properties.Resources.order_1));
            this.ViewMenu.Text = "采购管理";
            this.ViewMenu.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ViewMenu.ToolTip = "采购管理";
            this.ViewMenu.Visible = false;
            // 
            // rbtnPurOrderNew
            // 
            this.rbtnPurOrderNew.Name = "rbtnPurOrderNew";
            this.rbtnPurOrderNew.SmallImage = ((System.Drawing.Image)(resources.GetObject("rbtnPurOrderNew.SmallImage")));
            this.rbtnPurOrderNew.Tag = "采购";
            this.rbtnPurOrderNew.Text = "新采购单";
            this.rbtnPurOrderNew.ToolTip = "新采购单";
            // 
            // ChartButton3
            // 
            this.ChartButton3.Name = "rbtnPurOrdervNew";
            this.ChartButton3.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.进货;
            this.ChartButton3.Tag = "采购退货";
            this.ChartButton3.Text = "新增采购退货单";
            // 
            // ZoomOutButton
            // 
            this.ZoomOutButton.Name = "btnPurPch";
            this.ZoomOutButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnPurPch.SmallImage")));
            this.ZoomOutButton.Tag = "采购";
            this.ZoomOutButton.Text = "新增采购单";
            this.ZoomOutButton.ToolTip = "新增采购单";
            // 
            // ActualSizeButton
            // 
            this.ActualSizeButton.Name = "btnVwPurPch";
            this.ActualSizeButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnVwPurPch.SmallImage")));
            this.ActualSizeButton.Tag = "采购管理";
            this.ActualSizeButton.Text = "采购单列表";
            this.ActualSizeButton.ToolTip = "采购单列表";
            // 
            // FitWidthButton
            // 
            this.FitWidthButton.Name = "btnPurOrderInvoiceNew";
            this.FitWidthButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnPurOrderInvoiceNew.SmallImage")));
            this.FitWidthButton.Tag = "应付单";
            this.FitWidthButton.Text = "新增应付发票";
            this.FitWidthButton.ToolTip = "新增应付发票";
            // 
            // ChartButton4
            // 
            this.ChartButton4.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnVwPurOrderInvoice.LargeImage")));
            this.ChartButton4.Name = "btnVwPurOrderInvoice";
            this.ChartButton4.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnVwPurOrderInvoice.SmallImage")));
            this.ChartButton4.Text = "应付发票列表";
            this.ChartButton4.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // rgrpVStocks
            // 
            this.rgrpVStocks.Items.Add(this.ToolbarButton);
            this.rgrpVStocks.Items.Add(this.StatusBarButton);
            this.rgrpVStocks.Name = "rgrpVStocks";
            this.rgrpVStocks.Text = "出入库";
            // 
            // ToolbarButton
            // 
            this.ToolbarButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ToolbarLarge;
            this.ToolbarButton.Name = "btnVwStockTransfer";
            this.ToolbarButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ToolbarSmall;
            this.ToolbarButton.Text = "调拨单列表";
            this.ToolbarButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ToolbarButton.ToolTip = "调拨单列表";
            // 
            // StatusBarButton
            // 
            this.StatusBarButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.StatusBarLarge;
            this.StatusBarButton.Name = "btnVwStockAdjust";
            this.StatusBarButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.StatusBarSmall;
            this.StatusBarButton.Text = "期初单列表";
            this.StatusBarButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.StatusBarButton.ToolTip = "期初单列表";
            // 
            // WindowGroup
            // 
            this.WindowGroup.Items.Add(this.CascadeButton);
            this.WindowGroup.Items.Add(this.TileHorizontalButton);
            this.WindowGroup.Items.Add(this.AboutButton);
            this.WindowGroup.Name = "rgrpVPur";
            this.WindowGroup.Text = "采购";
            // 
            // CascadeButton
            // 
            this.CascadeButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.CascadeLarge;
            this.CascadeButton.Name = "rbtnVwPurOrder";
            this.CascadeButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.CascadeSmall;
            this.CascadeButton.Text = "采购单列表";
            this.CascadeButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.CascadeButton.ToolTip = "采购单列表";
            // 
            // TileHorizontalButton
            // 
            this.TileHorizontalButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.TileHorizontalLarge;
            this.TileHorizontalButton.Name = "rbtnVwPurOrderv";
            this.TileHorizontalButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.TileHorizontalSmall;
            this.TileHorizontalButton.Text = "采购返厂单列表";
            this.TileHorizontalButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.TileHorizontalButton.ToolTip = "采购返厂单列表";
            // 
            // AboutButton
            // 
            this.AboutButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.AppLogo;
            this.AboutButton.Name = "rbtnAbout";
            this.AboutButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.AboutSmall;
            this.AboutButton.Text = "关于";
            this.AboutButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.AboutButton.ToolTip = "关于";
            // 
            // HelpTab
            // 
            this.HelpTab.Groups.Add(this.HelpGroup);
            this.HelpTab.Groups.Add(this.SupportGroup);
            this.HelpTab.Name = "rtbHelp";
            this.HelpTab.Text = "帮助";
            // 
            // HelpGroup
            // 
            this.HelpGroup.Items.Add(this.ManualButton);
            this.HelpGroup.Items.Add(this.ChartButton10);
            this.HelpGroup.Items.Add(this.ChartButton11);
            this.HelpGroup.Name = "rgpHelp";
            this.HelpGroup.Text = "帮助";
            // 
            // ManualButton
            // 
            this.ManualButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ManualLarge;
            this.ManualButton.Name = "rbtnHelp";
            this.ManualButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ManualSmall;
            this.ManualButton.Text = "帮助文件";
            this.ManualButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ManualButton.ToolTip = "帮助文件";
            // 
            // ChartButton10
            // 
            this.ChartButton10.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.F12Large;
            this.ChartButton10.Name = "rkbtnF12";
            this.ChartButton10.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.F12Small;
            this.ChartButton10.Text = "F12";
            this.ChartButton10.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // ChartButton11
            // 
            this.ChartButton11.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.AltMLarge;
            this.ChartButton11.Name = "rkbtnAltM";
            this.ChartButton11.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.AltMSmall;
            this.ChartButton11.Text = "Alt+M";
            this.ChartButton11.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // SupportGroup
            // 
            this.SupportGroup.Items.Add(this.ContactButton);
            this.SupportGroup.Name = "SupportGroup";
            this.SupportGroup.Text = "支持";
            // 
            // ContactButton
            // 
            this.ContactButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ContactLarge;
            this.ContactButton.Name = "rbtCnot";
            this.ContactButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ContactSmall;
            this.ContactButton.Text = "技术支持";
            this.ContactButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ContactButton.ToolTip = "技术支持";
            // 
            // ToolsTab
            // 
            this.ToolsTab.Groups.Add(this.ToolsGroup);
            this.ToolsTab.Groups.Add(this.OptionsGroup);
            this.ToolsTab.Groups.Add(this.ReportGroup);
            this.ToolsTab.Groups.Add(this.ExportGroup);
            this.ToolsTab.Name = "rtablTool";
            this.ToolsTab.Text = "工具";
            // 
            // ToolsGroup
            // 
            this.ToolsGroup.Items.Add(this.WindowMenu);
            this.ToolsGroup.Items.Add(this.ToolMenu);
            this.ToolsGroup.Items.Add(this.ChartMenu);
            this.ToolsGroup.Items.Add(this.Separator10);
            this.ToolsGroup.Items.Add(this.CloseWindowButton);
            this.ToolsGroup.Items.Add(this.CloseAllButton);
            this.ToolsGroup.Name = "rgrpSys";
            this.ToolsGroup.Text = "资料";
            // 
            // WindowMenu
            // 
            this.WindowMenu.Items.Add(this.TileVerticalButton);
            this.WindowMenu.Items.Add(this.ArrangeIconsButton);
            this.WindowMenu.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.Cd;
            this.WindowMenu.Name = "WindowMenu";
            this.WindowMenu.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.WindowSmall;
            this.WindowMenu.Text = "窗口";
            this.WindowMenu.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // TileVerticalButton
            // 
            this.TileVerticalButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.Cd;
            this.TileVerticalButton.Name = "rbtnVertical";
            this.TileVerticalButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.WindowSmall;
            this.TileVerticalButton.Text = "垂直平铺";
            // 
            // ArrangeIconsButton
            // 
            this.ArrangeIconsButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.Cd;
            this.ArrangeIconsButton.Name = "ArrangeIconsButton";
            this.ArrangeIconsButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.WindowSmall;
            this.ArrangeIconsButton.Text = "排列图标";
            // 
            // ToolMenu
            // 
            this.ToolMenu.Items.Add(this.ToolButton1);
            this.ToolMenu.Items.Add(this.ToolButton2);
            this.ToolMenu.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ToolLarge;
            this.ToolMenu.Name = "ToolMenu";
            this.ToolMenu.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ToolSmall;
            this.ToolMenu.Text = "工具";
            this.ToolMenu.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // ToolButton1
            // 
            this.ToolButton1.Name = "rbtnInfoConfig";
            this.ToolButton1.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ToolSmall;
            this.ToolButton1.Text = "资料维护";
            // 
            // ToolButton2
            // 
            this.ToolButton2.Name = "rbtnMapConfig";
            this.ToolButton2.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ToolSmall;
            this.ToolButton2.Text = "字段映射";
            // 
            // ChartMenu
            // 
            this.ChartMenu.Items.Add(this.ChartButton1);
            this.ChartMenu.Items.Add(this.ChartButton2);
            this.ChartMenu.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ChartLarge;
            this.ChartMenu.Name = "ChartMenu";
            this.ChartMenu.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ChartSmall;
            this.ChartMenu.Text = "图表";
            this.ChartMenu.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // ChartButton1
            // 
            this.ChartButton1.Name = "ChartButton1";
            this.ChartButton1.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ChartSmall;
            this.ChartButton1.Text = "图表一";
            // 
            // ChartButton2
            // 
            this.ChartButton2.Name = "ChartButton2";
            this.ChartButton2.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ChartSmall;
            this.ChartButton2.Text = "图表二";
            // 
            // Separator10
            // 
            this.Separator10.Name = "Separator10";
            // 
            // CloseWindowButton
            // 
            this.CloseWindowButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.CloseWindowLarge;
            this.CloseWindowButton.Name = "CloseWindowButton";
            this.CloseWindowButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.CloseWindowSmall;
            this.CloseWindowButton.Text = "关闭窗口";
            this.CloseWindowButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.CloseWindowButton.ToolTip = "关闭窗口";
            // 
            // CloseAllButton
            // 
            this.CloseAllButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.CloseAllLarge;
            this.CloseAllButton.Name = "CloseAllButton";
            this.CloseAllButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.CloseAllSmall;
            this.CloseAllButton.Text = "关闭全部";
            this.CloseAllButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.CloseAllButton.ToolTip = "关闭全部";
            // 
            // OptionsGroup
            // 
            this.OptionsGroup.Items.Add(this.LanguageMenu);
            this.OptionsGroup.Name = "OptionsGroup";
            this.OptionsGroup.Text = "语言";
            // 
            // LanguageMenu
            // 
            this.LanguageMenu.Description = "语言";
            this.LanguageMenu.Items.Add(toggleGroup);
            this.LanguageMenu.LargeImage = ((System.Drawing.Image)(resources.GetObject("LanguageMenu.LargeImage")));
            this.LanguageMenu.Name = "LanguageMenu";
            this.LanguageMenu.SmallImage = ((System.Drawing.Image)(resources.GetObject("LanguageMenu.SmallImage")));
            this.LanguageMenu.Text = "语言";
            this.LanguageMenu.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.LanguageMenu.ToolTip = "语言";
            // 
            // ReportGroup
            // 
            this.ReportGroup.Items.Add(this.ReportMenu);
            this.ReportGroup.Name = "ReportGroup";
            this.ReportGroup.Text = "工具";
            // 
            // ReportMenu
            // 
            this.ReportMenu.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ReportLarge;
            this.ReportMenu.Name = "ReportMenu";
            this.ReportMenu.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ReportSmall;
            this.ReportMenu.Text = "报表";
            this.ReportMenu.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ReportMenu.ToolTip = "报表";
            // 
            // ExportGroup
            // 
            this.ExportGroup.Items.Add(this.ExportButton);
            this.ExportGroup.Items.Add(this.ChartButton5);
            this.ExportGroup.Name = "ExportGroup";
            this.ExportGroup.Text = "采购";
            this.ExportGroup.Visible = false;
            // 
            // ExportButton
            // 
            this.ExportButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ExportLarge;
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ExportSmall;
            this.ExportButton.Text = "导出";
            this.ExportButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ExportButton.ToolTip = "导出数据";
            // 
            // ChartButton5
            // 
            this.ChartButton5.LargeImage = ((System.Drawing.Image)(resources.GetObject("ChartButton5.LargeImage")));
            this.ChartButton5.Name = "ChartButton5";
            this.ChartButton5.SmallImage = ((System.Drawing.Image)(resources.GetObject("ChartButton5.SmallImage")));
            this.ChartButton5.Text = "图表";
            this.ChartButton5.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // ProjectTab
            // 
            this.ProjectTab.Groups.Add(this.ProjectGroup);
            this.ProjectTab.Groups.Add(this.ProjectTreeGroup);
            this.ProjectTab.Name = "ProjectTab";
            this.ProjectTab.Text = "项目";
            // 
            // ProjectGroup
            // 
            this.ProjectGroup.Items.Add(this.NewProjectButton);
            this.ProjectGroup.Items.Add(this.OpenProjectButton);
            this.ProjectGroup.Items.Add(this.SaveProjectButton);
            this.ProjectGroup.Items.Add(this.CloseProjectButton);
            this.ProjectGroup.Name = "ProjectGroup";
            this.ProjectGroup.Text = "项目管理";
            // 
            // NewProjectButton
            // 
            this.NewProjectButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.NewProjectLarge;
            this.NewProjectButton.Name = "NewProjectButton";
            this.NewProjectButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.NewProjectSmall;
            this.NewProjectButton.Text = "新建项目";
            this.NewProjectButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.NewProjectButton.ToolTip = "新建项目";
            // 
            // OpenProjectButton
            // 
            this.OpenProjectButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.OpenProjectLarge;
            this.OpenProjectButton.Name = "OpenProjectButton";
            this.OpenProjectButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.OpenProjectSmall;
            this.OpenProjectButton.Text = "打开项目";
            this.OpenProjectButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.OpenProjectButton.ToolTip = "打开项目";
            // 
            // SaveProjectButton
            // 
            this.SaveProjectButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.SaveProjectLarge;
            this.SaveProjectButton.Name = "SaveProjectButton";
            this.SaveProjectButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.SaveProjectSmall;
            this.SaveProjectButton.Text = "保存项目";
            this.SaveProjectButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.SaveProjectButton.ToolTip = "保存项目";
            // 
            // CloseProjectButton
            // 
            this.CloseProjectButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.CloseProjectLarge;
            this.CloseProjectButton.Name = "CloseProjectButton";
            this.CloseProjectButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.CloseProjectSmall;
            this.CloseProjectButton.Text = "关闭项目";
            this.CloseProjectButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.CloseProjectButton.ToolTip = "关闭项目";
            // 
            // ProjectTreeGroup
            // 
            this.ProjectTreeGroup.Items.Add(this.ExpandAllButton);
            this.ProjectTreeGroup.Items.Add(this.CollapseAllButton);
            this.ProjectTreeGroup.Items.Add(this.ChartButton6);
            this.ProjectTreeGroup.Name = "ProjectTreeGroup";
            this.ProjectTreeGroup.Text = "项目树";
            // 
            // ExpandAllButton
            // 
            this.ExpandAllButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ExpandAllLarge;
            this.ExpandAllButton.Name = "ExpandAllButton";
            this.ExpandAllButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ExpandAllSmall;
            this.ExpandAllButton.Text = "全部展开";
            this.ExpandAllButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ExpandAllButton.ToolTip = "全部展开";
            // 
            // CollapseAllButton
            // 
            this.CollapseAllButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.CollapseAllLarge;
            this.CollapseAllButton.Name = "CollapseAllButton";
            this.CollapseAllButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.CollapseAllSmall;
            this.CollapseAllButton.Text = "全部折叠";
            this.CollapseAllButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.CollapseAllButton.ToolTip = "全部折叠";
            // 
            // ChartButton6
            // 
            this.ChartButton6.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.CollapseAllLarge;
            this.ChartButton6.Name = "ChartButton6";
            this.ChartButton6.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.CollapseAllSmall;
            this.ChartButton6.Text = "图表";
            this.ChartButton6.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // DataTab
            // 
            this.DataTab.Groups.Add(this.DataGroup);
            this.DataTab.Name = "DataTab";
            this.DataTab.Text = "数据";
            // 
            // DataGroup
            // 
            this.DataGroup.Items.Add(this.ChartButton9);
            this.DataGroup.Items.Add(this.ChartButton8);
            this.DataGroup.Name = "DataGroup";
            this.DataGroup.Text = "数据分析";
            // 
            // ChartButton9
            // 
            this.ChartButton9.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.数据对比;
            this.ChartButton9.Name = "ChartButton9";
            this.ChartButton9.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.DataCompareSmall;
            this.ChartButton9.Text = "数据对比";
            this.ChartButton9.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // ChartButton8
            // 
            this.ChartButton8.LargeImage = ((System.Drawing.Image)(resources.GetObject("ChartButton8.LargeImage")));
            this.ChartButton8.Name = "ChartButton8";
            this.ChartButton8.SmallImage = ((System.Drawing.Image)(resources.GetObject("ChartButton8.SmallImage")));
            this.ChartButton8.Text = "图表";
            this.ChartButton8.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // ComparisonTab
            // 
            this.ComparisonTab.Groups.Add(this.ComparisonGroup);
            this.ComparisonTab.Groups.Add(this.ResultGroup);
            this.ComparisonTab.Groups.Add(this.FilterGroup);
            this.ComparisonTab.Groups.Add(this.SettingsGroup);
            this.ComparisonTab.Name = "ComparisonTab";
            this.ComparisonTab.Text = "开始";
            // 
            // ComparisonGroup
            // 
            this.ComparisonGroup.Items.Add(this.CompareButton);
            this.ComparisonGroup.Name = "ComparisonGroup";
            this.ComparisonGroup.Text = "新建";
            // 
            // CompareButton
            // 
            this.CompareButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("CompareButton.LargeImage")));
            this.CompareButton.Name = "CompareButton";
            this.CompareButton.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
            this.CompareButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("CompareButton.SmallImage")));
            this.CompareButton.Text = "系统维护";
            this.CompareButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.CompareButton.ToolTip = "新建 (Ctrl+N)";
            // 
            // ResultGroup
            // 
            this.ResultGroup.Items.Add(this.OpenButton);
            this.ResultGroup.Items.Add(this.PrintResultButton);
            this.ResultGroup.Name = "ResultGroup";
            this.ResultGroup.Text = "打开文件";
            // 
            // OpenButton
            // 
            this.OpenButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("OpenButton.LargeImage")));
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
            this.OpenButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("OpenButton.SmallImage")));
            this.OpenButton.Text = "打开文件";
            this.OpenButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.OpenButton.ToolTip = "打开文件 (Ctrl+O)";
            // 
            // PrintResultButton
            // 
            this.PrintResultButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.打开备份文件;
            this.PrintResultButton.Name = "PrintResultButton";
            this.PrintResultButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.OpenBackupSmall;
            this.PrintResultButton.Text = "打开备份文件";
            this.PrintResultButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.PrintResultButton.ToolTip = "打开备份文件";
            // 
            // FilterGroup
            // 
            this.FilterGroup.Items.Add(this.FilterAllButton);
            this.FilterGroup.Items.Add(this.FilterChangedButton);
            this.FilterGroup.Items.Add(this.FilterErrorButton);
            this.FilterGroup.Items.Add(this.FilterClearButton);
            this.FilterGroup.Name = "FilterGroup";
            this.FilterGroup.Text = "保存";
            // 
            // FilterAllButton
            // 
            this.FilterAllButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("FilterAllButton.LargeImage")));
            this.FilterAllButton.Name = "FilterAllButton";
            this.FilterAllButton.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
            this.FilterAllButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("FilterAllButton.SmallImage")));
            this.FilterAllButton.Text = "保存";
            this.FilterAllButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.FilterAllButton.ToolTip = "保存 (Ctrl+S)";
            // 
            // FilterChangedButton
            // 
            this.FilterChangedButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.全部保存;
            this.FilterChangedButton.Name = "FilterChangedButton";
            this.FilterChangedButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("FilterChangedButton.SmallImage")));
            this.FilterChangedButton.Text = "另存为";
            this.FilterChangedButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.FilterChangedButton.ToolTip = "另存为";
            // 
            // FilterErrorButton
            // 
            this.FilterErrorButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.另存为;
            this.FilterErrorButton.Name = "FilterErrorButton";
            this.FilterErrorButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("FilterErrorButton.SmallImage")));
            this.FilterErrorButton.Text = "打印";
            this.FilterErrorButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.FilterErrorButton.ToolTip = "打印文件";
            // 
            // FilterClearButton
            // 
            this.FilterClearButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ClearLarge;
            this.FilterClearButton.Name = "FilterClearButton";
            this.FilterClearButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ClearSmall;
            this.FilterClearButton.Text = "清除";
            this.FilterClearButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.FilterClearButton.ToolTip = "清除数据";
            // 
            // SettingsGroup
            // 
            this.SettingsGroup.Items.Add(this.SettingsButton);
            this.SettingsGroup.Name = "SettingsGroup";
            this.SettingsGroup.Text = "采购";
            this.SettingsGroup.Visible = false;
            // 
            // SettingsButton
            // 
            this.SettingsButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("SettingsButton.LargeImage")));
            this.SettingsButton.Name = "SettingsButton";
            this.SettingsButton.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P;
            this.SettingsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("SettingsButton.SmallImage")));
            this.SettingsButton.Text = "设置";
            this.SettingsButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.SettingsButton.ToolTip = "设置 (Ctrl+P)";
            // 
            // BottomToolBar
            // 
            this.BottomToolBar.Name = "WritPanel";
            // 
            // TopToolBar
            // 
            this.TopToolBar.Name = "QctPanel";
            // 
            // ConfigToolBar
            // 
            this.ConfigToolBar.Name = "ConBtn";
            // 
            // ApplicationMenu
            // 
            this.ApplicationMenu.BottomPaneItems.Add(this.RecentFile2Button);
            this.ApplicationMenu.BottomPaneItems.Add(this.txtMInput);
            this.ApplicationMenu.DropDownWidth = 500;
            this.ApplicationMenu.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.AppLogo;
            this.ApplicationMenu.LeftPaneItems.Add(this.NewDocButton);
            this.ApplicationMenu.LeftPaneItems.Add(this.Separator1);
            this.ApplicationMenu.LeftPaneItems.Add(this.SaveButton);
            this.ApplicationMenu.LeftPaneItems.Add(this.SaveAsButton);
            this.ApplicationMenu.LeftPaneItems.Add(this.Separator2);
            this.ApplicationMenu.LeftPaneItems.Add(this.PageSetupButton);
            this.ApplicationMenu.LeftPaneItems.Add(this.PrintSetupButton);
            this.ApplicationMenu.LeftPaneItems.Add(this.RecentSplitButton);
            this.ApplicationMenu.LeftPaneItems.Add(this.Separator3);
            this.ApplicationMenu.LeftPaneItems.Add(this.RecentDocsButton);
            this.ApplicationMenu.LeftPaneItems.Add(this.Separator4);
            this.ApplicationMenu.LeftPaneItems.Add(this.OptionsButton);
            this.ApplicationMenu.LeftPaneItems.Add(this.Separator5);
            this.ApplicationMenu.LeftPaneItems.Add(this.ExitButton);
            this.ApplicationMenu.Name = "mmnu";
            this.ApplicationMenu.Text = "应用";
            // 
            // RecentFile2Button
            // 
            this.RecentFile2Button.Name = "btnMQuit";
            this.RecentFile2Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnMQuit.SmallImage")));
            this.RecentFile2Button.Text = "退出系统";
            // 
            // txtMInput
            // 
            this.txtMInput.Name = "txtMInput";
            this.txtMInput.SmallImage = ((System.Drawing.Image)(resources.GetObject("txtMInput.SmallImage")));
            this.txtMInput.Text = "系统版本：2.0.3.9.（示例软件www.vendor.example字样，此行文字删除前，不可更改版本号数字。）&#13;"
                + "&#13;示例软件，随时为企业发展放码——by张三&#13;";
            // 
            // NewDocButton
            // 
            this.NewDocButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnMSys.LargeImage")));
            this.NewDocButton.Name = "btnMSys";
            this.NewDocButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnMSys.SmallImage")));
            this.NewDocButton.Text = "系统维护";
            // 
            // Separator1
            // 
            this.Separator1.Name = "rbsMSys";
            // 
            // SaveButton
            // 
            this.SaveButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnOpen.LargeImage")));
            this.SaveButton.Name = "btnOpen";
            this.SaveButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnOpen.SmallImage")));
            this.SaveButton.Text = "打开文件";
            // 
            // SaveAsButton
            // 
            this.SaveAsButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.打开备份文件;
            this.SaveAsButton.Name = "btnOpenBK";
            this.SaveAsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnOpenBK.SmallImage")));
            this.SaveAsButton.Text = "打开备份文件";
            // 
            // Separator2
            // 
            this.Separator2.Name = "rbsOpen";
            // 
            // PageSetupButton
            // 
            this.PageSetupButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("rspmSaveAll.LargeImage")));
            this.PageSetupButton.Name = "rspmSaveAll";
            this.PageSetupButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("rspmSaveAll.SmallImage")));
            this.PageSetupButton.Text = "保存";
            // 
            // PrintSetupButton
            // 
            this.PrintSetupButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.全部保存;
            this.PrintSetupButton.Name = "btnSaveAs";
            this.PrintSetupButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnSaveAs.SmallImage")));
            this.PrintSetupButton.Text = "另存为";
            // 
            // RecentSplitButton
            // 
            this.RecentSplitButton.Items.Add(this.RecentFile1Button);
            this.RecentSplitButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("rsbPrint.LargeImage")));
            this.RecentSplitButton.Name = "rsbPrint";
            this.RecentSplitButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("rsbPrint.SmallImage")));
            this.RecentSplitButton.Text = "打印";
            // 
            // RecentFile1Button
            // 
            this.RecentFile1Button.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnPrintPreview.LargeImage")));
            this.RecentFile1Button.Name = "btnPrintPreview";
            this.RecentFile1Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnPrintPreview.SmallImage")));
            this.RecentFile1Button.Text = "打印预览";
            // 
            // Separator3
            // 
            this.Separator3.Name = "rbsPrint";
            // 
            // RecentDocsButton
            // 
            this.RecentDocsButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnPrintSet.LargeImage")));
            this.RecentDocsButton.Name = "btnPrintSet";
            this.RecentDocsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnPrintSet.SmallImage")));
            this.RecentDocsButton.Text = "打印设置";
            // 
            // Separator4
            // 
            this.Separator4.Name = "rbsPrintSet";
            // 
            // OptionsButton
            // 
            this.OptionsButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnSendEmail.LargeImage")));
            this.OptionsButton.Name = "btnSendEmail";
            this.OptionsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnSendEmail.SmallImage")));
            this.OptionsButton.Text = "Email发送";
            // 
            // Separator5
            // 
            this.Separator5.Name = "rbsSendEmail";
            // 
            // ExitButton
            // 
            this.ExitButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("rbtnExport.LargeImage")));
            this.ExitButton.Name = "rbtnExport";
            this.ExitButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("rbtnExport.SmallImage")));
            this.ExitButton.Text = "数据导出";
            // 
            // QuickAccessToolbar
            // 
            this.QuickAccessToolbar.ItemLinks.Add(this.CompareButton);
            this.QuickAccessToolbar.ItemLinks.Add(this.OpenButton);
            this.QuickAccessToolbar.ItemLinks.Add(this.FilterAllButton);
            this.QuickAccessToolbar.ItemLinks.Add(this.SettingsButton);
            this.QuickAccessToolbar.Name = "qat";
            // 
            // mainRibbon
            // 
            this.mainRibbon.ApplicationMenuHolder = this.ApplicationMenu;
            this.mainRibbon.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.mainRibbon.BottomToolBarHolder = this.BottomToolBar;
            this.mainRibbon.ConfigToolBarHolder = this.ConfigToolBar;
            this.mainRibbon.Location = new System.Drawing.Point(0, 28);
            this.mainRibbon.Name = "ribbon";
            this.mainRibbon.QatHolder = this.QuickAccessToolbar;
            this.mainRibbon.Size = new System.Drawing.Size(734, 154);
            this.mainRibbon.SupportsKeyTips = false;
            this.mainRibbon.Tabs.Add(this.ComparisonTab);
            this.mainRibbon.Tabs.Add(this.DataTab);
            this.mainRibbon.Tabs.Add(this.ViewTab);
            this.mainRibbon.Tabs.Add(this.OptionsTab);
            this.mainRibbon.Tabs.Add(this.ProjectTab);
            this.mainRibbon.Tabs.Add(this.ToolsTab);
            this.mainRibbon.Tabs.Add(this.HelpTab);
            this.mainRibbon.Tabs.Add(this.FileTab);
            this.mainRibbon.TopToolBarHolder = this.TopToolBar;
            // 
            // ViewTab
            // 
            this.ViewTab.Groups.Add(this.ViewTabGroup);
            this.ViewTab.Groups.Add(this.LayoutGroup);
            this.ViewTab.Groups.Add(this.DisplayGroup);
            this.ViewTab.Groups.Add(this.FormatGroup);
            this.ViewTab.Groups.Add(this.LanguageGroup);
            this.ViewTab.Groups.Add(this.ShowGroup);
            this.ViewTab.Name = "rtbOption";
            this.ViewTab.Text = "视图控制";
            // 
            // ViewTabGroup
            // 
            this.ViewTabGroup.Items.Add(this.ViewTabButton);
            this.ViewTabGroup.Items.Add(this.FormatMenu);
            this.ViewTabGroup.Name = "ViewTabGroup";
            this.ViewTabGroup.Text = "视图";
            // 
            // ViewTabButton
            // 
            this.ViewTabButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ViewLarge;
            this.ViewTabButton.Name = "ViewTabButton";
            this.ViewTabButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.ViewSmall;
            this.ViewTabButton.Text = "视图";
            this.ViewTabButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ViewTabButton.Visible = false;
            // 
            // FormatMenu
            // 
            this.FormatMenu.Items.Add(this.FontButton);
            this.FormatMenu.Items.Add(this.ColorButton);
            this.FormatMenu.Items.Add(this.BoldButton);
            this.FormatMenu.Items.Add(this.ItalicButton);
            this.FormatMenu.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.FormatLarge;
            this.FormatMenu.Name = "FormatMenu";
            this.FormatMenu.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.FormatSmall;
            this.FormatMenu.Text = "格式";
            this.FormatMenu.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // FontButton
            // 
            this.FontButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.FormatLarge;
            this.FontButton.Name = "FontButton";
            this.FontButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.FormatSmall;
            this.FontButton.Text = "字体";
            this.FontButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // ColorButton
            // 
            this.ColorButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.FormatLarge;
            this.ColorButton.Name = "ColorButton";
            this.ColorButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.FormatSmall;
            this.ColorButton.Text = "颜色";
            this.ColorButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // BoldButton
            // 
            this.BoldButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.FormatLarge;
            this.BoldButton.Name = "BoldButton";
            this.BoldButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.FormatSmall;
            this.BoldButton.Text = "加粗";
            this.BoldButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // ItalicButton
            // 
            this.ItalicButton.LargeImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.FormatLarge;
            this.ItalicButton.Name = "ItalicButton";
            this.ItalicButton.SmallImage = global::BeldeDor.Win.ZaoJia.Properties.Resources.FormatSmall;
            this.ItalicButton.Text = "倾斜";
            this.ItalicButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // LayoutGroup
            // 
            this.LayoutGroup.Items.Add(this.LayoutButton);
            this.LayoutGroup.Name = "LayoutGroup";
            this.LayoutGroup.Text = "布局";
            // 
            // LayoutButton
            // 
            this.LayoutButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("LayoutButton.LargeImage")));
            this.LayoutButton.Name = "LayoutButton";
            this.LayoutButton.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F;
            this.LayoutButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("LayoutButton.SmallImage")));
            this.LayoutButton.Text = "布局";
            this.LayoutButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.LayoutButton.ToolTip = "布局 (Ctrl+F)";
            // 
            // DisplayGroup
            // 
            this.DisplayGroup.Items.Add(this.DisplayButton);
            this.DisplayGroup.Name = "DisplayGroup";
            this.DisplayGroup.Text = "显示方式";
            // 
            // DisplayButton
            // 
            this.DisplayButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("DisplayButton.LargeImage")));
            this.DisplayButton.Name = "DisplayButton";
            this.DisplayButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("DisplayButton.SmallImage")));
            this.DisplayButton.Text = "显示设置";
            this.DisplayButton.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            // 
            // FormatGroup
            // 
            this.FormatGroup.Items.Add(this.LargeIconsCheck);
            this.FormatGroup.Items.Add(this.ShowRulerCheck);
            this.FormatGroup.Name = "rgpOView";
            this.FormatGroup.Text = "显示";
            // 
            // LargeIconsCheck
            // 
            this.LargeIconsCheck.Checked = true;
            this.LargeIconsCheck.Name = "rchbtnsty";
            this.LargeIconsCheck.Text = "显示型号";
            // 
            // ShowRulerCheck
            // 
            this.ShowRulerCheck.Name = "rchbtnprice";
            this.ShowRulerCheck.Text = "显示单价";
            // 
            // LanguageGroup
            // 
            this.LanguageGroup.Items.Add(this.EnglishCheck);
            this.LanguageGroup.Name = "rgpHide2";
            this.LanguageGroup.Text = "SPU";
            // 
            // EnglishCheck
            // 
            this.EnglishCheck.Name = "spuchb";
            this.EnglishCheck.Text = "显示SPU";
            // 
            // ShowGroup
            // 
            this.ShowGroup.Items.Add(this.OptionLabel1);
            this.ShowGroup.Items.Add(this.rlabel2);
            this.ShowGroup.Name = "rgpHide3";
            this.ShowGroup.Text = "数据统计";
            // 
            // OptionLabel1
            // 
            this.OptionLabel1.Name = "rlabel1";
            this.OptionLabel1.Text = "数量：0";
            // 
            // rlabel2
            // 
            this.rlabel2.Name = "rlabel2";
            this.rlabel2.Text = "金额：0";
            // 
            // OptionsTab
            // 
            this.OptionsTab.Groups.Add(this.OptionsTabGroup);
            this.OptionsTab.Groups.Add(this.ThemeGroup);
            this.OptionsTab.Name = "OptionsTab";
            this.OptionsTab.Text = "选项";
            // 
            // OptionsTabGroup
            // 
            this.OptionsTabGroup.Items.Add(this.chbtn1);
            this.OptionsTabGroup.Items.Add(this.BackupCheck);
            this.OptionsTabGroup.Items.Add(this.SpellCheck);
            this.OptionsTabGroup.Items.Add(this.ShowStatusCheck);
            this.OptionsTabGroup.Items.Add(this.ConfirmExitCheck);
            this.OptionsTabGroup.Items.Add(this.CompactModeCheck);
            this.OptionsTabGroup.Items.Add(this.DebugCheck);
            this.OptionsTabGroup.Name = "rgpHide";
            this.OptionsTabGroup.Text = "隐藏";
            // 
            // chbtn1
            // 
            this.chbtn1.Name = "chbtn1";
            this.chbtn1.Text = "款号";
            // 
            // BackupCheck
            // 
            this.BackupCheck.Name = "chbtn2";
            this.BackupCheck.Text = "颜色";
            // 
            // SpellCheck
            // 
            this.SpellCheck.Name = "chbtn3";
            this.SpellCheck.Text = "条码";
            // 
            // ShowStatusCheck
            // 
            this.ShowStatusCheck.Name = "chbtn4";
            this.ShowStatusCheck.Text = "尺码";
            // 
            // ConfirmExitCheck
            // 
            this.ConfirmExitCheck.Name = "ConfirmExitCheck";
            this.ConfirmExitCheck.Text = "退出确认";
            // 
            // CompactModeCheck
            // 
            this.CompactModeCheck.Name = "CompactModeCheck";
            this.CompactModeCheck.Text = "紧凑模式";
            // 
            // DebugCheck
            // 
            this.DebugCheck.Name = "DebugCheck";
            this.DebugCheck.Text = "调试模式";
            // 
            // ThemeGroup
            // 
            this.ThemeGroup.Items.Add(this.ThemeLightCheck);
            this.ThemeGroup.Items.Add(this.ThemeDarkCheck);
            this.ThemeGroup.Items.Add(this.ThemeBlueCheck);
            this.ThemeGroup.Items.Add(this.ThemeGreenCheck);
            this.ThemeGroup.Items.Add(this.ThemeGrayCheck);
            this.ThemeGroup.Items.Add(this.ThemeClassicCheck);
            this.ThemeGroup.Name = "ThemeGroup";
            this.ThemeGroup.Text = "主题";
            // 
            // ThemeLightCheck
            // 
            this.ThemeLightCheck.Name = "ThemeLightCheck";
            this.ThemeLightCheck.Tag = "Light";
            this.ThemeLightCheck.Text = "浅色";
            // 
            // ThemeDarkCheck
            // 
            this.ThemeDarkCheck.Name = "ThemeDarkCheck";
            this.ThemeDarkCheck.Tag = "Dark";
            this.ThemeDarkCheck.Text = "深色";
            // 
            // ThemeBlueCheck
            // 
            this.ThemeBlueCheck.Name = "ThemeBlueCheck";
            this.ThemeBlueCheck.Tag = "Blue";
            this.ThemeBlueCheck.Text = "蓝色";
            // 
            // ThemeGreenCheck
            // 
            this.ThemeGreenCheck.Name = "ThemeGreenCheck";
            this.ThemeGreenCheck.Tag = "Green";
            this.ThemeGreenCheck.Text = "绿色";
            // 
            // ProgressBar
            // 
            this.ProgressBar.Height = 15;
            this.ProgressBar.Name = "rPrg1";
            this.ProgressBar.Width = 150;
            // 
            // StatusBar
            // 
            this.StatusBar.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.StatusBar.LeftPaneItems.Add(this.ChartLabel);
            this.StatusBar.Location = new System.Drawing.Point(0, 602);
            this.StatusBar.Name = "statusBar";
            this.StatusBar.RightPaneItems.Add(this.StatusLabel1);
            this.StatusBar.RightPaneItems.Add(this.Separator6);
            this.StatusBar.RightPaneItems.Add(this.StatusLabel2);
            this.StatusBar.RightPaneItems.Add(this.Separator7);
            this.StatusBar.RightPaneItems.Add(this.StatusLabel4);
            this.StatusBar.RightPaneItems.Add(this.Separator9);
            this.StatusBar.RightPaneItems.Add(this.StatusLabel3);
            this.StatusBar.RightPaneItems.Add(this.Separator8);
            this.StatusBar.RightPaneItems.Add(this.ProgressBar);
            this.StatusBar.RightPaneItems.Add(this.StatusLabel5);
            this.StatusBar.Size = new System.Drawing.Size(1054, 23);
            // 
            // ChartLabel
            // 
            this.ChartLabel.Name = "rlbStatus";
            // 
            // StatusLabel1
            // 
            this.StatusLabel1.Name = "rlbCommandSteps";
            // 
            // Separator6
            // 
            this.Separator6.Name = "sepLastExcutedCommand";
            // 
            // StatusLabel2
            // 
            this.StatusLabel2.Name = "rlbLastExcutedCommand";
            // 
            // Separator7
            // 
            this.Separator7.Name = "sepControl";
            // 
            // StatusLabel4
            // 
            this.StatusLabel4.Name = "rlbPointer";
            // 
            // Separator9
            // 
            this.Separator9.Name = "sepRKey";
            // 
            // StatusLabel3
            // 
            this.StatusLabel3.Name = "rlbTime";
            // 
            // Separator8
            // 
            this.Separator8.Name = "Separator8";
            // 
            // StatusLabel5
            // 
            this.StatusLabel5.Name = "StatusLabel5";
            // 
            // RefreshTimer
            // 
            this.RefreshTimer.Tick += new System.EventHandler(this.OnBackupTimerTick);
            // 
            // WindowTabs
            // 
            this.WindowTabs.CanAutoHide = true;
            this.WindowTabs.CanCloseTabs = true;
            this.WindowTabs.CanMoveTabs = true;
            this.WindowTabs.CloseBox = C1.Win.C1Command.CloseBoxPositionEnum.AllPages;
            this.WindowTabs.Dock = System.Windows.Forms.DockStyle.Top;
            this.WindowTabs.Location = new System.Drawing.Point(0, 0);
            this.WindowTabs.Name = "c1DockTab3";
            this.WindowTabs.Padding = new System.Drawing.Point(8, 4);
            this.WindowTabs.ShowToolTips = true;
            this.WindowTabs.Size = new System.Drawing.Size(734, 28);
            this.WindowTabs.TabAreaSpacing = 1;
            this.WindowTabs.TabIndex = 4;
            this.WindowTabs.TabsSpacing = 3;
            this.WindowTabs.TabStyle = C1.Win.C1Command.TabStyleEnum.Office2007;
            this.WindowTabs.TabTextAlignment = System.Drawing.StringAlignment.Near;
            this.WindowTabs.Visible = false;
            this.WindowTabs.VisualStyle = C1.Win.C1Command.VisualStyle.Office2010Blue;
            this.WindowTabs.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // SideDock
            // 
            this.SideDock.Dock = System.Windows.Forms.DockStyle.None;
            this.SideDock.Id = 3;
            this.SideDock.Location = new System.Drawing.Point(560, 340);
            this.SideDock.Name = "c1CommandDock2";
            this.SideDock.Size = new System.Drawing.Size(168, 197);
            this.SideDock.Visible = false;
            // 
            // ThemeClassicCheck
            // 
            this.ThemeClassicCheck.Checked = true;
            this.ThemeClassicCheck.Name = "chbtn5";
            this.ThemeClassicCheck.Tag = "颜色列右侧";
            this.ThemeClassicCheck.Text = "自动保存";
            // 
            // ThemeGrayCheck
            // 
            this.ThemeGrayCheck.Checked = true;
            this.ThemeGrayCheck.Name = "chbtn6";
            this.ThemeGrayCheck.Tag = "款号下方";
            this.ThemeGrayCheck.Text = "智慧助手";
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1054, 625);
            this.Controls.Add(this.mainRibbon);
            this.Controls.Add(this.SideDock);
            this.Controls.Add(this.WindowTabs);
            this.Controls.Add(this.CommandDock);
            this.Controls.Add(this.StatusBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "FrmMain";
            this.Text = "无碳服装ERP系统";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Office2010Blue;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.OnProjectChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.OnFormLoad);
            ((System.ComponentModel.ISupportInitialize)(this.CommandDock)).EndInit();
            this.CommandDock.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DocumentTabs)).EndInit();
            this.DocumentTabs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainRibbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WindowTabs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SideDock)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1Ribbon.RibbonToggleButton rbtnPurOrder;
        private C1.Win.C1Ribbon.RibbonButton rbtnContactAdd;
        private C1.Win.C1Ribbon.RibbonButton rbtnPurOrderNew;
        private C1.Win.C1Ribbon.RibbonGroup rgrpVStocks;
        private C1.Win.C1Ribbon.RibbonButton txtMInput;
        private C1.Win.C1Ribbon.RibbonLabel rlabel2;
        private C1.Win.C1Ribbon.RibbonCheckBox chbtn1;
    }
}
