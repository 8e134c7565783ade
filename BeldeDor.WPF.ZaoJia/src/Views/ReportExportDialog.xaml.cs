/*
 * Shows a draggable progress window for a report export, placed at the top centre of the primary
 * screen. Each call to Update takes the first comma-separated entry from the list given to the
 * constructor and shows its second and fifth fields as the current project and report. It then
 * removes that entry and advances the counter and percentage held in the view model. Escape or
 * CloseMe closes the window, and after that every update is ignored.
 */
using BeldeDor.WPF.ZaoJia.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ReportExportDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ReportExportDialog : Window
    {
        ReportExportDialogViewModel vm;
        /// <summary>
        /// Pending entries; each update takes and removes the first one.
        /// </summary>
        List<String> ListReportAll;
        public bool IsClosed { get; private set; }
        /// <summary>
        /// Sets the flag after the base close, so later Update and CloseMe calls do nothing.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            IsClosed = true;
        }
        public ReportExportDialog(String projectname, System.Collections.Generic.List<String> _ListReportAll = null)
        {
            ListReportAll = null;
            InitializeComponent();
            ListReportAll = _ListReportAll;
            this.Loaded += Window_Loaded;
            this.PreviewKeyDown += ReportExportDialog_PreviewKeyDown;
            vm = new ReportExportDialogViewModel(projectname);
            this.DataContext = vm;

        }
        private void ReportExportDialog_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var key = e.Key;
            switch (key)
            {
                case Key.Escape:
                    {
                        CloseMe();
                        break;
                    }
            }
        }
        /// <summary>
        /// Call this with a positive total before the first update, because UpdateProgress divides
        /// by it.
        /// </summary>
        public void SetMaxValue(int max)
        {
            vm.maxvalue = max;
        }

        public void Update()
        {
            UpdateCurrent();
        }
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ChageSise();
            UpdateCurrent();
        }
        /// <summary>
        /// Each entry needs at least five comma-separated fields: "a,P1,b,c,R1" shows P1 and R1.
        /// </summary>
        private void UpdateCurrent()
        {
            if (IsClosed) return;
            if (ListReportAll == null) return;
            if (ListReportAll.Count == 0) return;
            var obj = ListReportAll[0];
            var ssplit = obj.Split(new string[] {","},StringSplitOptions.None);
            this.Dispatcher.Invoke(new Action(() =>
            {
                var _ssplit = ssplit;
                vm.currentproject = _ssplit[1];
                vm.currentreport = _ssplit[4];
                this.UpdateProgress();
            }));
            // The entry is removed only after it is shown, so the next call moves on to the next
            // one.
            ListReportAll.Remove(obj);
        }
        private void UpdateProgress()
        {
            if (vm.currentvalue < vm.maxvalue)
            {
                vm.currentvalue += 1;
            }
            // Uses integer division: with max 4, the third update gives 3*100/4 = 75%. At 100% the
            // text keeps its previous value.
            var persentvalue = (vm.currentvalue * 100 / vm.maxvalue);
            if (persentvalue > 99)
            {
                return;
            }
            vm.strProgress = persentvalue + "%";
        }

        private void ChageSise()
        {
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            double screenHeight = SystemParameters.PrimaryScreenHeight;

            double windowWidth = this.Width;
            double windowHeight = this.Height;

            this.Left = (screenWidth / 2) - (windowWidth / 2);
            // Centres the window horizontally and keeps it 35 units from the top.
            this.Top = 35;
        }
        public void CloseMe()
        {
            if (IsClosed) return;
            // Dispatcher.Invoke lets a worker thread close the window safely.
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                this.Close();
            }));
        }

        private void GridProgress_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
