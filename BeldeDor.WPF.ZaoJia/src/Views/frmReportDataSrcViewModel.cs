/*
 * Drives a dialog that lets the user pick a report data source from one grid and previews up to
 * twenty sample rows of it in a second grid. The constructor subscribes to selection changes on
 * the report grid, fills the report list, and then sets the info text. When radnowSrc is checked,
 * the list comes from the view's own listReport. Otherwise it is built from system report
 * definitions supplied by rptHelper.rptData1. Preview columns are read from an XML file in the
 * data directory, keyed by the report's ReportGuid. m_ReportReturn holds the currently accepted
 * selection, and GetSelDataSrc reads it to decide whether the dialog may close.
 */
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Extensions;
using ActiproSoftware.Windows.Themes;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Data;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Linq;
using System.Xml;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using Microsoft.Win32;
using Stimulsoft.Report;

namespace BeldeDor.WPF.ZaoJia.Views;

public class frmReportDataSrcViewModel : ModelBase
{
    /// <summary>
    /// Bound once as dg_report's ItemsSource. GetReportTree clears and refills this same instance,
    /// so the grid binding never has to be reassigned.
    /// </summary>
    public ObservableCollection<ReportModel> _reportlist;

    private frmReportDataSrc _view;

    /// <summary>
    /// SetColSrcShow sets this to the selected row only when SelecteItem accepts that row, and
    /// clears it otherwise. GetSelDataSrc treats null as "nothing chosen".
    /// </summary>
    public ReportModel m_ReportReturn;

    private ReportHelper rptHelper;

    public frmReportDataSrcViewModel(frmReportDataSrc _view)
    {
        this._view = null;
        m_ReportReturn = null;
        rptHelper = null;
        this._view = _view;
        // Must be created before GetReportTree runs, because the system-report branches read
        // rptHelper.rptData1.
        rptHelper = new ReportHelper(this._view.m_xmpro, null);
        this._view.dg_report.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
        this._view.dg_ShowData.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
        this._view.dg_ShowData.CellFactory = new ShowNumCellFactory();
        // Every selection change refreshes the info text and rebuilds the preview. SetColSrcShow
        // calls SelecteItem with prompts enabled, so picking an unacceptable row pops a message
        // box.
        _view.dg_report.SelectionChanged += delegate
        {
            Dg_ShowItemInfo();
            SetColSrcShow();
        };
        _reportlist = new ObservableCollection<ReportModel>();
        _view.dg_report.ItemsSource = _reportlist;
        GetReportTree();
        Dg_ShowItemInfo();
    }

    /// <summary>
    /// Has four branches: m_IsExcel crossed with radnowSrc. In the system branches each ReportSys
    /// is mapped so that ReportCode becomes ReportLevel and ClsName becomes ReportGuid.
    /// </summary>
    public void GetReportTree()
    {
        _reportlist.Clear();
        if (_view.m_IsExcel)
        {
            if (_view.radnowSrc.IsChecked == true)
            {
                // Because && binds tighter than ||, a row passes in either of two cases. The first
                // is when it is not complex and its Note lacks the looked-up string. The second is
                // when it is level 0 and its name lacks that string, even if it is complex.
                _reportlist.AddRange(from h in _view.listReport
                    where !h.IsComplex && !h.Note.Contains(StringTable.StringLookup.GetString(0x5FA8)) || h.ReportLevel == 0 &&
                        !h.ReportName.Contains(StringTable.StringLookup.GetString(0x5FA8))
                    select h);
                return;
            }

            // Excel mode asks for type 0 here, whereas the non-Excel branch passes the selected
            // model's Type.
            List<ReportSys> sysDataALl = rptHelper.rptData1.GetSysDataALl(0);
            sysDataALl.ForEach(delegate(ReportSys a)
            {
                _reportlist.Add(new ReportModel
                {
                    ReportLevel = a.ReportCode,
                    ReportName = a.Name,
                    ReportGuid = a.ClsName,
                    Type = a.Type
                });
            });
        }
        else if (_view.radnowSrc.IsChecked == true)
        {
            // The Type match belongs only to the first alternative of the ||, so level-0 rows of
            // any type still pass.
            _reportlist.AddRange(from h in _view.listReport
                where h.Type == _view.m_SelModelSrc.Type && !h.IsComplex && !h.Note.Contains(StringTable.StringLookup.GetString(0x5FA8)) || h.ReportLevel == 0 &&
                    !h.ReportName.Contains(StringTable.StringLookup.GetString(0x5FA8))
                select h);
        }
        else
        {
            List<ReportSys> showSysDataAll = rptHelper.rptData1.GetSysDataALl(_view.m_SelModelSrc.Type);
            showSysDataAll.ForEach(delegate(ReportSys a)
            {
                _reportlist.Add(new ReportModel
                {
                    ReportLevel = a.ReportCode,
                    ReportName = a.Name,
                    ReportGuid = a.ClsName,
                    Type = a.Type
                });
            });
        }
    }

