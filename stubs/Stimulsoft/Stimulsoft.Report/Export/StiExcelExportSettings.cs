// Stand-in for Stimulsoft.Report.Export.StiExcelExportSettings (Stimulsoft Reports): the options of an
// Excel export.
namespace Stimulsoft.Report.Export
{
    public class StiExportSettings
    {
    }

    public class StiExcelExportSettings : StiExportSettings
    {
        /// <summary>Whether the page header and footer appear once, not on every page.</summary>
        public bool UseOnePageHeaderAndFooter { get; set; }
    }
}
