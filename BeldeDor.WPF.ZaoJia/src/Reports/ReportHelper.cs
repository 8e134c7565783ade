/*
 * Builds Stimulsoft reports for one project and coordinates report message boxes across threads.
 * ReportHelper keeps the project and report view given to its constructor, and on each call it
 * creates a fresh ReportData or ReportDataComplex and picks the data method by the model's Note.
 * The complex path fills a PrintData business object and binds it to a template loaded from the
 * data directory, while the plain path returns the report that ReportData builds. ExpMsgShow and
 * WaitOneThread share the static TreadCreatReport flags, so a caller waits while another report
 * message box is flagged as shown. The remaining classes are plain models for reports, report
 * groups and font settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;

using C1.WPF.FlexGrid;
using C1.WPF.Excel;

using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Print;
using ActiproSoftware.Windows.Extensions;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public class ReportHelper
    {
        #region 设计期数据
        private ReportData rptdata;
        private ReportDataComplex rptdataComplex;
        /// <summary>
        /// Project passed to every ReportData or ReportDataComplex this helper creates.
        /// </summary>
        private Models.XmProject_Data project;
        private ReportView reportView6;
        /// <summary>
        /// Only stores its inputs; a null view is kept as null and passed on as is to the builders.
        /// </summary>
        public ReportHelper(Models.XmProject_Data xmProject_Data, ReportView _reportView)
        {
            reportView6 = _reportView;
            if (_reportView != null)
                reportView6 = _reportView;
            project = xmProject_Data;
        }
        /// <summary>
        /// 设计器数据
        /// </summary>
        public PrintData GetUserDesignData_Complex
        {
            get
            {
                // Each read returns a new PrintData holding one empty RptGcInfo, which serves as
                // designer data rather than real project figures.
                PrintData printData = new PrintData();
                RptGcInfo k = new RptGcInfo();
                printData.GcInfo.Add(k);
                return printData;
            }
        }
        /// <summary>
        /// mrt取数
        /// </summary>
        /// <param name="gc"></param>
        /// <returns></returns>
        public Stimulsoft.Report.StiReport GetData_Complex(ZaoJia_Property gc, ReportModel model)
        {
            
                // A new builder is made on every call from the stored project and view, so no data
                // carries over between calls.
                ReportDataComplex rptdataComplex = new ReportDataComplex(project, reportView6);
                Stimulsoft.Report.StiReport report = new Stimulsoft.Report.StiReport();
                PrintData printData = new PrintData();
                // Only the Note values "制表" and "自定义" fill printData; any other value leaves the
                // empty PrintData from above, and the template still loads with it.
                switch (model.Note)
                {
                    case "制表":
                        printData = rptdataComplex.ReportZbData(gc, model);
                        break;
                    case "自定义":
                        printData = rptdataComplex.ReportZdyData(gc, model);
                        break;

                }
                // The path is DataDir joined by a backslash to model.ReportPath, e.g. ReportPath
                // "a.mrt" gives DataDir\a.mrt.
                report.Load(DirHelper.DataDir + @"\" + model.ReportPath);
                // Registered under the name "PrintData", which is the business object name the
                // loaded template's data must refer to.
                report.RegBusinessObject("PrintData", printData);
                return report;
           
        }

        /// <summary>
        /// Each read constructs a new ReportData, so two reads never share builder state.
        /// </summary>
        public ReportData rptData1
        {
            get
            {
                return new ReportData(project, reportView6);
            }
        }

        /// <summary>
        /// mrt取数
        /// </summary>
        /// <param name="gc"></param>
        /// <returns></returns>
        public Stimulsoft.Report.StiReport GetData(ZaoJia_Property gc, ReportModel model)
        {
            
                // Unlike GetData_Complex, ReportData returns the finished StiReport itself rather
                // than a PrintData for this helper to bind.
                ReportData rptdata = new ReportData(project, reportView6);
                Stimulsoft.Report.StiReport report = new Stimulsoft.Report.StiReport();
                // For any Note other than the two cases, the blank StiReport created above is
                // returned unchanged.
                switch (model.Note)
                {
                    case "制表":
                        report = rptdata.ReportZbData(gc, model);
                        break;
                    case "自定义":
                        report = rptdata.ReportZdyData(gc, model);
                        break;

                }
                return report;
           

        }

        #endregion

        /// <summary>
        /// 报表线程处理类
        /// </summary>
        public static TreadCreatReport m_TreadCreatReport = new TreadCreatReport();

        /// <summary>
        /// 等待线程运行结束
        /// </summary>
        public static void WaitOneThread()
        {
            // Waits only when a report thread is flagged as created and a box is flagged as shown;
            // it then polls every 100 ms until IsShowingWindow clears. This blocks the calling
            // thread and has no timeout.
            if (m_TreadCreatReport.IsThreadCreate && m_TreadCreatReport.IsShowingWindow)
            {
                do
                {
                    Thread.Sleep(100);
                } while (m_TreadCreatReport.IsShowingWindow);
            }
        }

        /// <summary>
        /// 报表统一消息提示处理
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <param name="button"></param>
        /// <param name="icon"></param>
        /// <param name="defaultResult"></param>
        /// <returns></returns>
        public static MessageBoxResult ExpMsgShow(string messageBoxText, string caption,
            MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult = MessageBoxResult.None)
        {

            // Waiting first and then setting the flag makes any later ExpMsgShow caller wait in
            // WaitOneThread until this box closes.
            WaitOneThread();
            m_TreadCreatReport.IsShowingWindow = true;
            MessageBoxResult returnValues = MessageBoxResult.OK;
            // MessageBoxResult.None stands for no default given, so the overload without a default
            // result is used; any other value is passed as the default result.
            if (defaultResult == MessageBoxResult.None)
            {
                returnValues = MessageBox.Show(messageBoxText, caption, button, icon);

            }
            else
            {
                returnValues = MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);
            }
            // Cleared only after the box returns; if MessageBox.Show throws, the flag stays set
            // and later WaitOneThread calls keep waiting while a thread is flagged.
            m_TreadCreatReport.IsShowingWindow = false;
            return returnValues;
            
        }

    }

    /// <summary>
    /// 报表线程处理类
    /// </summary>
    public class TreadCreatReport
    {
        /// <summary>
        /// Gates WaitOneThread: while this is false, IsShowingWindow is not waited on at all.
        /// </summary>
        public Boolean IsThreadCreate
        {
            get;
            set;
        }
        private Boolean isShowingWindow = false;
        public Boolean IsShowingWindow
        {
            // The getter reads the flag inside a lock on this instance.
            get { lock (this) { return this.isShowingWindow; } }
            set { this.isShowingWindow = value; }
        }
    }

    /// <summary>
    /// 提示信息类
    /// </summary>
    public class ReportTishi
    {
        public string TishiName { get; set; }

        public string TishiSet { get; set; }

    }

    /// <summary>
    /// Font集合
    /// </summary>
    public class Fonts
    {

                /// <summary>
        /// 大标题
        /// </summary>
        public MyFontStyle BigTitleFont { get; set; }

        /// <summary>
        /// 小标题
        /// </summary>
        public MyFontStyle SmallTitleFont { get; set; }

        /// <summary>
        /// 表头
        /// </summary>
        public MyFontStyle HeaderFont { get; set; }

        /// <summary>
        /// 表体部分
        /// </summary>
        public MyFontStyle BodyFont { get; set; }

        /// <summary>
        /// 软件名称
        /// </summary>
        public MyFontStyle SoftNameFont { get; set; }

        /// <summary>
        /// 脚注
        /// </summary>
        public MyFontStyle PageFooterFont { get; set; }

    }

    /// <summary>
    /// Font settings bound to views; each setter stores the value and raises a change notification
    /// through ModelBase.
    /// </summary>
    public class MyFontStyle : ModelBase
    {
        private string _name;
        /// <summary>
        /// 字体名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                // Raised on every set, even when the new value equals the old one.
                OnPropertyChanged("Name");
            }
        }

        private float _size;
        /// <summary>
        /// 字体大小
        /// </summary>
        public float Size
        {
            get { return _size; }
            set
            {
                _size = value;
                OnPropertyChanged("Size");
            }
        }

        private bool _blod;
        /// <summary>
        /// 是否是粗体
        /// </summary>
        public bool Bold
        {
            get { return _blod; }
            set
            {
                _blod = value;
                OnPropertyChanged("Bold");
            }
        }

        private bool _underline;
        /// <summary>
        /// 是否下划线
        /// </summary>
        public bool Underline
        {
            get { return _underline; }
            set
            {
                _underline = value;
                OnPropertyChanged("Underline");
            }
        }

        private bool _italic;
        /// <summary>
        /// 是否倾斜
        /// </summary>
        public bool Italic
        {
            get { return _italic; }
            set
            {
                _italic = value;
                OnPropertyChanged("Italic");
            }
        }

        private bool _strikeout;
        /// <summary>
        /// 删除线
        /// </summary>
        public bool Strikeout
        {
            get { return _strikeout; }
            set
            {
                _strikeout = value;
                OnPropertyChanged("Strikeout");
            }
        }

        /// <summary>
        /// Holds the collection last built by the Decorations getter or last passed to its setter.
        /// </summary>
        private System.Windows.TextDecorationCollection TextDecorationCollection;
        /// <summary>
        /// 装饰
        /// </summary>
        public System.Windows.TextDecorationCollection Decorations
        {
            get
            {
                // Rebuilt from Underline and Strikeout on every read, so decorations set earlier
                // beyond those two are dropped, e.g. setting Underline plus Baseline reads back as
                // Underline only.
                System.Windows.TextDecorationCollection CollectValue = new System.Windows.TextDecorationCollection();
                if (Underline) CollectValue.AddRange(System.Windows.TextDecorations.Underline);
                if (Strikeout) CollectValue.AddRange(System.Windows.TextDecorations.Strikethrough);
                TextDecorationCollection = CollectValue;
                return TextDecorationCollection;
            }
            set
            {
                // A flag becomes true only if every decoration in the standard Underline or
                // Strikethrough set is in value, and null clears both. These setters raise their
                // own notifications before Decorations does.
                Underline = value != null && System.Windows.TextDecorations.Underline.All(a => value.Contains(a));
                Strikeout = value != null && System.Windows.TextDecorations.Strikethrough.All(a => value.Contains(a));
                TextDecorationCollection = value;
                OnPropertyChanged("Decorations");

            }
        }
    }

    /// <summary>
    /// One report entry with its name, type, template path, check state, fonts and settings;
    /// setters raise no change notifications, so a bound view is not told of changes.
    /// </summary>
    public class Report
    {
        private bool _isDis;
        public bool IsDis
        {
            get { return _isDis; }
            set { _isDis = value; }
        }


        private string _name;
        /// <summary>
        /// 报表名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private int _type;
        /// <summary>
        /// 报表类型
        /// </summary>
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private bool _isComplex;
        public bool IsComplex
        {
            get { return _isComplex; }
            set { _isComplex = value; }
        }

        private string _formName;
        /// <summary>
        /// 窗体名称
        /// </summary>
        public string FormName
        {
            get { return _formName; }
            set { _formName = value; }
        }

        private string _path;
        /// <summary>
        /// 报表路径
        /// </summary>
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        private bool _isChecked;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; }
        }

        private string _qdgf;
        /// <summary>
        /// 清单规范ID：只判断标含企业或建设时控制显示，省标可全部显示
        /// </summary>
        public string Category
        {
            get { return _qdgf; }
            set { _qdgf = value; }
        }

        private string _reportGuid;
        /// <summary>
        /// mrtkey判断
        /// </summary>
        public string ReportGuid
        {
            get { return _reportGuid; }
            set { _reportGuid = value; }
        }


        private Fonts _fonts;
        /// <summary>
        /// 字体
        /// </summary>
        public Fonts Fonts
        {
            get { return _fonts; }
            set { _fonts = value; }
        }

        private ReportSet _set;
        public ReportSet ReportSet
        {
            get { return _set; }
            set { _set = value; }
        }

    }

    /// <summary>
    /// Groups Report entries under a category, type and kind with its own check state.
    /// </summary>
    public class ReportBt
    {
        public ReportBt()
        {
            // Starts with an empty list so entries can be added without a null check, until the
            // setter replaces it.
            Report = new List<Report>();
        }
        private string _qdgf;
        /// <summary>
        /// 清单规范ID：只判断标含企业或建设时控制显示，省标可全部显示
        /// </summary>
        public string Category
        {
            get { return _qdgf; }
            set { _qdgf = value; }
        }

        private int _type;
        /// <summary>
        /// 报表类型
        /// </summary>
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _czzt;
        /// <summary>
        /// 操作状态 制表 自定义
        /// </summary>
        public string ReportKind
        {
            get { return _czzt; }
            set { _czzt = value; }
        }

        private List<Report> _report;
        public List<Report> Report
        {
            get { return _report; }
            set { _report = value; }
        }
        private bool _isChecked;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; }
        }

        private string _name;
        /// <summary>
        /// 报表名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private bool _isDis;
        public bool IsDis
        {
            get { return _isDis; }
            set { _isDis = value; }
        }
    }
}
