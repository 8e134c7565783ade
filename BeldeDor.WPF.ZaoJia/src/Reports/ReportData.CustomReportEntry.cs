/*
 * Builds report data for the Stimulsoft report engine. ReportZdyData picks a builder from the
 * report GUID and the form name, then uses reflection on the designer state to fill in its first
 * RptGcInfo entry. It changes mModel.ReportGuid while it runs and puts it back in finally.
 * BuildQdReport and BuildJjcxReport each return a ListAndMeasureReport whose header rows take the
 * project name from projectData.gGcList[0], which must hold at least one entry. BuildQdReport also
 * reads the shared ZeroAmounts flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Stimulsoft.Report;
using System.Data;
using System.Reflection;
using BeldeDor.WPF.ZaoJia.Models.Report;
using BeldeDor.WPF.ZaoJia.Models;
using System.Collections.ObjectModel;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportData : DataAccess.IReportBuilder<StiReport>
    {
        #region 
        /// <summary>
        /// Returns a new, empty StiReport when the GUID does not start with "System" and FormName
        /// is not "fbfx". The designer-state patch below still runs in that case.
        /// </summary>
        public StiReport ReportZdyData(ZaoJia_Property Property, ReportModel mModel)
        {
            StiReport rpt = new StiReport();
            // The caller's GUID is saved here so the finally block can restore it on every exit
            // path, including the early return and any exception.
            string strGid=mModel.ReportGuid;
            try
            {
                // With no '@', Split gives one element and the GUID stays as it is. For
                // "abc@System1", gids[1] is "System1", which is then routed to ReportZdy_SysData.
                // With more than one '@', only the second part is used.
                string[] gids= mModel.ReportGuid.Split('@');
                if (gids.Count() > 1)
                    mModel.ReportGuid = gids[1];
                // The check runs on the GUID after the prefix is stripped. The early return skips
                // the designer-state patch, but finally still restores the GUID.
                if (mModel.ReportGuid.StartsWith("System"))
                {
                    rpt= ReportZdy_SysData(Property, mModel);
                    return rpt;
                }
                switch (mModel.FormName.ToLower())
                {
                    case "fbfx":
                        rpt = ReportZbData(Property, mModel);  //单位工程总表
                        break;
                }
                if (GetDesignState() != null)
                {
                    // The RptGC property is found by name through reflection. If it does not
                    // exist, or its value is not a List<RptGcInfo>, or the list is empty, nothing
                    // is patched.
                    System.Type t = GetDesignState().GetType();
                    PropertyInfo p_RptGc = t.GetProperty("RptGC");
                    if (p_RptGc != null) {
                        var  lstRptGc = p_RptGc.GetValue(GetDesignState(), null) as System.Collections.Generic.List<RptGcInfo>;
                        if (lstRptGc!=null && lstRptGc.Any() )
                        {
                            // Only the first RptGcInfo is updated. Its Dxgcmc is filled only when
                            // Property.Lb is 3, so in other cases the value already there is kept.
                            var gc = lstRptGc[0];
                            gc.Xmmc =projectData.gGcList[0].Mc ;
                            if(Property.Lb==3)
                            {//取单项工程名称
                                gc.Dxgcmc = Property.Parent.GetValue("SelDXGCMC", "Mc");
                            }
                           
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                mModel.ReportGuid=strGid;
            }
            return rpt;
        }
        #region 个性化定制 
        /// <summary>
        /// Neither builder reads the name parameter.
        /// </summary>
        ListAndMeasureReport<CostItem3> BuildQdReport( ZaoJia_Property property, string name) {
            ListAndMeasureReport<CostItem3> model = new ListAndMeasureReport<CostItem3>();
            #region 工程信息
            RptGcInfo mzzbgcInfo = new RptGcInfo();
            mzzbgcInfo.Dwgcmc = property.GetValue("SelDWGCMC", "Mc");
            mzzbgcInfo.Xmmc = projectData.gGcList[0].Mc;
            model.GcInfo.Add(mzzbgcInfo);
            #endregion
            //汇总金额
            decimal allHchj = projectData.gGcList[0].Zzj;
            List<CostItem3> pjfx = new List<CostItem3>();
            // Only rows with a non-empty Bh are copied, so rows whose Bh is "" are left out. The
            // new CostItem3 objects are copies, so the zeroing below does not touch the source
            // gDicFbfx items.
            List<CostItem3> pjfx_arrZm = property.dwgc_data.gZhys.gDicFbfx.Where(c => c.Bh != "").ToList();
            foreach (CostItem3 item in pjfx_arrZm)
            {
                CostItem3 zbData = new CostItem3();
                zbData.Bh = item.Bh;
                zbData.Mc = item.Mc;
                zbData.Dw = item.Dw;
                zbData.Qdtz = item.Qdtz;
                zbData.Cysl = item.Cysl;
                zbData.Yssl = item.Yssl;
                zbData.Zhhj = item.Zhhj;

                // Unit value is total divided by Yssl. For example, Zhhj 500 and Yssl 20 give
                // Jsjjzb 25. When Yssl is 0, Jsjjzb keeps its default value.
                if (zbData.Yssl != 0)
                    zbData.Jsjjzb = item.Zhhj / item.Yssl;
                zbData.Bz = item.Bz;
                // Fybl is the row's share of the project total Zzj as a percentage. For example,
                // Zhhj 250 out of 1000 gives 25. A zero total leaves Fybl at its default so there
                // is no division by zero.
                if (allHchj != 0)
                {
                    zbData.Fybl = zbData.Zhhj / allHchj*100;
                }
                pjfx.Add(zbData);
            }
            // The amount columns are cleared only after all rows are built, so quantities and text
            // fields still appear in the report.
            if (ZeroAmounts)//true时清空
            {
                foreach (CostItem3 gc_zhy in pjfx)
                {
                    gc_zhy.Zhhj = 0;
                    gc_zhy.Jsjjzb = 0;
                    gc_zhy.Fybl = 0;
                }
            }
            model.Data = pjfx;
            return model;
        }
        ListAndMeasureReport<CostItem3> BuildJjcxReport( ZaoJia_Property property, string name) {
            ListAndMeasureReport<CostItem3> model = new ListAndMeasureReport<CostItem3>();
            #region 工程信息
            RptGcInfo mzzbgcInfo = new RptGcInfo();
            mzzbgcInfo.Dwgcmc = property.GetValue("SelDWGCMC", "Mc");
            mzzbgcInfo.Xmmc = projectData.gGcList[0].Mc;
            model.GcInfo.Add(mzzbgcInfo);
            #endregion
            // gJjcx holds rate rows keyed by Dm. gJjcxList gives the order and the names of the
            // rows to print.
            List<CostItem2> jjfl = property.dwgc_data.gJjcx.gJjcx;
            ObservableCollection<CheckedList> jjflList = property.dwgc_data.gJjcx.gJjcxList;
            List<CostItem3> pjfx = new List<CostItem3>();
            // i goes up only for rows that are kept, so Xh numbers stay 1..n with no gaps when
            // rows with Qfid 0 are skipped.
            int i = 1;
            foreach (CheckedList jjflItem in jjflList)
            {
                // A list entry whose Qfid is 0 produces no report row.
                if (jjflItem.Qfid == 0)
                    continue;
                CostItem3 zbData = new CostItem3();
                zbData.Mc = jjflItem.Mc;
                zbData.Xh = i.ToString();

                // Each rate is looked up by exact string match on the parent code plus a suffix.
                // For parent Dm "A", the lookups are "A", then "A.1" through "A.26". "A.1" does
                // not match "A.10". A code with no match gives 0, and if a code appears twice, the
                // first one wins.
                var djf = jjfl.FirstOrDefault(d => d.Dm == jjflItem.Dm);
                zbData.Djf = (djf == null) ? 0 : djf.Fl;

                var yjf = jjfl.FirstOrDefault(c => c.Dm == jjflItem.Dm + ".1");
                zbData.Yjf = (yjf == null) ? 0 : yjf.Fl;

                var yef = jjfl.FirstOrDefault(e => e.Dm == jjflItem.Dm + ".2");
                zbData.Yef = (yef == null) ? 0 : yef.Fl;

                var gyf = jjfl.FirstOrDefault(f => f.Dm == jjflItem.Dm + ".3");
                zbData.Gyf = (gyf == null) ? 0 : gyf.Fl;
                var fsf = jjfl.FirstOrDefault(h => h.Dm == jjflItem.Dm + ".4");
                zbData.Fsf = (fsf == null) ? 0 : fsf.Fl;
                var yhf = jjfl.FirstOrDefault(i1 => i1.Dm == jjflItem.Dm + ".5");
                zbData.Yhf = (yhf == null) ? 0 : yhf.Fl;
                var xcf = jjfl.FirstOrDefault(i2 => i2.Dm == jjflItem.Dm + ".6");
                zbData.Xcf = (xcf == null) ? 0 : xcf.Fl;
                var sff = jjfl.FirstOrDefault(i3 => i3.Dm == jjflItem.Dm + ".7");
                zbData.Sff = (sff == null) ? 0 : sff.Fl;
                var lsf = jjfl.FirstOrDefault(i4 => i4.Dm == jjflItem.Dm + ".8");
                zbData.Lsf = (lsf == null) ? 0 : lsf.Fl;
                var zyf = jjfl.FirstOrDefault(i5 => i5.Dm == jjflItem.Dm + ".9");
                zbData.Zyf = (zyf == null) ? 0 : zyf.Fl;
                var qtgc1 = jjfl.FirstOrDefault(i6 => i6.Dm == jjflItem.Dm + ".10");
                zbData.Qtgc1 = (qtgc1 == null) ? 0 : qtgc1.Fl;
                var aqwmlzcsf = jjfl.FirstOrDefault(i7 => i7.Dm == jjflItem.Dm + ".11");
                zbData.Aqwmlzcsf = (aqwmlzcsf == null) ? 0 : aqwmlzcsf.Fl;
                var jbf = jjfl.FirstOrDefault(i8 => i8.Dm == jjflItem.Dm + ".12");
                zbData.Jbf = (jbf == null) ? 0 : jbf.Fl;
                var yff = jjfl.FirstOrDefault(i9 => i9.Dm == jjflItem.Dm + ".13");
                zbData.Yff = (yff == null) ? 0 : yff.Fl;
                var tqf = jjfl.FirstOrDefault(i10 => i10.Dm == jjflItem.Dm + ".14");
                zbData.Tqf = (tqf == null) ? 0 : tqf.Fl;
                var qnf = jjfl.FirstOrDefault(i11 => i11.Dm == jjflItem.Dm + ".15");
                zbData.Qnf = (qnf == null) ? 0 : qnf.Fl;
                var cwf = jjfl.FirstOrDefault(i12 => i12.Dm == jjflItem.Dm + ".16");
                zbData.Cwf = (cwf == null) ? 0 : cwf.Fl;

                var glf = jjfl.FirstOrDefault(i13 => i13.Dm == jjflItem.Dm + ".17");
                zbData.Glf = (glf == null) ? 0 : glf.Fl;
                var gf = jjfl.FirstOrDefault(i14 => i14.Dm == jjflItem.Dm + ".18");
                zbData.Gf = (gf == null) ? 0 : gf.Fl;
                var ylf = jjfl.FirstOrDefault(i15 => i15.Dm == jjflItem.Dm + ".19");
                zbData.Ylf = (ylf == null) ? 0 : ylf.Fl;
                var syf = jjfl.FirstOrDefault(i16 => i16.Dm == jjflItem.Dm + ".20");
                zbData.Syf = (syf == null) ? 0 : syf.Fl;
                var ybf = jjfl.FirstOrDefault(i17 => i17.Dm == jjflItem.Dm + ".21");
                zbData.Ybf = (ybf == null) ? 0 : ybf.Fl;
                var gsf = jjfl.FirstOrDefault(i18 => i18.Dm == jjflItem.Dm + ".22");
                zbData.Gsf = (gsf == null) ? 0 : gsf.Fl;
                var zff = jjfl.FirstOrDefault(i19 => i19.Dm == jjflItem.Dm + ".23");
                zbData.Zff = (zff == null) ? 0 : zff.Fl;
                var fzsc = jjfl.FirstOrDefault(i20 => i20.Dm == jjflItem.Dm + ".24");
                zbData.Fzsc = (fzsc == null) ? 0 : fzsc.Fl;
                var lr = jjfl.FirstOrDefault(i21 => i21.Dm == jjflItem.Dm + ".25");
                zbData.Lr = (lr == null) ? 0 : lr.Fl;
                var sj = jjfl.FirstOrDefault(i22 => i22.Dm == jjflItem.Dm + ".26");
                zbData.Sj = (sj == null) ? 0 : sj.Fl;

                // These sums overwrite Qtgc1, Gf and Glf, so the rates looked up above for ".10",
                // ".18" and ".17" do not reach the report. For example, Djf 2 plus Yjf 1 with the
                // other six parts at 0 gives Qtgc1 3.
                zbData.Qtgc1 = zbData.Djf + zbData.Yjf + zbData.Yef + zbData.Gyf+zbData.Fsf +zbData.Zyf +zbData.Yhf +zbData.Xcf ;
                // Qtgc2 is not looked up on its own; it repeats the ".7" rate (Sff).
                zbData.Qtgc2 = zbData.Sff;
                zbData.Gf = zbData.Ylf +zbData.Syf+zbData.Ybf +zbData.Zff +zbData.Gsf;
                zbData.Glf = zbData.Jbf + zbData.Yff+zbData.Tqf+zbData.Qnf+zbData.Cwf;

                pjfx.Add(zbData);
                i++;
            }
            model.Data = pjfx;
            return model;
          

        }
        #endregion
        #endregion

    }
}
