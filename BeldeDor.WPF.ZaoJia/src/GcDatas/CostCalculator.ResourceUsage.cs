/*
 * Recomputes usage (Yssl), content (Cysl) and Sjgcl for the Zhys items of one property, limited to
 * the Ysid values in ListYsid, or to all items when that list is empty. The steps run in a fixed
 * order: reset Sjgcl, derive each item's usage from its parent, compute Mbgj quantities from their
 * linked items, sum those into mapped items, rescale Sjgcl for the price flags, then set a ratio
 * to the parent's Sjgcl. Later steps read values written by earlier ones. An empty string means
 * success; otherwise the exception message is returned and items already changed stay changed.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
	/// <summary>
	/// 工料计算
	/// </summary>
	public partial class CostCalculator : ICalculate
	{
		/// <summary>
		///用量=设计工程量*运算式*管理系数<BR/>
		///含量=用量*综合系数
		/// </summary>
		/// <param name="pProperty">工料属性对像</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string CalculateGcQuantities(ZaoJia_Property pProperty, List<int> ListYsid)
		{
			try
			{
				//主要材料可以不计算含量
				Boolean bIsNoCalZysClYl = pData.gGcList[0].GetValue("Qdrcfzt", "") == EnumBZLX.GJZBJX_Second.ToString()
					&& pProperty.GetValue("Split", "") == "器材";
				foreach (ZaoJia_GC_Zhys item in pProperty.dwgc_data.gZhys.gDicFbfx
					.Where(g => (ListYsid.Count > 0 && ListYsid.Contains(g.Ysid)) || ListYsid.Count == 0).ToList())
				{
					// Every Fbfx item in scope restarts at Sjgcl 1, so the divisions below see a
					// fresh value.
					item.Sjgcl = 1;

					if (item.Fbcch == 0 && item.Parent.Yssl == 0 && bIsNoCalZysClYl
						&& GcDataInitial.IsLittleQd(item.Parent, false))
						item.Sjgcl = 0;
				}

				// Union drops duplicates and is evaluated lazily, so each FirstOrDefault below
				// enumerates all three collections again.
				var listTempZhysList = pProperty.dwgc_data.gZhys.gDicFbfx.Union(pProperty.dwgc_data.gZhys.gDicZjCsxm).Union(pProperty.dwgc_data.gZhys.gDicDjCsxm);
				var ListZys = listTempZhysList.Where(g => (ListYsid.Count > 0 && ListYsid.Contains(g.Ysid))
					|| ListYsid.Count == 0).ToList();

				var ListResult = ListZys.Where(p => !p.IsLiaoNotCalZysMX()).ToList();
				if (ListResult.Any())
					foreach (ZaoJia_GC_Zhys resultmx in ListResult)
					{
						ZaoJia_GC_Zhys resultParent = listTempZhysList.Where(q => q.Fbfxid == resultmx.Zhysid).FirstOrDefault();
						if (resultParent != null)
						{
							// Parent Sjgcl 1, parent Yssl 10, Glxs 1.05 and own Sjgcl 1 give Yssl
							// 10.5. A zero Sjgcl divides by 1 instead.
							resultmx.Yssl = (resultParent.Sjgcl * resultParent.Yssl * resultmx.Glxs /
								(resultmx.Sjgcl == 0 ? 1 : resultmx.Sjgcl)).Round(
								GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
							// Computed from the unrounded usage, so Zhxs 2 in the example gives
							// Cysl 21.
							resultmx.Cysl = (resultParent.Sjgcl *
								resultParent.Yssl * resultmx.Glxs / (resultmx.Sjgcl == 0 ? 1 : resultmx.Sjgcl) *
								resultmx.Zhxs).Round(4);
						}
						// Runs even when no parent is found.
						resultmx.Mc = resultmx.Zhmc;
					}

				//子母过渡转无指引
				var listResult = pProperty.dwgc_data.gZhys.gDicMbGj.Where(p => (ListYsid.Count > 0 && ListYsid.Contains(p.Ysid)) || ListYsid.Count == 0).ToList();
				if (listResult.Any())
				{
					foreach (ZaoJia_GC_Mbgj resultmx in listResult)
					{
						// Starts at 0, so a missing first-level item leaves Gcl 0 even if a
						// second-level item is found.
						resultmx.Gcl = 0;
						ZaoJia_GC_Zhys result = listTempZhysList.FirstOrDefault(q => q.Fbfxid == resultmx.Yjzysid);
						if (result != null)
							resultmx.Gcl = result.Yssl * result.Sjgcl;

						result = listTempZhysList.FirstOrDefault(q => q.Fbfxid == resultmx.Ej1zysid);
						if (result != null)
							resultmx.Gcl = (resultmx.Gcl * resultmx.Xs /
								(result.Sjgcl == 0 ? 1 : result.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
					}
				}
				//映射分组多对一
				var mappingGroup = pProperty.dwgc_data.gZhys.gDicMbGj.Where(p => (ListYsid.Count > 0 && ListYsid.Contains(p.Ysid)) || ListYsid.Count == 0)
					.GroupBy(p => p.ZhysMapSfid).Select(g => new
					{
						zhysid = g.Key,
						gcl = g.Sum(m => m.Gcl),
					});
				// Gcl values are summed per ZhysMapSfid, and the sum overwrites the target's Yssl
				// from the earlier step.
				foreach (var resultmx in mappingGroup)
				{
					ZaoJia_GC_Zhys result = listTempZhysList.FirstOrDefault(q => q.Zhysid == resultmx.zhysid);
					if (result != null)
					{
						result.Yssl = resultmx.gcl;
						result.Cysl = (result.Yssl * result.Zhxs).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeCySl);
					}
				}

				//最低价含税以组价含税为优先
				ListResult = ListZys.Where(p => p.IsUseLowestTaxPrice).ToList();
				if (ListResult.Any())
				{
					foreach (ZaoJia_GC_Zhys item in ListResult)
					{
						// Sjgcl 1 with Yssl 2.5 becomes 2.5. An item that also has
						// IsUseLowestPrice is multiplied again below.
						item.Sjgcl = (item.Sjgcl * item.Yssl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
					}
				}

				//最低价优先--需要主项关联
				ListResult = ListZys.Where(p => p.IsUseLowestPrice).ToList();
				if (ListResult.Any())
				{
					foreach (ZaoJia_GC_Zhys item in ListResult)
					{
						item.Sjgcl = (item.Sjgcl * item.Yssl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
					}
				}

				ListResult = ListZys.Where(p => p.IsUseZjPriority).ToList();
				if (ListResult.Any())
				{
					foreach (ZaoJia_GC_Zhys item in ListResult)
					{
						// Only rounds Sjgcl; its value does not change.
						item.Sjgcl = (decimal.One * item.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
					}
				}

				//不计算含量子项赋空 Sjgcl==>>0
				if (bIsNoCalZysClYl)
				{
					ListResult = ListZys.Where(p => !p.IsCalAddMaterials).ToList();
					if (ListResult.Any())
					{
						foreach (ZaoJia_GC_Zhys item in ListResult)
						{
							// Runs after the price rescaling, so these items end at 0 whatever
							// their flags.
							item.Sjgcl = 0;
						}
					}
				}

				{
					// Selects items with positive Zhxs whose parent has at least one item with
					// Fbcch 0 and positive Zhxs.
					ListResult = ListZys.Where(p => p.Parent.gOllZys.Values.Any(q => q.Fbcch == 0 && q.Zhxs > 0) && p.Zhxs > 0).ToList();
					if (ListResult.Any())
					{
						foreach (ZaoJia_GC_Zhys resultmx in ListResult)
						{
							// Sjgcl 3 with parent Sjgcl 2 gives 1.5. Items whose parent has IsBzj
							// keep their old sjgcl_Qd.
							if (!resultmx.Parent.IsBzj)
								resultmx.sjgcl_Qd = (resultmx.Sjgcl / (resultmx.Parent.Sjgcl == 0 ? 1 : resultmx.Parent.Sjgcl)).Round(
									GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
						}
					}
				}

				return "";
			}
			catch (Exception ex)
			{
				// The error is logged and the message returned, so callers test for a non-empty
				// result.
				GlobalZaoJia.WriteLog("【定额计算】错误！" + ex.Message);
				return ex.Message;
			}
		}
	}
}
