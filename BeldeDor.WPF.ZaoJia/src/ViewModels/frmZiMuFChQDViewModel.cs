/*
 * Shows the list items found for a sub-item code so one can be picked and returned. Before showing
 * the dialog, the caller sets StrMC, strDekid and ZiMuCode. Afterwards it reads SelectedQdCode,
 * which holds the chosen row's Bh. That field is empty after Exit, and also empty if the window
 * closes without a pick.
 */
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models;
using Beldedor.CLPrice.Model;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmZiMuFChQDViewModel : ModelBase
    {
        public string ZiMuCode, StrMC;
        public string SelectedQdCode, strDekid; //选择返回值
        frmZiMuFChQD zmfcqdView;
        public frmZiMuFChQDViewModel(frmZiMuFChQD _zmfcqd)
        {
            zmfcqdView = _zmfcqd;
            zmfcqdView.Loaded += View_Loaded;
            zmfcqdView.CmdExit.Click += CmdExit_Click;
            // An empty collection is set up front, so Trans_Colose's Count check works even if
            // loading never fills it.
            zmfcqdView.CmdOK.Click += CmdOK_Click; zmfcqdView.Dg_QingDan.DoubleClick += Dg_QingDan_Click; LstQdxm = new BindableCollection<CostItem3>();
            FlexGridExtension.SetFgDefault(zmfcqdView.Dg_QingDan, C1.WPF.FlexGrid.SelectionMode.CellRange);
        }

        private void Dg_QingDan_Click(object sender, MouseButtonEventArgs e)
        {
            Trans_Colose();
        }

        private void CmdOK_Click(object sender, RoutedEventArgs e)
        {
            Trans_Colose();
        }

        /// <summary>
        /// Shared by OK and grid double-click. With no rows or no selected row it returns early and
        /// leaves the window open.
        /// </summary>
        private void Trans_Colose()
        {
            try
            {
                if (this.LstQdxm.Count < 1) return;
                if (zmfcqdView.Dg_QingDan.Selection.Row < 0) return;
                // The grid's row index is used directly as an index into LstQdxm, so grid rows
                // must follow list order.
                this.SelectedQdCode = this.LstQdxm[this.zmfcqdView.Dg_QingDan.Selection.Row].Bh;
                zmfcqdView.Close();
            }
            catch (Exception ex)
            { }
        }

        private void CmdExit_Click(object sender, RoutedEventArgs e)
        {
            // Cleared so the caller sees no selection after Exit.
            SelectedQdCode = "";
            zmfcqdView.Close();
        }
        #region 加载
        /// <summary>
        /// 加载
        /// </summary>
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cleared on load so no earlier pick survives a reopen.
                SelectedQdCode = "";
                zmfcqdView.Label1.Text = "定额名称：" + StrMC;
                if (this.ZiMuCode != "")
                {
                    // The query only runs when ZiMuCode is not the empty string. Otherwise the
                    // empty collection from the constructor remains.
                    LstQdxm = new ObservableCollection<CostItem3>(DbEntrance.getInstance().GetQdByZmFancha("A_定额", strDekid, ZiMuCode));
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        /// <summary>
        /// 数据集合
        /// </summary>
        private ObservableCollection<CostItem3> _LstQdxm;

        public ObservableCollection<CostItem3> LstQdxm
        {
            get { return _LstQdxm; }
            set
            {
                _LstQdxm = value; OnPropertyChanged("LstQdxm");
            }
        }
    }
}
