/*
 * A ribbon settings window that edits user preferences through a SettingsViewModel and writes them
 * back to GlobalZaoJia.gSet.UserDef only when OK is pressed. Radio buttons switch which Grid panel
 * inside grdRightArea is visible, and the constructor's id chooses the starting panel once the
 * window has loaded. The color and font buttons change values held by the view model and refresh
 * the color grids. On OK, pending grid edits are committed and values are copied into the global
 * settings. Refreshes of open views and network configuration writes happen only for the parts
 * that changed, after which the configuration is saved and the window closes.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.OperateViews;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Drawing;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// SettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsView : RibbonWindow
    {
        /// <summary>
        /// Created in the constructor and set as the DataContext. Every handler below reads or
        /// writes through it, and btnOk_Click copies from it into the global settings.
        /// </summary>
        private SettingsViewModel vm = null;
        /// <summary>
        /// The starting panel index taken from the constructor. It is read only in
        /// RibbonWindow_Loaded, and the default -1 opens the same panel as 0.
        /// </summary>
        private int initType = -1;
        /// <param name="id">窗口打开后默认切换到哪一个面板 0为基本设置 1为备份设置 2为界面设置 3为名称管理 4为加密设置</param>
        public SettingsView(int id = -1)
        {
            // InitializeComponent creates the named controls, so it has to run before any of the
            // grid calls below.
            InitializeComponent();
            // fg is given row-range selection, while the other four grids get cell-range
            // selection.
            fg.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            BillItemGrid.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            MeasureItemGrid.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            ColorSettingGrid.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            dg_ysSetFontColor.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);

            vm = new SettingsViewModel(this);
            this.DataContext = vm;
            // On a 32-bit OS the checkbox is hidden. Its checked state always starts as the
            // bitness of the running process, so ckbIs64Sys_Click can detect a requested change by
            // comparing against Environment.Is64BitProcess.
            if (!Environment.Is64BitOperatingSystem)
            {
                ckbIs64Sys.Visibility = Visibility.Collapsed;
            }
            ckbIs64Sys.IsChecked = Environment.Is64BitProcess;
            // Only stored here. The panel switch is applied in the Loaded handler, after layout
            // has run, so the ActualHeight values read there are measured rather than zero.
            initType = id;
        }
        /// <summary>
        /// Panel heights captured in RibbonWindow_Loaded. The second one is cumulative: it adds the
        /// backup group's height to the first.
        /// </summary>
        private double oldCzH;
        private double OldBcH;
        private double OldNameH;
        private double OldEncH;

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.fg.CellFactory = new BeldeDor.WPF.ZaoJia.Views.RowHeaders.McglCellFactory();

            // Worked example: if BasicSettingGroup measures 120 and GroupBcsz measures 80, then
            // oldCzH is 120 and OldBcH is 200.
            oldCzH = BasicSettingGroup.ActualHeight;
            OldBcH = oldCzH + GroupBcsz.ActualHeight;
            OldEncH = OldNameH + GroupMc.ActualHeight;
            // Both -1 and 0 open the basic panel. btnMr is shown for panels 0 to 2 and hidden for
            // 3 and 4. Any id outside -1 to 4 matches no case, so no radio button is checked and
            // no panel is chosen here.
            switch (initType)
            {
                case -1:
                case 0:
                    RadioBasic.IsChecked = true;
                    this.btnMr.Visibility = System.Windows.Visibility.Visible;
                    this.ShowGrid(BasicSettingGrid);
                    break;
                case 1:
                    this.btnMr.Visibility = System.Windows.Visibility.Visible;
                    RadioBcsz.IsChecked = true;
                    this.ShowGrid(BackupSettingGrid);
                    break;
                case 2:
                    this.btnMr.Visibility = System.Windows.Visibility.Visible;
                    RadioJiemiansz.IsChecked = true;
                    this.ShowGrid(InterfaceSettingGrid);
                    break;
                case 3:
                    this.btnMr.Visibility = System.Windows.Visibility.Hidden;
                    RadioMcsz.IsChecked = true;
                    this.ShowGrid(grdNameManage);
                    break;
                case 4:
                    this.btnMr.Visibility = System.Windows.Visibility.Hidden;
                    RadioJiamisz.IsChecked = true;
                    this.ShowGrid(grdEncipherSetting);
                    break;
            }
        }

        /// <summary>
        /// Each radio handler pairs a btnMr visibility with one panel. Basic, backup and interface
        /// show btnMr; name, encryption and grdDwSet hide it.
        /// </summary>
        private void Radio_Czsz_Checked(object sender, RoutedEventArgs e)
        {
            this.btnMr.Visibility = System.Windows.Visibility.Visible;


            this.ShowGrid(BasicSettingGrid);
        }
        /// <summary>
        /// 切换页面
        /// </summary>
        /// <param name="grd"></param>
        private void ShowGrid(Grid grd)
        {
            // Only direct children of grdRightArea are considered, and only those whose exact type
            // is Grid. Subclasses of Grid and other element types are left untouched.
            foreach (var item in grdRightArea.Children)
            {
                if (item.GetType() == typeof(Grid))
                {
                    Grid tem = (Grid)item;
                    // Matching is by Name, so panel names must be unique among these children.
                    // Non-matching panels are set to Hidden rather than Collapsed, so they keep
                    // their layout space.
                    if (tem.Name == grd.Name)
                        grd.Visibility = System.Windows.Visibility.Visible;
                    else
                        tem.Visibility = System.Windows.Visibility.Hidden;
                }
            }

        }

        private void Radio_Bcsz_Checked(object sender, RoutedEventArgs e)
        {
            this.btnMr.Visibility = System.Windows.Visibility.Visible;
            this.ShowGrid(BackupSettingGrid);
        }


        private void Radio_Jiemian_Checked(object sender, RoutedEventArgs e)
        {
            this.btnMr.Visibility = System.Windows.Visibility.Visible;
            this.ShowGrid(this.InterfaceSettingGrid);
        }

        private void Radio_Mcsz_Checked(object sender, RoutedEventArgs e)
        {
            this.btnMr.Visibility = System.Windows.Visibility.Hidden;
            this.ShowGrid(this.grdNameManage);
        }

        /// <summary>
        /// 加密设置页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioJmsz_Checked(object sender, RoutedEventArgs e)
        {
            this.btnMr.Visibility = System.Windows.Visibility.Hidden;
            this.ShowGrid(this.grdEncipherSetting);
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {

        }


        /// <summary>
        /// 名称管理事件
        /// </summary>
        private void fg_Click(object sender, MouseButtonEventArgs e = null)
        {

            // A click starts editing immediately, but only in column 1 and only when a row is
            // selected (Row is -1 when nothing is). Because e defaults to null, the handler can
            // also be called directly from code.
            if (fg.Selection.Column == 1)
            {
                if (fg.Selection.Row >= 0)
                {
                    fg.StartEditing(true, fg.Selection.Row, fg.Selection.Column);
                }
            }
        }

        private void fg_SelectedItemChanged(object sender, EventArgs e)
        {
            // SelGcxx becomes null whenever the selected item is not an XtSet_Gcxx. Scrolling
            // happens only when both the row and the column index are non-negative.
            vm.SelGcxx = fg.SelectedItem as XtSet_Gcxx;
            if (fg.Selection.Row >= 0)
            {
                if (fg.Selection.Column >= 0)
                {
                    fg.ScrollIntoView(fg.Selection.Row, fg.Selection.Column);
                }
            }


        }

        private void fg_SelectionChanging(object sender, CellRangeEventArgs e)
        {
            // Commits any open cell edit before the selection moves, so the typed value is stored
            // on the row being left.
            this.fg.FinishEditing();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Open edits in these three grids are committed first. Without this, a value still
            // being typed would not yet be in the view model and would be lost by the copies
            // below.
            this.fg.FinishEditing();
            BillItemGrid.FinishEditing();
            MeasureItemGrid.FinishEditing();
            //开始保存
            EntityHelper.DeepCopyObject(vm.Basic, GlobalZaoJia.gSet.UserDef.Basic);
            //备份保存的数量
            GlobalZaoJia.gSet.UserDef.Save.BackupNum = vm.Save.BackupNum;
            //备份自动保存的时间
            GlobalZaoJia.gSet.UserDef.Save.BackupTime = vm.Save.BackupTime;
            //自动保存的位置
            GlobalZaoJia.gSet.UserDef.Save.SavePath = vm.Save.SavePath;
            //自动保存的时间
            GlobalZaoJia.gSet.UserDef.Save.SaveTime = vm.Save.SaveTime;
            // Set when any column's Visible flag actually differs, so that open views are
            // refreshed only when something changed.
            var flag = false;
            #region 清单项目
            // Columns are matched by Key against the first entry with that Key. View-model columns
            // with no matching stored entry are ignored, and no new entries are added.
            foreach (var colSet in vm.PrimaryColumns)
            {
                var item = GlobalZaoJia.gSet.UserDef.QdxmColSet.FirstOrDefault(h => h.Key == colSet.Key);
                if (item != null)
                {
                    if (item.Visible != colSet.Visible)
                    {
                        flag = true;
                        item.Visible = colSet.Visible;
                    }
                }
            }
            // For example, toggling a single column makes flag true and triggers one
            // UpdateAllForm(1) pass over every open project view.
            if (flag)
            {
                UpdateAllForm(1);
            }

            #endregion
            #region 测算项目
            // Reset so this section's changes are judged separately from the section above.
            flag = false;
            foreach (var colSet in vm.SecondaryColumns)
            {
                var item = GlobalZaoJia.gSet.UserDef.CsxmColSet.FirstOrDefault(h => h.Key == colSet.Key);
                if (item != null && item.Visible != colSet.Visible)
                {
                    flag = true;
                    item.Visible = colSet.Visible;
                }
            }
            if (flag)
            {
                // UpdateAllForm acts only when type is 1. With 2 it walks the projects but calls
                // nothing on their views.
                UpdateAllForm(2);
            }
            #endregion
            //界面设置字体
            EntityHelper.DeepCopyObject(vm.YssFont, GlobalZaoJia.gSet.UserDef.Fonts.YssFont);
            // 常用单位
            GlobalZaoJia.gSet.UserDef.lstCydw.Clear();
            // Each list is cleared and then refilled, so rows deleted in the grid disappear from
            // the settings. Rows with an empty Name are dropped.
            GlobalZaoJia.gSet.UserDef.lstCydw.AddRange(vm.CyDwRecords.Where(h => !string.IsNullOrEmpty(h.Name)));

            //单位小数位数
            GlobalZaoJia.gSet.UserDef.lstDwWs.Clear();
            GlobalZaoJia.gSet.UserDef.lstDwWs.AddRange(vm.DwWsRecords.Where(h => !string.IsNullOrEmpty(h.Name)));
            // 单位换算
            GlobalZaoJia.gSet.UserDef.lstDwZh.Clear();
            // Conversion rows are kept only if both unit names are non-empty and Xs is not exactly
            // 0.
            GlobalZaoJia.gSet.UserDef.lstDwZh.AddRange(vm.DwZhRecords.Where(h => !string.IsNullOrEmpty(h.Dw1) && !string.IsNullOrEmpty(h.Dw2) && h.Xs != 0));
            // Replaces the stored records wholesale: all existing entries are deleted before every
            // record from the view model is added. Reversing the order would wipe out the new
            // records.
            var item1 = new GcxxData("");
            item1.DeleteAllGcxx();
            item1.AddAllGcxx(vm.GcxxRecords);

            // The comparison has to come before the deep copy, because after copying the two sides
            // would always be equal. The ini rewrite and the CheckDogThread call run only when
            // IsNet or Ip changed.
            if (vm.Dog.IsNet != GlobalZaoJia.gSet.UserDef.Dog.IsNet
                || vm.Dog.Ip != GlobalZaoJia.gSet.UserDef.Dog.Ip)
            {
                EntityHelper.DeepCopyObject(vm.Dog, GlobalZaoJia.gSet.UserDef.Dog);
                {
                    DllAPIHelp.WritePrivateProfileString("CLOUD", "Url", string.IsNullOrWhiteSpace(vm.Dog.Ip)
                    ? "https://test.cloud.example:56009/ExpDogVerify" : "http://" + vm.Dog.Ip + ":56009/ExpDogVerify"
                    , AppDomain.CurrentDomain.BaseDirectory + "ydz\\Config\\cloudurl.ini");

                    // NetURI is written only for a non-blank Ip, using the trimmed value. Clearing
                    // the Ip leaves any previous NetURI in the file as it was.
                    if (!string.IsNullOrWhiteSpace(vm.Dog.Ip))
                    {
                        DllAPIHelp.WritePrivateProfileString("CONFIG", "NetURI", vm.Dog.Ip.Trim(), AppDomain.CurrentDomain.BaseDirectory + "ydz\\Config\\cloudurl.ini");
                    }
                }

                // Called after both the ini writes and the copy into UserDef have finished.
                App.CheckDogThread(false, true);
            }
            else
            {
                EntityHelper.DeepCopyObject(vm.Dog, GlobalZaoJia.gSet.UserDef.Dog);
            }

            // Persists all the values copied above. Color settings are saved separately through
            // the view model afterwards.
            Settings.getInstance().SaveConfigUserDef();
            vm.SaveColorSetting();
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
            }

        }


        /// <summary>
        /// Visits every project in GlobalZaoJia.LstXm and every entry in its gGcList, skipping
        /// those for which GetGongChengView returns null. For type 1, each view whose fbfx is not
        /// null gets XianShiZhysColoum called on its view model.
        /// </summary>
        private void UpdateAllForm(int type)
        {
            //更新所有清单
            //遍历工程
            foreach (var xm in GlobalZaoJia.LstXm)
            {
                foreach (var gcProperty in xm.gGcList)
                {
                    var gc = OperateView.GetGongChengView(xm, gcProperty);
                    if (gc != null)
                    {
                        //修改分部分项 栏目
                        if (type == 1)
                        {
                            if (gc.vm.fbfx != null)
                            {
                                gc.vm.fbfx.vm.XianShiZhysColoum();
                            }
                        }
                    }
                }
            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #region 颜色设置相关
        private void Btn_ColorSetting(object sender, RoutedEventArgs e)
        {
            // The button's Tag must hold a SettingsViewModel.YssColor. The string returned by
            // vm.Btn_ColorSettingClick is parsed with ColorConverter, which throws if the string
            // is not a recognizable color.
            var btn = sender as Button;
            var item = btn.Tag as SettingsViewModel.YssColor;
            item.value = (System.Windows.Media.Color)(System.Windows.Media.ColorConverter.ConvertFromString(vm.Btn_ColorSettingClick()));
            // Refreshes whichever of the two color grids matches the checked radio button, then
            // clears ColorSettingGrid's selection. All three color handlers end this same way.
            if (rbtSettingBackGround.IsChecked == true)
            {
                vm.dg_yssz_SizeChanged(ColorSettingGrid);
            }
            else if (rbtSettingFontColor.IsChecked == true)
            {
                vm.dg_yssz_SizeChanged(dg_ysSetFontColor);
            }
            ColorSettingGrid.SelectedIndex = (-1);
        }

        private void Btn_ColorSettingPencil(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            var item = btn.Tag as SettingsViewModel.YssColor;
            // A WinForms ColorDialog with custom colors disabled. If it is cancelled, the value
            // stays unchanged but the grid is still refreshed. The System.Drawing color is copied
            // into a WPF color channel by channel.
            var dig = new System.Windows.Forms.ColorDialog();
            dig.AllowFullOpen = false;
            dig.ShowHelp = true;
            if (dig.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                item.value = System.Windows.Media.Color.FromArgb(dig.Color.A, dig.Color.R, dig.Color.G, dig.Color.B);
            if (rbtSettingBackGround.IsChecked == true)
            {
                vm.dg_yssz_SizeChanged(ColorSettingGrid);
            }
            else if (rbtSettingFontColor.IsChecked == true)
            {
                vm.dg_yssz_SizeChanged(dg_ysSetFontColor);
            }
            ColorSettingGrid.SelectedIndex = (-1);
        }
        private void btnFont_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts from the current YssFont, with color and effects options hidden.
            // On OK, the six style properties are copied back into the view model; Cancel changes
            // nothing.
            var font = new System.Windows.Forms.FontDialog();
            font.ShowColor = false;
            font.ShowEffects = false;
            font.Font = this.GetFont(vm.YssFont);
            if (font.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                vm.YssFont.Name = font.Font.Name;
                vm.YssFont.Size = font.Font.Size;
                vm.YssFont.Bold = font.Font.Bold;
                vm.YssFont.Underline = font.Font.Underline;
                vm.YssFont.Italic = font.Font.Italic;
                vm.YssFont.Strikeout = font.Font.Strikeout;
            }
        }
        /// <summary>
        /// Builds a System.Drawing.Font by OR-ing one flag per set property. Since Regular is zero,
        /// Bold plus Italic gives exactly Bold|Italic, and no flags set gives Regular.
        /// </summary>
        public System.Drawing.Font GetFont(UserDef_FontStyle curretFontStyle)
        {
            var styleFlag = System.Drawing.FontStyle.Regular;//一开始的字形
            if (curretFontStyle.Bold)
            {
                styleFlag |= System.Drawing.FontStyle.Bold;
            }
            if (curretFontStyle.Italic)
            {
                styleFlag |= System.Drawing.FontStyle.Italic;
            }
            if (curretFontStyle.Underline)
            {
                styleFlag |= System.Drawing.FontStyle.Underline;
            }
            if (curretFontStyle.Strikeout)
            {
                styleFlag |= System.Drawing.FontStyle.Strikeout;
            }
            return new System.Drawing.Font(curretFontStyle.Name, curretFontStyle.Size, styleFlag);
        }
        private void btnYssFgY_Click(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        #region 单项颜色设置相关
        /// <summary>
        /// Each of these seven handlers only maps its button to one fixed EnumColor value. The
        /// direct cast of Tag throws InvalidCastException if the Tag is not a YssColor.
        /// </summary>
        private void btnYssBtn_PreviewExecute(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            var btn = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            var yss = ((SettingsViewModel.YssColor)btn.Tag);
            this.btnYssColor_ExecutePreview(yss, (int)EnumColor.粉红);
        }

        private void btnYssBtn_PreviewExecute2(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            var btn = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            var item = ((SettingsViewModel.YssColor)btn.Tag);
            this.btnYssColor_ExecutePreview(item, (int)EnumColor.绿色);
        }

        private void btnYssBtn_PreviewExecute3(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            var btn = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            var item = ((SettingsViewModel.YssColor)btn.Tag);
            this.btnYssColor_ExecutePreview(item, (int)EnumColor.紫色);
        }

        private void btnYssBtn_PreviewExecute4(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            var btn = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            var item = ((SettingsViewModel.YssColor)btn.Tag);
            this.btnYssColor_ExecutePreview(item, (int)EnumColor.藏青色);
        }

        private void btnYssBtn_PreviewExecute5(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            var btn = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            var item = ((SettingsViewModel.YssColor)btn.Tag);
            this.btnYssColor_ExecutePreview(item, (int)EnumColor.浅绿色);
        }

        private void btnYssBtn_PreviewExecute6(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            var btn = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            var item = ((SettingsViewModel.YssColor)btn.Tag);
            this.btnYssColor_ExecutePreview(item, (int)EnumColor.蓝色默认);
        }

        private void btnYssBtn_PreviewExecute7(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            var btn = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            var item = ((SettingsViewModel.YssColor)btn.Tag);
            this.btnYssColor_ExecutePreview(item, (int)EnumColor.颜色);
        }

        /// <summary>
        /// 颜色 opens the same ColorDialog as the pencil button, and the other cases assign fixed
        /// ARGB constants. A colorType matching no case leaves the value as it was but still
        /// refreshes the grid.
        /// </summary>
        private void btnYssColor_ExecutePreview(SettingsViewModel.YssColor yssColorItem, int colorType)
        {
            var yssColor = String.Empty;
            switch (colorType)
            {
                case (int)EnumColor.颜色:
                    var font = new System.Windows.Forms.ColorDialog();
                    font.AllowFullOpen = false;
                    font.ShowHelp = true;
                    if (font.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        yssColorItem.value = System.Windows.Media.Color.FromArgb(font.Color.A, font.Color.R, font.Color.G, font.Color.B);
                    break;
                case (int)EnumColor.粉红:
                    yssColorItem.value = System.Windows.Media.Color.FromArgb(0xFF, 0xF0, 0xB4, 0xB4);
                    break;
                case (int)EnumColor.绿色:
                    yssColorItem.value = System.Windows.Media.Color.FromArgb(0xFF, 0x64, 0xE6, 0xC9);
                    break;
                case (int)EnumColor.紫色:
                    yssColorItem.value = System.Windows.Media.Color.FromArgb(0xFF, 0xD7, 0xB4, 0xF0);
                    break;
                case (int)EnumColor.藏青色:
                    yssColorItem.value = System.Windows.Media.Color.FromArgb(0xFF, 0xA0, 0xD2, 0xD2);
                    break;
                case (int)EnumColor.浅绿色:
                    yssColorItem.value = System.Windows.Media.Color.FromArgb(0xFF, 0xB4, 0xF0, 0xB4);
                    break;
                case (int)EnumColor.蓝色默认:
                    yssColorItem.value = System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x80, 0xFF);
                    break;
            }
            if (rbtSettingBackGround.IsChecked == true)
            {
                vm.dg_yssz_SizeChanged(ColorSettingGrid);
            }
            else if (rbtSettingFontColor.IsChecked == true)
            {
                vm.dg_yssz_SizeChanged(dg_ysSetFontColor);
            }
            ColorSettingGrid.SelectedIndex = (-1);
        }
        #endregion

        private void chkdesxs_Click(object sender, RoutedEventArgs e)
        {
            // Only shows a notice. The setting itself changes through the checkbox's binding, not
            // here.
            MessageBox.Show("设置此项需要重启金刚石对应的程序!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            // Writes only into the view model. The path reaches the global settings when OK copies
            // vm.Save.SavePath.
            var dig = new System.Windows.Forms.FolderBrowserDialog();
            dig.Description = "请选择数据备份文件夹路径";
            if (dig.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                vm.Save.SavePath = dig.SelectedPath;
            }
        }

        private void ckbIs64Sys_Click(object sender, RoutedEventArgs e)
        {
            // Reset first, then set true only when the checkbox disagrees with the current process
            // bitness. For example, in a 64-bit process, unchecking sets it to true and checking
            // again brings it back to false.
            App.IsChangePlatform = false;
            if ((Environment.Is64BitProcess && ckbIs64Sys.IsChecked == false)
                   || (!Environment.Is64BitProcess && ckbIs64Sys.IsChecked == true))
            {
                App.IsChangePlatform = true;
            }
            // The message text depends only on the new checked state, not on whether a change was
            // actually requested.
            if (ckbIs64Sys.IsChecked == true)
            {
                MessageBox.Show("修改平台需要重启程序!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("此处设置的是系统平台!\r\n设置此项需要重启程序!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void RadioMmsz_Checked(object sender, RoutedEventArgs e)
        {
            // Opens grdDwSet and hides btnMr, like the name and encryption panels.
            this.btnMr.Visibility = System.Windows.Visibility.Hidden;
            this.ShowGrid(this.grdDwSet);
        }
    }
}
