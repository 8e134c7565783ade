/*
 * Builds the project's resource summary list (gDicRcjHz) from four database queries, then aligns
 * cost categories, quota main materials and library prices with it. Each query's rows become
 * ZaoJia_GC_RcjHz items tagged with a category code RcjLb (1, 2 or 3) and, for some queries, a
 * sub-code RcjLbMx. Items whose Xxj reads as zero take Dej instead. After the loading, the code
 * stamps filtered cost categories with a Zybj and DekID and normalises Dezc and summary prices
 * with Round(4). It then rebuilds the summary through ArrangeGcDataSafely and fills Sjfl and Cbffl
 * for RcjLb 3 / RcjLbMx 12 items from the quota library.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

#pragma warning disable 649, 1591

namespace BeldeDor.Interface.GcDatas
{
	public partial class Convert13GC_MDB
	{
		/// <summary>
		/// Runs the whole load in a fixed order: fill the list, mark categories, fix Dezc prices,
		/// round, rebuild, enrich from the library, then run a last price pass. The only return
		/// statement yields "", so any exception from the database or helper calls reaches the
		/// caller instead of being reported through the string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string LoadRcjRecords(ZaoJia_Property property)
		{
			// One variable is reused by all four loops, but each row gets a new instance, so no
			// two list entries share an object.
			ZaoJia_GC_RcjHz rcjHz = null;
			// Clearing first means a repeated call replaces the list instead of appending to it.
			property.dwgc_data.gGchz.gDicRcjHz.Clear();
			DataTable dataTable = dbHelper.GetDataTable(dbConnection, CommandType.Text, StringResources.StringDecoder.Decode(7410), null);
			if (dataTable.Rows.Count > 0)
			{
				foreach (DataRow labourRow in dataTable.Rows)
				{
					rcjHz = new ZaoJia_GC_RcjHz();
					rcjHz.Bh = labourRow[StringResources.StringDecoder.Decode(4884)].ToString();
					rcjHz.Mc = labourRow[StringResources.StringDecoder.Decode(4892)].ToString();
					rcjHz.Dw = labourRow[StringResources.StringDecoder.Decode(4900)].ToString();
					rcjHz.Dej = labourRow[StringResources.StringDecoder.Decode(4908)].ToString().StringToDecimal();
					rcjHz.Sl = labourRow[StringResources.StringDecoder.Decode(4926)].ToString().StringToDecimal();
					rcjHz.Xxj = labourRow[StringResources.StringDecoder.Decode(4916)].ToString().StringToDecimal();
					// Gg is set to an empty string for every row of every query.
					rcjHz.Gg = "";
					rcjHz.DeHj = labourRow[StringResources.StringDecoder.Decode(4934)].ToString().StringToDecimal();
					rcjHz.XHj = labourRow[StringResources.StringDecoder.Decode(7472)].ToString().StringToDecimal();
					// Rows from this query get code 1; the second query gets 2, and the third and
					// fourth both get 3.
					rcjHz.RcjLb = 1;
					// Hsdj and Csdj read the same column as Xxj, so all three start equal; only
					// Xxj is replaced by the zero fallback below.
					rcjHz.Hsdj = labourRow[StringResources.StringDecoder.Decode(4916)].ToString().StringToDecimal();
					rcjHz.Csdj = labourRow[StringResources.StringDecoder.Decode(4916)].ToString().StringToDecimal();
					rcjHz.Sjfl = 0m;
					// Example: Dej 35.5 with Xxj 0 gives Xxj 35.5, and UpdateRcjXxj is then called
					// with mode 0 for that item.
					if (rcjHz.Xxj == 0m)
					{
						rcjHz.Xxj = rcjHz.Dej;
						GcDataArrange.UpdateRcjXxj(this.projectData, property, rcjHz, 0);
					}
					property.dwgc_data.gGchz.gDicRcjHz.Add(rcjHz);
				}
			}
			dataTable = dbHelper.GetDataTable(dbConnection, CommandType.Text, StringResources.StringDecoder.Decode(7482), null);
			if (dataTable.Rows.Count > 0)
			{
				foreach (DataRow materialRow in dataTable.Rows)
				{
					rcjHz = new ZaoJia_GC_RcjHz();
					rcjHz.Bh = materialRow[StringResources.StringDecoder.Decode(4884)].ToString();
					rcjHz.Mc = materialRow[StringResources.StringDecoder.Decode(4892)].ToString();
					rcjHz.Dw = materialRow[StringResources.StringDecoder.Decode(4900)].ToString();
					rcjHz.Dej = materialRow[StringResources.StringDecoder.Decode(4908)].ToString().StringToDecimal();
					rcjHz.Sl = materialRow[StringResources.StringDecoder.Decode(4926)].ToString().StringToDecimal();
					rcjHz.Xxj = materialRow[StringResources.StringDecoder.Decode(4916)].ToString().StringToDecimal();
					rcjHz.Gg = "";
					rcjHz.DeHj = materialRow[StringResources.StringDecoder.Decode(4934)].ToString().StringToDecimal();
					rcjHz.XHj = materialRow[StringResources.StringDecoder.Decode(7472)].ToString().StringToDecimal();
					rcjHz.RcjLb = 2;
					rcjHz.Hsdj = materialRow[StringResources.StringDecoder.Decode(4916)].ToString().StringToDecimal();
					rcjHz.Csdj = materialRow[StringResources.StringDecoder.Decode(4916)].ToString().StringToDecimal();
					rcjHz.Sjfl = 0m;
					// The sub-code comes from the column at Decode(5234) through independent ifs,
					// not else-ifs, so a value matching several tests keeps the last code
					// assigned. A value matching none leaves RcjLbMx as constructed.
					if (materialRow[StringResources.StringDecoder.Decode(5234)].ToString() == StringResources.StringDecoder.Decode(5246))
					{
						rcjHz.RcjLbMx = 1;
					}
					if (materialRow[StringResources.StringDecoder.Decode(5234)].ToString() == StringResources.StringDecoder.Decode(5254))
					{
						rcjHz.RcjLbMx = 2;
					}
					if ((materialRow[StringResources.StringDecoder.Decode(5234)].ToString() == StringResources.StringDecoder.Decode(5262) || materialRow[StringResources.StringDecoder.Decode(5234)].ToString() == StringResources.StringDecoder.Decode(5270)) || materialRow[StringResources.StringDecoder.Decode(5234)].ToString() == StringResources.StringDecoder.Decode(5246))
					{
						rcjHz.RcjLbMx = 3;
					}
					if (materialRow[StringResources.StringDecoder.Decode(5234)].ToString() == StringResources.StringDecoder.Decode(5280))
					{
						rcjHz.RcjLbMx = 4;
					}
					// Every row of this query gets IsZycl true with IsZg and IsJg false.
					rcjHz.IsZg = false;
					rcjHz.IsJg = false;
					rcjHz.IsZycl = true;
					if (rcjHz.Xxj == 0m)
					{
						rcjHz.Xxj = rcjHz.Dej;
						GcDataArrange.UpdateRcjXxj(this.projectData, property, rcjHz, 0);
					}
					property.dwgc_data.gGchz.gDicRcjHz.Add(rcjHz);
				}
			}
			dataTable = dbHelper.GetDataTable(dbConnection, CommandType.Text, StringResources.StringDecoder.Decode(7544), null);
			if (dataTable.Rows.Count > 0)
			{
				foreach (DataRow machineRow in dataTable.Rows)
				{
					rcjHz = new ZaoJia_GC_RcjHz();
					rcjHz.Bh = machineRow[StringResources.StringDecoder.Decode(4884)].ToString();
					rcjHz.Mc = machineRow[StringResources.StringDecoder.Decode(4892)].ToString();
					rcjHz.Dw = machineRow[StringResources.StringDecoder.Decode(4900)].ToString();
					rcjHz.Dej = machineRow[StringResources.StringDecoder.Decode(4908)].ToString().StringToDecimal();
					rcjHz.Sl = machineRow[StringResources.StringDecoder.Decode(4926)].ToString().StringToDecimal();
					rcjHz.Xxj = machineRow[StringResources.StringDecoder.Decode(4916)].ToString().StringToDecimal();
					rcjHz.Gg = "";
					rcjHz.DeHj = machineRow[StringResources.StringDecoder.Decode(4934)].ToString().StringToDecimal();
					rcjHz.XHj = machineRow[StringResources.StringDecoder.Decode(7472)].ToString().StringToDecimal();
					rcjHz.RcjLb = 3;
					// This query sets RcjLbMx to 0 explicitly and marks every row IsChaiFen.
					rcjHz.RcjLbMx = 0;
					rcjHz.Hsdj = machineRow[StringResources.StringDecoder.Decode(4916)].ToString().StringToDecimal();
					rcjHz.Csdj = machineRow[StringResources.StringDecoder.Decode(4916)].ToString().StringToDecimal();
					rcjHz.Sjfl = 0m;
					rcjHz.IsChaiFen = true;
					if (rcjHz.Xxj == 0m)
					{
						rcjHz.Xxj = rcjHz.Dej;
						GcDataArrange.UpdateRcjXxj(this.projectData, property, rcjHz, 0);
					}
					property.dwgc_data.gGchz.gDicRcjHz.Add(rcjHz);
				}
			}
			dataTable = dbHelper.GetDataTable(dbConnection, CommandType.Text, StringResources.StringDecoder.Decode(7606), null);
			if (dataTable.Rows.Count > 0)
			{
				foreach (DataRow machinePartRow in dataTable.Rows)
				{
					rcjHz = new ZaoJia_GC_RcjHz();
					rcjHz.Bh = machinePartRow[StringResources.StringDecoder.Decode(4884)].ToString();
					rcjHz.Mc = machinePartRow[StringResources.StringDecoder.Decode(4892)].ToString();
					rcjHz.Dw = machinePartRow[StringResources.StringDecoder.Decode(4900)].ToString();
					rcjHz.Dej = machinePartRow[StringResources.StringDecoder.Decode(4908)].ToString().StringToDecimal();
					rcjHz.Sl = machinePartRow[StringResources.StringDecoder.Decode(4926)].ToString().StringToDecimal();
					rcjHz.Xxj = machinePartRow[StringResources.StringDecoder.Decode(4916)].ToString().StringToDecimal();
					rcjHz.Gg = "";
					rcjHz.DeHj = machinePartRow[StringResources.StringDecoder.Decode(4934)].ToString().StringToDecimal();
					rcjHz.XHj = machinePartRow[StringResources.StringDecoder.Decode(7472)].ToString().StringToDecimal();
					rcjHz.RcjLb = 3;
					// This test reads the same column that was stored in Dw. A match gives
					// sub-code 12 and anything else 11. The later library lookup and the Hsdj rule
					// apply only to sub-code 12.
					if (machinePartRow[StringResources.StringDecoder.Decode(4900)].ToString() == StringResources.StringDecoder.Decode(6030))
					{
						rcjHz.RcjLbMx = 12;
					}
					else
					{
						rcjHz.RcjLbMx = 11;
					}
					rcjHz.Hsdj = machinePartRow[StringResources.StringDecoder.Decode(4916)].ToString().StringToDecimal();
					rcjHz.Csdj = machinePartRow[StringResources.StringDecoder.Decode(4916)].ToString().StringToDecimal();
					rcjHz.Sjfl = 0m;
					if (rcjHz.Xxj == 0m)
					{
						rcjHz.Xxj = rcjHz.Dej;
						GcDataArrange.UpdateRcjXxj(this.projectData, property, rcjHz, 0);
					}
					property.dwgc_data.gGchz.gDicRcjHz.Add(rcjHz);
				}
			}
			// One Zybj and its DekID are computed once and written to every matching category.
			// Union removes duplicates by default equality, so a category found in both lists is
			// visited once.
			string zybj = StringResources.StringDecoder.Decode(7670);
			string dekId = GcDataArrange.GetDekIDByZybj(zybj);
			foreach (CostCategory category in from x in property.dwgc_data.gZhys.gDicFbfx.Union(property.dwgc_data.gZhys.gDicDjCsxm)
			where (x.IsZg && x.IsJg) || (x.IsZg && x.IsZycl)
			select x)
			{
				category.Zybj = zybj;
				category.DekID = dekId;
			}
			// This list is built after the reassignment above, using the same filter.
			List<string> zybjList = (from x in property.dwgc_data.gZhys.gDicFbfx.Union(property.dwgc_data.gZhys.gDicDjCsxm)
			where (x.IsZg && x.IsJg) || (x.IsZg && x.IsZycl)
			select x.Zybj).Distinct().ToList();
			foreach (string listZybj in zybjList)
			{
				string listDekId = "";
				string lookupZybj = listZybj;
				// A Zybj containing the Decode(7682) text is looked up as the Decode(7670) value.
				// An empty DekID skips the file check.
				if (listZybj.Contains(StringResources.StringDecoder.Decode(7682)))
				{
					lookupZybj = StringResources.StringDecoder.Decode(7670);
				}
				listDekId = GcDataArrange.GetDekIDByZybj(lookupZybj);
				if (listDekId != "")
				{
					GcDataArrange.IsDeFileExist(listDekId);
				}
			}
			// The Dezc prices are rounded first. Where Xxj is 0 but Dej is not, Sjfl is
			// initialised only if it is still 0. After that, Xxj takes Dej before
			// UpdateOneDezcYgzdj runs, so the update sees both values.
			foreach (ZaoJia_GC_Dezc dezc in property.dwgc_data.gZhys.gDicDezc)
			{
				dezc.Dej = dezc.Dej.Round(4);
				dezc.Sl = dezc.Sl.Round(4);
				dezc.Desl = dezc.Desl.Round(4);
				if (dezc.Xxj == 0m && dezc.Dej != 0m)
				{
					if (dezc.Sjfl == 0m)
					{
						GcDataArrange.InitialYgzDezcSjfl(this.projectData, dezc);
					}
					dezc.Xxj = dezc.Dej;
					GcDataArrange.UpdateOneDezcYgzdj(this.projectData, property, dezc, 0);
				}
			}
			// Rounding happens before the rebuild, so RebuildRcjSummary works from the rounded
			// prices.
			foreach (ZaoJia_GC_RcjHz item in property.dwgc_data.gGchz.gDicRcjHz)
			{
				item.Dej = item.Dej.Round(4);
				item.Xxj = item.Xxj.Round(4);
			}
			// The rebuild sits between the rounding and the library lookup, so the following loops
			// read gDicRcjHz as RebuildRcjSummary leaves it.
			this.ArrangeGcDataSafely(property);
			foreach (string listZybj in zybjList)
			{
				string listDekId = "";
				string lookupZybj = listZybj;
				if (listZybj.Contains(StringResources.StringDecoder.Decode(7682)))
				{
					lookupZybj = StringResources.StringDecoder.Decode(7670);
				}
				listDekId = GcDataArrange.GetDekIDByZybj(lookupZybj);
				// The key mapping repeats the earlier loop, but here a DekID is used only when
				// IsDeFileExist is true.
				if (listDekId != "" && GcDataArrange.IsDeFileExist(listDekId))
				{
					foreach (ZaoJia_GC_RcjHz pendingRcjHz in from x in property.dwgc_data.gGchz.gDicRcjHz
					where x.RcjLb == 3 && x.RcjLbMx == 12
					select x)
					{
						// The first library record for the item's Bh is used. When there is none,
						// the item keeps its values.
						ZaoJia_De_RcjMx rcjMx = DbEntrance.getInstance().GetRcjZm(listDekId, pendingRcjHz.Bh).FirstOrDefault<ZaoJia_De_RcjMx>();
						if (rcjMx != null)
						{
							// SetYgzDej receives the library record before Sjfl and Cbffl are
							// copied onto the summary item.
							GcDataArrange.SetYgzDej(this.projectData, property, rcjMx);
							pendingRcjHz.Sjfl = rcjMx.Sjfl;
							pendingRcjHz.Cbffl = rcjMx.Cbffl;
						}
					}
				}
			}
			// This last pass rounds again, repeats the zero-Xxj fallback and calls UpdateRcjXxj
			// with mode 0 for every item, not only the fallback ones.
			foreach (ZaoJia_GC_RcjHz item in property.dwgc_data.gGchz.gDicRcjHz)
			{
				item.Dej = item.Dej.Round(4);
				item.Xxj = item.Xxj.Round(4);
				if (item.Xxj == 0m)
				{
					item.Xxj = item.Dej;
				}
				GcDataArrange.UpdateRcjXxj(this.projectData, property, item, 0);
				// Example: a code 3 / sub-code 12 item with Dej 0.8 gets Hsdj 1 and a second
				// update with mode 1. With Dej 1.2, its loaded Hsdj stays.
				if (item.RcjLb == 3 && item.RcjLbMx == 12 && item.Dej <= 1m)
				{
					item.Hsdj = 1m;
					GcDataArrange.UpdateRcjXxj(this.projectData, property, item, 1);
				}
			}
			return "";
		}
		/// <summary>
		/// Runs RebuildRcjSummary and turns any exception into its message string, returning "" on
		/// success, so a failed rebuild does not end the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string ArrangeGcDataSafely(ZaoJia_Property property)
		{
			try
			{
				this.RebuildRcjSummary(property);
				return "";
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
		}
	}
}
