/*
 * Describes one selectable report section tied to a unit project. Its level, checked state, name,
 * tips and display string raise OnPropertyChanged through ModelBase, so bound views refresh. The
 * section also keeps a Stimulsoft StiReport instance, a flag and an int beside it. Those three are
 * plain fields with no change notification.
 */
using System.Runtime.CompilerServices;
using Stimulsoft.Report;

namespace BeldeDor.WPF.ZaoJia.Reports;

public class ReportSectionModel : BeldeDor.WPF.ZaoJia.Models.ModelBase
{

    /// <summary>
    /// Fields default to 0, false and null, so a new section starts unchecked, with no project and
    /// no StiReport held.
    /// </summary>
    int reportLevel;
    bool isChecked;
    string sectionName;
    BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property propertyInfo;
    string tips;
    string selShowInfo;
    /// <summary>
    /// The attribute keeps the held StiReport out of debugger variable windows.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    StiReport reportHasShow;
    bool isHasCreatReport;
    int intShowGcxh;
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
    public string SectionName
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => sectionName;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { sectionName  = value;OnPropertyChanged("SectionName"); }
    }
    public string SelShowInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => selShowInfo;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { selShowInfo  = value;OnPropertyChanged("SelShowInfo"); }
    }
    public string Tips
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => tips;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { tips  = value;OnPropertyChanged("Tips"); }
    }
    /// <summary>The unit project this section reports on; the report code names it Dwgc.</summary>
    public BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property Dwgc => PropertyInfo;
    /// <summary>
    /// Setting PropertyInfo raises only "PropertyInfo"; Dwgc reads the same field but gets no event
    /// of its own.
    /// </summary>
    public BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property PropertyInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => propertyInfo;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { propertyInfo  = value;OnPropertyChanged("PropertyInfo"); }
    }


    /// <summary>
    /// The empty constructor leaves every field at its default; callers fill in properties
    /// afterwards.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ReportSectionModel()
    {
    }

    /// <summary>
    /// IsHasCreatReport and ReportHasShow are set independently, and nothing here keeps the flag in
    /// step with whether ReportHasShow is null.
    /// </summary>
    public bool IsHasCreatReport
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => isHasCreatReport;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => isHasCreatReport = value;
    }

    public StiReport ReportHasShow
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => reportHasShow;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => reportHasShow = value;
    }

    /// <summary>
    /// Stored without notification or range check; any int is accepted.
    /// </summary>
    public int IntShowGcxh
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => intShowGcxh;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => intShowGcxh = value;
    }
}
