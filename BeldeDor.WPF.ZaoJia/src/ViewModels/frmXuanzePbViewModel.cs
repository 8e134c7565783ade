/*
 * Lets the user pick one labour, material or machine detail (DeRcjDetail) from the library named
 * by the window's m_StrDEKID. Load fills the category list GetPbfl with a root "全部" entry and the
 * library's categories, and caches every detail in GetAllPb. Choosing a category rebuilds GetLPb
 * from that cache by code prefix and moves the detail grid to the window's default code m_StrMRBH.
 * LoadForm first turns a short default code into a full code and sets m_IntLX. It then selects the
 * first category. btnOk_Click stores the chosen detail in m_De_RcjMx before closing.
 */
using System;
using System.Data.SQLite;
using System.Windows;
using Microsoft.Win32;
using System.Drawing.Imaging;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Models;//Models 
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models.DbDatas; 
using BeldeDor.WPF.ZaoJia.Views;
using C1.WPF.FlexGrid; 
using Caliburn.Micro;
using ActiproSoftware.Windows.Extensions;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Text.Ranges;
using ActiproSoftware.Text.Utility;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmXuanzePbViewModel : ModelBase
    {
        /// <summary>
        /// Owning window; its grids, input fields and result field are used directly.
        /// </summary>
        frmXuanzePb Frm;
        private ObservableCollection<ZaoJia_De_RcjTree> _GetPbfl;
        private ObservableCollection<DeRcjDetail> _GetLPb;
        /// <summary>
        /// Cache of every detail for the current library; its first item's DekID shows which
        /// library it holds.
        /// </summary>
        private ObservableCollection<DeRcjDetail> _GetAllPb;

        /// <summary>
        /// 父窗口
        /// </summary>
        /// <param name="_xzpbview"></param>
        public frmXuanzePbViewModel(frmXuanzePb _xzpbview)
        {
            Frm = _xzpbview;

            // Both grids use cell-range selection.
            Frm.dg_pbfl.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            Frm.dg_pbmx.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);

            GetLPb = new ObservableCollection<DeRcjDetail>();
            GetPbfl = new ObservableCollection<ZaoJia_De_RcjTree>();
            GetAllPb = new ObservableCollection<DeRcjDetail>();

            // Category changes drive what the detail grid shows.
            Frm.dg_pbfl.SelectionChanged += Dg_pbfl_SelectionChanged;

            Load();
        }

        /// <summary>
        /// Load
        /// </summary>
        private void Load()
        {
            string dekId = Frm.m_StrDEKID;
            // With an empty library id nothing is loaded and all three collections stay empty.
            if (dekId == "") return;
            if (GetAllPb.Count > 0)
            {
                // If the cache already holds this library, for example the first detail has DekID
                // "A" and dekId is "A", the database is not queried again.
                if (GetAllPb[0].DekID == dekId) return;
                if (dekId != "")
                {
                    GetPbfl.Clear(); 
                    // The root entry has an empty category code, so prefix filtering on it matches
                    // every detail.
                    GetPbfl.Add(new ZaoJia_De_RcjTree { FlBh = "",//--根目录没有分类编号.
                        Mc = "全部", Fbcch = 1 });//--根目录没有分类编号.
                    GetPbfl.AddRange(new ObservableCollection<ZaoJia_De_RcjTree>(DbEntrance.getInstance().GetDeRcjTreePB(dekId)));
                    // Assigning a new collection raises a change notification so bindings pick up
                    // the new list.
                    GetAllPb = new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance().PbMx(dekId, ""));//--查询所有明细
                }
            }
            else
            {
                if (dekId != "")
                {
                    GetPbfl.Clear(); 
                    GetPbfl.Add(new ZaoJia_De_RcjTree { FlBh = "",//--根目录没有分类编号.
                        Mc = "全部", Fbcch = 1 });//--根目录没有分类编号.
                    GetPbfl.AddRange(new ObservableCollection<ZaoJia_De_RcjTree>(DbEntrance.getInstance().GetDeRcjTreePB(dekId)));
                    GetAllPb = new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance().PbMx(dekId, ""));//--查询所有明细
                }
            }

            try
            { 
            }
            catch
            {
            }
        }

        /// <summary>
        /// 分类选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Dg_pbfl_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            // A negative row means no category is selected.
            if (Frm.dg_pbfl.Selection.Row < 0) return;
            // Clearing in place keeps the collection the grid is bound to; the branch below
            // replaces it instead.
            GetLPb.Clear();
            if (Frm.dg_pbfl[Frm.dg_pbfl.Selection.Row, "FlBh"].ToString() == "全部")
            {
                // A copy of the cache, so later clears of GetLPb leave GetAllPb intact.
                GetLPb = new ObservableCollection<DeRcjDetail>(GetAllPb);
            }
            else
            {
                string flbh = "";
                try
                {
                    ZaoJia_De_RcjTree row = (Frm.dg_pbfl.Rows[Frm.dg_pbfl.Selection.Row].DataItem as ZaoJia_De_RcjTree);
                    if (row != null) flbh = row.FlBh;
                }
                catch (Exception)
                {
                }

                try
                {
                    // A category code may hold several prefixes separated by ';'. For "01;03",
                    // details whose Bm starts with "01" or "03" are added in that order, and a
                    // detail that matches two prefixes is added twice. An empty code gives one
                    // empty prefix, which matches every Bm.
                    string[] strlb = flbh.Split(';');
                    foreach (var item in strlb)
                    {
                        foreach (var pb in GetAllPb.Where(h => h.Bm.IndexOf(item, StringComparison.Ordinal) == 0))
                        {
                            GetLPb.Add(pb);
                        }
                    }

                    // If the default code is not in the filtered list, the first row is selected
                    // instead.
                    var xz = GetLPb.FirstOrDefault(a => a.Bm == Frm.m_StrMRBH);//--查找定额编码一样的记录
                    if (xz != null)
                    {
                        Frm.dg_pbmx.Select(GetLPb.IndexOf(xz), Frm.dg_pbmx.Selection.Column);
                        Frm.dg_pbmx.ScrollIntoView(GetLPb.IndexOf(xz), Frm.dg_pbmx.Selection.Column, true);
                    }
                    else
                    {
                        Frm.dg_pbmx.Select(0, Frm.dg_pbmx.Selection.Column);
                        Frm.dg_pbmx.ScrollIntoView(0, Frm.dg_pbmx.Selection.Column, true);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Change notifications fire only when a different collection instance is assigned, not
        /// when items are added.
        /// </summary>
        public ObservableCollection<DeRcjDetail> GetAllPb
        {
            get { return _GetAllPb; }
            set
            {
                if (_GetAllPb != value)
                {
                    _GetAllPb = value;
                    OnPropertyChanged("GetAllPb");
                }
            }
        }

        public ObservableCollection<ZaoJia_De_RcjTree> GetPbfl
        {
            get { return _GetPbfl; }
            set
            {
                if (_GetPbfl != value)
                {
                    _GetPbfl = value;
                    OnPropertyChanged("GetPbfl");
                }
            }
        }

        public ObservableCollection<DeRcjDetail> GetLPb
        {
            get { return _GetLPb; }
            set
            {
                if (_GetLPb != value)
                {
                    _GetLPb = value;
                    OnPropertyChanged("GetLPb");
                }
            }
        }

        public void LoadForm()
        {
            // Matching ignores case. The first five codes set type 1 and the last four set type 2.
            // Any other value leaves both m_StrMRBH and m_IntLX unchanged.
            switch (Frm.m_StrMRBH.ToLower())
            {
                case "ms":
                    Frm.m_StrMRBH = "$J$9";
                    Frm.m_IntLX = 1;
                    break;
                case "rg":
                    Frm.m_StrMRBH = "$J$1";
                    Frm.m_IntLX = 1;
                    break;
                case "jz":
                    Frm.m_StrMRBH = "$J$2";
                    Frm.m_IntLX = 1;
                    break;
                case "zb":
                    Frm.m_StrMRBH = "$J$3";
                    Frm.m_IntLX = 1;
                    break;
                case "code5":
                    Frm.m_StrMRBH = "$J$code5";
                    Frm.m_IntLX = 1;
                    break;
                case "zx":
                    Frm.m_StrMRBH = "$J$4";
                    Frm.m_IntLX = 2;
                    break;
                case "cl":
                    Frm.m_StrMRBH = "$J$5";
                    Frm.m_IntLX = 2;
                    break;
                case "sb":
                    Frm.m_StrMRBH = "$J$6";
                    Frm.m_IntLX = 2;
                    break;
                case "ry":
                    Frm.m_StrMRBH = "$J$11";
                    Frm.m_IntLX = 2;
                    break;
            }

            try
            {
                // Selects the first category row in the FlBh column before the default detail is
                // searched for.
                Frm.dg_pbfl.Select(0, Frm.dg_pbfl.Columns["FlBh"].Index);
                // Searches GetLPb as it stands after the selection above, so the default is found
                // only if the selected category's list contains it.
                var xz = GetLPb.FirstOrDefault(a => a.Bm == Frm.m_StrMRBH);//--查找定额编码一样的记录
                if (xz != null)
                {
                    // The default detail is stored as the result even if the user later cancels.
                    Frm.m_De_RcjMx = xz;
                    Frm.dg_pbmx.Select(GetLPb.IndexOf(xz), Frm.dg_pbmx.Selection.Column);
                    Frm.dg_pbmx.ScrollIntoView(GetLPb.IndexOf(xz), Frm.dg_pbmx.Selection.Column, false);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// 确定
        /// </summary>
        public void btnOk_Click()
        {
            // With no current detail row the window stays open.
            if (Frm.dg_pbmx.Selection.Row < 0) return;
            DeRcjDetail row = (Frm.dg_pbmx.Rows[Frm.dg_pbmx.Selection.Row].DataItem as DeRcjDetail);
            if (row != null)
            {
                // A row that is not a DeRcjDetail leaves the earlier result unchanged, but the
                // window still closes.
                Frm.m_De_RcjMx = row;
            }

            Frm.Close();
        }


        /// <summary>
        /// 取消
        /// </summary>
        public void btnClose_Click()
        {
            // Closes without touching m_De_RcjMx, so any default set by LoadForm remains.
            Frm.Close();
        }
    }
}
