using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    // The report data rows that the report builders (ReportData, ReportDataComplex) fill and hand to the report
    // templates, with the members the builders set and the templates read.

    /// <summary>The bill and measure-item report of a unit project: rows of T with the project header (the models' ReportBase).</summary>
    public class ListAndMeasureReport<T> : ReportBase<T>
    {
    }

    /// <summary>A bill item row of the unit-price analysis report, with its rates and quota lines.</summary>
    public class GclQddj
    {
        /// <summary>
        /// The row computes nothing itself. A column a builder leaves unset stays 0, and a text
        /// column stays null.
        /// </summary>
        public string Xh { get; set; }
        public string Bm { get; set; }
        public string Bh { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public string Xm { get; set; }
        public string Xmh { get; set; }
        public string Sm { get; set; }
        public string Fxgcsm { get; set; }
        public string Zcdw { get; set; }
        public decimal Sl { get; set; }
        public decimal Gcl { get; set; }
        public decimal Zhdj { get; set; }
        public decimal Zhf { get; set; }
        public decimal Zhfl { get; set; }
        public decimal Zhffl { get; set; }
        public decimal Hj { get; set; }
        public decimal Dj { get; set; }
        public decimal Fxdj { get; set; }
        public decimal Rg { get; set; }
        public decimal Rgdj { get; set; }
        public decimal Rgje { get; set; }
        public decimal Rgf { get; set; }
        public decimal Rggr { get; set; }
        public decimal Cl { get; set; }
        public decimal Clje { get; set; }
        public decimal Clf { get; set; }
        public decimal Jx { get; set; }
        public decimal Jxf { get; set; }
        public decimal Jxsyf { get; set; }
        public decimal Zcf { get; set; }
        public decimal Zcdj { get; set; }
        public decimal Zchl { get; set; }
        public decimal Fcf { get; set; }
        public decimal Txf { get; set; }
        public decimal Glf { get; set; }
        public decimal Gljhj { get; set; }
        public decimal Lr { get; set; }
        public decimal Qt { get; set; }
        public decimal Rcjhj { get; set; }
        public decimal Sj { get; set; }
        public decimal Zjf { get; set; }
    }

    /// <summary>A resource line under a bill item (code, name, unit, price, quantities and amounts per quota column).</summary>
    public class Qddexxc
    {
        /// <summary>
        /// De1, Sl1 and Je1 belong to quota column 1, and so on up to column 4. The unsuffixed Dj,
        /// Sl and Je stand apart from the four columns.
        /// </summary>
        public string Dh { get; set; }
        public string Gljmc { get; set; }
        public string Dw { get; set; }
        public decimal Dj { get; set; }
        public decimal Sl { get; set; }
        public decimal Je { get; set; }
        public decimal De1 { get; set; }
        public decimal De2 { get; set; }
        public decimal De3 { get; set; }
        public decimal De4 { get; set; }
        public decimal Sl1 { get; set; }
        public decimal Sl2 { get; set; }
        public decimal Sl3 { get; set; }
        public decimal Sl4 { get; set; }
        public decimal Je1 { get; set; }
        public decimal Je2 { get; set; }
        public decimal Je3 { get; set; }
        public decimal Je4 { get; set; }
    }

    /// <summary>The fee columns of one row of the quota fee reports (per quota column 1-4 and their totals).</summary>
    public class Defy
    {
        /// <summary>
        /// Def1_1 to Def4_6 form four groups of six. The first digit follows the quota column
        /// numbering of the row that holds this Defy.
        /// </summary>
        public decimal Def1_1 { get; set; }
        public decimal Def1_2 { get; set; }
        public decimal Def1_3 { get; set; }
        public decimal Def1_4 { get; set; }
        public decimal Def1_5 { get; set; }
        public decimal Def1_6 { get; set; }
        public decimal Def2_1 { get; set; }
        public decimal Def2_2 { get; set; }
        public decimal Def2_3 { get; set; }
        public decimal Def2_4 { get; set; }
        public decimal Def2_5 { get; set; }
        public decimal Def2_6 { get; set; }
        public decimal Def3_1 { get; set; }
        public decimal Def3_2 { get; set; }
        public decimal Def3_3 { get; set; }
        public decimal Def3_4 { get; set; }
        public decimal Def3_5 { get; set; }
        public decimal Def3_6 { get; set; }
        public decimal Def4_1 { get; set; }
        public decimal Def4_2 { get; set; }
        public decimal Def4_3 { get; set; }
        public decimal Def4_4 { get; set; }
        public decimal Def4_5 { get; set; }
        public decimal Def4_6 { get; set; }
        /// <summary>
        /// Fields ending in 1 to 4 follow the same column numbering. No total here is computed from
        /// its columns, so a builder must set each one.
        /// </summary>
        public decimal Dwdj { get; set; }
        public decimal Dwdj1 { get; set; }
        public decimal Dwdj2 { get; set; }
        public decimal Dwdj3 { get; set; }
        public decimal Dwdj4 { get; set; }
        public decimal Fzscf { get; set; }
        public decimal Fzscf1 { get; set; }
        public decimal Fzscf2 { get; set; }
        public decimal Fzscf3 { get; set; }
        public decimal Fzscffl1 { get; set; }
        public decimal Fzscffl2 { get; set; }
        public decimal Fzscffl3 { get; set; }
        public decimal Gf { get; set; }
        public decimal Gf1 { get; set; }
        public decimal Gf2 { get; set; }
        public decimal Gf3 { get; set; }
        public decimal Gf4 { get; set; }
        public decimal Gffl1 { get; set; }
        public decimal Gffl2 { get; set; }
        public decimal Gffl3 { get; set; }
        public decimal Gffl4 { get; set; }
        public decimal Gfhj { get; set; }
        public decimal Gyf { get; set; }
        public decimal Gyf1 { get; set; }
        public decimal Gyf2 { get; set; }
        public decimal Gyf3 { get; set; }
        public decimal Gyffl1 { get; set; }
        public decimal Gyffl2 { get; set; }
        public decimal Gyffl3 { get; set; }
        public decimal Hj { get; set; }
        public decimal Hj1 { get; set; }
        public decimal Hj2 { get; set; }
        public decimal Hj3 { get; set; }
        public decimal Hj4 { get; set; }
        public decimal Hjzh { get; set; }
        public decimal Jzazgcf { get; set; }
        public decimal Jzazgcf1 { get; set; }
        public decimal Jzazgcf2 { get; set; }
        public decimal Jzazgcf3 { get; set; }
        public decimal Jzazgcf4 { get; set; }
        public decimal Lr { get; set; }
        public decimal Lr1 { get; set; }
        public decimal Lr2 { get; set; }
        public decimal Lr3 { get; set; }
        public decimal Lr4 { get; set; }
        public decimal Lrf2 { get; set; }
        public decimal Lrf3 { get; set; }
        public decimal Lrf4 { get; set; }
        public decimal Lrfl { get; set; }
        public decimal Lrhj { get; set; }
        public decimal Qddj { get; set; }
        public decimal Qgf { get; set; }
        public decimal Qgf1 { get; set; }
        public decimal Qgf2 { get; set; }
        public decimal Qgf3 { get; set; }
        public decimal Qgf4 { get; set; }
        public decimal Qgffl1 { get; set; }
        public decimal Qgffl2 { get; set; }
        public decimal Qgffl3 { get; set; }
        public decimal Qgffl4 { get; set; }
        public decimal Qgfhj { get; set; }
        public decimal Qtgcf1 { get; set; }
        public decimal Qtgcf1_1 { get; set; }
        public decimal Qtgcf1_2 { get; set; }
        public decimal Qtgcf2 { get; set; }
        public decimal Qtgcf2_1 { get; set; }
        public decimal Qtgcf2_2 { get; set; }
        public decimal Qtgcf3_1 { get; set; }
        public decimal Qtgcf3_2 { get; set; }
        public decimal Qtgcf4_1 { get; set; }
        public decimal Qtgcf4_2 { get; set; }
        public decimal Qtgcffl1_1 { get; set; }
        public decimal Qtgcffl1_2 { get; set; }
        public decimal Qtgcffl2_1 { get; set; }
        public decimal Qtgcffl2_2 { get; set; }
        public decimal Qtgcffl3_1 { get; set; }
        public decimal Qtgcffl3_2 { get; set; }
        public decimal Qtgcffl4_1 { get; set; }
        public decimal Qtgcffl4_2 { get; set; }
        public decimal Qtgcfhj1 { get; set; }
        public decimal Qtgcfhj2 { get; set; }
        public decimal Sj { get; set; }
        public decimal Sj1 { get; set; }
        public decimal Sj2 { get; set; }
        public decimal Sj3 { get; set; }
        public decimal Sj4 { get; set; }
        public decimal Sjfl1 { get; set; }
        public decimal Sjfl2 { get; set; }
        public decimal Sjfl3 { get; set; }
        public decimal Sjfl4 { get; set; }
        public decimal Sjhj { get; set; }
        public decimal Zjf { get; set; }
        public decimal Zjf1 { get; set; }
        public decimal Zjf2 { get; set; }
        public decimal Zjf3 { get; set; }
        public decimal Zjf4 { get; set; }
    }

    /// <summary>A bill item with up to four quota columns and their fee lines.</summary>
    public class FeatureRecord
    {
        /// <summary>
        /// Gcm, Gcxm, Debh, Dedw and Gcsl each come in 1 to 4, one per quota column. A column that
        /// is not filled keeps null or 0.
        /// </summary>
        public string Qdbh { get; set; }
        public string Qdmc { get; set; }
        public string Qddw { get; set; }
        public string Dw { get; set; }
        public string Gcm1 { get; set; }
        public string Gcm2 { get; set; }
        public string Gcm3 { get; set; }
        public string Gcm4 { get; set; }
        public string Gcxm1 { get; set; }
        public string Gcxm2 { get; set; }
        public string Gcxm3 { get; set; }
        public string Gcxm4 { get; set; }
        public string Debh1 { get; set; }
        public string Debh2 { get; set; }
        public string Debh3 { get; set; }
        public string Debh4 { get; set; }
        public string Dedw1 { get; set; }
        public string Dedw2 { get; set; }
        public string Dedw3 { get; set; }
        public string Dedw4 { get; set; }
        public decimal Qdsl { get; set; }
        public decimal Qddj { get; set; }
        public decimal Gcsl1 { get; set; }
        public decimal Gcsl2 { get; set; }
        public decimal Gcsl3 { get; set; }
        public decimal Gcsl4 { get; set; }
        public decimal Rgf { get; set; }
        public decimal Clf { get; set; }
        public decimal Jxf { get; set; }
        public decimal Zjf { get; set; }
        public decimal Zjgcf { get; set; }
        /// <summary>
        /// Defylst is not created with the row, so it stays null until a builder assigns one.
        /// Qddexx starts as an empty list.
        /// </summary>
        public Defy Defylst { get; set; }
        public List<Qddexxc> Qddexx { get; set; } = new List<Qddexxc>();
    }

    /// <summary>A main material with up to three quota columns and their fee lines.</summary>
    public class Zccldjjs
    {
        public string Clmc { get; set; }
        public string Cldw { get; set; }
        /// <summary>
        /// Same column scheme as FeatureRecord, but only for columns 1 to 3.
        /// </summary>
        public string Gcm1 { get; set; }
        public string Gcm2 { get; set; }
        public string Gcm3 { get; set; }
        public string Gcxm1 { get; set; }
        public string Gcxm2 { get; set; }
        public string Gcxm3 { get; set; }
        public string Debh1 { get; set; }
        public string Debh2 { get; set; }
        public string Debh3 { get; set; }
        public string Dedw1 { get; set; }
        public string Dedw2 { get; set; }
        public string Dedw3 { get; set; }
        public decimal Cldj { get; set; }
        public decimal Clsl { get; set; }
        public decimal Gcsl1 { get; set; }
        public decimal Gcsl2 { get; set; }
        public decimal Gcsl3 { get; set; }
        /// <summary>
        /// Stays null until a builder assigns it, as in FeatureRecord.
        /// </summary>
        public Defy Defylst { get; set; }
        public List<Qddexxc> Qddexx { get; set; } = new List<Qddexxc>();
    }

    /// <summary>A cost row of the unit project summary reports.</summary>
    public class ReportRow
    {
        public string Xh { get; set; }
        public string Bh { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public decimal Gcl { get; set; }
        public decimal Dj { get; set; }
        public decimal Hj { get; set; }
        public decimal Rgf { get; set; }
        public decimal Clf { get; set; }
        public decimal Jxf { get; set; }
        public decimal Zjf { get; set; }
        public decimal Sbf { get; set; }
        public decimal Desbf { get; set; }
        public decimal Dezjf { get; set; }
        public decimal Jjf { get; set; }
        public decimal Zjgcf { get; set; }
        public decimal Qtgcf { get; set; }
        public decimal Gf { get; set; }
        public decimal Lr { get; set; }
        public decimal Sj { get; set; }
    }

    /// <summary>A bill item row of the comprehensive unit price analysis, with its resource lines.</summary>
    public class CostReportRow
    {
        public string Bh { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public string Mc1 { get; set; }
        public string Mc2 { get; set; }
        public string Mc3 { get; set; }
        public string Mc4 { get; set; }
        public string Mc5 { get; set; }
        public string Sldw1 { get; set; }
        public string Sldw2 { get; set; }
        public string Sldw3 { get; set; }
        /// <summary>
        /// Je is text, unlike the decimal Je1 to Je5.
        /// </summary>
        public string Je { get; set; }
        public decimal Sl { get; set; }
        public decimal Dj { get; set; }
        public decimal Hj { get; set; }
        public decimal Zhdj { get; set; }
        public decimal Zhhj { get; set; }
        public decimal Glf { get; set; }
        public decimal Lr { get; set; }
        public decimal Gf { get; set; }
        public decimal Sj { get; set; }
        public decimal Zjf { get; set; }
        public decimal Zjgcf { get; set; }
        public decimal Jagcf { get; set; }
        public decimal Qtgc1 { get; set; }
        public decimal Qtgc2 { get; set; }
        public decimal Tzfy { get; set; }
        public decimal Je1 { get; set; }
        public decimal Je2 { get; set; }
        public decimal Je3 { get; set; }
        public decimal Je4 { get; set; }
        public decimal Je5 { get; set; }
        /// <summary>
        /// Starts empty, so a row without resource lines still gives a template a list to iterate.
        /// </summary>
        public List<CostSubItem> Qdxrcj { get; set; } = new List<CostSubItem>();
        public int Ysid { get; set; }
        public string Tz { get; set; }
    }

    /// <summary>A resource line of a comprehensive unit price analysis row.</summary>
    public class CostSubItem
    {
        public string Dh { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public int Rcjlb { get; set; }
        public decimal Sl { get; set; }
        public decimal Dj { get; set; }
        public decimal Hj { get; set; }
    }

    /// <summary>The supplementary quota sheet: project lines and unit project lines.</summary>
    public class Zjwjbcde
    {
        /// <summary>
        /// Both lists start empty.
        /// </summary>
        public List<Zjwjbcdexx> Xmxx { get; set; } = new List<Zjwjbcdexx>();
        public List<Zjwjbcdexx> Dwgcxx { get; set; } = new List<Zjwjbcdexx>();
    }

    /// <summary>A name/value line of the supplementary quota sheet.</summary>
    public class Zjwjbcdexx
    {
        public string Mc { get; set; }
        public string Csz { get; set; }
    }

    /// <summary>A bill section with its lines and subtotal.</summary>
    public class BillSection
    {
        public string Zmh { get; set; }
        public string Mc { get; set; }
        public string HjMc { get; set; }
        /// <summary>
        /// Hj is a plain property and is not summed from Qdzmlist, so the builder must keep it in
        /// step with the lines.
        /// </summary>
        public decimal Hj { get; set; }
        public List<BillLine> Qdzmlist { get; set; } = new List<BillLine>();
    }

    /// <summary>A bill line of a bill section.</summary>
    public class BillLine
    {
        public string Zmh { get; set; }
        public string Mc { get; set; }
        public string Qdtz { get; set; }
        public string Dw { get; set; }
        public decimal Sl { get; set; }
        public decimal Dj { get; set; }
        public decimal Hj { get; set; }
    }

    /// <summary>A bid summary sheet with up to ten column captions.</summary>
    public class QbdTbhz
    {
        public string Mc1 { get; set; }
        public string Mc2 { get; set; }
        public string Mc3 { get; set; }
        public string Mc4 { get; set; }
        public string Mc5 { get; set; }
        public string Mc6 { get; set; }
        public string Mc7 { get; set; }
        public string Mc8 { get; set; }
        public string Mc9 { get; set; }
        public string Mc10 { get; set; }
        /// <summary>
        /// All three lists start empty.
        /// </summary>
        public List<Qbdgclqdxx> QbdgclqdXx { get; set; } = new List<Qbdgclqdxx>();
        public List<ItemRecord> Rcjxx { get; set; } = new List<ItemRecord>();
        public List<ItemRecord> Qbdrcjxx { get; set; } = new List<ItemRecord>();
    }

    /// <summary>A bill quantity line of the bid summary sheet.</summary>
    public class Qbdgclqdxx
    {
        public string Code { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public string Xc { get; set; }
        public decimal Zsl { get; set; }
        public decimal Dwje1 { get; set; }
        public decimal Dwje2 { get; set; }
        public decimal Dwje3 { get; set; }
        public decimal Dwje4 { get; set; }
        public decimal Dwje5 { get; set; }
        public decimal Dwje6 { get; set; }
        /// <summary>
        /// Hj is set by a builder; nothing here derives it from Dwje1 to Dwje6.
        /// </summary>
        public decimal Hj { get; set; }
        public decimal Jsjjzb { get; set; }
        public decimal Fybl { get; set; }
    }

    /// <summary>A resource line with quantities per column (up to nine).</summary>
    public class ItemRecord
    {
        public string Xh { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public string Xc { get; set; }
        public int RcjLb { get; set; }
        public decimal Dj { get; set; }
        public decimal Zsl { get; set; }
        /// <summary>
        /// The quantity columns run from Sl1 to Sl10, with Sl10 declared last. The amount columns
        /// start at Dwje2.
        /// </summary>
        public decimal Sl1 { get; set; }
        public decimal Sl2 { get; set; }
        public decimal Sl3 { get; set; }
        public decimal Sl4 { get; set; }
        public decimal Sl5 { get; set; }
        public decimal Sl6 { get; set; }
        public decimal Sl7 { get; set; }
        public decimal Sl8 { get; set; }
        public decimal Sl9 { get; set; }
        public decimal Dwje2 { get; set; }
        public decimal Dwje3 { get; set; }
        public decimal Dwje4 { get; set; }
        public decimal Dwje5 { get; set; }
        public decimal Dwje6 { get; set; }
        public decimal Hj { get; set; }
        public decimal Jsjjzb { get; set; }
        public decimal Fybl { get; set; }
        public decimal Sl10 { get; set; }
    }

    /// <summary>The main items sheet with up to six column captions.</summary>
    public class Gbdzyxm
    {
        public string Mc1 { get; set; }
        public string Mc2 { get; set; }
        public string Mc3 { get; set; }
        public string Mc4 { get; set; }
        public string Mc5 { get; set; }
        public string Mc6 { get; set; }
        /// <summary>
        /// Both lists start empty.
        /// </summary>
        public List<GbdzyxmQdxx> Qdxx { get; set; } = new List<GbdzyxmQdxx>();
        public List<GbdzyxmQdxx> Rcjxx { get; set; } = new List<GbdzyxmQdxx>();
    }

    /// <summary>A line of the main items sheet with quantities and prices per column.</summary>
    public class GbdzyxmQdxx
    {
        public string Bh { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public decimal Sl1 { get; set; }
        public decimal Sl2 { get; set; }
        public decimal Sl3 { get; set; }
        public decimal Sl4 { get; set; }
        public decimal Sl5 { get; set; }
        public decimal Sl6 { get; set; }
        /// <summary>
        /// Slhj and Djhj are plain properties and are not computed from the numbered columns, so a
        /// builder must keep them in step.
        /// </summary>
        public decimal Slhj { get; set; }
        public decimal Dj1 { get; set; }
        public decimal Dj2 { get; set; }
        public decimal Dj3 { get; set; }
        public decimal Dj4 { get; set; }
        public decimal Dj5 { get; set; }
        public decimal Dj6 { get; set; }
        public decimal Djhj { get; set; }
    }

    /// <summary>A material transport price row.</summary>
    public class ClysdjReportRow
    {
        public string Xh { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public string Jss { get; set; }
        public string Ghdd { get; set; }
        public decimal Yj { get; set; }
        public decimal Dwmz { get; set; }
        public string Fsbzjl { get; set; }
        public decimal Dwyf { get; set; }
        public decimal Ysdj { get; set; }
        public decimal Cgbgfl { get; set; }
        /// <summary>
        /// Each amount is stored as it is set; pairs such as Cgbgfl and Cgbgje are not linked by
        /// this row.
        /// </summary>
        public decimal Cgbgje { get; set; }
        public decimal Ysshfl { get; set; }
        public decimal Ysshje { get; set; }
        public decimal Yjyfhj { get; set; }
    }

    /// <summary>An equipment calculation row.</summary>
    public class Sbjsxx
    {
        public string Dh { get; set; }
        public string Mc { get; set; }
        public string Gg { get; set; }
        public string Dw { get; set; }
        public decimal Sl { get; set; }
        public decimal Dj { get; set; }
        public decimal Jj { get; set; }
        public decimal Sbf { get; set; }
        public decimal Desbf { get; set; }
        public decimal Sbgzf { get; set; }
        public decimal DeSbgzf { get; set; }
        public decimal Sj { get; set; }
    }

    /// <summary>A two-part sheet with up to eight column captions.</summary>
    public class ReportSheet
    {
        public string Mc1 { get; set; }
        public string Mc2 { get; set; }
        public string Mc3 { get; set; }
        public string Mc4 { get; set; }
        public string Mc5 { get; set; }
        public string Mc6 { get; set; }
        public string Mc7 { get; set; }
        public string Mc8 { get; set; }
        /// <summary>
        /// Both halves start empty.
        /// </summary>
        public List<SummaryRow> QbdgclqdXx1 { get; set; } = new List<SummaryRow>();
        public List<SummaryRow> QbdgclqdXx2 { get; set; } = new List<SummaryRow>();
    }

    /// <summary>A unit price analysis row with its quota lines.</summary>
    public class Gcdjfxb
    {
        public string Xmh { get; set; }
        public string Xmmc { get; set; }
        public string Dw { get; set; }
        public decimal Sl { get; set; }
        public decimal Dj { get; set; }
        public decimal Txf { get; set; }
        /// <summary>
        /// Starts empty.
        /// </summary>
        public List<Demxlist> DemxLst { get; set; } = new List<Demxlist>();
    }

    /// <summary>A quota line of a unit price analysis row.</summary>
    public class Demxlist
    {
        public string Bh { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public decimal Sl { get; set; }
        public decimal Fl { get; set; }
        public decimal Zhdj { get; set; }
        public decimal Zhhj { get; set; }
        public decimal Zhf { get; set; }
        public decimal Rgf { get; set; }
        public decimal Clf { get; set; }
        public decimal Jxf { get; set; }
        public decimal Rcjhj { get; set; }
    }

    /// <summary>A main item with its resource usage lines.</summary>
    public class Zygljyl
    {
        public string Mc { get; set; }
        public string Dw { get; set; }
        /// <summary>
        /// Starts empty.
        /// </summary>
        public List<QdyrcjList> Qdyrcjlist { get; set; } = new List<QdyrcjList>();
    }

    /// <summary>A resource usage line of a main item.</summary>
    public class QdyrcjList
    {
        public string Bh { get; set; }
        public string Mc { get; set; }
        public decimal Yl { get; set; }
        public decimal Sl { get; set; }
        public decimal De { get; set; }
    }

    /// <summary>The machine cost sheet: the captions of its fuel and labour columns and its machine rows.</summary>
    public class JxcalList
    {
        /// <summary>
        /// Tzxx is a decimal, while the other members of this sheet are text captions.
        /// </summary>
        public decimal Tzxx { get; set; }
        public string Jxg { get; set; }
        public string Mei { get; set; }
        public string Dian { get; set; }
        public string Trq { get; set; }
        public string MeiQi { get; set; }
        public string Cy { get; set; }
        public string Qy { get; set; }
        public string Zy { get; set; }
        public string Muchai { get; set; }
        public string Shui { get; set; }
        /// <summary>
        /// Starts empty.
        /// </summary>
        public List<Jxxx> jxcallist { get; set; } = new List<Jxxx>();
    }

    /// <summary>A machine row of the machine cost sheet.</summary>
    public class Jxxx
    {
        public string Xh { get; set; }
        public string Bh { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public decimal Tzz { get; set; }
        /// <summary>
        /// Each caption of JxcalList pairs with a quantity and a fee column here, such as Mei with
        /// Meisl and Meif. Jxg is text there and a decimal here.
        /// </summary>
        public decimal Jxg { get; set; }
        public decimal Bbfy { get; set; }
        public decimal Ylfjccs { get; set; }
        public decimal Tbdj { get; set; }
        public decimal Kbfhj { get; set; }
        public decimal Jxgsl { get; set; }
        public decimal Meisl { get; set; }
        public decimal Meif { get; set; }
        public decimal Diansl { get; set; }
        public decimal Dianf { get; set; }
        public decimal TrqSl { get; set; }
        public decimal Trqf { get; set; }
        public decimal MeiQiSl { get; set; }
        public decimal MeiQif { get; set; }
        public decimal Cysl { get; set; }
        public decimal Cyf { get; set; }
        public decimal Qysl { get; set; }
        public decimal Qyf { get; set; }
        public decimal Zysl { get; set; }
        public decimal Zyf { get; set; }
        public decimal Muchaisl { get; set; }
        public decimal Muchaif { get; set; }
        public decimal Shuisl { get; set; }
        public decimal Shuif { get; set; }
    }

    /// <summary>The auxiliary resources sheet with up to eight column captions.</summary>
    public class FzrcjDwSl
    {
        public string Mc1 { get; set; }
        public string Mc2 { get; set; }
        public string Mc3 { get; set; }
        public string Mc4 { get; set; }
        public string Mc5 { get; set; }
        public string Mc6 { get; set; }
        public string Mc7 { get; set; }
        public string Mc8 { get; set; }
        /// <summary>
        /// Starts empty.
        /// </summary>
        public List<Fzscrcjxx> Fzscrcjxx { get; set; } = new List<Fzscrcjxx>();
    }

    /// <summary>An auxiliary resource line with quantities per column.</summary>
    public class Fzscrcjxx
    {
        /// <summary>
        /// Xh is an int here, while the other rows keep Xh as text.
        /// </summary>
        public int Xh { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public decimal Sl1 { get; set; }
        public decimal Sl2 { get; set; }
        public decimal Sl3 { get; set; }
        public decimal Sl4 { get; set; }
        public decimal Sl5 { get; set; }
        public decimal Sl6 { get; set; }
        public decimal Sl7 { get; set; }
        public decimal Sl8 { get; set; }
    }

    /// <summary>A page of unit projects (the reports print a fixed number of unit projects side by side).</summary>
    public class XmDwgcChaifen
    {
        /// <summary>
        /// Starts empty. How many unit projects go on one page is not set here.
        /// </summary>
        public List<ZaoJia_Property> Children { get; set; } = new List<ZaoJia_Property>();
    }

    /// <summary>A bill item and the quota lines printed under it.</summary>
    public class QdZmChaifen
    {
        /// <summary>
        /// Qd stays null until a builder sets it, and Children starts empty.
        /// </summary>
        public ZaoJia_GC_Zhys Qd { get; set; }
        public List<ZaoJia_GC_Zhys> Children { get; set; } = new List<ZaoJia_GC_Zhys>();
    }

    /// <summary>A group of budget rows printed together.</summary>
    public class ZhysQdChaifen
    {
        /// <summary>
        /// Starts empty.
        /// </summary>
        public List<ZaoJia_GC_Zhys> Children { get; set; } = new List<ZaoJia_GC_Zhys>();
    }
}
