/*
 * Hosts a report preview window whose code-behind sets up Stimulsoft options, binds a
 * ReportViewModel and persists the docking layout. The constructor configures theme and
 * localization before building the controls, then creates the view model with a reference to this
 * window. On load the saved dock layout is restored before the view model is told about its parent
 * window. On close the layout and report tree selection are saved and the view model is disposed
 * last. Button clicks are passed to the view model with their sender.
 */
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using BeldeDor.WPF.ZaoJia.Common.Controls;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Report;
using BeldeDor.WPF.ZaoJia.ViewModels;
using Stimulsoft.Report;
using Stimulsoft.Report.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ReportView
    /// </summary>
    public partial class ReportView : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow {
        
        public BeldeDor.WPF.ZaoJia.ViewModels.ReportViewModel vm;

        public ReportView()
        {
            // Theme and localization are set in Stimulsoft's global options before
            // InitializeComponent creates this window's controls.
            StiOptions.Wpf.CurrentTheme = StiOptions.Wpf.Themes.Office2013Theme;
            StiThemesHelper.LoadTheme(this);
            StiOptions.Localization.Load(DirHelper.RootDir + @"Languages\StiReport.zh-CHS.xml");
            this.InitializeComponent();


            this.vm = new BeldeDor.WPF.ZaoJia.ViewModels.ReportViewModel(this);
            DataContext = this.vm;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.LoadLayout();
            this.vm.SetParentWnd();
        }

        private void ReportView_Closed(object sender, EventArgs e)
        {
            this.SaveLayout();
            this.vm.SaveRptTreeSelect();
            // Disposed after the calls above, which still use the view model.
            this.vm.Dispose();
        }

        

        private void SaveLayout()
        {
            try
            {
                // The layout is written only when both tool windows are open; otherwise the
                // earlier file is kept. Errors are logged and not rethrown.
                if (twSelectReport.IsOpen && twSelectContent.IsOpen)
                    App.layoutSerializer.SaveToFile(DirHelper.GongYongDir + "reportdocklayout.xml", this.dock);

            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("报表预览页面保存布局发生错误" + ex.Message);
            }
        }

        private void LoadLayout()
        {
            try
            {
                App.layoutSerializer.LoadFromFile(DirHelper.GongYongDir + "reportdocklayout.xml", this.dock);
            }
            catch (Exception )
            {
               // The first failure is dropped silently; only a failure of the backup file is
               // logged.
               try
               {
                   App.layoutSerializer.LoadFromFile(DirHelper.GongYongDir + "reportdocklayoutbak.xml", this.dock);
               }
               catch (Exception ex)
               {
                   GlobalZaoJia.WriteLog("报表预览页面加载布局发生错误" + ex.Message);
               }
            }
        }

        private void ReportChooseClick(object sender, RoutedEventArgs e)
        {
            this.vm.ReportChooseClick(sender);
        }

        private void XMChooseClick(object sender, RoutedEventArgs e)
        {
            this.vm.XMChooseClick(sender);
        }
    }
}
