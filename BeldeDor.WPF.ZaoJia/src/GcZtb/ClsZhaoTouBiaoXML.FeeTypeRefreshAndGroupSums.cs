/*
 * Keeps at most one entry of a unit project's gJjcxList flagged Mrqf, and totals rounded settled
 * quantities for grouped cost items.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
namespace BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;

public partial class ClsZhaoTouBiaoXML
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void UpdateFlAboutYgzFl_ZTB(XmProject_Data xmpro, ZaoJia_Property dwgc, bool clearJjcx = true)
	{
		JjffSetting jywx_data = GlobalZaoJia.gSet.DeData.GetJjff(dwgc.GetValue("费用代码", "M1"));
		// If two or more entries carry Mrqf, every flag is cleared, so the step below picks a
		// fresh default instead of keeping several.
		if (dwgc.dwgc_data.gJjcx.gJjcxList.Count((CheckedList h) => h.Mrqf) > 1)
		{
			foreach (CheckedList item in dwgc.dwgc_data.gJjcx.gJjcxList)
			{
				item.Mrqf = false;
			}
		}
		CheckedList defaultJjcx = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault((CheckedList h) => h.Mrqf);
		// With no flagged entry and at least two entries, the second one (index 1) becomes the
		// default; a single-entry list stays unflagged.
		if (defaultJjcx == null && dwgc.dwgc_data.gJjcx.gJjcxList.Count > 1)
		{
			dwgc.dwgc_data.gJjcx.gJjcxList[1].Mrqf = true;
		}
	}

	/// <summary>
	/// Each group's total is the sum of its items' individually rounded quantities, so rounding
	/// happens before summing.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private GroupSum2<DetailGroupKey<string, string, string, decimal, decimal, int>, decimal> SumDezcGroup(IGrouping<DetailGroupKey<string, string, string, decimal, decimal, int>, CostItem> g) => new GroupSum2<DetailGroupKey<string, string, string, decimal, decimal, int>, decimal>(g.Key, g.Sum(RoundedSettledQuantity));

	/// <summary>
	/// Passes 1 to ComputeSettledQuantityStrict, then rounds using the PreZCSl precision setting.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private decimal RoundedSettledQuantity(CostItem a) => BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.Round(ComputeSettledQuantityStrict(a, 1), GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
}
