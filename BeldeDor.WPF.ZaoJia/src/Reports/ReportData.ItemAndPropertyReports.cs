/*
 * Builds report rows of division totals for a cost-estimate project, either merged across every
 * unit project or for one unit project. Both methods take the division coded "七" with its
 * children, then every other top-level division, and turn each into a numbered row with code, name
 * and total. A missing expected division shows a warning box but does not stop the build. The
 * merged report sums rows sharing code and name and sorts them by category, while the single
 * report keeps collection order. The ZeroAmounts flag sets every total to zero in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models.Report;
using Newtonsoft.Json;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia;
using BeldeDor.WPF.ZaoJia.GcDatas;
namespace BeldeDor.WPF.ZaoJia.Reports
{
	public partial class ReportData : DataAccess.IReportBuilder<Stimulsoft.Report.StiReport>
	{
		/// <summary>
		/// Merges division rows from every entry in gGcList whose Lx is "单位工程" into one list.
		/// Returns null if any such entry cannot be loaded.
		/// </summary>
		private ListAndMeasureReport<CostItem3> BuildItemReport(ZaoJia_Property 单位工程, string 子目分类_分部分项)
		{
			ListAndMeasureReport<CostItem3> Data = new ListAndMeasureReport<CostItem3>();
			RptGcInfo gInfo = new RptGcInfo();
			// The header takes its unit-project name from the first matching entry and its project
			// name from the first entry of gGcList.
			gInfo.Dwgcmc = this.projectData.gGcList.FirstOrDefault(a => a.Lx == "单位工程").GetValue("Mc", "");
			gInfo.Xmmc = this.projectData.gGcList[0].Mc;
			Data.GcInfo.Add(gInfo);
			List<ZaoJia_Property> 单位工程列表 = this.projectData.gGcList.Where(a => a.Lx == "单位工程").ToList();
			List<CostItem3> Datalist = new List<CostItem3>();
			List<CostItem3> 清空编号 = new List<CostItem3>();
			int xh = 1;
			foreach(var item_ in 单位工程列表)
			{
				if(item_.dwgc_data == null)
				{
					// Data is deserialized only when not yet loaded. One failure aborts the whole
					// report after the message, so no partial list is returned.
					if(!GcOpenSave.DeserializeDWGC(item_, false, false, true))
					{
						ShowMessage("单位工程打开失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
						return null;
					}
				}
				List<CostItem3> AllZhys = new List<CostItem3>();
				CostItem3 土石方Fbfx = item_.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Bh == "七");
				if(土石方Fbfx != null)
				{
					// Children go in before their parent, so the parent row follows its items.
					AllZhys.AddRange(土石方Fbfx.Children);
					AllZhys.Add(土石方Fbfx);
				}
				else
				{
					ShowMessage("土石方分部项目查找失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
				}
				// These later lookups only check that each division exists and warn if not. What
				// they find is not collected here; the top-level pass below picks up top-level
				// divisions.
				土石方Fbfx = item_.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Bh == "九");
				if(土石方Fbfx == null)
				{
					ShowMessage("道路分部项目查找失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
				}
				土石方Fbfx = item_.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Bh == "十二");
				if(土石方Fbfx == null)
				{
					ShowMessage("桥涵分部项目查找失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
				}
				土石方Fbfx = item_.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Bh == "十八");
				if(土石方Fbfx == null)
				{
					ShowMessage("绿化分部项目查找失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
				}
				土石方Fbfx = item_.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Bh == "二四");
				if(土石方Fbfx == null)
				{
					ShowMessage("塔吊大灯分部项目查找失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
				}
				土石方Fbfx = item_.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Bh == "二六");
				if(土石方Fbfx == null)
				{
					ShowMessage("临时防疫分部项目查找失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
				}
				// Top-level divisions are added too, skipping any already collected, so the
				// earthworks division appears only once.
				AllZhys.AddRange(item_.dwgc_data.gZhys.gDicFbfx.Where(a => a.Parent == null && !AllZhys.Contains(a)).ToList());
				foreach(var qd in AllZhys)
				{
					// Rows match on both code and name. Example: two unit projects each holding
					// code "七" with the same name and totals 100 and 50 give one row of 150.
					var zhys = Datalist.FirstOrDefault(a => a.Bh == qd.Bh && a.Mc == qd.Mc);
					if(zhys == null)
					{
						zhys = new CostItem3
						{
							Bh = qd.Bh,
							Mc = qd.Mc,
							Zhhj = qd.Zhhj,
							Xmlb = qd.Xmlb == "" ? 0.ToString() : qd.Xmlb
						};
						// Any item with a category loses its code in the report. Bh is cleared
						// only after every project has been merged, so merging still works.
						if(!string.IsNullOrEmpty(qd.Xmlb))
						{
							清空编号.Add(zhys);
						}
						Datalist.Add(zhys);
					}
					else
					{
						zhys.Zhhj += qd.Zhhj;
					}
				}
			}
			// OrderBy is stable, so rows with equal category keep their first-seen order. A
			// category that is not an integer string makes Convert.ToInt32 throw.
			Datalist = Datalist.OrderBy(a => Convert.ToInt32(a.Xmlb)).ToList();
			xh = 1;
			foreach(var qd in Datalist)
			{
				// Sequence numbers are assigned after sorting, so they follow the report order
				// rather than the merge order.
				qd.Xh = xh.ToString();
				// The check matches the merged row objects recorded when they were first created.
				if(清空编号.Contains(qd))
				{
					qd.Bh = "";
				}
				xh++;
			}
			// The rows and their order stay the same. Only the amounts are set to zero.
			if(this.ZeroAmounts)
			{
				foreach(CostItem3 zhys in Datalist)
				{
					zhys.Zhhj = 0;
				}
			}
			Data.Data = Datalist;
			return Data;
		}
		/// <summary>
		/// Like BuildItemReport but for one unit project, with no merging or sorting. Its dwgc_data
		/// must already be loaded, because it is used without a null check or deserialization.
		/// </summary>
		private ListAndMeasureReport<CostItem3> BuildPropertyReport(ZaoJia_Property 单位工程, string 子目分类_分部分项)
		{
			ListAndMeasureReport<CostItem3> Data = new ListAndMeasureReport<CostItem3>();
			RptGcInfo gInfo = new RptGcInfo();
			gInfo.Dwgcmc = 单位工程.GetValue("Mc", "");
			gInfo.Xmmc = this.projectData.gGcList[0].Mc;
			Data.GcInfo.Add(gInfo);
			List<CostItem3> qd = new List<CostItem3>();
			CostItem3 土石方Fbfx = 单位工程.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Bh == "七");
			if(土石方Fbfx != null)
			{
				qd.AddRange(土石方Fbfx.Children);
				qd.Add(土石方Fbfx);
			}
			else
			{
				ShowMessage("土石方分部项目查找失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
			}
			土石方Fbfx = 单位工程.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Bh == "九");
			if(土石方Fbfx == null)
			{
				ShowMessage("道路分部项目查找失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
			}
			土石方Fbfx = 单位工程.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Bh == "十二");
			if(土石方Fbfx == null)
			{
				ShowMessage("桥涵分部项目查找失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
			}
			土石方Fbfx = 单位工程.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Bh == "十八");
			if(土石方Fbfx == null)
			{
				ShowMessage("绿化分部项目查找失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
			}
			土石方Fbfx = 单位工程.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Bh == "二四");
			if(土石方Fbfx == null)
			{
				ShowMessage("塔吊大灯分部项目查找失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
			}
			土石方Fbfx = 单位工程.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Bh == "二六");
			if(土石方Fbfx == null)
			{
				ShowMessage("临时防疫分部项目查找失败!", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
			}
			qd.AddRange(单位工程.dwgc_data.gZhys.gDicFbfx.Where(a => a.Parent == null && !qd.Contains(a)).ToList());
			List<CostItem3> Datalist = new List<CostItem3>();
			int xh = 1;
			foreach(var item_ in qd)
			{
				CostItem3 zhys = new CostItem3();
				zhys.Xh = xh.ToString();
				zhys.Bh = item_.Bh;
				zhys.Mc = item_.Mc;
				zhys.Zhhj = item_.Zhhj;
				// Here the code can be cleared at once, because rows are never matched by code in
				// this method.
				if(!string.IsNullOrEmpty(item_.Xmlb))
				{
					zhys.Bh = "";
				}
				Datalist.Add(zhys);
				xh++;
			}
			if(this.ZeroAmounts)
			{
				foreach(CostItem3 zhys in Datalist)
				{
					zhys.Zhhj = 0;
				}
			}
			Data.Data = Datalist;
			return Data;
		}
	}
}
