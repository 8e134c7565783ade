/*
 * Carries the state of a report run between steps: the current section and report models, an
 * integer progress value, the StiReport being built, and section selection fields.
 */
using Stimulsoft.Report;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public class ReportProgress
    {
        public ReportSectionModel CurrentGC;
        public ReportModel CurrentBB;
        public int IntProgress;
        public StiReport Report;
        public bool isAllGc;
        public string GcSerialNumber;
        public string strBookMarkGC;
        public int ReportKind = 0;
    }
}
