/*
 * Holds one report-list entry as a bindable object: its identity and names, level, checked and
 * complex flags, template path, notes, a type number, and links to fonts, a page layout
 * (ReportSet) and another ReportModel. Most setters store the value and then call
 * OnPropertyChanged from ModelBase with the property's name, so bound views refresh. Fonts,
 * ReportSet and ReportBt are stored silently. Every accessor is marked NoInlining, so the JIT
 * keeps it as a real call rather than copying its body into callers.
 */
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.Reports;

public class ReportModel : BeldeDor.WPF.ZaoJia.Models.ModelBase
{
    
    /// <summary>
    /// Backing fields start at the type defaults (0, false, null), so a fresh instance reads null
    /// for every string property until a setter runs.
    /// </summary>
    int reportId;
    string reportName;
    string formName;
    int reportLevel;
    bool isChecked;
    bool isComplex;
    string reportPath;
    string note;
    string remark;
    string reportGuid;
    int type;
    Fonts fonts;
    string parentName;
    /// <summary>
    /// Holds another ReportModel; the attribute keeps it out of debugger variable windows.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    ReportModel reportBt;
    ReportSet reportSet;
    /// <summary>
    /// The field is assigned before the notification, so a handler that reads ReportID back already
    /// sees the new value. There is no equality check, so writing the same value raises the event
    /// again.
    /// </summary>
    public int ReportID
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => reportId;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { reportId  = value;OnPropertyChanged("ReportID"); }
    }
    public string ReportName
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => reportName;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { reportName  = value;OnPropertyChanged("ReportName"); }
    }
    public string FormName
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => formName;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { formName  = value;OnPropertyChanged("FormName"); }
    }
    public int ReportLevel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => reportLevel;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { reportLevel  = value;OnPropertyChanged("ReportLevel"); }
    }
    public bool IsChecked
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => isChecked;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { isChecked  = value;OnPropertyChanged("IsChecked"); }
    }
    public bool IsComplex
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => isComplex;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { isComplex  = value;OnPropertyChanged("IsComplex"); }
    }
    /// <summary>
    /// Example: a path of "Templates/Summary.mrt" gives FileName "Summary"; a null path gives an
    /// empty string rather than throwing.
    /// </summary>
    public string ReportPath
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => reportPath;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { reportPath  = value;OnPropertyChanged("ReportPath"); }
    }
    // The template's file name without extension; the report tree settings (Report.xml) match their bands by it.
    public string FileName => System.IO.Path.GetFileNameWithoutExtension(reportPath ?? "");
    public string Note
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => note;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { note  = value;OnPropertyChanged("Note"); }
    }
    public string Remark
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => remark;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { remark  = value;OnPropertyChanged("Remark"); }
    }
    public string ReportGuid
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => reportGuid;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { reportGuid  = value;OnPropertyChanged("ReportGuid"); }
    }
    public string ParentName
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => parentName;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { parentName  = value;OnPropertyChanged("ParentName"); }
    }
    /// <summary>
    /// Plain int with no range check; any value is stored and announced.
    /// </summary>
    public int Type
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => type;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { type  = value;OnPropertyChanged("Type"); }
    }
    /// <summary>
    /// Unlike the properties above, Fonts, ReportSet and ReportBt skip OnPropertyChanged, so views
    /// bound to them get no event when they are replaced.
    /// </summary>
    public Fonts Fonts
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => fonts;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => fonts = value;
    }

    /// <summary>
    /// The page layout for this report; it stays null unless a caller assigns one, since nothing
    /// here creates it.
    /// </summary>
    public ReportSet ReportSet
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => reportSet;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => reportSet = value;
    }
    /// <summary>
    /// The getter and setter only pass the field through, with no null or self-reference check.
    /// </summary>
    public ReportModel ReportBt
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => reportBt;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => reportBt = value;
    }


}
