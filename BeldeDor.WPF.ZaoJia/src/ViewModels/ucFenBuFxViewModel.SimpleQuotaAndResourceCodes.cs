/*
 * Handles the toolbar commands of the sub-item analysis grid: adding an item from the fee dialog,
 * turning a row into a price entry, editing a simple quota, renumbering, and swapping a row's
 * resource from a database lookup. Each command edits the selected `CostItem3` in `dg_zhys`, adds
 * `CostItem` entries to `gDicDezc` where needed, and runs `GcDataArrange.ChuliDezc` and
 * `CalDingEValue`. It then sets `gDicIsCal`, clears `StrHasShow` and calls `RefreshActiveTab`, so
 * the visible auxiliary tab shows the new values.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
	/// <summary>
	///     分部分析中工具栏模块，所有按钮命令都在这里处理。
	/// </summary>
	public partial class ucFenBuFxViewModel : ModelBase, IDisposable
	{
		#region 子事件

		/// <summary>
		///     确定按钮所触发的事件。
		/// </summary>
		/// <param name="StrZhyBH"></param>
		/// <param name="iRow"></param>
		private bool AddItemFromDialog(string StrZhyBH, int iRow)
		{
			// Edit mode 1 opens the fee dialog preset with the given number. If the user does not
			// confirm, nothing in the grid changes and the method returns false.
			var fyBHView = new FeeSplitView(DistributionView.gongchengView) {EditMode = 1};
			fyBHView.StrBH = StrZhyBH;
			fyBHView.Owner = gongChengViewModel.main;
			fyBHView.ShowDialog();

			if (!fyBHView.Confirmed) return false;
			var ynewZhys = new CostItem3();
			// The new item takes its `Ysid` from the currently selected row, so the selection must
			// be valid before this point.
			var ysszhys = (CostItem3) DistributionView.dg_zhys.Rows[DistributionView.dg_zhys.Selection.Row].DataItem;

			ynewZhys.Zybj = "";
			ynewZhys.Zhmc = fyBHView.StrFYMC;
			ynewZhys.Mc = fyBHView.StrFYMC;
			ynewZhys.Bh = fyBHView.StrFYBH;
			ynewZhys.IsBzj = false;
			ynewZhys.Dw = "元";
			ynewZhys.Ysid = ysszhys.Ysid;
			ynewZhys.Cysl = 1;
			ynewZhys.Yssl = 1;
			ynewZhys.QdGznr = "";
			ynewZhys.QdJsgz = "";
			ynewZhys.Fbcch = 0;
			ynewZhys.Qdlb = 0;
			ynewZhys.Zmlb = "1";
			ynewZhys.Zhxs = 1;
	
			//清单分析中该行下拉位置
			CheckedList jj = gongChengViewModel.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(j => j.Mrqf);
			    
			ynewZhys.Qfid = jj==null?0:jj.Qfid;

			// Fee rates are filled from `Qfid` on the temporary item before it is copied into the
			// grid row.
			GcDataInitial.SetFL_FromQfid(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, ynewZhys, cmd);

			EntityHelper.DeepCopyObject(ynewZhys, (CostItem3) DistributionView.dg_zhys.Rows[DistributionView.dg_zhys.Selection.Row].DataItem);

			// After the copy, `ynewZhys` is rebound to the row object at `iRow`. The later
			// arrangement and calculation steps therefore act on the item the grid holds, not on
			// the temporary.
			ynewZhys = (CostItem3) DistributionView.dg_zhys.Rows[iRow].DataItem;

			DistributionView.dg_zhys.Select(iRow, DistributionView.dg_zhys.Selection.Column);

			// The parent/child structure is rebuilt before `ChuliDezc` and `CalDingEValue`, which
			// then work on the arranged data.
			GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);
			GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, ynewZhys);
			gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, ynewZhys);

			gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
			StrHasShow = "";
			RefreshActiveTab();
			return true;
		}

		/// <summary>
		///     刷新一个清单分部分项的工作量。
		/// </summary>
		private bool DeleteSelectedItem(bool a=false)
		{
			// `ShanChuDYJL` decides whether the row is converted into a single-price entry. The
			// `Qfid` fill and the recalculation below run whatever it returns.
			if (SelectedItem == null) return false;
			if (gongChengViewModel.gcdataoperrate.ShanChuDYJL(gongChengViewModel.Dwgc_property, SelectedItem, cmd))
			{
				// When `a` is true, the row gets a fresh `Z`-number from `XGBianHao` before it is
				// converted.
				if(a)
					SelectedItem.Bh = XGBianHao();

				SelectedItem.Zmlb = "3";
				SelectedItem.DeZcDj = SelectedItem.DeZcHj;
				// With no existing `DeZcHj` total, the new entry keeps the row's own number and is
				// priced at `Fcjj`. Otherwise it is numbered "1-1", priced at `DeZcHj` and marked
				// `RcjLbMx` 1. Both entries use `RcjLb` 2 with quantity 1.
				if (SelectedItem.DeZcHj == 0)
				{
					var dezc = Servalue_Dezc();
					dezc.Bh = SelectedItem.Bh;
					dezc.Mc = SelectedItem.Zhmc;

					dezc.Dw = SelectedItem.Dw;
					dezc.Dej = SelectedItem.Fcjj;
					dezc.Sl = 1;
					dezc.RcjLb = 2;
					SetDezcPrice(dezc, dezc.Dej);
					gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezc);
					GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem);
				}
				else
				{
					var dezc = Servalue_Dezc();
					dezc.Bh = "1-1";
					dezc.Mc = SelectedItem.Zhmc;

					dezc.Dw = SelectedItem.Dw;
					dezc.Dej = SelectedItem.DeZcHj;
					dezc.Sl = 1;
					dezc.RcjLbMx = 1;
					dezc.RcjLb = 2;
					SetDezcPrice(dezc, dezc.Dej);
					gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezc);
					GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem);
				}
			}

            if (SelectedItem.Qfid == 0)
            {//分部分项中没有的清单费率补充一下
                SetFL_FromQfid(SelectedItem);
            }

            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);

			gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
			StrHasShow = "";
			RefreshActiveTab();

			return true;
		}

		/// <summary>
		///     简单定额添加
		/// </summary>
		/// <param name="BolCaiDanML"></param>
		public bool JianDanDE(bool BolCaiDanML)
		{
			// Only a selected top-level row (`Fbcch` 0) can be edited this way. Child rows get an
			// information message and a false result.
			if (this.DistributionView.dg_zhys.Selection.Row < 0) return false;

			if (SelectedItem == null) return false;

			if (SelectedItem.Fbcch != 0)
			{
				MessageBox.Show("子目行下的不可用简单定额方式修改。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
				return false;
			} //子目行的不可用简单定额方式修改。

			if (BolCaiDanML)
			{
				// If the row is an empty row of its group, `BolCaiDanML` is dropped and the row is
				// handled as a direct setting.
				if (IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row)) BolCaiDanML = false;
			} //不是清单行处理为直接设置

            // In menu mode only rows whose number starts with "Z" are accepted. An empty `Bh`
            // skips the check.
            if (BolCaiDanML && SelectedItem.Bh.Length > 0 && SelectedItem.Bh.Substring(0, 1) != "Z")
			{
				MessageBox.Show("子目行下的不可用简单定额方式修改。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
				return false;
			}
			var frm1 = new frmJianDanDEView();
			// Menu mode keeps the row's existing number; otherwise a new `Z`-number is generated
			// by `XGBianHao`.
			if (BolCaiDanML)
			{
				frm1.m_StrDEBH = SelectedItem.Bh;
			}
			else
			{
				frm1.m_StrDEBH = XGBianHao();
			}
			frm1.m_StrDEMC = SelectedItem.Zhmc;
			frm1.m_StrDW = SelectedItem.Dw;
			frm1.CompositePrice = SelectedItem.Zhdj;
			frm1.BolJDDE = SelectedItem.Zmlb == "1";

			// A row without a name borrows its unit and name from its parent when `IsLittleQd`
			// reports that parent as a subsection list row.
			if (frm1.m_StrDEMC == "")
			{
				if (GcDataInitial.IsLittleQd(SelectedItem.Parent))
				{
					frm1.m_StrDW = SelectedItem.Parent.Dw;
					frm1.m_StrDEMC = SelectedItem.Parent.Mc;
				}
			} //小节清单行
			frm1.Owner = gongChengViewModel.main;
			frm1.ShowDialog();

			if (frm1.IsConfirmed)
			{
				CostItem3 zhys = SelectedItem;
				zhys.Zybj = "";
				zhys.IsBzj = false;
				zhys.Ysid = zhys.Ysid;
				zhys.Cysl = zhys.Cysl;
				zhys.QdGznr = "";
				zhys.QdJsgz = "";
				zhys.Fbcch = 0;
				zhys.Qdlb = 0;
				// "1" marks the row as a simple quota with labor, material and machine parts; "3"
				// marks a single-price row.
				zhys.Zmlb = frm1.BolJDDE ? "1" : "3";
				zhys.Zhxs = 1;
				// `Zhxs` is taken from the first character of the unit, and `Yssl` is derived from
				// it. For example, with unit "百m2" and `Cysl` 300, `Zhxs` is 100 and `Yssl` is 3.
				// Units without such a prefix keep `Zhxs` 1.
				if (frm1.m_StrDW.IndexOf("万", StringComparison.Ordinal) == 0)
				{
					zhys.Zhxs = 10000;
				}
				else if (frm1.m_StrDW.IndexOf("千", StringComparison.Ordinal) == 0)
				{
					zhys.Zhxs = 1000;
				}
				else if (frm1.m_StrDW.IndexOf("百", StringComparison.Ordinal) == 0)
				{
					zhys.Zhxs = 100;
				}
				else if (frm1.m_StrDW.IndexOf("十", StringComparison.Ordinal) == 0)
				{
					zhys.Zhxs = 10;
				}
				zhys.Yssl = zhys.Cysl/zhys.Zhxs;
				zhys.Bh = frm1.m_StrDEBH;
				zhys.Mc = frm1.m_StrDEMC;
				zhys.Zhmc = frm1.m_StrDEMC;
				zhys.Dw = frm1.m_StrDW;
				zhys.Cgdw = frm1.m_StrDW;
				SetFL_FromQfid(zhys);

				DistributionView.dg_zhys.Select(DistributionView.dg_zhys.Selection.Row, DistributionView.dg_zhys.Selection.Column);
				GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);
				// New price entries are only created when `ShanChuDYJL_wgcl` succeeds. On failure
				// the row keeps its edited fields but nothing is recalculated and false is
				// returned.
				if (gongChengViewModel.gcdataoperrate.ShanChuDYJL_wgcl(gongChengViewModel.Dwgc_property, zhys, cmd))
				{
					CostItem dezc = null;
					// In simple quota mode, one entry is added for each nonzero part: labor
					// (`RcjLb` 1, unit 元), material (`RcjLb` 2, the form's unit) and machine
					// (`RcjLb` 3, unit 元). All three zero adds no entry.
					if (frm1.BolJDDE)
					{
						if (frm1.LaborPrice != 0)
						{
							dezc = Servalue_Dezc();
							dezc.Ysid = zhys.Ysid;
							dezc.Bh = frm1.m_StrDEBH;
							dezc.Mc = frm1.m_StrDEMC + "人工";
							dezc.Dw = "元";
							dezc.Dej = frm1.LaborPrice;
							dezc.Xxj = frm1.LaborPrice;
							dezc.Sl = 1;
							dezc.DeHj = frm1.LaborPrice;
							dezc.XHj = frm1.LaborPrice;
							dezc.RcjLb = 1;
							gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezc);
							SetDezcPrice(dezc, dezc.Dej);
						}
						if (frm1.MaterialPrice != 0)
						{
							dezc = Servalue_Dezc();
							dezc.Ysid = zhys.Ysid;
							dezc.Bh = frm1.m_StrDEBH;
							dezc.Mc = frm1.m_StrDEMC + "材料";
							dezc.Dw = frm1.m_StrDW;
							dezc.Dej = frm1.MaterialPrice;
							dezc.Xxj = frm1.MaterialPrice;
							dezc.Sl = 1;
							dezc.DeHj = frm1.MaterialPrice;
							dezc.XHj = frm1.MaterialPrice;
							dezc.IsChaiFen = false;
							dezc.PbLb = 0;
							dezc.RcjLb = 2;
							gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezc);
							SetDezcPrice(dezc, dezc.Dej);
						}
						if (frm1.MachinePrice != 0)
						{
							dezc = Servalue_Dezc();
							dezc.Ysid = zhys.Ysid;
							dezc.Bh = frm1.m_StrDEBH;
							dezc.Mc = frm1.m_StrDEMC + "机械";
							dezc.Dw = "元";
							dezc.Dej = frm1.MachinePrice;
							dezc.Xxj = frm1.MachinePrice;
							dezc.Sl = 1;
							dezc.DeHj = frm1.MachinePrice;
							dezc.XHj = frm1.MachinePrice;
							dezc.RcjLb = 3;
							gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezc);
							SetDezcPrice(dezc, dezc.Dej);
						}
					}
					else
					{
						// In single-price mode exactly one material entry is added, priced at
						// `MaterialPrice`, even when that price is 0.
						dezc = Servalue_Dezc();
						dezc.Ysid = zhys.Ysid;
						dezc.Bh = frm1.m_StrDEBH;
						dezc.Mc = frm1.m_StrDEMC;
						dezc.Dw = frm1.m_StrDW;
						dezc.Dej = frm1.MaterialPrice;
						dezc.Xxj = frm1.MaterialPrice;
						dezc.Sl = 1;
						dezc.DeHj = frm1.MaterialPrice;
						dezc.XHj = frm1.MaterialPrice;
						dezc.IsChaiFen = false;
						dezc.PbLb = 0;
						dezc.RcjLb = 2;
						gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezc);
						SetDezcPrice(dezc, dezc.Dej);
					}

					GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, zhys);
					gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, zhys);

					gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
					StrHasShow = "";
					RefreshActiveTab();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		///     自动生成一个编号
		/// </summary>
		/// <returns></returns>
		private string XGBianHao()
		{
			var StrBZj = "";
			int rowIndex = 0;
			var maxNum = 0;
			// Only rows with `Zmlb` "1" or "3" count. "Z" and "B" are stripped from their `Bh`,
			// and values of 10000 or more are ignored.
			for (rowIndex = 0; rowIndex < DistributionView.dg_zhys.Rows.Count; rowIndex++)
			{
				if (DistributionView.dg_zhys[rowIndex, "Zmlb"] != null)
				{
					if (DistributionView.dg_zhys[rowIndex, "Zmlb"].ToString().Equals("3") ||
					    DistributionView.dg_zhys[rowIndex, "Zmlb"].ToString().Equals("1"))
					{
                        StrBZj = DistributionView.dg_zhys[rowIndex, "Bh"].ToString().Replace("Z", "").Replace("B", "");

					    var iNum = StrBZj.StringToInt();
					    if (iNum < 10000)
					    {
					        if (maxNum < iNum)
					            maxNum = iNum;
					    }
					}
				}
			}
			// The highest number plus one is zero-padded to four digits after "Z". For example,
			// rows Z0007 and B0012 give 13 and the result "Z0013"; with no counted rows the result
			// is "Z0001".
			maxNum = maxNum + 1;

			if (maxNum < 10) //自动生成一个编号
			{
				return "Z000" + maxNum;
			}
			else if (maxNum >= 10 && maxNum < 100)
			{
				return "Z00" + maxNum;
			}
			else if (maxNum >= 100 && maxNum < 1000)
			{
				return "Z0" + maxNum;
			}
			else if (maxNum >= 1000 && maxNum < 10000)
			{
				return "Z" + maxNum;
			}
			else
				return "";
		}

		/// <summary>
		///     转换成decimal
		/// </summary>
		/// <param name="a">任意数字的字符串</param>
		private decimal ParseDecimal(string a)
		{
			try
			{
                decimal retNum;
                // Input that does not parse leaves `retNum` at 0, so callers get 0 for invalid
                // text.
                decimal.TryParse(a, out retNum);
                return retNum;
			}
			catch (Exception)
			{
				return 0;
			}
		}

        private int ParseInt( string a)
        {
            try
            {
                int retNum;
                // Returns 0 for input that `int.TryParse` cannot read, just as `ParseDecimal`
                // does.
                int.TryParse(a, out retNum);
                return retNum;
            }
            catch (Exception)
            {
                return 0;
            }
        }
		/// <summary>
		///     刷新一个材料调整
		/// </summary>
		/// <param name="StrBianHao"></param>
		/// <param name="Row"></param>
		/// <param name="StrDekid"></param>
		/// <returns></returns>
		public bool ShuaXinYSS_JX(string StrBianHao, int Row, string StrDekid)
		{
			var rowItem = DistributionView.dg_zhys.Rows[Row].DataItem as CostItem3;

		    bool isZysxzy;
			// A trailing "@Y" is removed before the database lookup. It selects change mode 7
			// instead of 4 for `ApplyRowChange`.
			if (StrBianHao.Right(2) == "@Y")
			{
				StrBianHao = StrBianHao.Left(StrBianHao.Length - 2);
				isZysxzy = true;
			}
			else
			{
			    isZysxzy = false;
			} //判断是自由选材还是预算市场价

			// Only the first matching resource record for the quota id and number is used. When
			// there is none, the row is left as it was and false is returned.
			var dercjmx = DbEntrance.getInstance().GetRcjZm(StrDekid, StrBianHao).FirstOrDefault();

			if (dercjmx != null)
			{
				GcDataArrange.SetYgzDej(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dercjmx);

				// If `ShanChuDYJL_wgcl` refuses the row, the method stops before `ApplyRowChange`.
				// The unit price set just before by `SetYgzDej` stays on the looked-up record.
				if (!gongChengViewModel.gcdataoperrate.ShanChuDYJL_wgcl(gongChengViewModel.Dwgc_property, rowItem, cmd
					)) return false;

			    ApplyRowChange(dercjmx, Row, (isZysxzy ? 7 : 4), StrDekid, 1);
				gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
				gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, rowItem);
				// `Invalidate` makes the grid repaint with the recalculated row values.
				DistributionView.dg_zhys.Invalidate();
				StrHasShow = "";
				RefreshActiveTab();
				return true;
			}
			return false;
		}

		/// <summary>
		///     刷新一个配比材料
		/// </summary>
		/// <param name="StrBianHao"></param>
		/// <param name="Row"></param>
		/// <param name="StrDekid"></param>
		/// <returns></returns>
		public bool ShuaXinYSS_PB(string StrBianHao, int Row, string StrDekid)
		{
			// Same sequence as `ShuaXinYSS_JX`, with change mode 5 and no suffix handling on the
			// number.
			var dercjmx = DbEntrance.getInstance().GetRcjZm(StrDekid, StrBianHao).FirstOrDefault();
			var rowItem = DistributionView.dg_zhys.Rows[Row].DataItem as CostItem3;

			if (dercjmx != null)
			{
				GcDataArrange.SetYgzDej(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dercjmx);
				if (!gongChengViewModel.gcdataoperrate.ShanChuDYJL_wgcl(gongChengViewModel.Dwgc_property, rowItem, cmd
					)) return false;

				ApplyRowChange(dercjmx, Row, 5, StrDekid, 1);
				gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
				gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, rowItem);
				DistributionView.dg_zhys.Invalidate();
				StrHasShow = "";
				RefreshActiveTab();
				return true;
			}
			return false;
		}

		/// <summary>
		///     刷新一个材料调整
		/// </summary>
		/// <param name="StrBianHao"></param>
		/// <param name="Row"></param>
		/// <param name="StrDekid"></param>
		/// <param name="dercjmx">如果市场价不为无则传市场价过来，减少数据库查询</param>
		/// <returns></returns>
		public bool ShuaXinYSS_CL(string StrBianHao, int Row, string StrDekid, DeRcjDetail dercjmx = null)
		{
			// A caller that already holds the record can pass it in, and the database lookup is
			// skipped.
			if (dercjmx == null)
                dercjmx = DbEntrance.getInstance().GetRcjZm(StrDekid, StrBianHao).FirstOrDefault();
			
		    var rowItem = DistributionView.dg_zhys.Rows[Row].DataItem as CostItem3;

			if (dercjmx != null)
			{
				GcDataArrange.SetYgzDej(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dercjmx);
				if (!gongChengViewModel.gcdataoperrate.ShanChuDYJL_wgcl(gongChengViewModel.Dwgc_property, rowItem, cmd
					)) return false;

			    // Records whose code `Bm` starts with "FB" use change mode 6; all others use 3.
			    ApplyRowChange(dercjmx, Row, dercjmx.Bm.Left(2) == "FB" ? 6 : 3, StrDekid, 1);
				gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
				gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, rowItem);
				DistributionView.dg_zhys.Invalidate();
				StrHasShow = "";
				RefreshActiveTab();
				return true;
			}
			return false;
		}

        /// <summary>
        ///     显示分部分项列表
        /// </summary>
        public void XianShiYSS()
		{
			// The list is assigned directly from `gDicFbfx`, so the view shares the same
			// collection as the project data.
			ListZhys = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx;
		}

		/// <summary>
		///     切换分部分项工具栏
		/// </summary>
		public void RefreshActiveTab()
		{
			// Only the tab currently selected in the auxiliary view is refreshed. An index outside
			// 0–8 refreshes nothing.
			switch (gongChengViewModel.DivisionAuxView.tabFZ.SelectedIndex)
			{
				case 0:
					RefreshNoteSelection();
					break;
				case 1:
					RefreshPbView();
					break;
				case 2:
					XianShiGJCL();
					break;
				case 3:
					XianShiJJCX();
					break;
				case 4:
					RefreshGclJssGrid();
					break;
				case 5:
					ShowQdtzNotes();
					break;
				case 6:
					LoadQdzyDetails();
					break;
				case 7:
					XianShiMbgj();
					break;
				case 8:
					RefreshSelectedDetails();
					break;
			}
		}

		#region 分部分析中提示插入该行

		/// <summary>
		///     在primaryzhyscollection数据中插入子目所需的费用用费
		/// </summary>
		/// <param name="zhys"></param>
		/// <param name="dezclist"></param>
		private void SyncSubItemPrices(CostItem3 zhys, List<CostItem> dezclist)
		{
			ucFuZhuView fz = gongChengViewModel.DivisionAuxView;
			// Child rows are skipped; only top-level rows push their totals.
			if (zhys.Fbcch != 0)
				return;

			// The first `GetDezc` entry of each `XHz` group 1, 2 and 3 receives the row's
			// `Rgjj`/`Rgf`, summed prices/`Clf` and `Jxjj`/`Jxf` respectively. A missing group is
			// simply skipped.
			var dezc = fz.vm.GetDezc.FirstOrDefault(j => j.XHz == 1);

			if (dezc != null)
			{
				dezc.DeHj = zhys.Rgjj;
				dezc.XHj = zhys.Rgf;
			}

			 dezc = fz.vm.GetDezc.FirstOrDefault(j => j.XHz == 2);

			if (dezc != null)
			{
				// The group 2 base total is the sum of four components. For example, `Fcjj` 10,
				// `Zcjj` 5, `Sbjj` 0 and `Sptjj` 2 give `DeHj` 17.
				dezc.DeHj = zhys.Fcjj + zhys.Zcjj + zhys.Sbjj + zhys.Sptjj;
				dezc.XHj = zhys.Clf;
			}

			 dezc = fz.vm.GetDezc.FirstOrDefault(j => j.XHz == 3);

			if (dezc != null)
			{
				dezc.DeHj = zhys.Jxjj;
				dezc.XHj = zhys.Jxf;
			}
		}

		#endregion

		#endregion
	}
}
