/*
 * Fills in unit prices for the entries in pro.dwgc_data.gZhys.gDicDezc from the summary rows in
 * pro.dwgc_data.gGchz.gDicRcjHz, then rolls child entries up into their PbParent entries. The
 * summary rows are first normalised so each carries a usable Xxj. Top-level entries then copy
 * prices from the summary row matching on seven key fields, and parents take sums of their
 * children, with particular summary rows overriding those sums. Entries and rows are changed in
 * place, and the outcome is returned as a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
	public partial class CostCalculator : ICalculate
	{
		/// <summary>
		///     计算单价
		/// </summary>
		/// <param name="pro">工程属性</param>
		/// <returns>成功返回空字符串，失败返回错误信息</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string CalculateCost(ZaoJia_Property pro, bool blMm20042)
		{
			try
			{
				List<CostItem> listtemp2;
				MergeDezcIntoRcj(pro, pro.dwgc_data.gZhys.gDicDezc, 2);
				RecalculateGcCosts(pro);
				// An int's GetHashCode is the value itself, so this compares the setting with the
				// enum's integer as text. Both branches set Csdj and Hsdj to Xxj and zero both
				// rates for RcjLb 1 rows; they differ only in whether other rows take Xxj from
				// Csdj (here) or Hsdj (else).
				if (pData.gGcList[0].GetValue("Imdbj", "Cxjsbbl") == ((int)EnumJSFF.HeJiaJiSu).GetHashCode().ToString())
				{
					foreach (var it in pro.dwgc_data.gGchz.gDicRcjHz)
					{
						if (it.RcjLb == 1)
						{
							it.Csdj = it.Xxj;
							it.Hsdj = it.Xxj;
							it.Sjfl = 0;
							it.Cbffl = 0;
						}
						else
						{
							it.Xxj = it.Csdj;
						}
					}
				}
				else
				{
					foreach (var it in pro.dwgc_data.gGchz.gDicRcjHz)
					{
						if (it.RcjLb == 1)
						{
							it.Csdj = it.Xxj;
							it.Hsdj = it.Xxj;
							it.Sjfl = 0;
							it.Cbffl = 0;
						}
						else
						{
							it.Xxj = it.Hsdj;
						}
					}
				}



				// Entries whose FjID passes IsHandNullOrEmpty count as top level; each is matched
				// to summary rows on all seven fields together, keeping only rows that pass
				// CanShow.
				listtemp2 = pro.dwgc_data.gZhys.gDicDezc.Where(t => t.FjID.IsHandNullOrEmpty()).ToList();
				if (listtemp2.Any())
				{
					var query1 = (from x in listtemp2
								  join y in pro.dwgc_data.gGchz.gDicRcjHz on new
								  {
									  I1 = x.XmSort,
									  I2 = x.Code,
									  I3 = x.Name,
									  I4 = x.Wdh,
									  I5 = x.blLbsd,
									  I6 = x.IsUserFw,
									  I7 = x.FwType
								  } equals new
								  {
									  I1 = y.XmSort,
									  I2 = y.Code,
									  I3 = y.Name,
									  I4 = y.Wdh,
									  I5 = y.blLbsd,
									  I6 = y.IsUserFw,
									  I7 = y.FwType
								  }
								  where y.CanShow()
								  select new { c1 = x, y.Xxj, y.Hsdj, y.Csdj, y.Sjfl, y.Cbffl }).ToList();
					var data2 = query1.Select(t => t.c1).Distinct().ToList();
					// Equal counts mean no entry matched more than one row, so every match is
					// applied directly; entries A and B yielding three join results fall to the
					// else branch.
					if (data2.Count == query1.Count) //无一条记录对应多条记录的情况
					{
						if (query1.Any())
						{
							foreach (var item in query1)
							{
								item.c1.Xxj = item.Xxj;
								item.c1.Hsdj = item.Hsdj;
								item.c1.Csdj = item.Csdj;
								item.c1.Sjfl = item.Sjfl;
								item.c1.Cbffl = item.Cbffl;
								// Example: Xxj 12.5 with Sjsl 4 gives XHj 50, rounded to PreZCXhj
								// places.
								item.c1.XHj = (item.c1.Xxj*item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
							}
						}
					}
					else //多条记录对应的情况 则一个对应一个
					{
						if (query1.Any())
						{
							var listTem = new List<CostItem>();
							foreach (var item in query1)
							{
								// An entry that matched several rows keeps only its first match in
								// join order; listTem skips the rest.
								if (listTem.Contains(item.c1)) //已经在去除集合中
								{
									continue;
								}
								item.c1.Xxj = item.Xxj;
								item.c1.Hsdj = item.Hsdj;
								item.c1.Csdj = item.Csdj;
								item.c1.Sjfl = item.Sjfl;
								item.c1.Cbffl = item.Cbffl;
								item.c1.XHj = (item.c1.Xxj*item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
								listTem.Add(item.c1);
							}
						}
					}
				}


				// Built once, after the copy above, so the sums use the children's current prices
				// and are not refreshed when parents change below. Each price is rounded before
				// summing: with PreZGXxj 2, children at 1.234 and 2.346 give 1.23 + 2.35 = 3.58.
				var query2 = (from t in pro.dwgc_data.gZhys.gDicDezc.Where(p => p.PbParent != null)
							  group t by new
							  {
								  t.PbParent
							  }
					into g
							  select new
							  {
								  g.Key,
								  Hsdj = g.Sum(v => decimal.Round(v.Hsdj, GlobalZaoJia.gSet.SoftInfo.Precision.PreZGHsdj)),
								  Csdj = g.Sum(v => decimal.Round(v.Csdj, GlobalZaoJia.gSet.SoftInfo.Precision.PreZGCsdj)),
								  Xxj = g.Sum(v => decimal.Round(v.Xxj, GlobalZaoJia.gSet.SoftInfo.Precision.PreZGXxj)),
							  }).ToList();
				listtemp2 = pro.dwgc_data.gZhys.gDicDezc.Where(t => t.FjID.IsHandNullOrEmpty())
					 .ToList();
				if (listtemp2.Any())
				{
					// Each top-level entry that is some child's PbParent takes those sums as its
					// Xxj, Csdj and Hsdj; Sjfl and Cbffl are left as they were.
					var query1 = (from x in listtemp2
								  join y in query2 on new
								  {
									  c1 = x
								  } equals new
								  {
									  c1 = y.Key.PbParent
								  }
								  select new { c1 = x, y.Xxj, y.Csdj, y.Hsdj }).ToList();
					if (query1.Any())
					{
						foreach (var item in query1)
						{
							item.c1.Xxj = item.Xxj;
							item.c1.Csdj = item.Csdj;
							item.c1.Hsdj = item.Hsdj;
							item.c1.XHj = (item.c1.Xxj*item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
						}
					}
				}

				listtemp2 = pro.dwgc_data.gZhys.gDicDezc.Where(t => t.FjID.IsHandNullOrEmpty())
					 .ToList();
				if (listtemp2.Any())
				{
					var query1 = (from x in listtemp2
								  join y in query2 on new
								  {
									  c1 = x
								  } equals new
								  {
									  c1 = y.Key.PbParent
								  }
								  select new { c1 = x, y.Xxj, y.Csdj, y.Hsdj }).ToList();
					if (query1.Any())
					{
						foreach (var item in query1)
						{
							item.c1.Xxj = item.Xxj;
							item.c1.Csdj = item.Csdj;
							item.c1.Hsdj = item.Hsdj;
							item.c1.XHj = (item.c1.Xxj*item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
						}
					}
					// Entries matching a row with Clx "HJ02" and RcjLb 1 take that row's prices,
					// overriding the sums just applied; CanShow is not checked here.
					if (pro.dwgc_data.gGchz.gDicRcjHz.Any(t => t.RcjLb == 1)) //人材机汇总存在人工
					{
						var query5 = (from x in listtemp2
									  join y in pro.dwgc_data.gGchz.gDicRcjHz on new
									  {
										  I1 = x.XmSort,
										  I2 = x.Code,
										  I3 = x.Name,
										  I4 = x.Wdh,
										  I5 = x.blLbsd,
										  I6 = x.IsUserFw,
										  I7 = x.FwType
									  } equals new
									  {
										  I1 = y.XmSort,
										  I2 = y.Code,
										  I3 = y.Name,
										  I4 = y.Wdh,
										  I5 = y.blLbsd,
										  I6 = y.IsUserFw,
										  I7 = y.FwType
									  }
									  where y.Clx == "HJ02" && y.RcjLb == 1
									  select new { c1 = x, y.Xxj, y.Hsdj, y.Csdj, y.Sjfl, y.Cbffl }).ToList();

						if (query5.Any())
						{
							foreach (var item in query5)
							{
								item.c1.Xxj = item.Xxj;
								item.c1.Csdj = item.Csdj;
								item.c1.Hsdj = item.Hsdj;
								item.c1.XHj = (item.c1.Xxj*item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
							}
						}
					}

				}

				listtemp2 = pro.dwgc_data.gZhys.gDicDezc.Where(t => t.FjID.IsHandNullOrEmpty())
					 .OrderBy(t => t.Ysid).ThenByDescending(t => t.Sjxh).ToList();
				if (listtemp2.Any())
				{
					// Sums the children's XHj per parent, so a parent's Xxj becomes its children's
					// total cost. Example: children with XHj 7.16 and 3.00 give Xxj 10.16, with
					// Csdj and Hsdj cleared to 0.
					var query3 = (from t in pro.dwgc_data.gZhys.gDicDezc.Where(p => listtemp2.Contains(p.PbParent))
								  group t by new
								  {
									  t.PbParent
								  }
						into g
								  select new
								  {
									  g.Key,
									  Xxj = g.Sum(v => v.XHj)
								  }).ToList();
					var query4 = (from x in listtemp2
								  join y in query3 on new
								  {
									  c1 = x
								  } equals new
								  {
									  c1 = y.Key.PbParent
								  }
								  select new { c1 = x, y.Xxj }).ToList();
					if (query4.Any())
					{
						foreach (var item in query4)
						{
							item.c1.Xxj = item.Xxj;
							item.c1.Csdj = 0;
							item.c1.Hsdj = 0;
							item.c1.XHj = (item.c1.Xxj*item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
						}
					}

					// Entries matching a row of FwType FwType_FwFei then take that row's prices
					// instead of the XHj total.
					if (pro.dwgc_data.gGchz.gDicRcjHz.Any(t => t.FwType == ZaoJia_Ciqd.FwType_FwFei))
					{
						var query5 = (from x in listtemp2
									  join y in pro.dwgc_data.gGchz.gDicRcjHz on new
									  {
										  I1 = x.XmSort,
										  I2 = x.Code,
										  I3 = x.Name,
										  I4 = x.Wdh,
										  I5 = x.blLbsd,
										  I6 = x.IsUserFw,
										  I7 = x.FwType
									  } equals new
									  {
										  I1 = y.XmSort,
										  I2 = y.Code,
										  I3 = y.Name,
										  I4 = y.Wdh,
										  I5 = y.blLbsd,
										  I6 = y.IsUserFw,
										  I7 = y.FwType
									  }
									  where y.FwType == ZaoJia_Ciqd.FwType_FwFei
									  select new { c1 = x, y.Xxj, y.Hsdj, y.Csdj, y.Sjfl, y.Cbffl }).ToList();

						if (query5.Any())
						{
							foreach (var item in query5)
							{
								item.c1.Xxj = item.Xxj;
								item.c1.Csdj = item.Csdj;
								item.c1.Hsdj = item.Hsdj;
								item.c1.XHj = (item.c1.Xxj*item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
							}
						}
					}
				}
				// An empty string means success; on an exception its message is returned, and
				// prices already changed stay changed.
				return "";
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
		}
	}
}
