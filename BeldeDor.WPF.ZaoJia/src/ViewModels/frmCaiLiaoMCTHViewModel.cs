/*
 * Drives a material-replacement dialog. The constructor finds the quota library id whose name
 * matches the project's strXm value, loads candidate materials for the selected cost item's code
 * and that id into the grid, and wires the dialog's buttons and grid events. Confirming, by button
 * or double-click, copies the chosen material onto the selected cost item, re-aggregates it,
 * recalculates its parent quota and refreshes the list when intLx is 1. It then records an undo
 * step and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Automation.Peers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows.Input;
using C1.WPF.FlexGrid;
using System.Collections.ObjectModel;
using Stimulsoft.Report.CrossTab;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
   public class frmCaiLiaoMCTHViewModel:ModelBase,IDisposable
   {
       private frmCaiLiaoMCTH mcth;
       private ObservableCollection<DeRcjDetail> mRcjmxList;
       private DeRcjDetail mSelRcjmx;
       public DeRcjDetail SelRcjmx
       {
           get { return mSelRcjmx; }
           set { mSelRcjmx = value; OnPropertyChanged("SelRcjmx"); }
       }
       public ObservableCollection<DeRcjDetail> ListRcjmx
       {
           get { return mRcjmxList; }
           set
           {
               if (mRcjmxList != value)
               {
                   mRcjmxList = value;
                   OnPropertyChanged("ListRcjmx");
               }
           }
       }
       /// <summary>
       /// Static, so every instance shares the value found by the most recently constructed one.
       /// </summary>
       private static string strCl_Kind = "";
       public frmCaiLiaoMCTHViewModel(frmCaiLiaoMCTH _frmcailiaomcth)
       {
           mcth = _frmcailiaomcth;
           string StrXM = mcth.dwgc.GetValue("strXm", "");
           // On either early return, ListRcjmx stays null and no handlers are attached, so the
           // dialog's buttons have no effect.
           if (string.IsNullOrEmpty(StrXM)) return;
           strCl_Kind = HasCl_Kind(StrXM);
           if (strCl_Kind == "") return;
           ListRcjmx = DbEntrance.getInstance().GetMyCl_MemoryClMc(mcth.ucfuzhuvm.SelDjzc.Bh, strCl_Kind).ToObservableCollection();
           mcth.fgTihuanclxz.SetFgDefault(SelectionMode.CellRange);
           mcth.fgTihuanclxz.CellFactory = new CellFactory();
           mcth.btnqd.Click += btnQDClick;
           mcth.btntc.Click += btnQXClick;
           mcth.fgTihuanclxz.MouseDoubleClick += btnMcThMouseDoubleClick;
           // Keeps SelRcjmx matching the grid's current item, which btnQDClick checks first.
           mcth.fgTihuanclxz.SelectionChanged += (s, e) => SelRcjmx = mcth.fgTihuanclxz.SelectedItem as DeRcjDetail;
       }

       private void btnQDClick(object sender, RoutedEventArgs e)
       {
           if (SelRcjmx == null) return;
           if (mcth.ucfuzhuvm.SelDjzc == null) return;
           int SelIndex = mcth.fgTihuanclxz.Selection.Row;
           // A negative row means nothing is selected in the grid.
           if (SelIndex < 0) return;
           // The selected cost items are added before any field changes and SaveNewState runs only
           // after recalculation, so the undo step spans the whole replacement.
           UndoRedoData mUndoData = new UndoRedoData();
           List<CostItem> mDezcList = mcth.ucfuzhuvm.ucfuzhuview.GongliaojiView.dg_djzc.SelectedItems.Cast<CostItem>().Select(item => item).ToList();
           mUndoData.AddData(mDezcList.ToArray(), Operate.Modify, true);
           mcth.ucfuzhuvm.SelDjzc.Bh = SelRcjmx.Bm;
           mcth.ucfuzhuvm.SelDjzc.Mc = SelRcjmx.Mc;
           mcth.ucfuzhuvm.SelDjzc.Dej = SelRcjmx.Dj;
           mcth.ucfuzhuvm.SelDjzc.Dw = SelRcjmx.Dw;
           // Xxj gets the same price as Dej, taken from the material's Dj.
           mcth.ucfuzhuvm.SelDjzc.Xxj = SelRcjmx.Dj;
           mcth.ucfuzhuvm.SelDjzc.Tzbz = "置换材料";
           GcDataArrange.TZRcjHzFromDezc(mcth.ucfuzhuvm.ucfuzhuview.gongchengView.vm.xmProject_Data, mcth.ucfuzhuvm.ucfuzhuview.gongchengView.vm.Dwgc_property, mcth.ucfuzhuvm.SelDjzc);
           // The flag is set before CalDingEValue recalculates the parent quota given by DeParent.
           mcth.ucfuzhuvm.ucfuzhuview.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
           mcth.ucfuzhuvm.ucfuzhuview.gongchengView.vm.xmProject_Data.cal.CalDingEValue(mcth.ucfuzhuvm.ucfuzhuview.gongchengView.vm.Dwgc_property.GcGuid, mcth.ucfuzhuvm.SelDjzc.DeParent);
           if (mcth.ucfuzhuvm.ucfuzhuview.intLx == 1)
           {
               mcth.ucfuzhuvm.fbfxvm.StrHasShow = "";
               mcth.ucfuzhuvm.fbfxvm.XianShiGJCL();
           }
           mUndoData.SaveNewState();
           mcth.dwgc.ur.InsertInUnDoRedo(mUndoData, "undo_CalAll", "", HuanSuan.EQD);
           mcth.Close();
       }
       private void btnMcThMouseDoubleClick(object sender, MouseButtonEventArgs e)
       {
           btnQDClick(sender, e);
       }
       private string HasCl_Kind(string StrZyMC)
       {
           // Takes the first library whose DekMc equals the name. With two matches the first one's
           // DekId is returned, and with none the result is an empty string.
           var glType = from h in GlobalZaoJia.gSet.DeData.DeList where h.DekMc == StrZyMC select h;
           if (glType.Count() > 0)
           {
               return glType.ElementAt(0).DekId;
           }
           else
               return "";
       }
       private void btnQXClick(object sender, RoutedEventArgs e)
       {
           mcth.Close();
       }
       public void Dispose()
       {

       }
   }
}
