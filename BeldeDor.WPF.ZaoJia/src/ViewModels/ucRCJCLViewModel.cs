/*
 * Backs a material-price grid whose rows are category-2 summary records, loaded by XianShiCl with
 * one blank trailing row, and adds type filters, a name search and a sort that also reorders the
 * shared summary list. The constructor wires the grid and button events, and most toolbar actions
 * simply forward to the summary view model reached through the owning view. Editing runs in three
 * steps. dg_cl_BeginningEdit decides whether a cell may be edited, saves its old value in
 * strOldSjxj and opens an undo record in uggg. dg_cl_CellEditEnding turns typed expressions in
 * price columns into numbers, and dg_cl_CellEditEnded compares the result with the saved value,
 * applies the change and commits the undo record.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;

using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;

using System.Text.RegularExpressions;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
	/// <summary>
	/// Keeps no project data of its own beyond the bound list and the edit state; everything else
	/// is read and changed through UserctRCJCL.gongchengView.vm.
	/// </summary>
	public class ucRCJCLViewModel: ModelBase, IDisposable
	{
		ucRCJCLView UserctRCJCL;
		/// <summary>
		/// 市场价格
		/// </summary>
		ObservableCollection<RcjRecord> _Listcl;
		/// <summary>
		/// Notifies only when a different collection is assigned, so replacing ListCl in XianShiCl
		/// or after sorting rebinds the grid, while adding items to the same collection does not
		/// pass through this setter.
		/// </summary>
		public ObservableCollection<RcjRecord> ListCl {
			get{return _Listcl;}
			set{
				if(_Listcl!=value)
				{
					_Listcl=value;
					OnPropertyChanged("ListCl");
				}
			}
		}
		#region 操作
		/// <summary>
		/// 操作
		/// </summary>
		string strOldSjxj;
		/// <summary>
		/// 操作
		/// </summary>
		UndoRedoRcjHz uggg;
		#endregion
		#region 事件

		/// <summary>
		/// Set true only when dg_cl_BeginningEdit accepts an edit and cleared by
		/// dg_cl_CellEditEnded; while false, an ended edit is cancelled, so refused edits never
		/// reach the save logic that relies on strOldSjxj and uggg.
		/// </summary>
		bool IsEditEnd=false;
		#endregion

		#region 字体
		UserDef_FontStyle _YssFont;
		/// <summary>
		/// Notifies on every assignment, even of the same value; the initial font comes from the
		/// global user settings in the constructor.
		/// </summary>
		public UserDef_FontStyle YssFont
		{
			get{ return _YssFont;}
			set
			{
				_YssFont =value;
				OnPropertyChanged("YssFont");
			}

		}
		public ucRCJCLViewModel(ucRCJCLView _ucRcjCl)
		{
			this.UserctRCJCL = _ucRcjCl;
			UserctRCJCL.dg_cl.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
			UserctRCJCL.dg_cl.CellFactory= new Views.Rcjhz.ClCellFactory();
			UserctRCJCL.dg_cl.KeyActionEnter=(C1.WPF.FlexGrid.KeyAction)4;
			this.UserctRCJCL.dg_cl.AllowSorting = true;//列排序
			UserctRCJCL.Loaded+=UserctRCJCL_Loaded;
			UserctRCJCL.btnfbfxSort.Click+=UserctRCJCL_btnfbfxSort_Click;
			// The colour buttons pass codes 1, 2, 3 and 0 to SetZmColor, which hands them on to
			// the summary view model unchanged.
			UserctRCJCL.SetRed.Click += (s, e) => SetZmColor(1);
			UserctRCJCL.SetYellow.Click += (s, e) => SetZmColor(2);
			UserctRCJCL.SetGreen.Click += (s, e) => SetZmColor(3);
			UserctRCJCL.SetOther.Click += (s, e) => SetZmColor(0);
			UserctRCJCL.ClearColor.Click += (s, e) => ClearZmColor();
			UserctRCJCL.btnXfHl.Click += (s, e) => XFRcjHl_Sel();
			UserctRCJCL.dg_cl.BeginningEdit+=dg_cl_BeginningEdit;
			UserctRCJCL.dg_cl.CellEditEnded+=dg_cl_CellEditEnded;
			UserctRCJCL.dg_cl.CellEditEnding+=dg_cl_CellEditEnding;
			UserctRCJCL.dg_cl.PreviewKeyDown += dg_cl_PreviewKeyDown;
			UserctRCJCL.dg_cl.SelectionChanged+=dg_cl_SelectionChanged;
			// Starts with an empty collection so bindings have a non-null list before XianShiCl
			// loads data.
			ListCl=new ObservableCollection<RcjRecord>();

			UserctRCJCL.RcjChaXun.BtnChaXun.Click += BtnSearch_Click;
			UserctRCJCL.RcjChaXun.TxtSearch.KeyUp += TxtSearch_KeyUp;
			YssFont = GlobalZaoJia.gSet.UserDef.Fonts.YssFont;
		}

		/// <summary>
		/// Each selection change asks the summary view model to run ShowDyde for the newly selected
		/// row.
		/// </summary>
		void dg_cl_SelectionChanged(object sender, CellRangeEventArgs e)
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.ShowDyde();
		}

		void dg_cl_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			C1FlexGrid dg = sender as C1FlexGrid;
			switch (e.Key)
			{
				// In Csdj, Hsdj and Sjfl, Enter commits the edit and moves to the next row at Bh,
				// Mc or DeliveryPlace respectively; on the last row it only commits. Any other
				// column just commits and returns focus to the grid.
				case Key.Enter:
					//向下
					if(dg.Rows.Count==0)
						return;
					// Selection.Row is -1 when nothing is selected, and indexing Rows with it
					// would throw.
					if (dg.Selection.Row == -1)
						return;
					RcjRecord dm = dg.Rows[dg.Selection.Row].DataItem as RcjRecord;
					string strColName = dg.Columns[dg.Selection.Column].BoundPropertyName;
					switch (strColName)
					{
						case "Csdj":
						{
							// FinishEditing(false) commits the open editor rather than cancelling
							// it, so the end-of-edit handlers run before the selection moves.
							dg.FinishEditing(false);
							if (dg.Selection.Row == dg.Rows.Count - 1)
							{
								return;
							}
							int n = dg.Selection.Row + 1;
							dg.Select(n, dg.Columns["Bh"].Index, true);
						}
							break;
						case "Hsdj":
						{
							dg.FinishEditing(false);
							if (dg.Selection.Row == dg.Rows.Count - 1)
							{
								return;
							}
							int n = dg.Selection.Row + 1;
							dg.Select(n, dg.Columns["Mc"].Index, true);
						}
							break;
						case "Sjfl":
						{
							dg.FinishEditing(false);
							if (dg.Selection.Row == dg.Rows.Count - 1)
							{
								return;
							}
							int n = dg.Selection.Row + 1;
							dg.Select(n, dg.Columns["DeliveryPlace"].Index, true);
						}
							break;
						default:
						{
							dg.FinishEditing(false);
							dg.Focus();
							return;
						}
					}
					break;
			}
		}
		/// <summary>
		/// 校验
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void dg_cl_CellEditEnding(object sender, CellEditEventArgs e)
		{
			C1FlexGrid dg = sender as C1FlexGrid;
			// Edit events can report a row or column outside the grid; those are ignored.
			if (e.Row >= dg.Rows.Count||e.Row<0)
				return;
			if (e.Column >= dg.Columns.Count||(e.Column<0))
				return;
			RcjRecord dm = dg.Rows[e.Row].DataItem as RcjRecord;
			string strColName = dg.Columns[e.Column].BoundPropertyName;
			{
				switch (strColName)
				{
					case "Xxj":
					case "Hsdj":
					case "Csdj":
					{
						//输入表达式
						Border b = dg.ActiveEditor as Border;
						if (b != null)
						{
							TextBox tb = b.Child as TextBox;
							if (tb != null)
							{
								// Text made only of digits is kept as typed; anything else,
								// including a decimal such as "12.5" or "3*4", goes through the
								// expression evaluator.
								Regex regex = new Regex(@"^[\d]+$");
								string strEditData = tb.Text;
								if (!regex.IsMatch(strEditData))
								{
									// Full-width brackets and commas are swapped for ASCII ones
									// first, so "（2+3）*4" becomes "(2+3)*4" and the cell text is
									// rewritten to "20" before the grid stores it.
									string value = strEditData;
									value = value.Replace("（", "(");
									value = value.Replace("）", ")");
									value = value.Replace("，", ",");
									Common.CalExpression.Calcengine calculator = new Common.CalExpression.Calcengine();
									
									decimal dStr = calculator.Evaluate(value);
									tb.Text = dStr.ToString();
								}
							}
						}
					}
						break;

				}
			}
		}

		/// <summary>
		/// 字段改变之后
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void dg_cl_CellEditEnded(object sender, CellEditEventArgs e)
		{
			// Holds the operation label stored with the undo record.
			string strOperateGuid = string.Empty;
			// An end without an accepted beginning is cancelled here, so the unchanged-value tests
			// below always have a strOldSjxj from the same edit.
			if (IsEditEnd==false)
			{
				e.Cancel=true ;
				return ;
			}
			// Cleared at once so a second end event for the same edit is cancelled too.
			IsEditEnd=false;
			C1FlexGrid dg = sender as C1FlexGrid;
			if (e.Row >= dg.Rows.Count||e.Row<0)
				return;
			if (e.Column >= dg.Columns.Count||(e.Column<0))
				return;
			RcjRecord dm = dg.Rows[e.Row].DataItem as RcjRecord;
			string strColName = dg.Columns[e.Column].BoundPropertyName;
			switch (strColName)
			{
				case "Mc":
				{
					// Each case first compares the new value, as text, with strOldSjxj; an
					// unchanged value returns before any undo record is saved. Numeric columns are
					// formatted with the invariant culture, the same way BeginningEdit stored
					// them.
					if (dm.Mc == strOldSjxj) return;
					// Names on IsJg or IsZg records, and empty names, are put back to the old
					// value and the edit is cancelled without an undo entry.
					if (dm.IsJg||dm.IsZg||string.IsNullOrEmpty(dm.Mc))
					{
						dm.Mc = strOldSjxj;
						e.Cancel = true;
						return;
					}
					// Renames matching cost items first; the name and price columns then set
					// gDicIsCal, which the text-only columns leave alone.
					UptateFbfxMc (dm,strOldSjxj);
					strOperateGuid = "修改的名称";
					dm.EditFlag = 1;
					this.UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal=true;
				}
					break;
				case "Xxj":
				{
					if (dm.Xxj.ToString(CultureInfo.InvariantCulture) == strOldSjxj) return;
					// The second argument tells UpdateRcjXxj which field changed: 0 for Xxj, 1 for
					// Hsdj, 2 for Csdj, 3 for Cbffl. Sjfl reuses 2 or 1 depending on the user's
					// answer.
					UserctRCJCL.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(dm,0);
					strOperateGuid = "修改信息价ID";
					this.UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal=true;
				}
					break;
				case "Csdj":
				{
					if (dm.Csdj.ToString(CultureInfo.InvariantCulture) == strOldSjxj) return;
					UserctRCJCL.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(dm,2);
					strOperateGuid = "修改市场价格";
					this.UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal=true;
				}
					break;
				case "Hsdj":
				{
					if (dm.Hsdj.ToString(CultureInfo.InvariantCulture) == strOldSjxj) return;
					// For codes starting with "J9", Sjfl is reset to 0 before the taxed price is
					// applied.
					if (dm.Bh.IndexOf("J9",StringComparison.Ordinal) == 0)
					{
						dm.Sjfl = 0;
					}
					UserctRCJCL.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(dm,1);
					strOperateGuid = "修改含税单价";
					this.UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal=true;
				}
					break;
				case "Sjfl":
				{
					if (dm.Sjfl.ToString(CultureInfo.InvariantCulture) == strOldSjxj) return;
					// Yes recalculates as for Csdj (mode 2) and No as for Hsdj (mode 1).
					if (MessageBox.Show("修改含税单价还是不含税单价？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
					{
						UserctRCJCL.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(dm,2);
					}
					else
					{
						UserctRCJCL.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(dm,1);
					}
					strOperateGuid = "修改的双税价";
					this.UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal=true;
				}
					break;
				case "Cbffl":
				{
					if (dm.Cbffl.ToString(CultureInfo.InvariantCulture) == strOldSjxj) return;
					UserctRCJCL.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(dm,3);
					strOperateGuid = "修改的费税率";
					this.UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal=true;
				}
					break;
				case "DeliveryMode":
				{
					//允许为空
					if (dm.DeliveryMode == strOldSjxj) return;
					// Text columns only record the undo entry; nothing is recalculated.
					strOperateGuid = "修改的供货方式";
				}
					break;
				case "DeliveryPlace":
				{
					if (dm.DeliveryPlace == strOldSjxj) return;
					strOperateGuid = "修改的供货地点";
				}
					break;
				case "Gys":
				{//允许为空
					if (dm.Gys == strOldSjxj) return;
					strOperateGuid = "修改的供应商";
				}
					break;
				case "Pinpai":
				{//允许为空
					if (dm.Pinpai == strOldSjxj) return;
					strOperateGuid = "修改的品牌";
				}
					break;
				case "Cd":
				{//允许为空
					if (dm.Cd == strOldSjxj) return;
					strOperateGuid = "修改的产地";
				}
					break;
				case "Bz":
				{//允许为空
					if (dm.Bz == strOldSjxj) return;
					strOperateGuid = "修改的备注";
				}
					break;
				case "Zldj":
				{//允许为空
					if (dm.Zldj == strOldSjxj) return;
					strOperateGuid = "修改的照片";
				}
					break;
				// Columns not listed return here, so no undo record is saved for them.
				default:
					return;
			}
			// SaveNewState captures the after-state of the columns chosen in BeginningEdit; the
			// record then joins the project undo/redo list under its label.
			uggg.SaveNewState();
			this.UserctRCJCL.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(uggg,strOperateGuid);
		}
		/// <summary>
		/// Finds cost items in gDicDezc that still carry the old name and otherwise match the
		/// record on Bh, Dw, Dej, IsChaiFen, RcjLb and RcjLbMx, then gives them the record's
		/// current name. If another summary record has the same key with the new name, a message is
		/// shown, uggg is replaced by an undo record covering those cost items and this record, and
		/// the record copies Mc and Xxj from the other one before UpdateRcjXxj runs. With no
		/// matching cost items nothing changes.
		/// </summary>
		void UptateFbfxMc(RcjRecord result,string strOldMc)
		{
			RcjRecord result1 = result;
			string strOldMc11 = strOldMc;
			List<CostItem> lss=	UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Bh == result1.Bh && h.Mc == strOldMc11 && h.Dw == result1.Dw && h.Dej == result1.Dej && h.IsChaiFen == result1.IsChaiFen && h.RcjLb == result1.RcjLb && h.RcjLbMx == result1.RcjLbMx).ToList();
			if (lss.Any())
			{
				RcjRecord result2 = result;
				RcjRecord count=UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz
					.FirstOrDefault(h => h.Bh == result2.Bh && h.Mc == result2.Mc && h.Dw == result2.Dw && h.Dej == result2.Dej && h.IsChaiFen == result2.IsChaiFen && h.RcjLb == result2.RcjLb && h.RcjLbMx == result2.RcjLbMx && h != result2);
				bool isShow=false;
				if (count!=null)
				{
					isShow=true;
				}
				if(isShow)
				{
					MessageBox.Show("客户化工料机中存在同编号同名称的条目,无法修改 \n", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					List<string> StrColName = new List<string>();
					StrColName.Add("Mc");
					StrColName.Add("Xxj");
					StrColName.Add("Csdj");
					StrColName.Add("Hsdj");
					StrColName.Add("Sjfl");
					StrColName.Add("Dej");
					StrColName.Add("Cbffl");
					StrColName.Add("Sj");
					uggg = new UndoRedoRcjHz(ObjType.fbfx_fx,lss.ToArray(), true, StrColName, Operate.Modify,lss[0], NeedCal.StartCalGclCost);
					// Mc is set back to the old name for a moment so AddData records the
					// before-state, then set to the other record's name.
					result.Mc = strOldMc;
					uggg.AddData(ObjType.rcj, result, false, StrColName, Operate.Modify,(NeedCal)(-1));
					result.Mc = count.Mc;
					result.Xxj=count.Xxj;
					UserctRCJCL.gongchengView.vm.rcjhz.vm.UpdateRcjXxj(result,0);
					
				}
				else
				{
					// In the normal case the cost items join the undo record opened in
					// BeginningEdit, so undo restores them together with the record.
					if(uggg!=null)
						uggg.AddData(ObjType.fbfx_fx, lss.ToArray(), true,null, Operate.Modify,(NeedCal)(-1));
				}
				
				// Runs in both branches and writes the record's final name into every matched cost
				// item.
				foreach (CostItem item in lss) {
					item.Mc=result.Mc;
				}
			}
		}
		/// <summary>
		/// Set by the Sjfl case in BeginningEdit when it restarts editing for a J9 code; the next
		/// Sjfl BeginningEdit clears it, so the notice is not shown twice in a row.
		/// </summary>
		bool IsNoEdit;
		void dg_cl_BeginningEdit(object sender, CellEditEventArgs e)
		{
			C1FlexGrid dg = sender as C1FlexGrid;
			// Only one grid edits at a time: any editor open in the previously active grid is
			// committed, and this grid becomes GlobalZaoJia.ActiveFlexGrid.
			if (GlobalZaoJia.ActiveFlexGrid != null)
			{
				GlobalZaoJia.ActiveFlexGrid.FinishEditing();
			}
			GlobalZaoJia.ActiveFlexGrid = dg;
			if (e.Row >= dg.Rows.Count||e.Row<0)
			{
				e.Cancel=true;
				return;
			}
			if (e.Column >= dg.Columns.Count||(e.Column<0))
				return;
			RcjRecord dm = dg.Rows[e.Row].DataItem as RcjRecord;
			if(dm==null) return ;
			string strColName = dg.Columns[e.Column].BoundPropertyName;
			// Edits are refused, in this order: price columns and Pinpai on IsJg, IsZg or IsLock
			// records; Sjfl and Cbffl on RcjLbMx 2 records; any column when IsLockHL is false
			// (SetDgColor clears it for RcjLbMx 4 rows with zero Dej and Xxj); Hsdj and Sjfl when
			// the project's GsBZ/btgsqz setting is "2010" or "2013"; the blank trailing row; and
			// IsJs records.
			if ((strColName == "Xxj" || strColName == "Csdj" || strColName == "Hsdj" || strColName == "Sjfl" || strColName == "Cbffl" || strColName == "Pinpai")&&((dm.IsJg||dm.IsZg)||dm.IsLock))
			{
				e.Cancel=true;
				return;				
			}
			else if((strColName=="Sjfl"||strColName=="Cbffl")&&dm.RcjLbMx==2)
			{
				e.Cancel=true;
				return;				
			}
			if(dm.IsLockHL==false)
			{
				e.Cancel=true;
				return;
			}
			if(UserctRCJCL.gongchengView.vm.xmProject_Data.gGcList[0].GetValue("GsBZ","btgsqz")=="2010"||UserctRCJCL.gongchengView.vm.xmProject_Data.gGcList[0].GetValue("GsBZ","btgsqz")=="2013")
			{
				if(strColName=="Hsdj"||strColName=="Sjfl")
				{
					e.Cancel=true;
					return;
				}
			}
			if(dm.ClID == "1102270001")
			{
				e.Cancel = true;
				return;
			}
			if (dm.IsJs)
			{
				e.Cancel=true;
				return;
			}
			// From here the edit is accepted, so the matching CellEditEnded will go on to compare
			// and save.
			IsEditEnd=true;
			// Each case stores the old value as text and opens uggg. Price columns list all seven
			// price-related properties because UpdateRcjXxj may change them together; text columns
			// list only themselves.
			List<string> StrColName = new List<string>();
			switch (strColName) {
				case "Mc":
				{
					StrColName.Add ("Mc");
					this.strOldSjxj = dm.Mc;
					uggg = new UndoRedoRcjHz(ObjType.rcj, dm, false,StrColName, Operate.Modify,UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);
				}
					break;
				case "Xxj":
				{
					StrColName.Add ("Xxj");
					StrColName.Add ("Csdj");
					StrColName.Add ("Hsdj");
					StrColName.Add ("Sjfl");
					StrColName.Add ("Dej");
					StrColName.Add ("Cbffl");
					StrColName.Add ("Sj");
					this.strOldSjxj = dm.Xxj.ToString(CultureInfo.InvariantCulture);
					uggg = new UndoRedoRcjHz(ObjType.rcj, dm, false, StrColName, Operate.Modify, UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);
				}
					break;
				case "Csdj":
				{
					StrColName.Add ("Xxj");
					StrColName.Add ("Csdj");
					StrColName.Add ("Hsdj");
					StrColName.Add ("Sjfl");
					StrColName.Add ("Dej");
					StrColName.Add ("Cbffl");
					StrColName.Add ("Sj");
					this.strOldSjxj = dm.Csdj.ToString(CultureInfo.InvariantCulture);
					uggg = new UndoRedoRcjHz(ObjType.rcj, dm, false,StrColName, Operate.Modify, UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);
				}
					break;
				case "Hsdj":
				{
					StrColName.Add ("Xxj");
					StrColName.Add ("Csdj");
					StrColName.Add ("Hsdj");
					StrColName.Add ("Sjfl");
					StrColName.Add ("Dej");
					StrColName.Add ("Cbffl");
					StrColName.Add ("Sj");
					this.strOldSjxj = dm.Hsdj.ToString(CultureInfo.InvariantCulture);
					uggg = new UndoRedoRcjHz(ObjType.rcj, dm,false, StrColName, Operate.Modify,UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);
				}
					break;
				case "Sjfl":
				{
					// For a J9 code the first pass shows a notice, sets IsNoEdit and restarts
					// editing; the next BeginningEdit on Sjfl takes the else branch and clears the
					// flag, and the snapshot below is taken on both passes.
					if(IsNoEdit==false)
					{
						if (dm.Bh.IndexOf("J9",StringComparison.Ordinal) == 0)
						{
							MessageBox.Show("房间配置费的双税价请通过编辑房间的配置特征进行修改！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
							this.IsNoEdit = true;
							dg.StartEditing(false);
						}
					}
					else
					{
						this.IsNoEdit = false;
					}
					StrColName.Add ("Xxj");
					StrColName.Add ("Csdj");
					StrColName.Add ("Hsdj");
					StrColName.Add ("Sjfl");
					StrColName.Add ("Dej");
					StrColName.Add ("Cbffl");
					StrColName.Add ("Sj");
					this.strOldSjxj = dm.Sjfl.ToString(CultureInfo.InvariantCulture);
					uggg = new UndoRedoRcjHz(ObjType.rcj, dm, false, StrColName, Operate.Modify,UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);

				}
					break;
				case "Cbffl":
				{
					StrColName.Add ("Xxj");
					StrColName.Add ("Csdj");
					StrColName.Add ("Hsdj");
					StrColName.Add ("Sjfl");
					StrColName.Add ("Dej");
					StrColName.Add ("Cbffl");
					StrColName.Add ("Sj");
					this.strOldSjxj = dm.Cbffl.ToString(CultureInfo.InvariantCulture);
					uggg = new UndoRedoRcjHz(ObjType.rcj,dm, false,StrColName,Operate.Modify, UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);
				}
					break;
				case "DeliveryMode":
				{
					StrColName.Add ("DeliveryMode");
					this.strOldSjxj = dm.DeliveryMode;
					uggg = new UndoRedoRcjHz(ObjType.rcj, dm, false, StrColName, Operate.Modify,UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);
				}
					break;
				case "DeliveryPlace":
				{
					StrColName.Add ("DeliveryPlace");
					this.strOldSjxj = dm.DeliveryPlace;
					uggg = new UndoRedoRcjHz(ObjType.rcj,dm, false, StrColName, Operate.Modify,UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);
				}
					break;
				case "Gys":
				{
					StrColName.Add ("Gys");
					this.strOldSjxj = dm.Gys;
					uggg = new UndoRedoRcjHz(ObjType.rcj, dm,false, StrColName, Operate.Modify,UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);
				}
					break;
				case "Pinpai":
				{
					StrColName.Add ("Pinpai");
					this.strOldSjxj = dm.Pinpai;
					uggg = new UndoRedoRcjHz(ObjType.rcj, dm, false,StrColName, Operate.Modify,UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);
				}
					break;
				case "Cd":
				{
					StrColName.Add ("Cd");
					this.strOldSjxj = dm.Cd;
					uggg = new UndoRedoRcjHz(ObjType.rcj, dm, false, StrColName, Operate.Modify,UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);
				}
					break;
				case "Bz":
				{
					StrColName.Add ("Bz");
					this.strOldSjxj = dm.Bz;
					uggg = new UndoRedoRcjHz(ObjType.rcj, dm, false, StrColName, Operate.Modify,UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);
				}
					break;
				case "Zldj":
				{
					StrColName.Add ("Zldj");
					this.strOldSjxj = dm.Zldj;
					uggg = new UndoRedoRcjHz(ObjType.rcj, dm, false, StrColName, Operate.Modify,UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSel, NeedCal.StartCalGclCost);
				}
					break;
			}
		}
		#endregion
		/// <summary>
		/// 查询市场价格
		/// </summary>
		public void XianShiCl()
		{
			UserctRCJCL.dg_cl.Columns["RcjLb"].Visible = true;
			// Takes the summary records with RcjLb 2 and orders them with GcDataInitial's sort
			// mode 2.
			ListCl = GcDataInitial.RcjhzListSort(GcDataInitial.RcjhzListBySl(UserctRCJCL.gongchengView.vm.Dwgc_property).Where(fz => fz.RcjLb == 2).ToList(), 2);
			// The blank row has Mc of two spaces, Sjxh 99999 and ClID "1102270001"; BeginningEdit
			// refuses to edit it and most type filters keep it visible.
			RcjRecord newddd = new RcjRecord();
			newddd.Mc = "  ";
			newddd.Sjxh = 99999;
			newddd.ClID="1102270001";
			ListCl.Add(newddd);
			// IsZb is true unless the project's GsBZ/btgsqz setting equals GlobalZaoJia.zjHbtYse;
			// SetDgColor copies it to every record.
			if(
				UserctRCJCL.gongchengView.vm.xmProject_Data.gGcList[0].GetValue("GsBZ","btgsqz")
				!=GlobalZaoJia.zjHbtYse)
			{
				IsZb=true;
			}
			else
			{
				IsZb=false;
			}
			// SetDgColor walks the grid rows, so it must run after ListCl is assigned.
			SetDgColor();
		}
		bool _IsZb;
		public bool IsZb{
			// Notifies only on an actual change.
			get{return _IsZb;}
			set{
				if(_IsZb!=value)
				{
					_IsZb=value;
					OnPropertyChanged("IsZb");
					
				}
			}
		}
		#region 分部分项排序
		/// <summary>
		/// 分部分项排序
		/// </summary>
		void UserctRCJCL_btnfbfxSort_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
		{

			UpdateRcjSortByFbfx();
		}
		/// <summary>
		/// 分部分项排序
		/// </summary>
		void UpdateRcjSortByFbfx()
		{
				try
				{
					// A list of one row, such as the blank row alone, has nothing to sort.
					if(ListCl.Count<=1)return;
					List<CostItem3> UilistSortMinbz = new List<CostItem3>();
					int i = 1;
					//造价项目组织项
					IEnumerable<CostItem3> ZaoJiazhys = UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(zhys => zhys.Fbcch == 0);
					foreach (CostItem3 YsItem in ZaoJiazhys) {
						CostItem3 binPremind = new CostItem3();
						binPremind.Ysid=YsItem.Ysid;
						UilistSortMinbz.Add(binPremind);
						i++;
					}
					//造价
					foreach (var item in ListCl) {
						RcjRecord cl = item;

						CostItem fbfxcl =
							UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.FirstOrDefault(h=>h.Bh==cl.Bh
						                        			&&h.Mc==cl.Mc
						                        			&&h.Dw==cl.Dw
						                        			&&Math.Abs(h.Dej-cl.Dej)<=0.01m
						                        			&&h.RcjLb==cl.RcjLb
						                        			&&h.RcjLbMx == cl.RcjLbMx);
						
						if(fbfxcl!=null)
						{
							CostItem3 ysCom=UilistSortMinbz.FirstOrDefault(h=>h.Ysid==fbfxcl.Ysid);
						}
					}
					// Sorts IsJg records first, then IsZg, then higher RcjLbMx, then ascending
					// Sjxh, then shorter Bh, then Bh text. With equal keys, "C2" comes before
					// "C10" because it is shorter, and "C10" before "C11".
					ListCl=ListCl.OrderByDescending(c => c.IsJg).ThenByDescending(c => c.IsZg).ThenByDescending(c => c.RcjLbMx).ThenBy(c => c.Sjxh).ThenBy(c => c.Bh.Length).ThenBy(c => c.Bh).ToObservableCollection();
					// The same records are removed from gDicRcjHz and appended in the new order,
					// moving them to the end of that list, before the tree is refreshed.
					List<RcjRecord> listremove = ListCl.Where(h=>UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.Contains(h)).ToList();
				UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.RemoveAll(h=>listremove.Contains(h));
					UserctRCJCL.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.AddRange(listremove);
					UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjTreeSelChanged();
				}
				catch
				{

				}
		}
		/// <summary>
		/// 设置行样式
		/// </summary>
		void SetDgColor()
		{
			// Each row's record gets IsLockZgJg from IsZb and IsLockHL true, except RcjLbMx 4
			// records with Dej and Xxj both 0, which BeginningEdit then refuses to edit; the row
			// colour is set last from the record's state.
			foreach (Row item in UserctRCJCL.dg_cl.Rows) {

				RcjRecord m = item.DataItem as RcjRecord;
				m.IsLockZgJg=IsZb;
				m.IsLockHL=true;
				if(m.RcjLbMx == 4&&m.Dej == 0&&m.Xxj == 0)
				{
					m.IsLockHL=false;
				}
				OperateView.SetOneRowColor(m, item);
			}

		}

		/// <summary>
		/// 切换显示工料机类型
		/// </summary>
		/// <param name="StrCLLX">类型</param>
		public void QieHuanCLLx(string StrCLLX)
		{
			// Filters by RcjLbMx: "rcj" 1, "zc" 3, "clf" 4, "zh" 0 or 4, "sb" 2. The "zg", "jg",
			// "zycl" and "cetz" keys filter by flag, and all these keep the blank row visible.
			// "fjpzf" shows only J9 codes, "jsf" shows everything else, "all" shows every row, and
			// an unknown key changes nothing.
			switch (StrCLLX)
			{
				case "all"://全部
				{
					foreach (Row item in UserctRCJCL.dg_cl.Rows) {
						item.Visible = true;
					}
				}
					break;
				case "rcj":
				{
					RcjRecord m;
					foreach (Row item in UserctRCJCL.dg_cl.Rows) {
						item.Visible = false;
						m = item.DataItem as RcjRecord;
						if ((m != null && m.RcjLbMx == 1)||m.ClID=="1102270001")
						{
							item.Visible = true;
						}
					}
				}
					break;
				case "zc":
				{
					RcjRecord m;
					foreach (Row item in UserctRCJCL.dg_cl.Rows) {
						item.Visible = false;
						m = item.DataItem as RcjRecord;
						if ((m != null && m.RcjLbMx == 3)||m.ClID=="1102270001")
						{
							item.Visible = true;
						}
					}
				}
					break;
					case "clf":
					{
						RcjRecord m;
						foreach (Row item in UserctRCJCL.dg_cl.Rows) {
							item.Visible = false;
							m = item.DataItem as RcjRecord;
							if ((m != null && m.RcjLbMx == 4)||m.ClID=="1102270001")
							{
								item.Visible = true;
							}
						}
					}
						break;
				case "zh"://组合工料机
				{
					RcjRecord m;
					foreach (Row item in UserctRCJCL.dg_cl.Rows) {
						item.Visible = false;
						m = item.DataItem as RcjRecord;
						if ((m != null && (m.RcjLbMx == 0 || m.RcjLbMx == 4))||m.ClID=="1102270001")
						{
							item.Visible = true;
						}
					}
				}
					break;
				case "sb":
				{
					RcjRecord m;
					foreach (Row item in UserctRCJCL.dg_cl.Rows) {
						item.Visible = false;
						m = item.DataItem as RcjRecord;
						if ((m != null && m.RcjLbMx == 2)||m.ClID=="1102270001")
						{
							item.Visible = true;
						}
					}
				}
					break;
				case "fjpzf":
				{
					Regex regex = new Regex(@"^[\d]+$");
					foreach (Row item in UserctRCJCL.dg_cl.Rows) {
						RcjRecord m = item.DataItem as RcjRecord;
						// A match needs "J9" at the start, length 6 and the last five characters
						// all digits: "J91234" matches, while "J9123A" and "J912345" do not.
						if (m!=null&& m.Bh.IndexOf("J9",StringComparison.Ordinal) == 0 && m.Bh.Length == 6 && regex.IsMatch(m.Bh.Right(5)))
						{ //房间配置费
							item.Visible = true;
						}
						else
						{//非房间配置费
							item.Visible = false;
						}
					}
				}
					break;
				case "zg":
				{
					RcjRecord m;

					foreach (Row item in UserctRCJCL.dg_cl.Rows) {
						item.Visible = false;
						m = item.DataItem as RcjRecord;
						if ((m != null&&m.IsZg)||m.ClID=="1102270001")
						{
							item.Visible = true;
						}
					}
				}
					break;
				case "jg":
				{
					RcjRecord m;
					foreach (Row item in UserctRCJCL.dg_cl.Rows) {
						item.Visible = false;
						m = item.DataItem as RcjRecord;
						if ((m != null&&m.IsJg)||m.ClID=="1102270001")
						{
							item.Visible = true;
						}
					}
				}
					break;
				case "zycl":
				{
					RcjRecord m;
					foreach (Row item in UserctRCJCL.dg_cl.Rows) {
						item.Visible = false;
						m = item.DataItem as RcjRecord;
						if ((m != null&&m.IsZycl)||m.ClID=="1102270001")
						{
							item.Visible = true;
						}
					}
				}
					break;
				case "jsf":
				{
					Regex regex = new Regex(@"^[\d]+$");
					foreach (Row item in UserctRCJCL.dg_cl.Rows) {
						RcjRecord m = item.DataItem as RcjRecord;
						if (m!=null&& m.Bh.IndexOf("J9",StringComparison.Ordinal) == 0 && m.Bh.Length == 6 && regex.IsMatch(m.Bh.Right(5)))
						{ //房间配置费
							item.Visible = false;
						}
						else
						{//非房间配置费
							item.Visible = true;
						}
					}
				}
					break;
				case "cetz":
				{
					RcjRecord m;
					foreach (Row item in UserctRCJCL.dg_cl.Rows) {
						item.Visible = false;
						m = item.DataItem as RcjRecord;
						if ((m != null&&m.IsCetz)||m.ClID=="1102270001")
						{
							item.Visible = true;
						}
					}
				}
					break;
				default:
					break;
			}
		}
		#endregion
		#region IDispose interface
		public void Dispose()
		{
			// Only drops the list reference; the rest of the view model is left as it was.
			ListCl = null;

		}
		#endregion
		#region 选择改变
		/// <summary>
		/// 消防人材机修正系数
		/// </summary>
		public void XFRcjHl_Sel()
		{
			// These actions forward to the summary view model without checks of their own.
			UserctRCJCL.gongchengView.vm.rcjhz.vm.ApplyRcjCoefficient();
		}
		/// <summary>
		/// 汇总人材机
		/// </summary>
		public void SumRcjXx()
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.ShowSumTotals();
		}
		/// <summary>
		/// 切换专用消耗
		/// </summary>
		public void QieHuanZycl()
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.QieHuanZycl();
		}
		public void QieHuanZc()
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.ToggleCategoryOne();
		}
		public void QieHuanSb()
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.QieHuanSb();
		}
		public void QieHuanHnt()
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.QieHuanHnt();
		}
		/// <summary>
		/// 当前显示的合计
		/// </summary>
		public void OnlyPrintHjFw()
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.OnlyPrintHjFw();
		}
		/// <summary>
		/// 置灰
		/// </summary>
		/// <param name="lx"></param>
		public void SetZmColor(int lx = 0)
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.SetZmColor(lx);
		}
		/// <summary>
		/// 清除置灰
		/// </summary>
		public void ClearZmColor()
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.ClearZmColor();
		}

		#endregion

		void UserctRCJCL_Loaded(object sender, RoutedEventArgs e)
		{
			
		}
		/// <summary>
		/// 查询
		/// </summary>
		void BtnSearch_Click(object sender, RoutedEventArgs e)
		{
			// Every row is first made visible, which also clears any type filter. Then rows whose
			// Mc does not contain the search text (ordinal, case-sensitive) are hidden; an empty
			// box or the placeholder text leaves all rows shown.
			foreach (Row item in UserctRCJCL.dg_cl.Rows) {
				item.Visible=true;
				//查询文本不为空的时候处理
				if(UserctRCJCL.RcjChaXun.SearchText!=UserctRCJCL.RcjChaXun.BlankText
				   &&UserctRCJCL.RcjChaXun.SearchText.Length!=0)
				{
					//遍例客户化列表
					RcjRecord rcj = item.DataItem as RcjRecord;
					if (rcj.Mc.IndexOf(UserctRCJCL.RcjChaXun.SearchText,StringComparison.Ordinal) < 0)
					{
						item.Visible=false;

					}
				}
			}
		}
		void TxtSearch_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				// Enter in the search box runs the same search; the handler ignores its sender and
				// arguments, so null is passed.
				BtnSearch_Click(null,null);
			}
		}

		public void RcjHs_Sel()
		{
			// Like the toolbar actions above, these forward straight to the summary view model.
			UserctRCJCL.gongchengView.vm.rcjhz.vm.ScaleSelectedXxj();
		}
		public void RcjXxjTx_Czms()
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjXxjTxDescription();
		}
		public void RcjUpdateFl()
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.RcjUpdateFl();
		}
		public void HuiFuSysSjfl()
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.RestoreSystemClassification();
		}
		public void HuiFuSysDej()
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.RestoreUnitPrices();
		}
		public void UpdateRcjWs()
		{
			UserctRCJCL.gongchengView.vm.rcjhz.vm.RoundSelectedPrices();
		}

	}
}
