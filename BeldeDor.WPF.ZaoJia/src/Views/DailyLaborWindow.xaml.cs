/*
 * Hosts a ribbon window whose data context is an frmXuanzeRgjjViewModel built from the window
 * itself and a date string. Both event handlers, wired up in the markup, make the same LoadForm
 * call on that view model.
 */
using System;
using System.Windows;

using Caliburn.Micro;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using C1.WPF;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using ActiproSoftware.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class DailyLaborWindow : RibbonWindow
    {
        public frmXuanzeRgjjViewModel ViewModel;
        /// <summary>
        /// Holds the date given to the constructor; it stays empty until the constructor assigns
        /// it.
        /// </summary>
        public string m_Date = "";
        public ucGongChengView gongchengView;
        public DailyLaborWindow(string date)
        {
            InitializeComponent();
            m_Date = date;
            // Created after InitializeComponent, so the view model receives a window whose named
            // controls already exist.
            ViewModel = new frmXuanzeRgjjViewModel(this, date);
            this.DataContext = ViewModel;
        }

        private void loadGrid(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadForm();
        }

        /// <summary>
        /// Same work as loadGrid, but it takes plain EventArgs so it can be attached to events that
        /// are not routed.
        /// </summary>
        private void loadgrid2(object sender, EventArgs e)
        {
            ViewModel.LoadForm();
        }
    }
}
