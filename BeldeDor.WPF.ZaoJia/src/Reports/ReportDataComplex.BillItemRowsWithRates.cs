/*
 * Turns the cost items of a sheet into numbered ReportRow lists and totals their amounts on the
 * shared report object. BuildReportRows and BuildReportRowsAlternate read the same state: the
 * sheet's rate entries, the Czzt value of the first project in projectData, and the zeroAmounts
 * flag. The two differ only in whether items named ★ ＡＤＤ are dropped. Both write rates into the
 * passed RptGcInfo and overwrite the report totals, so whichever runs last decides those totals.
 * GetFentanQd and its helper GetParents walk the Parent chain to pick items flagged IsTxy together
 * with qualifying ancestors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DataAccess;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;


namespace BeldeDor.WPF.ZaoJia.Reports
{
	public partial class ReportDataComplex : IReportBuilder<PrintData>
	{
		//建筑安装工程费用
		private List<ReportRow> BuildReportRows(ZaoJia_Property iSheet, RptGcInfo reportGcInfo, ReportModel iReportModel)
		{
			var iJzAzgcgxxList = new List<ReportRow>();
			var iXh = 1;

			// Only the first entry for each code is used; when none matches, Lrfl or Sjfl keep
			// whatever value they already had.
			var iJjcx = iSheet.dwgc_data.gJjcx.gJjcx.FirstOrDefault(n => n.String1 == "CQD");
			var iJjcx1 = iSheet.dwgc_data.gJjcx.gJjcx.FirstOrDefault(n => n.String1 == "QSF");
			if (iJjcx != null) reportGcInfo.Lrfl = iJjcx.Fl;
			if (iJjcx1 != null) reportGcInfo.Sjfl = iJjcx1.Fl;

			// Always reads the first project in gGcList, so the list must hold at least one entry
			// or the indexing throws.
			var iCzzt = projectData.gGcList[0].GetValue("iData0006", "Czzt");
			var iZhys = new List<CostItem3>();
			// For these three states the rows come from the subtree collected under the item
			// numbered 99999999; for any other state they come from the gDicFbfx entries tagged
			// C_JZAZGHJ.
			if (iCzzt == ItemState.全三维.ToString() || iCzzt == ItemState.未知.ToString() || iCzzt == ItemState.半三维.ToString())
			{
				var iFbfx = iSheet.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(n => n.Bh == "99999999");
				if (iFbfx != null)
				{
					CollectBranchZhys(iFbfx, iZhys);
				}
				else
				{
					// With no root item iZhys stays empty, so no rows are built and every total
					// below sums to zero.
					ShowReportMessage("清单为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None);
				}
			}
			else
			{
				iZhys = iSheet.dwgc_data.gZhys.gDicFbfx.Where(n => n.String1 == "C_JZAZGHJ").ToList();
			}

			// Rows named ★ ＡＤＤ are removed before numbering, so Xh runs without gaps over the
			// remaining rows.
			iZhys = iZhys.Where(n => n.Mc != "★ ＡＤＤ").ToList();

			foreach (var zhys in iZhys)
			{
				var iModel = new ReportRow
				{
					Xh = iXh.ToString(),
					Bh = zhys.Bh,
					Mc = zhys.Mc,
					Dw = zhys.Dw
				};

				// Only items passing IsLittleQd get the cost breakdown copied; for the others,
				// just number, name, unit, Hj and Dj are set here.
				if (GcDataInitial.IsLittleQd(zhys, false))
				{
					iModel.Gcl = zhys.Yssl;
					iModel.Dezjf = zhys.Dezjf;
					iModel.Desbf = zhys.Fy2;
					iModel.Rgf = zhys.Rgf;
					iModel.Clf = zhys.Clf;
					iModel.Jxf = zhys.Jxf;
					iModel.Zjf = zhys.Zjf;
					iModel.Zjgcf = zhys.Zjgcf;
					iModel.Jjf = zhys.Jjf;
					iModel.Sbf = zhys.Sbf;
					iModel.Qtgcf = zhys.Qtgc;
					
					
					iModel.Gf = zhys.Gf;
					iModel.Lr = zhys.Lr;
					iModel.Sj = zhys.Sj;
				}

				iModel.Hj = zhys.Zhhj;
				iModel.Dj = zhys.Zhdj;
				iJzAzgcgxxList.Add(iModel);
				iXh++;
			}

			// Money fields are cleared after the rows are built; Gcl and Jjf keep their copied
			// values, so Jjfhj below can still be non-zero.
			if (zeroAmounts)
			{
				foreach (var model in iJzAzgcgxxList)
				{
					model.Dezjf = 0;
					model.Desbf = 0;
					model.Rgf = 0;
					model.Clf = 0;
					model.Jxf = 0;
					model.Zjf = 0;
					model.Zjgcf = 0;
					model.Sbf = 0;
					model.Qtgcf = 0;
					
					model.Gf = 0;
					model.Lr = 0;
					model.Sj = 0;
					model.Hj = 0;
					model.Dj = 0;
				}
			}

			// Totals are recomputed from the final rows and written to the shared report,
			// replacing values left by any earlier call.
			report.Rgfhj = iJzAzgcgxxList.Select(n => n.Rgf).Sum();
			report.Clfhj = iJzAzgcgxxList.Select(n => n.Clf).Sum();
			report.Jxfhj = iJzAzgcgxxList.Select(n => n.Jxf).Sum();
			report.Zjfhj = iJzAzgcgxxList.Select(n => n.Zjf).Sum();
			report.Jxfhj = iJzAzgcgxxList.Select(n => n.Jxf).Sum();
			report.Zjgcfhj = iJzAzgcgxxList.Select(n => n.Zjgcf).Sum();
			report.Qtgcfhj = iJzAzgcgxxList.Select(n => n.Qtgcf).Sum();
			report.Jjfhj = iJzAzgcgxxList.Select(n => n.Jjf).Sum();
			report.Lrhj = iJzAzgcgxxList.Select(n => n.Lr).Sum();
			report.Sjhj = iJzAzgcgxxList.Select(n => n.Sj).Sum();
			report.Hjhj = iJzAzgcgxxList.Select(n => n.Hj).Sum();


			return iJzAzgcgxxList;
		}

		/// <summary>
		/// Returns every IsTxy item of QdList, then, for each of them, its ancestors from the root
		/// downward whose collected subtree holds no ZaoJia_GC_Qd. An ancestor shared by two
		/// flagged items is added once per item. Example: a flagged C under B under A, where none
		/// of the three is a ZaoJia_GC_Qd, gives [C, A, B].
		/// </summary>
		public List<CostItem3> GetFentanQd(List<CostItem3> QdList)
		{
			var realQdList = new List<CostItem3>();
			var zhyList = QdList.Where(n => n.IsTxy).ToList();
			// No flagged items means an empty result, with no ancestor walk.
			if (!zhyList.Any()) return realQdList;
			realQdList.AddRange(zhyList);
			foreach (var zhys in zhyList)
			{
				var iParents = GetParents(zhys);
				foreach (var iParent in iParents)
				{
					var iList = new List<CostItem3>();
					CollectBranchZhys(iParent, iList);
					if (!iList.Any(n => n is ZaoJia_GC_Qd)) realQdList.Add(iParent);
				}
			}
			return realQdList;
		}

		/// <summary>
		/// Recurses up the Parent chain and returns ancestors root first, immediate parent last;
		/// for C under B under A it gives [A, B], and for a root item an empty list.
		/// </summary>
		private List<CostItem3> GetParents(CostItem3 zhys)
		{
			var zhysParents = new List<CostItem3>();
			if (zhys.Parent != null)
			{
				zhysParents.AddRange(GetParents(zhys.Parent));
				zhysParents.Add(zhys.Parent);
			}
			return zhysParents;
		}

		/// <summary>
		/// Builds the same rows as BuildReportRows, except that items named ★ ＡＤＤ are kept, so they
		/// get a row and a sequence number.
		/// </summary>
		private List<ReportRow> BuildReportRowsAlternate(ZaoJia_Property iSheet, RptGcInfo reportGcInfo, ReportModel iReportModel)
		{
			var iJzAzgcgxxList = new List<ReportRow>();
			var iXh = 1;

			var iJjcx = iSheet.dwgc_data.gJjcx.gJjcx.FirstOrDefault(n => n.String1 == "CQD");
			var iJjcx1 = iSheet.dwgc_data.gJjcx.gJjcx.FirstOrDefault(n => n.String1 == "QSF");
			if (iJjcx != null) reportGcInfo.Lrfl = iJjcx.Fl;
			if (iJjcx1 != null) reportGcInfo.Sjfl = iJjcx1.Fl;

			var iCzzt = projectData.gGcList[0].GetValue("iData0006", "Czzt");
			var iZhys = new List<CostItem3>();
			if (iCzzt == ItemState.全三维.ToString() || iCzzt == ItemState.未知.ToString() || iCzzt == ItemState.半三维.ToString())
			{
				var iFbfx = iSheet.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(n => n.Bh == "99999999");
				if (iFbfx != null)
				{
					CollectBranchZhys(iFbfx, iZhys);
				}
				else
				{
					ShowReportMessage("清单为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None);
				}
			}
			else
			{
				iZhys = iSheet.dwgc_data.gZhys.gDicFbfx.Where(n => n.String1 == "C_JZAZGHJ").ToList();
			}

			foreach (var zhys in iZhys)
			{
				var iModel = new ReportRow
				{
					Xh = iXh.ToString(),
					Bh = zhys.Bh,
					Mc = zhys.Mc,
					Dw = zhys.Dw
				};

				if (GcDataInitial.IsLittleQd(zhys, false))
				{
					iModel.Gcl = zhys.Yssl;
					iModel.Dezjf = zhys.Dezjf;
					iModel.Desbf = zhys.Fy2;
					iModel.Rgf = zhys.Rgf;
					iModel.Clf = zhys.Clf;
					iModel.Jxf = zhys.Jxf;
					iModel.Zjf = zhys.Zjf;
					iModel.Zjgcf = zhys.Zjgcf;
					iModel.Jjf = zhys.Jjf;
					iModel.Sbf = zhys.Sbf;
					iModel.Qtgcf = zhys.Qtgc;

					
					iModel.Gf = zhys.Gf;
					iModel.Lr = zhys.Lr;
					iModel.Sj = zhys.Sj;
				}

				iModel.Hj = zhys.Zhhj;
				iModel.Dj = zhys.Zhdj;
				iJzAzgcgxxList.Add(iModel);
				iXh++;
			}

			// The same clearing rule applies as in BuildReportRows, with Gcl and Jjf left
			// untouched.
			if (zeroAmounts)
			{
				foreach (var model in iJzAzgcgxxList)
				{
					model.Dezjf = 0;
					model.Desbf = 0;
					model.Rgf = 0;
					model.Clf = 0;
					model.Jxf = 0;
					model.Zjf = 0;
					model.Zjgcf = 0;
					model.Sbf = 0;
					model.Qtgcf = 0;
					
					model.Gf = 0;
					model.Lr = 0;
					model.Sj = 0;
					model.Hj = 0;
					model.Dj = 0;
				}
			}

			// These totals replace any set by an earlier BuildReportRows call on the same
			// instance.
			report.Rgfhj = iJzAzgcgxxList.Select(n => n.Rgf).Sum();
			report.Clfhj = iJzAzgcgxxList.Select(n => n.Clf).Sum();
			report.Jxfhj = iJzAzgcgxxList.Select(n => n.Jxf).Sum();
			report.Zjfhj = iJzAzgcgxxList.Select(n => n.Zjf).Sum();
			report.Jxfhj = iJzAzgcgxxList.Select(n => n.Jxf).Sum();
			report.Zjgcfhj = iJzAzgcgxxList.Select(n => n.Zjgcf).Sum();
			report.Qtgcfhj = iJzAzgcgxxList.Select(n => n.Qtgcf).Sum();
			report.Jjfhj = iJzAzgcgxxList.Select(n => n.Jjf).Sum();
			report.Lrhj = iJzAzgcgxxList.Select(n => n.Lr).Sum();
			report.Sjhj = iJzAzgcgxxList.Select(n => n.Sj).Sum();
			report.Hjhj = iJzAzgcgxxList.Select(n => n.Hj).Sum();


			return iJzAzgcgxxList;
		}
	}
}
