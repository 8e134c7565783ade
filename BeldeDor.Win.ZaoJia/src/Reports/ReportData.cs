/*
 * Keeps state for a Stimulsoft report: static tables and counters that every ReportData instance
 * shares, plus the project data and report form that each instance receives.
 */
using System.Collections;
using System.Collections.Generic;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.Win.ZaoJiaSJ.Models;
using Stimulsoft.Report;

namespace BeldeDor.Win.ZaoJia.Reports {
    public partial class ReportData : ReportDataBase<StiReport> {
        /// <summary>
        /// These static fields belong to the type, so any value set here is seen by every instance.
        /// </summary>
        public static Hashtable m_templateHashtable;
        public static Hashtable m_columnHashtable;
        public static IList<Hashtable> m_columnList;
        public static IList<Hashtable> m_titleList;
        public static Dictionary<string, ReportExcelInfo> m_dicReportExcelInfo;
        public static bool m_bolSetStartPage;
        public static int m_intStartPage;
        public static int m_intSumPage;
        private XmProject_Data xmProject_Data;
        private frmReportForm _reportView;
        public static bool m_bolPlCreat;

        /// <summary>
        /// Only stores both arguments; the static fields keep their current values, which start as
        /// null, false or zero.
        /// </summary>
        public ReportData(XmProject_Data xmProject_Data, frmReportForm _reportView) {
            this.xmProject_Data = xmProject_Data;
            this._reportView = _reportView;

        }

    }
}