    private void Dg_ShowItemInfo()
    {
        // Resets to the bare prefix first, so an invalid or empty selection doesn't keep the
        // previous report's name.
        _view.txtInfoSrc.Text = StringTable.StringLookup.GetString(0x5DFE);
        // Passing false makes the check silent, so merely moving the selection here never shows a
        // message box.
        if (SelecteItem(false) && _view.dg_report.Rows[_view.dg_report.Selection.Row].DataItem is ReportModel reportModel)
        {
            _view.txtInfoSrc.Text = StringTable.StringLookup.GetString(0x5DFE) + reportModel.ReportName;
        }
    }

    /// <summary>
    /// Returns false when no row is selected. In current-source mode every level other than 0 is
    /// accepted; in system mode only level 2 is accepted. bShow decides whether the rejection
    /// message is shown.
    /// </summary>
    private bool SelecteItem(bool bShow = true)
    {
        if (_view.dg_report.Selection.Row < 0)
        {
            return false;
        }

        ReportModel reportModel = _view.dg_report.Rows[_view.dg_report.Selection.Row].DataItem as ReportModel;
        if (_view.radnowSrc.IsChecked == true)
        {
            if (reportModel.ReportLevel == 0)
            {
                if (bShow)
                {
                    MessageBox.Show(StringTable.StringLookup.GetString(0x5E0E), StringTable.StringLookup.GetString(0x3336),
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }

                return false;
            }
        }
        else if (reportModel.ReportLevel != 2)
        {
            if (bShow)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(0x5E22), StringTable.StringLookup.GetString(0x3336),
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            return false;
        }

        return true;
    }

    private void SetColSrcShow()
    {
        // Clearing the grid and m_ReportReturn before any early return means a rejected selection
        // leaves an empty preview and no result.
        _view.dg_ShowData.Rows.Clear();
        _view.dg_ShowData.Columns.Clear();
        m_ReportReturn = null;
        if (!SelecteItem())
        {
            return;
        }

        ReportModel dataitem = _view.dg_report.Rows[_view.dg_report.Selection.Row].DataItem as ReportModel;
        m_ReportReturn = dataitem;
        // Finds the project entry whose Lb equals the report's Type. If there is none,
        // m_ReportReturn stays set but the preview stays empty.
        ZaoJia_Property zaoJia_Property = _view.m_xmpro.gGcList.FirstOrDefault(h => h.Lb == dataitem.Type);
        if (zaoJia_Property == null)
        {
            return;
        }

        // Entries of type YMBH may not have their dwgc_data loaded yet, so it is deserialized
        // before any data is fetched.
        if (zaoJia_Property.dwgc_data == null && zaoJia_Property.Lb == CaiLiaoShuXingType.YMBH)
        {
            GcOpenSave.DeserializeDWGC(zaoJia_Property, false, false, true);
        }

        List<object> list = new List<object>();
        IEnumerable enumerable = null;
        int num;
        if (_view.radnowSrc.IsChecked == true)
        {
            // The rows are read by reflection from ReportData.g_businessObject_Design, through a
            // property named by a looked-up string. This only happens when the returned report
            // holds business objects.
            StiReport data = rptHelper.GetData(zaoJia_Property, dataitem);
            if (data.BusinessObjectsStore.Count > 0)
            {
                Type type = ReportData.g_businessObject_Design.GetType();
                PropertyInfo property = type.GetProperty(StringTable.StringLookup.GetString(0x5E4A));
                if (property != null)
                {
                    enumerable = property.GetValue(ReportData.g_businessObject_Design, null) as IEnumerable;
                }
            }
        }
        else
        {
            enumerable = rptHelper.rptData1.GetShowSysDataList(zaoJia_Property, dataitem);
        }

        if (enumerable == null)
        {
            return;
        }

        // num starts at 1 and is tested before incrementing, so at most 20 items are kept. For 25
        // items, num reaches 21 after the twentieth add and the loop breaks.
        num = 1;
        foreach (object item in enumerable)
        {
            if (num > 20)
            {
                break;
            }

            num++;
            list.Add(item);
        }

        string filename = DirHelper.DataDir + StringTable.StringLookup.GetString(0x5E56);
        XmlDocument xmlDocument = new XmlDocument();
        // With a null resolver, no external entities or DTDs are fetched while the file loads.
        xmlDocument.XmlResolver = null;
        xmlDocument.Load(filename);
        // The XPath is built from two looked-up fragments around ReportGuid. If no node matches,
        // no columns are added, but the sample rows are still assigned.
        XmlNode xmlNode =
            xmlDocument.SelectSingleNode(StringTable.StringLookup.GetString(0x5E96) + dataitem.ReportGuid +
                                         StringTable.StringLookup.GetString(0x5EF2));
        if (xmlNode != null)
        {
            // The first sample item's type decides which columns can bind. With no samples, every
            // column is added unbound, so only the headers show.
            Type type2 = null;
            if (list.Any())
            {
                type2 = list[0].GetType();
            }

            foreach (XmlNode childNode in xmlNode.ChildNodes)
            {
                Column column = new Column
                {
                    TextWrapping = true,
                    HeaderHorizontalAlignment = HorizontalAlignment.Center,
                    Header = childNode.Attributes[StringTable.StringLookup.GetString(0x5EFA)].Value,
                    MinWidth = childNode.Attributes[StringTable.StringLookup.GetString(0x5F0C)].Value.StringToDouble()
                };
                column.Header = column.Header.Replace(StringTable.StringLookup.GetString(0x5F1A), "");
                column.Header = column.Header.Replace(StringTable.StringLookup.GetString(0x5F20), "");
                column.Header = column.Header.Trim();
                if (type2 == null)
                {
                    _view.dg_ShowData.Columns.Add(column);
                    continue;
                }

                // The field expression has several looked-up substrings stripped out. Its last
                // dot-separated segment is then taken as the property name.
                string value = childNode.Attributes[StringTable.StringLookup.GetString(0x5F26)].Value;
                string source = value.Replace(StringTable.StringLookup.GetString(0x5F3E), "").Trim();
                source = source.Replace(StringTable.StringLookup.GetString(0x5F44), "").Trim();
                source = source.Replace(StringTable.StringLookup.GetString(0x5F4A), "").Trim();
                source = source.Replace(StringTable.StringLookup.GetString(0x5F54), "").Trim();
                source = source.Replace(StringTable.StringLookup.GetString(0x5F4A), "").Trim();
                source = source.Replace(StringTable.StringLookup.GetString(0x5F5E), "").Trim();
                source = source.Replace(StringTable.StringLookup.GetString(0x5F64), "").Trim();
                string text = source.Split(new char[] { '.' })
                    .LastOrDefault();
                // The name is cleared, so the column is dropped, when the first marker occurs more
                // than once and the second marker's first position precedes the first marker's
                // last position.
                if (value.IndexOf(StringTable.StringLookup.GetString(0x5F3E)) != value.LastIndexOf(StringTable.StringLookup.GetString(0x5F3E)) &&
                    value.IndexOf(StringTable.StringLookup.GetString(0x5F44)) < value.LastIndexOf(StringTable.StringLookup.GetString(0x5F3E)))
                {
                    text = "";
                }

                // When both of these markers appear, a fixed looked-up property name replaces the
                // parsed one.
                if (value.Contains(StringTable.StringLookup.GetString(0x5F6A)) && value.Contains(StringTable.StringLookup.GetString(0x5F7C)))
                {
                    text = StringTable.StringLookup.GetString(0x5F8E);
                }

                // Columns with an empty name, or a name that is not a property of type2, are
                // skipped. Only bindable columns are added.
                if (!string.IsNullOrEmpty(text))
                {
                    PropertyInfo property2 = type2.GetProperty(text);
                    if (property2 == null)
                    {
                        continue;
                    }

                    column.Binding = new Binding(text);
                    _view.dg_ShowData.Columns.Add(column);
                }
            }
        }

        xmlDocument = null;
        // Widths are set proportionally first. Then the last column is switched to star sizing so
        // it absorbs the remaining space.
        SetColWidth();
        if (_view.dg_ShowData.Columns.Any())
        {
            _view.dg_ShowData.Columns.LastOrDefault().Width = new GridLength(100.0, GridUnitType.Star);
            _view.dg_ShowData.Columns.LastOrDefault().MinWidth = 60.0;
        }

        _view.dg_ShowData.ItemsSource = list;
        _view.dg_ShowData.AutoSizeRows();
    }

    /// <summary>
    /// Scales every width to MinWidth × 50 / smallest MinWidth, because the sum cancels out. For
    /// MinWidths 40, 80 and 120, the widths become 50, 100 and 150.
    /// </summary>
    public void SetColWidth()
    {
        if (_view.dg_ShowData.Columns.Count == 0)
        {
            return;
        }

        List<double> list = new List<double>();
        foreach (Column column in _view.dg_ShowData.Columns)
        {
            list.Add(column.MinWidth);
        }

        double val = list.Sum();
        double val2 = list.Min() / val * 100.0;
        double val3 = 50.0 / val2;
        foreach (Column column2 in _view.dg_ShowData.Columns)
        {
            column2.Width = new GridLength(column2.MinWidth / val * 100.0 * val3);
        }
    }

    /// <summary>
    /// Called to confirm the choice. With no accepted selection it shows a message and leaves the
    /// dialog open.
    /// </summary>
    public void GetSelDataSrc()
    {
        if (m_ReportReturn == null)
        {
            MessageBox.Show(StringTable.StringLookup.GetString(0x5F96), StringTable.StringLookup.GetString(0x3336),
                MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
        else
        {
            // m_bolOk is set before Close so the caller can read the outcome after the dialog
            // returns.
            _view.m_bolOk = true;
            _view.Close();
        }
    }
}
