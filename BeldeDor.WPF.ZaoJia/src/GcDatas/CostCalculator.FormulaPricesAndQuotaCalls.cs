/*
 * Prices cost items and rolls their totals up through parent links, sums unit totals across the
 * project tree, and collects the item ids touched by a change. CalculateItemPrices walks a
 * pre-sorted list. Each item either gets its totals from its children or evaluates its formula
 * through the shared g_CalEngine. The result is then adjusted by the unit's share entries in
 * gZhys.gDicFtmx. All rounding uses the global PreDeGLJ precision, except the fixed two-place unit
 * price in the child roll-ups. The CalDingE overloads find a unit in pData.gGcList by Ysid and
 * return ancestor and descendant ids filtered to that unit's gDicZhys keys.
 */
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
		/// <summary>
		/// Walks up the Parent chain recursively. With stopBelowMinusOne it stops at the item whose
		/// parent is null or has Fbcch -1, so for the chain A(-1) &gt; B &gt; C, calling on C
		/// returns B. Without it, the walk goes up to the root.
		/// </summary>
		private CostItem3 FindTopAncestor (CostItem3 item, bool stopBelowMinusOne = true)
		{
			if (stopBelowMinusOne)
			{
				if (item.Parent != null && item.Parent.Fbcch != - 1)
				{
					return FindTopAncestor (item.Parent, stopBelowMinusOne);
				}
				else
				{
					return item;
				}
			}
			else
			{
				if (item.Parent != null)
				{
					return FindTopAncestor (item.Parent, stopBelowMinusOne);
				}
				else
				{
					return item;
				}
			}
			;
		}

		private void UpdateCodeReferences (ZaoJia_Property property, List<CostItem3> ListParentCodeZhys, List<CostItem3> listcodeHasZhys, string code)
		{
			foreach (CostItem3 codeItem in listcodeHasZhys)
			{
				List<CostItem3> ancestors = GetAncestors (codeItem);
				// Keeps only ancestors with Fbcch -1, then those that pass HasMatchingEntry. If
				// any remain, codeItem.Zhhj ends at zero in the loop below.
				List<CostItem3> minusOneAncestors = ancestors.Where(item => item.Fbcch == - 1).ToList();
				List<CostItem3> matchedAncestors = minusOneAncestors.Where(HasMatchingEntry).ToList();
				// Jsjc is seeded from the formula text, so the later text checks start from the
				// item's own formula.
				if (String.IsNullOrEmpty(codeItem.Jsjc))
				{
					codeItem.Jsjc = codeItem.Jsgs;
				}
				if (!codeItem.Jsjc.Contains(StringTable.StringLookup.GetString(169082)))
				{
					codeItem.Jsjc += StringTable.StringLookup.GetString(169174);
					foreach (var n in matchedAncestors)
					{
						codeItem.Zhhj = 0m;
					}
				}
				// The code is appended only once, so repeated calls do not duplicate it.
				if (!codeItem.Jsjc.Contains (code))
				{
					codeItem.Jsjc = codeItem.Jsjc + StringTable.StringLookup.GetString(18464) + code;
				}
				// Items outside ListParentCodeZhys have the text appended above stripped again, so
				// it stays only on items in that list.
				if (!ListParentCodeZhys.Contains (codeItem))
				{
					codeItem.Jsjc = codeItem.Jsjc.Replace(StringTable.StringLookup.GetString(169174), "");
				}
			}
			;
		}

		/// <summary>
		/// Prices items in list order. An item without a formula sums its children's Zhhj, so
		/// children must come before their parent in ListSortZhys, or the parent sums stale values.
		/// </summary>
		private void CalculateItemPrices (ZaoJia_Property property, List<CostItem3> ListSortZhys, List<CostItem3> ListCode)
		{
			
			if (ListSortZhys.Any())
			{
				string formula = String.Empty;
				bool reportMissing = true;
                // Computed once per call; it chooses whether the formula result is a unit price
                // (true) or a total (false).
                bool isCalcZhhj = property.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(23782)) == StringTable.StringLookup.GetString(132600); ;
                foreach (CostItem3 jsItem in ListSortZhys)
                {
                    formula = jsItem.Jsgs ?? "";
                    if (formula == "")
                    {
                        CalculateParentPrice(jsItem);
                    }
                    else
                    {
                        // The flag reportMissing is shared by reference across all items in this loop.
                        formula = EvaluateFormula(formula, property.dwgc_data.gGchz.gDicQfbl, ListCode, ref reportMissing);
                        jsItem.Jsjs = MathExtension.Round(g_CalEngine.Evaluate(formula), GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                        // Cleared so a share amount from an earlier run is not kept when no share
                        // entries exist.
                        jsItem.Txf = decimal.Zero;
                        // Unit-price mode: for Jsjs 12.5 and Yssl 4, Zhdj is 12.5 and Zhhj is 50.
                        if (isCalcZhhj)
                        {
                            jsItem.Zhdj = MathExtension.Round(jsItem.Jsjs,GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            jsItem.Zhhj = MathExtension.Round(jsItem.Zhdj * jsItem.Yssl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                        }
                        else
                        {
                            // Total mode: for Jsjs 50 and Sjgcl 4, Zhdj is 12.5. When Sjgcl is
                            // zero, Zhdj equals Zhhj, which avoids dividing by zero. Zhhj_Before
                            // keeps the total before shares are added.
                            jsItem.Zhhj = MathExtension.Round(jsItem.Jsjs, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            jsItem.Zhhj_Before = jsItem.Zhhj;
                            jsItem.Zhdj = jsItem.Sjgcl == decimal.Zero ? jsItem.Zhhj : MathExtension.Round(jsItem.Zhhj / jsItem.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                        }
                        if (property.dwgc_data.gZhys.gDicFtmx.Any())
                        {
                            // Flattens the ListFtMb entries of every share record and adds those
                            // whose Ysid matches this item. For a total of 50 and matching shares
                            // of 10 and 5, Txf is 15 and Zhhj is 65.
                            List<ZaoJia_GC_FtMb> templateShares = property.dwgc_data.gZhys.gDicFtmx.Where(h => h.ListFtMb.Any()).SelectMany(h => h.ListFtMb, (h, i) => i).ToList();
                            decimal sharedAmount = templateShares.Where(h => h.Ysid == jsItem.Ysid).Sum(h => h.Zhje);
                            jsItem.Txf = sharedAmount;
                            jsItem.Zhhj += jsItem.Txf;
                            List<ZaoJia_GC_FtY> sourceShares = property.dwgc_data.gZhys.gDicFtmx.Where(h => h.ListFty.Any()).SelectMany(h => h.ListFty, (h, i) => i).ToList();
                            // An item listed as a share source in any ListFty is flagged IsTxy,
                            // and its Txf, Zhdj and Zhhj are set to zero.
                            if (sourceShares.Any(h => h.Ysid == jsItem.Ysid))
                            {
                                jsItem.IsTxy = true;
                                jsItem.Txf = decimal.Zero;
                                jsItem.Zhdj = decimal.Zero;
                                jsItem.Zhhj = decimal.Zero;
                            }
                            // The unit price is recomputed from the adjusted total. In unit-price
                            // mode the total is then rebuilt from the rounded unit price: Zhhj 65
                            // and Sjgcl 4 give Zhdj 16.25, and with Yssl 4 the total is 65 again.
                            jsItem.Zhdj = jsItem.Sjgcl == decimal.Zero ? jsItem.Zhhj : MathExtension.Round(jsItem.Zhhj / jsItem.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            if (isCalcZhhj)
                            {
                                jsItem.Zhhj = MathExtension.Round(jsItem.Zhdj * jsItem.Yssl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            }
                        }
                        UpdateDeviationRate(jsItem);
                    }
                    // Runs after each flagged item, whether it was priced by formula or by
                    // roll-up, so the summary reflects every item processed so far.
                    if (jsItem.IsZd)
                    {
                        SetSummaryTotal(property);
                    }
                }
            }
        }

        /// <summary>
        /// Only formula-less items are rolled up. For children summing to 100, Sjgcl 4 and Yssl 2,
        /// Zhdj is 25 (two decimal places) and Zhhj is 100 × 2 / 4 = 50, unrounded. A zero Sjgcl or
        /// Yssl counts as one.
        /// </summary>
        private void CalculateParentPrice (CostItem3 item)
		{
			if(!String.IsNullOrEmpty(item.Jsgs))
				return;
            decimal childrenTotal = item.Children.Sum(c => c.Zhhj);
            item.Zhdj = MathExtension.Round(childrenTotal / (item.Sjgcl == decimal.Zero ? decimal.One : item.Sjgcl), 2);
            item.Zhhj = childrenTotal * (item.Yssl == decimal.Zero ? decimal.One : item.Yssl) / (item.Sjgcl == decimal.Zero ? decimal.One : item.Sjgcl);
            UpdateDeviationRate(item);
        }

        /// <summary>
        /// Post-order recursion. An item in ListJsgs is left as it is, along with its whole
        /// subtree. Any other item first recomputes its descendants and then rolls up like
        /// CalculateParentPrice, without the formula check. A leaf outside ListJsgs sums an empty
        /// child set and ends with zero Zhdj and Zhhj.
        /// </summary>
        private void CalculateChildrenPrices (List<CostItem3> ListJsgs, CostItem3 item)
		{
			if (ListJsgs.Contains (item))
			{
			}
			else
			{
				foreach (var child in item.Children)
				{
					CalculateChildrenPrices (ListJsgs, child);
				}
				;
				decimal childrenTotal = item.Children.Sum(c => c.Zhhj);
                item.Zhdj = MathExtension.Round(childrenTotal / (item.Sjgcl == decimal.Zero ? decimal.One : item.Sjgcl), 2);
                item.Zhhj = childrenTotal * (item.Yssl == decimal.Zero ? decimal.One : item.Yssl) / (item.Sjgcl == decimal.Zero ? decimal.One : item.Sjgcl);
                UpdateDeviationRate(item);
			}
		}

		public void UpdateDWGCZJ ()
		{
			// Runs before the sums because SumPropertyValue walks unit.Items.
			GcDataArrange.ResetChildAndParent (pData.gGcList);
			foreach (var unit in pData.gGcList)
			{
				// Only nodes with Lb other than 3 get totals. Each total comes straight from the
				// Lb 3 leaves below them, so the order of gGcList does not affect the results.
				if (unit.Lb != 3)
				{
					unit.Zzj = SumPropertyValue (unit, StringTable.StringLookup.GetString(60576));
					unit.FbfxHj = SumPropertyValue (unit, StringTable.StringLookup.GetString(169192));
					unit.CsxmHj = SumPropertyValue (unit, StringTable.StringLookup.GetString(169208));
					unit.QtxmHj = SumPropertyValue (unit, StringTable.StringLookup.GetString(169224));
					unit.GfHj = SumPropertyValue (unit, StringTable.StringLookup.GetString(169240));
					unit.SjHj = SumPropertyValue (unit, StringTable.StringLookup.GetString(169252));
					unit.Aqwm = SumPropertyValue (unit, StringTable.StringLookup.GetString(169264));
					unit.Zgj = SumPropertyValue (unit, StringTable.StringLookup.GetString(97042));
					unit.Zlje = SumPropertyValue (unit, StringTable.StringLookup.GetString(86384));
					unit.Zygczgj = SumPropertyValue (unit, StringTable.StringLookup.GetString(169276));
					unit.JrgHj = SumPropertyValue (unit, StringTable.StringLookup.GetString(169294));
					unit.Zcbfwf = SumPropertyValue (unit, StringTable.StringLookup.GetString(87476));
				}
			}
			;
		}

		/// <summary>
		/// A leaf (Lb 3) reads the named property through reflection, only when it is writable and
		/// its type name matches one of the two looked-up names. Otherwise, or when no property has
		/// that name, the value is 0. Leaf values are rounded, and inner nodes add their children's
		/// results without further rounding. A node with no Items gives 0.
		/// </summary>
		private decimal SumPropertyValue (ZaoJia_Property unit, string propertyName)
		{
			if (unit.Lb == 3)
			{
				decimal value;
				value = 0;
				PropertyInfo[] properties = typeof (ZaoJia_Property).GetProperties();
				PropertyInfo property = properties.FirstOrDefault(j => j.Name == propertyName);
				if (property != null && property.CanWrite)
				{
					string typeName = property.PropertyType.ToString();
					if (typeName == StringTable.StringLookup.GetString(168482) || typeName == StringTable.StringLookup.GetString(168514))
					{
						value = ((decimal) property.GetValue (unit, null));
					}
					;
				}
				return MathExtension.Round(value, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
			}
			else
			{
				decimal total = 0;
				foreach (var child in unit.Items)
				{
					total += SumPropertyValue (child, propertyName);
				}
				return total;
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

		/// <summary>
		/// Returns false when no unit has the GUID. Otherwise it recalculates that unit's costs, if
		/// bolcalGcfy is set, and returns true.
		/// </summary>
		public bool CalCsRate (string GcGuid, bool bolcalGcfy = true)
		{
			string a = string.Empty;
			ZaoJia_Property dwgc = null;
			if (pData.gGcList.Where(cgc => cgc.Ysid == GcGuid).Any())
			{
				dwgc = pData.gGcList.Where(cgc => cgc.Ysid == GcGuid).ElementAt(0);
			}
			else
				return false;
			if (bolcalGcfy)
			{
				CalculateCosts(dwgc);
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
				// The item's own id comes first, followed by its descendants and then its
				// ancestors.
				var listYsid = new List<int>();
				listYsid.Add(DingE.Ysid);
				listYsid.AddRange(GetDescendants(DingE).Select(h => h.Ysid));
				listYsid.AddRange(GetAncestors(DingE).Select(h => h.Ysid));
                List<int> listGcs = listYsid.Distinct().ToList();
                // Iterates over the distinct copy, so removing entries from listYsid does not
                // change the sequence being enumerated.
                listGcs.ForEach(h => {
                    if (!dwgc.dwgc_data.gZhys.gDicZhys.ContainsKey(h))
                        listYsid.Remove(h);
                });
				// Collapses ids added more than once into a single entry.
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

		/// <summary>
		/// Ancestors shared by several items are added once per item, so for two siblings the
		/// parent id appears twice in the list but once in the result. RemoveAll drops every
		/// occurrence of an id missing from gDicZhys.
		/// </summary>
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
				// On failure this overload marks the unit before logging, which the single-item
				// overload does not do, and then returns an empty list.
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
