/*
 * Shows a WPF selection dialog whose grid lists candidate price items, and writes the chosen item
 * into the row held in the owning view model's SelDjzc. The constructor picks the list from the
 * form's m_intLx. When it is 1, gDicZgjcl entries are followed by gDicJgcl entries flagged IsJg;
 * otherwise gCetzb entries are copied. Grid selection keeps SelZgjcl current. Confirming records
 * an undo step, pushes prices into the project data, recalculates affected rows and closes the
 * form.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmXuanZeZGJCLViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// The dialog this view model drives; every grid, button and project-data access goes
        /// through it.
        /// </summary>
        private frmXuanZeZGJCL fm;
        private GcZgjclRecord _SelZgjcl;
        public GcZgjclRecord SelZgjcl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _SelZgjcl;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Assigning the same value again raises no PropertyChanged, so bindings are not
                // refreshed for nothing.
                if (_SelZgjcl == value)
                    return;
                _SelZgjcl = value;
                OnPropertyChanged("SelZgjcl");
            }
        }
        private ObservableCollection<GcZgjclRecord> _ListZgjcl;
        public ObservableCollection<GcZgjclRecord> ListZgjcl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ListZgjcl;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_ListZgjcl == value)
                    return;
                _ListZgjcl = value;
                OnPropertyChanged("ListZgjcl");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public frmXuanZeZGJCLViewModel(frmXuanZeZGJCL _frmxuanzezgjcl)
        {
            this.fm = _frmxuanzezgjcl;
            FlexGridExtension.SetFgDefault(this.fm.fgXuanzezgjcl);
            this.fm.fgXuanzezgjcl.CellFactory = new C1.WPF.FlexGrid.CellFactory();
            if (this.fm.m_intLx == 1)
            {
                this.fm.fgXuanzezgjcl.Columns["Dej"].Visible = false;
                // The gDicJgcl entries are appended after these. They are marked IsJg so that
                // confirming sets IsJg rather than IsZg on the target row.
                this.ListZgjcl = fm.dwgc.dwgc_data.gGchz.gDicZgjcl.ToObservableCollection();
                foreach (EmployerMaterialItem jgcl in fm.dwgc.dwgc_data.gGchz.gDicJgcl)
                {
                    GcZgjclRecord Zgjclnew = new GcZgjclRecord();
                    Zgjclnew.IsJg = true;
                    Zgjclnew.Bh = jgcl.Bh;
                    Zgjclnew.Mc = jgcl.Mc;
                    Zgjclnew.Gg = jgcl.Gg;
                    Zgjclnew.Dw = jgcl.Dw;
                    Zgjclnew.Dj = jgcl.Dj;
                    Zgjclnew.Bz = jgcl.Bz;
                    this.ListZgjcl.Add(Zgjclnew);
                }

            }
            else
            {
                // In this mode the window title and the Dej column header change. Dej is hidden in
                // both modes.
                this.fm.ApplicationName = "选择措施费用";
                this.fm.fgXuanzezgjcl.Columns["Dej"].Header = "指导单价";
                this.fm.fgXuanzezgjcl.Columns["Dej"].Visible = false;
                this.ListZgjcl = new ObservableCollection<GcZgjclRecord>();
                foreach (ContractorMaterialItem cetzb in fm.dwgc.dwgc_data.gGchz.gCetzb)
                {
                    GcZgjclRecord Zgjclnew = new GcZgjclRecord();
                    Zgjclnew.Bh = cetzb.Bh;
                    Zgjclnew.Mc = cetzb.Mc;
                    Zgjclnew.Gg = cetzb.Gg;
                    Zgjclnew.Dw = cetzb.Dw;
                    // JzDj goes into Dj, but confirming in this mode only reads TbDj.
                    Zgjclnew.Dj = cetzb.JzDj;
                    Zgjclnew.TbDj = cetzb.TbDj;
                    Zgjclnew.Bz = cetzb.Bz;
                    this.ListZgjcl.Add(Zgjclnew);
                }

            }

            this.fm.Loaded += new RoutedEventHandler(frmXuanZeZGJCL_Loaded);
            this.fm.btnxz.Click += new RoutedEventHandler(btnxz_Click);
            this.fm.fgXuanzezgjcl.MouseDoubleClick += new MouseButtonEventHandler(fgzxzf_MouseDoubleClick);
            // btnxz_Click reads SelZgjcl rather than the grid, so this handler is what ties the
            // grid's selection to the confirm action.
            this.fm.fgXuanzezgjcl.SelectionChanged += (s, e) => SelZgjcl = this.fm.fgXuanzezgjcl.SelectedItem as GcZgjclRecord;
            this.fm.btnqx.Click += new RoutedEventHandler(btnqx_Click);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void frmXuanZeZGJCL_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception from the initial selection is swallowed, so the dialog still opens.
            try
            {
                if (ListZgjcl.Any())
                {
                    // Selecting row 0, column 1 raises SelectionChanged and sets SelZgjcl to the
                    // first item. Confirming without clicking then uses that item.
                    this.fm.fgXuanzezgjcl.Select(0, 1);
                }
            }
            catch
            {
            }
            
        }

        /// <summary>
        /// 确定选择总价措施
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnxz_Click(object sender, RoutedEventArgs e)
        {
            // With no chosen item or no target row, nothing changes and the dialog stays open.
            if (SelZgjcl == null) return;
            if (this.fm.ucfuzhuvm.SelDjzc == null) return;
            
            int newRowindex = this.fm.fgXuanzezgjcl.Selection.Row;
            if (newRowindex < 0) return;
            //构造撤销类
            List<string> prplist = new List<string>();
            prplist.Add("Mc");
            // Built before any property is changed, so it holds the old state. SaveNewState later
            // records the new state, and both go into the undo entry.
            UndoRedoRcjHz undo_djzc = new UndoRedoRcjHz(ObjType.DJZC, this.fm.ucfuzhuvm.SelDjzc,
                false, prplist, Operate.MODIFY, this.fm.ucfuzhuvm.SelDjzc, NeedCal.Need);

            this.fm.ucfuzhuvm.SelDjzc.Bh = SelZgjcl.Bh;
            // Mc "A" with Gg "B" gives "A--B", and Gg "" gives "A". A null Gg is not equal to "",
            // so it gives "A--".
            this.fm.ucfuzhuvm.SelDjzc.Mc = SelZgjcl.Gg == "" ? SelZgjcl.Mc : SelZgjcl.Mc + "--" + SelZgjcl.Gg;
            this.fm.ucfuzhuvm.SelDjzc.Dw = SelZgjcl.Dw;
            // Both flags are cleared first. In mode 1 exactly one of them is then set; in the
            // other mode neither is.
            this.fm.ucfuzhuvm.SelDjzc.IsJg = false;
            this.fm.ucfuzhuvm.SelDjzc.IsZg = false;
            if (this.fm.m_intLx == 1)
            {
                this.fm.ucfuzhuvm.SelDjzc.Dej = SelZgjcl.Dj;
                this.fm.ucfuzhuvm.SelDjzc.Xxj = SelZgjcl.Dj;
                if (SelZgjcl.IsJg)
                {
                    this.fm.ucfuzhuvm.SelDjzc.IsJg = true;
                }
                else
                {
                    this.fm.ucfuzhuvm.SelDjzc.IsZg = true;
                }
            }
            else
            {
                // A TbDj of 0 leaves the row's Dej and Xxj as they were. A TbDj of 12.5 sets both
                // to 12.5.
                if (SelZgjcl.TbDj != 0)
                {
                    this.fm.ucfuzhuvm.SelDjzc.Dej = SelZgjcl.TbDj;
                    this.fm.ucfuzhuvm.SelDjzc.Xxj = SelZgjcl.TbDj;
                }
            }
            // The row's own price is updated first. The next call then spreads it into the
            // resource summary and logs those changes in undo_djzc.
            GcDataArrange.UpdateOneDezcYgzdj(this.fm.ucfuzhuvm.ucfuzhuview.gongchengView.vm.xmProject_Data,
        this.fm.ucfuzhuvm.ucfuzhuview.gongchengView.vm.Dwgc_property, this.fm.ucfuzhuvm.SelDjzc, 0);
            GcDataArrange.UpdateRcjHzXxjFromDezc(this.fm.ucfuzhuvm.ucfuzhuview.gongchengView.vm.xmProject_Data,
                    this.fm.ucfuzhuvm.ucfuzhuview.gongchengView.vm.Dwgc_property, this.fm.ucfuzhuvm.SelDjzc, undo_djzc);
            this.fm.ucfuzhuvm.ucfuzhuview.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;

            // The ids to recalculate are this row's Ysid plus the ids that GetRcjRelateYsid
            // reports as linked to resources. CalDingEValue then recomputes them for the project's
            // GcGuid.
            List<int> UpData = new List<int>();
            UpData.Add(this.fm.ucfuzhuvm.SelDjzc.Ysid);
            UpData.AddRange(this.fm.ucfuzhuvm.ucfuzhuview.gongchengView.vm.xmProject_Data.cal.GetRcjRelateYsid(this.fm.ucfuzhuvm.ucfuzhuview.gongchengView.vm.Dwgc_property));
            this.fm.ucfuzhuvm.ucfuzhuview.gongchengView.vm.xmProject_Data.cal.CalDingEValue(this.fm.ucfuzhuvm.ucfuzhuview.gongchengView.vm.Dwgc_property.GcGuid, UpData);
            // The display list is only rebuilt when the parent view is in mode 1. StrHasShow is
            // cleared before XianShiGJCL runs.
            if (this.fm.ucfuzhuvm.ucfuzhuview.intLx == 1)
            {
                this.fm.ucfuzhuvm.fbfxvm.StrHasShow = "";
                this.fm.ucfuzhuvm.fbfxvm.XianShiGJCL();
            }
            undo_djzc.SaveNewState();
            // Only now, after all edits and recalculation, is the completed undo entry added to
            // the undo/redo history.
            this.fm.dwgc.ur.InsertInUnDoRedo(undo_djzc, "重选总价措施", "", HuanSuan.NONE);
            this.fm.Close();
        }
        /// <summary>
        /// 确定选择总价措施
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void fgzxzf_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking runs the same confirm path, so the same guards apply.
            btnxz_Click(null,null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnqx_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes the dialog without touching the target row or the undo history.
            this.fm.Close();
        }



        /// <summary>
        /// There is nothing to release here, so the body is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }
    }
}
