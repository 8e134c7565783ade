/*
 * Backs a window that lists labour, material or machine rows for the current quota library, lets
 * the user edit or add rows, and writes the changes back to that library. The constructor reads
 * the list type from the view, wires the grid and button events, and loads rows filtered by that
 * type. Grid editing is a two-step handshake: BeginningEdit snapshots the old cell value and
 * CellEditEnded compares against it, marks the row as changed and recalculates linked prices.
 * Saving sends INSERTs for added rows and UPDATEs for changed rows, then renumbers grouped rows in
 * a SQLite file tied to the library.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;

using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
	/// <summary>
	/// The view model owns no resources; Dispose is empty and all wiring goes to the passed-in
	/// view.
	/// </summary>
	public class frmRenCaiJKGLViewModel : ModelBase, IDisposable
	{
		public frmRenCaiJKGL frmrencaijkgl;

		/// <summary>
		/// List type copied from the view. 1 and 2 select rows with that RcjLb from ClMx and the
		/// DeData_RcjMx table; 3 selects JxMx and the DeData_JxMx table.
		/// </summary>
		public int intLx;

		/// <summary>
		/// Highest RcjID loaded, so XzCl can give each added row the next ID.
		/// </summary>
		private int IntMaxRcj_Id;

		/// <summary>
		/// Library ID resolved from the view's DQDE name; every load and save goes through it, and
		/// an empty value stops loading.
		/// </summary>
		private string StrDekId;

		/// <summary>
		/// Text value of the Mc, Bm or Dw cell taken when an edit begins, so CellEditEnded can tell
		/// whether it really changed.
		/// </summary>
		private string StrBh;

		/// <summary>
		/// Numeric value of a price or rate cell taken when an edit begins, used the same way as
		/// StrBh.
		/// </summary>
		private decimal decDj;

		private ObservableCollection<DeRcjDetail> _clcllist;

	    /// <summary>
	    /// Set by BeginningEdit and cleared by CellEditEnded; an end event with no matching begin
	    /// is cancelled.
	    /// </summary>
	    private bool _editting;

	    /// <summary>
	    /// Raises a change notice only when a different collection instance is assigned, so
	    /// replacing the list in GetAllRcj refreshes the grid binding.
	    /// </summary>
	    public ObservableCollection<DeRcjDetail> ListAllCl
		{
			get
			{
				return _clcllist;
			}
			set
			{
				if (!object.ReferenceEquals(_clcllist, value))
				{
					_clcllist = value;
					base.OnPropertyChanged("ListAllCl");
				}
			}
		}

	    private XmProject_Data _xm;

	    public frmRenCaiJKGLViewModel(frmRenCaiJKGL _frmrencaijkgl)
		{
			StrBh = string.Empty;
			decDj = 0.0m;
			_xm = null;
			_xm = GlobalZaoJia.gActiveXm;
			frmrencaijkgl = _frmrencaijkgl;
			intLx = frmrencaijkgl.intLx;
			ListAllCl = new ObservableCollection<DeRcjDetail>();
			// Sets the window title for the list type; any other value leaves the title unchanged.
			switch (intLx)
			{
			case 1:
				frmrencaijkgl.ApplicationName = "材料机械台班列表 - [双击编辑，输入【.】仓库台账展现]";
				break;
			case 2:
				frmrencaijkgl.ApplicationName = "人工列表 - [双击编辑，输入【.】仓库台账展现]";
				break;
			case 3:
				frmrencaijkgl.ApplicationName = "机械费列表 - [双击编辑]";
				break;
			}
			frmrencaijkgl.fg_rcjkgl.SetFgDefaultShowNum(SelectionMode.CellRange);
		    frmrencaijkgl.fg_rcjkgl.CellFactory = new ShowNumCellFactory();

			frmrencaijkgl.fg_rcjkgl.AllowSorting = true;
			frmrencaijkgl.btnfq.Click += Close2;
			frmrencaijkgl.btnxz.Click += XzCl;
            frmrencaijkgl.btnqd.Click += Btnqd_Click1;
            frmrencaijkgl.fg_rcjkgl.BeginningEdit += Fg_Rcj_BeginningEdit;
            frmrencaijkgl.fg_rcjkgl.CellEditEnded += Fg_Rcj_CellEditEnded1;
			// Rows load before the handlers fire, and the grid starts read-only.
			GetAllRcj();
			frmrencaijkgl.fg_rcjkgl.IsReadOnly = true;
		}

        /// <summary>
        /// Takes the pre-edit value of the cell being edited. Text columns go to StrBh. Price
        /// columns go to decDj from their "2" properties, such as Hsdj2 for the Hsdj column,
        /// because CellEditEnded compares those. Header or unbound cells, and rows that are not
        /// DeRcjDetail, are ignored.
        /// </summary>
        private void Fg_Rcj_BeginningEdit(object sender, CellEditEventArgs e)
        {
            var fg = (C1FlexGrid) sender;
            if (e.Row < 0 || e.Column < 0)
                return;
            DeRcjDetail zj = fg.Rows[e.Row].DataItem as DeRcjDetail;
            if (zj == null)
                return;
            string boundpro = fg.Columns[e.Column].BoundPropertyName;
            _editting = true;
            switch (boundpro)
            {
                case "Mc":
                    StrBh = zj.Mc;
                    break;
                case "Bm":
                    StrBh = zj.Bm;
                    break;
                case "Dw":
                    StrBh = zj.Dw;
                    break;
                case "Hsdj":
                    decDj = zj.Hsdj2;
                    break;
                case "Csdj":
                    decDj = zj.Csdj2;
                    break;
                case "Sjfl":
                    decDj = zj.Sjfl2;
                    break;
                case "Cbffl":
                    decDj = zj.Cbffl;
                    break;
            }
        }

		/// <summary>
		/// Compares the edited value with the snapshot. An unchanged value, or a column not listed,
		/// returns without touching the row. A changed value tags the row as edited unless it is a
		/// newly added row, whose tag must stay so Btnqd_Click1 inserts rather than updates it.
		/// Price columns then recalculate the paired price.
		/// </summary>
		private void Fg_Rcj_CellEditEnded1(object sender, CellEditEventArgs e)
		{
            if (!_editting){
                e.Cancel = true;
                return;
            }
            _editting = false;
			if (this.frmrencaijkgl.fg_rcjkgl == null)
			{
				return;
			}
			C1FlexGrid c1FlexGrid = (C1FlexGrid)sender;
			if (e.Row < 0 || e.Column < 0)
			{
				return;
			}
			DeRcjDetail rcj = c1FlexGrid.Rows[e.Row].DataItem as DeRcjDetail;
			if (rcj == null)
			{
				return;
			}
			string boundPropertyName = c1FlexGrid.Columns[e.Column].BoundPropertyName;
			switch (boundPropertyName)
			{
			case "Bm":
				if (rcj.Bm != StrBh)
				{
					if (rcj.Bm != StrBh && rcj.DjBh != "-999999990101")
					{
						rcj.DjBh = "-99999011";
					}
					break;
				}
				return;
			case "Mc":
				if (rcj.Mc != StrBh)
				{
					if (rcj.Mc != StrBh && rcj.DjBh != "-999999990101")
					{
						rcj.DjBh = "-99999011";
					}
					break;
				}
				return;
			case "Dw":
				if (rcj.Dw != StrBh)
				{
					if (rcj.Dw != StrBh && rcj.DjBh != "-999999990101")
					{
						rcj.DjBh = "-99999011";
					}
					break;
				}
				return;
			case "Hsdj":
				if (rcj.Hsdj2 != decDj)
				{
					if (rcj.Hsdj2 != decDj && rcj.DjBh != "-999999990101")
					{
						rcj.DjBh = "-99999011";
					}
					// Editing the tax-inclusive price derives the tax-exclusive one (mode 1); Csdj
					// derives Hsdj (mode 2); the rate columns use mode 3.
					RecalcDj(rcj, 1);
					break;
				}
				return;
			case "Csdj":
				if (rcj.Csdj2 != decDj)
				{
					if (rcj.Csdj2 != decDj && rcj.DjBh != "-999999990101")
					{
						rcj.DjBh = "-99999011";
					}
					RecalcDj(rcj, 2);
					break;
				}
				return;
			case "Sjfl":
				if (rcj.Sjfl2 != decDj)
				{
					if (rcj.Sjfl2 != decDj && rcj.DjBh != "-999999990101")
					{
						rcj.DjBh = "-99999011";
					}
					RecalcDj(rcj, 3);
					break;
				}
				return;
			case "Cbffl":
				if (rcj.Cbffl != decDj)
				{
					if (rcj.Cbffl != decDj && rcj.DjBh != "-999999990101")
					{
						rcj.DjBh = "-99999011";
					}
					RecalcDj(rcj, 3);
					break;
				}
				return;
			default:
				return;
			}
			// Every price cell of the row is rewritten with invariant-culture text, because
			// RecalcDj may have changed fields other than the one edited.
			c1FlexGrid.Rows[e.Row]["Hsdj"] = rcj.Hsdj.ToString(System.Globalization.CultureInfo.InvariantCulture);
			c1FlexGrid.Rows[e.Row]["Csdj"] = rcj.Csdj.ToString(System.Globalization.CultureInfo.InvariantCulture);
			c1FlexGrid.Rows[e.Row]["Sjfl"] = rcj.Sjfl.ToString(System.Globalization.CultureInfo.InvariantCulture);
			c1FlexGrid.Rows[e.Row]["Hsdj2"] = rcj.Hsdj2.ToString(System.Globalization.CultureInfo.InvariantCulture);
			c1FlexGrid.Rows[e.Row]["Csdj2"] = rcj.Csdj2.ToString(System.Globalization.CultureInfo.InvariantCulture);
			c1FlexGrid.Rows[e.Row]["Sjfl2"] = rcj.Sjfl2.ToString(System.Globalization.CultureInfo.InvariantCulture);
			c1FlexGrid.Rows[e.Row]["Cbffl"] = rcj.Cbffl.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Resolves the library ID from the view's name and fills ListAllCl. Types 1 and 2 share
		/// one ClMx query split by RcjLb, while IntMaxRcj_Id comes from the whole query, so IDs
		/// stay unique across both types. A negative maximum leaves the list empty.
		/// </summary>
		private void GetAllRcj()
		{
			string clid = this.frmrencaijkgl.dwgc.DQDE;
			if (string.IsNullOrEmpty(clid))
			{
				return;
			}
			this.StrDekId = GetDekIdByXmbm(clid);
			if (StrDekId == "")
			{
				return;
			}
			switch (this.intLx)
			{
			case 1:
			{
				var filter = global::BeldeDor.WPF.ZaoJia.Models.DbDatas.DbEntrance.getInstance().ClMx(this.StrDekId).ToList();
				this.IntMaxRcj_Id = filter.Max(h => h.RcjID);
				if (this.IntMaxRcj_Id < 0)
				{
					return;
				}
				this.ListAllCl = new ObservableCollection<DeRcjDetail>(from h in filter
					where h.RcjLb == 1
					select h);
				break;
			}
			case 2:
			{
				var filter = global::BeldeDor.WPF.ZaoJia.Models.DbDatas.DbEntrance.getInstance().ClMx(this.StrDekId).ToList();
				this.IntMaxRcj_Id = filter.Max(h => h.RcjID);
				if (this.IntMaxRcj_Id < 0)
				{
					return;
				}
				this.ListAllCl = new ObservableCollection<DeRcjDetail>(from h in filter
					where h.RcjLb == 2
					select h);
				break;
			}
			case 3:
			{
				this.ListAllCl = new ObservableCollection<DeRcjDetail>(global::BeldeDor.WPF.ZaoJia.Models.DbDatas.DbEntrance.getInstance().JxMx(this.StrDekId));
				this.IntMaxRcj_Id = this.ListAllCl.Max((DeRcjDetail h) => h.RcjID);
				break;
			}
			}
		}

		/// <summary>
		/// Returns the DekId of the first library whose DekMc equals the given name, or "" when
		/// none matches; the caller treats "" as not found.
		/// </summary>
		private string GetDekIdByXmbm(string StrZyMC)
		{
		    var filter = from de in GlobalZaoJia.gSet.DeData.DeList
		        where de.DekMc == StrZyMC
		        select de;
		    if (filter.Count() > 0)
		    {
		        return filter.ElementAt(0).DekId;
		    }
		    return "";
		}

		/// <summary>
		/// Appends a blank row tagged with the new-row marker that Btnqd_Click1 looks for, and
		/// gives it the next ID. For example, a loaded maximum of 120 gives 121, then 122. It then
		/// moves the selection to the last row, keeping the current column.
		/// </summary>
		private void XzCl(object sender, RoutedEventArgs e)
		{
			int column = this.frmrencaijkgl.fg_rcjkgl.Selection.Column;
			DeRcjDetail rcj = new DeRcjDetail();
			rcj.RcjID = ++this.IntMaxRcj_Id;
			rcj.DjBh = "-999999990101";
			rcj.Dj = decimal.Zero;
			rcj.Mc = "";
			rcj.Bm = "";
			rcj.Dw = "";
			rcj.Hsdj = decimal.Zero;
			rcj.Csdj = decimal.Zero;
			rcj.Sjfl = 17m;
			rcj.Sjfl2 = 16m;
			rcj.Cbffl = 2m;
			rcj.RcjLb = this.intLx;
			this.ListAllCl.Add(rcj);
			this.frmrencaijkgl.fg_rcjkgl.Select(this.frmrencaijkgl.fg_rcjkgl.Rows.Count - 1, column);
		}

		/// <summary>
		/// Keeps the tax-inclusive (Hsdj2) and tax-exclusive (Csdj2) prices of one row consistent
		/// by RcjLb. Type 1 copies one price to the other and zeroes both rates in mode 3. Type 2
		/// uses CalHsOrCsDj. Type 3 divides or multiplies by 1 + Sjfl/100; for example, Sjfl 13 and
		/// Hsdj2 113 give Csdj2 113 / 1.13 = 100.00. All types finish by copying Csdj2 into Csdj
		/// and passing the row to UpdateDeRcjFromDek.
		/// </summary>
		private void RecalcDj(DeRcjDetail rcj, int intType = 0)
		{
			if (rcj.RcjLb == 2)
			{
				if (intType == 1)
				{
					rcj.Csdj2 = this.CalHsOrCsDj(rcj.Hsdj2, rcj.Sjfl2, rcj.Cbffl, 1);
				}
				if (intType == 2)
				{
					rcj.Hsdj2 = this.CalHsOrCsDj(rcj.Csdj2, rcj.Sjfl2, rcj.Cbffl, 2);
				}
				if (intType == 3)
				{
					// In mode 3 Sjfl is derived from Sjfl2 before Csdj2 is recomputed, and Csdj2
					// is computed from Sjfl2.
					rcj.Sjfl = global::BeldeDor.WPF.ZaoJia.Models.GcDatas.GcDataArrange.GetZHSJFL(rcj.Sjfl2, 2);
					rcj.Csdj2 = this.CalHsOrCsDj(rcj.Hsdj2, rcj.Sjfl2, rcj.Cbffl, 1);
				}
			}
			if (rcj.RcjLb == 1)
			{
				if (intType == 1)
				{
					rcj.Csdj2 = rcj.Hsdj2;
				}
				if (intType == 2)
				{
					rcj.Hsdj2 = rcj.Csdj2;
				}
				if (intType == 3)
				{
					rcj.Sjfl = 0.0m;
					rcj.Sjfl2 = 0.0m;
					rcj.Csdj2 = rcj.Hsdj2;
				}
			}
			if (rcj.RcjLb == 3)
			{
				if (intType == 1)
				{
					decimal d = 1.0m + rcj.Sjfl / 100m;
					rcj.Csdj2 = global::BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.Round(rcj.Hsdj2 / d, 2);
				}
				if (intType == 2)
				{
					decimal d2 = 1.0m + rcj.Sjfl / 100m;
					rcj.Hsdj2 = global::BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.Round(rcj.Csdj2 * d2, 2);
				}
				if (intType == 3)
				{
					rcj.Sjfl = rcj.Sjfl2;
					decimal d3 = 1.0m + rcj.Sjfl / 100m;
					rcj.Csdj2 = global::BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.Round(rcj.Hsdj2 / d3, 2);
				}
			}
			rcj.Csdj = rcj.Csdj2;
			int b2 = 2;
			global::BeldeDor.WPF.ZaoJia.Models.GcDatas.GcDataArrange.UpdateDeRcjFromDek(this._xm, rcj, b2);
		}

		/// <summary>
		/// Converts between tax-inclusive and tax-exclusive prices, with the cost rate applied as a
		/// share of the tax rate. Mode 1: 116 with Sjfl 16 and Cbffl 2 gives d 1.16, d2 1 + 0.02 ×
		/// 16 / 100 = 1.0032, so 116 / 1.16 × 1.0032 = 100.32. Mode 2 reverses this: 100.32 × 1.16
		/// / 1.0032 = 116.00. Any other mode returns 0. Results are rounded to two places.
		/// </summary>
		public decimal CalHsOrCsDj(decimal decdj, decimal decSjfl, decimal deccbffl, int intlx)
		{
			decimal result = default(decimal);
			if (intlx == 1)
			{
				decimal d = 1.0m + decSjfl / 100m;
				decimal d2 = 1.0m + deccbffl / 100m * decSjfl / 100m;
				result = global::BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.Round(decdj / d * d2, 2);
			}
			if (intlx == 2)
			{
				decimal d3 = 1.0m + decSjfl / 100m;
				decimal d4 = 1.0m + deccbffl / 100m * decSjfl / 100m;
				result = global::BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.Round(decdj * d3 / d4, 2);
			}
			return result;
		}

		/// <summary>
		/// Doubles single quotes so text can sit inside the quoted literals built below; null stays
		/// null.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Saves in three passes: inserts for rows with the new-row marker, updates for rows with
		/// the changed marker, then renumbering in the library's SQLite file. The progress maximum
		/// is the row count plus 100, each statement adds one step, and the bar is set to full at
		/// the end.
		/// </summary>
		private void Btnqd_Click1(object sender, RoutedEventArgs e)
		{
			this.frmrencaijkgl.progressbar.Maximum = this.frmrencaijkgl.fg_rcjkgl.Rows.Count + 100;
			this.frmrencaijkgl.progressbar.Value = 0.0;
			IEnumerable<DeRcjDetail> newRcjs = from h in this.ListAllCl
				where h.DjBh == "-999999990101"
				select h;
			// Validation runs row by row inside the insert loop, so a failing row stops the save
			// after earlier rows have already been sent.
			foreach (DeRcjDetail newrcj in newRcjs)
			{
				if (string.IsNullOrEmpty(newrcj.Bm))
				{
					global::System.Windows.MessageBoxResult messageBoxResult = global::System.Windows.MessageBox.Show("编码为空，编辑失败！", "示例计价软件", global::System.Windows.MessageBoxButton.OK, global::System.Windows.MessageBoxImage.Exclamation);
					return;
				}
				if (newrcj.Bm.Contains("dyjk"))
				{
					global::System.Windows.MessageBoxResult messageBoxResult2 = global::System.Windows.MessageBox.Show("编码【" + newrcj.Bm + "】!请修改", "示例计价软件", global::System.Windows.MessageBoxButton.OK, global::System.Windows.MessageBoxImage.Exclamation);
					return;
				}
				switch (this.intLx)
				{
				case 1:
				{
					// The brace tokens are left in the text as-is for SetSqlUpdate, which receives
					// the library ID as well.
					string cmdText = string.Concat(new object[]
					{
						"insert into DeData_RcjMx values({RcjMx},{DeRcjMxMc},'", 
						EscapeSql(newrcj.Bm), 
						"','", 
						EscapeSql(newrcj.Mc), 
						"','", 
						EscapeSql(newrcj.Dw), 
						"',", 
						newrcj.Dj, 
						",", 
						newrcj.RcjID, 
						",7,", 
						newrcj.Csdj, 
						",", 
						newrcj.Hsdj, 
						",", 
						newrcj.Sjfl, 
						",", 
						newrcj.Csdj2, 
						",", 
						newrcj.Hsdj2, 
						",", 
						newrcj.Sjfl2, 
						",", 
						newrcj.Cbffl, 
						") "
					});
					global::BeldeDor.WPF.ZaoJia.Models.DbDatas.DbEntrance.getInstance().SetSqlUpdate(this.StrDekId, cmdText);
					break;
				}
				case 2:
				{
					string cmdText = string.Concat(new object[]
					{
						"insert into DeData_RcjMx values({RcjMx},{DeRcjMxMc},'", 
						EscapeSql(newrcj.Bm), 
						"','", 
						EscapeSql(newrcj.Mc), 
						"','", 
						EscapeSql(newrcj.Dw), 
						"',", 
						newrcj.Dj, 
						",", 
						newrcj.RcjID, 
						",\"-99999\",", 
						newrcj.Csdj, 
						",", 
						newrcj.Hsdj, 
						",", 
						newrcj.Sjfl, 
						",", 
						newrcj.Csdj2, 
						",", 
						newrcj.Hsdj2, 
						",", 
						newrcj.Sjfl2, 
						",", 
						newrcj.Cbffl, 
						") "
					});
					global::BeldeDor.WPF.ZaoJia.Models.DbDatas.DbEntrance.getInstance().SetSqlUpdate(this.StrDekId, cmdText);
					break;
				}
				case 3:
				{
					string cmdText = string.Concat(new object[]
					{
						"insert into DeData_JxMx values({JxMx},'", 
						EscapeSql(newrcj.Bm), 
						"','", 
						EscapeSql(newrcj.Mc), 
						"','", 
						EscapeSql(newrcj.Dw), 
						"',", 
						newrcj.Dj, 
						",", 
						newrcj.RcjID, 
						",", 
						newrcj.Csdj, 
						",", 
						newrcj.Hsdj, 
						",", 
						newrcj.Sjfl, 
						",", 
						newrcj.Csdj2, 
						",", 
						newrcj.Hsdj2, 
						",", 
						newrcj.Sjfl2, 
						",", 
						newrcj.Cbffl, 
						") "
					});
					global::BeldeDor.WPF.ZaoJia.Models.DbDatas.DbEntrance.getInstance().SetSqlUpdate(this.StrDekId, cmdText);
					break;
				}
				}
				this.frmrencaijkgl.progressbar.Value += 1.0;
			}
			// New rows keep their own marker, so they are not picked up again by this update pass.
			IEnumerable<DeRcjDetail> changedRcjs = from h in this.ListAllCl
				where h.DjBh == "-99999011"
				select h;
			foreach (DeRcjDetail rcj in changedRcjs)
			{
				switch (this.intLx)
				{
				case 1:
				case 2:
				{
					string cmdText = string.Concat(new object[]
					{
						"UPDATE DeData_RcjMx SET rcjmx_bh='", 
						EscapeSql(rcj.Bm), 
						"',rcjmx_mc='", 
						EscapeSql(rcj.Mc), 
						"',rcjmx_unit='", 
						EscapeSql(rcj.Dw), 
						"',rcjmx_pric='", 
						rcj.Dj, 
						"',jxmx_comax='",
                        rcj.Hsdj,
						"',jxmx_plqd='",
                        rcj.Csdj,
						"',jxmx_plrg='",
                        rcj.Sjfl,
						"',rcjmx_comax2='",
                        rcj.Hsdj2,
						"',jxmx_plqd2='",
                        rcj.Csdj2,
						"',jxmx_plrg2='",
                        rcj.Sjfl2,
						"',jxmx_cbf='",
                        rcj.Cbffl,
						"' where jxmx_id=",
						rcj.RcjID
					});
					global::BeldeDor.WPF.ZaoJia.Models.DbDatas.DbEntrance.getInstance().SetSqlUpdate(this.StrDekId, cmdText);
					break;
				}
				case 3:
				{
					string cmdText = string.Concat(new object[]
					{
						"UPDATE DeData_JxMx SET jxmx_bh='", 
						EscapeSql(rcj.Bm), 
						"',jxmx_mc='", 
						EscapeSql(rcj.Mc), 
						"',jxmx_unit='", 
						EscapeSql(rcj.Dw), 
						"',jxmx_pric='", 
						rcj.Dj, 
						"',jxmx_comax='",
                        rcj.Hsdj,
						"',jxmx_plqd='",
                        rcj.Csdj,
						"',jxmx_plrg='",
                        rcj.Sjfl,
						"',jxmx_comax2='",
                        rcj.Hsdj2,
						"',jxmx_plqd2='",
                        rcj.Csdj2,
						"',jxmx_plrg2='",
                        rcj.Sjfl2,
						"',jxmx_cbf='",
                        rcj.Cbffl,
						"' where jxmx_id=",
						rcj.RcjID
					});
					global::BeldeDor.WPF.ZaoJia.Models.DbDatas.DbEntrance.getInstance().SetSqlUpdate(this.StrDekId, cmdText);
					break;
				}
				}
				this.frmrencaijkgl.progressbar.Value += 1.0;
			}
			// Continues only if the library is found and its file exists under DirHelper.DataDir.
			DeList deList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault((DeList a) => a.DekId == this.StrDekId);
			if (deList != null)
			{
				DBHelper dbhelper = new DBHelper("", DBHelper.ProviderType.SQLite);
				string filePath = Path.Combine(DirHelper.DataDir, "zp_apueofifj" + deList.DeFilePath);
				if (File.Exists(filePath))
				{
				    dbhelper.ConnectionString = "data source=" + filePath;
					dbhelper.OpenConn();
					int num = 0;
					// Takes the current highest imp_mx_rcj_id; new IDs are numbered from it.
					DataTable dataTable = dbhelper.ExecuteDataTable("select max(imp_mx_rcj_id) as maxid from ZaoJia_De_S");
					if (dataTable.Rows.Count > 0)
					{
						num = MathExtension.StringToInt(dataTable.Rows[0]["maxid"].ToString());
					}
					// Rows with imp_mx_rcj_id 0 are grouped by name, spec and unit, so each
					// distinct combination gets one new row. For example, with maximum 40 and two
					// groups, the new rows get 41 and 42.
					DataTable dataTable2 = dbhelper.ExecuteDataTable("select * from ZaoJia_De_S where imp_mx_rcj_id=0 group by imp_mx_name,imp_mx_specif,imp_mx_unit");
					if (dataTable2.Rows.Count > 0)
					{
						var connection_sqlite = dbhelper.connection_sqlite.BeginTransaction();
						foreach (System.Data.DataRow dataRow in dataTable2.Rows)
						{
						    num++;
						    // Each new imp_mx_id is the table maximum plus one, worked out inside
						    // the statement itself.
						    string cmdText = "INSERT INTO ZaoJia_De_S VALUES((SELECT Max(imp_mx_id) FROM ZaoJia_De_S) + 1,'" + num + "','" + EscapeSql(dataRow["imp_mx_name"].ToString()) + "','" + EscapeSql(dataRow["imp_mx_specif"].ToString()) + "','" + EscapeSql(dataRow["imp_mx_unit"].ToString()) + "','" + EscapeSql(dataRow["imp_mx_price"].ToString()) + "',0,0,3,0,0,0,0,0)";
							dbhelper.Execute_Trans_SQLite(cmdText, connection_sqlite);
						}
						// Gives every remaining zero-ID row the ID of a row with the same name,
						// spec and unit and a non-zero ID. The rows just inserted supply those
						// IDs.
						string cmdText2 = "update ZaoJia_De_S set imp_mx_rcj_id=( select imp_mx_rcj_id from (select imp_mx_id,imp_mx_rcj_id,imp_mx_name,imp_mx_specif,imp_mx_unit from ZaoJia_De_S where imp_mx_rcj_id<>0 ) a where a.imp_mx_name=ZaoJia_De_S.imp_mx_name and a.imp_mx_specif=ZaoJia_De_S.imp_mx_specif and a.imp_mx_unit=ZaoJia_De_S.imp_mx_unit) where imp_mx_rcj_id=0";
						dbhelper.Execute_Trans_SQLite(cmdText2, connection_sqlite);
						// The transaction is opened and committed only when there are zero-ID
						// rows; otherwise the connection is just closed.
						connection_sqlite.Commit();
					}
					dbhelper.CloseConn();
				}
			}
			this.frmrencaijkgl.progressbar.Value = this.frmrencaijkgl.progressbar.Maximum;
			global::System.Windows.MessageBoxResult messageBoxResult4 = global::System.Windows.MessageBox.Show("修改成功！请刷新单位工程工料机信息", "示例计价软件", global::System.Windows.MessageBoxButton.OK, global::System.Windows.MessageBoxImage.Asterisk);
			// The window closes only after the user confirms the result message.
			if (messageBoxResult4 == global::System.Windows.MessageBoxResult.OK)
			{
				this.frmrencaijkgl.Close();
			}
		}

		private void Close2(object sender, RoutedEventArgs e)
		{
			this.frmrencaijkgl.Close();
		}

		public void Dispose()
		{
		}
	}
}
