/*
 * Drives a form that pairs a tree grid (LeftGrid) of summary rows with a detail grid. Selecting a
 * tree row calls RebuildDetailGrid. It filters AllItems by the selected row's level and name into
 * FilteredItems, then regroups them into DisplayRows under synthetic header rows, sets up detail
 * columns for the row's Keyword and calls FillDetailGrid. ApplyCheckState enables or disables
 * summary rows from AllItems and carries child state up to parents. Both methods rely on
 * SummaryRows[i] matching LeftGrid row i + 1, since row 0 is the header. CalculateBalance derives
 * a remaining amount from an XML document, and the small handlers size rows, number rows, close,
 * refresh and validate text boxes.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using BeldeDor.Win.ZaoJia.Common.Extensions;

#endregion

namespace BeldeDor.Win.ZaoJia
{
	public partial class frmCheckBphBj : C1RibbonForm
	{
		/// <summary>
		/// Holds the captions of two detail columns, taken once on the first rebuild before any
		/// keyword-specific relabelling, so each later rebuild can restore them.
		/// </summary>
		private string[] detailDefaultCaptions;
		[MethodImpl(MethodImplOptions.NoInlining)]
		private decimal CalculateBalance(XmlDocument doc)
		{
			decimal result;
			// Returned when the expected node is absent.
			decimal zero = default(decimal);
			// These two are reset up front so a missing node leaves them at zero rather than
			// holding values from an earlier call; ChildAmountSum is reset only on the found path.
			ProjectSumA = default(decimal);
			DeductionAmount = default(decimal);
			XmlNode xmlNode = doc.DocumentElement.SelectSingleNode(StringTable.StringLookup.GetString(7108));
			if (xmlNode != null)
			{
				ProjectSumA = xmlNode.Attributes[StringTable.StringLookup.GetString(8850)].Value.StringToDecimal();
				DeductionAmount = xmlNode.Attributes[StringTable.StringLookup.GetString(2050)].Value.StringToDecimal();
				ChildAmountSum = default(decimal);
				// Adds up one attribute across every matching node; with no matches the sum stays
				// zero. Example: totals 1000, deduction 100 and child amounts 200 and 300 give
				// 1000 - 100 - 500 = 400, and the result may be negative.
				XmlNodeList xmlNodeList = doc.DocumentElement.SelectNodes(StringTable.StringLookup.GetString(6752));
				foreach (XmlNode xmlNode2 in xmlNodeList)
				{
					ChildAmountSum += xmlNode2.Attributes[StringTable.StringLookup.GetString(2438)].Value.StringToDecimal();
				}
				result = ProjectSumA - DeductionAmount - ChildAmountSum;
			}
			else
			{
				// Tells the user the node was not found and falls back to zero.
				MessageBox.Show(StringTable.StringLookup.GetString(13880), StringTable.StringLookup.GetString(3186), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				result = zero;
			}
			return result;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyCheckState()
		{
			// Collects only level-1 summary rows; each is enabled only when no item in AllItems
			// has a key equal to its Name, so an empty AllItems enables all of them.
			List<CheckRowItem> list = SummaryRows.Where(delegate(CheckRowItem w)
			{
				return w.GetLevel() == 1;
			}).ToList();
			foreach (CheckRowItem item in list)
			{
				item.SetEnabled(AllItems.All((GcItem x) => x.GetKey() != item.Name));
			}
			int num = 0;
			// Walks tree rows from the bottom up and stops before header row 0. Children sit below
			// their parent, so a child's state is settled before its parent reads it, and the
			// change can climb several levels.
			for (int num2 = ((RowColCollection)LeftGrid.Rows).Count - 1; num2 > 0; num2--)
			{
				if (LeftGrid.Rows[num2].Node.Nodes.Any())
				{
					// A row with children starts enabled and is disabled if any direct child is
					// disabled. Example: a parent at grid row 3 with children at rows 4 and 5 is
					// disabled when SummaryRows[4] (row 5) is disabled.
					SummaryRows[num2 - 1].SetEnabled(true);
					int num3 = LeftGrid.Rows[num2].Node.Nodes.Count<Node>();
					int num4 = num3;
					int num5 = 0;
					while (num5 < num4)
					{
						// Turns the child's grid row index into a SummaryRows index by subtracting
						// one for the header.
						num = ((RowCol)LeftGrid.Rows[num2].Node.Nodes[num5].Row).Index;
						if (!SummaryRows[num - 1].GetEnabled())
						{
							SummaryRows[num2 - 1].SetEnabled(false);
						}
						num5++;
					}
				}
			}
			// Redraws the tree so the new enabled states show.
			FillTreeGrid();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RebuildDetailGrid()
		{
			// Acts only when a data row is selected; the header (row 0) or no selection leaves the
			// detail grid as it is.
			if (0 < ((C1FlexGridBase)LeftGrid).Row)
			{
				if (SummaryRows == null)
				{
					return;
				}
				SelectedRow = SummaryRows[((C1FlexGridBase)LeftGrid).Row - 1];
				// FilteredItems is rebuilt from scratch on each selection.
				FilteredItems.Clear();
				// For a level-0 row, takes items whose key matches the name of any level-1 summary
				// row.
				if (SelectedRow.GetLevel() == 0)
				{
					List<string> selectedMcValues = (from row in SummaryRows
						where row.GetLevel() == 1
						select row.Name).ToList();
					IEnumerable<GcItem> enumerable = from item in AllItems
						where selectedMcValues.Contains(item.GetKey())
						select item;
					enumerable.ToList().ForEach((GcItem e) =>
					{
						FilteredItems.Add(e);
					});
				}
				// For a level-1 row, takes only items keyed by that row's name; a row at any other
				// level leaves FilteredItems empty, so DisplayRows ends up empty.
				if (SelectedRow.GetLevel() == 1)
				{
					AllItems.Where((GcItem b2) => b2.GetKey() == SelectedRow.Name).ForEach(delegate(GcItem a2)
					{
						FilteredItems.Add(a2);
					});
				}
				// Distinct descriptions in first-seen order become the outer groups.
				IEnumerable<string> enumerable2 = from q in FilteredItems
					select q.Description;
				enumerable2 = enumerable2.Distinct();
				DisplayRows.Clear();
				foreach (string item in enumerable2)
				{
					// Copied to a local so the lambda below captures this loop's value.
					string text = item;
					List<GcItem> list = FilteredItems.Where((GcItem t) => t.Description == text).ToList();
					int count = list.Count;
					if (count > 0)
					{
						GcItem firstItem = list[0];
						// Stores in the first item of the group a label built from the
						// description, the group count and two lookup strings. That label becomes
						// the caption of a level-0 header row with zero amounts.
						firstItem.SetVersion(firstItem.Description + StringTable.StringLookup.GetString(12070) + count + StringTable.StringLookup.GetString(13936));
						DisplayRows.Add(new GcItem(StringTable.StringLookup.GetString(1946), firstItem.GetVersion(), firstItem.GetVersion(), StringTable.StringLookup.GetString(1946), StringTable.StringLookup.GetString(1946), StringTable.StringLookup.GetString(1946), 0, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero, StringTable.StringLookup.GetString(1946), decimal.Zero, decimal.Zero));
					}
					// Inside each description group, items are grouped again by distinct key.
					IEnumerable<string> enumerable3 = from t in list
						select t.GetKey();
					enumerable3 = enumerable3.Distinct();
					using (IEnumerator<string> enumerator2 = enumerable3.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							string text2 = enumerator2.Current;
							List<GcItem> list2 = list.Where((GcItem x) => x.GetKey() == text2).ToList();
							int count2 = list2.Count;
							if (count2 > 0)
							{
								GcItem firstKeyItem = list2[0];
								// Same labelling as above, but per key, stored as the first item's
								// owner and added as a level-1 header row.
								firstKeyItem.SetOwner(firstKeyItem.GetKey() + StringTable.StringLookup.GetString(12070) + count2 + StringTable.StringLookup.GetString(13936));
								DisplayRows.Add(new GcItem(StringTable.StringLookup.GetString(1946), firstKeyItem.GetOwner(), firstKeyItem.GetOwner(), StringTable.StringLookup.GetString(1946), StringTable.StringLookup.GetString(1946), StringTable.StringLookup.GetString(1946), 1, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero, StringTable.StringLookup.GetString(1946), decimal.Zero, decimal.Zero));
							}
							// The resulting order is: description header, then for each key a key
							// header followed by that key's items.
							DisplayRows.AddRange(list2);
						}
					}
				}
				((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12950)]).Visible = true;
				((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(2144)]).Visible = true;
				((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12964)]).Visible = true;
				((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12980)]).Visible = true;
				((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12996)]).Visible = true;
				((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(13010)]).Visible = true;
				// Captures the default captions only on the first call, before any branch below
				// changes them.
				if (detailDefaultCaptions == null)
				{
					detailDefaultCaptions = new string[] { ((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(12950)].Caption, ((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(2144)].Caption };
				}
				((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(12950)].Caption = detailDefaultCaptions[0];
				((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(2144)].Caption = detailDefaultCaptions[1];
				// The keyword checks below are separate ifs, not else-ifs. Since every column was
				// made visible and both captions restored just above, each rebuild starts from the
				// same layout before a matching keyword hides columns or renames captions.
				if (SelectedRow.Keyword == StringTable.StringLookup.GetString(12186))
				{
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12950)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(2144)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12964)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12980)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12996)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(13010)]).Visible = false;
				}
				// Besides hiding columns, this case and the next two rename the two leading
				// columns with lookup captions.
				if (SelectedRow.Keyword == StringTable.StringLookup.GetString(12258))
				{
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12964)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12980)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12996)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(13010)]).Visible = false;
					((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(12950)].Caption = StringTable.StringLookup.GetString(13944);
					((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(2144)].Caption = StringTable.StringLookup.GetString(13958);
				}
				if (SelectedRow.Keyword == StringTable.StringLookup.GetString(12646))
				{
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12964)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12980)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12996)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(13010)]).Visible = false;
					((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(12950)].Caption = StringTable.StringLookup.GetString(13958);
					((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(2144)].Caption = StringTable.StringLookup.GetString(13974);
				}
				if (SelectedRow.Keyword == StringTable.StringLookup.GetString(12922))
				{
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12964)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12980)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12996)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(13010)]).Visible = false;
					((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(12950)].Caption = StringTable.StringLookup.GetString(13944);
					((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(2144)].Caption = StringTable.StringLookup.GetString(13974);
				}
				if (SelectedRow.Keyword == StringTable.StringLookup.GetString(12880))
				{
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12950)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(2144)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12964)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12980)]).Visible = false;
				}
				if (SelectedRow.Keyword == StringTable.StringLookup.GetString(12336))
				{
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12950)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(2144)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12996)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(13010)]).Visible = false;
				}
				if (SelectedRow.Keyword == StringTable.StringLookup.GetString(12792))
				{
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(12950)]).Visible = false;
					((C1.Win.C1FlexGrid.RowCol)DetailGrid.Cols[StringTable.StringLookup.GetString(2144)]).Visible = false;
				}
				if (SelectedRow.Keyword == StringTable.StringLookup.GetString(12698))
				{
					((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(12950)].Caption = StringTable.StringLookup.GetString(13944);
					((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(2144)].Caption = StringTable.StringLookup.GetString(13974);
				}
				((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(1946)].MinWidth = 60;
				((C1FlexGridBase)DetailGrid).Cols[StringTable.StringLookup.GetString(1946)].StarWidth = StringTable.StringLookup.GetString(11876);
				// The grid is filled only after columns and captions are set up.
				FillDetailGrid();
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnDetailRowsAutoSize(object sender, RowColEventArgs e)
		{
			// Sizes rows 1 through the last one over detail columns 1 to 2, skipping hidden rows.
			DetailGrid.AutoSizeRows(1, 1, ((C1.Win.C1FlexGrid.RowColCollection)DetailGrid.Rows).Count - 1, 2, AutoSizeFlags.IgnoreHidden, 5);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnDetailOwnerDraw(object sender, OwnerDrawCellEventArgs e)
		{
			// Writes the row's own index into column 0 when that cell is empty or holds another
			// number, so the first column shows a running row number. The header row is skipped,
			// and a cell that already holds the right value is left alone.
			if (e.Row != 0 && (DetailGrid.Rows[e.Row][0] == null || DetailGrid.Rows[e.Row][0].ToString().StringToInt() != e.Row))
			{
				DetailGrid.Rows[e.Row][0] = e.Row;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnTreeRowsAutoSize(object sender, RowColEventArgs e)
		{
			// Same sizing as the detail grid, limited to tree column 1.
			LeftGrid.AutoSizeRows(1, 1, ((C1.Win.C1FlexGrid.RowColCollection)LeftGrid.Rows).Count - 1, 1, AutoSizeFlags.IgnoreHidden, 5);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnTreeSelectionChanged(object sender, RangeEventArgs e)
		{
			// Every selection change rebuilds the detail grid from the current tree row.
			RebuildDetailGrid();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnCloseClick(object sender, EventArgs e)
		{
			Close();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnRefreshClick(object sender, EventArgs e)
		{
			RefreshReport();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ValidateAmountBox(TextBox box)
		{
			decimal d = default(decimal);
			// If the text does not parse as a decimal, the user is warned and the box is reset to
			// a fixed lookup string.
			if (decimal.TryParse(box.Text, out d))
			{
				d = box.Text.StringToDecimal();
			}
			else
			{
				MessageBox.Show(StringTable.StringLookup.GetString(13990), StringTable.StringLookup.GetString(3186));
				box.Text = StringTable.StringLookup.GetString(5814);
			}
		}
	}
}
