using System;
using System.Collections.Generic;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// The progress window of a report export: it shows the export's progress messages while the export runs on
    /// the UI thread (ReportViewModel.ShowProcess opens it on a thread of its own).
    /// </summary>
    public partial class ProcessView : RibbonWindow
    {
        public ProcessView()
        {
            InitializeComponent();
        }

        /// <summary>Shows the messages and keeps the list current until the window is closed.</summary>
        public void GenerateReport(List<string> listReport)
        {
            lstMessages.ItemsSource = listReport;
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
            timer.Tick += (s, e) => lstMessages.Items.Refresh();
            timer.Start();
            Closed += (s, e) => timer.Stop();
            ShowDialog();
        }
    }
}
