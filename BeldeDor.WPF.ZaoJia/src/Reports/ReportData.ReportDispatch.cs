/*
 * Chooses which report to produce for a project by matching the requested report's identifier
 * against a fixed chain of strings from the shared string table. The matching branch builds typed
 * rows for that report and hands them to the common report builder. Control passes through one
 * method. The identifier in the model selects a data-building method, which turns the project,
 * usually with the model's note, into a typed ListAndMeasureReport. That collection and the model
 * then go to BuildReport with the same extra arguments in every branch. Several identifiers map to
 * the same data builder, and an identifier that matches nothing yields a fresh, empty StiReport.
 */
using DataAccess;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using Stimulsoft.Report;
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    /// <summary>
    /// 获取报表数据
    /// </summary>
    public partial class ReportData : IReportBuilder<StiReport>
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this method into its callers, so it keeps its own
        /// stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StiReport ReportZbData(ZaoJia_Property gc, ReportModel model)
        {
            // Default result: when no branch matches, the caller gets this empty report rather
            // than null, so a null check cannot tell an unknown identifier apart from a real
            // report.
            StiReport report = new StiReport();

            // Each comparison below uses C# string equality, which is ordinal and case-sensitive,
            // so the identifier must match the table text exactly; a null identifier equals none
            // of the looked-up strings and falls through to the empty report.
            string reportGuid = model.ReportGuid;
            // Branches are tested top to bottom and the first equal string wins. Each test fetches
            // its text from the string table again, so an identifier matching the fifth branch
            // costs five lookups before any data is built.
            if (reportGuid == StringTable.StringLookup.GetString(149054))
            {
                // Rows are CostItem3 entries produced by the tree-entry builder from the project,
                // with the model's note passed through unchanged.
                ListAndMeasureReport<CostItem3> qd = BuildTreeEntryReport(gc, model.Note);
                // The empty string and 3 are passed identically in every branch; changing them
                // here alone would make this report the only one built differently from its
                // siblings.
                report = BuildReport(qd, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149076))
            {
                // This is the only branch whose rows are ZaoJia_Property objects;
                // BuildPropertyReport further down is a different builder that yields CostItem3
                // rows.
                ListAndMeasureReport<ZaoJia_Property> qdProperty = BuildPropertyReport2(gc, model.Note);
                report = BuildReport(qdProperty, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149116))
            {
                // Same builder and arguments as the first branch, so both identifiers receive
                // identical rows, and any difference between them can only come from what
                // BuildReport does with the model.
                ListAndMeasureReport<CostItem3> qd = BuildTreeEntryReport(gc, model.Note);
                report = BuildReport(qd, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149142))
            {
                ListAndMeasureReport<CostItem3> qd = BuildQdReport(gc, model.Note);
                report = BuildReport(qd, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149166))
            {
                ListAndMeasureReport<CostItem3> qd = BuildJjcxReport(gc, model.Note);
                report = BuildReport(qd, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149194))
            {
                ListAndMeasureReport<CostItem3> qd = BuildFbfxReport(gc, model.Note);
                report = BuildReport(qd, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149222))
            {
                // This is the only branch producing Sbjsxx rows.
                ListAndMeasureReport<Sbjsxx> jsxx = BuildSbjsReport(gc, model.Note);
                report = BuildReport(jsxx, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149248))
            {
                ListAndMeasureReport<CostItem3> qd = BuildFirstChainReport(gc, model.Note);
                report = BuildReport(qd, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149276))
            {
                ListAndMeasureReport<CostItem3> qd = BuildSecondChainReport(gc, model.Note);
                report = BuildReport(qd, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149316))
            {
                ListAndMeasureReport<CostItem3> qd = BuildChainedReport(gc, model.Note);
                report = BuildReport(qd, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149350))
            {
                // The RcjRecord rows from this builder are also used by a later identifier that
                // calls the same method with the same arguments.
                ListAndMeasureReport<RcjRecord> qdrc = BuildGcRcjReport(gc, model.Note);
                report = BuildReport(qdrc, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149390))
            {
                ListAndMeasureReport<CostItem3> qd = BuildGcZhysReport(gc, model.Note);
                report = BuildReport(qd, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149424))
            {
                // This is the only branch producing ClysdjReportRow rows.
                ListAndMeasureReport<ClysdjReportRow> clysdj = BuildClysdjReport(gc, model.Note);
                report = BuildReport(clysdj, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149456))
            {
                // Unlike most branches, the model's note is not passed on; the builder receives a
                // fixed string from the table instead.
                ListAndMeasureReport<RcjRecord> gclqdjsmqj = BuildRcjReportByCode(gc, StringTable.StringLookup.GetString(150846));
                report = BuildReport(gclqdjsmqj, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149498))
            {
                // Same builder as the previous branch, differing only in the fixed table string
                // passed as the code argument.
                ListAndMeasureReport<RcjRecord> gclqdjsmqjCl = BuildRcjReportByCode(gc, StringTable.StringLookup.GetString(150854));
                report = BuildReport(gclqdjsmqjCl, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149540))
            {
                // The third identifier sharing BuildRcjReportByCode; again only the looked-up code
                // string changes.
                ListAndMeasureReport<RcjRecord> gclqdjsmqjRc = BuildRcjReportByCode(gc, StringTable.StringLookup.GetString(150862));
                report = BuildReport(gclqdjsmqjRc, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149586))
            {
                // The extra argument 1 is passed here and in the identical call near the end of
                // the chain, so both identifiers get the same rows.
                ListAndMeasureReport<RcjRecord> rchzJs = BuildRcjReportByFbfx(gc, model.Note, 1);
                report = BuildReport(rchzJs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149624))
            {
                // GcZgjclRecord rows come from two builders, this summary one and the list one in
                // the next branch.
                ListAndMeasureReport<GcZgjclRecord> cl_ysgf = BuildGcSummaryReport(gc, model.Note);
                report = BuildReport(cl_ysgf, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149662))
            {
                ListAndMeasureReport<GcZgjclRecord> jx_ysgf = BuildGcListReport(gc, model.Note);
                report = BuildReport(jx_ysgf, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149704))
            {
                ListAndMeasureReport<CostItem3> rcdww = BuildGcFbfxReport(gc, model.Note);
                report = BuildReport(rcdww, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149746))
            {
                ListAndMeasureReport<CostItem3> zhys = BuildPropertyReport(gc, model.Note);
                report = BuildReport(zhys, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149786))
            {
                // This is the only builder called with the project alone; the model's note is not
                // consulted for this report.
                ListAndMeasureReport<CostItem3> jsmx = BuildGcItemsReport(gc);
                report = BuildReport(jsmx, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149822))
            {
                // BuildQdReport2 is shared by seven identifiers in this chain, so a change to it
                // alters every one of those reports at once.
                ListAndMeasureReport<GclQddj> gclQddjJs = BuildQdReport2(gc, model.Note);
                report = BuildReport(gclQddjJs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149868))
            {
                ListAndMeasureReport<GclQddj> gclQddjJs = BuildQdReport2(gc, model.Note);
                report = BuildReport(gclQddjJs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149922))
            {
                ListAndMeasureReport<CostItem3> clJs = BuildGcChildItemsReport(gc, model.Note);
                report = BuildReport(clJs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149952))
            {
                ListAndMeasureReport<CostItem3> jxJs = BuildZhysFatherReport(gc, model.Note);
                report = BuildReport(jxJs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(149984))
            {
                ListAndMeasureReport<RcjRecord> rcjhzJs = BuildRcjHzListReport(gc, model.Note);
                report = BuildReport(rcjhzJs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150016))
            {
                ListAndMeasureReport<RcjRecord> rcjhzJs1 = BuildRcjHzReport(gc, model.Note);
                report = BuildReport(rcjhzJs1, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150056))
            {
                ListAndMeasureReport<GclQddj> gclQddjJs = BuildQdReport2(gc, model.Note);
                report = BuildReport(gclQddjJs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150106))
            {
                // GclQddj rows here come from BuildQdReport3, a separate builder from the widely
                // shared BuildQdReport2.
                ListAndMeasureReport<GclQddj> project = BuildQdReport3(gc, model.Note);
                report = BuildReport(project, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150142))
            {
                // Gcxmdjgcfx rows come from three builders, this one and the two branches that
                // follow.
                ListAndMeasureReport<Gcxmdjgcfx> gcfxdwhz = BuildGcxmReport(gc, model.Note);
                report = BuildReport(gcfxdwhz, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150182))
            {
                ListAndMeasureReport<Gcxmdjgcfx> gcfxdwhzJxfx = BuildChildItemReport(gc, model.Note);
                report = BuildReport(gcfxdwhzJxfx, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150212))
            {
                ListAndMeasureReport<Gcxmdjgcfx> gcfxdwhzJxfx2 = BuildIndexedItemReport(gc, model.Note);
                report = BuildReport(gcfxdwhzJxfx2, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150242))
            {
                ListAndMeasureReport<GclQddj> gclqdjs = BuildQdReport2(gc, model.Note);
                report = BuildReport(gclqdjs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150284))
            {
                ListAndMeasureReport<GclQddj> gclqdjs = BuildQdReport2(gc, model.Note);
                report = BuildReport(gclqdjs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150326))
            {
                // Another source of GclQddj rows, distinct from both BuildQdReport2 and
                // BuildQdReport3.
                ListAndMeasureReport<GclQddj> gclqdjs11 = BuildZhysListReport(gc, model.Note);
                report = BuildReport(gclqdjs11, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150358))
            {
                ListAndMeasureReport<GclQddj> gclqdjsCl = BuildCostSummaryReport(gc, model.Note);
                report = BuildReport(gclqdjsCl, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150398))
            {
                // Repeats the BuildJjcxReport call from earlier in the chain, so this identifier
                // gets the same rows as that one.
                ListAndMeasureReport<CostItem3> gclqdjsJx = BuildJjcxReport(gc, model.Note);
                report = BuildReport(gclqdjsJx, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150448))
            {
                ListAndMeasureReport<RcjRecord> gclqdjsRc = BuildGcRcjReport(gc, model.Note);
                report = BuildReport(gclqdjsRc, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150482))
            {
                ListAndMeasureReport<CostItem3> zhys = BuildPropertyReport(gc, model.Note);
                report = BuildReport(zhys, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150514))
            {
                // This is the only branch calling BuildItemReport.
                ListAndMeasureReport<CostItem3> jwsdlgzz = BuildItemReport(gc, model.Note);
                report = BuildReport(jwsdlgzz, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150552))
            {
                ListAndMeasureReport<CostItem3> clJs = BuildGcChildItemsReport(gc, model.Note);
                report = BuildReport(clJs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150586))
            {
                ListAndMeasureReport<RcjRecord> rchzJs = BuildRcjReportByFbfx(gc, model.Note, 1);
                report = BuildReport(rchzJs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150616))
            {
                ListAndMeasureReport<RcjRecord> rcjhzJs = BuildRcjHzListReport(gc, model.Note);
                report = BuildReport(rcjhzJs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150648))
            {
                ListAndMeasureReport<RcjRecord> rcjhzsjbgzx = BuildRcjHzReport(gc, model.Note);
                report = BuildReport(rcjhzsjbgzx, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150688))
            {
                ListAndMeasureReport<CostItem3> rcdww = BuildGcFbfxReport(gc, model.Note);
                report = BuildReport(rcdww, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150722))
            {
                ListAndMeasureReport<GclQddj> gclqdjs = BuildQdReport2(gc, model.Note);
                report = BuildReport(gclqdjs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150768))
            {
                ListAndMeasureReport<GclQddj> gclqdjs = BuildQdReport2(gc, model.Note);
                report = BuildReport(gclqdjs, model, "", 3);
            }
            else if (reportGuid == StringTable.StringLookup.GetString(150806))
            {
                // The last branch, and the only caller of BuildJjflReport; an identifier that
                // fails this test leaves the report from the start of the method in place.
                ListAndMeasureReport<CostItem3> zhys71 = BuildJjflReport(gc, model.Note);
                report = BuildReport(zhys71, model, "", 3);
            }
            // The result is either the report BuildReport made for the matched branch or the empty
            // report created at the top.
            return report;
        }
    }
}
