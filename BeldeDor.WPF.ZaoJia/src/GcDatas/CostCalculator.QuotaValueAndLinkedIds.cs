/*
 * Prepares the cost items of one engineering unit for recalculation. CalDingEValue finds the unit
 * in pData.gGcList by GcGuid and passes a one-element Ysid list to the list overload. Two
 * recursive helpers grow a shared List<int> of Ysids by following link fields in the unit's
 * tables, and use the list itself as the visited set. PrepareGcData normalises the items whose
 * Ysid is in such a list, runs CalculateGcQuantities, then rescales per-unit figures of the
 * gDicDezc entries; it signals failure by returning a non-empty message rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
	public partial class CostCalculator:ICalculate
	{
		/// <summary>
		/// Returns false when no unit matches GcGuid or when the calculation throws; otherwise it
		/// returns what the list overload gives for the single Ysid of DingE.
		/// </summary>
		public bool CalDingEValue(string GcGuid, CostItem3 DingE)
		{
			try
			{
				string strFind = "";
				ZaoJia_Property dwgc = null;
				// The unit is looked up twice; a miss returns false without setting the error
				// flag, which in this method only the catch sets.
				if (pData.gGcList.Where(q => q.s_GcGuid == GcGuid).Any())
				{
					dwgc = pData.gGcList.Where(q => q.s_GcGuid == GcGuid).FirstOrDefault();
					if (null == dwgc)
					{
						return false;
					}
				}
				else
				{
					return false;
				}
				List<int> ListYsid = new List<int>();
				ListYsid.Add(DingE.Ysid);
				return CalDingEValue(GcGuid, ListYsid);
			}
			catch (Exception ex)
			{
				// Any exception, including one thrown inside the list overload, marks the unit as
				// errored before false is returned.
				MarkErrorFlag(GcGuid);
				GlobalZaoJia.WriteLog("CalZhongDengYe:计算中等页面数据！" + ex.Message + ",  ");
				return false;
			}
		}

		private List<int> CollectDescendantYsids(ZaoJia_Property dwgc, int intYSID, List<int> ListYsid)
		{
			// Ids of zero or below count as having no links, so the list comes back unchanged.
			if (intYSID <= 0)
			{
				return ListYsid;
			}
			// Quantity-breakdown entries whose category is not "入账" contribute their Ysid_Parent.
			// Each new id is added before recursing, so the IndexOf check also stops cycles: start
			// 12 with parent 5 adds 5, then walks from 5.
			var groups = from s in dwgc.dwgc_data.gZhys.gDicDezc
						 where s.Ysid == intYSID && s.Dezclb != "入账"
						 group s by new
						 {
							 Ysid = s.Ysid_Parent
						 } into g
						 select new
						 {
							 g.Key,
							 Child = g,
						 };
			if (groups.Any())
			{
				foreach (var g in groups)
				{
					if (ListYsid.IndexOf(g.Key.Ysid) < 0)
					{
						ListYsid.Add(g.Key.Ysid);

						ListYsid = CollectDescendantYsids(dwgc, g.Key.Ysid, ListYsid);
					}
				}
			}

			var hz = from s in dwgc.dwgc_data.gZhys.gDicFbfx
						 .Union(dwgc.dwgc_data.gZhys.gDicZjCsxm)
						 .Union(dwgc.dwgc_data.gZhys.gDicDjCsxm)
					 where s.Ysid == intYSID
					 group s by new
					 {
						 Ysid = s.Ysid_Parent
					 } into g
					 select new
					 {
						 g.Key,
						 Child = g,
					 };
			if (hz.Any())
			{
				foreach (var g in hz)
				{
					if (ListYsid.IndexOf(g.Key.Ysid) < 0)
					{
						ListYsid.Add(g.Key.Ysid);

						ListYsid = CollectDescendantYsids(dwgc, g.Key.Ysid, ListYsid);
					}
				}
			}

			// Grouping by Ysid_Gl makes the key equal intYSID itself, so this step adds the
			// starting id whenever an item links to it through Ysid_Gl.
			var zhGl = from s in dwgc.dwgc_data.gZhys.gDicFbfx
						 .Union(dwgc.dwgc_data.gZhys.gDicZjCsxm)
						 .Union(dwgc.dwgc_data.gZhys.gDicDjCsxm)
					   where s.Ysid_Gl == intYSID
					   group s by new
					   {
						   Ysid = s.Ysid_Gl
					   } into g
					   select new
					   {
						   g.Key,
						   Child = g,
					   };
			if (zhGl.Any())
			{
				foreach (var g in zhGl)
				{
					if (ListYsid.IndexOf(g.Key.Ysid) < 0)
					{
						ListYsid.Add(g.Key.Ysid);

						ListYsid = CollectDescendantYsids(dwgc, g.Key.Ysid, ListYsid);
					}
				}
			}

			// The key here is also intYSID, which is added when it appears in gDicMbGj.
			var mbGJ = from s in dwgc.dwgc_data.gZhys.gDicMbGj
					   where s.Ysid == intYSID
					   group s by new
					   {
						   Ysid = s.Ysid
					   } into g
					   select new
					   {
						   g.Key,
						   Child = g,
					   };

			if (mbGJ.Any())
			{
				foreach (var g in mbGJ)
				{
					if (ListYsid.IndexOf(g.Key.Ysid) < 0)
					{
						ListYsid.Add(g.Key.Ysid);

						ListYsid = CollectDescendantYsids(dwgc, g.Key.Ysid, ListYsid);
					}
				}
			}
			return ListYsid;
		}

		/// <summary>
		/// Climbs through Parent object references rather than Ysid_Parent; the recursive result is
		/// ignored because the same list instance is mutated in place.
		/// </summary>
		private List<int> CollectParentYsids(ZaoJia_Property dwgc, int intYSID, List<int> ListYsid)
		{
			var hz = from s in dwgc.dwgc_data.gZhys.gDicFbfx
						 .Union(dwgc.dwgc_data.gZhys.gDicZjCsxm)
						 .Union(dwgc.dwgc_data.gZhys.gDicDjCsxm)
					 where s.Ysid == intYSID
					 select s;

			if (hz.Any())
			{
				foreach (CostItem3 g in hz)
				{
                    if (g.Parent != null)
                    {
                        if (ListYsid.IndexOf(g.Parent.Ysid) < 0)
                        {
                            ListYsid.Add(g.Parent.Ysid);

                            CollectParentYsids(dwgc, g.Parent.Ysid, ListYsid);
                        }
                    }
				}
			}
			return ListYsid;
		}

		private string PrepareGcData(ZaoJia_Property dwgc, List<int> ListYsid)
		{
			try
			{
				var zhys = from s in dwgc.dwgc_data.gZhys.gDicFbfx
							   .Union(dwgc.dwgc_data.gZhys.gDicZjCsxm)
							   .Union(dwgc.dwgc_data.gZhys.gDicDjCsxm)
						   select s;

				// zh is a deferred query and CalData a snapshot; the loops below change the
				// referenced items, so later filters over CalData see those changes.
				var zh = from s in zhys
						 .Where(q=>ListYsid.IndexOf(q.Ysid) > -1)
						 select s;
				List<CostItem3> CalData = zh.ToList();

				if (zh.Any())
				{
					foreach (var item in zh)
					{
						// A zero Sjgcl is raised to 1.
						if (item.Sjgcl == 0)
						{
							item.Sjgcl = 1;
						}
					}
				}

				// Xh is compared as a case-insensitive string, not a number: "1000" sorts before
				// "999" because '1' precedes '9', so it is cleared here too.
				zh = CalData.Where(q => string.Compare(q.Xh, "999", true) <= 0);
				if (zh.Any())
				{
					foreach (var item in zh)
					{
						item.Cysl = 0;
						item.Yssl = 0;
					}
				}

				zh = CalData.Where(q => q.IsFb == true);
				if (zh.Any())
				{
					foreach (var g in zh)
					{
						g.NewFbcch = g.Fbcch;
					}
				}

				zh = CalData.Where(q => q.TagData == disMainControl.PAGES_CLASSIC_GCDATA 
								&& ("入账" == q.Zmlb 
                                    || ("调整" == q.Zmlb && q.Xh == "999")
                                    || disMainControl.pages_Control.VailGcFbType(q.FBGCLX) == false
									|| (disMainControl.pages_Control.VailGcFbType(q.FBGCLX) && q.IsFb == true) 
									));
				if (zh.Any())
				{
					foreach (var g in zh)
					{
                        // First throws when no child has Xlh "1" or "5"; the catch then returns
                        // that exception's message.
                        g.Qfid = g.Children.First(q => string.Compare(q.Xlh, "1", true) == 0 || string.Compare(q.Xlh, "5", true) == 0).Qfid;
					}
				}
				string strFind = "";
				zh = CalData.Where(q => q.Dw == ZLMCtrl.PAGES_CLASSIC_GDRCJ);
				if (zh.Any())
				{
					foreach (var g in zh)
					{
						// Items with this unit get category "6" when IsLittleQd reports true,
						// otherwise "4".
						strFind = GcDataInitial.IsLittleQd(g, false) ? "6" : "4";
						if (g.Zmlb != strFind)
						{
							g.Zmlb = strFind;
							g.Mc = g.Mc;
						}
						g.Zmlb = strFind;
					}

					// For items with Xh at or above "999", a "套换" item is re-evaluated with the
					// true flag; the unbraced else covers only the ApplyLittleQdRecursive call.
					foreach (var g in zh.Where(q => string.Compare(q.Xh, "999", true) >= 0))
					{
						if(g.Xmlb == "套换")
						{
							g.Zmlb = GcDataInitial.IsLittleQd(g, true) ? "6" : "4";
						}
						else
						ApplyLittleQdRecursive(g);
					}
				}

				zh = CalData.Where(q => q.Mc != q.Zhmc);//重新计算 综合名称
				if (zh.Any())
				{
					foreach (var g in zh)
					{
						g.Zhmc = g.Mc;
					}
				}

				string strReturn = "";
				// A non-empty result is an error message and ends preparation before the rescale.
				strReturn = CalculateGcQuantities(dwgc, ListYsid);
				if (strReturn != "")
				{
					return strReturn;
				}
				// This rescale covers every gDicDezc entry with Xh up to "999", not only those in
				// ListYsid.
				List<CostItem> ListFx = (from s in dwgc.dwgc_data.gZhys.gDicDezc
											   where string.Compare(s.Xh, "999", true) <= 0
											   select s
											   ).ToList();
				ListFx.ForEach(q =>
				{
					// Tbjqf must be computed before Tbjbf is overwritten: with Tbjbf 100, Tbzcf 50
					// and divisors 2 (true) and 4 (false), Tbjqf = 75, Tbjbf = 25 and Tbjzc =
					// 12.5.
					q.Tbjqf = (q.Tbjbf + q.Tbzcf) / disMainControl.pages_Control.GetCalValue(q, true);
					q.Tbjbf = q.Tbjbf / disMainControl.pages_Control.GetCalValue(q, false);
					
					q.Tbjzc = q.Tbzcf / disMainControl.pages_Control.GetCalValue(q, false);
				});
				return "";
			}
			catch (Exception ex)
			{
				// Nothing is rethrown; callers tell success from failure by an empty or non-empty
				// string.
				return ex.Message;
			}
		}
	}
}
