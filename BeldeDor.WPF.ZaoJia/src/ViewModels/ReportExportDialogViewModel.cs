/*
 * Backs the report export dialog: it holds the current project and report names and progress-bar
 * state. Each property raises a change notification on every set, even when the value is
 * unchanged, so bound controls refresh on each update.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models;
using Beldedor.CLPrice.Model;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ReportExportDialogViewModel:ModelBase
    {
        /// <summary>
        /// Progress starts at 0 of a maximum of 1. The report name starts empty, and strProgress
        /// stays null until it is first set.
        /// </summary>
        public ReportExportDialogViewModel(string projectname)
        {
            currentproject = projectname;
            currentreport = "";
            maxvalue = 1;
            currentvalue = 0;
            
        }
        /// <summary>
        /// 当前项目
        /// </summary>
        private string _currentproject;
        public string currentproject
        {
            get
            {
                return _currentproject;
            }
            set
            {
                _currentproject = value;
                // The notification string must match the property name exactly, or bindings to it
                // will not update.
                OnPropertyChanged("currentproject");
            }
        }
        /// <summary>
        /// 当前报表
        /// </summary>
        private string _currentreport;
        public string currentreport
        {
            get
            {
                return _currentreport;
            }
            set
            {
                _currentreport = value;
                OnPropertyChanged("currentreport");
            }
        }

        /// <summary>
        /// 进度条的最大值
        /// </summary>
        private int _maxvalue;
        /// <summary>
        /// currentvalue has no clamping against maxvalue, so callers keep it between 0 and
        /// maxvalue.
        /// </summary>
        public int maxvalue
        {
            get
            {
                return _maxvalue;
            }
            set
            {
                _maxvalue = value;
                OnPropertyChanged("maxvalue");
            }
        }
        /// <summary>
        /// 进度条的当前值
        /// </summary>
        private int _currentvalue;
        public int currentvalue
        {
            get
            {
                return _currentvalue;
            }
            set
            {
                _currentvalue = value;
                OnPropertyChanged("currentvalue");
            }
        }
        /// <summary>
        /// 进度的百分比
        /// </summary>
        private string _strProgress;
        /// <summary>
        /// Text for the percentage display. The class never computes it from currentvalue and
        /// maxvalue, so callers set it themselves.
        /// </summary>
        public string strProgress
        {
            get
            {
                return _strProgress;
            }
            set
            {
                _strProgress = value;
                OnPropertyChanged("strProgress");
            }
        }
    }
}
