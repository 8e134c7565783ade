using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Xml.Linq;
using BeldeDor.WPF.ZaoJia.Common;
namespace BeldeDor.WPF.ZaoJia.GcDatas
{
	public partial class CostCalculator : ICalculate
	{
		private CostItem3 FindTopAncestor (CostItem3 a, bool b = true)
		{
			// In this mode the climb stops below any parent whose Fbcch is -1. The result is the
			// highest ancestor reached without crossing into such a parent.
			if (b)
			{
				if (a.Parent != null && a.Parent.Fbcch != - 1)
				{
					return FindTopAncestor (a.Parent, b);
				}
				else
				{
					return a;
				}
			}
			else
			{
				if (a.Parent != null)
				{
					return FindTopAncestor (a.Parent, b);
				}
				else
				{
					return a;
				}
			}
			;
		}

		private void UpdateCodeReferences (ZaoJia_Property a, List<CostItem3> ListParentCodeZhys, List<CostItem3> listcodeHasZhys, string b)
		{
			foreach (CostItem3 d in listcodeHasZhys)
			{
				List<CostItem3> e = GetAncestors (d);
				List<CostItem3> g = e.Where(item => item.Fbcch == - 1).ToList();
				List<CostItem3> h = g.Where(HasMatchingEntry).ToList();
				if (String.IsNullOrEmpty(d.Jsjc))
				{
					d.Jsjc = d.Jsgs;
				}
				if (!d.Jsjc.Contains(StringTable.StringLookup.GetString(169082)))
				{
					d.Jsjc += StringTable.StringLookup.GetString(169174);
					// Zhhj is reset once per matching ancestor, so any match at all leaves it at
					// zero.
					foreach (var n in h)
					{
						d.Zhhj = 0m;
					}
				}
				// The code b is appended only once, so repeated calls do not duplicate it.
				if (!d.Jsjc.Contains (b))
				{
					d.Jsjc = d.Jsjc + StringTable.StringLookup.GetString(18464) + b;
				}
				if (!ListParentCodeZhys.Contains (d))
				{
					// The marker is stripped again from items that are not in ListParentCodeZhys.
					d.Jsjc = d.Jsjc.Replace(StringTable.StringLookup.GetString(169174), "");
				}
			}
			;
		}

