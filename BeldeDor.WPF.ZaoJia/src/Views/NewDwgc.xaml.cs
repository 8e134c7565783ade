/*
 * Creates a new cost project from a saved template, in one of two modes chosen by whether an
 * existing project is passed in. The constructor fills the basis, region, operation-state and
 * calculation-method combo boxes from global data. Window_Loaded then either copies and locks the
 * existing project's settings or selects the first items, and sets _IsComplete so the selection
 * handlers start reacting. Choosing a basis narrows the state and region lists and refills the
 * template list. Confirm loads the chosen template, fills its unit project with the dialog's
 * values, and either inserts it into the existing project's list or saves it as a new file and
 * opens it.
 */
using System;
using System.Linq;
using ActiproSoftware.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using ActiproSoftware.Windows.Input;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using System.IO;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ConvertData;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// Interaction logic for NewDwgc.xaml
    /// </summary>
    public partial class NewDwgcView : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        /// <summary>
        /// Code of the selected pricing basis, not its display name. It filters the template list
        /// and is written as "计价依据" into the new project.
        /// </summary>
        string Jiyj = "";
        /// <summary>
        /// Index into _FromPro.gGcList of the row the new unit is placed relative to. Nothing in
        /// this file assigns it, so the caller must set it before confirming.
        /// </summary>
        public int m_intRow;
        /// <summary>
        /// Main window whose view model saves and reopens the file in the new-file branch.
        /// </summary>
        MainWindowView MWV = null;
        /// <summary>
        /// 用户从模板库另存为新工程.
        /// </summary>
        public NewDwgcView(MainWindowView m, XmProject_Data _xmpro = null)
        {
            // Must run first, because every statement below uses the named controls it creates.
            InitializeComponent();
            MWV = m;
            // Null means create a standalone project file. Non-null means insert a unit project
            // into this project.
            _FromPro = _xmpro;
            RegionComboBox.Items.Clear();
            //添加地区列表项到RegionComboBox
            foreach (var item in GlobalZaoJia.gSet.DeData.JjcxDqList)
            {
                RegionComboBox.Items.Add(item.Name);
            }
            RegionComboBox.SelectedIndex = 0;
            OperationStateComboBox.Items.Clear();
            // These three states are also what a basis with Czzt "全部" allows in
            // cbJjyj_SelectionChanged.
            OperationStateComboBox.Items.Add(EnumCZZT.计价.ToString());
            OperationStateComboBox.Items.Add(EnumCZZT.类比.ToString());
            OperationStateComboBox.Items.Add(EnumCZZT.开发估算.ToString());
            OperationStateComboBox.SelectedIndex = 0;
            CalcMethodComboBox.Items.Clear();
            // Only 清单计价 is offered, so the calculation-method ternary in btnConfirm_Click always
            // takes its 清单计价 side.
            CalcMethodComboBox.Items.Add(EnumJSFF.清单计价.ToString());
            CalcMethodComboBox.SelectedIndex = 0;

            BasisComboBox.Items.Clear();
            foreach (JjyjList item in GlobalZaoJia.gSet.DeData.jjyjLists)
            {
                //添加计价依据到BasisComboBox
                BasisComboBox.Items.Add(item.Mc);
            }
            //修改默认计价依据
            if (BasisComboBox.Items.Count > 0)
            {
                BasisComboBox.SelectedIndex = 0;
                // Maps the first basis's display name Mc to its code, so the template list can be
                // filtered before the window loads.
                Jiyj = GlobalZaoJia.gSet.DeData.jjyjLists.FirstOrDefault(a => a.Mc == BasisComboBox.Text).Jiyj;
                
            }
            RegionComboBox.Items.Clear();
            foreach (DqList item in GlobalZaoJia.gSet.DeData.JjcxDqList)
            {
                RegionComboBox.Items.Add(item.Name);
            }
            RegionComboBox.SelectedIndex = 0;

            // Fills the template list for the initial Jiyj. Window_Loaded refreshes it again after
            // the final basis is known.
            ShowNewModeList();
        }
        /// <summary>
        /// Ignored until Window_Loaded sets _IsComplete, so the programmatic selections made during
        /// construction and loading don't rebuild the lists. The basis is looked up by the display
        /// text of the sender's selected item.
        /// </summary>
        private void cbJjyj_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            //如果还没有数据，或者不是在界面初始化完成，退出。
            if (BasisComboBox.Items.Count < 1 || !_IsComplete) return;
            //取得计价依据名字所对应的计价依据
            JjyjList j = GlobalZaoJia.gSet.DeData.jjyjLists.FirstOrDefault(h => h.Mc == BasisComboBox.Items[(sender as ComboBox).SelectedIndex].ToString());
            if (j == null) return;
            Jiyj = j.Jiyj;
            // A basis with Czzt "全部" allows all three operation states. Otherwise only the named
            // state is offered; for example, Czzt "类比" leaves 类比 as the single item.
            if (j.Czzt == "全部")
            {
                OperationStateComboBox.Items.Clear();
                OperationStateComboBox.Items.Add(EnumCZZT.计价.ToString());
                OperationStateComboBox.Items.Add(EnumCZZT.类比.ToString());
                OperationStateComboBox.Items.Add(EnumCZZT.开发估算.ToString());
                OperationStateComboBox.SelectedIndex = 0;
            }
            else
            {
                OperationStateComboBox.Items.Clear();
                OperationStateComboBox.Items.Add(j.Czzt);
                OperationStateComboBox.SelectedIndex = 0;
            }
            // A specific Dq locks the region list to that one region. "全部" restores the full
            // region list.
            if (j.Dq != "全部")
            {
                RegionComboBox.Items.Clear();
                RegionComboBox.Items.Add(j.Dq);
                RegionComboBox.SelectedIndex = 0;
            }
            else
            {
                RegionComboBox.Items.Clear();
                foreach (DqList item in GlobalZaoJia.gSet.DeData.JjcxDqList)
                {
                    RegionComboBox.Items.Add(item.Name);
                }
                RegionComboBox.SelectedIndex = 0;
            }
            // Jiyj has just changed, so the template list must be refiltered.
            ShowNewModeList();
        }
        
        /// <summary>
        /// Binds mbList to the names of templates whose Jjyj equals Jiyj and selects the first one.
        /// Confirm rebuilds the same filtered sequence and indexes it with mbList.SelectedIndex, so
        /// both must keep the same order. For example, templates A(J1), B(J2), C(J1) with Jiyj J1
        /// show [A, C], and index 1 maps back to C.
        /// </summary>
        private void ShowNewModeList()
        {
            if (mbList != null)
            {
                mbList.ItemsSource = GlobalZaoJia.gSet.DeData.MbList.Where(a => a.Jjyj == Jiyj).Select(a => a.Mc);
                if (mbList.Items.Count > 0)
                {
                    mbList.SelectedIndex = 0;
                }
            }
        }

