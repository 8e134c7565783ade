/*
 * Collects cost-rate entries of category 2 from every unit under the selected project node, totals
 * them by name and publishes the result as QfblInfo for the window's grid. The constructor wires
 * the view's export and exit buttons and then runs the aggregation at once, reading the view's
 * SelectedProperty. GetQfblInfo finds the matching node in the active project's list and gathers
 * its leaf units through the recursive GetSelectDwgc. For each leaf it loads the unit data on
 * demand, copies the matching entries and frees data for units that are not open, while driving a
 * progress splash. Export passes the grid dg_fybl to ExcelHelper.Save.
 */
using ActiproSoftware.Windows.Controls.Docking;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view must already hold SelectedProperty when this is built, because the constructor
    /// reads it immediately.
    /// </summary>
    public class frmGetDataInfoViewModel: ModelBase
    {
        BeldeDor.WPF.ZaoJia.Views.frmGetDataInfo _view;
        private System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Qfblb> _QfblInfo;

        public System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Qfblb> QfblInfo
        {
            get { return _QfblInfo; }
            set
            {
                // Assigning the same collection instance raises no notification, while a new
                // collection always does.
                if (_QfblInfo == value) return;
                _QfblInfo = value;
                OnPropertyChanged("QfblInfo");
            }
        }



        public frmGetDataInfoViewModel(frmGetDataInfo _view)
        {
            this._view = _view;
            this._view.Loaded += new RoutedEventHandler(frmIndexShowViewModel_Loaded);
            this._view.btnImportExcel.Click += new RoutedEventHandler(btnImportExcel_Click);
            this._view.btnExit.Click += new RoutedEventHandler(btnExit_Click);
            ZaoJia_Property property = this._view.SelectedProperty;
            // Aggregation runs inside the constructor, before any Loaded event can fire.
            ShowSelectedPropertiesFyry(property);
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            this._view.Close();
        }

        private void btnImportExcel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ExcelHelper excelHelper=new ExcelHelper();

                // The selected property's Mc and the window title are passed along with the grid,
                // and any failure is shown as a message and written to the log.
                excelHelper.Save(this._view.dg_fybl, this._view.SelectedProperty.Mc, this._view.Title);
                
            }
            catch (Exception ex)
            {
                MessageBox.Show("提示:出错了", "导出出错,提示:", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                GlobalZaoJia.WriteLog("导出出错,提示：" + ex.Message);
            }
        }

        /// <summary>
        /// 窗口Loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmIndexShowViewModel_Loaded(object sender, RoutedEventArgs e)
        {
        
                          
        }

 
        /// <summary>
        /// 获取勾选的项目下的单位工程数据
        /// </summary>
        private void ShowSelectedPropertiesFyry(ZaoJia_Property selectPro)
        {
            // With no selection, QfblInfo is left as it was.
            if (selectPro == null) return;
            List<ZaoJia_GC_Qfblb> listAllBl = new List<ZaoJia_GC_Qfblb>();
            //获取选择的所有工程
            GetQfblInfo(selectPro, ref listAllBl);
            //将工程的费系数表汇总起来
            if (listAllBl.Count > 0)
            {
                List<ZaoJia_GC_Qfblb> listAllBl2 = new List<ZaoJia_GC_Qfblb>();
                ZaoJia_GC_Qfblb newQfblb = null;
                // Entries whose FyMc contains "装饰增列" are left out of the totals.
                foreach (var blObj in listAllBl.Where(h => !h.FyMc.Contains("装饰增列")))
                {
                    // The first entry with a given FyMc is copied into a new object, so the units'
                    // own entries are not changed, and later ones add their Blsz to it; for
                    // example, FyMc "A" with 1.5 and 2 in two units gives one row "A" with 3.5.
                    if (listAllBl2.All(h => h.FyMc != blObj.FyMc))
                    {
                        newQfblb = new ZaoJia_GC_Qfblb();
                        newQfblb.FyMc = blObj.FyMc;
                        newQfblb.Blsz = blObj.Blsz;
                        listAllBl2.Add(newQfblb);
                    }
                    else
                    {
                        newQfblb =  listAllBl2.FirstOrDefault(h => h.FyMc == blObj.FyMc);
                        if (newQfblb != null)
                        {
                            newQfblb.Blsz += blObj.Blsz;
                        }
                    }
                }
                // Runs only when something was collected; otherwise QfblInfo is not replaced.
                this.QfblInfo = new ObservableCollection<ZaoJia_GC_Qfblb>(listAllBl2);
            }
        }
        /// <summary>
        /// 获取选择的所有工程
        /// </summary>
        /// <param name="selectedProperty"></param>
        /// <param name="rstList"></param>
        private void GetQfblInfo(ZaoJia_Property selectedProperty, ref List<ZaoJia_GC_Qfblb> rstList)
        {
            try
            {
                if (GlobalZaoJia.gActiveXm != null)
                {
                    //选中的添加到列表中

                    double progressValue = 0;
                    double ii = 10;
                    double totalCount = 0; 
                    // Only the top-level gGcList of the active project is searched, matching on
                    // GcGuid.
                    ZaoJia_Property curxm = GlobalZaoJia.gActiveXm.gGcList.FirstOrDefault(h => h.GcGuid == selectedProperty.GcGuid);
                    if (curxm == null) return;
                    List<ZaoJia_Property> listsx = new List<ZaoJia_Property>();
                    GetSelectDwgc(curxm, ref listsx);
                    totalCount =listsx.Count;
                    // Returning here still runs the finally block, so ExitSplasher and
                    // ReleaseMemory are called even though the splash was never started.
                    if (totalCount == 0) return;
                    WaitingDlg.InitSplasher("正在处理数据，请稍等……", 10);
                    // Progress starts at 10 and spreads 86 over the leaves, with the step rounded
                    // to a whole number; 3 leaves give 28.67, which rounds to 29, so progress
                    // reads 39, 68 and 97.
                    progressValue = 86 / totalCount;
                    progressValue = double.Parse(Math.Round(decimal.Parse(progressValue.ToString()), 0).ToString());

                    foreach (ZaoJia_Property item in listsx)
                    {
                        if (item.dwgc_data == null)
                        {
                            // If a unit fails to load, gathering stops there, and the entries
                            // already added stay in rstList for the caller to total.
                            if (!GcOpenSave.DeserializeDWGC(item, false, false, true))
                            {
                                return;
                            }
                        }
                        // Only entries with BlLb equal to 2 are taken from the unit's gDicQfbl.
                        List<ZaoJia_GC_Qfblb> blinfos = item.dwgc_data.gGchz.gDicQfbl.Values.Where(h => h.BlLb == 2).ToList();
                        if (blinfos.Count > 0)
                            rstList.AddRange(blinfos);

                        // Unit data loaded just for this pass is disposed and cleared, so only
                        // open units keep their data in memory.
                        if (!item.IsDwgcOpen)
                        {
                            //若未打开则释放内存
                            if (item.dwgc_data != null)
                                item.dwgc_data.Dispose();
                            item.dwgc_data = null; //还原为空
                        }
                        ii = ii + progressValue;
                        // SetProgress is called only while the running value is below 100.
                        if (ii >= 100)
                        {
                        }
                        else
                            WaitingDlg.SetProgress(ii);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("取工程费系数表信息函数出错！", "提示：" + ex.Message + GlobalZaoJia.MessageTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                WaitingDlg.ExitSplasher();
                // Runs on success, on early return and after an exception alike.
                GcFuctionHelper.ReleaseMemory(false);
            }
        }
        /// <summary>
        /// Walks depth-first: a node with Lb 3 is added as a leaf and its children are not visited,
        /// while any other node recurses into its Items in order.
        /// </summary>
        public void GetSelectDwgc(ZaoJia_Property selectedProperty, ref List<ZaoJia_Property> rstList)
        {
            if (selectedProperty.Lb == 3)
            {
                rstList.Add(selectedProperty);
            }
            else
            {
                if (selectedProperty.Items.Count > 0)
                {
                    foreach (var item in selectedProperty.Items)
                    {
                        GetSelectDwgc(item, ref rstList);
                    }
                }
            }
        }
        
    }
}
