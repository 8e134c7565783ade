/*
 * Backs a dialog that lists the quota rows linked to one item and lets the user edit their
 * coefficient and a total quantity. The caller sets the public fields (IsSingle, LngYSID,
 * LngYSID_GCL, Coefficient, StrBiaoTi) before the view's Loaded event, because that handler reads
 * them to copy matching rows from the shared gZhys collections into Listde. Grid handlers allow
 * edits only in the GCL column and raise BolEdit when a value changes; selecting a row shows its
 * parent in ListZhys. OK writes the link table back when BolEdit is set, reselects the item in the
 * main grid and closes, while Exit closes with BolEdit cleared.
 */
using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using Caliburn.Micro;
using C1.WPF;
using C1.WPF.FlexGrid;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmChaKanMBGJDYZMViewModel : ModelBase
    {
        frmChaKanMBGJDYZM Mbgj;
        /// <summary>
        /// IntQDLX is public and is not read anywhere in this class.
        /// </summary>
        public int IntQDLX;
        /// <summary>
        /// 定额ID
        /// </summary>
        public string strDekid;
        public string StrBiaoTi;
        public bool IsSingle;//是否单独对子目
        public bool BolEdit;
        /// <summary>
        /// In single mode, the id used on OK to find and reselect the row in the main grid.
        /// </summary>
        public int LngYSID;
        /// <summary>
        /// The id whose rows are loaded on open and whose gDicMbGj rows are rewritten on OK.
        /// </summary>
        public int LngYSID_GCL;

        /// <summary>
        /// In single mode, this value is written into every copied row on load, and on OK it is
        /// read back from the first row.
        /// </summary>
        public decimal Coefficient;
        /// <summary>
        /// 子项
        /// </summary>
        private ObservableCollection<CostItem3> _ListZhys;

        public ObservableCollection<CostItem3> ListZhys
        {
            get
            {
                return _ListZhys;
            }
            set
            {
                if (_ListZhys == value) return;
                _ListZhys = value;
                OnPropertyChanged("ListZhys");
            }
        }
        /// <summary>
        /// 工料的定额
        /// </summary>
        private ObservableCollection<CostItem3> _listde;

        public ObservableCollection<CostItem3> Listde
        {
            get
            {
                return _listde;
            }
            set
            {
                if (_listde == value) return;
                _listde = value;
                OnPropertyChanged("Listde");
            }
        }

        /// <summary>
        /// Last dg_fb row whose parent was shown. It starts at -1 so that the first selection of
        /// row 0 is still handled.
        /// </summary>
        int ixs;

        /// <summary>
        /// Glxs of the row when its edit began, compared when the edit ends.
        /// </summary>
        decimal dblXS;
        /// <summary>
        /// Set when an edit begins and consumed when it ends; edit-end events that arrive without
        /// it are cancelled.
        /// </summary>
        bool isdelgcl = false;
       
        public bool Confirmed;
        // The names the list view model uses for the same values.
        public bool BolDanDuDE { get => IsSingle; set => IsSingle = value; }
        public decimal DblGLXS { get => Coefficient; set => Coefficient = value; }
        public bool BolOk => Confirmed;
        public frmChaKanMBGJDYZMViewModel(frmChaKanMBGJDYZM _ckbmgj)
        {
            ixs = -1;
            Confirmed = false;
            Mbgj = _ckbmgj;

            Mbgj.dg_zhys.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            Mbgj.dg_fb.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            Listde = new BindableCollection<CostItem3>();
            ListZhys = new BindableCollection<CostItem3>();
            Mbgj.Loaded += new RoutedEventHandler(frmChaKanMBGJ_Loaded);
            Mbgj.Unloaded += new RoutedEventHandler(Mbgj_Unloaded);
            Mbgj.dg_fb.SelectionChanged += new EventHandler<CellRangeEventArgs>(dg_de_SelectionChanged);
            Mbgj.dg_fb.BeginningEdit += dg_de_BeginningEdit;
            Mbgj.dg_fb.CellEditEnded += dg_de_CellEditEnded;
            Mbgj.dg_fb.DoubleClick += dg_de_DoubleClick;
            Mbgj.dg_zhys.BeginningEdit += new EventHandler<CellEditEventArgs>(dg_zhys_BeginningEdit);
            Mbgj.CmdGoTo.Click += new RoutedEventHandler(CmdGoTo_Click);
            Mbgj.CmdOK.Click += new RoutedEventHandler(CmdOK_Click);
            Mbgj.btnExit.Click += new RoutedEventHandler(btnExit_Click);
            Mbgj.TextGCL.TextChanged += TextGCL_TextChanged;
            Confirmed = false;
        }

        /// <summary>
        /// Needs at least one row, because CmdGoTo_Click indexes Listde by the selected row.
        /// </summary>
        void dg_de_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Listde.Count < 1) return;
            CmdGoTo_Click(null, null);
        }

        /// <summary>
        /// Every edit in the sub-item grid is cancelled, so that grid is read-only.
        /// </summary>
        void dg_zhys_BeginningEdit(object sender, CellEditEventArgs e)
        {
            isdelgcl = true;
            e.Cancel = true;
        }

        void Mbgj_Unloaded(object sender, RoutedEventArgs e)
        {

        }
        void TextGCL_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            BolEdit = true;
        }
        /// <summary>
        /// Only an edit that went through a begin handler reaches the comparison. For example, if
        /// Glxs was 1.5 at the start and 2 now, BolEdit becomes true; if it is still 1.5, nothing
        /// changes.
        /// </summary>
        void dg_de_CellEditEnded(object sender, CellEditEventArgs e)
        {
            if (!isdelgcl)
            {
                e.Cancel = true;
                return;
            }
            isdelgcl = false;
            var de = sender as C1FlexGrid;
            var CSXM = de.Columns[e.Column].BoundPropertyName;
            if (CSXM == "GCL")
            {
                CostItem3 zh = de.Rows[e.Row].DataItem as CostItem3;
                if (zh.Glxs == dblXS)
                {
                    return;
                }
                BolEdit = true;

            }
        }
        /// <summary>
        /// The bounds checks keep Rows and Columns from being indexed with an out-of-range cell.
        /// Any column other than GCL is refused.
        /// </summary>
        void dg_de_BeginningEdit(object sender, CellEditEventArgs e)
        {
            var de = sender as C1FlexGrid;
            if (e.Row >= de.Rows.Count || e.Row < 0) return;
            if (e.Column >= de.Columns.Count || e.Column < 0) return;
            isdelgcl = true;
            string CSXM = de.Columns[e.Column].BoundPropertyName;
            if (CSXM != "GCL")
            {
                e.Cancel = true;
                return;
            }
            else
            {
                var de2 = de.Rows[e.Row].DataItem as CostItem3;
                dblXS = de2.Glxs;
            }
        }
        /// <summary>
        /// Clearing BolEdit while Confirmed stays false tells the caller that nothing was saved.
        /// </summary>
        void btnExit_Click(object sender, RoutedEventArgs e)
        {
            BolEdit = false;
            Mbgj.Close();
        }
        void CmdOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Confirmed is set before the write-back, so an exception in the try block resets
                // it in the catch.
                Confirmed = true;
                if (BolEdit)
                {
                    int RowIndex;
                    if (IsSingle)
                    {
                        // Needs Listde to be non-empty. An empty list throws here, which clears
                        // Confirmed and shows the message.
                        Coefficient = Listde[0].Glxs;
                        UpdateSingle(LngYSID);
                        // IndexOf returns -1 when no row matches, so the grid is left unselected
                        // in that case.
                        var zhys = Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Ysid == LngYSID);
                        RowIndex = Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(zhys);
                        if (RowIndex >= 0)
                        {
                            Mbgj.gongchengView.vm.fbfx.dg_zhys.Select(RowIndex, 0);
                            Mbgj.gongchengView.vm.fbfx.dg_zhys.BringIntoView();
                        }
                    }
                    else
                    {
                        UpdateMbgj(LngYSID_GCL);
                        var fbfxRow = Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Ysid == LngYSID_GCL);
                        RowIndex = Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(fbfxRow);
                        if (RowIndex >= 0)
                        {
                            Mbgj.gongchengView.vm.fbfx.dg_zhys.Select(RowIndex, 0);
                            Mbgj.gongchengView.vm.fbfx.dg_zhys.BringIntoView();
                        }
                    }
                }
                Mbgj.Close();
            }
            catch (Exception ex)
            {
                Confirmed = false;
                GlobalZaoJia.WriteLog(ex.Message);
                MessageBox.Show(ex.Message);
            }
        }
        private void UpdateSingle(int ysid)
        {
            try
            {
                foreach (var item in Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(h => h.Ysid == ysid))
                {
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("Error");
            }
        }
        /// <summary>
        /// Each link row for ysidGcl whose absolute Ysid_gl equals a listed row's Ysid gets that
        /// Ysid, which is positive, and the edited coefficient. The removal that follows then keeps
        /// those rows and drops every quantity row (Ysid_gl 0) and every unmatched non-positive
        /// link. A single new quantity row carries the box's value, so quantity rows of 3 and 4,
        /// shown as 7, collapse into one row of 7.
        /// </summary>
        private void UpdateMbgj(int ysidGcl)
        {
            try
            {
                for (int i = 0; i < Listde.Count; i++)
                {
                    foreach (var item in Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(h => h.Ysid == ysidGcl && Math.Abs(h.Ysid_gl) == Listde[i].Ysid))
                    {
                        item.Ysid_gl = Listde[i].Ysid;
                        item.Xs = Listde[i].Glxs;
                    }
                }
                Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicMbGj.RemoveAll(h => h.Ysid == ysidGcl && !(h.Ysid_gl > 0));
                ZaoJia_GC_Mbgj gj = new ZaoJia_GC_Mbgj();
                gj.Ysid = ysidGcl;
                gj.Ysid_gl = 0;
                gj.Xs = 0;
                gj.Gcl = GetDecimal(Mbgj.TextGCL.Text);
                gj.Lx = 0;
                Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Add(gj);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// TryParse leaves dc at 0 on failure, so empty, null or non-numeric text gives 0.
        /// </summary>
        private decimal GetDecimal(string str)
        {
            try
            {
                decimal dc = new decimal();
                decimal.TryParse(str, out dc);
                return dc;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
        /// <summary>
        /// The selected row must be within Listde; otherwise the lookup throws and the catch
        /// ignores it. The target can be in either the item list or the measure list, but the grid
        /// jumps only for category 0: it switches to tab 2 and selects the AllComment cell.
        /// </summary>
        void CmdGoTo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Mbgj.dg_fb.Selection.Row < 0) return;
                var lstzys = Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);
                var zhys = lstzys.FirstOrDefault(a => a.Ysid == Listde[Mbgj.dg_fb.Selection.Row].Ysid);
                if (zhys != null)
                {
                    if (zhys.Qdlb == 0)
                    {
                        Mbgj.gongchengView.Tab_GC.SelectedIndex = 2;
                        int RowIndex = Mbgj.gongchengView.vm.fbfx.vm.ListZhys.IndexOf(zhys);
                        if (RowIndex >= 0)
                        {
                            Mbgj.gongchengView.vm.fbfx.dg_zhys.Select(RowIndex, Mbgj.gongchengView.vm.fbfx.dg_zhys.Columns["AllComment"].Index);
                            Mbgj.gongchengView.vm.fbfx.dg_zhys.BringIntoView();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Reselecting the same row does nothing. ListZhys is cleared first and refilled only when
        /// IsLittleQd accepts the parent. If it rejects the parent, ixs is not updated, so
        /// selecting that row again repeats the check.
        /// </summary>
        void dg_de_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            if (Mbgj.dg_fb.Selection.Row == ixs) return;
            if (Mbgj.dg_fb.Selection.Row < 0) return;
            ListZhys.Clear();
            var zhys = Listde[Mbgj.dg_fb.Selection.Row].Parent;
            if (!GcDataInitial.IsLittleQd(zhys, false)) return;
            ListZhys.Add(zhys);
            ixs = Mbgj.dg_fb.Selection.Row;
        }

        /// <summary>
        /// Rows are deep copies, so grid edits do not touch the shared data until OK.
        /// </summary>
        void frmChaKanMBGJ_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Mbgj.Title = StrBiaoTi;
                Listde.Clear();
                if (IsSingle)
                {
                    // Single mode matches the absolute value of LngYSID_GCL directly in gDicFbfx,
                    // and every copy gets Coefficient.
                    var qr = from a in Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(a => a.Ysid == Math.Abs(LngYSID_GCL))
                             select new { c = a };
                    foreach (var item in qr)
                    {
                        var dc = item.c.DeepCopyObjectWithSerializable();
                        dc.Glxs = Coefficient;
                        // The parent is reattached from the source row so that the selection
                        // handler shows the same parent object as the original row.
                        dc.Parent = item.c.Parent;
                        Listde.Add(dc);
                    }
                }
                else
                {
                    // Otherwise the link table is joined on the absolute Ysid_gl, so links stored
                    // with a negative id still match, and each copy gets the link's Xs.
                    var qr = from fbfxRow in Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx
                             join mbgjRow in Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicMbGj
                             on fbfxRow.Ysid equals Math.Abs(mbgjRow.Ysid_gl)
                             where mbgjRow.Ysid == LngYSID_GCL
                             select new { fbfxRow, mbgjRow.Xs };
                    foreach (var item in qr)
                    {
                        var dc = item.fbfxRow.DeepCopyObjectWithSerializable();
                        dc.Glxs = item.Xs;
                        dc.Parent = item.fbfxRow.Parent;
                        Listde.Add(dc);
                    }
                }
                decimal dblSumGCL = 0;
                // Link rows with Ysid_gl 0 hold quantities. Their sum fills the box, and
                // UpdateMbgj later replaces them with one row.
                foreach (var item in Mbgj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(a=>a.Ysid_gl==0&&a.Ysid==LngYSID_GCL))
                {
                    dblSumGCL = dblSumGCL + item.Gcl;
                }
                Mbgj.TextGCL.Text = dblSumGCL.ToString();
                // Setting TextGCL.Text above raises TextChanged, which sets BolEdit, so the flag
                // is cleared here after loading.
                BolEdit = false;
                if (Listde.Count > 0)
                {
                    // Selecting the first row raises SelectionChanged, which fills ListZhys for
                    // it.
                    Mbgj.dg_fb.Select(0, 0);
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
