/*
 * Holds the working state for building a Stimulsoft report, including hashtables and lists for the
 * template, columns and titles, plus the project data and report view passed to one constructor.
 * Two static helpers deal with a precision value stored inside a source name that contains "|".
 * GetAccuracy reads that value out, and GetSourceNameFormat writes a replacement into the same
 * span. A static property wraps a design object that every instance shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using Newtonsoft.Json;
using JsonConvert = Newtonsoft.Json.JsonConvert;
using BeldeDor.WPF.ZaoJia.Models;
using Stimulsoft.Report.Components;
using Stimulsoft.Report;
using BeldeDor.WPF.ZaoJia.Views;
using Stimulsoft.Report.Viewer;
using DataAccess;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportData : IReportBuilder<StiReport>
    {
        /// <summary>
        /// Static, so a value set through g_businessObject_Design is seen by every ReportData
        /// instance.
        /// </summary>
        private static object businessObjectDesign;

        /// <summary>
        /// 对象
        /// </summary>
        public static object g_businessObject_Design
        {
            get { return businessObjectDesign; }
            set { businessObjectDesign = value; }
        }


        public Hashtable _templateHashtable;
        public Hashtable _columnHashtable;
        public IList<Hashtable> _columnList;
        public IList<Hashtable> _titleList;
        /// <summary>
        /// Static and created once, so every instance reads and appends to the same list.
        /// </summary>
        public static List<ReportExcelInfo> G_ListReportExcelInfo = new List<ReportExcelInfo>();

        private object designState;
        private XmProject_Data projectData;
        private ReportView reportView;
        private bool ZeroAmounts;

        private object GetDesignState()
        {
            return designState;
        }

        private void SetDesignState(object value)
        {
            designState = value;
        }

        #region Constructor
        public ReportData(XmProject_Data xmProject_Data, ReportView _reportView)
        {
            // All four collections start empty rather than null, so callers can add entries
            // straight away.
            _templateHashtable = new Hashtable();
            _columnHashtable = new Hashtable();
            _columnList = new List<Hashtable>();
            _titleList = new List<Hashtable>();
            
            ZeroAmounts = false;
            projectData = xmProject_Data;
            reportView = _reportView;
        }
        /// <summary>
        /// 获取精度(v1[3])
        /// </summary>
        public static string GetAccuracy(string strSourceName)
        {
            // Returned unchanged as an empty string when the name has no "|".
            string outfalg = "";
            if (strSourceName.Contains("|"))
            {
                int Startflag = strSourceName.IndexOf("v1[");
                int EndFlag = strSourceName.IndexOf("]");
                // The value runs from 12 characters past the start of "v1[" up to the first "]";
                // for example, with "v1[" at index 2 and "]" at index 16, it reads the 2
                // characters at 14 and 15.
                outfalg = strSourceName.Substring(Startflag + 12, EndFlag - Startflag - 12);
            }
            return outfalg;
        }

        public static string GetSourceNameFormat(string strsource, string Accuracy)
        {
            if (!strsource.Contains("|"))
            {
                return strsource;
            }
            else
            {
                // This searches for the first "[" of any kind, not specifically "v1[".
                int Startflag = strsource.IndexOf("[",StringComparison.Ordinal);
                int EndFlag = strsource.IndexOf("]", StringComparison.Ordinal);
                // Keeps everything up to 10 characters past the first "[", which must line up with
                // the 12-character offset GetAccuracy reads from "v1[".
                string outSourcestr = strsource.Substring(0, Startflag + 10);
                // The kept tail starts at the first "]" itself, so the closing bracket and
                // everything after it survive.
                string outSourceEnd = strsource.Substring(EndFlag, strsource.Length - EndFlag);
                return outSourcestr + Accuracy + outSourceEnd;
            }
        }

        /// <summary>
        /// This constructor leaves projectData and reportView null.
        /// </summary>
        public ReportData()
        {
            _templateHashtable = new Hashtable();
            _columnHashtable = new Hashtable();
            _columnList = new List<Hashtable>();
            _titleList = new List<Hashtable>();
            
            ZeroAmounts = false;
        }
        #endregion

      
    }
}
