/*
 * Dialog for creating a new project file. The constructor fills the combo boxes for standard type,
 * pricing basis, region, calculation method and work state. The chosen standard type then narrows
 * the pricing bases and work states, and the chosen pricing basis narrows the regions. On confirm,
 * a template project is loaded from the data folder and stamped with the entered name, contract
 * number, combo choices and current times. It is then initialised and saved through the main
 * window's view model to a path from a save dialog, and reopened there. All combo lists come from
 * GlobalZaoJia.gSet.DeData.
 */
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// NewXmView.xaml 的交互逻辑
    /// </summary>
    public partial class NewXmView : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        /// <summary>
        /// Project data handed in by the caller; btnConfirm_Click replaces it with the loaded
        /// template before anything is saved.
        /// </summary>
        public XmProject_Data xmprojectdata;
        /// <summary>
        /// Owning main window, whose view model saves and reopens the new file.
        /// </summary>
        MainWindowView _mainwindowview;
        public NewXmView(MainWindowView m,XmProject_Data xmdata)
        {
            _mainwindowview = m;
            xmprojectdata = xmdata;

            InitializeComponent();


            // Writes the integer text of EnumSgwj.安全 into the first entry of the caller's project
            // list, so gGcList must hold at least one entry.
            xmprojectdata.gGcList[0].SetValue(ZaoJia_Property.NewLineGUID,(int)ZaoJia_Property.e_BaseInfo.SGWJ,((int)EnumSgwj.安全).ToString());
            cbbzlx.Items.Clear();
            cbbzlx.Items.Add(EnumBZLX.标准定额.ToString());
            cbbzlx.Items.Add( EnumBZLX.混搭_标准定额_深度云计价.ToString());
            cbbzlx.Items.Add(EnumBZLX.深度云定额.ToString());
            cbbzlx.Items.Add(EnumBZLX.云计价平台.ToString());
            cbbzlx.Items.Add(EnumBZLX.云计价平台_安徽.ToString());
            cbbzlx.Items.Add(EnumBZLX.云计价平台_北京.ToString());
            // Index 5 is the sixth item added above, 云计价平台_北京, which becomes the default standard
            // type.
            cbbzlx.SelectedIndex = 5 ;

            cbdq.Items.Clear();
            // Full region list, the same list CbJjyj_SelectionChanged restores when a pricing
            // basis allows any region.
            foreach (var item in GlobalZaoJia.gSet.DeData.JjcxDqList)
            {
                cbdq.Items.Add(item.Name);
            }
            cbdq.SelectedIndex = 0;

            // These pricing bases and the work states below are provisional: the call at the end
            // of the constructor clears and refills both for the default standard type.
            cbJjyj.Items.Clear();
            foreach (var item in GlobalZaoJia.gSet.DeData.jjyjLists)
            {
                cbJjyj.Items.Add(item.Mc);
            }
           if(cbJjyj.Items.Count >0)  cbJjyj.SelectedIndex = 0;

            cbjsfs.Items.Clear();
            // The only entry; btnConfirm_Click maps this text to its integer and any other text to
            // 定额模式.
            cbjsfs.Items.Add(EnumJSFF.清单模式.ToString());
            cbjsfs.SelectedIndex = 0;

            cbczzt.Items.Clear();
            cbczzt.Items.Add(EnumCZZT.新增.ToString());
            cbczzt.Items.Add(EnumCZZT.拆除.ToString());
            cbczzt.Items.Add(EnumCZZT.拆除再安.ToString());
            cbczzt.SelectedIndex = 0;

            // Passing the index as text, here "5", applies the same filtering as a user's choice,
            // so the initial bases and work state match the default type.
            Cbbzlx_SelectionChanged(cbbzlx.SelectedIndex.ToString());
        }

        private void Cbbzlx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Forwards the selected position, so each switch case depends on the order in which
            // the constructor added the items.
            Cbbzlx_SelectionChanged((sender as ComboBox).SelectedIndex.ToString());

        }
        /// <summary>
        /// 选择了工程时 自动选择工程相关的价格信息
        /// </summary>
        private void Cbbzlx_SelectionChanged(string sID)
        {
            // Both boxes are emptied first, so any index outside 0 to 5, such as -1, leaves them
            // empty through the default case.
            cbJjyj.Items.Clear();
            cbczzt.Items.Clear();

            switch (sID)
            {
                case "0":
                    //0标准定额
                    foreach (var item in GlobalZaoJia.gSet.DeData.jjyjLists)
                    {
                        // This case matches Czzt against any of the three work states offered below.
                        if (item.Czzt == EnumCZZT.新增.ToString() || item.Czzt == EnumCZZT.拆除.ToString() || item.Czzt == EnumCZZT.拆除再安.ToString()) cbJjyj.Items.Add(item.Mc);
                    }
                    cbczzt.Items.Add(EnumCZZT.新增.ToString());
                    cbczzt.Items.Add(EnumCZZT.拆除.ToString());
                    cbczzt.Items.Add(EnumCZZT.拆除再安.ToString());
                    break;
                case "1":
                    //1深度标准混合
                    foreach (var item in GlobalZaoJia.gSet.DeData.jjyjLists)
                    {
                        // Mixed standard: only bases whose Czzt is 批复, with 批复 as the single work
                        // state.
                        if (item.Czzt == EnumCZZT.批复.ToString()) cbJjyj.Items.Add(item.Mc);
                    }
                    cbczzt.Items.Add(EnumCZZT.批复.ToString());

                    break;
                // Index 2 (深度云定额) and index 3 both list bases whose Czzt is 深度云计价.
                case "2":
                case "3"://云计价平台
                    foreach (var item in GlobalZaoJia.gSet.DeData.jjyjLists)
                    {
                      if (item.Czzt == EnumCZZT.深度云计价.ToString()) cbJjyj.Items.Add(item.Mc);
                    }
                    cbczzt.Items.Add(EnumCZZT.深度云计价.ToString());
                    break;
                // Indexes 4 and 5 both list bases whose Czzt is 深度云定额 and offer that as the work
                // state.
                case "4"://云计价平台_安徽
                case "5"://云计价平台_北京
                    foreach (var item in GlobalZaoJia.gSet.DeData.jjyjLists)
                    {
                        if (item.Czzt == EnumCZZT.深度云定额.ToString()) cbJjyj.Items.Add(item.Mc);
                    }
                    cbczzt.Items.Add(EnumCZZT.深度云定额.ToString()); ;
                    break;
                default :
                    break;
            }
            if (cbJjyj.Items.Count > 0) cbJjyj.SelectedIndex = 0;
            cbczzt.SelectedIndex = 0;
        }

        private void CbJjyj_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns while the box is empty, for example after the clear in the standard-type
            // handler.
            if (cbJjyj.Items.Count < 1) return;
            // Takes the first basis whose Mc equals the selected text, so duplicate names resolve
            // to the earliest in jjyjLists.
            JjyjList jjInfo = GlobalZaoJia.gSet.DeData.jjyjLists.Find(h => h.Mc == cbJjyj.Items[(sender as ComboBox).SelectedIndex].ToString());
            if (jjInfo == null) return;

            // A Dq of "*" restores the full region list; any other value pins the region box to
            // that single region.
            if (jjInfo.Dq != "*")
            {
                cbdq.Items.Clear();
                cbdq.Items.Add(jjInfo.Dq);
                cbdq.SelectedIndex = 0;
            }
            else {

                cbdq.Items.Clear();
                foreach (var item in GlobalZaoJia.gSet.DeData.JjcxDqList)
                {
                    cbdq.Items.Add(item.Name);
                }
                cbdq.SelectedIndex = 0;
            }
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Whitespace-only names count as empty.
            if (txtGcmc.Text.Trim() == "")
            {
                ExpMessageBox.Show(null, "请输入文件名！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // New projects start from this template file, not from the data given to the
            // constructor.
            string tempSystemFileAppBasePath = DirHelper.DataDir + @"SystemData\新工程目录.data";
            XmProject_Data tempXmprojectdata = null;
            // If the template cannot be read, the method returns and the window stays open.
            if (!GcOpenSave.DeserializeXmProject(tempSystemFileAppBasePath, ref tempXmprojectdata, true, true, false))
            {
                return;
            }

            // The loaded copy has no path yet; the real one comes from the save dialog below.
            tempXmprojectdata.m_path = "";
            if (tempXmprojectdata.gGcList.Any(item => item.Lb == 3))
            {
                tempXmprojectdata.gGcList.RemoveAll(item => item.Lb == 3);//所有项目都是都生成单位工程，所以这里把单位工程也删除
            }
            xmprojectdata = tempXmprojectdata; ;
            // Only the first entry with Lb 1 receives the header values; without one, the project
            // is initialised and saved without them.
            ZaoJia_Property zj = xmprojectdata.gGcList.FirstOrDefault(item => item.Lb == 1);
            if (zj != null)
            {
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_BaseInfo.gcmc, txtGcmc.Text.Trim());
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_BaseInfo.htbh, txtHtbh.Text.Trim());
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_BaseInfo.bzlx, cbbzlx.Text.Trim());
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_BaseInfo.jjyj, cbJjyj.Text.Trim());
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_BaseInfo.dq, cbdq.Text.Trim());
                // Stores the calculation method as the enum's integer text, not its name.
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_BaseInfo.jsff, cbjsfs.Text.Trim() == EnumJSFF.清单模式.ToString() ? ((int)EnumJSFF.清单模式).ToString() : ((int)EnumJSFF.定额模式).ToString());
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_BaseInfo.czzt, cbczzt.Text.Trim());

                // Every timestamp is written with the invariant culture, so the stored text does
                // not follow the user's locale.
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_BaseInfo.createDate, DateTime.Now.ToString(CultureInfo.InvariantCulture));
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_BaseInfo.modifidedDate, DateTime.Now.ToString(CultureInfo.InvariantCulture));
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_BaseInfo.lastSaveTime, DateTime.Now.ToString(CultureInfo.InvariantCulture));


                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_LockInfo.lockTime, DateTime.Now.ToString(CultureInfo.InvariantCulture));
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_LockInfo.unlockTime, DateTime.Now.ToString(CultureInfo.InvariantCulture));
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_LockInfo.updateDate, DateTime.Now.ToString(CultureInfo.InvariantCulture));


                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_yjLockInfo.lockTime, DateTime.Now.ToString(CultureInfo.InvariantCulture));
                zj.SetValue(ZaoJia_Property.NewLineGUID, (int)ZaoJia_Property.e_yjLockInfo.unlockTime, DateTime.Now.ToString(CultureInfo.InvariantCulture));

            }

            GcDataInitial.NewXmInitial(xmprojectdata);
            // The suggested file name is the Mc of the first list entry left after the Lb 3
            // removal.
            var fSaveAsDialog = new Microsoft.Win32.SaveFileDialog
            {
                FileName = xmprojectdata.gGcList[0].Mc,
                InitialDirectory = GcFuctionHelper.GetSystemSavePath(),
                Filter = "清单计价文件(*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt,
                RestoreDirectory = true
            };
          
            // Cancelling the dialog leaves this window open with nothing saved.
            if (fSaveAsDialog.ShowDialog() == true)
            {
                if (fSaveAsDialog.FileName != "")
                {
                    xmprojectdata.m_fileinfo.CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                    xmprojectdata.m_fileinfo.OriginalVersion = "";
                    // The window closes before saving, so a failed save is reported after the
                    // dialog is already gone.
                    this.Close();
                    if (!this._mainwindowview.vm.SaveFile(fSaveAsDialog.FileName,xmprojectdata, false,false,false,true))
                    {
                        ExpMessageBox.Show(null, "保存文件失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    // After a successful save, the main window reopens the file from disk.
                    _mainwindowview.vm.OpenFile(fSaveAsDialog.FileName);
                }
                else MessageBox.Show("文件名无效，请重新输入");
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        //下拉框弹出控件
        private void OnMouseDownCboxItemSelect(object sender, MouseButtonEventArgs e)
        {
            // Walks up the visual parents of the clicked element until one whose type name is
            // ComboBoxItem is found, then keeps its owning ComboBox open.
            DependencyObject src = e.OriginalSource as DependencyObject;
            while (src != null)
            {

                src = VisualTreeHelper.GetParent(src);
                if (src != null && src.GetType().Name == "ComboBoxItem")
                {
                    ComboBox parentComboBox = ItemsControl.ItemsControlFromItemContainer(src) as ComboBox;
                    if (parentComboBox != null) parentComboBox.IsDropDownOpen = true;
                    break;
                }
            }
            // The event is marked handled in every case, even when no ComboBoxItem was found.
            e.Handled = true;
        }

    }
}