#region "===button命令=="
        /// <summary>
        /// Rejects an empty name, then branches on _FromPro. Any exception is caught at the end and
        /// shown with code e0035.
        /// </summary>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
          try{
            if (string.IsNullOrEmpty(ProjectNameBox.Text))
            {
                System.Windows.MessageBox.Show( "工程名称不可为空!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
          
            if (_FromPro != null)
            {
               
                 // Matches any run of characters not allowed in file names. The message shows the
                 // first run found; for example, "a/b" reports "/".
                 Regex nReg = new Regex(@"[\\/:*?<>|]+");
                if (nReg.IsMatch(ProjectNameBox.Text))
                {
                    System.Windows.MessageBox.Show("工程名称中不可包含" + nReg.Match(ProjectNameBox.Text) + "等符号,请修改后再执行此项操作!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            
               
                // This takes the template for the current basis at the position selected in mbList.
                MubanList m = GlobalZaoJia.gSet.DeData.MbList.Where(a => a.Jjyj == Jiyj).ElementAtOrDefault(mbList.SelectedIndex);
                // Plain string concatenation of the data directory and the template's File value.
                string f = DirHelper.DataDir + m.File;
                

                 XmProject_Data x = null;
                // On failure it returns without closing, so the user stays in the dialog.
                if (!GcOpenSave.DeserializeXmProject(f, ref x, true, true, false))
                {
                    return;
                }
                if (x != null)
                {
                    x.m_fileinfo.CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                    
                    // Entry 2 is the template's unit project and is the one inserted. Entry 0
                    // holds the project-level BZXXSDX values.
                    if (!GcOpenSave.DeserializeDWGC(x.gGcList[2], false, false, true))
                        return;
                    // Keys are field labels that NewGcInitial applies to the loaded project.
                    Dictionary<string, string> update = new Dictionary<string, string>();
                    update.Add("工程名称", ProjectNameBox.Text);
                    update.Add("合同编号", txtHtbh.Text);
                    update.Add("区证号", VisaNoBox.Text);
                    update.Add("计算方法", CalcMethodComboBox.Text);
                    update.Add("操作状态", OperationStateComboBox.Text);
                    
                    update.Add("计价依据", Jiyj);
                    update.Add("地区", RegionComboBox.Text);
                    // The calculation method and PZR are copied from the existing project rather
                    // than taken from the dialog, so the new unit matches its parent.
                    x.gGcList[0].SetValue("BZXXSDX","计算方法",_FromPro.gGcList[0].GetValue("BZXXSDX","计算方法"));
                    x.gGcList[0].SetValue("BZXXSDX", "PZR", _FromPro.gGcList[0].GetValue("BZXXSDX", "PZR"));
                    GcDataInitial.NewGcInitial(x, update, true, true);
                    // A fresh GcGuid keeps units created from the same template from sharing one
                    // id.
                    x.gGcList[2].GcGuid = Guid.NewGuid().ToString();

                   
                    // Lb 2 means the row is a parent. The unit goes after the parent and its Count
                    // children; row 4 with Count 3 gives index 8. Lb 3 means the row is a child,
                    // so the parent's index and Count are used and the same slot results whichever
                    // child was selected. For other Lb values nothing is inserted, yet the window
                    // still closes.
                    if (_FromPro.gGcList[m_intRow].Lb == 2)
                    {
                        _FromPro.gGcList.Insert(m_intRow + _FromPro.gGcList[m_intRow].Count + 1, x.gGcList[2]); 
                    }
                    else if (_FromPro.gGcList[m_intRow].Lb == 3)
                    {
                        _FromPro.gGcList.Insert(_FromPro.gGcList.IndexOf(_FromPro.gGcList[m_intRow].Parent) + _FromPro.gGcList[m_intRow].Parent.Count + 1, x.gGcList[2]); 
                    }
                    this.Close();
                }
            }
            else
            {
                   Regex nReg = new Regex(@"[\\/:*?<>|]+");
                if (nReg.IsMatch(ProjectNameBox.Text))
                {
                    System.Windows.MessageBox.Show("工程名称中不可包含" + nReg.Match(ProjectNameBox.Text) + "等符号,请修改后再执行此项操作!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // The dialog proposes the project name as the file name, in the system save path.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = ProjectNameBox.Text;
                saveFileDialog.InitialDirectory = GcFuctionHelper.GetSystemSavePath();
                // GcFileExt holds the extension without its dot, so the file gets ".SZJC", the one OpenFile opens.
                saveFileDialog.Filter = "工程文件(*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
                saveFileDialog.DefaultExt = "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
                saveFileDialog.RestoreDirectory = true;
                // As in the insert branch, the template file is the one selected for the basis.
                MubanList mb = GlobalZaoJia.gSet.DeData.MbList.Where(a => a.Jjyj == Jiyj).ElementAtOrDefault(mbList.SelectedIndex);

                var f = DirHelper.DataDir+  mb.File;
                // Cancelling the save dialog leaves this window open.
                if (saveFileDialog.ShowDialog() == true && saveFileDialog.FileName != "")
                {
                    // The window closes before the template is loaded. A later failed load returns
                    // silently, and a failed save shows a message.
                    this.Close();
                    XmProject_Data pro = null;
                    if (!GcOpenSave.DeserializeXmProject(f, ref pro, true, true, false))
                        return;
                    
                    if (!GcOpenSave.DeserializeDWGC(pro.gGcList[2], false, false, true))
                        return;
                    // The invariant culture keeps the stored timestamp independent of the user's
                    // locale.
                    pro.m_fileinfo.CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                  
                    pro.gGcList[2].GcGuid = Guid.NewGuid().ToString();
                    string DefaultRate = string.Empty;
                    // The rate label comes from the selected template's name, checked in this
                    // order: "全部", then 类比, then 开发估算. A name containing "大学计价" overrides all of
                    // them; for example, a name with both 类比 and 大学计价 gives 大学计价.
                    if (mbList.SelectedValue.ToString().Contains("全部"))
                    {
                        DefaultRate = "全部";
                    }
                    else if (mbList.SelectedValue.ToString().Contains(EnumCZZT.类比.ToString()))
                    {
                        DefaultRate = EnumCZZT.类比.ToString();
                    }
                    else if (mbList.SelectedValue.ToString().Contains(EnumCZZT.开发估算.ToString()))
                    {
                        DefaultRate = EnumCZZT.开发估算.ToString();
                    }
                    else if (mbList.SelectedValue.ToString().Contains(""))
                    {
                        DefaultRate = "";
                    }
                    //特殊处理
                    if (mbList.SelectedValue.ToString().Contains("大学计价"))
                    {
                        DefaultRate = "大学计价";
                    }
                    Dictionary<string, string> update = new Dictionary<string, string>();
                    update.Add("工程名称", ProjectNameBox.Text);
                    update.Add("合同编号", txtHtbh.Text);
                    update.Add("区证号", VisaNoBox.Text);
                    update.Add("操作状态", OperationStateComboBox.Text);
                    update.Add("计算方法", CalcMethodComboBox.Text);
                    update.Add("地区", RegionComboBox.Text);
                    update.Add("计价依据", Jiyj);
                    update.Add("", DefaultRate);
                    update.Add("工程状态", "编辑中");
                    // Stores the enum's numeric value as a string, not its name. For an enum,
                    // GetHashCode returns the underlying integer.
                    pro.gGcList[0].SetValue("BZXXSDX", "计算方法",CalcMethodComboBox.Text== EnumJSFF.清单计价.ToString() ? EnumJSFF.清单计价.GetHashCode().ToString():EnumJSFF.定额计价.GetHashCode().ToString());
                    pro.gGcList[0].SetValue("BZXXSDX", "PZR", EnumSgwj.经手人.GetHashCode().ToString());
                    // Creation and other timestamps are stamped on the BZZT, BZSF and BWCY
                    // sections with the invariant culture.
                    pro.gGcList[0].SetValue("BZZT", "CJRQ", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                    pro.gGcList[0].SetValue("BZZT", "LSSJ", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                    pro.gGcList[0].SetValue("BZZT", "", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                    pro.gGcList[0].SetValue("BZSF", "CJRQ", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                    pro.gGcList[0].SetValue("BZSF", "LSSJ", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                    pro.gGcList[0].SetValue("BZSF", "", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                    pro.gGcList[0].SetValue("BWCY", "CJRQ", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                    pro.gGcList[0].SetValue("BWCY", "LSSJ", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                    // Applies the dialog values collected in update to the loaded project.
                    GcDataInitial.NewGcInitial(pro, update, true, true);
                    // On a failed save, a message is shown and the file is not opened.
                    if (!MWV.vm.SaveFile(saveFileDialog.FileName, pro, false, false, false, false, false, false, false, null))
                    {
                        ExpMessageBox.Show(null, "新建工程另存失败!", "提示", MessageBoxButton.OK, MessageBoxImage.Information, true, MessageBoxResult.None);
                        return;
                    }
                    // Loads the saved file so the main window shows the new project.
                    MWV.vm.OpenFile(saveFileDialog.FileName);
                }
            }
            }catch(Exception lx){
                System.Windows.Forms.MessageBox.Show("e0035:" +lx.Message, "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// When inserting into an existing project, its basis, region and state are shown and the
        /// combo boxes are disabled, so the new unit can't differ from the project. Otherwise the
        /// first item of each list is selected.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (_FromPro != null)
            {
                Jiyj = BasisComboBox.Text = _FromPro.gGcList[0].GetValue("BZXXSDX", "计价依据");
                RegionComboBox.Text  = _FromPro.gGcList[0].GetValue("BZXXSDX", "地区");
                OperationStateComboBox.Text = _FromPro.gGcList[0].GetValue("BZXXSDX", "操作状态");
                if (CalcMethodComboBox.Items.Count > 0) CalcMethodComboBox.SelectedIndex = 0;
                //重置状态
                BasisComboBox.IsEnabled = false;
                RegionComboBox.IsEnabled = false;
                OperationStateComboBox.IsEnabled = false;
                CalcMethodComboBox.IsEnabled = false;
            }
            else
            {
                if (BasisComboBox.Items.Count > 0) BasisComboBox.SelectedIndex = 0;
                if (RegionComboBox.Items.Count > 0) RegionComboBox.SelectedIndex = 0;
                if (OperationStateComboBox.Items.Count > 0) OperationStateComboBox.SelectedIndex = 0;
                if (CalcMethodComboBox.Items.Count>0) CalcMethodComboBox.SelectedIndex = 0;
            }
            var f = GlobalZaoJia.gSet.DeData.jjyjLists.FirstOrDefault(a => a.Mc.Trim() == BasisComboBox.Text.Trim());
            if (f != null) Jiyj = f.Jiyj;
            // Set only after every programmatic selection above, so the handlers skip them. The
            // template list is then refreshed with the final Jiyj.
            _IsComplete = true;
            ShowNewModeList();
        }

        #endregion

        bool _IsComplete = false;
        BeldeDor.WPF.ZaoJia.Models.XmProject_Data _FromPro =  null;

        private void cbczzt_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {

        }

        private void cbdq_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_IsComplete) return;
            ReloadList();
        }
        private void ReloadList()
        {
        }
    }
}