		private void CalculateItemPrices (ZaoJia_Property a, List<CostItem3> ListSortZhys, List<CostItem3> ListCode)
		{
			
			if (ListSortZhys.Any())
			{
				string c = String.Empty;
				bool d = true;
                // When true, the total is the unit price times Yssl. When false, the formula
                // result is taken as the total and the unit price is derived from Sjgcl.
                bool isCalcZhhj = a.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(23782)) == StringTable.StringLookup.GetString(132600); ;
                foreach (CostItem3 jsItem in ListSortZhys)
                {
                    c = jsItem.Jsgs ?? "";
                    if (c == "")
                    {
                        CalculateParentPrice(jsItem);
                    }
                    else
                    {
                        // The flag d is shared by reference across all items in this loop.
                        c = EvaluateFormula(c, a.dwgc_data.gGchz.gDicQfbl, ListCode, ref d);
                        jsItem.Jsjs = MathExtension.Round(g_CalEngine.Evaluate(c), GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                        jsItem.Txf = decimal.Zero;
                        if (isCalcZhhj)
                        {
                            jsItem.Zhdj = MathExtension.Round(jsItem.Jsjs,GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            jsItem.Zhhj = MathExtension.Round(jsItem.Zhdj * jsItem.Yssl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                        }
                        else
                        {
                            jsItem.Zhhj = MathExtension.Round(jsItem.Jsjs, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            jsItem.Zhhj_Before = jsItem.Zhhj;
                            // With a zero Sjgcl, the unit price equals the total instead of
                            // dividing.
                            jsItem.Zhdj = jsItem.Sjgcl == decimal.Zero ? jsItem.Zhhj : MathExtension.Round(jsItem.Zhhj / jsItem.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                        }
                        if (a.dwgc_data.gZhys.gDicFtmx.Any())
                        {
                            List<ZaoJia_GC_FtMb> n = a.dwgc_data.gZhys.gDicFtmx.Where(h => h.ListFtMb.Any()).SelectMany(h => h.ListFtMb, (h, i) => i).ToList();
                            // This is the sum of every apportioned amount aimed at this item. It
                            // is 0 when no template entry matches.
                            decimal o = n.Where(h => h.Ysid == jsItem.Ysid).Sum(h => h.Zhje);
                            jsItem.Txf = o;
                            jsItem.Zhhj += jsItem.Txf;
                            List<ZaoJia_GC_FtY> p = a.dwgc_data.gZhys.gDicFtmx.Where(h => h.ListFty.Any()).SelectMany(h => h.ListFty, (h, i) => i).ToList();
                            // Items listed as apportioning sources (ListFty) keep IsTxy but end
                            // with a zero total, even after their share was added above.
                            if (p.Any(h => h.Ysid == jsItem.Ysid))
                            {
                                jsItem.IsTxy = true;
                                jsItem.Txf = decimal.Zero;
                                jsItem.Zhdj = decimal.Zero;
                                jsItem.Zhhj = decimal.Zero;
                            }
                            // The unit price is recalculated because the apportioned fee has
                            // changed Zhhj. When Sjgcl is zero, the unit price takes the total so
                            // no division happens.
                            jsItem.Zhdj = jsItem.Sjgcl == decimal.Zero ? jsItem.Zhhj : MathExtension.Round(jsItem.Zhhj / jsItem.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            if (isCalcZhhj)
                            {
                                jsItem.Zhhj = MathExtension.Round(jsItem.Zhdj * jsItem.Yssl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            }
                        }
                        UpdateDeviationRate(jsItem);
                    }
                    // The project summary is refreshed after each flagged item, so later items see
                    // the updated totals.
                    if (jsItem.IsZd)
                    {
                        SetSummaryTotal(a);
                    }
                }
            }
        }

        private void CalculateParentPrice (CostItem3 a)
		{
			if(!String.IsNullOrEmpty(a.Jsgs))
				return;
            decimal b = a.Children.Sum(c => c.Zhhj);
            // Each parent value comes from the sum of its children's totals. A zero Sjgcl or Yssl
            // counts as 1, so the division is never by zero. Zhdj is rounded to 2 places, but Zhhj
            // is left unrounded. For example, children summing to 300 with Sjgcl 3 and Yssl 6 give
            // Zhdj 100 and Zhhj 600.
            a.Zhdj = MathExtension.Round(b / (a.Sjgcl == decimal.Zero ? decimal.One : a.Sjgcl), 2);
            a.Zhhj = b * (a.Yssl == decimal.Zero ? decimal.One : a.Yssl) / (a.Sjgcl == decimal.Zero ? decimal.One : a.Sjgcl);
            UpdateDeviationRate(a);
        }

        private void CalculateChildrenPrices (List<CostItem3> ListJsgs, CostItem3 a)
		{
			// An item with its own formula is skipped together with its whole subtree. Its
			// children are then not recalculated by this pass.
			if (ListJsgs.Contains (a))
			{
			}
			else
			{
				foreach (var d in a.Children)
				{
					CalculateChildrenPrices (ListJsgs, d);
				}
				;
				decimal b = a.Children.Sum(c => c.Zhhj);
                a.Zhdj = MathExtension.Round(b / (a.Sjgcl == decimal.Zero ? decimal.One : a.Sjgcl), 2);
                a.Zhhj = b * (a.Yssl == decimal.Zero ? decimal.One : a.Yssl) / (a.Sjgcl == decimal.Zero ? decimal.One : a.Sjgcl);
                UpdateDeviationRate(a);
			}
		}

		public void UpdateDWGCZJ ()
		{
			// Parent and child links are rebuilt first, because the sums below walk Items.
			GcDataArrange.ResetChildAndParent (pData.gGcList);
			foreach (var a in pData.gGcList)
			{
				// Leaf entries (Lb 3) are only sources for the sums and are never assigned totals.
				if (a.Lb != 3)
				{
					a.Zzj = SumPropertyValue (a, StringTable.StringLookup.GetString(60576));
					a.FbfxHj = SumPropertyValue (a, StringTable.StringLookup.GetString(169192));
					a.CsxmHj = SumPropertyValue (a, StringTable.StringLookup.GetString(169208));
					a.QtxmHj = SumPropertyValue (a, StringTable.StringLookup.GetString(169224));
					a.GfHj = SumPropertyValue (a, StringTable.StringLookup.GetString(169240));
					a.SjHj = SumPropertyValue (a, StringTable.StringLookup.GetString(169252));
					a.Aqwm = SumPropertyValue (a, StringTable.StringLookup.GetString(169264));
					a.Zgj = SumPropertyValue (a, StringTable.StringLookup.GetString(97042));
					a.Zlje = SumPropertyValue (a, StringTable.StringLookup.GetString(86384));
					a.Zygczgj = SumPropertyValue (a, StringTable.StringLookup.GetString(169276));
					a.JrgHj = SumPropertyValue (a, StringTable.StringLookup.GetString(169294));
					a.Zcbfwf = SumPropertyValue (a, StringTable.StringLookup.GetString(87476));
				}
			}
			;
		}

		private decimal SumPropertyValue (ZaoJia_Property a, string b)
		{
			// Entries with Lb 3 are leaves. They read a decimal property by name through
			// reflection, and a missing or read-only property yields 0. Other entries sum their
			// Items recursively.
			if (a.Lb == 3)
			{
				decimal g;
				g = 0;
				PropertyInfo[] h = typeof (ZaoJia_Property).GetProperties();
				PropertyInfo i = h.FirstOrDefault(j => j.Name == b);
				if (i != null && i.CanWrite)
				{
					string m = i.PropertyType.ToString();
					string n = m;
					string o = n;
					if (o == StringTable.StringLookup.GetString(168482) || o == StringTable.StringLookup.GetString(168514))
					{
						g = ((decimal) i.GetValue (a, null));
					}
					;
				}
				return MathExtension.Round(g, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
			}
			else
			{
				decimal d = 0;
				foreach (var s in a.Items)
				{
					d += SumPropertyValue (s, b);
				}
				return d;
			}
		}

		public List<int> CalCsRate(string GcGuid, CostItem3 Cs)
		{
			return null;
		}

		public List<int> CalCsRate(string GcGuid, List<int> ListYsid)
		{
			return null;
		}

		public bool CalCsRate (string GcGuid, bool bolcalGcfy = true)
		{
			string a = string.Empty;
			ZaoJia_Property b = null;
			// Only the first project with a matching Ysid is used. If none matches, false is
			// returned and nothing is calculated.
			if (pData.gGcList.Where(cgc => cgc.Ysid == GcGuid).Any())
			{
				b = pData.gGcList.Where(cgc => cgc.Ysid == GcGuid).ElementAt(0);
			}
			else
				return false;
			if (bolcalGcfy)
			{
				CalculateCosts(b);
			}
			return true;
		}

		public List<int> CalDingE(string GcGuid, CostItem3 DingE)
		{
			try
			{
				string a = String.Empty;
				ZaoJia_Property dwgc = null;
				if (pData.gGcList.Where(h => h.Ysid == GcGuid).Any())
				{
					dwgc = pData.gGcList.Where(h => h.Ysid == GcGuid).FirstOrDefault();
					if (dwgc == null)
					{
						return new List<int>();
					}
				}
				else
					return new List<int>();
				// The result is the item, its descendants and its ancestors, restricted to ids
				// present in gDicZhys.
				var listYsid = new List<int>();
				listYsid.Add(DingE.Ysid);
				listYsid.AddRange(GetDescendants(DingE).Select(h => h.Ysid));
				listYsid.AddRange(GetAncestors(DingE).Select(h => h.Ysid));
                // The loop runs over a distinct copy, so removing from listYsid is allowed during
                // it. Remove drops only the first occurrence, and the Distinct call that follows
                // collapses any duplicates left behind.
                List<int> listGcs = listYsid.Distinct().ToList();
                listGcs.ForEach(h => {
                    if (!dwgc.dwgc_data.gZhys.gDicZhys.ContainsKey(h))
                        listYsid.Remove(h);
                });
				listYsid =listYsid.Distinct().ToList();
				return listYsid;
			}
			catch (Exception e)

			{
				GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + e.Message + StringTable.StringLookup.GetString(169308));
				return new List<int>();
				;
			}
		}

		public List<int> CalDingE(string GcGuid, List<CostItem3> ListZhys)
		{
			try
			{
				string a = String.Empty;
				ZaoJia_Property dwgc = null;
				if (pData.gGcList.Where(cgc => cgc.Ysid == GcGuid).Any())
				{
					dwgc = pData.gGcList.Where(cgc => cgc.Ysid == GcGuid).FirstOrDefault();
					if (dwgc == null)
					{
						return new List<int>();
					}
				}
				else
					return new List<int>();
				var listYsid = new List<int>();
				listYsid.AddRange(ListZhys.Select(h => h.Ysid).ToList());
                ListZhys.ForEach(h => listYsid.AddRange(GetDescendants(h).Select(s => s.Ysid)));
                ListZhys.ForEach(h => listYsid.AddRange(GetAncestors(h).Select(s => s.Ysid)));
                List<int> listGcs = listYsid.Distinct().ToList();
                listGcs.ForEach(h => {
                    if (!dwgc.dwgc_data.gZhys.gDicZhys.ContainsKey(h))
                        listYsid.RemoveAll(x => x == h);
                });
                listYsid =listYsid.Distinct().ToList();
				return listYsid;
            }
			catch (Exception e)

			{
				// Only this overload marks the project as failed before logging. Both overloads
				// return an empty list on error.
				MarkErrorFlag(GcGuid);
				GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + e.Message + StringTable.StringLookup.GetString(169358));
				return new List<int>();
				;
			}
		}

		public bool CalDingE(string GcGuid)
		{
			return true;
		}
	}
}
