// Stand-in for Stimulsoft.Report.Viewer.StiWpfViewerControl (Stimulsoft Reports for WPF): the report viewer.
// It keeps the report it shows and the viewer settings that its commands change; it draws nothing.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Stimulsoft.Report.Viewer
{
    public enum StiPageViewMode
    {
        SinglePage,
        Continuous,
        MultiplePages,
    }

    /// <summary>How the viewer fits the pages, as set by the zoom commands.</summary>
    public enum StiZoomMode
    {
        Custom,
        OnePage,
        TwoPages,
        PageWidth,
    }

    public class StiWpfViewerControl : Control
    {
        public static readonly DependencyProperty ReportProperty =
            DependencyProperty.Register("Report", typeof(StiReport), typeof(StiWpfViewerControl), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty PageViewModeProperty =
            DependencyProperty.Register("PageViewMode", typeof(StiPageViewMode), typeof(StiWpfViewerControl), new FrameworkPropertyMetadata(StiPageViewMode.SinglePage));

        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register("Zoom", typeof(double), typeof(StiWpfViewerControl), new FrameworkPropertyMetadata(1d));

        public StiReport Report
        {
            get { return (StiReport)GetValue(ReportProperty); }
            set { SetValue(ReportProperty, value); }
        }

        public StiPageViewMode PageViewMode
        {
            get { return (StiPageViewMode)GetValue(PageViewModeProperty); }
            set { SetValue(PageViewModeProperty, value); }
        }

        /// <summary>The zoom, 1 being 100 %.</summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        public StiZoomMode ZoomMode { get; private set; }

        /// <summary>Whether the full screen command opens a full screen view.</summary>
        public bool ShowFullScreen { get; set; }

        public bool IsFullScreen { get; private set; }
        public bool IsBookmarksPanelVisible { get; private set; }
        public bool IsThumbnailsPanelVisible { get; private set; }
        public bool IsFindPanelVisible { get; private set; }
        public bool IsEditorEnabled { get; private set; }

        public void InvokeBookmarksEnable() { IsBookmarksPanelVisible = true; }
        public void InvokeBookmarksDisable() { IsBookmarksPanelVisible = false; }
        public void InvokeThumbnailsEnable() { IsThumbnailsPanelVisible = true; }
        public void InvokeThumbnailsDisable() { IsThumbnailsPanelVisible = false; }
        public void InvokeToolFindEnable() { IsFindPanelVisible = true; }
        public void InvokeToolEditorEnable() { IsEditorEnabled = true; }
        public void InvokeToolEditorDisable() { IsEditorEnabled = false; }

        public void InvokeFullScreen()
        {
            if (ShowFullScreen) IsFullScreen = true;
        }

        public void InvokeZoomOnePage() { ZoomMode = StiZoomMode.OnePage; }
        public void InvokeZoomTwoPages() { ZoomMode = StiZoomMode.TwoPages; }
        public void InvokeZoomPageWidth() { ZoomMode = StiZoomMode.PageWidth; }

        /// <summary>Sets the zoom in percent, for example 100.</summary>
        public void InvokeSetZoom(object percent)
        {
            Zoom = Convert.ToDouble(percent, CultureInfo.InvariantCulture) / 100d;
            ZoomMode = StiZoomMode.Custom;
        }
    }
}
