/*
 * Backs a WPF window that edits a list of ZaoJia_GC_Gcdlf rows in a FlexGrid for the unit project
 * open in gongchengView. When the window loads, the project's rows are copied field by field into
 * GcdlfList, so edits stay local. OK writes the collection back, stores the sum of Hj in the cl336
 * entry of gDicQfbl and asks the project to recalculate; Cancel just closes. BeginningEdit and
 * CellEditEnded work as a pair through isedit and edittext, so Hj is recomputed as Sl times Dj
 * only when a quantity or unit price really changed. Rows can be added, inserted, deleted, copied
 * to a static list shared across window instances, pasted, or imported from another file, and
 * changes that affect totals refresh the txtHj label through calhj.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows.Controls;
using System.Windows;
using ActiproSoftware.Windows.Extensions;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Globalization;
using C1.WPF.FlexGrid;
using Newtonsoft.Json;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.ComponentModel.Composition;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmGongChDLFViewModel : ModelBase
    {
        /// <summary>
        /// The window this view model drives; every handler reaches the grid, buttons, label and
        /// owning project view through it.
        /// </summary>
        private BeldeDor.WPF.ZaoJia.Views.frmGongChDLF frmgcdlf;
        /// <summary>
        /// Text of the cell as it was when editing began, written by fg_gcdlf_BeginningEdit and
        /// compared in fg_gcdlf_BeginningEditend to detect a real change.
        /// </summary>
        private string edittext;
        private ObservableCollection<ZaoJia_GC_Gcdlf> _listGcdlf;
        /// <summary>
        /// Row source of the grid; the setter raises change notification only when a different
        /// collection instance is assigned.
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Gcdlf> GcdlfList
        {
            set
            {
                if (_listGcdlf != value)
                {
                    _listGcdlf = value;
                    OnPropertyChanged("GcdlfList");
                }
            }
            get { return _listGcdlf; }
        }

        /// <summary>
        /// Wires the grid and every button to handlers and creates an empty GcdlfList; rows are
        /// only filled in later by the Loaded handler, so the window must be shown for data to
        /// appear.
        /// </summary>
        public frmGongChDLFViewModel(BeldeDor.WPF.ZaoJia.Views.frmGongChDLF _gcdlf)
        {
            this.edittext = string.Empty;
            this.frmgcdlf = _gcdlf;
            // Row-range selection lets the copy and delete handlers act on several rows through
            // SelectedItems.
            this.frmgcdlf.fg_gcdlf.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);

            this.frmgcdlf.fg_gcdlf.CellFactory = new BeldeDor.WPF.ZaoJia.Views.Fzxs.ShowNumCellFactory();
            this.GcdlfList = new ObservableCollection<ZaoJia_GC_Gcdlf>();
            this.frmgcdlf.Loaded += new System.Windows.RoutedEventHandler(GongCh_DLF_Loaded);
            this.frmgcdlf.btnxz2.Click += new EventHandler<ExecuteRoutedEventArgs>(btnxz2_Click);
            this.frmgcdlf.btncr2.Click += new EventHandler<ExecuteRoutedEventArgs>(btncr2_Click);
            this.frmgcdlf.btnsc2.Click += new EventHandler<ExecuteRoutedEventArgs>(btnsc2_Click);
            this.frmgcdlf.btncopy.Click += new EventHandler<ExecuteRoutedEventArgs>(btncopy_Click);
            this.frmgcdlf.btnpaste.Click += new EventHandler<ExecuteRoutedEventArgs>(btnpaste_Click);
            this.frmgcdlf.btnwgc.Click += new EventHandler<ExecuteRoutedEventArgs>(btnwgc_Click);

            this.frmgcdlf.btnOK.Click += new System.Windows.RoutedEventHandler(this.frmGongChDLFViewModelOKCommand_Click);
            this.frmgcdlf.btnCancel.Click += new System.Windows.RoutedEventHandler(this.frmGongChDLFViewModelCancelCommand_Click);
            this.frmgcdlf.fg_gcdlf.BeginningEdit += new EventHandler<C1.WPF.FlexGrid.CellEditEventArgs>(fg_gcdlf_BeginningEdit);
            this.frmgcdlf.fg_gcdlf.CellEditEnded += new EventHandler<C1.WPF.FlexGrid.CellEditEventArgs>(fg_gcdlf_BeginningEditend);
        }

        /// <summary>
        /// Set when an edit begins and cleared once the matching edit end is handled, so an end
        /// event with no preceding begin is cancelled.
        /// </summary>
        private bool isedit = false;
        /// <summary>
        /// 文本修改完成后的操作
        /// </summary>
        void fg_gcdlf_BeginningEditend(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)
        {
            if (!this.isedit)
            {
                e.Cancel = true;
                return;
            }
            this.isedit = false;
            C1.WPF.FlexGrid.C1FlexGrid c1FlexGrid = sender as C1.WPF.FlexGrid.C1FlexGrid;
            // The row's data item is the bound ZaoJia_GC_Gcdlf, and BoundPropertyName picks which
            // of its fields to compare with the recorded text.
            var _cZj = c1FlexGrid.Rows[e.Row].DataItem as ZaoJia_GC_Gcdlf;
            var _cName = c1FlexGrid.Columns[e.Column].BoundPropertyName;
            switch (_cName)
            {
                // For text columns an unchanged value returns early, and a changed one needs no
                // further work here.
                case "Mc": if (_cZj.Mc == this.edittext) return; break;
                case "Bh": if (_cZj.Bh == this.edittext) return; break;
                case "Dw": if (_cZj.Dw == this.edittext) return; break;
                case "Cd": if (_cZj.Cd == this.edittext) return; break;
                // Recorded and current values both use InvariantCulture, so formatting cannot
                // cause a false change. Example: Sl edited from 2 to 3 with Dj 10 gives Hj 30,
                // then the label total is recomputed.
                case "Sl": if (_cZj.Sl.ToString(CultureInfo.InvariantCulture) == this.edittext) return; _cZj.Hj = _cZj.Sl * _cZj.Dj; calhj(); break;
                case "Dj": if (_cZj.Dj.ToString(CultureInfo.InvariantCulture) == this.edittext) return; _cZj.Hj = _cZj.Sl * _cZj.Dj; calhj(); break;
            }
        }
        /// <summary>
        /// 计算合计的值
        /// </summary>
        private void calhj()
        {
            try
            {
                // Rows whose Hj is zero are skipped, as they would add nothing. The sum is
                // formatted with the current culture when joined into the label text, and any
                // exception leaves the label as it was.
                decimal _hj = 0;
                foreach (var _cpz in GcdlfList.Where(h => h.Hj != 0))
                {
                    _hj += _cpz.Hj;
                }
                this.frmgcdlf.txtHj.Text = "无超高费合计：" + _hj + "（不含安装费）";
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 编辑开始
        /// </summary>
        void fg_gcdlf_BeginningEdit(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)
        {
            C1.WPF.FlexGrid.C1FlexGrid c1FlexGrid = sender as C1.WPF.FlexGrid.C1FlexGrid;
            var _cZj = c1FlexGrid.Rows[e.Row].DataItem as ZaoJia_GC_Gcdlf;
            var _cName = c1FlexGrid.Columns[e.Column].BoundPropertyName;
            // Marks an edit as in progress for the edit-ended handler, even for columns the switch
            // does not record.
            isedit = true;
            switch (_cName)
            {
                case "Mc": edittext = _cZj.Mc; break;
                case "Bh": edittext = _cZj.Bh; break;
                case "Dw": edittext = _cZj.Dw; break;
                // Numbers are stored as invariant-culture strings to match the comparison made
                // when editing ends.
                case "Sl": edittext = _cZj.Sl.ToString(CultureInfo.InvariantCulture); break;
                case "Dj": edittext = _cZj.Dj.ToString(CultureInfo.InvariantCulture); break;
                case "Hj": edittext = _cZj.Hj.ToString(CultureInfo.InvariantCulture); break;
            }
        }
        /// <summary>
        /// 套用项目文件
        /// </summary>
        void btnwgc_Click(object a, ExecuteRoutedEventArgs b)
        {
            btnwgc();
        }


        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void frmGongChDLFViewModelCancelCommand_Click(object a, System.Windows.RoutedEventArgs b)
        {
            this.frmgcdlf.Close();
        }
        /// <summary>
        /// 确定并关闭窗口
        /// </summary>
        private void frmGongChDLFViewModelOKCommand_Click(object a, System.Windows.RoutedEventArgs b)
        {
            // Hands the edited collection itself to the project, replacing its previous list.
            this.frmgcdlf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicGcDlf = GcdlfList;
            // Same sum as calhj, recomputed here instead of read back from the label, and stored
            // in the cl336 entry.
            decimal _hj = 0;
            foreach (var _cpz in GcdlfList.Where(h => h.Hj != 0))
            {
                _hj += _cpz.Hj;
            }
            this.frmgcdlf.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicQfbl["cl336"].Blsz = _hj;
            // Recalculation must follow both assignments so it sees the new rows and the new
            // total.
            this.frmgcdlf.gongchengView.vm.xmProject_Data.cal.CalAll(this.frmgcdlf.gongchengView.vm.Dwgc_property.GcGuid, false, true);
            this.frmgcdlf.Close();
        }
        /// <summary>
        /// 粘贴
        /// </summary>
        void btnpaste_Click(object a, ExecuteRoutedEventArgs b)
        {
            btnpaste();
        }
        /// <summary>
        /// 复制
        /// </summary>
        void btncopy_Click(object a, ExecuteRoutedEventArgs b)
        {
            btncopy();
        }
        /// <summary>
        /// 删除
        /// </summary>
        void btnsc2_Click(object a, ExecuteRoutedEventArgs b)
        {
            ShanChu();
        }
        /// <summary>
        /// 插入
        /// </summary>
        void btncr2_Click(object a, ExecuteRoutedEventArgs b)
        {
            InsertRow();
        }
        /// <summary>
        /// 新增
        /// </summary>
        void btnxz2_Click(object a, ExecuteRoutedEventArgs b)
        {
            XinZeng();
        }
        /// <summary>
        /// Loading must come before calhj, since the total is summed from GcdlfList.
        /// </summary>
        private void GongCh_DLF_Loaded(object a, RoutedEventArgs b)
        {
            //把数据复制过来
            xzdb();
            calhj();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private void xzdb()
        {
            try
            {
                // Each source row is copied into a new object, so grid edits do not touch project
                // data unless OK is pressed; on an exception a message is shown and rows already
                // added stay in the grid.
                foreach (var _cDlf in this.frmgcdlf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicGcDlf)
                {
                    ZaoJia_GC_Gcdlf cDlfNew = new ZaoJia_GC_Gcdlf();
                    cDlfNew.Bh = _cDlf.Bh;
                    cDlfNew.Dw = _cDlf.Dw;
                    cDlfNew.Mc = _cDlf.Mc;
                    cDlfNew.Dj = _cDlf.Dj;
                    cDlfNew.Hj = _cDlf.Hj;
                    cDlfNew.Cd = _cDlf.Cd;
                    cDlfNew.Sl = _cDlf.Sl;
                    GcdlfList.Add(cDlfNew);
                }
                // Selects the first cell only when there is at least one row.
                if (GcdlfList.Count > 0)
                    this.frmgcdlf.fg_gcdlf.Select(0, 0);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("加载数据出现异常，异常信息：" + ex.Message + "，请检查原因后重新打开本窗口。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        /// <summary>
        /// 新增
        /// </summary>
        public void XinZeng()
        {
            try
            {
                // Appends a blank row with empty text and zero amounts; totals are unchanged, so
                // calhj is not called.
                ZaoJia_GC_Gcdlf newoz1 = new ZaoJia_GC_Gcdlf();
                newoz1.Bh = "";
                newoz1.Dw = "";
                newoz1.Mc = "";
                newoz1.Dj = 0m;
                newoz1.Hj = 0m;
                newoz1.Cd = "";
                newoz1.Sl = 0m;
                GcdlfList.Add(newoz1);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 插入
        /// </summary>
        public void InsertRow()
        {
            try
            {
                // With no selection nothing is inserted; otherwise the blank row goes at the
                // selected grid row index, used directly as the list position, pushing that row
                // down.
                if (this.frmgcdlf.fg_gcdlf.Selection.Row < 0) return;
                ZaoJia_GC_Gcdlf newoz1 = new ZaoJia_GC_Gcdlf();
                newoz1.Bh = "";
                newoz1.Dw = "";
                newoz1.Mc = "";
                newoz1.Dj = 0m;
                newoz1.Hj = 0m;
                newoz1.Cd = "";
                newoz1.Sl = 0m;
                GcdlfList.Insert(this.frmgcdlf.fg_gcdlf.Selection.Row, newoz1);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 删除
        /// </summary>
        public void ShanChu()
        {
            try
            {
                if (this.frmgcdlf.fg_gcdlf.Selection.Row < 0) return;
                // Every selected item is removed, not only the current row, then the total is
                // refreshed.
                foreach (ZaoJia_GC_Gcdlf item in this.frmgcdlf.fg_gcdlf.SelectedItems)
                {
                    GcdlfList.Remove(item);
                }
                calhj();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 复制
        /// </summary>
        public static List<ZaoJia_GC_Gcdlf> listCopyGcdlf = new List<ZaoJia_GC_Gcdlf>();
        private void btncopy()
        {
            try
            {
                if (this.frmgcdlf.fg_gcdlf.Selection.Row < 0) return;
                // A new copy replaces the previous contents of the static list; with no selection
                // the old contents are kept.
                listCopyGcdlf.Clear();
                foreach (ZaoJia_GC_Gcdlf item in this.frmgcdlf.fg_gcdlf.SelectedItems)
                {
                    // Stores references to the grid's own row objects in a static list, so rows
                    // copied in one window instance can be pasted in another, and edits made to
                    // those rows after copying appear in the next paste.
                    listCopyGcdlf.Add(item);
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 粘贴
        /// </summary>
        private void btnpaste()
        {
            try
            {
                if (listCopyGcdlf.Count < 1) return;
                // Inserts the result of EntityHelper.DeepCopyObjectWithSerializable rather than
                // the stored list, which stays available for further pastes.
                List<ZaoJia_GC_Gcdlf> paste = EntityHelper.DeepCopyObjectWithSerializable(listCopyGcdlf);
                // With no selection the rows are appended; otherwise they are inserted at the
                // selected row's position.
                if (this.frmgcdlf.fg_gcdlf.Selection.Row < 0)
                {
                    GcdlfList.AddRange(paste);
                }
                else
                {
                    GcdlfList.InsertRange(this.frmgcdlf.fg_gcdlf.Selection.Row, paste);
                }
                calhj();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 从其它项目文件中引用其他直接费
        /// </summary>
        private void btnwgc()
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                XmProject_Data openxm = null;

                dialog.FileName = "";//初始化
                // Builds two filters from the configured project and unit file extensions;
                // FilterIndex is 1-based, so 2 preselects the unit file filter.
                dialog.Filter = "项目文件(*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "|单位工程文件(*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ")|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + "";
                dialog.FilterIndex = 2;
                dialog.RestoreDirectory = true;
                dialog.ShowDialog();
                #region 打开项目文件
                // An empty file name after the dialog means it was cancelled.
                if (dialog.FileName == "") return;
                // openxm is filled through the ref argument; on failure a message is shown and
                // nothing is imported.
                if (!BeldeDor.WPF.ZaoJia.GcDatas.GcOpenSave.DeserializeXmProject(dialog.FileName, ref openxm, false, true, false))
                {
                    MessageBox.Show("项目文件格式错误或安全软件阻止了本程序运行！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                #endregion
                List<ZaoJia_GC_Gcdlf> copylist = new List<ZaoJia_GC_Gcdlf>();
                // For a project file the user picks one unit project in frmXuanZeXMDWGC, whose
                // choice comes back in strGcGuid.
                if (openxm.IsXm)
                {
                    BeldeDor.WPF.ZaoJia.Views.frmXuanZeXMDWGC frmxzdwgc = new BeldeDor.WPF.ZaoJia.Views.frmXuanZeXMDWGC(openxm, 1);
                    frmxzdwgc.Owner = this.frmgcdlf.gongchengView.vm.main;
                    frmxzdwgc.ShowDialog();
                    // Importing from the unit project being edited, in the same file, is refused.
                    if (openxm.m_path == this.frmgcdlf.gongchengView.vm.xmProject_Data.m_path && this.frmgcdlf.gongchengView.vm.Dwgc_property.GcGuid == frmxzdwgc.strGcGuid)
                    {
                        MessageBox.Show("引入公程的单位工程与本单位工程相同！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    // No choice, or a GUID not found in gGcList, ends the import without a
                    // message.
                    if (String.IsNullOrEmpty(frmxzdwgc.strGcGuid)) return;
                    var _guidgc = openxm.gGcList.FirstOrDefault(h => h.GcGuid == frmxzdwgc.strGcGuid);
                    if (_guidgc == null) return;
                    foreach (var _cZj in _guidgc.dwgc_data.gZhys.gDicGcDlf)
                    {
                        ZaoJia_GC_Gcdlf _zj = new ZaoJia_GC_Gcdlf();
                        _zj.Bh = _cZj.Bh;
                        _zj.Dw = _cZj.Dw;
                        _zj.Mc = _cZj.Mc;
                        _zj.Dj = _cZj.Dj;
                        _zj.Hj = _cZj.Hj;
                        _zj.Cd = _cZj.Cd;
                        _zj.Sl = _cZj.Sl;
                        copylist.Add(_zj);
                    }
                }
                else
                {
                    // A single unit file is read from the entry at index 2 of gGcList, which must
                    // be loaded with DeserializeDWGC before its rows are read.
                    if (openxm.m_path == this.frmgcdlf.gongchengView.vm.xmProject_Data.m_path && this.frmgcdlf.gongchengView.vm.Dwgc_property.GcGuid == openxm.gGcList[2].GcGuid)
                    {
                        MessageBox.Show("引入公程的单位工程与本单位工程相同！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    if (!BeldeDor.WPF.ZaoJia.GcDatas.GcOpenSave.DeserializeDWGC(openxm.gGcList[2], false, false, true))
                        return;
                    foreach (var _cZj in openxm.gGcList[2].dwgc_data.gZhys.gDicGcDlf)
                    {
                        ZaoJia_GC_Gcdlf _zj = new ZaoJia_GC_Gcdlf();
                        _zj.Bh = _cZj.Bh;
                        _zj.Dw = _cZj.Dw;
                        _zj.Mc = _cZj.Mc;
                        _zj.Dj = _cZj.Dj;
                        _zj.Hj = _cZj.Hj;
                        _zj.Cd = _cZj.Cd;
                        _zj.Sl = _cZj.Sl;
                        copylist.Add(_zj);
                    }
                }
                // Imported rows are new objects placed like pasted ones, appended or inserted at
                // the selection, and the total is refreshed after.
                if (this.frmgcdlf.fg_gcdlf.Selection.Row < 0)
                {
                    GcdlfList.AddRange(copylist);
                }
                else
                {
                    GcdlfList.InsertRange(this.frmgcdlf.fg_gcdlf.Selection.Row, copylist);
                }
                calhj();
            }
            catch (Exception) { }
        }
    }
}
