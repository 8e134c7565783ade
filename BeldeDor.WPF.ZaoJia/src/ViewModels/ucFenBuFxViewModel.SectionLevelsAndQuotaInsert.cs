/*
 * Handles the menu actions of the section/item grid. These actions are changing the level of
 * selected rows, replacing a row with a quota picked from a lookup grid or rebuilding it from a
 * resource code, inserting a quota row, and showing or hiding columns based on settings. The
 * editing methods share the view model's cmd field. Each one fills an undo record, changes items,
 * runs calculation through xmProject_Data.cal, then calls SaveNewState before passing cmd to the
 * unit project's undo stack with a label. The column methods only read settings and then re-size
 * the data rows.
 */
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
	using BeldeDor.WPF.ZaoJia.Common.Extensions;
	using BeldeDor.WPF.ZaoJia.Common.Helpers;
	using BeldeDor.WPF.ZaoJia.GcDatas;
	using BeldeDor.WPF.ZaoJia.Models;
	using BeldeDor.WPF.ZaoJia.Models.GcDatas;
	using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
	using BeldeDor.WPF.ZaoJia.Views;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// 分部分项界面 ViewMode
	/// </summary>
	public partial class ucFenBuFxViewModel : ModelBase, IDisposable
	{
		#region 分部分项功能菜单
		/// <summary>
		/// 分部分项左侧的菜单功能  调整为分部、子目、其他  1-12
		/// </summary>
		/// <param name="level">1.分部 10. 子目   11其他    nums</param>
		public void SetFenBuLevel(int level)
		{
			// Rows with an empty Bh are skipped; if none remain, the method returns before any
			// undo record is created.
			var lst = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(p => p.Bh.Length != 0).ToList();
			if (lst.Count == 0)
			{
				return;
			}
			//启动撤销重做
			cmd = new UndoRedoData();
			bool bIsAutoCalc = true;//标识放到循环内部，优化速度
			
			// With six or more rows, per-item calculation is turned off and one CalAll runs after
			// the loop, so the whole selection is recalculated once.
			if (lst.Count > 5)
			{
				bIsAutoCalc = false;
			}
			
			foreach (CostItem3 GClList in lst)
			{
				//撤销
				cmd.AddData(GClList, Operate.修改属性, false);
				// Level 10 moves a row one level up, e.g. Fbcch 3 becomes 2; rows with Fbcch 0
				// stay unchanged.
				if (level == 10)//升级
				{
					if (GClList.Fbcch != 0)
					{
						ResetItemDistribution(GClList, GClList.Fbcch - 1, bIsAutoCalc);
					}
				}
				else if (level == 11)//降级
				{
					// Level 11 moves a row one level down only when Fbcch is above 1, e.g. Fbcch 2
					// becomes 3.
					if (GClList.Fbcch > 1)
					{
						ResetItemDistribution(GClList, GClList.Fbcch + 1, bIsAutoCalc);
					}
				}
				else
				{
					ResetItemDistribution(GClList, level, bIsAutoCalc);
				}
			}

			if (!bIsAutoCalc)
			{
				gongChengViewModel.xmProject_Data.cal.CalAll(gongChengViewModel.Dwgc_property.GcGuid, false, true);
			}
			//提交撤销行为
			cmd.SaveNewState();
			// The undo label names the action, e.g. level 3 gives "调整为3".
			string strText = string.Empty;
			if (level == 10)//升级
			{
				strText = "升级";
			}
			else if (level == 11)//降级
			{
				strText = "降级";
			}
			else
			{
				strText = $"调整为{level}";
			}
			//insert cmd
			gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, strText, "");
			StrHasShow = "";
			RefreshActiveTab();
		}

		/// <summary>
		/// 双击插入定额
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="intLx"></param>
		public void DbClick_InsertDe(object sender, int intLx)
		{
			// Only rows with Fbcch 0 can be replaced; on a section row nothing happens.
			if (SelectedItem.Fbcch != 0)
			{//分部不可插入
				return;
			}
			if (intLx == 1)//插入基础定额
			{
				IsNeedCallEdit = false;
				//定额列表
				C1.WPF.FlexGrid.C1FlexGrid dg = sender as C1.WPF.FlexGrid.C1FlexGrid;
				if (dg.Selection.Row < 0)
				{
					return;
				}

				//启动撤销重做
				cmd = new UndoRedoData();
				// The lookup grid's row index is used directly on LstDingE, so both must keep the
				// same order.
				CostItem3 DingeList = LstDingE[dg.Selection.Row];
				CostItem3 CurrentZhys = SelectedItem;
				//克隆定额
				var DingeListNew = EntityHelper.DeepCopyObjectWithSerializable(DingeList);
				//克隆定额主材
				var zcys = EntityHelper.DeepCopyObjectWithSerializable(DingeList.ListRcj);

				// The unit project's Ysid counter is raised, and the new value is given to the
				// copied quota and to each copied material, which links them together.
				gongChengViewModel.Dwgc_property.dwgc_data.Ysid++;
				int maxysid = gongChengViewModel.Dwgc_property.dwgc_data.Ysid;

				DingeListNew.Ysid = maxysid;
				DingeListNew.Ysid_Gl = 0;
				DingeListNew.Glxs = 0m;
				DingeListNew.Yssl = 0m;
				DingeListNew.Cysl = 0m;
				DingeListNew.Gcljss = "";
				DingeListNew.ListGclJss.Clear();
				foreach (var item in zcys)
				{
					item.Ysid = maxysid;
				}
				//添加主材
				gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.AddRange(zcys);
				//动态调整
				GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, DingeListNew);
				//将定额放到工程量目录下
				ListZhys.Insert(ListZhys.IndexOf(SelectedItem), DingeListNew);
				//刷新
				GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);
				//撤销记录
				cmd.AddData(DingeListNew, Operate.插入, false);
				// Both an insert and a delete are recorded because the selected row is replaced.
				// The copy goes in at the row's index, then the old row is removed, with a
				// parent/child refresh after each step.
				cmd.AddData(CurrentZhys, Operate.删除, false);
				//删除对象
				ListZhys.Remove(CurrentZhys);
				//刷新
				GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);
				//选中
				SelectedItem = DingeListNew;
				// Under a small bill parent with the same unit, the quantity is taken from the
				// parent, e.g. Cysl 10 and Zhxs 100 give Yssl 0.1. Zhxs must be non-zero, because
				// decimal division by zero throws.
				if (GcDataInitial.IsLittleQd(DingeListNew.Parent,false) && GcFuctionHelper.IsSameCgdw( DingeListNew.Cgdw,DingeListNew.Parent.Cgdw))
				{//如果是小清单的子清单 并且单位一样 直接绑定Cysl的值 
					DingeListNew.Cysl = DingeListNew.Parent.Cysl;
					DingeListNew.Yssl = DingeListNew.Cysl / DingeListNew.Zhxs;
				}
				gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;

				gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
				dg.AutoSizeRow(dg.Selection.Row);
				//提交
				cmd.SaveNewState();
				gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "插入基础定额", "");
			}
			else
			{//插入人材机，直接挂到当前目录下
				IsNeedCallEdit = false;

				C1.WPF.FlexGrid.C1FlexGrid dg = sender as C1.WPF.FlexGrid.C1FlexGrid;
				if (dg.Selection.Row < 0)
				{
					return;
				}
				// The chosen lookup row supplies a resource code, and ShuaXinYSS applies it to the
				// current grid row; a false result ends the method before anything is saved.
				string strDeBh = DwgjList[dg.Selection.Row].Debh;

				CostItem3 CurrentZhys = SelectedItem;
				//刷新依赖数据
				if (!ShuaXinYSS(strDeBh, DistributionView.dg_zhys.Selection.Row, true, ""))
				{
					return;
				}
				// For a non-section row that already has a quantity, ShanChuGLDE and
				// UpdateGclByYsid are called with the row's Ysid, quantity and code.
				if (CurrentZhys.Fbcch == 0 && CurrentZhys.Yssl != 0)
				{
					ShanChuGLDE(CurrentZhys.Ysid);
					UpdateGclByYsid(CurrentZhys.Ysid, CurrentZhys.Yssl, CurrentZhys.Bh, true, false);
				}
				gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;

				gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, CurrentZhys);
				dg.AutoSizeRow(dg.Selection.Row);
				//提交
				cmd.SaveNewState();
				gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "插入基础定额", "");
			}
		}
		
		/// <summary>
		/// 是否显示当前的伞幅号
		/// </summary>
		public void ShowZhmc()
		{
			// The zhmc setting is written as False and then read back, and the branch follows the
			// value that was read.
			gongChengViewModel.Dwgc_property.SetValue("gcsz", "zhmc", false.ToString());
			if (bool.Parse(gongChengViewModel.Dwgc_property.GetValue("gcsz", "zhmc")))
			{
				DistributionView.dg_zhys.Columns["Bh"].Visible = true;
				DistributionView.dg_zhys.Columns["Name"].Visible = false;
				DistributionView.dg_zhys.Columns["RefName"].Visible = false;
				
				// Only data rows are auto-sized again after the column switch.
				foreach (C1.WPF.FlexGrid.Row item in DistributionView.dg_zhys.Rows.Where((p) => p is C1.WPF.FlexGrid.DataRow))
				{
					DistributionView.dg_zhys.AutoSizeRow(item);
				}
			}
			else
			{
				DistributionView.dg_zhys.Columns["Bh"].Visible = false;
				DistributionView.dg_zhys.Columns["Name"].Visible = true;
				DistributionView.dg_zhys.Columns["RefName"].Visible = true;
				foreach (C1.WPF.FlexGrid.Row item in DistributionView.dg_zhys.Rows.Where((p) => p is C1.WPF.FlexGrid.DataRow))
				{
					DistributionView.dg_zhys.AutoSizeRow(item);
				}
			}
		}

		/// <summary>
		/// 设置专业划分
		/// </summary>
		public void ApplyZhuanYe()
		{
			// Settings come from the first project in gGcList, so that list must not be empty.
			if (gongChengViewModel.xmProject_Data.gGcList[0].GetValue("gcsz", "czzt") == EnumCZZT.项目级.ToString())
			{
				DistributionView.dg_zhys.Columns["Jgid"].Visible = true;
				DistributionView.dg_zhys.Columns["Jgmc"].Visible = true;
			}
			else
			{
				DistributionView.dg_zhys.Columns["Jgid"].Visible = false;
				DistributionView.dg_zhys.Columns["Jgmc"].Visible = false;
			}

			// A bzlx of 水电 shows Jsdjjhfw, Jgyxfw and Glxs; any other value hides them. Data rows
			// are re-sized in both cases.
			if (gongChengViewModel.xmProject_Data.gGcList[0].GetValue("gcsz", "bzlx") != EnumBZLX.水电.ToString())
			{//不是水电工程
				DistributionView.dg_zhys.Columns["Jsdjjhfw"].Visible = false;
				DistributionView.dg_zhys.Columns["Jgyxfw"].Visible = false;
				DistributionView.dg_zhys.Columns["Glxs"].Visible = false;
				foreach (C1.WPF.FlexGrid.Row item in DistributionView.dg_zhys.Rows.Where((p) => p is C1.WPF.FlexGrid.DataRow))
				{
					DistributionView.dg_zhys.AutoSizeRow(item);
				}

			}
			if (gongChengViewModel.xmProject_Data.gGcList[0].GetValue("gcsz", "bzlx") == EnumBZLX.水电.ToString())
			{//水电工程
				DistributionView.dg_zhys.Columns["Jsdjjhfw"].Visible = true;
				DistributionView.dg_zhys.Columns["Jgyxfw"].Visible = true;
				DistributionView.dg_zhys.Columns["Glxs"].Visible = true;
				foreach (C1.WPF.FlexGrid.Row item in DistributionView.dg_zhys.Rows.Where((p) => p is C1.WPF.FlexGrid.DataRow))
				{
					DistributionView.dg_zhys.AutoSizeRow(item);
				}
			}

			// The De header reads "单价" only when isyzsjs is stored exactly as "False"; any other
			// value gives "基础单价".
			bool bool_jsjg = gongChengViewModel.Dwgc_property.GetValue("gcsz", "isyzsjs") == "False";
			if (bool_jsjg)
			{
				DistributionView.dg_zhys.Columns["De"].Header = "单价";
			}
			else
			{
				DistributionView.dg_zhys.Columns["De"].Header = "基础单价";
			}
		}
		
		/// <summary>
		/// 插入解待定额
		/// </summary>
		public void InsertJdde_Click()
		{
			// The undo record starts with the selected row as a property change, before any new
			// row is added.
			cmd = new UndoRedoData(SelectedItem, Operate.修改属性, false);
			bool flag = false;
			bool isNeedItem = false;
			if (SelectedItem.Fbcch != 0)
			{
				isNeedItem = true;
			}
			// A section row, or a row whose non-empty Bh does not begin with "*", is kept, and a
			// new row is added below it. An empty row or one coded with "*" is reused in place.
			if (SelectedItem.Bh.Length > 0 && SelectedItem.Bh.Substring(0, 1) != "*")
			{
				isNeedItem = true;
			}
			if (isNeedItem)
			{
				XinZengJL_YSS(DistributionView.dg_zhys.Selection.Row + 1, 0);
				flag = true;
			}
			// flag is set when a row was added or JianDanDE returns true; the undo record is saved
			// only then.
			if (JianDanDE(true))
			{
				var jsjg = SelectedItem;
				if (jsjg.Cysl == 0)
				{
					decimal SameCgdwValue = default(decimal);
					if (GcDataInitial.IsLittleQd(jsjg.Parent, false) && GcFuctionHelper.IsSameCgdw(jsjg.Cgdw, jsjg.Parent.Cgdw))
					{//判断是不是小清单工程
						// A parent flagged IsBzj gives quantity 1. Otherwise the parent's Cysl is
						// used, and when the Gcljss column is visible the parent's Bh is written
						// as the quantity formula.
						if (jsjg.Parent.IsBzj)
						{
							SameCgdwValue = 1m;
						}
						else {
							SameCgdwValue = jsjg.Parent.Cysl;
							//如果是基价
							if (DistributionView.dg_zhys.Columns[EntityFiledsName4.Gcljss].Visible == true)
								jsjg.Gcljss = jsjg.Parent.Bh;
						}
					}
					// A zero value leaves the row untouched; otherwise Yssl = Cysl / Zhxs and the
					// row is recalculated.
					if (SameCgdwValue != 0)
					{
						jsjg.Cysl = SameCgdwValue;
						jsjg.Yssl = jsjg.Cysl / jsjg.Zhxs;
						gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, jsjg);
						gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
					}
				}
				DistributionView.dg_zhys.Invalidate();
				flag = true;
			}
			if (flag)
			{
				cmd.SaveNewState();
				gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "插入基础定额", "");
			}
		}
		#endregion
	}
}
