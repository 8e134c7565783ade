/*
 * Provides static helpers for ZaoJia_Property and CostRecord that share no state: a backup via
 * Clone(false), substitution of JSCX_ parameter tokens in a formula with decimal values read by
 * reflection from a CostRecord, copying of three serialized byte fields, disposal of the dwgc data
 * objects, and in-place renumbering of bill records' Xh and Bh values.
 */
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
	//GCDATA数据初始化,所有数据初始化均走此,少改动
	public partial class GcDataInitial
	{
		//备份 dwgc 参数表数据
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static void GcPropertyBf(ZaoJia_Property dwdata)
		{
            dwdata.zjbf = dwdata.Clone(false);
        }

		//替换公式中计算参数
		public static string TiHuanGS_Jjcx(string StrGongShi, List<Jscx> listJscx, CostRecord zhys)
		{
			// Every '=' is removed, not only a leading one, before the formula is split into
			// tokens.
			string retval = StrGongShi.Replace("=", ""); ;
			System.Text.RegularExpressions.Regex RegNumber = new System.Text.RegularExpressions.Regex("^[0-9]+\\.?[0-9]*$");
            System.Text.RegularExpressions.Regex RegJscx = new System.Text.RegularExpressions.Regex("^JSCX_[0-9A-Z]+\\.[0-9A-Z]+$");
            // Splitting on operators and parentheses leaves only operands; adjacent operators give
            // empty tokens, which are skipped.
            string[] strRetVal = retval.Split(new char[6] { '+', '-', '*', '/', '(', ')' });
			for (int i = 0; i < strRetVal.Count(); i++)
			{
				var str1 = strRetVal[i];
				if (str1 != "")
				{
					if (RegJscx.IsMatch(str1))//取出当前表中值
					{
						//取出键
						decimal str3 = 0;
						// A token with no Jscx entry whose Bhj matches it is replaced with 0; a
						// found property must hold a decimal, or the unboxing cast throws.
						var bhj = listJscx.FirstOrDefault(m => m.Bhj == str1);
						if (bhj != null)
						{
							str3 = (decimal)bhj.Info.GetValue(zhys, null);//取对象的属性
						}
						// The lookarounds stop a token from matching inside a longer name, such as
						// JSCX_A.B inside JSCX_A.BC, and the invariant culture keeps '.' as the
						// decimal point. For example, "=JSCX_A.B*2" with a value of 1.5 becomes
						// "1.5*2".
						retval = Regex.Replace(retval, "(?<![0-9A-Za-z_.])" + Regex.Escape(str1) + "(?![0-9A-Za-z_.])", str3.ToString(System.Globalization.CultureInfo.InvariantCulture));
					}
                    else if (RegNumber.IsMatch(str1))
                    {
                        //N.NNN格式,数字直接过
                    }
                }
			}
			return retval;
		}
		/// <summary>
		/// 初始化数据,字节复制
		/// </summary>
		/// <param name="dwgcFrom">原dwgc参数</param>
		/// <param name="dwgcTo">复制到</param>
		public static void GcByteDataCopy(ZaoJiaDb.Models.ZaoJia_Property dwgcFrom, ZaoJiaDb.Models.ZaoJia_Property dwgcTo, bool IsDisPose = false)
		{
			//1.复制二进制数据
			if (IsDisPose)
			{
				// The old dwgc_data is disposed and cleared only when IsDisPose is set; otherwise
				// it stays as it was.
				if (dwgcTo.dwgc_data != null)
				{
					dwgcTo.dwgc_data.Dispose();//释放
					dwgcTo.dwgc_data = null;
				}
			}
			// Only these three serialized fields are assigned; the other fields of dwgcTo are left
			// unchanged.
			dwgcTo.serbyte_dwgc_data = dwgcFrom.serbyte_dwgc_data;
			dwgcTo.serbyte_fbfx = dwgcFrom.serbyte_fbfx;
			dwgcTo.serbyte_dezc = dwgcFrom.serbyte_dezc;
		}

		//删除dwgc 数据空间
		public static void DeleteDwgcData(ZaoJiaDb.Models.ZaoJia_Property dwgc)
		{
			// Does nothing for a null or open dwgc, so data in use is kept.
			if (dwgc != null && !dwgc.IsDwgcOpen)
			{
				if (dwgc.dwgc_data != null) { dwgc.dwgc_data.Dispose(); }
				if (dwgc.dwgc_data_js != null) { dwgc.dwgc_data_js.Dispose(); }
				if (dwgc.dwgc_data_tb != null) { dwgc.dwgc_data_tb.Dispose(); }
				dwgc.dwgc_data = null;
				dwgc.dwgc_data_js = null;
				dwgc.dwgc_data_tb = null;
			}
		}
		/// <summary>
		/// 2014年5月09日 排序清单
		/// </summary>
		/// <param name="listselzhys"></param>
		public static void SortQd(List<CostRecord> listselzhys)
		{
            if (listselzhys.Count == 0) return;
            List<CostRecord> Mobjects = null;
            // The first record decides the case: if its Qdlb is not 0 or 1, nothing is renumbered.
            if (listselzhys[0].Qdlb == 0 || listselzhys[0].Qdlb == 1)
            {
                Mobjects = listselzhys.Where(m => m.Qdlb == 0 || m.Qdlb == 1).ToList();
            }
            else
                return;

            // Xh restarts at 1 for Qdlb 1 records and again for Qdlb 0 records, following list
            // order.
            int i = 1;
			foreach (var item in Mobjects.Where(m => m.Qdlb == 1).ToList()) //1 安装
			{
				item.Xh = i.ToString(); //select 改变 xh
				i++;
			}
			i = 1;
            foreach (var item in Mobjects.Where(m => m.Qdlb == 0).ToList())
            {
                item.Xh = i.ToString();
                i++;
            }
            // Bh codes are rebuilt for each Dl group as the Dl value followed by a three-digit
            // number.
            var list1 = Mobjects.Where(m => (m.Qdlb == 1 && m.Da == "DA_00"));//1:安装
            var group1 = list1.GroupBy(m => m.Dl);
			foreach (var gro in group1)//分组
			{
				if (gro.Count(m => m.Dlak == 0) > 0) //手工输入的
				{
					// Dlak 1 items keep their Bh, and Dlak 0 items continue from the highest last
					// three digits among them. For example, with Dl "0301" and kept codes ending
					// 002 and 005, two Dlak 0 items get 0301006 and 0301007. Each kept Bh must end
					// in three digits.
					var Max = gro.Where(m => m.Dlak == 1).Select(m => Convert.ToInt32(m.Bh.Substring(m.Bh.Length - 3))).DefaultIfEmpty(0).Max();
					foreach (var item in gro.Where(m => m.Dlak == 0))
					{
						Max++;
						item.Bh = gro.Key + Max.ToString().PadLeft(3, '0');
					}
				}
				else
				{
					// With no Dlak 0 item in the group, every item is numbered from 001 in list
					// order.
					var k = 1;
					foreach (var item in gro)
					{
						item.Bh = gro.Key + k.ToString().PadLeft(3, '0');
						k++;
					}
				}
			}
			// Qdlb 1 records with Da "DD_00" follow the same rule.
			var list3 = Mobjects.Where(m => m.Qdlb == 1 && m.Da == "DD_00");
			var group3 = list3.GroupBy(m => m.Dl);
			foreach (var gro in group3)//分组
			{
				if (gro.Count(m => m.Dlak == 0) > 0) //手工输入的
				{
					var Max = gro.Where(m => m.Dlak == 1).Select(m => Convert.ToInt32(m.Bh.Substring(m.Bh.Length - 3))).DefaultIfEmpty(0).Max();
					foreach (var item in gro.Where(m => m.Dlak == 0))
					{
						Max++;
						item.Bh = gro.Key + Max.ToString().PadLeft(3, '0');
					}
				}
				else
				{
					var k = 1;
					foreach (var item in gro)
					{
						item.Bh = gro.Key + k.ToString().PadLeft(3, '0');
						k++;
					}
				}
			}
			// Qdlb 1 records with Da "DG_00" follow the same rule.
			var list5 = Mobjects.Where(m => m.Qdlb == 1 && m.Da == "DG_00");
			var group5 = list5.GroupBy(m => m.Dl);
			foreach (var gro in group5)
			{
				if (gro.Count(m => m.Dlak == 0) > 0) //手工输入的
				{
					var Max = gro.Where(m => m.Dlak == 1).Select(m => Convert.ToInt32(m.Bh.Substring(m.Bh.Length - 3))).DefaultIfEmpty(0).Max();
					foreach (var item in gro.Where(m => m.Dlak == 0))
					{
						Max++;
						item.Bh = gro.Key + Max.ToString().PadLeft(3, '0');
					}
				}
				else
				{
					var k = 1;
					foreach (var item in gro)
					{
						item.Bh = gro.Key + k.ToString().PadLeft(3, '0');
						k++;
					}
				}
			}

			// For Qdlb 0 records, only those with Da "DA_00" get new Bh codes.
			var list2 = Mobjects.Where(m => (m.Qdlb == 0 && m.Da == "DA_00"));//0:拆除
			var group2 = list2.GroupBy(m => m.Dl);
			foreach (var gro in group2)//分组
			{
				if (gro.Count(m => m.Dlak == 0) > 0) //手工输入的
				{
					var Max = gro.Where(m => m.Dlak == 1).Select(m => Convert.ToInt32(m.Bh.Substring(m.Bh.Length - 3))).DefaultIfEmpty(0).Max();
					foreach (var item in gro.Where(m => m.Dlak == 0))
					{
						Max++;
						item.Bh = gro.Key + Max.ToString().PadLeft(3, '0');
					}
				}
				else
				{
					var k = 1;
					foreach (var item in gro)
					{
						item.Bh = gro.Key + k.ToString().PadLeft(3, '0');
						k++;
					}
				}
			}
		}
	}
}
